using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security;
using System.Security.Permissions;

namespace Janus.Windows.UI.Internal
{
	/// <summary>
	/// Defines a custom tooltip.
	/// </summary>
	internal class CustomToolTip : NativeWindow, IMessageFilter
	{
		/// <summary>
		/// Whether the text of the tooltip wraps.
		/// </summary>
		public bool WordWrap = true;
		// SetWindowPos flags the tooltip moves itself with, and UpdateLayeredWindow's per-pixel alpha flag.
		private const uint SWP_NOSIZE = 0x0001;
		private const uint SWP_NOACTIVATE = 0x0010;
		private const uint SWP_NOOWNERZORDER = 0x0200;
		private const int ULW_ALPHA = 0x00000002;
		private Bitmap imShadowSide = null;
		private Bitmap imShadowBottom = null;
		private Bitmap imShadowCorner = null;
		/// <summary>
		/// When true the window uses WS_EX_LAYERED and is painted through UpdateLayeredWindow with
		/// a 4 pixel shadow margin on the right and bottom.
		/// </summary>
		private bool Layered = false;
		private Rectangle toolTipBounds = Rectangle.Empty;
		private Font font = null;
		private Timer ShowTimer;
		private Timer RemoveTimer;
		/// <summary>
		/// The text to be shown inside the tooltip.
		/// </summary>
		public string Text = "";
		/// <summary>
		/// Cleared while UpdateLocation repositions so CreateWindow does not start a fade for a
		/// tooltip that is only being moved.
		/// </summary>
		private bool visible = true;
		// False when the tooltip shows at once, with no fade.
		private bool animated = true;

		/// <summary>
		/// The initial location where this tooltip will be shown.
		/// </summary>
		public Point Location = Point.Empty;

		/// <summary>
		/// Control using this tooltip.
		/// </summary>
		internal Control OwnerControl = null;
		private int Delay = 500;
		private int Duration = 5000;
		/// <summary>
		/// When true, UpdateContent never arms the duration timer, so the tooltip stays until
		/// hidden by input.
		/// </summary>
		private bool DontVerify = true;
		private bool IsCreated = false;

		/// <summary>
		/// Whether a request to show the tooltip is active.
		/// </summary>
		public bool IsShowing = false;
		/// <summary>
		/// Starting opacity for the fade in; each fade tick adds 80 up to 255, so 20 becomes 100,
		/// 180, 255 over three ticks of 70 ms.
		/// </summary>
		private int AlphaValue = 20;
		private bool IsFade = false;
		private Timer FadeTimer;
		private const int SW_HIDE = 0;
		private const int SW_SHOWNOACTIVATE = 4;
		/// <summary>
		/// Occurs when the tooltip is shown.
		/// </summary>
		public event EventHandler Shown;
		/// <summary>
		/// Initializes a new instance with the provided font.
		/// </summary>
		/// <param name="font"></param>
		internal CustomToolTip(Font font)
		{
			Font = font;
			CreateTimers();
		}

		#region UI Painting
		/// <summary>
		/// Paints  a tooltip.
		/// </summary>
		private void Paint(Graphics g, Rectangle bounds)
		{
			StringFormat sf = new StringFormat();
			// The shadow needs the last 4 pixels on the right and bottom, so the body is drawn in
			// the smaller area.
			if (Layered)
			{
				bounds.Width -= 4;
				bounds.Height -= 4;
			}
			bounds = JNSCB.DrawBorder(g, SystemPens.ControlDarkDark, bounds);
			sf.Alignment = StringAlignment.Near;
			sf.LineAlignment = StringAlignment.Center;
			if (!WordWrap)
				sf.FormatFlags |= StringFormatFlags.NoWrap;
			g.FillRectangle(SystemBrushes.Info, bounds);
			Brush text = new SolidBrush(SystemColors.InfoText);
			g.DrawString(Text, Font, text, bounds, sf);
			text.Dispose();
			// Inflating the border's inner rectangle back by one gives the outer edge the shadow
			// is drawn against.
			bounds.Inflate(1, 1);
			if (Layered)
				DrawShadow(g, bounds);
		}

