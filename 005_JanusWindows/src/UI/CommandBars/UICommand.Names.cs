using System.Drawing;

namespace Janus.Windows.UI.CommandBars
{
	// The command's values under the names the command bar, its item renderer and the popup menu call:
	// whether it is a separator or hosts a control, its caption, image, icon, replaceable colour and
	// state styles as they apply at run time.
	public partial class UICommand
	{
		internal bool ag() { return this.IsSeparator; }
		internal bool S() { return this.IsSeparator; }
		internal bool Y() { return this.HasControl; }
		internal string o() { return this.RuntimeText; }
		internal Image q() { return this.RuntimeImage; }
		internal Icon p() { return this.RuntimeIcon; }
		internal Color m() { return this.RuntimeImageReplaceableColor; }
		internal UIStateStyles O() { return this.RuntimeStateStyles; }
		internal UIStateStyles ac() { return this.RuntimeStateStyles; }
		internal Icon GetIcon() { return this.RuntimeIcon; }
		internal Color GetImageReplaceableColor() { return this.RuntimeImageReplaceableColor; }
		// The command's own format style, which the menu bar painter lays over the bar's.
		internal UIFormatStyle FormatStyle { get { return this.StateStyles.FormatStyle; } }
		// A click the bar performs for the user (a mnemonic, a shortcut, a pressed item).
		internal void InvokeClick() { this.InvokeOnClick(); }
	}
}
