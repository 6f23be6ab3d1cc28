// The strip along one side of the container that shows a tab for each auto-hide panel docked to that
// side, and for each panel of an auto-hide group. Pointing at or clicking a tab slides the panel (or its
// group, with that panel selected) out in an AutoHideContainer.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	internal class UIAutoHideStrip : Control
	{
		private const int StripSize = 24;
		private const int TabGap = 4;

		private UIPanelManager _manager;
		private AutoHideStripDock _stripDock;
		private ArrayList _panels = new ArrayList();
		private AutoHideContainer _panelForm;
		private UIPanelBase _hotPanel;

		internal UIAutoHideStrip(UIPanelManager manager, AutoHideStripDock stripDock)
		{
			this._manager = manager;
			this._stripDock = stripDock;
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, false);
			switch (stripDock)
			{
				case AutoHideStripDock.Left:
					this.Dock = DockStyle.Left;
					this.Width = StripSize;
					break;
				case AutoHideStripDock.Right:
					this.Dock = DockStyle.Right;
					this.Width = StripSize;
					break;
				case AutoHideStripDock.Top:
					this.Dock = DockStyle.Top;
					this.Height = StripSize;
					break;
				default:
					this.Dock = DockStyle.Bottom;
					this.Height = StripSize;
					break;
			}
		}

		internal AutoHideStripDock StripDock
		{
			get { return this._stripDock; }
		}

		internal UIPanelManager PanelManager
		{
			get { return this._manager; }
		}

		internal bool IsVertical
		{
			get { return this._stripDock == AutoHideStripDock.Left || this._stripDock == AutoHideStripDock.Right; }
		}

		/// <summary>
		/// The panels the strip shows, in tab order.
		/// </summary>
		internal UIPanelBase[] Panels
		{
			get { return (UIPanelBase[])this._panels.ToArray(typeof(UIPanelBase)); }
		}

		/// <summary>
		/// The panel slid out of the strip (of a group, its selected panel), or null.
		/// </summary>
		internal UIPanelBase ActivePanel
		{
			get
			{
				UIPanelBase panel = this._panelForm != null ? this._panelForm.getPanel : null;
				return panel is UIPanelGroup ? ((UIPanelGroup)panel).SelectedPanel : panel;
			}
		}

		/// <summary>
		/// The panel or auto-hide group that slides out for the panel of a tab.
		/// </summary>
		internal UIPanelBase GetHost(UIPanelBase panel)
		{
			return panel == null || this._panels.Contains(panel) ? panel : panel.ParentGroup;
		}

		internal void SetPanels(ArrayList panels)
		{
			if (this._panelForm != null && !panels.Contains(this._panelForm.getPanel))
				RemovePanelForm();
			this._panels = panels;
			UpdateVisibility();
		}

		/// <summary>
		/// Slides the panel out; another panel of the strip that is out goes back first.
		/// </summary>
		internal void Activate(UIPanelBase panel, bool focus)
		{
			UIPanelBase host = GetHost(panel);
			if (host == null || !this._panels.Contains(host) || panel.Closed)
				return;
			if (host != panel)
				((UIPanelGroup)host).SelectedPanel = panel;
			if (this._panelForm != null && this._panelForm.getPanel != host)
				RemovePanelForm();
			if (this._panelForm == null)
			{
				this._panelForm = new AutoHideContainer(this, host);
				this._panelForm.show(true, focus);
			}
			if (focus)
				panel.Focus();
			this.Invalidate();
		}

		internal void Deactivate(UIPanelBase panel)
		{
			if (this._panelForm != null && this._panelForm.getPanel == GetHost(panel))
				this._panelForm.hide(true);
		}

		/// <summary>
		/// Puts the slid-out panel back at once.
		/// </summary>
		internal void RemovePanelForm()
		{
			if (this._panelForm != null)
				this._panelForm.hide(false);
		}

		// Called by the container once it has put the panel back.
		internal void unReferenceAutoHideContainer()
		{
			this._panelForm = null;
			this.Invalidate();
		}

		/// <summary>
		/// The strip shows while one of its panels is open (not closed).
		/// </summary>
		internal void UpdateVisibility()
		{
			bool visible = false;
			foreach (UIPanelBase panel in this._panels)
			{
				if (!panel.Closed)
				{
					visible = true;
					break;
				}
			}
			this.Visible = visible;
			this.Invalidate();
		}

		/// <summary>
		/// The panel whose tab holds the point (client coordinates), or null.
		/// </summary>
		internal UIPanelBase PanelFromPoint(int x, int y)
		{
			using (Graphics g = this.CreateGraphics())
			{
				foreach (DictionaryEntry entry in GetTabBounds(g))
				{
					if (((Rectangle)entry.Value).Contains(x, y))
						return (UIPanelBase)entry.Key;
				}
			}
			return null;
		}

		/// <summary>
		/// The tab of each open panel, laid one after the other along the strip; a group shows a tab for
		/// each of its panels.
		/// </summary>
		private ArrayList GetTabBounds(Graphics g)
		{
			ArrayList tabs = new ArrayList();
			int position = TabGap;
			foreach (UIPanelBase item in this._panels)
			foreach (UIPanelBase panel in item is UIPanelGroup ? (IEnumerable)((UIPanelGroup)item).Panels : new UIPanelBase[] { item })
			{
				if (panel.Closed || item.Closed)
					continue;
				int length = GetTabLength(g, panel);
				Rectangle bounds = this.IsVertical
					? new Rectangle(0, position, this.Width - 2, length)
					: new Rectangle(position, 0, length, this.Height - 2);
				if (this._stripDock == AutoHideStripDock.Right)
					bounds.X = 2;
				else if (this._stripDock == AutoHideStripDock.Bottom)
					bounds.Y = 2;
				tabs.Add(new DictionaryEntry(panel, bounds));
				position += length + TabGap;
			}
			return tabs;
		}

		private int GetTabLength(Graphics g, UIPanelBase panel)
		{
			int length = 8;
			if (ShowImage(panel))
				length += 16 + 4;
			if (ShowText(panel) && panel.Text != null && panel.Text.Length > 0)
				length += (int)Math.Ceiling(g.MeasureString(panel.Text, panel.Font).Width);
			return length;
		}

		private bool ShowImage(UIPanelBase panel)
		{
			TabDisplayMode mode = panel.AutoShowTabDisplay;
			if (mode == TabDisplayMode.Text)
				return false;
			return !panel.GetSmallIcon().Empty;
		}

		private bool ShowText(UIPanelBase panel)
		{
			switch (panel.AutoShowTabDisplay)
			{
				case TabDisplayMode.Image:
					return panel.GetSmallIcon().Empty;
				case TabDisplayMode.ImageAndTextOnSelected:
					return panel == this.ActivePanel || panel.GetSmallIcon().Empty;
				default:
					return true;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			PanelPainterBase painter = this._manager.PanelLayoutStyle;
			Graphics g = e.Graphics;
			painter.DrawAutoHideStripBackground(g, this, this.ClientRectangle, this._stripDock);
			foreach (DictionaryEntry entry in GetTabBounds(g))
			{
				UIPanelBase panel = (UIPanelBase)entry.Key;
				Rectangle bounds = (Rectangle)entry.Value;
				ButtonState state = panel == this.ActivePanel ? ButtonState.Selected
					: (panel == this._hotPanel ? ButtonState.Hot : ButtonState.Normal);
				UIFormatStyle style = panel.GetTabButtonFormatStyle(state);
				Font font = style.GetRenderingFont(panel.Font);
				if (this.IsVertical)
					painter.DrawAutoHideTabVertical(g, panel, style, font, state, bounds, ShowText(panel), ShowImage(panel), this._stripDock == AutoHideStripDock.Left);
				else
					painter.DrawAutoHideTabHorizontal(g, panel, style, font, state, bounds, ShowText(panel), ShowImage(panel), this._stripDock == AutoHideStripDock.Top);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			UIPanelBase panel = PanelFromPoint(e.X, e.Y);
			if (panel != this._hotPanel)
			{
				this._hotPanel = panel;
				this.Invalidate();
				if (panel != null)
					this.ResetMouseEventArgs();
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover(e);
			if (this._hotPanel != null)
				Activate(this._hotPanel, false);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this._hotPanel = null;
			this.Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			UIPanelBase panel = PanelFromPoint(e.X, e.Y);
			if (panel != null && e.Button == MouseButtons.Left)
				Activate(panel, true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				RemovePanelForm();
			base.Dispose(disposing);
		}
	}
}
