/*
 * Draws a soft drop shadow along the right and bottom edges of a rectangle in a separate top-level
 * layered window, tinted from one colour with falling alpha. ControlBounds creates and shows the
 * native window at a screen rectangle, then PaintLayeredWindow renders Paint's output into a
 * 32-bit ARGB bitmap and pushes it with UpdateLayeredWindow. MoveShadow repeats that push with new
 * bounds, which both moves and resizes the window. Paint combines four-pixel line bands with three
 * small alpha-graded 4x4 tiles, each built once on first use and cached in a field. Every painting
 * path reads the bounds field, so it must be set before painting.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal class MenuShadowWindow : NativeWindow
    {
        /// <summary>
        /// Base colour for every shadow pixel; only its RGB is used, since each pen and tile pixel
        /// supplies its own alpha.
        /// </summary>
        private Color vColor;
        /// <summary>
        /// Cached 4x4 tiles, built lazily by the property getters below and reused by every later
        /// Paint.
        /// </summary>
        private Bitmap vRightSmallCornerBitmap;
        private Bitmap vSurroundBitmap;
        private Bitmap vSurroundCornerBitmap;
        /// <summary>
        /// Area, in the window's own pixel coordinates, that PaintLayeredWindow keeps free of
        /// shadow; when empty, nothing is excluded.
        /// </summary>
        internal Rectangle clientbounds = Rectangle.Empty;
        /// <summary>
        /// Screen rectangle of the whole shadow window; Paint reserves its right and bottom four
        /// pixels for the shadow itself.
        /// </summary>
        internal Rectangle bounds = Rectangle.Empty;

        public MenuShadowWindow(Color shadowColor)
        {
            this.vColor = shadowColor;
        }

        // The window is let go before it is destroyed (a toolkit may destroy a window only through a
        // control's own NativeWindow).
        public override void DestroyHandle()
        {
            IntPtr handle = this.Handle;
            this.ReleaseHandle();
            Win32NativeMethods.DestroyWindow(handle);
        }

        public void ControlBounds(Rectangle bounds)
        {
            // No parent and no caption make this a top-level window placed directly at the screen
            // coordinates in bounds.
            CreateParams cp = new CreateParams {
                Caption = string.Empty,
                X = bounds.X,
                Y = bounds.Y,
                Height = bounds.Height,
                Width = bounds.Width,
                Parent = IntPtr.Zero,
                Style = -2147483648,
                ExStyle = 0x88
            };
            this.bounds = bounds;
            // The layered style bit is added here because UpdateLayeredWindow in
            // PaintLayeredWindow needs a layered window.
            cp.ExStyle += 0x80000;
            this.CreateHandle(cp);
            Win32NativeMethods.ShowWindow(this.Handle, 4);
            // Content can be pushed only after CreateHandle, since UpdateLayeredWindow needs
            // this.Handle.
            this.PaintLayeredWindow();
        }

        private void PaintLayeredWindow()
        {
            // A 32bpp ARGB surface cleared to transparent leaves every pixel Paint does not touch
            // invisible, so only the shadow bands show.
            Bitmap image = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(Color.Transparent);
            Rectangle rect = new Rectangle(0, 0, bounds.Width, bounds.Height);
            // The bitmap origin is the window's top-left, so clientbounds is read in those
            // coordinates.
            if (!(this.clientbounds.IsEmpty))
            {
                graphics.ExcludeClip(this.clientbounds);
            }
            this.Paint(graphics, rect);
            IntPtr hdc = Win32NativeMethods.GetDC(IntPtr.Zero);
            IntPtr dC = Win32NativeMethods.CreateCompatibleDC(hdc);
            // GetHbitmap returns a new GDI bitmap that this method must delete itself.
            IntPtr ptr3 = image.GetHbitmap(Color.FromArgb(0));
            IntPtr ptr4 = Win32NativeMethods.SelectObject(dC, ptr3);
            Win32NativeMethods.SIZE size = new Win32NativeMethods.SIZE {
                cx = bounds.Width,
                cy = bounds.Height
            };
            // The destination is the screen position of bounds, so each call also moves the
            // window; with size, this is why MoveShadow needs no separate move.
            Win32NativeMethods.POINT point = new Win32NativeMethods.POINT {
                x = bounds.X,
                y = bounds.Y
            };
            Win32NativeMethods.POINT point2 = new Win32NativeMethods.POINT {
                x = 0,
                y = 0
            };
            // Full constant alpha (0xff) leaves the bitmap's per-pixel alpha as the only source of
            // transparency.
            Win32NativeMethods.BLENDFUNCTION blendfunc = new Win32NativeMethods.BLENDFUNCTION {
                BlendOp = 0,
                SourceConstantAlpha = 0xff,
                AlphaFormat = 1,
                BlendFlags = 0
            };
            Win32NativeMethods.UpdateLayeredWindow(this.Handle, hdc, ref point, ref size, dC, ref point2, 0, ref blendfunc, 2);
            // The old object is selected back first because GDI will not delete a bitmap still
            // selected into a DC; then the DCs and the bitmap are freed.
            Win32NativeMethods.SelectObject(dC, ptr4);
            Win32NativeMethods.ReleaseDC(IntPtr.Zero, hdc);
            Win32NativeMethods.DeleteObject(ptr3);
            Win32NativeMethods.DeleteDC(dC);
            graphics.Dispose();
            graphics = null;
            image.Dispose();
            image = null;
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            int msg = m.Msg;
            // 15 is WM_PAINT; all other messages go to default handling.
            if (msg == 15)
            {
                this.WmPaint(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected void WmPaint(ref System.Windows.Forms.Message m)
        {
            Win32NativeMethods.PAINTSTRUCT lpPaint = new Win32NativeMethods.PAINTSTRUCT();
            // BeginPaint validates the update region and must be paired with EndPaint on the same
            // PAINTSTRUCT.
            IntPtr dC = Win32NativeMethods.BeginPaint(m.HWnd, ref lpPaint);
            Win32NativeMethods.RECT lpRect = new Win32NativeMethods.RECT();
            Win32NativeMethods.GetClientRect(m.HWnd, ref lpRect);
            // rect takes the client size while the buffer takes bounds; Paint draws into the
            // buffer, which is then copied at 0,0 in one step.
            Rectangle rect = new Rectangle(0, 0, lpRect.Right - lpRect.Left, lpRect.Bottom - lpRect.Top);
            using (Graphics graphics = RibbonUtilities.Graphics_FromHdc(dC))
            {
                Bitmap image = new Bitmap(bounds.Width, bounds.Height);
                using (Graphics graphics2 = Graphics.FromImage(image))
                {
                    this.Paint(graphics2, rect);
                }
                graphics.DrawImageUnscaled(image, 0, 0);
                image.Dispose();
                image = null;
            }
            Win32NativeMethods.EndPaint(m.HWnd, ref lpPaint);
        }

        internal void MoveShadow(Rectangle newBounds)
        {
            // Only bounds changes; the cached tiles and clientbounds stay, and the whole shadow is
            // re-rendered at the new size and place.
            this.bounds = newBounds;
            this.PaintLayeredWindow();
        }

        private void Paint(Graphics g, Rectangle rect)
        {
            // Shrinking by four leaves a band along the right and bottom; bounds 100x50 gives rect
            // 96x46, so the right band spans x 96-99 and the bottom band y 46-49.
            rect.Width -= 4;
            rect.Height -= 4;
            Blend blend = new Blend(3) {
                Positions = new float[] { 0f, 0.6f, 1f },
                Factors = new float[] { 0f, 0.4f, 1f }
            };
            // Alphas fade outward: 0x3f for the two inner lines, 0x2f for the third, 0x13 for the
            // outermost.
            Pen pen = new Pen(Color.FromArgb(0x3f, this.vColor));
            Pen pen2 = new Pen(Color.FromArgb(0x2f, this.vColor));
            Pen pen3 = new Pen(Color.FromArgb(0x13, this.vColor));
            if (rect.Height >= 5)
            {
                // The right band starts four pixels below the top, with a corner tile on rows
                // Top+4 to Top+7, so the shadow fades in instead of starting hard.
                Rectangle srcRect = new Rectangle(rect.Right, rect.Top + 4, 4, 4);
                g.DrawImageUnscaled(this.SurroundCornerBitmap, srcRect);
                // Lines run from Top+8, right under the tile, to Bottom-1, just above the
                // bottom-right tile; in the 96x46 case they cover y 8-45 at x 96-99.
                if (rect.Height >= 8)
                {
                    srcRect = new Rectangle(rect.Right - 1, rect.Top + 8, 6, rect.Height - 9);
                    int x = rect.Right;
                    for (int i = 0; i < 4; i++)
                    {
                        Pen pen4;
                        switch (i)
                        {
                            case 2:
                                pen4 = pen2;
                                break;

                            case 3:
                                pen4 = pen3;
                                break;

                            default:
                                pen4 = pen;
                                break;
                        }
                        g.DrawLine(pen4, x, rect.Y + 8, x, rect.Bottom - 1);
                        x++;
                    }
                }
            }
            // Mirrors the right band: a tile at Left+4 to Left+7 fades in, then four horizontal
            // lines run from Left+8 to Right-1.
            if (rect.Width >= 5)
            {
                Rectangle destRect = new Rectangle(rect.Left + 4, rect.Bottom, 4, 4);
                g.DrawImageUnscaled(this.LeftBottomBitmap, destRect);
                int y = rect.Bottom;
                for (int j = 0; j < 4; j++)
                {
                    Pen pen5;
                    switch (j)
                    {
                        case 2:
                            pen5 = pen2;
                            break;

                        case 3:
                            pen5 = pen3;
                            break;

                        default:
                            pen5 = pen;
                            break;
                    }
                    g.DrawLine(pen5, rect.X + 8, y, rect.Right - 1, y);
                    y++;
                }
            }
            pen2.Dispose();
            pen.Dispose();
            pen3.Dispose();
            // The tile is 4x4 inside a 5x5 target; DrawImageUnscaled does not stretch it, so it
            // fills exactly the square where both bands meet.
            Rectangle rectangle2 = new Rectangle(rect.Right, rect.Bottom, 5, 5);
            g.DrawImageUnscaled(this.SurroundRightBottomBitmap, rectangle2);
        }

        /// <summary>
        /// Each tile getter builds its tile on first access and returns the same cached instance
        /// afterwards.
        /// </summary>
        private Image LeftBottomBitmap
        {
            get
            {
                if (this.vSurroundBitmap == null)
                {
                    this.CreateLeftBottomBitmap();
                }
                return this.vSurroundBitmap;
            }
        }

        private Image SurroundCornerBitmap
        {
            get
            {
                if (this.vSurroundCornerBitmap == null)
                {
                    this.CreateSurroundCornerBitmap();
                }
                return this.vSurroundCornerBitmap;
            }
        }

        private Image SurroundRightBottomBitmap
        {
            get
            {
                if (this.vRightSmallCornerBitmap == null)
                {
                    this.CreateSurroundRightBottomBitmap();
                }
                return this.vRightSmallCornerBitmap;
            }
        }

        private void CreateLeftBottomBitmap()
        {
            // Column i gives base alpha i*63/3 (0, 21, 42, 63) and row j scales it by (4-j)/4, so
            // the tile is clear at its left edge and fades out downward; top-right is 63, matching
            // the inner pen, bottom-right 15.
            Bitmap bitmap = new Bitmap(4, 4);
            int num = 0x3f;
            for (int i = 0; i < 4; i++)
            {
                int num3 = (i * num) / 3;
                for (int j = 0; j < 4; j++)
                {
                    int num5 = ((4 - j) * num3) / 4;
                    int alpha = num5;
                    Color colour = Color.FromArgb(alpha, this.vColor);
                    bitmap.SetPixel(i, j, colour);
                }
            }
            this.vSurroundBitmap = bitmap;
        }

        private void CreateSurroundCornerBitmap()
        {
            // The same ramp transposed: SetPixel(j, i) makes i the row, so the top row is clear
            // and the tile darkens downward; row 3 runs 63, 47, 31, 15 left to right.
            Bitmap bitmap = new Bitmap(4, 4);
            int num = 0x3f;
            for (int i = 0; i < 4; i++)
            {
                int num3 = (i * num) / 3;
                for (int j = 3; j >= 0; j--)
                {
                    int num5 = ((4 - j) * num3) / 4;
                    int alpha = num5;
                    Color colour = Color.FromArgb(alpha, this.vColor);
                    bitmap.SetPixel(j, i, colour);
                }
            }
            this.vSurroundCornerBitmap = bitmap;
        }

        private void CreateSurroundRightBottomBitmap()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            // Each row starts from 72, 72, 47 or 19 and loses a quarter per column rightward,
            // capped at 63 to match the darkest pen; row 0 becomes 63, 54, 36, 18 and row 3
            // becomes 19, 14, 9, 4.
            for (int i = 0; i < 4; i++)
            {
                int num = 0x3f;
                switch (i)
                {
                    case 1:
                        num = 0x48;
                        break;

                    case 2:
                        num = 0x2f;
                        break;

                    case 3:
                        num = 0x13;
                        break;

                    default:
                        num = 0x48;
                        break;
                }
                for (int j = 3; j >= 0; j--)
                {
                    int num3 = ((4 - j) * num) / 4;
                    int alpha = num3;
                    if (alpha > 0x3f)
                    {
                        alpha = 0x3f;
                    }
                    Color colour = Color.FromArgb(alpha, this.vColor);
                    bitmap.SetPixel(j, i, colour);
                }
            }
            this.vRightSmallCornerBitmap = bitmap;
        }
    }
}
