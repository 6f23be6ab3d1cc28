/*
 * Base painter that grid layout painters derive from, with virtual hooks that subclasses override.
 * PaintBackground fills the item rectangle with a brush from GetBackBrush and then draws the
 * style's background image on top. PaintForeground collects an optional image from the owner's
 * ImageList, the text, a string format, a brush and a font, and hands them all to one JNSBA.a
 * call. PaintAddornments draws 3D bevels on screen, or a single grid-line colored frame when
 * printing. PaintGridlines passes work to ajz when it is set. Calling a() runs OnDispose so
 * subclasses can release what they hold.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBJ
    {
        #region Fields
        /// <summary>
        /// The constructor never stores null here; a missing drawing style becomes a default JNSBH.
        /// </summary>
        protected JNSBH ajx;
        /// <summary>
        /// Supplies the image list, right-to-left setting, default font, printing state and print
        /// document. Only GetImage checks it for null.
        /// </summary>
        protected JNSBI ajy;

        /// <summary>
        /// Optional gridline painter; while it is null, PaintGridlines draws nothing.
        /// </summary>
        internal JNSCC ajz;
        /// <summary>
        /// Gates image drawing through ShouldDrawImage; true by default, and JNSBL clears it.
        /// </summary>
        internal bool aka;
        /// <summary>
        /// Gates text drawing through ShouldDrawText; true by default.
        /// </summary>
        internal bool b;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new row paint manager.
        /// </summary>
        internal JNSBJ(JNSBI owner, JNSBH drawingStyle)
        {
            // A null style is replaced so later reads of ajx.aju and ajx.ajv need no null checks.
            if (drawingStyle == null)
                drawingStyle = new JNSBH();
            this.ajx = drawingStyle;
            this.ajy = owner;

            this.aka = true;
            this.b = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs the OnDispose hook, which does nothing here; JNSBQ overrides it to dispose its
        /// expand and collapse images.
        /// </summary>
        internal void a()
        {
            this.OnDispose();
        }
        /// <summary>
        /// Disposes the instance.
        /// </summary>
        internal virtual void OnDispose()
        {}

        /// <summary>
        /// Return an image using the provided index.
        /// </summary>
        /// <param name="index">A zero-based index into the grid's ImageList.</param>
        /// <returns>The image or null</returns>
        internal Image GetImage(int index)
        {
            // Returns null when there is no owner, no image list, or the index is out of range;
            // for example -1, or Count itself, both give null.
            if (this.ajy != null)
            {
                System.Windows.Forms.ImageList images = this.ajy.GetImageList();
                if (images != null && index >= 0 && index < images.Images.Count)
                    return images.Images[index];
            }
            return null;
        }
        /// <summary>
        /// True for an empty or inverted rectangle, such as width 0 or height -3; every painter
        /// returns early on true.
        /// </summary>
        internal bool a(System.Drawing.Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0)
                return true;
            return false;
        }

        /// <summary>
        /// The fill comes before the background image so the image is drawn over it. The brush is
        /// created for each call and disposed here.
        /// </summary>
        internal virtual void PaintBackground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            Brush backBrush = this.GetBackBrush(rect, item, style, selected, focused);
            if (backBrush != null)
            {
                g.FillRectangle(backBrush, rect);
                backBrush.Dispose();
                backBrush = null;
            }
            this.PaintBackgroundImage(g, rect, style);
        }
        /// <summary>
        /// Returns the GDI background brush for this row..
        /// </summary>
        /// <param name="style">The row' formatting style</param>
        /// <returns></returns>
        internal virtual Brush GetBackBrush(Rectangle rect, JNSCK item, GridEXFormatStyle style, bool selected, bool focused)
        {
            // Subclasses replace this with gradient brushes; the caller disposes whatever is
            // returned.
            return style.b(rect);
        }

        internal virtual void PaintBackgroundImage(Graphics g, Rectangle rect, GridEXFormatStyle style)
        {
            // No image. Just return.
            if (style == null || style.BackgroundImage == null)
                return;
            // The same rectangle is given for both rectangle arguments, together with the style's
            // alpha and back-color alpha mode.
            JNSBA.a(g, style.BackgroundImage, style.BackgroundImageDrawMode, rect, rect,
                style.Alpha, style.BackColorAlphaMode);
        }

        /// <summary>
        /// When images are off, image stays null and imageIndex stays -1, so only text is drawn.
        /// </summary>
        internal virtual void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (this.a(rect))
                return;

            Image image = null;
            int imageIndex = -1;
            if (this.ShouldDrawImage())
            {
                image = item.a(this.ajy.GetImageList());
                imageIndex = item.ccs();
            }

            // The text keeps this default when ShouldDrawText returns false.
            string text = global::b.a("");
            if (this.ShouldDrawText())
                text = item.a();

            StringFormat format = this.GetStringFormat(item, style);
            Brush brush = this.GetForeBrush(style, selected, focused);
            Font font = this.GetFont(style);

            // Image and text go out in one call, using the style's image alignment and the
            // printing state, so their relative placement is decided inside JNSBA.a.
            JNSBA.a(g, brush, text, image, rect, style.ImageHorizontalAlignment, style.ImageVerticalAlignment,
                format, font, item.b(this.ajy.RightToLeft), imageIndex, this.ajy.GetImageList(), ajy.IsPrinting());

            // Only the brush is disposed here; the font reference is simply dropped.
            if (brush != null)
                brush.Dispose();
            font = null;
            brush = null;
        }

        internal virtual Font GetFont(GridEXFormatStyle style)
        {
            return style.cfu(this.ajy.DefaultFont);
        }

        internal virtual Brush GetForeBrush(GridEXFormatStyle style, bool selected, bool focused)
        {
            // A new brush is created on each call; PaintForeground disposes it after drawing.
            Brush brush = JNSBA.a(style.ForeColor, style.Alpha, style.ForeColorAlphaMode);

            return brush;
        }

        /// <summary>
        /// Adds the right-to-left flag when item.b reports right-to-left for the owner's setting;
        /// JNSBL overrides this and does not add it.
        /// </summary>
        internal virtual StringFormat GetStringFormat(JNSCK item, GridEXFormatStyle style)
        {
            StringFormat format = item.a(style);
            if (item.b(this.ajy.RightToLeft))
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            return format;
        }

        internal virtual bool ShouldDrawImage()
        {
            return this.aka;
        }

        internal virtual bool ShouldDrawText()
        {
            return this.b;
        }

        /// <summary>
        /// Shrinks the rectangle by the width of the 3D border. For (10,10,100,20), Raised gives
        /// (12,12,97,17), Sunken gives (11,11,97,17), the thin styles give (11,11,98,18), and any
        /// other appearance leaves it unchanged. item.c then makes a final adjustment.
        /// </summary>
        internal virtual Rectangle GetForegroundRect(Rectangle rect, JNSCK item, GridEXFormatStyle style)
        {
            Rectangle foreRect;
            switch (style.Appearance)
            {
                case Appearance.Raised: // 3D
                    foreRect = new Rectangle(rect.X + 2, rect.Y + 2, rect.Width - 3, rect.Height - 3);
                    break;
                case Appearance.RaisedLight: // 3D Thin
                case Appearance.SunkenLight: // 3D Thin
                    foreRect = Rectangle.Inflate(rect, -1, -1);
                    break;
                case Appearance.Sunken: // 3D
                    foreRect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
                    break;
                default: // Flat
                    foreRect = rect;
                    break;
            }
            foreRect = item.c(foreRect, item.b(this.ajy.RightToLeft));
            return foreRect;
        }

        internal virtual void PaintAddornments(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect)
        {
            // When printing, any non-flat appearance becomes a plain frame. The rectangle grows by
            // one pixel up and left, so (10,10,100,20) becomes (9,9,101,21) and the right and
            // bottom edges stay where they were.
            if (this.ajy.IsPrinting())
            {
                if (style.Appearance != Appearance.Flat && style.Appearance != Appearance.None)
                {
                    rect = new Rectangle(rect.X - 1, rect.Y - 1, rect.Width + 1, rect.Height + 1);
                    Pen pen = new Pen(this.ajy.PrintDocument.GridEX.GridLineColor);
                    JNSBA.a(g, pen, rect);
                    pen.Dispose();
                }
            }
            else
                PaintAddornments(g, rect, style.Appearance, style.i());
        }

        internal virtual void PaintGridlines(Graphics g, JNSCK item, Rectangle rect)
        {
            if (this.ajz != null)
            {
                // Both the gridlines and ajz.a are drawn for the same item and rectangle.
                ajz.PaintGridlines(g, item, rect, this.ajy.RightToLeft);
                ajz.a(g, item, rect);
            }
        }
        /// <summary>
        /// Draws the image with black pixels remapped to maskColor, centered in rect. When the
        /// leftover space is odd it is pushed one pixel right or down: a 16-pixel image in a
        /// 21-pixel width gives (21-16)/2 = 2, plus 1, which is 3.
        /// </summary>
        internal static void PaintImage(Graphics graphics, Image image, Rectangle rect, Color maskColor, bool rightAligned)
        {
            System.Drawing.Imaging.ColorMap imageMap;
            System.Drawing.Imaging.ColorMap[] imageMaps;

            // A null image draws nothing.
            if (image == null)
                return;

            ImageAttributes attrs = new ImageAttributes();

            imageMap = new System.Drawing.Imaging.ColorMap();
            imageMap.NewColor = maskColor;
            imageMap.OldColor = Color.Black;
            imageMaps = new System.Drawing.Imaging.ColorMap[] { imageMap };
            attrs.SetRemapTable(imageMaps);

            Rectangle imageRect = new Rectangle(
                rect.Left + (rect.Width - image.Width) / 2,
                rect.Top + (rect.Height - image.Height) / 2,
                image.Width,
                image.Height);
            if ((rect.Width - image.Width) % 2 != 0)
                imageRect.X += 1;
            if ((rect.Height - image.Height) % 2 != 0)
                imageRect.Y += 1;

            // For right alignment, X moves to the right edge and the width is negated, so GDI+
            // draws the image mirrored over the same area.
            if (rightAligned == true)
            {
                imageRect.X = imageRect.Right;
                imageRect.Width = -imageRect.Width;
                graphics.DrawImage(image, imageRect,
                   0, 0, image.Width, image.Height,
                   GraphicsUnit.Pixel, attrs);
            }
            else
            {
                graphics.DrawImage(image, imageRect,
                   0, 0, image.Width, image.Height,
                   GraphicsUnit.Pixel, attrs);
            }
            attrs.Dispose();
        }
        /// <summary>
        /// Paints the 3D borders around cells using the various 3d appearances
        /// </summary>
        /// <param name="g"></param>
        /// <param name="appearance"></param>
        internal static void PaintAddornments(Graphics g, Rectangle r, Appearance appearance, Color cellBackColor)
        {
            Pen topLeft;
            Pen botRight;

            if (appearance == Appearance.Flat ||
                appearance == Appearance.None)  // Typically, no 3D effects for none or flat
                return;

            topLeft = null;
            botRight = null;

            bool colorIsSystemColor = false;

            // Only exact equality with these two system colors counts. A Color with the same ARGB
            // value that did not come from SystemColors compares unequal in .NET and takes the
            // derived-pen path.
            if (cellBackColor == SystemColors.Control ||
                cellBackColor == SystemColors.Window)
                colorIsSystemColor = true;

            switch (appearance)
            {
                case Appearance.Raised:
                case Appearance.RaisedLight:
                    // System colors use shared SystemPens; other colors get a new pen whose color
                    // JNSBA.a derives from white and the cell color.
                    if (colorIsSystemColor)
                        topLeft = SystemPens.ControlLightLight;
                    else
                        topLeft = new Pen(JNSBA.a(Color.White, cellBackColor, 0.75f));
                    break;
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                    if (colorIsSystemColor)
                        topLeft = SystemPens.ControlDark;
                    else
                        topLeft = new Pen(JNSBA.a(cellBackColor, Color.Black, 0.5f));
                    break;
            }
            // Bottom and right use Bottom - 1 and Right - 1, the last pixel row and column inside
            // r, so the bevel stays within r.
            g.DrawLine(topLeft, r.Left, r.Bottom - 1, r.Left, r.Top);
            g.DrawLine(topLeft, r.Left, r.Top, r.Right - 1, r.Top);

            if (!colorIsSystemColor)
                // System pens can not be disposed of.
                topLeft.Dispose();

            // RaisedLight pairs a light top-left with only a mid-dark bottom-right, while Raised
            // uses the darker pen; this is the thin versus full 3D difference.
            switch (appearance)
            {
                case Appearance.Raised:
                    if (colorIsSystemColor)
                        botRight = SystemPens.ControlDarkDark;
                    else
                        botRight = new Pen(JNSBA.a(Color.Black, cellBackColor, 0.75f));
                    break;
                case Appearance.RaisedLight:
                    if (colorIsSystemColor)
                        botRight = SystemPens.ControlDark;
                    else
                        botRight = new Pen(JNSBA.a(cellBackColor, Color.Black, 0.5f));
                    break;
                case Appearance.Sunken:
                case Appearance.SunkenLight:
                    if (colorIsSystemColor)
                        botRight = SystemPens.ControlLightLight;
                    else
                        botRight = new Pen(JNSBA.a(Color.White, cellBackColor, 0.75f));
                    break;
            }
            g.DrawLine(botRight, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
            g.DrawLine(botRight, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

            if (!colorIsSystemColor)
                // System pens can not be disposed of.
                botRight.Dispose();

            // For full 3D, r shrinks by one pixel on each side, so (0,0,20,20) becomes
            // (1,1,18,18), and the inner ring is drawn there in softer tones.
            if (appearance == Appearance.Raised || appearance == Appearance.Sunken)
            {
                // If 3D was used, we need some extra work.  Otherwise, we can abandon here.
                r.Inflate(-1, -1);

                if (appearance == Appearance.Raised)
                {
                    if (colorIsSystemColor)
                        topLeft = SystemPens.ControlLight;
                    else
                        topLeft = new Pen(cellBackColor);
                }
                else
                {
                    if (colorIsSystemColor)
                        topLeft = SystemPens.ControlDarkDark;
                    else
                        topLeft = new Pen(JNSBA.a(Color.Black, cellBackColor, 0.75f));
                }
                g.DrawLine(topLeft, r.Left, r.Bottom - 1, r.Left, r.Top);
                g.DrawLine(topLeft, r.Left, r.Top, r.Right - 1, r.Top);

                if (!colorIsSystemColor)
                    // System pens can not be disposed of.
                    topLeft.Dispose();

                if (appearance == Appearance.Raised)
                {
                    if (colorIsSystemColor == true)
                        botRight = SystemPens.ControlDark;
                    else
                        botRight = new Pen(JNSBA.a(Color.Black, cellBackColor, 0.5f));
                }
                else
                {
                    if (colorIsSystemColor)
                        botRight = SystemPens.ControlLight;
                    else
                        botRight = new Pen(cellBackColor);
                }
                g.DrawLine(botRight, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
                g.DrawLine(botRight, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);

                if (!colorIsSystemColor)
                    // System pens can not be disposed of.
                    botRight.Dispose();
            }
        }
        #endregion
    }
}
