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
				this.Invalidate();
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
				this.Bounds = new Rectangle(value.X, value.Y, value.Width, Math.Min(TabStripHeight, value.Height));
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
		/// Takes the form's tab out of the group and hands it back (disposing the form when asked).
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

		internal UIMdiChildTab[] GetTabs()
		{
			return this.MdiTabs;
		}

		/// <summary>
		/// Fits the selected form into the group's area and repaints the strip.
		/// </summary>
		internal void RecalcLayout(bool invalidate)
		{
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

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.HasSplitter = false;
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
