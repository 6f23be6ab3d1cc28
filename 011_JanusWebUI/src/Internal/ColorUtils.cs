/*
 * Colour helpers of the scheme tables PanelSchemeProvider and CommandBarSchemeManager: a system colour as an HTML colour, and darkened or blended HTML colours. The tables pass
 * the results through string.Format, so no result holds a brace.
 */
using System;
using System.Drawing;

namespace Janus.Web.UI.Internal
{
	internal static class ColorUtils
	{
		internal static string SetKnownColor(KnownColor color)
		{
			Color c = Color.FromKnownColor(color);
			return ColorTranslator.ToHtml(Color.FromArgb(c.R, c.G, c.B));
		}

		/// <summary>
		/// The system colour as a CSS system-colour name, which the browser resolves.
		/// </summary>
		internal static string SetKnownColorFormula(KnownColor color)
		{
			return color.ToString();
		}

		/// <summary>
		/// The colour moved towards black by amount (0 to 1); a name the colour translator cannot
		/// read comes back unchanged.
		/// </summary>
		internal static string darken(string color, double amount)
		{
			return gradient(color, "#000000", amount);
		}

		/// <summary>
		/// The colour moved towards the second one by amount (0 to 1).
		/// </summary>
		internal static string gradient(string from, string to, double amount)
		{
			Color a, b;
			try
			{
				a = ColorTranslator.FromHtml(from);
				b = ColorTranslator.FromHtml(to);
			}
			catch (Exception)
			{
				return from;
			}
			Func<int, int, int> mix = (x, y) => (int)Math.Round(x + (y - x) * amount);
			return ColorTranslator.ToHtml(Color.FromArgb(mix(a.R, b.R), mix(a.G, b.G), mix(a.B, b.B)));
		}
	}
}
