/*
 * Handler signatures for tooltip pop-up and color scheme change events.
 */
namespace Janus.Windows.Common
{
    public delegate void ToolTipPopUpEventHandler(object sender, ToolTipPopUpEventArgs e);
	public delegate void ColorSchemeChangedEventHandler (object sender, ColorSchemeChangedEventArgs e);
}
