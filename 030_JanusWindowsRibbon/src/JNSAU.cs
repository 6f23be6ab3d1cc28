/*
 * Measures, lays out and paints the header of a ribbon contextual tab. CalculateFullItemWidth
 * sizes the tab from its text and optional small image. ComputeLayout splits the given bounds into
 * two rectangles stored on the base, and Paint draws into them. Paint therefore relies on
 * ComputeLayout having run first. The tab passed to the constructor supplies the text, images,
 * colors and ribbon for every call.
 */
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Ribbon
{
	internal class JNSAU : JNSI
	{
		private RibbonContextualTab contextualTab;
		/// <summary>
		/// Passes null for the base's command and third argument; only the contextual tab and owner
		/// are kept.
		/// </summary>
		public JNSAU(RibbonContextualTab tab, JNSC owner) : base((CommandBase) null, owner, (JNSI) null)
		{
			this.contextualTab = tab;
		}

		public RibbonContextualTab a()
		{
			return this.contextualTab;
		}

		internal Rectangle abh;
		internal bool abj;

		public override void CalculateFullItemWidth(Graphics g, JNST textRender, Font font)
		{
			this.mk = JNSBH.a(this.contextualTab.Icon, this.contextualTab.Image, base.a().GetImageList(base.a()), this.contextualTab.ImageIndex, this.contextualTab.ImageKey);
			// Width is truncated, plus one; e.g. text measuring 50.3 gives 51, a 16-pixel small
			// image adds 20 for 71, and padding of 6 gives 77.
			this.mj = (int)textRender.a(g, this.contextualTab.Text, this.contextualTab.ForegroundStyle, font, 0, 0).Width + 1;
			if (this.mk)
			{
				this.mj += base.a().SmallImageSize.Width + 4;
			}
			this.mj += 6;
			// mm is set to the same width as mj.
			this.mm = this.mj;
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
			this.me = new Rectangle(left, top, width, itemHeight);
			int imageWidth = 0;
			this.mk = JNSBH.a(this.a().Icon, this.a().Image, base.a().GetImageList(base.a()), this.a().ImageIndex, this.a().ImageKey);
			if (this.mk)
			{
				((JNSH)this).c = new Rectangle(left + 4, top + (itemHeight - 5 - base.a().SmallImageSize.Height)/2 + 5, base.a().SmallImageSize.Width, base.a().SmallImageSize.Height);
				imageWidth += base.a().SmallImageSize.Width + 4;
			}
			else
			{
				((JNSH)this).c = Rectangle.Empty;
			}
			((JNSH)this).b = new Rectangle(left + imageWidth, top + 5, this.me.Width - imageWidth, itemHeight - 5);
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// Text alignment
			textRenderer.a(StringAlignment.Center);
			Ribbon ri = this.contextualTab.anf;
			// The ribbon is taken from b() instead of anf whenever e() returns true.
			if (this.contextualTab.e())
			{
				ri = this.contextualTab.b();
			}
			if (this.mk && !ri.hr)
			{
				JNSBH.a(g, this.contextualTab.Icon, this.contextualTab.Image, this.contextualTab.ImageIndex, this.contextualTab.ImageKey, base.a().GetImageList(base.a()), ((JNSH)this).c, this.contextualTab.d(), false);
			}
			if (ri != null && (ri.l() && ri.m()))
			{
				JNSBH.a(g, this.contextualTab.Text, font, ((JNSH)this).b, 10, ri.p());
				this.PaintTabBackground(g, this.me, this.contextualTab.BackColor, colorScheme.aw);
			}
			else
			{
				// In this branch the background is filled before the text is drawn, so the text
				// stays on top.
				this.PaintTabBackground(g, this.me, this.contextualTab.BackColor, colorScheme.dC);
				// Draw Text
				textRenderer.a(StringTrimming.EllipsisCharacter);
				textRenderer.a(g, this.contextualTab.Text, ((JNSH)this).b, font, foreColor);
			}
			// Draw image
			if (this.mk && ri.hr)
			{
				Image img = this.contextualTab.Image;
				// A bitmap converted from the Icon replaces Image, so the Icon wins when both are
				// set.
				if (this.contextualTab.Icon != null && ri.hr)
				{
					img = this.contextualTab.Icon.ToBitmap();
				}
				try
				{
					JNSBH.a(g, null, img, this.contextualTab.ImageIndex, this.contextualTab.ImageKey, base.a().GetImageList(base.a()), ((JNSH)this).c, this.contextualTab.d(), false);
				}
				finally
				{
					// Only a bitmap created here is disposed; the tab's own Image is left alone.
					if (img != null && !object.ReferenceEquals(img, this.contextualTab.Image))
					{
						img.Dispose();
					}
				}
			}
		}

		// Draw backcolor for tab.
		private void PaintTabBackground(Graphics g, Rectangle r, Color baseColor, Color color1)
		{
			// Make sure we have a rectange to draw
			if (r.Width <= 0 || r.Height <= 0)
			{
				// LinearGradientBrush throws for an empty rectangle, so zero or negative sizes
				// draw nothing.
				return;
			}
			LinearGradientBrush lgb = new LinearGradientBrush(r, Color.Transparent, Color.FromArgb(192, BlendWithWhite(baseColor, 1f)), LinearGradientMode.Vertical);
			Pen pen;
			Blend blend = new Blend();
			blend.Positions = new float[] {0.0f,0.25f, 0.75f, 1.0f };
			// The fill stays nearly transparent down to a quarter of the height and reaches
			// 192-alpha tint only at the bottom edge.
			blend.Factors = new float[] {0.0f,0.1f,0.3f,1.0f };
			lgb.Blend = blend;
			// Just fill rectangle, no border
			g.FillRectangle(lgb, r);
			lgb.Dispose();
			// Draw the bottom line of tab
			lgb = new LinearGradientBrush(Rectangle.Inflate(r, 1, 0), Color.FromArgb(62, baseColor), Color.FromArgb(255, baseColor), LinearGradientMode.Horizontal);
			// The bell shape makes the line fully opaque at the center and fade toward 62 alpha at
			// both ends.
			lgb.SetSigmaBellShape(0.5f);
			pen = new Pen(lgb);
			g.DrawLine(pen, r.X, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			pen.Dispose();
			lgb.Dispose();
			// Draw side borders of tab
			lgb = new LinearGradientBrush(r, Color.Transparent, Color.FromArgb(127, color1), LinearGradientMode.Vertical);
			pen = new Pen(lgb);
			g.DrawLine(pen, r.X, r.Y, r.X, r.Bottom);
			g.DrawLine(pen, r.Right - 1, r.Y, r.Right - 1, r.Bottom);
			pen.Dispose();
			lgb.Dispose();
		}

		private Color BlendWithWhite(Color source, float factor)
		{
			// Factor 1 leaves the color unchanged; factor 0.5 turns R 100 into 50+127 = 177.
			int alpha = (int)(255 * (1 - factor));
			return Color.FromArgb((int)(source.R * factor) + alpha, (int)(source.G * factor) + alpha, (int)(source.B * factor) + alpha);
		}
	}
}
