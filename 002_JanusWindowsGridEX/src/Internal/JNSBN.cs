/*
 * Painter that draws no gridlines. For VisualStyle.Office2003 it fills a vertical (90°) gradient
 * between the GroupByBoxInfo colors of the color table and draws no background image. When ajv is
 * set it uses a horizontal (0°) gradient of the same colors and also skips the background image.
 * Otherwise the base brush and background image are used.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBN : JNSBJ
    {
        #region Constructors

        /// <summary>
        /// Initializes a new JNSBN instance.
        /// </summary>
        internal JNSBN(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {           
        }
        #endregion

        #region Methods

        internal override void PaintGridlines(Graphics g, JNSCK item, Rectangle rect)
        {            
        }

        internal override Brush GetBackBrush(Rectangle rect, JNSCK item, GridEXFormatStyle style, bool selected, bool focused)
        {
            if (this.ajx.aju == VisualStyle.Office2003)
            {
                // The brush bounds are one pixel larger on each side than the filled area:
                // (0,0,100,20) becomes (-1,-1,102,22).
                rect.Inflate(1, 1);
                System.Drawing.Drawing2D.LinearGradientBrush br = new LinearGradientBrush(
                    rect, this.ajx.a().a(GridColors.GroupByBoxInfo), this.ajx.a().a(GridColors.GroupByBoxInfoGradient), 90f);
                return br;
            }
            else
                if (this.ajx.ajv)
                {
                    rect.Inflate(1, 1);
                    System.Drawing.Drawing2D.LinearGradientBrush br = new LinearGradientBrush(
                        rect, this.ajx.a().a(GridColors.GroupByBoxInfo), this.ajx.a().a(GridColors.GroupByBoxInfoGradient), 0f);
                    return br;
                }
            return base.GetBackBrush(rect, item, style, selected, focused);
        }
        internal override void PaintBackground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            // The Office2003 path fills with GetBackBrush directly and never calls
            // PaintBackgroundImage.
            if (this.ajx.aju == VisualStyle.Office2003)
            {
                Brush backBrush = GetBackBrush(rect, item, style, selected, focused);
                if (backBrush != null)
                {
                    g.FillRectangle(backBrush, rect);
                    backBrush.Dispose();
                    backBrush = null;
                }
            }
            else
                base.PaintBackground(g, item, style, rect, selected, focused);
        }
        /// <summary>
        /// Paints the background image unless the gradient style is used.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rect"></param>
        /// <param name="style"></param>
        internal override void PaintBackgroundImage(Graphics g, Rectangle rect, GridEXFormatStyle style)
        {
            // No background image for this row
            if (this.ajx.ajv)
                return;
            // Print background normally.
            base.PaintBackgroundImage(g, rect, style);
        }
        #endregion
    }
}
