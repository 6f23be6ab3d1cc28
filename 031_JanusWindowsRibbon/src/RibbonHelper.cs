/*
 * Helpers the ribbon controls share: the outermost control above a control, and whether a font
 * is the default one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal static class RibbonHelper
	{
		// The outermost control above the control: its top-level form, or the last parent when
		// the control sits in no form yet.
		internal static Control GetTopLevelControl(Control control)
		{
			if (control == null)
				return null;
			Control top = control.TopLevelControl;
			if (top != null)
				return top;
			while (control.Parent != null)
				control = control.Parent;
			return control;
		}

		internal static bool IsDefaultFont(Font font)
		{
			return font != null && font.Equals(Control.DefaultFont);
		}
	}
}
