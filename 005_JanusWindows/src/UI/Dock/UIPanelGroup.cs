// A group of docking panels. It holds its panels and hands the work of
// arranging them to one of the group layouts in 036 UIPanelGroup.cs / OutlookNavigatorGroupLayout, 004 PanelGroup.Horizontal.cs and 005
// TilesPanelGroupLayout (tiles), and hands it the mouse and painting on its own parts.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;

namespace Janus.Windows.UI.Dock
{
	public class UIPanelGroup : UIPanelBase, IPanelContainer
	{
		private UIPanelCollection _panels;
		private PanelGroupStyle _groupStyle = PanelGroupStyle.Tab;
		private PanelGroupLayout _layout;
		private bool _staticGroup;
		private bool _noChildBorders;
		private TabDisplayMode _tabDisplayMode = TabDisplayMode.ImageAndText;
		private TabAlignment _tabsLocation = TabAlignment.Bottom;
		private PanelInfo _dockedInfo;
		private PanelInfo _floatingInfo;
		private bool _closable;
		private bool _allowOutlookButtonsResize = true;
		private bool _showOutlookNavigatorConfigureMenu = true;
		private int _visibleOutlookButtons = -1;

		public UIPanelGroup()
		{
			_panels = new UIPanelCollection(this, true);
			_layout = CreateLayout(_groupStyle);
		}

		public UIPanelGroup(PanelGroupStyle groupStyle) : this()
		{
			this.GroupStyle = groupStyle;
		}

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIPanelCollection Panels
		{
			get { return _panels; }
		}

