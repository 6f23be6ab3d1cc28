using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Decides whether an area is drawn in a themed style.
	/// </summary>
	internal static class VisualStyleHelper
	{
		/// <summary>
		/// An area is drawn themed when the control uses one of its own visual styles (Office, VS), or
		/// else when the system draws with visual styles.
		/// </summary>
		internal static bool UseAreaStyle(bool visualStyleUsed)
		{
			return visualStyleUsed || Application.RenderWithVisualStyles;
		}
	}
}
