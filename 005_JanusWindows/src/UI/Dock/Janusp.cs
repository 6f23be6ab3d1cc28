/*
 * Draws docking-panel chrome in the PanelVisualStyle.Office2003 look by overriding the base
 * renderer's paint methods, each of which takes a Graphics, a target rectangle and usually a
 * format style or state. Colours come either from the UIFormatStyle passed in or from the object
 * that the internal constructor stores in wz, so that constructor must run before any method that
 * reads wz. Most fills go through b or FillHorizontalGradient, which build the brush one pixel
 * larger than the fill. Tab outlines come from the path builders e and f, and callers wrap those
 * calls in a grow-then-restore of bounds. Pens, brushes and regions created here are disposed in
 * the same call, paths from e and f are disposed by their callers, and changed Graphics state
 * (smoothing mode, clip) is put back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using UIPanel=Janus.Windows.UI.Dock.UIPanel;
using UIPanelInnerContainer=Janus.Windows.UI.Dock.UIPanelInnerContainer;
using UIPanelGroup=Janus.Windows.UI.Dock.UIPanelGroup;
using UIPanelManager=Janus.Windows.UI.Dock.UIPanelManager;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Dock
{
	internal class Janusp : Janusa
	{
		/// <summary>
		/// Unlike the internal constructor, this one passes option to the base and does not assign
		/// wz.
		/// </summary>
		protected Janusp(UIPanelManager manager, bool option) : base(manager, option)
		{
		}

		internal Janusp(UIPanelManager manager) : base(manager, false)
		{

			// wz is built with PanelVisualStyle.Office2003, and every PanelColors lookup made
			// through wz in this class reads from it.
			this.wz = (new Janusm(PanelVisualStyle.Office2003, false));
		
		}

		public override void a()
		{

			this.wz.c();
		
		}

		/// <summary>
		/// Paints the floating-window frame: the base a(g, bounds) runs first, then Janusf.a is
		/// called with the FloatingWindowBorder pen on bounds and again on bounds shrunk one pixel
		/// per side, for example (0,0,200,100) and then (1,1,198,98).
		/// </summary>
		public override void c(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			this.a(g, bounds);
			Pen pen = new Pen(this.wz.a(PanelColors.FloatingWindowBorder));
			Janusf.a(g, pen, bounds);
			bounds.Inflate(-1, -1);
			Janusf.a(g, pen, bounds);
			pen.Dispose();
		}

        /// <summary>
        /// Fills a vertical gradient with BackColorGradient at the top and BackColor at the bottom;
        /// each colour is first passed to Janusf.a with White and its blend factor, but only when
        /// that factor is non-zero. A zero or negative width or height draws nothing.
        /// </summary>
        public override void a(Graphics g, Rectangle bounds, UIFormatStyle style)
        {
			if (bounds.Width > 0)
			{
				if (bounds.Height > 0)
				{
					Color backColorGradient = style.BackColorGradient;
					if (style.RealBlendGradient != 0f)
					{
						backColorGradient = Janusf.a(backColorGradient, Color.White, style.RealBlendGradient);
					}
					Color backColor = style.BackColor;
					if (style.RealBlend != 0f)
					{
						backColor = Janusf.a(backColor, Color.White, style.RealBlend);
					}
					// The brush rectangle is one pixel larger on every side than the filled area,
					// because LinearGradientBrush tiles its gradient by default and a brush the
					// exact size of bounds could repeat the start colour on the last row.
					LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), backColorGradient, backColor, LinearGradientMode.Vertical);
					g.FillRectangle(linearGradientBrush, bounds);
					linearGradientBrush.Dispose();
				}
			}
		}

        /// <summary>
        /// Dark and Light captions both get the plain vertical gradient from b with BackColor at
        /// the top; any other caption style goes through FillGradient, whose brush comes from the
        /// base a(bounds, ...) method.
        /// </summary>
        public override void a(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle bounds, UIFormatStyle style)
        {
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				PanelCaptionStyle panelCaptionStyle = captionStyle;
				switch (panelCaptionStyle)
				{
				case PanelCaptionStyle.Dark:
					this.b(g, bounds, style.BackColor, style.BackColorGradient);
					return;
				case PanelCaptionStyle.Light:
					this.b(g, bounds, style.BackColor, style.BackColorGradient);
					return;
				}
				this.FillGradient(g, bounds, style.BackColor, style.BackColorGradient, LinearGradientMode.Vertical);
			}
		}

        /// <summary>
        /// Shared vertical fill used for captions, auto-hide strips, docked-panel backgrounds and
        /// panel fills: startColor is at the top edge, endColor at the bottom, with the same
        /// one-pixel brush margin.
        /// </summary>
        internal void b(Graphics g, Rectangle bounds, Color startColor, Color endColor)
        {
			if (bounds.Width > 0)
			{
				if (bounds.Height > 0)
				{
					LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), startColor, endColor, LinearGradientMode.Vertical);
					g.FillRectangle(linearGradientBrush, bounds);
					linearGradientBrush.Dispose();
				}
			}
		}

		/// <summary>
		/// Horizontal counterpart of b, with startColor at the left edge and endColor at the right;
		/// used for auto-hide strips docked Left or on the right.
		/// </summary>
		private void FillHorizontalGradient(Graphics g, Rectangle bounds, Color startColor, Color endColor)
		{
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), startColor, endColor, LinearGradientMode.Horizontal);
				g.FillRectangle(linearGradientBrush, bounds);
				linearGradientBrush.Dispose();
			}
		}

		/// <summary>
		/// Unlike b, this method has no empty-bounds guard; the brush is whatever the base
		/// a(bounds, start, end, mode) returns, and it is disposed here.
		/// </summary>
		private void FillGradient(Graphics g, Rectangle bounds, Color startColor, Color endColor, LinearGradientMode mode)
		{
			LinearGradientBrush brush = this.a(bounds, startColor, endColor, mode);
			g.FillRectangle(brush, bounds);
			brush.Dispose();
		}

		/// <summary>
		/// Builds an open outline for a tab with rounded bottom corners of radius 5 and no top
		/// edge. For bounds (0,0,40,20) the path runs down from (0,0) to (0,15), arcs to (5,20),
		/// runs along to (35,20), arcs to (40,15) and goes up to (40,0).
		/// </summary>
		internal GraphicsPath e(Rectangle bounds)
		{
			int num = 5;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom - num);
			graphicsPath.AddArc(bounds.X, bounds.Bottom - num * 2, num * 2, num * 2, 180f, -90f);
			graphicsPath.AddLine(bounds.X + num, bounds.Bottom, bounds.Right - num, bounds.Bottom);
			graphicsPath.AddArc(bounds.Right - num * 2, bounds.Bottom - num * 2, num * 2, num * 2, 90f, -90f);
			graphicsPath.AddLine(bounds.Right, bounds.Bottom - num, bounds.Right, bounds.Top);
			return graphicsPath;
		}

		/// <summary>
		/// Builds a document-tab outline with a slanted left side, a radius-3 rounded top-right
		/// corner and an open bottom. For bounds (10,0,60,20), num3 is 5 and the path visits
		/// (8,20), (12,18), (27,3) and (32,0), then runs from (35,0) to (67,0), arcs to (70,3) and
		/// drops to (70,20). Segments in one figure are joined, so the gap from (32,0) to (35,0)
		/// becomes a straight line.
		/// </summary>
		internal GraphicsPath f(Rectangle bounds)
		{
			int num = 3;
			GraphicsPath graphicsPath = new GraphicsPath();
			float num2 = (float)bounds.Height / 4f;
			int num3 = Convert.ToInt32(num2);
			graphicsPath.AddLine(bounds.X - 2, bounds.Bottom, bounds.X + 2, bounds.Bottom - 2);
			graphicsPath.AddLine(bounds.X + 2, bounds.Bottom - 2, bounds.X + bounds.Height - 3, bounds.Top + 3);
			graphicsPath.AddLine(bounds.X + bounds.Height - 3, bounds.Top + 3, bounds.X + bounds.Height + 2, bounds.Top);
			graphicsPath.AddLine(bounds.X + bounds.Height + num3, bounds.Top, bounds.Right - num, bounds.Top);
			graphicsPath.AddArc(bounds.Right - num * 2, bounds.Y, num * 2, num * 2, 270f, 90f);
			graphicsPath.AddLine(bounds.Right, bounds.Y + num, bounds.Right, bounds.Bottom);
			return graphicsPath;
		}

		/// <summary>
		/// Draws the slanted tab edge as two parallel lines that follow the same diagonal f uses.
		/// The shadow line starts one pixel to the right of the main line and ends one pixel right
		/// of it and one pixel lower.
		/// </summary>
		internal void c(Graphics g, Rectangle bounds, Color lineColor, Color shadowColor)
		{
			Pen pen = new Pen(lineColor);
			Pen pen2 = new Pen(shadowColor);
			g.DrawLine(pen2, bounds.X + 1, bounds.Bottom, bounds.X + bounds.Height - 2, bounds.Top + 4);
			g.DrawLine(pen, bounds.X, bounds.Bottom, bounds.X + bounds.Height - 3, bounds.Top + 3);
			pen.Dispose();
			pen2.Dispose();
		}

        /// <summary>
        /// Fills the document-tab shape from f with a vertical BackColor-to-BackColorGradient
        /// gradient, then outlines it in the PanelColors.Border colour with antialiasing.
        /// </summary>
        public override void a(Graphics g, UIMdiTabGroup tabGroup, UIFormatStyle style, ButtonState state, Rectangle bounds, bool extend)
        {
			if (bounds.Width > 0)
			{
				if (bounds.Height > 0)
				{
					Color color = this.b().a(PanelColors.Border);
					Color backColor = style.BackColor;
					if (style.RealBlend != 0f)
					{
						backColor = Janusf.a(backColor, Color.White, style.RealBlend);
					}
					Color backColorGradient = style.BackColorGradient;
					if (style.RealBlendGradient != 0f)
					{
						backColorGradient = Janusf.a(backColorGradient, Color.White, style.RealBlendGradient);
					}
					// With extend set, the path and the brush rectangle both end one pixel lower.
					if (extend)
					{
						bounds.Height++;
					}
					// The path is built on (X-1, Y-1, W+2, H+1), so it sits one pixel outside the
					// left, top and right edges but keeps the original bottom: (10,5,60,20)
					// becomes (9,4,62,21), whose bottom is still 25. Afterwards bounds returns to
					// its value after extend.
					bounds.Inflate(1, 1);
					bounds.Height--;
					GraphicsPath graphicsPath = this.f(bounds);
					bounds.Height++;
					bounds.Inflate(-1, -1);
					Brush brush;
					// Only state ButtonState.Normal takes its brush from the base a(bounds, ...); every
					// other state uses a brush built here with the one-pixel margin.
					if (state == ButtonState.Normal)
					{
						brush = this.a(bounds, backColor, backColorGradient, LinearGradientMode.Vertical);
					}
					else
					{
						brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), backColor, backColorGradient, LinearGradientMode.Vertical);
					}
					g.FillPath(brush, graphicsPath);
					brush.Dispose();
					// The smoothing mode is saved and restored so that antialiasing affects only
					// this outline and not later drawing on the same Graphics.
					SmoothingMode smoothingMode = g.SmoothingMode;
					g.SmoothingMode = SmoothingMode.AntiAlias;
					Pen pen = new Pen(color, 1f);
					g.DrawPath(pen, graphicsPath);
					pen.Dispose();
					graphicsPath.Dispose();
					g.SmoothingMode = smoothingMode;
				}
			}
		}

		/// <summary>
		/// The color argument is ignored. A TabSeparator line is drawn one pixel inside the right
		/// edge, inset 3 at the top and 4 at the bottom, and a White line is drawn on the right
		/// edge itself, shifted one pixel lower.
		/// </summary>
		internal override void a(Graphics g, Color color, Rectangle bounds)
		{
			Pen pen = new Pen(this.b().a(PanelColors.TabSeparator));
			g.DrawLine(pen, new Point(bounds.Right - 1, bounds.Y + 3), new Point(bounds.Right - 1, bounds.Bottom - 4));
			pen.Dispose();
			pen = new Pen(Color.White);
			g.DrawLine(pen, new Point(bounds.Right, bounds.Y + 4), new Point(bounds.Right, bounds.Bottom - 3));
			pen.Dispose();
		}

		/// <summary>
		/// The AutoHideStrip colour always lands on the side named by dock (top for Top, bottom for
		/// Bottom, left for Left), with AutoHideStripGradient on the opposite side. Any dock value
		/// other than Top, Bottom or Left is drawn as the right-hand case.
		/// </summary>
		internal override void a(Graphics g, Rectangle bounds, AutoHideStripDock dock)
		{
			if (dock == AutoHideStripDock.Top)
			{
				Color backColorGradient = this.wz.a(PanelColors.AutoHideStrip);
				Color backColor = this.wz.a(PanelColors.AutoHideStripGradient);
				this.b(g, bounds, backColorGradient, backColor);
				return;
			}
			if (dock == AutoHideStripDock.Bottom)
			{
				Color backColorGradient = this.wz.a(PanelColors.AutoHideStripGradient);
				Color backColor = this.wz.a(PanelColors.AutoHideStrip);
				this.b(g, bounds, backColorGradient, backColor);
				return;
			}
			if (dock == AutoHideStripDock.Left)
			{
				Color backColor2 = this.wz.a(PanelColors.AutoHideStrip);
				Color backColorGradient2 = this.wz.a(PanelColors.AutoHideStripGradient);
				this.FillHorizontalGradient(g, bounds, backColor2, backColorGradient2);
				return;
			}
			Color startColor = this.wz.a(PanelColors.AutoHideStripGradient);
			Color endColor = this.wz.a(PanelColors.AutoHideStrip);
			this.FillHorizontalGradient(g, bounds, startColor, endColor);
		}

        /// <summary>
        /// In state c or d, and only with a non-null panel, this draws the rounded shape from e
        /// filled with BackColor over BackColorGradient and outlined with a pen made from
        /// panel.bf(). Every other case, including a null panel, draws only a separator.
        /// </summary>
        public override void a(Graphics g, UIPanelBase panel, UIFormatStyle style, ButtonState state, Rectangle bounds)
        {
			if (bounds.Width > 0)
			{
				if (bounds.Height > 0)
				{
					if (panel != null)
					{
						if (state == ButtonState.Selected || state == ButtonState.Pressed)
						{
							// Uses the same grow-then-restore as the document tab, so the path is
							// built on (X-1, Y-1, W+2, H+1).
							bounds.Inflate(1, 1);
							bounds.Height--;
							GraphicsPath s = this.e(bounds);
							bounds.Height++;
							bounds.Inflate(-1, -1);
							LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), style.BackColor, style.BackColorGradient, LinearGradientMode.Vertical);
							g.FillPath(linearGradientBrush, s);
							linearGradientBrush.Dispose();
							Pen pen = new Pen(panel.bf());
							SmoothingMode smoothingMode = g.SmoothingMode;
							g.SmoothingMode = SmoothingMode.AntiAlias;
							g.DrawPath(pen, s);
							g.SmoothingMode = smoothingMode;
							pen.Dispose();
							s.Dispose();
							style.ab();
							return;
						}
					}
					// Moves the separator down one pixel; the Color.Empty argument is not used by
					// the separator method.
					bounds.Y++;
					this.a(g, Color.Empty, bounds);
				}
			}
		}

		/// <summary>
		/// For a Top-docked panel the gradient is reversed and the border line runs along the last
		/// row (Bottom - 1, since Rectangle.Bottom is one past the last pixel). Every other dock
		/// style gets the normal gradient and the line along the first row.
		/// </summary>
		public override void a(Graphics g, Rectangle bounds, UIFormatStyle style, Color borderColor, PanelDockStyle dockStyle)
		{
			Pen pen = new Pen(borderColor);
			if (dockStyle == PanelDockStyle.Top)
			{
				this.b(g, bounds, style.BackColorGradient, style.BackColor);
				g.DrawLine(pen, new Point(bounds.X, bounds.Bottom - 1), new Point(bounds.Right - 1, bounds.Bottom - 1));
			}
			else
			{
				this.b(g, bounds, style.BackColor, style.BackColorGradient);
				g.DrawLine(pen, bounds.Location, new Point(bounds.Right - 1, bounds.Top));
			}
			pen.Dispose();
		}

        public override void a(Graphics g, UIPanelBase panel, Rectangle bounds)
        {
			Color color = panel.av();
			Janusa.b(g, bounds, color);
		}

        /// <summary>
        /// Fills the corner where two auto-hide strips meet by splitting the square along a
        /// diagonal and filling each triangle, clipped in turn, with the gradient of the strip it
        /// touches. TopLeft and BottomRight split along the top-left to bottom-right diagonal, and
        /// TopRight and BottomLeft along the other diagonal.
        /// </summary>
        internal override void a(Graphics g, Rectangle bounds, ContentAlignment corner)
        {
			Color color = this.wz.a(PanelColors.AutoHideStrip);
			Color color2 = this.wz.a(PanelColors.AutoHideStripGradient);
			Region region;
			
			if (corner == ContentAlignment.TopLeft || corner == ContentAlignment.BottomRight)
			{
				region = this.CreateUpperRightRegion(bounds);
			}
			else
			{
				region = this.CreateUpperLeftRegion(bounds);
			}
			// Both triangle fills replace the caller's clip, which is kept here and restored at
			// the end.
			Region clip = g.Clip;
			g.Clip = region;
			LinearGradientBrush brush = null;
			if (bounds.Width > 0 && bounds.Height > 0)
			{
				// The upper triangle continues the top strip for TopLeft and TopRight, the right
				// strip for BottomRight and the left strip for BottomLeft. Any other
				// ContentAlignment leaves brush null, so nothing is painted although the clip
				// still changes.
				ContentAlignment contentAlignment = corner;
				switch (contentAlignment)
				{
				case ContentAlignment.TopLeft:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Vertical);
					break;
				case ContentAlignment.BottomRight:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Horizontal);
					break;
				case ContentAlignment.BottomLeft:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Horizontal);
					break;
				case ContentAlignment.TopRight:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Vertical);
					break;
				}
			}
			if (brush != null)
			{
				g.FillRectangle(brush, bounds);
				brush.Dispose();
				brush = null;
			}
			region.Dispose();

			if (corner == ContentAlignment.TopLeft || corner == ContentAlignment.BottomRight)
			{
				region = this.CreateLowerLeftRegion(bounds);
			}
			else
			{
				region = this.CreateLowerRightRegion(bounds);
			}
			g.Clip = region;

			if (bounds.Width > 0 && bounds.Height > 0)
			{
				ContentAlignment contentAlignment = corner;

				// The lower triangle continues the left strip for TopLeft, the bottom strip for
				// BottomRight and BottomLeft, and the right strip for TopRight, each with
				// AutoHideStrip on the outer edge.
				switch (contentAlignment)
				{

				case ContentAlignment.TopLeft:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color, color2, LinearGradientMode.Horizontal);
					break;
				case ContentAlignment.BottomRight:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Vertical);
					break;
				case ContentAlignment.TopRight:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Horizontal);
					break;
				case ContentAlignment.BottomLeft:
					brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), color2, color, LinearGradientMode.Vertical);
					break;


				}
			}
			if (brush != null)
			{
				g.FillRectangle(brush, bounds);
				brush.Dispose();
				brush = null;
			}
			g.Clip = clip;
			clip.Dispose();
			region.Dispose();
		}

		/// <summary>
		/// Builds the triangle above the top-left to bottom-right diagonal, with corners top-left,
		/// top-right and bottom-right. The path is disposed here, and the caller disposes the
		/// region.
		/// </summary>
		private Region CreateUpperRightRegion(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Top);
			graphicsPath.AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
			graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
			graphicsPath.CloseFigure();
			Region result = new Region(graphicsPath);
			graphicsPath.Dispose();
			return result;
		}

		/// <summary>
		/// Builds the triangle below that diagonal, with corners top-left, bottom-left and
		/// bottom-right.
		/// </summary>
		private Region CreateLowerLeftRegion(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			graphicsPath.AddLine(bounds.X, bounds.Y, bounds.X, bounds.Bottom);
			graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Bottom);
			graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Y);
			graphicsPath.CloseFigure();
			Region result = new Region(graphicsPath);
			graphicsPath.Dispose();
			return result;
		}

		/// <summary>
		/// Builds the triangle above the other diagonal, with corners top-left, top-right and
		/// bottom-left.
		/// </summary>
		private Region CreateUpperLeftRegion(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right, bounds.Y);
			graphicsPath.AddLine(bounds.Right, bounds.Y, bounds.X, bounds.Bottom);
			graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y);
			graphicsPath.CloseFigure();
			Region result = new Region(graphicsPath);
			graphicsPath.Dispose();
			return result;
		}

		/// <summary>
		/// Builds the triangle below the other diagonal, with corners top-right, bottom-right and
		/// bottom-left.
		/// </summary>
		private Region CreateLowerRightRegion(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			graphicsPath.AddLine(bounds.Right, bounds.Y, bounds.Right, bounds.Bottom);
			graphicsPath.AddLine(bounds.Right, bounds.Bottom, bounds.X, bounds.Bottom);
			graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.Right, bounds.Y);
			graphicsPath.CloseFigure();
			Region result = new Region(graphicsPath);
			graphicsPath.Dispose();
			return result;
		}

        /// <summary>
        /// States b and d get a style gradient background and a HotElementBorder frame, and they
        /// use ForeColor. An empty BackColorGradient falls back to BackColor, which gives a flat
        /// fill. In other states ForeColor is used only when the panel contains focus and uses the
        /// active caption style; otherwise the caption style's text colour is used.
        /// </summary>
        public override void a(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Janusq button, Rectangle bounds, ButtonState state, Font font, UIFormatStyle style, Image image)
        {
			bool flag = state == ButtonState.Pressed;
			bool flag2 = state == ButtonState.Hot;
			Color color;
			if (flag2 || flag)
			{
				Color backColor = style.BackColor;
				Color color2 = style.BackColorGradient;
				if (color2.IsEmpty)
				{
					color2 = backColor;
				}
				this.b(g, bounds, backColor, color2);
				Pen pen = new Pen(this.wz.a(PanelColors.HotElementBorder));
				Janusf.a(g, pen, bounds);
				pen.Dispose();
				color = style.ForeColor;
			}
			else
			{
				if (panel != null && panel.ContainsFocus && panel.RealUseActiveCaptionStyle)
				{
					color = style.ForeColor;
				}
				else
				{
					PanelCaptionStyle panelCaptionStyle = captionStyle;
					switch (panelCaptionStyle)
					{
					case PanelCaptionStyle.Dark:
						color = this.wz.a(PanelColors.DarkCaptionText);
						break;
					case PanelCaptionStyle.Light:
						color = this.wz.a(PanelColors.LightCaptionText);
						break;
					default:
						color = this.wz.a(PanelColors.CaptionText);
						break;
					}
				}
			}
			// Janusq.c draws the image flush right and the caption in the space left over. For
			// X=0, width 80 and a 16-pixel image, the image covers 64 to 80, the width drops to 62
			// and X moves to 2, so the text area ends exactly at 64. Without an image, only the
			// 2-pixel indent applies.
			if (button == Janusq.c)
			{
				if (image != null)
				{
					Rectangle rectangle = bounds;
					rectangle.X = rectangle.Right - image.Width;
					rectangle.Width = image.Width;
					Janusf.a(g, image, rectangle, color);
					bounds.Width -= image.Width + 2;
				}
				bounds.X += 2;
				a(g, captionStyle, panel, bounds, font, style, null);
				return;
			}
			// Janusq.e and Janusq.f use style.ForeColor instead of the colour chosen above. They
			// differ only in the direction argument, -1 or 1, passed to Janusf.b with the height
			// reduced by one.
			if (button == Janusq.e)
			{
				Pen pen = new Pen(style.ForeColor);
				bounds.Height--;
				Janusf.b(g, bounds.Height, bounds, -1, pen);
				pen.Dispose();
				return;
			}
			if (button == Janusq.f)
			{
				Pen pen = new Pen(style.ForeColor);
				bounds.Height--;
				Janusf.b(g, bounds.Height, bounds, 1, pen);
				pen.Dispose();
				return;
			}
			// Any other button draws only its image, passed with the chosen colour; with no image
			// nothing is drawn.
			if (image == null)
			{
				return;
			}
			Janusf.a(g, image, bounds, color);
		}

		/// <summary>
		/// Ignores panel and always uses the Dark caption format's gradient.
		/// </summary>
		public override void b(Graphics g, UIPanelBase panel, Rectangle bounds)
		{
			UIFormatStyle uIFormatStyle = this.c().a(PanelCaptionStyle.Dark, false);
			this.b(g, bounds, uIFormatStyle.BackColor, uIFormatStyle.BackColorGradient);
		}

		/// <summary>
		/// Draws a grip as a column of dots. Each dot is a 2x2 square in the first colour, a 2x2
		/// square in the second colour offset one pixel down and right, and a single pixel in the
		/// third colour at that offset, so the top-left pixel keeps the first colour.
		/// </summary>
		public override void b(Graphics g, Rectangle bounds)
		{
			Brush brush = null;
			Brush brush2 = null;
			Brush brush3 = null;
			brush = new SolidBrush(Color.FromArgb(40, 50, 71));
			brush2 = new SolidBrush(Color.FromArgb(249, 249, 251));
			brush3 = new SolidBrush(Color.FromArgb(97, 116, 142));
			Rectangle rectangle = bounds;
			// Centres a 4-pixel column and trims 5 pixels from the top and bottom; dots repeat
			// every 4 pixels while more than 4 remain. For a height of 30 the trimmed height is
			// 20, giving dots at 7, 11, 15 and 19 below bounds.Y; a height of 14 or less draws
			// none.
			rectangle.X += (rectangle.Width - 4) / 2;
			rectangle.Inflate(0, -5);
			while (rectangle.Height > 4)
			{
				Rectangle rect = new Rectangle(rectangle.Left + 1, rectangle.Top + 2, 2, 2);
				g.FillRectangle(brush, rect);
				rect.Offset(1, 1);
				g.FillRectangle(brush2, rect);
				rect.Size = new Size(1, 1);
				g.FillRectangle(brush3, rect);
				rectangle.Y += 4;
				rectangle.Height -= 4;
			}
			brush.Dispose();
			brush = null;
			brush2.Dispose();
			brush2 = null;
			brush3.Dispose();
			brush3 = null;
		}

		/// <summary>
		/// The border uses DefaultPanelSettings.BorderPanelColor regardless of panel or state.
		/// </summary>
		public override void a(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
		{
			Color borderPanelColor = this.c().DefaultPanelSettings.BorderPanelColor;
			Pen pen = new Pen(borderPanelColor);
			Janusf.a(g, pen, bounds);
			pen.Dispose();
		}

		/// <summary>
		/// Ignores panel and state and draws only the plain vertical style gradient from b.
		/// </summary>
		public override void a(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle style)
		{
			this.b(g, bounds, style.BackColor, style.BackColorGradient);
		}
	}
}
