/*
 * Connects a Ribbon control to its host form and to keyboard and mouse input. InitializeMembers
 * sets every field to its starting value: it creates the command and tab collections, the
 * JanusSuperTip held in superTip and helper objects such as tabStrip and tabContent, then calls UpdateHeight() and registers
 * with VisualStyleManager. The ParentForm_* handlers respond to changes in the host form's handle,
 * focus, MDI children, size and location. ProcessFilterMessage reads raw window messages and
 * routes them: the wheel to tab scrolling, arrows and Tab to the MoveFocus* walk, typed characters
 * to ProcessKeyTipChar and key combinations to ProcessShortcut. These methods share state in typedKeyTip
 * (typed key tip text), keyTipLevel (the level KeyTipsBack returns from) and keyTipCommand (the command whose tip is
 * shown).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Janus.Windows.Common;
using System.Collections.Generic;
using Janus.Windows.Common.Layouts;
using System.Security;
using System.Security.Permissions;
namespace Janus.Windows.Ribbon
{
    #region Ribbon

    public partial class Ribbon
    {
        #region Fields

        private static readonly object BackstageClosedEvent = new object();
        private static readonly object BackstageClosingEvent = new object();
        private static readonly object BackstageOpenedEvent = new object();
        private static readonly object BackstageOpeningEvent = new object();
        private static readonly object ChangingSelectedTabEvent = new object();
        private static readonly object CommandClickEvent = new object();
        private static readonly object CommandDropDownClosedEvent = new object();
        private static readonly object CommandDropDownClosingEvent = new object();
        private static readonly object CommandDropDownOpenedEvent = new object();
        private static readonly object CommandDropDownOpeningEvent = new object();
        private static readonly object ControlBoxClosedEvent = new object();
        private static readonly object ControlBoxClosingEvent = new object();
        private static readonly object ControlBoxOpenedEvent = new object();
        private static readonly object ControlBoxOpeningEvent = new object();
        private static readonly object CurrentLayoutChangedEvent = new object();
        private static readonly object CurrentLayoutChangingEvent = new object();
        private static readonly object CustomizeCommandClickEvent = new object();
        private static readonly object LayoutLoadEvent = new object();
        private static readonly object MinimizedChangedEvent = new object();
        private static readonly object QuickAccessCommandAddedEvent = new object();
        private static readonly object QuickAccessCommandRemovedEvent = new object();
        private static readonly object SelectedTabChangedEvent = new object();

        internal int _barBaseHeight;
        internal Rectangle _bodyBounds;
        internal bool _invalidateRibbon;
        internal bool _invalidateRibbonTabLayout;
        internal bool _isPainting;
        internal int _ribbonTabsTop;
        internal int _titleBarHeight;
        internal CommandCollection quickAccessCommands;
        internal CommandCollection controlBoxCommands;
        internal ControlBoxMenu controlBoxMenu;
        internal RibbonTabCollection tabCollection;
        internal RibbonContextualTabCollection contextualTabs;
        internal CommandCollection backstageCommands;
        internal List<RibbonContextualTab> activeContextualTabs;
        internal Size imageSize;
        internal RibbonTabStrip tabStrip;
        internal RibbonTabContent tabContent;
        // The handler of the host form's frame (caption buttons, activation) while the ribbon
        // draws the form's title bar.
        internal NonClientAreaHandler nonClientAreaHandler;
        // pressedSelectedTabItem: the tab element pressed last while its tab was already selected; isSecondTabPress: the press was
        // the second one on that element, so a double click minimizes the ribbon.
        internal RibbonTabItem pressedSelectedTabItem;
        internal bool isSecondTabPress;
        // MDI merging: fakeParentRibbon is the ribbon this one is merged into, mergedChildRibbon the ribbon
        // merged into this one.
        internal Ribbon fakeParentRibbon;
        internal Ribbon mergedChildRibbon;
        internal RibbonTitleBar titleBar;
        internal RibbonTab selectedTab;
        internal JanusSuperTip superTip;
        internal bool bfn;
        internal BuiltInTextList builtInTexts;
        internal bool isCompositionEnabled;
        internal bool changingVisibleForFormSize;
        // Set while the designer's add-command menu is open.
        internal bool addCommandMenuOpen;
        // Set while a quick access item handles a mouse release.
        internal bool mouseUpIn;
        internal bool requestedVisible;
        internal bool bhn;
        internal bool bho;
        internal bool bufferPainted;
        internal BufferedGraphics bufferedGraphics;
        internal int superTipDelay;
        internal BackstageMenu backstageMenu;
        internal ButtonCommand helpButton;
        internal bool bii;
        internal bool bjr;
        internal bool isDisposingRibbon;
        internal Size groupCaptionButtonSize;
        internal int bef;
        internal bool? beg;
        internal bool ben;
        internal bool beo;
        internal bool bep;
        internal int beq;
        internal int bfb;
        internal bool bfd;
        internal bool bfe;
        internal bool bfs;
        internal bool bgd;
        internal bool bgm;
        internal int bgq;
        internal bool bgs;
        internal bool bgt;
        internal Size bgu;
        internal Size minimumFormSize;
        internal Color ribbonForeColor;
        internal Color foreColorWhenTextIsHidden;
        internal bool bhi;
        internal string pinUrl;
        internal string helpUrl;
        internal Font overlayFont;
        internal int bhs;
        internal bool bht;
        internal ControlBoxDoubleClickAction controlBoxDoubleClickAction;
        internal ControlBoxMode controlBoxMode;
        internal bool bib;
        internal bool bij;
        internal int bim;

        private VisualStyle _visualStyle = VisualStyle.Office2007;
        internal OfficeScrollBarStyle officeScrollBarStyle = OfficeScrollBarStyle.Dark;
        internal OfficeColorScheme officeColorScheme = OfficeColorScheme.Default;
        internal Color officeCustomColor = Color.Empty;
        private bool _minimized;
        private int _captionIndent;
        private int _tabRowHeight;
        private object _stateTag;

        internal RibbonLayoutCollection layoutCollection;
        private RibbonLayout currentLayout;
        internal bool bif;
        private string settingsKey = "";
        private JanusApplicationSettings applicationSettings;
        private bool initializing;
        private bool showToolTips = true;
        private LayoutItem focusItem;
        private LayoutItem mouseDownItem;
        private LayoutItem selectedItem;
        private PopupMenuWindow childMenu;
        internal RibbonContextMenu customizeContextMenu;
        internal Form parentForm;
        private System.ComponentModel.IContainer components;
        internal ImageList imageList1;
        internal string typedKeyTip;
        internal ICommandContainer keyTipLevel;
        internal CommandBase keyTipCommand;
        internal CommandBase bfo;
        internal int bfr;
        internal bool bhv;
        internal IList<KeyTipItem> shownKeyTips;
        internal Form activeMdiChild;
        internal ControlBoxButtonItem controlBoxButton;
        internal QuickAccessToolbar quickAccessBar;
        internal Rectangle bga;
        private CommandBase customizedCommand;
        internal QuickAccessPosition quickAccessPosition = QuickAccessPosition.AboveRibbon;
        private ImageList _imageList;
        private ImageList _largeImageList;
        private bool? _useCompatibleTextRendering;
        private string _applicationName = "";
        private string _documentName = "";
        // True when the desktop composes windows (DWM, glass frames): isCompositionEnabled, queried when the ribbon
        // is built and again when the system colours (and so the theme or frame) change.
        internal bool IsCompositionEnabled
        {
            get { return isCompositionEnabled; }
            set { isCompositionEnabled = value; }
        }

        // True while a designer hosts the ribbon.
        internal bool IsInDesignMode
        {
            get { return DesignMode; }
        }

        // The drop-down or application menu window open on the ribbon, if any.
        internal PopupMenuWindow ChildMenu
        {
            get { return childMenu; }
        }

        private RibbonColors colorSchemeCache;
        private VisualStyle colorSchemeStyle;
        private OfficeColorScheme colorSchemeScheme;
        private Color colorSchemeCustomColor;

        // The colour scheme the ribbon paints with, built again when the style, the scheme or the
        // custom colour has changed since the last one.
        internal RibbonColors bes
        {
            get
            {
                OfficeColorScheme scheme = EffectiveOfficeColorScheme;
                Color customColor = EffectiveOfficeCustomColor;
                if (colorSchemeCache == null || colorSchemeStyle != _visualStyle || colorSchemeScheme != scheme || colorSchemeCustomColor != customColor)
                {
                    Color[] colors = _visualStyle == VisualStyle.Office2010
                        ? Office2010SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(scheme), customColor)
                        : Office2007SchemeInformation.GetSchemeColors(RibbonUtilities.ConvertOfficeColorScheme(scheme), customColor);
                    colorSchemeCache = new RibbonColors(colors, _visualStyle);
                    colorSchemeStyle = _visualStyle;
                    colorSchemeScheme = scheme;
                    colorSchemeCustomColor = customColor;
                }
                return colorSchemeCache;
            }
        }

        // The scheme's dark and light ribbon text colours: items draw their text in the dark one,
        // an unselected backstage entry on the coloured bar in the light one.
        internal Color ForeColorDark
        {
            get { return bes.ForeColor; }
        }

        internal Color ForeColorLight
        {
            get { return bes.HighlightTextColor; }
        }

        #endregion

        #region 4.0 Members

        /// <summary>
        /// Returns the one JanusSuperTip that InitializeMembers creates. Content visibility makes
        /// the designer serialize the settings inside it rather than assign a new instance.
        /// ShowSuperTip reconfigures this same object before each Show.
        /// </summary>
        [Description("Represents the JanusSuperTip component to show the supertip settings of the commands")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Janus.Windows.Common.JanusSuperTip SuperTipComponent { get { return superTip; } }
        #endregion

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the Ribbon control. The ribbon paints every pixel itself
        /// through its own buffer.
        /// </summary>
        public Ribbon()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            InitializeComponent();
            InitializeMembers();
        }

        /// <summary>
        /// Every other method here relies on the fields set in this method. ShowSuperTip reads superTip
        /// and superTipDelay, the MoveFocus* methods read tabStrip, tabContent and typedKeyTip, and ProcessShortcut walks the
        /// collections built here. helpButton is handed to this ribbon before the tab collections exist,
        /// and its image, visibility and hs flag are set only after RebuildColorScheme() has run.
        /// </summary>
        private void InitializeMembers()
        {
            // The Win32NativeMethods.DwmIsCompositionEnabled query runs only when the OS major version is 6 or higher. On older
            // systems isCompositionEnabled is forced to false. In design mode isCompositionEnabled is false whatever the query
            // reports.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                bool enabled = false;
                Win32NativeMethods.DwmIsCompositionEnabled(ref enabled);
                isCompositionEnabled = enabled && !DesignMode;
            }
            else
            {
                isCompositionEnabled = false;
            }
            bib = true;
            superTip = new JanusSuperTip();
            // Only the delay before a tip appears is fixed here; how long it stays is set per tip
            // in ShowSuperTip from superTipDelay.
            superTip.InitialDelay = 900;
            superTip.Font = Font;
            superTip.ToolTipPopUp += new ToolTipPopUpEventHandler(SuperTip_ToolTipPopUp);
            helpUrl = global::a.bpk("");
            pinUrl = global::a.bpk("");
            minimumFormSize = Size.Empty;
            requestedVisible = true;
            builtInTexts = new BuiltInTextList(this);
            // ShowSuperTip passes superTipDelay to superTip as AutoPopDelay. A value of zero or less makes it
            // switch to ShowAlways instead.
            superTipDelay = 9000;
            quickAccessCommands = new CommandCollection(this, true);
            controlBoxCommands = new CommandCollection(this, true);
            quickAccessCustomizeList = new CommandCollection(this, true);
            controlBoxMenu = new ControlBoxMenu(this);
            backstageMenu = new BackstageMenu(this);
            // quickAccessCommands and controlBoxCommands are built with this ribbon and true. backstageCommands is built with backstageMenu as its owner
            // argument and false as the flag.
            backstageCommands = new CommandCollection(backstageMenu, false);
            helpButton = new ButtonCommand(global::a.bpk("ᒱᓎᓕᓙᒫᓞᓝᓝᓘᓗ"), global::a.bpk(""));
            helpButton.SetParentCommand((ICommandContainer)this);
            tabCollection = new RibbonTabCollection(this);
            contextualTabs = new RibbonContextualTabCollection(this);
            layoutCollection = new RibbonLayoutCollection(this);
            officeColorScheme = OfficeColorScheme.Default;
            officeCustomColor = Color.Empty;
            RebuildColorScheme();
            helpButton.Image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetHelpButtonImage());
            helpButton.Visible = false;
            helpButton.AllowAddToQuickAccessBar = false;
            bef = 3;
            imageSize = new Size(16, 16);
            groupCaptionButtonSize = new Size(32, 32);
            bgu = new Size(4, 4);
            ben = true;
            beo = true;
            tabStrip = new RibbonTabStrip(this);
            tabContent = new RibbonTabContent(this, this);
            titleBar = new RibbonTitleBar(this);
            activeContextualTabs = new List<RibbonContextualTab>();
            bhi = true;
            bgq = 0;
            beq = 34;
            bhs = -1;
            bfs = true;
            bfb = 210;
            bep = true;
            bgd = true;
            bgs = true;
            bgt = true;
            bht = true;
            controlBoxDoubleClickAction = ControlBoxDoubleClickAction.CloseForm;
            // UpdateHeight() and the VisualStyleManager registration come last, after every field has its
            // starting value.
            UpdateHeight();
            VisualStyleManager.AddListener(this);
        }
        #endregion

        /// <summary>
        /// Gets or sets how the ribbon shows its application menu.
        /// </summary>
        [DefaultValue(ControlBoxMode.Default)]
        public ControlBoxMode ControlBoxMode
        {
            get { return controlBoxMode; }
            set
            {
                if (controlBoxMode != value)
                {
                    controlBoxMode = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        // The mode in effect: none while ShowControlBoxButton is off; Default is the round button in
        // the Office 2007 style and the tab in the Office 2010 style.
        internal ControlBoxMode GetEffectiveControlBoxMode()
        {
            if (!showControlBoxButton)
                return ControlBoxMode.None;
            if (controlBoxMode != ControlBoxMode.Default)
                return controlBoxMode;
            return VisualStyle == VisualStyle.Office2010 ? ControlBoxMode.ControlBoxTab : ControlBoxMode.ControlBoxButton;
        }

        private bool showControlBoxButton = true;

        /// <summary>
        /// Specifies whether the ribbon shows its application button (or tab); false shows none,
        /// whatever ControlBoxMode says.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the ribbon shows its application button.")]
        public bool ShowControlBoxButton
        {
            get { return showControlBoxButton; }
            set
            {
                if (showControlBoxButton != value)
                {
                    showControlBoxButton = value;
                    tabStrip.InvalidateLayout();
                    titleBar.InvalidateLayout();
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the form size at or below which the ribbon hides itself; a zero width or
        /// height leaves that side unchecked.
        /// </summary>
        public Size MinimumFormSize
        {
            get { return minimumFormSize; }
            set { minimumFormSize = value; }
        }

        /// <summary>
        /// Gets the backstage menu the ribbon opens as its application menu.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public BackstageMenu BackstageMenu
        {
            get { return backstageMenu; }
        }

        #region Parent form events

        /// <summary>
        /// The form the ribbon was last attached to by SetParentForm.
        /// </summary>
        internal Form ParentForm
        {
            get { return parentForm; }
        }

        /// <summary>
        /// At run time the ribbon follows the form it sits on: the form's handlers move to it and
        /// the heights, which depend on the form's frame, are computed again.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (!DesignMode)
            {
                SetParentForm(RibbonUtilities.GetTopForm(this));
                UpdateHeight();
                InvalidateRibbonLayout();
            }
        }

        /// <summary>
        /// Moves the ParentForm_* handlers from the previous form to the new one. At run time the
        /// ribbon reads the application's messages while it sits on a form.
        /// </summary>
        internal void SetParentForm(Form form)
        {
            if (parentForm == form)
                return;
            if (parentForm != null)
            {
                parentForm.HandleCreated -= new EventHandler(ParentForm_HandleCreated);
                parentForm.LostFocus -= new EventHandler(ParentForm_LostFocus);
                parentForm.Deactivate -= new EventHandler(ParentForm_Deactivate);
                parentForm.MdiChildActivate -= new EventHandler(ParentForm_MdiChildActivate);
                parentForm.ControlAdded -= new ControlEventHandler(ParentForm_ControlAdded);
                parentForm.ControlRemoved -= new ControlEventHandler(ParentForm_ControlRemoved);
                parentForm.LocationChanged -= new EventHandler(ParentForm_LocationChanged);
                parentForm.SizeChanged -= new EventHandler(ParentForm_SizeChanged);
                Application.RemoveMessageFilter(this);
            }
            parentForm = form;
            if (parentForm != null)
            {
                parentForm.HandleCreated += new EventHandler(ParentForm_HandleCreated);
                parentForm.LostFocus += new EventHandler(ParentForm_LostFocus);
                parentForm.Deactivate += new EventHandler(ParentForm_Deactivate);
                parentForm.MdiChildActivate += new EventHandler(ParentForm_MdiChildActivate);
                parentForm.ControlAdded += new ControlEventHandler(ParentForm_ControlAdded);
                parentForm.ControlRemoved += new ControlEventHandler(ParentForm_ControlRemoved);
                parentForm.LocationChanged += new EventHandler(ParentForm_LocationChanged);
                parentForm.SizeChanged += new EventHandler(ParentForm_SizeChanged);
                if (!DesignMode)
                    Application.AddMessageFilter(this);
            }
        }

        /// <summary>
        /// Acts only when nonClientAreaHandler exists. It passes the form's new handle, read through GetHookForm(), to
        /// Win32NativeMethods.RemoveProp.
        /// </summary>
        private void ParentForm_HandleCreated(object sender, EventArgs e)
        {
            if (nonClientAreaHandler != null)
            {
                Win32NativeMethods.RemoveProp(GetHookForm().Handle, global::a.bpk("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"));
            }
        }

        /// <summary>
        /// After the host form recreates its handle, key tip mode ends first (SetKeyTipMode(false)). nonClientAreaHandler is then either moved to
        /// the new handle, which ends the method in design mode, or the new handle goes to
        /// Win32NativeMethods.RemoveProp and nonClientAreaHandler is disposed. The closing RehookFrame(!IsInDesignMode, true) runs both after that
        /// disposal and when nonClientAreaHandler is null.
        /// </summary>
        private void ParentForm_HandleRecreated(object sender, EventArgs e)
        {
            this.SetKeyTipMode(false);
            if (nonClientAreaHandler != null)
            {
                if (IsInDesignMode)
                {
                    // The old handle is released before the new one is assigned, so nonClientAreaHandler is never
                    // left bound to the destroyed window.
                    nonClientAreaHandler.ReleaseHandle();
                    nonClientAreaHandler.AssignHandle(GetHookForm().Handle);
                    return;
                }
                Win32NativeMethods.RemoveProp(GetHookForm().Handle, global::a.bpk("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"));
                nonClientAreaHandler.Dispose();
            }
            this.RehookFrame(!IsInDesignMode, true);
        }

        private void ParentForm_LostFocus(object sender, EventArgs e)
        {
            // SetKeyTipMode(false) runs only while d() is null. Whatever d() refers to therefore keeps the
            // ribbon's state while focus moves away from the form.
            if (ChildMenu == null)
            {
                this.SetKeyTipMode(false);
            }
        }

        private void ParentForm_Deactivate(object sender, EventArgs e)
        {
            // StopKeyTipsTimer() runs on every deactivation, and nonClientAreaHandler.a(false) runs whenever nonClientAreaHandler exists. As on
            // LostFocus, SetKeyTipMode(false) is skipped while d() is non-null.
            StopKeyTipsTimer();
            if (nonClientAreaHandler != null)
            {
                nonClientAreaHandler.SetActive(false);
            }
            if (ChildMenu == null)
            {
                this.SetKeyTipMode(false);
            }
        }

        // Sets the ribbon this one is merged into.
        internal void SetOwnerRibbon(Ribbon owner)
        {
            fakeParentRibbon = owner;
        }

        // The colour scheme (bes) is built again from the scheme and custom colour set.
        internal void RebuildColorScheme()
        {
            colorSchemeCache = null;
        }

        // Records the host form's active MDI child in activeMdiChild.
        internal void RecordActiveMdiChild()
        {
            Form form = GetHookForm();
            activeMdiChild = form != null ? form.ActiveMdiChild : null;
        }

        // The ribbon that sits on a form, or null.
        internal Ribbon GetRibbonOfForm(Form form)
        {
            foreach (Control control in form.Controls)
            {
                if (control is Ribbon)
                {
                    return (Ribbon)control;
                }
            }
            return null;
        }

        private void ParentForm_MdiChildActivate(object sender, EventArgs e)
        {
            // Does nothing unless IsOnForm() is true.
            if (!IsOnForm())
            {
                return;
            }
            RecordActiveMdiChild();
            // On an MDI container, the ribbon merges with the one that GetRibbonOfForm(activeMdiChild) returns, but only
            // when both this ribbon and that one allow merging. bjr records that a merge was made.
            // When no mergeable child ribbon is found later, a((Ribbon)null) runs only if a merge
            // happened before.
            if (GetHookForm().IsMdiContainer)
            {
                if (activeMdiChild != null && AllowMerge)
                {
                    Ribbon childRibbon = GetRibbonOfForm(activeMdiChild);
                    if (childRibbon != null && childRibbon.AllowMerge)
                    {
                        MergeRibbon(childRibbon);
                        bjr = true;
                        U();
                        return;
                    }
                }
                if (AllowMerge && bjr)
                {
                    UnmergeRibbon();
                }
            }
        }

        /// <summary>
        /// The designer's rename event is raised for any renamed component. Each branch therefore
        /// first checks that the command, tab or contextual tab belongs to this ribbon before
        /// calling that item's own update method.
        /// </summary>
        private void ComponentChangeService_ComponentRename(object sender, System.ComponentModel.Design.ComponentRenameEventArgs e)
        {
            if (e.Component is CommandBase)
            {
                CommandBase command = (CommandBase)e.Component;
                if (command.Ribbon == this)
                {
                    command.AddSiteName();
                }
            }
            else if (e.Component is RibbonTab)
            {
                RibbonTab tab = (RibbonTab)e.Component;
                if (tab.Ribbon == this)
                {
                    tab.ReadName();
                }
            }
            else if (e.Component is RibbonContextualTab)
            {
                RibbonContextualTab contextualTab = (RibbonContextualTab)e.Component;
                if (contextualTab.Ribbon == this)
                {
                    contextualTab.SetRibbonNameIfEmpty();
                }
            }
        }

        private void ParentForm_ControlRemoved(object sender, ControlEventArgs e)
        {
            // Every MdiClient removed from the form is passed to MdiClientMenuFilter.Detach, with no design-mode or
            // handle check.
            if (e.Control is MdiClient)
            {
                MdiClientMenuFilter.Detach((MdiClient)e.Control);
            }
        }

        private void ParentForm_ControlAdded(object sender, ControlEventArgs e)
        {
            // An added MdiClient is passed to MdiClientMenuFilter.Attach only at run time, after the form handle
            // exists and while IsOnForm() is true.
            if (!DesignMode && GetHookForm().IsHandleCreated && e.Control is MdiClient && IsOnForm())
            {
                MdiClientMenuFilter.Attach((MdiClient)e.Control);
            }
        }

        private void ParentForm_LocationChanged(object sender, EventArgs e)
        {
            // The open backstage lays itself out again over the form on every move and resize of
            // the form (see ParentForm_SizeChanged).
            if (backstageControl != null)
            {
                backstageControl.UpdatePopupBounds();
            }
        }

        private void ParentForm_SizeChanged(object sender, EventArgs e)
        {
            UpdateVisibilityForFormSize();
            if (backstageControl != null)
            {
                backstageControl.UpdatePopupBounds();
            }
        }

        /// <summary>
        /// Sets Visible from the form size. With MinimumFormSize 500x0, a form 500 wide hides the
        /// ribbon because the test is &gt;=, not &gt;. At 501 wide Visible is set back to requestedVisible. A
        /// zero width or height turns off the check for that axis. Minimized or hidden forms leave
        /// Visible untouched. changingVisibleForFormSize is set true while Visible is changed here.
        /// </summary>
        private void UpdateVisibilityForFormSize()
        {
            if (DesignMode)
            {
                return;
            }
            changingVisibleForFormSize = true;
            if (GetHookForm() != null && GetHookForm().Visible && GetHookForm().WindowState != FormWindowState.Minimized)
            {
                if (MinimumFormSize.Width > 0 && MinimumFormSize.Width >= GetHookForm().Width)
                {
                    Visible = false;
                    changingVisibleForFormSize = false;
                    return;
                }
                if (MinimumFormSize.Height > 0 && MinimumFormSize.Height >= GetHookForm().Height)
                {
                    Visible = false;
                    changingVisibleForFormSize = false;
                    return;
                }
                // Restores requestedVisible rather than true, so the result follows whatever requestedVisible holds.
                Visible = requestedVisible;
                // For an MDI child form, UpdateHeight() runs again when IsMerged() is true and the ribbon already
                // has a height.
                if (GetHookForm().IsMdiChild && IsMerged() && Height > 0)
                {
                    UpdateHeight();
                }
            }
            changingVisibleForFormSize = false;
        }

        /// <summary>
        /// Represents the width of the supertip shown for the commands.
        /// </summary>
        [DefaultValue(210)]
        [Description("Represents the width of the supertip for the commands")]
        public int SuperTipWidth
        {
            get { return bfb; }
            set { bfb = value; }
        }

        private bool showShortcutInMenus;

        /// <summary>
        /// Gets or sets whether the shortcut of the command is displayed in menus.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the shortcut of the command is displayed in menus")]
        public bool ShowShortcutInMenus
        {
            get { return showShortcutInMenus; }
            set { showShortcutInMenus = value; }
        }

        private bool showShortcutInToolTips;

        /// <summary>
        /// Gets or sets whether the shortcut of the command is displayed on its tooltip.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the shortcut of the command is displayed on its tooltip")]
        public bool ShowShortcutInToolTips
        {
            get { return showShortcutInToolTips; }
            set { showShortcutInToolTips = value; }
        }

        /// <summary>
        /// Returns the help button shown at the right of the tab row.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the help button shown at the right of the tab row.")]
        public ButtonCommand HelpButton
        {
            get { return helpButton; }
        }

        /// <summary>
        /// Gets or sets the time in milliseconds a supertip stays up; zero or less keeps it up
        /// until the mouse leaves.
        /// </summary>
        [DefaultValue(9000)]
        [Description("The time in milliseconds a supertip stays up; zero or less keeps it up.")]
        public int SuperTipDelay
        {
            get { return superTipDelay; }
            set { superTipDelay = value; }
        }

        /// <summary>
        /// Returns the texts the Ribbon shows on its built-in buttons and menus.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The texts the Ribbon shows on its built-in buttons and menus.")]
        public BuiltInTextList BuiltInTexts
        {
            get { return builtInTexts; }
        }

        private Font titleBarFont;

        /// <summary>
        /// Gets or sets the font of the caption the Ribbon draws in the form's title bar; null
        /// uses the system caption font.
        /// </summary>
        [DefaultValue(null)]
        [Description("The font of the caption the Ribbon draws in the form's title bar.")]
        public Font TitleBarFont
        {
            get { return titleBarFont; }
            set
            {
                titleBarFont = value;
                titleBar.ResetFont();
                Invalidate();
            }
        }

        private bool showCustomizeButton = true;

        /// <summary>
        /// Specifies whether the Quick Access Toolbar shows its customize button.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the Quick Access Toolbar shows its customize button.")]
        public bool ShowCustomizeButton
        {
            get { return showCustomizeButton; }
            set
            {
                if (showCustomizeButton != value)
                {
                    showCustomizeButton = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        /// <summary>
        /// Specifies what a double click on the application button does.
        /// </summary>
        [DefaultValue(ControlBoxDoubleClickAction.CloseForm)]
        [Description("Specifies what a double click on the application button does.")]
        public ControlBoxDoubleClickAction ControlBoxDoubleClickAction
        {
            get { return controlBoxDoubleClickAction; }
            set { controlBoxDoubleClickAction = value; }
        }

        private bool minimizeOnDoubleClick = true;

        /// <summary>
        /// Specifies whether a double click on the selected tab minimizes or restores the Ribbon.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether a double click on the selected tab minimizes or restores the Ribbon.")]
        public bool MinimizeOnDoubleClick
        {
            get { return minimizeOnDoubleClick; }
            set { minimizeOnDoubleClick = value; }
        }

        /// <summary>
        /// Specifies the minimum width of the tabs when the tab row is too narrow for them.
        /// </summary>
        [DefaultValue(34)]
        [Description("Specifies the minimum width of the tabs.")]
        public int TabMinWidth
        {
            get { return beq; }
            set
            {
                if (beq != value)
                {
                    beq = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        private bool allowMinimize = true;

        /// <summary>
        /// Specifies whether the Office 2010 tab row shows the button that minimizes and restores the Ribbon.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the tab row shows the button that minimizes and restores the Ribbon.")]
        public bool AllowMinimize
        {
            get { return allowMinimize; }
            set
            {
                if (allowMinimize != value)
                {
                    allowMinimize = value;
                    InvalidateRibbonLayout();
                }
            }
        }

        private bool allowMerge = true;

        /// <summary>
        /// Specifies whether the Ribbon merges with the Ribbon of the active MDI child form.
        /// </summary>
        [DefaultValue(true)]
        [Description("Specifies whether the Ribbon merges with the Ribbon of the active MDI child form.")]
        public bool AllowMerge
        {
            get { return allowMerge; }
            set { allowMerge = value; }
        }

        internal bool IsRibbonVisible
        {
            get
            {
                // False when GetHookForm() returns no form, as well as when either the ribbon or its form is
                // hidden.
                return Visible && GetHookForm() != null && GetHookForm().Visible;
            }
        }
        #endregion

        #region Timers and command events

        // A property of a command on this ribbon changed: the tab row and the tab content are
        // laid out again and the ribbon repaints.
        internal void Command_PropertyChanged(CommandBase command, string propertyChanged)
        {
            InvalidateRibbonLayout();
        }

        // The designer hears that a member of a component on the ribbon is about to change.
        internal void RaiseComponentChanging(Component component, string memberName)
        {
            ISite site = component != null && component.Site != null ? component.Site : this.Site;
            System.ComponentModel.Design.IComponentChangeService service = site != null ? (System.ComponentModel.Design.IComponentChangeService)site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService)) : null;
            if (service != null && component != null)
                service.OnComponentChanging(component, TypeDescriptor.GetProperties(component).Find(memberName, true));
        }

        // Makes a component on the ribbon the designer's selection (a click on it in design mode).
        internal void SelectComponentInDesigner(Component component)
        {
            ISite site = component != null && component.Site != null ? component.Site : this.Site;
            System.ComponentModel.Design.ISelectionService service = site != null ? (System.ComponentModel.Design.ISelectionService)site.GetService(typeof(System.ComponentModel.Design.ISelectionService)) : null;
            if (service != null && component != null)
                service.SetSelectedComponents(new object[] { component }, System.ComponentModel.Design.SelectionTypes.Replace);
        }

        // The bounds of a command's element in the selected tab's groups, in the ribbon's client
        // coordinates, or Rectangle.Empty when no group shows it.
        internal Rectangle GetCommandBounds(CommandBase command)
        {
            RibbonGroupItem group = tabContent != null ? tabContent.FindItem(command) : null;
            if (group == null)
                return Rectangle.Empty;
            LayoutItem item = ((ILayoutNavigator)group).GetCommandLayoutItem(command);
            return item != null ? item.areaBounds : group.areaBounds;
        }

        // A command's look changed: the ribbon repaints the group that shows it, or the whole
        // ribbon when no group of the selected tab does.
        internal void UpdateCommand(CommandBase command)
        {
            RibbonGroupItem group = tabContent != null ? tabContent.FindItem(command) : null;
            if (group != null)
                Invalidate(group.areaBounds);
            else
                Invalidate();
        }

        private void Command_Click(object sender, CommandEventArgs e)
        {
            // When bfo is set and a different command is clicked, the click only drops bfo through
            // d().DropCommand and ends. Otherwise bfn makes ShowDropDownKeyTips() run once, and bfn is then
            // cleared.
            if (bfo != null && bfo != e.Command)
            {
                ChildMenu.DropCommand(bfo as DropDownCommand);
                bfo = null;
                return;
            }
            if (bfn)
            {
                ShowDropDownKeyTips();
                bfn = false;
            }
        }

        /// <summary>
        /// Moves bfr 10 pixels per tick toward the available width, which is the client width minus
        /// GetContentMargins().Left and GetContentMargins().Right. Once bfr plus tabContent.GetOverflowWidth() crosses that width, bfr snaps to it and
        /// av() runs. Example: 600 available, tabContent.GetOverflowWidth() of 0 and bfr at 625. The ticks give 615, then
        /// 605, then 595, which is snapped to 600 before av() is called.
        /// </summary>
        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            if (bfr > ClientRectangle.Width - GetContentMargins().Left - GetContentMargins().Right)
            {
                bfr -= 10;
                if (bfr + tabContent.GetOverflowWidth() < ClientRectangle.Width - GetContentMargins().Left - GetContentMargins().Right)
                {
                    bfr = ClientRectangle.Width - GetContentMargins().Left - GetContentMargins().Right;
                    ((Timer)sender).Stop();
                }
            }
            else
            {
                bfr += 10;
                if (bfr + tabContent.GetOverflowWidth() > ClientRectangle.Width - GetContentMargins().Left - GetContentMargins().Right)
                {
                    bfr = ClientRectangle.Width - GetContentMargins().Left - GetContentMargins().Right;
                    ((Timer)sender).Stop();
                }
            }
            // Update() paints at once inside the tick, so each 10-pixel step is drawn before the
            // next tick.
            InvalidateRibbonLayout();
            Update();
        }

        private void KeyTipsTimer_Tick(object sender, EventArgs e)
        {
            // StopKeyTipsTimer() runs on every tick first. SetKeyTipMode(true) is called only when IsInKeyTipMode() and bhv are both
            // false. bhn then records that call, so the Alt key-up handled in ProcessFilterMessage
            // does not toggle it back with SetKeyTipMode(!IsInKeyTipMode()).
            StopKeyTipsTimer();
            if (!IsInKeyTipMode() && !bhv)
            {
                this.SetKeyTipMode(true);
                bhn = true;
            }
        }

        private void SuperTip_ToolTipPopUp(object sender, ToolTipPopUpEventArgs e)
        {
        }
        #endregion

        #region Tab selection

        /// <summary>
        /// Asked when the focus left one of a contextual tab's controls: the tab stays active (true)
        /// while the host form or the control that has the focus, or one of its parents, is among
        /// the tab's controls, as OnLeave decides.
        /// </summary>
        internal bool RemoveContextualTab(RibbonContextualTab contextualTab)
        {
            Form form = GetHookForm();
            if (form == null)
            {
                return false;
            }
            if (contextualTab.Controls.Contains(form))
            {
                return true;
            }
            for (Control c = form.ActiveControl; c != null; c = RibbonUtilities.GetParent(c))
            {
                if (contextualTab.Controls.Contains(c))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows or hides a contextual tab after its Active changed: an active one joins activeContextualTabs, the
        /// contextual tabs the tab row and the title bar show; an inactive one leaves it, and when
        /// it held SelectedTab another visible tab is selected.
        /// </summary>
        internal void SelectTab(RibbonContextualTab contextualTab)
        {
            if (contextualTab.Active)
            {
                if (!activeContextualTabs.Contains(contextualTab))
                {
                    activeContextualTabs.Add(contextualTab);
                }
            }
            else if (activeContextualTabs.Remove(contextualTab) && selectedTab != null && contextualTab.Tabs.Contains(selectedTab))
            {
                SelectFirstVisibleTab();
            }
            tabStrip.InvalidateLayout();
            titleBar.InvalidateContextualTabs();
            InvalidateRibbonLayout();
        }

        /// <summary>
        /// Acts only on a created control with a non-empty client area, and a delta of zero does
        /// nothing. A negative delta (wheel turned toward the user) calls tabStrip.SelectNextTab(false), the same
        /// call MoveFocusNext makes. A positive delta calls tabStrip.SelectPreviousTab(false) unless the tab at index 0
        /// is already selected.
        /// </summary>
        private void ScrollTabs(int delta)
        {
            if (Created && ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
            {
                if (delta < 0)
                {
                    tabStrip.SelectNextTab(false);
                    return;
                }
                if (delta > 0)
                {
                    if (SelectedTab != null && SelectedTab.Index == 0)
                    {
                        return;
                    }
                    tabStrip.SelectPreviousTab(false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected tab. ChangingSelectedTab may cancel a change from one tab to
        /// another; the tab row is laid out again and SelectedTabChanged follows the change.
        /// </summary>
        [DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public RibbonTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (selectedTab == value)
                    return;
                TabCancelEventArgs cancelArgs = new TabCancelEventArgs(selectedTab, value);
                OnChangingSelectedTab(cancelArgs);
                if (cancelArgs.Cancel && selectedTab != null && value != null)
                    return;
                if (selectedTab != null)
                    selectedTab.SetSelected(false);
                selectedTab = value;
                if (selectedTab != null)
                {
                    selectedTab.SetSelected(true);
                    RibbonContextualTab contextualTab = selectedTab.ParentCommandContainer as RibbonContextualTab;
                    if (contextualTab != null && !contextualTab.Active)
                        contextualTab.Active = true;
                }
                if (tabStrip != null)
                    tabStrip.InvalidateLayout();
                InvalidateRibbonLayout();
                OnSelectedTabChanged(new TabEventArgs(selectedTab));
            }
        }

        /// <summary>
        /// Searches from the SelectedTab index (when selectedTab is set) to the end, then wraps around from
        /// 0. Example: five tabs, index 2 selected but hidden, tabs 3 and 4 hidden, so tab 0 is
        /// chosen. Contextual tabs in activeContextualTabs are searched only when Tabs is empty. SelectedTab becomes
        /// null when nothing visible is found.
        /// </summary>
        private void SelectFirstVisibleTab()
        {
            if (Tabs.Count > 0)
            {
                int startIndex = 0;
                if (selectedTab != null)
                {
                    startIndex = SelectedTab.Index;
                }
                for (int i = startIndex; i < tabCollection.Count; i++)
                {
                    RibbonTab tab = tabCollection[i];
                    if (tab.Visible)
                    {
                        SelectedTab = tab;
                        return;
                    }
                }
                // Reached only when no tab from startIndex onward is visible. It rescans from 0,
                // including tabs the first loop already checked.
                for (int i = 0; i < tabCollection.Count; i++)
                {
                    RibbonTab tab = tabCollection[i];
                    if (tab.Visible)
                    {
                        SelectedTab = tab;
                        return;
                    }
                }
                return;
            }
            if (activeContextualTabs != null && activeContextualTabs.Count > 0)
            {
                foreach (RibbonContextualTab contextualTab in activeContextualTabs)
                {
                    foreach (RibbonTab tab in contextualTab.Tabs)
                    {
                        if (tab.Visible)
                        {
                            SelectedTab = tab;
                            return;
                        }
                    }
                }
                SelectedTab = null;
                return;
            }
            SelectedTab = null;
        }
        #endregion

        #region Keyboard navigation

        /// <summary>
        /// Returns wParam (the virtual key) plus the Shift and Control flags read from
        /// ModifierKeys. Adding works like OR because the modifier flags sit above the 16-bit key
        /// code, so Shift+Tab gives Keys.Tab | Keys.Shift. The result can be matched against Keys
        /// or cast to Shortcut. While Alt is held no modifier is added at all; callers that need
        /// Alt add Keys.Alt themselves, as the WM_SYSKEYDOWN branch does.
        /// </summary>
        private int GetKeyData(IntPtr wParam)
        {
            int keyData = (int)wParam;
            if ((ModifierKeys & Keys.Alt) != Keys.Alt)
            {
                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    keyData += (int)Keys.Shift;
                }
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    keyData += (int)Keys.Control;
                }
            }
            return keyData;
        }

        /// <summary>
        /// Each MoveFocus* method starts the same way: HideKeyTips(), then keyTipLevel and typedKeyTip are cleared. This
        /// drops a partly typed key tip sequence, and a later KeyTipsBack with keyTipLevel null ends in
        /// SetKeyTipMode(false). Down is then given to quickAccessBar when it owns the focused element GetFocusedItem(), otherwise to
        /// the open backstage, otherwise to tabContent.FocusDownFrom.
        /// </summary>
        private void MoveFocusDown()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
            {
                ((ILayoutNavigator)quickAccessBar).MoveDown(GetFocusedItem());
                return;
            }
            if (backstageControl != null)
            {
                backstageControl.SelectNextItem();
                return;
            }
            tabContent.FocusDownFrom(GetFocusedItem());
        }

        /// <summary>
        /// Up follows the same quickAccessBar-then-backstage order. From a RibbonTabItem element, focus goes to quickAccessBar only
        /// when the quick access bar is above the ribbon, at the element's horizontal centre; for
        /// areaBounds.X 100 and Width 40 that is 120. From any other element tabContent.FocusUpFrom is tried. If it cannot
        /// move, focus returns to the element tabStrip gives for SelectedTab.
        /// </summary>
        private void MoveFocusUp()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
            {
                ((ILayoutNavigator)quickAccessBar).MoveUp(GetFocusedItem());
                return;
            }
            if (backstageControl != null)
            {
                backstageControl.SelectPreviousItem();
                return;
            }
            if (GetFocusedItem() is RibbonTabItem)
            {
                if (quickAccessPosition == QuickAccessPosition.AboveRibbon && quickAccessBar != null)
                {
                    quickAccessBar.ProcessMouseMove(GetFocusedItem().areaBounds.X + GetFocusedItem().areaBounds.Width / 2);
                }
            }
            else
            {
                bool moved = tabContent.FocusUpFrom(GetFocusedItem());
                if (!moved)
                {
                    this.SetFocusedItem((LayoutItem)tabStrip.FindItem(SelectedTab));
                }
            }
        }

        /// <summary>
        /// controlBoxButton sits at the ends of the tabStrip row. Left from controlBoxButton calls tabStrip.SelectLastTab(). Left from the first
        /// tabStrip element, when that element is the one for selectedTab and controlBoxButton exists, moves to controlBoxButton. Any
        /// other Left on a RibbonTabItem element, or with nothing focused, calls tabStrip.SelectPreviousTab(true) and then
        /// focuses the element for selectedTab. Elements owned by quickAccessBar go to its MoveLeft, and all others go
        /// to tabContent.FocusLeftFrom.
        /// </summary>
        private void MoveFocusLeft()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (controlBoxButton != null && GetFocusedItem() == controlBoxButton)
            {
                tabStrip.SelectLastTab();
                return;
            }
            if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
            {
                ((ILayoutNavigator)quickAccessBar).MoveLeft(GetFocusedItem());
                return;
            }
            if (GetFocusedItem() == null || GetFocusedItem() is RibbonTabItem)
            {
                if (tabStrip.Items.IndexOf((RibbonTabItem)GetFocusedItem()) == 0 && ((RibbonTabItem)GetFocusedItem()).Tab == selectedTab && controlBoxButton != null)
                {
                    this.SetFocusedItem((LayoutItem)controlBoxButton);
                    return;
                }
                tabStrip.SelectPreviousTab(true);
                this.SetFocusedItem((LayoutItem)tabStrip.FindItem(selectedTab));
                return;
            }
            tabContent.FocusLeftFrom(GetFocusedItem());
        }

        /// <summary>
        /// Mirrors MoveFocusLeft. The last tabStrip element for selectedTab leads to controlBoxButton, and controlBoxButton itself calls
        /// tabStrip.SelectFirstTab(). Otherwise tabStrip.SelectNextTab(true) runs before the element for selectedTab is focused. Unlike the
        /// left case, a null GetFocusedItem() skips the controlBoxButton test.
        /// </summary>
        private void MoveFocusRight()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (controlBoxButton != null && GetFocusedItem() == controlBoxButton)
            {
                tabStrip.SelectFirstTab();
                return;
            }
            if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
            {
                ((ILayoutNavigator)quickAccessBar).MoveRight(GetFocusedItem());
                return;
            }
            if (GetFocusedItem() == null || GetFocusedItem() is RibbonTabItem)
            {
                if (GetFocusedItem() != null && tabStrip.Items.IndexOf((RibbonTabItem)GetFocusedItem()) == tabStrip.Items.Count - 1 && ((RibbonTabItem)GetFocusedItem()).Tab == selectedTab && controlBoxButton != null)
                {
                    this.SetFocusedItem((LayoutItem)controlBoxButton);
                    return;
                }
                tabStrip.SelectNextTab(true);
                this.SetFocusedItem((LayoutItem)tabStrip.FindItem(selectedTab));
                return;
            }
            tabContent.FocusRightFrom(GetFocusedItem());
        }

        /// <summary>
        /// Tab order as coded. From controlBoxButton, focus goes to quickAccessBar through MoveNext(null), or to the
        /// element for SelectedTab when there is no quickAccessBar. From a RibbonTabItem element, tabContent.FocusFirstElement() is tried,
        /// and tabStrip.SelectNextTab(false) runs when it returns false. From any other element, tabContent.FocusNextFrom is tried;
        /// when it cannot move, focus goes to controlBoxButton, or to quickAccessBar when controlBoxButton is null.
        /// </summary>
        private void MoveFocusNext()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (controlBoxButton != null && GetFocusedItem() == controlBoxButton)
            {
                if (quickAccessBar != null)
                {
                    ((ILayoutNavigator)quickAccessBar).MoveNext(null);
                    return;
                }
                RibbonTabItem tabElement = tabStrip.FindItem(SelectedTab);
                if (tabElement != null)
                {
                    this.SetFocusedItem((LayoutItem)tabElement);
                }
            }
            else
            {
                if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
                {
                    ((ILayoutNavigator)quickAccessBar).MoveNext(GetFocusedItem());
                    return;
                }
                if (GetFocusedItem() is RibbonTabItem)
                {
                    if (!tabContent.FocusFirstElement())
                    {
                        tabStrip.SelectNextTab(false);
                    }
                }
                else if (tabContent != null)
                {
                    bool moved = tabContent.FocusNextFrom(GetFocusedItem());
                    if (!moved)
                    {
                        if (controlBoxButton != null)
                        {
                            this.SetFocusedItem((LayoutItem)controlBoxButton);
                            return;
                        }
                        if (quickAccessBar != null)
                        {
                            ((ILayoutNavigator)quickAccessBar).MoveNext(null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reverses MoveFocusNext. controlBoxButton goes back through tabContent.FocusLastElement(). A RibbonTabItem element goes to quickAccessBar
        /// through MovePrevious(null), or to controlBoxButton when there is no quickAccessBar. An element under tabContent that
        /// cannot move back goes to the element for SelectedTab.
        /// </summary>
        private void MoveFocusPrevious()
        {
            HideKeyTips();
            keyTipLevel = null;
            typedKeyTip = global::a.bpk("");
            if (controlBoxButton != null && GetFocusedItem() == controlBoxButton)
            {
                tabContent.FocusLastElement();
                return;
            }
            if (quickAccessBar != null && quickAccessBar.Contains(GetFocusedItem()))
            {
                ((ILayoutNavigator)quickAccessBar).MovePrevious(GetFocusedItem());
                return;
            }
            if (GetFocusedItem() is RibbonTabItem)
            {
                if (quickAccessBar != null)
                {
                    ((ILayoutNavigator)quickAccessBar).MovePrevious(null);
                    return;
                }
                if (controlBoxButton != null)
                {
                    this.SetFocusedItem((LayoutItem)controlBoxButton);
                }
            }
            else if (tabContent != null)
            {
                bool moved = tabContent.FocusPreviousFrom(GetFocusedItem());
                if (!moved)
                {
                    RibbonTabItem tabElement = tabStrip.FindItem(SelectedTab);
                    if (tabElement != null)
                    {
                        this.SetFocusedItem((LayoutItem)tabElement);
                    }
                }
            }
        }
        #endregion

        #region Message filtering

        /// <summary>
        /// Returns true when the message is consumed. It returns false early when the top-level
        /// control is missing or disabled. It also returns false when this ribbon's form is neither
        /// the active form nor the active form's active MDI child; in that case it calls StopKeyTipsTimer() and
        /// SetKeyTipMode(false) first.
        /// </summary>
        private bool ProcessFilterMessage(ref Message msg)
        {
            bool handled = false;
            Control topLevel = RibbonUtilities.GetTopForm(this);
            if (topLevel == null || !topLevel.Enabled)
            {
                return false;
            }
            // Reading Form.ActiveForm requires UIPermission for all windows, so the permission is
            // asserted here and reverted in the finally block. Any exception during the check
            // counts as not active, and the message is left alone.
            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Assert();
            try
            {
                try
                {
                    Form form = FindForm();
                    if (form != Form.ActiveForm &&
                        (Form.ActiveForm == null || Form.ActiveForm.ActiveMdiChild == null || Form.ActiveForm.ActiveMdiChild != form))
                    {
                        StopKeyTipsTimer();
                        this.SetKeyTipMode(false);
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            // Activation messages and any mouse button press, in the client or non-client area,
            // call SetKeyTipMode(false) but leave handled false. The message still reaches its target.
            switch (msg.Msg)
            {
                case 6: // WM_ACTIVATE
                case 28: // WM_ACTIVATEAPP
                    this.SetKeyTipMode(false);
                    break;
                case 161: // WM_NCLBUTTONDOWN
                case 164: // WM_NCRBUTTONDOWN
                case 167: // WM_NCMBUTTONDOWN
                case 513: // WM_LBUTTONDOWN
                case 516: // WM_RBUTTONDOWN
                case 519: // WM_MBUTTONDOWN
                case 523: // WM_XBUTTONDOWN
                    this.SetKeyTipMode(false);
                    break;
                case 522: // WM_MOUSEWHEEL
                    // The wheel scrolls tabs only when the ribbon is not Minimized and HasNoVisibleTabs() is
                    // false. The cursor must also be over the ribbon, and focus must not be on one
                    // of its child controls.
                    if (!Minimized && !HasNoVisibleTabs() && ClientRectangle.Contains(PointToClient(Cursor.Position)) && (!ContainsFocus || Focused))
                    {
                        int delta = 0;
                        try
                        {
                            // The delta is the signed high word of the low 32 bits of wParam. On
                            // 64-bit, shifting left and then right by 32 sign-extends those 32
                            // bits. >> 16 then keeps the high word with its sign, and / 120 counts
                            // notches. 0x00780000 gives 120, so 1. A high word of -120 gives -1. A
                            // half notch of 60 gives 0, which ScrollTabs ignores.
                            if (IntPtr.Size == 8)
                            {
                                delta = (int)((long)msg.WParam << 32 >> 32);
                            }
                            else
                            {
                                delta = (int)msg.WParam;
                            }
                            delta = (delta >> 16) / 120;
                        }
                        catch
                        {
                            // On any exception, the sign of the whole wParam decides the
                            // direction.
                            delta = (long)msg.WParam > 0L ? 1 : -1;
                        }
                        ScrollTabs(delta);
                        handled = true;
                    }
                    break;
                case 256: // WM_KEYDOWN
                    {
                        // StopKeyTipsTimer() runs on every key press before the key is examined.
                        StopKeyTipsTimer();
                        Keys keyData = (Keys)GetKeyData(msg.WParam);
                        switch (keyData)
                        {
                            // Escape, the arrows and Tab return straight away, handled only when
                            // IsInKeyTipMode() is true. These keys never reach ProcessShortcut below.
                            case Keys.Escape:
                                HideSuperTip();
                                if (IsInKeyTipMode())
                                {
                                    KeyTipsBack();
                                    handled = true;
                                }
                                return handled;
                            case Keys.Left:
                                if (IsInKeyTipMode())
                                {
                                    MoveFocusLeft();
                                    handled = true;
                                }
                                return handled;
                            case Keys.Shift | Keys.Tab:
                                if (IsInKeyTipMode())
                                {
                                    MoveFocusPrevious();
                                    handled = true;
                                }
                                return handled;
                            case Keys.Tab:
                                if (IsInKeyTipMode())
                                {
                                    if (ModifierKeys == Keys.Shift)
                                    {
                                        MoveFocusPrevious();
                                    }
                                    else
                                    {
                                        MoveFocusNext();
                                    }
                                    handled = true;
                                }
                                return handled;
                            case Keys.Right:
                                if (IsInKeyTipMode())
                                {
                                    MoveFocusRight();
                                    handled = true;
                                }
                                return handled;
                            case Keys.Down:
                                if (IsInKeyTipMode())
                                {
                                    MoveFocusDown();
                                    handled = true;
                                }
                                return handled;
                            case Keys.Up:
                                if (IsInKeyTipMode())
                                {
                                    MoveFocusUp();
                                    handled = true;
                                }
                                return handled;
                            case Keys.F4:
                                // F4 is consumed only when IsInKeyTipMode() is true and GetFocusedItem() is a IDropDownCommand, which
                                // gets DropDown(true). Otherwise the case breaks out to the
                                // shortcut lookup, so an F4 Shortcut can still fire.
                                if (IsInKeyTipMode() && GetFocusedItem() is IDropDownCommand)
                                {
                                    ((IDropDownCommand)GetFocusedItem()).DropDown(true);
                                    return true;
                                }
                                break;
                            case Keys.Enter:
                            case Keys.Space:
                                // Enter and Space are consumed whenever IsInKeyTipMode() is true, even when GetFocusedItem()
                                // is null or its command is disabled; in those cases nothing runs.
                                // A IDropDownCommand drops down, and a command that is a IMouseEventTarget gets
                                // InvokeOnClick. Other commands are ignored.
                                if (IsInKeyTipMode())
                                {
                                    if (GetFocusedItem() != null && (GetFocusedItem().Command == null || GetFocusedItem().Command.Enabled))
                                    {
                                        if (GetFocusedItem() is IDropDownCommand)
                                        {
                                            ((IDropDownCommand)GetFocusedItem()).DropDown(true);
                                        }
                                        else if (GetFocusedItem().Command is IMouseEventTarget)
                                        {
                                            GetFocusedItem().Command.InvokeOnClick();
                                        }
                                    }
                                    handled = true;
                                }
                                return handled;
                        }
                        // Keys and Shortcut share numeric values, so the key combination is cast
                        // directly: Keys.Control | Keys.C equals Shortcut.CtrlC. Enum.IsDefined
                        // limits the lookup to combinations that exist as Shortcut values.
                        Shortcut shortcut = (Shortcut)keyData;
                        if (Enum.IsDefined(typeof(Shortcut), shortcut))
                        {
                            // The unmanaged code permission is asserted only around
                            // Control.FromHandle and always reverted. If the lookup fails, control
                            // stays null and ProcessShortcut still runs.
                            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                            securityPermission.Assert();
                            Control control = null;
                            try
                            {
                                try
                                {
                                    control = Control.FromHandle(msg.HWnd);
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                CodeAccessPermission.RevertAssert();
                            }
                            if (ProcessShortcut(shortcut, control, msg))
                            {
                                handled = true;
                            }
                        }
                        break;
                    }
                case 262: // WM_SYSCHAR
                    // Runs only when IsInKeyTipMode() is false and bhv is true. F10 is cast through GetKeyData,
                    // and any other key is cast as Keys.Alt plus wParam. Only letters and digits
                    // get through, whether or not they form a defined Alt shortcut; they cause
                    // SetKeyTipMode(true) and then ProcessKeyTipChar. A repeat (lParam bit 30, the previous
                    // key state, set) is skipped. handled stays false in every case.
                    if (!IsInKeyTipMode() && bhv)
                    {
                        bool isAltKey = false;
                        Shortcut shortcut;
                        if ((int)msg.WParam == (int)Keys.F10)
                        {
                            shortcut = (Shortcut)GetKeyData(msg.WParam);
                        }
                        else
                        {
                            isAltKey = true;
                            shortcut = (Shortcut)((int)Keys.Alt + (int)msg.WParam);
                        }
                        if (!Enum.IsDefined(typeof(Shortcut), shortcut) || isAltKey && char.IsLetterOrDigit((char)(int)msg.WParam))
                        {
                            int lParam = msg.LParam.ToInt32();
                            if ((lParam & 1073741824) != 1073741824)
                            {
                                char keyChar = (char)(int)msg.WParam;
                                if (char.IsLetterOrDigit(keyChar))
                                {
                                    this.SetKeyTipMode(true);
                                    ProcessKeyTipChar(keyChar);
                                }
                            }
                        }
                    }
                    break;
                case 258: // WM_CHAR
                    // While IsInKeyTipMode() is true, a typed character goes to ProcessKeyTipChar and is
                    // consumed. The exception is when bii is set and PreProcessMessage takes the
                    // message; then SetKeyTipMode(false) runs instead. bii is cleared by the first character
                    // it lets through, and PreProcessMessage is not called while bii is false.
                    if (IsInKeyTipMode())
                    {
                        if (!bii || !PreProcessMessage(ref msg))
                        {
                            bii = false;
                            ProcessKeyTipChar((char)(int)msg.WParam);
                            handled = true;
                        }
                        else
                        {
                            this.SetKeyTipMode(false);
                        }
                    }
                    break;
                case 261: // WM_SYSKEYUP
                    // Skipped when Control alone is held. For F10, SetKeyTipMode(false) runs unless bho shows
                    // that the matching key-down just called SetKeyTipMode(true). For Alt (Keys.Menu), SetKeyTipMode(!IsInKeyTipMode())
                    // toggles unless bhn shows the timer already called SetKeyTipMode(true). Both keys are
                    // marked handled either way. Both flags are cleared after every system key-up,
                    // so they never outlive one press.
                    StopKeyTipsTimer();
                    if (ModifierKeys != Keys.Control)
                    {
                        if ((int)msg.WParam == (int)Keys.F10)
                        {
                            if (!bho)
                            {
                                this.SetKeyTipMode(false);
                            }
                            handled = true;
                        }
                        else if ((int)msg.WParam == (int)Keys.Menu)
                        {
                            if (!bhn)
                            {
                                this.SetKeyTipMode(!IsInKeyTipMode());
                            }
                            handled = true;
                        }
                    }
                    bho = false;
                    bhn = false;
                    break;
                case 260: // WM_SYSKEYDOWN
                    // While IsInKeyTipMode() is true, Alt plus any key other than Alt or F10 goes to
                    // ProcessKeyTipChar when it is not a defined Alt shortcut, and that method's
                    // result becomes handled. When IsInKeyTipMode() and bhv are both false, a defined shortcut
                    // is searched in the same way as for WM_KEYDOWN.
                    if (IsInKeyTipMode())
                    {
                        if ((int)msg.WParam != (int)Keys.Menu && (int)msg.WParam != (int)Keys.F10)
                        {
                            Shortcut shortcut = (Shortcut)((int)Keys.Alt + (int)msg.WParam);
                            if (!Enum.IsDefined(typeof(Shortcut), shortcut))
                            {
                                handled = ProcessKeyTipChar((char)(int)msg.WParam);
                            }
                        }
                    }
                    else if (!bhv)
                    {
                        Shortcut shortcut;
                        if ((int)msg.WParam == (int)Keys.F10)
                        {
                            shortcut = (Shortcut)GetKeyData(msg.WParam);
                        }
                        else
                        {
                            shortcut = (Shortcut)((int)Keys.Alt + (int)msg.WParam);
                        }
                        if (Enum.IsDefined(typeof(Shortcut), shortcut))
                        {
                            StopKeyTipsTimer();
                            SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                            securityPermission.Assert();
                            Control control = null;
                            try
                            {
                                try
                                {
                                    control = Control.FromHandle(msg.HWnd);
                                }
                                catch
                                {
                                }
                            }
                            finally
                            {
                                CodeAccessPermission.RevertAssert();
                            }
                            if (ProcessShortcut(shortcut, control, msg))
                            {
                                handled = true;
                            }
                            else if ((int)msg.WParam == (int)Keys.F10 &&
                                (control == null || control.PreProcessControlMessage(ref msg) == PreProcessControlState.MessageNotNeeded))
                            {
                                // An F10 that matched no shortcut calls SetKeyTipMode(true) and sets bho,
                                // unless the focused control wants the message. bho stops the
                                // following key-up from undoing this.
                                this.SetKeyTipMode(true);
                                bho = true;
                            }
                        }
                        else if ((int)msg.WParam == (int)Keys.Menu)
                        {
                            // A bare Alt press calls StartKeyTipsTimer(). Any other key that is not a shortcut
                            // calls StopKeyTipsTimer().
                            StartKeyTipsTimer();
                        }
                        else
                        {
                            StopKeyTipsTimer();
                        }
                    }
                    break;
            }
            return handled;
        }
        #endregion

        #region Drop downs and supertips

        /// <summary>
        /// Returns true when d() is null or the close went ahead. Returns false when the
        /// DropDownCommand refused through a(reason), or when a ControlBoxClosing handler set
        /// Cancel. On success, ReplaceOpenMenu((PopupMenuWindow)null) runs, while SetKeyTipMode(false) is skipped for keyboard closes.
        /// </summary>
        internal bool CloseDropDown(CommandCloseReason reason)
        {
            if (ChildMenu != null)
            {
                if (ChildMenu.DropDownItem != null && ChildMenu.DropDownItem is DropDownCommand)
                {
                    DropDownCommand dropDown = ChildMenu.DropDownItem as DropDownCommand;
                    if (dropDown.ClosePopup(reason))
                    {
                        if (reason != CommandCloseReason.Keyboard)
                        {
                            this.SetKeyTipMode(false);
                        }
                        this.ReplaceOpenMenu((PopupMenuWindow)null);
                        return true;
                    }
                    return false;
                }
                // Any object from d() other than a DropDownCommand takes this path. It raises the
                // cancelable ControlBoxClosing before closing and ControlBoxClosed after.
                CancelEventArgs args = new CancelEventArgs();
                OnControlBoxClosing(args);
                if (args.Cancel)
                {
                    return false;
                }
                if (reason != CommandCloseReason.Keyboard)
                {
                    this.SetKeyTipMode(false);
                }
                this.ReplaceOpenMenu((PopupMenuWindow)null);
                OnControlBoxClosed(EventArgs.Empty);
                return true;
            }
            return true;
        }

        /// <summary>
        /// Opens the application menu (the control box menu) under the application button, or
        /// closes it when it is open. ControlBoxOpening can cancel the opening; ControlBoxOpened
        /// follows it. The call returns when the menu is closed.
        /// </summary>
        internal void ToggleControlBoxMenu()
        {
            if (ChildMenu is ControlBoxMenuWindow)
            {
                CloseDropDown(CommandCloseReason.CloseCalled);
                return;
            }
            if (!CloseDropDown(CommandCloseReason.CloseCalled))
            {
                return;
            }
            CancelEventArgs args = new CancelEventArgs();
            OnControlBoxOpening(args);
            if (args.Cancel)
            {
                return;
            }
            ControlBoxMenuWindow menu = new ControlBoxMenuWindow(controlBoxMenu);
            menu.selectFirstAvailable = IsInKeyTipMode();
            OnControlBoxOpened(EventArgs.Empty);
            menu.ShowMenuInternal(PointToScreen(new Point(bga.Left, bga.Bottom)));
        }

        /// <summary>
        /// Tooltip settings come from the element's command. ButtonCommand, GalleryItem,
        /// RibbonGroup and BackstageTab each carry SuperTipSettings. A GroupDialogButtonItem element uses
        /// DialogButtonSuperTipSettings from its RibbonGroupItem parent and takes that parent's command. With
        /// no element, no command or empty settings, any shown tip is hidden.
        /// </summary>
        internal void ShowSuperTip(LayoutItem element)
        {
            if (!ShowToolTips)
            {
                return;
            }
            ButtonCommand buttonCommand = null;
            SuperTipSettings settings = null;
            CommandBase command = null;
            if (element != null)
            {
                command = element.Command;
                if (element.Component is ButtonCommand)
                {
                    buttonCommand = element.Command as ButtonCommand;
                    settings = ((ButtonCommand)element.Command).SuperTipSettings;
                }
                else if (element.Command is GalleryItem)
                {
                    settings = ((GalleryItem)element.Command).SuperTipSettings;
                }
                else if (element.Command is RibbonGroup)
                {
                    settings = ((RibbonGroup)element.Command).SuperTipSettings;
                }
                else if (element.Command is BackstageTab)
                {
                    settings = ((BackstageTab)element.Command).SuperTipSettings;
                }
                else if (element is GroupDialogButtonItem)
                {
                    RibbonGroupItem groupElement = element.LayoutItemOwner as RibbonGroupItem;
                    if (groupElement != null)
                    {
                        command = ((LayoutItem)groupElement).Command;
                        settings = groupElement.Group.DialogButtonSuperTipSettings;
                    }
                }
            }
            if (element == null || command == null || settings == null || settings.IsEmpty)
            {
                HideSuperTip();
                return;
            }
            // keyTipCommand holds the command whose tip is up, so calling again for the same command does
            // not restart the tip. HideSuperTip clears keyTipCommand so that the next call shows a tip
            // again.
            if (command != keyTipCommand)
            {
                HideSuperTip();
                keyTipCommand = command;
                string shortcutText = global::a.bpk("");
                // When ShowShortcutInToolTips is on and the button has a Shortcut, the RibbonUtilities.a
                // text for that Shortcut is added to the header text between two further strings.
                if (ShowShortcutInToolTips && buttonCommand != null && buttonCommand.Shortcut != Shortcut.None)
                {
                    shortcutText = string.Concat(shortcutText, global::a.bpk("ᒉᒑ"), RibbonUtilities.ShortcutToText(buttonCommand.Shortcut), global::a.bpk("ᒒ"));
                }
                // The header change is made on the object Clone() returns, not on settings itself.
                SuperTipSettings tipSettings = settings.Clone();
                tipSettings.HeaderText = string.Concat(tipSettings.HeaderText, shortcutText);
                // superTipDelay, 9000 from InitializeMembers, is the auto-pop delay. Zero or less keeps the
                // tip up through ShowAlways.
                if (superTipDelay <= 0)
                {
                    superTip.ShowAlways = true;
                }
                else
                {
                    superTip.ShowAlways = false;
                    superTip.AutoPopDelay = superTipDelay;
                }
                superTip.BodyWidth = SuperTipWidth;
                superTip.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(EffectiveOfficeColorScheme);
                superTip.OfficeCustomColor = EffectiveOfficeCustomColor;
                // Most tips sit 2 pixels below element.ComputeFrom. Groups and PopupMenuWindow and BackstagePopup commands use
                // the bottom of areaBounds instead. Elements owned by quickAccessBar sit 5 pixels below areaBounds and use
                // quickAccessBar.PointToScreen. Other points are converted to screen coordinates through
                // element.a() when it exists, otherwise through the ribbon.
                Point location = new Point(element.areaBounds.X, element.ComputeFrom + 2);
                if (element.Command is RibbonGroup)
                {
                    location = new Point(element.areaBounds.X, element.areaBounds.Bottom + 2);
                }
                if (quickAccessBar != null && quickAccessBar.Contains(element))
                {
                    location = quickAccessBar.PointToScreen(element, new Point(element.areaBounds.X, element.areaBounds.Bottom + 5));
                }
                else if (element.Owner != null)
                {
                    if (element.Owner is PopupMenuWindow)
                    {
                        location = new Point(element.areaBounds.X, element.areaBounds.Bottom + 2);
                    }
                    else if (element.Owner is BackstagePopup)
                    {
                        location = new Point(element.areaBounds.X, element.areaBounds.Bottom + 2);
                    }
                    location = element.Owner.PointToScreen(location);
                }
                else
                {
                    location = PointToScreen(location);
                }
                superTip.Show(tipSettings, this, location, superTipDelay);
            }
        }

        internal void HideSuperTip()
        {
            if (superTip != null)
            {
                superTip.HideActiveToolTip();
            }
            // Clearing keyTipCommand makes the next ShowSuperTip treat any command as new, even the one just
            // hidden.
            keyTipCommand = null;
        }
        #endregion

        #region Shortcuts and key tips

        /// <summary>
        /// Searches in a fixed order and stops at the first match: regular tabs, contextual tabs
        /// from s(), then the control box left, right and bottom commands. These first five are
        /// searched only when tabStrip exists. QuickAccessCommands and QuickAccessCustomizeList come
        /// next. Ctrl+F1 toggles Minimized only when no command claimed it, so a command bound to
        /// Ctrl+F1 wins.
        /// </summary>
        private bool ProcessShortcut(Shortcut shortcut, Control control, Message msg)
        {
            if (tabStrip != null)
            {
                foreach (RibbonTab tab in Tabs)
                {
                    if (tab.SearchShortcut(shortcut, control, msg))
                    {
                        return true;
                    }
                }
                foreach (RibbonContextualTab contextualTab in activeContextualTabs)
                {
                    if (contextualTab.HandleShortCut(shortcut, control, msg))
                    {
                        return true;
                    }
                }
                foreach (CommandBase command in ControlBoxMenu.LeftCommands)
                {
                    if (command.SearchShortcut(shortcut, control, msg))
                    {
                        return true;
                    }
                }
                foreach (CommandBase command in ControlBoxMenu.RightCommands)
                {
                    if (command.SearchShortcut(shortcut, control, msg))
                    {
                        return true;
                    }
                }
                foreach (CommandBase command in ControlBoxMenu.BottomCommands)
                {
                    if (command.SearchShortcut(shortcut, control, msg))
                    {
                        return true;
                    }
                }
            }
            foreach (CommandBase command in QuickAccessCommands)
            {
                if (command.SearchShortcut(shortcut, control, msg))
                {
                    return true;
                }
            }
            foreach (CommandBase command in QuickAccessCustomizeList)
            {
                if (command.SearchShortcut(shortcut, control, msg))
                {
                    return true;
                }
            }
            if (shortcut == Shortcut.CtrlF1)
            {
                Minimized = !Minimized;
                return true;
            }
            return false;
        }

        /// <summary>
        /// typedKeyTip collects the typed characters and is compared, ignoring case, with each key tip text
        /// in shownKeyTips. An exact match empties typedKeyTip and returns true. Otherwise the tips that start with
        /// typedKeyTip are passed to ShowMatchingKeyTips(matches); when none do, the last character is removed again. With
        /// tips FA, FB and H: f narrows the list to FA and FB, x is discarded leaving f, and a
        /// completes FA. Every other result is false, including when shownKeyTips is null.
        /// </summary>
        internal bool ProcessKeyTipChar(char keyChar)
        {
            typedKeyTip += keyChar.ToString();
            if (shownKeyTips != null)
            {
                IList<KeyTipItem> matches = new List<KeyTipItem>();
                foreach (KeyTipItem keyTip in shownKeyTips)
                {
                    if (string.Compare(typedKeyTip, keyTip.KeyTip, true) == 0)
                    {
                        typedKeyTip = global::a.bpk("");
                        // The tip's IsEnabled chooses between calling this.a with the tip's command
                        // and item and ending with SetKeyTipMode(false).
                        if (keyTip.IsEnabled)
                        {
                            this.RunKeyTip(keyTip.Command, keyTip.LayoutItem);
                        }
                        else
                        {
                            this.SetKeyTipMode(false);
                        }
                        return true;
                    }
                    if (keyTip.KeyTip.Length > typedKeyTip.Length)
                    {
                        string prefix = keyTip.KeyTip.Substring(0, typedKeyTip.Length);
                        if (string.Compare(prefix, typedKeyTip, true) == 0)
                        {
                            matches.Add(keyTip);
                        }
                    }
                }
                if (matches.Count == 0)
                {
                    typedKeyTip = typedKeyTip.Remove(typedKeyTip.Length - 1);
                }
                else
                {
                    this.ShowMatchingKeyTips(matches);
                }
            }
            return false;
        }

        /// <summary>
        /// Steps back one level, chosen by the type of keyTipLevel. The ribbon itself calls SetKeyTipMode(false), and a
        /// tab or BackstageMenu calls ShowTopLevelKeyTips(). A group calls ShowDropDownKeyTips() with keyTipLevel set to SelectedTab when d()
        /// is non-null, and ShowTabKeyTips(SelectedTab) otherwise. With keyTipLevel null, SetKeyTipMode(false) runs.
        /// </summary>
        internal void KeyTipsBack()
        {
            typedKeyTip = global::a.bpk("");
            HideKeyTips();
            if (keyTipLevel != null)
            {
                if (keyTipLevel is Ribbon)
                {
                    this.SetKeyTipMode(false);
                    return;
                }
                if (keyTipLevel is RibbonTab || keyTipLevel is BackstageMenu)
                {
                    ShowTopLevelKeyTips();
                    return;
                }
                if (keyTipLevel is RibbonGroup)
                {
                    if (ChildMenu != null)
                    {
                        keyTipLevel = SelectedTab;
                        ShowDropDownKeyTips();
                        return;
                    }
                    ShowTabKeyTips(SelectedTab);
                    return;
                }
                // A drop-down is resolved through its owner from GetFocusedItem(). An owning drop-down calls
                // ShowDropDownKeyTips(). If the owner is the ribbon, ShowDropDownKeyTips() runs when d() is a ControlBoxMenuWindow and controlBoxButton exists;
                // otherwise selectedTab, when set, takes the ribbon's place. keyTipLevel then becomes that owner
                // and the method recurses on it. A null owner does nothing.
                if (keyTipLevel is DropDownCommand)
                {
                    ICommandContainer owner = ((CommandBase)keyTipLevel).ParentCommand;
                    if (owner != null)
                    {
                        if (owner is DropDownCommand)
                        {
                            ShowDropDownKeyTips();
                            return;
                        }
                        if (owner == this)
                        {
                            if (ChildMenu != null && ChildMenu is ControlBoxMenuWindow && controlBoxButton != null)
                            {
                                ShowDropDownKeyTips();
                                return;
                            }
                            if (selectedTab != null)
                            {
                                owner = selectedTab;
                            }
                        }
                        keyTipLevel = owner;
                        KeyTipsBack();
                    }
                }
            }
            else
            {
                this.SetKeyTipMode(false);
            }
        }
        #endregion
    }
    #endregion
}
