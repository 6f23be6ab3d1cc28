/*
 * Paints grid header cells, group-row gradients, round expand glyphs and square expand buttons
 * from a palette read once in the constructor. The constructor fills the color fields from two
 * sequences of JNSCP.a calls and two SystemColors values. Each pen and brush property builds its
 * object from those colors on first read and keeps it in a field. ReleaseResources disposes and
 * nulls every kept object, so the next read rebuilds it from whatever the internal color fields
 * hold at that time. PanelBrush and the Create methods return a new brush on every call; those
 * brushes are never kept, so the caller must dispose them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX;
using System.Drawing.Imaging;

namespace Janus.Windows.GridEX.Internal
{
	internal class GradientHeaderRenderer
	{
		/// <summary>
		/// Drawn at the right edge of a header, recolored with darkColor, when DrawHeader gets
		/// SortOrder.Ascending; sortDescendingImage plays the same part for Descending. A null
		/// image draws nothing.
		/// </summary>
		private System.Drawing.Image sortAscendingImage;

		private System.Drawing.Image sortDescendingImage;

		/// <summary>
		/// DrawExpandGlyph shows this image when expanded is true and downImage when it is false.
		/// </summary>
		private System.Drawing.Image upImage;

		private System.Drawing.Image downImage;

		/// <summary>
		/// Read only by PanelBrush.
		/// </summary>
		internal System.Drawing.Color panelGradientColor;

		internal System.Drawing.Color groupFillColor;

		internal System.Drawing.Color groupTextColor;

		internal System.Drawing.Color groupGradientColor;

		/// <summary>
		/// End color of the header and button gradients, and one input to the outer, soft, shadow
		/// and light-shadow pens.
		/// </summary>
		internal System.Drawing.Color faceColor;

		/// <summary>
		/// Combined with faceColor through JNSBB.a, with 0.75 for OuterBorderPen and 0.5 for
		/// SoftBorderPen.
		/// </summary>
		internal System.Drawing.Color borderColorHint;

		internal System.Drawing.Color lightColor;

		internal System.Drawing.Color darkColor;

		internal System.Drawing.Color buttonTextColor;

		/// <summary>
		/// Used only for the gradient pen of a bordered header and of a button with nextRowShown.
		/// </summary>
		internal System.Drawing.Color accentColorHint;

		/// <summary>
		/// This brush and the pens and brushes after it start as null. Their properties create them
		/// on first read, and ReleaseResources disposes them.
		/// </summary>
		private System.Drawing.Brush groupTextBrush;

		private System.Drawing.Brush groupFillBrush;

		private System.Drawing.Pen outerBorderPen;

		private System.Drawing.Pen softBorderPen;

		private System.Drawing.Pen lightPen;

		private System.Drawing.Pen shadowPen;

		private System.Drawing.Pen lightShadowPen;

		private System.Drawing.Brush textBrush;

		private System.Drawing.Brush translucentFillBrush;

		private System.Drawing.Brush translucentTextBrush;

		private System.Drawing.Pen glyphBorderPen;

		/// <summary>
		/// Stores the four images as given. Any of them may be null, because every drawing path
		/// skips a null image. All color values are read as OLE colors and converted with
		/// ColorTranslator.FromOle.
		/// </summary>
		public GradientHeaderRenderer(System.Drawing.Image downImage, System.Drawing.Image upImage, System.Drawing.Image sortedAsc, System.Drawing.Image sortedDesc)
		{
			this.sortAscendingImage = sortedAsc;
			this.sortDescendingImage = sortedDesc;
			this.downImage = downImage;
			this.upImage = upImage;
			IntPtr theme = JNSCP.a(IntPtr.Zero, global::b.a(""));
			int color = JNSCP.a(theme, 15);
			this.faceColor = System.Drawing.ColorTranslator.FromOle(color);
			color = JNSCP.a(theme, 18);
			this.buttonTextColor = System.Drawing.ColorTranslator.FromOle(color);
			// The same local color is passed by ref for each lookup, so a call that does not write
			// it leaves the previous value in place.
			JNSCP.a(theme, 1, 1, 3822, ref color);
			this.borderColorHint = System.Drawing.ColorTranslator.FromOle(color);
			JNSCP.a(theme, 1, 1, 3823, ref color);
			this.accentColorHint = System.Drawing.ColorTranslator.FromOle(color);
			// These two come from SystemColors, not from the JNSCP.a lookups.
			this.lightColor = System.Drawing.SystemColors.ControlLightLight;
			this.darkColor = System.Drawing.SystemColors.ControlDark;
			// The first IntPtr is passed to JNSCP.a by ref before the variable is reused for the
			// second sequence of lookups.
			JNSCP.a(ref theme);
			theme = JNSCP.a(IntPtr.Zero, global::b.a(""));
			JNSCP.a(theme, 12, 1, 3802, ref color);
			this.groupFillColor = System.Drawing.ColorTranslator.FromOle(color);
			JNSCP.a(theme, 12, 1, 3803, ref color);
			this.groupTextColor = System.Drawing.ColorTranslator.FromOle(color);
			JNSCP.a(theme, 8, 1, 3810, ref color);
			this.groupGradientColor = System.Drawing.ColorTranslator.FromOle(color);
			JNSCP.a(theme, 1, 1, 3810, ref color);
			this.panelGradientColor = System.Drawing.ColorTranslator.FromOle(color);
			JNSCP.a(ref theme);
		}

		/// <summary>
		/// Only non-null fields are disposed, and each is set to null, so a second call does
		/// nothing. Brushes from PanelBrush and the Create methods are not tracked here.
		/// </summary>
		public void ReleaseResources()
		{
			if (this.outerBorderPen != null)
			{
				this.outerBorderPen.Dispose();
				this.outerBorderPen = null;
			}
			if (this.shadowPen != null)
			{
				this.shadowPen.Dispose();
				this.shadowPen = null;
			}
			if (this.textBrush != null)
			{
				this.textBrush.Dispose();
				this.textBrush = null;
			}
			if (this.lightPen != null)
			{
				this.lightPen.Dispose();
				this.lightPen = null;
			}
			if (this.lightShadowPen != null)
			{
				this.lightShadowPen.Dispose();
				this.lightShadowPen = null;
			}
			if (this.groupTextBrush != null)
			{
				this.groupTextBrush.Dispose();
				this.groupTextBrush = null;
			}
			if (this.groupFillBrush != null)
			{
				this.groupFillBrush.Dispose();
				this.groupFillBrush = null;
			}
			if (this.translucentTextBrush != null)
			{
				this.translucentTextBrush.Dispose();
				this.translucentTextBrush = null;
			}
			if (this.translucentFillBrush != null)
			{
				this.translucentFillBrush.Dispose();
				this.translucentFillBrush = null;
			}
			if (this.glyphBorderPen != null)
			{
				this.glyphBorderPen.Dispose();
				this.glyphBorderPen = null;
			}
			if (this.softBorderPen != null)
			{
				this.softBorderPen.Dispose();
				this.softBorderPen = null;
			}
		}

		/// <summary>
		/// Unlike the other brush properties, this one is not cached. Every read allocates a new
		/// SolidBrush that the caller must dispose.
		/// </summary>
		public System.Drawing.Brush PanelBrush
		{
			get
			{
				return new SolidBrush(this.panelGradientColor);
			}
		}

		public System.Drawing.Brush GroupTextBrush
		{
			get
			{
				if (this.groupTextBrush == null)
				{
					this.groupTextBrush = new SolidBrush(this.groupTextColor);
				}
				return this.groupTextBrush;
			}
		}

		public System.Drawing.Brush GroupFillBrush
		{
			get
			{
				if (this.groupFillBrush == null)
				{
					this.groupFillBrush = new SolidBrush(this.groupFillColor);
				}
				return this.groupFillBrush;
			}
		}

		/// <summary>
		/// A 90-degree gradient that runs from lightColor at the top to faceColor at the bottom.
		/// CreatePressedHeaderBrush swaps the two ends.
		/// </summary>
		public System.Drawing.Brush CreateHeaderBrush(System.Drawing.Rectangle r)
		{
			System.Drawing.Brush result = new LinearGradientBrush(r, this.lightColor, this.faceColor, 90f);
			return result;
		}

		public System.Drawing.Brush CreatePressedHeaderBrush(System.Drawing.Rectangle r)
		{
			System.Drawing.Brush result = new LinearGradientBrush(r, this.faceColor, this.lightColor, 90f);
			return result;
		}

		public System.Drawing.Pen OuterBorderPen
		{
			get
			{
				if (this.outerBorderPen == null)
				{
					this.outerBorderPen = new Pen(JNSBB.a(this.faceColor, this.borderColorHint, 0.75f));
				}
				return this.outerBorderPen;
			}
		}

		public System.Drawing.Pen SoftBorderPen
		{
			get
			{
				if (this.softBorderPen == null)
				{
					this.softBorderPen = new Pen(JNSBB.a(this.faceColor, this.borderColorHint, 0.5f));
				}
				return this.softBorderPen;
			}
		}

		public System.Drawing.Pen LightPen
		{
			get
			{
				if (this.lightPen == null)
				{
					this.lightPen = new Pen(this.lightColor);
				}
				return this.lightPen;
			}
		}

		public System.Drawing.Pen ShadowPen
		{
			get
			{
				if (this.shadowPen == null)
				{
					this.shadowPen = new Pen(JNSBB.a(this.darkColor, this.faceColor, 0.35f));
				}
				return this.shadowPen;
			}
		}

		public System.Drawing.Pen LightShadowPen
		{
			get
			{
				if (this.lightShadowPen == null)
				{
					this.lightShadowPen = new Pen(JNSBB.a(this.darkColor, this.faceColor, 0.1f));
				}
				return this.lightShadowPen;
			}
		}

		public System.Drawing.Brush TextBrush
		{
			get
			{
				if (this.textBrush == null)
				{
					this.textBrush = new SolidBrush(this.buttonTextColor);
				}
				return this.textBrush;
			}
		}

		/// <summary>
		/// Fills area with a gradient and draws a border in one of three styles. Then it places an
		/// optional sort glyph and the text inside the rectangle that rect.a returns for area. If
		/// expandable is true, the header gets the pressed look. Otherwise, bordered selects the
		/// accent-gradient frame, and neither flag gives light top and left edges with shadow lines
		/// at the bottom and right.
		/// </summary>
		public void DrawHeader(System.Drawing.Graphics g, System.Drawing.Rectangle area, JNSBR rect, System.Drawing.Font font, string text, bool bordered, bool expandable, SortOrder sortOrder, System.Drawing.Image image, GridEXFormatStyle formatStyle, System.Drawing.StringFormat format, System.Drawing.Brush backColorBrush)
		{
			System.Drawing.Rectangle rectangle = area;
			System.Drawing.Brush brush = default(System.Drawing.Brush);
			if (expandable)
			{
				brush = this.CreatePressedHeaderBrush(rectangle);
			}
			else
			{
				brush = this.CreateHeaderBrush(rectangle);
			}
			g.FillRectangle(brush, rectangle);
			// The fill brush is new on each call, so it is disposed here. The cached pens used
			// below are not disposed.
			brush.Dispose();
			if (expandable)
			{
				// Pressed style: only the bottom and right edges get OuterBorderPen, and there is
				// no light edge.
				g.DrawLine(this.OuterBorderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(this.OuterBorderPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				rectangle.Inflate(-2, -2);
			}
			else if (bordered)
			{
				// The gradient box starts one pixel above the header and is one pixel taller. The
				// pen made from this brush draws the top and left outer edges and both inner
				// frames. Both the pen and the brush are disposed at the end of this branch.
				brush = new LinearGradientBrush(new System.Drawing.Rectangle(rectangle.X, rectangle.Y - 1, rectangle.Width, rectangle.Height + 1), JNSBB.a(this.lightColor, this.accentColorHint, 0.5f), JNSBB.a(System.Drawing.Color.Red, this.accentColorHint, 0.35f), 90f);
				System.Drawing.Pen pen = new Pen(brush);
				g.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
				g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
				g.DrawLine(this.OuterBorderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(this.OuterBorderPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				// A 100x20 header at (0,0) becomes 98x18 at (1,1). Its bottom and right edges are
				// drawn, and it then shrinks to 97x17 for a full frame in the same pen.
				rectangle.Inflate(-1, -1);
				g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				rectangle.Width--;
				rectangle.Height--;
				g.DrawLine(pen, rectangle.Left, rectangle.Top, rectangle.Right - 2, rectangle.Top);
				g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top + 1);
				g.DrawLine(pen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(pen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				pen.Dispose();
				brush.Dispose();
				rectangle.Width--;
				rectangle.Height--;
			}
			else
			{
				// Raised style: LightPen draws the top and left edges and OuterBorderPen the
				// bottom and right. ShadowPen and then LightShadowPen each draw one pixel further
				// in.
				g.DrawLine(this.LightPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Left, rectangle.Top);
				g.DrawLine(this.LightPen, rectangle.Left, rectangle.Top, rectangle.Right - 1, rectangle.Top);
				g.DrawLine(this.OuterBorderPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(this.OuterBorderPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				rectangle.Inflate(-1, -1);
				g.DrawLine(this.ShadowPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(this.ShadowPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				rectangle.Width--;
				rectangle.Height--;
				g.DrawLine(this.LightShadowPen, rectangle.Left, rectangle.Bottom - 1, rectangle.Right - 1, rectangle.Bottom - 1);
				g.DrawLine(this.LightShadowPen, rectangle.Right - 1, rectangle.Top, rectangle.Right - 1, rectangle.Bottom - 1);
				rectangle.Width--;
				rectangle.Height--;
			}
			// Glyph and text placement starts again from rect.a applied to the original area.
			rectangle = rect.a(area);
			// A sort glyph is drawn only when the content is wider than 16 pixels. For a width of
			// 120, the glyph is centered in the last 16-pixel column and the text keeps 104
			// pixels. Any SortOrder other than Ascending or Descending draws no glyph and keeps
			// the full width.
			if (rectangle.Width > 16)
			{
				if (sortOrder == SortOrder.Ascending)
				{
					System.Drawing.Rectangle r2 = new System.Drawing.Rectangle(rectangle.Right - 16, rectangle.Top, 16, rectangle.Height);
					DrawRecoloredImage(g, this.sortAscendingImage, r2, this.darkColor);
					rectangle.Width -= 16;
				}
				else if (sortOrder == SortOrder.Descending)
				{
					System.Drawing.Rectangle r3 = new System.Drawing.Rectangle(rectangle.Right - 16, rectangle.Top, 16, rectangle.Height);
					DrawRecoloredImage(g, this.sortDescendingImage, r3, this.darkColor);
					rectangle.Width -= 16;
				}
			}
			// A non-null backColorBrush replaces the cached TextBrush in the call to JNSBB.a. It
			// is not disposed here.
			System.Drawing.Brush brush2 = this.TextBrush;
			if (backColorBrush != null)
			{
				brush2 = backColorBrush;
			}
			JNSBB.a(g, brush2, text, image, rectangle, formatStyle.ImageHorizontalAlignment, formatStyle.ImageVerticalAlignment, format, font, false);
		}

		/// <summary>
		/// A 0-degree (left-to-right) gradient between two JNSBB.a results of lightColor and
		/// groupGradientColor, with 0.95 and 0.5. The caller disposes it.
		/// </summary>
		public System.Drawing.Brush CreateGroupHighlightBrush(System.Drawing.Rectangle r)
		{
			return new LinearGradientBrush(r, JNSBB.a(this.lightColor, this.groupGradientColor, 0.95f), JNSBB.a(this.lightColor, this.groupGradientColor, 0.5f), 0f);
		}

		public System.Drawing.Brush CreateGroupFillBrush(System.Drawing.Rectangle r)
		{
			// Starts at groupFillColor and ends at a JNSBB.a mix with lightColor at 0.25.
			return new LinearGradientBrush(r, this.groupFillColor, JNSBB.a(this.lightColor, this.groupFillColor, 0.25f), 0f);
		}

		public System.Drawing.Brush TranslucentFillBrush
		{
			get
			{
				if (this.translucentFillBrush == null)
				{
					// FromArgb(192, color) replaces the color's own alpha with 192 of 255, about
					// 75 percent opacity. TranslucentTextBrush and GlyphBorderPen do the same with
					// their colors.
					this.translucentFillBrush = new SolidBrush(System.Drawing.Color.FromArgb(192, this.groupFillColor));
				}
				return this.translucentFillBrush;
			}
		}

		public System.Drawing.Brush TranslucentTextBrush
		{
			get
			{
				if (this.translucentTextBrush == null)
				{
					this.translucentTextBrush = new SolidBrush(System.Drawing.Color.FromArgb(192, this.groupTextColor));
				}
				return this.translucentTextBrush;
			}
		}

		public System.Drawing.Pen GlyphBorderPen
		{
			get
			{
				if (this.glyphBorderPen == null)
				{
					this.glyphBorderPen = new Pen(System.Drawing.Color.FromArgb(192, this.groupGradientColor), 1f);
				}
				return this.glyphBorderPen;
			}
		}

		/// <summary>
		/// Draws a circle inside r, shrunk by 2 pixels and cut to a square, then draws the up or
		/// down image recolored and centered over it. Always returns true.
		/// </summary>
		public bool DrawExpandGlyph(System.Drawing.Graphics g, System.Drawing.Rectangle r, bool collapse, bool expanded, bool colored)
		{
			r.Inflate(-2, -2);
			// The longer side is cut to match the shorter one at the same top-left. For example, a
			// 20x14 cell becomes 16x10 after the inset and then 10x10.
			if (r.Width != r.Height)
			{
				if (r.Width > r.Height)
				{
					r.Width = r.Height;
				}
				else
				{
					r.Height = r.Width;
				}
			}
			System.Drawing.Brush brush = this.TranslucentTextBrush;
			if (collapse)
			{
				brush = this.TranslucentFillBrush;
			}
			// Antialiasing is on only for the circle. It is then set to Default whatever g had
			// before, so the image and later drawing on g use Default smoothing.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.FillEllipse(brush, r);
			g.DrawEllipse(this.GlyphBorderPen, r);
			g.SmoothingMode = SmoothingMode.Default;
			// Shifts the image's centering box one pixel right and down from the circle.
			r.Offset(1, 1);
			System.Drawing.Image image;
			if (expanded)
			{
				image = this.upImage;
			}
			else
			{
				image = this.downImage;
			}
			System.Drawing.Color color;
			// If colored is true, the mark is always groupGradientColor. Otherwise the mark pairs
			// against the circle's fill: a collapse circle filled with groupFillColor gets a
			// groupTextColor mark, and the other circle gets the reverse.
			if (collapse)
			{
				if (colored)
				{
					color = this.groupGradientColor;
				}
				else
				{
					color = this.groupTextColor;
				}
			}
			else if (colored)
			{
				color = this.groupGradientColor;
			}
			else
			{
				color = this.groupFillColor;
			}
			if (image != null)
			{
				// Only pixels that are exactly Color.Black are remapped to the chosen color. All
				// other pixels are drawn unchanged.
				ImageAttributes imageAttributes = new ImageAttributes();
				ColorMap colorMap = new ColorMap();
				colorMap.NewColor = color;
				colorMap.OldColor = System.Drawing.Color.Black;
				ColorMap[] remapTable = new ColorMap[]
				{
					colorMap
				};
				imageAttributes.SetRemapTable(remapTable);
				// Centers the image at its own pixel size, and integer division rounds the offset
				// down. For example, a 9x5 image in a 10x10 box lands at offset (0,2).
				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(r.Left + (r.Width - image.Width) / 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
				g.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			}
			return true;
		}

		/// <summary>
		/// Uses the same black-to-clr remap and centering as the glyph image in DrawExpandGlyph.
		/// DrawHeader calls it for sort glyphs.
		/// </summary>
		public static void DrawRecoloredImage(System.Drawing.Graphics g, System.Drawing.Image image, System.Drawing.Rectangle r, System.Drawing.Color clr)
		{
			if (image != null)
			{
				ImageAttributes imageAttributes = new ImageAttributes();
				ColorMap colorMap = new ColorMap();
				colorMap.NewColor = clr;
				colorMap.OldColor = System.Drawing.Color.Black;
				ColorMap[] remapTable = new ColorMap[]
				{
					colorMap
				};
				imageAttributes.SetRemapTable(remapTable);
				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(r.Left + (r.Width - image.Width) / 2, r.Top + (r.Height - image.Height) / 2, image.Width, image.Height);
				g.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			}
		}

		/// <summary>
		/// The same top-to-bottom gradient as CreateHeaderBrush. DrawExpandButton disposes it after
		/// filling.
		/// </summary>
		private System.Drawing.Brush CreateButtonBrush(System.Drawing.Rectangle r)
		{
			System.Drawing.Brush result = new LinearGradientBrush(r, this.lightColor, this.faceColor, 90f);
			return result;
		}

		/// <summary>
		/// Fills r, draws a frame, then draws a horizontal bar. A vertical bar is added only when
		/// prevRowShown is false. Always returns true.
		/// </summary>
		public bool DrawExpandButton(System.Drawing.Graphics g, System.Drawing.Rectangle r, bool nextRowShown, bool prevRowShown)
		{
			System.Drawing.Rectangle rectangle = r;
			System.Drawing.Brush brush = this.CreateButtonBrush(r);
			g.FillRectangle(brush, r);
			brush.Dispose();
			// With nextRowShown, the only frame is drawn with the accent gradient pen through
			// JNSBB.a. Otherwise several nested frames are drawn, with r shrinking by one pixel
			// between them.
			if (nextRowShown)
			{
				brush = new LinearGradientBrush(r, JNSBB.a(this.lightColor, this.accentColorHint, 0.5f), JNSBB.a(System.Drawing.Color.Red, this.accentColorHint, 0.35f), 90f);
				System.Drawing.Pen pen = new Pen(brush);
				JNSBB.a(g, pen, r);
				pen.Dispose();
			}
			else
			{
				JNSBB.a(g, this.OuterBorderPen, r);
				// The SoftBorderPen lines stop one pixel short of each corner.
				g.DrawLine(this.SoftBorderPen, r.Left, r.Bottom - 2, r.Left, r.Top + 1);
				g.DrawLine(this.SoftBorderPen, r.Left + 1, r.Top, r.Right - 2, r.Top);
				g.DrawLine(this.SoftBorderPen, r.Left + 1, r.Bottom - 1, r.Right - 2, r.Bottom - 1);
				g.DrawLine(this.SoftBorderPen, r.Right - 1, r.Top + 1, r.Right - 1, r.Bottom - 2);
				r.Inflate(-1, -1);
				g.DrawLine(this.LightPen, r.Left, r.Bottom - 1, r.Left, r.Top);
				g.DrawLine(this.LightPen, r.Left, r.Top, r.Right - 1, r.Top);
				g.DrawLine(this.ShadowPen, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				g.DrawLine(this.ShadowPen, r.Right - 1, r.Top + 2, r.Right - 1, r.Bottom - 1);
				r.Inflate(-1, -1);
				g.DrawLine(this.LightShadowPen, r.Left + 1, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
				g.DrawLine(this.LightShadowPen, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 1);
			}
			// Uses the copy of r taken before the border insets. For a 13x13 button at (0,0), the
			// box becomes 8x8 at (2,2). The horizontal bar then runs at y=6 from x=2 to 10, and
			// the vertical bar at x=6 from y=2 to 10.
			rectangle.Inflate(-2, -2);
			rectangle.Width--;
			rectangle.Height--;
			g.DrawLine(System.Drawing.SystemPens.ControlText, rectangle.Left, rectangle.Top + rectangle.Height / 2, rectangle.Right, rectangle.Top + rectangle.Height / 2);
			if (!prevRowShown)
			{
				g.DrawLine(System.Drawing.SystemPens.ControlText, rectangle.Left + rectangle.Width / 2, rectangle.Top, rectangle.Left + rectangle.Width / 2, rectangle.Bottom);
			}
			return true;
		}
	}
}