		/// <summary>
		/// Draws a tooltip's shadow.
		/// </summary>
		private void DrawShadow(Graphics g, Rectangle bounds)
		{
			Color StartColor = Color.FromArgb(96, Color.Black);
			Color MidColor = Color.FromArgb(16, Color.Black);
			Color EndColor = Color.FromArgb(0, Color.Black);
			LinearGradientBrush lgb;
			Rectangle r;
			// The side shadow starts 4 pixels below the top so it looks offset from the body; the
			// gradient part needs at least 8 pixels of height.
			if (bounds.Height >= 4)
			{
				r = new Rectangle(bounds.Right, bounds.Top + 4, 4, 4);
				g.DrawImageUnscaled(ShadowSide, r);
				if (bounds.Height >= 8)
				{
					r = new Rectangle(bounds.Right, bounds.Top + 8, 4,
						bounds.Height - 8);
					lgb = new LinearGradientBrush(r, StartColor, EndColor, 0.0f);
					g.FillRectangle(lgb, r);
					lgb.Dispose();
				}
			}
			if (bounds.Width >= 4)
			{
				r = new Rectangle(bounds.Left + 4, bounds.Bottom, 4, 4);
				g.DrawImageUnscaled(ShadowBottom, r);

				r = new Rectangle(bounds.Left + 8, bounds.Bottom, bounds.Width - 8, 4);
				lgb = new LinearGradientBrush(r, StartColor, EndColor, 90.0f);
				g.FillRectangle(lgb, r);
				lgb.Dispose();
			}
			// The corner piece is drawn at every size, even when both side checks fail.
			r = new Rectangle(bounds.Right, bounds.Bottom, 4, 4);
			g.DrawImageUnscaled(ShadowCorner, r);
		}

		/// <summary>
		/// Calculates size of the tooltip's rectangle needed to fit the provided text.
		/// </summary>
		private Size ToolTipSize()
		{
			IntPtr hdc = NativeMethods.GetDC(IntPtr.Zero);
			Graphics g = JNSCB.FromHDC(hdc);
			SizeF sizeF = g.MeasureString(Text, Font, 0);
			// A width whose fraction exceeds one half rounds up here, and ToSize truncates the
			// rest; one more pixel is then added to each side for safety.
			if (sizeF.Width > (float)(int)sizeF.Width + .5)
				sizeF.Width = (float)(int)sizeF.Width + 1;
			Size s = sizeF.ToSize();
			s.Height++;
			s.Width++;
			g.Dispose();
			NativeMethods.ReleaseDC(IntPtr.Zero, hdc);

			// Six pixels of width and eight of height leave room for the border and padding around
			// the text.
			s.Width += 6;
			s.Height += 8;
			return s;
		}

		/// <summary>
		/// Gets or sets tooltip's font.
		/// </summary>
		public Font Font
		{
			get
			{
				if (font == null)
					return Control.DefaultFont;
				return font;
			}
			set { font = value; }
		}

		/// <summary>
		/// Gets the shadow for the sided of the rectangle.
		/// </summary>
		private Image ShadowSide
		{
			get
			{
				if (imShadowSide == null)
					CreateShadowSide();
				return imShadowSide;
			}
		}

		/// <summary>
		/// Gets the shadow for the bottom of the rectangle.
		/// </summary>
		private Image ShadowBottom
		{
			get
			{
				if (imShadowBottom == null)
					CreateShadowBottom();
				return imShadowBottom;
			}
		}

		/// <summary>
		/// Gets the shadow for the corner of the rectangle.
		/// </summary>
		private Image ShadowCorner
		{
			get
			{
				if (imShadowCorner == null)
					CreateShadowCorner();
				return imShadowCorner;
			}
		}

