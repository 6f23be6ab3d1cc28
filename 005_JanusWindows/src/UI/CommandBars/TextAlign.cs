/*
 * Command text placement; Default is zero, then Underneath and Right.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum TextAlign
    {
        Default,
        Underneath,
        Right
    }
}
