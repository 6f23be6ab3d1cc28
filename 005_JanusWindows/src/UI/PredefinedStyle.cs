/*
 * Internal preset styles; None is zero, then Rebar and CommandBar.
 */
namespace Janus.Windows.UI
{
    internal enum PredefinedStyle
    {
        None,
        Rebar,
        CommandBar
    }
}
