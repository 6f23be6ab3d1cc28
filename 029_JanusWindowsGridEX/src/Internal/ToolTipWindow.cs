/*
 * Shows a top-most, non-activating tip window for a grid, timed by Windows Forms timers. Show
 * records the text and position and starts a delay timer. When it ticks, OnDelayTimerTick can
 * check that the cursor is still inside HoverBounds and pull fresh text from the grid, then
 * ShowOrHide displays the tip and reuses the same timer for the auto-pop delay, whose next tick
 * hides it. Display installs a mouse-down message filter and CreateTipWindow measures, places and
 * creates the native window. With layered windows UpdateLayered renders the tip with a drop shadow
 * and a fade timer raises its opacity; otherwise WM_PAINT draws it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// Tool tip window shown by the grid, with delayed display, fade-in and shadow.
    /// </summary>

    internal class ToolTipWindow : NativeWindow
    {
        #region Private Members

        /// <summary>
        /// Extended styles: the tip stays above other windows, is a tool window, and becomes
        /// layered when the OS supports it so per-pixel alpha and constant opacity can be applied.
        /// </summary>
        private const int WS_EX_TOPMOST = 0x8;
        private const int WS_EX_TOOLWINDOW = 0x80;
        private const int WS_EX_LAYERED = 0x80000;
        private const int SW_HIDE = 0;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SWP_NOSIZE = 0x1;
        private const int SWP_NOACTIVATE = 0x10;
        private const int SWP_NOOWNERZORDER = 0x200;
        /// <summary>
        /// ULW_ALPHA makes UpdateLayeredWindow blend with the blend function; MA_NOACTIVATE is the
        /// reply to WM_MOUSEACTIVATE so a click never activates the tip.
        /// </summary>
        private const int ULW_ALPHA = 2;
        private const uint IDC_ARROW = 32512;
        private const int MA_NOACTIVATE = 3;

        private const int WM_PAINT = 15;
        private const int WM_ACTIVATEAPP = 28;
        private const int WM_SETCURSOR = 32;
        private const int WM_MOUSEACTIVATE = 33;
        private const int WM_NCHITTEST = 132;
        private const int WM_NCLBUTTONDOWN = 161;
        private const int WM_NCRBUTTONDOWN = 164;
        private const int WM_NCMBUTTONDOWN = 167;
        private const int WM_LBUTTONDOWN = 513;
        private const int WM_RBUTTONDOWN = 516;
        private const int WM_MBUTTONDOWN = 519;

        /// <summary>
        /// Screen rectangle the cursor must still be inside when the delay timer ticks; an empty
        /// rectangle turns the check off.
        /// </summary>
        internal Rectangle HoverBounds;
        private Control ownerControl;
        private bool useCompatibleTextRendering;

        private bool wordWrap = false;
        private bool followCursor = false;
        /// <summary>
        /// When set, the text shown is fetched from this grid at each delay tick, replacing the
        /// text given to Show.
        /// </summary>
        internal GridEX Grid;
        private JanusColorScheme colorScheme;
        internal bool Flag = false;
        private string text = "";
        private Size infoSize = Size.Empty;
        private Font font;
        /// <summary>
        /// Result of MeasureSize including padding; used for the window size, the screen clamping
        /// in AdjustLocation and the size of the layered bitmap.
        /// </summary>
        private Size actualSize = Size.Empty;
        private bool layered;
        /// <summary>
        /// Cleared by MoveTo while it places the tip, so a tip created or moved there appears at
        /// full opacity without fading.
        /// </summary>
        private bool fadeIn = true;
        /// <summary>
        /// True from a successful Display until Hide or Reset destroys the window; shown, below,
        /// tracks the timer cycle instead.
        /// </summary>
        private bool visible;
        private ToolTipMouseDownFilter messageFilter;
        private Point location = Point.Empty;
        private int initialDelay = 500;
        private int autoPopDelay = 5000;
        /// <summary>
        /// One-shot timer created by Hide so the message filter is removed on a later tick instead
        /// of inside Hide.
        /// </summary>
        private System.Windows.Forms.Timer filterRemovalTimer;
        /// <summary>
        /// When not empty, overrides both the position passed to Show and the cursor position.
        /// </summary>
        internal Point FixedLocation = Point.Empty;
        /// <summary>
        /// Constant alpha for UpdateLayeredWindow; 20 at rest, raised to 255 by the fade timer or
        /// by MoveTo.
        /// </summary>
        private int opacity = 20;
        private System.Windows.Forms.Timer delayTimer;
        private System.Windows.Forms.Timer fadeTimer;
        /// <summary>
        /// Tells ShowOrHide whether the next delay-timer tick should display the tip or hide it.
        /// </summary>
        private bool shown;
        /// <summary>
        /// Shadow images are built lazily on first use and reused for every later paint.
        /// </summary>
        private Bitmap bottomShadowCorner;
        private Bitmap rightShadowCorner;
        private Bitmap cornerShadow;

        #endregion

        #region Construction

        /// <summary>
        /// The control supplies the default font, the right-to-left layout used when drawing, and
        /// the top-level form whose focus Display checks.
        /// </summary>
        internal ToolTipWindow(Control control, bool useCompatibleTextRendering)
        {
            this.useCompatibleTextRendering = useCompatibleTextRendering;
            ownerControl = control;
            Initialize();
        }


        #endregion

        #region Public Members

        // Whether the tip's text is drawn with GDI+ (Graphics.DrawString) instead of GDI (TextRenderer).
        internal bool UseCompatibleTextRendering
        {
            get { return this.useCompatibleTextRendering; }
            set { this.useCompatibleTextRendering = value; }
        }

        internal bool GetWordWrap()
        {
            return wordWrap;
        }

        internal void SetWordWrap(bool value)
        {
            wordWrap = value;
        }

        internal bool GetFollowCursor()
        {
            return followCursor;
        }

        internal void SetFollowCursor(bool value)
        {
            followCursor = value;
        }

        internal string GetText()
        {
            return text;
        }

        /// <summary>
        /// Changing the text tears down any visible tip first and, for non-empty text, restarts the
        /// delay cycle through Show; setting the same text again does nothing, so a tip already up
        /// keeps its timing.
        /// </summary>
        internal void SetText(string value)
        {
            if (text != value)
            {
                Reset();
                text = value;

                if (text != null && text.Length > 0)
                    Show();
            }
        }

        public Size GetInfoSize()
        {
            return infoSize;
        }

        /// <summary>
        /// A width of zero makes MeasureSize fit the tip to the text; a non-zero width with zero
        /// height wraps to that width and measures only the height; both non-zero are used as
        /// given.
        /// </summary>
        public void SetInfoSize(Size value)
        {
            if (infoSize != value)
            {
                infoSize = value;
            }
        }

        internal JanusColorScheme GetColorScheme()
        {
            return colorScheme;
        }

        internal void SetColorScheme(JanusColorScheme value)
        {
            colorScheme = value;
        }

        /// <summary>
        /// Paints border, background, text and, for layered windows, the shadow into bounds; shared
        /// by UpdateLayered and PaintWindow so both paths draw the same tip.
        /// </summary>
        private void DrawTip(Graphics graphics, Rectangle bounds)
        {
            TextFormat textRenderer = new TextFormat(false);
            textRenderer.RTLLayout = ownerControl.RightToLeft;
            // On layered windows the right and bottom 4 pixels are kept free for the shadow
            // DrawShadow paints outside the tip.
            if (layered)
            {
                bounds.Width -= 4;
                bounds.Height -= 4;
            }
            // All later drawing uses the rectangle returned here, not the bounds passed in.
            bounds = JNSCK.DrawBackground(graphics, SystemPens.ControlDarkDark, bounds);
            textRenderer.Alignment = StringAlignment.Near;
            textRenderer.LineAlignment = StringAlignment.Center;
            textRenderer.WordWrap = wordWrap;
            if (colorScheme == null)
                graphics.FillRectangle(SystemBrushes.Info, bounds);
            else
            {
                Brush backBrush = new SolidBrush(colorScheme.InfoColor);
                graphics.FillRectangle(backBrush, bounds);
                backBrush.Dispose();
            }
            Brush textBrush;
            if (colorScheme == null)
                textBrush = new SolidBrush(SystemColors.InfoText);
            else
                textBrush = new SolidBrush(colorScheme.InfoTextColor);
            // Text failing the length check is drawn truncated; MeasureSize makes the same choice
            // when it sizes to the text, so drawn and measured text match.
            if (!JNSCK.IsTextLengthValid(text))
                textRenderer.DrawText(graphics, JNSCK.TruncateText(text), bounds, GetFont(), textBrush);
            else
                textRenderer.DrawText(graphics, text, bounds, GetFont(), textBrush);
            textBrush.Dispose();
            textRenderer.Dispose();
            // Grows the inner rectangle by one pixel per side so the shadow starts at its outer
            // edge.
            bounds.Inflate(1, 1);
            if (layered)
                DrawShadow(graphics, bounds);
        }

        /// <summary>
        /// Measures on a screen DC, since the window may not exist yet, and stores the result in
        /// actualSize; the Assert covers the unmanaged GetDC and ReleaseDC calls and is reverted in
        /// finally.
        /// </summary>
        private Size MeasureSize()
        {
            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            permission.Assert();

            try
            {
                TextFormat textRenderer = new TextFormat(false);
                textRenderer.WordWrap = wordWrap;
                actualSize = infoSize;
                // Example: text measuring 100 by 15 becomes 101 by 16 here and 107 by 24 after the
                // padding below.
                if (actualSize.Width == 0)
                {
                    IntPtr hdc = UnsafeNativeMethods.GetDC(IntPtr.Zero);
                    Graphics graphics = Graphics.FromHdc(hdc);
                    if (!JNSCK.IsTextLengthValid(text))
                        actualSize = textRenderer.MeasureString(graphics, JNSCK.TruncateText(text), GetFont(), 0).ToSize();
                    else
                        actualSize = textRenderer.MeasureString(graphics, text, GetFont(), 0).ToSize();
                    actualSize.Height += 1;
                    actualSize.Width += 1;
                    graphics.Dispose();
                    UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, hdc);
                }
                else if (actualSize.Height == 0)
                {
                    IntPtr hdc = UnsafeNativeMethods.GetDC(IntPtr.Zero);
                    Graphics graphics = Graphics.FromHdc(hdc);
                    actualSize.Height = (int)textRenderer.MeasureString(graphics, text, GetFont(), actualSize.Width).Height + 1;
                    graphics.Dispose();
                    UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, hdc);
                }
                // Fixed padding around the text, which also covers the 4 pixels DrawTip reserves
                // for the shadow on layered windows.
                actualSize.Width += 6;
                actualSize.Height += 8;
                // Only the width is clamped to the virtual screen; the height is left as measured.
                Rectangle screen = SystemInformation.VirtualScreen;
                if (actualSize.Width > screen.Width)
                    actualSize.Width = screen.Width;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            return actualSize;
        }

        /// <summary>
        /// Falls back to the owner control's font while no font has been set.
        /// </summary>
        public Font GetFont()
        {
            if (font == null)
                return ownerControl.Font;
            return font;
        }

        public void SetFont(Font value)
        {
            font = value;
        }

        /// <summary>
        /// Keeps the tip on the virtual screen: x is clamped to the right edge, then to the left,
        /// so a tip wider than the screen starts at its left edge; y instead moves up by the tip's
        /// own height. Example: right edge 1920, x 1850, width 107 gives x 1813.
        /// </summary>
        private void AdjustLocation()
        {
            int x = location.X;
            int y = location.Y;
            Rectangle screen = SystemInformation.VirtualScreen;
            if (x + actualSize.Width > screen.Right)
                x = screen.Right - actualSize.Width;
            if (x < screen.X)
                x = screen.X;
            if (y + actualSize.Height > screen.Bottom)
                y -= actualSize.Height;
            location.X = x;
            location.Y = y;
        }

        /// <summary>
        /// Picks the position, measures, clamps and creates the native window at its final size and
        /// place, then starts the fade or draws the layered content once.
        /// </summary>
        private void CreateTipWindow()
        {
            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Assert();
            try
            {
                if (!FixedLocation.IsEmpty)
                    location = FixedLocation;
                else if (followCursor || location.IsEmpty)
                {
                    location = Cursor.Position;
                    location.Y += 20;
                }
                // Checked on each creation; it decides the window style, DrawTip's shadow margin
                // and whether content comes from UpdateLayered or WM_PAINT.
                layered = OSFeature.Feature.IsPresent(OSFeature.LayeredWindows);
                Size size = MeasureSize();
                AdjustLocation();
                Point position = location;
                CreateParams createParams = new CreateParams();
                createParams.X = position.X;
                createParams.Y = position.Y;
                createParams.Height = size.Height;
                createParams.Width = size.Width;
                createParams.Parent = IntPtr.Zero;
                createParams.Style = unchecked((int)0x80000000);
                createParams.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
                if (layered)
                    createParams.ExStyle |= WS_EX_LAYERED;
                CreateHandle(createParams);
                UnsafeNativeMethods.ShowWindow(Handle, SW_SHOWNOACTIVATE);
                // With fade-in the first UpdateLayered call comes on the first fade tick at
                // opacity 100; without it the tip is drawn once at the current opacity, which
                // MoveTo sets to 255.
                if (layered && fadeIn)
                {
                    EnsureFadeTimer();
                    fadeTimer.Start();
                }
                else if (layered)
                    UpdateLayered(location);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        internal bool GetVisible()
        {
            return visible;
        }

        /// <summary>
        /// Goes straight to Display or Hide, skipping the delay timer; Display may still decline to
        /// show.
        /// </summary>
        internal void SetVisible(bool value)
        {
            if (visible != value)
                if (value)
                    Display();
                else
                    Hide();
        }

        public void Show()
        {
            Show(text);
        }

        public void Show(string value)
        {
            this.Show(value, Point.Empty);
        }

        public int GetInitialDelay()
        {
            return initialDelay;
        }

        public void SetInitialDelay(int value)
        {
            initialDelay = value;
        }

        public int GetAutoPopDelay()
        {
            return autoPopDelay;
        }

        public void SetAutoPopDelay(int value)
        {
            autoPopDelay = value;
        }

        /// <summary>
        /// Any pending delay or auto-pop timer is discarded first, so repeated calls restart the
        /// wait; an initialDelay of zero or less shows at once.
        /// </summary>
        public void Show(string value, Point position)
        {
            if (delayTimer != null)
                StopDelayTimer();
            text = value;
            location = position;
            if (initialDelay > 0)
            {
                EnsureDelayTimer();
                delayTimer.Interval = initialDelay;
                delayTimer.Start();
            }
            else
                ShowOrHide();
        }

        /// <summary>
        /// Creates and shows the tip if there is text and the form containing the owner control has
        /// focus; otherwise returns and leaves visible false.
        /// </summary>
        private void Display()
        {
            if (text == null || text.Length == 0)
                return;
            if (ownerControl != null)
            {
                UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
                uiPermission.Assert();
                Control topLevel = null;
                try
                {
                    topLevel = ownerControl.TopLevelControl;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if (topLevel != null && !topLevel.ContainsFocus)
                    return;
            }
            // The filter is installed before the window exists; Hide removes it on a later timer
            // tick, Reset removes it at once.
            messageFilter = new ToolTipMouseDownFilter(this);
            SecurityPermission securityPermission =
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            securityPermission.Assert();
            try
            {
                Application.AddMessageFilter(messageFilter);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            CreateTipWindow();
            // Forces the arrow cursor as the tip appears, matching the WM_SETCURSOR handling.
            UnsafeNativeMethods.SetCursor(UnsafeNativeMethods.LoadCursor(IntPtr.Zero, IDC_ARROW));
            visible = true;
        }

        /// <summary>
        /// Places the tip 16 pixels below the cursor, unlike the 20 pixels CreateTipWindow uses.
        /// </summary>
        public void MoveToCursor()
        {
            Point position = Cursor.Position;
            position.Y += 16;
            this.MoveTo(position);
        }

        /// <summary>
        /// Forces full opacity with no fade. Without a window the tip is shown at once at the
        /// position, dropping any pending delay; the same position is a no-op; otherwise the window
        /// moves without resizing or activating, and layered windows are redrawn because
        /// UpdateLayeredWindow also takes the position.
        /// </summary>
        public void MoveTo(Point position)
        {
            opacity = 255;
            fadeIn = false;
            if (Handle.Equals(IntPtr.Zero) || !visible)
            {
                StopDelayTimer();
                location = position;
                Display();
                return;
            }
            else if (position.Equals(location))
                return;
            else
            {
                location = position;

                UnsafeNativeMethods.SetWindowPos(Handle, IntPtr.Zero, position.X, position.Y, 0, 0, SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);
                if (layered)
                    UpdateLayered(location);
            }
            // Fade-in is re-enabled only after an actual move.
            fadeIn = true;
        }

        /// <summary>
        /// Stops both timers and resets opacity and shown for the next cycle; if the window exists
        /// it is destroyed and the message filter is removed 10 ms later by
        /// OnFilterRemovalTimerTick.
        /// </summary>
        internal void Hide()
        {
            StopDelayTimer();
            opacity = 20;
            shown = false;
            if (fadeTimer != null)
            {
                fadeTimer.Stop();
                fadeTimer.Dispose();
                fadeTimer.Tick -= new EventHandler(OnFadeTimerTick);
                fadeTimer = null;
            }
            if (visible)
            {
                UnsafeNativeMethods.ShowWindow(Handle, SW_HIDE);
                DestroyHandle();
                filterRemovalTimer = new System.Windows.Forms.Timer();
                filterRemovalTimer.Tick += new EventHandler(OnFilterRemovalTimerTick);
                filterRemovalTimer.Interval = 10;
                filterRemovalTimer.Start();
                visible = false;
            }
        }

        /// <summary>
        /// Tears the tip down like Hide but removes the message filter at once and cancels a
        /// pending filter removal; it leaves the delay timer running, so a pending delayed show
        /// still fires.
        /// </summary>
        internal void Reset()
        {
            if (fadeTimer != null)
            {
                fadeTimer.Stop();
                fadeTimer.Dispose();
                fadeTimer.Tick -= new EventHandler(OnFadeTimerTick);
                fadeTimer = null;
            }
            opacity = 20;
            shown = false;
            if (visible)
            {
                UnsafeNativeMethods.ShowWindow(Handle, SW_HIDE);
                DestroyHandle();
                Application.RemoveMessageFilter(messageFilter);
                messageFilter = null;
                if (filterRemovalTimer != null)
                {
                    filterRemovalTimer.Stop();
                    filterRemovalTimer.Dispose();
                    filterRemovalTimer.Tick -= new EventHandler(OnFilterRemovalTimerTick);
                    filterRemovalTimer = null;
                }
                visible = false;
            }
        }

        /// <summary>
        /// Runs once: removes the filter, then disposes and detaches itself.
        /// </summary>
        private void OnFilterRemovalTimerTick(object sender, EventArgs e)
        {
            Application.RemoveMessageFilter(messageFilter);
            messageFilter = null;
            filterRemovalTimer.Stop();
            filterRemovalTimer.Dispose();
            filterRemovalTimer.Tick -= new EventHandler(OnFilterRemovalTimerTick);
            filterRemovalTimer = null;
        }

        /// <summary>
        /// Keeps the tip passive: it passes hit tests through, never activates, hides on mouse
        /// presses, paints itself and keeps the arrow cursor.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    // -1 is HTTRANSPARENT, so the mouse acts on the window beneath the tip.
                    m.Result = new IntPtr(-1);
                    return;

                case WM_NCLBUTTONDOWN:
                case WM_NCRBUTTONDOWN:
                case WM_NCMBUTTONDOWN:
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MBUTTONDOWN:
                    // Any mouse button press that reaches the tip window hides it.
                    Hide();
                    return;

                case WM_ACTIVATEAPP:
                    // A change in application activation, in either direction, tears the tip down
                    // at once, including its message filter.
                    Reset();
                    return;

                case WM_MOUSEACTIVATE:
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;

                case WM_PAINT:
                    this.PaintWindow(m);
                    return;

                case WM_SETCURSOR:
                    // Returning without calling the base keeps the arrow cursor over the tip.
                    UnsafeNativeMethods.SetCursor(UnsafeNativeMethods.LoadCursor(IntPtr.Zero, IDC_ARROW));
                    return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Renders the whole tip into a 32-bit ARGB bitmap of actualSize and hands it, with the
        /// screen position and current opacity, to UpdateLayeredWindow; called on each fade step
        /// and each layered move.
        /// </summary>
        private void UpdateLayered(Point position)
        {
            Bitmap bitmap = new Bitmap(actualSize.Width, actualSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(bitmap);
            Rectangle bounds = new Rectangle(0, 0, actualSize.Width, actualSize.Height);
            DrawTip(graphics, bounds);
            IntPtr screenDc = UnsafeNativeMethods.GetDC(IntPtr.Zero);
            IntPtr memoryDc = UnsafeNativeMethods.CreateCompatibleDC(screenDc);
            // Every GDI object made here is released below; the old bitmap is selected back into
            // the memory DC before the HBITMAP is deleted.
            IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
            IntPtr oldBitmap = UnsafeNativeMethods.SelectObject(memoryDc, hBitmap);
            UnsafeNativeMethods.SIZE1 size;
            size.cx = actualSize.Width;
            size.cy = actualSize.Height;
            UnsafeNativeMethods.POINT1 destination;
            destination.x = position.X;
            destination.y = position.Y;
            UnsafeNativeMethods.POINT1 source;
            source.x = 0;
            source.y = 0;
            UnsafeNativeMethods.BLENDFUNCTION1 blend = new UnsafeNativeMethods.BLENDFUNCTION1();
            blend.BlendOp = 0;
            blend.BlendFlags = 0;
            // SourceConstantAlpha scales the whole image by opacity; AlphaFormat 1 is
            // AC_SRC_ALPHA, so the bitmap's per-pixel alpha, including the shadow's, is honored as
            // well.
            blend.SourceConstantAlpha = (byte)opacity;
            blend.AlphaFormat = 0x1;
            UnsafeNativeMethods.UpdateLayeredWindow(Handle, screenDc, ref destination, ref size, memoryDc, ref source, 0, ref blend,
              ULW_ALPHA);
            UnsafeNativeMethods.SelectObject(memoryDc, oldBitmap);
            UnsafeNativeMethods.ReleaseDC(IntPtr.Zero, screenDc);
            UnsafeNativeMethods.DeleteObject(hBitmap);
            UnsafeNativeMethods.DeleteDC(memoryDc);
            graphics.Dispose();
            bitmap.Dispose();
        }

        /// <summary>
        /// Draws into an off-screen bitmap sized from the window rectangle and copies it to the
        /// window in one step; GetWindowRect gives screen coordinates, so only its width and height
        /// are used.
        /// </summary>
        private void PaintWindow(Message message)
        {
            SecurityPermission permission =
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            permission.Assert();
            try
            {
                UnsafeNativeMethods.PAINTSTRUCT_1 paintStruct = new UnsafeNativeMethods.PAINTSTRUCT_1();
                IntPtr hdc = UnsafeNativeMethods.BeginPaint(message.HWnd, ref paintStruct);
                UnsafeNativeMethods.RECT_1 clientRect = new UnsafeNativeMethods.RECT_1();
                UnsafeNativeMethods.GetWindowRect(message.HWnd, ref clientRect);
                Rectangle bounds = new Rectangle(0, 0, clientRect.right - clientRect.left, clientRect.bottom - clientRect.top);
                Graphics windowGraphics = Graphics.FromHdc(hdc);
                Bitmap buffer = new Bitmap(bounds.Width, bounds.Height);
                Graphics bufferGraphics = Graphics.FromImage(buffer);
                bufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                this.DrawTip(bufferGraphics, bounds);
                windowGraphics.DrawImageUnscaled(buffer, 0, 0);
                bufferGraphics.Dispose();
                buffer.Dispose();
                windowGraphics.Dispose();
                UnsafeNativeMethods.EndPaint(message.HWnd, ref paintStruct);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        #endregion

        private void Initialize()
        {
        }

        #region Private Methods

        /// <summary>
        /// One timer serves both the initial delay and the auto-pop delay; callers set the interval
        /// before starting it.
        /// </summary>
        private void EnsureDelayTimer()
        {
            if (delayTimer == null)
            {
                delayTimer = new System.Windows.Forms.Timer();
                delayTimer.Tick += new EventHandler(OnDelayTimerTick);
            }
        }

        /// <summary>
        /// Disposes and nulls the timer so EnsureDelayTimer builds a new one next time.
        /// </summary>
        private void StopDelayTimer()
        {
            if (delayTimer != null)
            {
                delayTimer.Stop();
                delayTimer.Tick -= new EventHandler(OnDelayTimerTick);
                delayTimer.Dispose();
                delayTimer = null;
            }
        }

        /// <summary>
        /// The fade advances every 70 ms.
        /// </summary>
        private void EnsureFadeTimer()
        {
            if (fadeTimer == null)
            {
                fadeTimer = new System.Windows.Forms.Timer();
                fadeTimer.Interval = 70;
                fadeTimer.Tick += new EventHandler(OnFadeTimerTick);
            }
        }

        /// <summary>
        /// Example: opacity goes 20, 100, 180, then caps at 255, so the fade takes three ticks,
        /// about 210 ms; the stopped timer is disposed later by Hide or Reset.
        /// </summary>
        private void OnFadeTimerTick(object sender, EventArgs e)
        {
            if (opacity + 80 < 255)
                opacity += 80;
            else
                opacity = 255;
            UpdateLayered(location);
            if (opacity >= 255)
                fadeTimer.Stop();
        }

        /// <summary>
        /// Handles both initial-delay and auto-pop ticks; the timer is disposed first, so a cursor
        /// outside a non-empty HoverBounds, or empty grid text, ends the tick with no timer left
        /// running.
        /// </summary>
        private void OnDelayTimerTick(object sender, EventArgs e)
        {
            StopDelayTimer();
            if (!HoverBounds.IsEmpty && !HoverBounds.Contains(Cursor.Position))
                return;
            if (Grid != null)
            {
                string gridText = Grid.GetFetchedToolTipText();

                // The grid's text replaces the text given to Show, even when it is empty.
                text = gridText;

                if (string.IsNullOrEmpty(text))
                    return;
            }
            ShowOrHide();
        }

        /// <summary>
        /// The first call displays the tip and rearms the delay timer with the auto-pop delay; the
        /// next tick hides it. With the defaults the tip appears 500 ms after Show and hides 5000
        /// ms later. Exceptions are swallowed so none leaves a timer tick.
        /// </summary>
        private void ShowOrHide()
        {
            try
            {
                if (!shown)
                {
                    Display();
                    EnsureDelayTimer();
                    delayTimer.Interval = GetAutoPopDelay();
                    shown = true;
                    delayTimer.Start();
                }
                else
                    Hide();
            }
            catch
            {
            }
        }

        private Image GetBottomShadowCorner()
        {
            if (bottomShadowCorner == null)
                CreateBottomShadowCorner();
            return bottomShadowCorner;
        }

        private Image GetRightShadowCorner()
        {
            if (rightShadowCorner == null)
                CreateRightShadowCorner();
            return rightShadowCorner;
        }

        private Image GetCornerShadow()
        {
            if (cornerShadow == null)
                CreateCornerShadow();
            return cornerShadow;
        }

        /// <summary>
        /// Column alpha bases are 16, 48, 80, 112, dropping by a quarter of the base per row down:
        /// column 0 is 16, 12, 8, 4 and column 3 is 112, 84, 56, 28, so the image darkens toward
        /// the gradient it meets on the right and fades downward.
        /// </summary>
        private void CreateBottomShadowCorner()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int alphaBase = 16;
            for (int x = 0; x < 4; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    int alpha = alphaBase - (alphaBase / 4) * y;
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(x, y, color);
                }
                alphaBase += 32;
            }
            bottomShadowCorner = bitmap;
        }

        /// <summary>
        /// The same values with rows and columns swapped: darker going down toward the right
        /// gradient, fading to the right.
        /// </summary>
        private void CreateRightShadowCorner()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int alphaBase = 16;
            for (int y = 0; y < 4; y++)
            {
                for (int x = 3; x >= 0; x--)
                {
                    int alpha = alphaBase - (alphaBase / 4) * x;
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(x, y, color);
                }
                alphaBase += 32;
            }
            rightShadowCorner = bitmap;
        }

        /// <summary>
        /// Row bases run 112, 80, 48, 16 with the same quarter-per-column drop, so row 0 reads 112,
        /// 84, 56, 28 and the corner fades both right and down.
        /// </summary>
        private void CreateCornerShadow()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int alphaBase = 112;
            for (int y = 0; y < 4; y++)
            {
                for (int x = 3; x >= 0; x--)
                {
                    int alpha = alphaBase - (alphaBase / 4) * x;
                    Color color = Color.FromArgb(alpha, Color.Black);
                    bitmap.SetPixel(x, y, color);
                }
                alphaBase -= 32;
            }
            cornerShadow = bitmap;
        }

        /// <summary>
        /// Paints 4-pixel strips just outside the right and bottom edges, starting 4 pixels in from
        /// the top and left so the shadow looks offset; each strip opens with a 4x4 fade-in image
        /// and continues as a gradient from alpha 128 to 0 away from the tip, and a corner image
        /// fills the bottom-right square.
        /// </summary>
        private void DrawShadow(Graphics graphics, Rectangle bounds)
        {
            Color startColor = Color.FromArgb(128, Color.Black);
            Color endColor = Color.FromArgb(0, Color.Black);
            if (bounds.Height >= 4)
            {
                Rectangle rightRect = new Rectangle(bounds.Right, bounds.Top + 4, 4, 4);
                graphics.DrawImageUnscaled(GetRightShadowCorner(), rightRect);
                // The right gradient is drawn only when there is room below the 4x4 image; the
                // bottom strip checks its computed width instead.
                if (bounds.Height >= 8)
                {
                    rightRect = new Rectangle(bounds.Right, bounds.Top + 8, 4, bounds.Height - 8);
                    System.Drawing.Drawing2D.LinearGradientBrush rightBrush =
                        new System.Drawing.Drawing2D.LinearGradientBrush(rightRect, startColor,
                        endColor,
                        0f);
                    graphics.FillRectangle(rightBrush, rightRect);
                    rightBrush.Dispose();
                }
            }
            if (bounds.Width >= 4)
            {
                Rectangle bottomRect = new Rectangle(bounds.Left + 4, bounds.Bottom, 4, 4);
                graphics.DrawImageUnscaled(GetBottomShadowCorner(), bottomRect);
                bottomRect = new Rectangle(bounds.Left + 8, bounds.Bottom, bounds.Width - 8, 4);
                if (bottomRect.Width > 0 && bottomRect.Height > 0)
                {
                    System.Drawing.Drawing2D.LinearGradientBrush bottomBrush =
                        new System.Drawing.Drawing2D.LinearGradientBrush(bottomRect, startColor,
                        endColor,
                        90);
                    graphics.FillRectangle(bottomBrush, bottomRect);
                    bottomBrush.Dispose();
                }
            }
            Rectangle cornerRect = new Rectangle(bounds.Right, bounds.Bottom, 4, 4);
            graphics.DrawImageUnscaled(GetCornerShadow(), cornerRect);
        }

        #endregion
    }
}
