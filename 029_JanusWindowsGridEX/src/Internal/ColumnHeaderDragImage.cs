/*
 * Draws a floating picture of a dragged column header straight onto the screen, and keeps the
 * screen pixels beneath it so they can be put back. It can also draw a pair of red arrows that
 * mark a drop position. Callers paint the header into headerImage through GetGraphics and call
 * Move as the cursor moves; Move restores the previous spot from backgroundBitmap and saves the
 * new one. EraseHeader puts the background back, while DrawArrows and EraseArrows hide the header,
 * change the arrows and call Move again so the header ends up on top. Dispose frees the held GDI
 * bitmaps.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Drawing;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal class ColumnHeaderDragImage : HeaderDragImage
    {
        /// <summary>
        /// True once Move has drawn the header. While it is true, backgroundBitmap holds the screen
        /// pixels under the header at lastLocation.
        /// </summary>
        private bool isShown;
        /// <summary>
        /// Screen rectangle of the arrows currently drawn, or empty once they are erased.
        /// </summary>
        private Rectangle arrowBounds;

        /// <summary>
        /// GDI bitmap of the screen area hidden by the header, sized like bounds; Move replaces its
        /// content with the pixels under each new position.
        /// </summary>
        private IntPtr backgroundBitmap;
        private Rectangle bounds;
        private Bitmap headerImage;
        private Point lastLocation;
        /// <summary>
        /// GDI bitmap of the screen under the arrows, kept so EraseArrows can restore it; it is
        /// zero when no arrows are shown.
        /// </summary>
        private IntPtr arrowsBackground;

        public ColumnHeaderDragImage(Graphics g, LayoutItem item, int width, int height)
        {
            this.Initialize(g, item, width, height);
        }

        private void Initialize(Graphics graphics, LayoutItem item, int width, int height)
        {
            // Both sides are capped at 10000, so neither bitmap is ever larger than 10000 by
            // 10000.
            if (width > 0x2710)
            {
                width = 0x2710;
            }
            if (height > 0x2710)
            {
                height = 0x2710;
            }
            base.draggedItem = item;
            this.bounds = new Rectangle(0, 0, width, height);
            this.headerImage = new Bitmap(width, height, graphics);
            IntPtr screenDC = UnsafeNativeMethods.GetDC(IntPtr.Zero);
            this.headerImage = new Bitmap(width, height);
            // The background buffer is made compatible with the screen device context so BitBlt
            // can copy between them; the screen DC is released straight after.
            this.backgroundBitmap = UnsafeNativeMethods.CreateCompatibleBitmap(screenDC, width, height);
            UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
        }

        /// <summary>
        /// Moves the header to the cursor position minus grabOffset without erasing it first, so no
        /// frame shows the screen without the header. offsetX and offsetY hold the old position
        /// relative to the new one.
        /// </summary>
        internal override void Move()
        {
            IntPtr screenDC = IntPtr.Zero;
            IntPtr backgroundDC = IntPtr.Zero;
            IntPtr bufferDC = IntPtr.Zero;
            IntPtr oldBitmap = IntPtr.Zero;
            IntPtr bufferBitmap = IntPtr.Zero;
            IntPtr headerBitmap = this.headerImage.GetHbitmap();
            try
            {
                Point position = Cursor.Position;
                int x = position.X;
                position = Cursor.Position;
                int y = position.Y;
                screenDC = UnsafeNativeMethods.GetDC(IntPtr.Zero);
                Point point = new Point(x - base.grabOffset.X, y - base.grabOffset.Y);
                backgroundDC = UnsafeNativeMethods.CreateCompatibleDC(screenDC);
                oldBitmap = UnsafeNativeMethods.SelectObject(backgroundDC, this.backgroundBitmap);
                int offsetX;
                int offsetY;
                // On the first show there is no saved background yet, so the screen under the new
                // position is copied into it and both offsets stay zero.
                if (this.isShown)
                {
                    offsetX = this.lastLocation.X - point.X;
                    offsetY = this.lastLocation.Y - point.Y;
                }
                else
                {
                    offsetX = 0;
                    offsetY = 0;
                    UnsafeNativeMethods.BitBlt(backgroundDC, 0, 0, this.bounds.Width, this.bounds.Height, screenDC, point.X, point.Y, 0xcc0020);
                }
                // Captures what the screen shows at the new position now, which includes part of
                // the old header wherever the two rectangles overlap.
                bufferBitmap = this.CaptureBitmap(screenDC, point.X, point.Y, this.bounds.Width, this.bounds.Height);
                bufferDC = UnsafeNativeMethods.CreateCompatibleDC(screenDC);
                UnsafeNativeMethods.SelectObject(bufferDC, bufferBitmap);
                // Pastes the saved background over that capture at the offset of the old position.
                // For example, moving an 80-wide header from x 100 to x 110 gives offsetX -10:
                // background column 10, which lies at screen x 110, lands in buffer column 0, so
                // the 70 overlapping columns hold true screen pixels instead of the old header.
                UnsafeNativeMethods.BitBlt(bufferDC, offsetX, offsetY, this.bounds.Width, this.bounds.Height, backgroundDC, 0, 0, 0xcc0020);
                this.DrawBitmap(screenDC, headerBitmap, point.X, point.Y, this.bounds.Width, this.bounds.Height);
                // Also stamps the new header into the saved background at the new position's
                // offset. Restoring the old spot next therefore does not paint over the part of
                // the new header that overlaps it.
                this.DrawBitmap(backgroundDC, headerBitmap, -offsetX, -offsetY, this.bounds.Width, this.bounds.Height);
                if (this.isShown)
                {
                    UnsafeNativeMethods.BitBlt(screenDC, this.lastLocation.X, this.lastLocation.Y, this.bounds.Width, this.bounds.Height, backgroundDC, 0, 0, 0xcc0020);
                }
                // The corrected capture becomes the background for the new position, ready for the
                // next Move or EraseHeader.
                UnsafeNativeMethods.BitBlt(backgroundDC, 0, 0, this.bounds.Width, this.bounds.Height, bufferDC, 0, 0, 0xcc0020);
                this.lastLocation = point;
                this.isShown = true;
            }
            finally
            {
                // Every DC and temporary bitmap is released even if a step throws. The old
                // selection is put back into backgroundDC so backgroundBitmap is no longer
                // selected into a DC and can be used again or deleted.
                if (backgroundDC != IntPtr.Zero)
                {
                    UnsafeNativeMethods.SelectObject(backgroundDC, oldBitmap);
                    UnsafeNativeMethods.DeleteDC(backgroundDC);
                }
                if (bufferDC != IntPtr.Zero)
                {
                    UnsafeNativeMethods.DeleteDC(bufferDC);
                }
                if (bufferBitmap != IntPtr.Zero)
                {
                    UnsafeNativeMethods.DeleteObject(bufferBitmap);
                }
                if (headerBitmap != IntPtr.Zero)
                {
                    UnsafeNativeMethods.DeleteObject(headerBitmap);
                }
                UnsafeNativeMethods.ReleaseDC(UnsafeNativeMethods.GetDesktopWindow(), screenDC);
            }
        }

        /// <summary>
        /// Blits a bitmap to the target through a temporary memory DC and restores that DC's old
        /// selection before deleting it; the bitmap itself stays owned by the caller.
        /// </summary>
        private void DrawBitmap(IntPtr targetDC, IntPtr bitmap, int x, int y, int width, int height)
        {
            IntPtr memoryDC = UnsafeNativeMethods.CreateCompatibleDC(targetDC);
            IntPtr oldBitmap = UnsafeNativeMethods.SelectObject(memoryDC, bitmap);
            UnsafeNativeMethods.BitBlt(targetDC, x, y, width, height, memoryDC, 0, 0, 0xcc0020);
            UnsafeNativeMethods.SelectObject(memoryDC, oldBitmap);
            UnsafeNativeMethods.DeleteDC(memoryDC);
        }

        /// <summary>
        /// Returns a new Graphics on the header image and passes its ownership to the caller; Move
        /// shows whatever was drawn through it.
        /// </summary>
        public override Graphics GetGraphics()
        {
            Graphics graphics = Graphics.FromImage(this.headerImage);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            return graphics;
        }

        /// <summary>
        /// Puts the saved background back at lastLocation and clears isShown, so the next Move
        /// captures a fresh background instead of restoring a stale one. When no header is shown,
        /// nothing is drawn.
        /// </summary>
        public override void EraseHeader()
        {
            IntPtr screenDC = IntPtr.Zero;
            IntPtr window = IntPtr.Zero;
            try
            {
                if (this.isShown && (this.backgroundBitmap != IntPtr.Zero))
                {
                    window = UnsafeNativeMethods.GetDesktopWindow();
                    screenDC = UnsafeNativeMethods.GetDC(window);
                    this.DrawBitmap(screenDC, this.backgroundBitmap, this.lastLocation.X, this.lastLocation.Y, this.bounds.Width, this.bounds.Height);
                }
                this.isShown = false;
            }
            finally
            {
                UnsafeNativeMethods.ReleaseDC(window, screenDC);
            }
        }

        /// <summary>
        /// Does nothing when no arrows are saved. Otherwise it hides the header first, because the
        /// header's saved background may include the arrows and restoring the arrows over a visible
        /// header would leave that saved background out of step. It then restores the arrows'
        /// background and calls Move to draw the header again.
        /// </summary>
        public override void EraseArrows()
        {
            if (this.arrowsBackground != IntPtr.Zero)
            {
                IntPtr screenDC = IntPtr.Zero;
                IntPtr window = IntPtr.Zero;
                Graphics g = null;
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                try
                {
                    this.EraseHeader();
                    window = UnsafeNativeMethods.GetDesktopWindow();
                    screenDC = UnsafeNativeMethods.GetDC(window);
                    g = Graphics.FromHdc(screenDC);
                    this.DrawBitmap(screenDC, this.arrowsBackground, this.arrowBounds.X, this.arrowBounds.Y, this.arrowBounds.Width, this.arrowBounds.Height);
                    this.Move();
                }
                finally
                {
                    // The arrow state is cleared and its bitmap freed even if restoring fails, so
                    // a later DrawArrows starts fresh.
                    this.arrowBounds = Rectangle.Empty;
                    if (this.arrowsBackground != IntPtr.Zero)
                    {
                        UnsafeNativeMethods.DeleteObject(this.arrowsBackground);
                        this.arrowsBackground = IntPtr.Zero;
                    }
                    if (g != null)
                    {
                        g.Dispose();
                        g = null;
                    }
                    UnsafeNativeMethods.ReleaseDC(window, screenDC);
                    CodeAccessPermission.RevertAssert();
                }
            }
        }

        /// <summary>
        /// Draws two red arrows ten pixels wide in image coordinates. At the top, a shaft on rows 0
        /// to 3 and a head narrowing from row 4 to row 8 point down; at the bottom, the mirror
        /// image points up, so both point toward the middle. Only rect.Height is used.
        /// </summary>
        private void PaintArrows(Graphics g, Rectangle rect)
        {
            Pen pen = new Pen(Color.Red);
            for (int i = 0; i < 4; i++)
            {
                g.DrawLine(pen, 3, i, 6, i);
            }
            g.DrawLine(pen, 0, 4, 9, 4);
            g.DrawLine(pen, 1, 5, 8, 5);
            g.DrawLine(pen, 2, 6, 7, 6);
            g.DrawLine(pen, 3, 7, 6, 7);
            g.DrawLine(pen, 4, 8, 5, 8);
            for (int j = 1; j < 5; j++)
            {
                g.DrawLine(pen, 3, rect.Height - j, 6, rect.Height - j);
            }
            g.DrawLine(pen, 0, rect.Height - 5, 9, rect.Height - 5);
            g.DrawLine(pen, 1, rect.Height - 6, 8, rect.Height - 6);
            g.DrawLine(pen, 2, rect.Height - 7, 7, rect.Height - 7);
            g.DrawLine(pen, 3, rect.Height - 8, 6, rect.Height - 8);
            g.DrawLine(pen, 4, rect.Height - 9, 5, rect.Height - 9);
            pen.Dispose();
            pen = null;
        }

        public override void DrawArrows(Rectangle rect)
        {
            // Turns rect into a 10-pixel-wide strip centred on its left edge and extended by 10
            // pixels at each end; for example, (200,30,80,20) becomes (195,20,10,40).
            rect.Width = 0;
            rect.Inflate(5, 10);
            // Redraws only when no arrows are shown or their position has changed; EraseArrows
            // first restores the old arrows' background.
            if (this.arrowsBackground == IntPtr.Zero || this.arrowBounds != rect)
            {
                this.EraseArrows();
                this.arrowBounds = rect;
                IntPtr window = IntPtr.Zero;
                IntPtr screenDC = IntPtr.Zero;
                IntPtr arrowsBitmap = IntPtr.Zero;
                Graphics graphics = null;
                Bitmap image = null;
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                try
                {
                    try
                    {
                        this.EraseHeader();
                        window = UnsafeNativeMethods.GetDesktopWindow();
                        screenDC = UnsafeNativeMethods.GetDC(window);
                        if (this.arrowsBackground != IntPtr.Zero)
                        {
                            UnsafeNativeMethods.DeleteObject(this.arrowsBackground);
                            this.arrowsBackground = IntPtr.Zero;
                        }
                        // Takes two captures of the same area: one is kept for erasing later, and
                        // the other is copied into a managed Bitmap that serves as the canvas the
                        // arrows are painted on.
                        this.arrowsBackground = this.CaptureBitmap(screenDC, rect.Left, rect.Top, rect.Width, rect.Height);
                        arrowsBitmap = this.CaptureBitmap(screenDC, rect.Left, rect.Top, rect.Width, rect.Height);
                        image = new Bitmap(rect.Width, rect.Height);
                        graphics = Graphics.FromImage(image);
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        IntPtr imageDC = graphics.GetHdc();
                        this.DrawBitmap(imageDC, arrowsBitmap, 0, 0, rect.Width, rect.Height);
                        graphics.ReleaseHdc(imageDC);
                        this.PaintArrows(graphics, this.arrowBounds);
                        UnsafeNativeMethods.DeleteObject(arrowsBitmap);
                        arrowsBitmap = image.GetHbitmap();
                        // The painted canvas replaces that screen area. Move then redraws the
                        // header, which EraseHeader hid so that the captures hold no header
                        // pixels.
                        this.DrawBitmap(screenDC, arrowsBitmap, rect.X, rect.Y, rect.Width, rect.Height);
                        UnsafeNativeMethods.DeleteObject(arrowsBitmap);
                        this.Move();
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    // The DC, Graphics and Bitmap are released and the permission assertion is
                    // reverted whether drawing succeeded or an exception was swallowed above.
                    UnsafeNativeMethods.ReleaseDC(window, screenDC);
                    if (graphics != null)
                    {
                        graphics.Dispose();
                        graphics = null;
                    }
                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }
                    CodeAccessPermission.RevertAssert();
                }
            }
        }

        /// <summary>
        /// Returns a new screen-compatible bitmap holding a copy of the given area of sourceDC. The
        /// caller owns it and must free it with DeleteObject.
        /// </summary>
        private IntPtr CaptureBitmap(IntPtr sourceDC, int x, int y, int width, int height)
        {
            IntPtr bitmap = IntPtr.Zero;
            bitmap = UnsafeNativeMethods.CreateCompatibleBitmap(sourceDC, width, height);
            IntPtr memoryDC = UnsafeNativeMethods.CreateCompatibleDC(sourceDC);
            IntPtr oldBitmap = UnsafeNativeMethods.SelectObject(memoryDC, bitmap);
            UnsafeNativeMethods.BitBlt(memoryDC, 0, 0, width, height, sourceDC, x, y, 0xcc0020);
            UnsafeNativeMethods.SelectObject(memoryDC, oldBitmap);
            UnsafeNativeMethods.DeleteDC(memoryDC);
            return bitmap;
        }

        /// <summary>
        /// Frees the managed header image and both GDI bitmaps, zeroing each one so a second call
        /// does nothing.
        /// </summary>
        public override void Dispose()
        {
            if (this.headerImage != null)
            {
                this.headerImage.Dispose();
                this.headerImage = null;
            }
            if (this.backgroundBitmap != IntPtr.Zero)
            {
                UnsafeNativeMethods.DeleteObject(this.backgroundBitmap);
                this.backgroundBitmap = IntPtr.Zero;
            }
            if (this.arrowsBackground != IntPtr.Zero)
            {
                UnsafeNativeMethods.DeleteObject(this.arrowsBackground);
                this.arrowsBackground = IntPtr.Zero;
            }
        }
    }
}
