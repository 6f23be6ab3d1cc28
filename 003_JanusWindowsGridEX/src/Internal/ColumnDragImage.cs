/*
 * Keeps the off-screen state for a layout item being dragged. The constructor caps the requested
 * size and allocates two equal-sized bitmaps. GetGraphics hands out a drawing surface over the
 * main image, and Move tracks the cursor less a grab offset. CanDrop switches the cursor and
 * clears the drop index when dropping stops being allowed. The class is not IDisposable, so
 * callers release the bitmaps through its own Dispose method.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
    internal class ColumnDragImage
    {
        /// <summary>
        /// Index of the current drop position, where -1 means none. CanDrop resets it to -1 when
        /// dropping becomes disallowed.
        /// </summary>
        internal int dropIndex = -1;
        internal LayoutRowInfo owner;
        internal LayoutItem item;
        private Rectangle bounds;
        private Bitmap image;
        private Bitmap backgroundImage;
        private Point location;
        private Bitmap cachedImage;
        /// <summary>
        /// Subtracted from the cursor in Move, so the image's top-left stays this far from the
        /// pointer.
        /// </summary>
        internal Point offset;
        private bool canDrop;

        public ColumnDragImage()
        {
        }

        /// <summary>
        /// Width and height are each capped at 10000 before any bitmap is made; for example,
        /// 25000×20 becomes 10000×20. A zero or negative size is passed on unchanged, and the
        /// Bitmap constructor rejects it.
        /// </summary>
        internal ColumnDragImage(Graphics g, LayoutItem item, int width, int height)
        {
            if (width > 10000)
            {
                width = 10000;
            }
            if (height > 10000)
            {
                height = 10000;
            }
            this.Initialize(g, item, width, height);
        }

        private void Initialize(Graphics graphics, LayoutItem dragItem, int width, int height)
        {
            this.item = dragItem;
            this.bounds = new Rectangle(0, 0, width, height);
            // Both bitmaps use 48-bit RGB with no alpha channel and match the bounds rectangle in
            // size.
            this.backgroundImage = new Bitmap(width, height, PixelFormat.Format48bppRgb);
            this.image = new Bitmap(width, height, PixelFormat.Format48bppRgb);
        }

        internal virtual void Move()
        {
            int x;
            int y;
            // Cursor.Position is in screen coordinates, so location is too. For example, a cursor
            // at (500, 300) with an offset of (20, 5) gives (480, 295).
            Point point = Cursor.Position;
            x = point.X;
            y = Cursor.Position.Y;
            Point point2 = new Point(x - this.offset.X, y - this.offset.Y);
            this.location = point2;
        }

        public virtual Graphics GetGraphics()
        {
            // The caller owns the returned Graphics and must dispose it. Text drawn on the drag
            // image is anti-aliased.
            Graphics graphics = Graphics.FromImage(this.image);
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            return graphics;
        }

        public virtual void EraseHeader()
        {
        }

        public virtual void EraseArrows()
        {
        }

        /// <summary>
        /// Draws two red arrows, 10 pixels wide, pointing toward each other. The top arrow has a
        /// shaft on rows 0–3 (x 3–6) and a head narrowing from x 0–9 on row 4 to x 4–5 on row 8.
        /// The bottom arrow mirrors it from rect.Height: its shaft covers the last four rows and
        /// its tip sits at Height−9.
        /// </summary>
        private void DrawArrowShapes(Graphics graphics, Rectangle rect)
        {
            Pen pen = new Pen(Color.Red);
            int num = 0;
            while (num < 4)
            {
                graphics.DrawLine(pen, 3, num, 6, num);
                num++;
            }
            graphics.DrawLine(pen, 0, 4, 9, 4);
            graphics.DrawLine(pen, 1, 5, 8, 5);
            graphics.DrawLine(pen, 2, 6, 7, 6);
            graphics.DrawLine(pen, 3, 7, 6, 7);
            graphics.DrawLine(pen, 4, 8, 5, 8);
            num = 1;
            while (num < 5)
            {
                graphics.DrawLine(pen, 3, rect.Height - num, 6, rect.Height - num);
                num++;
            }
            graphics.DrawLine(pen, 0, rect.Height - 5, 9, rect.Height - 5);
            graphics.DrawLine(pen, 1, rect.Height - 6, 8, rect.Height - 6);
            graphics.DrawLine(pen, 2, rect.Height - 7, 7, rect.Height - 7);
            graphics.DrawLine(pen, 3, rect.Height - 8, 6, rect.Height - 8);
            graphics.DrawLine(pen, 4, rect.Height - 9, 5, rect.Height - 9);
            pen.Dispose();
            pen = null;
        }

        public virtual void DrawArrows(Rectangle rect)
        {
        }

        private Bitmap CaptureBitmap(IntPtr handle, int x, int y, int width, int height)
        {
            return null;
        }

        /// <summary>
        /// Each bitmap is disposed and set to null behind a null check, so calling Dispose more
        /// than once is harmless.
        /// </summary>
        public virtual void Dispose()
        {
            if (this.image != null)
            {
                this.image.Dispose();
                this.image = null;
            }
            if (this.backgroundImage != null)
            {
                this.backgroundImage.Dispose();
                this.backgroundImage = null;
            }
            if (this.cachedImage != null)
            {
                this.cachedImage.Dispose();
                this.cachedImage = null;
            }
        }

        public bool CanDrop
        {
            get
            {
                return this.canDrop;
            }
            set
            {
                // Acts only when the value changes, so assigning the same value again neither
                // resets the cursor nor clears dropIndex.
                if (value != this.canDrop)
                {
                    this.canDrop = value;
                    if (this.canDrop)
                    {
                        Cursor.Current = Cursors.Arrow;
                    }
                    else
                    {
                        // Leaving the droppable state erases the arrows, forgets the drop index
                        // and shows the No cursor.
                        this.EraseArrows();
                        this.dropIndex = -1;
                        Cursor.Current = Cursors.No;
                    }
                }
            }
        }
    }
}
