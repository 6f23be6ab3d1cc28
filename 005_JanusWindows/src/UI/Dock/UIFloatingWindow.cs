// The window that holds a floating panel (or group).
// (UIPanelBase, DrawingHelper). It carries its panel, follows the panel's text, and hands the panel over to
// a new owner when the panel is grouped.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	public class UIFloatingWindow : Form
	{
		private UIPanelManager _manager;
		private UIPanelBase _panel;

		internal UIFloatingWindow(UIPanelManager manager, UIPanelBase panel)
		{
			this._manager = manager;
			this._panel = panel;
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
		}

		/// <summary>
		/// The panel the window holds.
		/// </summary>
		public UIPanelBase Panel
		{
			get { return this._panel; }
		}

		/// <summary>
		/// Puts the panel into the window, sized and placed as the panel floats, and shows it over
		/// the manager's form.
		/// </summary>
		internal void Initialize()
		{
			if (_panel == null)
				return;
			if (_manager != null && _manager.ContainerControl != null)
				this.Owner = _manager.ContainerControl.FindForm();
			this.Text = _panel.Text;
			this.ClientSize = _panel.FloatingSize;
			if (_panel.FloatingLocation != new Point(-1, -1))
				this.Location = _panel.FloatingLocation;
			_panel.SetParent2(this);
			_panel.Bounds = this.ClientRectangle;
			_panel.SetFloatingWindow(this);
			_panel.TextChanged += new EventHandler(Panel_TextChanged);
			this.Show();
		}

		/// <summary>
		/// Hands the window to another panel (the group the panel joins), or to none before it closes.
		/// </summary>
		internal void SetOwner(UIPanelBase panel)
		{
			if (_panel == panel)
				return;
			if (_panel != null)
				_panel.TextChanged -= new EventHandler(Panel_TextChanged);
			_panel = panel;
			if (_panel != null)
			{
				_panel.TextChanged += new EventHandler(Panel_TextChanged);
				this.Text = _panel.Text;
				_panel.SetParent2(this);
				_panel.Bounds = this.ClientRectangle;
				_panel.SetFloatingWindow(this);
			}
		}

		// The panel fills the window; its dock is the panel's own (none while it floats).
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (_panel != null && _panel.Parent == this)
				_panel.Bounds = this.ClientRectangle;
		}

		// The window never disposes the panels it holds: they leave it first (a panel docked back, or one
		// being disposed, which disposes its window).
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				for (int i = this.Controls.Count - 1; i >= 0; i--)
				{
					if (this.Controls[i] is UIPanelBase)
						this.Controls.RemoveAt(i);
				}
			}
			base.Dispose(disposing);
		}

		private void Panel_TextChanged(object sender, EventArgs e)
		{
			this.Text = _panel.Text;
		}
	}
}
