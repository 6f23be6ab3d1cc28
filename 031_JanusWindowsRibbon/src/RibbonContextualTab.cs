/*
 * Groups RibbonTabs under one coloured contextual header and passes command, tab and repaint
 * notifications on to the owning ribbon held in the ribbon field, dropping them when there is
 * none. During a merge it also records the ribbon it is shown in (parentRibbon), and
 * GetTopMostParentRibbon climbs fakeParentRibbon links from there. Activation comes from the
 * Active setter or from focus and double-click events on hosted Controls. It ends in SelectTab on
 * the top-most parent ribbon when one exists, otherwise on the owning ribbon. Layout persistence
 * writes only non-default values, and Deserialize reads each one back with matching defaults,
 * loading the tabs last.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Security.Permissions;
using Janus.Windows.Common.Layouts;



namespace Janus.Windows.Ribbon
{
	#region RibbonContextualTab
	
	/// <summary>
	/// Represents a ContextualTab that takes control of a group of <see cref="RibbonTab">Tabs</see>
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class RibbonContextualTab : Component, ICommandContainer, ITabContainer, IJanusXmlLayoutsSupport, IInvalidatable
	{
		#region Fields

		private string text;
		private Image image;
		private Icon icon;
		private int imageIndex;
		private bool visible;
		private int absoluteMergeOrder;
		private string key;
		private object tagValue;
		/// <summary>
		/// Owning ribbon. Command notifications, invalidation, RemoveContextualTab and removal on
		/// Dispose all go through it, and each use checks it for null first.
		/// </summary>
		internal Ribbon ribbon;
		private bool selected;
		private int designModeSelectedTabIndex;
		private bool allowMerge;
		private CommandMergeType mergeType;
		private bool isActive;
		private bool isDesignModeSelected;
		/// <summary>
		/// Backing field for PrimaryContextualTab.
		/// </summary>
		internal RibbonContextualTab originalContextualTab;
		private string imageKey;
		private Color backColor;
		private RibbonForegroundStyle foreStyle;
		private string name;
		private ControlCollection controls;
		private RibbonTabCollection tabs;
		/// <summary>
		/// The ribbon the contextual tab is shown in while merged. It is the starting point of
		/// GetTopMostParentRibbon, and it is cleared by PreCreated(false) and by Dispose.
		/// </summary>
		internal Ribbon parentRibbon;
		/// <summary>
		/// The top-level ribbon that last activated this contextual tab through SetIsActive. Only
		/// that same ribbon can deactivate it again.
		/// </summary>
		internal Ribbon topMostParentRibbon;
		private IContainer components;
		/// <summary>
		/// -1 means no merge order was given. Initialize sets it again, and Serialize omits the
		/// value while it is -1.
		/// </summary>
		private int mergeOrder = -1;

		#endregion

		#region Constructors

		public RibbonContextualTab()
		{
			// The components container is created before Initialize fills in the defaults and the
			// collections.
			InitializeComponent();
			this.Initialize();
		}

		/// <summary>
		/// Chaining to this() runs Initialize first, which sets text to an empty string, and the
		/// body then overwrites it. The field is assigned directly, so the Text setter's null check
		/// and layout refresh do not run here.
		/// </summary>
		public RibbonContextualTab(string text) : this()
		{
			this.text = text;
		}

		/// <summary>
		/// -1 stands for "unset" in merge order, absolute merge order, design-mode selected tab
		/// index and image index. Serialize and Deserialize use the same -1 defaults for ImageIndex
		/// and MergeOrder.
		/// </summary>
		internal void Initialize()
		{
			this.key = "";
			this.text = "";
			this.visible = true;
			// BackColor has no DefaultValue attribute. Serialize writes the colour whenever it is
			// not Color.Empty, so this initial colour is always written.
			this.backColor = Color.FromArgb(201, 0, 119);
			this.tabs = new RibbonTabCollection(this);
			this.controls = new ControlCollection(this);
			this.allowMerge = true;
			this.mergeOrder = -1;
			this.absoluteMergeOrder = -1;
			this.designModeSelectedTabIndex = -1;
			this.imageIndex = -1;
			this.mergeType = CommandMergeType.MergeItems;
			// The foreground style is created with this contextual tab as its owner.
			this.foreStyle = new RibbonForegroundStyle(this);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion

		#region Command source

		/// <summary>
		/// Commands are not held here: insert and remove are no-ops, Commands returns null and
		/// CanBeParentTo refuses every command type.
		/// </summary>
		void ICommandContainer.InsertCommand(int index, CommandBase command)
		{
		}

		void ICommandContainer.RemoveCore(CommandBase command)
		{
		}

		/// <summary>
		/// Commands inside the container report additions to the owning ribbon unchanged; with no
		/// owning ribbon the notification is dropped.
		/// </summary>
		void ICommandContainer.CommandAdded(CommandBase command)
		{
			if (this.ribbon != null)
				((ICommandContainer)this.ribbon).CommandAdded(command);
		}

		void ICommandContainer.CommandRemoved(CommandBase command)
		{
			if (this.ribbon != null)
				((ICommandContainer)this.ribbon).CommandRemoved(command);
		}

		void ICommandContainer.CommandClicked(CommandEventArgs e)
		{
			if (this.ribbon != null)
				((ICommandContainer)this.ribbon).CommandClicked(e);
		}

		/// <summary>
		/// Without an owning ribbon a closing drop-down is reported as false.
		/// </summary>
		bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
		{
			if (this.ribbon != null)
				return ((ICommandContainer)this.ribbon).CommandDropDownClosing(e);
			return false;
		}

		void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
		{
			if (this.ribbon != null)
				((ICommandContainer)this.ribbon).CommandDropDownClosed(e);
		}

		void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
		{
			if (this.ribbon != null)
				((ICommandContainer)this.ribbon).CommandDropDownOpened(e);
		}

		bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
		{
			// The && short-circuits, so with no owning ribbon the opening is reported as false and
			// the ribbon is never called.
			return this.ribbon != null && ((ICommandContainer)this.ribbon).CommandDropDownOpening(e);
		}

		Ribbon ICommandContainer.Ribbon
		{
			get { return this.ribbon; }
		}

		RibbonContextMenu ICommandContainer.RibbonContextMenu
		{
			get { return null; }
		}

		CommandType ICommandContainer.CommandType
		{
			get { return CommandType.RibbonTab; }
		}

		CommandSizeStyle ICommandContainer.DefaultSizeStyle
		{
			get { return CommandSizeStyle.Small; }
		}

		bool ICommandContainer.IsEnabled
		{
			// Enabled state follows IsRibbonVisible, so commands count as enabled whenever no
			// owning ribbon is set.
			get { return this.IsRibbonVisible(); }
		}

		BoxStyle ICommandContainer.LayoutDirection
		{
			get { return BoxStyle.Horizontal; }
		}

		void ICommandContainer.CommandDisposed(CommandEventArgs e)
		{
		}

		bool ICommandContainer.CanBeParentTo(CommandType commandType)
		{
			return false;
		}

		CommandCollection ICommandContainer.Commands
		{
			get { return null; }
		}

		void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
		{
		}

		AccessibleObject ICommandContainer.AccessibilityObject
		{
			get { return null; }
		}

		#endregion

		#region Tab owner

		void ITabContainer.TabAdded(RibbonTab tab)
		{
			// Tab notifications go to the owning ribbon through the Ribbon property, which returns
			// the same field used by the command forwards.
			if (this.Ribbon != null)
				((ITabContainer)this.Ribbon).TabAdded(tab);
		}

		void ITabContainer.TabRemoved(RibbonTab tab)
		{
			if (this.Ribbon != null)
				((ITabContainer)this.Ribbon).TabRemoved(tab);
		}

		void ITabContainer.TabDisposed(RibbonTab tab)
		{
			// A disposed tab is removed only if it is still in Tabs, so a tab that already left
			// the collection is ignored.
			if (this.Tabs.Contains(tab))
				this.Tabs.Remove(tab);
		}

		void ITabContainer.RemoveCore(RibbonTab tab)
		{
			// Removal is left to the collection's RemoveCore.
			this.Tabs.RemoveCore(tab);
		}

		Ribbon ITabContainer.Ribbon
		{
			get { return this.Ribbon; }
		}

		bool ITabContainer.IsEnabled
		{
			get { return this.IsRibbonVisible(); }
		}

		void IInvalidatable.Invalidate()
		{
			// The repaint request is dropped when there is no owning ribbon.
			if (this.ribbon != null)
				this.ribbon.Invalidate();
		}

		#endregion

		#region Properties.

        #region Behavior

        /// <summary>
        /// Specifies whether the ContextualTab should be merged when the its parent Ribbon gets merged.
        /// </summary>
        [Description("Specifies whether the ContextualTab should be merged when the its parent Ribbon gets merged.")]
        [DefaultValue(true)]
        public bool AllowMerge
        {
            get { return this.allowMerge; }
            set { this.allowMerge = value;}
        }

        /// <summary>
        /// Determines the relative position of the Tab when the Ribbon is merged.
        /// </summary>
        [Description("Determines the relative position of the Tab when the Ribbon is merged.")]
        [Localizable(true), DefaultValue(-1)]
        public int MergeOrder
        {
            get { return this.mergeOrder; }
            set	{ this.mergeOrder = value;}
        }
						
        /// <summary>
        /// The background color for the ContextualTab
        /// </summary>
        [Description("The background color for the ContextualTab")]
        public Color BackColor
        {
            get { return this.backColor; }
            set
            {
                // The repaint happens only on a real change. It reaches both the owning ribbon and
                // the top-most parent ribbon when both exist.
                if (this.backColor != value)
                {
                    this.backColor = value;
                    this.InvalidateRibbon();
                }
            }
        }
		
        /// <summary>
        /// Determines how the ContextualTab is handled when merging the Ribbon
        /// </summary>
        [Description("Determines how the ContextualTab is handled when merging the Ribbon")]
        [DefaultValue(CommandMergeType.MergeItems)]
        public CommandMergeType MergeType
        {
            get { return this.mergeType; }
            set
            {
                // Enum.IsDefined rejects any numeric value outside the declared members, and the
                // throw happens before the field is touched.
                if (!Enum.IsDefined(typeof(CommandMergeType), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                if (this.mergeType != value)
                    this.mergeType = value;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonTabCollection Tabs
        {
            get { return this.tabs; }
        }

        #endregion

		#region Appearance

        /// <summary>
        /// Represents the collection of Controls in the container ContextualTab.
        /// </summary>
        [Editor(typeof(Design.ControlsEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ControlCollection Controls
        {
            get
            {
                // Initialize already creates this collection; recreating it here means the getter
                // never returns null.
                if (this.controls == null)
                    this.controls = new ControlCollection(this);

                return this.controls;
            }
        }
				
        /// <summary>
        /// Represents the text displayed on the contextual tab.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the text displayed on the contextual tab.")]
        public string Text
        {
            get { return this.text; }
            set
            {
                // Null is refused. Only a changed value triggers OnRefreshNeeded, which re-lays
                // out the owning and top-most parent ribbons.
                if (value == null)
                    throw new ArgumentNullException("Text");
                if (this.text != value)
                {
                    this.text = value;
                    this.OnRefreshNeeded(false);
                }
            }
        }

        /// <summary>
        /// Reppresents the image displayed on the tab header.
        /// </summary>
        [Localizable(true)]
        [Description("Reppresents the image displayed on the tab header.")]
        [Editor(typeof(Design.ImageEditor), typeof(UITypeEditor))]
        [DefaultValue(null)]
        public Image Image
        {
            get { return this.image; }
            set
            {
                // Unlike BackColor and Text, a new image is only stored; no ribbon is invalidated.
                if (this.image != value)
                    this.image = value;
            }
        }

        /// <summary>
        /// Reppresents the icon displayed on the tab.
        /// </summary>
        [Localizable(true)]
        [Description("Reppresents the icon displayed on the tab.")]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return this.icon; }
            set
            {
                if (this.icon != value)
                    this.icon = value;
            }
        }


        /// <summary>
        /// Represents the image list index value of the image displayed on the tab.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the image list index value of the image displayed on the tab.")]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        public int ImageIndex
        {
            get { return this.imageIndex; }
            set
            {
                if (this.imageIndex != value)
                    this.imageIndex = value;
            }
        }

        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the tab.
        /// </summary>
        [Localizable(true)]
        [Description("Represents the key accessor for the image in the ImageList displayed on the tab.")]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [DefaultValue((string)null)]
        public string ImageKey
        {
            get { return this.imageKey; }
            set
            {
                if (this.imageKey != value)
                    this.imageKey = value;
            }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the tab´s text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the the color and FontStyle used to draw the tab´s text.")]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return this.foreStyle; }
        }

        #endregion

		#region Miscellaneous

        /// <summary>
        /// Reppresents the object that references some info about the Ribbon, normally data referenced to a record (when using a DataSource object) typed dataset.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object Tag
        {
            get { return this.tagValue; }
            set { this.tagValue = value; }
        }

        /// <summary>
        /// Indicates whether the contextual tab is visible or hidded.
        /// </summary>
        [Description("Indicates whether the contextual tab is visible or hidded.")]
        [DefaultValue(true)]
        public bool Visible
        {
            // While the contextual tab is selected in design mode, the getter reports it as hidden
            // whatever the stored flag holds. The setter changes only the stored flag.
            get { return this.isDesignModeSelected ? false : this.visible; }
            set
            {
                if (this.visible != value)
                    this.visible = value;
            }
        }
		#endregion

		#region Runtime
        
        /// <summary>
        /// Represents the key used to identify an object in a collection
        /// </summary>
        [Description("Represents the key used to identify an object in a collection")]
        public string Key
        {
            get { return this.key; }
            set
            {
                // Null is accepted and an empty string is refused. Key also serves as the layout
                // Identifier.
                if (value != null && value.Length <= 0)
                    throw new ArgumentException("Key cannot be String.Empty.");
                if (this.key != value)
                    this.key = value;
            }
        }

        /// <summary>
        /// Represents the logical parent of the ContextualTab
        /// </summary>
        [Browsable(false)]
        public Ribbon Ribbon
        {
            get { return this.ribbon; }
        }

        /// <summary>
        /// Climbs from parentRibbon through fakeParentRibbon links. Example: parentRibbon A with
        /// A.fakeParentRibbon = B and B.fakeParentRibbon null returns B. A null parentRibbon
        /// returns null.
        /// </summary>
        internal Ribbon GetTopMostParentRibbon()
        {
            Ribbon topRibbon = parentRibbon;
            while (topRibbon != null && topRibbon.fakeParentRibbon != null)
            {
                topRibbon = topRibbon.fakeParentRibbon;
            }
            return topRibbon;
        }

        internal void SetParentRibbon(Ribbon value)
        {
            parentRibbon = value;
        }

        /// <summary>
        /// Indicates whether the current contextual tab is active, i.e its being displayed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Active
        {
            get { return this.selected; }
            set
            {
                // An unchanged value does nothing, so SelectTab is not called twice for the same
                // state.
                if (this.selected != value)
                {
                    this.selected = value;
                    // When a top-most parent ribbon exists, only it is told to select this
                    // contextual tab and the owning ribbon is skipped. The same SelectTab call is
                    // made for both true and false.
                    if(GetTopMostParentRibbon() != null)
                    {
                        Ribbon topRibbon = this.GetTopMostParentRibbon();
                        topRibbon.SelectTab(this);
                        return;
                    }

                    if (this.ribbon != null)
                        this.ribbon.SelectTab(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the site of the component.
        /// </summary>
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // The base site is set before MyOnSiteChanged runs, so that method reads the new
                // site's name.
                base.Site = value;
                this.MyOnSiteChanged();
            }
        }
		#endregion

		#endregion

		#region Ribbon

        #region Internal
        /// <summary>
        /// AbsoluteMergeOrder, Index, SetIndex and GetIndex all share one field, so writing through
        /// any of them changes them all.
        /// </summary>
        internal int AbsoluteMergeOrder
        {
            get { return this.absoluteMergeOrder; }
            set { this.absoluteMergeOrder = value; }
        }

        // The place of the contextual tab in its collection, kept by the collection's ReIndex.
        internal int Index
        {
            get { return this.absoluteMergeOrder; }
        }

        internal void SetIndex(int value)
        {
            this.absoluteMergeOrder = value;
        }

        internal int GetIndex()
        {
            return this.absoluteMergeOrder;
        }

        // The place the contextual tab had before a merge, restored by the unmerge's sort.
        private int mergedIndex = -1;

        /// <summary>
        /// Returns -1 until RemoveMerged records a position.
        /// </summary>
        internal int GetPositionBeforeMerge()
        {
            return this.mergedIndex;
        }

        internal void RemoveMerged(int index)
        {
            this.mergedIndex = index;
        }

        // True for a contextual tab that came into this collection from a merged ribbon.
        private bool isInParent;
        private Ribbon mergedRibbon;

        internal bool IsInParent
        {
            get { return this.isInParent; }
        }

        internal bool IsFromMergedRibbon()
        {
            // Same flag as IsInParent.
            return this.isInParent;
        }

        // Marks the contextual tab (and so its tabs, see RibbonTab.ParentSelected) as merged into ribbon, or, with false, as back in
        // its own ribbon; an unmerge by another ribbon than the one it was merged into is ignored.
        internal void PreCreated(Ribbon ribbon, bool value)
        {
            // Repeating the current state is ignored. Example: merged into R with true sets
            // mergedRibbon to R and isInParent to true. A later false from S returns early at the
            // next check. A false from R clears mergedRibbon, isInParent and parentRibbon.
            if (this.isInParent == value)
            {
                return;
            }
            if (!value && this.mergedRibbon != ribbon)
            {
                return;
            }
            this.mergedRibbon = value ? ribbon : null;
            this.PreCreated(value);
        }

        internal void PreCreated(bool value)
        {
            // This overload leaves mergedRibbon untouched, so calling it directly with false does
            // not forget the ribbon of the merge.
            this.isInParent = value;
            if (!value)
            {
                // Leaving a merge also drops parentRibbon, so GetTopMostParentRibbon returns null
                // and Active, refresh and repaint go to the owning ribbon again.
                this.SetParentRibbon(null);
            }
        }

        // Shows the contextual tab in ribbon, the ribbon it is merged into.
        internal void Merge(Ribbon ribbon)
        {
            // Setting parentRibbon redirects GetTopMostParentRibbon, Active and refreshes to the
            // merged ribbon. The merge flags themselves are set only by PreCreated.
            this.SetParentRibbon(ribbon);
            foreach (RibbonTab tab in this.Tabs)
            {
                tab.SetRibbonParent(ribbon);
            }
        }

        // Hides the contextual tab's tabs while a merged contextual tab of the same key hides it.
        internal void RestoreHidden(bool hidden)
        {
            // Every tab receives the same Hidden value, so a partly hidden set cannot be expressed
            // here.
            foreach (RibbonTab tab in this.Tabs)
            {
                tab.Hidden = hidden;
            }
        }

        // The contextual tab of the same key that this merged one hides or takes the place of.
        internal RibbonContextualTab PrimaryContextualTab
        {
            // Stored and returned as is; the field can also be reached directly from inside the
            // assembly.
            get { return this.originalContextualTab; }
            set { this.originalContextualTab = value; }
        }

        // Cleared with the merge state when the contextual tab leaves a merge.
        internal RibbonContextualTab preMergeTab;

        internal bool IsRibbonVisible()
        {
            // Returns an Enabled state, not visibility. With an owning ribbon enabled but its
            // fakeParentRibbon disabled, the result is false. With the fake parent enabled, the
            // owning ribbon's own Enabled decides. With no owning ribbon, the result is true.
            if (this.Ribbon != null)
            {
                if (this.Ribbon.fakeParentRibbon != null && (!Ribbon.fakeParentRibbon.Enabled))
                    return Ribbon.fakeParentRibbon.Enabled;

                return this.Ribbon.Enabled;
            }

            return true;
        }

        internal bool IsActivated
        {
            get { return this.isActive; }
            // Unlike SetIsActive, this setter writes the flag without checking which ribbon asks.
            set { this.isActive = value; }
        }

        internal void SetIsActive(Ribbon topLevelRibbon, bool value)
        {
            // When the value is unchanged, topMostParentRibbon is not updated either. Example:
            // activated by T, a later SetIsActive(U, false) is ignored, and only T can clear the
            // flag.
            if (this.isActive != value)
            {
                if (!value) // false
                {
                    if (this.topMostParentRibbon != topLevelRibbon)
                        return;
                }
                else this.topMostParentRibbon = topLevelRibbon;

                this.isActive = value;
            }
        }

        internal bool IsDesignModeSelected
        {
            get { return this.isDesignModeSelected; }
            set { this.isDesignModeSelected = value; }
        }

        internal int DesignModeSelectedTabIndex
        {
            get { return designModeSelectedTabIndex; }
            set { designModeSelectedTabIndex = value; }
        }

        internal bool IsRibbonDesignMode
        {
            get
            {
                // A contextual tab outside a container counts as editable. Inside one, the
                // inheritance service decides: only a not-inherited tab counts. With no service
                // the result is false.
                if (this.Container == null)
                    return true;
                IInheritanceService service = (IInheritanceService)this.GetService(typeof(IInheritanceService));
                if (service != null)
                    return service.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited;
                return false;
            }
        }

        internal bool IsInheritedReadOnly
        {
            get
            {
                // True without a container. Inside one, it is false only for an InheritedReadOnly
                // tab, and false when no inheritance service is available.
                if (this.Container == null)
                    return true;
                IInheritanceService service = (IInheritanceService)this.GetService(typeof(IInheritanceService));
                if (service != null)
                    return service.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly ? false : true;
                return false;
            }
        }

        // A designer removes only the contextual tabs of the form it edits (IsRibbonDesignMode) and
        // moves those an inherited form lets it change (IsInheritedReadOnly is false only for a
        // read-only inherited one).
        internal bool IsRemovable
        {
            get { return this.IsRibbonDesignMode; }
        }

        internal bool IsShortcutMovable
        {
            get { return this.IsInheritedReadOnly; }
        }

        internal int VisibleTabCount
        {
            get
            {
                // Counts only tabs whose Visible is true; an empty collection gives 0.
                int count = 0;
                foreach (RibbonTab tab in this.Tabs)
                {
                    if (tab.Visible)
                        count++;
                }
                return count;
            }
        }
        #endregion

        /// <summary>
        /// A XML-friendly name for the control
        /// </summary>
        [Browsable(false), DefaultValue("")]
        public string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                }
            }
        }

        internal bool HandleShortCut(Shortcut shortcut, Control ctl, Message message)
        {
            // Shortcuts are searched only while the contextual tab is active or selected in design
            // mode.
            if ((!this.Active) && (!isDesignModeSelected)) return false;

            foreach (RibbonTab tab in this.Tabs)
            {
                // Tabs are searched in collection order, and the first tab that handles the
                // shortcut ends the search.
                if (tab.SearchShortcut(shortcut, ctl, message)) return true;
            }
            return false;
        }

        internal void SetRibbonNameIfEmpty()
        {
            // The site name is copied whenever the site has one, whether or not Name already holds
            // a value.
            if (Site != null && Site.Name != null)
            {
                this.Name = Site.Name;
            }
        }

        private void MyOnSiteChanged()
        {
            if (Site != null)
            {
                // The key takes the site name only while it is null. Name, by contrast, is
                // overwritten whenever the site has a name.
                if (key == null) key = Site.Name;
                if (base.Site.Name != null) this.Name = base.Site.Name;
            }
            if (base.Site != null)
            {
                if (key == null) key = base.Site.Name;
                if (base.Site.Name != null) this.Name = base.Site.Name;
            }
        }

        // A change of the set's caption lays its ribbons out again, as a tab's change does.
        internal void OnRefreshNeeded(bool reloadImages)
        {
            // The reloadImages flag is not read. Layout is invalidated on the owning ribbon and on
            // the top-most parent ribbon, or on both when both exist.
            if (this.Ribbon != null) this.Ribbon.InvalidateRibbonLayout();
            if (GetTopMostParentRibbon() != null) GetTopMostParentRibbon().InvalidateRibbonLayout();
        }

        internal void InvalidateRibbon()
        {
            // Both ribbons, when present, are repainted with true passed to Invalidate.
            if (this.Ribbon != null) this.Ribbon.Invalidate(true);
            if (GetTopMostParentRibbon() != null) GetTopMostParentRibbon().Invalidate(true);
        }
		#endregion

		#region others
        /// <summary>
        /// Subscribes every hosted control's GotFocus, LostFocus, Enter, Leave and DoubleClick.
        /// Calling this twice subscribes twice.
        /// </summary>
        internal void AddEventControlHandler()
        {
            foreach (Control ctl in this.Controls)
            {
                ctl.GotFocus += new EventHandler(ContextualTab_Enter);
                ctl.LostFocus += new EventHandler(ContextualTab_Leave);
                ctl.DoubleClick += new EventHandler(Control_DoubleClick);
                ctl.Enter += new EventHandler(ContextualTab_Enter);
                ctl.Leave += new EventHandler(ContextualTab_Leave);
            }
        }

        internal void RemoveEventControlHandler()
        {
            // Removal works because delegates made for the same instance method and target compare
            // equal. Removing a handler that was never added leaves the event unchanged.
            foreach (Control ctl in this.Controls)
            {
                ctl.GotFocus -= new EventHandler(ContextualTab_Enter);
                ctl.LostFocus -= new EventHandler(ContextualTab_Leave);
                ctl.DoubleClick -= new EventHandler(Control_DoubleClick);
                ctl.Enter -= new EventHandler(ContextualTab_Enter);
                ctl.Leave -= new EventHandler(ContextualTab_Leave);
            }
        }

        internal void AddEventControlHandler(Control c)
        {
            // A single control is hooked only when an owning ribbon is set; the removal overload
            // below always unhooks.
            if (this.Ribbon != null)
            {
                c.GotFocus += new EventHandler(ContextualTab_Enter);
                c.LostFocus += new EventHandler(ContextualTab_Leave);
                c.DoubleClick += new EventHandler(Control_DoubleClick);
                c.Enter += new EventHandler(ContextualTab_Enter);
                c.Leave += new EventHandler(ContextualTab_Leave);
            }

        }

        internal void RemoveEventControlHandler(Control c)
        {
            c.GotFocus -= new EventHandler(ContextualTab_Enter);
            c.LostFocus -= new EventHandler(ContextualTab_Leave);
            c.Enter -= new EventHandler(ContextualTab_Enter);
            c.Leave -= new EventHandler(ContextualTab_Leave);
            c.DoubleClick -= new EventHandler(Control_DoubleClick);
        }

        private void Control_DoubleClick(object sender, EventArgs e)
        {
            // A double-click first activates the contextual tab, which runs SelectTab through the
            // Active setter.
            this.Active = true;

            if (this.Active)
            {
                if (Ribbon != null || GetTopMostParentRibbon() != null)
                {
                    // Only the first tab that is both enabled and visible is used; every path
                    // inside the if ends the loop.
                    foreach (RibbonTab tab in Tabs)
                    {
                        if (tab.Enabled && tab.Visible)
                        {
                            // When activated and a top-most parent ribbon exists, the tab is
                            // selected there; otherwise the owning ribbon selects it, and with no
                            // owning ribbon nothing is selected.
                            if (IsActivated && (this.GetTopMostParentRibbon() != null))
                            {
                                GetTopMostParentRibbon().SelectedTab = tab;
                                break;
                            }

                            if (this.Ribbon == null) break;

                            this.Ribbon.SelectedTab = tab;

                            break;
                        }
                    }
                }

            }
        }

        private void ContextualTab_Enter(object sender, EventArgs e)
        {
            // Enter and GotFocus both route here, so either event activates the contextual tab.
            this.Active = true;
        }

        private void ContextualTab_Leave(object sender, EventArgs e)
        {
            if (this.Active)
            {
                Control c = sender as Control;

                // Deactivation waits until the control that raised the event no longer contains
                // the focus, so focus moving between its own children keeps the contextual tab
                // active.
                if (c != null && !c.ContainsFocus)
                {
                    if (this.Ribbon != null)
                    {
                        // With an owning ribbon, Active becomes whatever RemoveContextualTab
                        // returns; otherwise it simply becomes false. Either change goes through
                        // SelectTab in the setter.
                        this.Active = this.Ribbon.RemoveContextualTab(this);
                        return;
                    }
                    else
                        this.Active = false;
                }
            }
        }

        private void LoadTabsInternal(JanusLayoutReader reader)
        {
            // With a Tabs entry, the existing collection is filled in place. Without one, every
            // tab is disposed.
            PropertyValue v = reader["Tabs"];
            if (v != null)
                v.DeserializeObject(this.tabs);
            else // Reset
            {
                // The loop relies on each tab's Dispose shrinking Tabs, as TabDisposed above does
                // for a tab still in the collection; otherwise Count would never fall.
                while (this.tabs.Count > 0)
                    this.tabs[0].Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The components container is disposed first, and only on an explicit dispose.
            if (disposing && this.components != null)
                this.components.Dispose();

            if (disposing)
            {
                // The contextual tab removes itself from the owning ribbon's ContextualTabs before
                // its tabs are torn down.
                if (this.ribbon != null)
                    this.ribbon.ContextualTabs.Remove(this);

                if (this.tabs != null)
                {
                    for (int i = 0; i < this.tabs.Count; i++)
                    {
                        RibbonTab tab = this.tabs[i];
                        // Each tab is detached from this container before it is disposed.
                        tab.ParentCommandContainer = null;
                        tab.Dispose();
                    }
                }
                this.parentRibbon = null;
            }
            // Hosted controls are unhooked whether or not disposing is true.
            this.RemoveEventControlHandler();
            base.Dispose(disposing);
        }


		#endregion

		#region IXmlSerializable

		string IJanusXmlLayoutsSupport.Identifier
		{
			// Layouts match contextual tabs by Key.
			get { return this.key; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		#region Serialize - Deserialize

		/// <summary>
		/// Serializes the object into the specified writer.
		/// </summary>
		/// <param name="writer">The writer that receives the serialized data.</param>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			// Only values that differ from the Deserialize defaults are written, so an omitted
			// entry reads back unchanged. For example, AllowMerge is written only when false.
			if (!this.allowMerge) writer.AddValue("AllowMerge", this.allowMerge);
			if (!this.backColor.IsEmpty) writer.AddValue("BackColor", this.backColor);

			// Foreground Style.
            if (this.foreStyle.IsSet()) writer.AddValue("ForegroundStyle", this.foreStyle);

			// Serialize Image and Icon
            if (this.icon != null) writer.AddValue("Icon", this.icon);
            if (this.image != null) writer.AddValue("Image", this.image);
            if (this.imageIndex != -1) writer.AddValue("ImageIndex", this.imageIndex);
            if (this.imageKey != null) writer.AddValue("ImageKey", this.imageKey);
            // Any non-null key is written, including the empty string Initialize sets.
            if (this.key != null) writer.AddValue("Key", this.key);
			if (this.mergeType != CommandMergeType.MergeItems) writer.AddValue("MergeType", this.mergeType);
			if (this.mergeOrder != -1) writer.AddValue("MergeOrder", this.mergeOrder);
			// The name is written only when it is non-empty.
			if (this.name != null && this.name.Length > 0) writer.AddValue("Name", this.Name);

			if(this.tabs.Count > 0) writer.AddValue("Tabs", this.tabs);

			if (this.tagValue != null)
			{
				// A non-string tag also records its full type name, which Deserialize uses to
				// convert the stored text back.
				if (this.tagValue.GetType() != typeof(string))
					writer.AddValue("TagType", this.tagValue.GetType().FullName);
				writer.AddValue("Tag", this.tagValue);
			}

			// The text is taken to be non-null; the Text setter and Initialize never leave it
			// null.
			if (this.text.Length > 0) writer.AddValue("Text", this.text);
			if (!this.visible) writer.AddValue("Visible", this.visible);
		}

		/// <summary>
		/// Deserializes the specified reader.
		/// </summary>
		/// <param name="reader">The reader.</param>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
            // Start Ribbon properties
			this.name = (string)JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), "");
            // Fields are assigned directly, so setter checks and ribbon invalidation do not run.
            // Each missing entry falls back to the same default Serialize leaves out. BackColor
            // falls back to Color.Empty, not the colour Initialize sets.
            this.allowMerge = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowMerge", typeof(bool), true);
			this.backColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.Empty);
			this.icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
			this.image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
			this.imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
			this.imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
            this.key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), null);
            this.mergeOrder = (int)JanusLayoutReader.GetPropertyValue(reader, "MergeOrder", typeof(int), -1);
			this.mergeType = (CommandMergeType)JanusLayoutReader.GetPropertyValue(reader, "MergeType", typeof(CommandMergeType), CommandMergeType.MergeItems);
            this.visible = (bool)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);
			this.text = (string) JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");

			// Foreground Style
			PropertyValue foreStyle = reader["ForegroundStyle"];
			// A missing ForegroundStyle entry resets the style instead of keeping the current one.
			if (foreStyle != null)
                foreStyle.DeserializeObject(this.foreStyle);
			else
                this.foreStyle.Reset();

            // Tag
			string tagValue = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
			// The tag is always read as a string first. Without a TagType it stays a string, and
			// without a Tag entry it becomes null.
			if (tagValue != null)
			{
				string tagType = (string)JanusLayoutReader.GetPropertyValue(reader, "TagType", typeof(string), null);
				if (tagType != null)
				{
					try
					{
						// Type.GetType given a full name without an assembly name finds only types
						// in the calling assembly or the core library. For any other type it
						// returns null and the tag stays a string; a conversion that throws also
						// keeps the string.
						Type type = Type.GetType(tagType);
						if (type != null)
							this.tagValue = PropertyValue.ConvertValue(tagValue, type);
						else
							this.tagValue = tagValue;
					}
					catch
					{
						this.tagValue = tagValue;
					}
				}
				else
					this.tagValue = tagValue;
			}
			else
				this.tagValue = null;

			// Tabs are loaded last, after every scalar property of the contextual tab is in place.
			this.LoadTabsInternal(reader);
		}

		#endregion

		#endregion
	}
   
    #endregion
}
