/*
 * Implements a custom tooltip popup for the grid and the row-layout bookkeeping used to position
 * grid rows, items and child grids. ToolTipWindow wraps a native popup: Show stores text and
 * location and starts a delay timer, the first elapse creates the window and restarts the timer
 * with the auto-pop delay, and the second elapse hides it. On systems with layered windows the
 * popup is rendered into a bitmap, pushed with UpdateLayeredWindow and faded in by a timer;
 * otherwise it paints on WM_PAINT. ChildGridLayoutRowCollection, LayoutRowCollection and LayoutRow
 * hold rows in ArrayLists, stack them vertically and compute cell bounds relative to each row's
 * location.
 */
using System;

namespace Janus.Windows.GridEX
{
#region Internal
namespace Internal
{
	internal class ToolTipWindow  : System.Windows.Forms.NativeWindow
	{
		#region Members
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

		private const int SWP_NOSIZE = 0x0001;
		private const int SWP_NOACTIVATE = 0x0010;
		private const int SWP_NOOWNERZORDER = 0x0200;

		private bool wordWrap = false;		// Text wraps when true
		private bool showAtCursor = false;	// Position ToolTip at the cursor each time it is shown
		private string text = string.Empty;	// ToolTip text
		private System.Drawing.Size size = System.Drawing.Size.Empty;	// Fixed size of the ToolTip
		private System.Drawing.Color backColor = System.Drawing.SystemColors.Info;
		private System.Drawing.Color foreColor = System.Drawing.SystemColors.InfoText;
		/// <summary>
		/// Result of the last MeasureToolTip call, padding included; the window, the layered bitmap
		/// and FitToScreen all use it, so MeasureToolTip must run before them.
		/// </summary>
		private System.Drawing.Size measuredSize = System.Drawing.Size.Empty;	// Calculated size of the ToolTip
		private System.Windows.Forms.Control ownerControl;		// Associated control for ToolTip
		private System.Drawing.Font font = null;
		/// <summary>
		/// Set each time a window is created, from whether the OS reports layered-window support;
		/// it chooses between the bitmap and fade path and the plain WM_PAINT path, and between
		/// gradient and solid shadows.
		/// </summary>
		private bool layered;
		private bool fadeIn = true;
		/// <summary>
		/// When not empty, DelayTimer_Tick skips the elapse if the cursor has left this screen
		/// rectangle, so a tooltip that is still pending is not shown after the mouse moves away.
		/// </summary>
		internal System.Drawing.Rectangle hotBounds;
		private bool toolTipVisible = false;
		/// <summary>
		/// Filter added to the application in ShowToolTip and removed either at once in
		/// HideImmediately or by the short timer that Hide starts.
		/// </summary>
		private ToolTipMessageFilter messageFilter;
		/// <summary>
		/// Screen position of the popup; Point.Empty means no position was given, and
		/// CreateToolTipWindow then places the popup below the cursor.
		/// </summary>
		private System.Drawing.Point location = System.Drawing.Point.Empty;
		private int initialDelay = 500;				// Timer interval before popup shows ToolTip
		private int autoPopDelay = 5000;				// Time ToolTip stays visible
		/// <summary>
		/// When not empty, it overrides both location and the cursor position for every new window.
		/// </summary>
		internal System.Drawing.Point fixedLocation = System.Drawing.Point.Empty;
		/// <summary>
		/// Alpha passed to UpdateLayeredWindow, cast to a byte; it starts at 20 after each hide, is
		/// raised by the fade timer, and MoveTo sets it to 255.
		/// </summary>
		private int opacity = 20;
		/// <summary>
		/// Created anew on each Hide of a visible popup and disposed by its own first tick or by
		/// HideImmediately.
		/// </summary>
		private System.Windows.Forms.Timer filterRemovalTimer;
		/// <summary>
		/// One timer serves two phases: it first counts InitialDelay before showing, then
		/// AutoPopDelay before hiding; shown tells the phases apart.
		/// </summary>
		private System.Windows.Forms.Timer delayTimer;
		/// <summary>
		/// Created lazily only when a layered popup fades in; Hide and HideImmediately dispose it
		/// and set it to null.
		/// </summary>
		private System.Windows.Forms.Timer fadeTimer;
		/// <summary>
		/// False until OnDelayElapsed has shown the popup, so the next delay elapse hides instead
		/// of showing again.
		/// </summary>
		private bool shown = false;
		#endregion

		/// <summary>Constructor stores the associated control and creates the delay timer.</summary>
		internal ToolTipWindow(System.Windows.Forms.Control control) 
		{ 
			ownerControl = control;
			// Only the show/hide delay timer exists from the start; the fade timer and filter
			// removal timer are created on demand.
			CreateTimers();
		}

		#region Styles
		/// <summary>WordWrap property. Get or set value determining if the text of the ToolTip wraps.</summary>
		internal bool WordWrap
		{
			get
			{
				return wordWrap;
			}
			set
			{
				wordWrap = value;
			}
		}

		/// <summary>ShowAtCursor property. Get or set value determining if the ToolTip is positioned at the cursor.</summary>
		internal bool ShowAtCursor
		{
			get
			{
				return showAtCursor;
			}
			set
			{
				showAtCursor = value;
			}
		}

		#endregion

		#region Content
		/// <summary>Text property. Get or set content of ToolTip popup.</summary>
		internal string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Any change of text first tears the popup down at once, then restarts the delayed
				// show for non-empty text; setting null or empty leaves it hidden.
				if (text != value)
				{
					HideImmediately();
					text = value;
					if(text != null && text.Length > 0)
						Show();
				}
			}
		}

		/// <summary>Size property. Get or set value determining the size of the ToolTip.</summary>
		public System.Drawing.Size Size
		{
			get
			{
				return size;
			}
			set
			{
				// A zero width makes MeasureToolTip size the popup to its text; a fixed width with
				// zero height makes it wrap to that width and measure the height.
				if (size != value)
				{
					size = value;
				}
			}
		}
		
		private void Redraw()
		{
		}
		#endregion

