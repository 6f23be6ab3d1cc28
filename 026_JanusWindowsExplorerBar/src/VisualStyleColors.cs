/*
 * Computes the colours and gradient modes that an explorer bar paints with, for one visual style
 * fixed at construction. The constructor fills in defaults for the Office 2007 scheme and custom
 * colour, then calls UpdateColors with a null scheme so that system colours are used. UpdateColors
 * first empties the public fields, then fills them per style, and for Office2007 it hands off to
 * ApplyOffice2007Scheme and, for a Custom scheme, to ApplyCustomColor. Any field a style does not
 * set stays Color.Empty or BackgroundGradientMode.Empty, and the getters below pass these values
 * on as they are.
 */
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.ExplorerBar
{
	internal class VisualStyleColors
	{
		/// <summary>
		/// Set once in the constructor and read only on the Office2007 path of UpdateColors.
		/// </summary>
		private Office2007ColorScheme officeColorScheme;
		private Color officeCustomColor;
		
		/// <summary>
		/// Every colour starts Empty, and each call to UpdateColors rebuilds them, so values
		/// assigned from outside last only until the next update.
		/// </summary>
		public Color b = Color.Empty;
		public Color c = Color.Empty;
		public Color d = Color.Empty;
		public Color e = Color.Empty;
		public Color f = Color.Empty;
		public Color g = Color.Empty;
		public Color h = Color.Empty;
		public Color i = Color.Empty;
		public Color j = Color.Empty;
		public Color k = Color.Empty;
		public Color l = Color.Empty;
		public Color m = Color.Empty;
		public Color n = Color.Empty;
		public Color o = Color.Empty;
		public Color p = Color.Empty;
		
		/// <summary>
		/// Fixed at construction; it picks the branch taken by the switch in UpdateColors.
		/// </summary>
		private VisualStyle visualStyle;
		public BackgroundGradientMode si;
		public BackgroundGradientMode sj;
		public BackgroundGradientMode sk;
		public BackgroundGradientMode sl;
		public BackgroundGradientMode sm;
		
		// ExplorerBarFormatStyle.SetThemeColors reads these colours under the names below; the pairs follow the
		// assignments of UpdateColors(JanusColorScheme): e/f control, h/i/j group header, k/l/g items, c/d/b special header,
		// m/n/o the hot, checked and pressed buttons, p disabled text.
		internal Color ControlBackColor { get { return this.e; } }
		internal Color ControlBackColorGradient { get { return this.f; } }
		internal Color BarBackColor { get { return this.h; } }
		internal Color BarBackColorGradient { get { return this.i; } }
		internal Color BarForeColor { get { return this.j; } }
		internal Color GroupBackColor { get { return this.k; } }
		internal Color GroupBackColorGradient { get { return this.l; } }
		internal Color GroupForeColor { get { return this.g; } }
		internal Color SpecialGroupBackColor { get { return this.c; } }
		internal Color SpecialGroupBackColorGradient { get { return this.d; } }
		internal Color SpecialGroupForeColor { get { return this.b; } }
		internal Color BarButtonHotColor { get { return this.m; } }
		internal Color BarButtonCheckedColor { get { return this.n; } }
		internal Color BarPressedBorderColor { get { return this.o; } }
		internal Color BarDisabledColor { get { return this.p; } }
		internal BackgroundGradientMode ControlBackColorGradientMode { get { return this.si; } }
		internal BackgroundGradientMode BarBackgroundGradientMode { get { return this.sj; } }
		internal BackgroundGradientMode GroupBackgroundGradientMode { get { return this.sk; } }
		internal BackgroundGradientMode SpecialGroupBackgroundGradientMode { get { return this.sl; } }
		internal BackgroundGradientMode ButtonGradientMode { get { return this.sm; } }

		/// <summary>
		/// Passing Default and Empty makes the other constructor substitute the VisualStyleManager
		/// defaults for both values.
		/// </summary>
		internal VisualStyleColors(VisualStyle visualStyle) : this(visualStyle, Office2007ColorScheme.Default, Color.Empty)
		{
		}
		
		/// <summary>
		/// Defaults are resolved before the fields are stored, so officeColorScheme and
		/// officeCustomColor are set from the start and ApplyCustomColor always has a colour to
		/// work from.
		/// </summary>
		internal VisualStyleColors(VisualStyle visualStyle, Office2007ColorScheme officeColorScheme, Color officeCustomColor)
		{
			if (officeColorScheme == Office2007ColorScheme.Default)
			{
				officeColorScheme = HelperFunctions.ConvertColorScheme(VisualStyleManager.DefaultOffice2007ColorScheme);
			}
			if (officeCustomColor.IsEmpty)
			{
				officeCustomColor = VisualStyleManager.DefaultOffice2007CustomColor;
			}
			this.visualStyle = visualStyle;
			this.officeColorScheme = officeColorScheme;
			this.officeCustomColor = officeCustomColor;
			this.UpdateColors((JanusColorScheme) null);
		}
		
		/// <summary>
		/// Can be called again later with a JanusColorScheme to recolour; the previous results are
		/// discarded, not merged.
		/// </summary>
		public void UpdateColors(JanusColorScheme janusColorScheme)
		{
			Color controlColor;
			Color controlDarkColor;
			Color windowColor;
			Color highlightColor;
			Color controlTextColor;
			Color highlightTextColor;
			Color grayTextColor;
			// A null scheme means the current Windows system colours are used.
			if (janusColorScheme != null)
			{
				controlColor = janusColorScheme.ControlColor;
				controlDarkColor = janusColorScheme.ControlDarkColor;
				windowColor = janusColorScheme.WindowColor;
				highlightColor = janusColorScheme.HighlightColor;
				controlTextColor = janusColorScheme.ControlTextColor;
				highlightTextColor = janusColorScheme.HighlightTextColor;
				grayTextColor = janusColorScheme.GrayTextColor;
			}
			else
			{
				controlColor = SystemColors.Control;
				controlDarkColor = SystemColors.ControlDark;
				windowColor = SystemColors.Window;
				highlightColor = SystemColors.Highlight;
				controlTextColor = SystemColors.ControlText;
				highlightTextColor = SystemColors.HighlightText;
				grayTextColor = SystemColors.GrayText;
			}
			// Without this reset, colours from an earlier call would survive under a style that
			// does not assign them; p is not cleared here because it is always assigned after the
			// switch.
			this.c = Color.Empty;
			this.d = Color.Empty;
			this.e = Color.Empty;
			this.f = Color.Empty;
			this.g = Color.Empty;
			this.h = Color.Empty;
			this.i = Color.Empty;
			this.j = Color.Empty;
			this.k = Color.Empty;
			this.l = Color.Empty;
			this.b = Color.Empty;
			this.m = Color.Empty;
			this.n = Color.Empty;
			this.o = Color.Empty;
			this.sm = BackgroundGradientMode.Empty;
			this.sl = BackgroundGradientMode.Empty;
			this.si = BackgroundGradientMode.Empty;
			this.sj = BackgroundGradientMode.Empty;
			this.sk = BackgroundGradientMode.Empty;
			// A style with no case here keeps everything Empty except p and, unless it is
			// Standard, the button colours m, n and o.
			switch (this.visualStyle)
			{
				case VisualStyle.Office2007:
					this.ApplyOffice2007Scheme();
					break;
				case VisualStyle.VS2005:
					this.k = controlColor;
					this.e = controlColor;
					this.j = highlightTextColor;
					this.h = controlDarkColor;
					break;
				case VisualStyle.Office2003:
					// Office2003 is the only branch here that sets second gradient colours and
					// their modes; the other cases leave d, f, i and l Empty.
					this.c = HelperFunctions.BlendColors(controlColor, windowColor, 0.15f);
					this.d = HelperFunctions.BlendColors(controlColor, windowColor, 0.2f);
					this.sl = BackgroundGradientMode.Vertical;
					this.b = Color.Blue;
					this.e = HelperFunctions.BlendColors(controlColor, windowColor, 0.42f);
					this.f = HelperFunctions.BlendColors(controlColor, windowColor, 0.7f);
					this.si = BackgroundGradientMode.Horizontal;
					this.h = controlColor;
					this.i = controlDarkColor;
					this.j = highlightTextColor;
					this.sj = BackgroundGradientMode.Horizontal;
					this.k = HelperFunctions.BlendColors(controlColor, windowColor, 0.5f);
					this.l = controlColor;
					this.sk = BackgroundGradientMode.Vertical;
					break;
				case VisualStyle.Standard:
					this.k = windowColor;
					this.e = controlColor;
					this.j = SystemColors.ActiveCaptionText;
					this.h = SystemColors.ActiveCaption;
					break;
			}
			this.p = grayTextColor;
			// Under Standard, m, n, o and sm keep the Empty values from the reset.
			if (this.visualStyle != VisualStyle.Standard)
			{
				Color color = HelperFunctions.BlendColors(controlColor, highlightColor, 0.1f);
				Color color2 = HelperFunctions.BlendColors(color, windowColor, 0.33f);
				// Average brightness on a 0 to 1 scale: for color2 = (240,240,240), num is about
				// 0.941, which is at least 0.85, so num2 is about 0.491 and color is blended with
				// black using 0.509 before the blend with windowColor; a darker color2 is used as
				// is.
				float num = (float) (color2.R + color2.G + color2.B) / 3f / 255f;
				if (num >= 0.85f)
				{
					float num2 = num - 0.45f;
					this.m = HelperFunctions.BlendColors(HelperFunctions.BlendColors(color, Color.Black, 1f - num2), windowColor, 0.33f);
				}
				else
				{
					this.m = color2;
				}
				// The pressed colour is built in two blends, first controlColor toward
				// highlightColor, then that result toward windowColor.
				this.o = HelperFunctions.BlendColors(HelperFunctions.BlendColors(controlColor, highlightColor, 0.8f), windowColor, 0.53f);
				this.n = HelperFunctions.BlendColors(highlightColor, windowColor, 0.5f);
				this.sm = BackgroundGradientMode.Solid;
			}
		}
		
		/// <summary>
		/// Sets only b, c, g, j and k, so the gradient colours and modes stay Empty under
		/// Office2007; a scheme that matches no case leaves these five Empty as well.
		/// </summary>
		private void ApplyOffice2007Scheme()
		{
			switch (officeColorScheme)
			{
				
				// Default shares Blue's values.
				case Office2007ColorScheme.Default:
				case Office2007ColorScheme.Blue:
				{
					b = Color.FromArgb(31, 73, 125);
					j = Color.FromArgb(31, 73, 125);
					g = Color.FromArgb(31, 73, 125);
					k = Color.FromArgb(118, 153, 199);
					c = Color.FromArgb(213, 228, 242);
					break;
				}
				case Office2007ColorScheme.Black:
				{
					b = Color.FromArgb(73, 83, 92);
					g = Color.FromArgb(73, 83, 92);
					j = Color.FromArgb(255, 255, 255);
					k = Color.FromArgb(188, 191, 200);
					c = Color.FromArgb(235, 235, 235);
					break;
				}
				case Office2007ColorScheme.Silver:
				{
					b = Color.FromArgb(73, 83, 92);
					g = Color.FromArgb(73, 83, 92);
					j = Color.FromArgb(255, 255, 255);
					k = Color.FromArgb(198, 201, 210);
					c = Color.FromArgb(238, 238, 244);
					break;
				}
				// The custom colour was already replaced by the manager default in the constructor
				// if it was Empty.
				case Office2007ColorScheme.Custom:
				{
					this.ApplyCustomColor(officeCustomColor);
					break;
				}
				default:
				{
					break;
				}
			}
		}

		/// <summary>
		/// Chooses one of three brightness bands; each band sets the same five fields as the fixed
		/// schemes do.
		/// </summary>
		private void ApplyCustomColor(Color color)
		{
			// Reads the field rather than the parameter; the only caller passes that same field,
			// so both give the same brightness.
			float brightness = officeCustomColor.GetBrightness();
			if (brightness <= 0.25)
			{
				b = color;
				g = color;
				j = Color.White;
				color = HelperFunctions.BlendColors(color, Color.White, 40);
				k = color;
				c = HelperFunctions.BlendColors(color, Color.White, 80);
				return;
			}
			else if (brightness >= 0.75)
			{
				Color color2 = color;
				// A near-white colour gets the stronger darkening, 30 instead of 10, before the
				// derived text colours are built; k still gets the unchanged colour kept in
				// color2.
				if (color.GetBrightness() > 0.95)
				{
					color = HelperFunctions.BlendColors(color, Color.Black, 30);
				}
				else
				{
					color = HelperFunctions.BlendColors(color, Color.Black, 10);
				}
				Color color3 = HelperFunctions.BlendColors(color, Color.Black, 35);
				b = color3;
				g = color3;
				j = HelperFunctions.BlendColors(color, Color.Black, 45);
				k = color2;
				c = HelperFunctions.BlendColors(color2, Color.White, 80);
				return;
			}
			// Reached only for brightness strictly between 0.25 and 0.75; here b, g and j share
			// one darkened colour, and c is blended further toward white from the lightened k.
			Color color4 = HelperFunctions.BlendColors(color, Color.Black, 50);
			b = color4;
			g = color4;
			j = color4;
			Color color5 = HelperFunctions.BlendColors(color, Color.White, 25);
			k = color5;
			c = HelperFunctions.BlendColors(color5, Color.White, 80);
			return;
		}
	}
}
