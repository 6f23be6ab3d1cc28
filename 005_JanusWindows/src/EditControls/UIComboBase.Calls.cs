// What a command bar and the popup menu ask of a combo they host: its layout for a new style (a), and its
// hot look when the pointer enters it (b) or the keyboard activates it (SetDropDownActive).
using System.Drawing;

namespace Janus.Windows.EditControls
{
	public partial class UIComboBase
	{
		internal void a(Graphics g)
		{
			calculateRectangles(g);
		}

		internal void b(bool value)
		{
			setActive(value);
		}

		internal void SetDropDownActive(bool value)
		{
			setActive(value);
		}
	}
}
