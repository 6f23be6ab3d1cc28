namespace Janus.Windows.EditControls
{
    /// <summary>
    /// A control a drop-down menu opens from: Offset is the height, from the control's top, that the
    /// menu is placed against (0 when the control shows no text).
    /// </summary>
    internal interface JNSZ
    {
        int Offset { get; }
    }
}
