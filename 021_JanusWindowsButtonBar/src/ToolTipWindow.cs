/*
 * Shows a borderless tooltip window at a screen point: it measures the text, keeps the window
 * inside the working area, then paints background, border, text and, when layered windows are
 * available, a four-pixel drop shadow and a fade-in. One delay timer first waits displayDelay
 * before showing, then waits AutoPopDelay before hiding. The instance registers itself as an
 * application message filter so that clicks anywhere, or activation of the owner's top-level
 * window, hide the tip. Hide takes the window down but removes the filter on a later timer tick;
 * Destroy also disposes the timers and removes the filter at once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	internal partial class ToolTipWindow : NativeWindow, IMessageFilter
	{
		internal ToolTipWindow(Font font, bool useCompatibleTextRendering)
		{
			this.font = font;
			compatibleTextRendering = useCompatibleTextRendering;
			// On older Windows the caller's choice is kept; otherwise the system font smoothing
			// setting decides, and a value of 2 selects GDI+ DrawString and any other value
			// TextRenderer. If reading the setting throws, the caller's value is used.
			if (Environment.OSVersion.Version.Major < 5 || (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0))
			{
				compatibleTextRendering = useCompatibleTextRendering;
			}
			else
			{
				try
				{
					if (SystemInformation.FontSmoothingType == 2)
					{
						compatibleTextRendering = true;
					}
					else
					{
						compatibleTextRendering = false;
					}
				}
				catch
				{
					compatibleTextRendering = useCompatibleTextRendering;
				}
			}
			InitializeTimers();
			// The assert covers only AddMessageFilter, and the finally block reverts it even if
			// the call throws.
			new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
			try
			{
				Application.AddMessageFilter(this);
			}
			finally
			{
				SecurityPermission.RevertAssert();
			}
		}

		/// <summary>
		/// An empty color falls back to the system tooltip colors, so setting Color.Empty restores
		/// the default.
		/// </summary>
		public Color Forecolor
		{
			get
			{
				if (foreColor.IsEmpty)
				{
					return SystemColors.InfoText;
				}
				return foreColor;
			}
			set
			{
				foreColor = value;
			}
		}

		public Color Backcolor
		{
			get
			{
				if (backColor.IsEmpty)
				{
					return SystemColors.Info;
				}
				return backColor;
			}
			set
			{
				backColor = value;
			}
		}

		private Image HorShadRightImage
		{
			get
			{
				if (horShadRightImage == null)
				{
					CreateHorShadRightImage();
				}
				return horShadRightImage;
			}
		}

		private Image HorShadLeftImage
		{
			get
			{
				if (horShadLeftImage == null)
				{
					CreateHorShadLeftImage();
				}
				return horShadLeftImage;
			}
		}

		private Image VerShadImage
		{
			get
			{
				if (verShadImage == null)
				{
					CreateVerShadImage();
				}
				return verShadImage;
			}
		}

		/// <summary>
		/// Four columns with alpha base 8, 32, 56 and 80 from left to right; each fades down its
		/// column to about a quarter. For example, column 0 gets 8, 6, 4, 2 and column 3 gets 80,
		/// 60, 40, 20.
		/// </summary>
		private void CreateHorShadLeftImage()
		{
			horShadLeftImage = new Bitmap(4, 4);
			int num = 8;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					int num2 = num - num / 4 * j;
					Color color = Color.FromArgb(num2, Color.Black);
					horShadLeftImage.SetPixel(i, j, color);
				}
				num += 24;
			}
		}

		/// <summary>
		/// Same values as the left image transposed: row i uses base 8 + 24i, and x = 0 is darkest.
		/// Row 3, for example, is 80, 60, 40, 20 from left to right.
		/// </summary>
		private void CreateHorShadRightImage()
		{
			horShadRightImage = new Bitmap(4, 4);
			int num = 8;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 3; j >= 0; j--)
				{
					int num2 = num - num / 4 * j;
					Color color = Color.FromArgb(num2, Color.Black);
					horShadRightImage.SetPixel(j, i, color);
				}
				num += 24;
			}
		}

		/// <summary>
		/// Base alpha falls from 96 to 24 down the rows and fades rightward. Row 0 is 96, 72, 48,
		/// 24 and row 3 is 24, 18, 12, 6, so the corner is darkest at its top left.
		/// </summary>
		private void CreateVerShadImage()
		{
			verShadImage = new Bitmap(4, 4);
			int num = 96;
			for (int i = 0; i < 4; i++)
			{
				for (int j = 3; j >= 0; j--)
				{
					int num2 = num - num / 4 * j;
					Color color = Color.FromArgb(num2, Color.Black);
					verShadImage.SetPixel(j, i, color);
				}
				num -= 24;
			}
		}

		/// <summary>
		/// The text format is built per paint and released with ResetFormat at the end.
		/// </summary>
		private void PaintTip(Graphics g, Rectangle bounds)
		{
			ButtonBarTextFormat jnsr = new ButtonBarTextFormat(!compatibleTextRendering);
			if (layered)
			{
				// A layered tip keeps a four-pixel strip at the right and bottom for the shadow
				// that DrawShadow paints.
				bounds.Width -= 4;
				bounds.Height -= 4;
			}
			Brush brush = new SolidBrush(Backcolor);
			bounds = HelperFunctions.DrawBorders(g, SystemPens.ControlDarkDark, bounds);
			jnsr.Alignment = StringAlignment.Near;
			jnsr.LineAlignment = StringAlignment.Center;
			jnsr.Multiline = multiline;
			g.FillRectangle(brush, bounds);
			jnsr.DrawText(g, text, bounds, Font, Forecolor);
			brush.Dispose();
			// The border-adjusted rectangle grows by one pixel on each side, so the shadow is
			// placed against the outer edge of the tip.
			bounds.Inflate(1, 1);
			jnsr.ResetFormat();
			if (layered)
			{
				DrawShadow(g, bounds);
			}
		}

		/// <summary>
		/// The right and bottom strips fade from alpha 96 to 0. Each strip starts with a
		/// four-by-four corner image four pixels in, and the lower-right corner gets the third
		/// image.
		/// </summary>
		private void DrawShadow(Graphics g, Rectangle bounds)
		{
			Color color = Color.FromArgb(96, Color.Black);
			Color color2 = Color.FromArgb(0, Color.Black);
			LinearGradientBrush linearGradientBrush;
			// Each strip is drawn only when the side is long enough; for a right side 6 pixels
			// high, only the corner image is drawn.
			if (bounds.Height >= 4)
			{
				Rectangle rect = new Rectangle(bounds.Right, bounds.Top + 4, 4, 4);
				g.DrawImageUnscaled(HorShadRightImage, rect);
				if (bounds.Height >= 8)
				{
					rect = new Rectangle(bounds.Right, bounds.Top + 8, 4, bounds.Height - 8);
					linearGradientBrush = new LinearGradientBrush(rect, color, color2, 0f);
					g.FillRectangle(linearGradientBrush, rect);
					linearGradientBrush.Dispose();
				}
			}
			if (bounds.Width >= 4)
			{
				Rectangle rectangle = new Rectangle(bounds.Left + 4, bounds.Bottom, 4, 4);
				g.DrawImageUnscaled(HorShadLeftImage, rectangle);
				rectangle = new Rectangle(bounds.Left + 8, bounds.Bottom, bounds.Width - 8, 4);
				linearGradientBrush = new LinearGradientBrush(rectangle, color, color2, 90f);
				g.FillRectangle(linearGradientBrush, rectangle);
				linearGradientBrush.Dispose();
			}
			Rectangle rect2 = new Rectangle(bounds.Right, bounds.Bottom, 4, 4);
			g.DrawImageUnscaled(VerShadImage, rect2);
		}

		/// <summary>
		/// Measures on a screen device context with a 10000-pixel wrap width, so text wraps only at
		/// its own line breaks. Text measuring 100 by 15 gives a tipSize of 107 by 24 after the +1
		/// and the +6/+8 padding. On a layered window, PaintTip later takes 4 from each dimension
		/// for the shadow.
		/// </summary>
		private Size MeasureTip()
		{
			ButtonBarTextFormat jnsr = new ButtonBarTextFormat(!compatibleTextRendering);
			jnsr.Multiline = true;
			IntPtr dc = ToolTipNativeMethods.GetDC(IntPtr.Zero);
			Graphics graphics = HelperFunctions.Graphics_FromHdc(dc);
			tipSize = jnsr.MeasureText(graphics, text, Font, 10000).ToSize();
			tipSize.Height++;
			tipSize.Width++;
			graphics.Dispose();
			ToolTipNativeMethods.ReleaseDC(IntPtr.Zero, dc);
			tipSize.Width += 6;
			tipSize.Height += 8;
			jnsr.ResetFormat();
			return tipSize;
		}

		public Font Font
		{
			get
			{
				if (font == null)
				{
					return Control.DefaultFont;
				}
				return font;
			}
			set
			{
				font = value;
			}
		}

		/// <summary>
		/// Keeps the tip inside the working area of the screen that holds the location. With a
		/// right edge of 1920, X = 1850 and width 107, X becomes 1813. A tip that would cross the
		/// bottom is moved up by its own height instead of being clamped.
		/// </summary>
		private void AdjustLocation()
		{
			int num = location.X;
			int num2 = location.Y;
			Rectangle workingArea = Screen.GetWorkingArea(new Point(num, num2));
			if (num + tipSize.Width > workingArea.Right)
			{
				num = workingArea.Right - tipSize.Width;
			}
			if (num < workingArea.X)
			{
				num = workingArea.X;
			}
			if (num2 + tipSize.Height > workingArea.Bottom)
			{
				num2 -= tipSize.Height;
			}
			location.X = num;
			location.Y = num2;
		}

		/// <summary>
		/// MeasureTip must run before AdjustLocation, because the clamping reads tipSize.
		/// </summary>
		private void CreateTipWindow()
		{
			handleCreated = true;
			layered = OSFeature.Feature.IsPresent(OSFeature.LayeredWindows);
			Size size = MeasureTip();
			AdjustLocation();
			Point point = location;
			CreateParams createParams = new CreateParams();
			createParams.X = point.X;
			createParams.Y = point.Y;
			createParams.Height = size.Height;
			createParams.Width = size.Width;
			createParams.Parent = IntPtr.Zero;
			// Mono sets the window title from the caption and takes no null one.
			createParams.Caption = string.Empty;
			createParams.Style = -2147483648;
			createParams.ExStyle = 136;
			if (layered)
			{
				createParams.ExStyle += 524288;
			}
			CreateHandle(createParams);
			ToolTipNativeMethods.ShowWindow(Handle, 4);
			// The fade starts only for a new window; once Hide has disposed fadeTimer it stays
			// null, so later windows appear without fading.
			if (layered && fadeIn && fadeTimer != null)
			{
				fadeTimer.Start();
			}
		}

		/// <summary>
		/// Places the tip 16 pixels below the current cursor position.
		/// </summary>
		public void Show(string message, Control ctrl)
		{
			Point position = Cursor.Position;
			position.Y += 16;
			Show(message, position, ctrl);
		}

		public int DisplayDelay
		{
			get
			{
				return displayDelay;
			}
			set
			{
				displayDelay = value;
			}
		}

		public int AutoPopDelay
		{
			get
			{
				return autoPopDelay;
			}
			set
			{
				autoPopDelay = value;
			}
		}

		/// <summary>
		/// Stops any pending timer first, so a new Show call restarts the display delay with the
		/// new text and position.
		/// </summary>
		public void Show(string message, Point screenLocation, Control ctrl)
		{
			active = true;
			delayTimer.Stop();
			ownerControl = ctrl;
			text = message;
			location = screenLocation;
			if (displayDelay > 0)
			{
				delayTimer.Interval = displayDelay;
				delayTimer.Start();
				return;
			}
			ShowOrHide();
		}

		/// <summary>
		/// Handle creation happens only once, guarded by handleCreated.
		/// </summary>
		private void ShowTipWindow()
		{
			if (!handleCreated)
			{
				CreateTipWindow();
			}
			ToolTipNativeMethods.SetCursor(ToolTipNativeMethods.LoadCursor(IntPtr.Zero, 32512U));
			shown = true;
		}

		public void MoveToCursor()
		{
			Point position = Cursor.Position;
			position.Y += 16;
			Move(position);
		}

		/// <summary>
		/// Moving sets full opacity and suppresses the fade. A tip not yet on screen is shown at
		/// once, skipping the display delay, and an equal position does nothing.
		/// </summary>
		public void Move(Point screenLocation)
		{
			opacity = 255;
			fadeIn = false;
			if (Handle.Equals(IntPtr.Zero) || !shown)
			{
				delayTimer.Stop();
				location = screenLocation;
				ShowTipWindow();
				return;
			}
			if (screenLocation.Equals(location))
			{
				return;
			}
			location = screenLocation;
			ToolTipNativeMethods.SetWindowPos(Handle, IntPtr.Zero, screenLocation.X, screenLocation.Y, 0, 0, 529);
			if (layered)
			{
				UpdateLayered(location);
			}
			fadeIn = true;
		}

		/// <summary>
		/// Hide can be reached from PreFilterMessage, so removing the filter is deferred to a 10 ms
		/// timer tick instead of happening during that call. Any earlier pending removal timer is
		/// disposed and replaced.
		/// </summary>
		internal void Hide()
		{
			active = false;
			if (delayTimer != null)
			{
				delayTimer.Stop();
			}
			opacity = 20;
			autoPopPending = false;
			if (fadeTimer != null)
			{
				try
				{
					fadeTimer.Stop();
					fadeTimer.Dispose();
					fadeTimer = null;
				}
				catch
				{
				}
			}
			if (shown)
			{
				ToolTipNativeMethods.ShowWindow(Handle, 0);
				DestroyHandle();
			}
			if (removeFilterTimer != null)
			{
				removeFilterTimer.Stop();
				removeFilterTimer.Dispose();
			}
			removeFilterTimer = new Timer();
			removeFilterTimer.Tick += RemoveFilterTimer_Tick;
			removeFilterTimer.Interval = 10;
			removeFilterTimer.Start();
		}

		/// <summary>
		/// Unlike Hide, Destroy removes the message filter directly and disposes both the delay and
		/// fade timers.
		/// </summary>
		internal void Destroy()
		{
			active = false;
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
			autoPopPending = false;
			Application.RemoveMessageFilter(this);
			if (shown)
			{
				ToolTipNativeMethods.ShowWindow(Handle, 0);
				DestroyHandle();
				if (removeFilterTimer != null)
				{
					try
					{
						removeFilterTimer.Stop();
						removeFilterTimer.Dispose();
						removeFilterTimer = null;
					}
					catch
					{
					}
				}
			}
		}

		private void RemoveFilterTimer_Tick(object sender, EventArgs e)
		{
			Application.RemoveMessageFilter(this);
			if (removeFilterTimer != null)
			{
				try
				{
					removeFilterTimer.Stop();
					removeFilterTimer.Dispose();
					removeFilterTimer = null;
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Always returns false, so every message still reaches its target; the filter only watches
		/// for input that should hide the tip.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
			// This case hides the tip only when the message's window is the owner's top-level
			// control, or the owner itself when it has no top-level control.
			case 6:
				if (ownerControl != null)
				{
					UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
					uiPermission.Assert();
					try
					{
						if (ownerControl.TopLevelControl != null)
						{
							if (m.HWnd == ownerControl.TopLevelControl.Handle)
							{
								Hide();
							}
						}
						else if (ownerControl.Handle == m.HWnd)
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
			case 161:
			case 164:
			case 167:
			case 513:
			case 516:
			case 519:
				Hide();
				break;
			}
			return false;
		}

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// Painting, the cursor and hit testing are handled here without calling base; the
			// listed input messages hide the tip, and all others go to the default procedure.
			switch (m.Msg)
			{
			case 15:
				OnPaintMessage(m);
				return;
			case 32:
				ToolTipNativeMethods.SetCursor(ToolTipNativeMethods.LoadCursor(IntPtr.Zero, 32512U));
				return;
			case 33:
				m.Result = (IntPtr)3;
				return;
			case 132:
				m.Result = new IntPtr(-1);
				return;
			case 28:
			case 161:
			case 164:
			case 167:
			case 513:
			case 516:
			case 519:
			case 1025:
				Hide();
				return;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Renders into a 32-bit ARGB bitmap so that the shadow's alpha reaches the screen, then
		/// pushes it with the current opacity at screenPos.
		/// </summary>
		private void UpdateLayered(Point screenPos)
		{
			Bitmap bitmap = new Bitmap(tipSize.Width, tipSize.Height, PixelFormat.Format32bppArgb);
			Graphics graphics = Graphics.FromImage(bitmap);
			if (!compatibleTextRendering)
			{
				graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			Rectangle bounds = new Rectangle(0, 0, tipSize.Width, tipSize.Height);
			PaintTip(graphics, bounds);
			IntPtr dc = ToolTipNativeMethods.GetDC(IntPtr.Zero);
			IntPtr hdc = ToolTipNativeMethods.CreateCompatibleDC(dc);
			IntPtr hgdiobj = bitmap.GetHbitmap(Color.FromArgb(0));
			IntPtr hgdiobj2 = ToolTipNativeMethods.SelectObject(hdc, hgdiobj);
			ToolTipNativeMethods.POINT ac;
			ac.a = screenPos.X;
			ac.b = screenPos.Y;
			ToolTipNativeMethods.POINT ac2;
			ac2.a = 0;
			ac2.b = 0;
			ToolTipNativeMethods.SIZE ad;
			ad.a = tipSize.Width;
			ad.b = tipSize.Height;
			ToolTipNativeMethods.BLENDFUNCTION ag = default(ToolTipNativeMethods.BLENDFUNCTION);
			ag.a = 0;
			ag.c = (byte)opacity;
			ag.b = 0;
			ag.d = 1;
			ToolTipNativeMethods.UpdateLayeredWindow(Handle, dc, ref ac, ref ad, hdc, ref ac2, 0, ref ag, 2);
			// The previous object is selected back into the memory DC before the bitmap and DC are
			// deleted.
			ToolTipNativeMethods.SelectObject(hdc, hgdiobj2);
			ToolTipNativeMethods.ReleaseDC(IntPtr.Zero, dc);
			ToolTipNativeMethods.DeleteObject(hgdiobj);
			ToolTipNativeMethods.DeleteDC(hdc);
			graphics.Dispose();
			bitmap.Dispose();
		}

		/// <summary>
		/// Painting goes to an off-screen bitmap first and is copied in one step; BeginPaint and
		/// EndPaint stay paired around all of it.
		/// </summary>
		protected void OnPaintMessage(Message m)
		{
			ToolTipNativeMethods.PAINTSTRUCT af = default(ToolTipNativeMethods.PAINTSTRUCT);
			IntPtr hdc = ToolTipNativeMethods.BeginPaint(m.HWnd, ref af);
			ToolTipNativeMethods.RECT ae = default(ToolTipNativeMethods.RECT);
			ToolTipNativeMethods.GetClientRect(m.HWnd, ref ae);
			Rectangle bounds = new Rectangle(0, 0, ae.c - ae.a, ae.d - ae.b);
			Graphics graphics = HelperFunctions.Graphics_FromHdc(hdc);
			Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
			Graphics graphics2 = Graphics.FromImage(bitmap);
			if (!compatibleTextRendering)
			{
				graphics2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			PaintTip(graphics2, bounds);
			graphics.DrawImageUnscaled(bitmap, 0, 0);
			graphics2.Dispose();
			bitmap.Dispose();
			graphics.Dispose();
			ToolTipNativeMethods.EndPaint(m.HWnd, ref af);
		}

		/// <summary>
		/// The delay timer's interval is set on each start, because it serves both the display
		/// delay and the auto-pop delay.
		/// </summary>
		private void InitializeTimers()
		{
			delayTimer = new Timer();
			delayTimer.Tick += DelayTimer_Tick;
			fadeTimer = new Timer();
			fadeTimer.Interval = 70;
			fadeTimer.Tick += FadeTimer_Tick;
		}

		/// <summary>
		/// Opacity starts at 20 and rises by 80 per 70 ms tick, going 100, 180, then capped at 255,
		/// so a fade takes three ticks.
		/// </summary>
		private void FadeTimer_Tick(object sender, EventArgs e)
		{
			if (opacity + 80 < 255)
			{
				opacity += 80;
			}
			else
			{
				opacity = 255;
			}
			UpdateLayered(location);
			if (opacity >= 255)
			{
				fadeTimer.Stop();
			}
		}

		private void DelayTimer_Tick(object sender, EventArgs e)
		{
			delayTimer.Stop();
			ShowOrHide();
		}

		/// <summary>
		/// The first call shows the tip and, when AutoPopDelay is positive, reuses delayTimer with
		/// autoPopPending set. The next tick then hides the tip, and Hide clears the flag.
		/// </summary>
		private void ShowOrHide()
		{
			if (!autoPopPending)
			{
				ShowTipWindow();
				if (AutoPopDelay > 0)
				{
					delayTimer.Interval = AutoPopDelay;
					autoPopPending = true;
					delayTimer.Start();
					return;
				}
			}
			else
			{
				Hide();
			}
		}

		/// <summary>
		/// True selects Graphics.DrawString, false selects TextRenderer, because
		/// ButtonBarTextFormat is created with the negated value.
		/// </summary>
		private bool compatibleTextRendering;

		private Color foreColor;

		private Color backColor;

		private Bitmap horShadRightImage;

		private Bitmap horShadLeftImage;

		private Bitmap verShadImage;

		private Font font;

		private bool layered;

		private bool handleCreated;

		internal Control ownerControl;

		private Timer removeFilterTimer;

		/// <summary>
		/// Set once the window has been shown; Hide and Destroy only hide and destroy the handle
		/// when it is set.
		/// </summary>
		private bool shown;

		public bool active;

		private Timer delayTimer;

		private Timer fadeTimer;

		private bool autoPopPending;

		public bool multiline = true;

		private Size tipSize = Size.Empty;

		public string text = global::a.tz("");

		private bool fadeIn = true;

		private Point location = Point.Empty;

		private int displayDelay = 500;

		private int autoPopDelay = 5000;

		/// <summary>
		/// Layered window alpha from 0 to 255, passed as a byte to UpdateLayeredWindow.
		/// </summary>
		private int opacity = 20;
	}
}
