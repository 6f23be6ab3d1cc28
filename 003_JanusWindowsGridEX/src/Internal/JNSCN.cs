/*
 * Paints a soft black drop shadow five pixels wide past the right and bottom edges of a rectangle,
 * using one-pixel strips that fade outward. Three 5x5 corner bitmaps are built on first use,
 * cached, and disposed by cps.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    internal class JNSCN
    {
        private Bitmap bottomLeftImage;
        private Bitmap topRightImage;
        private Bitmap bottomRightImage;

        /// <summary>
        /// Builds the bitmap on first read and reuses it afterwards; the other two corner
        /// properties work the same way.
        /// </summary>
        private Image BottomLeftImage
        {
            get
            {
                if (bottomLeftImage == null)
                {
                    CreateBottomLeftImage();
                }
                return bottomLeftImage;
            }
        }
        private Image TopRightImage
        {
            get
            {
                if (topRightImage == null)
                {
                    CreateTopRightImage();
                }
                return topRightImage;
            }
        }
        private Image BottomRightImage
        {
            get
            {
                if (bottomRightImage == null)
                {
                    CreateBottomRightImage();
                }
                return bottomRightImage;
            }
        }
        internal JNSCN()
        {
        }
        /// <summary>
        /// The shadow spans x Right to Right+4 and y Bottom to Bottom+4. The strips start five
        /// pixels in (Y+5, X+5) so they do not overlap the top-right and bottom-left corner images.
        /// </summary>
        internal void a(Graphics graphics, Rectangle bounds)
        {
            Rectangle rectangle = new Rectangle(bounds.Right, bounds.Top, 5, 5);
            graphics.DrawImageUnscaled(this.TopRightImage, rectangle);
            // Each strip one pixel farther out is 12 less opaque: alpha 80, 68, 56, 44 and 32 for
            // i = 0 to 4.
            int alpha = 80;
            for (int i = 0; i < 5; i++)
            {
                Brush brush = new SolidBrush(Color.FromArgb(alpha, Color.Black));
                if (bounds.Height > 5)
                {
                    graphics.FillRectangle(brush, bounds.Right + i, bounds.Y + 5, 1, bounds.Height - 5);
                }
                if (bounds.Width > 5)
                {
                    graphics.FillRectangle(brush, bounds.X + 5, bounds.Bottom + i, bounds.Width - 5, 1);
                }
                brush.Dispose();
                alpha -= 12;
            }
            rectangle = new Rectangle(bounds.Left, bounds.Bottom, 5, 5);
            graphics.DrawImageUnscaled(this.BottomLeftImage, rectangle);
            rectangle = new Rectangle(bounds.Right, bounds.Bottom, 5, 5);
            graphics.DrawImageUnscaled(this.BottomRightImage, rectangle);
        }
        internal void cps()
        {
            if (bottomLeftImage != null)
            {
                bottomLeftImage.Dispose();
            }
            if (bottomRightImage != null)
            {
                bottomRightImage.Dispose();
            }
            if (topRightImage != null)
            {
                topRightImage.Dispose();
            }
        }
        /// <summary>
        /// Column 4, next to the bottom strip, runs 77, 65, 53, 41, 29 down its rows. Each column
        /// to the left starts 12 lower with a step 2 smaller, so column 0 runs 29, 25, 21, 17, 13.
        /// </summary>
        private void CreateBottomLeftImage()
        {
            Bitmap bitmap = new Bitmap(5, 5);
            int alpha = 77;
            int alphaStep = 12;
            for (int i = 4; i >= 0; i--)
            {
                int pixelAlpha = alpha;
                for (int j = 0; j < 5; j++)
                {
                    Color color = Color.FromArgb(pixelAlpha, Color.Black);
                    bitmap.SetPixel(i, j, color);
                    pixelAlpha -= alphaStep;
                }
                alpha -= 12;
                alphaStep -= 2;
            }
            this.bottomLeftImage = bitmap;
        }
        /// <summary>
        /// Uses the bottom-left values with x and y swapped, so row 4, which touches the vertical
        /// strip, is darkest.
        /// </summary>
        private void CreateTopRightImage()
        {
            Bitmap bitmap = new Bitmap(5, 5);
            int alpha = 77;
            int alphaStep = 12;
            for (int i = 4; i >= 0; i--)
            {
                int pixelAlpha = alpha;
                for (int j = 0; j < 5; j++)
                {
                    Color color = Color.FromArgb(pixelAlpha, Color.Black);
                    bitmap.SetPixel(j, i, color);
                    pixelAlpha -= alphaStep;
                }
                alpha -= 12;
                alphaStep -= 2;
            }
            this.topRightImage = bitmap;
        }
        /// <summary>
        /// Pixel (j, i) gets 77 - 12i - (12 - 2i)j, so the shared corner is 77 and (4, 4) is 13; no
        /// value goes negative.
        /// </summary>
        private void CreateBottomRightImage()
        {
            Bitmap bitmap = new Bitmap(5, 5);
            int alpha = 77;
            int alphaStep = 12;
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    int pixelAlpha = alpha - alphaStep * j;
                    Color color = Color.FromArgb(pixelAlpha, Color.Black);
                    bitmap.SetPixel(j, i, color);
                }
                alpha -= 12;
                alphaStep -= 2;
            }
            this.bottomRightImage = bitmap;
        }
    }

}