		/// <summary>
		/// Creates shadow image for the bottom of a tooltip's rectangle.
		/// </summary>
		private void CreateShadowBottom()
		{
			Bitmap image = new Bitmap(4, 4);
			int alpha = 8;
			for (int x = 0; x < 4; x++)
			{
				for (int y = 0; y < 4; y++)
				{
					// Alpha fades with y: the first column goes 8, 6, 4, 2 and each next column
					// starts 24 higher, giving 8, 32, 56, 80 at the top edge.
					int a = alpha - (alpha / 4 * y);
					Color c = Color.FromArgb(a, Color.Black);
					image.SetPixel(x, y, c);
				}
				alpha += 0x18;
			}
			imShadowBottom = image;
		}

		/// <summary>
		/// Creates shadow image for the sides of a tooltip's rectangle.
		/// </summary>
		private void CreateShadowSide()
		{
			Bitmap image = new Bitmap(4, 4);
			int alpha = 8;
			for (int x = 0; x < 4; x++)
			{
				for (int y = 3; y >= 0; y--)
				{
					// Same ramp as the bottom image but transposed, so the fade runs along x
					// instead of y.
					int a = alpha - (alpha / 4 * y);
					Color c = Color.FromArgb(a, Color.Black);
					image.SetPixel(y, x, c);
				}
				alpha += 0x18;
			}
			imShadowSide = image;
		}

