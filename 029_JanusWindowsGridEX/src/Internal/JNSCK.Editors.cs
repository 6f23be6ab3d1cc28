using System;
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// The helpers the input mask dialog and the check boxes call.
	/// </summary>
	internal partial class JNSCK
	{
		/// <summary>
		/// Gets whether a format string formats dates: a standard date and time pattern (d, D, f, F, g, G,
		/// m, M, o, O, r, R, s, t, T, u, U, y, Y) or a custom pattern of day, month, year or time fields.
		/// </summary>
		internal static bool IsDateFormat(string format)
		{
			if (string.IsNullOrEmpty(format))
				return false;
			if (format.Length == 1)
				return "dDfFgGmMoOrRstTuUyY".IndexOf(format[0]) >= 0;
			bool quoted = false;
			foreach (char c in format)
			{
				if (c == '\'' || c == '"')
					quoted = !quoted;
				else if (!quoted && "dMyHhmsf".IndexOf(c) >= 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Draws a one-pixel border inside a rectangle and returns the rectangle inside the border.
		/// </summary>
		internal static Rectangle DrawBorder(Graphics g, Pen pen, Rectangle rect)
		{
			g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
			rect.Inflate(-1, -1);
			return rect;
		}
	}
}
