namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a <see cref="CommandBase">Command</see> that shows a caption, and its image, and takes no focus or clicks.
    /// </summary>
    public class LabelCommand : ButtonCommand
    {
        public LabelCommand()
        {
        }

        internal override CommandType CommandType
        {
            get { return CommandType.Label; }
        }
    }
}
