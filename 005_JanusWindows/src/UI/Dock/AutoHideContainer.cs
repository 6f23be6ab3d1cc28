/*
 * Slides an auto-hidden dock panel out from its strip inside a temporary panel laid over the
 * manager's container control, and slides it back when the cursor and focus leave. The constructor
 * fixes the fully open bounds once. show moves the panel into this container, docks it against the
 * side away from the strip and grows the bounds on a timer. A one-second hide timer then polls the
 * cursor and starts the shrinking animation. hide gives the panel back its dock style and parent
 * and disposes this container. Both animations use the showTimer field and the step counter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	internal class AutoHideContainer : Panel
	{
		/// <summary>
		/// Drives both animations: show_Tick while sliding in, hide_Tick while sliding out.
		/// </summary>
		Timer showTimer;
		Timer hideTimer;
		UIPanelBase panel;
		UIPanelManager panelManager;
		AutoHideStripDock dock;
		/// <summary>
		/// Fully open bounds in the container control's coordinates; the slide-in ends by snapping
		/// to them.
		/// </summary>
		Rectangle originalRectangle;
		UIAutoHideStrip strip;
		/// <summary>
		/// The panel's parent and dock style as found in show, given back to the panel by hide.
		/// </summary>
		Control parent;
		DockStyle dockStyle;
		/// <summary>
		/// Growth per tick, raised by 8 before each move, so both animations speed up as they run.
		/// </summary>
		int step;
		System.ComponentModel.Container components;

		/// <summary>
		/// A container for the panel beside the strip: it takes the panel's docked width (or height)
		/// along the strip's side of the area that the visible strips leave free.
		/// </summary>
		internal AutoHideContainer(UIAutoHideStrip strip, UIPanelBase panel)
		{
			this.InitializeComponent();
			this.strip = strip;
			this.panel = panel;
			this.panelManager = strip.PanelManager;
			this.dock = strip.StripDock;
			Control container = this.panelManager.ContainerControl;
			Rectangle area = container.DisplayRectangle;
			// Each visible strip trims its edge off the free area, so the open container never
			// covers a strip; Max and Min keep strips that overlap from widening the area again.
			foreach (Control c in container.Controls)
			{
				UIAutoHideStrip other = c as UIAutoHideStrip;
				if (other != null && other.Visible)
				{
					switch (other.StripDock)
					{
						case AutoHideStripDock.Left: area = Rectangle.FromLTRB(Math.Max(area.Left, other.Right), area.Top, area.Right, area.Bottom); break;
						case AutoHideStripDock.Right: area = Rectangle.FromLTRB(area.Left, area.Top, Math.Min(area.Right, other.Left), area.Bottom); break;
						case AutoHideStripDock.Top: area = Rectangle.FromLTRB(area.Left, Math.Max(area.Top, other.Bottom), area.Right, area.Bottom); break;
						case AutoHideStripDock.Bottom: area = Rectangle.FromLTRB(area.Left, area.Top, area.Right, Math.Min(area.Bottom, other.Top)); break;
					}
				}
			}
			// The panel's size, raised to its minimum, is capped to fit the free area, then one
			// pixel is added for the padding set in show. For example, panel width 200, minimum 50
			// and free width 150 give min(200, 149) + 1 = 150.
			int width = Math.Min(Math.Max(panel.Width, panel.MinimumSize.Width), area.Width - 1) + 1;
			int height = Math.Min(Math.Max(panel.Height, panel.MinimumSize.Height), area.Height - 1) + 1;
			// Along the strip's edge the container takes the full free length, and it sits against
			// that edge of the area.
			switch (this.dock)
			{
				case AutoHideStripDock.Left: this.originalRectangle = new Rectangle(area.Left, area.Top, width, area.Height); break;
				case AutoHideStripDock.Right: this.originalRectangle = new Rectangle(area.Right - width, area.Top, width, area.Height); break;
				case AutoHideStripDock.Top: this.originalRectangle = new Rectangle(area.Left, area.Top, area.Width, height); break;
				default: this.originalRectangle = new Rectangle(area.Left, area.Bottom - height, area.Width, height); break;
			}
			// Registers this container on the panel; hide clears it again.
			panel.AutoHidePanelForm = this;
		}

		internal void show(bool animate, bool activate)
		{
			this.panel.setAutoHideVisible();
			this.parent = panel.Parent;
			this.dockStyle = panel.Dock;
			Rectangle orgRect = this.originalRectangle;
			// The panel is docked to the side away from the strip, so as the container grows from
			// the strip's edge the panel seems to slide out. The one-pixel padding on that side is
			// the extra pixel added in the constructor.
			switch (dock)
			{
				case AutoHideStripDock.Bottom:
					this.DockPadding.Top = 1;
					this.panel.DockCore = DockStyle.Top;

					// The zero-size start rectangle lies on the edge next to the strip; for Bottom
					// and Right that is the bottom or right edge of the open bounds, so growth
					// runs away from the strip.
					orgRect.Y = orgRect.Bottom; orgRect.Height = 0;
					break;
				case AutoHideStripDock.Left:
					this.DockPadding.Right = 1;
					this.panel.DockCore = DockStyle.Right;
					orgRect.Width = 0;
					break;
				case AutoHideStripDock.Right:
					this.DockPadding.Left = 1;
					this.panel.DockCore = DockStyle.Left;
					orgRect.X = orgRect.Right; orgRect.Width = 0;
					break;
				case AutoHideStripDock.Top:
					this.DockPadding.Bottom = 1;
					this.panel.DockCore = DockStyle.Bottom;
					orgRect.Height = 0;
					break;
			}

			// The container starts one pixel wide (or high), not empty: Mono never shows a window that
			// was made without size, even once it grows.
			if (orgRect.Width < 1)
				orgRect.Width = 1;
			if (orgRect.Height < 1)
				orgRect.Height = 1;
			// Added to the manager's container control and brought to the front, so it draws over
			// the docked content while open.
			this.panelManager.ContainerControl.Controls.Add(this);
			this.Bounds = orgRect;
			this.BringToFront();
			this.Visible = true;

			this.panel.Parent = this;
			this.panel.Visible = true;
			// A panel resize reshapes the container, and a resize of the host closes it at once;
			// hide removes both handlers.
			this.panel.Resize += new EventHandler(pnControl_Resize);
			Parent.Resize += new EventHandler(Parent_Resize);
		    showTimer = new Timer();
			showTimer.Interval = 25;
			// Starts at 4, so successive ticks grow the container by 12, 20, 28 and so on.
			this.step = 4;
		    showTimer.Tick += new EventHandler(show_Tick);
			if (activate)
				this.panel.Activate();
			showTimer.Start();

		}

		void Parent_Resize(object sender, EventArgs e)
		{
			hide();
		}

		void show_Tick(object sender, EventArgs e)
		{
			// Example for a Left strip with open width 150: steps of 12, 20, 28, 36 and 44 take
			// the width from 1 to 13, 33, 61, 97 and 141. The next tick would reach 193, which
			// passes 150, so the container snaps to the open bounds.
			this.step += 8;
			Rectangle rectangleAutoHide = this.Bounds;

		    bool endAnimation = false;

		    switch (dock)
			{
				case AutoHideStripDock.Left:
					rectangleAutoHide.Width = rectangleAutoHide.Width + this.step;
					break;
				case AutoHideStripDock.Top:
					rectangleAutoHide.Height = rectangleAutoHide.Height + this.step;
					break;
				case AutoHideStripDock.Right:
					rectangleAutoHide.X = rectangleAutoHide.X - this.step;
					rectangleAutoHide.Width = rectangleAutoHide.Width + this.step;
					break;
				case AutoHideStripDock.Bottom:
					rectangleAutoHide.Y = rectangleAutoHide.Y - this.step;
					rectangleAutoHide.Height = rectangleAutoHide.Height + this.step;
					break;
			}
			switch (dock)
			{
				case AutoHideStripDock.Left:
				case AutoHideStripDock.Right:
					if (rectangleAutoHide.Width > this.originalRectangle.Width)
					{
                        //End of animation
					    endAnimation = true;
                        rectangleAutoHide = this.originalRectangle;
					}
					break;
				case AutoHideStripDock.Top:
				case AutoHideStripDock.Bottom:
					if (rectangleAutoHide.Height > this.originalRectangle.Height)
					{
                        //End of animation
					    endAnimation = true;
                        rectangleAutoHide = originalRectangle;
					}
					break;
			}
			this.Bounds = rectangleAutoHide;
			// Update paints now, so each frame shows during the animation.
			this.Update();
			if (endAnimation)
			{
				this.DestroyTimer();
				// If focus is already inside, the hide timer is left for OnLeave to start.
				if (!this.ContainsFocus)
					this.StartHideTimer();
			}
		}
		private void DestroyTimer()
		{
			if (this.showTimer != null)
			{
				Timer tmp = this.showTimer;
				this.showTimer = null;
				tmp.Stop();
				tmp.Tick -= new EventHandler(show_Tick);
				tmp.Dispose();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.panelManager.PanelLayoutStyle.DrawBackground(e.Graphics, this, this.ClientRectangle);
			base.OnPaint(e);
		}

        private void hideTimer_Tick(object sender, EventArgs e)
		{
			try
			{

				// A tick can still arrive after disposal; the container is then closed without
				// animation.
				if (this.IsDisposed)
				{
					DestroyHideTimer();
					hide(false);
					return;
				}

                var mustHide = true;
				Point mousePosition = this.PointToClient(Cursor.Position);

				// The panel stays open while it is not marked auto-hide visible, while it holds
				// mouse capture, while the cursor is inside the container, or while the cursor is
				// over the strip tab that hosts this panel.
				if (!this.panel.IsAutoHideVisible)
					mustHide = false;
				else if (this.panel.Capture || this.ClientRectangle.Contains(mousePosition))
					mustHide = false;
				else if (this.strip != null)
				{

					mousePosition = this.strip.PointToClient(Cursor.Position);
					if (this.strip.GetHost(this.strip.PanelFromPoint(mousePosition.X, mousePosition.Y)) == this.panel)
						mustHide = false;

				}

				if (mustHide)
				{
					DestroyHideTimer();
					hide(true);
				}
			}
			catch
			{
				//Object destroyed
				DestroyHideTimer();
				hide(false);
			}
		}
		private void DestroyHideTimer()
		{
			if (this.hideTimer != null)
			{

				Timer tmp = this.hideTimer;
				this.hideTimer = null;
				tmp.Stop();
				tmp.Tick -= new EventHandler(hideTimer_Tick);
				tmp.Dispose();
			}
		}
		private void StartHideTimer()
		{
			if (this.hideTimer != null)
				DestroyHideTimer();

			// Resets the speed, so the slide-out a later tick starts accelerates from the same
			// value as the slide-in.
			this.step = 4;
			this.hideTimer = new Timer();
			// Polls once a second, so the panel closes no sooner than about a second after the
			// cursor leaves.
			this.hideTimer.Interval = 1000;
			this.hideTimer.Tick += new EventHandler(hideTimer_Tick);
			this.hideTimer.Start();
		}
		#region - Overrides -
		/// <summary>
		/// Focus inside the container keeps it open; losing focus restarts the one-second wait.
		/// </summary>
		protected override void OnEnter(EventArgs e)
		{
			this.DestroyHideTimer();
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			this.StartHideTimer();
			base.OnLeave(e);
		}

		#endregion

		internal void hide(bool animate)
		{
			if (animate)
			{
				// A slide-out still running stops first, so its timer is not left behind.
				this.DestroyTimer();
				this.showTimer = new Timer();
				this.showTimer.Interval = 22;
				this.showTimer.Tick += new EventHandler(hide_Tick);
				this.showTimer.Start();
			}
			else
				this.hide();
		}
		private void hide_Tick(object sender, EventArgs e)
		{
			// This mirrors show_Tick, shrinking toward the strip with the growing step. Once the
			// size reaches zero or less, hide() runs in place of drawing that last frame.
			this.step += 8;
			Rectangle rectangleAutoHide = this.Bounds;

			bool endAnimation = false;

			switch (dock)
			{
				case AutoHideStripDock.Left:
					rectangleAutoHide.Width = rectangleAutoHide.Width - this.step;
					break;
				case AutoHideStripDock.Top:
					rectangleAutoHide.Height = rectangleAutoHide.Height - this.step;
					break;
				case AutoHideStripDock.Right:
					rectangleAutoHide.X = rectangleAutoHide.X + this.step;
					rectangleAutoHide.Width = rectangleAutoHide.Width - this.step;
					break;
				case AutoHideStripDock.Bottom:
					rectangleAutoHide.Y = rectangleAutoHide.Y + this.step;
					rectangleAutoHide.Height = rectangleAutoHide.Height - this.step;
					break;
			}

			switch (dock)
			{
				case AutoHideStripDock.Left:
				case AutoHideStripDock.Right:
					if (rectangleAutoHide.Width <= 0)
						endAnimation = true;
					break;
				case AutoHideStripDock.Top:
				case AutoHideStripDock.Bottom:
					if (rectangleAutoHide.Height <= 0)
						endAnimation = true;
					break;
			}

			if (endAnimation)
				this.hide();
			else
			{
				this.Bounds = rectangleAutoHide;
				this.Update();
				// The parent is updated as well, so the area being uncovered repaints with each
				// frame.
				if (this.Parent != null && !this.Parent.IsDisposed)
					this.Parent.Update();
			}
		}
		private void ChangeParentControl(Control childControl, Control newParentControl)
		{
			// If the form's active control is the child or lies inside it, focus moves to the next
			// control before reparenting. Hiding the child during SelectNextControl keeps the
			// selection from landing back inside it.
			if (newParentControl != childControl.Parent)
			{
				Form f = null;
				if (childControl.TopLevelControl is Form)
					f = (Form)childControl.TopLevelControl;

				if (f != null)
				{
					if (f.ActiveControl == childControl || childControl.Contains(f.ActiveControl))
					{
						childControl.Hide();
						f.SelectNextControl(childControl, true, true, true, true);
						childControl.Show();
					}
				}

				childControl.Parent = newParentControl;
			}
		}

		/// <summary>
		/// Timers and handlers go first, so no tick or resize reaches a half-removed container. The
		/// panel then gets its dock style and parent back before this container leaves the control
		/// tree and is disposed. The strip is told last. Any exception ends the sequence silently.
		/// </summary>
		internal void hide()
		{
			try
			{
				this.DestroyHideTimer();
				this.DestroyTimer();

				this.panel.Resize -= new EventHandler(pnControl_Resize);
				if (this.Parent != null)
					this.Parent.Resize -= new EventHandler(Parent_Resize);

				this.panel.AutoHidePanelForm = null;
				this.panel.DockCore = dockStyle;

				if (this.parent != null)
					this.panel.ResumeLayout(this.parent);
				else
					this.panel.ResumeLayout((Control)null);

			    ChangeParentControl(this, null);

				this.Dispose();
				this.DestroyHideTimer();

				if (this.strip != null)
					this.strip.unReferenceAutoHideContainer();

			}
			catch { }
		}

		internal UIPanelBase getPanel
		{
		    get { return this.panel; }
		}

	    private void pnControl_Resize(object sender, EventArgs e)
		{
			// Keeps the container one pixel larger than the panel across the strip, with the edge
			// next to the strip held fixed. For example, a Right container spanning 800 to 950
			// whose panel grows to 199 becomes 750 to 950.
			switch (this.dock)
			{
				case AutoHideStripDock.Left:
					this.Width = this.panel.Width + 1;
					break;
				case AutoHideStripDock.Right:
					Rectangle panelBounds = this.Bounds;
					panelBounds.X = panelBounds.Right - (this.panel.Width + 1);
					panelBounds.Width = this.panel.Width + 1;
					this.Bounds = panelBounds;
					break;
				case AutoHideStripDock.Top:
					this.Height = this.panel.Height + 1;
					break;
				case AutoHideStripDock.Bottom:
					panelBounds = this.Bounds;
					panelBounds.Y = panelBounds.Bottom - (this.panel.Height + 1);
					panelBounds.Height = this.panel.Height + 1;
					this.Bounds = panelBounds;
					break;

			}
		}

	    protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.ClientSize = new System.Drawing.Size(272, 248);
			this.Name = "AutoHideContainer";
		}
	}
}
