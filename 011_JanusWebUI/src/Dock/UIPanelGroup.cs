/*
 * Renders a group of child panels as horizontal tiles, vertical tiles, a navigator with a button
 * area, or tabs, depending on GroupStyle, and emits the CSS rules and the client UIPanelGroup2
 * constructor call that go with that layout. Style data moves through two hashtables in a fixed
 * order: GetDesignerStyle clears CssPostBack and fills CssHotDefinitionTabs with the tab state
 * styles, GetCssDefinition turns those and the navigator button styles into rules and stores the
 * chosen class names in CssPostBack, and GetScriptDefinition and the tab and navigator renderers
 * then read those names. The selection lives in _selectedPanelObject, with its index kept in view
 * state under SelectedPanelKey. SerializeLayout and DeserializeLayout write and read the same
 * settings with matching defaults. ApplyClientStatusCore turns the comma-separated status posted
 * back by the browser into panel sizes, visible button counts, a new selection or closed tabs.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.UI.Dock;
using Janus.Web.UI.Design;
using Janus.Windows.Common.Layouts;
using System.Drawing;
using Janus.Web.UI.Internal;
using Janus.Web.Common;
using System.ComponentModel;
using System.Collections;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Represents a set of panels that can contain multiple panels. The panels can be arranged in 3 different fashions, known as styles. These are:
	/// the 'tiled' style, the 'Outlook Navigator' style and the 'tab' style.
	/// </summary>
	[System.Web.UI.ControlBuilder(typeof(UIPanelGroupBuilder))]
	[System.Web.UI.ParseChildren(false)]
	[System.Web.UI.PersistChildren(false)]
	public class UIPanelGroup : UIPanelBase
	{
		#region Members

		/// <summary>
		/// Maps keys such as "panel0TabItemKeySelected" or "panel0Button" to the CSS class names
		/// chosen by GetCssDefinition; tab keys hold a String and navigator keys a String[4].
		/// GetDesignerStyle clears it and GetCssDefinition adds with Hashtable.Add, so a second
		/// GetCssDefinition without a clear in between throws on the duplicate key.
		/// </summary>
		private Hashtable _hashCssPostBack = null;
		/// <summary>
		/// Holds the UIFormatStyle for each tab state, keyed like CssPostBack. Only
		/// GetDesignerStyle fills it, and GetCssDefinition and RenderTabs cast its entries without
		/// a null check, so the tab path needs GetDesignerStyle to have run first.
		/// </summary>
		private Hashtable _hashHotDefinitionTabs = null;
		/// <summary>
		/// Created on first read of Panels; members that use the field directly treat null as no
		/// panels.
		/// </summary>
		private UIPanelCollection _panels = null;
		/// <summary>
		/// The selected child. Changes made through SetSelectedPanelCore also record its index in
		/// view state, while InitializePanelObjectCore assigns it directly without doing so.
		/// </summary>
		internal UIPanelBase _selectedPanelObject = null;
		/// <summary>
		/// Three-state flag for RenderNavigatorPanels: null before any hand-off, true once a closed
		/// selected panel has been passed over, false once the next open panel has been shown in
		/// its place. Nothing shown sets it back to null, so the hand-off happens at most once per
		/// instance.
		/// </summary>
		private object _postBackOnSelection = null;
		/// <summary>
		/// Index stored by the SelectedPanelIndex setter and applied in InitializePanelObjectCore;
		/// -1 means none was given.
		/// </summary>
		private int _position = -1;
		/// <summary>
		/// Cache for OriginalHeightTiled; -1 means not yet computed.
		/// </summary>
		private int _originalHeightTiled = -1;
		/// <summary>
		/// Cache for SeparatorsCount; -1 means not yet computed.
		/// </summary>
		private int _separatorsCount = -1;

		/// <summary>
		/// Pixel sizes used in rendering: defaultOutlookSmallButtonsHeight sets the navigator's
		/// bottom button row, defaultOutlookSeparatorHeight the splitter row between buttons and
		/// panel, and defaultTabsHeight is taken off the container height of tab groups.
		/// </summary>
		protected internal const Int32 defaultOutlookSmallButtonsHeight = 30;
		protected internal const Int32 defaultOutlookSeparatorHeight = 6;
		protected internal const Int32 defaultVerticalTilesSeparatorWidth = 4;
		protected internal const Int32 defaultTabsHeight = 25;
		/// <summary>
		/// Here -1 means no limit on visible buttons; it is also the lowest value
		/// VisibleOutlookButtons accepts.
		/// </summary>
		protected internal const Int32 defaultVisibleOutlookButtons = -1;
		/// <summary>
		/// Image file for the navigator splitter row, resolved through PanelManager.GetImageUrl or
		/// GetClientScriptResourceUrl depending on HasImagesPath.
		/// </summary>
		protected internal const String defaultBackgroundOutlookSeparator = "onsplitback.gif";

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public UIPanelGroup()
			: base()
		{
			// PanelType is set in the constructor, so every instance reports the group type from
			// creation on.
			this.panelType = UIPanelType.PanelGroup;
		}

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public UIPanelGroup(PanelGroupStyle groupStyle) : this()
		{
			// Runs after the parameterless constructor through this(); the GroupStyle setter
			// throws InvalidEnumArgumentException for values outside PanelGroupStyle.
			this.GroupStyle = groupStyle;
		}
		#endregion

		#region Private/Internal properties

		/// <summary>
		/// Gets a value indicating whether all the panels have been closed.
		/// </summary>
		private Boolean AllPanelsClosed
		{
			get
			{
				// Returns true for an empty collection, since the loop never finds an open panel.
				foreach(UIPanelBase panel in this.Panels)
					if (!panel.Closed)
						return false;

				return true;
			}
		}

		private Int32 CountClosedPanels
		{
			get
			{
				// Counts closed panels; GetScriptDefinition sends this count to the client for
				// both tile styles.
				Int32 countClosePanels = 0;
				foreach(UIPanelBase panel in this.Panels)
					if (panel.Closed)
						countClosePanels++;

				return countClosePanels;
			}
		}

		private Int32 OriginalCount
		{
			get
			{
				// Counts open panels whose size along the tiling axis is not fixed: Width for
				// vertical tiles and Height for horizontal tiles, each counting when empty or a
				// percentage. Tab and navigator groups always give 0. For vertical tiles with
				// widths 50%, 200px and empty, plus one closed panel, the count is 2.
				Int32 originalPanels = 0;
				foreach(UIPanelBase panel in this.Panels)
					if (!panel.Closed)
					{
						if (this.GroupStyle == PanelGroupStyle.VerticalTiles)
						{
							if (panel.Width.IsEmpty ||
								panel.Width.Type == UnitType.Percentage)
								originalPanels++;
						}
						else
						{
							if (this.GroupStyle == PanelGroupStyle.HorizontalTiles)
							{
								if (panel.Height.IsEmpty ||
									panel.Height.Type == UnitType.Percentage)
									originalPanels++;
							}
						}
					}

				return originalPanels;
			}
		}

		private String CalculateLayouts
		{
			get
			{
				// Builds one character per gap between neighbouring panels, so Count panels give
				// Count-1 slots and an empty collection gives "[]". Each slot starts as "," and
				// becomes "-" when the panel at that index is open; an open panel also marks the
				// slot before it when that slot's index is above 0. The result is wrapped in
				// brackets and passed to the client by the tile branches of GetScriptDefinition.
				String[] _layouts;
				if (this._panels.Count == 0)
					_layouts = new String[0];
				else _layouts = new String[this.Panels.Count - 1];


				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					if (index < _layouts.Length)
						_layouts[index] = ",";

					if (!this.Panels[index].Closed)
					{
						if (index < _layouts.Length)
							_layouts[index] = "-";

						if (index - 1 > 0)
							_layouts[index - 1] = "-";
					}

				}

				return String.Format("[{0}]", String.Join(String.Empty, _layouts));
			}
		}

		internal bool AreAllPanelsClosed()
		{
			return false;
		}

		/// <summary>
		/// Gets or sets the style of the UIPanelGroup.
		/// </summary>
		[Description("Determines the style of the UIPanelGroup")]
		[DefaultValue(PanelGroupStyle.HorizontalTiles)]
		public PanelGroupStyle GroupStyle
		{
			set
			{
				// Undefined enum values are rejected here, which is why RenderContents can treat
				// any other value as not implemented.
				if (!Enum.IsDefined(typeof(PanelGroupStyle), value))
					throw new InvalidEnumArgumentException();

				// HorizontalTiles is the default and is stored as null, so a group that keeps it
				// adds nothing to view state; the getter maps a missing entry back to
				// HorizontalTiles.
				if (value != this.GroupStyle)
				{
					if (value == PanelGroupStyle.HorizontalTiles)
						this.ViewState["groupStyle"] = null;
					else this.ViewState["groupStyle"] = value;
				}
			}
			get
			{
				object _groupStyle = this.ViewState["groupStyle"];

				if (_groupStyle != null)
					return (PanelGroupStyle) _groupStyle;

				return PanelGroupStyle.HorizontalTiles;
			}
		}

		/// <summary>
		/// Gets the panels contained in this group.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIPanelCollection Panels
		{
			get
			{
				if (this._panels == null)
				{
					this._panels = new UIPanelCollection(this);
				
					// A collection created while the control already tracks view state starts
					// tracking at once, so panels added afterwards are saved. TrackViewState
					// covers a collection that exists before tracking begins.
					if (this.IsTrackingViewState)
						((IStateManager) this._panels).TrackViewState();				
				}
				return this._panels;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public UIPanelBase SelectedPanel
		{
			get
			{
				return this._selectedPanelObject;
			}
			set
			{
				// Delegates to SetSelectedPanelCore, which raises the manager's preview and
				// changed events, may cancel or throw, and does nothing when the same panel is set
				// again.
				this.SetSelectedPanelCore(value);
			}
		}

		[DefaultValue(-1)]
		[Description("Gets or sets a value specifying the width of the splitter bar in a tiled panel group.")]
		public int SplitterSize
		{
			get
			{
				object _splitterSize = this.ViewState["splitterSize"];

				if (_splitterSize != null)
					return (Int32) _splitterSize;

				return -1;
			}
			set
			{
				// -1 is the default, meaning the manager's size applies, and is stored as null;
				// values below -1 throw ArgumentOutOfRangeException.
				if (value < -1)
					throw new ArgumentOutOfRangeException();
				if (value == -1)
					this.ViewState["splitterSize"] = null;
				else
				{
					this.ViewState["splitterSize"] = value;
				}
			}
		}

		private int PanelGroupSplitterSize 
		{
			get
			{
				// Example: SplitterSize -1 with a manager splitter size of 4 gives 4, while
				// SplitterSize 6 gives 6 whatever the manager holds. PanelManager must be set when
				// SplitterSize is -1.
				if (this.SplitterSize == -1)
					return this.PanelManager.SplitterSize;
				else return this.SplitterSize;
			}
		}

		internal void SetSelectedPanelCore(UIPanelBase selectedPanel)
		{
			// Used by the SelectedPanel setter and by client status handling, so this path always
			// raises the manager's selection events.
			this.SetSelectedPanelCore(selectedPanel, true);
		}

		internal void SetSelectedPanelCore(UIPanelBase selectedPanel, bool setSelectedOnPanel)
		{
			// Reference comparison: selecting the current panel again, or null when nothing is
			// selected, returns without events or view state changes.
			if (selectedPanel != this._selectedPanelObject)
			{
				// A panel whose _parentGroup is not this group throws InvalidOperationException;
				// null is allowed and clears the selection.
				if ((selectedPanel != null) && (selectedPanel.parentPanelGroup != this))
					throw new InvalidOperationException();

				Boolean canceled = false;

				// The preview runs only with a manager and when setSelectedOnPanel is true; a true
				// result cancels and leaves both the field and view state unchanged. Restores from
				// view state and from a saved layout pass false, so no events fire then.
				if (this.PanelManager != null)
					if (setSelectedOnPanel)
						canceled = this.PanelManager.OnSelectedPanelChanging(selectedPanel);

				if (!canceled)
				{
					this._selectedPanelObject = selectedPanel;

					if (this.PanelManager != null)
						if (setSelectedOnPanel)
							this.PanelManager.OnSelectedPanelChanged(selectedPanel);
				
					// The index, not the panel, goes to view state under SelectedPanelKey, so
					// LoadViewState can resolve it against the restored Panels.
					if (selectedPanel == null)
						this.ViewState["SelectedPanelKey"] = null;
					else this.ViewState["SelectedPanelKey"] = this.Panels.IndexOf(selectedPanel);
				}
			}
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// For UI design purposes only, do not use.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(-1)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int SelectedPanelIndex
		{
			get
			{
				if (this._selectedPanelObject == null)
					return -1;
				else return this.Panels.IndexOf(this._selectedPanelObject);
			}
			set
			{
				// Only stored; the getter keeps reporting the current selection until
				// InitializePanelObjectCore applies this value, and that method throws when it
				// lies outside -1 to Count-1.
				this._position = value;
			}
		}

		internal bool IsTabStyleSeparator()
		{
			// This method and GetTabStripAlignment read PanelManager.TabSettings directly, so both
			// need a manager.
			return this.PanelManager.TabSettings.TabSeparator;
		}

		internal TabStripAlignment GetTabStripAlignment()
		{
			return this.PanelManager.TabSettings.TabStripAlignment;
		}

		internal String GetSelectedTabCssClasses()
		{
			// Reads the selected-tab class name for each panel index from CssPostBack and emits a
			// JavaScript array of quoted strings, such as ["c0","c1"] for two panels. A missing
			// key yields "" because String.Format prints null as empty. The three methods below
			// follow the same pattern with their own key suffixes.
			StringBuilder layouts = new StringBuilder();

			for(Int32 index = 0; index < this.Panels.Count; index++)
			{
				String panelKey = String.Format("panel{0}TabItemKeySelected", index);
				if (layouts.Length > 0)
					layouts.Append(",");

				layouts.Append(String.Format("\"{0}\"", this.CssPostBack[panelKey]));
			}
		
			return String.Format("[{0}]", layouts.ToString());
		}

		internal String GetHotTabCssClasses()
		{
			StringBuilder layouts = new StringBuilder();

			for(Int32 index = 0; index < this.Panels.Count; index++)
			{
				// Keys end in TabItemKeyHot, matching those GetCssDefinition adds in its hot-tab
				// block.
				String panelKey = String.Format("panel{0}TabItemKeyHot", index);
				if (layouts.Length > 0)
					layouts.Append(",");

				layouts.Append(String.Format("\"{0}\"", this.CssPostBack[panelKey]));
			}
		
			return String.Format("[{0}]", layouts.ToString());
		}

		internal String GetTabCssClasses()
		{
			StringBuilder layouts = new StringBuilder();

			for(Int32 index = 0; index < this.Panels.Count; index++)
			{
				// Keys end in TabItemKey, the state of tabs that are neither selected, hot nor
				// pressed.
				String panelKey = String.Format("panel{0}TabItemKey", index);
				if (layouts.Length > 0)
					layouts.Append(",");

				layouts.Append(String.Format("\"{0}\"", this.CssPostBack[panelKey]));
			}
		
			return String.Format("[{0}]", layouts.ToString());
		}
		
		internal String GetPressedTabCssClasses()
		{
			StringBuilder layouts = new StringBuilder();

			for(Int32 index = 0; index < this.Panels.Count; index++)
			{
				// Keys end in TabItemKeyPressed; all four arrays share the Panels index order.
				String panelKey = String.Format("panel{0}TabItemKeyPressed", index);
				if (layouts.Length > 0)
					layouts.Append(",");

				layouts.Append(String.Format("\"{0}\"", this.CssPostBack[panelKey]));
			}
		
			return String.Format("[{0}]", layouts.ToString());
		}

		/// <summary>
		/// Determines whether the 'Configure Buttons' menu is shown in an Outlook Navigator group. 
		/// </summary>
		[Description("Determines whether the 'Configure Buttons' menu is shown in an Outlook Navigator group. ")]
		[DefaultValue(true)]
		public bool ShowOutlookNavigatorConfigureMenu
		{
			get
			{
				object visible = this.ViewState["showOutlookNavigatorConfigureMenu"];

				// A missing entry means true; the setter stores only false, so the default costs
				// no view state.
				return(visible == null || (bool)visible);
			}
			set
			{
				if (value)
					this.ViewState["showOutlookNavigatorConfigureMenu"] = null;
				else
					this.ViewState["showOutlookNavigatorConfigureMenu"] = value;
			}
		}
		
		/// <summary>
		/// Determines how many panel buttons are visible in an Outlook Navigator group.
		/// </summary>
		[Description("Determines how many panel buttons are visible in an Outlook Navigator group.")]
		[DefaultValue(defaultVisibleOutlookButtons)]
		public Int32 VisibleOutlookButtons
		{
			set
			{
				// -1 means all buttons and anything lower throws. Other values are kept as given,
				// with no upper bound checked against Panels.Count.
				if (value < defaultVisibleOutlookButtons)
					throw new ArgumentOutOfRangeException();

				if (value == defaultVisibleOutlookButtons)
					this.ViewState["visibleItems"] = null;
				else this.ViewState["visibleItems"] = value;
			}
			get
			{
				object visibleItems = this.ViewState["visibleItems"];

				if (visibleItems != null)
					return (Int32) visibleItems;

				return defaultVisibleOutlookButtons;
			}
		}
		#endregion
		
		#region Private methods
		
		private bool ExternalPanelGroupIsOutlookNavigator()
		{
			// Returns true for an empty or never-created collection; otherwise false as soon as
			// one UIPanel uses an Http inner container with a non-empty InnerContainerUrl. Child
			// groups and other panel types are not looked into.
			if (this._panels == null || this._panels.Count == 0)
				return true;

			foreach(UIPanelBase _panel in this._panels)
			{
				if (_panel is UIPanel)
				{
					UIPanel panel = (UIPanel)_panel;

					if (panel.InnerContainerType == InnerContainerType.UseUrl && panel.InnerContainerUrl.Length > 0)
						return false;
				}
			}

			return true;
		}

		internal Int32 OriginalHeightTiled
		{
			get
			{
				// Only a top-level group computes this, once, caching it in _originalHeightTiled.
				// A Height that is empty or not in pixels returns -1 without caching, so the next
				// read tries again. Nested groups return the field as it stands.
				if (this._originalHeightTiled == -1 && this.parentPanelGroup == null)
				{
					Int32 height;

					// The height of the panel group must be defined in pixels
					Unit sizeDefined = this.Height;
					if (sizeDefined.IsEmpty ||
						this.Height.Type != UnitType.Pixel)
						return -1;
					else height = Utility.PixelValue(this.Height);

					// Depending on the style of the group we adjust the height
					if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
					{
						height -= 39;
						if (this.VisibleOutlookButtons != -1)
							height -= (this.VisibleOutlookButtons * height);
					}

					this._originalHeightTiled = height;
				}

				return this._originalHeightTiled;
			}
		}

		private Hashtable CssPostBack
		{
			get
			{
				// Created on first use; CssHotDefinitionTabs below works the same way.
				if (this._hashCssPostBack == null)
					this._hashCssPostBack = new Hashtable();

				return this._hashCssPostBack;
			}
		}

		private Hashtable CssHotDefinitionTabs
		{
			get
			{
				if (this._hashHotDefinitionTabs == null)
					this._hashHotDefinitionTabs = new Hashtable();

				return this._hashHotDefinitionTabs;
			}
		}

		internal Int32 SeparatorsCount
		{
			get
			{
				if (this._separatorsCount == -1)
					foreach(UIPanelBase panel in this._panels)
						if (!(panel is TabSeparator) &&
							!panel.Closed)
							this._separatorsCount = panel.OriginalHeight;

				return this._separatorsCount;
			}
		}

		#endregion

		#region Overriden code

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="writer">Do not use.</param>
		protected internal override void SerializeLayout(JanusLayoutWriter writer)
		{
			// Writes only values that differ from their defaults, matching the defaults
			// DeserializeLayout supplies when a name is absent: HorizontalTiles, no panels, -1,
			// -1, no selection and true. The selection is stored as its index in Panels.
			base.SerializeLayout (writer);

			if (GroupStyle != PanelGroupStyle.HorizontalTiles)
				writer.AddValue("groupStyle", GroupStyle);

			if (this._panels != null && this._panels.Count > 0)
				writer.AddValue("panels", this._panels);

			if (this.SplitterSize != -1)
				writer.AddValue("splitterSize", this.SplitterSize);

			if (this.VisibleOutlookButtons != -1)
				writer.AddValue("visibleOutlookButtons", this.VisibleOutlookButtons);

			if (this.SelectedPanel != null)
				writer.AddValue("selectedPanel", this.Panels.IndexOf(this.SelectedPanel));

			if (this.ShowOutlookNavigatorConfigureMenu == false)
				writer.AddValue("showOutlookNavigatorConfigureMenu", this.ShowOutlookNavigatorConfigureMenu);
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="info">Do not use.</param>
		protected internal override void DeserializeLayout(JanusLayoutReader info)
		{
			base.DeserializeLayout (info);

			// Clearing first means the restored panels replace the existing ones instead of being
			// appended to them.
			this.Panels.Clear();

			this.GroupStyle = (PanelGroupStyle) JanusLayoutReader.GetPropertyValue(info, "groupStyle", typeof(PanelGroupStyle), PanelGroupStyle.HorizontalTiles);
			PropertyValue panelsValue = info["panels"];
			// Panels are restored before the selection index is read, so Panels[selectedPanel] can
			// resolve against the restored collection.
			if (panelsValue != null)
				panelsValue.DeserializeObject(this.Panels);

			// These go through the public setters, so out-of-range values in a saved layout throw
			// just as they would when set from code.
			this.SplitterSize = (int) JanusLayoutReader.GetPropertyValue(info, "splitterSize", typeof(int), -1);
			this.VisibleOutlookButtons = (int) JanusLayoutReader.GetPropertyValue(info, "visibleOutlookButtons", typeof(int), -1);
		
			int selectedPanel = (int) JanusLayoutReader.GetPropertyValue(info, "selectedPanel", typeof(int), -1);
			// false skips the manager's preview and changed events, so restoring a layout does not
			// count as a user selection.
			if (selectedPanel != -1)
				this.SetSelectedPanelCore(this.Panels[selectedPanel], false);

			this.ShowOutlookNavigatorConfigureMenu = (bool) JanusLayoutReader.GetPropertyValue(info, "showOutlookNavigatorConfigureMenu", typeof(bool), true);
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="obj">Do not use.</param>
		protected override void AddParsedSubObject(Object obj)
		{
			// Only UIPanelBase children join Panels; other parsed content gets the base handling
			// alone.
			base.AddParsedSubObject(obj);

			if (obj is UIPanelBase)
				this.Panels.Add((UIPanelBase) obj);
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="panelStatus">Do not use.</param>
		protected internal override void ApplyClientStatusCore(string panelStatus)
		{
			try
			{
				// The status is split on commas; no branch reads element 0, and the meaning of the
				// rest depends on GroupStyle.
				String[] _information = panelStatus.Split(',');

				// According to the group style, we need to do different things
				if (this.GroupStyle == PanelGroupStyle.HorizontalTiles)
				{
					// Check we have enough elements
					Int32 expected = 1 + this.Panels.Count;
					// Tiles need exactly one entry per panel after element 0, closed panels
					// included; any other count throws.
					if (_information.Length != expected)
					{
						throw new InvalidOperationException("UI.Panel: The combination of style selected, the selected panel " +
							"and closed panels do not match the number of panels.");
					}

					for(Int32 _index = 1; _index < _information.Length; _index++)
					{
						// An entry equal to this literal leaves the panel's size unchanged.
						// Otherwise "N%" becomes a percentage and "Npx" a pixel unit, while a
						// number without either suffix, or with the suffix at position 0, gives
						// Unit.Empty. Example: with two panels, "x,50%,120px" sets panel 0 to 50%
						// and panel 1 to 120px high. Int32.Parse throws on a non-numeric prefix.
						if (_information[_index] != "0000000000000000")
						{
							Unit panelOriginalHeight = Unit.Empty;
							Int32 percentageIndex = _information[_index].IndexOf("%");
							if (percentageIndex > 0)
								panelOriginalHeight = Unit.Percentage(Int32.Parse(_information[_index].Substring(0, percentageIndex)));
							else
							{
								percentageIndex = _information[_index].IndexOf("px");
								if (percentageIndex > 0)
									panelOriginalHeight = Unit.Pixel(Int32.Parse(_information[_index].Substring(0, percentageIndex)));
							}

							this.Panels[_index - 1].Height = panelOriginalHeight;
						}
					}
				}
				else if (this.GroupStyle == PanelGroupStyle.VerticalTiles)
				{
					// Check we have enough elements
					Int32 expected = 1 + this.Panels.Count;
					if (_information.Length != expected)
					{
						throw new InvalidOperationException("UI.Panel: The combination of style selected, the selected panel " +
							"and closed panels do not match the number of panels.");
					}

					// Same parsing as the horizontal branch, applied to Width instead of Height.
					for(Int32 _index = 1; _index < _information.Length; _index++)
					{
						if (_information[_index] != "0000000000000000")
						{
							Unit panelOriginalWidth = Unit.Empty;
							Int32 percentageIndex = _information[_index].IndexOf("%");
							if (percentageIndex > 0)
								panelOriginalWidth = Unit.Percentage(Int32.Parse(_information[_index].Substring(0, percentageIndex)));
							else
							{
								percentageIndex = _information[_index].IndexOf("px");
								if (percentageIndex > 0)
									panelOriginalWidth = Unit.Pixel(Int32.Parse(_information[_index].Substring(0, percentageIndex)));
							}

							this.Panels[_index - 1].Width = panelOriginalWidth;
						}
					}						
				}
				else if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
				{
					// Navigator status has exactly three entries: element 1 is a change to the
					// visible button count and element 2 the selected panel index, -1 for none.
					if (_information.Length != 3)
						throw new InvalidOperationException("UI.Panel: The combination of mode selected, \n the new visible buttons, " +
							"chosen button and closed panels do not match the number of panels.");

					Int32 visibleButtons = Int32.Parse(_information[1]);
					// 0 means no change. With no current limit (-1), a negative value counts back
					// from Panels.Count and a positive one becomes the limit: 5 panels and -2 give
					// 3. With a limit already set the value is added, so 3 and +1 give 4. The
					// setter throws if the result falls below -1.
					if (visibleButtons != 0)
					{
						if (this.VisibleOutlookButtons == -1)
						{
							if (visibleButtons < 0)
								this.VisibleOutlookButtons = this.Panels.Count + visibleButtons;
							else this.VisibleOutlookButtons = visibleButtons;
						}
						else this.VisibleOutlookButtons += visibleButtons;
					}

					Int32 selectedPanel = Int32.Parse(_information[2]);
					// Goes through the event-raising overload, so the manager's preview can still
					// cancel a selection made in the browser.
					if (selectedPanel != -1)
						this.SetSelectedPanelCore(this.Panels[selectedPanel]);
				}
				else if (this.GroupStyle == PanelGroupStyle.Tab)
				{
					// Tab status needs at least two entries: element 1 is the selected tab index
					// or -1, and every later entry is the index of a panel to close.
					if (_information.Length < 2)
						throw new InvalidOperationException("UI.Panel: The combination of mode selected, \n" +
							"the new visible buttons, chosen button and closed panels do not match the number of panels.");
					
					Int32 selectedTab = Int32.Parse(_information[1]);
					if (selectedTab != -1)
						this.SetSelectedPanelCore(this.Panels[selectedTab]);

					// Example: "x,2,0,3" selects panel 2 and closes panels 0 and 3. This path only
					// ever sets Closed to true; nothing here reopens a panel.
					for(Int32 _index = 2; _index < _information.Length; _index++)
						this.Panels[Int32.Parse(_information[_index])].Closed = true;
				}
			}
			catch(Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		protected internal override void EnsurePanelControlsCore()
		{
			// Recurses so nested groups and their panels are handled too; a collection that was
			// never created is skipped rather than created.
			base.EnsurePanelControlsCore();

			if (this._panels != null)
				foreach(UIPanelBase panel in this._panels)
					panel.EnsurePanelControlsCore();
		}

		private Int32 OriginalHeigthToConsider
		{
			get
			{
				// A fixed amount plus a fixed amount per counted panel, where the count is
				// VisibleOutlookButtons when set and otherwise every panel, closed ones included.
				// With VisibleOutlookButtons 3 this gives 38 + 3 × 32 = 134.
				Int32 heightToConsider = 38;
				if (this.VisibleOutlookButtons != -1)
					heightToConsider += (this.VisibleOutlookButtons * 32);
				else heightToConsider += (this.Panels.Count * 32);

				return heightToConsider;
			}
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <returns>Do not use.</returns>
		protected internal override Int32 GetCoreContainerHeight()
		{
			// Computed once and cached in containerHeight, -1 meaning not yet computed. Only a
			// top-level group reads its own Height; then the caption is taken off for tile styles
			// when caption and title bar show, OriginalHeigthToConsider for the navigator and
			// defaultTabsHeight for tabs. Example: a top-level tab group whose Height converts to
			// 400 gives 400 - 25 = 375.
			if (this.containerHeight == -1)
			{
				Int32 height = -1;
				
				// The height of the panel group is defined
				if (this.parentPanelGroup == null &&
					Utility.PixelValue(this.Height) != 0)
				{
					height = Utility.PixelValue(this.Height);
					if (height == 0)
						return -1;
				}

				// When the caption is shown, its height is not available for the container
				if (this.GroupStyle == PanelGroupStyle.HorizontalTiles ||
					this.GroupStyle == PanelGroupStyle.VerticalTiles)
				{
					if (this.ConsolidateCaptionVisibleValueFromHierarchy() && this.ShouldRenderCaption())
					{
						// The caption height is used when it converts to a non-zero value;
						// otherwise the base class default caption height is taken off.
						if (Utility.PixelValue(this.ConsolidateCaptionHeightValueFromHierarchy()) != 0)
							height -= Utility.PixelValue(this.ConsolidateCaptionHeightValueFromHierarchy());
						else height -= Utility.PixelValue(this.defaultCaptionHeight);
					}
				}

				// Adjust height for special tab styles
				if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
					height -= this.OriginalHeigthToConsider;

				if (this.GroupStyle == PanelGroupStyle.Tab)
					height -= UIPanelGroup.defaultTabsHeight;

				this.containerHeight = height;
			}

			return this.containerHeight;
		}

		private UIFormatStyle EnsureUniqueness(Object[] hashedStyles, UIFormatStyle style, String hashKey, ref String styleKey)
		{
			// Searches hashedStyles for a style equal to style. On a match it returns null and
			// points styleKey at that slot, so the caller writes no second rule; otherwise it
			// stores style in the next slot and returns it. Example with hashKey "panel0Key": the
			// first style takes slot 0 and key "panel0Key?0"; an equal style later returns null
			// with that same key, and a different one takes slot 1 and "panel0Key?1". The slot
			// used is the count of filled slots, so slots fill from 0 upward.
			Int32 derivedStylesCount = 0;
			for(Int32 count = 0; count < hashedStyles.Length; count++)
			{
				UIFormatStyle existingStyle = (UIFormatStyle)hashedStyles[count];

				if (existingStyle != null &&
					existingStyle.Equals(style))
				{
					styleKey = String.Format("{0}?{1}", hashKey, count);
					return null;
				}

				if (existingStyle != null)
					derivedStylesCount++;
			}

			// Register the panel style
			hashedStyles[derivedStylesCount] = style;
			styleKey = String.Format("{0}?{1}", hashKey, derivedStylesCount);

			return style;
		}

		private void WriteCssClass(StringBuilder stringBuilder, UIFormatStyle style, String styleKey)
		{
			// A null style (a repeat found by EnsureUniqueness) or an empty key writes nothing.
			// With the tab strip at the bottom, a second rule with suffix C and a top border is
			// written for the same key.
			if (style != null &&
				styleKey.Length > 0)
			{
				stringBuilder.AppendFormat(".BKUIPG_{0} {{ {1} }}", styleKey, style.DefineCssStyle());

				if (this.GetTabStripAlignment() == TabStripAlignment.Bottom)
				{
					stringBuilder.Append(newLine);
					String newStyle = "border-right-style:None; border-left-style:none; border-bottom-style:none;border-top-color:#666666;border-top-width:1px;border-top-style:Solid;";
					stringBuilder.AppendFormat(".BKUIPG_{0}C {{ {1} }}", styleKey, newStyle);
				}
					
				stringBuilder.Append(newLine);
			}
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <returns>Do not use.</returns>
		protected internal override string GetCssDefinition()
		{
			StringBuilder styles = new StringBuilder();
			// Child CSS comes first, so nested groups and panels contribute their rules before
			// this group's tab or button rules.
			foreach(UIPanelBase panel in this.Panels)
			{
				String _styles = ((ICssDefinitionProvider)panel).GetCssDefinition();
				if (_styles.Length > 0)
					styles.Append(_styles);
			}

			#region Tabs Classes
			// For each panel the four tab states (selected, normal, hot, pressed) are handled in
			// turn, each reading its style from CssHotDefinitionTabs. With an advanced visual
			// style the class name comes from the manager's scheme element and a deduplicated rule
			// is written; otherwise a defined style keeps its own CssClass and an undefined one
			// gets a generated BKUIPG_ rule based on the panel's ObjectID. Either way the name
			// goes into CssPostBack for the script and for RenderTabs.
			if (this.GroupStyle == PanelGroupStyle.Tab)
			{
				String hashKey;
				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					Object[] hashedStyles = new Object[2];

					hashKey = String.Format("panel{0}Key", index);

					UIPanelBase panel = this.Panels[index];

					#region Selected Tabs
					UIFormatStyle sharedStyle;
					String itemKeySelected = String.Format("panel{0}TabItemKeySelected", index);
					UIFormatStyle style = (UIFormatStyle) this.CssHotDefinitionTabs[itemKeySelected];

					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String s = String.Empty;
						String styleKey = String.Empty;
						sharedStyle = this.EnsureUniqueness(hashedStyles, style, hashKey, ref styleKey);

						if (this.GetTabStripAlignment() == TabStripAlignment.Top)
							s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonTopSelected), styleKey);
						else s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonSelected), styleKey);

						// The chosen name is also written into the style's CssClass, on the same
						// object RenderTabs later reads from CssHotDefinitionTabs.
						style.CssClass = s;
						this.CssPostBack.Add(itemKeySelected, s);

						this.WriteCssClass(styles, sharedStyle, styleKey);					
					}
					// Verify if the style has a specific implementation in CSS
					else
					{
						String s = String.Empty;
						// IsDefined decides between reusing the style's own CssClass and writing a
						// generated rule into the output.
						if (style.IsDefined())
						{
							s = style.CssClass;
						}
						else
						{
							s = String.Format("BKUIPG_{0}", ((IScriptObject)panel).ObjectID);
							styles.AppendFormat(".{0} {{ {1} }}", s, style.DefineCssStyle());										
							styles.Append(newLine);
						}

						this.CssPostBack.Add(itemKeySelected, s);
					}
					#endregion

					#region Tabs
					String itemKey = String.Format("panel{0}TabItemKey", index);
					style = (UIFormatStyle) this.CssHotDefinitionTabs[itemKey];

					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String s = String.Empty;
						String styleKey = String.Empty;
						sharedStyle = this.EnsureUniqueness(hashedStyles, style, hashKey, ref styleKey);

						if (this.GetTabStripAlignment() == TabStripAlignment.Top)
							s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonTop), styleKey);
						else s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButton), styleKey);

						style.CssClass = s;
						this.CssPostBack.Add(itemKey, s);
							
						this.WriteCssClass(styles, sharedStyle, styleKey);					
					}
					else
					{
						String s = String.Empty;
						if (style.IsDefined())
						{
							s = style.CssClass;
						}
						else
						{
							s = String.Format("BKUIPG_{0}", ((IScriptObject)panel).ObjectID);
							styles.AppendFormat(".{0} {{ {1} }}", s, style.DefineCssStyle());										
							styles.Append(newLine);
						}

						this.CssPostBack.Add(itemKey, s);
					}
					#endregion

					#region Tabs Hot
					String itemKeyHot = String.Format("panel{0}TabItemKeyHot", index);
					style = (UIFormatStyle) this.CssHotDefinitionTabs[itemKeyHot];

					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String s = String.Empty;
						String styleKey = String.Empty;
						sharedStyle = this.EnsureUniqueness(hashedStyles, style, hashKey, ref styleKey);

						if (this.GetTabStripAlignment() == TabStripAlignment.Top)
							s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonHotTop), styleKey);
						else  s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonHot), styleKey);

						style.CssClass = s;
						this.CssPostBack.Add(itemKeyHot, s);

						this.WriteCssClass(styles, sharedStyle, styleKey);					
					}
					else
					{
						String s = String.Empty;
						if (style.IsDefined())
						{
							s = style.CssClass;
						}
						else
						{
							s = String.Format("BKUIPG_{0}", ((IScriptObject)panel).ObjectID);
							styles.AppendFormat(".{0} {{ {1} }}", s, style.DefineCssStyle());										
							styles.Append(newLine);
						}

						this.CssPostBack.Add(itemKeyHot, s);
					}
					#endregion

					#region Tabs Pressed
					String itemKeyPressed = String.Format("panel{0}TabItemKeyPressed", index);
					style = (UIFormatStyle) this.CssHotDefinitionTabs[itemKeyPressed];

					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String s = String.Empty;
						String styleKey = String.Empty;
						sharedStyle = this.EnsureUniqueness(hashedStyles, style, hashKey, ref styleKey);
						
						s = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonPressed), styleKey);				

						style.CssClass = s;
						this.CssPostBack.Add(itemKeyPressed, s);

						this.WriteCssClass(styles, sharedStyle, styleKey);					
					}
					else
					{
						String s = String.Empty;
						if (style.IsDefined())
						{
							s = style.CssClass;
						}
						else
						{
							s = String.Format("BKUIPG_{0}", ((IScriptObject)panel).ObjectID);
							styles.AppendFormat(".{0} {{ {1} }}", s, style.DefineCssStyle());										
							styles.Append(newLine);
						}

						this.CssPostBack.Add(itemKeyPressed, s);
					}
					#endregion
				}
			}
			#endregion

			#region OutlookButtons Classes
			else if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
			{
				// Each panel gets four class names in the order normal, hot, selected, pressed,
				// kept as a String[4] under "panel{i}Button". GetScriptDefinition and
				// RenderOutlookButtonsCommon read that array by the same key, so the order must
				// stay fixed.
				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					UIPanelBase panel = this.Panels[index];
					String[] cssClasses = new String[4];
					String buttonKey = String.Format("panel{0}Button", index);
					UIFormatStyle style = null;
					// Four slots, one per button state, so equal styles of one panel share a
					// single rule.
					Object[] hashedStyles = new Object[4];

					style = panel.GetTabFormatStyle();
					String css;
					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String styleKey = String.Empty;
						UIFormatStyle sharedStyle = this.EnsureUniqueness(hashedStyles, style, buttonKey, ref styleKey);
						css = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItem), styleKey);

						// Only the first occurrence of an equal style writes a rule; repeats
						// return null from EnsureUniqueness and add nothing.
						if (sharedStyle != null && styleKey.Length > 0)
							styles.AppendFormat(".BKUIPG_{0} {{ {1} }}", styleKey, sharedStyle.DefineCssStyle());										
					}
					else
					{
						if (style.IsDefined())
						{
							css = style.CssClass;
						}
						else
						{
							// Undefined styles get a generated class named after the key, such as
							// BKUIPG_panel0Button, with the suffixes Hot, Selected and Pressed for
							// the other states.
							css = String.Format("BKUIPG_{0}", buttonKey);
							styles.AppendFormat(".{0} {{ {1} }}", css, style.DefineCssStyle());										
						}
					}

					cssClasses[0] = css;

					#region Background hot
					style = panel.GetHotTabFormatStyle();
					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String styleKey = String.Empty;
						UIFormatStyle sharedStyle = this.EnsureUniqueness(hashedStyles, style, buttonKey, ref styleKey);

						css = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItemHot), styleKey);

						if (sharedStyle != null && styleKey.Length > 0)
						{
							styles.Append(newLine);
							styles.AppendFormat(".BKUIPG_{0} {{ {1} }}", styleKey, sharedStyle.DefineCssStyle());										
						}
					}
					else
					{
						if (style.IsDefined())
						{
							css = style.CssClass;
						}
						else
						{
							String itemKey = String.Format("panel{0}ButtonHot", index);
							css = String.Format("BKUIPG_{0}", itemKey);
							styles.Append(newLine);
							styles.AppendFormat(".{0} {{ {1} }}", css, style.DefineCssStyle());										
						}
					}

					cssClasses[1] = css;
					#endregion

					#region Backround selected
					style = panel.GetSelectedTabFormatStyle();
					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String styleKey = String.Empty;
						UIFormatStyle sharedStyle = this.EnsureUniqueness(hashedStyles, style, buttonKey, ref styleKey);

						css = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItemSelected), styleKey);

						if (sharedStyle != null && styleKey.Length > 0)
						{
							styles.Append(newLine);
							styles.AppendFormat(".BKUIPG_{0} {{ {1} }}", styleKey, sharedStyle.DefineCssStyle());										
						}
					}
					else
					{
						if (style.IsDefined())
						{
							css = style.CssClass;
						}
						else
						{
							String itemKey = String.Format("panel{0}ButtonSelected", index);
							css = String.Format("BKUIPG_{0}", itemKey);
							styles.Append(newLine);
							styles.AppendFormat(".{0} {{ {1} }}", css, style.DefineCssStyle());											
						}
					}

					cssClasses[2] = css;
					#endregion

					#region Background pressed
					style = panel.GetPressedTabFormatStyle();
					if (this.PanelManager.IsAdvancedVisualStyle)
					{
						String styleKey = String.Empty;
						UIFormatStyle sharedStyle = this.EnsureUniqueness(hashedStyles, style, buttonKey, ref styleKey);

						css = String.Format(".BKUIPG_{0}", this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItemPressed), styleKey);

						if (sharedStyle != null && styleKey.Length > 0)
						{
							styles.Append(newLine);
							styles.AppendFormat(".BKUIPG_{0} {{ {1} }}", styleKey, sharedStyle.DefineCssStyle());										
						}
					}
					else
					{
						if (style.IsDefined())
						{
							css = style.CssClass;
						}
						else
						{
							String itemKey = String.Format("panel{0}ButtonPressed", index);
							css = String.Format("BKUIPG_{0}", itemKey);
							styles.Append(newLine);
							styles.AppendFormat(".{0} {{ {1} }}", css, style.DefineCssStyle());										
						}
					}

					cssClasses[3] = css;
					#endregion

					// A line break separates one panel's rules from the next.
					if (styles.Length > 0)
						styles.Append(newLine);

					// Hashtable.Add throws if the key exists, so this branch also needs
					// CssPostBack to have been cleared since the last call.
					this.CssPostBack.Add(buttonKey, cssClasses);
				}

			}
			#endregion

			// Returns String.Empty when nothing was written, so callers can test Length.
			if (styles.Length == 0)
				return String.Empty;

			return styles.ToString();
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		protected override void GetDesignerStyle()
		{
			// Children prepare their styles first, then this group's tab states are rebuilt.
			foreach(UIPanelBase panel in this.Panels)
				((IDesignerStyleProvider)panel).GetDesignerStyle();

			#region Tabs Classes
			// Clearing here is what lets GetCssDefinition add the same keys again on the next
			// render.
			this.CssPostBack.Clear();

			if (this.GroupStyle == PanelGroupStyle.Tab)
			{
				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					UIFormatStyle style;

					UIPanelBase panel = this.Panels[index];

					#region Selected Tab
					String itemKeySelected = String.Format("panel{0}TabItemKeySelected", index);
					// The selected tab sits 1px lower when the strip is at the bottom and at 0px
					// otherwise, with the same bottom border attribute in both cases. With
					// PanelVisualStyle.Standard the background becomes the system window colour.
					style = panel.GetSelectedTabFormatStyle(true);

					if (this.GetTabStripAlignment() == TabStripAlignment.Bottom)
					{
						style.Top = "1px";
						style.SetStyleAttribute("border-bottom-style", "1px solid #666666");				
					}
					else
					{
						style.Top = "0px";
						style.SetStyleAttribute("border-bottom-style", "1px solid #666666");				
					}

					if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
						style.BackColor = SystemColors.Window;

					this.CssHotDefinitionTabs[itemKeySelected] = style;
					#endregion

					#region Tab

					String itemKey = String.Format("panel{0}TabItemKey", index);
					// Normal tabs get a 1px border at the bottom when the strip is at the bottom
					// and at the top otherwise; Standard style uses the button face colour.
					style = panel.GetTabFormatStyle(true);

					if (this.GetTabStripAlignment() == TabStripAlignment.Bottom)
					{
						style.SetStyleAttribute("border-bottom-style", "1px solid #666666");									
						style.SetStyleAttribute("border-top-style", "none");	
					}
					else
					{
						style.SetStyleAttribute("border-bottom-style", "none");									
						style.SetStyleAttribute("border-top-style", "1px solid #666666");				
					}

						
					if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
						style.BackColor = SystemColors.ButtonFace;
					

					this.CssHotDefinitionTabs[itemKey] = style;
					#endregion

					#region Tab hot
					String itemKeyHot = String.Format("panel{0}TabItemKeyHot", index);
					// Hot tabs get the same border placement as normal tabs, tested here from the
					// Top side; Standard style uses the light control colour.
					style = panel.GetHotTabFormatStyle(true);

					if (this.GetTabStripAlignment() == TabStripAlignment.Top)
					{
						style.SetStyleAttribute("border-bottom-style", "none");				
						style.SetStyleAttribute("border-top-style", "1px solid #666666");
					}
					else
					{
						style.SetStyleAttribute("border-bottom-style", "1px solid #666666");				
						style.SetStyleAttribute("border-top-style", "none");
					}

					if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
						style.BackColor = SystemColors.ControlLight;

					this.CssHotDefinitionTabs[itemKeyHot] = style;
					#endregion

					#region Background pressed
					String itemKeyPressed = String.Format("panel{0}TabItemKeyPressed", index);
					style = panel.GetPressedTabFormatStyle(true);

					// Pressed tabs keep the style from GetTabPressedStyle with no border changes;
					// Standard style uses the dark control colour.
					if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
						style.BackColor = SystemColors.ControlDark;

					this.CssHotDefinitionTabs[itemKeyPressed] = style;
					#endregion
				}
			}
			#endregion
		}
		#endregion

		#region Rendering methods

		private String JavascriptMethod
		{
			get
			{
				// Concatenates each child's script, each ended with ";", so the children's client
				// objects are built before the group's own constructor call, which each branch of
				// GetScriptDefinition appends after this.
				StringBuilder sb = new StringBuilder();

				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					sb.Append(((IScriptObject)this.Panels[index]).GetScriptDefinition());
					sb.Append(";");
				}

				return sb.ToString();
			}
		}
		
		private String JavascriptKeyObjectIdMapping
		{
			get
			{
				// Builds "key":"objectId" pairs joined by commas, such as "a":"id1","b":"id2";
				// callers wrap the result in braces, or pass null when it is empty.
				StringBuilder sb = new StringBuilder();
				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					UIPanelBase panel = this.Panels[index];
					if (sb.Length > 0)
						sb.Append(",");

					sb.AppendFormat("\"{0}\":\"{1}\"", panel.Key, ((IScriptObject)panel).ObjectID);
				}
				
				return sb.ToString();
			}
		}

		private String TabResourceUrls
		{
			get
			{
				// Standard style sends null; any other style sends an array of nine image URLs in
				// the fixed order listed below.
				if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
					return "null";

				String resourceUrls = "[\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\",\"{8}\"]";

				return String.Format(resourceUrls, new Object[]
					{
						this.PanelManager.GetImageUrl(UIPanelManager.alphaglow_color),
						this.PanelManager.GetImageUrl(UIPanelManager.alphaglow_bgcolor),
						this.PanelManager.GetImageUrl(UIPanelManager.shadow_color),
						this.PanelManager.GetImageUrl(UIPanelManager.color_selected),
						this.PanelManager.GetImageUrl(UIPanelManager.color_selected_pressed),
						this.PanelManager.GetImageUrl(UIPanelManager.color_selected_selected),
						this.PanelManager.GetImageUrl(UIPanelManager.color_highlighted),
						this.PanelManager.GetImageUrl(UIPanelManager.color_highlighted_pressed),
						this.PanelManager.GetImageUrl(UIPanelManager.color_highlighted_selected)
					}	);
			}
		}

		private String ButtonConfigurationItemsText
		{
			get
			{
				// null when the configure menu is hidden or the visual style is not advanced;
				// otherwise four scheme class names, two for buttons and two for menu items.
				if (!this.ShowOutlookNavigatorConfigureMenu)
					return "null";

				if (!this.PanelManager.IsAdvancedVisualStyle)
					return "null";

				return String.Format("[\"{0}\",\"{1}\",\"{2}\",\"{3}\"]",
					this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItem),
					this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItemHot),
					this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.MenuItem),
					this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.MenuItemHot)					);
			}
		}

		private String CloseStatusText
		{
			get
			{
				// Open panels are numbered 0, 1, 2 in order while closed ones show "-", so open,
				// closed, open gives [0,-,1].
				String text = String.Empty;
				Int32 id = 0;

				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					if (text.Length > 0)
						text += ",";

					if (this.Panels[index].Closed)
						text += "-";
					else
					{
						text += id.ToString();
						id++;
					}
						
				}

				return String.Format("[{0}]", text);
			}
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <returns>Do not use.</returns>
		protected internal override string GetScriptDefinition()
		{
			// Each style emits a new UIPanelGroup2 call with its own argument list. The arguments
			// are positional, so their order must not change apart from the receiving script.
			// Styles other than these four return an empty string.
			if (this.GroupStyle == PanelGroupStyle.Tab)
			{	
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.JavascriptMethod);
				

				String panelKeyObjectIdMapping = this.JavascriptKeyObjectIdMapping;

				// The Tab call sends the CSS class arrays, the alignment as its number, the
				// selected index, the key map or null, and a selected-behaviour number that is -1
				// with an advanced style or with TabSelectedBehavior.None, then flags as
				// true/false or 1/0. The "{{{0}}}" pattern writes literal braces around the map.
				stringBuilder.AppendFormat(
					"new UIPanelGroup2(\"{0}\"," +
					"\"{1}\"," + 
					"[{2}]," +					
					"\"{3}\"," + 
					"{4}," +					
					"\"{5}\"," +
					"{6}," +
					"{7}," +
					"{8}," +
					"[{9}]," + 
					"{10}," +										
					"{11}," +
					"{12}," +
					"{13}," +
					"{14},"	+
					"{15});",			
					new Object[]{
									((IScriptObject)this).ObjectID,
									this.PanelManager.ClientID,								
									this.GetSelectedTabCssClasses(),
									this.GetTabCssClasses(),
									((int) this.GetTabStripAlignment()).ToString(),
									this.Key,
									this.SelectedPanelIndex,
									(panelKeyObjectIdMapping.Length == 0)? "null" : String.Format("{{{0}}}", panelKeyObjectIdMapping),
									(this.PanelManager.IsAdvancedVisualStyle == false && this.PanelManager.TabSettings.TabSelectedBehavior != TabSelectedBehavior.None) ? (int)this.PanelManager.TabSettings.TabSelectedBehavior: -1,		
									this.GetHotTabCssClasses(),
									this.GetPressedTabCssClasses(),
									(this.PanelManager.TabSettings.MultiLine) ? "true" : "false",
									this.TabResourceUrls,									
									(this.ConsolidateCaptionVisibleValueFromHierarchy())? 1 : 0,
									(this.PanelManager.TabSettings.ShowCloseButton)? 1 : 0,															
									(Enabled)? 1 : 0
					});		

				return stringBuilder.ToString();
			}
			else if (this.GroupStyle == PanelGroupStyle.HorizontalTiles)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.JavascriptMethod);

				String panelKeyObjectIdMapping = this.JavascriptKeyObjectIdMapping;

				// Horizontal tiles send the key map fifth, before the closed count, layout string
				// and OriginalCount; vertical tiles send the same values with the map eighth, so
				// the two lists differ in order.
				stringBuilder.AppendFormat(
					"new UIPanelGroup2(\"{0}\"," +
					"\"{1}\"," + 
					"{2}," +
					"\"{3}\"," +										
					"{4}," +
					"{5}," +
					"{6}," +
					"{7}," +
					"{8}," +
					"{9});",
					new Object[]{
									((IScriptObject)this).ObjectID,
									this.PanelManager.ClientID,																	
									this.Panels.Count.ToString(),
									this.Key,
									(panelKeyObjectIdMapping.Length == 0)? "null" : String.Format("{{{0}}}", panelKeyObjectIdMapping),
									this.CountClosedPanels,
									this.CalculateLayouts,
									this.OriginalCount,
									(this.ConsolidateCaptionVisibleValueFromHierarchy())? 1 : 0,
									(Enabled)? 1 : 0
								}
					);

				return stringBuilder.ToString();
			}
			else if (this.GroupStyle == PanelGroupStyle.VerticalTiles)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.JavascriptMethod);
				
				String panelKeyObjectIdMapping = this.JavascriptKeyObjectIdMapping;

				stringBuilder.AppendFormat(
					"new UIPanelGroup2(\"{0}\"," +
					"\"{1}\"," + 
					"{2}," +					
					"\"{3}\"," + 				
					"{4}," +
					"{5}," +
					"{6}," +					
					"{7}," +
					"{8}," +
					"{9});",
					new Object[]{
									((IScriptObject)this).ObjectID,
									this.PanelManager.ClientID,								
									this.Panels.Count,
									this.Key,
									this.CountClosedPanels,
									this.CalculateLayouts,
									this.OriginalCount,
									(panelKeyObjectIdMapping.Length == 0)? "null" : String.Format("{{{0}}}", panelKeyObjectIdMapping),
									(this.ConsolidateCaptionVisibleValueFromHierarchy())? 1 : 0,
									(Enabled)? 1 : 0
								}
					);

				return stringBuilder.ToString();
			}
			else if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Append(this.JavascriptMethod);
				

				StringBuilder sbScriptUniquenessPanelGroup = new StringBuilder();
				// For each panel, turns the String[4] stored by GetCssDefinition into
				// "panel{i}Button":["objectId",["c0","c1","c2","c3"]]. A missing entry leaves
				// uniqueGroupCssStyles null and the Length read throws, so GetCssDefinition must
				// have run for this style.
				for(Int32 index = 0; index < this.Panels.Count; index++)
				{
					String[] uniqueGroupCssStyles = (String[]) this.CssPostBack[String.Format("panel{0}Button", index)];
					String[] idUniqueGroupCssStyles = (String[]) Array.CreateInstance(typeof(String), uniqueGroupCssStyles.Length);	

					for(Int32 _moreIndex = 0; _moreIndex < uniqueGroupCssStyles.Length; _moreIndex++)
						idUniqueGroupCssStyles[_moreIndex] = String.Format("\"{0}\"", uniqueGroupCssStyles[_moreIndex]);
					
					if (sbScriptUniquenessPanelGroup.Length > 0)
						sbScriptUniquenessPanelGroup.Append(",");
					
					sbScriptUniquenessPanelGroup.AppendFormat("\"panel{0}Button\":[\"{1}\",[{2}]]", index, ((IScriptObject)this.Panels[index]).ObjectID, String.Join(",", idUniqueGroupCssStyles));
				}

				// Also passes Panels.VisibleCount, the configure menu classes and the close-status
				// array built above.
				stringBuilder.AppendFormat(
					"new UIPanelGroup2(\"{0}\"," +
					"\"{1}\"," + 
					"{2}," +
					"{3}," +										
					"\"{4}\"," +
					"{5}," +
					"{6}," +
					"{7}," +
					"{8}," +
					"{9}," +
					"{10});",
					new Object[]{
									((IScriptObject)this).ObjectID,
									this.PanelManager.ClientID,																	
									String.Format("{{{0}}}", sbScriptUniquenessPanelGroup.ToString()),
									this.SelectedPanelIndex,
									this.Key,
									(this.ConsolidateCaptionVisibleValueFromHierarchy())? 1 : 0,
									this.Panels.GetOpenPanelCount(),
									(Enabled)? 1 : 0,
									(this.ShowOutlookNavigatorConfigureMenu)? 1 : 0,
									this.ButtonConfigurationItemsText,
									this.CloseStatusText
								}
					);

				return stringBuilder.ToString();
			}

			return String.Empty;
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <returns>Do not use.</returns>
		protected internal override Int32 GetCoreContainerWidth()
		{
			// Cached in containerWidth like the height. A top-level group with a width takes off
			// the left and right PanelPadding, so 300 with padding 5 and 5 gives 290; nested
			// groups keep -1.
			if (this.containerWidth == -1)
			{
				Int32 width = -1;
				
				// The width of the panel group is defined
				if (this.parentPanelGroup == null &&
					Utility.PixelValue(this.Width) != 0)
				{
					width = Utility.PixelValue(this.Width);
					if (width == 0)
						return -1;

					width -= this.PanelManager.PanelPadding.Left;
					width -= this.PanelManager.PanelPadding.Right;
				}			

				this.containerWidth = width;
			}

			return this.containerWidth;
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		protected internal override void InitializePanelObjectCore()
		{
			base.InitializePanelObjectCore ();

			// Applies an index set through SelectedPanelIndex, throwing when it lies outside 0 to
			// Count-1. Without one, the first panel is selected whenever the group has panels. The
			// field is set directly, so no manager events fire and view state is not updated.
			if (this._position != -1)
			{
				if ((this._position < -1) ||
					(this._position >= this.Panels.Count))
					throw new InvalidOperationException();

				this._selectedPanelObject = this.Panels[this._position];
			}
			else if (this.Panels.Count > 0)
				this._selectedPanelObject = this.Panels[0];

			// Children are initialised after this group's selection is resolved.
			foreach(UIPanelBase panel in this.Panels)
				panel.InitializePanelObjectCore();

		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="output">Do not use.</param>
		protected internal override void RenderBorderPanelCaption(HtmlTextWriter output)
		{
			// Draws a 1px solid border in the panel border colour on all four sides.
			String text = String.Format("Solid 1px {0};", ColorTranslator.ToHtml(this.ConsolidateBorderPanelColorValueFromHierarchy()));

			output.AddStyleAttribute("Border-Right", text);
			output.AddStyleAttribute("border-bottom", text);
			output.AddStyleAttribute("Border-Left", text);	
			output.AddStyleAttribute("Border-Top", text);
		}

		private Color TranslateSplitterColor(PanelVisualStyle visualStyle)
		{
			// The three listed visual styles have fixed colours; every other style uses the
			// manager's BackColorSplitter.
			switch(visualStyle)
			{
			case PanelVisualStyle.Office2003Blue:
				return Color.FromArgb(196, 218, 250);
			case PanelVisualStyle.Office2003Olive:
				return Color.FromArgb(242, 241, 228);
			case PanelVisualStyle.Office2003Silver:
				return Color.FromArgb(243, 243, 247);
			default:
				return this.PanelManager.BackColorSplitter;
			}
		}

		private Color HorizontalTilesSplitterColor
		{
			get
			{
				return this.TranslateSplitterColor(this.PanelManager.VisualStyle);
			}
		}

		private Color VerticalTilesSplitterColor
		{
			get
			{
				return this.TranslateSplitterColor(this.PanelManager.VisualStyle);
			}
		}

		private void TilesSplitter(HtmlTextWriter output, Boolean horizontalTiles, Int32 position)
		{
			#region Split between panels
			// HtmlTextWriter attaches queued Add*Attribute calls to the next RenderBeginTag, so
			// each group of Add calls below belongs to the tag that follows it.
			output.AddAttribute(HtmlTextWriterAttribute.Type, ((Int32) HtmlTextWriterTag.Tr).ToString());

			// Height
			if (!this.PanelManager.SupportsMozilla())
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(0).ToString());

			// Column and row
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			
			// Adjust height of the row appropiately

			if (this.PanelManager.IsAdvancedVisualStyle)
				output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.HorizontalTilesSplit));
			else
			{
				output.AddStyleAttribute("border-right-style", "none");				
				output.AddStyleAttribute("border-left-style", "none");

				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(this.PanelGroupSplitterSize).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(this.HorizontalTilesSplitterColor));
				output.AddStyleAttribute("text-align", "Left");
			}

			// The height comes from PanelGroupSplitterSize, which is the group's value or the
			// manager's when the group's is -1.
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(this.PanelGroupSplitterSize).ToString());

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			// The div's height is 0 when IsFirefox is true and the splitter size otherwise.
			if (this.PanelManager.SupportsMozilla())
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(0).ToString());
			else
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(this.PanelGroupSplitterSize).ToString());

			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute("border-right-style", "none");				
			output.AddStyleAttribute("border-left-style", "none");
			
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("H{0}", ((IScriptObject)this).ObjectID, position));

			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			// The six end tags close, innermost first, the td, tr and table of the inner table,
			// the div, the td and the row; any tag added above needs a matching end call here.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			#endregion
		}

		private void VerticalTilesSplitter(HtmlTextWriter output, Int32 position)
		{
			// Advanced styles use a scheme class; otherwise inline styles take the width from
			// PanelGroupSplitterSize and the colour from VerticalTilesSplitterColor.
			if (this.PanelManager.IsAdvancedVisualStyle)
				output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.VerticalTilesSplit));
			else
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "None");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.PanelGroupSplitterSize).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(this.VerticalTilesSplitterColor));
				output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
				output.AddAttribute("unselectable", "4");
			}
			
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("V{0}", ((IScriptObject)this).ObjectID, position));
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			// The div's id joins ObjectID and the position, so the splitter after the first panel
			// gets V, then ObjectID, then 0.
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("V{0}{1}", ((IScriptObject)this).ObjectID, position));
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.PanelGroupSplitterSize).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "None");
			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(this.PanelGroupSplitterSize).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.RenderBeginTag(HtmlTextWriterTag.Td);		
			// Five end tags close the td, tr and table, the div and the outer td.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}

		private void CheckPanelSizes(Int32[] layoutsArray, Int32 lessPixels)
		{
			// Nothing to do for a null or empty array or when the sum already matches the target.
			if ((layoutsArray == null) || 
				(layoutsArray.Length == 0))
				return;

			if (lessPixels == 0)
				return;

			// Moves elements one unit toward the target, from index 0 onward and wrapping round,
			// until lessPixels reaches 0; a positive lessPixels means the sum is too large.
			// Example: six shares of 17 give 102 and lessPixels 2, so the first two become 16 and
			// the sum is 100.
			Int32 operation = -1;
			if (lessPixels > 0)
				operation = -1;
			else operation = 1;

			do
			{
				for(Int32 _index = 0; 
					_index < layoutsArray.Length && lessPixels != 0; 
					_index++)
				{
					layoutsArray[_index] = layoutsArray[_index] + operation;
					lessPixels = lessPixels + operation;
				}
					
			}
			while(lessPixels != 0);

		}

		private void CheckPanelSizes(Hashtable layoutsHashtable, Int32 pixelsCount)
		{
			foreach(Object key in layoutsHashtable.Keys)
				layoutsHashtable[key] = (Int32) Math.Round((Double) pixelsCount / (Double) layoutsHashtable.Keys.Count);
							

			Int32 newHeight = 0;
			foreach(Object key in layoutsHashtable.Keys)
				newHeight += (Int32) layoutsHashtable[key];

			Int32 lessPixels = newHeight - pixelsCount;
			if (lessPixels == 0)
				return;

			Int32 operation = 1;
			if (newHeight > pixelsCount)
				operation = -1;

			foreach(Object key in layoutsHashtable.Keys)
				if (lessPixels != 0)
				{
					Int32 value = (Int32) layoutsHashtable[key];

					value += operation;
					lessPixels += operation;


					layoutsHashtable[key] = value;
				}
		}

		internal override Boolean IITilesClosedPanel
		{
			get
			{
				// True when any child reports IITilesClosedPanel.
				foreach(UIPanelBase panel in this.Panels)
					if (panel.IITilesClosedPanel)
						return true;

				return false;
			}
		}

		private void TilesLayout1(HtmlTextWriter output)
		{
			// Horizontal tiles: an outer div and a table with the group's ObjectID as id, hidden
			// when the group is closed, with the caption row first when visible.
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			// Set the container properties
			if (!this.PanelManager.SupportsMozilla())
				output.AddStyleAttribute("border-collapse", "collapse");
				
			// BorderCollapse is always added; the SupportsMozilla test above adds the same
			// property by name when that check is false.
			output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
			output.AddAttribute(HtmlTextWriterAttribute.Id, ((IScriptObject)this).ObjectID);

			if (this.Closed)
				output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

			output.RenderBeginTag(HtmlTextWriterTag.Table);
			
			if (this.ConsolidateCaptionVisibleValueFromHierarchy())
				this.RenderPanelCaption(output);

			if (this.Panels.Count > 0)
			{
				// Open panels without a Height share 100% between them; panelsPercentageHeight
				// holds 0 for them and -1 for every other panel until the shares are filled in.
				Int32 panelsNoPredefinedHeight = 0;
				Int32[] panelsPercentageHeight = new Int32[this.Panels.Count];
				for(Int32 i = 0; i < this.Panels.Count; i++)
				{
					if (!this.Panels[i].Closed &&
						this.Panels[i].Height.IsEmpty)
					{
						panelsPercentageHeight[i] = 0;
						panelsNoPredefinedHeight++;
					}
					else panelsPercentageHeight[i] = -1;
				}

				// Example: three panels without a height get round(33.3) = 33 each, a total of 99
				// and a difference of -1, which CheckPanelSizes turns into 34, 33, 33. When every
				// open panel has a height, panelHeights is empty and originalSplit is never read.
				Int32 originalSplit = (Int32) Math.Round((100.0 / (Double) panelsNoPredefinedHeight));
				Int32[] panelHeights = new Int32[panelsNoPredefinedHeight]; 

				Int32 newHeight = 0;
				for(Int32 i = 0; i < panelsNoPredefinedHeight; i++)
				{
					panelHeights[i] = originalSplit;
					newHeight += originalSplit;
				}

				this.CheckPanelSizes(panelHeights, newHeight - 100);

				// Shares are handed out in panel order to the slots marked 0.
				Int32 _position = 0;
				for(Int32 i = 0; i < panelsPercentageHeight.Length; i++)
					if (panelsPercentageHeight[i] == 0)
					{
						panelsPercentageHeight[i] = panelHeights[_position];
						_position++;
					}

				for(Int32 i = 0; i < this.Panels.Count; i++)
				{
					if (!this.Panels[i].Closed)
					{
						// An explicit Height goes to both the style and the height attribute; a
						// single panel without a height gets neither; several such panels get
						// their share as a style height such as "34%" with the height attribute
						// "auto". Example: four panels where panel 1 is 100px and panel 3 is
						// closed give panel 0 and panel 2 50% each, panel 1 100px, and no row for
						// panel 3.
						String heightInPercentage = "auto";
						String heightInPixels = String.Empty;
						
						Unit panelUnit = this.Panels[i].Height;
						if (!panelUnit.IsEmpty)
							heightInPercentage = this.Panels[i].Height.ToString();
						else
						{
							if (panelsPercentageHeight.Length > 0 &&
								panelsNoPredefinedHeight == 1)
								heightInPercentage = String.Empty;
							else
								heightInPixels = String.Format("{0}%", panelsPercentageHeight[i]);
						}

						output.RenderBeginTag(HtmlTextWriterTag.Tr);
						output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
						output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
						output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

						if (heightInPixels.Length > 0)
							output.AddStyleAttribute(HtmlTextWriterStyle.Height, heightInPixels);
						else if (heightInPercentage.Length > 0)
							output.AddStyleAttribute(HtmlTextWriterStyle.Height, heightInPercentage);
						
						if (heightInPercentage.Length > 0)
							output.AddAttribute(HtmlTextWriterAttribute.Height, heightInPercentage);

						output.RenderBeginTag(HtmlTextWriterTag.Td);
						
						output.AddStyleAttribute("border-collapse", "collapse");
						
						UIPanelBase panel = this.Panels[i];
						panel.RenderControl(output);
						
						output.RenderEndTag();
						output.RenderEndTag();

						// A splitter follows every rendered panel except the one at the last
						// index, and only when IsSplitterVisible.
						if (i + 1 < this.Panels.Count)
							if (this.IsSplitterVisible())
								this.TilesSplitter(output, this.Panels[i].Closed, i);
					}
				}
			}
			else
			{
				// Just enough to control the layout
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write("&nbsp;");
				output.RenderEndTag();
				
				output.RenderEndTag();
			}

			output.RenderEndTag();
			output.RenderEndTag();
		}

		private void CheckPanelSizes(Int32[] sortedDefinitions)
		{			

			// Each element becomes round(100 / Panels.Count), then elements from index 0 move one
			// point toward a total of 100. With three panels that is 33, 33, 33, a total of 99, so
			// the first becomes 34. The divisor is Panels.Count, not the array length.
			for(Int32 index = 0; index < sortedDefinitions.Length; index++)
				sortedDefinitions[index] = (Int32) Math.Round((Double) 100 / (Double) this.Panels.Count);

			Int32 _totalPercentage = 0;
			for(Int32 index = 0; index < sortedDefinitions.Length; index++)
				_totalPercentage += sortedDefinitions[index];

			Int32 lessPercentage = _totalPercentage - 100;
			if (lessPercentage == 0)
				return;

			Int32 operation = 1;
			if (_totalPercentage > 100)
				operation = -1;

			for(Int32 currentPosition = 0; 
				currentPosition < sortedDefinitions.Length && lessPercentage != 0; 
				currentPosition++)
			{
				sortedDefinitions[currentPosition] = sortedDefinitions[currentPosition] + operation;
				lessPercentage = lessPercentage + operation;
			}
		}
	
		/// <summary>
		/// Vertical tiles: one table row with a cell per panel, closed panels included, each cell's
		/// width attribute taken from the panel's Width or "auto", and a splitter cell between
		/// neighbours when IsSplitterVisible.
		/// </summary>
		private void TilesLayout(HtmlTextWriter output)
		{
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Id, ((IScriptObject)this).ObjectID);
			output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");

			if (this.Closed)
				output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

			output.RenderBeginTag(HtmlTextWriterTag.Table);
			
			if (this.ConsolidateCaptionVisibleValueFromHierarchy())
				this.RenderPanelCaption(output);

			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Td);

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute("border-collapse", "collapse");
			
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			for(Int32 i = 0; i < this.Panels.Count; i++)
			{
				UIPanelBase panel = this.Panels[i];

				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				String widthInPixels = "auto";
				Unit panelWidth = panel.Width;

				if (!panelWidth.IsEmpty)
					widthInPixels = panel.Width.ToString();

				
				output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
				output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Top");	
				output.AddAttribute(HtmlTextWriterAttribute.Width, widthInPixels);
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				panel.RenderControl(output);
				output.RenderEndTag();

				if (i + 1 < this.Panels.Count)
					if (this.IsSplitterVisible())
						this.VerticalTilesSplitter(output, i);
			}
			
			// Five end tags close the inner row and table, the outer cell and row, and the outer
			// table.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}
		
		private void TabsLayout3(HtmlTextWriter output)
		{
			foreach(UIPanelBase panel in this.Panels)
			{
				// With MutuableClient every panel's content is rendered and all but the open
				// selected one get display:none; otherwise only the selected panel is rendered at
				// all, even when it is closed.
				if (this.PanelManager.MutuableClient)
				{
					if (panel != this.SelectedPanel ||
						 panel.Closed)
						output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				}
				else
				{
					if (panel != this.SelectedPanel)
						continue;
				}

				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				output.RenderBeginTag(HtmlTextWriterTag.Td);
				panel.RenderControl(output);
				output.RenderEndTag();
				output.RenderEndTag();
			}
		}
		
		private Color TranslateTilesColor(PanelVisualStyle visualStyle)
		{
			// Fixed colours for the listed visual styles; any other style gives Color.Empty, which
			// ColorTranslator.ToHtml turns into an empty string.
			switch(visualStyle)
			{
			case PanelVisualStyle.Office2003Blue:
				return ColorTranslator.FromHtml("#ADB4D3");
			case PanelVisualStyle.Office2003Olive:
				return ColorTranslator.FromHtml("#AEA894");
			case PanelVisualStyle.Office2003Silver:
				return ColorTranslator.FromHtml("#B7B7BF");
			case PanelVisualStyle.Office2007Blue:
				return ColorTranslator.FromHtml("#ADB4D3");
			default:
				return Color.Empty;
			}
		}


		private ArrayList GroupTabsSeparatorsInRows(ref Int32 selectedRow)
		{
			ArrayList arrayPanelsPerRow = new ArrayList();

			#region Tabs in one row
			// Without MultiLine, Panels.Full is the single row and selectedRow stays as passed in.
			if (!this.PanelManager.TabSettings.MultiLine)
			{
				arrayPanelsPerRow.Add(this.Panels.Full);
				return arrayPanelsPerRow;
			}
			#endregion

			#region Tabs in many rows
			Int32 panelIndex = 0, panelCount = this.Panels.Count;
			ArrayList rowContents = null;

			// MultiLine: open panels are collected in order, and a panel with NextRow closes the
			// current row and starts a new one; the last row is added when the list ends.
			// selectedRow becomes the number of rows already completed when the selected panel is
			// met. Example: A, B, C (NextRow, selected), D give rows [A,B] and [C,D] with
			// selectedRow 1. When every panel is closed the list is empty.
			do
			{
				if (panelIndex >= panelCount ) {
					
					// Add the last array list
					if (rowContents != null && rowContents.Count > 0)
						arrayPanelsPerRow.Add((UIPanelBase[]) rowContents.ToArray(typeof(UIPanelBase)));

					break;				
				}

				UIPanelBase panel = this.Panels[panelIndex];
				if (!panel.Closed)
				{
					// When starting a new row, store the panels of the previous row
					if (panel.NextRow)
					{
						if (rowContents != null)
							arrayPanelsPerRow.Add((UIPanelBase[]) rowContents.ToArray(typeof(UIPanelBase)));
										
						rowContents = new ArrayList();
						rowContents.Add(panel);
					}
					else
					{
						if (rowContents == null)
							rowContents = new ArrayList();

						// Add the panel to the array of contents of the row
						rowContents.Add(panel);
					}
								
					if (panel.IsSelected)
					{
						if (arrayPanelsPerRow.Count > 0)
							selectedRow = arrayPanelsPerRow.Count;
						else selectedRow = 0;
					}
				}

				panelIndex++;
			}
			while(true);
	
			return arrayPanelsPerRow;
			#endregion
		}

		private Boolean SupportsTabViewFullStyle
		{
			get
			{
				// True when an open TabSeparator exists; RenderTabsBackground then stretches the
				// tab table to full width.
				foreach(UIPanelBase panel in this.Panels)
					if (panel is TabSeparator &&
						!panel.Closed)
						return true;

				return false;
			}
		}

		private void RenderTabs(HtmlTextWriter output, UIPanelBase[] panels)
		{
			// Renders one tab row: a table whose leading empty cell has a top padding of
			// FirstTabOffset pixels, then one cell per open entry.
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("CC{0}", ((IScriptObject)this).ObjectID));
			output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			output.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
		
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, String.Format("{0}px 0px 0px 0px", this.PanelManager.TabSettings.FirstTabOffset));
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.RenderEndTag();

			for(Int32 rowIndex = 0; rowIndex < panels.Length; rowIndex++)
			{
				UIPanelBase row = panels[rowIndex];
				if (row.Closed)
					continue;

				// A TabSeparator becomes a full-width filler cell holding a non-breaking space,
				// with the manager's ClientID plus S as its id.
				if (row is TabSeparator)
				{
					output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
					output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}S", this.PanelManager.ClientID));
					output.AddStyleAttribute(HtmlTextWriterStyle.FontSize, Unit.Pixel(1).ToString());
					output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					output.Write("&nbsp;");
					output.RenderEndTag();
				}
				else
				{
					// Each tab renders with its selected or normal style, then its hot and pressed
					// styles. Where the format style is not defined the style object alone is
					// passed; where it is, its CssClass is passed with it.
					if (this._selectedPanelObject == row)
					{
						String hashKeyNotSelectedTab = String.Format("panel{0}TabItemKeySelected", rowIndex);		
						UIFormatStyle formatTabNotSelected = (UIFormatStyle) this.CssHotDefinitionTabs[hashKeyNotSelectedTab];
						
						if ((this.PanelManager.IsAdvancedVisualStyle	&&
							!formatTabNotSelected.IsDefined())		||
							(!this.PanelManager.IsAdvancedVisualStyle &&
							!formatTabNotSelected.IsDefined()))
								row.RenderTabButton(output, formatTabNotSelected);
						else if (!formatTabNotSelected.IsDefined())
								row.RenderTabButton(output, (String) this.CssPostBack[hashKeyNotSelectedTab], formatTabNotSelected);					
						else row.RenderTabButton(output, formatTabNotSelected.CssClass, formatTabNotSelected);
					}
					else
					{
						// Verify any styles related to currently selected panels
						String hashKeyTab = String.Format("panel{0}TabItemKey", rowIndex);				
						UIFormatStyle formatTab = (UIFormatStyle) this.CssHotDefinitionTabs[hashKeyTab];

						if ((this.PanelManager.IsAdvancedVisualStyle	&&
							!formatTab.IsDefined())	||
							(!this.PanelManager.IsAdvancedVisualStyle &&
							!formatTab.IsDefined()))
							row.RenderTabButton(output, formatTab);
						else if (!formatTab.IsDefined())
							row.RenderTabButton(output, (String) this.CssPostBack[hashKeyTab], formatTab);					
						else row.RenderTabButton(output, formatTab.CssClass, formatTab);
					}

					// Verify any styles related to currently hot panels
					String hashKeyTabHot = String.Format("panel{0}TabItemKeyHot", rowIndex);				
					UIFormatStyle formatTabHot = (UIFormatStyle) this.CssHotDefinitionTabs[hashKeyTabHot];

					if ((this.PanelManager.IsAdvancedVisualStyle	&&
						!formatTabHot.IsDefined())	||
						(!this.PanelManager.IsAdvancedVisualStyle &&
						!formatTabHot.IsDefined()))
						row.RenderTabButton(output, formatTabHot);
					else if (!formatTabHot.IsDefined())
						row.RenderTabButton(output, (String) this.CssPostBack[hashKeyTabHot], formatTabHot);					
					else row.RenderTabButton(output, formatTabHot.CssClass, formatTabHot);

					// Verify any styles related to currently pressed panels
					String hashKeyTabPressed = String.Format("panel{0}TabItemKeyPressed", rowIndex);				
					UIFormatStyle formatTabPressed = (UIFormatStyle) this.CssHotDefinitionTabs[hashKeyTabPressed];

					if ((this.PanelManager.IsAdvancedVisualStyle	&&
						!formatTabPressed.IsDefined())	||
						(!this.PanelManager.IsAdvancedVisualStyle &&
						!formatTabPressed.IsDefined()))
						row.RenderTabButton(output, formatTabPressed);
					else if (!formatTabPressed.IsDefined())
						row.RenderTabButton(output, (String) this.CssPostBack[hashKeyTabPressed], formatTabPressed);					
					else row.RenderTabButton(output, formatTabPressed.CssClass, formatTabPressed);
				}
			}
				
			// Four end tags close the inner row and table, the cell and the outer row.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}
		
		private void RenderTabsBackground(HtmlTextWriter output)
		{
			// Builds the header row: IsVisualBasic paints a background from TranslateTilesColor,
			// otherwise an advanced style uses the scheme class; with neither, HeaderStyle is
			// applied inline or through its CssClass.
			UIFormatStyle style = this.PanelManager.TabSettings.HeaderStyle;

			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			if (this.PanelManager.IsAdvancedVisualStyle ||
				this.PanelManager.TabSettings.IsVisualBasic)
			{
				if (this.PanelManager.TabSettings.IsVisualBasic)
				{
					output.AddStyleAttribute("border-right-style", "none");
					output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(TranslateTilesColor(this.PanelManager.VisualStyle)));
				}
				else 
					output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonsBackground));

			}
			else
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

				if (style.CssClass.Length == 0)
					style.AddAttributesToRender(output);
				else output.AddAttribute(HtmlTextWriterAttribute.Class, style.CssClass);
			}

			if (!this.PanelManager.TabSettings.ShowContent)
				output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");

			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

			if (Janus.Web.Common.JanusClient.SupportsIE50(this.PanelManager))
				output.AddStyleAttribute("overflow-y", "Visible");
			else
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			if (Janus.Web.Common.JanusClient.SupportsIE50(this.PanelManager))
				output.AddStyleAttribute("overflow-y", "Visible");
			else if (Janus.Web.Common.JanusClient.SupportsMozilla(this.PanelManager))
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "1000");
				output.AddStyleAttribute(HtmlTextWriterStyle.Display, "table-cell");
			}
			else
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");
			
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			output.AddStyleAttribute(HtmlTextWriterStyle.Top, "0px");
			output.AddStyleAttribute(HtmlTextWriterStyle.Left, "0px");
			
			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");

			// TabStripOffset pads the side away from the content: top padding when tabs are above
			// and bottom padding when they are below.
			if (this.GetTabStripAlignment() == TabStripAlignment.Top)
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, String.Format("{0}px 0px 0px 0px", this.PanelManager.TabSettings.TabStripOffset));
			else output.AddStyleAttribute(HtmlTextWriterStyle.Padding, String.Format("0px 0px {0}px 0px", this.PanelManager.TabSettings.TabStripOffset));

			output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
			output.AddStyleAttribute(HtmlTextWriterStyle.Top, Unit.Pixel(0).ToString());
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			if (SupportsTabViewFullStyle)
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

			output.AddStyleAttribute("border-collapse", "collapse");
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("C{0}", ((IScriptObject)this).ObjectID));
			output.RenderBeginTag(HtmlTextWriterTag.Table);

			// Rows are ordered so the selected row sits next to the content: TabsLayout renders
			// the strip before the content for Top and after it for Bottom, so the selected row is
			// written last for Top and first for Bottom. Example: three rows with the selected one
			// at index 1 are written 0, 2, 1 for Top and 1, 0, 2 for Bottom.
			Int32 selectedRow = 0;
			ArrayList rowsGroup = this.GroupTabsSeparatorsInRows(ref selectedRow);

			// The rows must appear in inverse order if the alignment is the bottom

			if (this.GetTabStripAlignment() == TabStripAlignment.Bottom)
				this.RenderTabs(output, (UIPanelBase[]) rowsGroup[selectedRow]);

			for(Int32 index = 0; index < rowsGroup.Count; index++)
			{
				if (index == selectedRow)
					continue;

				this.RenderTabs(output, (UIPanelBase[]) rowsGroup[index]);
			}

			
			if (this.GetTabStripAlignment() == TabStripAlignment.Top)
				this.RenderTabs(output, (UIPanelBase[]) rowsGroup[selectedRow]);

			// Four end tags close the table, div, td and tr.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
		}

		private void TabsLayout(HtmlTextWriter output)
		{
			// The outer div is hidden when the group is closed; with no panels nothing but that
			// div is written.
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

			if (this.Closed)
				output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

			output.RenderBeginTag(HtmlTextWriterTag.Div);

			if (this.Panels.Count > 0)
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				
				// Set the container properties
				if (Janus.Web.Common.JanusClient.SupportsIE50(this.PanelManager))
					output.AddStyleAttribute("overflow-y", "visible");
				else if (Janus.Web.Common.JanusClient.SupportsMozilla(this.PanelManager) && this.ConsolidateCaptionVisibleValueFromHierarchy())
					output.AddStyleAttribute("overflow-y", "visible");

				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("H{0}", ((IScriptObject)this).ObjectID));

				// For Top the strip comes before the content rows and for Bottom after them;
				// content rows are left out when ShowContent is false.
				output.RenderBeginTag(HtmlTextWriterTag.Table);

				// Render tab view as we have specified
				if (this.GetTabStripAlignment() == TabStripAlignment.Top)
					RenderTabsBackground(output);
				
				if (this.PanelManager.TabSettings.ShowContent)
					TabsLayout3(output);

				if (this.GetTabStripAlignment() == TabStripAlignment.Bottom)
					RenderTabsBackground(output);

				output.RenderEndTag();
			}

			output.RenderEndTag();
		}

		private void NavigatorLayout(HtmlTextWriter output)
		{
			// With SupportsMozilla the whole navigator sits inside a div with hidden overflow,
			// closed by the last lines of the method.
			if (this.PanelManager.SupportsMozilla())
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Hidden");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Div);
			}

			if (this.Panels.Count > 0)
			{
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

				if (this.PanelManager.SupportsMozilla())
					output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				// Key and selection handlers are attached only with MutuableClient, passing the
				// quoted ObjectID to the key handler.
				if (this.PanelManager.MutuableClient)
				{
					String objectId = String.Format("\"{0}\"", ((IScriptObject)this).ObjectID);

					output.AddAttribute("onkeydown", GetClientEvent("KeyHandlerCCB", objectId, "event"));
					output.AddAttribute("onkeyup", GetClientEvent("KeyUp", "event"));
					output.AddAttribute("onselectstart", GetClientEvent("ServerSideDragSelection"));
				}

				output.AddStyleAttribute("border-collapse", "collapse");
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("H{0}", ((IScriptObject)this).ObjectID));

				if (this.Closed)
					output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

				output.RenderBeginTag(HtmlTextWriterTag.Table);
				// Panels come first, then the splitter and button rows, all inside one table whose
				// id is H plus ObjectID.
				this.RenderNavigatorPanels(output);
				this.RenderOutlookButtonsCommon(output);
				output.RenderEndTag();
			}
			else
			{
				// A navigator without panels renders only a bordered, full-size empty table.
				output.AddStyleAttribute("border", String.Format("Solid 1px {0};", ColorTranslator.ToHtml(this.ConsolidateBorderPanelColorValueFromHierarchy())));
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

				if (this.Closed)
					output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

				output.RenderBeginTag(HtmlTextWriterTag.Table);
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.RenderEndTag();
				output.RenderEndTag();
				output.RenderEndTag();
			}

			if (this.PanelManager.SupportsMozilla())
				output.RenderEndTag();
		}

		private void RenderNavigatorPanels(HtmlTextWriter output)
		{
			foreach(UIPanelBase panel in this.Panels)
			{
				// Decides per panel whether to skip, show or hide it. With PostBackOnSelection
				// only the selected panel is considered, and closed panels are always skipped. If
				// the selected panel is closed, the flag lets the next open panel render without
				// display:none. Example with PostBackOnSelection off: A selected but closed, then
				// B and C, gives A skipped, B shown and C hidden.
				Boolean isSelected = panel == this.SelectedPanel;

				if ((!isSelected && this.PanelManager.PostBackOnSelection) || panel.Closed)
				{
					// A closed selected panel hands its place to the next rendered panel
					if (panel.Closed)
					{
						if (isSelected && this._postBackOnSelection == null)
							this._postBackOnSelection = true;
					}
				}
				else
				{
					if (!isSelected)
					{
						if (this._postBackOnSelection != null && (bool) this._postBackOnSelection)
							this._postBackOnSelection = false;
						else
						{
							output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

							if (this.PanelManager != null && this.PanelManager.IsAdvancedVisualStyle)
								output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "Hidden");
						}
					}

					output.RenderBeginTag(HtmlTextWriterTag.Tr);

					// With an advanced style every unselected panel's cell is also hidden,
					// including one shown in place of a closed selection.
					if (!isSelected && this.PanelManager != null && this.PanelManager.IsAdvancedVisualStyle)
					{
						output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
						output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "Hidden");
					}

					output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

					// Disabled panels get the disabled attribute on their cell.
					if (!panel.Enabled)
						output.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");

					output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
					output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					panel.RenderControl(output);
					output.RenderEndTag();
					output.RenderEndTag();
				}
			}
		}

		internal void RenderAdvancedMenuGroup(HtmlTextWriter output)
		{
			// Need to construct an proper list of panels
			Int32 index = 0, count = this.Panels.Count;
			// Collects the open panels, then writes them in reverse order into a hidden div whose
			// id is A plus ObjectID; each entry is a row with an image cell and a text cell.
			System.Collections.ArrayList _goodPanels = new System.Collections.ArrayList();

			for(; index < count; index++)
			{
				UIPanelBase panel = this.Panels[index];
				if (!panel.Closed)
					_goodPanels.Add(panel);
			}

			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("A{0}", ((IScriptObject)this).ObjectID));
			output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "Hidden");
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px");

			if (this.PanelManager.IsAdvancedVisualStyle)
				output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.MenuItemDropDown));

			output.RenderBeginTag(HtmlTextWriterTag.Div);

			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");

			if (this.PanelManager.IsAdvancedVisualStyle)
			{
				UIFormatStyle style = this.PanelManager.DefaultPanelSettings.MarginBottomStyle;
				if (style != null)
				{
					// An empty font name on the margin style is filled from the manager's font
					// before the style is applied; this changes the settings object itself.
					if (String.IsNullOrEmpty(style.Font.Name))
						style.Font.Name = this.PanelManager.Font.Name;

					style.AddStyleToAttributeCollection(output);
				}
			}

			output.RenderBeginTag(HtmlTextWriterTag.Table);
			
			for(index = _goodPanels.Count - 1; index >= 0; index--)
			{
				UIPanelBase panel = (UIPanelBase) _goodPanels[index];

				output.RenderBeginTag(HtmlTextWriterTag.Tr);

				if (!String.IsNullOrEmpty(panel.ToolTipText))
					output.AddAttribute(HtmlTextWriterAttribute.Title, panel.ToolTipText);

				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

				if (this.PanelManager.IsAdvancedVisualStyle)
							output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.MenuItem));

				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.RenderBeginTag(HtmlTextWriterTag.Table);
				output.RenderBeginTag(HtmlTextWriterTag.Tr);

				

				if (this.PanelManager.IsAdvancedVisualStyle)
					output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.MenuItemImageArea));

				output.RenderBeginTag(HtmlTextWriterTag.Td);

				// Images are written with display:none; without an image the cell holds a
				// non-breaking space.
				String imageSpec = panel.GetResolvedImageUrl();
				if (!String.IsNullOrEmpty(imageSpec))
				{
					output.AddStyleAttribute("display", "none");
					output.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
					output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
					output.AddAttribute(HtmlTextWriterAttribute.Src, imageSpec);
					output.RenderBeginTag(HtmlTextWriterTag.Img);
					output.RenderEndTag();
				}
				else output.Write("&nbsp;");

				output.RenderEndTag();
				output.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "normal");
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write(panel.Text);
				output.RenderEndTag();
				output.RenderEndTag();
				output.RenderEndTag();
				output.RenderEndTag();
				output.RenderEndTag();
			}

			output.RenderEndTag();
			output.RenderEndTag();
		}
		#endregion

		#region Rendering Navigator layout methods
		private void RenderOutlookButtonsCommon(HtmlTextWriter output)
		{
			// Writes the navigator foot: the splitter row, a row per large button, then one bottom
			// row holding the small buttons and, when enabled, the configure menu cell.
			this.RenderNavigatorLayoutSplitBetweenButtonsAndPanel(output);

			Boolean mutuableClient = this.PanelManager.MutuableClient;
			Int32 index = 0, count = this.Panels.Count;

			// Without MutuableClient and with a limit set, the loop stops at Panels.Count minus
			// VisibleOutlookButtons; with MutuableClient it covers every panel and hides rows at
			// index VisibleOutlookButtons and up. Example: 5 open panels with a limit of 3 give
			// visible rows 0–2 and hidden rows 3–4 with MutuableClient, and rows for indices 0 and
			// 1 without it.
			if (!mutuableClient && this.VisibleOutlookButtons != -1)
				count -= this.VisibleOutlookButtons;

			for(; index < count; index++)
			{
				UIPanelBase panel = this.Panels[index];

				if (!panel.Closed)
				{
					if (this.VisibleOutlookButtons != -1)
						if (index >= this.VisibleOutlookButtons)
							if (mutuableClient)
								output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");

					output.RenderBeginTag(HtmlTextWriterTag.Tr);

					// Advanced style with MutuableClient passes the four class names from
					// CssPostBack; otherwise the panel renders with its own style settings.
					if (this.PanelManager.IsAdvancedVisualStyle && mutuableClient)
					{
						String itemKey = String.Format("panel{0}Button", index);
						String[] styles = (String[]) this.CssPostBack[itemKey];

						panel.RenderOutlookButton(output, this, styles);
					}
					else 
						panel.RenderOutlookButton(output, this);

					output.RenderEndTag();					
				}
			}

			#region Render bottom margin
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			UIFormatStyle marginBottom = PanelManager.DefaultPanelSettings.MarginBottomStyle;

			// The bottom row takes the navigator item class plus the margin style under an
			// advanced style; otherwise an undefined margin style is applied inline and a defined
			// one through its CssClass. A 1px border is drawn on the right, top and left only.
			if (this.PanelManager.IsAdvancedVisualStyle)
			{
				output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorItem));
				marginBottom.AddStyleToAttributeCollection(output);
			}
			else if (!marginBottom.IsDefined())
				marginBottom.AddAttributesToRender(output);
			else output.AddAttribute(HtmlTextWriterAttribute.Class, marginBottom.CssClass);

			String var = String.Format("Solid 1px {0};", ColorTranslator.ToHtml(this.ConsolidateBorderPanelColorValueFromHierarchy()));
			output.AddStyleAttribute("Border-Right", var);					
			output.AddStyleAttribute("Border-Top", var);
			output.AddStyleAttribute("Border-Left", var);

			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(UIPanelGroup.defaultOutlookSmallButtonsHeight).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.RenderBeginTag(HtmlTextWriterTag.Td);

			output.AddStyleAttribute("overflow-y", "Visible");
			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

			if (this.ShowOutlookNavigatorConfigureMenu)
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "None");
				output.AddStyleAttribute("border-collapse", "collapse");
					
			}

			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");
			output.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "normal");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "Visible");
			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
	
			if (!this.PanelManager.SupportsMozilla())
			{
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write("&nbsp;");
				output.RenderEndTag();
			}

			// Each open panel renders into this row through RenderContentsOutlook; the third
			// argument is false within the visible limit or with no limit, and true beyond it. The
			// MutuableClient branch also passes the panel's class names.
			if (!mutuableClient)
			{
				index = 0;
				count = this.Panels.Count;

				for(; index < count; index++)
				{
					UIPanelBase panel = this.Panels[index];

					if (!panel.Closed)
					{
						if (this.VisibleOutlookButtons == -1 ||
							index < this.VisibleOutlookButtons)
						{
							panel.RenderContentsOutlook(output, this,false, null);
						}
						else panel.RenderContentsOutlook(output, this, true, null);
					}
				}
			}
			else
			{
				index = 0;
				count = this.Panels.Count;

				for(; index < count; index++)
				{
					String[] rowStyles = (String[]) this.CssPostBack[String.Format("panel{0}Button", index)];
					UIPanelBase panel = this.Panels[index];
					if(!panel.Closed)
					{
						if (this.VisibleOutlookButtons == -1 ||
							index < this.VisibleOutlookButtons)
							panel.RenderContentsOutlook(output,this,false, rowStyles);
						else panel.RenderContentsOutlook(output,this,true, rowStyles);
					}
				}

			}

			if (!this.PanelManager.SupportsMozilla())
			{
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write("&nbsp;");
				output.RenderEndTag();
			}

			output.RenderEndTag();
			output.RenderEndTag();

			// The configure menu cell, with id B plus ObjectID, holds a hidden image from the
			// client script resources.
			if (this.ShowOutlookNavigatorConfigureMenu)
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Left");
				output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Bottom");
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 1px 0px 1px");
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("B{0}", ((IScriptObject)this).ObjectID));
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddAttribute(HtmlTextWriterAttribute.Src, this.PanelManager.GetResourceUrl("solutionbar.gif"));
				output.AddAttribute(HtmlTextWriterAttribute.Align, "Bottom");
				output.AddStyleAttribute("display", "none");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				output.Write("&nbsp;");
				output.RenderEndTag();
			}
				
			// Five end tags close, innermost first, the cell, row and table opened inside the
			// bottom cell, then that cell and the bottom row.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			#endregion
		}

		#endregion
		
		#region Writer methods

		// Adds the separator between the buttons and the panel shown
		private void RenderNavigatorLayoutSplitBetweenButtonsAndPanel(HtmlTextWriter output)
		{
			// The height is set on both the row and its cell. Non-advanced styles draw the
			// splitter with BackColorSplitter and side borders, advanced ones with the scheme
			// class.
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(UIPanelGroup.defaultOutlookSeparatorHeight).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Tr);

			if (!this.PanelManager.IsAdvancedVisualStyle)
			{
				output.AddStyleAttribute("border-right-style", "none");
				output.AddStyleAttribute("border-left-style", "none");

				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(UIPanelGroup.defaultOutlookSeparatorHeight).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(this.PanelManager.BackColorSplitter));

				String text = String.Format("solid 1px {0};", ColorTranslator.ToHtml(this.ConsolidateBorderPanelColorValueFromHierarchy()));
				output.AddStyleAttribute("Border-Right", text);					
				output.AddStyleAttribute("border-bottom", "none");
				output.AddStyleAttribute("Border-Left", text);
			}
			else
			{
				if (this.PanelManager.SupportsMozilla())
					output.AddStyleAttribute("-moz-font-selection", "none");

				output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorSplit));					
			}

			String id = ((IScriptObject)this).ObjectID;

			if (this.PanelManager.SupportsMozilla())
				output.AddStyleAttribute("user-select", "none");

			output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
			output.RenderBeginTag(HtmlTextWriterTag.Td);
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(UIPanelGroup.defaultOutlookSeparatorHeight).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute("text-align", "Left");
			output.AddStyleAttribute("border-right-style", "none");				
			output.AddStyleAttribute("border-left-style", "none");

			// With MutuableClient the div gets key handlers carrying the ObjectID; the selection
			// handler below is attached in every case.
			if (this.PanelManager.MutuableClient)
			{
				output.AddAttribute("onkeypress", GetClientEvent("KeyHandler", "event"));
				output.AddAttribute("onkeydown", GetClientEvent("KeyHandlerHCCB", "event", id, "true"));
				output.AddAttribute("onkeyup", GetClientEvent("KeyUp", "event", id, "true"));
			}

			output.AddAttribute("onselectstart", GetClientEvent("ServerSideDragSelection"));

			// The div's id is the bare ObjectID, unlike the navigator table whose id carries the H
			// prefix.
			output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}", id));

			if (this.PanelManager.IsAdvancedVisualStyle)
					output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.OutlookNavigatorSplit));				

			output.RenderBeginTag(HtmlTextWriterTag.Div);
			output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			output.RenderBeginTag(HtmlTextWriterTag.Tr);
			output.AddAttribute(HtmlTextWriterAttribute.Align, "center");

			String splitterImageUrl;
			// The image comes from the images path when the manager has one and from client script
			// resources otherwise. With SupportsMozilla it is drawn as an img element, otherwise
			// as the cell background.
			if (this.PanelManager.HasImagesPath)
				splitterImageUrl = this.PanelManager.GetImageUrl(UIPanelGroup.defaultBackgroundOutlookSeparator);
			else splitterImageUrl = this.PanelManager.GetResourceUrl(UIPanelGroup.defaultBackgroundOutlookSeparator);

			if (!this.PanelManager.SupportsMozilla())
				output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, splitterImageUrl);

			output.RenderBeginTag(HtmlTextWriterTag.Td);

			if (this.PanelManager.SupportsMozilla())
			{
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute("unselectable", "on");
				output.AddAttribute(HtmlTextWriterAttribute.Src, splitterImageUrl);
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
			}

			// Five end tags close the cell, row and table, the div and the outer cell; the last
			// one closes the row.
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();
			output.RenderEndTag();

			output.RenderEndTag();
		}
		#endregion

		#region Renderings

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="output">Do not use.</param>
		protected internal override void Render(HtmlTextWriter output)
		{
			// Nothing is written besides RenderContents, so the group adds no element of its own
			// around its layout.
			this.RenderContents(output);
		}

		/// <summary>
		/// <b>INTERNAL USE</b>
		/// Do not use.
		/// </summary>
		/// <param name="output">Do not use.</param>
		protected internal override void RenderContents(HtmlTextWriter output)
		{
			// The setter rejects undefined values, so the default branch only fires for a
			// PanelGroupStyle member not listed here.
			switch(this.GroupStyle)
			{	
				case PanelGroupStyle.OutlookNavigator:
					this.NavigatorLayout(output);
					break;
				case PanelGroupStyle.HorizontalTiles: 
					this.TilesLayout1(output);
					break;
				case PanelGroupStyle.VerticalTiles: 
					this.TilesLayout(output);
					break;
				case PanelGroupStyle.Tab: 
					this.TabsLayout(output);
					break;
				default: 
					throw new NotImplementedException();
			}
		}
		#endregion

		#region Protected overriden code
		internal Boolean ExistNextLevelOutlookNavigator
		{
			get
			{
				// A navigator group answers true. Otherwise only the first child group found is
				// asked, and its answer is returned whether true or false.
				if (this.GroupStyle == PanelGroupStyle.OutlookNavigator)
					return true;

				foreach(UIPanelBase panel in this.Panels)
					if (panel is UIPanelGroup)
						return ((UIPanelGroup)panel).ExistNextLevelOutlookNavigator;

				return false;
			}
		}

		/// <summary>
		///	Determines whether one or more panels need a new row.
		/// </summary>	
		internal Boolean TabStyleRows
		{
			get
			{
				// Closed panels count too, since NextRow is checked on every panel.
				if (this.GroupStyle != PanelGroupStyle.Tab)
					return false;

				foreach(UIPanelBase panel in this.Panels)
					if (panel.NextRow)
						return true;

				return false;
			}
		}

		protected internal override void TrackViewState()
		{
			base.TrackViewState ();

			// A collection created before tracking started is brought into tracking here; one
			// created later is handled by the Panels getter.
			if (this._panels != null)
				((IStateManager)this._panels).TrackViewState();
		}

		protected internal override Object SaveViewState()
		{
			// Saved as a two-element array of base state then panel state; null when both are
			// null, which LoadViewState meets by returning early.
			Object[] states = new Object[2];
			states[0] = base.SaveViewState ();
			states[1] = (this._panels != null) ? ((IStateManager) this._panels).SaveViewState() : null;
			
			if (states[0] == null && states[1] == null)
				return null;

			return states;
		}

		protected internal override void LoadViewState(Object savedState)
		{
			if (savedState == null)
				return;

			Object[] states = (Object[]) savedState;
			// Anything other than a two-element array throws InvalidOperationException.
			if (states == null ||
				states.Length != 2)
				throw new InvalidOperationException();

			base.LoadViewState(states[0]);

			// Panels are restored first so the index under SelectedPanelKey resolves against them.
			// Example: a saved value of 2 selects Panels[2], with no manager events because false
			// is passed.
			if ((states[1] != null))
				((IStateManager) this.Panels).LoadViewState(states[1]);

			Object selectedPanel = this.ViewState["SelectedPanelKey"];
			if (selectedPanel != null)
				this.SetSelectedPanelCore(this.Panels[(Int32)selectedPanel], false);
		}

		protected internal override void SetDirtyViewStateCore()
		{
			base.SetDirtyViewStateCore ();
			// Marks the panel collection dirty as well, so it is saved in full along with the
			// group.
			if (this._panels != null)
				this._panels.SetDirty();
		}
		#endregion
	
		#region Members the panels and manager call

		// Set while the group re-renders its contents or runs an operation on all its panels.
		internal bool UpdatesContent;
		internal bool IsGlobalOperation;
		// Set when the automatic dimension of an auto-sized group has been changed.
		internal bool IsAutoDimensionChanged;

		internal bool IsExpandoMode
		{
			get { return this.PanelManager != null && this.PanelManager.IsExpandoMode; }
		}

		// A tiles group without an explicit height or width sizes itself.
		internal bool IsAutoSizable
		{
			get { return this.Height.IsEmpty || this.Width.IsEmpty; }
		}

		internal bool IsSplitterVisible()
		{
			return this.PanelGroupSplitterSize > 0;
		}

		// The group has a selected panel.
		internal bool HasSelectedPanel()
		{
			return this._selectedPanelObject != null;
		}

		// Multi-line tabs never scroll, so they need no scroll strip.
		internal bool HasMultiLineTabs()
		{
			return this.PanelManager.TabSettings.MultiLine;
		}

		#endregion
}
}
