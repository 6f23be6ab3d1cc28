/*
 * Replaces a form's standard window frame with a custom-drawn one by attaching to the form's
 * handle as a NativeWindow and painting the caption, side borders, bottom edge and caption buttons
 * itself. The constructor hooks the form's control and location events and fixes the border width
 * (at least 4) and caption height (at least 26). CreateBuffers slices the window into caption,
 * bottom, left and right off-screen buffers and paints each through PaintFormBorder or
 * PaintStatusBarFrame; PaintNonClientArea then copies them to the window DC. ResetNonClientArea,
 * PaintCaptionButtons and DisposeBuffers discard the buffers so the next paint rebuilds them from
 * the current size, active state and button states. When composition is off, UpdateRegion and
 * OnFormLocationChanged clip the form to the rounded outline built by CreateRoundedPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;


namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Non Client Area Handler for <see cref="Form"/>.
	/// </summary>
	internal class NonClientAreaHandler : NativeWindow
	{
		/// <summary>
		/// Taken from the form's WindowState in the constructor; while true, the region code clears
		/// the form's Region even when WindowState no longer reports Maximized.
		/// </summary>
		internal bool maximized ;
		protected Form form ;
		/// <summary>
		/// Read through GetBorderWidth, which overrides it with 4 for minimized MDI children; the
		/// constructor keeps it at 4 or more.
		/// </summary>
		private int borderWidth ;
		protected Ribbon ribbon ;
		protected OfficeFormAdorner adorner ;
		/// <summary>
		/// Height of the caption band without the top border; CreateBuffers and the border painters
		/// add GetTopBorderHeight to it to get the full caption strip.
		/// </summary>
		protected int captionHeight ;
		/// <summary>
		/// Filled in by ApplyComposition and passed by reference to TrackMouseEvent.
		/// </summary>
		private Win32NativeMethods.TRACKMOUSEEVENT compositionData ;
		/// <summary>
		/// Holds the result of the TrackMouseEvent call; while true ApplyComposition does nothing,
		/// and ResetComposition clears it so the next call runs again.
		/// </summary>
		private bool compositionApplied ;
		/// <summary>
		/// Normally changed through SetActive, which repaints; PaintStatusBarFrame writes it
		/// directly because it already runs during painting.
		/// </summary>
		private bool active ;
		/// <summary>
		/// At most one hot and one pushed button at a time; SetHotButton and SetPushedButton keep
		/// the ButtonArea flags in step with these fields.
		/// </summary>
		private ButtonArea hotButton ;
		private ButtonArea pushedButton ;
		/// <summary>
		/// The four buffers stay null until CreateBuffers allocates them and are disposed and
		/// nulled together by DisposeBuffers.
		/// </summary>
		internal BufferedGraphics captionBuffer ;
		internal BufferedGraphics leftBuffer ;
		internal BufferedGraphics rightBuffer ;
		internal BufferedGraphics bottomBuffer ;
		internal Font captionFont ;
		/// <summary>
		/// Set at the end of CreateBuffers and cleared by DisposeBuffers; while true CreateBuffers
		/// returns at once, so a cached frame image lives until something disposes the buffers.
		/// </summary>
		internal bool buffersCreated ;
		internal RibbonTitleBar	renderer;
		internal ButtonArea closeButton ;
		internal ButtonArea maximizeButton ;
		internal ButtonArea minimizeButton ;
		internal ButtonArea helpButton ;
		internal RibbonStatusBar statusBar ;
		/// <summary>
		/// When true, CreateBuffers skips the fallback that takes an MDI child's active state from
		/// ContainsFocus.
		/// </summary>
		internal bool ignoreMdiActivation ;
		internal FormBorderStyle savedBorderStyle ;
		/// <summary>
		/// True only while AddOffsetHeight assigns the form's Size.
		/// </summary>
		internal bool adjustingSize ;
		internal bool customPaintEnabled = true;
		/// <summary>
		/// Diameter of every corner arc, both in the painted frame and in the clipping region;
		/// static, so shared by all handlers.
		/// </summary>
		internal static int cornerSize = 7 ;
		private System.Windows.Forms.AccessibleObject accessibleObject ;
		/// <summary>
		/// Raw status bar flag written by FindStatusBar; the HasStatusBar property also requires
		/// the Office2007 style before reporting it.
		/// </summary>
		private bool hasStatusBar ;

		/// <summary>
		/// Initializes a new instance of the <see cref="NonClientAreaHandler"/> class.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="ribbon">The ribbon.</param>
		public NonClientAreaHandler(Form form, Ribbon ribbon)
		{
			// Stores the form and ribbon, hooks the three form events that Dispose later unhooks,
			// and derives the frame metrics before taking over the form's messages.
			this.form = form;
            this.ribbon = ribbon;
            this.maximized = (form.WindowState == FormWindowState.Maximized);
			// Adding or removing any control reruns FindStatusBar, so the docked status bar is
			// tracked without the form having to report it.
			this.form.ControlAdded += new ControlEventHandler(this.OnControlAdded);
			this.form.ControlRemoved += new ControlEventHandler(this.OnControlRemoved);
			this.form.LocationChanged += new EventHandler(this.OnFormLocationChanged);
            if (this.ribbon != null)
            {
                // The renderer is the ribbon's title bar; with no ribbon it stays null.
                this.renderer = this.ribbon.titleBar;
            }
            // Starts from the system frame border width and raises it to 4, since the border
            // painters draw at least four one-pixel bands per side.
            this.SetBorderWidth(RibbonUtilities.SystemFrameBorderSize.Width);
            if (this.GetBorderWidth() < 4)
            {
                this.SetBorderWidth(4);
            }
            this.captionHeight = SystemInformation.CaptionHeight;
            // Tool windows use the smaller system tool-window caption height.
            if (form.FormBorderStyle == FormBorderStyle.FixedToolWindow || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
            {
                this.captionHeight = SystemInformation.ToolWindowCaptionHeight;
            }
            // Minimum caption height of 26: a system caption of 23 becomes 26, while 30 stays 30.
            if (this.captionHeight < 0x1a)
            {
                this.captionHeight = 0x1a;
            }
            // Attaching comes last so every message for the form's handle reaches this
            // NativeWindow with the fields already set; reading Handle creates the handle if the
            // form has none yet.
            base.AssignHandle(form.Handle);
		}

		internal bool IsMinimized()
		{
			// Only top-level forms count; a minimized MDI child still gets a frame (border 4,
			// bottom height 1) instead of being skipped by CreateBuffers.
			return (((this.form != null) && (this.form.WindowState == FormWindowState.Minimized)) && !this.form.IsMdiChild);
		}

		/// <summary>
		/// Gets the width of the form border.
		/// </summary>
		/// <value>The width of the form border.</value>
		protected internal int GetBorderWidth()
		{
			// A minimized MDI child always reports 4, whatever width was stored.
			if (((this.form != null) && this.form.IsMdiChild) &&
                (this.form.WindowState == FormWindowState.Minimized))
			{
				return 4;
			}
			return this.borderWidth;
		}

		/// <summary>
		/// Sets the width of the form border.
		/// </summary>
		/// <param name="value">Border width.</param>
		protected internal void SetBorderWidth(int value)
		{
			// No clamping happens here; the minimum of 4 is applied only by the constructor.
			this.borderWidth = value;
		}

		internal void OnFormLocationChanged(object sender, EventArgs e)
		{
			// Region clipping applies only without desktop composition and only to forms that have
			// a border.
			if ((((this.ribbon == null) || !this.ribbon.IsCompositionEnabled) && (this.form.FormBorderStyle != FormBorderStyle.None)))
			{
				// Only a restored window gets the rounded region; a minimized top-level form keeps
				// whatever region it had.
				if ((this.form.WindowState != FormWindowState.Maximized) && !this.maximized)
				{
					if (!this.IsMinimized())
					{
						// The region is in window coordinates, so the bounds are moved to the
						// origin; for an 800 by 600 form this gives a path from (0,0) to
						// (800,600).
						Rectangle rect = this.form.Bounds;
						rect.X = 0;
						rect.Y = 0;
						GraphicsPath path = this.CreateRoundedPath(rect);
						this.form.Region = new Region(path);
						// The path is only needed to build the Region, so it is disposed right
						// after.
						path.Dispose();
					}
				}
				else
				{
					// A maximized window gets no region, so its square edges are not clipped.
					this.form.Region = null;
				}
			}
		}

		internal void UpdateRegion(object sender, EventArgs e)
		{
            // The accessible name follows the same maximized test the region code uses: "Restore"
            // when maximized, "Maximize" otherwise.
            if (this.maximizeButton != null)
            {
                this.maximizeButton.AccessibleName = ((this.maximized || (this.form.WindowState == FormWindowState.Maximized)) ? "Restore" : "Maximize");
            }
			// Same clipping rules as OnFormLocationChanged, with one extra case for minimized MDI
			// children.
			if ((((this.ribbon == null) || !this.ribbon.IsCompositionEnabled) && (this.form.FormBorderStyle != FormBorderStyle.None)))
			{
				// MDI children
				if ((this.form.WindowState != FormWindowState.Maximized) && !this.maximized)
				{
					if (!this.IsMinimized())
					{
						// Draw rounded region
						Rectangle rect = this.form.Bounds;
						rect.X = 0;
						rect.Y = 0;
						GraphicsPath path = this.CreateRoundedPath(rect);
						this.form.Region = new Region(path);
						path.Dispose();
					}
                    else if (this.form.IsMdiChild)
                    {
                        // A minimized MDI child loses its rounded region, while a minimized
                        // top-level form keeps its region unchanged.
                        this.form.Region = null;
                    }
				}
				else
				{
					this.form.Region = null;
				}
			}
		}

		/// <summary>
		/// Gets the associated ribbon.
		/// </summary>
		/// <value>The ribbon.</value>
		public Ribbon GetRibbon()
		{
			return this.ribbon;
		}

        /// <summary>
        /// Gets the text associated with the document.
        /// </summary>
        /// <value>The text associated with the document.</value>
        /// <remarks>
        /// The base implementation returns the document name of the associated ribbon, followed by
        /// a separator when the ribbon also has an application name.
        /// </remarks>
        public virtual string DocumentText
        {
            get
            {
                // With DocumentName "Doc1" and ApplicationName "Editor" this returns "Doc1 - "; an
                // empty document name or an empty application name yields no separator, and with
                // no ribbon the text is empty.
                string str = "";
                if (this.ribbon != null)
                {
                    str = this.ribbon.DocumentName;
                    if ((str.Length > 0) && (this.ribbon.ApplicationName.Length > 0))
                    {
                        str = str + " - ";
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Gets the text associated with the application.
        /// </summary>
        /// <value>The text associated with the application.</value>
        /// <remarks>
        /// The base implementation returns the application name of the associated ribbon.
        /// </remarks>
		public virtual string ApplicationText
		{
			get
			{
				// Empty when there is no ribbon.
				string s = "";
				if (this.ribbon != null)
				{
					s = this.ribbon.ApplicationName;
				}
				return s;
			}
		}

		/// <summary>
		/// Gets the associated form.
		/// </summary>
		/// <value>The associated form.</value>
		public Form GetForm()
		{
			return this.form;
		}

		/// <summary>
		/// Resizes the form so the area inside the custom frame matches the client area a standard
		/// frame would give. The standard side uses the system caption and frame sizes; the custom
		/// side uses GetBottomHeight, GetTopBorderHeight and GetBorderWidth.
		/// </summary>
		internal virtual void AddOffsetHeight()
		{
			int captionSize = SystemInformation.CaptionHeight;
			if ((this.form.FormBorderStyle == FormBorderStyle.FixedToolWindow) || (this.form.FormBorderStyle == FormBorderStyle.SizableToolWindow))
			{
				captionSize = SystemInformation.ToolWindowCaptionHeight;
			}
			Size size = RibbonUtilities.SystemFrameBorderSize;
			if (((FormBorderStyle.FixedDialog == this.form.FormBorderStyle) || (FormBorderStyle.FixedToolWindow == this.form.FormBorderStyle)) || ((FormBorderStyle.FixedSingle == this.form.FormBorderStyle) || (FormBorderStyle.Fixed3D == this.form.FormBorderStyle)))
			{
				size = SystemInformation.FixedFrameBorderSize;
			}
			int height = captionSize;
			int topBorder = this.GetTopBorderHeight();
			// For a caption smaller than 26 the top border shrinks by the difference, never below
			// 0; with caption 23 and top border 4 it becomes 1. The standard height below still
			// uses the original caption height.
			if (captionSize < 0x1a)
			{
				topBorder -= 0x1a - captionSize;
				captionSize = 0x1a;
				topBorder = Math.Max(0, topBorder);
			}
			// Example: height 500, caption 23, frame 4 by 4, no status bar, border 4. Standard is
			// 500 - 23 - 8 = 469, custom is 500 - 4 - 1 = 495, so the height shrinks by 26 to 474.
			// The widths match (800 - 8 on both sides), so the width is unchanged.
			int standardClientHeight = (this.form.Height - height) - (size.Height * 2);
			int customClientHeight = (this.form.Height - this.GetBottomHeight()) - topBorder;
			int standardClientWidth = this.form.Width - (size.Width * 2);
			int customClientWidth = this.form.Width - (this.GetBorderWidth() * 2);
			int newHeight = this.form.Height;
			int newWidth = this.form.Width;
			if (standardClientHeight != customClientHeight)
			{
				int heightDelta = standardClientHeight - customClientHeight;
				newHeight += heightDelta;
			}
			if (standardClientWidth != customClientWidth)
			{
				int widthDelta = standardClientWidth - customClientWidth;
				newWidth += widthDelta;
			}
			// The flag is true only for the duration of this Size assignment.
			this.adjustingSize = true;
			this.form.Size = new Size(newWidth, newHeight);
			this.adjustingSize = false;
		}

		private void OnControlRemoved(object sender, ControlEventArgs e)
		{
			this.FindStatusBar();
		}

		private void OnControlAdded(object sender, ControlEventArgs e)
		{
			this.FindStatusBar();
		}

        /// <summary>
        /// Detaches from the previous status bar before searching, so handlers never pile up on one
        /// bar, and attaches to the new one afterwards.
        /// </summary>
        internal void FindStatusBar()
        {
            if (this.statusBar != null)
            {
                this.statusBar.VisibleChanged -= new EventHandler(this.OnStatusBarVisibleChanged);
                this.statusBar.d(new EventHandler(this.OnStatusBarChanged));
                this.statusBar.a((NonClientAreaHandler)null);
            }
            this.statusBar = null;
            if (this.form != null)
            {
                foreach (System.Windows.Forms.Control control in this.form.Controls)
                {
                    // The first RibbonStatusBar docked to the bottom, in Controls order, wins;
                    // later matches are ignored.
                    if (((control.Dock == DockStyle.Bottom) && (control is RibbonStatusBar)))
                    {
                        this.statusBar = (RibbonStatusBar)control;
                        break;
                    }
                }
            }
            if (this.statusBar != null)
            {
                this.statusBar.VisibleChanged += new EventHandler(this.OnStatusBarVisibleChanged);
                this.statusBar.c(new EventHandler(this.OnStatusBarChanged));
                this.statusBar.a(this);
            }
            // The HasStatusBar setter acts only on a change, so a rescan that finds the same
            // visible bar does not rebuild the frame.
            this.HasStatusBar = ((this.statusBar != null) && this.statusBar.Visible);
        }

        private void OnStatusBarVisibleChanged(object sender, EventArgs e)
        {
            // Rescanning on visibility changes keeps HasStatusBar in step with the bar's Visible
            // property.
            this.FindStatusBar();
        }

        private void OnStatusBarChanged(object sender, EventArgs e)
        {
        }

        internal bool IsActive()
        {
            return this.active;
        }

        /// <summary>
        /// No-op when the state is unchanged. The repaint is skipped when either the ribbon or the
        /// adorner reports design mode, but the ribbon is invalidated in every case.
        /// </summary>
        internal void SetActive(bool value)
        {
            if (this.active != value)
            {
                this.active = value;
                if (((this.ribbon != null) && !this.ribbon.IsInDesignMode) || ((this.adorner != null) && !this.adorner.IsDesignMode))
                {
                    this.Refresh(true);
                }
                if (this.ribbon != null)
                {
                    this.ribbon.Invalidate();
                }	
            }
        }

        internal AccessibleObject GetAccessibilityObject()
        {
            // Created on first request; the same object is returned afterwards.
            if (this.accessibleObject == null)
            {
                this.accessibleObject = new NonClientAreaAccessibleObject(this);
            }
            return this.accessibleObject;
        }

        internal RibbonStatusBar GetStatusBar()
        {
            return this.statusBar;
        }

        /// <summary>
        /// Height of the bottom frame strip: 1 for a minimized MDI child, 2 when a status bar is
        /// shown in Office2007 style on a bordered form, otherwise the border width (8 gives 8).
        /// </summary>
        internal int GetBottomHeight()
        {
            if (((this.form != null) && this.form.IsMdiChild) &&
                (this.form.WindowState == FormWindowState.Minimized))
            {
                return 1;
            }
            if (this.HasStatusBar && this.form.FormBorderStyle != FormBorderStyle.None)
            {
                return 2;
            }
            return this.GetBorderWidth();
        }

        /// <summary>
        /// A border wider than 4 is cut to 4 at the top unless the form is a maximized top-level
        /// window; border 8 restored gives 4, maximized gives 8, and border 4 always gives 4.
        /// </summary>
        internal int GetTopBorderHeight()
        {
            if (this.GetBorderWidth() > 4)
            {
                if ((this.form.WindowState != FormWindowState.Maximized) || this.form.IsMdiChild)
                {
                    return 4;
                }
            }
            return this.GetBorderWidth();
        }

        /// <summary>
        /// When overridden in a derived class, gets the associated <see cref="RibbonColors"/> instance.
        /// </summary>
        /// <value>The color scheme used to paint the non-client area.</value>
        /// <remarks>
        /// The base implementation returns <b>null</b>.
        /// </remarks>
        public virtual RibbonColors ColorScheme
        {
            // The painting methods read colors from this scheme, so a subclass must return a
            // scheme before any frame painting runs.
            get { return null; }
        }

		/// <summary>
		/// Gets a value indicating whether the form has HELP button.
		/// </summary>
		/// <value>
		/// <b>true</b> if the form has HELP button; otherwise, <b>false</b>.
		/// </value>
		/// <remarks>
		/// Returns false if the form has the MinimizeBox or the MaximizeBox property set to true.
		/// </remarks>
		internal bool HasHelpButton()
		{
			// A form without a handler-assigned form reports no help button.
			if (this.form != null)
			{
				if (!this.form.HelpButton)
				{
					return false;
				}
				if (this.form.MinimizeBox || this.form.MaximizeBox)
				{
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets a value indicating whether the form has more buttons than the HELP button.
		/// </summary>
		/// <value>
		/// <b>true</b> if the form has more buttons than the HELP button; otherwise, <b>false</b>.
		/// </value>
		internal bool HasSizingButtons()
		{
			if (this.form != null)
			{
				// Returns false when there is no control box, when neither minimize nor maximize
				// is enabled, and for borderless or tool-window styles.
				if (!this.form.ControlBox)
				{
					return false;
				}
				if ((!form.MinimizeBox && !form.MaximizeBox))
				{
					return false;
				}
				switch (this.form.FormBorderStyle)
				{
					case FormBorderStyle.None:
					case FormBorderStyle.FixedToolWindow:
					case FormBorderStyle.SizableToolWindow:
						return false;
				}
				return true;
			}
			return true;
		}

		/// <summary>
		/// Gets a value indicating whether the form has Close button.
		/// </summary>
		/// <value>
		/// <b>true</b> if the form has a Close button; otherwise, <b>false</b>.
		/// </value>
		internal bool HasCloseButton()
		{
			// Reads the form without a null check, so the form must be set.
			return this.form.ControlBox;
		}

		/// <summary>
		/// Empty here; derived handlers can override it.
		/// </summary>
		internal virtual void InitializeDefaults()
		{
		}

		internal ButtonArea GetHotButton()
		{
			return this.hotButton;
		}

		/// <summary>
		/// Clears the old button's hot flag and repaints, then marks the new one and repaints
		/// again; passing the current button changes nothing, and null only clears.
		/// </summary>
		internal void SetHotButton(ButtonArea button)
		{
			if (this.hotButton != button)
			{
				if (this.hotButton != null)
				{
					this.hotButton.Hot = false;
				}
				if (this.hotButton != null)
				{
					this.PaintCaptionButtons(this.hotButton);
				}
				this.hotButton = button;
				if (this.hotButton != null)
				{
					this.hotButton.Hot = true;
				}
				if (this.hotButton != null)
				{
					this.PaintCaptionButtons(this.hotButton);
				}
			}
		}

		internal ButtonArea GetPushedButton()
		{
			return this.pushedButton;
		}

		/// <summary>
		/// Same pattern as SetHotButton, but pushing a button first clears whichever button is hot,
		/// so the pushed state is drawn without a lingering hot state.
		/// </summary>
		internal void SetPushedButton(ButtonArea button)
		{
			if (this.pushedButton != button)
			{
				if (this.pushedButton != null)
				{
					this.pushedButton.Pushed = false;
				}
				if (this.pushedButton != null)
				{
					this.PaintCaptionButtons(this.pushedButton);
				}
				this.pushedButton = button;
				if (this.pushedButton != null)
				{
                    this.SetHotButton(null);
					this.pushedButton.Pushed = true;
				}
				if (this.pushedButton != null)
				{
					this.PaintCaptionButtons(this.pushedButton);
				}
			}
		}

        /// <summary>
        /// Reports a status bar only in the Office2007 style, even when one was found.
        /// </summary>
        internal virtual bool HasStatusBar
        {
            get
            {
                return ((this.VisualStyle == VisualStyle.Office2007) && this.hasStatusBar);
            }
            set
            {
                // A change updates the region and rebuilds the frame, since the bottom strip
                // height depends on it through GetBottomHeight.
                if (this.hasStatusBar != value)
                {
                    this.hasStatusBar = value;
                    this.UpdateRegion(null, EventArgs.Empty);
                    this.ResetNonClientArea();
                }
            }
        }
		
		/// <summary>
		/// The ribbon's style wins, then the adorner's, with Office2007 as the fallback.
		/// </summary>
		internal virtual VisualStyle VisualStyle
		{
			get
			{
				if (this.ribbon != null)
				{
					return this.ribbon.VisualStyle;
				}
				if (this.adorner != null)
				{
					return this.adorner.VisualStyle;
				}
				return VisualStyle.Office2007;
			}
		}

		/// <summary>
		/// Gets the underline rendering engine.
		/// </summary>
		protected RibbonTitleBar
			GetRenderer()
		{
			// Returns the title bar only once it has a form handle; callers must handle null.
			if (((this.ribbon != null) && (this.ribbon.titleBar.FormHandle != IntPtr.Zero)))
			{
				return this.ribbon.titleBar;
			}
			return null;
		}

		private void OnFormHandleDestroyed(object sender, EventArgs e)
		{
			// Detaches this NativeWindow from the destroyed handle.
			base.ReleaseHandle();
		}

		private void OnFormHandleCreated(object sender, EventArgs e)
		{
			// Reattaches to the form's new handle.
			base.AssignHandle(this.form.Handle);
		}

		/// <summary>
		/// Clears the region only when the form is still alive and this is its own thread, then
		/// unhooks the form events before releasing the handle.
		/// </summary>
		internal virtual void Dispose()
		{
            if (!this.form.IsDisposed && !this.form.Disposing && !this.form.InvokeRequired)
            {
                this.form.Region = null;
            }
            this.form.LocationChanged -= new EventHandler(this.OnFormLocationChanged);
            this.form.ControlAdded -= new ControlEventHandler(this.OnControlAdded);
            this.form.ControlRemoved -= new ControlEventHandler(this.OnControlRemoved);
            base.ReleaseHandle();
            if (this.statusBar != null)
            {
                this.statusBar.a((NonClientAreaHandler)null);
                this.statusBar.VisibleChanged -= new EventHandler(this.OnStatusBarVisibleChanged);
                this.statusBar.d(new EventHandler(this.OnStatusBarChanged));
                this.statusBar.a((NonClientAreaHandler)null);
            }
		}

		/// <summary>
		/// Empty here; ResetNonClientArea calls it with the form's client rectangle.
		/// </summary>
		internal virtual void SetCaptionBounds(Rectangle clientRect)
		{
		}

		/// <summary>
		/// Lets the default window procedure handle the message first, then discards and requests a
		/// redraw of the frame, and relays out the title bar when one is attached. A non-null
		/// renderer implies a ribbon, so ribbon is not null on that line.
		/// </summary>
		internal void ProcessMessage(ref Message m)
		{
			base.WndProc(ref m);
            this.ResetNonClientArea();

            if (this.GetRenderer() != null)
			{
				this.GetRenderer().InvalidateLayout();
				ribbon.Invalidate();
			}
			Refresh(false);
		}

        /// <summary>
        /// The order matters: caption bounds are set first, the stale buffers are dropped so the
        /// next CreateBuffers uses the new size, and only then is a redraw requested.
        /// </summary>
        internal void ResetNonClientArea()
        {
            this.SetCaptionBounds(this.form.ClientRectangle);
            this.DisposeBuffers();
            this.InvalidateNonClientArea();
        }

        internal virtual void InvalidateNonClientArea()
        {
            // Skipped for a missing or disposing form; any exception from the native call is
            // swallowed.
            if ((this.form != null) && !this.form.IsDisposed && !this.form.Disposing)
            {
                try
                {
                    Win32NativeMethods.RedrawWindow(this.form.Handle, System.IntPtr.Zero, System.IntPtr.Zero, 1025);
                }
                catch
                {
                }
            }
        }

        internal void UpdateFrame()
        {
            if ((this.form != null) && !this.form.IsDisposed && !this.form.Disposing)
            {
                try
                {
                    Win32NativeMethods.RedrawWindow(this.form.Handle, IntPtr.Zero, IntPtr.Zero, 0x41);
                    // The repositioning call is skipped while the ribbon or adorner is in design
                    // mode.
                    bool flag = (this.ribbon != null) && this.ribbon.IsInDesignMode;
                    if (!flag)
                    {
                        flag = (this.adorner != null) && this.adorner.IsDesignMode;
                    }
                    if (!flag)
                    {
                        Win32NativeMethods.SetWindowPos(this.form.Handle, IntPtr.Zero, 0, 0, 0, 0, (uint)(0x1 | 0x2 | 0x10 | 0x20));
                    }
                }
                catch
                {
                }
            }
        }

        internal virtual void Refresh(bool update)
        {
            // Guarded and swallowing errors like InvalidateNonClientArea; this base version
            // redraws with the same call whatever the argument.
            if ((this.form != null) && !this.form.IsDisposed && !this.form.Disposing)
            {
                try
                {
                    Win32NativeMethods.RedrawWindow(this.form.Handle, System.IntPtr.Zero, System.IntPtr.Zero, 0x441);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Converts a screen point to coordinates relative to the form's outer top-left corner, not
        /// its client area. A top-level form at (100,50) maps (130,60) to (30,10); a form with a
        /// Parent has its Location converted to screen coordinates through the parent first.
        /// </summary>
        public virtual Point PointToClient(Point screenPt)
		{
			int x;
			int y;
            Point location = this.form.Location;
			x = location.X;
			y = this.form.Location.Y;
			if (this.form.Parent != null)
			{
                Point point2 = this.form.Parent.PointToScreen(this.form.Location);
				x = point2.X;
				y = point2.Y;
			}
			return new Point(screenPt.X - x, screenPt.Y - y);
		}

		internal void ApplyComposition()
		{
			// Runs the native call once; it runs again only after ResetComposition or after a
			// failed call, since the flag holds the call's result.
			if (!this.compositionApplied)
			{
				this.compositionData = new Win32NativeMethods.TRACKMOUSEEVENT
							  {
								  dwFlags = 0x13,
                                  cbSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Win32NativeMethods.TRACKMOUSEEVENT)),
                                  hwndTrack = this.form.Handle
							  };
			    this.compositionApplied = Win32NativeMethods.TrackMouseEvent(ref this.compositionData);
			}
		}

		internal void ResetComposition()
		{
			this.compositionApplied = false;
		}

		/// <summary>
		/// Repaints the whole non-client area rather than only the given button; existing buffers
		/// are discarded first, otherwise CreateBuffers would return early and the cached image
		/// with the old button state would be copied again.
		/// </summary>
		internal virtual void PaintCaptionButtons(ButtonArea button)
		{
			if (this.captionBuffer != null)
			{
				this.DisposeBuffers();
				this.PaintNonClientArea();
			}
			else
			{
				this.PaintNonClientArea();
			}
		}

		/// <summary>
		/// Draws close, maximize, minimize and help in that order, skipping any button that is
		/// missing or not shown.
		/// </summary>
		internal void DrawCaptionButtons(Graphics g)
		{
			if ((this.closeButton != null) && this.closeButton.isShown)
			{
				this.DrawCloseButton(g);
			}
			if ((this.maximizeButton != null) && this.maximizeButton.isShown)
			{
				this.DrawMaximizeButton(g);
			}
			if ((this.minimizeButton != null) && this.minimizeButton.isShown)
			{
				this.DrawMinimizeButton(g);
			}
			if ((this.helpButton != null) && this.helpButton.isShown)
			{
				this.DrawHelpButton(g);
			}
		}

		private void DrawHelpButton(Graphics g)
		{
			// A button with no area yet is skipped.
			if ((this.helpButton.areaBounds.Width <= 0) || (this.helpButton.areaBounds.Height <= 0))
			{
				return;
			}
			// Both styles make two RibbonFormPainter calls per button, the second of which also
			// receives the form's active state.
			if (this.VisualStyle == VisualStyle.Office2007)
			{
				RibbonFormPainter.c(g, this.helpButton.areaBounds, this.ColorScheme, this.helpButton.Hot, this.helpButton.Pushed);
				RibbonFormPainter.c(g, this.helpButton.areaBounds, this.ColorScheme, this.IsActive(), this.helpButton.Hot, this.helpButton.Pushed);
				return;
			}
			RibbonFormPainter.b(g, this.helpButton.areaBounds, this.ColorScheme, this.helpButton.Hot, this.helpButton.Pushed);
			RibbonFormPainter.d(g, this.helpButton.areaBounds, this.ColorScheme, this.IsActive(), this.helpButton.Hot, this.helpButton.Pushed);
		}

		private void DrawMaximizeButton(Graphics g)
		{
			if ((this.maximizeButton.areaBounds.Width <= 0) || (this.maximizeButton.areaBounds.Height <= 0))
			{
				return;
			}
			if (this.VisualStyle == VisualStyle.Office2007)
			{
                RibbonFormPainter.c(g, this.maximizeButton.areaBounds, this.ColorScheme, this.maximizeButton.Hot, this.maximizeButton.Pushed);
                // The painter call depends on whether the form is maximized; only the
                // non-maximized call also receives the clickable flag.
                if (this.form.WindowState == FormWindowState.Maximized)
				{
					RibbonFormPainter.b(g, this.maximizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.maximizeButton.Hot, this.maximizeButton.Pushed);
				}
				else
				{
                    RibbonFormPainter.d(g, this.maximizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.maximizeButton.Hot, this.maximizeButton.Pushed, this.maximizeButton.clickable);
				}
				return;
			}
            RibbonFormPainter.b(g, this.maximizeButton.areaBounds, this.ColorScheme, this.maximizeButton.Hot, this.maximizeButton.Pushed);
            if (this.form.WindowState == FormWindowState.Maximized)
			{
				RibbonFormPainter.a(g, this.maximizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.maximizeButton.Hot, this.maximizeButton.Pushed);
			}
			else
			{
                RibbonFormPainter.c(g, this.maximizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.maximizeButton.Hot, this.maximizeButton.Pushed, this.maximizeButton.clickable);
			}
		}

		private void DrawMinimizeButton(Graphics g)
		{
			if ((this.minimizeButton.areaBounds.Width <= 0) || (this.minimizeButton.areaBounds.Height <= 0))
			{
				return;
			}
			if (this.VisualStyle == VisualStyle.Office2007)
			{
                RibbonFormPainter.c(g, this.minimizeButton.areaBounds, this.ColorScheme, this.minimizeButton.Hot, this.minimizeButton.Pushed);
                // Same pattern as the maximize button, keyed on the minimized state.
                if (this.form.WindowState == FormWindowState.Minimized)
				{
					RibbonFormPainter.b(g, this.minimizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.minimizeButton.Hot, this.minimizeButton.Pushed);
				}
				else
				{
                    RibbonFormPainter.b(g, this.minimizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.minimizeButton.Hot, this.minimizeButton.Pushed, this.minimizeButton.clickable);
				}
				return;
			}
			RibbonFormPainter.b(g, this.minimizeButton.areaBounds, this.ColorScheme, this.minimizeButton.Hot, this.minimizeButton.Pushed);
            if (this.form.WindowState == FormWindowState.Minimized)
			{
				RibbonFormPainter.a(g, this.minimizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.minimizeButton.Hot, this.minimizeButton.Pushed);
			}
			else
			{
                RibbonFormPainter.a(g, this.minimizeButton.areaBounds, this.ColorScheme, this.IsActive(), this.minimizeButton.Hot, this.minimizeButton.Pushed, this.minimizeButton.clickable);
			}
		}

		private void DrawCloseButton(Graphics g)
		{
            if ((this.closeButton.areaBounds.Width <= 0) || (this.closeButton.areaBounds.Height <= 0))
			{
				return;
			}
			// In styles other than Office2007 the close button takes a single painter call.
			if (this.VisualStyle == VisualStyle.Office2007)
			{
                RibbonFormPainter.c(g, this.closeButton.areaBounds, this.ColorScheme, this.closeButton.Hot, this.closeButton.Pushed);
                RibbonFormPainter.f(g, this.closeButton.areaBounds, this.ColorScheme, this.IsActive(), this.closeButton.Hot, this.closeButton.Pushed);
                return;
			}
            RibbonFormPainter.e(g, this.closeButton.areaBounds, this.ColorScheme, this.IsActive(), this.closeButton.Hot, this.closeButton.Pushed);
		}

		/// <summary>
		/// Empty here; CreateBuffers calls it after the caption strip's border is painted, so
		/// overrides draw on top of it in the caption buffer.
		/// </summary>
		internal virtual void DrawHeader(Graphics g)
		{
		}

		/// <summary>
		/// Resets buffersCreated as well, which is what lets the next CreateBuffers build a fresh
		/// set.
		/// </summary>
		internal void DisposeBuffers()
		{
			if (this.captionBuffer != null)
			{
				this.captionBuffer.Dispose();
				this.captionBuffer = null;
			}
			if (this.leftBuffer != null)
			{
				this.leftBuffer.Dispose();
				this.leftBuffer = null;
			}
			if (this.rightBuffer != null)
			{
				this.rightBuffer.Dispose();
				this.rightBuffer = null;
			}
			if (this.bottomBuffer != null)
			{
				this.bottomBuffer.Dispose();
				this.bottomBuffer = null;
			}
            this.buffersCreated = false;
		}

		internal virtual void CreateBuffers(IntPtr dc)
		{
			// Does nothing without a DC, when buffers already exist, or for a minimized top-level
			// form.
			if (!(!(dc != IntPtr.Zero) || buffersCreated || this.IsMinimized()))
			{
				// The active-state checks below read Form.ActiveForm under an asserted window
				// permission; the assert is reverted in the finally block whatever happens.
				UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
				uIPermission.Assert();
				try
				{
					try
					{
						if (this.ribbon != null)
						{
                            // In design mode a ribbon form always counts as active; otherwise only
                            // the current active form does.
                            this.SetActive(((ICommandHost)this.ribbon).IsInDesignMode || (this.form == Form.ActiveForm));
						}
						else if ((this.adorner != null) && this.adorner.IsDesignMode)
						{
							this.SetActive(true);
						}
						else
						{
                            this.SetActive(this.form == Form.ActiveForm);
						}
						// An MDI child that is the active child of the active parent takes its
						// state from whether it holds focus, unless ignoreMdiActivation is set.
						if ((((!this.IsActive() && !this.ignoreMdiActivation) && (Form.ActiveForm != null)) &&
                             (Form.ActiveForm.ActiveMdiChild == this.form)) &&
                            (this.form.MdiParent == Form.ActiveForm))
						{
                            this.SetActive(this.form.ContainsFocus);
						}
					}
					catch
					{
                        // If any of these checks throws, the frame is drawn as active.
                        this.SetActive(true);
					}
				}
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                Win32NativeMethods.WindowRect windowRect = new Win32NativeMethods.WindowRect();
				// The window rectangle is moved to the origin because all frame drawing uses
				// window-relative coordinates.
				Win32NativeMethods.GetWindowRect(this.Handle, ref windowRect);
				Rectangle bounds = Rectangle.FromLTRB(windowRect.Left, windowRect.Top, windowRect.Right, windowRect.Bottom);
				bounds.X = 0;
				bounds.Y = 0;
				// A zero-sized window returns before buffersCreated is set, so the next paint
				// tries again.
				if ((bounds.Width == 0) || (bounds.Height == 0))
				{
					return;
				}
				// The caption strip covers the caption plus the top border: 26 + 4 gives a
				// 30-pixel strip.
				Rectangle captionRect = new Rectangle(bounds.X, bounds.Y, bounds.Width, this.captionHeight + this.GetTopBorderHeight());
				if ((captionRect.Width > 0) && (captionRect.Height > 0))
				{
					// Each buffer is allocated for its own slice of the window, but the painters
					// receive the whole bounds; drawing in window coordinates lands in the slice,
					// and whatever lies outside it is cut off.
					this.captionBuffer = BufferedGraphicsManager.Current.Allocate(dc, captionRect);
					this.PaintFormBorder(this.captionBuffer.Graphics, true, bounds);
					this.DrawHeader(this.captionBuffer.Graphics);
				}
				// The bottom strip is the last GetBottomHeight rows: for an 800 by 600 window with
				// bottom height 4 it starts at y = 596.
				Rectangle bottomRect = new Rectangle(bounds.X, bounds.Bottom - this.GetBottomHeight(), bounds.Width, this.GetBottomHeight());
				if ((bottomRect.Width > 0) && (bottomRect.Height > 0))
				{
					this.bottomBuffer = BufferedGraphicsManager.Current.Allocate(dc, bottomRect);
					// With a status bar the bottom strip is framed by PaintStatusBarFrame instead
					// of the normal border painter.
					if (this.HasStatusBar)
					{
						this.PaintStatusBarFrame(this.bottomBuffer.Graphics, bounds);
					}
					else
					{
						this.PaintFormBorder(this.bottomBuffer.Graphics, false, bounds);
					}
					this.DrawBottomCorners(this.bottomBuffer.Graphics, bounds);
				}
                // Plain side strips are used when there is no visible status bar or in Office2010
                // style; otherwise the status bar also draws into the lower part of each side
                // strip.
                if ((this.statusBar == null) || !this.statusBar.Visible || (this.VisualStyle == VisualStyle.Office2010))
				{
					// The side strips fill the height between the caption and bottom strips: 600 -
					// 30 - 4 = 566 pixels.
					Rectangle leftRect = new Rectangle(bounds.X, captionRect.Bottom, this.GetBorderWidth(), (bounds.Height - captionRect.Height) - bottomRect.Height);
					if ((leftRect.Width > 0) && (leftRect.Height > 0))
					{
						this.leftBuffer = BufferedGraphicsManager.Current.Allocate(dc, leftRect);
						this.PaintFormBorder(this.leftBuffer.Graphics, false, bounds);
					}
					Rectangle rightRect = new Rectangle(bounds.Right - this.GetBorderWidth(), captionRect.Bottom, this.GetBorderWidth(), leftRect.Height);
					if ((rightRect.Width > 0) && (rightRect.Height > 0))
					{
						this.rightBuffer = BufferedGraphicsManager.Current.Allocate(dc, rightRect);
						this.PaintFormBorder(this.rightBuffer.Graphics, false, bounds);
					}
				}
				else
				{
					int height = statusBar.Height;
					Rectangle leftRect = new Rectangle(bounds.X, captionRect.Bottom, this.GetBorderWidth(), (bounds.Height - captionRect.Height) - bottomRect.Height);
					if ((leftRect.Width > 0) && (leftRect.Height > 0))
					{
						this.leftBuffer = BufferedGraphicsManager.Current.Allocate(dc, leftRect);
						this.PaintFormBorder(this.leftBuffer.Graphics, false, bounds);
						// The status bar's part of the left strip is its bottom rows, one pixel in
						// from the outer edge and one pixel narrower than the border.
						Rectangle leftStatusRect = new Rectangle(bounds.X + 1, leftRect.Bottom - height, this.GetBorderWidth() - 1, height);
						if ((leftStatusRect.Width > 0) && (leftStatusRect.Height > 0))
						{
                            this.statusBar.a(this.leftBuffer.Graphics, leftStatusRect, this.IsActive());
						}
					}
					Rectangle rightRect = new Rectangle(bounds.Right - this.GetBorderWidth(), captionRect.Bottom, this.GetBorderWidth(), leftRect.Height);
					if ((rightRect.Width > 0) && (rightRect.Height > 0))
					{
						this.rightBuffer = BufferedGraphicsManager.Current.Allocate(dc, rightRect);
						this.PaintFormBorder(this.rightBuffer.Graphics, false, bounds);
						Rectangle rightStatusRect = new Rectangle(bounds.Right - this.GetBorderWidth(), rightRect.Bottom - height, this.GetBorderWidth() - 1, height);
						if ((rightStatusRect.Width > 0) && (rightStatusRect.Height > 0))
						{
							this.statusBar.b(this.rightBuffer.Graphics, rightStatusRect);
						}
					}
				}
				// The bottom corner arcs reach into the side strips, so they are drawn into those
				// buffers too; bounds is always non-empty here after the earlier return.
				if ((bounds.Width > 0) && (bounds.Height > 0))
				{
					if (this.leftBuffer != null)
					{
						this.DrawBottomCorners(this.leftBuffer.Graphics, bounds);
					}
					if (this.rightBuffer != null)
					{
						this.DrawBottomCorners(this.rightBuffer.Graphics, bounds);
					}
				}
                // Set only after a full pass, so an early return leaves the next call free to
                // retry.
                this.buffersCreated = true;
			}
		}

		internal void PaintNonClientArea()
		{
            // Borderless forms get no custom frame.
            if ((this.form != null) && (this.form.FormBorderStyle == FormBorderStyle.None))
			{
				return;
			}
			if (this.Handle != IntPtr.Zero)
			{
				// Uses the whole-window DC, since the frame lies outside the client area; it is
				// handed back with the handle to Win32NativeMethods.brq in the finally block
				// whatever happens.
				IntPtr hDC = Win32NativeMethods.GetWindowDC(this.Handle);
				try
				{
					this.CreateBuffers(hDC);
					// Buffers are rendered only after a completed CreateBuffers; each one copies
					// just its own slice, so the client area is untouched.
					if (this.buffersCreated)
					{
						if (this.captionBuffer != null)
						{
							this.captionBuffer.Render(hDC);
						}
						if (this.leftBuffer != null)
						{
							this.leftBuffer.Render(hDC);
						}
						if (this.rightBuffer != null)
						{
							this.rightBuffer.Render(hDC);
						}
						if (this.bottomBuffer != null)
						{
							this.bottomBuffer.Render(hDC);
						}
					}
				}
				finally
				{
					Win32NativeMethods.brq(this.Handle, hDC);
				}
			}
		}

        internal void FillActiveCaption2010(Graphics g, Rectangle bounds)
        {
            // Leaves the top row of the caption rectangle unfilled.
            Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 1);
	        LinearGradientBrush brush = new LinearGradientBrush(rectangle, this.ColorScheme.cU, this.ColorScheme.cV, LinearGradientMode.Vertical);
	        g.FillRectangle(brush, rectangle);
	        brush.Dispose();
        }

		internal void FillActiveCaption(Graphics g, Rectangle bounds)
		{
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                this.FillActiveCaption2010(g, bounds);
                return;
            }
			// Starts with white so the rows the gradient leaves out are not left with old content.
			g.FillRectangle(Brushes.White, bounds);
			Color color = this.ColorScheme.aB;
			Color color2 = this.ColorScheme.cT;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 2);
			LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.Empty, Color.Empty, LinearGradientMode.Vertical);
			// Repeated positions make hard color steps. For a 30-pixel caption the gradient
			// rectangle is 28 high, so the steps fall near 28 x 8/72 = 3.1 and 28 x 8/27 = 8.3
			// pixels from its top.
			brush.InterpolationColors = new ColorBlend { Colors = new[] { this.ColorScheme.cU, this.ColorScheme.cV, this.ColorScheme.cW, this.ColorScheme.cX, this.ColorScheme.cY, this.ColorScheme.cZ }, Positions = new[] { 0f, (8f / 72f), (8f / 72f), (8f / 27f), (8f / 27f), 1f } };
			g.FillRectangle(brush, rectangle);
			brush.Dispose();
			Pen pen = new Pen(color2);
			// The bottom and top edge lines are drawn last so they sit over the gradient.
			g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			pen.Dispose();
			pen = new Pen(color);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
			pen.Dispose();
		}

        internal void FillInactiveCaption2010(Graphics g, Rectangle bounds)
        {
            // Same one-row inset as the active 2010 caption, with the inactive colors.
            Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 1);
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, this.ColorScheme.da, this.ColorScheme.db, LinearGradientMode.Vertical);
            g.FillRectangle(brush, rectangle);
            brush.Dispose();
        }

		internal void FillInactiveCaption(Graphics g, Rectangle bounds)
		{
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                this.FillInactiveCaption2010(g, bounds);
                return;
            }

			g.FillRectangle(Brushes.White, bounds);
			Color color = this.ColorScheme.aF;
			Color color2 = this.ColorScheme.dd;
			Rectangle rectangle = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 2);
            LinearGradientBrush brush = new LinearGradientBrush(rectangle, Color.Empty, Color.Empty,LinearGradientMode.Vertical);
			// Single hard step at 8/27 of the height, about 8.3 pixels of a 28-pixel gradient.
			brush.InterpolationColors = new ColorBlend { Colors = new[] { this.ColorScheme.da, this.ColorScheme.db, this.ColorScheme.dc, this.ColorScheme.dd }, Positions = new[] { 0f, (8f / 27f), (8f / 27f), 1f } };
			g.FillRectangle(brush, rectangle);
			brush.Dispose();
			Pen pen = new Pen(color2);
			g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			pen.Dispose();
			pen = new Pen(color);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
			pen.Dispose();
		}

        internal void PaintStatusBarFrame(Graphics g, Rectangle bounds)
        {
            // The status bar draws its own part first and the frame lines are drawn over it.
            if ((this.statusBar != null) && this.statusBar.Visible)
            {
                this.statusBar.a(g, bounds, this.GetBorderWidth());
            }

            UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
			uIPermission.Assert();
			try
			{
			 	try
				{
					if (this.ribbon != null)
					{

						// Writes the field directly instead of calling SetActive, since SetActive
						// would trigger another repaint while this one is running.
						this.active = ((ICommandHost)this.ribbon).IsInDesignMode || (this.form == Form.ActiveForm);
					}
					else
					{
                        this.active = (this.form == Form.ActiveForm);
					}
					// The active child of the active MDI parent counts as active here without the
					// focus check CreateBuffers uses.
					if ((!this.active && (Form.ActiveForm != null)) &&
					    (Form.ActiveForm.ActiveMdiChild == this.form)
					    && (this.form.MdiParent == Form.ActiveForm))
					{
						this.active = true;
					}
				}
				catch
				{
					this.active = true;
				}
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            Color color;
            if (this.IsActive())
			{
				color = this.ColorScheme.aB;
			}
			else
			{
				color = this.ColorScheme.aF;
			}
			// The inner line uses the scheme color at alpha 100 of 255, so part of what lies below
			// shows through.
			Color color2 = Color.FromArgb(100, this.ColorScheme.aC);
			Pen pen = new Pen(color);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right, bounds.Y);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
			g.DrawLine(pen, bounds.X + 1, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(pen, bounds.Right - 1, bounds.Bottom, bounds.Right - 1, bounds.Y);
			pen.Dispose();
			pen = new Pen(color2);
			g.DrawLine(pen, bounds.X + 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
			pen.Dispose();
		}

        internal virtual void PaintFormBorder2010(Graphics g, bool drawCaption, Rectangle rect)
        {
            // One pixel smaller than the bounds; used below for the inactive gradient columns
            // beside the caption.
            Rectangle rectangle = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            Rectangle rect2 = new Rectangle(rect.X, rect.Y, rect.Width, this.captionHeight + this.GetTopBorderHeight());
            if (this.VisualStyle == VisualStyle.Office2007)
		    {
			    // The caption strip loses its last row when the style reports Office2007.
			    rect2.Height -= 1;
		    }
		    Color color;
		    Color color2;
		    Color color3;
		    Pen pen = null;
		    if (this.IsActive())
		    {
			    color = this.ColorScheme.aB;
			    color2 = this.ColorScheme.aC;
			    color3 = this.ColorScheme.aD;
			    if (drawCaption)
			    {
				    this.FillActiveCaption2010(g, rect2);
			    }
		    }
		    else
		    {
			    color = this.ColorScheme.aF;
			    color2 = this.ColorScheme.aG;
			    color3 = this.ColorScheme.aH;
			    if (drawCaption)
			    {
				    this.FillInactiveCaption2010(g, rect2);
			    }
			    // An inactive frame also gets a vertical gradient pen for the side columns beside
			    // the caption.
			    Rectangle rect3 = new Rectangle(rectangle.X, rectangle.Y + 1, rectangle.Width, rectangle.Height - 1);
			    LinearGradientBrush brush = new LinearGradientBrush(rect3, this.ColorScheme.da, this.ColorScheme.db, LinearGradientMode.Vertical);
			    pen = new Pen(brush);
			    brush.Dispose();
		    }
		    Pen pen2 = new Pen(color);
		    SmoothingMode smoothingMode = g.SmoothingMode;
		    g.SmoothingMode = SmoothingMode.HighQuality;
		    Pen pen3 = new Pen(color, 3f);
		    // A 3-pixel pen with high-quality smoothing draws the top corner arcs, then the
		    // one-pixel outer outline.
		    g.DrawArc(pen3, rect.X - 1, rect.Y, cornerSize, cornerSize, 180, 90);
		    g.DrawArc(pen3, (rect.Right - cornerSize) - 1, rect.Y, cornerSize, cornerSize, 270, 90);
		    g.DrawLine(pen2, rect.X, rect.Y, rect.Right, rect.Y);
		    g.DrawLine(pen2, rect.X, rect.Y, rect.X, rect.Bottom);
		    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
		    g.DrawLine(pen2, rect.Right - 1, rect.Bottom, rect.Right - 1, rect.Y);
		    pen2.Dispose();
		    pen3.Dispose();
		    pen2 = new Pen(color2);
		    // Shrinks the bounds by one for the inner outline and restores them afterwards, so
		    // later lines use the outer bounds again.
		    rect.Inflate(-1, -1);
		    pen3 = new Pen(color2);
		    g.DrawArc(pen3, rect.X + 1, rect.Y + 1, 6, 6, 0xb4, 90);
		    g.DrawArc(pen3, (rect.Right - 6) - 2, rect.Y + 1, 6, 6, 270, 90);
		    g.DrawLine(pen2, rect.X + 3, rect.Y, rect.Right - 4, rect.Y);
		    g.DrawLine(pen2, rect.X, rect.Y + 3, rect.X, rect.Bottom);
		    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
		    g.DrawLine(pen2, rect.Right - 1, rect.Bottom, rect.Right - 1, rect.Y + 3);
		    g.SmoothingMode = smoothingMode;
		    rect.Inflate(1, 1);
		    pen2.Dispose();
		    pen2 = new Pen(color3);
		    g.DrawLine(pen2, rect.X + 2, rect.Y + 3, rect.X + 2, rect.Bottom - 3);
		    g.DrawLine(pen2, rect.Right - 3, rect.Bottom - 3, rect.Right - 3, rect.Y + 3);
		    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 3, rect.Right - 2, rect.Bottom - 3);
		    // Extra bands fill borders wider than 4: a border of 6 runs three passes (i = 0, 1,
		    // 2), each moving one pixel inward on the left, bottom and right.
		    if (this.GetBorderWidth() >= 4)
		    {
			    for (int i = 0; i <= (this.GetBorderWidth() - 4); i++)
			    {
				    g.DrawLine(pen2, (rect.X + 3) + i, rect.Y + 3, (rect.X + 3) + i, (rect.Bottom - 4) - i);
				    g.DrawLine(pen2, (rect.X + 2) + i, (rect.Bottom - 4) - i, (rect.Right - 3) - i, (rect.Bottom - 4) - i);
				    g.DrawLine(pen2, ((rect.Right - 4) - i), rect.Bottom - 4 - i, (rect.Right - 4) - i, rect.Y + 3);
			    }
		    }
		    pen2.Dispose();
		    if (pen != null)
		    {
			    // Columns 1 to border width - 1 on both sides over the caption height; with border
			    // 4 that is three columns per side.
			    for (int j = 1; j < this.GetBorderWidth(); j++)
			    {
				    g.DrawLine(pen, rectangle.X + j, rectangle.Y + this.GetBorderWidth(), rectangle.X + j, ((rectangle.Y + this.captionHeight) + this.GetBorderWidth()) - 1);
				    g.DrawLine(pen, rectangle.Right - j, rectangle.Y + this.GetBorderWidth(), rectangle.Right - j, ((rectangle.Y + this.captionHeight) + this.GetBorderWidth()) - 1);
			    }
			    pen.Dispose();
		    }
		    pen3.Dispose();
            // Caption buttons are drawn last so they sit above the frame.
            this.DrawCaptionButtons(g);
        }

        internal virtual void PaintFormBorder(Graphics g, bool drawCaption, Rectangle rect)
        {
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                this.PaintFormBorder2010(g, drawCaption, rect);
                return;
            }
            
		    // The caption strip stops one row short of its full height, leaving room for the
		    // separator line drawn below.
		    Rectangle rectangle2 = new Rectangle(rect.X, rect.Y, rect.Width, this.captionHeight + this.GetTopBorderHeight() - 1);
            // A minimized form skips the inner bottom lines.
            bool flag = this.form.WindowState == FormWindowState.Minimized;
		    Color color;
		    Color color2;
		    Color color3;
		    if (this.IsActive())
		    {
			    color = this.ColorScheme.aB;
			    color2 = this.ColorScheme.aC;
			    color3 = this.ColorScheme.aD;
			    if (drawCaption)
			    {
				    this.FillActiveCaption(g, rectangle2);
			    }
		    }
		    else
		    {
			    color = this.ColorScheme.aF;
			    color2 = this.ColorScheme.aG;
			    color3 = this.ColorScheme.aH;
			    if (drawCaption)
			    {
				    this.FillInactiveCaption(g, rectangle2);
			    }
		    }
		    // Separator line across the bottom row of the caption strip.
		    Pen pen = new Pen(this.ColorScheme.az);
		    g.DrawLine(pen, rect.X, (rect.Y + this.captionHeight) + this.GetTopBorderHeight() - 1, rect.Right, (rect.Y + this.captionHeight) + this.GetTopBorderHeight() - 1);
		    pen.Dispose();
		    Pen pen2 = new Pen(color2);
		    Pen pen3 = new Pen(color);
		    SmoothingMode smoothingMode = g.SmoothingMode;
		    g.SmoothingMode = SmoothingMode.HighQuality;
		    Pen pen4 = new Pen(color, 3f);
		    // The top corner arcs are drawn with smoothing, then the previous smoothing mode is
		    // restored before the straight outline.
		    g.DrawArc(pen4, rect.X, rect.Y, cornerSize, cornerSize, 0xb4, 90);
		    g.DrawArc(pen4, (rect.Right - cornerSize) - 1, rect.Y, cornerSize, cornerSize, 270, 90);
		    g.SmoothingMode = smoothingMode;
		    g.DrawLine(pen3, rect.X, rect.Y, rect.Right, rect.Y);
		    g.DrawLine(pen3, rect.X, rect.Y, rect.X, rect.Bottom);
		    g.DrawLine(pen3, rect.X + 1, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
		    g.DrawLine(pen3, rect.Right - 1, rect.Bottom, rect.Right - 1, rect.Y);
		    pen3.Dispose();
		    pen3 = new Pen(color2);
		    // Moves the rectangle below the caption so the inner border lines start there: caption
		    // 26 plus top border 4 shifts it down 29 pixels.
		    rect.Y += (this.captionHeight + this.GetTopBorderHeight()) - 1;
		    rect.Height -= (this.captionHeight + this.GetTopBorderHeight()) - 1;
		    g.DrawLine(pen3, rect.X + 1, rect.Y, rect.X + 1, rect.Bottom - 2);
		    g.DrawLine(pen3, rect.Right - 2, rect.Bottom - 2, rect.Right - 2, rect.Y);
		    if (!flag)
		    {
			    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 2, rect.Right - 2, rect.Bottom - 2);
		    }
		    pen3.Dispose();
		    pen3 = new Pen(color3);
		    g.DrawLine(pen3, rect.X + 2, rect.Y, rect.X + 2, rect.Bottom - 3);
		    g.DrawLine(pen3, rect.Right - 3, rect.Bottom - 3, rect.Right - 3, rect.Y);
		    if (!flag)
		    {
			    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 3, rect.Right - 2, rect.Bottom - 3);
			    g.DrawLine(pen2, rect.X + 3, rect.Y, rect.X + 3, rect.Bottom - 4);
			    g.DrawLine(pen2, rect.X + 1, rect.Bottom - 4, rect.Right - 2, rect.Bottom - 4);
			    g.DrawLine(pen2, rect.Right - 4, rect.Bottom - 4, rect.Right - 4, rect.Y);
		    }
		    // Borders wider than 4 get extra bands: border 8 runs i = 1 to 4. In Office2007 style
		    // the vertical bands switch to the second color.
		    if (this.GetBorderWidth() > 4)
		    {
				if (this.VisualStyle == VisualStyle.Office2007)
			    {
				    pen3.Dispose();
				    pen3 = new Pen(color2);
			    }
			    for (int i = 1; i <= (this.GetBorderWidth() - 4); i++)
			    {
				    g.DrawLine(pen3, (rect.X + 3) + i, rect.Y, (rect.X + 3) + i, (rect.Bottom - 4) - i);
				    g.DrawLine(pen2, (rect.X + 2) + i, (rect.Bottom - 4) - i, (rect.Right - 3) - i, (rect.Bottom - 4) - i);
				    g.DrawLine(pen3, ((rect.Right - 4) - i), rect.Bottom - 4 - i, (rect.Right - 4) - i, rect.Y);
			    }
		    }
		    // A minimized MDI child gets rounded bottom corners of size 8 drawn with the same
		    // 3-pixel pen.
		    if (((this.form != null) && this.form.IsMdiChild) && (this.form.WindowState == FormWindowState.Minimized))
		    {
				int arcSize = 8;
				g.DrawArc(pen4, rect.X, (rect.Bottom - arcSize) - 1, arcSize, arcSize, 90, 90);
				g.DrawArc(pen4, (rect.Right - arcSize) - 1, (rect.Bottom - arcSize) - 1, arcSize, arcSize, 0, 90);
		    }
		    pen4.Dispose();
		    pen3.Dispose();
		    pen2.Dispose();
            // Buttons last, over the frame.
            this.DrawCaptionButtons(g);
        }

		/// <summary>
		/// Draws both bottom corner arcs with a 3-pixel pen in the active or inactive outline
		/// color, antialiased, then restores the caller's smoothing mode.
		/// </summary>
		internal void DrawBottomCorners(Graphics g, Rectangle bounds)
		{
			Pen pen;
			if (this.IsActive())
			{
				pen = new Pen(this.ColorScheme.aB, 3f);
			}
			else
			{
				pen = new Pen(this.ColorScheme.aF, 3f);
			}
			SmoothingMode smoothingMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawArc(pen, bounds.X, (bounds.Bottom - cornerSize) - 1, cornerSize, cornerSize, 90, 90);
			g.DrawArc(pen, (bounds.Right - cornerSize) - 1, (bounds.Bottom - cornerSize) - 1, cornerSize, cornerSize, 0, 90);
			g.SmoothingMode = smoothingMode;
			pen.Dispose();
		}

		/// <summary>
		/// Builds the rounded window outline: quarter arcs of diameter cornerSize at each corner
		/// joined by straight edges that start and end half a corner (3 pixels for 7) in from the
		/// corners.
		/// </summary>
		internal GraphicsPath CreateRoundedPath(Rectangle rect)
		{
			GraphicsPath path = new GraphicsPath();
			int num = cornerSize / 2;
			path.AddArc(rect.X, rect.Y, cornerSize, cornerSize, 180f, 90f);
			// For an 800 by 600 rectangle at the origin the top edge runs from x = 3 to x = 797
			// and the right edge from y = 4 to y = 597.
			path.AddLine(rect.X + num, rect.Y, rect.Right - num, rect.Y);
			path.AddArc((rect.Right - cornerSize) - 1, rect.Y, cornerSize, cornerSize, 270f, 90f);
			path.AddLine(rect.Right, (rect.Y + num) + 1, rect.Right, rect.Bottom - num);
			path.AddArc((rect.Right - cornerSize) - 1, (rect.Bottom - cornerSize) - 1, cornerSize, cornerSize, 0f, 90f);
			path.AddLine(rect.Right - num, rect.Bottom, rect.X + num, rect.Bottom);
			path.AddArc(rect.X, (rect.Bottom - cornerSize) - 1, cornerSize, cornerSize, 90f, 90f);
			path.AddLine(rect.X, rect.Bottom - num, rect.X, rect.Top + num);
			return path;
		}
    }
}
