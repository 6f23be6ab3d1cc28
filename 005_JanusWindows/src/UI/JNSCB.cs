// Drawing helper that 036 calls as JNSCB (004's callers of JNSL point here too); no part defines it.
// Written from its callers: the blend and plain helpers join JNSCH's; colours come from the scheme, else the system.
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI
{
	internal class JNSCB
	{
		internal static Color a(Color colorOne, Color colorTwo, float alpha)
		{
			return JNSCH.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color a(ColorName colorName, JanusColorScheme colorScheme)
		{
			return GetColor(colorName, colorScheme);
		}

		internal static Color GetColor(ColorName colorName, JanusColorScheme colorScheme)
		{
			switch (colorName)
			{
				case ColorName.Control:
					return colorScheme != null ? colorScheme.ControlColor : SystemColors.Control;
				case ColorName.ControlText:
					return colorScheme != null ? colorScheme.ControlTextColor : SystemColors.ControlText;
				case ColorName.ControlDark:
					return colorScheme != null ? colorScheme.ControlDarkColor : SystemColors.ControlDark;
				case ColorName.Window:
					return colorScheme != null ? colorScheme.WindowColor : SystemColors.Window;
				case ColorName.WindowText:
					return colorScheme != null ? colorScheme.WindowTextColor : SystemColors.WindowText;
				case ColorName.Highlight:
					return colorScheme != null ? colorScheme.HighlightColor : SystemColors.Highlight;
				case ColorName.HighlightText:
					return colorScheme != null ? colorScheme.HighlightTextColor : SystemColors.HighlightText;
				case ColorName.Info:
					return colorScheme != null ? colorScheme.InfoColor : SystemColors.Info;
				case ColorName.InfoText:
					return colorScheme != null ? colorScheme.InfoTextColor : SystemColors.InfoText;
				case ColorName.GrayText:
					return colorScheme != null ? colorScheme.GrayTextColor : SystemColors.GrayText;
				case ColorName.DisabledColor:
					return colorScheme != null ? colorScheme.DisabledColor : SystemColors.Control;
				case ColorName.Menu:
					return colorScheme != null ? colorScheme.MenuColor : SystemColors.Menu;
				case ColorName.ActiveCaption:
					return colorScheme != null ? colorScheme.ActiveCaptionColor : SystemColors.ActiveCaption;
			}
			return Color.Empty;
		}

		internal static Color GetMixColor(Color colorOne, Color colorTwo, float alpha)
		{
			return JNSCH.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color Blend(Color colorOne, Color colorTwo, float alpha)
		{
			return JNSCH.GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static bool CompareColors(Color color1, Color color2)
		{
			return JNSCH.CompareColor(color1, color2);
		}

		internal static int Compare(object object1, object object2, System.Collections.IComparer comparer, bool caseInsensitive)
		{
			return JNSCH.Compare(object1, object2, comparer, caseInsensitive);
		}

		internal static void SetCapture(System.Windows.Forms.Control control, bool value)
		{
			JNSCH.Control_SetCapture(control, value);
		}

		internal static bool FocusControl(System.Windows.Forms.Control control)
		{
			return JNSCH.Control_Focus(control);
		}

		internal static Graphics FromHDC(System.IntPtr hdc)
		{
			return JNSCH.Graphics_FromHdc(hdc);
		}

		internal static void DrawImage(Graphics g, Image image, Rectangle rcBounds, Color newColor)
		{
			JNSCH.DrawImage(g, image, rcBounds, newColor);
		}
	}
}
