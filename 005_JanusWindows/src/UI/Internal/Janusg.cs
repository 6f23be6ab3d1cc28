/*
 * Shows a text tip in a top-level native window of its own, sized by MeasureText and placed by
 * PlaceAt near the cursor or ajh. A request through a(text, owner) waits initialDelay on
 * delayTimer, and then ToggleVisibility shows the window. Unless s() is true, the same timer is
 * then reused for autoPopDelay so its next tick hides the tip through n(). While shown, the object
 * is an application message filter, so the messages listed in PreFilterMessage hide it. When
 * ThemeSupport.c() is true, the window is layered: RenderLayered draws it with a shadow and
 * fadeTimer fades it in. Otherwise the paint message draws it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Provides a ToolTip window.
    /// </summary>
    internal class Janusg : System.Windows.Forms.NativeWindow, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// Created on first use by the Get methods and then reused for every later shadow.
        /// </summary>
        private Bitmap rightShadow;
        private Bitmap bottomShadow;
        private Bitmap cornerShadow;
        private bool layered;
        private System.Windows.Forms.Timer filterTimer;
        private System.Windows.Forms.Timer delayTimer;
        private System.Windows.Forms.Timer fadeTimer;
        /// <summary>
        /// When false, the text is drawn with NoWrap.
        /// </summary>
        public bool aiy = true;
        private Rectangle bounds;
        private Font textFont;
        public string aje = "";
        private bool fadeEnabled = true;
        /// <summary>
        /// Point.Empty means the tip is placed at the cursor position. Any other value is used as
        /// the anchor instead.
        /// </summary>
        public Point ajh = Point.Empty;
        /// <summary>
        /// The owner passed to a(text, owner). PreFilterMessage compares its top-level window, or
        /// the owner itself when it has none, with incoming message handles.
        /// </summary>
        internal System.Windows.Forms.Control aji;
        private int initialDelay;
        private int autoPopDelay;
        private bool keepVisible;
        private bool visible;
        /// <summary>
        /// Set while a request from a(text, owner) is pending or shown, and cleared by n() and r().
        /// A second request while it is set takes the shortcut path.
        /// </summary>
        public bool ajo;
        /// <summary>
        /// Cast to a byte for the layered blend, so it stays between 0 and 255. n() and r() set it
        /// to 20 as the starting point of the next fade.
        /// </summary>
        private int opacity;
        /// <summary>
        /// True once the auto-hide interval is armed, so the next ToggleVisibility hides instead of
        /// showing again.
        /// </summary>
        private bool hidePending;

        private void DrawToolTip(Graphics graphics, Rectangle drect)
        {
            StringFormat stringFormat = new StringFormat();
            if (layered)
            {
                // A layered window reserves four pixels on the right and bottom so the shadow
                // drawn afterwards falls inside the window.
                drect.Width -= 4;
                drect.Height -= 4;
            }
            drect = Janus.Windows.UI.Janusf.a(graphics, SystemPens.ControlDarkDark, drect);
            stringFormat.Alignment = StringAlignment.Near;
            stringFormat.LineAlignment = StringAlignment.Center;
            if (!aiy)
            {
                stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            }
            graphics.FillRectangle(System.Drawing.SystemBrushes.Info, drect);
            Brush brush = new SolidBrush(SystemColors.InfoText);
            graphics.DrawString(aje, this.m(), brush, drect, stringFormat);
            brush.Dispose();

            // The shadow is placed around the rectangle grown by one pixel, so it starts just
            // outside the border.
            drect.Inflate(1, 1);
            if (layered)
            {
                this.DrawShadow(graphics, drect);
            }
        }

        private void DrawShadow(Graphics graphics, Rectangle rect)
        {
            // The strips fade from alpha 96 to 0. This matches the 96 in the top-left pixel of the
            // corner bitmap.
            Color color3 = Color.FromArgb(96, Color.Black);
            Color color8 = Color.FromArgb(0, Color.Black);
            // The image and the strip begin 4 and 8 pixels below the top. The height checks keep
            // the strip from getting a negative height: a height of 6 draws only the 4×4 image.
            if (rect.Height >= 4)
            {
                Rectangle rectangle = new Rectangle(rect.Right, rect.Top + 4, 4, 4);
                graphics.DrawImageUnscaled(this.GetRightShadow(), rectangle);
                if (rect.Height >= 8)
                {
                    rectangle = new Rectangle(rect.Right, rect.Top + 8, 4, rect.Height - 8);
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush7 =
                        new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color3, color8, 0f))
                    {
                        graphics.FillRectangle(brush7, rectangle);
                    }
                }
            }
            if (rect.Width >= 4)
            {
                Rectangle rectangle = new Rectangle(rect.Left + 4, rect.Bottom, 4, 4);
                graphics.DrawImageUnscaled(this.GetBottomShadow(), rectangle);
                rectangle = new Rectangle(rect.Left + 8, rect.Bottom, rect.Width - 8, 4);
                using (System.Drawing.Drawing2D.LinearGradientBrush brush8 =
                    new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, color3, color8, 90f))
                {
                    graphics.FillRectangle(brush8, rectangle);
                }
            }
            Rectangle destRect = new Rectangle(rect.Right, rect.Bottom, 4, 4);
            graphics.DrawImageUnscaled(this.GetCornerShadow(), destRect);
        }

        private Size MeasureText()
        {
            Size size;
            IntPtr hdc = Janus.Windows.UI.BRARORA.GetDC(IntPtr.Zero);
            // Measures against a screen device context, so the size does not depend on any window
            // existing yet.
            Graphics graphics = Graphics.FromHdc(hdc);
            size = graphics.MeasureString(aje, m(), 0).ToSize();
            // SizeF.ToSize truncates, so one pixel is added back, and then 6 in width and 8 in
            // height. For example, a measured size of 50.4×13.2 becomes 50×13, then 51×14, then
            // 57×22.
            size.Height++;
            size.Width++;
            graphics.Dispose();
            Janus.Windows.UI.BRARORA.ReleaseDC(IntPtr.Zero, hdc);
            size.Width += 6;
            size.Height += 3 + 5;
            return size;
        }

        /// <summary>
        /// Returns the text font.
        /// Sets the text font.
        /// </summary>
        public Font m()
        {
            if (textFont == null)
            {
                // Falls back to Control.DefaultFont until a(Font) sets a font. Setting null
                // restores the fallback.
                return Control.DefaultFont;
            }
            return textFont;
        }

        public void a(Font font)
        {
            textFont = font;
        }

        private Image GetRightShadow()
        {
            if (this.rightShadow == null)
            {
                CreateRightShadow();
            }
            return this.rightShadow;
        }

        private Image GetBottomShadow()
        {
            if (this.bottomShadow == null)
            {
                CreateBottomShadow();
            }
            return this.bottomShadow;
        }

        private Image GetCornerShadow()
        {
            if (this.cornerShadow == null)
            {
                CreateCornerShadow();
            }
            return this.cornerShadow;
        }

        private void CreateBottomShadow()
        {
            // The alpha value is num - (num / 4) * j, computed in integer arithmetic, with x = i
            // and y = j. Column 0 gets 8, 6, 4, 2 down its rows. Column 3 (num = 80) gets 80, 60,
            // 40, 20. So the shadow grows darker to the right and fades downward.
            Bitmap bitmap = new Bitmap(4, 4);
            int num = 8;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    int alpha = num - ((num / 4) * j);
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(i, j, color);
                }
                num += 24;
            }
            this.bottomShadow = bitmap;
        }

        private void CreateRightShadow()
        {
            // This is the same table as the bottom shadow but transposed, because SetPixel(j, i)
            // puts the loop's i on the y axis. Row 0 reads 8, 6, 4, 2 from left to right, and row
            // 3 reads 80, 60, 40, 20.
            Bitmap bitmap = new Bitmap(4, 4);
            int num = 8;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 3; j >= 0; j--)
                {
                    int alpha = num - ((num / 4) * j);
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(j, i, color);
                }
                num += 24;
            }
            this.rightShadow = bitmap;
        }

        private void CreateCornerShadow()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            // num falls from 96 by 24 per row. Row 0 reads 96, 72, 48, 24 and row 3 reads 24, 18,
            // 12, 6. The corner therefore fades both rightward and downward from the top-left
            // pixel.
            int num = 96;
            for (int i = 0; i < 4; i++)
            {
                for (int j = 3; j >= 0; j--)
                {
                    int alpha = num - ((num / 4) * j);
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(j, i, color);
                }
                num -= 24;
            }
            this.cornerShadow = bitmap;
        }

        private void PlaceAt(Point point)
        {
            int x = point.X;
            // The tip sits 16 pixels below the anchor point.
            int y = point.Y + 16;
            Rectangle workingArea = System.Windows.Forms.Screen.GetWorkingArea(point);
            // The right edge is clamped first and then the left, so a tip wider than the working
            // area ends up aligned to its left edge. For example, with a right edge of 1920, x =
            // 1900 and width 57, x becomes 1863.
            if ((x + this.bounds.Width) > workingArea.Right)
            {
                x = workingArea.Right - this.bounds.Width;
            }
            if (x < workingArea.X)
            {
                x = workingArea.X;
            }
            // A tip that would cross the bottom is moved above the anchor rather than clamped. For
            // example, with a bottom of 1040, point.Y = 1030 and height 22, y goes from 1046 to
            // 1024.
            if ((y + this.bounds.Height) > workingArea.Bottom)
            {
                y -= this.bounds.Height;
            }
            this.bounds.X = x;
            this.bounds.Y = y;
        }

        private void CreateToolTipWindow()
        {
            // layered is read again on every show, and DrawToolTip, DrawShadow and the fade path
            // all follow it.
            this.layered = ThemeSupport.c();
            this.bounds.Size = this.MeasureText();
            if (this.ajh.IsEmpty)
            {
                PlaceAt(Cursor.Position);
            }
            else
            {
                PlaceAt(this.ajh);
            }
            CreateParams cp = new CreateParams();
            cp.X = this.bounds.X;
            cp.Y = this.bounds.Y;
            cp.Style = unchecked((int)0x80000000);
            cp.Height = this.bounds.Height;
            cp.Width = this.bounds.Width;
            cp.Parent = IntPtr.Zero;
            // When layered, an extra extended-style bit is added to the base value.
            cp.ExStyle = 136;
            if (this.layered)
            {
                cp.ExStyle += 0x80000;
            }
            this.CreateHandle(cp);
            Janus.Windows.UI.BRARORA.ShowWindow(this.Handle, 4);
            // The fade starts only if b(location) has not cleared fadeEnabled and n() or r() has
            // not disposed fadeTimer. Otherwise the window just appears at its current opacity.
            if ((this.layered && this.fadeEnabled) && (this.fadeTimer != null))
            {
                this.fadeTimer.Start();
            }
        }

        /// <summary>
        /// Returns the delay before the ToolTip is shown, in milliseconds.
        /// Sets the delay before the ToolTip is shown, in milliseconds.
        /// </summary>
        public int p()
        {
            return this.initialDelay;
        }

        public void b(int delay)
        {
            this.initialDelay = delay;
        }

        /// <summary>
        /// Returns a value that represents the total visibility time of the ToolTip, in milliseconds.
        /// Sets a value that represents the total visibility time of the ToolTip, in milliseconds.
        /// </summary>
        public int o()
        {
            return this.autoPopDelay;
        }

        public void a(int delay)
        {
            this.autoPopDelay = delay;
        }

        /// <summary>
        /// Returns whether the ToolTip stays visible until it is hidden explicitly.
        /// Sets whether the ToolTip stays visible until it is hidden explicitly.
        /// </summary>
        public bool s()
        {
            return this.keepVisible;
        }

        public void b(bool value)
        {
            this.keepVisible = value;
        }

        public void a(string text, Control owner)
        {
            // A repeat call while a request is active does not restart the delay. It replaces the
            // text and calls ToggleVisibility at once, which shows the tip if no hide is pending
            // and hides it if one is.
            if (this.ajo)
            {
                this.aje = text;
                this.ToggleVisibility();
                return;
            }
            this.ajo = true;
            // delayTimer is used here without a null check, so InitializeTimers must have run.
            // After r() has nulled the timer, this call fails.
            this.delayTimer.Stop();
            this.aji = owner;
            this.aje = text;
            if (this.initialDelay > 0)
            {
                this.delayTimer.Interval = this.initialDelay;
                this.delayTimer.Start();
                return;
            }
            this.ToggleVisibility();
        }

        private void ShowToolTip()
        {
            // The filter is added before the window exists, and every hide path removes it: r()
            // removes it directly and n() removes it through filterTimer.
            Application.AddMessageFilter(this);
            this.CreateToolTipWindow();
            BRARORA.SetCursor(BRARORA.LoadCursor(IntPtr.Zero, 32512));
            this.visible = true;
        }

        /// <summary>
        /// Changes the tooltip text and moves the window to fit it.
        /// </summary>
        /// <param name="text">The new tooltip text.</param>
        public void a(string text)
        {
            this.aje = text;
            // Re-measuring and re-placing here keeps the window fitted to the new text before
            // b(location) moves it.
            this.bounds.Size = this.MeasureText();
            if (this.ajh.IsEmpty)
            {
                PlaceAt(Cursor.Position);
            }
            else
            {
                PlaceAt(this.ajh);
            }
            this.b(this.bounds.Location);
        }

        public void b(System.Drawing.Point location)
        {
            // Full opacity and a cleared fadeEnabled make a replaced or moved tip appear at once.
            // When the early-return path below is taken, fadeEnabled stays false, so later shows
            // also skip the fade until the move branch runs.
            opacity = 255;
            fadeEnabled = false;
            if (
                this.Handle.Equals(IntPtr.Zero) ||
                !visible)
            {
                delayTimer.Stop();
                ShowToolTip();
                return;
            }
            bounds.Location = location;
            // Only the position changes, and the window keeps its size. A layered window is
            // re-rendered afterwards because its pixels come from UpdateLayeredWindow, not from
            // paint messages.
            BRARORA.SetWindowPos(Handle, IntPtr.Zero, location.X, location.Y, 0, 0, 529);
            if (layered)
            {
                RenderLayered();
            }
            fadeEnabled = true;
        }

        internal void n()
        {
            // Resetting ajo and hidePending lets the next a(text, owner) call start a new delay.
            this.ajo = false;
            if (delayTimer != null)
            {
                delayTimer.Stop();
            }
            opacity = 20;
            hidePending = false;
            if (fadeTimer != null)
            {
                // fadeTimer is disposed and nulled here, and nothing in these members recreates
                // it. After the first hide, CreateToolTipWindow therefore skips the fade.
                fadeTimer.Stop();
                if (fadeTimer != null)
                {
                    fadeTimer.Dispose();
                    fadeTimer = null;
                }
            }
            if (visible)
            {
                BRARORA.ShowWindow(Handle, 0);
                this.DestroyHandle();

                // The message filter is not removed here. OnFilterTimerTick removes it about 10 ms
                // later, even though n() is also reached from inside PreFilterMessage.
                filterTimer = new System.Windows.Forms.Timer();
                filterTimer.Tick += new System.EventHandler(this.OnFilterTimerTick);
                filterTimer.Interval = 10;
                filterTimer.Start();
                visible = false;
            }
        }

        internal void r()
        {
            // r() is the full teardown. It disposes both the delay and fade timers, so a(text,
            // owner) cannot be used afterwards.
            this.ajo = false;
            if (delayTimer != null)
            {
                delayTimer.Stop();
                if (delayTimer != null)
                {
                    delayTimer.Dispose();
                    delayTimer = null;
                }
            }
            if (fadeTimer != null)
            {
                fadeTimer.Stop();
                if (fadeTimer != null)
                {
                    fadeTimer.Dispose();
                    fadeTimer = null;
                }
            }
            opacity = 20;
            hidePending = false;
            if (visible)
            {
                BRARORA.ShowWindow(Handle, 0);
                this.DestroyHandle();

                // The filter and any pending filterTimer are removed here only while visible. If
                // the tip was already hidden by n(), the pending filterTimer removes the filter on
                // its own tick.
                Application.RemoveMessageFilter(this);
                if (filterTimer != null)
                {
                    filterTimer.Stop();
                    if (filterTimer != null)
                    {
                        filterTimer.Dispose();
                        filterTimer = null;
                    }
                }
                visible = false;
            }
        }

        private void OnFilterTimerTick(object sender, System.EventArgs e)
        {
            Application.RemoveMessageFilter(this);
            if (filterTimer != null)
            {
                // The field is cleared before Stop and Dispose, so the timer acts only once and a
                // later hide can create a fresh one.
                System.Windows.Forms.Timer timer = filterTimer;
                filterTimer = null;
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Returns if the ToolTips is being displayed.
        /// Displays or hides the ToolTips.
        /// </summary>
        internal bool q()
        {
            return visible;
        }

        internal void a(bool value)
        {
            if (visible != value)
            {
                // This path shows or hides at once. It bypasses both the initial delay and the
                // auto-hide interval.
                if (value)
                {
                    ShowToolTip();
                }
                else
                {
                    n();
                }
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message msg)
        {
            // Message 1025 and every message listed in the switch below hide the tip through n()
            // without reaching the base handler.
            if (msg.Msg == 1025)
            {
                n();
                return;
            }
            switch (msg.Msg)
            {
                case 0x84:
                    {
                        // The results -1 and 3 are returned directly, and the base handler is
                        // skipped for these messages.
                        msg.Result = new IntPtr(-1);
                        return;
                    }
                case 161:
                case 0xa4:
                case 0xa7:
                case 0x201:
                case 0x204:
                case 0x207:
                    {
                        n();
                        return;
                    }
                case 0x1c:
                    {
                        n();
                        return;
                    }
                case 0x21:
                    {
                        msg.Result = new IntPtr(3);
                        return;
                    }
                case 0xf:
                    {
                        this.PaintWindow(msg);
                        return;
                    }
                case 0x20:
                    {
                        BRARORA.SetCursor(BRARORA.LoadCursor(IntPtr.Zero, 32512));
                        return;
                    }
            }
            base.WndProc(ref msg);
        }

        private void RenderLayered()
        {
            // The bitmap holds the whole window, including the shadow margin, so
            // UpdateLayeredWindow replaces every pixel at once.
            Bitmap bitmap = new Bitmap(this.bounds.Width, this.bounds.Height, PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(bitmap);
            Rectangle drect = new Rectangle(0, 0, this.bounds.Width, this.bounds.Height);
            this.DrawToolTip(graphics, drect);
            IntPtr screenDC = BRARORA.GetDC(IntPtr.Zero);
            IntPtr memDC = BRARORA.CreateCompatibleDC(screenDC);
            IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
            IntPtr oldBitmap = BRARORA.SelectObject(memDC, hBitmap);
            Janusd.d lpPoint;
            lpPoint.a = this.bounds.X;
            lpPoint.b = this.bounds.Y;
            Janusd.d lpPoint2;
            lpPoint2.a = 0;
            lpPoint2.b = 0;
            Janusd.f psize;
            psize.a = this.bounds.Width;
            psize.b = this.bounds.Height;
            Janusd.e pblend = new Janusd.e();
            pblend.a = 0;
            // opacity is written into pblend.c. Each fade tick calls this method again, so each
            // step pushes the whole image with the new value.
            pblend.c = (byte)opacity;
            pblend.b = 0;
            pblend.d = 1;
            BRARORA.UpdateLayeredWindow(this.Handle, screenDC, ref lpPoint, ref psize, memDC, ref lpPoint2, 0, ref pblend, 2);
            // The old bitmap must be selected back into the memory context before hBitmap is
            // deleted. Then both contexts and the GDI+ objects are released.
            BRARORA.SelectObject(memDC, oldBitmap);
            BRARORA.ReleaseDC(IntPtr.Zero, screenDC);
            BRARORA.DeleteObject(hBitmap);
            BRARORA.DeleteDC(memDC);
            graphics.Dispose();
            bitmap.Dispose();
        }

        protected void PaintWindow(System.Windows.Forms.Message msg)
        {
            Janusd.a paintStruct;
            paintStruct = new Janusd.a();
            // BeginPaint must be paired with the EndPaint at the end even if nothing is drawn, or
            // the paint request is not cleared.
            IntPtr hdc = BRARORA.BeginPaint(msg.HWnd, ref paintStruct);
            Janusd.i windowRECT;
            windowRECT = new Janusd.i();
            BRARORA.GetWindowRect(msg.HWnd, ref windowRECT);
            // Width and height are taken as differences of the window rectangle's edges, giving a
            // drawing origin of (0, 0).
            Rectangle drect = new Rectangle(0, 0, windowRECT.c - windowRECT.a, windowRECT.d - windowRECT.b);
            Graphics graphics = Graphics.FromHdc(hdc);
            // Drawing goes to an offscreen bitmap first and is then copied in one
            // DrawImageUnscaled call.
            Bitmap bitmap = new Bitmap(drect.Width, drect.Height);
            Graphics graphics2 = Graphics.FromImage(bitmap);
            this.DrawToolTip(graphics2, drect);
            graphics.DrawImageUnscaled(bitmap, 0, 0);
            graphics2.Dispose();
            bitmap.Dispose();
            graphics.Dispose();
            BRARORA.EndPaint(msg.HWnd, ref paintStruct);
        }

        private void InitializeTimers()
        {
            this.delayTimer = new System.Windows.Forms.Timer();
            this.delayTimer.Tick += new System.EventHandler(this.OnDelayTimerTick);
            this.fadeTimer = new System.Windows.Forms.Timer();
            // Each tick adds 80 to opacity, up to 255. Starting from 20 (set by n() or r()), the
            // steps are 100, 180 and 255, which is three ticks or about 210 ms. From the default
            // of 0, the steps are 80, 160, 240 and 255.
            this.fadeTimer.Interval = 70;
            this.fadeTimer.Tick += new System.EventHandler(this.OnFadeTimerTick);
        }

        private void OnFadeTimerTick(object sender, System.EventArgs e) //Fade Effect
        {
            if ((opacity + 80) < 255)
            {
                opacity += 80;
            }
            else
            {
                opacity = 255;
            }
            RenderLayered();
            if (opacity >= 255)
            {
                fadeTimer.Stop();
            }
        }

        private void OnDelayTimerTick(object sender, System.EventArgs e)
        {
            // The one timer serves both waits. It is stopped here so it does not tick again before
            // ToggleVisibility sets its next interval.
            delayTimer.Stop();
            this.ToggleVisibility();
        }

        private void ToggleVisibility()
        {
            if (!hidePending)
            {
                ShowToolTip();
                // When s() is false, o() must be positive, because a Windows Forms Timer rejects
                // an Interval of zero or less. For example, initialDelay 500 and autoPopDelay 5000
                // show the tip at about 500 ms and hide it at about 5500 ms.
                if (!s())
                {
                    delayTimer.Interval = o();
                    hidePending = true;
                    delayTimer.Start();
                }
            }
            else
            {
                n();
            }
        }

        bool System.Windows.Forms.IMessageFilter.PreFilterMessage(ref Message m)
        {
            // The filter sees messages for every window on the thread, not just the tip. It always
            // returns false, so messages are still delivered after the tip hides.
            switch (m.Msg)
            {
                // This message hides the tip only when it targets the owner's top-level window, or
                // the owner itself when the owner has no top-level control.
                case 0x6:
                    if (this.aji != null)
                    {
                        if (this.aji.TopLevelControl != null)
                        {
                            if (m.HWnd == this.aji.TopLevelControl.Handle)
                                this.n();
                        }
                        else if (this.aji.Handle == m.HWnd)
                            this.n();
                    }
                    break;
                case 161:
                case 163:
                case 164:
                case 166:
                case 167:
                case 169:
                case 513:
                case 515:
                case 516:
                case 518:
                case 519:
                case 521:
                    this.n();
                    break;
            }

            return false;
        }
    }
}
