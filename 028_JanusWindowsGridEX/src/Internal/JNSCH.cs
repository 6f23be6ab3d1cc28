/*
 * Keeps headerImage on the DC from JNSCP.bxf at the cursor position offset by adr, and draws a
 * pair of red arrow marks there. Before drawing, it keeps bitmaps made from that DC at the same
 * places so it can draw them back. Callers draw the picture into headerImage through GetGraphics.
 * Move places it and updates headerBackground, and EraseHeader and EraseArrows draw
 * headerBackground and arrowBackground back. DrawArrows erases the old arrows before capturing a
 * new arrowBackground and redrawing the image with Move, and Dispose frees the image and both
 * bitmaps.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Drawing;
    using System.Security.Permissions;
    using System.Windows.Forms;
    /// <exclude />
    internal partial class JNSCH : JNSAZ
    {
        /// <summary>
        /// True once Move has drawn the image. EraseHeader clears it, so the next Move takes fresh
        /// pixels instead of treating headerLocation as an old spot to restore.
        /// </summary>
        private bool headerShown;
        private Rectangle headerBounds;
        /// <summary>
        /// Area of the arrows, set in DrawArrows and reset to Empty by EraseArrows; it lets
        /// DrawArrows skip redrawing at the same place.
        /// </summary>
        private Rectangle arrowBounds;
        private Bitmap headerImage;
        /// <summary>
        /// GDI bitmap kept selected into backgroundDc during Move; EraseHeader draws it back at
        /// headerLocation.
        /// </summary>
        private System.IntPtr headerBackground;
        /// <summary>
        /// Position of the last Move, read as the old spot on the following Move.
        /// </summary>
        private Point headerLocation;
        /// <summary>
        /// Bitmap from CaptureBitmap at arrowBounds, taken before the arrows are drawn; zero means
        /// no arrows are shown.
        /// </summary>
        private System.IntPtr arrowBackground;

        /// <exclude />
        public JNSCH(System.Drawing.Graphics g, JNSBR item, int width, int height)
        {
            this.a(g, item, width, height);
        }

        /// <summary>
        /// Draws headerImage at the cursor position minus adr. The order matters. The new spot is
        /// captured into captureBitmap, and backgroundDc is copied over it at offsetX/offsetY. The
        /// image is then drawn at the new spot and into backgroundDc, the old spot is drawn back
        /// from backgroundDc, and captureDc finally becomes the new background. headerLocation and
        /// headerShown change only when every step finishes.
        /// </summary>
        internal override void Move()
        {
            int cursorX;
            int cursorY;
            System.IntPtr screenDc;
            System.IntPtr backgroundDc;
            System.IntPtr captureDc;
            System.IntPtr oldBitmap;
            System.IntPtr captureBitmap;
            System.IntPtr headerBitmap;
            Point location;
            int offsetX;
            int offsetY;
            screenDc = System.IntPtr.Zero;
            backgroundDc = System.IntPtr.Zero;
            captureDc = System.IntPtr.Zero;
            oldBitmap = System.IntPtr.Zero;
            captureBitmap = System.IntPtr.Zero;
            // A new GDI handle is made from headerImage on each call, so drawing done through
            // GetGraphics shows up at the next Move; it is passed to JNSCP.b in the finally block.
            headerBitmap = this.headerImage.GetHbitmap();
            try
            {
                cursorX = Cursor.Position.X;
                cursorY = Cursor.Position.Y;
                screenDc = JNSCP.bxf(System.IntPtr.Zero);
                location = new Point(cursorX - this.adr.X, cursorY - this.adr.Y);
                backgroundDc = JNSCP.d(screenDc);
                oldBitmap = JNSCP.b(backgroundDc, this.headerBackground);
                // When the image is already shown, offsetX/offsetY is the old spot minus the new
                // one: old (100, 50) and new (104, 47) give -4 and 3.
                if (this.headerShown)
                {
                    offsetX = this.headerLocation.X - location.X;
                    offsetY = this.headerLocation.Y - location.Y;
                }
                else
                {
                    // First show: there is nothing to restore, so the offsets are zero and
                    // backgroundDc is given the area at location as its source before anything is
                    // drawn.
                    offsetX = 0;
                    offsetY = 0;
                    JNSCP.a(backgroundDc, 0, 0, this.headerBounds.Width, this.headerBounds.Height, screenDc, location.X, location.Y, 13369376);
                }
                captureBitmap = this.CaptureBitmap(screenDc, location.X, location.Y, this.headerBounds.Width, this.headerBounds.Height);
                captureDc = JNSCP.d(screenDc);
                JNSCP.b(captureDc, captureBitmap);
                JNSCP.a(captureDc, offsetX, offsetY, this.headerBounds.Width, this.headerBounds.Height, backgroundDc, 0, 0, 13369376);
                this.DrawBitmap(screenDc, headerBitmap, location.X, location.Y, this.headerBounds.Width, this.headerBounds.Height);
                // Drawing the image into the old background at the negated offsets makes the
                // overlap with the new spot show the image, not stale pixels, when backgroundDc is
                // drawn back to the old spot below.
                this.DrawBitmap(backgroundDc, headerBitmap, -offsetX, -offsetY, this.headerBounds.Width, this.headerBounds.Height);
                if (this.headerShown)
                {
                    JNSCP.a(screenDc, this.headerLocation.X, this.headerLocation.Y, this.headerBounds.Width, this.headerBounds.Height, backgroundDc, 0, 0, 13369376);
                }
                // captureDc now holds the new spot with the old background patched over the former
                // image, and it becomes the source for backgroundDc. This makes headerBackground
                // match the new location.
                JNSCP.a(backgroundDc, 0, 0, this.headerBounds.Width, this.headerBounds.Height, captureDc, 0, 0, 13369376);
                this.headerLocation = location;
                this.headerShown = true;
            }
            finally
            {
                // Each handle is released only if it was obtained, so an exception part way
                // through still frees what exists. The old bitmap is put back into backgroundDc
                // first, so headerBackground is no longer selected into that DC when it is
                // released.
                if (backgroundDc != System.IntPtr.Zero)
                {
                    JNSCP.b(backgroundDc, oldBitmap);
                    JNSCP.a(backgroundDc);
                }
                if (captureDc != System.IntPtr.Zero)
                {
                    JNSCP.a(captureDc);
                }
                if (captureBitmap != System.IntPtr.Zero)
                {
                    JNSCP.b(captureBitmap);
                }
                if (headerBitmap != System.IntPtr.Zero)
                {
                    JNSCP.b(headerBitmap);
                }
                JNSCP.bxg(JNSCP.a(), screenDc);
            }
        }

        /// <summary>
        /// Selects source into a temporary DC made from target and passes it to JNSCP.a to place
        /// the width-by-height area at x, y on target. It then restores the DC's previous bitmap
        /// and releases the DC; source stays owned by the caller.
        /// </summary>
        private void DrawBitmap(System.IntPtr target, System.IntPtr source, int x, int y, int width, int height)
        {
            System.IntPtr memoryDc;
            System.IntPtr oldBitmap;
            memoryDc = JNSCP.d(target);
            oldBitmap = JNSCP.b(memoryDc, source);
            JNSCP.a(target, x, y, width, height, memoryDc, 0, 0, 13369376);
            JNSCP.b(memoryDc, oldBitmap);
            JNSCP.a(memoryDc);
        }

        /// <exclude />
        public override System.Drawing.Graphics GetGraphics()
        {
            // Each call returns a new Graphics over headerImage, which the caller disposes;
            // anything drawn appears on screen only at the next Move.
            return System.Drawing.Graphics.FromImage(this.headerImage);
        }

        /// <exclude />
        public override void EraseHeader()
        {
            System.IntPtr screenDc;
            System.IntPtr desktop;
            screenDc = System.IntPtr.Zero;
            desktop = System.IntPtr.Zero;
            try
            {
                // Draws back only when the image was shown and a background exists; headerShown is
                // cleared either way, so the next Move starts as a first show.
                if ((this.headerShown) && (this.headerBackground != System.IntPtr.Zero))
                {
                    desktop = JNSCP.a();
                    screenDc = JNSCP.bxf(desktop);
                    this.DrawBitmap(screenDc, this.headerBackground, this.headerLocation.X, this.headerLocation.Y, this.headerBounds.Width, this.headerBounds.Height);
                }
                this.headerShown = false;
            }
            finally
            {
                JNSCP.bxg(desktop, screenDc);
            }
        }

        /// <exclude />
        public override void EraseArrows()
        {
            System.IntPtr screenDc;
            System.IntPtr desktop;
            System.Drawing.Graphics screenGraphics;
            // A zero arrowBackground means no arrows are drawn, so there is nothing to restore.
            if (this.arrowBackground == System.IntPtr.Zero)
            {
                return;
            }
            screenDc = System.IntPtr.Zero;
            desktop = System.IntPtr.Zero;
            screenGraphics = null;
            try
            {
                new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
                // The image is taken off first so the arrow background goes back onto what lay
                // under it, and Move then redraws the image on top.
                this.EraseHeader();
                desktop = JNSCP.a();
                screenDc = JNSCP.bxf(desktop);
                screenGraphics = System.Drawing.Graphics.FromHdc(screenDc);
                this.DrawBitmap(screenDc, this.arrowBackground, this.arrowBounds.X, this.arrowBounds.Y, this.arrowBounds.Width, this.arrowBounds.Height);
                this.Move();
            }
            finally
            {
                // These are cleared even on failure, so later calls see no arrows.
                this.arrowBounds = Rectangle.Empty;
                if (this.arrowBackground != System.IntPtr.Zero)
                {
                    JNSCP.b(this.arrowBackground);
                    this.arrowBackground = System.IntPtr.Zero;
                }
                if (screenGraphics != null)
                {
                    screenGraphics.Dispose();
                    screenGraphics = null;
                }
                JNSCP.bxg(desktop, screenDc);
            }
        }

        /// <summary>
        /// Draws two red arrows 10 pixels wide in g's own coordinates, using rect only for its
        /// Height. Rows 0 to 3 form a stem and rows 4 to 8 a narrowing head pointing down, and the
        /// bottom arrow mirrors this pointing up. For a height of 40, the lower stem covers rows 36
        /// to 39 and its tip is row 31.
        /// </summary>
        private void DrawArrowShapes(System.Drawing.Graphics g, Rectangle rect)
        {
            Pen pen;
            int row;
            pen = new Pen(Color.Red);
            for (row = 0; row < 4; row++)
            {
                g.DrawLine(pen, 3, row, 6, row);
            }
            g.DrawLine(pen, 0, 4, 9, 4);
            g.DrawLine(pen, 1, 5, 8, 5);
            g.DrawLine(pen, 2, 6, 7, 6);
            g.DrawLine(pen, 3, 7, 6, 7);
            g.DrawLine(pen, 4, 8, 5, 8);
            for (row = 1; row < 5; row++)
            {
                g.DrawLine(pen, 3, rect.Height - row, 6, rect.Height - row);
            }
            g.DrawLine(pen, 0, rect.Height - 5, 9, rect.Height - 5);
            g.DrawLine(pen, 1, rect.Height - 6, 8, rect.Height - 6);
            g.DrawLine(pen, 2, rect.Height - 7, 7, rect.Height - 7);
            g.DrawLine(pen, 3, rect.Height - 8, 6, rect.Height - 8);
            g.DrawLine(pen, 4, rect.Height - 9, 5, rect.Height - 9);
            pen.Dispose();
            pen = null;
        }

        /// <exclude />
        public override void DrawArrows(Rectangle rect)
        {
            System.IntPtr desktop;
            System.IntPtr screenDc;
            System.IntPtr bitmapHandle;
            System.Drawing.Graphics arrowGraphics;
            Bitmap arrowBitmap;
            // The incoming rect is cut to its left edge and inflated into a 10-pixel-wide strip
            // reaching 10 pixels above and below; for example, (100, 40, 80, 20) becomes (95, 30,
            // 10, 40).
            rect.Width = 0;
            rect.Inflate(5, 10);
            // The same place is already drawn, so there is nothing to do.
            if ((this.arrowBackground != System.IntPtr.Zero) && (this.arrowBounds == rect))
            {
                return;
            }
            // EraseArrows also calls EraseHeader and Move, so the old arrows are gone and
            // arrowBackground is zero before the new bounds are stored.
            this.EraseArrows();
            this.arrowBounds = rect;
            desktop = System.IntPtr.Zero;
            screenDc = System.IntPtr.Zero;
            bitmapHandle = System.IntPtr.Zero;
            arrowGraphics = null;
            arrowBitmap = null;
            try
            {
                new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode).Assert();
                this.EraseHeader();
                desktop = JNSCP.a();
                screenDc = JNSCP.bxf(desktop);
                if (this.arrowBackground != System.IntPtr.Zero)
                {
                    JNSCP.b(this.arrowBackground);
                    this.arrowBackground = System.IntPtr.Zero;
                }
                // The same area is captured twice. arrowBackground is kept for EraseArrows, while
                // bitmapHandle is copied into arrowBitmap as the backdrop for the red shapes and
                // then freed.
                this.arrowBackground = this.CaptureBitmap(screenDc, rect.Left, rect.Top, rect.Width, rect.Height);
                bitmapHandle = this.CaptureBitmap(screenDc, rect.Left, rect.Top, rect.Width, rect.Height);
                arrowBitmap = new Bitmap(rect.Width, rect.Height);
                arrowGraphics = System.Drawing.Graphics.FromImage(arrowBitmap);
                IntPtr arrowDc = arrowGraphics.GetHdc();
                this.DrawBitmap(arrowDc, bitmapHandle, 0, 0, rect.Width, rect.Height);
                arrowGraphics.ReleaseHdc(arrowDc);
                this.DrawArrowShapes(arrowGraphics, this.arrowBounds);
                JNSCP.b(bitmapHandle);
                // The finished picture goes to the DC through a fresh GDI handle, freed right
                // after, and Move then redraws the image over the arrows.
                bitmapHandle = arrowBitmap.GetHbitmap();
                this.DrawBitmap(screenDc, bitmapHandle, rect.X, rect.Y, rect.Width, rect.Height);
                JNSCP.b(bitmapHandle);
                this.Move();
            }
            catch
            {
            }
            finally
            {
                // The DC and the GDI+ objects are released whether or not drawing failed;
                // exceptions above are swallowed, so callers see no error.
                JNSCP.bxg(desktop, screenDc);
                if (arrowGraphics != null)
                {
                    arrowGraphics.Dispose();
                    arrowGraphics = null;
                }
                if (arrowBitmap != null)
                {
                    arrowBitmap.Dispose();
                    arrowBitmap = null;
                }
            }
        }

        /// <summary>
        /// Creates a width-by-height bitmap with JNSCP.a, selects it into a temporary DC and passes
        /// the source area at x, y to JNSCP.a. It deselects the bitmap before releasing the DC,
        /// because a GDI bitmap can be selected into only one DC at a time. The caller owns the
        /// returned handle and passes it to JNSCP.b when done.
        /// </summary>
        private System.IntPtr CaptureBitmap(System.IntPtr source, int x, int y, int width, int height)
        {
            System.IntPtr bitmap;
            bitmap = System.IntPtr.Zero;
            bitmap = JNSCP.a(source, width, height);
            System.IntPtr memoryDc = JNSCP.d(source);
            IntPtr oldBitmap = JNSCP.b(memoryDc, bitmap);
            JNSCP.a(memoryDc, 0, 0, width, height, source, x, y, 13369376);
            JNSCP.b(memoryDc, oldBitmap);
            JNSCP.a(memoryDc);
            return bitmap;
        }

        /// <exclude />
        public override void Dispose()
        {
            // Each resource is nulled or zeroed after release, so a second call does nothing; the
            // image and arrows are not drawn back onto the screen here.
            if (this.headerImage != null)
            {
                this.headerImage.Dispose();
                this.headerImage = null;
            }
            if (this.headerBackground != System.IntPtr.Zero)
            {
                JNSCP.b(this.headerBackground);
                this.headerBackground = System.IntPtr.Zero;
            }
            if (this.arrowBackground != System.IntPtr.Zero)
            {
                JNSCP.b(this.arrowBackground);
                this.arrowBackground = System.IntPtr.Zero;
            }
        }
    }
}
