// What a command bar and the popup menu ask of a combo they host: its layout for a new style (a), and its
// hot look when the pointer enters it (b) or the keyboard activates it (SetDropDownActive); and what the font
// picker reads of its base under other names: the colours (ColorTable), the image list, the edit style and the
// text selection.
using System.Drawing;
using System.Windows.Forms;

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

		internal UIControlAppearance ColorTable
		{
			get { return ControlAppearance; }
		}

		internal ImageList ImageListFinal
		{
			get { return ImageList; }
		}

		// The combo style as an edit style: a drop-down list, else an editable combo.
		internal EditStyle DropDownStyle
		{
			get { return ComboStyle == ComboStyle.DropDownList ? EditStyle.DropDownList : EditStyle.Combo; }
		}

		internal void SetSelection(int start, int length)
		{
			Select(start, length);
		}
	}
}
