// The look of the docking panels (and UIGroupBox's panel look).
namespace Janus.Windows.UI.Dock
{
	public enum PanelVisualStyle
	{
		Default,
		Standard,
		Office2003,
		VS2005,
		Office2007,
		VS2010,
		Office2010
	}
}
