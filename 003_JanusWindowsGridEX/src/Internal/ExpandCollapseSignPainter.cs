/*
 * Draws the expand/collapse sign in a card caption. The sign is a square image area sized from the
 * item's height, with an optional hot or themed backdrop, and one of two resource images drawn
 * with a foreground colour taken from the style or the drawing style's card caption colours. The
 * background is never painted. All the work happens in PaintForeground, and PaintCaptionCircle
 * supplies the round backdrop for the themed Standard visual style.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX;
using Janus.Windows.Common;


namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// LayoutItem expand collapse sign painter.
	/// </summary>
	internal class ExpandCollapseSignPainter : Painter
	{
		/// <summary>
		/// LayoutItem expand collapse sign painter.
		/// </summary>
		/// <param name="owner">Owner.</param>
		/// <param name="drawingStyle">Drawing style.</param>
		internal ExpandCollapseSignPainter(IRenderContext owner, DrawingStyle drawingStyle) : base(owner, drawingStyle)
		{
		}

		/// <summary>
		/// Paints the background.
		/// </summary>
		/// <param name="g">Graphic device.</param>
		/// <param name="item">Layout item (column header).</param>
		/// <param name="style">Computed format style for painting.</param>
		/// <param name="rect">Layout item rectangle.</param>
		/// <param name="selected">Item is selected.</param>
		/// <param name="focused">GridEX has focus.</param>
		internal override void PaintBackground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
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
			if (this.ZeroSize(rect))
				return;

			// The image area is a square with side rect.Height-4, centred in rect; for rect
			// (0,0,40,18) it becomes (13,2,14,14).
			Rectangle imageRectangle = new Rectangle(0, 0, rect.Height - 4, rect.Height - 4);
			imageRectangle.X = rect.X + (rect.Width - imageRectangle.Width) / 2;
			imageRectangle.Y = rect.Y + (rect.Height - imageRectangle.Height) / 2;
			Color foreColor = style.GetForeColor();
			// In the Standard visual style, themed drawing adds the caption circle and picks
			// caption colours. A hot unselected item gets CardCaptionText at alpha 124, and a hot
			// selected item gets CardCaptionGradient. Unthemed hot items get a raised frame
			// instead, and the image area shrinks by one pixel so it sits inside that frame.
			if (ds.VisualStyle == VisualStyle.Standard)
			{
				if (ds.UseThemes)
				{
					this.PaintCaptionCircle(g, rect, selected);
					if (selected)
					{
						if (item.Hot)
							foreColor = ds.ColorTable.GetColor(GridColors.CardCaptionGradient);
						else
							foreColor = ds.ColorTable.GetColor(GridColors.SelectedCardCaptionText);
					}
					else
					{
						if (item.Hot)
							foreColor = Color.FromArgb(124, ds.ColorTable.GetColor(GridColors.CardCaptionText));
						else
							foreColor = ds.ColorTable.GetColor(GridColors.CardCaptionText);
					}
				}
				else if (item.Hot)
				{
					Painter.DrawAppearance(g, imageRectangle, Appearance.RaisedLight, style.GetBackColor());
					imageRectangle.Inflate(-1,-1);
				}
			}
			else if (item.Hot)
			{
				foreColor = Color.Black;
				Brush brush = new LinearGradientBrush(Rectangle.Inflate(imageRectangle, 0, 1), ds.ColorTable.GetColor(GridColors.HotElement), ds.ColorTable.GetColor(GridColors.HotElementGradient), 90);
				g.FillRectangle(brush, imageRectangle);
				brush.Dispose();
				if (ds.VisualStyle != VisualStyle.Office2007)
				{
					Pen pen = new Pen(ds.ColorTable.GetColor(GridColors.HotElementBorder));
					JNSCK.DrawBackground(g, pen, imageRectangle);
					pen.Dispose();
				}
			}
			else if (ds.UseThemes)
			{
				if (selected)
					foreColor = ds.ColorTable.GetColor(GridColors.SelectedCardCaptionText);
				else
					foreColor = ds.ColorTable.GetColor(GridColors.CardCaptionText);
			}

			// The image is chosen from the card's expanded state, read from the underlying Janus
			// row: Image03 when it is not expanded and Image04 when it is.
			bool isFilter = Data.JanusRowHelper.GetRowState(item.LayoutRow.GridEXRow.GetJanusRow()).IsCardExpanded();
			if (!isFilter)
			{
				Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image03, Color.Magenta), imageRectangle, foreColor, false, ImageHorizontalAlignment.Center, owner.RightToLeft);
			}
			else
			{
				Painter.DrawImage(g, JNSCK.FillImageBackground(GridImageResources.Image04, Color.Magenta), imageRectangle, foreColor, false, ImageHorizontalAlignment.Center, owner.RightToLeft);
			}
		}

		/// <summary>
		/// Shrinks rect by 2 on each side and by one more pixel in height, then squares it to the
		/// smaller side; rect (0,0,40,18) becomes (2,2,13,13). The circle is filled at alpha 192
		/// and outlined at alpha 124, using colours that depend on whether the item is selected.
		/// </summary>
		private void PaintCaptionCircle(Graphics g, Rectangle rect, bool selected)
		{
			rect.Inflate(-2, -2);
			rect.Height -= 1;
			if (rect.Width != rect.Height)
			{
				if (rect.Width > rect.Height)
					rect.Width = rect.Height;
				else
					rect.Height = rect.Width;
			}
			Brush brush;
			Pen pen;
			if (selected)
			{
				brush = new SolidBrush(Color.FromArgb(192, ds.ColorTable.GetColor(GridColors.SelectedCardCaption)));
				pen = new Pen(Color.FromArgb(124, ds.ColorTable.GetColor(GridColors.CardCaption)));
			}
			else
			{
				brush = new SolidBrush(Color.FromArgb(192, ds.ColorTable.GetColor(GridColors.CardCaption)));
				pen = new Pen(Color.FromArgb(124, ds.ColorTable.GetColor(GridColors.CardCaptionText)));
			}
			// The ellipse is drawn anti-aliased, and the smoothing mode is then set to Default.
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.FillEllipse(brush, rect);
			g.DrawEllipse(pen, rect);
			g.SmoothingMode = SmoothingMode.Default;
			pen.Dispose();
			brush.Dispose();
		}
	}
}
