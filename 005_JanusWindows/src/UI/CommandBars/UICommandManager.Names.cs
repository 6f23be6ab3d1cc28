using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	// The manager's values under the names the bars, menus, floating windows and designers call: its form,
	// image lists, popup settings and state styles by visual style, the bar in menu mode, the hosted
	// control that has the focus, and the list of floating bar windows.
	public partial class UICommandManager
	{
		private FloatingFormCollection _floatingWindows;

		internal Form z() { return this.Form; }
		internal ImageList a(View view, UICommand command) { return this.GetImageList(view, command); }
		internal UIPopupSettings a(VisualStyle style) { return this.GetPopupSettings(style); }
		internal UIStateStyles b(VisualStyle style) { return this.CommandsStateStyles; }
		internal UICommandBar H() { return this.ActiveBar; }
		internal void d(UICommandBar bar) { this.SetActiveCommandBar(bar); }
		internal void d(Control control) { this.SelectedControl = control; }

		internal FloatingFormCollection D()
		{
			if (_floatingWindows == null)
				_floatingWindows = new FloatingFormCollection(this);
			return _floatingWindows;
		}
	}
}
