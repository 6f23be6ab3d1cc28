/*
 * Shows a tooltip-style popup window near the cursor or a given point, first after a delay and
 * then for a limited time. Show stores the text and location and starts TmrToolTip. Its first tick
 * calls Show_Ex, which runs Open; Open adds a message filter and runs CreateTip, then the timer is
 * restarted with the display duration, and the next tick hides the tip. CreateTip measures the
 * text (CalculateHeightWidth), keeps it on screen (Track) and creates the window. Where layered
 * windows are supported, DrawTip pushes per-pixel-alpha content and a timer fades it in; otherwise
 * WM_PAINT draws it through PaintTip. Hide removes the message filter on a short timer, while
 * ReallyHide removes it at once.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using Janus.Windows.GridEX;

	#region JNSCE

	internal class JNSCE : NativeWindow
	{
		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int WS_EX_TOPMOST = 0x00000008;
		private const int WS_EX_TOOLWINDOW = 0x00000080;
		private const int WS_EX_LAYERED = 0x00080000;
		private const int SW_SHOWNOACTIVATE = 4;
		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_NOOWNERZORDER = 0x0200;
		private const uint IDC_ARROW = 32512;
		private const int WM_PAINT = 0x000F;
		private const int WM_ACTIVATEAPP = 0x001C;
		private const int WM_SETCURSOR = 0x0020;
		private const int WM_MOUSEACTIVATE = 0x0021;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCRBUTTONDOWN = 0x00A4;
		private const int WM_NCMBUTTONDOWN = 0x00A7;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int HTTRANSPARENT = -1;
		private const int MA_NOACTIVATE = 3;
		private const int AC_SRC_OVER = 0;
		private const int AC_SRC_ALPHA = 1;
		private const int ULW_ALPHA = 2;

		/// <summary>
		/// When not empty, the delay tick shows the tip only if the cursor is inside this rectangle
		/// at that moment.
		/// </summary>
		internal Rectangle CorkboardRect;

		private bool m_WordWrap = false;
		private string m_Text = "";
		private Size m_MaximumSize = Size.Empty;
		private Size m_TextSize = Size.Empty;
		private Control m_ParentControl;
		private Font m_Font = null;
		private bool m_RightToLeft;
		private bool m_OwnerDrawn;
		/// <summary>
		/// m_Active is true while the window handle and message filter exist. m_Active2 tells
		/// Show_Ex whether the next delay tick opens the tip or ends its display time.
		/// </summary>
		private bool m_Active = false;
		private bool m_Active2 = false;
		private Point m_Location = Point.Empty;
		/// <summary>
		/// Both values are timer intervals in milliseconds: the wait before showing and how long
		/// the tip then stays up.
		/// </summary>
		private int m_DelayTooltip = 500;
		private int m_ToolTipDuration = 5000;
		private bool m_Capture;
		// This point is input by user, to change the location of the 
		// tooltip when it's raising 
		internal Point ToolTipLocation = Point.Empty;

		// Shadow images
		private Bitmap bottomShadow = null;
		private Bitmap rightShadow = null;
		private Bitmap bottomRightShadow = null;

		/// <summary>
		/// Constant alpha for the layered window; the fade starts at 20 and is raised to 255.
		/// </summary>
		private int m_Alpha = 20;

		// Timer for fade in animation
		private System.Windows.Forms.Timer TmrAnimation;

		// Timer used to delay the tooltip
		private System.Windows.Forms.Timer TmrToolTip;

		// Timer used to remove the message filter after hiding
		private System.Windows.Forms.Timer TmrRemoveFilter;

		/// <summary>
		/// Created in Open and registered with Application; Hide and ReallyHide remove it again.
		/// </summary>
		private JNSCZ jnsczFilter;

		private bool m_UseFading = true;

		internal JNSCE(Control control)
		{
			m_ParentControl = control;
			m_RightToLeft = control.RightToLeft == RightToLeft.Yes;
			InitializeTimer();
		}

		internal bool WordWrap
		{
			get { return m_WordWrap; }
			set { m_WordWrap = value; }
		}

		internal bool Capture
		{
			get { return m_Capture; }
			set { m_Capture = value; }
		}

		internal string Text
		{
			get
			{
				if (m_Text == null)
					return String.Empty;

				return m_Text;
			}
			// Any change hides the current tip at once, and a non-empty new text starts the
			// delayed show again.
			set
			{
				if (m_Text != value)
				{
					ReallyHide();

					m_Text = value;

					// Don't show an empty tooltip
					if (m_Text != null && m_Text.Length > 0)
						Show();
				}
			}
		}

		/// <summary>
		/// Clears the field directly so a later Text assignment to the same non-empty string still
		/// counts as a change.
		/// </summary>
		internal void Free()
		{
			ReallyHide();
			m_Text = String.Empty;
		}

		public Size MaximumSize
		{
			get { return m_MaximumSize; }
			set
			{
				if (m_MaximumSize != value)
				{
					m_MaximumSize = value;
				}
			}
		}

		public Font Font
		{
			get
			{
				if (m_Font == null)
					return m_ParentControl.Font;

				return m_Font;
			}
			set { m_Font = value; }
		}

		/// <summary>
		/// Needs m_TextSize from CalculateHeightWidth. Example: screen right 1920, x 1850, width
		/// 107 gives x = 1813; when the bottom edge would go past the screen, the tip moves up by
		/// its own height.
		/// </summary>
		void Track()
		{
			int x = m_Location.X;
			int y = m_Location.Y;

			Rectangle screen = SystemInformation.VirtualScreen;
			if (x + m_TextSize.Width > screen.Right)
				x = screen.Right - m_TextSize.Width;
			if (x < screen.X)
				x = screen.X;

			if (y + m_TextSize.Height > screen.Bottom)
				y -= m_TextSize.Height;

			m_Location.X = x;
			m_Location.Y = y;

			if (m_TextSize.Width > screen.Width)
				m_TextSize.Width = screen.Width;
		}

		/// <summary>
		/// Location priority: an explicit ToolTipLocation first, then the cursor plus 20 pixels
		/// when capturing or when no location was given, else the location passed to Show.
		/// </summary>
		void CreateTip()
		{
			UIPermission P = new UIPermission(UIPermissionWindow.AllWindows);
			P.Assert();
			try
			{
				if (!ToolTipLocation.IsEmpty)
					m_Location = ToolTipLocation;
				else if (m_Capture || m_Location.IsEmpty)
				{
					m_Location = Cursor.Position;
					m_Location.Y += 20; // Display tooltip at a reasonable position
				}

				// Check if Layered Windows are supported
				m_OwnerDrawn = OSFeature.Feature.IsPresent(OSFeature.LayeredWindows);

				// Measuring must come before Track, since Track clamps using m_TextSize.
				Size size = CalculateHeightWidth();

				Track();

				// Setup and create the actual tooltip window
				CreateParams cp = new CreateParams();
				cp.X = m_Location.X;
				cp.Y = m_Location.Y;
				cp.Height = size.Height;
				cp.Width = size.Width;
				// Parenting to the containing form, when there is one, ties the popup to that
				// form's window.
				cp.Parent = IntPtr.Zero;
				if (m_ParentControl != null)
				{
					Form f = m_ParentControl.FindForm();
					if (f != null)
						cp.Parent = f.Handle;
				}
				cp.Style = WS_POPUP;
				cp.ExStyle = WS_EX_TOPMOST | WS_EX_TOOLWINDOW;
				if (m_OwnerDrawn)
					cp.ExStyle |= WS_EX_LAYERED;

				CreateHandle(cp);

				// SW_SHOWNOACTIVATE shows the popup without taking focus from the grid.
				JNSDJ.ShowWindow(Handle, SW_SHOWNOACTIVATE);

				// If Layered Windows are used then do the animation else show tooltip normally.
				if (m_OwnerDrawn && m_UseFading)
				{
					// The fade draws through the animation timer; without fading the layered
					// window is drawn once here. The non-layered window is drawn by WM_PAINT.
					InitAnimationTimer();
					TmrAnimation.Start();
				}
				else if (m_OwnerDrawn)
					DrawTip(m_Location);
			}
			finally
			{
				UIPermission.RevertAssert();
			}
		}

		internal bool Active
		{
			get { return m_Active; }
			// Setting true runs Open directly, without the delay timer.
			set
			{
				if (m_Active != value)
				{
					if (value)
						Open();
					else
						Hide();
				}
			}
		}

		public void Show()
		{
			Show(m_Text);
		}

		public void Show(string text)
		{
			Show(text, Point.Empty);
		}

		public int DelayTooltip
		{
			get { return m_DelayTooltip; }
			set { m_DelayTooltip = value; }
		}

		public int ToolTipDuration
		{
			get { return m_ToolTipDuration; }
			set { m_ToolTipDuration = value; }
		}

		/// <summary>
		/// Stopping first restarts the delay on every call, so repeated calls while the mouse moves
		/// push the tip back. A delay of 0 or less shows it at once.
		/// </summary>
		public void Show(string text, Point location)
		{
			TmrToolTip.Stop();
			m_Text = text;
			m_Location = location;
			if (m_DelayTooltip > 0)
			{
				TmrToolTip.Interval = m_DelayTooltip;
				TmrToolTip.Start();
			}
			else
				Show_Ex();
		}

		/// <summary>
		/// Does nothing for empty text, or when the top-level control does not contain focus or
		/// JNSDJ.HasCapture reports false for it.
		/// </summary>
		void Open()
		{
			if (m_Text == null || m_Text.Length == 0)
				return;

			Control ActiveControl = null;

			UIPermission P;

			if (m_ParentControl != null)
			{
				P = new UIPermission(UIPermissionWindow.AllWindows);
				P.Assert();
				try
				{
					ActiveControl = m_ParentControl.TopLevelControl;
				}
				finally
				{
					UIPermission.RevertAssert();
				}

				if (ActiveControl != null)
				{
					// Unsubscribing before subscribing keeps a single Deactivate handler however
					// many times the tip opens.
					if (!ActiveControl.ContainsFocus || !JNSDJ.HasCapture(ActiveControl))
						return;
				}
			}

			// Close when a form is deactivated
			if (ActiveControl is Form)
			{
				((Form)ActiveControl).Deactivate -= OnParentFormChanged;
				((Form)ActiveControl).Deactivate += OnParentFormChanged;
			}

			// A new filter is made on each open; the hide methods remove the one held in
			// jnsczFilter.
			jnsczFilter = new JNSCZ(this);
			SecurityPermission FullTrust = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			FullTrust.Assert();
			try
			{
				Application.AddMessageFilter(jnsczFilter);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}

			CreateTip();

			// Resets the cursor to the standard arrow (IDC_ARROW) after the tip appears.
			JNSDJ.SetCursor(JNSDJ.LoadCursor(IntPtr.Zero, IDC_ARROW));

			m_Active = true;
		}

		void OnParentFormChanged(object sender, EventArgs e)
		{
			((Form)sender).Deactivate -= OnParentFormChanged;
			ReallyHide();
		}

		public void TrackMouseHover()
		{
			Point pt = Cursor.Position;
			pt.Y += 16;
			TrackMouseHover(pt);
		}

		/// <summary>
		/// Forces full opacity with no fade, so a tip that follows the mouse appears or moves
		/// without flicker.
		/// </summary>
		public void TrackMouseHover(Point point)
		{
			// Handle tooltip fading
			m_Alpha = 255; // Alpha = 255, so it can be faded.
			m_UseFading = false; // So the fade in isn't used.

			// When no tip is open, the pending delayed show is cancelled and the tip opens right
			// away at the point.
			if (Handle.Equals(IntPtr.Zero) || !m_Active)
			{
				TmrToolTip.Stop();
				m_Location = point;
				Open();
			}
			// Are we already at the new tooltip position ?
			else if (!point.Equals(m_Location))
			{
				// We use SetWindowPos to move the tip, since that doesn't 
				// require recalculating size and perhaps recreating GDI objs
				m_Location = point;

				// SWP_NOSIZE keeps the current size, and the zero size arguments are ignored; a
				// layered window also needs its content pushed again at the new position.
				JNSDJ.SetWindowPos(Handle, IntPtr.Zero,
					point.X, point.Y, 0, 0, SWP_NOOWNERZORDER | SWP_NOSIZE | SWP_NOACTIVATE);

				if (m_OwnerDrawn)
					DrawTip(m_Location);

				m_UseFading = true;
			}
		}

		/// <summary>
		/// Used for clicks on the tip and for the end of the display time. The message filter is
		/// removed 10 ms later by TmrRemoveFilter_Tick rather than inside this call.
		/// </summary>
		internal void Hide()
		{
			if (TmrToolTip != null)
				TmrToolTip.Stop();
			m_Alpha = 20;
			m_Active2 = false;
			if (TmrAnimation != null)
			{
				TmrAnimation.Stop();
				TmrAnimation.Dispose();
				TmrAnimation = null;
			}

			if (m_Active)
			{
				JNSDJ.ShowWindow(Handle, 0);
				DestroyHandle();
				// Deferred removal lets the filter's current message handling finish before it is
				// unregistered.
				TmrRemoveFilter = new System.Windows.Forms.Timer();
				TmrRemoveFilter.Tick += new EventHandler(TmrRemoveFilter_Tick);
				TmrRemoveFilter.Interval = 10;
				TmrRemoveFilter.Start();
				m_Active = false;
			}
		}

		/// <summary>
		/// Same teardown as Hide, but it removes the filter at once and cancels any pending
		/// deferred removal. The delay timer is left running.
		/// </summary>
		internal void ReallyHide()
		{
			if (TmrAnimation != null)
			{
				TmrAnimation.Stop();
				TmrAnimation.Dispose();
				TmrAnimation = null;
			}

			m_Alpha = 20;
			m_Active2 = false;

			if (m_Active)
			{
				JNSDJ.ShowWindow(Handle, 0);

				DestroyHandle();

				Application.RemoveMessageFilter(jnsczFilter);

				jnsczFilter = null;

				if (TmrRemoveFilter != null)
				{
					TmrRemoveFilter.Stop();
					TmrRemoveFilter.Dispose();
					TmrRemoveFilter = null;
				}

				m_Active = false;
			}
		}

		/// <summary>
		/// Completes the removal deferred by Hide, then disposes of this one-shot timer.
		/// </summary>
		private void TmrRemoveFilter_Tick(object sender, EventArgs e)
		{
			Application.RemoveMessageFilter(jnsczFilter);
			jnsczFilter = null;

			TmrRemoveFilter.Stop();
			TmrRemoveFilter.Dispose();
			TmrRemoveFilter = null;
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// HTTRANSPARENT lets mouse input fall through to the window underneath, so the tip
				// never blocks the grid.
				case WM_NCHITTEST:
					m.Result = new IntPtr(HTTRANSPARENT); // Tooltip will always be transparent for mouse action.
					return;

				// Any button press that reaches the tip closes it.
				case WM_NCLBUTTONDOWN:
				case WM_NCRBUTTONDOWN:
				case WM_NCMBUTTONDOWN:
				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
				case WM_MBUTTONDOWN:
					Hide();
					return;

				// Switching to another application closes the tip immediately.
				case WM_ACTIVATEAPP:
					ReallyHide();
					return;

				// MA_NOACTIVATE keeps a click from activating the popup and taking focus.
				case WM_MOUSEACTIVATE:
					m.Result = new IntPtr(MA_NOACTIVATE);
					return;

				case WM_PAINT:
					PaintTip(ref m);
					return;

				case WM_SETCURSOR:
					JNSDJ.SetCursor(JNSDJ.LoadCursor(IntPtr.Zero, IDC_ARROW)); // Set the cursor to arrow.
					return;
			}

			base.WndProc(ref m);
		}

		/// <summary>
		/// Layered-window path: renders into a 32-bit ARGB bitmap, then hands it to
		/// UpdateLayeredWindow with per-pixel alpha and m_Alpha as the overall opacity.
		/// </summary>
		void DrawTip(Point at)
		{
			// Create GDI surface for tip

			Bitmap b = new Bitmap(
				m_TextSize.Width, m_TextSize.Height,
				PixelFormat.Format32bppArgb);

			Graphics gfx = Graphics.FromImage(b);

			Rectangle rc = new Rectangle(0, 0, m_TextSize.Width, m_TextSize.Height);

			DrawTextToBitmap(gfx, rc);

			// Obtain a DC for the entire screen and select a color-capable
			// object into it

			IntPtr hdc = JNSDJ.GetDC(IntPtr.Zero);
			IntPtr dstdc = JNSDJ.CreateCompatibleDC(hdc);
			// The background colour has alpha 0, so pixels left undrawn stay fully transparent.
			IntPtr src = b.GetHbitmap(Color.FromArgb(0));
			IntPtr obj = JNSDJ.SelectObject(dstdc, src);

			JNSDJ.SIZE dimensions;
			dimensions.cx = m_TextSize.Width;
			dimensions.cy = m_TextSize.Height;

			JNSDJ.POINT position;
			position.x = at.X;
			position.y = at.Y;

			JNSDJ.POINT noSource;
			noSource.x = 0;
			noSource.y = 0;

			JNSDJ.BLENDFUNCTION blend = new JNSDJ.BLENDFUNCTION();
			blend.BlendOp = AC_SRC_OVER;
			blend.BlendFlags = 0;
			blend.SourceConstantAlpha = (byte)m_Alpha;
			blend.AlphaFormat = AC_SRC_ALPHA;

			// Update the window (alpha enabled)
			JNSDJ.UpdateLayeredWindow(this.Handle, hdc, ref position, ref dimensions,
				dstdc, ref noSource, 0, ref blend, ULW_ALPHA);

			// The previous object is selected back before the DCs and bitmap are released.
			JNSDJ.SelectObject(dstdc, obj);
			JNSDJ.ReleaseDC(IntPtr.Zero, hdc);
			JNSDJ.DeleteObject(src);
			JNSDJ.DeleteDC(dstdc);

			gfx.Dispose();
			b.Dispose();
		}

		/// <summary>
		/// Non-layered path: draws into an off-screen bitmap and copies it to the window DC in one
		/// step.
		/// </summary>
		void PaintTip(ref Message m)
		{
			SecurityPermission P = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			P.Assert();
			try
			{
				JNSDJ.PAINTSTRUCT p = new JNSDJ.PAINTSTRUCT();
				IntPtr hdc = JNSDJ.BeginPaint(m.HWnd, ref p);

				JNSDJ.RECT rc = new JNSDJ.RECT();
				JNSDJ.GetClientRect(m.HWnd, ref rc);

				Rectangle clip = new Rectangle(0, 0, rc.right - rc.left, rc.bottom - rc.top);
				Graphics gfx = Graphics.FromHdc(hdc);

				// Create paint buffer
				Bitmap b = new Bitmap(clip.Width, clip.Height);
				Graphics g2 = Graphics.FromImage(b);

				DrawTextToBitmap(g2, clip);

				// Copy buffer to hdc and clean up
				gfx.DrawImageUnscaled(b, 0, 0);
				g2.Dispose();
				b.Dispose();
				gfx.Dispose();

				JNSDJ.EndPaint(m.HWnd, ref p);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		private void InitializeTimer()
		{
			TmrToolTip = new System.Windows.Forms.Timer();
			TmrToolTip.Tick += new EventHandler(TmrToolTip_Tick);
		}

		private void InitAnimationTimer()
		{
			if (TmrAnimation == null)
			{
				TmrAnimation = new System.Windows.Forms.Timer();
				TmrAnimation.Interval = 70;
				TmrAnimation.Tick += new EventHandler(TmrAnimation_Tick);
			}
		}

		/// <summary>
		/// Each 70 ms tick adds 80 to alpha: 20, 100, 180, then 255 because 260 would pass the
		/// maximum. The timer stops after the redraw at 255.
		/// </summary>
		private void TmrAnimation_Tick(object sender, EventArgs e)
		{
			if (m_Alpha + 80 < 255)
				m_Alpha += 80;
			else
				m_Alpha = 255;

			DrawTip(m_Location);

			if (m_Alpha >= 255)
				TmrAnimation.Stop();
		}

		/// <summary>
		/// One timer serves two phases: after the show delay it opens the tip, and after
		/// ToolTipDuration it hides it.
		/// </summary>
		private void TmrToolTip_Tick(object sender, EventArgs e)
		{
			TmrToolTip.Stop();
			if (!CorkboardRect.IsEmpty && !CorkboardRect.Contains(Cursor.Position))
				return;

			Show_Ex();
		}

		/// <summary>
		/// Toggles on m_Active2: the first call opens the tip and rearms the timer with the
		/// duration, the second hides it.
		/// </summary>
		private void Show_Ex()
		{
			if (m_Active2 == false)
			{
				Open();
				TmrToolTip.Interval = m_ToolTipDuration;
				m_Active2 = true;
				TmrToolTip.Start();
			}
			else
				Hide();
		}

		private Image Shadow_RightShadow
		{
			get
			{
				if (rightShadow == null)
					InitRightShadow();
				return rightShadow;
			}
		}

		private Image Shadow_BottomShadow
		{
			get
			{
				if (bottomShadow == null)
					InitBottomShadow();
				return bottomShadow;
			}
		}

		private Image Shadow_BottomRightShadow
		{
			get
			{
				if (bottomRightShadow == null)
					InitBottomRightShadow();
				return bottomRightShadow;
			}
		}

		/// <summary>
		/// 4x4 tile whose alpha rises left to right and falls downward. Column 0 holds 16, 12, 8, 4
		/// and column 3 holds 112, 84, 56, 28.
		/// </summary>
		private void InitBottomShadow()
		{
			Bitmap BtmShadow = new Bitmap(4, 4);

			int Alpha = 16;

			for (int x = 0; x < 4; x++)
			{
				for (int y = 0; y < 4; y++)
				{
					int a = Alpha - (Alpha / 4) * y;

					Color c = Color.FromArgb(a, Color.Black);
					BtmShadow.SetPixel(x, y, c);
				}

				Alpha += 32;
			}

			bottomShadow = BtmShadow;
		}

		/// <summary>
		/// Same gradient as the bottom tile turned on its side: alpha rises top to bottom and falls
		/// toward the right.
		/// </summary>
		private void InitRightShadow()
		{
			Bitmap RightShadow = new Bitmap(4, 4);

			int Alpha = 16;

			for (int y = 0; y < 4; y++)
			{
				for (int x = 3; x >= 0; x--)
				{
					int a = Alpha - (Alpha / 4) * x;

					Color c = Color.FromArgb(a, Color.Black);
					RightShadow.SetPixel(x, y, c);
				}

				Alpha += 32;
			}

			rightShadow = RightShadow;
		}

		/// <summary>
		/// Corner tile: row 0 starts at 112 and each lower row starts 32 lower, and within a row
		/// alpha falls toward the right (112, 84, 56, 28 on row 0).
		/// </summary>
		private void InitBottomRightShadow()
		{
			Bitmap BtmRightShadow = new Bitmap(4, 4);

			int Alpha = 112;

			for (int y = 0; y < 4; y++)
			{
				for (int x = 3; x >= 0; x--)
				{
					int a = Alpha - (Alpha / 4) * x;

					Color c = Color.FromArgb(a, Color.Black);
					BtmRightShadow.SetPixel(x, y, c);
				}

				Alpha -= 32;
			}

			bottomRightShadow = BtmRightShadow;
		}

		/// <summary>
		/// Shared by both paint paths. It draws the border, the Info background and the text, then
		/// a shadow only on the layered path.
		/// </summary>
		private void DrawTextToBitmap(Graphics graphics, Rectangle rect)
		{
			StringFormat format = new StringFormat();
			format.HotkeyPrefix = HotkeyPrefix.None;
			if (m_OwnerDrawn)
			{
				// Leaves a 4-pixel strip on the right and bottom for the shadow that
				// CalculateShadow draws there.
				rect.Width -= 4;
				rect.Height -= 4;
			}

			// Clear background
			rect = JNSBA.FillRectBorder3D(graphics, SystemPens.ControlDarkDark, rect);

			// Draw tooltip text
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;

			if (!m_WordWrap)
				format.FormatFlags |= StringFormatFlags.NoWrap;

			if (m_RightToLeft)
				format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			graphics.FillRectangle(SystemBrushes.Info, rect);

			SolidBrush brash = new SolidBrush(SystemColors.InfoText);

			if (JNSBA.TextHasLike(Text))
			{
				graphics.DrawString(m_Text, Font, brash, rect, format);
			}
			else
			{
				graphics.DrawString(JNSBA.RemoveLike(m_Text), Font, brash, rect, format);
			}

			brash.Dispose();

			// Grows the rectangle back to the outer border edge so the shadow starts just outside
			// it.
			rect.Inflate(1, 1);

			// Add shadow
			if (m_OwnerDrawn)
				CalculateShadow(graphics, rect);
		}

		/// <summary>
		/// A zero maximum width measures the text on one line; a zero maximum height measures it
		/// wrapped to the fixed width; otherwise MaximumSize is used as it is.
		/// </summary>
		private Size CalculateHeightWidth()
		{
			SecurityPermission IW = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			IW.Assert();
			try
			{
				// Example: text measured at 100x15 becomes 101x16 after the rounding pad, then
				// 107x24 after the edge padding.
				m_TextSize = m_MaximumSize;

				IntPtr hdc;
				Graphics gx;
				Rectangle rect;

				IntPtr dc;
				Graphics graphics2;

				// Autosize horizontally
				if (m_TextSize.Width == 0)
				{
					// Measures against a screen DC, since the tip window does not exist yet.
					hdc = JNSDJ.GetDC(IntPtr.Zero);
					gx = Graphics.FromHdc(hdc);
					if (!JNSBA.TextHasLike(m_Text))
						m_TextSize = gx.MeasureString(JNSBA.RemoveLike(m_Text), Font, 0).ToSize();
					else
						m_TextSize = gx.MeasureString(m_Text, Font, 0).ToSize();

					// Add 1 for a worst-case rounding error
					m_TextSize.Height++;
					m_TextSize.Width++;

					rect = SystemInformation.VirtualScreen;
					if (m_TextSize.Width > rect.Width)
						m_TextSize.Width = rect.Width;

					gx.Dispose();

					JNSDJ.ReleaseDC(IntPtr.Zero, hdc);

				}
				// Else autosize vertically, keeping width
				else if (m_TextSize.Height == 0)
				{
					// The height is found for wrapping at the given maximum width, which stays
					// unchanged.
					dc = JNSDJ.GetDC(IntPtr.Zero);
					graphics2 = Graphics.FromHdc(dc);
					m_TextSize.Height = (int)(graphics2.MeasureString(m_Text, Font, m_TextSize.Width).Height) + 1;
					graphics2.Dispose();
					JNSDJ.ReleaseDC(IntPtr.Zero, dc);
				}

				// Expand size for the extended edge
				m_TextSize.Width += 6;
				m_TextSize.Height += 8;

				return m_TextSize;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Places the right and bottom shadow strips just outside rect. Each strip starts 4 pixels
		/// in with a corner tile, the rest is a gradient from half-black to transparent, and a
		/// corner tile goes at bottom-right.
		/// </summary>
		private void CalculateShadow(Graphics g, Rectangle rect)
		{
			Color ShadowColor = Color.FromArgb(128, Color.Black);
			Color EmptyColor = Color.FromArgb(0, Color.Black);

			// Short rectangles skip the side strips, so no brush is made for a zero or negative
			// area.
			if (rect.Height >= 4)
			{
				Rectangle rectRightBottom = new Rectangle(rect.Right, rect.Top + 4, 4, 4);
				g.DrawImageUnscaled(Shadow_RightShadow, rectRightBottom);

				if (rect.Height >= 8)
				{
					Rectangle rectRight = new Rectangle(rect.Right, rect.Top + 8, 4, rect.Height - 8);
					LinearGradientBrush f = new LinearGradientBrush(rectRight,
						ShadowColor, EmptyColor, 0f);
					g.FillRectangle(f, rectRight);
					f.Dispose();
				}
			}

			if (rect.Width >= 4)
			{
				Rectangle rectTopRight = new Rectangle(rect.Left + 4, rect.Bottom, 4, 4);
				g.DrawImageUnscaled(Shadow_BottomShadow, rectTopRight);

				Rectangle rectTop = new Rectangle(rect.Left + 8, rect.Bottom, rect.Width - 8, 4);
				LinearGradientBrush f = new LinearGradientBrush(rectTop,
					ShadowColor, EmptyColor, LinearGradientMode.Vertical);
				g.FillRectangle(f, rectTop);
				f.Dispose();
			}

			// The bottom-right tile is drawn whatever the rectangle's size.
			Rectangle rectBottomRight = new Rectangle(rect.Right, rect.Bottom, 4, 4);
			g.DrawImageUnscaled(Shadow_BottomRightShadow, rectBottomRight);
		}
	}

	#endregion
}