		/// <summary>
		/// Creates shadow image for the corner of a tooltip's rectangle.
		/// </summary>
		private void CreateShadowCorner()
		{
			Bitmap image = new Bitmap(4, 4);
			// The corner ramp runs downward from 96, matching the gradient start color, so it
			// meets the side and bottom strips.
			int alpha = 96;
			for (int x = 0; x < 4; x++)
			{
				for (int y = 3; y >= 0; y--)
				{
					int a = alpha - (alpha / 4 * y);
					Color c = Color.FromArgb(a, Color.Black);
					image.SetPixel(y, x, c);
				}
				alpha -= 0x18;
			}
			imShadowCorner = image;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Recalculates tooltip's bounds based on its content and initial location.
		/// </summary>
		private void FlipLocation(Point location)
		{
			int x = location.X;
			// The tooltip sits 16 pixels below the point so it does not cover the cursor.
			int y = location.Y + 16;
			Rectangle ws = Screen.GetWorkingArea(location);
			// Clamped inside the working area horizontally; vertically it flips above the point
			// rather than being clamped.
			if ((x + toolTipBounds.Width) > ws.Right)
				x = ws.Right - toolTipBounds.Width;
			if (x < ws.X)
				x = ws.X;
			if ((y + toolTipBounds.Height) > ws.Bottom)
				y -= toolTipBounds.Height;
			toolTipBounds.X = x;
			toolTipBounds.Y = y;
		}

		/// <summary>
		/// Creates a default tooltip window.
		/// </summary>
		private void CreateWindow()
		{
			Layered = Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(5, 1);
			toolTipBounds.Size = ToolTipSize();
			if (Location.IsEmpty)
				FlipLocation(Cursor.Position);
			else
				FlipLocation(Location);
			CreateParams cp = new CreateParams();
			cp.X = toolTipBounds.X;
			cp.Y = toolTipBounds.Y;
			// Cast through uint because WS_POPUP has the top bit set and would overflow a checked
			// int conversion.
			cp.Style = unchecked((int)NativeMethods.WS_POPUP);
			cp.Height = toolTipBounds.Height;
			cp.Width = toolTipBounds.Width;
			cp.Parent = IntPtr.Zero;
			// The window has no caption text (Mono's window creation takes no null caption).
			cp.Caption = string.Empty;
			// Tool window keeps it off the taskbar and topmost keeps it over the owner form.
			cp.ExStyle = NativeMethods.WS_EX_TOOLWINDOW |
				NativeMethods.WS_EX_TOPMOST;
			if (Layered)
				cp.ExStyle += 0x80000;// WS_EX_LAYERED

			CreateHandle(cp);
			// Shown without activation so the owner keeps focus and no WM_ACTIVATE hides it at
			// once.
			NativeMethods.ShowWindow(Handle, SW_SHOWNOACTIVATE);
			OnShown(EventArgs.Empty);
			if (Layered && visible && animated)
			{
				// Hide disposes the fade timer, so a tip shown again makes a new one.
				if (FadeTimer == null)
				{
					FadeTimer = new Timer();
					FadeTimer.Interval = 70;
					FadeTimer.Tick += new EventHandler(FadeTimer_Tick);
				}
				FadeTimer.Start();
			}
		}

		/// <summary>
		/// Gets or sets the delay to wait before showing the tooltip.
		/// </summary>
		public int ShowDelay
		{
			get { return Delay; }
			set { Delay = value; }
		}

		/// <summary>
		/// Gets or sets the tooltip's on screen duration.
		/// </summary>
		public int DurationDelay
		{
			get { return Duration; }
			set { Duration = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tooltip stays on screen
		/// instead of being hidden after the duration delay.
		/// </summary>
		public bool DontVerifyIfControlIsInMouse
		{
			get { return DontVerify; }
			set { DontVerify = value; }
		}

		/// <summary>
		/// Shows the tooltip with the provided text.
		/// </summary>
		/// <param name="text">The text to be shown as part of the tooltip.</param>
		/// <param name="control">Control associated with the tooltip.</param>
		public void Show(string text, Control control)
		{
			// A second Show while one is active only replaces the text; the owner and timer stay
			// as they are.
			if (IsShowing)
			{
				Text = text;
				UpdateContent();
				return;
			}
			IsShowing = true;
			ShowTimer.Stop();
			OwnerControl = control;
			Text = text;
			if (Delay > 0)
			{
				ShowTimer.Interval = Delay;
				ShowTimer.Start();
			}
			else
			{
				UpdateContent();
			}
		}

		/// <summary>
		/// Shows the created tooltip.
		/// </summary>
		private void Show()
		{
			// Adding a message filter needs unmanaged code permission; the assert is reverted even
			// if the call throws.
			new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				Application.AddMessageFilter(this);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			CreateWindow();
			// Forces the standard arrow cursor while the tooltip appears.
			NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, 32512));
			IsCreated = true;
		}

		/// <summary>
		/// Sets the text to be shown on the tooltip.
		/// </summary>
		/// <param name="text">The text to be shown on screen.</param>
		public void UpdateText(string text)
		{
			Text = text;
			toolTipBounds.Size = ToolTipSize();
			if (Location.IsEmpty)
				FlipLocation(Cursor.Position);
			else
				FlipLocation(Location);
			UpdateLocation(toolTipBounds.Location);
			OnShown(EventArgs.Empty);
		}

		/// <summary>
		/// Sets the tooltip location.
		/// </summary>
		/// <param name="location"></param>
		public void UpdateLocation(Point location)
		{
			// Repositioning draws at full opacity, with no fade.
			AlphaValue = 255;
			visible = false;
			// If no window exists yet this creates and shows one instead of moving it.
			if (Handle.Equals(IntPtr.Zero) || !IsCreated)
			{
				ShowTimer.Stop();
				Show();
				return;
			}
			toolTipBounds.Location = location;
			NativeMethods.SetWindowPos(Handle, IntPtr.Zero, location.X, location.Y, 0, 0,
				SWP_NOOWNERZORDER | SWP_NOSIZE | SWP_NOACTIVATE);
			if (Layered)
			{
				PaintShadow();
			}
			visible = true;
		}

		/// <summary>
		/// Hide the tooltip on the screen.
		/// </summary>
		// Whether the tip fades in when it shows.
		internal void SetAnimated(bool animated)
		{
			this.animated = animated;
		}

		internal void ShowTip(string text)
		{
			this.UpdateText(text);
		}

		internal void HideTip()
		{
			this.Hide();
		}

		internal void Hide()
		{
			// Hide keeps ShowTimer for reuse but disposes FadeTimer; CreateWindow makes a new one
			// when the tip shows again.
			IsShowing = false;
			if (ShowTimer != null)
				ShowTimer.Stop();
			AlphaValue = 20;
			IsFade = false;
			if (FadeTimer != null)
			{
				FadeTimer.Stop();
				if (FadeTimer != null)
				{
					FadeTimer.Dispose();
					FadeTimer = null;
				}
			}
			if (IsCreated)
			{
				NativeMethods.ShowWindow(Handle, SW_HIDE);
				// The window is let go and then destroyed (Mono destroys no window through a NativeWindow
				// that is not a control's).
				IntPtr handle = Handle;
				ReleaseHandle();
				NativeMethods.DestroyWindow(handle);
				// The message filter is removed on a later tick rather than here, since Hide can
				// run from inside PreFilterMessage.
				RemoveTimer = new Timer();
				RemoveTimer.Tick += new EventHandler(RemoveTimer_Tick);
				RemoveTimer.Interval = 10;
				RemoveTimer.Start();
				IsCreated = false;
			}
		}

		/// <summary>
		/// Hide the tooltip on the screen.
		/// </summary>
		internal void HideImmediately()
		{
			IsShowing = false;
			if (ShowTimer != null)
			{
				ShowTimer.Stop();
				if (ShowTimer != null)
				{
					ShowTimer.Dispose();
					ShowTimer = null;
				}
			}
			if (FadeTimer != null)
			{
				FadeTimer.Stop();
				if (FadeTimer != null)
				{
					FadeTimer.Dispose();
					FadeTimer = null;
				}
			}
			AlphaValue = 20;
			IsFade = false;
			if (IsCreated)
			{
				NativeMethods.ShowWindow(Handle, SW_HIDE);
				IntPtr handle = Handle;
				ReleaseHandle();
				NativeMethods.DestroyWindow(handle);
				// Unlike Hide, the filter is removed at once here, and a pending removal timer is
				// cancelled.
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
				try
				{
					try
					{
						Application.RemoveMessageFilter(this);
					}
					catch
					{
					}
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
				if (RemoveTimer != null)
				{
					RemoveTimer.Stop();
					if (RemoveTimer != null)
					{
						RemoveTimer.Dispose();
						RemoveTimer = null;
					}
				}
				IsCreated = false;
			}
		}

		/// <summary>
		/// Removes the message filter after the tooltip was hidden.
		/// </summary>
		private void RemoveTimer_Tick(object sender, EventArgs e)
		{
			new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				try
				{
					Application.RemoveMessageFilter(this);
				}
				catch
				{
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			if (RemoveTimer != null)
			{
				// The field is cleared before stopping so a re-entrant tick sees no timer.
				Timer timer = RemoveTimer;
				RemoveTimer = null;
				timer.Stop();
				timer.Dispose();
			}
		}
		#endregion

		#region Message Macro
		/// <summary>
		/// Gets a value indicating whether the tooltip is created.
		/// </summary>
		internal bool IsToolTipWindowCreated
		{
			get { return IsCreated; }
		}

		/// <summary>
		/// Sets a value indicating the visibility of tooltip.
		/// </summary>
		internal bool Visible
		{
			set
			{
				if (IsCreated != value)
				{
					if (value)
						Show();
					else
						Hide();
				}
			}
		}

		/// <summary>
		/// Hooks into this components message processing.
		/// <see cref="NativeWindow.WndProc"/>.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			// WM_USER + 1 is a private request to hide the tooltip.
			if (m.Msg == WM.USER + 1)
			{
				Hide();
				return;
			}
			switch (m.Msg)
			{
				case WM.NCHITTEST:
					// HTTRANSPARENT lets mouse input fall through to the window underneath.
					m.Result = new IntPtr(-1); // transparent to the mouse
					return;
				case WM.RBUTTONDOWN:
				case WM.NCRBUTTONDOWN:
				case WM.NCMBUTTONDOWN:
				case WM.MBUTTONDOWN:
				case WM.LBUTTONDOWN:
				case WM.NCLBUTTONDOWN:
				case WM.ACTIVATEAPP:
					Hide();
					return;
				case WM.MOUSEACTIVATE:
					// Clicking the tooltip must not take focus from the owner form.
					m.Result = new IntPtr(NativeMethods.MA_NOACTIVATE);
					return;
				case WM.PAINT:
					PaintShadow(m);
					return;
				case WM.SETCURSOR:
					// Keeps the arrow cursor instead of any cursor the class would set.
					NativeMethods.SetCursor(NativeMethods.LoadCursor(IntPtr.Zero, 32512));
					return;
			}
			base.WndProc(ref m);
		}
		#endregion

		#region Shadow
		/// <summary>
		/// Paints the tooltip into the layered window with the current alpha value.
		/// </summary>
		private void PaintShadow()
		{
			// A 32 bit ARGB bitmap keeps per pixel alpha so the shadow blends with the desktop.
			Bitmap bitmap = new Bitmap(toolTipBounds.Width, toolTipBounds.Height,
				PixelFormat.Format32bppArgb);
			Graphics gp = Graphics.FromImage(bitmap);
			Rectangle mparent = new Rectangle(0, 0,
				toolTipBounds.Width, toolTipBounds.Height);
			Paint(gp, mparent);
			SetBitmap(bitmap, toolTipBounds, AlphaValue);
			gp.Dispose();
			bitmap.Dispose();
		}

		/// <summary>
		/// Set the bitmap and it's associated alpha channel.
		/// </summary>
		private void SetBitmap(Bitmap bitmap, Rectangle location, int alpha)
		{
			IntPtr hDC = NativeMethods.GetDC(IntPtr.Zero);

			IntPtr hMemDC = NativeMethods.CreateCompatibleDC(hDC);

			// The HBITMAP copy is owned here and deleted below once the memory DC has deselected
			// it.
			IntPtr hdib = bitmap.GetHbitmap(Color.FromArgb(0));
			IntPtr hOld = NativeMethods.SelectObject(hMemDC, hdib);
			NativeMethods.POINT toolTipLocation;
			toolTipLocation.x = location.X;
			toolTipLocation.y = location.Y;
			NativeMethods.POINT pointZero;
			pointZero.x = 0;
			pointZero.y = 0;
			NativeMethods.SIZE backgroundSize;
			backgroundSize.cx = location.Width;
			backgroundSize.cy = location.Height;
			NativeMethods.BLENDFUNCTION blend = new NativeMethods.BLENDFUNCTION();
			blend.BlendOp = NativeMethods.AC_SRC_OVER;
			// Constant alpha scales the whole image for the fade, on top of per pixel alpha.
			blend.SourceConstantAlpha = (byte)alpha;
			blend.BlendFlags = 0;
			blend.AlphaFormat = NativeMethods.AC_SRC_ALPHA;

			NativeMethods.UpdateLayeredWindow(Handle, hDC, ref toolTipLocation, ref backgroundSize,
				hMemDC, ref pointZero, 0, ref blend, ULW_ALPHA);

			NativeMethods.SelectObject(hMemDC, hOld);
			NativeMethods.ReleaseDC(IntPtr.Zero, hDC);
			NativeMethods.DeleteObject(hdib);
			NativeMethods.DeleteDC(hMemDC);
		}

		/// <summary>
		/// Paints the tooltip when the window receives WM_PAINT.
		/// </summary>
		protected void PaintShadow(Message m)
		{
			NativeMethods.PAINTSTRUCT ps = new NativeMethods.PAINTSTRUCT();
			IntPtr dc = NativeMethods.BeginPaint(m.HWnd, ref ps);
			NativeMethods.RECT controlBounds = new NativeMethods.RECT();
			NativeMethods.GetWindowRect(m.HWnd, ref controlBounds);
			Rectangle bounds = new Rectangle(0, 0,
				controlBounds.Right - controlBounds.Left,
				controlBounds.Bottom - controlBounds.Top);
			Graphics g = JNSCB.FromHDC(dc);
			// Drawn into a bitmap first and then copied, to avoid flicker on non-layered windows.
			Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
			Graphics gi = Graphics.FromImage(bitmap);
			Paint(gi, bounds);
			g.DrawImageUnscaled(bitmap, 0, 0);
			gi.Dispose();
			bitmap.Dispose();
			g.Dispose();
			NativeMethods.EndPaint(m.HWnd, ref ps);
		}

		/// <summary>
		/// Creates a timer to display the tooltip and a timer to fade it in.
		/// </summary>
		private void CreateTimers()
		{
			ShowTimer = new Timer();
			ShowTimer.Tick += new EventHandler(ShowTimer_Tick);

			FadeTimer = new Timer();
			FadeTimer.Interval = 70;
			FadeTimer.Tick += new EventHandler(FadeTimer_Tick);
		}

		/// <summary>
		/// Fades the tool tip.
		/// </summary>
		private void FadeTimer_Tick(object sender, EventArgs e)
		{
			// Clamped so AlphaValue never exceeds 255, which keeps the byte cast in SetBitmap from
			// wrapping.
			if (AlphaValue + 80 < 255)
				AlphaValue += 80;
			else
				AlphaValue = 255;
			PaintShadow();
			if (AlphaValue >= 255)
				FadeTimer.Stop();
		}

		/// <summary>
		/// Shows or removes the tooltip when the timer elapses.
		/// </summary>
		private void ShowTimer_Tick(object sender, EventArgs e)
		{
			// Exceptions are swallowed so a failure in a timer tick does not reach the message
			// loop.
			try
			{
				if (ShowTimer != null)
					ShowTimer.Stop();
				UpdateContent();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Updates ToolTip contents.
		/// </summary>
		private void UpdateContent()
		{
			// The same timer serves twice: the first tick shows the tooltip and arms the duration,
			// the second hides it.
			if (IsFade == false)
			{
				Show();
				if (!DontVerifyIfControlIsInMouse)
				{
					ShowTimer.Interval = DurationDelay;
					IsFade = true;
					ShowTimer.Start();
				}
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// Hides the tooltip when the owner is activated or a mouse button is pressed.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				// Activation of the owner's top level window, or of the owner itself without one,
				// hides the tooltip.
				case WM.ACTIVATE:
					if (OwnerControl != null)
					{
						new UIPermission(UIPermissionWindow.AllWindows).Assert();
						try
						{
							if (OwnerControl.TopLevelControl != null)
							{
								if (m.HWnd == OwnerControl.TopLevelControl.Handle)
									Hide();
							}
							else if (OwnerControl.Handle == m.HWnd)
							{
								Hide();
							}
						}
						finally
						{
							CodeAccessPermission.RevertAssert();
						}
					}
					break;
				case WM.NCLBUTTONDOWN:
				case WM.LBUTTONDOWN:
				case WM.LBUTTONDBLCLK:
				case WM.NCLBUTTONDBLCLK:
				case WM.NCMBUTTONDOWN:
				case WM.MBUTTONDOWN:
				case WM.MBUTTONDBLCLK:
				case WM.NCMBUTTONDBLCLK:
				case WM.NCRBUTTONDOWN:
				case WM.RBUTTONDOWN:
				case WM.RBUTTONDBLCLK:
				case WM.NCRBUTTONDBLCLK:
					Hide();
					break;
			}
			// Messages are never consumed; the filter only watches them.
			return false;
		}
		#endregion

		protected virtual void OnShown(EventArgs e)
		{
			if (Shown != null)
				Shown(this, e);
		}

		// The popup menu shows the tip for a control, changes its text, and hides it for good under these names.
		internal void a(string text, Control control)
		{
			this.Show(text, control);
		}

		internal void a(string text)
		{
			this.UpdateText(text);
		}

		internal void o()
		{
			this.HideImmediately();
		}

		// The customize dialog's description popup: shown at once, at a screen point when UseScreenPosition is
		// set (ScreenLocation), else at the pointer; HideAll takes it down with its timers.
		internal bool UseScreenPosition;

		internal Point ScreenLocation
		{
			get { return Location; }
			set { Location = value; }
		}

		internal void Popup(string text, Control control)
		{
			if (!UseScreenPosition)
				Location = Point.Empty;
			ShowDelay = 0;
			Show(text, control);
		}

		internal void HideAll()
		{
			HideImmediately();
		}
	}
}
