/*
 * Lays out and paints the tab that opens a backstage menu in the ribbon's tab row. The tab takes
 * its text, image, colours and accessible object from the BackstageMenu passed to the constructor,
 * and the menu keeps a reference back to the tab. CalculateFullItemWidth sets the width and
 * decides whether an image is drawn. ComputeLayout then places the image and text, and Paint uses
 * the bounds it stores. Paint draws a selected or normal face (fill, inner border, glow, outer
 * border), then the image and white text. Choosing the tab as a drop-down toggles the ribbon's
 * backstage.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI;
namespace Janus.Windows.Ribbon
{
	internal class BackstageMenuTabItem : RibbonTabItem, IDropDownCommand
	{
		/// <summary>
		/// Set in the constructor and cleared by Dispose; only AccessibilityObject and Dispose
		/// check it for null.
		/// </summary>
		private BackstageMenu backstageMenu;
		public BackstageMenuTabItem(BackstageMenu backStageMenu) : base((RibbonTab)backStageMenu, backStageMenu.Ribbon)
		{
			backstageMenu = backStageMenu;
			// The menu keeps a back-reference to this tab, which Dispose clears again.
			backStageMenu.tabRowItem = this;
		}
		public BackstageMenu GetBackstageMenu()
		{
			return backstageMenu;
		}
		/// <summary>
		/// While the menu is linked, accessibility clients get the menu's accessible object instead
		/// of the tab's own.
		/// </summary>
		public override AccessibleObject AccessibilityObject
		{
			get
			{
				if (backstageMenu != null)
				{
					return backstageMenu.AccessibilityObject;
				}
				return base.AccessibilityObject;
			}
		}
		public override void Dispose()
		{
			base.Dispose();
			// Clears the menu's back-reference before dropping this tab's own, so neither object
			// keeps pointing at the other.
			if (backstageMenu != null)
			{
				backstageMenu.tabRowItem = null;
			}
			backstageMenu = null;
		}
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRender, Font font)
		{
			// drawsImage is decided here and read later by ComputeLayout and Paint, so this must
			// run before them.
			drawsImage = RibbonUtilities.PreviewAvailable(backstageMenu.Icon, backstageMenu.Image, ((LayoutItem)this).Owner.GetImageList(((LayoutItem)this).Command), backstageMenu.ImageIndex, backstageMenu.ImageKey);
			// Width is the measured text plus 1 px, plus the small image and a 4 px gap when there
			// is one, plus 30 px padding; e.g. 40 px text with a 16 px image gives 41 + 20 + 30 =
			// 91.
			Width = (int)textRender.MeasureText(g, backstageMenu.Text, backstageMenu.ForegroundStyle, font, 0, 0).Width + 1;
			if (drawsImage)
			{
				Width += ((LayoutItem)this).Owner.SmallImageSize.Width + 4;
			}
			Width += 30;
			// With spacingWidth zeroed, ComputeLayout's text limit becomes the assigned width plus
			// 8.
			spacingWidth = 0;
			((LayoutItem)this).AssignItemWidth(Width);
		}
		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			// num is how far the text starts past the image: the small image width plus a 4 px
			// gap, or 0 without an image.
			int num = 0;
			// The image is centred vertically; with itemHeight 24 and a 16 px image it starts at
			// top + 4.
			if (drawsImage)
			{
				((ButtonArea)this).imageArea = new Rectangle(left, top + (itemHeight - ((LayoutItem)this).Owner.SmallImageSize.Height) / 2, ((LayoutItem)this).Owner.SmallImageSize.Width, ((LayoutItem)this).Owner.SmallImageSize.Height);
				num += ((LayoutItem)this).Owner.SmallImageSize.Width + 4;
			}
			else
			{
				((ButtonArea)this).imageArea = Rectangle.Empty;
			}
			// num2 is the widest the text may be; wider text is cut to it, otherwise
			// textAreaBounds is exactly as wide as the text.
			int num2 = width + spacingWidth + 8;
			int num3 = (int)textRenderer.MeasureText(g, backstageMenu.Text, backstageMenu.ForegroundStyle, ((LayoutItem)this).Owner.Font, 0, 0).Width + 1;
			if (num3 > num2)
			{
				textAreaBounds = new Rectangle(left + num, top, num2, itemHeight);
			}
			else
			{
				textAreaBounds = new Rectangle(left + num, top, num3, itemHeight);
			}
			areaBounds = new Rectangle(left, top, width, itemHeight);
			ComputeImageAndTextBounds();
		}
		/// <summary>
		/// Unselected face: a BackColor fill inside a chamfered outline, an inner border that
		/// lightens while Hot, the glow from a(), and an outer border darker than LeftColor, with
		/// the caller's smoothing mode restored at the end.
		/// </summary>
		private void PaintNormalTab(Graphics g, RibbonColors h)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			Rectangle tabBounds = areaBounds;
			// The face reaches 1 px below its layout bounds, and one more when the ribbon has no
			// visible tabs.
			tabBounds.Height += 1;
			if (Ribbon.HasNoVisibleTabs())
			{
				tabBounds.Height += 1;
			}
			// The gradient rectangle is the tab shrunk by 1 px on each side, then moved up 1 px
			// and made 2 px taller.
			Rectangle rectangle = tabBounds;
			rectangle.Inflate(-1, -1);
			rectangle.Height += 2;
			rectangle.Y--;
			// Outline whose top corners are cut by one-pixel diagonals; it is filled before
			// antialiasing is switched on.
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(tabBounds.X + 2, tabBounds.Y, tabBounds.Right - 2, tabBounds.Y);
			graphicsPath.AddLine(tabBounds.Right - 2, tabBounds.Y, tabBounds.Right - 1, tabBounds.Y + 1);
			graphicsPath.AddLine(tabBounds.Right - 1, tabBounds.Y + 1, tabBounds.Right - 1, tabBounds.Bottom - 1);
			graphicsPath.AddLine(tabBounds.Right - 1, tabBounds.Bottom - 1, tabBounds.X + 1, tabBounds.Bottom - 1);
			graphicsPath.AddLine(tabBounds.X + 1, tabBounds.Bottom - 1, tabBounds.X + 1, tabBounds.Y + 1);
			graphicsPath.AddLine(tabBounds.X + 1, tabBounds.Y + 1, tabBounds.X + 2, tabBounds.Y);
			Color backColor = backstageMenu.BackColor;
			// Both gradient stops are BackColor, so the fill comes out as one plain colour.
			Color backColor2 = backColor;
			// A LinearGradientBrush cannot be built from a rectangle with zero width or height, so
			// such a tab gets no fill.
			if (rectangle.Height > 0 && rectangle.Width > 0)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, backColor, backColor2, LinearGradientMode.Vertical))
				{
					g.FillPath(brush, graphicsPath);
				}
			}
			graphicsPath.Dispose();
			g.SmoothingMode = SmoothingMode.AntiAlias;
			graphicsPath = GetTabPath(Rectangle.Inflate(tabBounds, -1, -1));
			// Inner border is RightColor blended with BackColor at 0.5, blended further toward
			// white at 0.7 while the mouse is over the tab.
			Color color = RibbonUtilities.BlendColors(backstageMenu.RightColor, backstageMenu.BackColor, 0.5f);
			if (base.Hot)
			{
				color = RibbonUtilities.BlendColors(color, Color.White, 0.7f);
			}
			using (Pen pen = new Pen(color))
			{
				g.DrawPath(pen, graphicsPath);
			}
			graphicsPath.Dispose();
			a(g, tabBounds, backColor);
			// The outer border is traced one pixel shorter than the area the glow covered.
			tabBounds.Height--;
			graphicsPath = GetTabPath(tabBounds);
			int num = RibbonUtilities.GetBrightness(backColor);
			// Bright backgrounds (brightness above 120) get a darker border, 0.15 instead of 0.1.
			if (num > 120)
			{
				color = RibbonUtilities.GetDarkerColor(backstageMenu.LeftColor, 0.15f);
			}
			else
			{
				color = RibbonUtilities.GetDarkerColor(backstageMenu.LeftColor, 0.1f);
			}
			using (Pen pen2 = new Pen(color))
			{
				g.DrawPath(pen2, graphicsPath);
			}
			graphicsPath.Dispose();
			g.SmoothingMode = smoothingMode;
		}
		/// <summary>
		/// Selected face, also used when the ribbon has no visible tabs: the same steps as
		/// PaintNormalTab, but 2 px taller, filled with LeftColor, a 0.1 blend for the inner border
		/// with no Hot change, the b() glow, and a 0.2 darkening on bright backgrounds.
		/// </summary>
		private void PaintSelectedTab(Graphics g, RibbonColors h)
		{
			SmoothingMode smoothingMode = g.SmoothingMode;
			Rectangle tabBounds = areaBounds;
			tabBounds.Height += 2;
			Rectangle rectangle = tabBounds;
			rectangle.Inflate(-1, -1);
			rectangle.Height += 2;
			rectangle.Y--;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddLine(tabBounds.X + 2, tabBounds.Y, tabBounds.Right - 2, tabBounds.Y);
			graphicsPath.AddLine(tabBounds.Right - 2, tabBounds.Y, tabBounds.Right - 1, tabBounds.Y + 1);
			graphicsPath.AddLine(tabBounds.Right - 1, tabBounds.Y + 1, tabBounds.Right - 1, tabBounds.Bottom - 1);
			graphicsPath.AddLine(tabBounds.Right - 1, tabBounds.Bottom - 1, tabBounds.X + 1, tabBounds.Bottom - 1);
			graphicsPath.AddLine(tabBounds.X + 1, tabBounds.Bottom - 1, tabBounds.X + 1, tabBounds.Y + 1);
			graphicsPath.AddLine(tabBounds.X + 1, tabBounds.Y + 1, tabBounds.X + 2, tabBounds.Y);
			Color color = backstageMenu.LeftColor;
			Color backColor = color;
			if (rectangle.Height > 0 && rectangle.Width > 0)
			{
				using (LinearGradientBrush brush = new LinearGradientBrush(rectangle, color, backColor, LinearGradientMode.Vertical))
				{
					g.FillPath(brush, graphicsPath);
				}
			}
			graphicsPath.Dispose();
			g.SmoothingMode = SmoothingMode.AntiAlias;
			graphicsPath = GetTabPath(Rectangle.Inflate(tabBounds, -1, -1));
			Color color2 = RibbonUtilities.BlendColors(backstageMenu.RightColor, backstageMenu.BackColor, 0.1f);
			using (Pen pen = new Pen(color2))
			{
				g.DrawPath(pen, graphicsPath);
			}
			graphicsPath.Dispose();
			b(g, tabBounds, backstageMenu.BackColor);
			tabBounds.Height--;
			graphicsPath = GetTabPath(tabBounds);
			int num = RibbonUtilities.GetBrightness(backstageMenu.BackColor);
			if (num > 120)
			{
				color2 = RibbonUtilities.GetDarkerColor(backstageMenu.LeftColor, 0.2f);
			}
			else
			{
				color2 = RibbonUtilities.GetDarkerColor(backstageMenu.LeftColor, 0.1f);
			}
			using (Pen pen2 = new Pen(color2))
			{
				g.DrawPath(pen2, graphicsPath);
			}
			graphicsPath.Dispose();
			g.SmoothingMode = smoothingMode;
		}
		/// <summary>
		/// Returns an open path up the left side, round 4x4 arcs at both top corners, and down the
		/// right side, leaving the bottom edge undrawn; for rect (0,0,50,20) it runs (0,19) to
		/// (0,2), across (3,0) to (47,0), then (49,2) to (49,19).
		/// </summary>
		internal override GraphicsPath GetTabPath(Rectangle rect)
		{
			GraphicsPath result = new GraphicsPath();
			result.AddLine(rect.X, rect.Bottom - 1, rect.X, rect.Y + 2);
			result.AddArc(rect.X, rect.Y, 4, 4, -180f, 90f);
			result.AddLine(rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
			result.AddArc(rect.Right - 5, rect.Y, 4, 4, -90f, 90f);
			result.AddLine(rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 1);
			return result;
		}
		/// <summary>
		/// Glow for the normal face, clipped to h: a faint centre tint, a RightColor glow rising
		/// from the bottom edge, and a fainter RightColor band along the top edge; the brightness
		/// of i picks the tint.
		/// </summary>
		internal void a(Graphics g, Rectangle h, Color i)
		{
			// Works on a copy one pixel shorter; an empty rectangle returns before the clip is
			// touched.
			h.Height--;
			Rectangle empty = Rectangle.Empty;
			empty = h;
			if (empty.Width <= 0 || empty.Height <= 0)
			{
				return;
			}
			int num = RibbonUtilities.GetBrightness(i);
			Region clip = g.Clip;
			Region region = new Region(h);
			g.Clip = region;
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(empty);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
			// Bright backgrounds get a black centre at alpha 15, dark ones a white centre at alpha
			// 35, fading out toward the edges.
			if (num > 120)
			{
				pathGradientBrush.CenterColor = Color.FromArgb(15, Color.Black);
			}
			else
			{
				pathGradientBrush.CenterColor = Color.FromArgb(35, Color.White);
			}
			pathGradientBrush.SurroundColors = new Color[1] { Color.Empty };
			pathGradientBrush.CenterPoint = new Point(empty.X + empty.Width / 2, empty.Y + empty.Height / 2);
			g.FillRectangle(pathGradientBrush, h);
			// Ellipse twice as wide as h, as tall as h, centred on h's bottom edge; h (10,0,60,20)
			// gives (-20,10,120,20) with centre (40,20), so only its upper half falls inside the
			// clip.
			empty = new Rectangle(h.X - h.Width / 2, h.Top + h.Height - h.Height / 2, h.Width + h.Width / 2 * 2, h.Height);
			if (empty.Width <= 0 || empty.Height <= 0)
			{
				return;
			}
			Color c3 = backstageMenu.RightColor;
			// The bottom glow is lightened toward white while the tab is hot.
			if (base.Hot)
			{
				c3 = RibbonUtilities.BlendColors(c3, Color.White, 0.4f);
			}
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(empty);
			pathGradientBrush = new PathGradientBrush(graphicsPath);
			pathGradientBrush.CenterColor = c3;
			pathGradientBrush.SurroundColors = new Color[1] { Color.FromArgb(0, Color.White) };
			pathGradientBrush.CenterPoint = new Point(empty.X + empty.Width / 2, empty.Y + empty.Height / 2);
			g.FillPath(pathGradientBrush, graphicsPath);
			graphicsPath.Dispose();
			pathGradientBrush.Dispose();
			// Second ellipse, 14 px tall and centred on h's top edge, adds a highlight at alpha
			// 150; for width 60 it spans X-20 to X+80.
			empty = new Rectangle(h.X - h.Width / 3, h.Top - 7, h.Width + h.Width / 3 * 2, 14);
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(empty);
			pathGradientBrush = new PathGradientBrush(graphicsPath);
			c3 = Color.FromArgb(150, c3);
			pathGradientBrush.CenterColor = c3;
			pathGradientBrush.SurroundColors = new Color[1] { Color.Transparent };
			pathGradientBrush.CenterPoint = new Point(empty.X + empty.Width / 2, empty.Y + empty.Height / 2);
			g.FillPath(pathGradientBrush, graphicsPath);
			pathGradientBrush.Dispose();
			// Puts back the caller's clip and smoothing mode.
			g.Clip = clip;
			region.Dispose();
			g.SmoothingMode = smoothingMode;
		}
		/// <summary>
		/// Glow for the selected face: the same tint and bottom glow as a(), but the glow is never
		/// lightened for Hot and there is no top highlight.
		/// </summary>
		internal void b(Graphics g, Rectangle h, Color i)
		{
			h.Height--;
			Rectangle empty = Rectangle.Empty;
			empty = h;
			if (empty.Width <= 0 || empty.Height <= 0)
			{
				return;
			}
			Region clip = g.Clip;
			Region region = new Region(h);
			g.Clip = region;
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.AddRectangle(empty);
			int num = RibbonUtilities.GetBrightness(i);
			PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
			if (num > 120)
			{
				pathGradientBrush.CenterColor = Color.FromArgb(15, Color.Black);
			}
			else
			{
				pathGradientBrush.CenterColor = Color.FromArgb(35, Color.White);
			}
			pathGradientBrush.SurroundColors = new Color[1] { Color.Empty };
			pathGradientBrush.CenterPoint = new Point(empty.X + empty.Width / 2, empty.Y + empty.Height / 2);
			g.FillRectangle(pathGradientBrush, h);
			empty = new Rectangle(h.X - h.Width / 2, h.Top + h.Height - h.Height / 2, h.Width + h.Width / 2 * 2, h.Height);
			if (empty.Width <= 0 || empty.Height <= 0)
			{
				return;
			}
			Color c3 = backstageMenu.RightColor;
			graphicsPath = new GraphicsPath();
			graphicsPath.AddEllipse(empty);
			pathGradientBrush = new PathGradientBrush(graphicsPath);
			pathGradientBrush.CenterColor = c3;
			pathGradientBrush.SurroundColors = new Color[1] { Color.FromArgb(0, Color.White) };
			pathGradientBrush.CenterPoint = new Point(empty.X + empty.Width / 2, empty.Y + empty.Height / 2);
			g.FillPath(pathGradientBrush, graphicsPath);
			graphicsPath.Dispose();
			pathGradientBrush.Dispose();
			g.Clip = clip;
			region.Dispose();
			g.SmoothingMode = smoothingMode;
		}
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			// With no visible tabs the backstage tab is always drawn as selected.
			if (Selected || Ribbon.HasNoVisibleTabs())
			{
				PaintSelectedTab(g, colorScheme);
			}
			else
			{
				PaintNormalTab(g, colorScheme);
			}
			// drawsImage comes from CalculateFullItemWidth and imageArea from ComputeLayout.
			if (drawsImage)
			{
				RibbonUtilities.DrawButtonImage(g, backstageMenu.Icon, backstageMenu.Image, backstageMenu.ImageIndex, backstageMenu.ImageKey, ((LayoutItem)this).Owner.GetImageList(((LayoutItem)this).Command), ((ButtonArea)this).imageArea, true, false, colorScheme);
			}
			if (((RibbonTabItem)this).RendersOnGlass)
			{
				// On glass a separate renderer draws the text and has its format reset afterward,
				// leaving the caller's renderer as it was.
				RibbonTextRenderer jNSDL = new RibbonTextRenderer(false);
				jNSDL.DrawText(g, backstageMenu.Text, textAreaBounds, backstageMenu.ForegroundStyle, font, Color.White, colorScheme.en, true);
				jNSDL.ResetFormat();
			}
			else
			{
				textRenderer.DrawText(g, backstageMenu.Text, textAreaBounds, backstageMenu.ForegroundStyle, font, Color.White, colorScheme.en, true);
			}
		}
		/// <summary>
		/// selectFirstItem is ignored; the ribbon toggles the backstage, and nothing happens while
		/// the tab has no ribbon.
		/// </summary>
		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
			if (Ribbon != null)
			{
				Ribbon.ToggleBackstage(this);
			}
		}
	}
}
