/*
 * Draws a cell whose value is an image. The value from cell.q() is copied into a temporary bitmap,
 * which may be resized to the column's BoundImageSize and given a transparent mask color. The copy
 * is then passed to Janusu.a, aligned by the format style, and disposed after drawing.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Draws cells whose value is an image.
    /// </summary>
    internal class Janusg : Janusi
    {
        internal Janusg(Janusq owner, Janusae layout) : base(owner, layout)
        {
        }

        /// <summary>
        /// Draws the image held by the cell, resized and masked as the column asks.
        /// </summary>
        /// <param name="graphics">Graphics object in which the cell's contents should be drawn.</param>
        /// <param name="cell">Cell whose content should be drawn.</param>
        /// <param name="formatStyle">The format style to use to configure the cell's appearance.</param>
        /// <param name="bounds">Region in which to draw the cell's content</param>
        internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds, bool selected, bool focused)
        {
            if (a(bounds))
            {
                return;
            }
            object obj2 = cell.q();
            Bitmap bitmap = null;
            if (!Janusu.b(obj2))
            {
                Image image = (Image) obj2;
                if (image != null)
                {
                    // An empty BoundImageSize keeps the image's own size; otherwise a 32x32 image
                    // with a 16x16 setting is scaled to 16x16. In both cases a new bitmap is
                    // created, so MakeTransparent below changes only the copy and never the cell's
                    // value.
                    if (cell.agp.BoundImageSize.IsEmpty)
                    {
                        bitmap = new Bitmap(image);
                    }
                    else
                    {
                        bitmap = new Bitmap(image, cell.agp.BoundImageSize);
                    }
                    if (!cell.agp.BoundImageMaskColor.IsEmpty)
                    {
                        bitmap.MakeTransparent(cell.agp.BoundImageMaskColor);
                    }
                    image = bitmap;
                }
                // A null image still reaches this call. The copy is disposed right after drawing
                // because nothing else holds a reference to it.
                Janusu.a(graphics, null, "", image, bounds, formatStyle.ImageHorizontalAlignment, formatStyle.ImageVerticalAlignment, null, null, ady.a(), -1, null, ady.b());
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }
    }
}
