// Holds an auto-hide panel while it is slid out of its strip: it lies over the container beside the
// strip, at the panel's docked width or height, and goes back once the panel has neither the focus
// nor the mouse.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	internal class UIAutoHidePanelForm : Control
	{
		private const int SplitterSize = 4;

		private UIAutoHideStrip _strip;
		private UIPanelBase _panel;
		private Timer _hideTimer;
		private bool _closed;

		internal UIAutoHidePanelForm(UIAutoHideStrip strip, UIPanelBase panel)
		{
			this._strip = strip;
			this._panel = panel;
			this.SetStyle(ControlStyles.Selectable, false);
		}

		internal UIPanelBase Panel
		{
			get { return this._panel; }
		}

		/// <summary>
		/// Puts the form beside the strip and the panel into it.
		/// </summary>
		internal void ShowPanel()
		{
			Control container = this._strip.Parent;
			if (container == null)
				return;
			Rectangle area = container.DisplayRectangle;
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
			int width = Math.Min(Math.Max(this._panel.Width, this._panel.MinimumSize.Width), area.Width) + SplitterSize;
			int height = Math.Min(Math.Max(this._panel.Height, this._panel.MinimumSize.Height), area.Height) + SplitterSize;
			Rectangle bounds;
			switch (this._strip.StripDock)
			{
				case AutoHideStripDock.Left: bounds = new Rectangle(area.Left, area.Top, width, area.Height); break;
				case AutoHideStripDock.Right: bounds = new Rectangle(area.Right - width, area.Top, width, area.Height); break;
				case AutoHideStripDock.Top: bounds = new Rectangle(area.Left, area.Top, area.Width, height); break;
				default: bounds = new Rectangle(area.Left, area.Bottom - height, area.Width, height); break;
			}
			this.Bounds = bounds;
			container.Controls.Add(this);
			this.BringToFront();

			this._panel.AutoHidePanelForm = this;
			this._panel.OnHolderChanged();
			this._panel.Bounds = GetPanelBounds();
			this._panel.Visible = true;
			this.Visible = true;

			this._hideTimer = new Timer();
			this._hideTimer.Interval = 500;
			this._hideTimer.Tick += new EventHandler(HideTimer_Tick);
			this._hideTimer.Start();
		}

		// The panel fills the form but for the splitter on the side away from the strip.
		private Rectangle GetPanelBounds()
		{
			Rectangle bounds = this.ClientRectangle;
			switch (this._strip.StripDock)
			{
				case AutoHideStripDock.Left: bounds.Width -= SplitterSize; break;
				case AutoHideStripDock.Right: bounds.X += SplitterSize; bounds.Width -= SplitterSize; break;
				case AutoHideStripDock.Top: bounds.Height -= SplitterSize; break;
				default: bounds.Y += SplitterSize; bounds.Height -= SplitterSize; break;
			}
			return bounds;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (this._panel != null && this._panel.Parent == this)
				this._panel.Bounds = GetPanelBounds();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this._strip.PanelManager.PanelLayoutStyle.DrawBackground(e.Graphics, this, this.ClientRectangle);
		}

		private void HideTimer_Tick(object sender, EventArgs e)
		{
			if (this._closed || this._panel.ContainsFocus || this._panel.Capture)
				return;
			Point cursor = Cursor.Position;
			if (this.RectangleToScreen(this.ClientRectangle).Contains(cursor))
				return;
			Point stripPoint = this._strip.PointToClient(cursor);
			if (this._strip.PanelFromPoint(stripPoint.X, stripPoint.Y) == this._panel)
				return;
			Close(true);
		}

		/// <summary>
		/// Takes the panel out and removes the form. With returnFocus, a panel that had the focus
		/// hands it to the container's nearest control.
		/// </summary>
		internal void Close(bool returnFocus)
		{
			if (this._closed)
				return;
			this._closed = true;
			if (this._hideTimer != null)
			{
				this._hideTimer.Stop();
				this._hideTimer.Dispose();
				this._hideTimer = null;
			}
			bool hadFocus = this._panel.ContainsFocus;
			this._panel.Visible = false;
			if (this._panel.AutoHidePanelForm == this)
			{
				this._panel.AutoHidePanelForm = null;
				this._panel.OnHolderChanged();
			}
			if (returnFocus && hadFocus && this._strip.PanelManager != null)
				this._strip.PanelManager.FocusNearestControl();
			if (this.Parent != null)
				this.Parent.Controls.Remove(this);
			this._strip.OnPanelFormClosed(this);
			this.Dispose();
		}
	}
}
