namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Drawing;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal class ColumnHeaderDragImage : JNSBH
    {
        private bool isShown;
        private Rectangle arrowBounds;

        private IntPtr backgroundBitmap;
        private Rectangle bounds;
        private Bitmap headerImage;
        private Point lastLocation;
        private IntPtr arrowsBackground;

        public ColumnHeaderDragImage(Graphics g, LayoutItem item, int width, int height)
        {
            this.Initialize(g, item, width, height);
        }

        private void Initialize(Graphics graphics, LayoutItem item, int width, int height)
        {
            if (width > 0x2710)
            {
                width = 0x2710;
            }
            if (height > 0x2710)
            {
                height = 0x2710;
            }
            base.ajq = item;
            this.bounds = new Rectangle(0, 0, width, height);
            this.headerImage = new Bitmap(width, height, graphics);
            IntPtr screenDC = JNSCV.GetDC(IntPtr.Zero);
            this.headerImage = new Bitmap(width, height);
            this.backgroundBitmap = JNSCV.CreateCompatibleBitmap(screenDC, width, height);
            JNSCV.ReleaseDC(IntPtr.Zero, screenDC);
        }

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
                screenDC = JNSCV.GetDC(IntPtr.Zero);
                Point point = new Point(x - base.aju.X, y - base.aju.Y);
                backgroundDC = JNSCV.CreateCompatibleDC(screenDC);
                oldBitmap = JNSCV.SelectObject(backgroundDC, this.backgroundBitmap);
                int offsetX;
                int offsetY;
                if (this.isShown)
                {
                    offsetX = this.lastLocation.X - point.X;
                    offsetY = this.lastLocation.Y - point.Y;
                }
                else
                {
                    offsetX = 0;
                    offsetY = 0;
                    JNSCV.BitBlt(backgroundDC, 0, 0, this.bounds.Width, this.bounds.Height, screenDC, point.X, point.Y, 0xcc0020);
                }
                bufferBitmap = this.CaptureBitmap(screenDC, point.X, point.Y, this.bounds.Width, this.bounds.Height);
                bufferDC = JNSCV.CreateCompatibleDC(screenDC);
                JNSCV.SelectObject(bufferDC, bufferBitmap);
                JNSCV.BitBlt(bufferDC, offsetX, offsetY, this.bounds.Width, this.bounds.Height, backgroundDC, 0, 0, 0xcc0020);
                this.DrawBitmap(screenDC, headerBitmap, point.X, point.Y, this.bounds.Width, this.bounds.Height);
                this.DrawBitmap(backgroundDC, headerBitmap, -offsetX, -offsetY, this.bounds.Width, this.bounds.Height);
                if (this.isShown)
                {
                    JNSCV.BitBlt(screenDC, this.lastLocation.X, this.lastLocation.Y, this.bounds.Width, this.bounds.Height, backgroundDC, 0, 0, 0xcc0020);
                }
                JNSCV.BitBlt(backgroundDC, 0, 0, this.bounds.Width, this.bounds.Height, bufferDC, 0, 0, 0xcc0020);
                this.lastLocation = point;
                this.isShown = true;
            }
            finally
            {
                if (backgroundDC != IntPtr.Zero)
                {
                    JNSCV.SelectObject(backgroundDC, oldBitmap);
                    JNSCV.DeleteDC(backgroundDC);
                }
                if (bufferDC != IntPtr.Zero)
                {
                    JNSCV.DeleteDC(bufferDC);
                }
                if (bufferBitmap != IntPtr.Zero)
                {
                    JNSCV.DeleteObject(bufferBitmap);
                }
                if (headerBitmap != IntPtr.Zero)
                {
                    JNSCV.DeleteObject(headerBitmap);
                }
                JNSCV.ReleaseDC(JNSCV.GetDesktopWindow(), screenDC);
            }
        }

        private void DrawBitmap(IntPtr targetDC, IntPtr bitmap, int x, int y, int width, int height)
        {
            IntPtr memoryDC = JNSCV.CreateCompatibleDC(targetDC);
            IntPtr oldBitmap = JNSCV.SelectObject(memoryDC, bitmap);
            JNSCV.BitBlt(targetDC, x, y, width, height, memoryDC, 0, 0, 0xcc0020);
            JNSCV.SelectObject(memoryDC, oldBitmap);
            JNSCV.DeleteDC(memoryDC);
        }

        public override Graphics GetGraphics()
        {
            Graphics graphics = Graphics.FromImage(this.headerImage);
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            return graphics;
        }

        public override void EraseHeader()
        {
            IntPtr screenDC = IntPtr.Zero;
            IntPtr window = IntPtr.Zero;
            try
            {
                if (this.isShown && (this.backgroundBitmap != IntPtr.Zero))
                {
                    window = JNSCV.GetDesktopWindow();
                    screenDC = JNSCV.GetDC(window);
                    this.DrawBitmap(screenDC, this.backgroundBitmap, this.lastLocation.X, this.lastLocation.Y, this.bounds.Width, this.bounds.Height);
                }
                this.isShown = false;
            }
            finally
            {
                JNSCV.ReleaseDC(window, screenDC);
            }
        }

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
                    window = JNSCV.GetDesktopWindow();
                    screenDC = JNSCV.GetDC(window);
                    g = Graphics.FromHdc(screenDC);
                    this.DrawBitmap(screenDC, this.arrowsBackground, this.arrowBounds.X, this.arrowBounds.Y, this.arrowBounds.Width, this.arrowBounds.Height);
                    this.Move();
                }
                finally
                {
                    this.arrowBounds = Rectangle.Empty;
                    if (this.arrowsBackground != IntPtr.Zero)
                    {
                        JNSCV.DeleteObject(this.arrowsBackground);
                        this.arrowsBackground = IntPtr.Zero;
                    }
                    if (g != null)
                    {
                        g.Dispose();
                        g = null;
                    }
                    JNSCV.ReleaseDC(window, screenDC);
                    CodeAccessPermission.RevertAssert();
                }
            }
        }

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
            rect.Width = 0;
            rect.Inflate(5, 10);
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
                        window = JNSCV.GetDesktopWindow();
                        screenDC = JNSCV.GetDC(window);
                        if (this.arrowsBackground != IntPtr.Zero)
                        {
                            JNSCV.DeleteObject(this.arrowsBackground);
                            this.arrowsBackground = IntPtr.Zero;
                        }
                        this.arrowsBackground = this.CaptureBitmap(screenDC, rect.Left, rect.Top, rect.Width, rect.Height);
                        arrowsBitmap = this.CaptureBitmap(screenDC, rect.Left, rect.Top, rect.Width, rect.Height);
                        image = new Bitmap(rect.Width, rect.Height);
                        graphics = Graphics.FromImage(image);
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        IntPtr imageDC = graphics.GetHdc();
                        this.DrawBitmap(imageDC, arrowsBitmap, 0, 0, rect.Width, rect.Height);
                        graphics.ReleaseHdc(imageDC);
                        this.PaintArrows(graphics, this.arrowBounds);
                        JNSCV.DeleteObject(arrowsBitmap);
                        arrowsBitmap = image.GetHbitmap();
                        this.DrawBitmap(screenDC, arrowsBitmap, rect.X, rect.Y, rect.Width, rect.Height);
                        JNSCV.DeleteObject(arrowsBitmap);
                        this.Move();
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    JNSCV.ReleaseDC(window, screenDC);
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

        private IntPtr CaptureBitmap(IntPtr sourceDC, int x, int y, int width, int height)
        {
            IntPtr bitmap = IntPtr.Zero;
            bitmap = JNSCV.CreateCompatibleBitmap(sourceDC, width, height);
            IntPtr memoryDC = JNSCV.CreateCompatibleDC(sourceDC);
            IntPtr oldBitmap = JNSCV.SelectObject(memoryDC, bitmap);
            JNSCV.BitBlt(memoryDC, 0, 0, width, height, sourceDC, x, y, 0xcc0020);
            JNSCV.SelectObject(memoryDC, oldBitmap);
            JNSCV.DeleteDC(memoryDC);
            return bitmap;
        }

        public override void Dispose()
        {
            if (this.headerImage != null)
            {
                this.headerImage.Dispose();
                this.headerImage = null;
            }
            if (this.backgroundBitmap != IntPtr.Zero)
            {
                JNSCV.DeleteObject(this.backgroundBitmap);
                this.backgroundBitmap = IntPtr.Zero;
            }
            if (this.arrowsBackground != IntPtr.Zero)
            {
                JNSCV.DeleteObject(this.arrowsBackground);
                this.arrowsBackground = IntPtr.Zero;
            }
        }
    }
}
