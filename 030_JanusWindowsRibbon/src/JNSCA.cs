/*
 * Measures, lays out and paints one ribbon tab header. CalculateFullItemWidth sets the wanted
 * width (mj, copied to mm) from the text, an optional small image, fixed padding and, in one
 * contextual case, a JNSAU header width. ComputeLayout then places the image rectangle c, text
 * rectangle b and tab bounds me, and CenterContent re-centres them. Paint uses those rectangles,
 * so layout must run before it. It draws a selected, hot or active background through private
 * helpers that share CreateTabPath, CreateFlaredTabPath and Lighten, then draws the image and
 * text.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSCA : JNSI
	{
		/// <summary>
		/// Set only by the three-argument constructor; when true, the selected and hot states are
		/// tinted with the contextual tab's BackColor instead of the normal scheme colours.
		/// </summary>
		private bool contextualTab;

		/// <summary>
		/// Extra width added both to the text allowance and to the tab bounds in ComputeLayout;
		/// CalculateFullItemWidth resets it to 0, and it is public and writable.
		/// </summary>
		public int any;

		/// <summary>
		/// Width measured for the JNSAU header in CalculateFullItemWidth; ComputeLayout never makes
		/// the tab narrower than this. It stays 0 unless that branch runs.
		/// </summary>
		private int contextualGroupWidth;

		private RibbonTab ribbonTab;

		public JNSCA(RibbonTab tab, Ribbon ribbon, bool contextualTab) : base(null, ribbon, null)
		{
			ribbonTab = tab;
			this.contextualTab = contextualTab;
		}

		/// <summary>
		/// Leaves contextualTab false, so the tab always paints with the normal scheme colours.
		/// </summary>
		public JNSCA(RibbonTab tab, Ribbon ribbon) : base(null, ribbon, null)
		{
			ribbonTab = tab;
		}

		public RibbonTab a()
		{
			return ribbonTab;
		}

		/// <summary>
		/// A tab counts as selected only if it has a ribbon, that ribbon is not minimized (or w()
		/// returns true), and the tab itself is selected.
		/// </summary>
		public override bool Selected => a() != null && a().Ribbon != null && (!a().Ribbon.Minimized || a().Ribbon.w()) && a().Selected;

		public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
		{
			// The key tip is centred horizontally on the tab and sits one font height below the
			// vertical centre. With me = (10,0,60,24), a tip 20 wide and font height 12: x = 10 +
			// 20 = 30, y = 0 + 6 + 12 = 18.
			int num = (int)textRenderer.a(g, keyTip, font, 0, 0).Width;
			int num2 = me.X + (me.Width - num) / 2;
			int num3 = me.Y + (me.Height - font.Height) / 2 + font.Height;
			return new Point(num2, num3);
		}

		public override void CalculateFullItemWidth(Graphics g, JNST textRender, Font font)
		{
			// mk records the result of JNSBH.a over the tab's icon, image, image list, index and
			// key; later steps reserve and draw image space only when it is true.
			mk = JNSBH.a(this.a().Icon, this.a().Image, base.a().GetImageList(base.a()), this.a().ImageIndex, this.a().ImageKey);
			mj = (int)textRender.a(g, this.a().Text, this.a().ForegroundStyle, font, 0, 0).Width + 1;
			if (mk)
			{
				mj += base.a().SmallImageSize.Width + 4;
			}
			// Fixed padding. Example: text 40 wide gives 41, a 16-pixel image adds 20 to reach 61,
			// and the padding brings it to 74.
			mj += 13;
			// When the tab's f() is a RibbonContextualTab whose o() returns 1, that group is
			// measured with JNSAU. The tab widens to it if it is wider, and its width is stored
			// either way so ComputeLayout can enforce it.
			if (ribbonTab.f() is RibbonContextualTab ribbonContextualTab && ribbonContextualTab.o() == 1)
			{
				JNSAU jNSAU = new JNSAU(ribbonTab.f() as RibbonContextualTab, base.a());
				jNSAU.CalculateFullItemWidth(g, textRender, font);
				int num = jNSAU.mj;
				if (num > mj)
				{
					contextualGroupWidth = num;
					mj = num;
				}
				else
				{
					contextualGroupWidth = num;
				}
			}
			// any is reset here, so any extra width must be set again after each measurement; mm
			// mirrors the final mj.
			any = 0;
			mm = mj;
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			// num accumulates the horizontal offset of the text from left; it is nonzero only when
			// an image precedes the text.
			int num = 0;
			if (mk)
			{
				// The image is vertically centred in the item height and placed at the left edge.
				c = new Rectangle(left, top + (itemHeight - base.a().SmallImageSize.Height) / 2, base.a().SmallImageSize.Width, base.a().SmallImageSize.Height);
				num += base.a().SmallImageSize.Width + 4;
			}
			else
			{
				c = Rectangle.Empty;
			}
			// Widest the text may be: the given width plus any plus 8. Text wider than this is
			// clipped to it; otherwise the measured width is kept.
			int num2 = width + any + 8;
			// The text is measured again with the ribbon's own font rather than the font passed
			// in, since Paint and measuring may use different fonts.
			int num3 = (int)textRenderer.a(g, this.a().Text, this.a().ForegroundStyle, base.a().Font, 0, 0).Width + 1;
			if (num3 > num2)
			{
				b = new Rectangle(left + num, top, num2, itemHeight);
			}
			else
			{
				b = new Rectangle(left + num, top, num3, itemHeight);
			}
			// Tab width runs from left to the text's right edge plus 8 and any. With no image,
			// left 0 and text 41 wide: 41 + 8 = 49.
			int num4 = b.Right + 8 + any - left;
			// A positive width caps the tab when it overflows width + any, and the cap is width
			// itself. A width of 0 or less means no cap.
			if (width > 0 && num4 > width + any)
			{
				num4 = width;
			}
			// The contextual header width is a floor applied after the cap, so it can make the tab
			// wider than width.
			if (num4 < contextualGroupWidth)
			{
				num4 = contextualGroupWidth;
			}
			me = new Rectangle(left, top, num4, itemHeight);
			CenterContent();
		}

		/// <summary>
		/// Re-centres image and text horizontally inside me, keeping a left margin of at least 2.
		/// With me.Width 80, a 16-pixel image and text 41 wide: (80 - 16 - 41) / 2 + 2 = 13, so the
		/// image starts 13 pixels in and the text 2 pixels after it. The text is shortened so that
		/// image, text and 4 pixels of margin fit.
		/// </summary>
		private void CenterContent()
		{
			int width = me.Width;
			int width2 = b.Width;
			int num;
			if (mk)
			{
				num = (width - c.Width - width2) / 2 + 2;
				if (num < 2)
				{
					num = 2;
				}
				num += me.X;
				c.X = num;
				b.X = c.Right + 2;
				if (width2 + c.Width + 4 > width)
				{
					b.Width = width - c.Width - 4;
				}
			}
			else
			{
				num = (width - width2) / 2 + 2;
				if (num < 2)
				{
					num = 2;
				}
				num += me.X;
				b.X = num;
				if (width2 > width - 4)
				{
					b.Width = width - 4;
				}
			}
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			// Backgrounds come first, then image and text, so the text stays on top. Selected wins
			// over hot, and the active tint is drawn over either.
			if (Selected)
			{
				if (contextualTab)
				{
					// If f() is not a RibbonContextualTab, Color.Empty is passed as the tint.
					Color foreColor2 = Color.Empty;
					if (ribbonTab.f() is RibbonContextualTab ribbonContextualTab)
					{
						foreColor2 = ribbonContextualTab.BackColor;
					}
					PaintTintedTab(g, me, foreColor2, colorScheme.z);
				}
				else
				{
					PaintSelectedTab(g, colorScheme);
				}
			}
			else if (Hot)
			{
				if (!contextualTab)
				{
					// q() chooses the flat hot style over the glossy one; the same choice is made
					// for contextual tabs below.
					if (a().Ribbon.q())
					{
						PaintHotTab(g, me, colorScheme.A, colorScheme.x, colorScheme.y);
					}
					else
					{
						PaintHotTabGlossy(g, me, colorScheme.A, colorScheme.x, colorScheme.y);
					}
				}
				else
				{
					Color foreColor3 = Color.Empty;
					if (ribbonTab.f() is RibbonContextualTab ribbonContextualTab2)
					{
						foreColor3 = ribbonContextualTab2.BackColor;
					}
					if (this.a().Ribbon.q())
					{
						PaintHotTab(g, me, foreColor3, colorScheme.x, colorScheme.z);
					}
					else
					{
						PaintHotTabGlossy(g, me, foreColor3, colorScheme.x, colorScheme.z);
					}
				}
			}
			// An active tab gets the tinted background after any selected or hot painting, so it
			// covers them.
			if (Active)
			{
				PaintTintedTab(g, me, colorScheme.A, colorScheme.z);
			}
			if (mk)
			{
				JNSBH.a(g, ribbonTab.Icon, ribbonTab.Image, ribbonTab.ImageIndex, ribbonTab.ImageKey, base.a().GetImageList(base.a()), c, ribbonTab.h(), false);
			}
			textRenderer.a(g, this.a().Text, b, this.a().ForegroundStyle, font, foreColor, colorScheme.ei, this.a().h());
		}

		/// <summary>
		/// Draws the selected tab with the antialiased outline and edge highlights. The caller's
		/// SmoothingMode is saved and restored on both exit paths.
		/// </summary>
		private void PaintSelectedTab(Graphics g, JNSAT colorScheme)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rectangle = me;
			// The outline extends one pixel below me so it joins the content area under the tab.
			rectangle.Height++;
			Rectangle rectangle2 = rectangle;
			// The fill rectangle is inset by 1, then grown by 2 in height and moved up 1. This
			// makes it overlap the top border and the pixel below.
			rectangle2.Inflate(-1, -1);
			rectangle2.Height += 2;
			rectangle2.Y--;
			if (Selected && rectangle2.Height > 0 && rectangle2.Width > 0)
			{
				using Brush brush = new LinearGradientBrush(rectangle2, colorScheme.ak, colorScheme.al, LinearGradientMode.ForwardDiagonal);
				g.FillRectangle(brush, rectangle2);
			}
			Color y = colorScheme.y;
			Color color;
			Color color2;
			Color color3;
			// When hot, the border uses cF and the side highlights are skipped (Empty). Otherwise
			// the border uses y, with dl highlights at full and half opacity.
			if (Hot)
			{
				color = colorScheme.cF;
				color2 = Color.Empty;
				color3 = Color.Empty;
			}
			else
			{
				color = colorScheme.y;
				color2 = Color.FromArgb(255, colorScheme.dl);
				color3 = Color.FromArgb(128, colorScheme.dl);
			}
			Pen pen = new Pen(y);
			// Two small outward arcs at the bottom corners, drawn in y, flare the tab into the
			// baseline on both sides.
			g.DrawArc(pen, rectangle.X - 5, rectangle.Bottom - 7, 6, 6, 90, -90);
			g.DrawArc(pen, rectangle.Right - 1, rectangle.Bottom - 7, 6, 6, 180, -90);
			pen.Dispose();
			pen = new Pen(color);
			g.DrawArc(pen, rectangle.X + 1, rectangle.Y, 6, 6, -180, 90);
			g.DrawLine(pen, rectangle.X + 3, rectangle.Y, rectangle.Right - 3, rectangle.Y);
			g.DrawArc(pen, rectangle.Right - 7, rectangle.Y, 6, 6, -90, 90);
			g.DrawLine(pen, rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 3);
			g.DrawLine(pen, rectangle.X + 1, rectangle.Bottom - 3, rectangle.X + 1, rectangle.Y + 2);
			pen.Dispose();
			rectangle.Inflate(-1, -1);
			if (!color2.IsEmpty)
			{
				// The brush rectangle is taller than the line by a quarter of the width above and
				// below. The blend keeps the first quarter transparent, peaks at the middle and
				// ends at half strength.
				LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(rectangle, 0, rectangle.Width / 4), Color.Transparent, color2, LinearGradientMode.Vertical);
				linearGradientBrush.Blend = new Blend
				{
					Factors = new float[4] { 0f, 0f, 1f, 0.5f },
					Positions = new float[4] { 0f, 0.25f, 0.5f, 1f }
				};
				pen = new Pen(linearGradientBrush);
				g.DrawLine(pen, rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 2);
				g.DrawLine(pen, rectangle.Right - 1, rectangle.Bottom - 2, rectangle.Right, rectangle.Bottom - 1);
				pen.Dispose();
				linearGradientBrush.Dispose();
			}
			if (!color3.IsEmpty)
			{
				pen = new Pen(color3);
				g.DrawLine(pen, rectangle.X + 1, rectangle.Y + 2, rectangle.X + 1, rectangle.Bottom - 2);
				g.DrawLine(pen, rectangle.X + 1, rectangle.Bottom - 2, rectangle.X, rectangle.Bottom - 1);
				pen.Dispose();
			}
			// The non-hot path only adds two faint shadow lines on the right edge and returns
			// early.
			if (!Hot)
			{
				g.SmoothingMode = SmoothingMode.None;
				DrawGradientLine(g, me.Right, me.Y + 3, me.Bottom - 2, Color.FromArgb(80, y), Color.FromArgb(110, y));
				DrawGradientLine(g, me.Right + 1, me.Y + 5, me.Bottom - 1, Color.FromArgb(30, y), Color.FromArgb(80, y));
				pen.Dispose();
				g.SmoothingMode = smoothingMode;
				return;
			}
			// The hot path adds a glow in cG: gradient side lines, a top line, filled inner strips
			// and shadow lines on both edges.
			rectangle = me;
			Color color4 = colorScheme.cG;
			using (Brush brush2 = new LinearGradientBrush(rectangle, Color.FromArgb(64, color4), Color.FromArgb(255, color4), LinearGradientMode.Vertical))
			{
				pen = new Pen(brush2);
				g.DrawLine(pen, rectangle.X + 1, rectangle.Y + 2, rectangle.X + 1, rectangle.Bottom - 1);
				g.DrawLine(pen, rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 1);
			}
			pen.Dispose();
			pen = new Pen(Color.FromArgb(127, color4));
			g.DrawLine(pen, rectangle.X + 4, rectangle.Y, rectangle.Right - 4, rectangle.Y);
			pen.Dispose();
			using (Brush brush3 = new SolidBrush(Color.FromArgb(80, color4)))
			{
				g.SmoothingMode = SmoothingMode.None;
				g.FillRectangle(brush3, rectangle.X + 3, rectangle.Y + 1, rectangle.Width - 5, 2);
				g.FillRectangle(brush3, rectangle.X + 2, rectangle.Y + 2, 1, rectangle.Height - 2);
				g.FillRectangle(brush3, rectangle.Right - 2, rectangle.Y + 2, 1, rectangle.Height - 2);
			}
			DrawGradientLine(g, me.Right, me.Y + 3, me.Bottom - 2, Color.FromArgb(120, color), Color.FromArgb(150, color));
			DrawGradientLine(g, me.Right + 1, me.Y + 5, me.Bottom - 1, Color.FromArgb(50, color), Color.FromArgb(100, color));
			DrawGradientLine(g, me.X, me.Y + 3, me.Bottom - 2, Color.FromArgb(50, color), Color.FromArgb(100, color));
			DrawGradientLine(g, me.X - 1, me.Y + 5, me.Bottom - 1, Color.FromArgb(50, color), Color.FromArgb(100, color));
			// Bell-shaped 2-pixel strips are drawn just outside the right edge and then the left
			// edge, reusing one brush.
			rectangle = new Rectangle(me.Right, me.Y + 4, 2, me.Height - 5);
			using (LinearGradientBrush brush4 = new LinearGradientBrush(rectangle, Color.FromArgb(60, color4), Color.FromArgb(140, color4), LinearGradientMode.Vertical))
			{
				brush4.SetSigmaBellShape(0.5f);
				g.FillRectangle(brush4, rectangle);
				rectangle = new Rectangle(me.X - 1, rectangle.Y, rectangle.Width, rectangle.Height);
				g.FillRectangle(brush4, rectangle);
			}
			pen.Dispose();
			g.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Draws a one-pixel vertical line with a vertical colour gradient. The brush rectangle
		/// extends one pixel beyond both ends, and nothing is drawn when bottom is two or more
		/// pixels above top.
		/// </summary>
		private void DrawGradientLine(Graphics g, int x, int top, int bottom, Color startColor, Color endColor)
		{
			Rectangle rectangle = new Rectangle(x, top - 1, 1, bottom - top + 2);
			if (rectangle.Width <= 0 || rectangle.Height <= 0)
			{
				return;
			}
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, startColor, endColor, LinearGradientMode.Vertical);
			Pen pen = new Pen(linearGradientBrush);
			g.DrawLine(pen, x, top, x, bottom);
			pen.Dispose();
			linearGradientBrush.Dispose();
		}

		/// <summary>
		/// Flat hot style, built in layers: a faint white-to-base fill inside the tab path, a
		/// rounded highlight over the top half, an elliptical base-colour glow from the bottom, and
		/// a gradient border.
		/// </summary>
		private void PaintHotTab(Graphics g, Rectangle bounds, Color baseColor, Color glowColor, Color borderColor)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using GraphicsPath path = CreateTabPath(bounds);
			using (Brush brush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(48, Color.White), Color.FromArgb(48, baseColor), LinearGradientMode.Vertical))
			{
				g.FillPath(brush, path);
			}
			Rectangle halfRect = bounds;
			halfRect.Width--;
			// Top half of the bounds; its end arcs have a diameter equal to that height, so the
			// highlight has round ends.
			halfRect.Height /= 2;
			LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(halfRect, 1, 1), Color.FromArgb(80, Color.White), Color.FromArgb(0, Color.White), LinearGradientMode.Vertical);
			using GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(halfRect.X, halfRect.Y, halfRect.Height, halfRect.Height, 90f, 180f);
			graphicsPath.AddLine(halfRect.X + halfRect.Height / 2, halfRect.Y, halfRect.Right - halfRect.Height / 2, halfRect.Y);
			graphicsPath.AddArc(halfRect.Right - halfRect.Height, halfRect.Y, halfRect.Height, halfRect.Height, 270f, 180f);
			graphicsPath.AddLine(halfRect.Right - halfRect.Height / 2, halfRect.Bottom - 1, halfRect.X + halfRect.Height / 2, halfRect.Bottom - 1);
			g.FillPath(linearGradientBrush, graphicsPath);
			linearGradientBrush.Dispose();
			// The glow ellipse is a quarter wider than the tab, centred on it, starts a third of
			// the height above the bottom and is two thirds tall. This puts half of it below the
			// tab.
			halfRect = new Rectangle(bounds.X - bounds.Width / 8, bounds.Bottom - bounds.Height / 3, bounds.Width + bounds.Width / 4, 2 * bounds.Height / 3);
			using GraphicsPath graphicsPath2 = new GraphicsPath();
			graphicsPath2.AddEllipse(halfRect);
			using PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath2);
			pathGradientBrush.CenterPoint = new PointF(halfRect.X + halfRect.Width / 2, halfRect.Y + halfRect.Height / 2);
			pathGradientBrush.CenterColor = Color.FromArgb(255, baseColor);
			Color[] surroundColors = new Color[1] { Color.Transparent };
			pathGradientBrush.SurroundColors = surroundColors;
			Blend blend = new Blend
			{
				Positions = new float[3] { 0f, 0.5f, 1f },
				Factors = new float[3] { 0f, 0.4f, 1f }
			};
			pathGradientBrush.Blend = blend;
			// Smoothing is turned off for the glow fill and back on for the border.
			g.SmoothingMode = SmoothingMode.None;
			g.FillRectangle(pathGradientBrush, bounds);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), Color.FromArgb(64, borderColor), Color.FromArgb(128, borderColor), LinearGradientMode.Vertical);
			Pen pen = new Pen(linearGradientBrush);
			g.DrawPath(pen, path);
			pen.Dispose();
			linearGradientBrush.Dispose();
			g.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Glossy hot style, built in layers: a lightened fill, a glow ellipse centred on the top
		/// edge, a bell-shaped white band across the middle, white edge lines, and a solid border.
		/// </summary>
		private void PaintHotTabGlossy(Graphics g, Rectangle bounds, Color baseColor, Color glowColor, Color borderColor)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using GraphicsPath path = CreateTabPath(bounds);
			Rectangle rect = bounds;
			Rectangle rect2 = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 1);
			using GraphicsPath graphicsPath = CreateTabPath(rect2);
			using (Brush brush = new LinearGradientBrush(rect, Color.FromArgb(64, Lighten(baseColor, 0.7f)), Color.FromArgb(160, Lighten(baseColor, 0.6f)), LinearGradientMode.Vertical))
			{
				g.FillPath(brush, graphicsPath);
			}
			using GraphicsPath graphicsPath2 = new GraphicsPath();
			// The ellipse is inset 4 pixels on each side and twice the tab height, centred on the
			// top edge, so only its lower half overlaps the tab.
			graphicsPath2.AddEllipse(bounds.X + 4, bounds.Y - bounds.Height, bounds.Width - 8, bounds.Height * 2);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath2);
			pathGradientBrush.CenterColor = glowColor;
			Color[] surroundColors = new Color[1] { Color.FromArgb(0, glowColor) };
			pathGradientBrush.SurroundColors = surroundColors;
			pathGradientBrush.CenterPoint = new PointF(bounds.X + bounds.Width / 2, bounds.Y);
			Blend blend = new Blend
			{
				Positions = new float[3] { 0f, 0.6f, 1f },
				Factors = new float[3] { 0f, 0.75f, 1f }
			};
			pathGradientBrush.Blend = blend;
			g.FillPath(pathGradientBrush, path);
			pathGradientBrush.Dispose();
			rect = new Rectangle(bounds.X + 1, bounds.Y + bounds.Height / 4, bounds.Width - 2, bounds.Height / 2);
			using (LinearGradientBrush brush2 = new LinearGradientBrush(rect, Color.Transparent, Color.FromArgb(64, Color.White), LinearGradientMode.Vertical))
			{
				brush2.SetSigmaBellShape(0.5f);
				g.FillRectangle(brush2, rect);
			}
			using (LinearGradientBrush brush3 = new LinearGradientBrush(bounds, Color.FromArgb(32, Color.White), Color.FromArgb(192, Color.White), LinearGradientMode.Vertical))
			{
				brush3.SetSigmaBellShape(0.5f);
				Pen pen = new Pen(brush3);
				g.DrawLine(pen, bounds.X + 1, bounds.Y + 2, bounds.X + 1, bounds.Bottom - 2);
				g.DrawLine(pen, bounds.Right - 2, bounds.Y + 2, bounds.Right - 2, bounds.Bottom - 2);
				g.DrawLine(pen, bounds.Right, bounds.Y + 2, bounds.Right, bounds.Bottom - 2);
				pen.Dispose();
			}
			using (LinearGradientBrush brush4 = new LinearGradientBrush(bounds, Color.FromArgb(96, Color.White), Color.FromArgb(160, Color.White), LinearGradientMode.Horizontal))
			{
				brush4.SetSigmaBellShape(0.5f);
				Pen pen2 = new Pen(brush4);
				g.DrawLine(pen2, bounds.X + 2, bounds.Y + 1, bounds.Right - 3, bounds.Y + 1);
				pen2.Dispose();
			}
			Pen pen3 = new Pen(borderColor);
			g.DrawPath(pen3, path);
			pen3.Dispose();
			g.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Fills a lightened tint gradient, adds darker left and lighter right edge lines and a
		/// white top sheen, then outlines with the flared path so the tab spreads into the
		/// baseline.
		/// </summary>
		private void PaintTintedTab(Graphics g, Rectangle bounds, Color tintColor, Color borderColor)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using GraphicsPath path = CreateFlaredTabPath(bounds);
			Rectangle rect = bounds;
			rect.Height++;
			rect.Inflate(-1, 0);
			Brush brush = new LinearGradientBrush(rect, Lighten(tintColor, 0.5f), Lighten(tintColor, 0.2f), LinearGradientMode.Vertical);
			g.FillRectangle(brush, rect);
			brush.Dispose();
			Pen pen = new Pen(Color.FromArgb(120, tintColor));
			g.DrawLine(pen, bounds.X + 1, bounds.Y + 2, bounds.X + 1, bounds.Bottom - 2);
			g.DrawLine(pen, bounds.X + 1, bounds.Bottom - 2, bounds.X, bounds.Bottom - 1);
			pen.Dispose();
			pen = new Pen(Color.FromArgb(160, Lighten(tintColor, 0.75f)));
			g.DrawLine(pen, bounds.Right - 2, bounds.Y + 2, bounds.Right - 2, bounds.Bottom - 2);
			g.DrawLine(pen, bounds.Right - 2, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 1);
			pen.Dispose();
			Rectangle rect2 = new Rectangle(bounds.X + 1, bounds.Y + 1, bounds.Width - 1, 3);
			Brush brush2 = new LinearGradientBrush(rect2, Color.Transparent, Color.FromArgb(160, Color.White), LinearGradientMode.Vertical);
			g.FillRectangle(brush2, rect2);
			brush2.Dispose();
			pen = new Pen(borderColor);
			g.DrawPath(pen, path);
			pen.Dispose();
			g.SmoothingMode = smoothingMode;
		}

		/// <summary>
		/// Blends each channel toward white: channel * factor + 255 * (1 - factor). For R = 100 and
		/// factor 0.5: 50 + 127 = 177. A factor of 1 keeps the colour and 0 gives white. Alpha is
		/// always 255, and the callers here pass factors from 0.2 to 0.75.
		/// </summary>
		private Color Lighten(Color color, float factor)
		{
			int num = (int)(255f * (1f - factor));
			return Color.FromArgb((int)(color.R * factor) + num, (int)(color.G * factor) + num, (int)(color.B * factor) + num);
		}

		/// <summary>
		/// Open outline with rounded top corners and 6-pixel outward arcs at the bottom on both
		/// sides; it is not closed, so DrawPath draws no baseline.
		/// </summary>
		private GraphicsPath CreateFlaredTabPath(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddArc(bounds.X - 6, bounds.Bottom - 6, 6, 6, 90f, -90f);
			graphicsPath.AddLine(bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 2);
			graphicsPath.AddArc(bounds.X, bounds.Y, 6, 6, 180f, 90f);
			graphicsPath.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
			graphicsPath.AddArc(bounds.Right - 7, bounds.Y, 6, 6, -90f, 90f);
			graphicsPath.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 2);
			graphicsPath.AddArc(bounds.Right - 1, bounds.Bottom - 6, 6, 6, 180f, -90f);
			return graphicsPath;
		}

		/// <summary>
		/// Open outline up the left side, across the top with rounded corners and down the right
		/// side, leaving the bottom edge undrawn.
		/// </summary>
		private GraphicsPath CreateTabPath(Rectangle bounds)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(bounds.X, bounds.Bottom, bounds.X, bounds.Y + 2);
			graphicsPath.AddArc(bounds.X, bounds.Y, 6, 6, 180f, 90f);
			graphicsPath.AddLine(bounds.X + 2, bounds.Y, bounds.Right - 3, bounds.Y);
			graphicsPath.AddArc(bounds.Right - 7, bounds.Y, 6, 6, -90f, 90f);
			graphicsPath.AddLine(bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom);
			return graphicsPath;
		}
	}
}
