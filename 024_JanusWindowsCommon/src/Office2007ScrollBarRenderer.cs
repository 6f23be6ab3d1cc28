/*
 * Paints Office 2007 style scroll bar parts with GDI+: the track, arrow buttons with triangular
 * glyphs, the thumb with its grip, and pressed page areas. The constructor picks a palette once
 * from the colour scheme and stores it in public colour fields that every draw call reads. The
 * palette is either a fixed RGB set or shades derived from a custom colour according to its
 * brightness. DrawScrollButton maps a part code to an orientation and kind, fills the button face
 * through one of three state painters, then draws the arrow or grip on top. Brushes, pens and
 * paths are disposed after use, and the button painters restore the smoothing mode they change.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Common
{
    ///<exclude/>
	public class Office2007ScrollBarRenderer
	{
		/// <summary>
		/// Part codes accepted by DrawScrollButton's scrollPart. The V and H prefixes decide
		/// whether the part is treated as vertical, and page codes get no glyph, only an overlay
		/// when pressed.
		/// </summary>
		public	const int VArrowUp = 0;
		public	const int VArrowDown  = 1;
		public	const int HArrowLeft  = 2;
		public	const int HArrowRight = 3;
		public	const int VThumb      = 4;
		public	const int HThumb      = 5;
		public	const int VPageUp     = 6;
		public	const int VPageDown   = 7;
		public const int HPageLeft  = 8;
		public const int HPageRight = 9;		
		
		/// <summary>
		/// Border plus four gradient stops for the normal button face, consumed by
		/// DrawButtonNormal's ColorBlend with stop 3 used twice. The hot and pressed groups below
		/// follow the same layout.
		/// </summary>
		public Color ScrollBorderColorNormal;
		public Color ScrollColorNormal1;
		public Color ScrollColorNormal2;
		public Color ScrollColorNormal3;
		public Color ScrollColorNormal4;

		public Color ScrollBorderColorHot;
		public Color ScrollColorHot1;
		public Color ScrollColorHot2;
		public Color ScrollColorHot3;
		public Color ScrollColorHot4;

		public Color ScrollBorderColorPressed;
		public Color ScrollColorPressed1;
		public Color ScrollColorPressed2;
		public Color ScrollColorPressed3;
		public Color ScrollColorPressed4;

		/// <summary>
		/// ArrowForeColorGradient starts the glyph gradient and ArrowForeColor ends it; when
		/// disabled, both ends use ArrowDisabledForeColor.
		/// </summary>
		public Color ArrowForeColor;
		public Color ArrowForeColorGradient;
		public Color ArrowDisabledForeColor;

		/// <summary>
		/// Start and end of the track gradient painted by DrawScrollBackground; the end colour also
		/// draws the track's edge line.
		/// </summary>
		public Color BackgroundColor;
		public Color BackgroundColorGradient;
		
		/// <summary>
		/// Set only in the constructor and read while building the palette, so the colours are
		/// computed once per instance.
		/// </summary>
		private Office2007ColorScheme colorScheme;
		private Color customColor;

		/// <summary>
		/// Fills every colour field immediately, so the renderer can draw as soon as it is built; a
		/// different scheme needs a new instance.
		/// </summary>
		internal Office2007ScrollBarRenderer(Office2007ColorScheme colorScheme, Color customColor)
		{
			this.colorScheme = colorScheme;
			this.customColor = customColor;
			SetColors();
		}

		private void SetColors()
		{
			// Silver and Black share one fixed palette. A scheme not listed here leaves every
			// colour field at the default Color value.
			switch (this.colorScheme)
			{									
				case Office2007ColorScheme.Blue:
					SetColorsBlue();
					break;
				case Office2007ColorScheme.Silver:
				case Office2007ColorScheme.Black:
					SetColorsSilver();
					break;
				case Office2007ColorScheme.Custom:
					// GetBrightness returns HSL lightness from 0 to 1. A custom colour of (40, 40,
					// 40) gives about 0.16 and takes the dark palette. (128, 128, 128) gives about
					// 0.50 and takes the normal one, and (230, 230, 230) gives about 0.90 and
					// takes the light one.
					float brightness = this.customColor.GetBrightness();
					if (brightness <= 0.25f)
						SetCustomColorsDark();
					else if (brightness >= 0.75f)
						SetCustomColorsLight();
					else
						SetCustomColorsNormal();
					break;
			}
		}

		/// <summary>
		/// Palette for custom colours with brightness 0.75 or more. Borders come from
		/// Office2007ControlRenderer.GetColor with black at weights 20, 30 and 40, and face stops
		/// come from it with white. At each stop position the white weight falls from normal to hot
		/// to pressed.
		/// </summary>
		private void SetCustomColorsLight()
		{
			Color customColor = this.customColor;
			Color baseColor = customColor;
			Color customColorBorder = Office2007ControlRenderer.GetColor(customColor, Color.Black, 20);			
			Color customColorShadow = Office2007ControlRenderer.GetColor(customColor, Color.Black, 30);
			Color customColorPressedBorder = Office2007ControlRenderer.GetColor(customColor, Color.Black, 40);			

			ScrollBorderColorNormal = customColorBorder;
			ScrollColorNormal1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 70);
			ScrollColorNormal2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 60);
			ScrollColorNormal3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 45);
			ScrollColorNormal4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 20);

			ScrollBorderColorHot = customColorShadow;
			ScrollColorHot1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 55);
			ScrollColorHot2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 50);
			ScrollColorHot3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 30);
			ScrollColorHot4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 15);

			ScrollBorderColorPressed = customColorPressedBorder;
			ScrollColorPressed1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 40);
			ScrollColorPressed2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 35);
			ScrollColorPressed3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 15);
			ScrollColorPressed4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 5);

			// The hot border doubles as the arrow end colour and the normal border as its start
			// colour, so glyphs follow the custom hue.
			ArrowForeColor = customColorShadow;
			ArrowForeColorGradient = customColorBorder;
			ArrowDisabledForeColor = Office2007ControlRenderer.GetColor(baseColor, Color.FromArgb(183, 183, 183), 80);

			BackgroundColor = Office2007ControlRenderer.GetColor(customColor, Color.White, 98);
			BackgroundColorGradient = Office2007ControlRenderer.GetColor(customColor, Color.White, 93);
		}

		/// <summary>
		/// Palette for mid-range brightness, above 0.25 and below 0.75. It has the same structure
		/// as the light variant but uses heavier black weights for borders and heavier white
		/// weights for the face. The disabled arrow colour starts from a white-weighted base
		/// instead of the raw colour.
		/// </summary>
		private void SetCustomColorsNormal()
		{
			Color customColor = this.customColor;
			Color customColorBorder = Office2007ControlRenderer.GetColor(customColor, Color.Black, 25);			
			Color customColorShadow = Office2007ControlRenderer.GetColor(customColor, Color.Black, 35);
			Color customColorPressedBorder = Office2007ControlRenderer.GetColor(customColor, Color.Black, 50);
			Color baseColor = Office2007ControlRenderer.GetColor(customColor, Color.White, 50);

			ScrollBorderColorNormal = customColorBorder;
			ScrollColorNormal1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 90);
			ScrollColorNormal2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 80);
			ScrollColorNormal3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 65);
			ScrollColorNormal4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 40);

			ScrollBorderColorHot = customColorShadow;
			ScrollColorHot1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 75);
			ScrollColorHot2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 70);
			ScrollColorHot3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 50);
			ScrollColorHot4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 35);

			ScrollBorderColorPressed = customColorPressedBorder;
			ScrollColorPressed1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 70);
			ScrollColorPressed2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 60);
			ScrollColorPressed3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 40);
			ScrollColorPressed4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 25);

			ArrowForeColor = customColorShadow;
			ArrowForeColorGradient = customColorBorder;
			ArrowDisabledForeColor = Office2007ControlRenderer.GetColor(baseColor, Color.FromArgb(183, 183, 183), 80);

			BackgroundColor = Office2007ControlRenderer.GetColor(customColor, Color.White, 98);
			BackgroundColorGradient = Office2007ControlRenderer.GetColor(customColor, Color.White, 93);
		}

		/// <summary>
		/// Palette for brightness of 0.25 or less. Unlike the other two custom variants, borders
		/// and arrow colours are derived with white rather than black. The background is derived
		/// from the white-weighted base instead of the raw colour.
		/// </summary>
		private void SetCustomColorsDark()
		{
			Color customColor = this.customColor;
			Color baseColor = Office2007ControlRenderer.GetColor(customColor, Color.White, 50);
			Color customColorBorder = Office2007ControlRenderer.GetColor(customColor, Color.White, 35);
			Color customColorShadow = Office2007ControlRenderer.GetColor(customColor, Color.White, 20);

			ScrollBorderColorNormal = baseColor;
			ScrollColorNormal1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 98);
			ScrollColorNormal2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 88);
			ScrollColorNormal3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 80);
			ScrollColorNormal4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 60);

			ScrollBorderColorHot = customColorBorder;
			ScrollColorHot1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 85);
			ScrollColorHot2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 80);
			ScrollColorHot3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 70);
			ScrollColorHot4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 55);

			ScrollBorderColorPressed = customColorShadow;
			ScrollColorPressed1 = Office2007ControlRenderer.GetColor(customColor, Color.White, 75);
			ScrollColorPressed2 = Office2007ControlRenderer.GetColor(customColor, Color.White, 65);
			ScrollColorPressed3 = Office2007ControlRenderer.GetColor(customColor, Color.White, 50);
			ScrollColorPressed4 = Office2007ControlRenderer.GetColor(customColor, Color.White, 35);

			ArrowForeColor = Office2007ControlRenderer.GetColor(customColor, Color.White, 20);
			ArrowForeColorGradient = Office2007ControlRenderer.GetColor(customColor, Color.White, 0);
			ArrowDisabledForeColor = Office2007ControlRenderer.GetColor(baseColor, Color.FromArgb(183, 183, 183), 80);

			BackgroundColor = Office2007ControlRenderer.GetColor(baseColor, Color.White, 98);
			BackgroundColorGradient = Office2007ControlRenderer.GetColor(baseColor, Color.White, 93);
		}

		/// <summary>
		/// Fixed palette shared by the Silver and Black schemes; only custom schemes derive colours
		/// at run time.
		/// </summary>
		private void SetColorsSilver()
		{
			ScrollBorderColorNormal = Color.FromArgb(157, 157, 157);
			ScrollColorNormal1 = Color.FromArgb(246, 246, 247);
			ScrollColorNormal2 = Color.FromArgb(234, 234, 236);
			ScrollColorNormal3 = Color.FromArgb(218, 219, 221);
			ScrollColorNormal4 = Color.FromArgb(187, 187, 191);

			ScrollBorderColorHot = Color.FromArgb(60, 127, 167);
			ScrollColorHot1 = Color.FromArgb(223, 242, 252);
			ScrollColorHot2 = Color.FromArgb(206, 234, 250);
			ScrollColorHot3 = Color.FromArgb(169, 219, 246);
			ScrollColorHot4 = Color.FromArgb(148, 192, 216);

			ScrollBorderColorPressed = Color.FromArgb(24, 89, 138);
			ScrollColorPressed1 = Color.FromArgb(196, 233, 249);
			ScrollColorPressed2 = Color.FromArgb(165, 222, 246);
			ScrollColorPressed3 = Color.FromArgb(111, 202, 240);
			ScrollColorPressed4 = Color.FromArgb(85, 160, 190);
			
			ArrowForeColor = Color.FromArgb(66, 75, 99);
			ArrowForeColorGradient = Color.FromArgb(110, 126, 166);
			ArrowDisabledForeColor = Color.FromArgb(153, 166, 198);

			BackgroundColor = Color.FromArgb(252, 252, 252);
			BackgroundColorGradient = Color.FromArgb(240, 240, 240);
		}

		/// <summary>
		/// Fixed palette for the Blue scheme. Unlike the silver set, the fourth face stop in the
		/// hot and pressed groups is lighter than the third, so those faces brighten again toward
		/// the far edge.
		/// </summary>
		private void SetColorsBlue()
		{
			ScrollBorderColorNormal = Color.FromArgb(87, 104, 144);
			ScrollColorNormal1 = Color.FromArgb(227, 229, 231);
			ScrollColorNormal2 = Color.FromArgb(231, 239, 245);
			ScrollColorNormal3 = Color.FromArgb(209, 218, 228);
			ScrollColorNormal4 = Color.FromArgb(190, 202, 219);
			
			ScrollBorderColorHot = Color.FromArgb(60, 110, 176);
			ScrollColorHot1 = Color.FromArgb(190, 208, 232);
			ScrollColorHot2 = Color.FromArgb(202, 223, 250);
			ScrollColorHot3 = Color.FromArgb(170, 203, 246);
			ScrollColorHot4 = Color.FromArgb(233, 241, 253);

			ScrollBorderColorPressed = Color.FromArgb(23, 73, 138);
			ScrollColorPressed1 = Color.FromArgb(156, 187, 229);
			ScrollColorPressed2 = Color.FromArgb(164, 199, 246);
			ScrollColorPressed3 = Color.FromArgb(110, 166, 240);
			ScrollColorPressed4 = Color.FromArgb(202, 222, 249);
						
			ArrowForeColor = Color.FromArgb(66, 75, 99);
			ArrowForeColorGradient = Color.FromArgb(110, 126, 166);
			ArrowDisabledForeColor = Color.FromArgb(153, 166, 198);

			BackgroundColor = Color.FromArgb(252, 252, 252);
			BackgroundColorGradient = Color.FromArgb(235, 237, 239);
		}

		/// <summary>
		/// Draws one scroll bar part in r. Thumbs force normal to true so a thumb still gets a face
		/// when neither hot nor pressed is set, and pressed wins over hot, hot over normal. When
		/// disabled, no face is drawn; only the glyph appears, in the disabled colour, and the
		/// thumb grip is skipped.
		/// </summary>
		public void DrawScrollButton(Graphics g, Rectangle r, bool normal, bool hot, bool pressed, bool enabled, int scrollPart)
		{
			bool vertical = false;
			bool isPageButton = false;
			// An unknown part code leaves vertical and isPageButton both false, so it is painted
			// as a horizontal button with no glyph.
			switch (scrollPart)
			{
				case VArrowUp:
				case VArrowDown:
					vertical = true;
					break;
				case VThumb:
					vertical = true;
					normal = true;
					break;
				case HThumb:
					normal = true;
					break;
				case VPageUp:
				case VPageDown:
					isPageButton = true;
					vertical = true;
					break;
				case HPageLeft:
				case HPageRight:
					isPageButton = true;
					break;
			}

			Color arrowForeColor, arrow2ForeColor;
			if (enabled)
			{
				// Page areas are left untouched unless pressed, so the track painted by
				// DrawScrollBackground shows through.
				if (isPageButton)
				{
					if (pressed)
						DrawPageButtonPressed(g, r, vertical);
				}
				else
				{
					// Shrinks the button by one pixel on each side across the bar's thickness:
					// height for horizontal parts, width for vertical ones. The glyph below is
					// centred in this shrunken rectangle.
					if (!vertical)
						r.Inflate(0, -1);
					else
						r.Inflate(-1, 0);

					if (pressed)
						DrawButtonPressed(g, r, vertical);
					else if (hot)
						DrawButtonHot(g, r, vertical);
					else if (normal)
						DrawButtonNormal(g, r, vertical);
				}
				// The gradient starts at ArrowForeColorGradient and ends at ArrowForeColor;
				// swapping them would invert the glyph shading.
				arrowForeColor = this.ArrowForeColorGradient;
				arrow2ForeColor = this.ArrowForeColor;
			}
			else
			{
				arrowForeColor = this.ArrowDisabledForeColor;
				arrow2ForeColor = this.ArrowDisabledForeColor;
			}

			switch (scrollPart)
			{
				case VArrowUp:
					// With -1, PaintUpArrow builds the triangle from its wide base at the bottom
					// upward, so the tip points up; +1 points it down. PaintLeftArrow uses the
					// same sign convention horizontally.
					PaintUpArrow(g, r, -1, arrowForeColor, arrow2ForeColor);
					break;
				case VArrowDown:
					PaintUpArrow(g, r, 1, arrowForeColor, arrow2ForeColor);
					break;
				case HArrowLeft:
					PaintLeftArrow(g, r, -1, arrowForeColor, arrow2ForeColor);
					break;
				case HArrowRight:
					PaintLeftArrow(g, r, 1, arrowForeColor, arrow2ForeColor);
					break;
				case VThumb:
				case HThumb:
					if (enabled)
						DrawThumbLabel(g, r, vertical);
					break;
			}
		}

		/// <summary>
		/// Fills the track with a gradient running across the bar's thickness: left to right for a
		/// vertical bar, top to bottom for a horizontal one. The brush rectangle is a pixel larger
		/// on every side than the filled area, so the fill lies within the gradient's range.
		/// </summary>
		public void DrawScrollBackground(Graphics g, Rectangle r, bool vertical)
		{
			LinearGradientBrush brush;
			
			if (vertical)
				brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Horizontal);
			else
				brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), this.BackgroundColor, this.BackgroundColorGradient, LinearGradientMode.Vertical);
			
			g.FillRectangle(brush, r);
			brush.Dispose();

			// Adds a one-pixel line along the left edge of a vertical track or the top edge of a
			// horizontal one, running one pixel past the bottom or right edge.
			Pen borderPen = new Pen(BackgroundColorGradient);
			if (vertical)
				g.DrawLine(borderPen, r.X, r.Y, r.X, r.Bottom + 1);
			else
				g.DrawLine(borderPen, r.X, r.Y, r.Right + 1, r.Y);

			borderPen.Dispose();
		}

		/// <summary>
		/// Darkens the pressed page area with translucent black over whatever is already painted
		/// there: alpha 48 at the gradient's start and 32 at its end.
		/// </summary>
		private void DrawPageButtonPressed(Graphics g, Rectangle r, bool vertical)
		{
			LinearGradientBrush lgb;

			if (vertical)
				lgb = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(48, Color.Black),
					Color.FromArgb(32, Color.Black), LinearGradientMode.Horizontal);
			else
				lgb = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(48, Color.Black),
					Color.FromArgb(32, Color.Black), LinearGradientMode.Vertical);
			g.FillRectangle(lgb, r);
			lgb.Dispose();
		}

		/// <summary>
		/// Draws a grip of four 8-pixel dark lines two pixels apart, centred in the thumb, each
		/// followed by a faint white line; thumbs 12 pixels long or shorter get no grip. For a
		/// vertical thumb at 0, 0 that is 15 wide and 40 tall, X is 3 + 1 = 4 and Y is 16 + 1 = 17.
		/// Dark rows then sit at 17, 19, 21 and 23 from x 4 to 11, with light rows at 18, 20, 22
		/// and 24.
		/// </summary>
		private void DrawThumbLabel(Graphics g, Rectangle r, bool vertical)
		{
			if (vertical)
			{
				if (r.Height > 12)
				{
					int X = r.X + ((r.Width - 8) / 2) + 1;
					int Y = r.Y + ((r.Height - 8) / 2) + 1;
					Pen borderPen = new Pen(Color.FromArgb(102, Color.Black));
					Pen shadowPen = new Pen(Color.FromArgb(76, Color.White));

					for (int i = 0; i < 4; i++)
					{
						int currentY = Y + i * 2;
						g.DrawLine(borderPen, X, currentY, X + 7, currentY);
						g.DrawLine(shadowPen, X, currentY + 1, X + 7, currentY + 1);
					}
					borderPen.Dispose();
					shadowPen.Dispose();
				}
			}
			else
			{
				// Horizontal thumbs get the same grip rotated: vertical lines stepping along x
				// instead of rows stepping along y.
				if (r.Width > 12)
				{
					int X = r.X + ((r.Width - 8) / 2) + 1;
					int Y = r.Y + ((r.Height - 8) / 2) + 1;
					Pen borderPen = new Pen(Color.FromArgb(102, Color.Black));
					Pen shadowPen = new Pen(Color.FromArgb(76, Color.White));

					for (int i = 0; i < 4; i++)
					{
						int currentX = X + i * 2;
						g.DrawLine(borderPen, currentX, Y, currentX, Y + 7);
						g.DrawLine(shadowPen, currentX + 1, Y, currentX + 1, Y + 7);
					}
					borderPen.Dispose();
					shadowPen.Dispose();
				}
			}
		}

		/// <summary>
		/// Paints a triangle row by row with a vertical gradient pen, each row two pixels narrower
		/// and one pixel further along Direction. The base is half the button width plus 2, forced
		/// odd so the rows end in a single-pixel tip. For width 17, 8 + 2 = 10 becomes 9, the
		/// height is 9 / 2 + 1 = 5, and rows of 9, 7, 5, 3 and 1 pixels are drawn.
		/// </summary>
		private static void PaintUpArrow(Graphics g, Rectangle r, int Direction, Color foreColor1, Color foreColor2)
		{
			int iArrowSize = (int)((float)r.Width / 2) + 2;

			if ((iArrowSize % 2) == 0)
				iArrowSize--;

			int iArrowHeight = (int)iArrowSize / 2 + 1;

			int Y;
			// Pointing down (+1), Y is the top row and rows move down. Pointing up (-1), Y starts
			// on the bottom row, iArrowHeight - 1 lower, and rows move up, so both triangles fill
			// the same vertically centred band.
			if (Direction > 0)
				Y = r.Top + ((r.Height - iArrowHeight) / 2);
			else
				Y = r.Top + ((r.Height - iArrowHeight) / 2) + iArrowHeight - 1;

			int X = r.Left + ((r.Width - iArrowSize) / 2);


			Rectangle rr;
			// rr spans the glyph's rows with a pixel of margin, so the vertical gradient runs from
			// one end of the triangle to the other.
			if (Direction > 0)
				rr = new Rectangle(X, Y - 1, iArrowSize, iArrowHeight + 1);
			else
				rr = new Rectangle(X, Y - iArrowHeight - 1, iArrowSize, iArrowHeight + 2);

			Brush fillBrush = new LinearGradientBrush(rr, foreColor1, foreColor2, LinearGradientMode.Vertical);
			Pen aPen = new Pen(fillBrush);

			// The loop ends when the width drops from 1 to -1. The single-pixel tip is drawn as a
			// line reaching back into the previous row.
			while (iArrowSize >= 0)
			{
				if (iArrowSize == 1)
					g.DrawLine(aPen, X, Y - Direction, X, Y);
				else
					g.DrawLine(aPen, X, Y, X + iArrowSize - 1, Y);

				X = X + 1;
				iArrowSize = iArrowSize - 2;
				Y = Y + Direction;
			}

			fillBrush.Dispose();
			aPen.Dispose();
		}

		/// <summary>
		/// Horizontal counterpart of PaintUpArrow. The base is a column half the button height plus
		/// 2, forced odd, and each later column is two pixels shorter, one pixel lower and one
		/// pixel further along Direction, shaded by a horizontal gradient.
		/// </summary>
		private static void PaintLeftArrow(Graphics g, Rectangle r, int Direction, Color foreColor1, Color foreColor2)
		{
			int iArrowSize = (int)((float)r.Height / 2) + 2;

			if ((iArrowSize % 2) == 0)
				iArrowSize--;

			int iArrowWidth = (int)iArrowSize / 2 + 1;

			int X, Y;
			// Pointing right (+1), X is the leftmost column. Pointing left (-1), X starts
			// iArrowWidth - 1 further right at the base and columns move left, so both glyphs stay
			// horizontally centred.
			if (Direction > 0)
				X = r.Left + ((r.Width - iArrowWidth) / 2);
			else
				X = r.Left + ((r.Width - iArrowWidth) / 2) + iArrowWidth - 1;

			Y = r.Top + ((r.Height - iArrowSize) / 2);


			Rectangle rr;
			if (Direction > 0)
				rr = new Rectangle(X - 1, Y, iArrowWidth + 1, iArrowSize);
			else
				rr = new Rectangle(X - iArrowWidth, Y, iArrowWidth, iArrowSize);


			Brush fillBrush = new LinearGradientBrush(rr, foreColor1, foreColor2, LinearGradientMode.Horizontal);
			Pen aPen = new Pen(fillBrush);

			while (iArrowSize >= 0)
			{
				if (iArrowSize == 1)
					g.DrawLine(aPen, X - Direction, Y, X, Y);
				else
					g.DrawLine(aPen, X, Y, X, Y + iArrowSize - 1);

				X = X + Direction;
				iArrowSize = iArrowSize - 2;
				Y = Y + 1;
			}

			fillBrush.Dispose();
			aPen.Dispose();
		}
		
		/// <summary>
		/// Paints the normal button face in layers: gradient fill, a faint white inner outline,
		/// reflection and shadow, and finally the border path on top so nothing overdraws it.
		/// Antialiasing is on for the curved layers, and the caller's smoothing mode is restored at
		/// the end.
		/// </summary>
		private void DrawButtonNormal(Graphics g, Rectangle r, bool vertical)
		{
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			LinearGradientMode lgm;
			if (vertical)			
				lgm = LinearGradientMode.Horizontal;
			else
				lgm = LinearGradientMode.Vertical;

			Rectangle rect = r;
			rect.Inflate(-1, -1);
			// White and Black only construct the brush; InterpolationColors replaces them. The
			// repeated 0.43 position makes a hard step from stop 2 to stop 3. Stop 3 stays flat up
			// to 0.65 and then blends into stop 4 at the far edge.
			LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.White, Color.Black, lgm);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
			                    	{
			                    		this.ScrollColorNormal1,
			                    		this.ScrollColorNormal2,
			                    		this.ScrollColorNormal3,
			                    		this.ScrollColorNormal3,
			                    		this.ScrollColorNormal4
			                    	};
			colorBlend.Positions = new float[] {0f, 0.43f, 0.43f, 0.65f, 1f};
			lgb.InterpolationColors = colorBlend;

			// The fill leaves the last column and row clear for the border path, which runs along
			// Right - 1 and Bottom - 1.
			g.FillRectangle(lgb, new Rectangle(r.X, r.Y, r.Width-1,r.Height-1));
			lgb.Dispose();
			
			Pen p = new Pen(Color.FromArgb(64, Color.White));
			
			Rectangle r2 = new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
			g.DrawRectangle(p, r2);
			p.Dispose();
			
			// Vertical buttons get a glow on the top edge and a shadow wedge at the bottom;
			// horizontal buttons get a highlight on the left edge and a shadow on the right.
			if (vertical)
			{
				DrawTopReflection(g, r);				
				PaintShadow(g, r, this.ScrollBorderColorNormal, 5, 64);
			}
			else
			{
				PaintHighlight(g, r, this.ScrollBorderColorNormal);
				PaintShadow(g, r, this.ScrollBorderColorNormal);
			}

			GraphicsPath path = GetButtonBorderPath(r);
			p = new Pen(this.ScrollBorderColorNormal);
			g.DrawPath(p, path);
			p.Dispose();
			path.Dispose();
			
			g.SmoothingMode = oldSmoothingMode;
		}

		/// <summary>
		/// Each side of this outline stops one pixel short of the corners, and the path joins
		/// consecutive sides with short diagonal steps, giving cut corners. The caller owns and
		/// disposes the returned path.
		/// </summary>
		private static GraphicsPath GetButtonBorderPath(Rectangle r)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLine(r.X + 1, r.Y, r.Right - 2, r.Y);			
			path.AddLine(r.Right - 1, r.Y + 1, r.Right - 1, r.Bottom - 2);
			path.AddLine(r.Right - 2, r.Bottom - 1, r.X + 1, r.Bottom - 1);
			path.AddLine(r.X, r.Bottom - 2, r.X, r.Y + 1);
			return path;
		}

		/// <summary>
		/// Builds a half ellipse hanging from the top edge: the ellipse is 8 pixels tall and
		/// centred on r.Y, and the 0 to 180 arc traces its lower half. The path gradient fades from
		/// white at alpha 128 in the centre to alpha 16 at the rim, so with r.Y at 20 the glow
		/// reaches y 24. Because r is a copy, the caller's rectangle is unchanged.
		/// </summary>
		private void DrawTopReflection(Graphics g, Rectangle r)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddLine(r.X, r.Y, r.Right, r.Y);
			r.Height = 8;
			r.Y -= r.Height / 2;
			path.AddArc(r, 0, 180);
			
			PathGradientBrush gradient = new PathGradientBrush(path);
			gradient.CenterPoint = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
			gradient.CenterColor = Color.FromArgb(128, Color.White);
			gradient.SurroundColors = new Color[] {Color.FromArgb(16, Color.White)};
			
			g.FillPath(gradient, path);
			gradient.Dispose();
			path.Dispose();
		}
		
		/// <summary>
		/// Draws a half ellipse 3 pixels deep along the left edge: the ellipse is 6 wide and
		/// centred on r.X, and the 270-to-90 arc traces its right half. The white gradient runs
		/// from alpha 128 to 64 across a 7-pixel brush starting 3 pixels left of the edge.
		/// </summary>
		private static void PaintHighlight(Graphics g, Rectangle r, Color borderColor)
		{
			borderColor = Color.White;

			GraphicsPath path = new GraphicsPath();
			path.AddLine(r.X, r.Bottom, r.X, r.Y);
			r.Width = 6;
			r.X -= r.Width / 2;
			path.AddArc(r, 270, 180);
			r.Width += 1;
			
			LinearGradientBrush bsh = new LinearGradientBrush(r, Color.FromArgb(128,
				borderColor), Color.FromArgb(64, borderColor), LinearGradientMode.Horizontal);
			g.FillPath(bsh, path);
			bsh.Dispose();
			path.Dispose();
		}
		
		/// <summary>
		/// Shadow along the right edge of a horizontal button. After a one-pixel inset, an ellipse
		/// 8 wide centred on the right edge contributes its left half, a wedge up to 4 pixels deep.
		/// The border colour goes from alpha 16 at the ellipse's left side to 128 at its right.
		/// </summary>
		private static void PaintShadow(Graphics g, Rectangle r, Color borderColor)
		{
			r.Inflate(-1, -1);
			GraphicsPath path = new GraphicsPath();
			path.AddLine(r.Right - 1, r.Y, r.Right, r.Bottom);
			r.X = r.Right - 4;
			r.Width = 8;
			path.AddArc(r, 90, 180);			
			
			LinearGradientBrush bsh = new LinearGradientBrush(r, Color.FromArgb(16, 
				borderColor), Color.FromArgb(128, borderColor), LinearGradientMode.Horizontal);
			
			g.FillPath(bsh, path);			
			bsh.Dispose();
			path.Dispose();
		}
		
		/// <summary>
		/// Shadow for vertical buttons. After a one-pixel inset and one pixel less width, the path
		/// covers the right half of the bottom edge with a quarter ellipse rising cornerPad pixels
		/// above it, and filling closes it back to the start. The vertical gradient runs from alpha
		/// 16 at the ellipse top to highlightAlpha at its bottom; normal and hot buttons pass 64,
		/// pressed ones 128.
		/// </summary>
		private static void PaintShadow(Graphics g, Rectangle r, Color borderColor, int cornerPad, int highlightAlpha)
		{
			r.Inflate(-1, -1);
			r.Width--;
			GraphicsPath path = new GraphicsPath();
			path.AddLine(r.X + r.Width / 2, r.Bottom, r.Right, r.Bottom);
			r.Y = r.Bottom - cornerPad;
			r.Height = cornerPad * 2;
			// The negative sweep runs counterclockwise from the ellipse's right end to its top
			// centre, and the next line drops from there back to the bottom edge.
			path.AddArc(r, 0, -90);
			path.AddLine(r.X + r.Width / 2, r.Top, r.X + r.Width/2, r.Y + r.Height / 2);
			
			
			LinearGradientBrush bsh = new LinearGradientBrush(r, Color.FromArgb(16, 
				borderColor), Color.FromArgb(highlightAlpha, borderColor), LinearGradientMode.Vertical);
			
			g.FillPath(bsh, path);			
			bsh.Dispose();
			path.Dispose();
		}
		
		/// <summary>
		/// Same layering as DrawButtonNormal with the hot palette, but the inner white outline is
		/// much stronger: alpha 224 instead of 64.
		/// </summary>
		private void DrawButtonHot(Graphics g, Rectangle r, bool vertical)
		{
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			
			LinearGradientMode lgm;
			if (vertical)
				lgm = LinearGradientMode.Horizontal;
			else
				lgm = LinearGradientMode.Vertical;

			Rectangle rect = r;
			rect.Inflate(-1, -1);
			LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.White, Color.Black, lgm);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
				                    	{
				                    		this.ScrollColorHot1,
				                    		this.ScrollColorHot2,
				                    		this.ScrollColorHot3,
				                    		this.ScrollColorHot3,
				                    		this.ScrollColorHot4
				                    	};
			colorBlend.Positions = new float[] {0f, 0.43f, 0.43f, 0.65f, 1f};
			lgb.InterpolationColors = colorBlend;
			
			
			g.FillRectangle(lgb, new Rectangle(r.X, r.Y, r.Width-1,r.Height-1));
			lgb.Dispose();
			
			Pen p = new Pen(Color.FromArgb(224, Color.White));
			Rectangle r2 = new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
			g.DrawRectangle(p, r2);
			p.Dispose();
			
			if (vertical)
			{
				DrawTopReflection(g, r);				
				PaintShadow(g, r, this.ScrollBorderColorHot, 5, 64);
			}
			else
			{
				PaintHighlight(g, r, this.ScrollBorderColorHot);
				PaintShadow(g, r, this.ScrollBorderColorHot);
			}

			GraphicsPath path = GetButtonBorderPath(r);
			p = new Pen(this.ScrollBorderColorHot);
			g.DrawPath(p, path);
			p.Dispose();
			path.Dispose();
			
			g.SmoothingMode = oldSmoothingMode;
		}
		
		/// <summary>
		/// Same layering with the pressed palette, except that the gradient fill is inset a pixel
		/// at the top and left and has no inner white outline. The bottom shadow of vertical
		/// buttons is twice as strong, at alpha 128.
		/// </summary>
		private void DrawButtonPressed(Graphics g, Rectangle r, bool vertical)
		{
			SmoothingMode oldSmoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			
			LinearGradientMode lgm;
			if (vertical)
				lgm = LinearGradientMode.Horizontal;
			else
				lgm = LinearGradientMode.Vertical;

			Rectangle rect = r;
			rect.Inflate(-1, -1);
			LinearGradientBrush lgb = new LinearGradientBrush(rect, Color.White, Color.Black, lgm);
			ColorBlend colorBlend = new ColorBlend();
			colorBlend.Colors = new Color[]
				                    	{
				                    		this.ScrollColorPressed1,
				                    		this.ScrollColorPressed2,
				                    		this.ScrollColorPressed3,
				                    		this.ScrollColorPressed3,
				                    		this.ScrollColorPressed4
				                    	};
			colorBlend.Positions = new float[] {0f, 0.43f, 0.43f, 0.65f, 1f};
			lgb.InterpolationColors = colorBlend;
			
			g.FillRectangle(lgb, new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3));
			lgb.Dispose();			
					
			if (vertical)
			{
				DrawTopReflection(g, r);				
				PaintShadow(g, r, this.ScrollBorderColorPressed, 5, 128);
			}
			else
			{
				PaintHighlight(g, r, this.ScrollBorderColorPressed);
				PaintShadow(g, r, this.ScrollBorderColorPressed);
			}

			GraphicsPath path = GetButtonBorderPath(r);
			Pen p = new Pen(this.ScrollBorderColorPressed);
			g.DrawPath(p, path);
			p.Dispose();
			path.Dispose();
			
			g.SmoothingMode = oldSmoothingMode;
		}
	}
}