		#region Colors
		/// <summary>BackColor property. Get or set background color of ToolTip popup.</summary>
		public System.Drawing.Color BackColor
		{
			get
			{
				return backColor;
			}
			set
			{
				if( !backColor.Equals(value) )
				{
					backColor = value;
					Redraw();
				}
			}
		}

		/// <summary>ForeColor property. Get or set foreground color of ToolTip popup.</summary>
		public System.Drawing.Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if( !foreColor.Equals(value) )
				{
					foreColor = value;
					Redraw();
				}
			}
		}

		protected void DrawRightShadow(System.Drawing.Graphics graphics, int x, int y, int width, int height)
		{
			// The layered path draws a 4-pixel gradient corner at the top and then a fading strip
			// down the side; the other path fills the whole area with a darker shade of BackColor.
			if (layered == true)
			{
				System.Drawing.Color color1 = System.Drawing.Color.FromArgb(64, 0, 0, 0);
				System.Drawing.Color color2 = System.Drawing.Color.FromArgb(48, 0, 0, 0);
				System.Drawing.Color color3 = System.Drawing.Color.FromArgb(0, 0, 0, 0);
				
				System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush;
				
				//shadow upper right corner
				if (height >= 4)
				{
					// The corner is filled only when there is room for it (height of at least 4),
					// and the strip below then starts 4 pixels lower and is 4 pixels shorter.
					linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(x - 4, y + 4), new System.Drawing.Point(x + 4, y), color1, color3);
					{
						graphics.FillRectangle(linearGradientBrush, x, y, 4, 4);
						y += 4;
						height -= 4;
					}
					linearGradientBrush.Dispose();
				}

				//shadow right of ToolTip
				linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(x, 0), new System.Drawing.Point(x + width, 0), color2, color3);
				{
					// The strip fades from a semi-transparent black at x to fully transparent at x
					// + width.
					graphics.FillRectangle(linearGradientBrush, x, y, width, height + 1);
				}
				linearGradientBrush.Dispose();
			}
			else
			{
				System.Drawing.SolidBrush solidBrushShadow = new System.Drawing.SolidBrush(System.Windows.Forms.ControlPaint.Dark(this.BackColor));
				{
					graphics.FillRectangle(solidBrushShadow, x, y, width, height + 1);
				}
				solidBrushShadow.Dispose();
			}		
		}
		
		protected void DrawBottomShadow(System.Drawing.Graphics graphics, int x, int y, int width, int height)
		{
			if (layered == true)
			{
				System.Drawing.Color color1 = System.Drawing.Color.FromArgb(64, 0, 0, 0);
				System.Drawing.Color color2 = System.Drawing.Color.FromArgb(48, 0, 0, 0);
				System.Drawing.Color color3 = System.Drawing.Color.FromArgb(0, 0, 0, 0);
				
				System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush;
				
				//shadow lower Right corner
				if (width >= 4)
				{
					linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(x + width - 4 - 2, y - 4 - 2), new System.Drawing.Point(x + width, y + height), color1, color3);
					{
						// The bottom-right corner uses its own diagonal gradient, and the bottom
						// strip is narrowed by 4 so it does not overlap that corner.
						graphics.FillRectangle(linearGradientBrush, x + width - 4, y, 4, height);
						width -= 4;
					}
					linearGradientBrush.Dispose();
				}

				//shadow under ToolTip
				linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Point(9999, y), new System.Drawing.Point(9999, y + height), color2, color3);
				{
					// The brush above uses the same x of 9999 for both gradient points, so the
					// fade runs purely vertically from y to y + height.
					graphics.FillRectangle(linearGradientBrush, x, y, width, height);
				}
				linearGradientBrush.Dispose();
			}
			else
			{
				System.Drawing.SolidBrush solidBrushShadow = new System.Drawing.SolidBrush(System.Windows.Forms.ControlPaint.Dark(this.BackColor));
				{
					graphics.FillRectangle(solidBrushShadow, x, y, width, height);
				}	
				solidBrushShadow.Dispose ();
			}		
		}

		/// <summary>
		/// Draws border, background and text into the given bounds, then for layered windows the
		/// soft right and bottom shadows; UpdateLayeredToolTip and OnPaint both call it when no
		/// owner-draw handler claims the event.
		/// </summary>
		protected void DrawToolTip(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
		{
			System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
			{
				if (layered == true)
				{
					// For layered popups, 4 pixels on the right and bottom are kept free for the
					// shadow, which is drawn into that margin after the body.
					bounds.Width  -= 4;
					bounds.Height -= 4;
				}

				// The fill and text use the rectangle returned by DrawingHelper.DrawBorder rather
				// than the original bounds.
				bounds = DrawingHelper.DrawBorder(graphics, System.Drawing.SystemPens.ControlDarkDark, bounds);

				stringFormat.Alignment		= System.Drawing.StringAlignment.Near;
				stringFormat.LineAlignment	= System.Drawing.StringAlignment.Center;
				stringFormat.Trimming		= System.Drawing.StringTrimming.EllipsisCharacter;
				// Without WordWrap, text stays on a single line and is cut with an ellipsis if it
				// does not fit.
				if (this.wordWrap == false)
				{
					stringFormat.FormatFlags |= System.Drawing.StringFormatFlags.NoWrap;
				}

				System.Drawing.Brush brushBack = new System.Drawing.SolidBrush(this.BackColor);
				{
					graphics.FillRectangle(brushBack, bounds);
				}
				brushBack.Dispose();

				System.Drawing.Brush brushText = new System.Drawing.SolidBrush(this.ForeColor);
				{
					graphics.DrawString(this.text, this.Font, brushText, bounds, stringFormat);
				}
				brushText.Dispose();

				// Grows the rectangle by one pixel on each side, so the shadow coordinates below
				// start at the outer edge of the border.
				bounds.Inflate(1, 1);
			}
			stringFormat.Dispose();

			if (layered == true)
			{
				int right  = bounds.Right;
				int top    = bounds.Top    + 4;
				int bottom = bounds.Bottom;
				int left   = bounds.Left   + 4;

				DrawBottomShadow(graphics, left, bottom, right, 4);
				DrawRightShadow(graphics, right, top, 4, bottom - top - 1);
			}
		}
		#endregion Colors

		#region Size computations
		private System.Drawing.Size MeasureToolTip()
		{
			// Starts from the configured Size, measures text only for a zero dimension, then
			// always adds padding of 6 by 8. For example, text measured at 100 by 15 becomes 101
			// by 16 after the +1 and then 107 by 24.
			measuredSize = size;

			if (measuredSize.Width == 0)
			{
				System.IntPtr hdcScreen = NativeMethods.GetDC(System.IntPtr.Zero);
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(hdcScreen))
				{
					// A measuring width of 0 lets the text lay out without a width limit, giving
					// its natural single-line size.
					measuredSize = graphics.MeasureString(this.text, this.Font, 0).ToSize();
					measuredSize.Height += 1;
					measuredSize.Width  += 1;
				}
				NativeMethods.ReleaseDC(System.IntPtr.Zero, hdcScreen);
			}
			else if (measuredSize.Height == 0) 
			{
				System.IntPtr hdcScreen = NativeMethods.GetDC(System.IntPtr.Zero);
				
				System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(hdcScreen);
                try
                {
				    // Wraps the text at the fixed width and measures only the resulting height.
				    measuredSize.Height = (int) graphics.MeasureString(this.text, this.Font, measuredSize.Width).Height + 1;
                }
                finally
                {
                    if (graphics != null) graphics.Dispose();
                }

				NativeMethods.ReleaseDC(System.IntPtr.Zero, hdcScreen);
			}

			// The padding is added in every case, including a fully fixed Size.
			measuredSize.Width  += 6;
			measuredSize.Height += 8;
		
			return measuredSize;
		}
		#endregion Size computations

		/// <summary>Font property. Get or set font of the ToolTip popup.</summary>
		public System.Drawing.Font Font
		{
			get
			{
				if (this.font == null)
				{
					return System.Windows.Forms.Control.DefaultFont;
				}
				else
				{
					return font;
				}
			}
			set
			{
				font = value;
			}
		}

		private void FitToScreen()
		{
			// Keeps the popup inside the virtual screen that spans all monitors. Horizontally it
			// is clamped: with the screen ending at 1920, X 1850 and width 120 give 1970, so X
			// becomes 1800. Vertically, overflow moves the popup up by its own height instead of
			// clamping.
			int cxDesk = location.X;
			int cyDesk = location.Y;
			System.Drawing.Rectangle virtualScreen = System.Windows.Forms.SystemInformation.VirtualScreen;
			if (cxDesk + measuredSize.Width > virtualScreen.Right)
				cxDesk = virtualScreen.Right - measuredSize.Width;
			if (cxDesk < virtualScreen.X)
				cxDesk = virtualScreen.X;

			// Flipping upward places the popup above the point that would have been its top, for
			// example above the cursor.
			if (cyDesk + measuredSize.Height > virtualScreen.Bottom)
				cyDesk = cyDesk - measuredSize.Height;
			location.X = cxDesk;
			location.Y = cyDesk;
		}

		private void CreateToolTipWindow()
		{
			// Position priority: fixedLocation first, then the cursor plus 20 pixels down when
			// ShowAtCursor is set or no location was given, otherwise the stored location.
			if (!this.fixedLocation.IsEmpty) 
				this.location = this.fixedLocation;
			else if (this.showAtCursor || this.location.IsEmpty)
			{
				this.location = System.Windows.Forms.Cursor.Position;
				this.location.Y += 20;
			}

			// Are layered windows supported?
			layered = System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.LayeredWindows);

			// The measured size must exist before FitToScreen, which reads measuredSize, and
			// before the window is created with that size.
			System.Drawing.Size size = this.MeasureToolTip();
			this.FitToScreen();

			System.Drawing.Point pt = location;

			// The popup has no parent window; the style and extended-style bits are fixed, and one
			// extra extended bit is added only when layered windows are supported.
			System.Windows.Forms.CreateParams cp = new System.Windows.Forms.CreateParams();

			cp.X = pt.X;
			cp.Y = pt.Y;
			cp.Height = size.Height;
			cp.Width = size.Width;
			cp.Parent = System.IntPtr.Zero;
			cp.Style = unchecked ((int) (0x80000000));
			cp.ExStyle = 0x8 | 0x80;
			if(layered)
			   cp.ExStyle = cp.ExStyle + 0x80000;			
			
			// Creating the handle makes this NativeWindow receive the popup's messages in WndProc.
			CreateHandle(cp);
			NativeMethods.ShowWindow(base.Handle, 4);

			// Layered windows with fadeIn start the fade timer from the current low opacity;
			// without fading, the layered content is pushed once at the current opacity.
			if (layered && fadeIn)
			{
				this.CreateFadeInTimer();
				this.fadeTimer.Start();
			}
			else if (layered)
				this.UpdateLayeredToolTip(this.location);
		}

		#region Managing ToolTip popup

		/// <summary>ToolTipVisible property. Set or get whether tooltip is visible.</summary>
		internal bool ToolTipVisible
		{
			get
			{
				return toolTipVisible;
			}
			set
			{
				// Setting true shows immediately without any delay; setting false uses Hide, which
				// defers removal of the message filter.
				if (toolTipVisible != value)
				{
					if (value)
						ShowToolTip();
					else 
						Hide();
				}
			}
		}

		/// <summary>Shows tooltip.</summary>
		public void Show()
		{
			this.Show(this.text);
		}

		/// <summary>Shows tooltip with specified text</summary>
		public void Show(string text)
		{
			this.Show(text, System.Drawing.Point.Empty);
		}

		/// <summary>
		/// Gets or sets the InitialDelay property.
		/// </summary>
		public int InitialDelay
		{
			get
			{
				return initialDelay;
			}
			set
			{
				initialDelay = value;
			}
		}

		/// <summary>
		/// Gets or sets the AutoPopDelay property.
		/// </summary>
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
		/// Shows tooltip with specified text at specified position.
		/// </summary>
		public void Show(string text, System.Drawing.Point point)
		{
			// Restarting the sequence ensures an earlier pending show or auto-pop cannot fire with
			// the new text.
			this.delayTimer.Stop();

			this.text = text;
			this.location = point;
			
			// An InitialDelay of zero or less shows the popup synchronously.
			if (this.initialDelay > 0)
			{
				this.delayTimer.Interval = this.initialDelay;
				this.delayTimer.Start();
			}
			else
			{
				this.OnDelayElapsed();
			}
		}

		private void ShowToolTip()
		{
			// Nothing is shown for empty text, or while the owner's top-level form does not
			// contain the focus; in both cases toolTipVisible stays false.
			if (text == null || text.Length == 0)
				return;

			if (ownerControl != null)
			{
				System.Windows.Forms.Control control = ownerControl.TopLevelControl;
				if (control != null && !control.ContainsFocus)
				{
					return;
				}
			}

			// The filter is installed before the window exists and stays until one of the hide
			// paths removes it.
			messageFilter = new ToolTipMessageFilter(this);
			System.Windows.Forms.Application.AddMessageFilter(messageFilter);

			CreateToolTipWindow();
			// The existing WM_SETCURSOR handler loads the same cursor id, the arrow.
			NativeMethods.SetCursor(NativeMethods.LoadCursor(System.IntPtr.Zero, 32512));
			toolTipVisible = true;
		}

		/// <summary>Moves the ToolTip below the cursor.</summary>
		public void MoveToCursor()
		{
			System.Drawing.Point popupPoint = System.Windows.Forms.Cursor.Position;
			popupPoint.Y += 16;
			this.MoveTo(popupPoint);
		}

		/// <summary>Moves the ToolTip to the specified point, showing it if needed.</summary>
		public void MoveTo(System.Drawing.Point popupPoint)
		{
			// Moving shows the popup at full opacity with no fade; fadeIn is set back to true on
			// the normal return paths.
			this.opacity = 255;
			this.fadeIn = false;

			// If there is no window yet, the popup is shown here directly, bypassing the initial
			// delay, at the requested point.
			if (base.Handle.Equals(System.IntPtr.Zero) || !toolTipVisible)
			{
				this.delayTimer.Stop();
				this.location = popupPoint;
				this.ShowToolTip();
				this.fadeIn = true;
				return;
			}

			// Moving to the current location does nothing.
			if (popupPoint.Equals(location))
				return;
			this.location = popupPoint;

			// The size is kept and the popup is neither activated nor re-ordered with its owner;
			// layered windows also need their content pushed again at the new point.
			NativeMethods.SetWindowPos(Handle, System.IntPtr.Zero, 
				popupPoint.X, popupPoint.Y, 
				0, 0, 
				SWP_NOSIZE | SWP_NOACTIVATE | SWP_NOOWNERZORDER);		
			if (layered == true)
				this.UpdateLayeredToolTip(this.location);


			this.fadeIn = true;
		}
		
		/// <summary>Hides the ToolTip; the message filter is removed shortly afterwards.</summary>
		internal void Hide()
		{
			// Stops any pending show or auto-pop and resets the fade state, so a later Show fades
			// in again from opacity 20.
			if (delayTimer != null)
				delayTimer.Stop();
			opacity = 20;
			shown = false;
			if (fadeTimer != null)
			{
				fadeTimer.Stop();
				fadeTimer.Dispose();
				fadeTimer = null;
			}
			if (toolTipVisible)
			{
				// Hide popup
				NativeMethods.ShowWindow(base.Handle, 0);
				DestroyHandle();

				// Start timer that removes the message filter
				filterRemovalTimer = new System.Windows.Forms.Timer();
				filterRemovalTimer.Tick += new System.EventHandler(this.FilterRemovalTimer_Tick);
				// The message filter is removed 10 milliseconds later by FilterRemovalTimer_Tick
				// instead of inside the current message processing.
				filterRemovalTimer.Interval = 10 ;
				filterRemovalTimer.Start();

				toolTipVisible = false;
			}
		}
		
		/// <summary>Hides the ToolTip and removes the message filter immediately.</summary>
		internal void HideImmediately()
		{
			// Unlike Hide, this does not stop delayTimer, so a pending delay can still elapse and
			// call OnDelayElapsed.
			if (fadeTimer != null)
			{
				fadeTimer.Stop();
				fadeTimer.Dispose();
				fadeTimer = null;
			}
			opacity = 20;
			shown = false;
			if (toolTipVisible)
			{
				// Hide popup
				NativeMethods.ShowWindow(base.Handle, 0);
				DestroyHandle();
				// Remove message filter now
				System.Windows.Forms.Application.RemoveMessageFilter(messageFilter);
				messageFilter = null;
				// The filter is already gone, so a removal timer still pending from an earlier
				// Hide is cancelled.
				if (filterRemovalTimer != null)
				{
					filterRemovalTimer.Stop();
					filterRemovalTimer.Dispose();
					filterRemovalTimer = null;
				}
				toolTipVisible = false;
			}
		}

		private void FilterRemovalTimer_Tick(object o, System.EventArgs e)
		{
			// Runs once: it removes the filter, then stops and disposes itself so it never ticks
			// again.
			System.Windows.Forms.Application.RemoveMessageFilter(messageFilter);
			messageFilter = null;
			filterRemovalTimer.Stop();
			filterRemovalTimer.Dispose();
			filterRemovalTimer = null;
		}

		#endregion

		#region Delegate messages

		/// <summary>WMActivateApp. Quit popup</summary>
		protected void OnActivateApp(ref System.Windows.Forms.Message m)
		{
			HideImmediately();
		}

		/// <summary>Mouse moved over the popup. Hide it.</summary>
		protected 	void OnPopupMouseMove()
		{
			HideImmediately();
		}

		/// <summary>WMSetCursor. Set the arrow cursor.</summary>
		protected void OnSetCursor()
		{
			NativeMethods.SetCursor(NativeMethods.LoadCursor(System.IntPtr.Zero, 32512));
		}

		/// <summary>WMMouseActivate. Reply without activating the popup.</summary>
		protected void OnMouseActivate(ref System.Windows.Forms.Message m)
		{
			// The reply value 3 tells the system not to activate the popup when it is clicked.
			m.Result = (System.IntPtr) 3;
		}
		#endregion

		#region WindowProc
		/// <summary>Custom WndProc</summary>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg) 
			{
				// Non-Client area
				case WM_NCHITTEST:
					// Answers hit-tests with -1 and skips default processing.
					m.Result = new System.IntPtr(-1);
					return;

					// Any external events which we can't ignore
				case WM_NCLBUTTONDOWN:
				case WM_NCRBUTTONDOWN:
				case WM_NCMBUTTONDOWN:
				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
				case WM_MBUTTONDOWN:
					// Any mouse button press on the popup, in the client or non-client area, hides
					// it through the deferred-filter path.
					Hide();
					return;

				case WM_ACTIVATEAPP:
					this.OnActivateApp(ref m);
					return;

				case WM_MOUSEACTIVATE:
					this.OnMouseActivate(ref m);
					return;

				case WM_PAINT:
					OnPaint(ref m);
					return;

					// No default processing
				case WM_SETCURSOR:
					OnSetCursor();
					return;
			}
			// Every other message goes to the default NativeWindow processing.
			base.WndProc(ref m);
		}
		#endregion WindowProc

		private void UpdateLayeredToolTip(System.Drawing.Point popupPoint)
		{
			// Renders the whole popup into an off-screen premultiplied 32-bit bitmap of
			// measuredSize and pushes it with per-pixel alpha, with opacity applied as the
			// constant alpha for the whole window.
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(measuredSize.Width, measuredSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb))

			using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				// Create rectangle
				System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, measuredSize.Width, measuredSize.Height);

				// Modify EventArgs
				ToolTipOwnerDrawEventArgs oa = new ToolTipOwnerDrawEventArgs(graphics, rectangle);

				// Raise OwnerDraw
				this.OnToolTipOwnerDrawn(oa);

				// Draw standard ToolTip
				if (!(oa.Handled))
				{
					DrawToolTip(graphics, rectangle);
				}
												 
				// Get device context for screen
				System.IntPtr hdcScreen = NativeMethods.GetDC(System.IntPtr.Zero);
				// Create compatible device context in memory
				System.IntPtr hdcMemory = NativeMethods.CreateCompatibleDC(hdcScreen);
				// Select bitmap in memory dc
				System.IntPtr hBitmap = bitmap.GetHbitmap(System.Drawing.Color.FromArgb(0));
				// The bitmap handle is selected into a memory DC compatible with the screen,
				// because UpdateLayeredWindow takes its source from a DC.
				System.IntPtr hOldBitmap = NativeMethods.SelectObject(hdcMemory, hBitmap);
			
				NativeMethods.SIZE size;
				size.cx = measuredSize.Width;
				size.cy = measuredSize.Height;

				NativeMethods.POINT pt;
				pt.x = popupPoint.X;
				pt.y = popupPoint.Y;

				NativeMethods.POINT pt0;
				pt0.x = 0;
				pt0.y = 0;

				NativeMethods.BLENDFUNCTION blend;
				blend = new NativeMethods.BLENDFUNCTION();
				blend.BlendOp = 0 /* AC_SRC_OVER */;
				blend.BlendFlags = 0;
				// Opacity ranges from 20 to 255 on the shown paths, so the cast to a byte keeps
				// its value.
				blend.SourceConstantAlpha = (byte) this.opacity;
				blend.AlphaFormat = 1 /* AC_SRC_ALPHA */;
			
				NativeMethods.UpdateLayeredWindow(base.Handle, hdcScreen, ref pt, ref size, hdcMemory, ref pt0, 0, ref blend, 2 /* ULW_ALPHA */);
			
				// Release
				NativeMethods.SelectObject(hdcMemory, hOldBitmap);
				// GDI objects are released in reverse order: the old bitmap is selected back
				// before the new bitmap and the memory DC are deleted.
				NativeMethods.ReleaseDC(System.IntPtr.Zero, hdcScreen);
				NativeMethods.DeleteObject(hBitmap);
				NativeMethods.DeleteDC(hdcMemory);
			}
		}
		
		/// <summary>WMPaint. Paints the ToolTip.</summary>
		protected void OnPaint(ref System.Windows.Forms.Message m)
		{
			// Paint path for non-layered popups. Owner-draw handlers receive the window's own
			// Graphics, while the default drawing goes into an off-screen bitmap that is then
			// copied to the window in one step.
			NativeMethods.PAINTSTRUCT ps = new NativeMethods.PAINTSTRUCT();

			System.IntPtr hdc = NativeMethods.BeginPaint(m.HWnd, ref ps);
			NativeMethods.RECT rc = new NativeMethods.RECT();
			NativeMethods.GetClientRect(m.HWnd, ref rc);
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, rc.right - rc.left, rc.bottom - rc.top);

			using (System.Drawing.Graphics visibleGraphics = System.Drawing.Graphics.FromHdc(hdc))
			{
				// The bitmap matches the client rectangle returned by GetClientRect, so the copy
				// at 0,0 covers the whole client area.
				System.Drawing.Bitmap visibleBitmap = new System.Drawing.Bitmap(rectangle.Width, rectangle.Height);
				using (System.Drawing.Graphics bitmapGraphics = System.Drawing.Graphics.FromImage(visibleBitmap))
				{
					// Modify EventArgs
					ToolTipOwnerDrawEventArgs oa = new ToolTipOwnerDrawEventArgs (visibleGraphics, rectangle);

					// Raise OwnerDraw
					this.OnToolTipOwnerDrawn(oa);

					// Draw standard ToolTip
					if (!(oa.Handled))
					{
						DrawToolTip(bitmapGraphics, rectangle);
					}
				} // bitmapGraphics
				visibleGraphics.DrawImageUnscaled(visibleBitmap, 0, 0);
				visibleBitmap.Dispose();
			} // visibleGraphics

			NativeMethods.EndPaint(m.HWnd, ref ps);
		}

		#region Timer and subclasses

		/// <summary>
		/// CreateTimers(). 
		/// </summary>
		private void CreateTimers()
		{
			this.delayTimer = new System.Windows.Forms.Timer();
			{
				this.delayTimer.Tick += new System.EventHandler(this.DelayTimer_Tick);
			} // DelayTimer
		}

		/// <summary>
		/// CreateFadeInTimer(). 
		/// </summary>
		private void CreateFadeInTimer()
		{
			// Creates the timer at most once until a hide disposes it; each tick raises opacity
			// and pushes the layered content again.
			if (this.fadeTimer == null)
			{
				this.fadeTimer = new System.Windows.Forms.Timer();
				{
					this.fadeTimer.Interval = 70;
					this.fadeTimer.Tick += new System.EventHandler(this.FadeTimer_Tick);
				} // FadeTimer	
			}
		}

		private void FadeTimer_Tick(object o, System.EventArgs e)
		{
			// Opacity grows by 80 per tick and is capped at 255: from 20 it goes 100, 180, then
			// 255 (because 180 + 80 is at least 255), after which the timer stops.
			if( this.opacity + 80 < 255 )
				this.opacity = this.opacity + 80;
			else
				this.opacity = 255;

			this.UpdateLayeredToolTip(this.location);
			if (this.opacity >= 255)
				this.fadeTimer.Stop();
		}

		private void DelayTimer_Tick(object o, System.EventArgs e)
		{
			this.delayTimer.Stop();
			// The timer is stopped first; if the cursor has left hotBounds the elapse is ignored
			// entirely, so neither show nor hide happens.
			if (!this.hotBounds.IsEmpty)
			{
				if (!(this.hotBounds.Contains(System.Windows.Forms.Cursor.Position)))
					return;
				else
					this.OnDelayElapsed();
			}
			else
				this.OnDelayElapsed();
		}

		private void OnDelayElapsed()
		{
			// The first elapse shows the popup and rearms the same timer with AutoPopDelay; the
			// next elapse hides it, and Hide resets shown to false.
			if (!this.shown)
			{
				this.ShowToolTip();
				this.delayTimer.Interval = this.AutoPopDelay;
				this.shown = true;
				this.delayTimer.Start();
			}
			else
				this.Hide();
		}
		#endregion

		#region Events

		/// <summary>ToolTipOwnerDrawn. Event gets handled if the tooltip must be custom drawn.</summary>
		public event ToolTipOwnerDrawEventHandler ToolTipOwnerDrawn;
		
		/// <summary>OnToolTipOwnerDrawn. Raise the ToolTipOwnerDrawn event.</summary>
		public virtual void OnToolTipOwnerDrawn(ToolTipOwnerDrawEventArgs e)
		{
			// Handlers set Handled on the arguments to stop the default DrawToolTip call.
			if(ToolTipOwnerDrawn != null)
				ToolTipOwnerDrawn(this, e);
		}
		#endregion
	}

	internal class ToolTipOwnerDrawEventArgs : System.EventArgs
	{
		private System.Drawing.Graphics graphics = null;
		private System.Drawing.Rectangle bounds = System.Drawing.Rectangle.Empty;
		/// <summary>
		/// Stays false unless a handler sets it.
		/// </summary>
		private bool handled = false;

		/// <summary>Constructor: Creates new supplementary EventArgs.</summary>
		internal ToolTipOwnerDrawEventArgs(System.Drawing.Graphics g, System.Drawing.Rectangle bounds)
		{
			graphics = g;
			this.bounds = bounds;
		}

		/// <summary>Graphics. Get the associated graphics memory context.</summary>
		public System.Drawing.Graphics Graphics
		{
			get
			{
				return graphics;
			}
		}
		
		/// <summary>Bounds. Get the bounds.</summary>
		public System.Drawing.Rectangle Bounds
		{
			get
			{
				return bounds;
			}
		}
		
		/// <summary>Handled. Get or set whether event was handled.</summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}
	}

	/// <summary>
	/// Ordered list of child-grid layout rows; FirstRowIndex is only stored and returned here.
	/// </summary>
	internal class ChildGridLayoutRowCollection  : System.Collections.IEnumerable
	{
		#region Members
		private System.Collections.ArrayList rows;
		private int firstRowIndex;
		#endregion		

		#region Constructors

		internal ChildGridLayoutRowCollection()
		{
			rows = new System.Collections.ArrayList();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the number of informations in the collection.
		/// </summary>
		internal int Count
		{
			get
			{
				return rows.Count;
			}
		}

		
		/// <summary>
		/// Gets the information at the specified index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		internal ChildGridLayoutRow this[int index]
		{
			get
			{
				return ((ChildGridLayoutRow)(rows[index]));
			}
		}

		/// <summary>
		/// Adds a new information to the collection.
		/// </summary>
		internal void Add(ChildGridLayoutRow row)
		{
			rows.Add(row);
		}

		/// <summary>
		/// Insert a new information at the first position of the collection
		/// </summary>
		internal void InsertFirst(ChildGridLayoutRow row)
		{
			this.Insert(0, row);
		}
		
		/// <summary>
		/// Insert a new information at the specified position of the collection
		/// </summary>
		internal void Insert(int index, ChildGridLayoutRow row)
		{
			rows.Insert(index, row);
		}	

		/// <summary>
		/// Clears all information in the collection.
		/// </summary>
		internal void Clear()
		{
			// Each row's child grid is disposed before the list is emptied, so clearing also
			// releases those child controls.
			foreach(ChildGridLayoutRow row in rows)
			{
				row.DisposeChildGrid();
			}
			rows.Clear();
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return rows.GetEnumerator();
		}
		
		internal int FirstRowIndex
		{
			get
			{
				return firstRowIndex;
			}
			set
			{
				firstRowIndex = value;
			}
		}
		#endregion
	}
	
	/// <summary>
	/// A layout row that can host a nested GridEX; topOffset is a strip at the top of the row that
	/// content bounds exclude.
	/// </summary>
	internal class ChildGridLayoutRow  : LayoutElement
	{
		#region Members
		internal System.Collections.ArrayList items;
		internal GridEXTable table;
		internal int topOffset;
		internal int indent;
		internal System.Drawing.Size size;
		internal LayoutRowType rowType;
		internal System.Drawing.Point location;
		internal GridEXRow row;
		private GridEX childGrid;
		internal LayoutItem activeItem = null;
		#endregion

		#region Constructors
		
        /// <param name="rowType"></param>
        /// <param name="table"></param>
		internal ChildGridLayoutRow(LayoutRowType rowType, GridEXTable table)
		{
			this.rowType = rowType;
			this.table = table;
			items = new System.Collections.ArrayList();
		}
		#endregion		

		#region Properties
		public GridEXTable Table
		{
			get
			{
				return table;
			}
		}

		/// <summary>
		/// [Read Only] Gets the position of the associated row, or -1 when there is none.
		/// </summary>
		public int RowPosition
		{
			get
			{
				if (row != null)
				{
					return row.Position;
				}
				return -1;
			}
		}
		
		/// <summary>
		/// [Read Only] Gets the associated GridEXRow instance.
		/// </summary>
		/// <remarks>
		/// Accessing the property GridEXRow for data row returns a reference to a GridEXRow instance.
		/// Accessing the property GridEXRow for a special row (column header, new record,..) returns null.
		/// </remarks>
		public GridEXRow GridEXRow
		{
			get
			{
				return row;
			}
		}	
		#endregion

		#region Methods
		internal System.Drawing.Rectangle GetBounds()
		{
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(this.location, new System.Drawing.Size(this.size.Width, this.size.Height));
			return bounds;
		}

		internal System.Drawing.Rectangle GetContentBounds()
		{
			// Bounds below the topOffset strip: location (10,100), size 200 by 80 and topOffset 20
			// give (10,120,200,60).
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(this.location.X, this.location.Y + this.topOffset, this.size.Width, this.size.Height - this.topOffset);
			return bounds;
		}

		public System.Drawing.Rectangle GetItemRect(System.Drawing.Rectangle rect)
		{
			// Converts a rectangle given relative to the row into grid coordinates by adding the
			// row's location.
			rect.Offset(location);
			return rect;
		}
		
		internal int Height
		{
			get
			{
				return this.size.Height;
			}
		}

		internal int Width
		{
			get
			{
				return this.size.Width;
			}
			set
			{
				this.size.Width = value;
			}
		}
		#endregion

		public GridEX ChildGrid
		{
			get
			{
				return childGrid;
			}
			set
			{
				if (value != childGrid)
				{
					childGrid = value;
					if (childGrid != null)
					{
						// A newly assigned child grid starts hidden and is added to the controls
						// of the table's GridEX when both the table and GridEX exist; the previous
						// grid is neither removed nor disposed here.
						childGrid.Visible = false;
						if (this.table != null)
						{
							GridEX gridEx = this.table.GridEX;
							if (gridEx != null)
								gridEx.Controls.Add(childGrid);
						}
					}
				}
			}
		}

		public void DisposeChildGrid()
		{
			if (childGrid != null)
			{
				// After disposal the reference is cleared, so repeated calls do nothing.
				childGrid.Dispose();
				childGrid = null;
			}
		}
	}
	
	/// <summary>
	/// Ordered list of layout rows; Arrange assigns their vertical positions and computes
	/// TotalHeight and VisibleRowCount.
	/// </summary>
	internal class LayoutRowCollection  : System.Collections.IEnumerable
	{

		#region Members
		private System.Collections.ArrayList rows;
		private int totalHeight;
		private int visibleRowCount;
		#endregion		

		#region Constructors

		internal LayoutRowCollection()
		{
			rows = new System.Collections.ArrayList();
		}

		#endregion

		#region Methods
		
		/// <summary>
		/// Gets the number of informations in the collection.
		/// </summary>
		internal int Count
		{
			get
			{
				return rows.Count;
			}
		}

		/// <summary>
		/// Gets the information at the specified index.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Item")]
		internal LayoutRow this[int index]
		{
			get
			{
				return ((LayoutRow)(rows[index]));
			}
		}

		/// <summary>
		/// Adds a new information to the collection.
		/// </summary>
		internal void Add(LayoutRow row)
		{
			rows.Add(row);
		}

		/// <summary>
		/// Insert a new information at the first position of the collection
		/// </summary>
		internal void InsertFirst(LayoutRow row)
		{
			this.Insert(0, row);
		}
		
		/// <summary>
		/// Insert a new information at the specified position of the collection
		/// </summary>
		internal void Insert(int index, LayoutRow row)
		{
			rows.Insert(index, row);
		}	

		/// <summary>
		/// Clears all information in the collection.
		/// </summary>
		internal void Clear()
		{
			foreach(LayoutRow layoutRow in this)
			{
				foreach(LayoutItem layoutItem in layoutRow.items)
				{
					// Each item's content is cleared before the item lists and the row list are
					// emptied.
					layoutItem.SetContent((LayoutItemContent)null);
				}
				layoutRow.items.Clear();				
			}
			rows.Clear();
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			return rows.GetEnumerator();
		}
		
		internal int TotalHeight
		{
			get
			{
				return totalHeight;
			}
		}

		internal void Arrange(int top, int clientHeight)
		{
			// Stacks rows from top, giving each its Y and summing heights. It counts rows other
			// than EmptyRow, Space and ColumnHeader whose running total stays below clientHeight.
			// For example, with clientHeight 50 and rows header 20, data 20 and data 20, the
			// totals are 20, 40 and 60, so only the first data row counts.
			int num = top;
			int num2 = 0;
			totalHeight = 0;
			foreach (LayoutRow layoutRow in rows)
			{
				layoutRow.location.Y = num;
				num = num + layoutRow.height;
				totalHeight = totalHeight + layoutRow.height;
				// The running total includes rows that are not counted, so header and space
				// heights still use up the client height.
				if (layoutRow.rowType != LayoutRowType.EmptyRow && layoutRow.rowType != LayoutRowType.Space && layoutRow.rowType != LayoutRowType.ColumnHeader && totalHeight < clientHeight)
				{
					num2++;
				}
			}
			visibleRowCount = num2;
		}
		
		internal int VisibleRowCount
		{
			get
			{
				return visibleRowCount;
			}
		}
		#endregion
	}
	
	internal class LayoutRow : LayoutElement
	{
		#region Members
		internal System.Collections.ArrayList items = null;
		internal GridEXTable table;
		internal int height;
		internal int extraHeight;
		internal int columnStart;
		internal int columnEnd;
		/// <summary>
		/// Stays -1 unless set; RowIndex returns it for EmptyRow rows.
		/// </summary>
		internal int emptyRowIndex;
		internal LayoutRowType rowType;
		internal System.Drawing.Point location;
		internal GridEXRow row;
		#endregion

		#region Constructors
		
        /// <param name="rowType"></param>
        /// <param name="table"></param>
		internal LayoutRow(LayoutRowType rowType, GridEXTable table)
		{
			this.rowType = rowType;
			emptyRowIndex = -1;
			this.table = table;
			items = new System.Collections.ArrayList();
		}
		#endregion		

		#region Properties
		public GridEXTable Table
		{
			get
			{
				return table;
			}
		}

		internal int RowIndex
		{
			get
			{
				if (rowType == LayoutRowType.EmptyRow)
				{
					return emptyRowIndex;
				}
				// Any exception while reading the row info, such as a null row, makes RowIndex
				// return 0.
				try
				{
					return this.row.GetRowInfo().Index;
				}
				catch
				{
				}
				return 0;
			}
		}
		
		/// <summary>
		/// [Read Only] Gets the associated GridEXRow instance.
		/// </summary>
		/// <remarks>
		/// Accessing the property GridEXRow for data row returns a reference to a GridEXRow instance.
		/// Accessing the property GridEXRow for a special row (column header, new record,..) returns null.
		/// </remarks>
		public GridEXRow GridEXRow
		{
			get
			{
				return row;
			}
		}	
		#endregion

		#region Methods
		public System.Drawing.Rectangle GetItemRect(System.Drawing.Rectangle rect)
		{
			rect.Offset(location);
			return rect;
		}

		public LayoutItem GetCell(GridEXColumn column)
		{
			foreach(LayoutItem layoutItem in items)
			{
                // Matches only plain data cells; GetAnyCell also accepts filter, group total and
                // total row cells.
                if (layoutItem.itemType == LayoutItemType.Cell && layoutItem.column == column)
				{
					return layoutItem;
				}
			}
			return null;
		}

		public LayoutItem GetAnyCell(GridEXColumn column)
		{
			foreach(LayoutItem layoutItem in items)
			{
				if (layoutItem.column == column && (layoutItem.itemType == LayoutItemType.Cell || layoutItem.itemType == LayoutItemType.FilterRowCell || layoutItem.itemType == LayoutItemType.GroupTotalCell || layoutItem.itemType == LayoutItemType.TotalRowCell))
				{
					return layoutItem;
				}
			}
			return null;
		}

		internal System.Drawing.Rectangle GetCellsBounds()
		{
			// Builds the union of the bounds of cell-like items, each in row coordinates. For
			// items (0,0,50,20) and (50,0,40,20), left 0, right 90, top 0 and bottom 20 give width
			// 89 and height 20, which are then offset by location. With no matching items all four
			// stay -1.
			int num = -1;
			int num1 = -1;
			int top = -1;
			int num2 = -1;
			foreach(LayoutItem layoutItem in this.items)
			{
				switch(layoutItem.itemType) 
				{
				case LayoutItemType.Cell:
				case LayoutItemType.PreviewRow:
				case LayoutItemType.TotalRowCell:
				case LayoutItemType.GroupHeaderRow:
				case LayoutItemType.GroupTotalCell:
				case LayoutItemType.GroupExpandBox:
				case LayoutItemType.FilterRowCell:
					{
						if (top > layoutItem.bounds.Top || top == -1)
						{
							top = layoutItem.bounds.Top;
						}
						if (num > layoutItem.bounds.Left || num == -1)
						{
							num = layoutItem.bounds.Left;
						}
						if (num1 < layoutItem.bounds.Right)
						{
							num1 = layoutItem.bounds.Right;
						}
						if (num2 < layoutItem.bounds.Bottom || num2 == -1)
						{
							num2 = layoutItem.bounds.Bottom;
						}
						break;
					}
				case LayoutItemType.GroupByBoxInfo:
				case LayoutItemType.GroupByBoxHeader:
				case LayoutItemType.ColumnHeader:
				case LayoutItemType.RowHeader:
				case LayoutItemType.ExpandBox:
					{
						break;
					}
				default:
					{
						break;
					}
				}
			}
			// The width is one pixel less than the span from left to right.
			System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(num, top, num1 - num - 1, num2 - top);
			return GetItemRect(bounds);
		}

		
		internal int GetFrozenRight(int columnIndex)
		{
			// Finds the rightmost edge of the leading row-header, expand, indent and connector
			// items and of cells or headers whose displayIndex is before columnIndex; with none it
			// returns -1 plus location.X.
			int num = -1;
			foreach(LayoutItem layoutItem in this.items)
			{
				switch(layoutItem.itemType) 
				{
				case LayoutItemType.RowHeader:
				case LayoutItemType.ExpandBox:
				case LayoutItemType.GroupIndent:
				case LayoutItemType.Connector:
					{
						if (num < layoutItem.bounds.Right)
						{
							num = layoutItem.bounds.Right;
						}
						break;
					}
				case LayoutItemType.Cell:
				case LayoutItemType.ColumnHeader:
					{
						if (layoutItem.column.displayIndex < columnIndex && num < layoutItem.bounds.Right)
						{
							num = layoutItem.bounds.Right;
						}
						break;
					}

				case LayoutItemType.TotalRowCell:
					break;
				case LayoutItemType.GroupHeaderRow:
					break;
				case LayoutItemType.GroupTotalCell:
					break;
				case LayoutItemType.GroupExpandBox:
					break;
				}
			}
			return num + this.location.X;
		}

		
		public void Release()
		{
			// Drops the references to the row and table and releases every item; items is null
			// afterwards, so methods that iterate items cannot be used on a released row.
			row = null;
			table = null;
			if (items != null)
			{
				foreach(LayoutItem layoutItem in items)
				{
					layoutItem.Release();
				}
				items.Clear();
				items = null;
			}
		}
		#endregion
	}
}
#endregion
}
