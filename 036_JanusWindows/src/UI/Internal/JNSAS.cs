/*
 * Shows a borderless popup tooltip that never takes activation, and with desktop composition draws
 * it as a per-pixel-alpha layered window with soft right and bottom shadows that fades in over
 * timer steps. Show stores the text and owner and starts opacityTimer for InitialDelay; its tick
 * calls Redraw, which adds a message filter and creates the window. When Fade is off, Redraw
 * reuses that timer for VisibleTime, and the next tick destroys the tooltip. Clicks in the
 * application, activation of the owner's top-level window and the custom hide message all lead to
 * Destroy, which resets the shared state for the next show.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;

using Janus.Windows.Common;
using Microsoft.Win32;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

#pragma warning disable 1591

namespace Janus.Windows.UI.Internal
{
    /// <summary>
	/// ShadowedAutoTooltip. Creates a shadow as seen in Office XP.
	/// </summary>
	internal class JNSAS : NativeWindow, System.Windows.Forms.IMessageFilter
	{
        /// <summary>
        /// Posted to the tooltip window itself; WndProc destroys the tooltip on it before any other
        /// handling.
        /// </summary>
        private const int WM_HIDETOOLTIP = 0x0401; // WM_USER + 1
        private const int WM_ACTIVATE = 0x0006;
        private const int WM_NCLBUTTONDOWN = 0x00A1;
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int WM_NCRBUTTONDOWN = 0x00A4;
        private const int WM_NCRBUTTONDBLCLK = 0x00A6;
        private const int WM_NCMBUTTONDOWN = 0x00A7;
        private const int WM_NCMBUTTONDBLCLK = 0x00A9;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private const int WM_RBUTTONDBLCLK = 0x0206;
        private const int WM_MBUTTONDBLCLK = 0x0209;
        private const uint IDC_ARROW = 32512;
        /// <summary>
        /// SWP_NOSIZE (0x1), SWP_NOACTIVATE (0x10) and SWP_NOOWNERZORDER (0x200) combined, so
        /// SetWindowPos only moves the window.
        /// </summary>
        private const uint SWP_NOSIZE_NOACTIVATE_NOOWNERZORDER = 0x0211;
        private const int ULW_ALPHA = 2;
        private const byte AC_SRC_ALPHA = 1;
        private const int FE_FONTSMOOTHINGCLEARTYPE = 2;

        /// <summary>
        /// True means text is measured and drawn through GDI+; TextFormat receives the negation of
        /// this flag.
        /// </summary>
        private bool useGDIPlusTextRendering;
		/// <summary>
		/// Set on every MakeVisible from the composition check; it chooses between
		/// UpdateLayeredWindow drawing with shadows and ordinary WM_PAINT drawing.
		/// </summary>
		private bool layered;
        private Color foreColor;
        private Color backColor;
        private Font font;
        private Bitmap bitmapDepth2;
        private Bitmap bitmapShadow;
        private Bitmap bitmapShadow2;
        /// <summary>
        /// Only used by PreFilterMessage to tell whether an activated window belongs to the owner.
        /// </summary>
        internal Control controlOwner;
        private System.Windows.Forms.Timer animationTimer;
        /// <summary>
        /// True from the first Show call until Destroy or DestroyAll, including the initial-delay
        /// period before any window exists.
        /// </summary>
        public bool Showing;
        private System.Windows.Forms.Timer opacityTimer;
        private System.Windows.Forms.Timer steppingTimer;
        
		/// <summary>
		/// Drives TextFormat.NoWrap in both measuring and drawing, so when true the text stays on a
		/// single line.
		/// </summary>
		public bool Opaque = true;
        private Rectangle bounds = Rectangle.Empty;
		public string Text = string.Empty;
		/// <summary>
		/// Cleared by SetBounds while it moves the window and set again before it returns;
		/// MakeVisible starts the fade-in only while it is true.
		/// </summary>
		private bool floatNeedUpdate = true;
		/// <summary>
		/// Empty means the popup is placed relative to the current mouse position instead of this
		/// point.
		/// </summary>
		public Point LocationTopLeft = Point.Empty;
        private int initialDelay = 500;
        private int visibleTime = 5000;
        private bool fade = true;
        internal JNSAS(Font font, JanusColorScheme colorScheme, bool useCompatibleTextRendering)
        {
            this.Font = font;
            this.BackColor = JNSCB.GetColor(ColorName.Info, colorScheme);
            this.ForeColor = JNSCB.GetColor(ColorName.InfoText, colorScheme);
            useGDIPlusTextRendering = useCompatibleTextRendering;
            // Windows 2000 and earlier keep the caller's choice. On later systems ClearType
            // smoothing selects GDI+ and any other smoothing selects GDI, and the caller's flag is
            // used again if reading the setting throws.
            if (Environment.OSVersion.Version.Major < 5 || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0))
            {
                useGDIPlusTextRendering = useCompatibleTextRendering;
            }
            else
            {
                try
                {
                    if (System.Windows.Forms.SystemInformation.FontSmoothingType == FE_FONTSMOOTHINGCLEARTYPE)
                        useGDIPlusTextRendering = true;
                    else
                        useGDIPlusTextRendering = false;
                }
                catch
                {
                    useGDIPlusTextRendering = useCompatibleTextRendering;
                }
            }
            // Creates opacityTimer and steppingTimer; Show relies on opacityTimer existing.
            InitializeAnimationTimer();
        } 

        /// <summary>
        /// Gets the color of the text. If the color is not set, gets the value of SystemColors.InfoText. Default property.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor.IsEmpty ? SystemColors.InfoText : foreColor; }
            set { foreColor = value; }
        }
        /// <summary>
        /// Gets the background color. If the color is not set, gets the value of SystemColors.Info.
        /// </summary>
        public Color BackColor
        {
            get { return backColor.IsEmpty ? SystemColors.Info : backColor; }
            set { backColor = value; }
        } 		

		/// <summary>
		/// Draws the fill, a border and the text into the given rectangle, and on layered windows
		/// also the shadows. Both the layered path and WM_PAINT use it.
		/// </summary>
		private void DrawNotOpaque(Graphics g, Rectangle bounds)
		{
            // Four pixels are kept free on the right and bottom so the shadow strips drawn
            // afterwards fall inside the bitmap.
            if (layered)
            {
                bounds.Width -= 4;
                bounds.Height -= 4;
            }
			// Background & Border
            Brush backgroundBrush = new System.Drawing.SolidBrush(BackColor);            
			g.FillRectangle(backgroundBrush, bounds);		//Draw fill
            // DrawBorder returns the rectangle the text is laid out in.
            bounds = JNSCB.DrawBorder(g, SystemPens.ControlDarkDark, bounds);			//Draw border
            
            // Text
            TextFormat flags = new TextFormat(!useGDIPlusTextRendering);
            flags.Align = StringAlignment.Near;
            flags.LineAlign = StringAlignment.Center;
            flags.NoWrap = Opaque;
            flags.Draw(g, Text, bounds, Font, this.ForeColor);
            
            // clean up
            backgroundBrush.Dispose();

			// The rectangle is grown by one pixel on every side before being handed to the shadow
			// painters.
			bounds.Inflate(1,1);
            if (layered)
                DrawShadows(g, bounds);
		}

        /// <summary>
        /// Paints the bottom shadow: a 5-pixel-high strip starting 8 pixels in from the left,
        /// shading from alpha 113 black to transparent downward, plus two corner pieces.
        /// </summary>
        private void DrawShadow2(Graphics g, Rectangle bounds)
        {
            Color clrMid = Color.FromArgb(113, 0, 0, 0);
            Color clrOuter = Color.FromArgb(0, 0, 0, 0);
            Rectangle rect = new Rectangle(bounds.X + 8, bounds.Bottom - 1, bounds.Width - 8, 5);
            // For a bounds width of 8 or less the strip has no width and is skipped.
            if (rect.Width > 0 && rect.Height > 0)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rect, clrMid, clrOuter, 90);
                Region region = new Region(rect);
                g.FillRegion(brush, region);
                brush.Dispose();
                brush = null;
                region.Dispose();
                region = null;
            }
            if (bounds.Width > 4)
            {
                JNSCB.EllipticalPath3_1(g, new Point(bounds.X + 4, bounds.Bottom), 24, 24, Color.Empty);
                JNSCB.EllipticalPath3_2(g, new Point(bounds.Right, bounds.Bottom), 92, -24, Color.Empty);
            }
        }

        /// <summary>
        /// Paints the right shadow: a 5-pixel-wide strip starting 8 pixels below the top, shading
        /// from alpha 113 black to transparent rightward, plus a corner piece at its upper end.
        /// </summary>
        private void DrawShadow(Graphics g, Rectangle bounds)
        {
            Color clrMid = Color.FromArgb(113, 0, 0, 0);
            Color clrOuter = Color.FromArgb(0, 0, 0, 0);
            int width = 8;
            Rectangle rect = new Rectangle(bounds.Right - 1, bounds.Y + width, 5, bounds.Height - width);
            if (rect.Width > 0 && rect.Height > 0)
            {
                LinearGradientBrush brush = new LinearGradientBrush(rect, clrMid, clrOuter, 0f);
                Region region = new Region(rect);
                g.FillRegion(brush, region);
                brush.Dispose();
                brush = null;
                region.Dispose();
                region = null;
            }
            if (bounds.Height > 4)
            {
                JNSCB.EllipticalPath3_2(g, new Point(bounds.Right, bounds.Y + 4), 24, 24, Color.Empty);
            }
        }

        private void DrawShadows(Graphics g, Rectangle bounds)
        {
            DrawShadow2(g, bounds);
            DrawShadow(g, bounds);
        }

        /// <summary>
        /// Measures the text on a screen DC and adds the padding the popup needs. Example: a
        /// measured 120.7 x 15.4 rounds to 121 x 15, the +1 gives 122 x 16, and the padding gives
        /// 128 x 24. A measured width of 120.3 truncates to 120 and ends at 127. Only the width is
        /// clamped to the virtual screen.
        /// </summary>
        private Size GetSizeNeeded()
        {
            Size sizeNeeded;
            IntPtr hDC = NativeMethods.GetDC(IntPtr.Zero);
            Graphics g = JNSCB.FromHDC(hDC);
            TextFormat flags = new TextFormat(!useGDIPlusTextRendering);
            flags.Align = StringAlignment.Near;
            flags.LineAlign = StringAlignment.Center;
            flags.NoWrap = Opaque;

            // The 100000 maximum width is large enough that the text is not wrapped by the
            // measuring width.
            SizeF sizeF = flags.Measure(g, Text, Font, 100000);
            if ((sizeF.Width) > (float)((int)sizeF.Width) + 0.5)
            {
                sizeF.Width = (int)sizeF.Width + 1;

            }
            sizeNeeded = sizeF.ToSize();
            sizeNeeded.Height += 1;
            sizeNeeded.Width += 1;
            // The Graphics is disposed before the DC it wraps is released.
            g.Dispose();
            NativeMethods.ReleaseDC(IntPtr.Zero, hDC);
            sizeNeeded.Width += 6;
            sizeNeeded.Height += 8;
            Rectangle rectangle = System.Windows.Forms.SystemInformation.VirtualScreen;
            if (sizeNeeded.Width > rectangle.Width)
                sizeNeeded.Width = rectangle.Width;
            return sizeNeeded;
        }

        /// <summary>
        /// Gets the font displayed in the tooltip. If the font is not set, gets the value for the control's default font.
        /// </summary>
        public Font Font
        {
            get { return font == null ? Control.DefaultFont : font; }
            set { font = value; }
        }

        /// <summary>
        /// Lazily builds the bitmap on first access and returns the same instance afterwards.
        /// </summary>
        private Image DepthStyle2
        {
            get
            {
                if (bitmapDepth2 == null) { CreateDepth2(); }
                return bitmapDepth2;
            }
        }

        private Image ShadowStyleT
        {
            get
            {
                if (bitmapShadow2 == null) { CreateShadowT(); }
                return bitmapShadow2;
            }
        }

        private Image ShadowStyle
        {
            get
            {
                if (bitmapShadow == null) { CreateShadow(); }
                return bitmapShadow;
            }
        }

        /// <summary>
        /// Builds a 4x4 alpha ramp in black. The outer loop picks the row and steps the base alpha
        /// 16, 48, 80, 112; within a row alpha is base - (base/4)*column. For base 112 that gives
        /// 112, 84, 56, 28.
        /// </summary>
        private void CreateDepth2()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int iTransparency = 16;

            for (int x = 0; x < 4; x++)
            {
                for (int y = 3; y >= 0; y--)
                {
                    int iValue = iTransparency - ((iTransparency / 4) * y);
                    Color pixel = Color.FromArgb(iValue, Color.Black);
                    bitmap.SetPixel(y, x, pixel);
                }
                iTransparency += 32;
            }

            bitmapDepth2 = bitmap;
        }

        /// <summary>
        /// Same ramp as CreateDepth2, but the base alpha falls by row instead: 112, 80, 48, 16.
        /// </summary>
        private void CreateShadowT()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int iTransparency = 112;

            for (int x = 0; x < 4; x++)
            {
                for (int y = 3; y >= 0; y--)
                {
                    int iValue = iTransparency - ((iTransparency / 4) * y);
                    Color pixel = Color.FromArgb(iValue, Color.Black);
                    bitmap.SetPixel(y, x, pixel);
                }
                iTransparency -= 32;
            }


            bitmapShadow2 = bitmap;
        }

        /// <summary>
        /// Same values as CreateDepth2 with the pixel coordinates swapped, so the ramp runs down
        /// the columns instead of across the rows.
        /// </summary>
        private void CreateShadow()
        {
            Bitmap bitmap = new Bitmap(4, 4);
            int iTransparency = 16;

            for (int x = 0; x < 4; x++)
            {
                for (int y = 0; y < 4; y++)
                {
                    int iValue = iTransparency - ((iTransparency / 4) * y);
                    Color pixel = Color.FromArgb(iValue, Color.Black);
                    bitmap.SetPixel(x, y, pixel);
                }
                iTransparency += 32;
            }

            bitmapShadow = bitmap;
        }

        /// <summary>
        /// Places the popup 16 pixels below the point, inside the working area of the screen
        /// containing that point. A right-edge overflow shifts it left, and the left edge is then
        /// enforced. A bottom overflow moves it up by its own height. Example: working-area bottom
        /// 1040, point Y 1030 and height 24 give Y 1046, and since 1070 exceeds 1040 Y becomes
        /// 1022. Only bounds.Size must be set beforehand.
        /// </summary>
        private void CalcPopUpPositionFromPoint(Point positionPoint)
        {
            int iX = positionPoint.X;
            int iY = positionPoint.Y + 16;
            System.Drawing.Rectangle rScreen = Screen.GetWorkingArea(positionPoint);
            if (iX + bounds.Width > rScreen.Right)
                iX = rScreen.Right - bounds.Width;
            if (iX < rScreen.X)
                iX = rScreen.X;
            if (iY + bounds.Height > (rScreen.Bottom))
                iY -= bounds.Height;
            bounds.X = iX;
            bounds.Y = iY;
        }
		
		private void MakeVisible()
		{
            // Re-evaluated on each showing, so the layered choice follows the current composition
            // state.
            layered = VisualStyleSupport.UseVistaComposite();
            bounds.Size = GetSizeNeeded();
			
			//This is for NativeWindow
			if (LocationTopLeft.IsEmpty)
                CalcPopUpPositionFromPoint(Control.MousePosition);
			else
                CalcPopUpPositionFromPoint(LocationTopLeft);
				
			CreateParams cp = new CreateParams();
			cp.X = bounds.X;
			cp.Y = bounds.Y;
			// A top-level popup without a parent; WS_EX_TOOLWINDOW and WS_EX_TOPMOST keep it off
			// the taskbar and above other windows.
			cp.Style = unchecked((int)(NativeMethods.WS_POPUP));
			cp.Height = bounds.Height;
			cp.Width = bounds.Width;
			cp.Parent = IntPtr.Zero;
			cp.ExStyle = NativeMethods.WS_EX_TOOLWINDOW | NativeMethods.WS_EX_TOPMOST;
            if (layered)
                cp.ExStyle += NativeMethods.WS_EX_LAYERED;
			base.CreateHandle(cp);
			
			// SW_SHOWNA shows the window without activating it, so focus stays in the owner.
			NativeMethods.ShowWindow(this.Handle, NativeMethods.SW_SHOWNA);
            OnShown(EventArgs.Empty);
            // Destroy and DestroyAll dispose steppingTimer and null it, so it is recreated here
            // for the next fade-in. The fade steps opacityX from its reset value of 20 up to 255.
            if (layered && floatNeedUpdate && steppingTimer == null)
            {
                steppingTimer = new System.Windows.Forms.Timer();
                steppingTimer.Interval = 70;
                steppingTimer.Tick += new EventHandler(Animation);
            }
            if (layered && floatNeedUpdate && steppingTimer != null)
                steppingTimer.Start();
		}

        /// <summary>
        /// Gets or sets the delay in milliseconds before tooltip is shown.
        /// </summary>
        public int InitialDelay
        {
            get{return initialDelay;}
            set{initialDelay = value;}
        }

        /// <summary>
        /// Gets or sets the time in millisenconds before the tooltip is destroyed.
        /// </summary>
        public int VisibleTime
        {
            get{return visibleTime;}
            set{visibleTime = value;}
        }

        /// <summary>
        /// Gets or sets whether the tooltip should fade away, while being visible.
        /// </summary>
        public bool Fade
        {
            get{return fade;}
            set{fade = value;}
        }

        /// <summary>
        /// Shows the tooltip at the specified position.
        /// </summary>
        public void Show(string theText, Control ctrl)
        {
            // A repeat call while already showing only changes the text, and repositions the
            // window when it already exists; the delay is not restarted.
            if (Showing)
            {
                Text = theText;
                if (created)
                    Show(theText);
                return;
            }
            Showing = true;
            // Stopped first so a delay still pending from an earlier call cannot fire with the old
            // interval.
            opacityTimer.Stop();
            
            controlOwner = ctrl;
            Text = theText;
            if (initialDelay > 0)
            {
                opacityTimer.Interval = initialDelay;
                opacityTimer.Start();
            }
            else
            {
                Redraw();
            }
        }

        /// <summary>
        /// Called from the opacityTimer tick. The first call creates the window; the next tick with
        /// animationRunning set destroys it. When Fade is true no timer is started here, so the
        /// tooltip stays until a click, activation or Destroy removes it.
        /// </summary>
        private void Redraw()
        {
            if (!animationRunning)
            {
                RegisterAutoToolTip();
                if (!fade)
                {
                    opacityTimer.Interval = visibleTime;
                    animationRunning = true;
                    opacityTimer.Start();
                }
            }
            else
            {
                Destroy();
            }
        } 
        
        /// <summary>
        /// Adds this instance as an application message filter, then creates and shows the window
        /// and sets the arrow cursor. The UnmanagedCode assert is reverted in finally even if
        /// adding the filter throws.
        /// </summary>
        private void RegisterAutoToolTip()
        {
            //hide this code from callers that don't have UnmanagedCode permission (eg medium trust)
            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            permission.Assert();
            try
            {
                Application.AddMessageFilter(this);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }

            MakeVisible();
            NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, IDC_ARROW));
            // Marks the window handle as existing; Destroy, DestroyAll and the text-update path in
            // Show test it.
            created = true;
        }

        /// <summary>
        /// Updates an existing window: re-measures for the new text, recomputes the position and
        /// moves it. SetWindowPos keeps the old size; on layered windows the new size reaches the
        /// window through UpdateLayeredWindow in DrawLayered.
        /// </summary>
        public void Show(string text)
        {
            Text = text;
            bounds.Size = GetSizeNeeded();
            if (LocationTopLeft.IsEmpty)
            {
                this.CalcPopUpPositionFromPoint(Control.MousePosition);
            }
            else
            {
                this.CalcPopUpPositionFromPoint(LocationTopLeft);
            }
            Point point = new Point(bounds.Left, bounds.Top);
            SetBounds(point);
			OnShown(EventArgs.Empty);
		}

        /// <summary>
        /// Moves the window to the given screen point and, when layered, redraws it at full opacity
        /// so a moved tooltip is not left partly faded.
        /// </summary>
        public void SetBounds(Point newLocation)
        {
            opacityX = 255;
            floatNeedUpdate = false;
            bounds.Location = newLocation;            
            NativeMethods.SetWindowPos(Handle, IntPtr.Zero, newLocation.X, newLocation.Y, 0, 0, SWP_NOSIZE_NOACTIVATE_NOOWNERZORDER);            
            if (layered)
                DrawLayered();
            floatNeedUpdate = true;
        }

        private bool created;
        /// <summary>
        /// Constant alpha passed to UpdateLayeredWindow: 20 is the starting value for a fade-in and
        /// 255 is fully opaque.
        /// </summary>
        private int opacityX = 20;

        /// <summary>
        /// Hides and destroys the window and resets the fade and timer state so a later Show starts
        /// over. The message filter is not removed here but by AnimationTimerTick 10 ms later;
        /// Destroy is itself reached from inside PreFilterMessage.
        /// </summary>
        internal void Destroy()
        {
            Showing = false;
            if (opacityTimer != null)
            {
                opacityTimer.Stop();
            }
            opacityX = 20;
            animationRunning = false;
            if (steppingTimer != null)
            {
                steppingTimer.Stop();
                if (steppingTimer != null)
                {
                    steppingTimer.Dispose();
                    steppingTimer = null;
                }
            }
            if (created)
            {
                NativeMethods.ShowWindow(this.Handle, NativeMethods.SW_HIDE);
                this.DestroyHandle();
                // Each call that destroys a window creates a new one-shot timer, which disposes
                // itself after removing the filter.
                animationTimer = new System.Windows.Forms.Timer();
                animationTimer.Tick += new EventHandler(AnimationTimerTick);
                animationTimer.Interval = 10;
                animationTimer.Start();
                created = false;
            }
        }

        /// <summary>
        /// Tears down everything at once: stops and disposes opacityTimer and steppingTimer, and
        /// when a window exists also removes the message filter immediately and disposes any
        /// pending animationTimer. Exceptions from RemoveMessageFilter are ignored.
        /// </summary>
        internal void DestroyAll()
        {
            Showing = false;
            if (opacityTimer != null)
            {
                opacityTimer.Stop();
                if (opacityTimer != null)
                {
                    opacityTimer.Dispose();
                    opacityTimer = null;
                }
            }
            if (steppingTimer != null)
            {
                steppingTimer.Stop();
                if (steppingTimer != null)
                {
                    steppingTimer.Dispose();
                    steppingTimer = null;
                }
            }
            opacityX = 20;
            animationRunning = false;
            if (created)
            {
                NativeMethods.ShowWindow(this.Handle, NativeMethods.SW_HIDE);
                this.DestroyHandle();
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                try
                {
                    try
                    {
                        System.Windows.Forms.Application.RemoveMessageFilter(this);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if (animationTimer != null)
                {
                    animationTimer.Stop();
                    if (animationTimer != null)
                    {
                        animationTimer.Dispose();
                        animationTimer = null;
                    }
                }
                created = false;
            }
        }

        /// <summary>
        /// One-shot tick scheduled by Destroy: removes the message filter, ignoring any exception,
        /// then stops and disposes its own timer.
        /// </summary>
        private void AnimationTimerTick(object sender, EventArgs e)
        {
            //remove the filter
            System.Security.Permissions.SecurityPermission permission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            permission.Assert();
            try
            {
                try
                {
                    System.Windows.Forms.Application.RemoveMessageFilter(this);
                }
                catch
                {
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            if (animationTimer != null)
            {
                // The field is cleared before the timer is stopped and disposed, leaving no
                // reference to a disposed timer.
                Timer timer = animationTimer;
                animationTimer = null;
                timer.Stop();
                timer.Dispose();
            }
        }
        
        internal bool IsShown
		{
			get{ return created;}
		}
        /// <summary>
        /// Changes visibility directly: true creates the window immediately without the initial
        /// delay or a visible-time timer, false goes through Destroy. Calls that match the current
        /// state do nothing.
        /// </summary>
        internal void SetShown(bool value)
        {
            if (this.created != value)
            {
                if (value)
                {
                    this.RegisterAutoToolTip();
                }
                else
                {
                    this.Destroy();
                }
            }
        }

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
		protected override void WndProc(ref Message m)
		{
			if(m.Msg == WM_HIDETOOLTIP)
			{
				this.Destroy();
				return;
			}
			switch(m.Msg)
			{
				case NativeMethods.WM_NCHITTEST:
                    // Returning -1 (HTTRANSPARENT) makes the popup invisible to hit-testing, so
                    // mouse input goes to the window underneath.
                    m.Result = (IntPtr)(-1);
					break;
				case WM_NCLBUTTONDOWN:
				case WM_NCRBUTTONDOWN:
				case WM_NCMBUTTONDOWN:
				case NativeMethods.WM_LBUTTONDOWN:
				case NativeMethods.WM_RBUTTONDOWN:
				case NativeMethods.WM_MBUTTONDOWN:
				case NativeMethods.WM_ACTIVATEAPP:
					// Any click on the popup or loss of application activation removes it.
					this.Destroy();
					break;
				
				case NativeMethods.WM_MOUSEACTIVATE:
					// MA_NOACTIVATE keeps a click from activating the popup.
					m.Result = (IntPtr) NativeMethods.MA_NOACTIVATE;
					break;
				// Only non-layered windows are painted this way; layered content is pushed by
				// DrawLayered.
				case NativeMethods.WM_PAINT:
					PaintLayered(m);					
					break;

				case NativeMethods.WM_SETCURSOR:
					NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, IDC_ARROW));
					break;

				default:
					// Messages handled above are not passed to the default procedure.
					base.WndProc(ref m);
					break;
			}
				
		}

        /// <summary>
        /// Renders the popup into a 32-bit ARGB bitmap and pushes it to the layered window,
        /// combining per-pixel alpha with the constant alpha in opacityX. UpdateLayeredWindow also
        /// sets the window position and size from bounds. The memory DC, the HBITMAP and the screen
        /// DC are all freed before returning.
        /// </summary>
        private void DrawLayered()
        {
            Bitmap layeredBitmap = new Bitmap(bounds.Width, bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(layeredBitmap);
            Rectangle layeredRect = new Rectangle(0, 0, bounds.Width, bounds.Height);

            if (!useGDIPlusTextRendering)
                graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;

            DrawNotOpaque(graphics, layeredRect);
            
            IntPtr screenDC = NativeMethods.GetDC(IntPtr.Zero);
            IntPtr compTempDC = NativeMethods.CreateCompatibleDC(screenDC);
            // The transparent background colour keeps the alpha of pixels that were not painted.
            IntPtr hBitmap = layeredBitmap.GetHbitmap(Color.FromArgb(0));
            IntPtr hOld = NativeMethods.SelectObject(compTempDC, hBitmap);
            
            NativeMethods.POINT srcLoc;
            NativeMethods.POINT dstLoc = new NativeMethods.POINT();
            NativeMethods.SIZE newSize = new NativeMethods.SIZE();


            // This point is the window's screen position and is passed in the destination-position
            // argument, while dstLoc (0,0) is the source origin in the bitmap.
            srcLoc.x = bounds.X;
            srcLoc.y = bounds.Y;
            newSize.cx = bounds.Width;
            newSize.cy = bounds.Height;

            NativeMethods.BLENDFUNCTION blend = new NativeMethods.BLENDFUNCTION();
            blend.AlphaFormat = AC_SRC_ALPHA;
            blend.SourceConstantAlpha = (byte)opacityX;
            blend.BlendFlags = 0;
            blend.BlendOp = 0; // AC_SRC_OVER
            NativeMethods.UpdateLayeredWindow(Handle,
                                                    screenDC,
                                                    ref srcLoc,
                                                    ref newSize,
                                                    compTempDC,
                                                    ref dstLoc,
                                                    0,
                                                    ref blend,
                                                    ULW_ALPHA);
            // The old bitmap is selected back before the HBITMAP is deleted, since a bitmap still
            // selected into a DC cannot be deleted.
            NativeMethods.SelectObject(compTempDC, hOld);
            NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
            NativeMethods.DeleteObject(hBitmap);
            NativeMethods.DeleteDC(compTempDC);
            graphics.Dispose();
            layeredBitmap.Dispose();
        }
		
		/// <summary>
		/// Called if NativeMethods.WM_PAINT is sent
		/// </summary>
		protected void PaintLayered(Message m)
		{
			// begin paint
			NativeMethods.PAINTSTRUCT ps = new NativeMethods.PAINTSTRUCT();
			// BeginPaint and EndPaint must be paired; EndPaint below also validates the update
			// region.
			IntPtr hdc = NativeMethods.BeginPaint(m.HWnd, ref ps);

			// get client rect
			NativeMethods.RECT cRect = new NativeMethods.RECT();
			NativeMethods.GetClientRect(m.HWnd, ref cRect);
			Rectangle rect = new Rectangle(0, 0, cRect.Right - cRect.Left, cRect.Bottom - cRect.Top);

			Graphics g = JNSCB.FromHDC(hdc);

            // bitmap
            Bitmap bitmapDB = new Bitmap(rect.Width, rect.Height);
            Graphics gDB = Graphics.FromImage(bitmapDB);

            if (!useGDIPlusTextRendering)
                gDB.TextRenderingHint = TextRenderingHint.AntiAlias;

			// draw to bitmap            
			DrawNotOpaque(gDB, rect);

			g.DrawImageUnscaled(bitmapDB, 0, 0);

			gDB.Dispose();
			bitmapDB.Dispose();
			// end paint
			g.Dispose();
			NativeMethods.EndPaint(m.HWnd, ref ps);
		}

		/// <summary>
		/// opacityTimer has no interval here; Show and Redraw set it to InitialDelay or VisibleTime
		/// before each start.
		/// </summary>
		private void InitializeAnimationTimer()
		{
            opacityTimer = new System.Windows.Forms.Timer();
            opacityTimer.Tick += new EventHandler(HideToolTip);
            steppingTimer = new System.Windows.Forms.Timer();
			steppingTimer.Interval = 70;
            steppingTimer.Tick += new EventHandler(Animation);
        }

        /// <summary>
        /// Fade-in step every 70 ms: opacityX goes 20, 100, 180, then 255 because 180 + 80 is not
        /// below 255, so three ticks reach full opacity and the timer stops.
        /// </summary>
        private void Animation(object sender, EventArgs e)
        {
            if (opacityX + 80 < 255)
                opacityX += 80;
            else
                opacityX = 255;
            DrawLayered();
            if (opacityX >= 255)
            {
                steppingTimer.Stop();
            }
        }

        /// <summary>
        /// opacityTimer tick for both the initial delay and the visible time; stopping first makes
        /// each period fire only once before Redraw decides what comes next.
        /// </summary>
        private void HideToolTip(object sender, EventArgs e)
        {
            if (opacityTimer != null)
            {
                opacityTimer.Stop();
            }
            Redraw();
        }

        private bool animationRunning = false;

        /// <summary>
        /// While the filter is registered this sees every message of the application's message
        /// loop. It never consumes one: it only destroys the tooltip on certain messages.
        /// </summary>
        bool System.Windows.Forms.IMessageFilter.PreFilterMessage(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case WM_ACTIVATE:
                    // Activation of the owner's top-level form, or of the owner itself when it has
                    // none, closes the tooltip.
                    if (controlOwner != null)
                    {
                        UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
                        perm.Assert();
                        try
                        {
                            if (controlOwner.TopLevelControl != null)
                            {
                                IntPtr ourTopLevelControlHwnd = controlOwner.TopLevelControl.Handle;
                                if (m.HWnd == ourTopLevelControlHwnd)
                                {
                                    this.Destroy();
                                }
                            }
                            else
                            {
                                IntPtr ourControlHwnd = controlOwner.Handle;
                                if (ourControlHwnd == m.HWnd)
                                {
                                    this.Destroy();
                                }
                            }

                        }
                        finally
                        {
                            UIPermission.RevertAssert();
                        }
                    }
                    break;
                case WM_NCLBUTTONDOWN:
                case WM_NCLBUTTONDBLCLK:
                case WM_NCRBUTTONDOWN:
                case WM_NCRBUTTONDBLCLK:
                case WM_NCMBUTTONDOWN:
                case WM_NCMBUTTONDBLCLK:
                case NativeMethods.WM_LBUTTONDOWN:
                case WM_LBUTTONDBLCLK:
                case NativeMethods.WM_RBUTTONDOWN:
                case WM_RBUTTONDBLCLK:
                case NativeMethods.WM_MBUTTONDOWN:
                case WM_MBUTTONDBLCLK:
                    // Any mouse-down or double-click anywhere in the application hides the
                    // tooltip.
                    this.Destroy();
                    break;


                default:
                    break;

            }

            return false; //do not filter the message
        }

        /// <summary>
        /// Occurs when the tooltip is shown.
        /// </summary>
        public event EventHandler Shown;

        // The bars, the status bar and the button show, update and release their tool tip under these names.
        internal void a(string text, Control ctrl) { Show(text, ctrl); }
        /// <summary>
        /// Changes the text of a tooltip already on screen and repositions it.
        /// </summary>
        internal void a(string text) { Show(text); }
        /// <summary>
        /// Full teardown including the timers and the message filter.
        /// </summary>
        internal void q() { DestroyAll(); }
        /// <summary>
        /// Removes a handler previously attached to Shown.
        /// </summary>
        internal void b(EventHandler handler) { Shown -= handler; }

        /// <summary>
        /// Raises the <see cref="Shown"/> event.
        /// </summary>
        protected virtual void OnShown(EventArgs e)
        {
            // Raised after MakeVisible shows the window and after every reposition in
            // Show(string).
            if (Shown != null)
                Shown(this, e);
        }
    }
}
