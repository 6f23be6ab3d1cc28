/*
 * Background painting styles for edit controls; Default is zero, the field default.
 */
namespace Janus.Windows.EditControls
{
    public enum BackgroundStyle
    {
        Default,
        Rebar,
        TabPage,
        Panel,
        ExplorerBarGroupBackground,
        ExplorerBarBackground
    }
}
