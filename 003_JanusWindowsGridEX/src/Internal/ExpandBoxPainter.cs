/*
 * Paints the expand/collapse glyph for hierarchical grid rows on top of the tree lines that the
 * TreeLinePainter base draws. PaintForeground first resolves the grid's
 * HierarchicalExpandBoxStyle, mapping UseVisualStyle to Arrows or Classic according to the visual
 * style. It then paints the tree lines and draws at most one glyph: a custom grid image, an arrow
 * from PaintArrow, a prebuilt bitmap from CreateExpandBoxImage, or a plus/minus box drawn in
 * place. The two bitmaps are built once in the constructor for themed or Office drawing styles and
 * released in OnDispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	internal class ExpandBoxPainter : TreeLinePainter
	{
		/// <summary>
		/// Prebuilt 14x14 bitmaps that exist only for themed or Office drawing styles; otherwise
		/// they stay null, and PaintForeground checks for null before drawing them.
		/// </summary>
		private Image collapsedImage;
		private Image expandedImage;

		/// <summary>
		/// Releases both bitmaps, then lets the base release its cached tree-line pen.
		/// </summary>
		internal override void OnDispose()
		{
			if (this.collapsedImage != null)
				this.collapsedImage.Dispose();
			if (this.expandedImage != null)
				this.expandedImage.Dispose();
			base.OnDispose();
		}

		internal ExpandBoxPainter(IRenderContext owner, DrawingStyle drawingStyle, Color treelineColor, bool treelines) : base(owner, drawingStyle, treelineColor, treelines)
		{
			// The bitmaps are built once per painter instead of on every paint; other styles leave
			// both fields null.
			if (ds.UseThemes || ds.IsOfficeStyle)
			{
				this.collapsedImage = ExpandBoxPainter.CreateExpandBoxImage(ds, false);
				this.expandedImage = ExpandBoxPainter.CreateExpandBoxImage(ds, true);
			}
		}

		/// <summary>
		/// Hot items are handed to ExpandBoxHotArrow. Otherwise the arrow is drawn in an 8x8 box
		/// centred in rect and raised one pixel.
		/// </summary>
		internal static void PaintArrow(Graphics g, Rectangle rect, bool expanded, bool hot)
		{
			if (hot)
			{
				if (!expanded)
					ExpandBoxHotArrow.a(g, rect);
				else
					ExpandBoxHotArrow.b(g, rect);
			}
			else
			{
				Rectangle R = new Rectangle(0, 0, 8, 8);
				R.X = rect.X + (rect.Width - R.Width) / 2;
				// For rect (0,0,16,16), R becomes (4,3,8,8).
				R.Y = rect.Y + (rect.Height - R.Height) / 2 - 1;
				rect = R;
				GraphicsPath path = new GraphicsPath();
				if (!expanded)
				{
					path.StartFigure();
					// The collapsed arrow is a grey triangle outline pointing right; with
					// R=(4,3,8,8) its corners are (4,3), (8,7) and (4,11).
					path.AddLine(new Point(rect.X, rect.Y), new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
					path.AddLine(new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2), new Point(rect.X, rect.Bottom));
					path.AddLine(new Point(rect.X, rect.Bottom), new Point(rect.X, rect.Y));
					path.CloseFigure();
					// The caller's smoothing mode is saved here and restored after drawing, so the
					// Graphics is left as it was found.
					SmoothingMode oldSmoothingMode = g.SmoothingMode;
					if (!hot)
					{
						g.SmoothingMode = SmoothingMode.AntiAlias;
						g.DrawPath(Pens.Gray, path);
					}
					else
					{
						g.SmoothingMode = SmoothingMode.HighQuality;
						Pen pen = new Pen(Color.Orange, 1.5f);
						g.DrawPath(pen, path);
						pen.Dispose();
						g.SmoothingMode = SmoothingMode.AntiAlias;
					}
					g.SmoothingMode = oldSmoothingMode;
				}
				else
				{
					// The expanded arrow is moved up one more pixel; with R=(4,3,8,8) this gives
					// Y=2 and Bottom=10, so the filled dark triangle has corners (3,10), (9,10)
					// and (9,4).
					rect.Y -= 1;
					path.StartFigure();
					path.AddLine(new Point(rect.X, rect.Bottom), new Point(rect.X + rect.Width / 2 + 1, rect.Bottom));
					path.AddLine(new Point(rect.X + rect.Width / 2 + 1, rect.Bottom), new Point(rect.X + rect.Width / 2 + 1, rect.Y + rect.Height / 2 - 1));
					path.AddLine(new Point(rect.X + rect.Width / 2 + 1, rect.Y + rect.Height / 2 - 1), new Point(rect.X, rect.Bottom));
					path.CloseFigure();
					SmoothingMode oldSmoothingMode = g.SmoothingMode;
					g.SmoothingMode = SmoothingMode.AntiAlias;
					Point[] points = new Point[]{
						new Point(rect.X-1, rect.Bottom),
						new Point(rect.X+rect.Width/2+1, rect.Bottom),
						new Point(rect.X+rect.Width/2+1, rect.Y+rect.Height/2-2)};
					Brush b = new SolidBrush(Color.FromArgb(80, 80, 80));
					g.FillPolygon(b, points);
					b.Dispose();
					b = null;
					// The black outline traces points just inside the filled triangle and is drawn
					// after the fill so it stays on top.
					points = new Point[]{
								   new Point(rect.X+1, rect.Bottom),
								   new Point(rect.X+rect.Width/2, rect.Bottom),
								   new Point(rect.X+rect.Width/2+1, rect.Bottom-1),
								   new Point(rect.X+rect.Width/2+1, rect.Y+rect.Height/2),
								   new Point(rect.X+rect.Width/2, rect.Y+rect.Height/2),
								   new Point(rect.X+1, rect.Bottom-1)};
					g.DrawPolygon(Pens.Black, points);
					g.SmoothingMode = oldSmoothingMode;
				}
				path.Dispose();
			}
		}

		/// <summary>
		/// Fills an 11x11 box at (1,1) in a transparent 14x14 bitmap with a diagonal gradient from
		/// white to the HeaderBorder colour. The blend keeps the first 30% of the gradient close to
		/// white.
		/// </summary>
		internal static Image CreateExpandBoxImage(DrawingStyle drawingStyle, bool expanded)
		{
			Bitmap bmp = new Bitmap(14, 14);
			Graphics g = Graphics.FromImage(bmp);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			g.Clear(Color.Transparent);
			Rectangle R = new Rectangle(1, 1, 11, 11);
			LinearGradientBrush b = new LinearGradientBrush(R, Color.White, drawingStyle.ColorTable.GetColor(GridColors.HeaderBorder), LinearGradientMode.ForwardDiagonal);
			Blend blend = new Blend(3);
			blend.Positions = new float[] { 0.0f, 0.3f, 1.0f };
			blend.Factors = new float[] { 0.0f, 0.1f, 1.0f };
			b.Blend = blend;
			g.FillRectangle(b, R);
			b.Dispose();
			Pen pen = new Pen(JNSCK.Blend(drawingStyle.ColorTable.GetColor(GridColors.Header), Color.White, 0.5f));
			JNSCK.DrawBackground(g, pen, R);
			pen.Dispose();
			// A lighter mix of ControlBorder goes on the left and top edges and a darker mix on
			// the right and bottom edges. Each line stops one pixel short of the corners.
			pen = new Pen(JNSCK.Blend(drawingStyle.ColorTable.GetColor(GridColors.ControlBorder), Color.White, 0.75f));
			g.DrawLine(pen, R.X, R.Y + 1, R.X, R.Bottom - 2);
			g.DrawLine(pen, R.X + 1, R.Y, R.Right - 2, R.Y);
			pen.Dispose();
			pen = new Pen(JNSCK.Blend(drawingStyle.ColorTable.GetColor(GridColors.ControlBorder), Color.Black, 0.75f));
			g.DrawLine(pen, R.Right - 1, R.Y + 1, R.Right - 1, R.Bottom - 2);
			g.DrawLine(pen, R.X + 1, R.Bottom - 1, R.Right - 2, R.Bottom - 1);
			// Shrinking by 3 on each side and then by 1 leaves a 4x4 area at (4,4). The horizontal
			// bar is drawn at y=6 from x=4 to 8, and the vertical bar at x=6 is added only when
			// the row is collapsed, giving a plus when collapsed and a minus when expanded.
			R.Inflate(-3, -3);
			R.Width -= 1;
			R.Height -= 1;
			g.DrawLine(pen, R.X, R.Y + R.Height / 2, R.Right, R.Y + R.Height / 2);
			if (!expanded)
			{
				g.DrawLine(pen, R.X + R.Width / 2, R.Y, R.X + R.Width / 2, R.Bottom);
			}
			pen.Dispose();
			g.Dispose();
			return bmp;
		}

		/// <summary>
		/// Paints the foreground.
		/// </summary>
		/// <param name="g">Graphics device.</param>
		/// <param name="item">Layout item (column header)</param>
		/// <param name="style">Computed format style for painting.</param>
		/// <param name="rect">Layout item rectangle.</param>
		/// <param name="selected">Item is selected.</param>
		/// <param name="focused">GridEX has focus.</param>
		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// Nothing is painted when ZeroSize reports the rect.
			if (this.ZeroSize(rect))
				return;

			GridEX gridEX = item.LayoutRow.GridEXRow.GridEX;
			ExpandBoxStyle expandBoxStyle = ExpandBoxStyle.Classic;
			Image expandGlyph = null;
			Image collapseGlyph = null;
			if (gridEX != null)
			{
				// UseVisualStyle becomes Arrows for VS2010 and Office2010 and Classic for every
				// other visual style. Without a GridEX, the style stays Classic.
				expandBoxStyle = gridEX.HierarchicalExpandBoxStyle;
				if (expandBoxStyle == ExpandBoxStyle.UseVisualStyle)
				{
					switch (ds.VisualStyle)
					{
						case VisualStyle.VS2010:
						case VisualStyle.Office2010:
							expandBoxStyle = ExpandBoxStyle.Arrows;
							break;
						case VisualStyle.Standard:
						case VisualStyle.Office2003:
						case VisualStyle.Office2007:
						default:
							expandBoxStyle = ExpandBoxStyle.Classic;
							break;
					}
				}

				if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph)
				{
					// The names cross over here: an expanded row shows TreeCollapseGlyph and a
					// collapsed row shows TreeExpandGlyph.
					collapseGlyph = gridEX.TreeExpandGlyph;
					expandGlyph = gridEX.TreeCollapseGlyph;
				}
			}

			// Tree lines are drawn before the glyph so the glyph covers their ends. PaintTreeLines
			// draws nothing for the Arrows style or for SelfReferencingExpandBox items.
			this.PaintTreeLines(g, item, rect, Rectangle.Empty, expandBoxStyle);

			// Paint Icon
			if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph && expandGlyph != null && item.LayoutRow.GridEXRow.Expanded)
			{
				// A glyph that fits is centred at its natural size; otherwise it is stretched to
				// fill rect, so a 16x16 glyph in a 12x20 rect gets scaled.
				if (rect.Width >= expandGlyph.Width && rect.Height >= expandGlyph.Height)
				{
					Rectangle rectangle = new Rectangle(rect.X + (rect.Width - expandGlyph.Width) / 2, rect.Y + (rect.Height - expandGlyph.Height) / 2, expandGlyph.Width, expandGlyph.Height);
					g.DrawImageUnscaled(expandGlyph, rectangle);
				}
				else
					g.DrawImage(expandGlyph, rect);
				return;
			}

			// If the custom-glyph style has no image for the row's current state, control falls
			// through to the box drawing below, because the style is not Arrows.
			if (expandBoxStyle == ExpandBoxStyle.UseCustomGlyph && collapseGlyph != null && !item.LayoutRow.GridEXRow.Expanded)
			{
				if (rect.Width >= collapseGlyph.Width && rect.Height >= collapseGlyph.Height)
				{
					Rectangle rectangle = new Rectangle(rect.X + (rect.Width - collapseGlyph.Width) / 2, rect.Y + (rect.Height - collapseGlyph.Height) / 2, collapseGlyph.Width, collapseGlyph.Height);
					g.DrawImageUnscaled(collapseGlyph, rectangle);
				}
				else
					g.DrawImage(collapseGlyph, rect);
				return;
			}

			if (expandBoxStyle == ExpandBoxStyle.Arrows)
			{
				ExpandBoxPainter.PaintArrow(g, rect, item.LayoutRow.GridEXRow.Expanded, item.Hot);
				return;
			}

			// Themed or Office styles draw the prebuilt bitmap centred and unscaled; in a 20x20
			// rect it lands at offset (3,3).
			if (ds.IsOfficeStyle || ds.UseThemes)
			{
				Image img = null;
				if (item.LayoutRow.GridEXRow.Expanded)
					img = this.expandedImage;
				else
					img = this.collapsedImage;

				if (img != null)
				{
					Rectangle rectangle = new Rectangle(rect.X + (rect.Width - img.Width) / 2, rect.Y + (rect.Height - img.Height) / 2, img.Width, img.Height);
					g.DrawImageUnscaled(img, rectangle);
				}
			}
			else
			{
				if (ds.UseThemes)
				{
					this.PaintThemedGlyph(g, rect, item.LayoutRow.GridEXRow.Expanded);
				}
				else
				{
					bool _expanded = item.LayoutRow.GridEXRow.Expanded;
					// When printing with PrintCollapsedRows set, the box is drawn as expanded (a
					// minus) whatever the row's state.
					if (owner.IsPrinting() && owner.PrintDocument.PrintCollapsedRows)
						_expanded = true;

					// The 9x9 box is centred and shifted one pixel right and down; for rect
					// (0,0,16,16) it becomes (4,4,9,9), and the inner 4x4 area at (6,6) puts both
					// bars through (8,8).
					Rectangle r = new Rectangle(0, 0, 9, 9);
					r.X = rect.X + (rect.Width - r.Width) / 2 + 1;
					r.Y = rect.Y + (rect.Height - r.Height) / 2 + 1;
					rect = r;
					// The box is filled with the Window colour first, hiding any tree line behind
					// it, before its outline is drawn in treeLineColor.
					g.FillRectangle(SystemBrushes.Window, rect);
					Pen pen = new Pen(treeLineColor);
					JNSCK.DrawBackground(g, pen, rect);
					pen.Dispose();
					rect.Inflate(-2, -2);
					rect.Width -= 1;
					rect.Height -= 1;
					g.DrawLine(SystemPens.WindowText, rect.X, rect.Y + rect.Height / 2, rect.Right, rect.Y + rect.Height / 2);
					if (!_expanded)
					{
						g.DrawLine(SystemPens.WindowText, rect.X + rect.Width / 2, rect.Y, rect.X + rect.Width / 2, rect.Bottom);
					}
				}
			}
		}

		/// <summary>
		/// Selects the TreeView Opened or Closed element through JNSFC.SetElement and returns
		/// without drawing when that call fails. Otherwise it draws over rect with JNSFC.renderer.
		/// </summary>
		private void PaintThemedGlyph(Graphics g, Rectangle rect, bool expanded)
		{
			if (expanded)
			{
				if (!JNSFC.SetElement(System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened))
					return;
			}
			else if (!JNSFC.SetElement(System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed))
				return;

			JNSFC.renderer.DrawBackground(g, rect);
		}
	} 
}
