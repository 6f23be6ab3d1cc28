namespace Janus.Windows.EditControls
{
    using System;
    using System.Drawing;
    using Janus.Windows.UI;

    public partial class UIGroupBox
    {
        // Space between the frame's corner and the header, between image and text, and around the header
        // in the frame's gap.
        private const int HeaderIndent = 8;
        private const int HeaderImageSpacing = 3;
        private const int HeaderGapPadding = 2;

        /// <summary>
        /// Lays out the header on the frame's top line: the image and the text, measured with the style's
        /// font and placed by the text alignment (Near, Center or Far) and the image alignment (before or
        /// after the text); textGapBounds is the part of the top line they cover.
        /// </summary>
        private void LayoutHeader(Graphics g, StringFormat format, UIFormatStyle style)
        {
            Size imageSize = GetImageSize();
            Font font = style.GetFont(this.Font);
            Size textSize = Size.Empty;
            if (this.Text.Length > 0)
            {
                SizeF measured = g.MeasureString(this.Text, font, new SizeF(Math.Max(ClientRectangle.Width - 2 * HeaderIndent, 1), font.Height + 1), format);
                textSize = new Size((int)Math.Ceiling(measured.Width), font.Height + 1);
            }
            int height = Math.Max(imageSize.Height, textSize.Height);
            int imageWidth = imageSize.Width;
            int width = textSize.Width + imageWidth + (imageWidth > 0 && textSize.Width > 0 ? HeaderImageSpacing : 0);
            int available = Math.Max(ClientRectangle.Width - 2 * HeaderIndent, 0);
            if (width > available)
            {
                textSize.Width = Math.Max(textSize.Width - (width - available), 0);
                width = available;
            }

            int x;
            if (format.Alignment == StringAlignment.Center)
                x = ClientRectangle.X + (ClientRectangle.Width - width) / 2;
            else if ((format.Alignment == StringAlignment.Far) != (this.RightToLeft == System.Windows.Forms.RightToLeft.Yes))
                x = ClientRectangle.Right - HeaderIndent - width;
            else
                x = ClientRectangle.X + HeaderIndent;
            int y = ClientRectangle.Y;

            bool imageAfterText = this.imageAlignment == ImageHorizontalAlignment.AfterText
                || this.imageAlignment == ImageHorizontalAlignment.Far;
            if (imageWidth > 0)
            {
                int imageX = imageAfterText ? x + width - imageWidth : x;
                this.iconBounds = new Rectangle(imageX, y, imageWidth, height);
            }
            else
                this.iconBounds = Rectangle.Empty;
            int textX = imageWidth > 0 && !imageAfterText ? x + imageWidth + HeaderImageSpacing : x;
            this.textBounds = textSize.Width > 0 ? new Rectangle(textX, y, textSize.Width, height) : Rectangle.Empty;

            if (width > 0)
                this.textGapBounds = new Rectangle(x - HeaderGapPadding, y, width + 2 * HeaderGapPadding, height);
            else
                this.textGapBounds = new Rectangle(ClientRectangle.X + HeaderIndent, y, 0, 0);
            this.layoutDirty = false;
        }
    }
}
