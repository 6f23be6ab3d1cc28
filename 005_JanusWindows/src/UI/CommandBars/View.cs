/*
 * Icon views for command bars; Default is zero, the field default.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum View
    {
        Default,
        SmallIcons,
        LargeIcons
    }
}