		/// <summary>
		/// How the group arranges its panels: as tabs, as a task pane or as an Outlook navigator.
		/// </summary>
		[DefaultValue(PanelGroupStyle.Tab)]
		public PanelGroupStyle GroupStyle
		{
			get { return _groupStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(PanelGroupStyle), value))
					throw new InvalidEnumArgumentException();
				if (_groupStyle != value)
				{
					UIPanelBase selected = SelectedPanel;
					if (_layout != null)
						_layout.Dispose();
					_groupStyle = value;
					_layout = CreateLayout(value);
					if (_layout != null)
					{
						_layout.RefreshVisiblePanels();
						if (selected != null)
							_layout.SetSelectedPanel(selected, false);
					}
					InvalidateGroup();
				}
			}
		}

		/// <summary>
		/// The panel shown in front of the others (the selected tab), or null.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIPanelBase SelectedPanel
		{
			get { return _layout != null ? _layout.SelectedPanel : null; }
			set
			{
				if (_layout != null)
					_layout.SelectedPanel = value;
			}
		}

		/// <summary>
		/// A static group keeps its panels: they cannot be docked, undocked or dragged out of it.
		/// </summary>
		[DefaultValue(false)]
		public bool StaticGroup
		{
			get { return _staticGroup; }
			set { _staticGroup = value; InvalidateGroup(); }
		}

		[DefaultValue(false)]
		public bool NoChildBorders
		{
			get { return _noChildBorders; }
			set { _noChildBorders = value; InvalidateGroup(); }
		}

		[DefaultValue(TabDisplayMode.ImageAndText)]
		public TabDisplayMode TabDisplayMode
		{
			get { return _tabDisplayMode; }
			set { _tabDisplayMode = value; InvalidateGroup(); }
		}

		[DefaultValue(TabAlignment.Bottom)]
		public TabAlignment TabsLocation
		{
			get { return _tabsLocation; }
			set { _tabsLocation = value; InvalidateGroup(); }
		}

		/// <summary>
		/// Whether the close button closes the whole group instead of its selected panel.
		/// </summary>
		[DefaultValue(false)]
		public bool Closable
		{
			get { return _closable; }
			set { _closable = value; }
		}

		/// <summary>
		/// Outlook navigator: whether the user can drag the bar above the buttons to show more or fewer.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowOutlookButtonsResize
		{
			get { return _allowOutlookButtonsResize; }
			set { _allowOutlookButtonsResize = value; }
		}

		/// <summary>
		/// Outlook navigator: whether the button strip offers its configure menu.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowOutlookNavigatorConfigureMenu
		{
			get { return _showOutlookNavigatorConfigureMenu; }
			set { _showOutlookNavigatorConfigureMenu = value; InvalidateGroup(); }
		}

		/// <summary>
		/// Outlook navigator: how many panels show as large buttons; -1 shows them all.
		/// </summary>
		[DefaultValue(-1)]
		public int VisibleOutlookButtons
		{
			get { return _visibleOutlookButtons; }
			set
			{
				if (value < -1)
					throw new ArgumentOutOfRangeException("value");
				_visibleOutlookButtons = value;
				InvalidateGroup();
			}
		}

		/// <summary>
		/// True when the group lays its panels side by side (wider than high).
		/// </summary>
		internal bool IsHorizontal
		{
			get { return this.Width >= this.Height; }
		}

		/// <summary>
		/// An auto-hide group's members act as one auto-hide panel.
		/// </summary>
		internal bool ShouldBeAnAutoHidePanel
		{
			get { return this.AutoHide; }
		}

		// The layout that arranges the panels (DockGuideWindow hands it its drop info).
		internal PanelGroupLayout apy
		{
			get { return _layout; }
		}

		#endregion

		private PanelGroupLayout CreateLayout(PanelGroupStyle style)
		{
			switch (style)
			{
				case PanelGroupStyle.Tab:
					return new HorizTabGroupLayout(this);
				case PanelGroupStyle.OfficeTaskPane:
					return new DropDownPanelGroupLayout(this);
				case PanelGroupStyle.OutlookNavigator:
					return new OutlookNavigatorGroupLayout(this);
				case PanelGroupStyle.HorizontalTiles:
					return new TilesPanelGroupLayout(this, TilesPanelGroupLayout.TileDirection.a);
				default:
					return new TilesPanelGroupLayout(this, TilesPanelGroupLayout.TileDirection.b);
			}
		}

		#region Work handed to the layout

		internal void InvalidateGroup()
		{
			if (_layout != null)
			{
				_layout.RefreshVisiblePanels();
				_layout.RefreshGroupLayout();
			}
			this.Invalidate();
		}

		// Once the group's display area is known again, its layout lays the members out over it.
		protected override void RefreshLayout()
		{
			base.RefreshLayout();
			if (_layout != null && PanelManager != null && this.Visible)
				_layout.RefreshGroupLayout();
		}

		internal override void UpdateRelationships()
		{
			base.UpdateRelationships();
			InvalidateGroup();
		}

		internal bool AllowsPanelDocking()
		{
			return !_staticGroup;
		}

		// Whether the panel is shown inside the group's client area.
		internal bool ContainsPanel(UIPanelBase panel)
		{
			return panel != null && this.Controls.Contains(panel);
		}

		internal bool IsPanelMember(UIPanelBase panel)
		{
			return _panels.Contains(panel);
		}

		internal bool IsContainerControl(UIPanelBase panel)
		{
			return _layout != null && _layout.TreatChildPanelTextAsButton();
		}

		internal bool DragsAsGroup()
		{
			return _layout != null && _layout.ShouldDragGroup();
		}

		internal bool CloseActivePanelOnly(UIPanelBase panel)
		{
			return _layout != null && _layout.ProcessCloseButtonClick(panel);
		}

		internal bool AutoHideActivePanel(UIPanelBase panel)
		{
			// A member of an auto-hidden group is hidden with the group: its pin docks the whole group again.
			if (ShouldBeAnAutoHidePanel && !panel.AutoHide)
			{
				DoPanelButtonClick(PanelButtonType.AutoHideButton);
				return true;
			}
			return _layout != null && _layout.ProcessAutoHideButtonClick(panel);
		}

		internal void CaptionButtonClick(UIPanelBase panel, Rectangle bounds)
		{
			if (_layout != null)
				_layout.ProcessCaptionButtonDown(panel, bounds);
		}

		// Lets the layout draw a member's caption bar (a task pane draws it as a pressed button).
		internal bool DrawCaption(Graphics g, PanelCaption captionBar)
		{
			return _layout != null && _layout.PaintChildCaptionBar(g, captionBar);
		}

		internal BorderEdges GetBorderEdge(UIPanelBase panel)
		{
			return _layout != null ? _layout.GetChildPanelEdges(panel) : BorderEdges.All;
		}

		internal BorderEdges GetBorderEdges(UIPanelBase panel)
		{
			return GetBorderEdge(panel);
		}

		#endregion

		#region Input and painting handed to the layout

		// The layout answers the mouse on its own parts (tabs, splitters, buttons) first; it returns
		// true where the panel's own handling goes on.
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (_layout == null || _layout.ProcessMouseDown(e))
				base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_layout == null || _layout.ProcessMouseMove(e))
				base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_layout == null || _layout.ProcessMouseUp(e))
				base.OnMouseUp(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			if (_layout == null || _layout.ProcessDoubleClick())
				base.OnDoubleClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_layout != null && PanelManager != null)
				_layout.ProcessPaint(e);
		}

		public override Cursor Cursor
		{
			get
			{
				Cursor cursor = _layout != null ? _layout.GetCursor(this.PointToClient(Cursor.Position)) : null;
				return cursor != null ? cursor : base.Cursor;
			}
			set { base.Cursor = value; }
		}

		#endregion

		#region Members the layouts call

		// The area inside the group's borders that the layout fills.
		internal Rectangle ai()
		{
			return this.DisplayRectangle;
		}

		// Whether the children share the group's border instead of drawing their own.
		internal bool an()
		{
			return _noChildBorders;
		}

		// Whether the group floats (a caption double-click then docks it).
		internal bool J()
		{
			return this.DockState == PanelDockState.Floating;
		}

		// Asked before the selected panel changes; the group lets it.
		internal bool a(UIPanelBase panel, bool giveFocus)
		{
			return panel == null || _panels.Contains(panel);
		}

		// After the selected panel changed.
		internal void m()
		{
			this.Invalidate();
		}

		// After a member's auto-hide state was toggled.
		internal void Y()
		{
			InvalidateGroup();
		}

		#endregion

		#region IPanelContainer

		bool IPanelContainer.OnPanelAdd(UIPanelBase panel, int index)
		{
			return panel != null && panel != this;
		}

		void IPanelContainer.OnPanelAdded(UIPanelBase panel)
		{
			if (SelectedPanel == null && _layout != null)
				_layout.SetSelectedPanel(panel, false);
			InvalidateGroup();
		}

		bool IPanelContainer.OnPanelRemove(UIPanelBase panel)
		{
			return !_staticGroup || this.DesignMode;
		}

		void IPanelContainer.OnPanelRemoved(UIPanelBase panel)
		{
			if (SelectedPanel == panel && _layout != null)
				_layout.SetSelectedPanel(_panels.Count > 0 ? (UIPanelBase)_panels[0] : null, false);
			InvalidateGroup();
		}

		bool IPanelContainer.OnPanelMove(UIPanelBase panel, int index)
		{
			return true;
		}

		void IPanelContainer.OnPanelMoved(UIPanelBase panel)
		{
			InvalidateGroup();
		}

		void IPanelContainer.InvalidateLayout()
		{
			InvalidateGroup();
		}

		PanelInfo IPanelContainer.GetPanelInfo(PanelDockState dockState)
		{
			if (dockState == PanelDockState.Floating)
			{
				if (_floatingInfo == null)
					_floatingInfo = new PanelInfo(this.Id, dockState);
				return _floatingInfo;
			}
			if (_dockedInfo == null)
				_dockedInfo = new PanelInfo(this.Id, dockState);
			return _dockedInfo;
		}

		#endregion
	}
}
