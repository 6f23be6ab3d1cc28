// Maps between the colour-scheme enumerations the ButtonBar uses (Common's OfficeColorScheme and the
// control's own Office2007ColorScheme) and paints the control border for schemed visual styles.
using System;
using System.Drawing;
using Janus.Windows.ButtonBar.Internal;

namespace Janus.Windows.ButtonBar
{
	internal static class StyleHelper
	{
		internal static Janus.Windows.Common.OfficeColorScheme MapOfficeColorScheme(Janus.Windows.Common.OfficeColorScheme scheme)
		{
			return scheme;
		}

		internal static Janus.Windows.Common.OfficeColorScheme MapOfficeColorScheme(Office2007ColorScheme scheme)
		{
			return (Janus.Windows.Common.OfficeColorScheme)Enum.Parse(typeof(Janus.Windows.Common.OfficeColorScheme), scheme.ToString());
		}

		internal static Office2007ColorScheme MapOffice2007ColorScheme(Janus.Windows.Common.OfficeColorScheme scheme)
		{
			return (Office2007ColorScheme)Enum.Parse(typeof(Office2007ColorScheme), scheme.ToString());
		}

		/// <summary>
		/// The styles whose colours come from an Office colour scheme.
		/// </summary>
		internal static bool IsSchemed(VisualStyle visualStyle)
		{
			return visualStyle == VisualStyle.Office2007 || visualStyle == VisualStyle.Office2010;
		}

		internal static Rectangle PaintBorder(Graphics g, Pen pen, Rectangle bounds)
		{
			return HelperFunctions.DrawBorders(g, pen, bounds);
		}

		internal static Rectangle PaintBorder(Graphics g, ButtonBarPainter painter, Rectangle bounds)
		{
			return HelperFunctions.DrawBorders(g, painter.GetButtonNormalBorderPen_Dark(), bounds);
		}
	}
}
