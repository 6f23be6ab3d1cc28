/*
 * Provides two drawing helpers: image lookup for grid items and a drop shadow for rectangles.
 * ItemImageInfo returns an image index from a key looked up in an attached ImageList, or else from
 * a stored index. DropShadowPainter paints a 5-pixel translucent black shadow just outside a
 * rectangle's right and bottom edges. It builds three 5x5 corner bitmaps on first use and reuses
 * them across Paint calls; DisposeImages releases them.
 */
using System.Drawing;
using System.Drawing.Text;

namespace Janus.Windows.GridEX.Internal
{
    internal class ItemImageInfo
    {
        #region Constructors

        internal ItemImageInfo()
        {
            // With an empty key, ImageIndex returns the stored index.
            imageKey = "";
        }

        #endregion

        #region Properties

        internal int ImageIndex
        {
            get
            {
                // A non-empty key takes precedence whenever an ImageList is attached, and then the
                // stored index is ignored. A key missing from the list yields -1.
                if (imageKey.Length > 0 && ImageList != null)
                    return ImageList.Images.IndexOfKey(imageKey);

                return imageIndex;
            }
            set { imageIndex = value; }
        }

        internal string ImageKey
        {
            get { return imageKey; }
            set { imageKey = value; }
        }

        #endregion

        #region Internal members

        internal System.Windows.Forms.ImageList ImageList;
        int imageIndex;
        string imageKey;
        internal Image ImageReference;

        #endregion
    }

    internal class DropShadowPainter
    {
        #region Private members

        Bitmap bottomLeftImage;
        Bitmap topRightImage;
        Bitmap bottomRightImage;

        #endregion

        #region Constructors

        internal DropShadowPainter()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Everything is drawn outside rect, starting at rect.Right and rect.Bottom, so the caller
        /// must leave 5 pixels of room past those edges.
        /// </summary>
        internal void Paint(Graphics g, Rectangle rect)
        {
            Rectangle rectDiagNW = new Rectangle(rect.Right, rect.Top, 5, 5);
            g.DrawImageUnscaled(TopRightImage, rectDiagNW);

            // Each of the five one-pixel strips fades outward: alpha 80, 68, 56, 44, 32.
            int opacity = 80;

            for (int i = 0; i < 5; i++)
            {
                Brush brush = new SolidBrush(Color.FromArgb(opacity, Color.Black));
                // Both edges start 5 pixels in, where the corner bitmaps already cover. For a side
                // of 5 or less, the strip length would be zero or negative, so that strip is
                // skipped.
                if (rect.Height > 5)
                    g.FillRectangle(brush, rect.Right + i, rect.Y + 5, 1, rect.Height - 5);
                if (rect.Width > 5)
                    g.FillRectangle(brush, rect.X + 5, rect.Bottom + i, rect.Width - 5, 1);

                brush.Dispose();
                opacity -= 12;
            }

            rectDiagNW = new Rectangle(rect.Left, rect.Bottom, 5, 5);
            g.DrawImageUnscaled(BottomLeftImage, rectDiagNW);

            rectDiagNW = new Rectangle(rect.Right, rect.Bottom, 5, 5);
            g.DrawImageUnscaled(BottomRightImage, rectDiagNW);
        }

        internal void DisposeImages()
        {
            if (bottomLeftImage != null)
                bottomLeftImage.Dispose();
            if (bottomRightImage != null)
                bottomRightImage.Dispose();
            if (topRightImage != null)
                topRightImage.Dispose();
        }

        #endregion

        #region Properties

        Image BottomLeftImage
        {
            get
            {
                if (bottomLeftImage == null)
                    initBottomLeftImage();

                return bottomLeftImage;
            }
        }

        Image TopRightImage
        {
            get
            {
                if (topRightImage == null)
                    initTopRightImage();

                return topRightImage;
            }
        }

        Image BottomRightImage
        {
            get
            {
                if (bottomRightImage == null)
                    initBottomRightImage();

                return bottomRightImage;
            }
        }

        private void initBottomLeftImage()
        {
            Bitmap bmp = new Bitmap(5, 5);
            int opacity = 77;
            int decOpHor = 12;

            // Columns run from x=4 toward x=0, and each column fades downward. Column 4 gives 77,
            // 65, 53, 41, 29. Column 0 starts at 29 with a step of 4, giving 29, 25, 21, 17, 13.
            // All alphas stay positive.
            for (int x = 4; x >= 0; x--)
            {
                int alpha = opacity;
                for (int y = 0; y < 5; y++)
                {
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bmp.SetPixel(x, y, color);
                    alpha -= decOpHor;
                }

                opacity -= 12;
                decOpHor -= 2;
            }

            bottomLeftImage = bmp;
        }

        private void initTopRightImage()
        {
            Bitmap bmp = new Bitmap(5, 5);
            int opacity = 77;
            int decOpHor = 12;

            // This is the bottom-left fill with x and y swapped. Rows run from y=4 upward, and
            // each row fades to the right.
            for (int y = 4; y >= 0; y--)
            {
                int alpha = opacity;
                for (int x = 0; x < 5; x++)
                {
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bmp.SetPixel(x, y, color);
                    alpha -= decOpHor;
                }

                opacity -= 12;
                decOpHor -= 2;
            }

            topRightImage = bmp;
        }

        /// <summary>
        /// Pixel (x, y) gets alpha 77 - 12y - (12 - 2y)x. This gives 77 at the top-left corner and
        /// 13 at (4, 4), so the shadow fades both right and down.
        /// </summary>
        private void initBottomRightImage()
        {
            Bitmap bmp = new Bitmap(5, 5);
            int opacity = 77;
            int dec = 12;

            for (int y = 0; y < 5; y++)
            {
                for (int x = 0; x < 5; x++)
                {
                    int color = opacity - dec * x;
                    Color c = Color.FromArgb(color, Color.Black);
                    bmp.SetPixel(x, y, c);
                }

                opacity -= 12;
                dec -= 2;
            }

            bottomRightImage = bmp;
        }

        #endregion
    }
}
