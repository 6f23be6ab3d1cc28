using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.CalendarCombo
{
	// Static helpers of CalendarCombo: value comparison, focus, simple drawing and the enum conversions.
	internal static class ControlHelper
	{
		// Compares two values as the culture reads them; null and DBNull are equal to each other and less than any value.
		internal static int CompareValues(object value1, object value2, IComparer comparer, CultureInfo culture)
		{
			bool null1 = value1 == null || value1 == DBNull.Value;
			bool null2 = value2 == null || value2 == DBNull.Value;
			if (null1 || null2)
			{
				if (null1 && null2)
					return 0;
				return null1 ? -1 : 1;
			}
			if (comparer != null)
				return comparer.Compare(value1, value2);
			if (value1.GetType() != value2.GetType())
			{
				try
				{
					value2 = Convert.ChangeType(value2, value1.GetType(), culture);
				}
				catch
				{
					return string.Compare(Convert.ToString(value1, culture), Convert.ToString(value2, culture), false, culture);
				}
			}
			IComparable comparable = value1 as IComparable;
			if (comparable != null)
				return comparable.CompareTo(value2);
			return value1.Equals(value2) ? 0 : string.Compare(Convert.ToString(value1, culture), Convert.ToString(value2, culture), false, culture);
		}

		internal static void SetFocus(Control control)
		{
			SetFocus(control, true);
		}

		// Gives the focus to the control when it can take it; the drop-down calendar cannot, its keys come through the combo.
		internal static void SetFocus(Control control, bool focus)
		{
			if (focus && control != null && control.CanSelect && !control.Focused)
				control.Focus();
		}

		internal static Color BlendColors(Color color1, Color color2, float amount)
		{
			int r = (int)(color1.R * amount + color2.R * (1 - amount));
			int g = (int)(color1.G * amount + color2.G * (1 - amount));
			int b = (int)(color1.B * amount + color2.B * (1 - amount));
			return Color.FromArgb(r, g, b);
		}

		// Draws the outline of bounds and returns the area inside it.
		internal static Rectangle DrawRectangle(Graphics graphics, Pen pen, Rectangle bounds)
		{
			graphics.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
			return Rectangle.Inflate(bounds, -1, -1);
		}

		// Draws a small filled arrow centred in bounds: direction -1 points up, 1 points down.
		internal static void DrawArrow(Graphics graphics, int width, Rectangle bounds, int direction, Pen pen)
		{
			int size = Math.Max(2, Math.Min(width, bounds.Height) / 4);
			int x = bounds.Left + (bounds.Width - 1) / 2;
			int y = bounds.Top + (bounds.Height - size) / 2;
			for (int i = 0; i < size; i++)
			{
				int row = direction < 0 ? y + i : y + size - 1 - i;
				graphics.DrawLine(pen, x - i, row, x + i, row);
			}
		}

		internal static void DrawBorder(Graphics graphics, ControlStyle style, Rectangle bounds, BorderStyle borderStyle)
		{
			switch (borderStyle)
			{
				case BorderStyle.Flat:
					DrawRectangle(graphics, style.BorderPen, bounds);
					break;
				case BorderStyle.Raised:
					ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Raised);
					break;
				case BorderStyle.RaisedLight3D:
					ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.RaisedInner);
					break;
				case BorderStyle.Sunken:
					ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);
					break;
				case BorderStyle.SunkenLight3D:
					ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.SunkenOuter);
					using (Pen inner = new Pen(style.ControlColor))
						DrawRectangle(graphics, inner, Rectangle.Inflate(bounds, -1, -1));
					break;
			}
		}

		internal static DatePortion ToDatePortion(PortionType type)
		{
			switch (type)
			{
				case PortionType.Year:
					return DatePortion.Year;
				case PortionType.Month:
				case PortionType.MonthAbbreviation:
				case PortionType.MonthName:
					return DatePortion.Month;
				case PortionType.Day:
					return DatePortion.Day;
				case PortionType.Hour12:
				case PortionType.Hour24:
					return DatePortion.Hour;
				case PortionType.Minute:
					return DatePortion.Minute;
				case PortionType.Second:
					return DatePortion.Second;
				case PortionType.Designator:
					return DatePortion.AMPM;
			}
			return DatePortion.None;
		}

		internal static PortionType ToPortionType(DatePortion portion)
		{
			switch (portion)
			{
				case DatePortion.Year:
					return PortionType.Year;
				case DatePortion.Month:
					return PortionType.Month;
				case DatePortion.Day:
					return PortionType.Day;
				case DatePortion.Hour:
					return PortionType.Hour12;
				case DatePortion.Minute:
					return PortionType.Minute;
				case DatePortion.Second:
					return PortionType.Second;
				case DatePortion.AMPM:
					return PortionType.Designator;
			}
			return PortionType.Literal;
		}

		internal static Office2007ColorScheme ToCalendarColorScheme(Janus.Windows.Common.Office2007ColorScheme scheme)
		{
			return (Office2007ColorScheme)Enum.Parse(typeof(Office2007ColorScheme), scheme.ToString());
		}

		internal static Janus.Windows.Common.Office2007ColorScheme ToCommonColorScheme(Office2007ColorScheme scheme)
		{
			return (Janus.Windows.Common.Office2007ColorScheme)Enum.Parse(typeof(Janus.Windows.Common.Office2007ColorScheme), scheme.ToString());
		}
	}
}
