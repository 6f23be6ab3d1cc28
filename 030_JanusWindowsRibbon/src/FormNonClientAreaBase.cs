/*
 * Takes over an owner form's window handle as a NativeWindow and paints the form's non-client
 * frame itself: a gradient caption, left, right and bottom borders, caption buttons, and rounded
 * corners that a window Region clips. The constructor subscribes to the form's control and
 * location events, fixes the border width at 4 and the caption height at 26 or more, and then
 * attaches to the handle. Painting runs RenderNonClientArea, then CreateBuffers, then the Paint
 * and Draw helpers, into four BufferedGraphics. These are drawn to the window and kept until
 * DisposeBuffers, which RecalculateLayout and PaintButtons call so the next render rebuilds them.
 * UpdateStatusBar looks for a bottom-docked RibbonStatusBar, which changes the bottom border
 * height and how the side borders are painted. The drawing helpers read every colour from
 * ColorScheme, which is null in this base, so a derived class that paints must override it.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI;
// ReSharper disable once CheckNamespace
namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Form non client area base class.
	/// </summary>
	internal class FormNonClientAreaBase : System.Windows.Forms.NativeWindow
	{
		/// <summary>
		/// Taken from the form's state at construction. While it is true, OnFormLocationChanged and
		/// UpdateRegion clear the Region instead of clipping to rounded corners.
		/// </summary>
		internal bool wasMaximized;
		protected Form ownerForm = null;
		/// <summary>
		/// The constructor sets this to 4. It gives the width of the side border buffers and is the
		/// value FrameWidth and BottomBorderHeight return when no cap applies.
		/// </summary>
		protected internal int borderWidth;
		protected Ribbon ownerRibbon = null;
		/// <summary>
		/// The system caption height, or the tool-window caption height for tool-window styles,
		/// raised to at least 26.
		/// </summary>
		protected int captionHeight;
		private JNSAV ribbonWindow = null;
		/// <summary>
		/// StartMouseTracking fills this structure. isTrackingMouse stops it from registering again
		/// until ResetMouseTracking clears the flag.
		/// </summary>
		private JNSCN.en trackMouseEvent;
		private bool isTrackingMouse, isActive;
		/// <summary>
		/// At most one hot button and one pushed button at a time. SetHotButton and SetPushedButton
		/// keep each button's Hot and Pushed flags in step with these fields.
		/// </summary>
		private JNSH hotButton, pushedButton;
		/// <summary>
		/// CreateBuffers allocates these together and DisposeBuffers frees them. Any of them stays
		/// null when its rectangle has no area.
		/// </summary>
		internal BufferedGraphics captionBuffer, leftBorderBuffer, rightBorderBuffer, bottomBorderBuffer;
		internal Font captionFont = null;
		/// <summary>
		/// Makes CreateBuffers build the buffers only once; DisposeBuffers sets it back to false so
		/// the next render repaints.
		/// </summary>
		internal bool buffersCreated = false;
		/// <summary>
		/// DrawCaptionButtons draws a button only when it is non-null and its mf flag is true.
		/// </summary>
		internal JNSH closeButton, maximizeButton, minimizeButton, helpButton;
		/// <summary>
		/// The bottom-docked RibbonStatusBar chosen by UpdateStatusBar, or null.
		/// </summary>
		internal RibbonStatusBar statusBar;
		
		/// <summary>
		/// When true, CreateBuffers skips the check that can mark an active MDI child as active.
		/// </summary>
		internal bool suppressMdiActivation;
		private bool hasStatusBar;
		/// <summary>
		/// Diameter of every corner arc in the border painting and the region path. Half of it, 3
		/// by integer division, sets back the straight edges.
		/// </summary>
		internal static int cornerDiameter = 7;

		/// <summary>
		/// Initializes a new instance of the FormNonClientAreaBase class.
		/// </summary>
		/// <param name="form">The form.</param>
		/// <param name="ribbon">The Ribbon component</param>
		public FormNonClientAreaBase
			(Form form
			, Ribbon ribbon
			)
		{
			ownerForm = form;
			ownerRibbon = ribbon;
			wasMaximized = (form.WindowState == FormWindowState.Maximized);

			// Adding or removing a control runs UpdateStatusBar again, so a status bar docked
			// later is found. A move reshapes the region. Dispose removes all three handlers.
			ownerForm.ControlAdded += OnControlAdded;
			ownerForm.ControlRemoved += OnControlRemoved;
			ownerForm.LocationChanged += OnFormLocationChanged;

			if (ownerRibbon != null)
			{
				ribbonWindow = ownerRibbon.gz;
			}

			// Any system frame width other than 4 is replaced; for example, a system width of 8
			// becomes 4.
			borderWidth = System.Windows.Forms.SystemInformation.FrameBorderSize.Width;
			if (4 != borderWidth)
			{
				borderWidth = 4;
			}

			captionHeight = System.Windows.Forms.SystemInformation.CaptionHeight;
			if (form.FormBorderStyle == FormBorderStyle.FixedToolWindow ||
				form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
			{
				captionHeight = System.Windows.Forms.SystemInformation.ToolWindowCaptionHeight;
			}
			// For example, a system caption height of 23 is raised to 26.
			if (captionHeight < 26)
			{
				captionHeight = 26;
			}

			// This comes last so the fields above are set before the form's messages start
			// arriving here. Reading form.Handle creates the handle if the form has none yet.
			AssignHandle(form.Handle);
		}

		/// <summary>
		/// Returns early when the ribbon's l() is true or the form has no border. In the normal
		/// state the form is clipped to a rounded rectangle; maximized, or wasMaximized set,
		/// removes clipping; minimized leaves the Region as it is.
		/// </summary>
		internal void OnFormLocationChanged(object sender, System.EventArgs e)
		{

			if (ownerRibbon != null && ownerRibbon.l())
			{
				return;
			}

			if ((FormBorderStyle.None == ownerForm.FormBorderStyle))
			{
				return;
			}


			if ((ownerForm.WindowState != FormWindowState.Maximized) &&
				false == wasMaximized
				)
			{
				if (ownerForm.WindowState != FormWindowState.Minimized)
				{
					// Bounds is in parent or screen coordinates, but a Region is relative to the
					// window, so the origin is zeroed: bounds (120, 80, 800, 600) become (0, 0,
					// 800, 600).
					Rectangle rect = ownerForm.Bounds;
					rect.X = 0;
					rect.Y = 0;


					GraphicsPath path = CreateRegionPath(rect);

					ownerForm.Region = new Region(path);

					path.Dispose();
				}
			}
			else
			{
				ownerForm.Region = null;
			}
		}

		/// <summary>
		/// The same rules as OnFormLocationChanged, except that a minimized MDI child gets its
		/// Region cleared. Called when the status bar changes and from the HasStatusBar setter.
		/// </summary>
		internal void UpdateRegion(object sender, System.EventArgs e)
		{

			if (ownerRibbon != null && ownerRibbon.l())
			{
				return;
			}

			if ((FormBorderStyle.None == ownerForm.FormBorderStyle))
			{
				return;
			}

			if (ownerForm.WindowState != FormWindowState.Maximized && false == wasMaximized)
			{
				if (ownerForm.WindowState == FormWindowState.Minimized)
				{
					if (ownerForm.IsMdiChild)
					{
						ownerForm.Region = null;
						return;
					}
				}
				else
				{
					Rectangle rect = ownerForm.Bounds;
					rect.X = 0;
					rect.Y = 0;


					GraphicsPath path = CreateRegionPath(rect);

					ownerForm.Region = new Region(path);

					path.Dispose();
				}
			}
			else
			{
				ownerForm.Region = null;
			}
		}

		/// <summary>
		/// Adds the height of the offset.
		/// </summary>
		internal virtual void AddOffsetHeight()
		{
			// Resizes the form so its old client size, measured under the standard system frame,
			// is kept once the custom frame is used. The new size subtracts only
			// BottomBorderHeight vertically, not a caption.
			int oldCaptionSize = SystemInformation.CaptionHeight;
			if (ownerForm.FormBorderStyle == FormBorderStyle.FixedToolWindow ||
				ownerForm.FormBorderStyle == FormBorderStyle.SizableToolWindow)
			{
				oldCaptionSize = SystemInformation.ToolWindowCaptionHeight;
			}
			Size oldFrameSize = SystemInformation.FrameBorderSize;

			if (ownerForm.FormBorderStyle == FormBorderStyle.FixedDialog ||
				ownerForm.FormBorderStyle == FormBorderStyle.FixedToolWindow ||
				ownerForm.FormBorderStyle == FormBorderStyle.FixedSingle ||
				ownerForm.FormBorderStyle == FormBorderStyle.Fixed3D)
			{
				// Fixed border styles use the fixed frame size; Fixed3D adds 2 pixels on each
				// axis.
				oldFrameSize = SystemInformation.FixedFrameBorderSize;
				if (ownerForm.FormBorderStyle == FormBorderStyle.Fixed3D)
				{
					oldFrameSize = new Size(oldFrameSize.Width + 2, oldFrameSize.Height + 2);
				}
			}

			// bckTotal keeps the caption height before the 26 minimum, and only bckTotal is used
			// in the height calculation below.
			int bckTotal = oldCaptionSize;
			if (oldCaptionSize < 26)
			{
				oldCaptionSize = 26;
			}
			// For example, Height 600, caption 23 and frame height 4 give oldBefore = 600 - 23 - 8
			// = 569 and newBefore = 600 - 4 = 596. The offset of -27 makes newHeight 573.
			int oldBefore = ownerForm.Height - bckTotal - oldFrameSize.Height * 2;
			int newBefore = ownerForm.Height - BottomBorderHeight();
			int oldBeforeWidth = ownerForm.Width - oldFrameSize.Width * 2;
			int newBeforeWidth = ownerForm.Width - borderWidth * 2;

			int newHeight = ownerForm.Height;
			int newWidth = ownerForm.Width;
			if (oldBefore != newBefore)
			{
				int offsetSet = oldBefore - newBefore;
				newHeight += offsetSet;
			}
			// The width changes only when the system frame width differs from borderWidth; frame 4
			// with borderWidth 4 gives no change.
			if (oldBeforeWidth != newBeforeWidth)
			{
				int offsetSet = oldBeforeWidth - newBeforeWidth;
				newWidth += offsetSet;
			}

			ownerForm.Size = new Size(newWidth, newHeight);
		}

		private void OnControlRemoved(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			UpdateStatusBar();
		}

		private void OnControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			UpdateStatusBar();
		}

		/// <summary>
		/// Detaches from the previous bar before searching, so calling this again never subscribes
		/// a bar twice.
		/// </summary>
		internal void UpdateStatusBar()
		{
			if (statusBar != null)
			{
				statusBar.VisibleChanged -= OnStatusBarVisibleChanged;
				statusBar.d(OnStatusBarChanged);
			}

			statusBar = null;

			if (ownerForm != null)
			{
				foreach (Control control in ownerForm.Controls)
				{
					// Takes the first RibbonStatusBar that is docked Bottom and reaches the bottom
					// edge of the client area; a bar that stops higher up is ignored.
					if ((control.Dock == DockStyle.Bottom) && control is RibbonStatusBar)
					{
						if (control.Bottom >= ownerForm.ClientRectangle.Bottom)
						{

							statusBar = control as RibbonStatusBar;

							break;
						}
					}
				}
			}

			if (statusBar != null)
			{
				statusBar.VisibleChanged += OnStatusBarVisibleChanged;
				statusBar.c(OnStatusBarChanged);
			}

			// A bar that is found but hidden still gets the handlers, but HasStatusBar stays
			// false. The setter acts only when the value changes.
			HasStatusBar = (statusBar != null && statusBar.Visible);
		}

		private void OnStatusBarVisibleChanged(object sender, System.EventArgs e)
		{
			// Runs the search again so hiding or showing the bar updates HasStatusBar.
			UpdateStatusBar();
		}
		private void OnStatusBarChanged(object sender, System.EventArgs e)
		{
			UpdateRegion(null, System.EventArgs.Empty);
		}

		internal bool IsActive()
		{
			return isActive;
		}

		/// <summary>
		/// Invalidates the ribbon only when the state really changes, so repeated calls during
		/// painting do not keep redrawing it.
		/// </summary>
		internal void SetActive(bool value)
		{
			if (isActive != value)
			{
				isActive = value;

				if (ownerRibbon != null)
				{
					ownerRibbon.Invalidate();
				}
			}
		}

		internal RibbonStatusBar GetStatusBar()
		{
			return statusBar;
		}

		/// <summary>
		/// 2 pixels when a status bar is shown, so the bar's own border fills the bottom edge;
		/// otherwise borderWidth.
		/// </summary>
		internal int BottomBorderHeight()
		{
			if (hasStatusBar)
			{
				return 2;
			}

			return borderWidth;
		}

		/// <summary>
		/// Caps the frame at 4 unless maximized: borderWidth 8 gives 4 in the normal state and 8
		/// when maximized.
		/// </summary>
		internal int FrameWidth()
		{
			if (4 < borderWidth &&
				ownerForm.WindowState != FormWindowState.Maximized
				)
			{
				return 4;
			}

			return borderWidth;
		}

		/// <summary>
		/// Gets Color Scheme Base
		/// </summary>
		public virtual JNSAT ColorScheme
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The help button shows only when HelpButton is set and neither the minimize nor the
		/// maximize box is enabled; with no form it is false.
		/// </summary>
		internal bool ShowHelpButton()
		{
			if (ownerForm != null)
			{
				if (false == ownerForm.HelpButton)
				{
					return false;
				}

				if (ownerForm.MinimizeBox || ownerForm.MaximizeBox)
				{
					return false;
				}

				return true;
			}

			return false;
		}
		/// <summary>
		/// False with no control box, with both boxes disabled, or for None and tool-window styles.
		/// With no form the result is true.
		/// </summary>
		internal bool ShowMinMaxButtons()
		{
			if (ownerForm != null)
			{
				if (!ownerForm.ControlBox)
				{
					return false;
				}

				if (!ownerForm.MinimizeBox && !ownerForm.MaximizeBox)
				{
					return false;
				}

				switch (ownerForm.FormBorderStyle)
				{
					case FormBorderStyle.None:
					case FormBorderStyle.FixedToolWindow:
					case FormBorderStyle.SizableToolWindow:
						return false;
					default:
						break;
				}

				return true;
			}

			return true;
		}
		internal bool ShowControlBox()
		{
			return ownerForm.ControlBox;
		}

		/// <summary>
		/// Initializes the defaults.
		/// </summary>
		internal virtual void InitializeDefaults()
		{

		}

		internal JNSH GetHotButton()
		{
			return hotButton;
		}

		/// <summary>
		/// Clears Hot on the old button and sets it on the new one, then repaints. Nothing happens
		/// when the button is unchanged.
		/// </summary>
		internal void SetHotButton(JNSH button)
		{
			if (hotButton != button)
			{

				if (hotButton != null)
				{
					hotButton.Hot = false;
				}

				hotButton = button;

				if (hotButton != null)
				{
					hotButton.Hot = true;
				}

				this.PaintButtons();
			}
		}

		internal JNSH GetPushedButton()
		{
			return pushedButton;
		}
		/// <summary>
		/// Pushing a button first clears the hot button, so no button is hot and pushed at once.
		/// Passing null releases the pushed button.
		/// </summary>
		internal void SetPushedButton(JNSH button)
		{
			if (pushedButton != button)
			{
				if (null != pushedButton)
				{
					pushedButton.Pushed = false;
				}

				pushedButton = button;

				if (pushedButton != null)
				{
					SetHotButton(null);

					pushedButton.Pushed = true;
				}

				PaintButtons();
			}
		}
		internal virtual bool HasStatusBar
		{
			get
			{
				return hasStatusBar;
			}
			// A change alters BottomBorderHeight and the side border painting, so the region is
			// rebuilt and the layout recalculated.
			set
			{
				if (hasStatusBar != value)
				{
					hasStatusBar = value;

					UpdateRegion(null, System.EventArgs.Empty);
					RecalculateLayout();
				}
			}
		}

		/// <summary>
		/// Reads the ribbon's gz again on each call and returns it only while its a() is non-zero,
		/// so callers can test the result against null before using it.
		/// </summary>
		protected JNSAV GetRibbonWindow()
		{
			if (ownerRibbon != null &&
				ownerRibbon.gz.a() != IntPtr.Zero)
			{
				return ownerRibbon.gz;
			}

			return null;
		}

		/// <summary>
		/// Detaches from the handle being destroyed; OnFormHandleCreated attaches to the new one.
		/// </summary>
		private void OnFormHandleDestroyed(object sender, System.EventArgs e)
		{
			this.ReleaseHandle();
		}

		private void OnFormHandleCreated(object sender, System.EventArgs e)
		{
			this.AssignHandle(ownerForm.Handle);
		}


		/// <summary>
		/// Releases resources used by the FormNonClientAreaBase.
		/// </summary>
		internal virtual void Dispose()
		{
			if (false == ownerForm.IsDisposed && false == ownerForm.Disposing)
			{
				if (false == ownerForm.InvokeRequired)
				{
					ownerForm.Region = null;
				}
			}

			ownerForm.LocationChanged -= this.OnFormLocationChanged;
			ownerForm.ControlAdded -= OnControlAdded;
			ownerForm.ControlRemoved -= this.OnControlRemoved;

			if (statusBar != null)
			{
				statusBar.VisibleChanged -= OnStatusBarVisibleChanged;
				statusBar.d(OnStatusBarChanged);
			}

			DisposeBuffers();

			this.ReleaseHandle();
		}

		internal virtual void SetCaptionBounds(Rectangle clientRect)
		{

		}


		/// <summary>
		/// Lets default processing handle the message first, then lays out the frame again,
		/// notifies the ribbon window through bkw(), invalidates the ribbon and repaints the frame.
		/// </summary>
		internal void CallBaseWndProc(ref Message m)
		{
			base.WndProc(ref m);

			RecalculateLayout();
			if (null != GetRibbonWindow())
			{
				GetRibbonWindow().bkw();
				ownerRibbon.Invalidate();
			}

			this.Refresh();
		}

		/// <summary>
		/// Gives the virtual SetCaptionBounds the client rectangle and drops the buffers so they
		/// are rebuilt at the new size. It then invalidates the frame so a repaint follows.
		/// </summary>
		internal void RecalculateLayout()
		{
			SetCaptionBounds(
				new Rectangle(0, 0,
				ownerForm.ClientSize.Width, ownerForm.ClientSize.Height)
				);

			DisposeBuffers();

			InvalidateNonClientArea();
		}

		/// <summary>
		/// Passes the form handle and a flag value to JNSCN.a. It does nothing once the form is
		/// disposing, and any exception is swallowed.
		/// </summary>
		internal virtual void InvalidateNonClientArea()
		{
			if (ownerForm != null &&
				ownerForm.IsDisposed == false &&
				ownerForm.Disposing == false)
			{
				try
				{
					JNSCN.a(ownerForm.Handle, IntPtr.Zero,
						IntPtr.Zero, 1025);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Two native calls on the form handle, each with its own flag value. Failures are
		/// swallowed.
		/// </summary>
		internal void RedrawFrame()
		{
			if (ownerForm != null &&
				ownerForm.IsDisposed == false &&
				ownerForm.Disposing == false)
			{
				try
				{
					JNSCN.a(ownerForm.Handle, IntPtr.Zero,
						IntPtr.Zero, 65);

					JNSCN.a(ownerForm.Handle, IntPtr.Zero, 0, 0, 0, 0, 51u);
				}
				catch
				{
				}
			}
		}

		internal virtual void Refresh()
		{
			if (ownerForm != null &&
				ownerForm.IsDisposed == false &&
				ownerForm.Disposing == false)
			{
				try
				{
					JNSCN.a(ownerForm.Handle, IntPtr.Zero,
						IntPtr.Zero, 1089);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Gives the point relative to the form window's top-left corner, including the frame, not
		/// the client area. For a top-level form at (100, 50), the screen point (130, 60) becomes
		/// (30, 10). For a form with a Parent, Location is first turned into screen coordinates
		/// through the parent.
		/// </summary>
		public virtual System.Drawing.Point PointToClient(System.Drawing.Point screenPt)
		{
			int gridX = 0, gridY = 0;
			System.Drawing.Point parentOrgPt;
			System.Drawing.Point locPts = this.ownerForm.Location;
			gridX = locPts.X; gridY = this.ownerForm.Location.Y;
			if (this.ownerForm.Parent != null)
			{
				System.Drawing.Point thisFormOrgPt = new System.Drawing.Point(this.ownerForm.Location.X, this.ownerForm.Location.Y);
				parentOrgPt = ownerForm.Parent.PointToScreen(thisFormOrgPt);
				gridX = parentOrgPt.X; gridY = parentOrgPt.Y;
			}
			return new System.Drawing.Point(screenPt.X - gridX, screenPt.Y - gridY);
		}

		/// <summary>
		/// Registers only while not already tracking. The native call's result is stored, so a
		/// failed registration is tried again on the next call.
		/// </summary>
		internal void StartMouseTracking()
		{
			if (false == isTrackingMouse)
			{
				trackMouseEvent = new JNSCN.en();
				trackMouseEvent.b = 19;
				trackMouseEvent.a = Marshal.SizeOf(typeof(JNSCN.en));
				trackMouseEvent.azo = ownerForm.Handle;

				isTrackingMouse = JNSCN.a(ref trackMouseEvent);
			}

		}
		internal void ResetMouseTracking()
		{
			isTrackingMouse = false;
		}

		/// <summary>
		/// Does nothing before the first render has created captionBuffer. After that it rebuilds
		/// and draws the whole frame, not only the buttons.
		/// </summary>
		internal virtual void PaintButtons()
		{
			if (captionBuffer != null)
			{
				DisposeBuffers();
				RenderNonClientArea();
			}
		}

		internal void DrawCaptionButtons(Graphics g)
		{
			if (closeButton != null && closeButton.mf)
			{
				DrawCloseButton(g);
			}

			if (maximizeButton != null && maximizeButton.mf)
			{
				DrawMaximizeButton(g);
			}

			if (minimizeButton != null && minimizeButton.mf)
			{
				DrawMinimizeButton(g);
			}

			if (helpButton != null && helpButton.mf)
			{
				DrawHelpButton(g);
			}
		}

		/// <summary>
		/// Each button helper skips a button whose me rectangle has no area, and draws the
		/// background before the glyph.
		/// </summary>
		private void DrawHelpButton(Graphics g)
		{
			if (helpButton.me.Width <= 0 || helpButton.me.Height <= 0)
			{
				return;
			}

			JNSAH.b(g, helpButton.me, ColorScheme, helpButton.Hot, helpButton.Pushed);
			JNSAH.b(g, helpButton.me, ColorScheme, IsActive(), helpButton.Hot, helpButton.Pushed);
		}

		private void DrawMaximizeButton(Graphics g)
		{
			if (maximizeButton.me.Width <= 0 || maximizeButton.me.Height <= 0)
			{
				return;
			}

			JNSAH.b(g, maximizeButton.me, ColorScheme, maximizeButton.Hot, maximizeButton.Pushed);

			// A maximized form gets the restore glyph from JNSAH.a; otherwise JNSAH.b draws with
			// the button's mg value.
			if (FormWindowState.Maximized == ownerForm.WindowState)
			{
				JNSAH.a(g, maximizeButton.me, ColorScheme, IsActive(), maximizeButton.Hot, maximizeButton.Pushed);
				return;
			}

			JNSAH.b(g, maximizeButton.me, ColorScheme, IsActive(), maximizeButton.Hot, maximizeButton.Pushed, maximizeButton.mg);
		}

		private void DrawMinimizeButton(Graphics g)
		{
			if (minimizeButton.me.Width <= 0 || minimizeButton.me.Height <= 0)
			{
				return;
			}

			JNSAH.b(g, minimizeButton.me, ColorScheme, minimizeButton.Hot, minimizeButton.Pushed);

			JNSAH.a(g, minimizeButton.me, ColorScheme, IsActive(), minimizeButton.Hot, minimizeButton.Pushed, minimizeButton.mg);
		}

		private void DrawCloseButton(Graphics g)
		{

			if (closeButton.me.Width <= 0 || closeButton.me.Height <= 0)
			{
				return;
			}

			JNSAH.b(g, closeButton.me, ColorScheme, closeButton.Hot, closeButton.Pushed);

			JNSAH.c(g, closeButton.me, ColorScheme, IsActive(), closeButton.Hot, closeButton.Pushed);
		}

		internal virtual void DrawHeader(Graphics g)
		{

		}

		/// <summary>
		/// Each buffer is checked for null, so this can be called any number of times.
		/// </summary>
		internal void DisposeBuffers()
		{
			if (captionBuffer != null)
			{
				captionBuffer.Dispose();
				captionBuffer = null;
			}
			if (leftBorderBuffer != null)
			{
				leftBorderBuffer.Dispose();
				leftBorderBuffer = null;
			}
			if (rightBorderBuffer != null)
			{
				rightBorderBuffer.Dispose();
				rightBorderBuffer = null;
			}
			if (bottomBorderBuffer != null)
			{
				bottomBorderBuffer.Dispose();
				bottomBorderBuffer = null;
			}
			buffersCreated = false;
		}

		/// <summary>
		/// Works only with a non-zero device context, buffers not yet built, and a form that is not
		/// minimized. A window with no area returns before buffersCreated is set, so the next call
		/// tries again.
		/// </summary>
		internal virtual void CreateBuffers(IntPtr dc)
		{
			if (IntPtr.Zero != dc)
			{
				if (false == buffersCreated)
				{
					if (ownerForm.WindowState != FormWindowState.Minimized)
					{
						// Form.ActiveForm is read under an asserted UIPermission. The form counts
						// as active in design mode or when it is the active form. If reading it
						// throws, the frame is painted as active.
						UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
						permission.Assert();
						try
						{
							if (ownerRibbon != null)
							{
								SetActive(((JNSC)ownerRibbon).IsInDesignMode || ownerForm == Form.ActiveForm);
							}
							else
							{
								SetActive(ownerForm == Form.ActiveForm);
							}

							// An MDI child is not the active form itself, so when it is the active
							// child of the active parent, focus decides instead.
							if (false == IsActive() && false == this.suppressMdiActivation && null != Form.ActiveForm)
							{
								if (Form.ActiveForm.ActiveMdiChild == ownerForm
									&& ownerForm.MdiParent == Form.ActiveForm)
								{
									SetActive(ownerForm.ContainsFocus);
								}
							}
						}
						catch
						{
							SetActive(true);
						}
						finally
						{
							System.Security.CodeAccessPermission.RevertAssert();
						}

						JNSCN.eq rc;
						rc = new JNSCN.eq();
						JNSCN.a(this.Handle, ref rc);
						// The window rectangle, moved to (0, 0), is the frame's coordinate space;
						// for example, an 800 x 600 window becomes r = (0, 0, 800, 600).
						Rectangle r = Rectangle.FromLTRB(rc.a, rc.b, rc.c, rc.d);
						r.X = 0;
						r.Y = 0;

						if (0 == r.Width || 0 == r.Height)
						{
							return;
						}

						// With captionHeight 26 and FrameWidth 4, the caption buffer covers rows 0
						// to 29 of an 800-pixel width.
						Rectangle captionRect = new Rectangle(r.X, r.Y, r.Width, captionHeight + FrameWidth());
						if (captionRect.Width > 0 && captionRect.Height > 0)
						{
							// A buffer's Graphics takes window coordinates, so painting the whole
							// frame with r into it keeps only the part inside this buffer's
							// rectangle.
							captionBuffer = BufferedGraphicsManager.Current.Allocate(dc, captionRect);

							PaintFormBorder(captionBuffer.Graphics, true, r);
							DrawHeader(captionBuffer.Graphics);
						}

						// 4 pixels high without a status bar, starting at y = 596 for a 600-pixel
						// window; 2 pixels with a status bar.
						Rectangle bottomRect = new Rectangle(r.X, r.Bottom - BottomBorderHeight(), r.Width, BottomBorderHeight());
						if (bottomRect.Width > 0 && bottomRect.Height > 0)
						{
							bottomBorderBuffer = BufferedGraphicsManager.Current.Allocate(dc, bottomRect);
							if (HasStatusBar)
							{
								DrawStatusBarBorder(bottomBorderBuffer.Graphics, r);
							}
							else
							{
								PaintFormBorder(bottomBorderBuffer.Graphics, false, r);
							}
							DrawBottomCorners(bottomBorderBuffer.Graphics, r);
						}

						Rectangle rect;
						// The bottom buffer follows HasStatusBar, but the side buffers check the
						// bar's own visibility.
						if (statusBar == null || statusBar.Visible == false)
						{
							// Side strips run between caption and bottom: 600 - 30 - 4 = 566
							// pixels for the example window.
							rect = new Rectangle(r.X, captionRect.Bottom, borderWidth, r.Height - captionRect.Height - bottomRect.Height);
							if (rect.Width > 0 && rect.Height > 0)
							{
								leftBorderBuffer = BufferedGraphicsManager.Current.Allocate(dc, rect);
								PaintFormBorder(leftBorderBuffer.Graphics, false, r);
							}


							rect = new Rectangle(r.Right - borderWidth, captionRect.Bottom, borderWidth, rect.Height);
							if (rect.Width > 0 && rect.Height > 0)
							{
								rightBorderBuffer = BufferedGraphicsManager.Current.Allocate(dc, rect);
								PaintFormBorder(rightBorderBuffer.Graphics, false, r);
							}
						}
						else
						{
							int actStatusBarHeight = statusBar.Height;

							rect = new Rectangle(r.X, captionRect.Bottom, borderWidth, r.Height - captionRect.Height - bottomRect.Height);

							Rectangle rect2;
							if (rect.Width > 0 && rect.Height > 0)
							{
								leftBorderBuffer = BufferedGraphicsManager.Current.Allocate(dc, rect);
								PaintFormBorder(leftBorderBuffer.Graphics, false, r);

								// The strip next to the status bar, as tall as the bar and inset 1
								// pixel, is painted by the bar over the side border just drawn.
								rect2 = new Rectangle(r.X + 1, rect.Bottom - actStatusBarHeight, this.borderWidth - 1, actStatusBarHeight);
								if (rect2.Width > 0 && rect2.Height > 0)
								{
									statusBar.a(leftBorderBuffer.Graphics, rect2, IsActive());
								}
							}


							rect = new Rectangle(r.Right - borderWidth, captionRect.Bottom, borderWidth, rect.Height);
							if (rect.Width > 0 && rect.Height > 0)
							{
								rightBorderBuffer = BufferedGraphicsManager.Current.Allocate(dc, rect);
								PaintFormBorder(rightBorderBuffer.Graphics, false, r);

								rect2 = new Rectangle(r.Right - borderWidth, rect.Bottom - actStatusBarHeight, this.borderWidth - 1, actStatusBarHeight);
								if (rect2.Width > 0 && rect2.Height > 0)
								{
									statusBar.b(rightBorderBuffer.Graphics, rect2);
								}
							}
						}


						// The corners are drawn into each side buffer as well, so arcs that cross
						// the buffer edges look whole.
						if (r.Width > 0 && r.Height > 0)
						{
							if (leftBorderBuffer != null)
							{
								DrawBottomCorners(leftBorderBuffer.Graphics, r);
							}
							if (rightBorderBuffer != null)
							{
								DrawBottomCorners(rightBorderBuffer.Graphics, r);
							}
						}

						buffersCreated = true;
					}
				}
			}
		}
		/// <summary>
		/// Builds the buffers when needed and then draws each one to the window's device context.
		/// JNSCN.bmv in the finally block releases the context even if painting throws.
		/// </summary>
		internal void RenderNonClientArea()
		{
			if (ownerForm != null && FormBorderStyle.None == ownerForm.FormBorderStyle)
			{
				return;
			}

			if (IntPtr.Zero != Handle)
			{
				IntPtr dc = JNSCN.d(Handle);

				try
				{
					CreateBuffers(dc);

					if (buffersCreated)
					{
						if (captionBuffer != null)
						{
							captionBuffer.Render(dc);
						}
						if (leftBorderBuffer != null)
						{
							leftBorderBuffer.Render(dc);
						}
						if (rightBorderBuffer != null)
						{
							rightBorderBuffer.Render(dc);
						}
						if (bottomBorderBuffer != null)
						{
							bottomBorderBuffer.Render(dc);
						}
					}
				}
				finally
				{
					JNSCN.bmv(Handle, dc);
				}
			}
		}

		/// <summary>
		/// White shows through the 1-pixel top and bottom rows that the gradient leaves out. The
		/// repeated stop positions make hard colour steps at 1/9 and 8/27 of the height: about 3.1
		/// and 8.3 pixels for a 28-pixel gradient.
		/// </summary>
		internal void DrawActiveCaption(Graphics g, Rectangle bounds)
		{
			g.FillRectangle(Brushes.White, bounds);

			Pen pen;
			Color tee = ColorScheme.aw;
			Color topColor = ColorScheme.cO;
			Rectangle rect;
			rect = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 2);

			LinearGradientBrush br = new LinearGradientBrush(rect, Color.Empty, Color.Empty
				, LinearGradientMode.Vertical);

			ColorBlend blend = new ColorBlend();

			blend.Colors = new Color[]{ColorScheme.cP,ColorScheme.cQ,ColorScheme.cR,
										  ColorScheme.cS,ColorScheme.cT,ColorScheme.cU};
			blend.Positions = new float[] { 0.0f, 1.0f / 9f, 1.0f / 9f, 2.0f * (4.0f / 27.0f), 2.0f * (4.0f / 27.0f), 1 };
			br.InterpolationColors = blend;
			g.FillRectangle(br, rect);
			br.Dispose();


			pen = new Pen(topColor);
			g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			pen.Dispose();

			pen = new Pen(tee);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
			pen.Dispose();
		}
		/// <summary>
		/// The same layout as the active caption, with one hard step at 8/27 of the height and
		/// different colours.
		/// </summary>
		internal void DrawInactiveCaption(Graphics g, Rectangle bounds)
		{
			g.FillRectangle(Brushes.White, bounds);

			Pen pen;
			Color tee = ColorScheme.aA;
			Color topColor = ColorScheme.cY;
			Rectangle rect;
			rect = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width, bounds.Height - 2);

			LinearGradientBrush br = new LinearGradientBrush(rect, Color.Empty, Color.Empty
				, LinearGradientMode.Vertical);

			ColorBlend blend = new ColorBlend();

			blend.Colors = new Color[]{ColorScheme.cV,ColorScheme.cW,ColorScheme.cX,
										  ColorScheme.cY};
			blend.Positions = new float[] { 0.0f, 2.0f * (4.0f / 27.0f), 2.0f * (4.0f / 27.0f), 1 };
			br.InterpolationColors = blend;
			g.FillRectangle(br, rect);
			br.Dispose();


			pen = new Pen(topColor);
			g.DrawLine(pen, bounds.X, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			pen.Dispose();

			pen = new Pen(tee);
			g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
			pen.Dispose();
		}
		/// <summary>
		/// The status bar paints first, and the activity state is worked out again before the
		/// outline colour is chosen. Unlike CreateBuffers, an active MDI child is marked active
		/// directly, without checking focus.
		/// </summary>
		internal void DrawStatusBarBorder(Graphics g, Rectangle bounds)
		{
			if (statusBar != null && statusBar.Visible)
			{
				statusBar.a(g, bounds, borderWidth);
			}

			UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
			permission.Assert();
			try
			{
				if (ownerRibbon != null)
				{
					SetActive(((JNSC)ownerRibbon).IsInDesignMode || ownerForm == Form.ActiveForm);
				}
				else
				{
					SetActive(ownerForm == Form.ActiveForm);
				}

				if (false == IsActive() && null != Form.ActiveForm)
				{
					if (Form.ActiveForm.ActiveMdiChild == ownerForm
						&& ownerForm.MdiParent == Form.ActiveForm)
					{
						SetActive(true);
					}
				}
			}
			catch
			{
				SetActive(true);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}

			Color tee;
			if (IsActive())
			{
				tee = ColorScheme.aw;
			}
			else
			{
				tee = ColorScheme.aA;
			}
			// The inner line is the ax colour at alpha 100 out of 255.
			Color topColor = Color.FromArgb(100, ColorScheme.ax);

			Pen p = new Pen(tee);
			g.DrawLine(p, bounds.X, bounds.Y, bounds.Right, bounds.Y);
			g.DrawLine(p, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
			g.DrawLine(p, bounds.X + 1, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(p, bounds.Right - 1, bounds.Bottom, bounds.Right - 1, bounds.Y);
			p.Dispose();

			p = new Pen(topColor);
			g.DrawLine(p, bounds.X + 1, bounds.Bottom - 2, bounds.Right - 2, bounds.Bottom - 2);
			p.Dispose();
		}

		internal virtual void PaintFormBorder(Graphics g, bool drawCaption, Rectangle rect)
		{
			// The caption band ends 1 pixel above captionHeight + FrameWidth, where the au
			// separator line is drawn.
			Rectangle r = new Rectangle(rect.X, rect.Y, rect.Width, captionHeight + FrameWidth() - 1);
			Color tee;
			Color bmtee;
			Color right;
			if (IsActive())
			{
				tee = ColorScheme.aw;
				bmtee = ColorScheme.ax;
				right = ColorScheme.ay;
				if (drawCaption)
				{
					DrawActiveCaption(g, r);
				}
			}
			else
			{
				tee = ColorScheme.aA;
				bmtee = ColorScheme.aB;
				right = ColorScheme.aC;
				if (drawCaption)
				{
					DrawInactiveCaption(g, r);
				}
			}

			using (Pen p = new Pen(ColorScheme.au))
			{
				g.DrawLine(p, rect.X, rect.Y + captionHeight + FrameWidth() - 1, rect.Right, rect.Y + captionHeight + FrameWidth() - 1);
			}

			Pen bmtDark = new Pen(bmtee);
			Pen borderRightBottomUp = new Pen(tee);

			SmoothingMode smoothingMode = g.SmoothingMode;
			// Top corner arcs are drawn with a 3-pixel pen at high quality. The caller's smoothing
			// mode is restored so the straight lines stay crisp.
			g.SmoothingMode = SmoothingMode.HighQuality;
			Pen arcs = new Pen(tee, 3);
			g.DrawArc(arcs, rect.X, rect.Y, cornerDiameter, cornerDiameter, 180, 90);
			g.DrawArc(arcs, rect.Right - cornerDiameter - 1, rect.Y, cornerDiameter, cornerDiameter, 270, 90);
			g.SmoothingMode = smoothingMode;

			g.DrawLine(borderRightBottomUp, rect.X, rect.Y, rect.Right, rect.Y);
			g.DrawLine(borderRightBottomUp, rect.X, rect.Y, rect.X, rect.Bottom);
			g.DrawLine(borderRightBottomUp, rect.X + 1, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			g.DrawLine(borderRightBottomUp, rect.Right - 1, rect.Bottom, rect.Right - 1, rect.Y);
			borderRightBottomUp.Dispose();

			borderRightBottomUp = new Pen(bmtee);
			// From here on rect covers only the part below the caption, and the inner border lines
			// are laid 1, 2 and 3 pixels in from each edge.
			rect.Y += captionHeight + FrameWidth() - 1;
			rect.Height -= captionHeight + FrameWidth() - 1;

			g.DrawLine(borderRightBottomUp, rect.X + 1, rect.Y, rect.X + 1, rect.Bottom - 2);
			g.DrawLine(borderRightBottomUp, rect.Right - 2, rect.Bottom - 2, rect.Right - 2, rect.Y);
			g.DrawLine(bmtDark, rect.X + 1, rect.Bottom - 2, rect.Right - 2, rect.Bottom - 2);

			borderRightBottomUp.Dispose();
			borderRightBottomUp = new Pen(right);

			g.DrawLine(borderRightBottomUp, rect.X + 2, rect.Y, rect.X + 2, rect.Bottom - 3);
			g.DrawLine(borderRightBottomUp, rect.Right - 3, rect.Bottom - 3, rect.Right - 3, rect.Y);
			g.DrawLine(bmtDark, rect.X + 1, rect.Bottom - 3, rect.Right - 2, rect.Bottom - 3);

			g.DrawLine(bmtDark, rect.X + 3, rect.Y, rect.X + 3, rect.Bottom - 4);
			g.DrawLine(bmtDark, rect.X + 1, rect.Bottom - 4, rect.Right - 2, rect.Bottom - 4);
			g.DrawLine(bmtDark, rect.Right - 4, rect.Bottom - 4, rect.Right - 4, rect.Y);

			// Frames wider than 4 pixels get one more line per extra pixel, each 1 pixel further
			// in, so borderWidth 6 adds two lines.
			if (borderWidth > 4)
			{
				for (int i = 1; i <= borderWidth - 4; i++)
				{
					g.DrawLine(borderRightBottomUp, rect.X + 3 + i, rect.Y, rect.X + 3 + i, rect.Bottom - 4 - i);
					g.DrawLine(bmtDark, rect.X + 2 + i, rect.Bottom - 4 - i, rect.Right - 3 - i, rect.Bottom - 4 - i);
					g.DrawLine(bmtDark, rect.Right - 4 - i, rect.Bottom - 4 - i, rect.Right - 4 - i, rect.Y);
				}
			}

			arcs.Dispose();
			borderRightBottomUp.Dispose();
			bmtDark.Dispose();

			// Buttons are drawn last so they sit on top of the border; in the side and bottom
			// buffers they fall outside the buffer and are cut off.
			DrawCaptionButtons(g);
		}
		internal void DrawBottomCorners(Graphics g, Rectangle bounds)
		{
			Pen p;
			if (false == IsActive())
			{
				p = new Pen(ColorScheme.aA, 3);
			}
			else
			{
				p = new Pen(ColorScheme.aw, 3);
			}

			SmoothingMode sm = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// The bottom-left arc covers 90 to 180 degrees and the bottom-right arc 0 to 90,
			// matching the corners of CreateRegionPath.
			g.DrawArc(p, bounds.X, bounds.Bottom - cornerDiameter - 1, cornerDiameter, cornerDiameter, 90, 90);
			g.DrawArc(p, bounds.Right - cornerDiameter - 1, bounds.Bottom - cornerDiameter - 1, cornerDiameter, cornerDiameter, 0, 90);
			g.SmoothingMode = sm;

			p.Dispose();
		}

		/// <summary>
		/// Builds a closed outline clockwise from the top-left: arc, top edge, arc, right edge, and
		/// so on. For an 800 x 600 rectangle the top-right arc box starts at x = 792 and the top
		/// edge runs from 3 to 797. The caller owns the returned path and must dispose it.
		/// </summary>
		internal System.Drawing.Drawing2D.GraphicsPath CreateRegionPath(Rectangle r)
		{
			GraphicsPath p = new GraphicsPath();

			int width = cornerDiameter / 2;

			p.AddArc(r.X, r.Y, cornerDiameter, cornerDiameter, 180, 90);

			p.AddLine(r.X + width, r.Y, r.Right - width, r.Y);


			p.AddArc(r.Right - cornerDiameter - 1, r.Y, cornerDiameter, cornerDiameter, 270, 90);
			p.AddLine(r.Right, r.Y + width + 1, r.Right, r.Bottom - width);


			p.AddArc(r.Right - cornerDiameter - 1, r.Bottom - cornerDiameter - 1, cornerDiameter, cornerDiameter, 0, 90);
			p.AddLine(r.Right - width, r.Bottom, r.X + width, r.Bottom);


			p.AddArc(r.X, r.Bottom - cornerDiameter - 1, cornerDiameter, cornerDiameter, 90, 90);
			p.AddLine(r.X, r.Bottom - width, r.X, r.Top + width);


			return p;
		}
	}
}
