namespace Janus.Windows.Ribbon
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Janus.Windows.Common;

	internal class KeyTipWindow : NativeWindow, IMessageFilter
	{
		#region Fields

		private bool hasShadow;
		private System.Drawing.Bitmap bottomRightShadow;
		private System.Drawing.Bitmap bottomLeftShadow;
		private System.Drawing.Bitmap topRightShadow;
		private System.Drawing.Font font;
		private SuperTipSettings superTipSettings;
		private bool compatibleTextRendering;
		private System.Drawing.Font ownedFont;
		private Rectangle headerTextBounds;
		private Rectangle textBounds;
		private Rectangle footerTextBounds;
		private Rectangle headerImageBounds;
		private Rectangle imageBounds;
		private System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
		private Rectangle footerImageBounds;
		private Rectangle separatorBounds;
		private string headerSuffix;
		private bool dropShadow;
		public bool UseOpacity;
		public int HeaderPadding;
		private int opacity = 20;
		private bool paintOnCreate = true;
		public Point ShowLocation = System.Drawing.Point.Empty;
		private int initialDelay = 900;
		private int autoPopDelay = 20000;
		public RibbonColors Colors;
		internal System.Windows.Forms.Control OwnerControl;
		private bool persistent;
		private System.Windows.Forms.Timer removeFilterTimer;
		private bool visible;
		public bool IsActive;
		private System.Windows.Forms.Timer delayTimer;
		private System.Windows.Forms.Timer fadeTimer;
		private bool autoPopArmed;
		private bool centerText;
		private bool isEnabled = true;

		#endregion

		#region Events

		public event System.EventHandler Shown;

		#endregion

		#region Constructors

		internal KeyTipWindow(System.Drawing.Font font, bool useCompatibleTextRendering, string text, VisualStyle visualStyle, RibbonColors office2007Colors)
		{
			this.InitializeTimers();

			this.Font = font;
			this.compatibleTextRendering = useCompatibleTextRendering;
			if (System.Environment.OSVersion.Version.Major < 5 || (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 0))
			{
				this.compatibleTextRendering = useCompatibleTextRendering;
			} 
			else 
			{
				try 
				{
					if (SystemInformation.FontSmoothingType == 2) 
					{
						this.compatibleTextRendering = true;
					}
					else
					{
						this.compatibleTextRendering = false;
					}
				}
				catch
				{
					this.compatibleTextRendering = useCompatibleTextRendering;
				}
			}				        	
			this.Colors = office2007Colors;
			if (office2007Colors == null) 
			{
				this.Colors = visualStyle == VisualStyle.Office2010
					? new RibbonColors(Office2010SchemeInformation.GetSchemeColors(), visualStyle)
					: new RibbonColors(Office2007SchemeInformation.GetSchemeColors(), visualStyle);
			}
			this.superTipSettings = new SuperTipSettings();
			this.superTipSettings.HeaderText = text;
			this.headerSuffix = global::a.bjq("");
			this.initialDelay = 0;
			this.HeaderPadding = 1;
			this.dropShadow = false;
			this.opacity = 255;
		}

		#endregion

		#region Properties

		private string HeaderCaption
		{
			get
			{
				string result = this.superTipSettings.HeaderText;
				if (result.Length > 0 && this.headerSuffix.Length > 0)
				{
					result = result + global::a.bjq("ᒉ") + this.headerSuffix;
				}
				return result;
			}
		}

		private int Opacity
		{
			get
			{
				return (!this.UseOpacity ? 150 : this.opacity);
			}
			set
			{
				this.opacity = value;
			}
		}

		public Font Font
		{
			get
			{
				if (this.font == null)
				{
					return Control.DefaultFont;
				}
				return this.font;
			}
			set
			{
				this.font = value;
			}
		}

		private System.Drawing.Image TopRightShadowImage
		{
			get
			{
				if (this.topRightShadow == null)
				{
					this.CreateTopRightShadow();
				}
				return this.topRightShadow;
			}
		}

		private System.Drawing.Image BottomLeftShadowImage
		{
			get
			{
				if (this.bottomLeftShadow == null)
				{
					this.CreateBottomLeftShadow();
				}
				return this.bottomLeftShadow;
			}
		}

		private System.Drawing.Image BottomRightShadowImage
		{
			get
			{
				if (this.bottomRightShadow == null)
				{
					this.CreateBottomRightShadow();
				}
				return this.bottomRightShadow;
			}
		}

		public int InitialDelay
		{
			get
			{
				return this.initialDelay;
			}
			set
			{
				this.initialDelay = value;
			}
		}

		public int AutoPopDelay
		{
			get
			{
				return this.autoPopDelay;
			}
			set
			{
				this.autoPopDelay = value;
			}
		}

		public bool Persistent
		{
			get
			{
				return this.persistent;
			}
			set
			{
				this.persistent = value;
			}
		}

		public bool CenterText
		{
			get
			{
				return this.centerText;
			}
			set
			{
				this.centerText = value;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return this.isEnabled;
			}
			set
			{
				this.isEnabled = value;
			}
		}

		internal bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				if (this.visible != value)
				{
					if (value) 
					{
						this.Display();
					} 
					else 
					{
						this.Hide();
					}
				}
			}
		}

		#endregion

		#region Drawing

		private void DrawBorder(Graphics graphics, Rectangle rect)
		{
			System.Drawing.Pen pen = new System.Drawing.Pen(this.Colors.TooltipBorder);
    
			graphics.DrawLine(pen, rect.X + 2, rect.Y, rect.Right - 3, rect.Y);
			graphics.DrawLine(pen, rect.Right - 1, rect.Y + 2, rect.Right - 1, rect.Bottom - 3);
			graphics.DrawLine(pen, rect.Right - 3, rect.Bottom - 1, rect.X + 2, rect.Bottom - 1);
			graphics.DrawLine(pen, rect.X, rect.Bottom - 3, rect.X, rect.Y + 2);
            
			SmoothingMode smoothingMode = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.AntiAlias;
			graphics.DrawArc(pen, rect.X, rect.Y, 4, 4, -180, 90);
			graphics.DrawArc(pen, rect.Right - 5, rect.Y, 4, 4, -90, 90);
			graphics.DrawArc(pen, rect.X, rect.Bottom - 5, 4, 4, 180, -90);
			graphics.DrawArc(pen, rect.Right - 5, rect.Bottom - 5, 4, 4, 90, -90);
			graphics.SmoothingMode = smoothingMode;
            
			pen.Dispose();
		}

		private void PaintTip(Graphics graphics, Rectangle rect) 
		{
			if (this.hasShadow) 
			{
				rect.Width -= 4;
				rect.Height -= 4;
			}
			if (rect.Width <= 0 || rect.Height <= 0)
			{
				return;
			}
			if (this.hasShadow) 
			{
				this.DrawShadow(graphics, rect);
			}
			System.Drawing.Brush brush = new LinearGradientBrush(rect, Color.White, this.Colors.TooltipBackgroundGradient, LinearGradientMode.Vertical);
			Rectangle innerRect = rect;
			innerRect.Inflate(-1, -1);
			graphics.FillRectangle(brush, innerRect);
			this.DrawBorder(graphics, rect);
			RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.compatibleTextRendering);
			textRenderer.Alignment = this.centerText ? StringAlignment.Center : StringAlignment.Near;
			textRenderer.LineAlignment = StringAlignment.Center;
			this.DrawSection(graphics, textRenderer, this.superTipSettings.HeaderImage, this.HeaderCaption, this.Font, this.headerImageBounds, this.headerTextBounds);
			textRenderer.WordWrap = true;
			textRenderer.Alignment = StringAlignment.Near;
			this.DrawSection(graphics, textRenderer, this.superTipSettings.FooterImage, this.superTipSettings.FooterText, this.Font, this.footerImageBounds, this.footerTextBounds);
			textRenderer.LineAlignment = StringAlignment.Near;
			this.DrawSection(graphics, textRenderer, this.superTipSettings.Image, this.superTipSettings.Text, this.Font, this.imageBounds, this.textBounds);
			if (!this.separatorBounds.IsEmpty)
			{
				this.DrawSeparator(graphics);
			}
			brush.Dispose();
		}

		private void DrawSection(Graphics graphics, RibbonTextRenderer textRenderer, System.Drawing.Image image, string text, Font font, Rectangle imageRectangle, Rectangle textRectangle)
		{
			if (image != null)
			{
				graphics.DrawImageUnscaled(image, imageRectangle);
			}
			if (text.Length > 0)
			{
				textRenderer.DrawText(graphics, text, textRectangle, font, this.isEnabled ? Color.Black : SystemColors.GrayText);
			}
		}

		private void DrawSeparator(Graphics graphics)
		{
			Pen pen = new System.Drawing.Pen(this.Colors.TooltipSeparator);
			graphics.DrawLine(pen, this.separatorBounds.Left + 3, this.separatorBounds.Top, this.separatorBounds.Width - 6, this.separatorBounds.Top);
			graphics.DrawLine(Pens.White, this.separatorBounds.Left + 3, this.separatorBounds.Top + 1, this.separatorBounds.Width - 6, this.separatorBounds.Top + 1);
			pen.Dispose();
		}

		private void DrawShadow(Graphics graphics, Rectangle rect) 
		{
			Color startColor = Color.FromArgb(70, Color.Black);
			Color endColor = Color.FromArgb(0, Color.Black);
			Blend blend = new Blend(3);
			blend.Positions = new float[] { 0f, 0.6f, 1f };
			blend.Factors = new float[] { 0f, 0.4f, 1f };
			Rectangle rectangle;
			if (rect.Height >= 5) 
			{
				rectangle = new Rectangle(rect.Right - 1, rect.Top + 4, 5, 5);
				graphics.DrawImageUnscaled(this.TopRightShadowImage, rectangle);
				if (rect.Height >= 8) 
				{
					rectangle = new Rectangle(rect.Right - 1, rect.Top + 9, 6, rect.Height - 10);
					LinearGradientBrush brush = new LinearGradientBrush(rectangle, startColor, endColor, 0f);
					brush.Blend = blend;
					graphics.FillRectangle(brush, rectangle);
					brush.Dispose();
				}
			}
			if (rect.Width >= 5) 
			{
				rectangle = new Rectangle(rect.Left + 4, rect.Bottom - 1, 5, 5);
				graphics.DrawImageUnscaled(this.BottomLeftShadowImage, rectangle);
				rectangle = new Rectangle(rect.Left + 9, rect.Bottom - 1, rect.Width - 9, 6);
				LinearGradientBrush brush2 = new LinearGradientBrush(rectangle, startColor, endColor, 90f);
				brush2.Blend = blend;
				graphics.FillRectangle(brush2, rectangle);
				brush2.Dispose();
			}
			rectangle = new Rectangle(rect.Right, rect.Bottom - 1, 5, 5);
			graphics.DrawImageUnscaled(this.BottomRightShadowImage, rectangle);
		}

		private Size MeasureSize(bool addMarginSize) 
		{
			IntPtr screenDC = Win32NativeMethods.GetDC(IntPtr.Zero);
			Graphics graphics = RibbonUtilities.Graphics_FromHdc(screenDC);
			RibbonTextRenderer textRenderer = new RibbonTextRenderer(!this.compatibleTextRendering);
			textRenderer.Alignment = StringAlignment.Near;
			textRenderer.LineAlignment = StringAlignment.Center;
			int footerHeight = 0;
			int headerHeight = 0;
			int textHeight = 0;
			int width = 0;
			int top = 1;
			int margin = 3;
			int left = margin;
			if (this.hasShadow) 
			{
				top = 2;
			}
			int headerPadding = this.HeaderPadding;
			if (this.superTipSettings.Image != null || this.superTipSettings.Text.Length > 0)
			{
				headerPadding += 2;
			}
			if (this.HeaderCaption.Length > 0 || this.superTipSettings.HeaderImage != null) 
			{
				SizeF headerSize = textRenderer.MeasureText(graphics, this.HeaderCaption, this.Font, 0, 0);
				headerHeight = (int)headerSize.Height + headerPadding;
				if (this.superTipSettings.HeaderImage != null) 
				{
					Size size = this.superTipSettings.HeaderImage.Size;
					headerSize.Width += size.Width + 9;
					if (headerHeight < size.Height + 6)
					{
						headerHeight = size.Height + 6;
					}
					this.headerImageBounds = new Rectangle(margin + 4, top + (headerHeight - size.Height) / 2, size.Width, size.Height);
					left += size.Width + 9;
				}
				width = (int)headerSize.Width + 5;
				this.headerTextBounds = new Rectangle(left, top, width - left, headerHeight);
				top += headerHeight;
				left = margin;
			}
			int imageTextWidth = 0;
			if (this.superTipSettings.Image != null) 
			{
				int imageWidth = this.superTipSettings.Image.Width;
				if (this.superTipSettings.Text.Length > 0) 
				{
					imageTextWidth += imageWidth + 12;
				}
			}
			if (width < imageTextWidth)
			{
				if (this.superTipSettings.Text.Length > 0 || this.superTipSettings.Image != null)
				{
					width = imageTextWidth;
				}
			}
			if (this.superTipSettings.Text.Length > 0 || this.superTipSettings.Image != null) 
			{
				int textWidth = width - 18;
				left = margin + 9;
				Size imageSize = Size.Empty;
				if (this.superTipSettings.Image != null) 
				{
					imageSize = this.superTipSettings.Image.Size;
					textHeight = imageSize.Height + 12;
					textWidth -= (imageSize.Width + 11);
				}
				textRenderer.WordWrap = true;
				SizeF textSize = textRenderer.MeasureText(graphics, this.superTipSettings.Text, this.Font, textWidth, 0);
				if (textHeight < (int)textSize.Height + 10) 
				{
					textHeight = (int)textSize.Height + 10;
				}
				if (this.superTipSettings.Image != null) 
				{
					this.imageBounds = new Rectangle(margin + 11, top + 4, imageSize.Width, imageSize.Height);
					left += imageSize.Width + 12;
				}

				this.textBounds = new Rectangle(left, top + 4, textWidth, textHeight);
				top += textHeight;
			}
			left = margin;
			if (this.superTipSettings.FooterText.Length > 0 || this.superTipSettings.FooterImage != null) 
			{
				this.separatorBounds = new Rectangle(margin, top - 2, width, 2);
				SizeF footerSize = textRenderer.MeasureText(graphics, this.superTipSettings.FooterText, this.Font, 0, 0);
				footerHeight = (int)footerSize.Height + 15;
				if (this.superTipSettings.FooterImage != null) 
				{
					Size size = this.superTipSettings.FooterImage.Size;
					if (footerHeight < size.Height + 13) 
					{
						footerHeight = size.Height + 13;
					}
					this.footerImageBounds = new Rectangle(margin + 4, top + (footerHeight - size.Height) / 2, size.Width, size.Height);
					left += size.Width + 9;
				}
				this.footerTextBounds = new Rectangle(left, top, width - left, footerHeight);
			}
			Size result = new Size(width, headerHeight + textHeight + footerHeight);
			graphics.Dispose();
			Win32NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
			if (addMarginSize) 
			{
				result.Width += 4;
				result.Height += 6;
			}
			return result;
		}

		private void CreateBottomLeftShadow()
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(5, 5);
			int maxAlpha = 70;
			for (int i = 0; i < 5; i++) 
			{
				for (int j = 0; j < 5; j++) 
				{
					int horizontal = i * maxAlpha / 4;
					int vertical = (4 - j) * maxAlpha / 4;
					int alpha = (horizontal + vertical) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(i, j, color);
				}
			}
			this.bottomLeftShadow = bitmap;
		}

		private void CreateTopRightShadow()
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(5, 5);
			int maxAlpha = 70;
			for (int i = 0; i < 5; i++) 
			{
				for (int j = 4; j >= 0; j--) 
				{
					int horizontal = (4 - j) * maxAlpha / 4;
					int vertical = i * maxAlpha / 4;
					int alpha = (horizontal + vertical) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(j, i, color);
				}
			}
			this.topRightShadow = bitmap;
		}

		private void CreateBottomRightShadow() 
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(5, 5);
			int maxAlpha = 65;
			for (int i = 0; i < 5; i++) 
			{
				for (int j = 4; j >= 0; j--) 
				{
					int horizontal = (4 - j) * maxAlpha / 4;
					int vertical = (4 - i) * maxAlpha / 4;
					int alpha = (horizontal + vertical) / 2;
					Color color = Color.FromArgb(alpha, Color.Empty);
					bitmap.SetPixel(j, i, color);
				}
			}
			this.bottomRightShadow = bitmap;
		}

		#endregion

		#region Methods

		private void SetLocation(Point position) 
		{
			int x = position.X;
			int y = position.Y;
			if (this.ShowLocation.IsEmpty) 
			{
				y += 16;
			}
			System.Drawing.Rectangle workingArea = Screen.GetWorkingArea(position);
			if (x + this.bounds.Width > workingArea.Right) 
			{
				x = workingArea.Right - this.bounds.Width;
			}
			if (x < workingArea.X)
			{
				x = workingArea.X;
			}
			if (y + this.bounds.Height > workingArea.Bottom) 
			{
				y -= this.bounds.Height;
			}
			this.bounds.X = x;
			this.bounds.Y = y;
		}

		private void CreateWindow() 
		{
			bool layered = RibbonUtilities.SupportsLayeredWindows();
			this.hasShadow = layered && this.dropShadow;
			this.bounds.Size = this.MeasureSize(this.hasShadow);
			if (this.ShowLocation.IsEmpty) 
			{
				this.SetLocation(Cursor.Position);
			}
			else
			{
				this.SetLocation(this.ShowLocation);
			}
			CreateParams createParams = new CreateParams();
			createParams.Caption = string.Empty;
			createParams.X = this.bounds.X;
			createParams.Y = this.bounds.Y;
			createParams.Style = int.MinValue;
			createParams.Height = this.bounds.Height;
			createParams.Width = this.bounds.Width;
			createParams.Parent = IntPtr.Zero;
			createParams.ExStyle = 136;
			if (layered) 
			{
				createParams.ExStyle += 524288;
			}
			this.CreateHandle(createParams);
			Win32NativeMethods.ShowWindow(this.Handle, 4);
			this.OnShown(EventArgs.Empty);
			if (this.paintOnCreate) 
			{
				if (layered) 
				{
					if (this.persistent) 
					{
						this.UpdateLayered();
					}
					else
					{
						this.fadeTimer.Start();
					}
				}
			}
		}

		public void Show(Control parent)
		{
			this.Show(parent, System.Drawing.Point.Empty);
		}

		public void Show(System.Windows.Forms.Control owner, Point location)
		{
			this.ShowLocation = location;
			if (this.IsActive)
			{
				this.ToggleDisplay();
				return;
			}
			this.IsActive = true;
			this.delayTimer.Stop();
			this.OwnerControl = owner;
			if (this.initialDelay > 0)
			{
				this.delayTimer.Interval = this.initialDelay;
				this.delayTimer.Start();
				return;
			}
			this.ToggleDisplay();
		}

		private void Display()
		{
			SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			securityPermission.Assert();
			try 
			{
				System.Windows.Forms.Application.AddMessageFilter(this);
			} 
			finally 
			{
				CodeAccessPermission.RevertAssert();
			}
			this.CreateWindow();
			Win32NativeMethods.SetCursor(Win32NativeMethods.LoadCursor(System.IntPtr.Zero, 32512));
			this.visible = true;
		}

		public void MoveTo(System.Drawing.Point location)
		{
			this.Opacity = 255;
			this.paintOnCreate = false;
			this.bounds.Location = location;
			Win32NativeMethods.SetWindowPos(this.Handle, System.IntPtr.Zero, location.X, location.Y, 0, 0, 529u);
			if (this.hasShadow)
			{
				this.UpdateLayered();
			}
			this.paintOnCreate = true;
		}

		internal void Hide()
		{
			this.IsActive = false;
			if (this.ownedFont != null) 
			{
				this.ownedFont.Dispose();
				this.ownedFont = null;
			}
			if (this.delayTimer != null)
			{
				this.delayTimer.Stop();
			}
			this.Opacity = 20;
			this.autoPopArmed = false;
			if (this.fadeTimer != null) 
			{
				this.fadeTimer.Stop();
				if (this.fadeTimer != null) 
				{
					this.fadeTimer.Dispose();
					this.fadeTimer = null;
				}
			}
			if (this.visible) 
			{
				Win32NativeMethods.ShowWindow(this.Handle, 0);
				this.DestroyHandle();
				this.removeFilterTimer = new System.Windows.Forms.Timer();
				this.removeFilterTimer.Tick += new System.EventHandler(this.OnRemoveFilterTimerTick);
				this.removeFilterTimer.Interval = 10;
				this.removeFilterTimer.Start();
				this.visible = false;
			}
		}

		// The window is let go before it is destroyed (a toolkit may destroy a window only through a
		// control's own NativeWindow).
		public override void DestroyHandle()
		{
			IntPtr handle = this.Handle;
			this.ReleaseHandle();
			Win32NativeMethods.DestroyWindow(handle);
		}

		internal void Destroy()
		{
			this.IsActive = false;
			if (this.delayTimer != null) 
			{
				this.delayTimer.Stop();
				if (this.delayTimer != null) 
				{
					this.delayTimer.Dispose();
					this.delayTimer = null;
				}
			}
			if (this.ownedFont != null)
			{
				this.ownedFont.Dispose();
				this.ownedFont = null;
			}
			if (this.fadeTimer != null) 
			{
				this.fadeTimer.Stop();
				if (this.fadeTimer != null) 
				{
					this.fadeTimer.Dispose();
					this.fadeTimer = null;
				}
			}
			this.Opacity = 20;
			this.autoPopArmed = false;
			if (this.visible) 
			{
				Win32NativeMethods.ShowWindow(this.Handle, 0);
				this.DestroyHandle();
				SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				securityPermission.Assert();
				try
				{
					Application.RemoveMessageFilter(this);
				}
				catch
				{
				}
				finally 
				{
					CodeAccessPermission.RevertAssert();
				}
				if (this.removeFilterTimer != null) 
				{
					this.removeFilterTimer.Stop();
					if (this.removeFilterTimer != null) 
					{
						this.removeFilterTimer.Dispose();
						this.removeFilterTimer = null;
					}
				}
				this.visible = false;						
			}
		}

		private void OnRemoveFilterTimerTick(object sender, System.EventArgs e) 
		{
			SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			securityPermission.Assert();
			try 
			{
				Application.RemoveMessageFilter(this);
			}
			catch 
			{
			}
			finally 
			{
				CodeAccessPermission.RevertAssert();
			}
			if (this.removeFilterTimer != null)
			{
				Timer timer = this.removeFilterTimer;
				this.removeFilterTimer = null;
				timer.Stop();
				timer.Dispose();
			}
		}

		#endregion

		#region WndProc

		[SecurityPermissionAttribute(SecurityAction.LinkDemand, UnmanagedCode=true)]
		protected override void WndProc(ref Message m) 
		{
			if (m.Msg == 1025) 
			{
				this.Hide();
				return;
			}
			switch (m.Msg) 
			{
				case 15:
				{
					this.PaintWindow(m);
					return;
				}
				case 28:
				{
					this.Hide();
					return;
				}
				case 32:
				{
					Win32NativeMethods.SetCursor(Win32NativeMethods.LoadCursor(System.IntPtr.Zero, 32512));
					return;
				}
				case 33:
				{
					m.Result = (System.IntPtr)3;
					return;
				}
				case 132:
				{
					m.Result = new System.IntPtr(-1);
					return;
				}
				case 161:
				case 164:
				case 167:
				case 513:
				case 516:
				case 519:
				{
					this.Hide();
					return;
				}
			}
			base.WndProc(ref m);
		}

		private void UpdateLayered()
		{
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(this.bounds.Width, this.bounds.Height, PixelFormat.Format32bppArgb);
			System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
			System.Drawing.Rectangle rect = new Rectangle(0, 0, this.bounds.Width, this.bounds.Height);
			if (!this.compatibleTextRendering)
			{
				graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			this.PaintTip(graphics, rect);
			System.IntPtr screenDC = Win32NativeMethods.GetDC(System.IntPtr.Zero);
			System.IntPtr memoryDC = Win32NativeMethods.CreateCompatibleDC(screenDC);
			System.IntPtr hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
			System.IntPtr oldBitmap = Win32NativeMethods.SelectObject(memoryDC, hBitmap);
			Win32NativeMethods.POINT position;
			position.x = this.bounds.X;
			position.y = this.bounds.Y;
			Win32NativeMethods.POINT sourcePoint;
			sourcePoint.x = 0;
			sourcePoint.y = 0;
			Win32NativeMethods.SIZE size;
			size.cx = this.bounds.Width;
			size.cy = this.bounds.Height;
			Win32NativeMethods.BLENDFUNCTION blendFunction = default(Win32NativeMethods.BLENDFUNCTION);
			blendFunction.BlendOp = 0;
			blendFunction.SourceConstantAlpha = (byte)this.Opacity;
			blendFunction.BlendFlags = 0;
			blendFunction.AlphaFormat = 1;
			Win32NativeMethods.UpdateLayeredWindow(this.Handle, screenDC, ref position, ref size, memoryDC, ref sourcePoint, 0, ref blendFunction, 2);
			Win32NativeMethods.SelectObject(memoryDC, oldBitmap);
			Win32NativeMethods.ReleaseDC(IntPtr.Zero, screenDC);
			Win32NativeMethods.DeleteObject(hBitmap);
			Win32NativeMethods.DeleteDC(memoryDC);
			graphics.Dispose();
			bitmap.Dispose();
		}

		protected void PaintWindow(System.Windows.Forms.Message m)
		{
			Win32NativeMethods.PAINTSTRUCT paintStruct = default(Win32NativeMethods.PAINTSTRUCT);
			System.IntPtr dc = Win32NativeMethods.BeginPaint(m.HWnd, ref paintStruct);
			Win32NativeMethods.RECT clientRect = default(Win32NativeMethods.RECT);
			Win32NativeMethods.GetClientRect(m.HWnd, ref clientRect);
			Rectangle rect = new Rectangle(0, 0, clientRect.Right - clientRect.Left, clientRect.Bottom - clientRect.Top);
			Graphics graphics = RibbonUtilities.Graphics_FromHdc(dc);
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(rect.Width, rect.Height);
			System.Drawing.Graphics bufferGraphics = Graphics.FromImage(bitmap);
			if (!this.compatibleTextRendering)
			{
				bufferGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			this.PaintTip(bufferGraphics, rect);
			graphics.DrawImageUnscaled(bitmap, 0, 0);
			bufferGraphics.Dispose();
			bitmap.Dispose();
			graphics.Dispose();
			Win32NativeMethods.EndPaint(m.HWnd, ref paintStruct);
		}
				
		#endregion

		#region Timers

		private void InitializeTimers()
		{
			this.UseOpacity = true;
			this.delayTimer = new System.Windows.Forms.Timer();
			this.delayTimer.Tick += new System.EventHandler(this.OnDelayTimerTick);
			this.fadeTimer = new System.Windows.Forms.Timer();
			this.fadeTimer.Interval = 70;
			this.fadeTimer.Tick += new System.EventHandler(this.OnFadeTimerTick);
		}

		private void OnFadeTimerTick(object sender, System.EventArgs e)
		{
			if (this.Opacity + 80 < 255)
			{
				this.Opacity = this.Opacity + 80;
			}
			else
			{
				this.Opacity = 255;
			}
			this.UpdateLayered();
			if (this.Opacity >= 255)
			{
				this.fadeTimer.Stop();
			}
		}

		private void OnDelayTimerTick(object sender, System.EventArgs e)
		{
			if (this.delayTimer != null)
			{
				this.delayTimer.Stop();
			}
			this.ToggleDisplay();
		}

		private void ToggleDisplay()
		{
			if (!this.autoPopArmed) 
			{
				this.Display();
				if (this.Persistent)
				{
					return;
				}
				this.delayTimer.Interval = this.AutoPopDelay;
				this.autoPopArmed = true;
				this.delayTimer.Start();
				
			}
			else
			{
				this.Hide();
			}
		}

		#endregion

		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg) 
			{
				case 6:
				{
					if (this.OwnerControl != null)
					{
						UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
						uiPermission.Assert();
						try 
						{
							if (this.OwnerControl.TopLevelControl != null)
							{
								if (m.HWnd == this.OwnerControl.TopLevelControl.Handle)
								{
									this.Hide();
								}
							}
							else if (this.OwnerControl.Handle == m.HWnd)
							{
								this.Hide();
							}
						} 
						finally 
						{
							CodeAccessPermission.RevertAssert();
						}
					}
					break;
				}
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
				{
					this.Hide();
					break;
				}
			}
			return false;
		}

		#endregion

		protected virtual void OnShown(System.EventArgs e)
		{
			if (this.Shown != null)
			{
				this.Shown(this, e);
			}
		}
	}
}
