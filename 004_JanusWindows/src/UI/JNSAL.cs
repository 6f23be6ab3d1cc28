/*
 * Builds a palette of Office 2007 style tab colours from a colour scheme and an optional custom
 * colour, then paints tab strip backgrounds, rounded borders, hot and selected tabs and separators
 * with that palette. The constructor turns a Default scheme and an empty custom colour into the
 * VisualStyleManager defaults, stores both, and calls the virtual SetColors. SetColors fills the
 * public colour fields, either from fixed per-scheme tables or, for Custom, by blending the custom
 * colour with white or black according to its brightness. The Draw methods only read those public
 * fields, so every palette value is in place before any painting can happen. The border, gloss,
 * hot-tab and selected-tab painters switch the Graphics to antialiasing and put back the caller's
 * SmoothingMode when they finish.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.UI.Tab;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI
{
	/// <summary>
	/// The colour fields are public and writable, so a value assigned after construction is the one
	/// the Draw methods use; SetColors is only called from the constructor here.
	/// </summary>
	internal class JNSAL
	{
		/// <summary>
		/// Hold the resolved scheme and colour, never the Default or empty values the caller may
		/// have passed.
		/// </summary>
		private OfficeColorScheme _colorScheme;
		private Color _customColor;

		/// <summary>
		/// Each Left/Right pair is a gradient's start and end colour; the gradients may run
		/// vertically, so the names do not fix a screen direction.
		/// </summary>
		public Color TabSelectedBackLeft;
		public Color TabSelectedBackRight;
		public Color TabPageLine;
		public Color FadeColor;
		public Color TabInBorder;
		public Color TabHotLine;
		public Color TabBackLeft;
		public Color TabBackRight;
		public Color TabBackLeftBorder;
		public Color TabBorderRect;
		public Color TabBorderBottom;
		public Color TabBackRightBorder;
		public Color TabHeaderColor;
		public Color ButtonNormalBackLeftBorder;
		public Color ButtonNormalText;
		public Color ButtonDisabledText;
		public Color TabHeaderBorder;

		public JNSAL( OfficeColorScheme colorScheme, Color customColor )
		{
			// The Default case in SetColors also maps to the blue table, so a Default value that
			// still gets through is given colours.
			if ( colorScheme == OfficeColorScheme.Default )
			{
				colorScheme = VisualStyleManager.DefaultOfficeColorScheme;
			}
							
			// IsEmpty is true only for Color.Empty, not for black or transparent, so those are
			// kept as real custom colours.
			if ( customColor.IsEmpty )
			{
				customColor = VisualStyleManager.DefaultOfficeCustomColor;
			}			_colorScheme = colorScheme;
			_customColor = customColor;

			// Because SetColors is virtual, a subclass override runs here, before that subclass's
			// own constructor body has run.
			this.SetColors();
		}
		// The palettes built on this one read the scheme and custom colour under these names.
		protected OfficeColorScheme colorScheme
		{
			get { return this._colorScheme; }
		}

		protected Color customColor
		{
			get { return this._customColor; }
		}

		/// <summary>
		/// Expose the same resolved values as the protected lowercase properties, for callers
		/// inside the assembly.
		/// </summary>
		internal OfficeColorScheme OfficeColorScheme
		{
			get
			{
				return this._colorScheme;
			}
		}

		internal Color OfficeCustomColor
		{
			get
			{
				return this._customColor;
			}
		}

		/// <summary>
		/// Fills every tab field for the current scheme, then takes the three button colours from
		/// the matching control renderer.
		/// </summary>
		protected virtual void SetColors()
		{
			
			// A scheme value not handled by any case leaves the tab fields as they were; only the
			// button colours after the switch are still set.
			switch ( this._colorScheme )
			{
				case OfficeColorScheme.Default:
				case OfficeColorScheme.Blue:
					this.TabBackLeft = Color.FromArgb(219, 230, 245);
					this.TabBackRight = Color.FromArgb(227, 239, 255);
					this.TabSelectedBackLeft = Color.FromArgb(248, 241, 255);
					this.TabSelectedBackRight = Color.FromArgb(219, 230, 245);
					this.TabBackLeftBorder = Color.FromArgb(140, 178, 228);
					this.TabBorderBottom = Color.FromArgb(192, 249, 255);
					this.TabBackRightBorder = Color.FromArgb(135, 161, 194);
					// TabHotLine, FadeColor and TabBorderRect get the same values in every branch,
					// the custom ones included, so only the other fields follow the scheme.
					this.TabHotLine = Color.FromArgb( 254, 209, 94 );
					this.FadeColor = Color.FromArgb( 166, 164, 164 );
					this.TabPageLine = Color.FromArgb( 141, 178, 227 );
					this.TabInBorder = Color.FromArgb( 181, 249, 255 );
					this.TabBorderRect = Color.FromArgb(253, 170, 0); 
					this.TabHeaderColor = Color.FromArgb(227, 239, 255);

					this.TabHeaderBorder = Color.FromArgb(116, 153, 203);
				
					break;
				case OfficeColorScheme.Silver:
					this.TabBackLeft = Color.FromArgb(225, 230, 239);
					this.TabBackRight = Color.FromArgb(240, 241, 242);
					this.TabSelectedBackLeft = Color.FromArgb(247, 249, 250);
					this.TabSelectedBackRight = Color.FromArgb(225, 230, 239);
					this.TabBackLeftBorder = Color.FromArgb(190, 190, 190);
					this.TabBorderBottom = Color.FromArgb(198, 250, 255);
					this.TabBackRightBorder = Color.FromArgb(169, 171, 179);
					this.TabHotLine = Color.FromArgb( 254, 209, 94 );
					this.FadeColor = Color.FromArgb( 166, 164, 164 );
					this.TabPageLine = Color.FromArgb( 190, 190, 190 );
					this.TabInBorder = Color.FromArgb( 176, 250, 255 );
					this.TabBorderRect = Color.FromArgb( 253, 170, 0);
					this.TabHeaderColor = Color.FromArgb(240, 241, 242);
					this.TabHeaderBorder = Color.FromArgb(175, 176, 179);
				
					break;
				case OfficeColorScheme.Black:
					this.TabBackLeft = Color.FromArgb(206, 210, 217);
					this.TabBackRight = Color.FromArgb(240, 242, 242);
					this.TabSelectedBackLeft = Color.FromArgb(243, 245, 245);
					this.TabSelectedBackRight = Color.FromArgb(206, 210, 217);
					this.TabBackLeftBorder = Color.FromArgb(190, 190, 190);
					this.TabBorderBottom = Color.FromArgb(199, 249, 254);
					this.TabBackRightBorder = Color.FromArgb(129, 129, 129);
					this.TabHotLine = Color.FromArgb( 254, 209, 94 );
					this.FadeColor = Color.FromArgb( 166, 164, 164 );
					this.TabPageLine = Color.FromArgb( 190, 190, 190 );
					this.TabInBorder = Color.FromArgb( 176, 250, 255 );
					this.TabBorderRect = Color.FromArgb( 253, 170, 0);
					this.TabHeaderColor = Color.FromArgb(240, 241, 242);
					this.TabHeaderBorder = Color.FromArgb(54, 54, 54);
				
					break;
				case OfficeColorScheme.Custom:
					// Custom derives every tab field from the stored custom colour instead of
					// using a fixed table.
					SetOffice2007CustomColors( _customColor );
					break;
			}
			// Runs for every scheme, Custom included, so the button colours always come from the
			// renderer; ButtonNormalBackLeftBorder gets the text colour too.
			Office2007ControlRenderer renderer = Office2007SchemeInformation.GetControlRenderer( this._colorScheme, this._customColor );
			this.ButtonNormalText = ( (VisualStyleControlRenderer)renderer ).ControlTextColor;
			this.ButtonNormalBackLeftBorder = ( (VisualStyleControlRenderer)renderer ).ControlTextColor;
			this.ButtonDisabledText = ( (VisualStyleControlRenderer)renderer ).DisabledForegroundColor;
		}

		/// <summary>
		/// GetBrightness returns HSL lightness from 0 to 1; for example (50,50,50) gives about
		/// 0.196 and takes the dark path, while (200,200,220) gives about 0.82 and takes the light
		/// path.
		/// </summary>
		private void SetOffice2007CustomColors( Color g )
		{
			float b = g.GetBrightness();

			if ( b <= .25 )
			{
				SetDarkBaseColors( g );
			}
			else if ( b >= .75 )
			{
				SetLightBaseColors( g );
			}
			else
			{
				SetMediumBaseColors( g );
			}
		}
		/// <summary>
		/// The base is first pulled halfway to white; the g-based fields blend from that lighter
		/// colour and the c-based ones from the original. For example (40,0,0) becomes
		/// (147,127,127), and TabBackLeft, 60% further toward white, is (211,203,203).
		/// </summary>
		private void SetDarkBaseColors( Color g )
		{
			Color c = g;

			g = Mix( g, Color.White, 50 );
			Color m = g;
			Color a = Mix( c, Color.White, 90 );

			this.TabHeaderBorder = m;
			this.TabBackLeft = Mix( g, Color.White, 60 );
			this.TabBackRight = Mix( g, Color.White, 90 );
			this.TabSelectedBackLeft = Mix( g, Color.White, 90 );
			this.TabSelectedBackRight = Mix( g, Color.White, 60 );
			this.TabBackLeftBorder = Mix( c, Color.White, 50 );
			this.TabBorderBottom = Mix( c, Color.White, 30 );
			this.TabBackRightBorder = Mix( c, Color.White, 30 );
			this.TabPageLine = Mix( c, Color.White, 50 );
			this.TabInBorder = a;

			this.TabHotLine = Color.FromArgb( 254, 209, 94 );
			this.FadeColor = Color.FromArgb( 166, 164, 164 );
			this.TabBorderRect = Color.FromArgb( 253, 170, 0 );

			this.TabHeaderColor = Mix( c, Color.White, 90 );
		}
		/// <summary>
		/// Mid-brightness colours are used directly; TabHeaderBorder at only 25% white stays the
		/// deepest tone, and the backgrounds at 80–90% are near white.
		/// </summary>
		private void SetMediumBaseColors( Color g )
		{
			Color a = Mix( g, Color.White, 25 );
			Color m = Mix( g, Color.White, 90 );

			this.TabHeaderBorder = a;
			this.TabBackLeft = Mix( g, Color.White, 80 );
			this.TabBackRight = Mix( g, Color.White, 90 );
			this.TabSelectedBackLeft = Mix( g, Color.White, 90 );
			this.TabSelectedBackRight = Mix( g, Color.White, 80 );
			this.TabBackLeftBorder = Mix( g, Color.White, 50 );
			this.TabBorderBottom = Mix( g, Color.White, 30 );
			this.TabBackRightBorder = Mix( g, Color.White, 30 );
			this.TabPageLine = Mix( g, Color.White, 50 );
			this.TabInBorder = m;

			this.TabHotLine = Color.FromArgb( 254, 209, 94 );
			this.FadeColor = Color.FromArgb( 166, 164, 164 );
			this.TabBorderRect = Color.FromArgb( 253, 170, 0 );

			this.TabHeaderColor = Mix( g, Color.White, 90 );
		}
		/// <summary>
		/// TabHeaderBorder keeps the exact input colour c, while the borders are darkened copies so
		/// they still show on a light background.
		/// </summary>
		private void SetLightBaseColors( Color g )
		{
			Color c = g;

			// Near-white input is darkened first: pure white becomes (229,229,229), and q,
			// darkened 10% more, gives borders of (206,206,206) instead of white lines on a white
			// tab.
			if ( g.GetBrightness() > .95 )
				g = Mix( g, Color.Black, 10 );
			Color q = Mix( g, Color.Black, 10 );
			Color m = Mix( g, Color.White, 40 );
			Color y = Mix( g, Color.White, 50 );

			this.TabHeaderBorder = c;
			this.TabBackLeft = Mix( g, Color.White, 70 );
			this.TabBackRight = Mix( g, Color.White, 90 );
			this.TabSelectedBackLeft = Mix( g, Color.White, 90 );
			this.TabSelectedBackRight = Mix( g, Color.White, 70 );
			this.TabBackLeftBorder = q;
			this.TabBorderBottom = m;
			this.TabBackRightBorder = q;
			this.TabPageLine = q;
			this.TabInBorder = y;

			this.TabHotLine = Color.FromArgb( 254, 209, 94 );
			this.FadeColor = Color.FromArgb( 166, 164, 164 );
			this.TabBorderRect = Color.FromArgb( 253, 170, 0 );

			this.TabHeaderColor = Mix( g, Color.White, 75 );
		}
		/// <summary>
		/// Weights a by (100 - percentage) and b by percentage, using integer division on each term
		/// and dropping alpha, so the result is opaque. For example, blue 200 mixed 25% with white
		/// gives 200*75/100 + 255*25/100 = 150 + 63 = 213. Callers here pass 10 to 90.
		/// </summary>
		private static Color Mix( Color a, Color b, int percentage )
		{
			if ( percentage > 100 )
				percentage = 100;

			int r = a.R * ( 100 - percentage ) / 100 + b.R * percentage / 100;
			int g = a.G * ( 100 - percentage ) / 100 + b.G * percentage / 100;
			int z = a.B * ( 100 - percentage ) / 100 + b.B * percentage / 100;

			if ( r > 255 )
				r = 255;
			if ( g > 255 )
				g = 255;
			if ( z > 255 )
				z = 255;

			return Color.FromArgb( r, g, z );
		}
		/// <summary>
		/// Fills the strip area with a TabBackLeft to TabBackRight gradient. Bottom and Right
		/// mirror Top and Left by swapping the two colours.
		/// </summary>
		public virtual void DrawOfficeTabBackground( Graphics g, Rectangle innerRect, TabStripAlignment alignment )
		{
			// LinearGradientBrush throws for a rectangle with zero width or height, so empty areas
			// return before any brush is made.
			if ( innerRect.Width <= 0 || innerRect.Height <= 0 )
				return;

			Color c1 = this.TabBackLeft;
			Color c2 = this.TabBackRight;

			Brush b1 = null;
			switch ( alignment )
			{
				case TabStripAlignment.Top:
				{
					b1 = new LinearGradientBrush( innerRect, c1, c2, LinearGradientMode.Vertical );
					break;
				}
				case TabStripAlignment.Bottom:
				{
					b1 = new LinearGradientBrush( innerRect, c2, c1, LinearGradientMode.Vertical );
					break;
				}
				case TabStripAlignment.Left:
				{
					b1 = new LinearGradientBrush( innerRect, c1, c2, LinearGradientMode.Horizontal );
					break;
				}
				case TabStripAlignment.Right:
				{
					b1 = new LinearGradientBrush( innerRect, c2, c1, LinearGradientMode.Horizontal );
					break;
				}
			}
			// An alignment not handled by the switch leaves b1 null, and nothing is drawn.
			if ( b1 != null )
			{
				g.FillRectangle( b1, innerRect );
				b1.Dispose();
			}
		}
		/// <summary>
		/// Outlines rect as a rounded rectangle with 6x6 corner arcs, stroked with a vertical
		/// TabBackLeftBorder to TabBackRightBorder gradient. When isTabPage is set, a second
		/// outline one pixel inside it is added in TabBorderBottom.
		/// </summary>
		public virtual void DrawOfficeTabBorder( Graphics g, Rectangle rect, bool isTabPage )
		{
			Rectangle r = rect;

			// r is the one-pixel inset used by the inner page outline; it is computed before the
			// size check but only used after it.
			r.Inflate( -1, -1 );
			if ( rect.Height <= 0 || rect.Width <= 0 )
				return;

			// The brush area is one pixel taller at each end, so the gradient's end colours fall
			// just beyond the top and bottom edges.
			LinearGradientBrush toColor = new LinearGradientBrush( Rectangle.Inflate( rect, 0, 1 ), this.TabBackLeftBorder, this.TabBackRightBorder, LinearGradientMode.Vertical );
			Pen pen = new Pen( toColor );
			SmoothingMode mode = g.SmoothingMode;

			g.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath path = new GraphicsPath();

			path.AddArc( rect.X, rect.Y, 6, 6, -180, 90 );
			path.AddLine( rect.X + 2, rect.Y, rect.Right - 3, rect.Y );
			path.AddArc( rect.Right - 7, rect.Y, 6, 6, -90, 90 );
			path.AddLine( rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3 );
			path.AddArc( rect.Right - 7, rect.Bottom - 7, 6, 6, 90, -90 );
			path.AddLine( rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1 );
			path.AddArc( rect.X, rect.Bottom - 7, 6, 6, 180, -90 );
			path.AddLine( rect.X, rect.Bottom - 3, rect.X, rect.Y + 2 );

			// Straight edges stop 2–3 px short of each corner, so they meet the arcs. For rect
			// (0,0,100,20) the top line runs from x=2 to x=97 and the right edge is at x=99.
			g.DrawArc( pen, rect.X, rect.Y, 6, 6, -180, 90 );
			g.DrawLine( pen, rect.X + 2, rect.Y, rect.Right - 3, rect.Y );

			g.DrawArc( pen, rect.Right - 7, rect.Y, 6, 6, -90, 90 );
			g.DrawLine( pen, rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3 );

			g.DrawArc( pen, rect.Right - 7, rect.Bottom - 7, 6, 6, 90, -90 );
			g.DrawLine( pen, rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1 );

			g.DrawArc( pen, rect.X, rect.Bottom - 7, 6, 6, 180, -90 );
			g.DrawLine( pen, rect.X, rect.Bottom - 3, rect.X, rect.Y + 2 );

			if ( isTabPage )
			{
				// The inner line fades from alpha 10 at the top to opaque at the bottom, with
				// smaller 4x4 arcs to match the inset.
				LinearGradientBrush toColor2 = new LinearGradientBrush(
					rect, Color.FromArgb( 10, this.TabBorderBottom ), Color.FromArgb( 255, this.TabBorderBottom ), LinearGradientMode.Vertical );
				Pen pen2 = new Pen( toColor2 );

				g.DrawLine( pen2, r.X + 2, r.Y, r.Right - 3, r.Y );
				g.DrawLine( pen2, r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3 );
				g.DrawLine( pen2, r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1 );
				g.DrawLine( pen2, r.X, r.Bottom - 3, r.X, r.Y + 2 );
				g.DrawArc( pen2, r.X, r.Y, 4, 4, -180, 90 );
				g.DrawArc( pen2, r.Right - 5, r.Y, 4, 4, -90, 90 );
				g.DrawArc( pen2, r.Right - 5, r.Bottom - 5, 4, 4, 90, -90 );
				g.DrawArc( pen2, r.X, r.Bottom - 5, 4, 4, 180, -90 );

				toColor2.Dispose();
				pen2.Dispose();
			}

			toColor.Dispose();
			pen.Dispose();
			path.Dispose();

			// Put back the caller's smoothing mode, after every pen and brush has been released.
			g.SmoothingMode = mode;
		}
		/// <summary>
		/// Keeps fraction of each channel and fills the rest with white. For TabBorderRect
		/// (253,170,0) at .7 this gives roughly (253,195,76); float rounding can shift a channel by
		/// one.
		/// </summary>
		private Color Mix( Color c, float fraction )
		{
			int c2 = (int)( 255 * ( 1 - fraction ) );
			return Color.FromArgb( ( (int)( c.R * fraction ) + c2 ), ( (int)( c.G * fraction ) + c2 ), ( (int)( c.B * fraction ) + c2 ) );
		}
		/// <summary>
		/// Open path that goes up the left edge, around two 3-px rounded top corners, and down the
		/// right edge; FillPath closes it with a straight bottom edge, so only the top is rounded.
		/// </summary>
		private GraphicsPath GetTabBackgroundPath( Rectangle rectangle )
		{
			GraphicsPath path = new GraphicsPath();

			path.AddLine( rectangle.X, rectangle.Bottom, rectangle.X, rectangle.Y + 2 );
			path.AddArc( rectangle.X, rectangle.Y, 6, 6, 180, 90 );
			path.AddLine( rectangle.X + 2, rectangle.Y, rectangle.Right - 3, rectangle.Y );
			path.AddArc( rectangle.Right - 7, rectangle.Y, 6, 6, -90, 90 );
			path.AddLine( rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom );

			return path;
		}
		/// <summary>
		/// Paints a glossy tab in layers: a faint white-to-fromColor tint over the whole tab, a
		/// capsule-shaped white shine on the top half, a fromColor glow from below, and a
		/// middleColor outline.
		/// </summary>
		private void drawGloss( Graphics g, Rectangle rect, Color fromColor, Color middleColor )
		{
			SmoothingMode sm = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath path = this.GetTabBackgroundPath( rect );
			Brush brushgra;

			brushgra = new LinearGradientBrush(
				Rectangle.Inflate( rect, 1, 1 ), Color.FromArgb( 48, Color.White ), Color.FromArgb( 48, fromColor ), LinearGradientMode.Vertical );

			g.FillPath( brushgra, path );
			brushgra.Dispose();

			Rectangle r2 = rect;

			r2.Width -= 1;
			// The shine covers the top half; for a tab 80x24 the capsule is 79x12 with
			// semicircular ends of radius 6.
			r2.Height = r2.Height / 2;
			brushgra = new LinearGradientBrush(
				Rectangle.Inflate( r2, 1, 1 ), Color.FromArgb( 80, Color.White ), Color.FromArgb( 00, Color.White ), LinearGradientMode.Vertical );

			GraphicsPath path2 = new GraphicsPath();
			path2.AddArc( r2.X, r2.Y, r2.Height, r2.Height, 90, 180 );
			path2.AddLine( r2.X + r2.Height / 2, r2.Y, r2.Right - r2.Height / 2, r2.Y );
			path2.AddArc( r2.Right - r2.Height, r2.Y, r2.Height, r2.Height, 270, 180 );
			path2.AddLine( r2.Right - r2.Height / 2, r2.Bottom - 1, r2.X + r2.Height / 2, r2.Bottom - 1 );
			g.FillPath( brushgra, path2 );

			brushgra.Dispose();

			// An ellipse wider than the tab by an eighth on each side and centred on its bottom
			// edge. For rect (0,0,80,24) it is (-10,16,100,16), so only its upper half lands
			// inside the tab.
			r2 = new Rectangle( rect.X - rect.Width / 8, rect.Bottom - rect.Height / 3, rect.Width + rect.Width / 4, rect.Height * 2 / 3 );
			GraphicsPath path5 = new GraphicsPath();
			path5.AddEllipse( r2 );

			PathGradientBrush brush = new PathGradientBrush( path5 );
			brush.CenterPoint = new PointF( r2.X + r2.Width / 2, r2.Y + r2.Height / 2 );
			brush.CenterColor = Color.FromArgb( 255, fromColor );
			brush.SurroundColors = new Color[] { Color.Transparent };
			Blend blend = new Blend();
			blend.Positions = new float[] { 0.0F, 0.5F, 1.0F };
			// Path gradient blend positions run from the boundary (0) to the centre (1), so the
			// glow is transparent at the rim and reaches 40% strength halfway in.
			blend.Factors = new float[] { 0.0F, 0.4F, 1.0F };
			brush.Blend = blend;

			// The glow is filled without antialiasing and clipped by the rectangle fill, then
			// antialiasing is turned back on for the outline.
			g.SmoothingMode = SmoothingMode.None;
			g.FillRectangle( brush, rect );
			g.SmoothingMode = SmoothingMode.AntiAlias;

			brushgra = new LinearGradientBrush(
				Rectangle.Inflate( rect, 1, 1 ), Color.FromArgb( 64, middleColor ), Color.FromArgb( 128, middleColor ), LinearGradientMode.Vertical );

			Pen pen4 = new Pen( brushgra );
			g.DrawPath( pen4, path );
			pen4.Dispose();

			brushgra.Dispose();

			g.SmoothingMode = sm;

		}
		/// <summary>
		/// Paints the hover look of a tab: a warm inset fill based on TabBorderRect, a
		/// TabHeaderColor glow falling from the top edge, soft white highlights, and a TabPageLine
		/// outline.
		/// </summary>
		public virtual void DrawOfficeHotTab( Graphics g, Rectangle rect, bool selected, bool hot )
		{
			SmoothingMode oldSmoothing = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath originalPath = this.GetTabBackgroundPath( rect );

			Rectangle glossRect = rect;
			// The fill path is inset one pixel at the top and sides, but not at the bottom, so the
			// outline drawn last stays visible over it.
			Rectangle glossRect2 = new Rectangle( glossRect.X + 1, glossRect.Y + 1, glossRect.Width - 2, glossRect.Height - 1 );
			GraphicsPath glossPath2 = this.GetTabBackgroundPath( glossRect2 );
			using ( Brush brush = new LinearGradientBrush(
				glossRect, Color.FromArgb( 64, this.Mix( this.TabBorderRect, .7f ) ), Color.FromArgb( 160, this.Mix( this.TabBorderRect, .6f ) ), LinearGradientMode.Vertical ) )
			{
				g.FillPath( brush, glossPath2 );
			}

			GraphicsPath eallipsePath = new GraphicsPath();
			// The ellipse reaches a full tab height above rect and has its centre point on the top
			// edge, so inside the tab the glow is brightest at the top and fades downward.
			eallipsePath.AddEllipse( rect.X + 4, rect.Y - rect.Height, rect.Width - 8, rect.Height * 2 );
			PathGradientBrush pgbrush = new PathGradientBrush( eallipsePath );
			pgbrush.CenterColor = TabHeaderColor;
			pgbrush.SurroundColors = new Color[] { Color.FromArgb( 0, TabHeaderColor ) };
			pgbrush.CenterPoint = new PointF( rect.X + rect.Width / 2, rect.Y );

			//----Blend area-----

			Blend blend = new Blend();
			blend.Positions = new float[] { 0.0F, 0.6F, 1.0F };
			blend.Factors = new float[] { 0.0F, 0.75F, 1.0F };
			pgbrush.Blend = blend;

			g.FillPath( pgbrush, originalPath );
			pgbrush.Dispose();

			// A white band over the middle half of the tab; for height 24 it starts 6 px down and
			// is 12 px tall, with a bell-shaped gradient that peaks at its centre.
			Rectangle eclipsRect = new Rectangle( rect.X + 1, rect.Y + rect.Height / 4, rect.Width - 2, rect.Height / 2 );
			Brush brush4 = new LinearGradientBrush( eclipsRect, Color.Transparent, Color.FromArgb( 64, Color.White ), LinearGradientMode.Vertical );
			( (LinearGradientBrush)brush4 ).SetSigmaBellShape( .5f );
			g.FillRectangle( brush4, eclipsRect );
			brush4.Dispose();

			brush4 = new LinearGradientBrush( rect, Color.FromArgb( 32, Color.White ), Color.FromArgb( 192, Color.White ), LinearGradientMode.Vertical );
			( (LinearGradientBrush)brush4 ).SetSigmaBellShape( .5f );
			Pen pen4 = new Pen( brush4 );
			// Three vertical white lines just inside the left and right edges and on the right
			// edge itself, plus a horizontal one under the top, give the tab a raised rim.
			g.DrawLine( pen4, rect.X + 1, rect.Y + 2, rect.X + 1, rect.Bottom - 2 );
			g.DrawLine( pen4, rect.Right - 2, rect.Y + 2, rect.Right - 2, rect.Bottom - 2 );
			g.DrawLine( pen4, rect.Right, rect.Y + 2, rect.Right, rect.Bottom - 2 );
			pen4.Dispose();
			brush4.Dispose();

			brush4 = new LinearGradientBrush( rect, Color.FromArgb( 96, Color.White ), Color.FromArgb( 160, Color.White ), LinearGradientMode.Horizontal );
			( (LinearGradientBrush)brush4 ).SetSigmaBellShape( .5f );
			pen4 = new Pen( brush4 );
			g.DrawLine( pen4, rect.X + 2, rect.Y + 1, rect.Right - 3, rect.Y + 1 );
			pen4.Dispose();
			brush4.Dispose();
			Pen pen = new Pen( this.TabPageLine );
			g.DrawPath( pen, originalPath );
			pen.Dispose();
			originalPath.Dispose();
			glossPath2.Dispose();
			eallipsePath.Dispose();
			g.SmoothingMode = oldSmoothing;
		}
		/// <summary>
		/// Paints the selected tab: a page-coloured fill, an outline with flared bottom corners
		/// joining the page line, and extra glow when it is also hot.
		/// </summary>
		public virtual void DrawOfficeSelectedTab( Graphics g, Rectangle bounds, bool selected, bool hot )
		{

			if ( !selected )
				return;

			SmoothingMode oldSmoothing = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle tabRect = bounds;
			// tabRect is one pixel taller than bounds, so the selected tab covers the page's top
			// line.
			tabRect.Height += 1;

			Rectangle pageRect = tabRect;
			// After the inset and adjustments pageRect is (X+1, Y, W-2, H+1): the same top and
			// bottom as tabRect, inset only at the sides.
			pageRect.Inflate( -1, -1 );
			pageRect.Height += 2;
			pageRect.Y -= 1;

			if ( selected )
			{
				using ( Brush brush = new LinearGradientBrush( pageRect, this.TabSelectedBackLeft, this.TabSelectedBackRight, LinearGradientMode.Vertical ) )
				{
					g.FillRectangle( brush, pageRect );
				}
			}

			Pen pen;
			Color highlightColor;
			Color innerBorderColor;
			Color secondHighlightColor;

			Color pageEdge = this.TabPageLine;

			// A hot tab is outlined in FadeColor with no inner lines; otherwise it gets the
			// TabPageLine outline plus inner lines in TabInBorder.
			if ( hot )
			{
				highlightColor = this.FadeColor;
				secondHighlightColor = Color.Empty;
				innerBorderColor = Color.Empty;
			}
			else
			{
				highlightColor = this.TabPageLine;
				secondHighlightColor = Color.FromArgb( 255, this.TabInBorder );
				innerBorderColor = Color.FromArgb( 128, this.TabInBorder );
			}

			pen = new Pen( pageEdge );
			// Quarter arcs whose boxes sit half outside the tab, at X-5 and Right-1, curve the tab
			// sides out into the page edge below.
			g.DrawArc( pen, tabRect.X - 5, tabRect.Bottom - 7, 6, 6, 90, -90 );
			g.DrawArc( pen, tabRect.Right - 1, tabRect.Bottom - 7, 6, 6, 180, -90 );
			pen.Dispose();

			pen = new Pen( highlightColor );
			g.DrawArc( pen, tabRect.X + 1, tabRect.Y, 6, 6, -180, 90 );
			g.DrawLine( pen, tabRect.X + 3, tabRect.Y, tabRect.Right - 3, tabRect.Y );
			g.DrawArc( pen, tabRect.Right - 7, tabRect.Y, 6, 6, -90, 90 );
			g.DrawLine( pen, tabRect.Right - 1, tabRect.Y + 2, tabRect.Right - 1, tabRect.Bottom - 3 );
			g.DrawLine( pen, tabRect.X + 1, tabRect.Bottom - 3, tabRect.X + 1, tabRect.Y + 2 );
			pen.Dispose();

			// Inset by one pixel so the inner highlight lines sit inside the outline just drawn.
			tabRect.Inflate( -1, -1 );
			if ( !secondHighlightColor.IsEmpty )
			{
				LinearGradientBrush brush = new LinearGradientBrush(
					Rectangle.Inflate( tabRect, 0, tabRect.Width / 4 ),
					Color.Transparent, secondHighlightColor, LinearGradientMode.Vertical );
				Blend blend = new Blend();
				// The right inner line is transparent for its first quarter, fully coloured at
				// half height, and half strength at the bottom; the brush area is stretched
				// vertically by a quarter of the width.
				blend.Factors = new float[] { 0.0F, 0.0F, 1.0F, 0.5F };
				blend.Positions = new float[] { 0.0f, 0.25f, 0.5f, 1.0f };
				brush.Blend = blend;

				Pen p2 = new Pen( brush );
				//Bottom-right corner
				g.DrawLine( p2, tabRect.Right - 1, tabRect.Y + 2, tabRect.Right - 1, tabRect.Bottom - 2 );
				g.DrawLine( p2, tabRect.Right - 1, tabRect.Bottom - 2, tabRect.Right, tabRect.Bottom - 1 );
				p2.Dispose();
				brush.Dispose();
			}
			if ( !innerBorderColor.IsEmpty )
			{
				Pen p = new Pen( innerBorderColor );
				//Bottom-left corner
				g.DrawLine( p, tabRect.X + 1, tabRect.Y + 2, tabRect.X + 1, tabRect.Bottom - 2 );
				g.DrawLine( p, tabRect.X + 1, tabRect.Bottom - 2, tabRect.X, tabRect.Bottom - 1 );
				p.Dispose();
			}

			if ( hot )
			{
				// The hot glow uses the original bounds, not the one-pixel-taller rectangle used
				// above.
				tabRect = bounds;

				Color baseColor = this.TabHotLine;

				Brush brush = new LinearGradientBrush(
					tabRect, Color.FromArgb( 64, baseColor ), Color.FromArgb( 255, baseColor ), LinearGradientMode.Vertical );
				pen = new Pen( brush );
				g.DrawLine( pen, tabRect.X + 1, tabRect.Y + 2, tabRect.X + 1, tabRect.Bottom - 1 );
				g.DrawLine( pen, tabRect.Right - 1, tabRect.Y + 2, tabRect.Right - 1, tabRect.Bottom - 1 );
				brush.Dispose();
				pen.Dispose();

				pen = new Pen( Color.FromArgb( 127, baseColor ) );
				g.DrawLine( pen, tabRect.X + 4, tabRect.Y, tabRect.Right - 4, tabRect.Y );
				pen.Dispose();

				brush = new SolidBrush( Color.FromArgb( 80, baseColor ) );
				g.SmoothingMode = SmoothingMode.None;
				g.FillRectangle( brush, tabRect.X + 3, tabRect.Y + 1, tabRect.Width - 5, 2 );
				g.FillRectangle( brush, tabRect.X + 2, tabRect.Y + 2, 1, tabRect.Height - 2 );
				g.FillRectangle( brush, tabRect.Right - 2, tabRect.Y + 2, 1, tabRect.Height - 2 );
				brush.Dispose();

				// Soft lines one and two pixels outside each side; the fifth argument is the end
				// y, so each line ends near the tab bottom.
				drawGradientVerticalLine( g, bounds.Right, bounds.Y + 3, bounds.Bottom - 2, Color.FromArgb( 120, highlightColor ), Color.FromArgb( 150, highlightColor ) );
				drawGradientVerticalLine( g, bounds.Right + 1, bounds.Y + 5, bounds.Bottom - 1, Color.FromArgb( 50, highlightColor ), Color.FromArgb( 100, highlightColor ) );
				drawGradientVerticalLine( g, bounds.X, bounds.Y + 3, bounds.Bottom - 2, Color.FromArgb( 120, highlightColor ), Color.FromArgb( 150, highlightColor ) );
				drawGradientVerticalLine( g, bounds.X - 1, bounds.Y + 5, bounds.Bottom - 1, Color.FromArgb( 50, highlightColor ), Color.FromArgb( 100, highlightColor ) );

				// Two-pixel-wide bars just outside the right and left edges, starting 4 px below
				// the top, with a bell-shaped TabHotLine gradient.
				tabRect = new Rectangle( bounds.Right, bounds.Y + 4, 2, bounds.Height - 5 );
				brush = new LinearGradientBrush(
					tabRect, Color.FromArgb( 60, baseColor ), Color.FromArgb( 140, baseColor ), LinearGradientMode.Vertical );
				( (LinearGradientBrush)brush ).SetSigmaBellShape( .5f );
				g.FillRectangle( brush, tabRect );
				tabRect = new Rectangle( bounds.X - 1, tabRect.Y, tabRect.Width, tabRect.Height );
				g.FillRectangle( brush, tabRect );
				brush.Dispose();
			}
			else
			{
				// The non-hot tab gets only a faint shadow on its right side, drawn without
				// antialiasing.
				g.SmoothingMode = SmoothingMode.None;
				drawGradientVerticalLine( g, bounds.Right, bounds.Y + 3, bounds.Bottom - 2, Color.FromArgb( 80, highlightColor ), Color.FromArgb( 110, highlightColor ) );
				drawGradientVerticalLine( g, bounds.Right + 1, bounds.Y + 5, bounds.Bottom - 1, Color.FromArgb( 30, highlightColor ), Color.FromArgb( 80, highlightColor ) );
			}
			pen.Dispose();

			g.SmoothingMode = oldSmoothing;
		}
		/// <summary>
		/// Draws a one-pixel vertical gradient line from (x, y) down to (x, height); the height
		/// argument is the end y coordinate, not a length. The brush starts one pixel above y, so
		/// the gradient covers the whole line.
		/// </summary>
		private static void drawGradientVerticalLine( Graphics g, int x, int y, int height, Color c1, Color c2 )
		{
			LinearGradientBrush lgb = new LinearGradientBrush(
				new Rectangle( x, y - 1, 1, height + 1 ), c1, c2, LinearGradientMode.Vertical );
			Pen p = new Pen( lgb );
			g.DrawLine( p, x, y, x, height );
			p.Dispose();
			lgb.Dispose();

		}
		/// <summary>
		/// Draws a vertical divider on rect's right edge in TabHeaderBorder: the top few pixels
		/// fade in from alpha 80, and a solid line continues to the bottom.
		/// </summary>
		public virtual void DrawTabSeparator( Graphics g, Rectangle rect )
		{

			// The gradient points are 7 px apart and span Top-2 to Top+5, so the short top segment
			// reaches full colour just where the solid line begins at Top+4.
			Brush toFadeBrush = new LinearGradientBrush( new Point( rect.Right, rect.Top - 2 ), new Point( rect.Right, rect.Top + 5 ), Color.FromArgb( 80, this.TabHeaderBorder ), this.TabHeaderBorder );
			Pen toFadePen = new Pen( toFadeBrush );
			g.DrawLine( toFadePen, rect.Right, rect.Top, rect.Right, rect.Top + 5 );
			using ( Pen separatorPen = new Pen( this.TabHeaderBorder ) )
			{
				g.DrawLine( separatorPen, rect.Right, rect.Top + 4, rect.Right, rect.Bottom - 1 );
			}
			toFadeBrush.Dispose();
			toFadePen.Dispose();
		}
	}
}
