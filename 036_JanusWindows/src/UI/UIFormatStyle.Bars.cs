namespace Janus.Windows.UI
{
    // The popup menu and the command bar ask whether a style sets anything under this name.
    public partial class UIFormatStyle
    {
        internal bool a()
        {
            return this.IsEmpty();
        }
    }
}
