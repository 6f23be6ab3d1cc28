/*
 * Helpers the ribbon controls share: conversions between the ribbon's colour scheme enums and
 * Janus.Windows.Common's, whose members carry the same names in the same order, and walks up the
 * parent chain of a control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal static class RibbonHelper
	{
		internal static Janus.Windows.Common.OfficeColorScheme ToCommonColorScheme(OfficeColorScheme scheme)
		{
			return (Janus.Windows.Common.OfficeColorScheme)(int)scheme;
		}

		internal static OfficeColorScheme ConvertFromOffice2007ColorScheme(Janus.Windows.Common.OfficeColorScheme scheme)
		{
			return (OfficeColorScheme)(int)scheme;
		}

		internal static Office2007ColorScheme ToOffice2007ColorScheme(OfficeColorScheme scheme)
		{
			return (Office2007ColorScheme)(int)scheme;
		}

		internal static OfficeColorScheme ToOfficeColorScheme(Office2007ColorScheme scheme)
		{
			return (OfficeColorScheme)(int)scheme;
		}

		internal static Control GetParent(Control control)
		{
			return control != null ? control.Parent : null;
		}

		// The form that holds the control, an MDI child's own form included.
		internal static Form GetParentForm(Control control)
		{
			return control != null ? control.FindForm() : null;
		}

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
