using System.Windows.Forms;
using System.Drawing;


namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBK : JNSBJ
    {
        #region Constructors

        /// <summary>
        /// Initializes a new row paint manager.
        /// </summary>
        internal JNSBK(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Paints the foreground area of the row.
        /// </summary>
        /// <param name="g">The GDI graphics.</param>
        /// <param name="item">The accessor to the foreground content.</param>
        /// <param name="style">The row formating style.</param>
        /// <param name="rect">The rectangle where the foreground is painted.</param>
        internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            object value = item.a();
            Bitmap image = null;

            if (!JNSBA.cas(value))
            {
                Image img = (Image)value;
                if (img != null)
                {
                    if (item.ana.BoundImageSize.IsEmpty)
                        image = new Bitmap(img);
                    else
                        image = new Bitmap(img, item.ana.BoundImageSize);

                    if (!item.ana.BoundImageMaskColor.IsEmpty)
                        image.MakeTransparent(item.ana.BoundImageMaskColor);

                    img = image;
                }

                JNSBA.a(g, (Brush)null, global::b.a(""), img, rect, style.ImageHorizontalAlignment, style.ImageVerticalAlignment,
                    (StringFormat)null, (Font)null, item.b(this.ajy.RightToLeft), -1, (ImageList)null, this.ajy.IsPrinting());

                if (image != null)
                    image.Dispose();
            }
        }
        #endregion
    }
}
