// A group of tabbed MDI child forms. It holds the tabs of its forms, shows
// the selected one, and lays itself out in the area its manager gives it.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	public class UIMdiTabGroup : Control, IJanusXmlLayoutsSupport
	{
		private const int TabStripHeight = 24;

		private UIMdiTabGroupManager _manager;
		private ArrayList _tabs = new ArrayList();
		private UIMdiChildTab _selectedTab;
		private UISplitterMdi _splitter;
		private Rectangle _tabArea;
		private bool _isActiveGroup;
		private MdiTabItemCollection _strip;

		// The share of the MDI client this group takes; -1 until the manager spreads the groups.
		internal float splitPercent = -1f;

		internal UIMdiTabGroup(UIMdiTabGroupManager manager)
		{
			this._manager = manager;
		}

		#region Properties

		public UIPanelManager PanelManager
		{
			get { return _manager != null ? _manager.PanelManager : null; }
		}

		/// <summary>
		/// The tabs of the group, in order.
		/// </summary>
		public UIMdiChildTab[] MdiTabs
		{
			get { return (UIMdiChildTab[])_tabs.ToArray(typeof(UIMdiChildTab)); }
		}

		public int TabCount
		{
			get { return _tabs.Count; }
		}

		public UIMdiChildTab SelectedTab
		{
			get { return _selectedTab; }
		}

		/// <summary>
		/// The form of the selected tab; setting it selects that form's tab and activates the form.
		/// </summary>
		public Form SelectedForm
		{
			get { return _selectedTab != null ? _selectedTab.Form : null; }
			set
			{
				UIMdiChildTab tab = FindTab(value);
				if (tab == null)
					return;
				_selectedTab = tab;
				foreach (UIMdiTabGroup g in this.TabGroups)
					g._isActiveGroup = (g == this);
				if (!value.IsDisposed && value.MdiParent != null && value.MdiParent.ActiveMdiChild != value)
					value.Activate();
				RecalcLayout(true);
			}
		}

		internal bool IsActiveGroup
		{
			get { return _isActiveGroup; }
		}

		/// <summary>
		/// The other groups of the same manager, this one included.
		/// </summary>
		internal ArrayList TabGroups
		{
			get { return _manager != null ? _manager.Groups : new ArrayList(new object[] { this }); }
		}

		internal int GroupIndex
		{
			get { return this.TabGroups.IndexOf(this); }
		}

		/// <summary>
		/// Whether a splitter follows the group (all groups but the last have one).
		/// </summary>
		internal bool HasSplitter
		{
			get { return _splitter != null; }
			set
			{
				if (value && _splitter == null)
				{
					_splitter = new UISplitterMdi(this);
					_splitter.Parent = this.Parent;
				}
				else if (!value && _splitter != null)
				{
					_splitter.Dispose();
					_splitter = null;
				}
			}
		}

		internal UISplitterMdi Splitter
		{
			get { return _splitter; }
		}

		/// <summary>
		/// The area of the MDI client the group's forms fill; the tab strip sits on its top edge.
		/// </summary>
		internal Rectangle TabArea
		{
			get { return _tabArea; }
			set
			{
				_tabArea = value;
				Rectangle strip = new Rectangle(value.X, value.Y, value.Width, Math.Min(TabStripHeight, value.Height));
				MdiClient client = _manager != null ? _manager.MdiClient : null;
				if (client != null && this.Parent != null && this.Parent != client)
					strip.Location = this.Parent.PointToClient(client.PointToScreen(strip.Location));
				this.Bounds = strip;
				this.BringToFront();
			}
		}

		internal Rectangle TabGroupStrip
		{
			get { return this.Bounds; }
		}

		// The group's share of the MDI client (splitPercent), which the splitter moves between
		// neighbouring groups of a column or of a row.
		internal float FixedDockedHeight
		{
			get { return splitPercent; }
			set { splitPercent = value; }
		}

		internal float dFixedDockedWidth
		{
			get { return splitPercent; }
			set { splitPercent = value; }
		}

		#endregion

		#region Tabs

		private UIMdiChildTab FindTab(Form form)
		{
			foreach (UIMdiChildTab tab in _tabs)
			{
				if (tab.Form == form)
					return tab;
			}
			return null;
		}

		internal bool ContainsForm(Form form)
		{
			return FindTab(form) != null;
		}

		internal void AddMdiChild(Form form)
		{
			if (form != null && !ContainsForm(form))
				AddMdiChild(new UIMdiChildTab(form));
		}

		internal void AddMdiChild(UIMdiChildTab tab)
		{
			if (tab == null || _tabs.Contains(tab))
				return;
			_tabs.Add(tab);
			tab.SetTabGroup(this);
			if (_selectedTab == null)
				_selectedTab = tab;
			RecalcLayout(true);
		}

		/// <summary>
		/// Takes the form's tab out of the group and hands it back (released when asked).
		/// </summary>
		internal UIMdiChildTab Remove(Form form, bool dispose)
		{
			UIMdiChildTab tab = FindTab(form);
			if (tab == null)
				return null;
			int index = _tabs.IndexOf(tab);
			_tabs.RemoveAt(index);
			tab.SetTabGroup(null);
			if (_selectedTab == tab)
				_selectedTab = _tabs.Count == 0 ? null : (UIMdiChildTab)_tabs[Math.Min(index, _tabs.Count - 1)];
			if (dispose)
				tab.Dispose();
			RecalcLayout(true);
			return tab;
		}

		// The tab strip: the tab buttons of the group's forms with the strip's close, scroll and
		// open-documents buttons (null until the group has a manager).
		internal MdiTabItemCollection GetTabs()
		{
			if (_strip == null && this.PanelManager != null)
			{
				_strip = new MdiTabItemCollection(this);
				RebuildStrip();
			}
			return _strip;
		}

		/// <summary>
		/// Fits the selected form into the group's area and repaints the strip.
		/// </summary>
		internal void RecalcLayout(bool invalidate)
		{
			RebuildStrip();
			if (_selectedTab != null && !_tabArea.IsEmpty)
			{
				Form f = _selectedTab.Form;
				if (!f.IsDisposed && f.WindowState == FormWindowState.Normal)
					f.Bounds = new Rectangle(_tabArea.X, _tabArea.Y + this.Height, _tabArea.Width, Math.Max(0, _tabArea.Height - this.Height));
			}
			if (invalidate)
				this.Invalidate();
		}

		internal UIFormatStyle GetStyle(UIMdiChildTab tab, Office2003TabColor tabColor, bool hot)
		{
			UIPanelManager manager = this.PanelManager;
			if (manager == null)
				return new UIFormatStyle();
			return manager.GetTabColorButtonFormatStyle(hot, tab != null && tab == _selectedTab, false, !this.Enabled);
		}

		#endregion

		#region Tab strip

		// Makes a tab button for each form, marks the selected one and lays the strip out.
		private void RebuildStrip()
		{
			if (_strip == null)
				return;
			UIPanelManager manager = this.PanelManager;
			_strip.Clear();
			foreach (UIMdiChildTab tab in _tabs)
			{
				TabButton button = new TabButton(TabButtonType.ChildForm, tab, this, manager.UseCompatibleTextRendering,
					manager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab, manager.TabbedMdiSettings.cpw());
				button.IsTabSelected = tab == _selectedTab;
				_strip.Add(button);
			}
			if (this.IsHandleCreated && this.Width > 0)
			{
				using (Graphics g = this.CreateGraphics())
					_strip.PerformLayout(g, this.Font, this.Width, this.ClientRectangle, -1);
				if (_selectedTab != null)
					_strip.EnsureVisible(_selectedTab.Form);
			}
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new MdiTabGroupAccessibleObject(this);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			GetTabs();
			RebuildStrip();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RebuildStrip();
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			MdiTabItemCollection strip = GetTabs();
			UIPanelManager manager = this.PanelManager;
			if (strip == null || manager == null)
				return;
			Graphics g = e.Graphics;
			PanelPainterBase painter = manager.Renderer;
			UIFormatStyle stripStyle = GetStyle(null, _isActiveGroup ? Office2003TabColor.Active : Office2003TabColor.Inactive, false);
			painter.DrawMdiBackground(g, this, this.ClientRectangle, stripStyle);
			for (int i = 0; i < strip.Count; i++)
			{
				TabButton button = strip[i];
				Rectangle bounds = strip.GetTabBounds(i, false);
				if (bounds.IsEmpty)
					continue;
				bool selected = button.MdiChild == _selectedTab;
				ButtonState state = selected ? ButtonState.Selected : (button.IsMouseOver ? ButtonState.Hot : ButtonState.Normal);
				UIFormatStyle style = GetStyle(button.MdiChild, button.TabColor, button.IsMouseOver);
				painter.DrawMdiTabBackground(g, this, style, state, bounds, selected);
				painter.DrawMdiTabForeground(g, this, button.MdiChild, style, state, bounds, e.ClipRectangle);
			}
			DrawStripButton(g, strip.CloseButton);
			DrawStripButton(g, strip.ActiveFilesButton);
			DrawStripButton(g, strip.ScrollLeftButton);
			DrawStripButton(g, strip.ScrollRightButton);
		}

		private static void DrawStripButton(Graphics g, TabButton button)
		{
			if (button == null || !button.Visible)
				return;
			Rectangle bounds = button.DrawingRectangle;
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			System.Windows.Forms.ButtonState state = button.IsMouseDown ? System.Windows.Forms.ButtonState.Pushed : System.Windows.Forms.ButtonState.Flat;
			if (button.IsDisabled)
				state |= System.Windows.Forms.ButtonState.Inactive;
			switch (button.ButtonType)
			{
				case TabButtonType.Close:
					ControlPaint.DrawCaptionButton(g, bounds, CaptionButton.Close, state);
					break;
				case TabButtonType.ScrollLeft:
					ControlPaint.DrawScrollButton(g, bounds, ScrollButton.Left, state);
					break;
				case TabButtonType.ScrollRight:
					ControlPaint.DrawScrollButton(g, bounds, ScrollButton.Right, state);
					break;
				case TabButtonType.ActiveFiles:
					ControlPaint.DrawComboButton(g, bounds, state);
					break;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			MdiTabItemCollection strip = GetTabs();
			if (strip == null)
				return;
			TabButton hit = strip.HitTest(this.SelectedForm, e.X, e.Y);
			TabButton hot = hit != null && hit.ButtonType == TabButtonType.ChildForm ? hit : null;
			if (strip.HotTab != hot)
			{
				strip.HotTab = hot;
				this.Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			MdiTabItemCollection strip = GetTabs();
			if (strip != null && strip.HotTab != null)
			{
				strip.HotTab = null;
				this.Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			MdiTabItemCollection strip = GetTabs();
			if (strip == null || e.Button != MouseButtons.Left)
				return;
			TabButton hit = strip.HitTest(this.SelectedForm, e.X, e.Y);
			if (hit != null)
				hit.PerformDefault();
		}

		/// <summary>
		/// A tab's button selects its form; the strip's buttons close the selected form, scroll the tabs
		/// or open the menu of the group's forms.
		/// </summary>
		internal void PerformTabDefaultAction(TabButton button)
		{
			MdiTabItemCollection strip = GetTabs();
			switch (button.ButtonType)
			{
				case TabButtonType.ChildForm:
					d(button);
					break;
				case TabButtonType.Close:
					Form form = button.MdiChild != null ? button.MdiChild.Form : this.SelectedForm;
					if (form != null)
						form.Close();
					break;
				case TabButtonType.ScrollLeft:
					strip.FirstVisibleIndex = strip.FirstVisibleIndex - 1;
					this.Invalidate();
					break;
				case TabButtonType.ScrollRight:
					strip.FirstVisibleIndex = strip.FirstVisibleIndex + 1;
					this.Invalidate();
					break;
				case TabButtonType.ActiveFiles:
					strip.ShowActiveFilesMenu();
					break;
			}
		}

		// Brings a tab the strip cannot show to its front, where it is in view.
		internal void c(UIMdiChildTab tab)
		{
			if (tab == null || !_tabs.Contains(tab) || _tabs.IndexOf(tab) == 0)
				return;
			_tabs.Remove(tab);
			_tabs.Insert(0, tab);
			MdiTabItemCollection strip = GetTabs();
			if (strip != null)
				strip.FirstVisibleIndex = 0;
			RecalcLayout(true);
		}

		// Selects the form of a tab button.
		internal void d(TabButton button)
		{
			if (button != null && button.MdiChild != null)
				this.SelectedForm = button.MdiChild.Form;
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.HasSplitter = false;
				if (_strip != null)
				{
					_strip.ReleaseContextMenu();
					_strip = null;
				}
			}
			base.Dispose(disposing);
		}

		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			writer.AddValue("IsActiveGroup", _isActiveGroup);
			writer.AddValue("SplitPercent", splitPercent);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			_isActiveGroup = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsActiveGroup", typeof(bool), false);
			splitPercent = (float)JanusLayoutReader.GetPropertyValue(reader, "SplitPercent", typeof(float), -1f);
		}

		#endregion
	}
}
