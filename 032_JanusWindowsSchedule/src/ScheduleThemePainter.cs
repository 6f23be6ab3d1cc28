/*
 * Chooses colors for schedule tabs from the active visual style and paints tab backgrounds and
 * borders with them. The constructor fills the color fields once, either from an Office 2007
 * scheme (built-in, or derived by brightness from a custom base color) or from the Windows theme
 * and its color-scheme name, and every drawing member later reads those fields. Pens are created
 * lazily by properties and cached until DisposePens, while each Create…Brush call returns a new
 * brush that the caller must dispose. DrawTabBackground fills and borders one tab rectangle and
 * returns the area left inside its border.
 */
namespace Janus.Windows.Schedule
{
	using Janus.Windows.Common;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;
	/// <summary>
	/// Holds one set of resolved colors per instance, so a change of visual style or color scheme
	/// needs a new painter, or at least DisposePens, before cached pens reflect it.
	/// </summary>
	internal class ScheduleThemePainter
	{
		internal Color themeBorderColor;
		internal Color themeAccentColor;
		internal Color dropDownBorderColor;
		internal Color buttonFaceColor;
		internal Color controlDarkColor;
		internal Color controlLightColor;
		internal Color highlightColor;
		internal Color backColor;
		/// <summary>
		/// The bottom-border gradient and line colors are fixed, whatever the style, and are used
		/// only for the strip drawn when DrawTabBackground is asked for a bottom border.
		/// </summary>
		private Color bottomBorderStartColor = Color.FromArgb(239, 226, 188);
		private Color bottomBorderEndColor = Color.FromArgb(248, 206, 106);
		internal Color bottomBorderLineColor = Color.FromArgb(187, 85, 3);
		internal Color tabBorderColor;
		internal Color borderColor;
		internal Color tabGradientStartColor;
		internal Color tabGradientEndColor;
		internal Color tabDarkBorderColor;
		internal Color lineColor;
		internal Color hotGradientStartColor;
		internal Color hotGradientEndColor;
		internal Color selectedGradientStartColor;
		internal Color selectedGradientEndColor;
		internal Color hotSelectedGradientStartColor;
		internal Color hotSelectedGradientEndColor;
		/// <summary>
		/// Kept so DarkBorderPen can pick its color source when it is first created.
		/// </summary>
		internal VisualStyle visualStyle;
		private Office2007ColorScheme officeColorScheme;
		private Color officeCustomColor;
		/// <summary>
		/// A single renderer reused by SetRenderer for every element it is pointed at.
		/// </summary>
		private VisualStyleRenderer renderer;
		/// <summary>
		/// Each of these pens stays null until its property is first read and then lives until
		/// DisposePens releases it.
		/// </summary>
		private Pen dropDownBorderPen;
		private Pen darkBorderPen;
		private Pen lightPen;
		private Pen shadowPen;
		private Pen softShadowPen;
		public ScheduleThemePainter(VisualStyle vsStyle, Office2007ColorScheme officeColorScheme, Color officeCustomColor)
		{
			// A Default scheme is resolved to the manager's default before it is stored, so
			// InitOffice2007Colors normally receives a concrete scheme.
			if (officeColorScheme == Office2007ColorScheme.Default)
			{
				officeColorScheme = ScheduleUtility.ToScheduleColorScheme(VisualStyleManager.DefaultOffice2007ColorScheme);
			}
			// An empty custom color is likewise replaced by the manager's default, so
			// InitCustomColors never starts from Color.Empty.
			if (officeCustomColor.IsEmpty)
			{
				officeCustomColor = VisualStyleManager.DefaultOffice2007CustomColor;
			}
			this.officeColorScheme = officeColorScheme;
			this.officeCustomColor = officeCustomColor;
			this.visualStyle = vsStyle;
			// Office 2007 takes all its colors from the scheme tables and does not query the
			// Windows theme at all.
			if (vsStyle == VisualStyle.Office2007)
			{
				this.InitOffice2007Colors();
				return;
			}
			this.lineColor = Color.Black;
			// Opens theme data with no window handle and reads button-face, accent and border
			// colors, converting each from OLE form; the handle is closed as soon as the three
			// values are read.
			IntPtr value = NativeMethods.OpenThemeData(IntPtr.Zero, global::a.bck("ᒫᒾᒽᒽᒸᒷ"));
			int num = NativeMethods.GetThemeSysColor(value, 15);
			this.buttonFaceColor = ColorTranslator.FromOle(num);
			// num is reused as the ref target for each GetThemeColor call, so each result is
			// converted before the next call overwrites it.
			NativeMethods.GetThemeColor(value, 1, 1, 3823, ref num);
			this.themeAccentColor = ColorTranslator.FromOle(num);
			this.controlLightColor = SystemColors.ControlLightLight;
			this.controlDarkColor = SystemColors.ControlDark;
			NativeMethods.GetThemeColor(value, 1, 1, 3822, ref num);
			this.themeBorderColor = ColorTranslator.FromOle(num);
			NativeMethods.CloseThemeData(ref value);
			VisualStyleElement element = VisualStyleElement.ComboBox.DropDownButton.Normal;
			// If the combo-box drop-down element is not defined by the current style,
			// dropDownBorderColor keeps its default value.
			if (this.SetRenderer(element))
			{
				this.dropDownBorderColor = this.renderer.GetColor(ColorProperty.BorderColor);
			}
			string colorScheme;
			// Only three color-scheme names set back, tab and border colors; a null or
			// unrecognized name leaves those fields at their defaults.
			if ((colorScheme = VisualStyleInformation.ColorScheme) != null)
			{
				if (colorScheme == global::a.bck("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
				{
					// Within the first two schemes, VS2005 uses one neutral palette while any
					// other style gets a palette specific to that scheme.
					if (vsStyle == VisualStyle.VS2005)
					{
						this.borderColor = Color.FromArgb(138, 134, 122);
						this.tabGradientStartColor = Color.FromArgb(250, 249, 245);
						this.tabGradientEndColor = Color.FromArgb(192, 192, 168);
						this.tabDarkBorderColor = this.borderColor;
						this.tabBorderColor = Color.FromArgb(197, 194, 184);
						this.backColor = Color.FromArgb(197, 194, 184);
					}
					else
					{
						this.backColor = Color.FromArgb(158, 190, 245);
						this.tabGradientStartColor = Color.FromArgb(234, 242, 253);
						this.tabGradientEndColor = Color.FromArgb(160, 191, 245);
						this.tabDarkBorderColor = Color.FromArgb(144, 153, 174);
						this.tabBorderColor = Color.FromArgb(123, 164, 224);
						this.borderColor = Color.FromArgb(0, 45, 150);
					}
				}
				else if (colorScheme == global::a.bck("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
				{
					if (vsStyle == VisualStyle.VS2005)
					{
						this.backColor = Color.FromArgb(197, 194, 184);
						this.borderColor = Color.FromArgb(138, 134, 122);
						this.tabGradientStartColor = Color.FromArgb(250, 249, 245);
						this.tabGradientEndColor = Color.FromArgb(192, 192, 168);
						this.tabDarkBorderColor = this.borderColor;
						this.tabBorderColor = Color.FromArgb(197, 194, 184);
					}
					else
					{
						this.backColor = Color.FromArgb(217, 217, 167);
						this.tabGradientStartColor = Color.FromArgb(242, 241, 228);
						this.tabGradientEndColor = Color.FromArgb(218, 218, 170);
						this.tabDarkBorderColor = Color.FromArgb(151, 160, 123);
						this.tabBorderColor = Color.FromArgb(187, 195, 149);
						this.borderColor = Color.FromArgb(96, 128, 88);
					}
				}
				else if (colorScheme == global::a.bck("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
				{
					this.backColor = Color.FromArgb(215, 215, 229);
					this.tabGradientStartColor = Color.FromArgb(240, 240, 248);
					this.tabGradientEndColor = Color.FromArgb(174, 172, 195);
					this.tabDarkBorderColor = Color.FromArgb(155, 154, 179);
					this.tabBorderColor = Color.FromArgb(124, 124, 148);
					this.borderColor = Color.FromArgb(124, 124, 148);
				}
			}
			// VS2005 under any scheme except the third gets flat hot and selected fills, since
			// each end color equals its start color; the highlight matches the selected fill.
			if (vsStyle == VisualStyle.VS2005 && VisualStyleInformation.ColorScheme != global::a.bck("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
			{
				this.hotGradientStartColor = Color.FromArgb(225, 230, 232);
				this.hotSelectedGradientStartColor = Color.FromArgb(152, 180, 226);
				this.selectedGradientStartColor = Color.FromArgb(193, 210, 237);
				this.hotGradientEndColor = this.hotGradientStartColor;
				this.selectedGradientEndColor = this.selectedGradientStartColor;
				this.hotSelectedGradientEndColor = this.hotSelectedGradientStartColor;
				this.highlightColor = this.selectedGradientStartColor;
				return;
			}
			// Every other case gets warm two-color gradients for the hot, selected and
			// hot-selected states.
			this.hotGradientStartColor = Color.FromArgb(255, 213, 140);
			this.hotGradientEndColor = Color.FromArgb(255, 173, 86);
			this.selectedGradientStartColor = Color.FromArgb(255, 244, 204);
			this.selectedGradientEndColor = Color.FromArgb(255, 208, 145);
			this.hotSelectedGradientStartColor = Color.FromArgb(254, 138, 72);
			this.hotSelectedGradientEndColor = Color.FromArgb(255, 203, 135);
			this.highlightColor = Color.FromArgb(251, 230, 148);
		}
		/// <summary>
		/// Sets the line, back, border and tab-border colors for Office 2007; a scheme outside the
		/// listed cases returns after setting only the control and highlight colors.
		/// </summary>
		private void InitOffice2007Colors()
		{
			this.controlLightColor = SystemColors.ControlLightLight;
			this.controlDarkColor = SystemColors.ControlDark;
			this.highlightColor = Color.FromArgb(251, 200, 79);
			switch (this.officeColorScheme)
			{
			default:
				return;
			case Office2007ColorScheme.Default:
			case Office2007ColorScheme.Blue:
				this.backColor = Color.FromArgb(191, 219, 255);
				this.borderColor = Color.FromArgb(101, 147, 207);
				this.lineColor = Color.FromArgb(111, 157, 217);
				this.tabBorderColor = Color.FromArgb(154, 198, 255);
				return;
			case Office2007ColorScheme.Black:
				this.backColor = Color.FromArgb(210, 213, 218);
				this.borderColor = Color.FromArgb(137, 137, 137);
				this.lineColor = Color.FromArgb(145, 153, 164);
				this.tabBorderColor = Color.FromArgb(145, 153, 164);
				return;
			case Office2007ColorScheme.Silver:
				this.backColor = Color.FromArgb(210, 213, 218);
				this.borderColor = Color.FromArgb(134, 134, 134);
				this.lineColor = Color.FromArgb(145, 153, 164);
				this.tabBorderColor = Color.FromArgb(110, 109, 143);
				return;
			case Office2007ColorScheme.Custom:
				this.InitCustomColors(this.officeCustomColor);
				return;
			}
		}
		/// <summary>
		/// Picks a derivation by the HSL brightness of the base color, from 0 to 1: at most 0.25 is
		/// dark, at least 0.75 is light, anything between is medium. For example, RGB (40,40,40)
		/// has a brightness of about 0.16 and takes the dark path.
		/// </summary>
		private void InitCustomColors(Color baseColor)
		{
			float brightness = baseColor.GetBrightness();
			if (brightness <= 0.25f)
			{
				this.InitDarkCustomColors(baseColor);
				return;
			}
			if (brightness >= 0.75f)
			{
				this.InitLightCustomColors(baseColor);
				return;
			}
			this.InitMediumCustomColors(baseColor);
		}
		/// <summary>
		/// Uses the base color itself as the border and derives the other colors by blending it
		/// with white, and the tab border further with black.
		/// </summary>
		private void InitMediumCustomColors(Color baseColor)
		{
			this.backColor = ScheduleUtility.BlendColors(baseColor, Color.White, 75);
			this.borderColor = baseColor;
			this.lineColor = ScheduleUtility.BlendColors(baseColor, Color.White, 10);
			Color tabBorder = ScheduleUtility.BlendColors(baseColor, Color.White, 25);
			this.tabBorderColor = ScheduleUtility.BlendColors(tabBorder, Color.Black, 15);
		}
		/// <summary>
		/// Blends the base color with white first, so the derived colors stay visible; the border
		/// is blended from the unmodified color instead.
		/// </summary>
		private void InitDarkCustomColors(Color baseColor)
		{
			Color originalColor = baseColor;
			baseColor = ScheduleUtility.BlendColors(baseColor, Color.White, 40);
			this.borderColor = ScheduleUtility.BlendColors(originalColor, Color.White, 25);
			this.backColor = ScheduleUtility.BlendColors(baseColor, Color.White, 75);
			this.lineColor = ScheduleUtility.BlendColors(baseColor, Color.White, 10);
			this.tabBorderColor = ScheduleUtility.BlendColors(baseColor, Color.Black, 15);
		}
		/// <summary>
		/// Very light bases (brightness above 0.95) are blended with black more strongly (30 rather
		/// than 10) before the other colors are derived, so borders and lines keep some contrast
		/// against the light background.
		/// </summary>
		private void InitLightCustomColors(Color baseColor)
		{
			if (baseColor.GetBrightness() > 0.95f)
			{
				baseColor = ScheduleUtility.BlendColors(baseColor, Color.Black, 30);
			}
			else
			{
				baseColor = ScheduleUtility.BlendColors(baseColor, Color.Black, 10);
			}
			this.tabBorderColor = ScheduleUtility.BlendColors(baseColor, Color.Black, 15);
			this.borderColor = ScheduleUtility.BlendColors(baseColor, Color.Black, 10);
			this.backColor = ScheduleUtility.BlendColors(baseColor, Color.White, 75);
			this.lineColor = ScheduleUtility.BlendColors(baseColor, Color.White, 10);
		}
		/// <summary>
		/// Returns false without touching the renderer when the element is not defined by the
		/// current style; otherwise it creates the renderer once and retargets it on later calls.
		/// </summary>
		private bool SetRenderer(VisualStyleElement element)
		{
			if (!VisualStyleRenderer.IsElementDefined(element))
			{
				return false;
			}
			if (this.renderer == null)
			{
				this.renderer = new VisualStyleRenderer(element);
			}
			else
			{
				this.renderer.SetParameters(element);
			}
			return true;
		}
		/// <summary>
		/// Returns the same scheme-dependent border colors without needing an instance; a null or
		/// unrecognized scheme name yields SystemColors.ControlDark.
		/// </summary>
		public static Color GetBorderColor(VisualStyle vsStyle)
		{
			string colorScheme;
			if ((colorScheme = VisualStyleInformation.ColorScheme) != null)
			{
				if (colorScheme == global::a.bck("ᒷᓘᓛᓖᓊᓕᒬᓘᓕᓘᓛ"))
				{
					if (vsStyle == VisualStyle.Office2003)
					{
						return Color.FromArgb(123, 164, 224);
					}
					return Color.FromArgb(197, 194, 184);
				}
				if (colorScheme == global::a.bck("ᒱᓘᓖᓎᒼᓝᓎᓊᓍ"))
				{
					if (vsStyle == VisualStyle.Office2003)
					{
						return Color.FromArgb(181, 196, 143);
					}
					return Color.FromArgb(197, 194, 184);
				}
				if (colorScheme == global::a.bck("ᒶᓎᓝᓊᓕᓕᓒᓌ"))
				{
					return Color.FromArgb(165, 164, 189);
				}
			}
			return SystemColors.ControlDark;
		}
		/// <summary>
		/// Disposes and clears each cached pen, so the next property read recreates it from the
		/// current color fields; calling it twice is harmless.
		/// </summary>
		public void DisposePens()
		{
			if (this.dropDownBorderPen != null)
			{
				this.dropDownBorderPen.Dispose();
				this.dropDownBorderPen = null;
			}
			if (this.darkBorderPen != null)
			{
				this.darkBorderPen.Dispose();
				this.darkBorderPen = null;
			}
			if (this.shadowPen != null)
			{
				this.shadowPen.Dispose();
				this.shadowPen = null;
			}
			if (this.lightPen != null)
			{
				this.lightPen.Dispose();
				this.lightPen = null;
			}
			if (this.softShadowPen != null)
			{
				this.softShadowPen.Dispose();
				this.softShadowPen = null;
			}
		}
		/// <summary>
		/// A LinearGradientBrush cannot be built on a zero-width or zero-height rectangle, so such
		/// input gets a solid button-face brush instead.
		/// </summary>
		public Brush CreateBackgroundBrush(Rectangle rect, float gradientAngle)
		{
			Brush result;
			if (rect.Width > 0 && rect.Height > 0)
			{
				Brush brush = new LinearGradientBrush(rect, this.controlLightColor, this.buttonFaceColor, gradientAngle);
				result = brush;
			}
			else
			{
				result = new SolidBrush(this.buttonFaceColor);
			}
			return result;
		}
		/// <summary>
		/// Same empty-rectangle fallback; the vertical gradient runs from button face to the light
		/// control color.
		/// </summary>
		public Brush CreateHotBrush(Rectangle rect)
		{
			Brush result;
			if (rect.Width > 0 && rect.Height > 0)
			{
				result = new LinearGradientBrush(rect, this.buttonFaceColor, this.controlLightColor, 90f);
			}
			else
			{
				result = new SolidBrush(this.buttonFaceColor);
			}
			return result;
		}
		/// <summary>
		/// The pressed gradient starts at a mix of button face and dark control color and ends at
		/// the system dark control color; empty rectangles again get a solid brush.
		/// </summary>
		public Brush CreatePressedBrush(Rectangle rect)
		{
			Brush result;
			if (rect.Width > 0 && rect.Height > 0)
			{
				result = new LinearGradientBrush(rect, ScheduleUtility.MixColors(this.buttonFaceColor, this.controlDarkColor, 0.5f), SystemColors.ControlDark, 90f);
			}
			else
			{
				result = new SolidBrush(this.buttonFaceColor);
			}
			return result;
		}
		public Pen DropDownBorderPen
		{
			get
			{
				if (this.dropDownBorderPen == null)
				{
					this.dropDownBorderPen = new Pen(this.dropDownBorderColor);
				}
				return this.dropDownBorderPen;
			}
		}
		/// <summary>
		/// VS2005 draws dark borders in the scheme border color; other styles mix button face with
		/// the theme border color.
		/// </summary>
		public Pen DarkBorderPen
		{
			get
			{
				if (this.darkBorderPen == null)
				{
					if (this.visualStyle == VisualStyle.VS2005)
					{
						this.darkBorderPen = new Pen(this.borderColor);
					}
					else
					{
						this.darkBorderPen = new Pen(ScheduleUtility.MixColors(this.buttonFaceColor, this.themeBorderColor, 0.75f));
					}
				}
				return this.darkBorderPen;
			}
		}
		public Pen LightPen
		{
			get
			{
				if (this.lightPen == null)
				{
					this.lightPen = new Pen(this.controlLightColor);
				}
				return this.lightPen;
			}
		}
		public Pen ShadowPen
		{
			get
			{
				if (this.shadowPen == null)
				{
					this.shadowPen = new Pen(ScheduleUtility.MixColors(this.controlDarkColor, this.buttonFaceColor, 0.35f));
				}
				return this.shadowPen;
			}
		}
		public Pen SoftShadowPen
		{
			get
			{
				if (this.softShadowPen == null)
				{
					this.softShadowPen = new Pen(ScheduleUtility.MixColors(this.controlDarkColor, this.buttonFaceColor, 0.1f));
				}
				return this.softShadowPen;
			}
		}
		/// <summary>
		/// Draws the image centered in r, with every pure black pixel repainted in targetColor. For
		/// example, a 16-pixel-wide image in a 20-pixel-wide r starts at r.Left + 2; an image
		/// larger than r gets a negative offset and overhangs it equally on both sides.
		/// </summary>
		public void DrawRemappedImage(Graphics graph, Image image, Rectangle r, Color targetColor)
		{
			ImageAttributes attr = new ImageAttributes();
			ColorMap mp = new ColorMap
			{
				NewColor = targetColor,
				OldColor = Color.Black
			};
			ColorMap[] remapTable = new ColorMap[]
			{
				mp
			};
			attr.SetRemapTable(remapTable);
			Rectangle imageRect = new Rectangle(r.Left + (r.Width - image.Width) / 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
			graph.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
			attr.Dispose();
			attr = null;
		}
		/// <summary>
		/// Paints one tab and returns the rectangle left for its content. Office styles return rect
		/// unchanged; the classic path shrinks it past the border, e.g. a 100×24 tab returns 96×20,
		/// offset by 2 when hot and by 1 otherwise.
		/// </summary>
		internal Rectangle DrawTabBackground(Graphics graph, Rectangle rect, bool selected, bool hot, VisualStyle style, BorderFlags borderFlags, bool drawBottomBorder)
		{
			if (ScheduleUtility.IsOfficeStyle(style))
			{
				// The brush is built one pixel taller than the area it fills, so the fill ends
				// before the gradient's final row.
				rect.Height++;
				Brush brush;
				if (selected && hot)
				{
					brush = new LinearGradientBrush(rect, this.hotSelectedGradientStartColor, this.hotSelectedGradientEndColor, 90f);
				}
				else if (selected)
				{
					brush = new LinearGradientBrush(rect, this.selectedGradientStartColor, this.selectedGradientEndColor, 90f);
				}
				else if (hot)
				{
					brush = new LinearGradientBrush(rect, this.hotGradientStartColor, this.hotGradientEndColor, 90f);
				}
				else
				{
					brush = new LinearGradientBrush(rect, this.tabGradientStartColor, this.tabGradientEndColor, 90f);
				}
				rect.Height--;
				graph.FillRectangle(brush, rect);
				// Hot or selected tabs get a full border in the scheme border color; plain tabs
				// draw only the edges named in borderFlags.
				if (selected || hot)
				{
					Pen pen = new Pen(this.borderColor);
					ScheduleUtility.DrawBorder(graph, pen, rect);
					pen.Dispose();
					pen = null;
				}
				else
				{
					Pen pen2 = new Pen(this.tabBorderColor);
					// A flag counts as set when the masked value is above None; the left and right
					// edges are inset vertically so adjacent plain tabs show short separators
					// rather than full lines.
					if ((borderFlags & BorderFlags.Left) > BorderFlags.None)
					{
						graph.DrawLine(this.LightPen, rect.Left, rect.Top + 4, rect.Left, rect.Bottom - 4);
					}
					if ((borderFlags & BorderFlags.Top) > BorderFlags.None)
					{
						graph.DrawLine(this.LightPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					}
					if ((borderFlags & BorderFlags.Bottom) > BorderFlags.None)
					{
						graph.DrawLine(pen2, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					}
					if ((borderFlags & BorderFlags.Right) > BorderFlags.None)
					{
						graph.DrawLine(pen2, rect.Right - 1, rect.Top + 3, rect.Right - 1, rect.Bottom - 5);
					}
					pen2.Dispose();
					pen2 = null;
				}
				brush.Dispose();
				brush = null;
			}
			else
			{
				Brush brush;
				if (hot)
				{
					brush = this.CreateHotBrush(rect);
				}
				else
				{
					brush = this.CreateBackgroundBrush(rect, 90f);
				}
				graph.FillRectangle(brush, rect);
				brush.Dispose();
				brush = null;
				// The classic path fills first and then draws bevel edges, shrinking rect after
				// each ring so the next ring and the returned rectangle sit inside the previous
				// one.
				if (hot)
				{
					graph.DrawLine(this.DarkBorderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(this.DarkBorderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Inflate(-2, -2);
				}
				else if (selected)
				{
					// The selected bevel is drawn with a pen built from a gradient brush, so its
					// lines shade from top to bottom.
					brush = new LinearGradientBrush(new Rectangle(rect.X, rect.Y - 1, rect.Width, rect.Height + 1), ScheduleUtility.MixColors(this.controlLightColor, this.themeAccentColor, 0.5f), ScheduleUtility.MixColors(Color.Red, this.themeAccentColor, 0.35f), 90f);
					Pen pen3 = new Pen(brush);
					graph.DrawLine(pen3, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					graph.DrawLine(pen3, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
					graph.DrawLine(this.DarkBorderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(this.DarkBorderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Inflate(-1, -1);
					graph.DrawLine(pen3, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(pen3, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					// Width and height shrink without moving the origin, which moves only the
					// right and bottom edges inward for the next pair of lines.
					rect.Width--;
					rect.Height--;
					graph.DrawLine(pen3, rect.Left, rect.Top, rect.Right - 2, rect.Top);
					graph.DrawLine(pen3, rect.Left, rect.Bottom - 1, rect.Left, rect.Top + 1);
					graph.DrawLine(pen3, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(pen3, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					pen3.Dispose();
					brush.Dispose();
					rect.Width--;
					rect.Height--;
				}
				else
				{
					graph.DrawLine(this.LightPen, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
					graph.DrawLine(this.LightPen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
					graph.DrawLine(this.DarkBorderPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(this.DarkBorderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Inflate(-1, -1);
					graph.DrawLine(this.ShadowPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(this.ShadowPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Width--;
					rect.Height--;
					graph.DrawLine(this.SoftShadowPen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
					graph.DrawLine(this.SoftShadowPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
					rect.Width--;
					rect.Height--;
				}
			}
			// The bottom strip is drawn over the rectangle as it now stands, which for classic
			// styles is the shrunken content area, with the same one-pixel-taller brush and a
			// solid line on its last row.
			if (drawBottomBorder)
			{
				rect.Height++;
				Brush brush = new LinearGradientBrush(rect, this.bottomBorderStartColor, this.bottomBorderEndColor, 90f);
				rect.Height--;
				graph.FillRectangle(brush, rect);
				brush.Dispose();
				brush = null;
				Pen pen2 = new Pen(this.bottomBorderLineColor);
				graph.DrawLine(pen2, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				pen2.Dispose();
				pen2 = null;
			}
			return rect;
		}
	}
}
