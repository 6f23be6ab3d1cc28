using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UIContextMenu
	{
		// The control the menu is opened for; the edit menu sets it before it works out its text box.
		internal Control Parent
		{
			get { return this.sourceControl; }
			set { this.sourceControl = value; }
		}
	}
}
