/*
 * Keeps a set of colors for drawing a button bar and lazily creates GDI+ pens and brushes from
 * them, so painting code can use shared objects instead of creating new ones on each paint. Each
 * color setter disposes the cached objects built from it only when the value actually changes, and
 * the next getter call rebuilds them. Setting ControlDarkColor, or calling UpdateTheme with a new
 * color scheme, recomputes the dark, dark-dark, light and light-light shades through Reset, which
 * in turn invalidates their pens. The drawing methods then combine these pens into 3D borders,
 * button faces and small triangular arrow glyphs.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.ButtonBar
{
	internal partial class SkinShadows
	{
		/// <summary>
		/// Assigned only by UpdateTheme; while it is null, the color getters fall back to
		/// SystemColors.
		/// </summary>
		private Janus.Windows.Common.JanusColorScheme janusColorScheme1;
		// Control DarkColor
		Color control_dark_color = Color.Empty;
		// Control LightColor
		Color control_light_color = SystemColors.ControlLight;
		// Control LightLightColor
		Color control_lightlight_color = SystemColors.ControlLightLight;
		// Tool text color
		Color tree_farDarkColor = Color.Empty;
		// Tree DarkColor
		Color tree_darkColor = SystemColors.ControlDark;
		// Tree DarkDarkColor
		Color tree_darkDarkColor = SystemColors.ControlDarkDark;
		// Tree Light LightColor
		Color treeLightLightColor = Color.Empty;
		//
		// Colors based in dark and light colors, Pens and Brushes
		//
		// Face color brush
		Brush FaceBrush;
		// 3D Light pen based in LightColor
		Pen cfLightPen;
		// Brushes and pens based on LightLL color
		Pen ccLightLightPen;
		Brush ccLightLightBrush;
		// Text color pen
		Pen ctToolTextPen;
		// Tree Dark based pen
		Pen treeDarkPen;
		// Tree Dark Dark based pen
		Pen treeDarkDarkPen;
		// Tree Light Light based pen
		Pen treeLightLightPen;

		/// <summary>
		/// The derived shades keep their SystemColors initial values until Reset first runs,
		/// through the ControlDarkColor setter or UpdateTheme.
		/// </summary>
		internal SkinShadows()
		{
		}

		//
		// Control
		//
		// The Control DarkColor. If the user doesn't set the color, the color scheme's or the system's Control color is used
		//
		public Color ControlDarkColor
		{
			// An empty stored color means "not set", so a scheme color or the system Control color
			// is returned instead; assigning Color.Empty switches back to that fallback.
			get
			{
				if(control_dark_color.IsEmpty)
				{
					if(janusColorScheme1 != null){
						return janusColorScheme1.ControlColor;
					}
					else{
						return SystemColors.Control;
					}
				}
				else{
					return control_dark_color;
				}
			}
			set
			{
				if(control_dark_color != value)
				{
					control_dark_color = value;
					// Reset runs only on a real change, so assigning the same color again does not
					// dispose and rebuild the cached objects.
					Reset();
				}			
			}
		}


		/// <summary>
		/// Derives the four 3D shades from the current base color with ControlPaint. Each
		/// assignment goes through a setter, so only pens whose derived color actually changed are
		/// disposed.
		/// </summary>
		private void Reset()
		{
			// Control
			if(FaceBrush != null)
			{
				FaceBrush.Dispose();
				FaceBrush = null;
			}
			TreeDarkColor = ControlPaint.Dark(ControlDarkColor, 0f);
			Tree3DDarkDarkColor = ControlPaint.DarkDark(ControlDarkColor);
			ControlLightColor = ControlPaint.Light(ControlDarkColor, 0f);
			Control3DLightlight = ControlPaint.LightLight(ControlDarkColor);
		}


		//
		// Get The brush of the Control Dark
		//
		internal Brush ButtonFilling
		{
			get
			{
				if(FaceBrush == null){
					// The brush keeps the color it was created with, so Reset must null it for a
					// new base color to show.
					FaceBrush = new SolidBrush(ControlDarkColor);
				}

				return FaceBrush;
			}
		}

		private Color ControlLightColor
		{
			get
			{
				return control_light_color;
			}
			set
			{
				if(control_light_color != value)
				{
					control_light_color = value;
					Reset2();
				}			
			}
		}

		internal Pen Light3D
		{
			get
			{
				// Created from the current ControlLightColor; Reset2 disposes it when that color
				// changes, so the next call picks up the new shade.
				if(cfLightPen == null){					
					cfLightPen = new Pen(ControlLightColor);
				}

				return cfLightPen;
			}
		}

		private void Reset2()
		{
			if(cfLightPen != null)
			{
				cfLightPen.Dispose();
				cfLightPen = null;
			}
		}


		internal Color Control3DLightlight
		{
			get
			{
				return control_lightlight_color;
			}
			set
			{
				if(control_lightlight_color != value)
				{
					control_lightlight_color = value;
					Reset1();
				}
			}
		}

		internal Pen CLightLight
		{
			get
			{
				if(ccLightLightPen == null){
					ccLightLightPen = new Pen(control_lightlight_color);
				}

				return ccLightLightPen;
			}
		}

		internal Brush BtnHilightBrush
		{
			get
			{
				if(ccLightLightBrush == null){
					// The pen and the brush share one source color, which is why Reset1 disposes
					// both together.
					ccLightLightBrush = new SolidBrush(control_lightlight_color);
				}

				return ccLightLightBrush;
			}
		}

		private void Reset1()
		{
			//
			// Colors based on Button lightlight are dirty
			if(ccLightLightPen != null)
			{
				ccLightLightPen.Dispose();
				ccLightLightPen = null;
			}
			if(ccLightLightBrush != null)
			{
				ccLightLightBrush.Dispose();
				ccLightLightBrush = null;
			}
		}

		//
		// Control Text and ControlTextPen
		//
		public Color ToolTextColor
		{
			get
			{
				// Same fallback pattern as ControlDarkColor, using the scheme's or the system's
				// control text color.
				if(tree_farDarkColor.IsEmpty)
				{
					if(janusColorScheme1 != null){
						return janusColorScheme1.ControlTextColor;
					}
					else{
						return SystemColors.ControlText;
					}
				}
				else{
					return tree_farDarkColor;
				}
			}
			set
			{
				if(tree_farDarkColor != value)
				{
					tree_farDarkColor = value;
					ResetPens();
				}			
			}
		}

		private void ResetPens()
		{
			if(ctToolTextPen != null)
			{
				ctToolTextPen.Dispose();
				ctToolTextPen = null;
			}
		}

		internal Pen ToolTextPen
		{
			get
			{
				if(ctToolTextPen == null){
					// The pen captures the resolved color, which can come from the scheme, so
					// UpdateTheme also calls ResetPens.
					ctToolTextPen = new Pen(ToolTextColor);
				}

				return ctToolTextPen;
			}
		}

		//
		// Tree Colors
		//
		// Tree DarkColor
		//
		private Color TreeDarkColor
		{
			get
			{
				// Written only by Reset, from ControlPaint.Dark of the base color.
				return tree_darkColor;
			}
			set
			{
				if(tree_darkColor != value)
				{
					tree_darkColor = value;
					ResetTreeFillers();
				}			
			}
		}


		internal Pen Tree3DDarkPen
		{
			get
			{
				if(treeDarkPen == null){
					treeDarkPen = new Pen(tree_darkColor);
				}

				return treeDarkPen;
			}
		}

		private void ResetTreeFillers()
		{
			if(treeDarkPen != null)
			{
				treeDarkPen.Dispose();
				treeDarkPen = null;
			}
		}


		//
		// Tree DarkDark
		//
		private Color Tree3DDarkDarkColor
		{
			get
			{
				// Written only by Reset, from ControlPaint.DarkDark of the base color.
				return tree_darkDarkColor;
			}
			set
			{
				if(tree_darkDarkColor != value)
				{
					tree_darkDarkColor = value;
					ResetTreeFillers2();
				}
			}
		}
	
		internal Pen Tree3DDarkDarkPen
		{
			get
			{
				if(treeDarkDarkPen == null){
					treeDarkDarkPen = new Pen(tree_darkDarkColor);
				}

				return treeDarkDarkPen;
			}
		}

		private void ResetTreeFillers2()
		{
			if(treeDarkDarkPen != null)
			{
				treeDarkDarkPen.Dispose();
				treeDarkDarkPen = null;
			}
		}


		//
		// Tree LightLightColor
		//
		internal Color TreeLightLightColor
		{
			// Starts as Color.Empty and is never derived by Reset. The drawing code checks it
			// against Color.Empty before choosing TreeLightPen and otherwise uses
			// Tree3DDarkDarkPen.
			get
			{
				return treeLightLightColor;
			}
			set
			{
				if(treeLightLightColor != value)
				{
					treeLightLightColor = value;
					if(treeLightLightPen != null)
					{
						treeLightLightPen.Dispose();
						treeLightLightPen = null;
					}
				}
			}
		}

		internal Pen TreeLightPen
		{
			get
			{
				if(treeLightLightPen == null){
					treeLightLightPen = new Pen(TreeLightLightColor);
				}

				return treeLightLightPen;
			}
		}

		internal void UpdateTheme(JanusColorScheme ObjColorScheme)
		{
			// The text pen is reset as well as the 3D shades, because the fallback text color
			// depends on the scheme even when no explicit color was set.
			janusColorScheme1 = ObjColorScheme;
			// Finally reset the values
			Reset();
			ResetPens();
		}

		/// <summary>
		/// Draws a border inside rect and returns the area left for the face. For example, Raised
		/// on (0,0,10,10) draws a light top-left line and a dark bottom-right line at x=0, y=0, x=9
		/// and y=9, then a second ring at 1..8, and returns (2,2,6,6); the Light3D styles draw one
		/// ring and return (1,1,8,8). Pens come from the shadows argument, and the callers in this
		/// class pass this.
		/// </summary>
		public Rectangle DrawBorders(Graphics graphics, SkinShadows shadows, Rectangle rect, newBorderStyle borderStyle)
		{
			if(shadows == null){
				return rect;
			}

			Pen myPen = null;

			// None draws nothing and returns rect unchanged; Flat returns whatever
			// HelperFunctions.DrawBorders returns.
			if(borderStyle == newBorderStyle.None)
				return rect;

			if(borderStyle == newBorderStyle.Flat){
				if(TreeLightLightColor != Color.Empty) {
					return HelperFunctions.DrawBorders(graphics, TreeLightPen, rect, BorderFlags.All);
				}
				else{
					return HelperFunctions.DrawBorders(graphics, shadows.Tree3DDarkDarkPen, rect, BorderFlags.All);
				}
			}

			// Light Inside borders
			switch( borderStyle )
			{
				case newBorderStyle.Sunken:
					myPen = shadows.Tree3DDarkPen;
					break;
				case newBorderStyle.SunkenLight3D:
					myPen = shadows.Tree3DDarkPen;
					break;
				case newBorderStyle.RaisedLight3D:
					myPen = shadows.CLightLight;
					break;
				case newBorderStyle.Raised:
					myPen = shadows.CLightLight;
					break;

			}
			// The top and left edges form the first ring, and Right-1 and Bottom-1 keep lines
			// inside the rectangle.
			graphics.DrawLine(myPen, rect.Left, rect.Bottom-1, rect.Left, rect.Top);
			graphics.DrawLine(myPen, rect.Left, rect.Top, rect.Right-1, rect.Top);

			// Dark External Borders
			switch( borderStyle )
			{
				case newBorderStyle.Sunken:
					myPen = shadows.CLightLight;
					break;
				case newBorderStyle.SunkenLight3D:
					myPen = shadows.CLightLight;
					break;
				case newBorderStyle.RaisedLight3D:
					myPen = shadows.Tree3DDarkPen;
					break;
				case newBorderStyle.Raised:
					myPen = shadows.Tree3DDarkDarkPen;
					break;
			}
			graphics.DrawLine(myPen, rect.Left, rect.Bottom-1, rect.Right-1, rect.Bottom-1);
			graphics.DrawLine(myPen, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom-1);

			// Only the two non-Light3D styles get a second ring, one pixel further in, with the
			// shade pair reversed relative to the outer ring.
			if(borderStyle == newBorderStyle.Raised || borderStyle == newBorderStyle.Sunken)
			{
				rect.Inflate(-1,-1);
			
				// Light Inside borders
				switch( borderStyle )
				{
					case newBorderStyle.Raised:
						myPen = shadows.Light3D;
						break;
					case newBorderStyle.Sunken:
						myPen = shadows.Tree3DDarkDarkPen;
						break;
				}
				graphics.DrawLine(myPen, rect.Left, rect.Bottom-1, rect.Left, rect.Top);
				graphics.DrawLine(myPen, rect.Left, rect.Top, rect.Right-1, rect.Top);

				// Dark External Borders
				switch( borderStyle )
				{
					case newBorderStyle.Raised:
						myPen = shadows.Tree3DDarkPen;
						break;
					case newBorderStyle.Sunken:
						myPen = shadows.Light3D;
						break;
				}
				graphics.DrawLine(myPen, rect.Left, rect.Bottom-1, rect.Right-1, rect.Bottom-1);
				graphics.DrawLine(myPen, rect.Right-1, rect.Top, rect.Right-1, rect.Bottom-1);
			}

			// This extra inset steps past the last ring drawn, so the caller's fill does not paint
			// over it.
			if(borderStyle != newBorderStyle.None)
				rect.Inflate(-1,-1);

			return rect;
		}


		/// <summary>
		/// Linear blend in which percentage is the weight of color1. For example, R values 200 and
		/// 100 at 0.25 give 50 + 75 = 125. Alpha is dropped, and percentage must stay within 0..1
		/// or Color.FromArgb throws.
		/// </summary>
		Color MergeColors(Color color1, Color color2, float percentage)
		{
			int red = (int)((color1.R * percentage) + (color2.R * (1f - percentage)));
			int green = (int)((color1.G * percentage) + (color2.G * (1f - percentage)));
			int blue = (int)((color1.B * percentage) + (color2.B * (1f - percentage)));

			return Color.FromArgb(red, green, blue); 
		}

		/// <summary>
		/// Draws a sunken border when pressed, otherwise a focus border for the Flat and PopUp
		/// appearances only, and then fills the remaining rectangle with the style's brush.
		/// Standard and Light3D focus states get no border.
		/// </summary>
		internal void FillAndDraw(Graphics oGraphics, Rectangle rect, bool flagsFocus, bool flagsIn, GroupAppearance groupAppearance, ButtonBarFormatStyle statusFormat)
		{
			if(flagsIn){
				if(groupAppearance == GroupAppearance.Flat)
				{
					rect = HelperFunctions.DrawBorders(oGraphics, TreeLightPen, rect, BorderFlags.All);
				}
				else
				{
					rect = DrawBorders(oGraphics, this, rect, newBorderStyle.SunkenLight3D);
				}
			}
			else{
				if(flagsFocus){
					if(groupAppearance == GroupAppearance.Flat)
					{
						rect = HelperFunctions.DrawBorders(oGraphics, TreeLightPen, rect, BorderFlags.All);
					}
					else
					{
						if(groupAppearance == GroupAppearance.PopUp)
						{
							rect = DrawBorders(oGraphics, this, rect, newBorderStyle.RaisedLight3D);
						}
					}
				}
			}

			// The fill brush depends on the shrunk rectangle, which suits brushes such as
			// gradients sized to the area.
			if(statusFormat.GetFillBrush(rect) != null)
			{
				oGraphics.FillRectangle(statusFormat.GetFillBrush(rect),rect);		
			}		
		}

		/// <summary>
		/// Releases every cached pen and brush and nulls its field; since the getters rebuild them
		/// on demand, the object still works after this call.
		/// </summary>
		public void Dispose()
		{
			//
			// Free the drawing resources
			//
			if(FaceBrush != null){
				FaceBrush.Dispose();
				FaceBrush = null;
			}
			if(treeDarkDarkPen != null){
				treeDarkDarkPen.Dispose();
				treeDarkDarkPen = null;
			}
			if(treeDarkPen != null){
				treeDarkPen.Dispose();
				treeDarkPen = null;
			}
			if(ccLightLightBrush != null){
				ccLightLightBrush.Dispose();
				ccLightLightBrush = null;
			}
			if(ccLightLightPen != null){
				ccLightLightPen.Dispose();
				ccLightLightPen = null;
			}
			if(cfLightPen != null){
				cfLightPen.Dispose();
				cfLightPen = null;
			}
			if(treeLightLightPen != null){
				treeLightLightPen.Dispose();
				treeLightLightPen = null;
			}
			if(ctToolTextPen != null){
				ctToolTextPen.Dispose();
				ctToolTextPen = null;
			}
		}

		//
		// Drawing the buttons
		//
		internal void DrawButton(Graphics Graf, Rectangle rect, bool flagsGroup, bool flagsIn, GroupAppearance groupAppearance, BorderFlags borderFlagShow, ButtonBarFormatStyle statusFormat)
		{
			// ButtonFilling is the default face. When a format style is supplied, its brush
			// replaces it even if that brush is null, and then no fill is drawn.
			Brush myBrush = ButtonFilling;

			if(statusFormat != null){
				myBrush = statusFormat.GetFillBrush(rect);
			}

			// A pressed button is drawn sunken, except Standard and Flat, which draw a single-line
			// border limited to the sides in borderFlagShow.
			if(flagsIn)
			{
				switch( groupAppearance )
				{
					case GroupAppearance.Light3D:
						rect = DrawBorders(Graf, this, rect, newBorderStyle.SunkenLight3D);
						break;
					case GroupAppearance.Standard:
						rect = HelperFunctions.DrawBorders(Graf, Tree3DDarkPen, rect, borderFlagShow);
						break;
					case GroupAppearance.Flat:
						if(TreeLightLightColor != Color.Empty){
							rect = HelperFunctions.DrawBorders(Graf, TreeLightPen, rect, borderFlagShow);
						}
						else{
							rect = HelperFunctions.DrawBorders(Graf, Tree3DDarkDarkPen, rect, borderFlagShow);
						}
						break;
					case GroupAppearance.PopUp:
						rect = DrawBorders(Graf, this, rect, newBorderStyle.SunkenLight3D);
						break;

				}
			}
			else{
				 switch( groupAppearance )
				 {
					 case GroupAppearance.Standard:
						 rect = DrawBorders(Graf, this, rect, newBorderStyle.Raised);
						 break;
					 case GroupAppearance.Light3D:
						 rect = DrawBorders(Graf, this, rect, newBorderStyle.RaisedLight3D);
						 break;
					 // Both branches for flagsGroup draw the same border, so a released Flat
					 // button looks the same either way.
					 case GroupAppearance.Flat:
						 if(flagsGroup)
						 {
							 if(TreeLightLightColor != Color.Empty){
								 rect = HelperFunctions.DrawBorders(Graf, TreeLightPen, rect, borderFlagShow);
							 }
							 else{
								 rect = HelperFunctions.DrawBorders(Graf, Tree3DDarkDarkPen, rect, borderFlagShow);
							 }
						 }
						 else{
							 if(TreeLightLightColor != Color.Empty){
								 rect = HelperFunctions.DrawBorders(Graf, TreeLightPen, rect, borderFlagShow);
							 }
							 else{
								 rect = HelperFunctions.DrawBorders(Graf, Tree3DDarkDarkPen, rect, borderFlagShow);
							 }
						 }
						 break;
					 // A PopUp button inside a group is raised; otherwise it gets a flat dark-dark
					 // outline on the chosen sides.
					 case GroupAppearance.PopUp:
						 if(flagsGroup)
						 {
							 rect = DrawBorders(Graf, this, rect, newBorderStyle.RaisedLight3D);
						 }
						 else{
							 rect = HelperFunctions.DrawBorders(Graf, Tree3DDarkDarkPen, rect, borderFlagShow);
						 }
						 break;
				 }
			}
			// The fill covers only what is left after the borders shrank rect, so the borders stay
			// visible.
			if(myBrush != null){
				Graf.FillRectangle(myBrush, rect);
			}
		}

		//
		// Draw indent ButtonUp
		//
		internal void DrawIndentUp (Graphics graphics, Rectangle rectSize, int nSignHeight, bool flagsIn, bool flagsNoAnimation, bool flagsEnabled, GroupAppearance groupStyle)
		{
			//Real Rect
			if(flagsIn && groupStyle != GroupAppearance.Flat){
				// Sunken
				rectSize.Offset(1,1);
			}

			// The 1-pixel shift applied when pressed moves the glyph together with the sunken
			// face, except in Flat, where the face does not sink.
			if(flagsEnabled){
				// ToolText
				DrawIUp (graphics, rectSize.Width, rectSize, nSignHeight, ToolTextPen);
			}
			else{
				// Disabled
				if(groupStyle == GroupAppearance.Flat){
					// Flat disabled glyphs are drawn in one dark color; other appearances get an
					// embossed look.
					DrawIUp (graphics, rectSize.Width, rectSize, nSignHeight, Tree3DDarkPen);
				}
				else{
					//
					// Embossed
					//
					rectSize.Offset(1,1);
					// LightLight
					DrawIUp (graphics, rectSize.Width, rectSize, nSignHeight, CLightLight);
					// The light copy is drawn first, offset by (1,1), and the dark copy is then
					// drawn at the original position on top of it, so only a light edge shows at
					// the bottom right.
					rectSize.Offset(-1,-1);
					// Dark
					DrawIUp (graphics, rectSize.Width, rectSize, nSignHeight, Tree3DDarkPen);
				}
			}
		}

		//
		// Draw indent ButtonLeft
		//
		internal void DrawIndentLeft(Graphics graphics, Rectangle rectSize, int nSignHeight, bool flagsIn, bool flagsNoAnimation, bool flagsEnabled, GroupAppearance groupStyle)
		{
			//Real Rect
			if(flagsIn && groupStyle != GroupAppearance.Flat){
				// Sunken
				rectSize.Offset(1,1);
			}

			// Same scheme as DrawIndentUp, but the glyph is built from vertical columns and sized
			// from the rectangle's height.
			if(flagsEnabled){
				// ToolText
				DrawILeft (graphics, rectSize.Height, rectSize, nSignHeight, ToolTextPen);
			}
			else{
				// Disabled
				if(groupStyle == GroupAppearance.Flat){
					DrawILeft (graphics, rectSize.Height, rectSize, nSignHeight, Tree3DDarkPen);
				}
				else{
					//
					// Embossed
					//
					rectSize.Offset(1,1);
					// LightLight
					DrawILeft (graphics, rectSize.Height, rectSize, nSignHeight, CLightLight);
					rectSize.Offset(-1,-1);
					// Dark
					DrawILeft (graphics, rectSize.Height, rectSize, nSignHeight, Tree3DDarkPen);
				}
			}
		}
	
		/// <summary>
		/// Draws a triangle of horizontal rows, each 2 pixels shorter than the last and shifted 1
		/// right, so it shrinks toward a centered tip. For example, width 16 gives h=8, made odd to
		/// 7, and q=4 rows of 7, 5, 3 and a tip. A positive nSignHeight puts the widest row on top
		/// and steps down; a negative value starts at the bottom row and steps up.
		/// </summary>
		private void DrawIUp (Graphics graphics, int width, Rectangle rectSize, int nSignHeight, Pen pen)
		{
			int h = width / 2;
		
			// To strip even-values
			if ((h & 1) == 0)
				h--;
		
			// q is the glyph's height in rows and is used to center it vertically. Width 0 gives
			// h=-1 and draws nothing.
			int q = h / 2 + 1;

			int y;

			if(nSignHeight > 0){
				y = rectSize.Top + (rectSize.Height - q) / 2;
			}
			else{
				y = rectSize.Top + (rectSize.Height - q) / 2 + q - 1;
			}

			int x = rectSize.Left + (rectSize.Width - h) / 2;

			while (h >= 0) {
				// The tip is drawn as a short segment reaching back toward the previous row rather
				// than as a zero-length line.
				if (h == 1)
					graphics.DrawLine(pen, x, y - nSignHeight, x, y);
				else 
					graphics.DrawLine(pen, x, y, x + (h - 1), y);
				x++;
				h -= 2;
				y += nSignHeight;
			}
		}

		/// <summary>
		/// Rotates DrawIUp's shape. Columns shrink by 2 pixels and move 1 down, x steps by
		/// nSignHeight, and q columns are centered horizontally. For example, height 16 gives h=7,
		/// and columns of 7, 5, 3 plus the tip start at Top + 4.
		/// </summary>
		private void DrawILeft (Graphics graphics, int height, Rectangle rectSize, int nSignHeight, Pen pen)
		{
		
			int h = height / 2;
		
			// To strip even-values
			if ((h & 1) == 0)
				h--;

			int q = h / 2 + 1;

			int y, x;

			if(nSignHeight > 0)
				x = rectSize.Left + (rectSize.Width - q) / 2;
			else
				x = rectSize.Left + (rectSize.Width - q) / 2 + q - 1;

			y = rectSize.Top + (rectSize.Height - h) / 2;

			while (h >= 0) {
				// The tip reaches back one column, matching the tip handling in DrawIUp.
				if (h == 1)
					graphics.DrawLine(pen, x - nSignHeight, y, x, y);
				else 
					graphics.DrawLine(pen, x, y, x, y + (h - 1));
				x += nSignHeight;
				h -= 2;
				y++;
			}
		}
	}
}
