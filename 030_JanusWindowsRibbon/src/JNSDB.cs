/*
 * Shows a ribbon group as one small button on a quick access bar. CalculateFullItemWidth resolves
 * the group's image and fixes the width. ComputeLayout then places a 16x16 image rectangle and the
 * item bounds, which Paint uses to draw the state background, a rounded translucent frame and the
 * image. A left click or a keyboard drop-down request opens a popup of the group's commands at the
 * item's top-left corner. Every repaint goes to the whole owner bar.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSDB : JNSI, JNSR
	{
		private JNSCO quickAccessBarOwner;

		private RibbonGroup ribbonGroup;

		private bool droppedDown;

		public JNSDB(RibbonGroup group, JNSC owner, JNSCO qaBarOwner)
			: base(group, owner, null)
		{
			quickAccessBarOwner = qaBarOwner;
			ribbonGroup = group;
		}

		public Size ImageSize
		{
			get
			{
				return new Size(16, 16);
			}
		}

		/// <summary>
		/// Repaints the whole owner bar rather than just this item's rectangle. With no owner
		/// nothing happens.
		/// </summary>
		public override void Invalidate()
		{
			if (quickAccessBarOwner != null)
			{
				quickAccessBarOwner.Invalidate();
			}
		}

		public bool IsDroppedDown
		{
			get
			{
				return droppedDown;
			}
			set
			{
				if (droppedDown != value)
				{
					droppedDown = value;
					Invalidate();
				}
			}
		}

		public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
			// When a() is null, the width fields keep their previous values.
			if (a() != null)
			{
				mk = JNSBH.a(ribbonGroup.Icon, ribbonGroup.Image, a().GetImageList(a()), ribbonGroup.ImageIndex, ribbonGroup.ImageKey);
				// The width is the 16 pixel image plus 6 pixels of padding, 22 in all, and mm gets
				// the same value.
				mj = ImageSize.Width + 6;
				mm = mj;
			}
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			if (a() != null)
			{
				// The image rectangle c is recomputed only while mk is set, and Paint checks the
				// same flag before drawing it.
				if (mk)
				{
					int imageWidth;
					int imageHeight;
					Size size = ImageSize;
					imageWidth = size.Width;
					imageHeight = ImageSize.Height;
					// The image sits 2 pixels in from the left and is centred vertically. With
					// itemHeight 22, its top is top + 3.
					c = new Rectangle(left + 2, top + (itemHeight - imageHeight) / 2, imageWidth, imageHeight);
				}
				me = new Rectangle(left, top, width, itemHeight);
			}
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			bool hot = Hot || Active;
			bool pushed = Pushed;
			bool dropped = false;
			// The dropped-down state overrides hover and press, so the background is drawn in the
			// dropped style alone.
			if (IsDroppedDown)
			{
				pushed = false;
				dropped = true;
				hot = false;
			}
			if (a().IsEnabled && (hot || dropped || pushed))
			{
				DrawButtonBackground(g, colorScheme, CommandSizeStyle.Small, hot, dropped, pushed);
			}
			// Anti-aliasing is on only for the rounded frame; the caller's mode is restored before
			// the image is drawn.
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			DrawFrame(g, colorScheme);
			g.SmoothingMode = smoothingMode;
			if (mk)
			{
				JNSBH.a(g, ribbonGroup.Icon, ribbonGroup.Image, ribbonGroup.ImageIndex, ribbonGroup.ImageKey, a().GetImageList(a()), c, ribbonGroup.IsEnabled, a().Ribbon.l());
			}
		}

		private void DrawFrame(Graphics g, JNSAT colorScheme)
		{
			Brush brush = new LinearGradientBrush(me, colorScheme.ac, colorScheme.ad, LinearGradientMode.Vertical);
			Pen pen = new Pen(brush);
			Rectangle rectangle = me;
			GraphicsPath graphicsPath = new GraphicsPath();
			// Each corner is a 4x4 arc, a 2 pixel radius, joined by straight edges. Right - 1 and
			// Bottom - 1 keep the stroke inside the bounds.
			graphicsPath.AddArc(rectangle.X, rectangle.Y, 4, 4, -180f, 90f);
			graphicsPath.AddLine(rectangle.X + 2, rectangle.Y, rectangle.Right - 3, rectangle.Y);
			graphicsPath.AddArc(rectangle.Right - 5, rectangle.Y, 4, 4, -90f, 90f);
			graphicsPath.AddLine(rectangle.Right - 1, rectangle.Y + 2, rectangle.Right - 1, rectangle.Bottom - 3);
			graphicsPath.AddArc(rectangle.Right - 5, rectangle.Bottom - 5, 4, 4, 0f, 90f);
			graphicsPath.AddLine(rectangle.Right - 3, rectangle.Bottom - 1, rectangle.X + 2, rectangle.Bottom - 1);
			graphicsPath.AddArc(rectangle.X, rectangle.Bottom - 5, 4, 4, 90f, 90f);
			graphicsPath.AddLine(rectangle.X, rectangle.Bottom - 3, rectangle.X, rectangle.Y + 2);
			// The white fill uses alpha 130 of 255, lowered to 40 when the ribbon's q() is true.
			// It is filled before the gradient outline is stroked.
			int alpha = 130;
			if (ribbonGroup.Ribbon != null && ribbonGroup.Ribbon.q())
			{
				alpha = 40;
			}
			using (Brush fillBrush = new SolidBrush(Color.FromArgb(alpha, Color.White)))
			{
				g.FillPath(fillBrush, graphicsPath);
			}
			g.DrawPath(pen, graphicsPath);
			pen.Dispose();
			brush.Dispose();
			graphicsPath.Dispose();
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				bnj();
			}
		}

		public void bnj()
		{
			// While already dropped down, another request opens no second popup.
			if (!IsDroppedDown)
			{
				JNSU popup = new JNSU(a(), ribbonGroup.Commands, this, ribbonGroup);
				// The flag is true only while popup.a runs. It gets the item's top-left corner
				// mapped through the owner bar to screen coordinates.
				IsDroppedDown = true;
				popup.a(quickAccessBarOwner.PointToScreen(this, new Point(me.X, me.Top)));
				IsDroppedDown = false;
			}
		}

		public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
		{
			int textWidth = (int)textRenderer.a(g, keyTip, font, 0, 0).Width;
			// The key tip is centred horizontally, 10 pixels above the bottom. With me.X 100,
			// width 22 and text 8 wide, x is 107.
			int x = me.X + (me.Width - textWidth) / 2;
			int y = me.Bottom - 10;
			return quickAccessBarOwner.PointToScreen(this, new Point(x, y));
		}

		/// <summary>
		/// Ignores selectFirstItem and opens the same popup as a left click.
		/// </summary>
		void JNSR.DropDown(bool selectFirstItem)
		{
			bnj();
		}
	}
}
