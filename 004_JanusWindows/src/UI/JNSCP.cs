/*
 * Supplies a color palette and GDI+ painting routines for Office-style config buttons, split check
 * buttons and tab strips. SetColors fills the public Color fields. For the Custom scheme most are
 * blended from the custom color according to its brightness, and for Default, Blue, Black and
 * Silver they are fixed RGB values. The hot, pressed, checked and dropped-down colors are set
 * afterwards from a control renderer or fixed constants. The button and tab methods read those
 * fields, so SetColors must have run first; until then each field is the default Color, which is
 * fully transparent. The button methods fill an inset rectangle, lay a glow, gloss or spot overlay
 * with a static helper, then stroke a gradient outline through DrawBorder.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.UI.Tab;
using Janus.Windows.Common;

namespace Janus.Windows.UI
{
	/// <summary>
	/// Derives from JNSAL: the constructor passes the scheme and custom color to it, SetColors
	/// reads the inherited colorScheme and customColor, and the methods in the OverrideVisualStyle
	/// region override its drawing members.
	/// </summary>
	internal class JNSCP:JNSAL
	{
		/// <summary>
		/// Scheme-dependent palette set by the switch in SetColors. For Custom most entries are
		/// Blend results of the custom color, and for the named schemes they are fixed RGB values.
		/// The tab methods read barFlat, barLined, captionButton, buttonBar, button,
		/// labelSplitterColor1/2, buttonBorder, captionBorder, moreButton, captionText and
		/// tabSeparator2.
		/// </summary>
		public Color captionBorder;
		public Color captionText;
		public Color captionButton;
		public Color tabText;
		public Color tabTextSelected;
		public Color tabSeparator2;
		public Color barFlat;
		public Color barLined;
		public Color bar1;
		public Color buttonBar;
		public Color button;
		public Color buttonBorder;
		public Color moreButton;
		public Color confimationBorder;
		public Color labelSplitterColor1;
		public Color labelSplitterColor2;
		public Color disabledFore;
		/// <summary>
		/// Hot and pressed colors are copied from the control renderer after the switch in
		/// SetColors, so they come from that renderer rather than from the per-scheme values above.
		/// </summary>
		public Color borderHot1;
		public Color borderHot2;
		public Color innerBorderHot1;
		public Color lightColorHot;
		public Color lightSpotHot;
		public Color borderPressed1;
		public Color borderPressed2;
		public Color lighpotPressed;
		public Color innerBorderPressed1;
		public Color innerBorderPressed2;
		/// <summary>
		/// Fixed gradient ends for the outline of DrawConfigButtonCheckedNotSelected.
		/// </summary>
		public Color checkSelectedBorder1;
		public Color checkSelectedBorder2;
		/// <summary>
		/// Fixed gradient ends for the outline of DrawConfigButtonChecked.
		/// </summary>
		public Color buttonChecked1;
		public Color buttonChecked2;
		/// <summary>
		/// Dropped-down fill, spot and inner ring colors, used by DrawConfigButtonChecked and
		/// DrawCheckButtonFrame.
		/// </summary>
		public Color lightColorDroppedDown;
		public Color lighpotDroppedDown;
		public Color innerBorderDroppedDown1;
		public Color innerBorderDroppedDown2;
		//Button background
		public Color backgroundButtonSelected1;
		/// <summary>
		/// The first is the solid fill and the second the gloss color in
		/// DrawConfigButtonCheckedNotSelected.
		/// </summary>
		public Color backgroundButtonSelected2;

		/// <summary>
		/// Hands both arguments to the base constructor and does nothing else; the palette fields
		/// keep their default values until SetColors runs.
		/// </summary>
		public JNSCP(OfficeColorScheme colorScheme, Color customColor):base(colorScheme, customColor)
		{
		}

		/// <summary>
		/// Fills the palette in two stages. The switch sets the scheme-dependent fields from
		/// colorScheme and customColor, and a scheme value not listed leaves them unchanged. The
		/// code after the switch then sets the disabled, hot, pressed, checked and dropped-down
		/// colors for every scheme, so those do not depend on which case ran.
		/// </summary>
		protected override void SetColors()
		{
			switch (colorScheme)
			{
				case OfficeColorScheme.Custom:
					// GetBrightness returns HSL lightness from 0 to 1, computed as (max+min)/2 of
					// the channels scaled to 0..1; for (40,40,40) it is about 0.16.
					Color baseColor = base.customColor;

					float bright = baseColor.GetBrightness();

					// Dark custom colors are lifted toward white. Example with (40,40,40) and bar1
					// at 23 percent: 40*77/100 = 30 plus 255*23/100 = 58, so bar1 is (88,88,88).
					// The selected tab text is fixed black in this branch.
					if(bright < 0.35f)																   
					{
						bar1					= Blend(baseColor,Color.White, 23);
						confimationBorder		= Blend(baseColor,Color.White, 45);
						labelSplitterColor1		= Blend(baseColor,Color.White, 81);
						labelSplitterColor2		= Blend(baseColor,Color.White, 79);
						barFlat					= Blend(baseColor,Color.White, 79);
						barLined				= Blend(baseColor,Color.White, 64);
						captionBorder			= Blend(baseColor,Color.White, 37);
						buttonBorder			= captionBorder;
						moreButton				= captionBorder;
						captionText				= Blend(baseColor,Color.White, 31);
						captionButton			= Blend(baseColor,Color.White, 58);
						buttonBar				= Blend(baseColor,Color.White, 50);
						button					= captionBorder;
						// tabSeparator2 is the same fixed gray in every branch and scheme.
						tabSeparator2			= Color.FromArgb(182,186,191);
						tabText					= Blend(baseColor,Color.White, 89);
						tabTextSelected			= Color.FromArgb(0,0,0);
					}
					else
					{
						// Very light base colors are darkened first.
						if(bright > 0.85f)																   
						{
							// For white this gives 255*75/100 = 191 per channel, so a custom white
							// is treated as (191,191,191); baseColor2 below then becomes
							// 191*85/100 = 162.
							baseColor = Blend(baseColor,Color.Black, 25);
						}

						// baseColor2, 15 percent toward black, is the start for bar1,
						// captionBorder and captionText, which therefore come out darker than
						// barFlat and barLined blended from baseColor.
						Color baseColor2 = Blend(baseColor,Color.Black, 15);

						bar1					= Blend(baseColor2, Color.White, 12);
						barFlat					= Blend(baseColor,Color.White, 86);
						barLined				= Blend(baseColor,Color.White, 67);
						confimationBorder		= Blend(baseColor,Color.White, 43);
						labelSplitterColor1		= Blend(baseColor, Color.White, 95);
						labelSplitterColor2		= Blend(baseColor, Color.White, 88);
						captionBorder			= Blend(baseColor2 , Color.White, 30);
						buttonBorder			= captionBorder;
						moreButton				= captionBorder;
						captionText				= Blend(baseColor2, Color.White, 15);
						captionButton			= Blend(baseColor,Color.White, 63);
						buttonBar				= Blend(baseColor,Color.White, 50);
						button					= captionText;
						tabSeparator2			= Color.FromArgb(182,186,191);
						// Tab text here is 66 percent toward black and the selected tab text
						// reuses it, unlike the dark branch, where the text is lifted toward
						// white.
						tabText					= Blend(baseColor,Color.Black, 66);
						tabTextSelected			= tabText;
					}
					break;

				// Default falls through to Blue and gets exactly the same fixed values.
				case OfficeColorScheme.Default:
				case OfficeColorScheme.Blue:
					bar1 					= Color.FromArgb(139,160,188);
					barFlat					= Color.FromArgb(239,246,253);
					barLined				= Color.FromArgb(216,228,242);
					confimationBorder		= Color.FromArgb(187,206,230);
					labelSplitterColor1		= Color.FromArgb(245,250,255);
					labelSplitterColor2		= Color.FromArgb(239,246,253);
					captionBorder			= Color.FromArgb(159,178,199);
					buttonBorder			= Color.FromArgb(159,178,199);
					moreButton				= Color.FromArgb(159,178,199);
					captionText				= Color.FromArgb(139,160,188);
					captionButton			= Color.FromArgb(214,223,234);
					buttonBar				= Color.FromArgb(200,215,233);
					button					= Color.FromArgb(177,181,186);
					tabSeparator2			= Color.FromArgb(182,186,191);
					tabText					= Color.FromArgb(30,57,91);
					tabTextSelected 		= Color.FromArgb(30,57,91);
					break;

				// Black uses fixed grays; tab text is light (226) while the selected tab text is
				// black.
				case OfficeColorScheme.Black:
					bar1					= Color.FromArgb(59,59,59);
					confimationBorder		= Color.FromArgb(113,113,113);
					labelSplitterColor1		= Color.FromArgb(207,207,207);
					labelSplitterColor2		= Color.FromArgb(201,201,201);
					barFlat					= Color.FromArgb(201,201,201);
					barLined				= Color.FromArgb(163,163,163);
					captionBorder			= Color.FromArgb(94,94,94);
					moreButton				= captionBorder;
					buttonBorder			= Color.FromArgb(94,94,94);
					captionText				= Color.FromArgb(78,78,78);
					captionButton			= Color.FromArgb(148,149,151);
					buttonBar				= Color.FromArgb(127,127,127);
					button					= Color.FromArgb(94,94,94);
					tabSeparator2			= Color.FromArgb(182,186,191);
					tabText					= Color.FromArgb(226,226,226);
					tabTextSelected 		= Color.FromArgb(0,0,0);
					break;

				// Silver uses fixed values, with pure white for barFlat and both label splitter
				// colors.
				case OfficeColorScheme.Silver:
					bar1					= Color.FromArgb(157,159,161);
					confimationBorder		= Color.FromArgb(227,230,232);
					labelSplitterColor1		= Color.FromArgb(255,255,255);
					labelSplitterColor2		= Color.FromArgb(255,255,255);
					barFlat					= Color.FromArgb(255,255,255);
					barLined				= Color.FromArgb(234,237,241);
					captionBorder			= Color.FromArgb(182,186,191);
					buttonBorder			= Color.FromArgb(182,186,191);
					moreButton				= Color.FromArgb(182,186,191);
					captionText				= Color.FromArgb(139,144,151);
					captionButton			= Color.FromArgb(229,232,235);
					buttonBar				= Color.FromArgb(231,233,235);
					button					= Color.FromArgb(177,181,186);
					tabSeparator2			= Color.FromArgb(182,186,191);
					tabText					= Color.FromArgb(59,59,59);
					tabTextSelected 	    = Color.FromArgb(59,59,59);
					break;
			}

			// The renderer is looked up from the OfficeColorScheme and OfficeCustomColor
			// properties rather than the colorScheme and customColor fields the switch read; its
			// colors fill the disabled, hot and pressed fields below.
			Office2010ControlRenderer r = Office2010SchemeInformation.GetControlRenderer(this.OfficeColorScheme, this.OfficeCustomColor);

            this.disabledFore = r.DisabledForegroundColor;
			this.borderHot1 = r.HotBorderColor1;
			this.borderHot2 = r.HotBorderColor2;
            this.innerBorderHot1 = r.HotInnerBorderColor1;
			this.lightColorHot = r.HotLightColor;
			this.lightSpotHot = r.HotLightSpotColor;

			this.borderPressed1 = r.BorderPressedColor1;
			this.borderPressed2 = r.BorderPressedColor2;
			this.lighpotPressed = r.PressedLightColor;
			this.innerBorderPressed1 = r.PressedInnerBorderColor1;
			this.innerBorderPressed2 = r.PressedInnerBorderColor2;

			// Selected, checked and dropped-down colors are fixed warm yellows and oranges,
			// identical for every scheme.
			this.backgroundButtonSelected1 = Color.FromArgb(255, 217, 108);
			this.backgroundButtonSelected2 = Color.FromArgb(255, 244, 128);
			
			this.buttonChecked1 = Color.FromArgb(194, 138, 48);
			this.buttonChecked2 = Color.FromArgb(194, 164, 77);
			this.lightColorDroppedDown = Color.FromArgb(255, 225, 105);
			this.lighpotDroppedDown = Color.FromArgb(235, 152, 84);
			this.innerBorderDroppedDown1 = Color.FromArgb(255, 239, 172);
			this.innerBorderDroppedDown2 = Color.FromArgb(255, 255, 255);

			this.checkSelectedBorder1 = Color.FromArgb(194, 138, 48);
			this.checkSelectedBorder2 = Color.FromArgb(194, 164, 77);
		}

		/// <summary>
		/// Mixes each RGB channel linearly: base*(100-percent)/100 + blend*percent/100, with each
		/// term truncated by integer division. A percent above 100 is capped, so the result is then
		/// the blend color. The alpha of both inputs is dropped and the result is opaque. Example:
		/// black with white at 50 gives 0 + 255*50/100 = 127 per channel, so (127,127,127).
		/// </summary>
		private static Color Blend(Color baseColor, Color blendColor, int percent)
		{
			if(percent > 100)
			{
				percent = 100;
			}

			int r = baseColor.R * (100 - percent)/100 + blendColor.R * percent/100;
			int g = baseColor.G * (100 - percent)/100 + blendColor.G * percent/100;
			int b = baseColor.B * (100 - percent)/100 + blendColor.B * percent/100;

			if(r > 255) 
				r = 255;
			if(g > 255) 
				g = 255;
			if(b > 255) 
				b = 255;

			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Fills the rectangle inset by one pixel with backgroundButtonSelected1, overlays
		/// DrawGlossBackground in backgroundButtonSelected2, then strokes the outline with a
		/// vertical gradient from checkSelectedBorder1 to checkSelectedBorder2.
		/// </summary>
		internal void DrawConfigButtonCheckedNotSelected(Graphics g, Rectangle bounds)
		{
			// innerbounds only serves this size test: inset by one and grown by one, its height is
			// bounds.Height - 1, so a bounds of height 1 or less draws nothing. The other config
			// button methods use the same test.
			Rectangle innerbounds = Rectangle.Inflate(bounds, -1, -1);
			innerbounds.Y -= 1;
			innerbounds.Height += 1;
			if(innerbounds.Height <= 0)
				return;
			Rectangle bounds2 = bounds;
			bounds2.Inflate(-1, -1);
			Brush b = new SolidBrush(this.backgroundButtonSelected1);
			g.FillRectangle(b, bounds2);
			b.Dispose();
			
			DrawGlossBackground(g, bounds2, this.backgroundButtonSelected2);

			SmoothingMode sms = g.SmoothingMode;
			// The border gradient spans at least 67 pixels, starting one pixel above the top. On a
			// 22-pixel button only about the upper third of the ramp shows, while an 80-pixel
			// button gets a span of 80 + 1 = 81 covering the whole outline.
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			innerbounds = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush br2 = new LinearGradientBrush(innerbounds, this.checkSelectedBorder1, this.checkSelectedBorder2, 
				LinearGradientMode.Vertical);
			// Anti-aliasing is switched on only for the outline; the caller's smoothing mode saved
			// above is restored after it.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen p = new Pen(br2))
			  {
				DrawBorder(g, bounds, p, BorderFlags.All);
			  }
			br2.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Paints the checked state: fill with lightColorDroppedDown, a one-pixel inner ring in
		/// innerBorderDroppedDown1, the DrawSpotBackground glow, then the outer gradient from
		/// buttonChecked1 to buttonChecked2. The size test and the 67-pixel gradient span work as
		/// in DrawConfigButtonCheckedNotSelected.
		/// </summary>
		internal void DrawConfigButtonChecked(Graphics g, Rectangle bounds)
		{
			Rectangle innerbounds = Rectangle.Inflate(bounds, -1, -1);
			innerbounds.Y -= 1;
			innerbounds.Height += 1;
			if(innerbounds.Height <= 0)
				return;
			Rectangle bounds2 = bounds;
			bounds2.Inflate(-1, -1);
			Brush b = new SolidBrush(this.lightColorDroppedDown);
			g.FillRectangle(b, bounds2);
			b.Dispose();

			SmoothingMode sms = g.SmoothingMode;

			// r3 equals bounds2, so the inner ring's right and bottom lines fall one pixel inside
			// the outer outline drawn later.
			Rectangle r3 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen p2 = new Pen(this.innerBorderDroppedDown1))
			{
				DrawBorder(g, r3, p2, BorderFlags.All);
			}
			
			// The spot glow is painted after the inner ring and clipped to the same inset
			// rectangle, so it can cover part of that ring.
			DrawSpotBackground(g, bounds2, this.innerBorderDroppedDown2);

			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			innerbounds = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush br2 = new LinearGradientBrush(innerbounds, this.buttonChecked1, this.buttonChecked2, 
				LinearGradientMode.Vertical);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen p = new Pen(br2))
			{
				DrawBorder(g, bounds, p, BorderFlags.All);
			}

			br2.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Fills with lightColorHot, adds DrawOuterGlowBackground in lightSpotHot and an inner ring
		/// in innerBorderHot1, then strokes the outer gradient from borderHot1 to borderHot2. The
		/// size test and gradient span are the same as in the other config buttons.
		/// </summary>
		internal void DrawConfigButtonHot(Graphics g, Rectangle bounds)
		{
			Rectangle innerbounds = Rectangle.Inflate(bounds, -1, -1);
			innerbounds.Y -= 1;
			innerbounds.Height += 1;
			if(innerbounds.Height <= 0)
				return;
			Rectangle bounds2 = bounds;
			bounds2.Inflate(-1, -1);
			Brush b = new SolidBrush(this.lightColorHot);
			g.FillRectangle(b, bounds2);
			b.Dispose();
			DrawOuterGlowBackground(g, bounds2, this.lightSpotHot);

			SmoothingMode sms = g.SmoothingMode;

			Rectangle r3 = Rectangle.Inflate(bounds, -1, -1);
			using (Pen p2 = new Pen(this.innerBorderHot1))
			{
				DrawBorder(g, r3, p2, BorderFlags.All);
			}

			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			innerbounds = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush br2 = new LinearGradientBrush(innerbounds, this.borderHot1, this.borderHot2, 
				LinearGradientMode.Vertical);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen p = new Pen(br2))
			{
				DrawBorder(g, bounds, p, BorderFlags.All);
			}

			br2.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Fills with lighpotPressed, strokes the outer gradient from borderPressed1 to
		/// borderPressed2, then draws three inner rings that fade inward.
		/// </summary>
		internal void DrawConfigButtonPressed(Graphics g, Rectangle bounds)
		{
			Rectangle innerbounds = Rectangle.Inflate(bounds, -1, -1);
			innerbounds.Y -= 1;
			innerbounds.Height += 1;
			if(innerbounds.Height <= 0)
				return;
			Rectangle bounds2 = bounds;
			bounds2.Inflate(-1, -1);
			Brush b = new SolidBrush(this.lighpotPressed);
			g.FillRectangle(b, bounds2);
			b.Dispose();

			SmoothingMode sms = g.SmoothingMode;
			int height = 67;
			if (bounds.Height + 1 > height)
			{
				height = bounds.Height + 1;
			}
			innerbounds = new Rectangle(bounds.X, bounds.Top - 1, bounds.Width, height);
			LinearGradientBrush br0 = new LinearGradientBrush(innerbounds, this.borderPressed1, this.borderPressed2, 
				LinearGradientMode.Vertical);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen p = new Pen(br0))
			{
				DrawBorder(g, bounds, p, BorderFlags.All);
			}
			br0.Dispose();

			// Alpha per inner ring from the outside in: each ring sits one pixel further in and is
			// fainter, 255, then 125, then 35, which darkens the inside edge of the outline.
			int[] iterations = new int[]{255, 125, 35};

			// Smoothing is restored before the rings, so they are drawn in the caller's mode
			// rather than anti-aliased.
			g.SmoothingMode = sms;
			

			for(int i = 0; i < 3; i++)
			{
				// bounds is a struct parameter, so shrinking it here leaves the caller's rectangle
				// untouched; each ring's gradient is built on its own shrunk rectangle rather than
				// on the 67-pixel span.
				bounds.Inflate(-1, -1);
				br0 = new LinearGradientBrush(bounds, Color.FromArgb(iterations[i], this.innerBorderPressed1), 
					Color.FromArgb(iterations[i], this.innerBorderPressed2), 
					LinearGradientMode.Vertical);
				using (Pen p6 = new Pen(br0))
				{
					DrawBorder(g, bounds, p6, BorderFlags.All);
				}
				br0.Dispose();
			}
		}

		/// <summary>
		/// Strokes the rectangle outline as one path, with the right and bottom lines at Right-1
		/// and Bottom-1 so a one-pixel pen stays inside bounds. Each corner named in flags is
		/// stepped in by one pixel, which softens it, and the other corners stay square. AddLine
		/// joins each segment to the previous one. Example for (0,0,10,5) with all four flagged:
		/// the top runs (1,0) to (8,0), the right (9,1) to (9,3), the bottom (8,4) to (1,4) and the
		/// left (0,3) to (0,1).
		/// </summary>
		internal void DrawBorder(Graphics graphics, Rectangle bounds, Pen pen, BorderFlags flags)
		{
			// l, m, n and num4 are 1 when their corner flag is set and 0 otherwise, and serve as
			// that corner's pixel offset.
			int l = ((flags & BorderFlags.TopLeft) == 0) ? 0 : 1;
			int m = ((flags & BorderFlags.TopRight) == 0) ? 0 : 1;
			int n = ((flags & BorderFlags.BottomLeft) == 0) ? 0 : 1;
			int num4 = ((flags & BorderFlags.BottomRight) == 0) ? 0 : 1;
			GraphicsPath path = new GraphicsPath();
			path.AddLine(bounds.X + l, bounds.Top, bounds.Right - 1 - m, bounds.Top);
			path.AddLine(bounds.Right - 1 - m, bounds.Top, bounds.Right - 1 - m, bounds.Top + m);
			path.AddLine(bounds.Right - 1, bounds.Top + m, bounds.Right - 1, bounds.Bottom - 1 - num4);
			path.AddLine(bounds.Right - 1, bounds.Bottom - 1 - num4, bounds.Right - 1 - num4, bounds.Bottom - 1 - num4);
			path.AddLine(bounds.Right - 1 - num4, bounds.Bottom - 1, bounds.X + n, bounds.Bottom - 1);
			path.AddLine(bounds.X + n, bounds.Bottom - 1, bounds.X + n, bounds.Bottom - 1 - n);
			path.AddLine(bounds.X, bounds.Bottom - 1 - n, bounds.X, bounds.Y + l);
			path.AddLine(bounds.X, bounds.Top + l, bounds.X + l, bounds.Top + l);
			graphics.DrawPath(pen, path);
			path.Dispose();
		}

		/// <summary>
		/// Paints a warm highlight rising from the bottom edge of rect and a faint white sheen
		/// along its top edge. Both ellipses reach a third of the width past each side and are
		/// centered on an edge, so the clip keeps only their halves inside rect. Example: rect
		/// (0,0,30,20) gives a lower ellipse (-10,10,50,20), centered on y = 20 and visible from y
		/// = 10 to 20.
		/// </summary>
		internal static void DrawSpotBackground(Graphics g, Rectangle rect, Color Color)
		{
			// An empty rect returns before the clip or smoothing mode is changed.
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			// The old clip is kept in region and put back at the end. The new clip is rect
			// intersected with the current clip, so painting stays inside both.
			Region region=g.Clip,iregion=new Region(rect);
            if(g.Clip!=null)
            iregion.Intersect(g.Clip);
			g.Clip = iregion;
			SmoothingMode sms = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top + rect.Height - 10, rect.Width + ((rect.Width / 3) * 2), 20);
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(bounds);
			PathGradientBrush brush = new PathGradientBrush(path);
			Color = Color.FromArgb(255, 252, 219);
			brush.CenterColor = Color;
			brush.SurroundColors = new Color[]{Color.FromArgb(0, System.Drawing.Color.White)};
			brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			// The lower ellipse is filled twice with the same path brush: first from a light warm
			// center to transparent white at the rim, then with a white center at alpha 125 on
			// top, which brightens the middle.
			g.FillPath(brush, path);
			brush.CenterColor = Color.FromArgb(125, System.Drawing.Color.White);
			g.FillPath(brush, path);
			path.Dispose();
			brush.Dispose();
			// The top ellipse is 18 pixels tall, so its center is rect.Top - 9 + 9 = rect.Top; it
			// fades from white at alpha 100 to transparent.
			bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top - 9, rect.Width + ((rect.Width / 3) * 2), 18);
			path = new GraphicsPath();
			path.AddEllipse(bounds);
			brush = new PathGradientBrush(path);
			Color = Color.FromArgb(100, System.Drawing.Color.White);
			brush.CenterColor = Color;
			brush.SurroundColors = new Color[]{Color.Transparent};
			brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			g.FillPath(brush, path);
			path.Dispose();
			brush.Dispose();
			// Clip and smoothing mode go back to the caller's values.
			g.Clip = region;
			iregion.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Paints a faint white rim over the whole rect, a colored highlight from the bottom edge
		/// and a white sheen on the top edge. Each is clipped to rect within the caller's clip.
		/// </summary>
		internal static void DrawOuterGlowBackground(Graphics g, Rectangle rect, Color Color)
		{
			Rectangle bounds = Rectangle.Empty;
			{
				bounds = rect;
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Region region = g.Clip, iregion = new Region(rect);
            if(g.Clip!=null)
            iregion.Intersect(g.Clip);
			g.Clip = iregion;
			SmoothingMode sms = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			// The first brush runs from a transparent center (Color.Empty) to white at alpha 10 on
			// the rectangle path's edge, so only the area near the border lightens slightly.
			PathGradientBrush brush = new PathGradientBrush(path);
			brush.CenterColor = Color.Empty;
			brush.SurroundColors = new Color[]{Color.FromArgb(10, System.Drawing.Color.White)};
			brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			g.FillRectangle(brush, rect);
			path.Dispose();
			brush.Dispose();
			// The lower ellipse is 18 pixels tall, centered on the bottom edge and a third of the
			// width wider on each side. It is filled with the given color fading to transparent,
			// then again with a white center at alpha 125.
			bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top + rect.Height - 9, rect.Width + ((rect.Width / 3) * 2), 18);
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			path = new GraphicsPath();
			path.AddEllipse(bounds);
			brush = new PathGradientBrush(path);
			brush.CenterColor = Color;
			brush.SurroundColors = new Color[]{Color.FromArgb(0,System.Drawing.Color.White)};
			brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			g.FillPath(brush, path);
			brush.CenterColor = Color.FromArgb(125, System.Drawing.Color.White);
			g.FillPath(brush, path);
			path.Dispose();
			brush.Dispose();
			// The top ellipse is 14 pixels tall and centered on the top edge, with white at alpha
			// 100 fading out.
			bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top - 7, rect.Width + ((rect.Width / 3) * 2), 14);
			path = new GraphicsPath();
			path.AddEllipse(bounds);
			brush = new PathGradientBrush(path);
			Color = Color.FromArgb(100, System.Drawing.Color.White);
			brush.CenterColor = Color;
			brush.SurroundColors = new Color[] { System.Drawing.Color.Transparent };
			brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
			g.FillPath(brush, path);
			path.Dispose();
			brush.Dispose();
			g.Clip = region;
			iregion.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Paints a gloss: an ellipse along the bottom edge in the given color and a fainter one
		/// along the top edge, each extending a quarter of the width past both sides. Example: a
		/// rect 40 wide gives ellipses 60 wide starting 10 pixels left of rect.
		/// </summary>
		internal static void DrawGlossBackground(Graphics g, Rectangle rect, Color Color)
		{
			Rectangle bounds = Rectangle.Empty;
			{
				bounds = rect;
			}

			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Region region = g.Clip, iregion = new Region(rect);
            if(g.Clip!=null)
            iregion.Intersect(g.Clip);
			g.Clip = iregion;
			SmoothingMode sms = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// The lower ellipse is 22 pixels tall and centered on the bottom edge, with the
			// gradient center moved 4 pixels down, below the edge where the clip cuts.
			bounds = new Rectangle(rect.X - (rect.Width / 4), rect.Top + rect.Height - 11, rect.Width + (rect.Width / 2), 22);
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				PathGradientBrush brush = new PathGradientBrush(path);
				brush.CenterColor = Color;
				brush.SurroundColors = new Color[]{Color.FromArgb(8, Color)};
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), (bounds.Y + (bounds.Height / 2)) + 4);
				// SetSigmaBellShape(0.5f) gives the falloff from center to rim a bell-shaped
				// curve. The first fill fades from full color to alpha 8 at the rim, and the
				// second adds the color again at alpha 55 in the center.
				brush.SetSigmaBellShape(0.5f);
				g.FillPath(brush, path);
				brush.CenterColor = Color.FromArgb(55, Color);
				g.FillPath(brush, path);
				brush.Dispose();
			}
			// The upper ellipse is the same size, centered on the top edge with its gradient
			// center 4 pixels down into rect, fading from the color at alpha 35 to transparent.
			bounds = new Rectangle(rect.X - (rect.Width / 4), rect.Top - 11, rect.Width + (rect.Width / 2), 22);
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				PathGradientBrush brush = new PathGradientBrush(path);
				brush.CenterColor = Color.FromArgb(35, Color);
				brush.SurroundColors = new Color[]{Color.Transparent};
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), (bounds.Y + (bounds.Height / 2)) + 4);
				brush.SetSigmaBellShape(0.5f);
				g.FillPath(brush, path);
				brush.Dispose();
			}
			g.Clip = region;
			iregion.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Paints a darkening band along the bottom 10 pixels, a shade fading down over the top
		/// half, a glow ellipse rising from the bottom and a faint shade ellipse on the top edge.
		/// The clip is replaced by rect alone rather than intersected with the caller's clip, and
		/// the old clip is restored at the end.
		/// </summary>
		internal static void DrawInnerGlowBackground(Graphics g, Rectangle rect, Color Color, Color Shade)
		{
			Rectangle bounds = Rectangle.Empty;
			{
				bounds = rect;
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Region oldClip = g.Clip, iregion = new Region(rect);
			g.Clip = iregion;
			SmoothingMode sms = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			path.Dispose();
			PathGradientBrush brush = null;
			// The brush rectangle is the band grown by one pixel up and down, so the 10 filled
			// rows fall inside the gradient's range rather than on its wrap-around edges.
			using (Brush b1 = new LinearGradientBrush(
				Rectangle.Inflate(
				new Rectangle(
				rect.X, rect.Y + rect.Height - 10, rect.Width, 10),
				0, 1), 
				Color.FromArgb(0, Shade),
				Color.FromArgb(100, Shade),
				LinearGradientMode.Vertical))
			{
				// The band's alpha rises from 0 at its top to 100 at the bottom edge.
				g.FillRectangle(b1, new Rectangle(rect.X, rect.Y + rect.Height - 10, rect.Width, 10));
			}
			// The top half fades from the shade at alpha 60 at the top to transparent at the
			// middle.
			Rectangle bounds2 = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height / 2);

			using (Brush b2 = new LinearGradientBrush(Rectangle.Inflate(bounds2, 0, 1), 
				Color.FromArgb(60, Shade),
				Color.FromArgb(0, Shade),
				LinearGradientMode.Vertical))
			{
				g.FillRectangle(b2, bounds2);
			}
			// The glow ellipse is inset by an eighth of the width on each side and centered on the
			// bottom edge. For rect (0,0,40,20) it is (5,7,30,26), reaching 3 pixels above the
			// middle.
			bounds = new Rectangle(rect.X + (rect.Width / 8), rect.Top + rect.Height - (rect.Height / 2) - 3, rect.Width - (rect.Width / 4), rect.Height + 6);
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}

			using (path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				brush = new PathGradientBrush(path);
				// It is filled from Color at the center to transparent, then again with the shade
				// at alpha 100 in the center.
				brush.CenterColor = Color;
				brush.SurroundColors = new Color[] { System.Drawing.Color.FromArgb(0, Color) };
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
				g.FillPath(brush, path);
				brush.CenterColor = Color.FromArgb(100, Shade);
				g.FillPath(brush, path);
				brush.Dispose();
			}
			// The top ellipse is 14 pixels tall on the top edge and a third of the width wider on
			// each side, with the shade at alpha 30 fading out.
			bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top - 7, rect.Width + ((rect.Width / 3) * 2), 14);
			using (path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				brush = new PathGradientBrush(path);
				brush.CenterColor = System.Drawing.Color.FromArgb(30, Shade);
				brush.SurroundColors = new Color[] { System.Drawing.Color.Transparent };
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), bounds.Y + (bounds.Height / 2));
				g.FillPath(brush, path);
				brush.Dispose();
			}
			g.Clip = oldClip;
			iregion.Dispose();
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Works like DrawInnerGlowBackground with a heavier shade: the bottom half darkens from
		/// alpha 5 to 45 and the top half fades from 135 to 5. The glow ellipse spans the full
		/// width, and the clip is intersected with the caller's clip.
		/// </summary>
		internal static void DrawOuterGlowBackground2(Graphics g, Rectangle rect, Color Color, Color Shade)
		{
			Rectangle bounds = Rectangle.Empty;
			{
				bounds = rect;
			}
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Region oldClip = g.Clip, iregion = new Region(rect);
			if (g.Clip != null)
			{
				iregion.Intersect(g.Clip);
			}
			g.Clip = iregion;
			SmoothingMode smsbuttongraphics = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(bounds);
			path.Dispose();
			PathGradientBrush brush = null;
			using (Brush b1 = new LinearGradientBrush(Rectangle.Inflate(new Rectangle(
				rect.X, rect.Y + (rect.Height / 2), rect.Width, (rect.Height / 2)), 
				0, 1),
				Color.FromArgb(5, Shade),
				Color.FromArgb(45, Shade),
				 LinearGradientMode.Vertical))
			{
				g.FillRectangle(b1, new Rectangle(rect.X, rect.Y + (rect.Height / 2), rect.Width, rect.Height / 2));
			}
			Rectangle bounds2 = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height / 2);
			using (Brush b2 = new LinearGradientBrush(Rectangle.Inflate(bounds2, 0, 1), 
				Color.FromArgb(135, Shade),
				Color.FromArgb(5, Shade),
				LinearGradientMode.Vertical))
			{
				g.FillRectangle(b2, bounds2);
			}
			// For rect (0,0,40,20) the ellipse is (0,6,40,28), centered on the bottom edge and
			// reaching 4 pixels above the middle. It gets Color fading out, then the shade at
			// alpha 170 in the center.
			bounds = new Rectangle(rect.X, rect.Top + rect.Height - (rect.Height / 2) - 4, rect.Width, rect.Height + 8);
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			using (path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				brush = new PathGradientBrush(path);
				brush.CenterColor = Color;
				brush.SurroundColors = new Color[] { Color.FromArgb(0, Color) };
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2), 
					bounds.Y + (bounds.Height / 2));
				g.FillPath(brush, path);
				brush.CenterColor = Color.FromArgb(170, Shade);
				g.FillPath(brush, path);
				brush.Dispose();
			}
			// The top ellipse is 16 pixels tall on the top edge, with the shade at alpha 30.
			bounds = new Rectangle(rect.X - (rect.Width / 3), rect.Top - 8, rect.Width + ((rect.Width / 3) * 2), 16);
			using (path = new GraphicsPath())
			{
				path.AddEllipse(bounds);
				brush = new PathGradientBrush(path);
				brush.CenterColor = System.Drawing.Color.FromArgb(30, Shade);
				brush.SurroundColors = new Color[] { System.Drawing.Color.Transparent };
				brush.CenterPoint = new Point(bounds.X + (bounds.Width / 2),
					bounds.Y + (bounds.Height / 2));
				g.FillPath(brush, path);
				brush.Dispose();
			}
			g.Clip = oldClip;
			iregion.Dispose();
			g.SmoothingMode = smsbuttongraphics;
		}

		/// <summary>
		/// Paints a pressed split check button. innerbounds gets the pressed fill and, when framed,
		/// the pressed outline with three fading inner rings. bounds is the second part, painted as
		/// dropped down when is_dropDown is set. outerBounds only sizes the gradient of that second
		/// outline, and is_left picks which corners are stepped and which edges that outline has.
		/// </summary>
		internal void DrawCheckButtonFrame(Graphics g, Rectangle outerBounds, Rectangle innerbounds, Rectangle bounds, bool is_framed, bool is_left, bool is_dropDown)
		{
			Rectangle r = innerbounds;
			r.Inflate(-1, -1);
			using (Brush selector = new SolidBrush(this.lighpotPressed))
			{
				g.FillRectangle(selector, r);
			}
			
			SmoothingMode sms = g.SmoothingMode;
			Rectangle r2 = innerbounds;
			Rectangle r3 = innerbounds;
			r3.Y -= 1;
			r3.Height += 1;
            // With is_left the right corners of innerbounds are stepped, otherwise the left ones.
            BorderFlags bdft = is_left ? BorderFlags.TopRight | BorderFlags.BottomRight : BorderFlags.TopLeft | BorderFlags.BottomLeft;
            if (is_framed)
			{
				// r3, which is innerbounds grown one pixel upward, only spans the outline
				// gradient.
				LinearGradientBrush br0 = new LinearGradientBrush(r3, this.borderPressed1, this.borderPressed2, LinearGradientMode.Vertical);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen p = new Pen(br0))
				  {
					DrawBorder(g, innerbounds, p, bdft);
				  }
				br0.Dispose();
				// These are the same fading rings as in DrawConfigButtonPressed, one pixel further
				// in per pass with alpha 255, 125 and 35, keeping the same corner flags.
				int[] iterations = new int[]{255, 125, 35};
				for(int i = 0; i < 3; i++)
				{
					r2.Inflate(-1, -1);
					br0 = new LinearGradientBrush(r2, Color.FromArgb(iterations[i], this.innerBorderPressed1), 
						Color.FromArgb(iterations[i], this.innerBorderPressed2), 
						LinearGradientMode.Vertical);
					using (Pen p6 = new Pen(br0))
					  {
						DrawBorder(g, r2, p6, bdft);
					  }
					br0.Dispose();
				}
			}
			r2 = bounds;
			// The caller's smoothing mode is restored before the dropped-down fill and spot;
			// otherwise anti-aliasing is switched on for the outline below.
			if (is_dropDown)
			{
				g.SmoothingMode = sms;
				r = bounds;
				r.Inflate(-1, -1);
				using (Brush br3 = new SolidBrush(this.lightColorDroppedDown))
				{
					g.FillRectangle(br3, r);
				}
				DrawSpotBackground(g, r, this.innerBorderDroppedDown2);
			}
			else
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
			}
			if (is_framed)
			{
				LinearGradientBrush br;
				// A dropped-down part gets the pressed outline colors, any other part the hot
				// ones.
				if (is_dropDown)
					br = new LinearGradientBrush(outerBounds, this.borderPressed1, this.borderPressed2, LinearGradientMode.Vertical);
				else
					br = new LinearGradientBrush(outerBounds, this.borderHot1, this.borderHot2, LinearGradientMode.Vertical);
				using (Pen p2 = new Pen(br))
				{
					GraphicsPath path = new GraphicsPath();
					// Without is_left the path has top, right and bottom lines with stepped right
					// corners and no left edge. With is_left it runs all the way round, with
					// square right corners and stepped left corners.
					if (!is_left)
					{
						path.AddLine(r2.X + 1, r2.Top, r2.Right - 2, r2.Top);
						path.AddLine(r2.Right - 2, r2.Top, r2.Right - 2, r2.Top + 1);
						path.AddLine(r2.Right - 1, r2.Top + 1, r2.Right - 1, r2.Bottom - 2);
						path.AddLine(r2.Right - 2, r2.Bottom - 2, r2.Right - 2, r2.Bottom - 1);
						path.AddLine(r2.Right - 2, r2.Bottom - 1, r2.X + 1, r2.Bottom - 1);
					}
					else
					{
						path.AddLine(r2.X + 1, r2.Top, r2.Right - 1, r2.Top);
						path.AddLine(r2.Right - 1, r2.Top, r2.Right - 1, r2.Bottom - 1);
						path.AddLine(r2.Right - 1, r2.Bottom - 1, r2.X + 1, r2.Bottom - 1);
						path.AddLine(r2.X + 1, r2.Bottom - 1, r2.X + 1, r2.Bottom - 2);
						path.AddLine(r2.X, r2.Bottom - 2, r2.X, r2.Y + 1);
						path.AddLine(r2.X + 1, r2.Y + 1, r2.X + 1, r2.Y);
					}
					g.DrawPath(p2, path);
					path.Dispose();
				}
				br.Dispose();
			}
			g.SmoothingMode = sms;
		}

		/// <summary>
		/// Gives the part chosen by is_dropDown (bounds when set, innerbounds otherwise) the hot
		/// fill and outer glow. When framed, that part also gets an inner ring in innerBorderHot1,
		/// and the whole outerBounds gets the hot gradient outline plus a divider line.
		/// </summary>
		internal void DrawCheckButtonFrameHot(Graphics g, Rectangle outerBounds, Rectangle innerbounds, Rectangle bounds, bool is_framed, bool is_left, bool is_dropDown)
		{
			Rectangle r = is_dropDown ? bounds : innerbounds;
			r.Inflate(-1, -1);
			Brush b = new SolidBrush(this.lightColorHot);
			g.FillRectangle(b, r);
			b.Dispose();
			DrawOuterGlowBackground(g, r, this.lightSpotHot);

			SmoothingMode sms = g.SmoothingMode;
			BorderFlags bdft = BorderFlags.All;
			if (is_framed)
			{
				using (Pen p1 = new Pen(this.innerBorderHot1))
				{
					// The inner ring's stepped corners are on the left when is_dropDown equals
					// is_left and on the right otherwise. Example: is_left true with is_dropDown
					// false steps the right corners.
					if (is_dropDown == is_left)
						bdft = BorderFlags.TopLeft | BorderFlags.BottomLeft;
					else
						bdft = BorderFlags.TopRight | BorderFlags.BottomRight;
					DrawBorder(g, r, p1, bdft);
				}

				LinearGradientBrush br3 = new LinearGradientBrush(outerBounds,
					this.borderHot1, this.borderHot2,
					LinearGradientMode.Vertical);
				g.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen p2 = new Pen(br3))
				{
					DrawBorder(g, outerBounds, p2, BorderFlags.All);
					// The divider runs down the left edge of innerbounds when is_left and down its
					// right edge otherwise, stopping one pixel short of the outline's top and
					// bottom.
					if (is_left)
						g.DrawLine(p2, innerbounds.X, outerBounds.Y + 1, innerbounds.X, outerBounds.Bottom - 2);
					else
						g.DrawLine(p2, innerbounds.Right - 1, outerBounds.Y + 1, innerbounds.Right - 1, outerBounds.Bottom - 2);
				}
				br3.Dispose();
				// Smoothing only changes inside the framed branch, so it is restored here.
				g.SmoothingMode = sms;
			}
		}
		#region OverrideVisualStyle

		/// <summary>
		/// Fills the tab strip background with a gradient from barFlat to barLined whose direction
		/// follows the alignment and whose curve follows the scheme.
		/// </summary>
		public override void DrawOfficeTabBackground(Graphics g, Rectangle innerRect, TabStripAlignment alignment)
		{
			if (innerRect.Width <= 0 || innerRect.Height <= 0)
				return;

			Color fadeColor1 = barFlat;
			Color fadeColor2 = barLined;
			// The brush rectangle is one pixel taller than the filled area and starts one pixel
			// higher.
			Rectangle r = innerRect;
			r.Height += 1;
			r.Y -= 1;
			LinearGradientBrush br = null;
			// Top runs flat-to-lined downward and Bottom the reverse; Left runs flat-to-lined
			// rightward and Right the reverse. Any other alignment leaves br null, and nothing is
			// drawn.
			switch (alignment)
			{
				case TabStripAlignment.Top:
					br = new LinearGradientBrush(r, fadeColor1, fadeColor2,
						LinearGradientMode.Vertical);
					break;
				case TabStripAlignment.Bottom:
					br = new LinearGradientBrush(r, fadeColor2, fadeColor1,
						LinearGradientMode.Vertical);
					break;
				case TabStripAlignment.Left:
					br = new LinearGradientBrush(r, fadeColor1, fadeColor2,
						LinearGradientMode.Horizontal);
					break;
				case TabStripAlignment.Right:
					br = new LinearGradientBrush(r, fadeColor2, fadeColor1,
						LinearGradientMode.Horizontal);
					break;
			}

            // This Blend is the GDI+ Blend class rather than the Blend color method above.
            // Positions are fractions along the gradient and Factors the share of the end color
            // there. Blue example: 15 percent along gives 28 percent barLined, and 65 percent
            // along gives 88 percent.
            Blend blend = new Blend(5);
            // Default uses the same curve as Blue, as it shares Blue's colours.
            switch (colorScheme)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    blend.Positions = new float[] { 0.0f, 0.15f, 0.65f, 0.66f, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.28f, 0.88f, 0.9f, 1.0f };
                    break;

                case OfficeColorScheme.Black:
                    blend.Positions = new float[] { 0.0f, 0.33f, 0.66f, 0.75f, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.31f, 0.51f, 0.72f, 1.0f };
                    break;

                case OfficeColorScheme.Silver:
                    blend.Positions = new float[] { 0.0f, 0.33f, 0.66f, 0.85f, 1.0f };
                    blend.Factors = new float[] { 0.0f, 0.10f, 0.30f, 0.7f, 1.0f };
                    break;

                // Custom reuses the Black curve below brightness 0.35, the Silver curve above 0.75
                // and the Blue curve in between; for example, brightness 0.8 gets the Silver
                // curve.
                case OfficeColorScheme.Custom:
                    if(this.customColor.GetBrightness() < 0.35f)
                    {			
                        blend.Positions = new float[] { 0.0f, 0.33f, 0.66f, 0.75f, 1.0f };
					    blend.Factors = new float[] { 0.0f, 0.31f, 0.51f, 0.72f, 1.0f };
				    }
				    else if(this.customColor.GetBrightness() > 0.75f)
				    {
					    blend.Positions = new float[] { 0.0f, 0.33f, 0.66f, 0.85f, 1.0f };
					    blend.Factors = new float[] { 0.0f, 0.10f, 0.30f, 0.7f, 1.0f };
				    }
				    else
				    {
					    blend.Positions = new float[] { 0.0f, 0.15f, 0.65f, 0.66f, 1.0f };
					    blend.Factors = new float[] { 0.0f, 0.28f, 0.88f, 0.9f, 1.0f };
				    }
                    break;
            }

			// The fill covers innerRect while the brush spans the taller r.
			if (br != null)
			{
				if (blend != null)
				{
					br.Blend = blend;
				}
				g.FillRectangle(br, innerRect);
				br.Dispose();
			}
		}

		/// <summary>
		/// Strokes the tab page border with a vertical gradient from moreButton at the top to
		/// captionText at the bottom. A rect with no area returns first. The path matches
		/// DrawBorder with all four flags set, so each corner is stepped in by one pixel.
		/// </summary>
		public override void DrawOfficeTabBorder(Graphics g, Rectangle rect, bool isTabPage)
		{
			Rectangle r = rect;
			r.Inflate(-1, -1);
			if (rect.Height <= 0 || rect.Width <= 0)
				return;
			// The brush rectangle extends one pixel above and below rect.
			LinearGradientBrush br2 = new LinearGradientBrush(Rectangle.Inflate(rect, 0, 1), this.moreButton, 	this.captionText, LinearGradientMode.Vertical);
			Pen p2 = new Pen(br2);
			SmoothingMode sms2 = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath path2 = new GraphicsPath();
			int flags1 = 1, flags2 = 1, flags3 = 1, flags4 = 1;
            path2.AddLine(rect.X + flags1, rect.Top, rect.Right - 1 - flags2, rect.Top);
            path2.AddLine(rect.Right - 1 - flags2, rect.Top, rect.Right - 1 - flags2, rect.Top + flags2);
            path2.AddLine(rect.Right - 1, rect.Top + flags2, rect.Right - 1, rect.Bottom - 1 - flags4);
            path2.AddLine(rect.Right - 1, rect.Bottom - 1 - flags4, rect.Right - 1 - flags4, rect.Bottom - 1 - flags4);
            path2.AddLine(rect.Right - 1 - flags4, rect.Bottom - 1, rect.X + flags3, rect.Bottom - 1);
            path2.AddLine(rect.X + flags3, rect.Bottom - 1, rect.X + flags3, rect.Bottom - 1 - flags3);
            path2.AddLine(rect.X, rect.Bottom - 1 - flags3, rect.X, rect.Y + flags1);
            path2.AddLine(rect.X, rect.Top + flags1, rect.X + flags1, rect.Top + flags1);
            g.DrawPath(p2, path2);
			path2.Dispose();
			br2.Dispose();
			p2.Dispose();
			g.SmoothingMode = sms2;
		}

		/// <summary>
		/// Draws a hot tab
		/// </summary>
		public override void DrawOfficeHotTab(Graphics g, Rectangle rect, bool selected, bool hot)
		{
			// Fills a hot tab with a vertical gradient from captionButton to buttonBar and
			// outlines its top and sides with rounded top corners. Worked sizes: rect (0,0,60,24)
			// makes bounds (2,1,56,23) for the brush and fills (2,2,56,22), down to the rect's
			// bottom.
			Rectangle bounds = rect;
			bounds.Inflate(-2, -2);
			bounds.Height += 2;
			bounds.Y -= 1;
			bounds.Height += 1;
			Color color2 = captionButton;
			Color color3 = buttonBar;
			// blend8 and blend9 are the same Blend object as blend4, so the brush gets positions
			// 0, 0.33, 1 with factors 0, 1, 1: the gradient reaches buttonBar a third of the way
			// down and stays there.
			Blend blend4 = new Blend(3);
			Blend blend8 = blend4;
			blend8.Positions = new float[] {0.0F, 0.33F, 1.0F};
			Blend blend9 = blend4;
			blend9.Factors = new float[] {0.0F, 1.0F, 1.0F};
			LinearGradientBrush newBrush = new LinearGradientBrush(bounds, color2
				, color3, LinearGradientMode.Vertical);
			bounds.Y += 1;
			bounds.Height -= 1;
			newBrush.Blend = blend4;
			g.FillRectangle(newBrush, bounds);
			newBrush.Dispose();
     
			SmoothingMode sms = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// The outline is drawn in the button color with a white line at alpha 204 one pixel
			// inside it. The 4-by-4 arcs are anti-aliased, and the straight lines use the caller's
			// smoothing mode.
			Color outLineColor = this.button;
			Color outLineBottomColor = Color.FromArgb(204, Color.White);
			Pen outlineColorPen = new Pen(outLineColor);
			Pen outlineBottomColorPen = new Pen(outLineBottomColor);
			g.DrawArc(outlineColorPen, rect.X, rect.Y, 4, 4, -180, 90);
			g.DrawArc(outlineColorPen, rect.Right - 5, rect.Y, 4, 4, -90, 90);
			g.DrawArc(outlineBottomColorPen, rect.X + 1, rect.Y + 1, 4, 4, -180, 90);
			g.DrawArc(outlineBottomColorPen, rect.Right - 6, rect.Y + 1, 4, 4, -90, 90);
			g.SmoothingMode = sms;
			g.DrawLine(outlineColorPen, rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
			g.DrawLine(outlineBottomColorPen, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1);
			g.DrawLine(outlineColorPen, rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 1);
			g.DrawLine(outlineBottomColorPen, rect.Right - 2, rect.Y + 2, rect.Right - 2, rect.Bottom - 1);
			// No bottom line is drawn, so the outline is open at the bottom.
			g.DrawLine(outlineColorPen, rect.X, rect.Bottom - 1, rect.X, rect.Y + 2);
			g.DrawLine(outlineBottomColorPen, rect.X + 1, rect.Bottom - 1, rect.X + 1, rect.Y + 2);
			outlineColorPen.Dispose();
			outlineBottomColorPen.Dispose();
		}

		/// <summary>
		/// Fills a shape with one-pixel diagonal top corners using labelSplitterColor1 to
		/// labelSplitterColor2. It then outlines the left, top and right edges with rounded top
		/// corners in a gradient from buttonBorder to captionBorder, leaving the bottom open.
		/// </summary>
		public override void DrawOfficeSelectedTab(Graphics g, Rectangle bounds, bool selected, bool hot)
		{
			SmoothingMode oldSM = g.SmoothingMode;
			// gradientRect grows by 1 here and by 1 more below, so the fill reaches one pixel past
			// bounds, and it shrinks by 2 before the outline. Example: bounds height 20 gives a
			// 22-pixel fill shape and innerTabBounds (X+1, Y, W-2, 21).
			Rectangle gradientRect = bounds;
			gradientRect.Height += 1;
			Rectangle innerTabBounds = gradientRect;
			innerTabBounds.Inflate(-1, -1);
			innerTabBounds.Height += 2;
			innerTabBounds.Y -= 1;
			GraphicsPath tabFlattenPath = new GraphicsPath();
			gradientRect.Height += 1;
			tabFlattenPath.AddLine(gradientRect.X + 2, gradientRect.Y, gradientRect.Right - 2, gradientRect.Y);
			tabFlattenPath.AddLine(gradientRect.Right - 2, gradientRect.Y, gradientRect.Right - 1, gradientRect.Y + 1);
			tabFlattenPath.AddLine(gradientRect.Right - 1, gradientRect.Y + 1, gradientRect.Right - 1, gradientRect.Bottom - 1);
			tabFlattenPath.AddLine(gradientRect.Right - 1, gradientRect.Bottom - 1, gradientRect.X, gradientRect.Bottom - 1);
			tabFlattenPath.AddLine(gradientRect.X + 1, gradientRect.Bottom - 1, gradientRect.X + 1, gradientRect.Y + 1);
			tabFlattenPath.AddLine(gradientRect.X + 1, gradientRect.Y + 1, gradientRect.X + 2, gradientRect.Y);
			// The fill is skipped when innerTabBounds has no area, since a LinearGradientBrush
			// cannot be built from an empty rectangle.
			if (innerTabBounds.Height > 0 && innerTabBounds.Width > 0)
			{
				using (LinearGradientBrush backgroundBrush = new LinearGradientBrush(innerTabBounds,
					labelSplitterColor1, labelSplitterColor2, LinearGradientMode.Vertical))
				{
					g.FillPath(backgroundBrush, tabFlattenPath);
					// An extra one-pixel row at gradientRect.Bottom - 2, one pixel wider than the
					// tab, gets the same brush.
					g.FillRectangle(backgroundBrush, gradientRect.X, gradientRect.Bottom - 2, gradientRect.Width + 1, 1);
				}
			}
			tabFlattenPath.Dispose();
			gradientRect.Height -= 2;
			tabFlattenPath = new GraphicsPath();
			// The outline path starts at the bottom left, goes up, around two 4-by-4 arcs and down
			// the right side, so no bottom edge is stroked.
			tabFlattenPath.AddLine(gradientRect.X, gradientRect.Bottom - 1, gradientRect.X, gradientRect.Y + 2);
			tabFlattenPath.AddArc(gradientRect.X, gradientRect.Y, 4, 4, -180, 90);
			tabFlattenPath.AddLine(gradientRect.X + 3, gradientRect.Y, gradientRect.Right - 3, gradientRect.Y);
			tabFlattenPath.AddArc(gradientRect.Right - 5, gradientRect.Y, 4, 4, -90, 90);
			tabFlattenPath.AddLine(gradientRect.Right - 1, gradientRect.Y + 2, gradientRect.Right - 1, gradientRect.Bottom - 1);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (LinearGradientBrush brush2 = new LinearGradientBrush(gradientRect, buttonBorder, captionBorder, LinearGradientMode.Vertical))
			{
				Pen pen = new Pen(brush2);
				g.DrawPath(pen, tabFlattenPath);
				pen.Dispose();
			}
			tabFlattenPath.Dispose();
			g.SmoothingMode = oldSM;
		}

		/// <summary>
		/// Draws a separator as two vertical lines just past rect.Right: at Right + 1 a
		/// tabSeparator2 line fading from alpha 178 to opaque, and at Right + 2 a white highlight
		/// from alpha 15 to 86. Both gradients share a 3-pixel-wide rectangle starting at
		/// rect.Right.
		/// </summary>
		public override void DrawTabSeparator(Graphics g, Rectangle rect)
		{
			Rectangle bounds = new Rectangle(rect.Right, rect.Top, 3, rect.Height);
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(15, System.Drawing.Color.White), Color.FromArgb(86, System.Drawing.Color.White), LinearGradientMode.Vertical))
			{
				// The highlight reaches its end color 20 percent of the way down and holds it to
				// the bottom.
				Blend blend = new Blend(3);
				blend.Positions = new float[] { 0F, 0.2F, 1F};
				blend.Factors = new float[] { 0F, 1F, 1F};
				brush.Blend = blend;
				Pen p1 = new Pen(brush);
				
				Pen p2 = null;
					using (LinearGradientBrush br = new LinearGradientBrush(bounds,
						Color.FromArgb(178, this.tabSeparator2), 
						this.tabSeparator2, 
						LinearGradientMode.Vertical))
					{
						p2 = new Pen(br);
					} 

				g.DrawLine(p2, rect.Right + 1, rect.Top, rect.Right + 1, rect.Bottom - 1);
				g.DrawLine(p1, rect.Right + 2, rect.Top, rect.Right + 2, rect.Bottom - 1);
				p1.Dispose();
				p2.Dispose();
			}
		}
		#endregion
	}
}
