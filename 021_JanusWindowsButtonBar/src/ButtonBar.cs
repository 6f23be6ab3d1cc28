/*
 * Hosts groups of clickable items in a custom-painted panel and manages how that panel's state is
 * stored and restored. The constructor validates the licence first and then sets painting styles.
 * A successful run-time licence check is cached in a static flag that all instances share.
 * Appearance and structure are written to a layout writer, keeping only values that differ from
 * their defaults, and are read back from a layout reader. Named layouts wrap that data under a
 * "Workspace" key, and the application-settings path stores the same layout as bytes under a
 * per-control settings key. Between BeginInit and EndInit a flag holds back layout activation
 * until initialization ends.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Janus.Windows.ButtonBar;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common.Layouts;
using Timer=System.Windows.Forms.Timer;
using Janus.Windows.Common;
using System.Configuration;

namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a container for ButtonBar groups.
    /// </summary>
    [Designer("Janus.Windows.ButtonBar.Design.ButtonBarDesigner, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    [DefaultEvent("ItemClick")]
    [LicenseProvider(typeof(ButtonBarLicenseProvider))]
    [DefaultProperty("Groups")]
    public partial class ButtonBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
    {
        /// <summary>
        /// Marker for an unset alpha value; the alpha field starts at this value.
        /// </summary>
        public const int AlphaEmpty = -1;

        #region License management

        /// <summary>
        /// Component container for the control's owned components.
        /// </summary>
        private IContainer components;
        private Timer hoverTimer;
        internal ButtonBarItemList displayedItems;
        private ImageList largeImageList;
        private TextBox renameTextBox;
        internal ButtonBarItemList hiddenItems;
        /// <summary>
        /// Result of LicenseManager.Validate in CheckLicense; GetLicenseErrorType reads it, so it
        /// must be set before that call.
        /// </summary>
        private ButtonBarLicenseProvider.TrialLicense license;
        private bool canStartDrag = true;
        private ButtonBarItem itemHit;
        /// <summary>
        /// Created lazily by AppSettings and replaced whenever SettingsKey changes; use AppSettings
        /// rather than this field.
        /// </summary>
        private JanusApplicationSettings applicationSettings;
        private bool saveSettings;
        /// <summary>
        /// Raw key as set; SettingsKey falls back to the control Name when this is null or empty.
        /// </summary>
        private string settingsKey;
        /// <summary>
        /// True from BeginInit until EndInit finishes, despite its name; the CurrentLayout setter
        /// and ActivateAcceptedLayout check it to hold back activation work during initialization.
        /// </summary>
        private bool isInitialized;
        private UnfoldEffect inAndOutEffect;
        /// <summary>
        /// Static, so it is shared by every ButtonBar in the process; once a run-time licence has
        /// been validated, later constructors skip the check.
        /// </summary>
        private static bool licencedChecked = false;

        /// <summary>
        /// Named layouts owned by this control; written under "Save Layouts" only when the
        /// collection is non-empty.
        /// </summary>
        private ButtonBarLayoutCollection layouts;
        /// <summary>
        /// Layout attached through CurrentLayout or EndInit; it is not necessarily the one whose
        /// values are applied.
        /// </summary>
        private ButtonBarLayout currentLayout;
        /// <summary>
        /// Layout whose values were last applied by ActivateAcceptedLayout.
        /// </summary>
        private ButtonBarLayout acceptedLayout;
        private bool isCheckRunning;

        #endregion

        #region Fields

        private bool mouseDown;
        private bool dragStarted;
        private bool layoutSuspended;
        private DragStyle dragStyle;
        private bool isHoverTimer = true;
        private ButtonBarGroup hotGroup;
        private ImageList smallImageList;
        private ScrollLocation scrollLocation;
        private ImageList groupImageList;
        private SolidBrush backBrush;
        private Rectangle clientArea;
        internal Rectangle scrollArea = Rectangle.Empty;
        private bool isContainerScrollbar = true;
        private bool needsLayout;
        /// <summary>
        /// CollapseEffect, ExpandEffect and HoverEffect use -1 to mean no effect chosen, and
        /// SaveLayoutToWriter writes them only when they are not -1; their captions are written
        /// only when non-empty.
        /// </summary>
        private int collapseEffect = -1;
        private string collapseEffectCaption = "";
        private int hoverEffect = -1;
        private string hoverEffectCaption = "";
        private int expandEffect = -1;
        private string expandEffectCaption = "";
        private Color dropLineColor = Color.Red;
        /// <summary>
        /// The hot, pressed, focused, drag-start and drop indexes use -1 to mean no item.
        /// </summary>
        private int hotItemIndex = -1;
        private int scrollOffset;
        private int scrollMax;
        private int pressedIndex = -1;
        private int focusedIndex = -1;
        private Brush dropLineBrush;
        private bool toolTipShown;
        private bool isScrolling;
        private ToolTip toolTip;
        private ButtonBarToolTipInfo toolTipInfo;
        private bool updatePending;
        private bool scrollUpPressed;
        private bool scrollDownPressed;
        private bool showToolTips = true;
        /// <summary>
        /// Null means no explicit choice; SaveLayoutToWriter writes the value under
        /// "CustomGroupHeaderOpacity" only when it holds a value.
        /// </summary>
        private bool? customGroupHeaderTransparency;
        private bool drawCustomHeaderTransparent = true;
        private int dragStartIndex = -1;
        private int dropIndex = -1;
        private Cursor dragCursor;
        private bool applyDropLineAlpha = true;
        private Point mouseDownLocation = Point.Empty;
        private OwnerDrawnArea ownerDrawnArea;
        private ThemedArea themedAreas = ThemedArea.All;
        private Bitmap backBuffer;
        private Bitmap dragImage;
        private Rectangle dragImageBounds = Rectangle.Empty;
        private bool isDisposing;
        private ButtonBarGroupCollection groups;
        private bool groupsChanged;
        internal bool inDesigner;
        private Color flatBorderColor = Color.Empty;
        private ButtonBarItem hotItem;
        internal ButtonBarItem selectedItem;
        private ButtonBarItem pressedItem;
        private ItemDragHelper dragHelper;
        private ButtonBarGroup pressedGroup;
        private ButtonBarGroup dragGroup;
        internal ButtonBarItem renamingItem;
        private DragMode dragMode = DragMode.Automatic;
        private AccessibleObject accessibilityObject;
        private bool renameStarted;
        internal ButtonBarGroup selectedGroup;
        private GroupAppearance groupAppearance;
        private BorderStyle borderStyle;
        private bool groupsExpandable = true;
        private float blendFactor;
        private bool rightToLeftLayout;
        private ButtonBarOrientation orientation;
        private Size smallImageSize = Size.Empty;
        private Size largeImageSize = Size.Empty;
        private ButtonBarMetrics metrics = new ButtonBarMetrics();
        private GroupScroller scroller;
        private bool showSmallImages;
        private bool hasFocus;
        private ImageDrawMode backgroundImageDrawMode;
        private SelectionArea selectionArea;
        private ButtonBarVisualStyleAreas visualStyleAreas;
        private VisualStyle visualStyle = VisualStyle.Standard;
        private OfficeColorScheme officeColorScheme;
        private Color officeCustomColor;
        private VisualStyleManager visualStyleManager;
        private string colorScheme;
        private JanusColorScheme janusColorScheme;
        private ItemAppearance itemAppearance;
        private Point lastMouseLocation;
        private Color blendColor = Color.Empty;
        private ButtonBarStateStyles floatingFormatStyle;
        private ButtonBarFormatStyle groupFormatStyle;
        private ButtonBarFormatStyle groupsBackgroundFormatStyle;
        private ButtonBarStateStyles groupsBackgroundStates;
        private ButtonBarFormatStyle itemFormatStyle;
        private ButtonBarFormatStyle selectedFormatStyle;
        private ButtonBarFormatStyle hotFormatStyle;
        private ButtonBarFormatStyle pressedFormatStyle;
        /// <summary>
        /// Starts at AlphaEmpty rather than an opacity value.
        /// </summary>
        private int alpha = AlphaEmpty;
        private AlphaMode alphaMode = AlphaMode.Opaque;
        private AlphaMode floatingAlphaMode;
        private AlphaMode floatingTransparencyMode;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonBar"/> class.
        /// </summary>
        public ButtonBar()
        {
            // The licence is validated before any other setup, so a failed check stops
            // construction before containers are built.
            this.CheckLicense();
            this.InitContainers();
            this.ResetLocation();
            // Not selectable, so the control itself does not take focus through tabbing.
            this.SetStyle(ControlStyles.Selectable, false);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make all drawing
            // happen in the paint handler into an off-screen buffer, which avoids flicker.
            // ResizeRedraw repaints the whole control on every resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // Marks the control as a container of other controls.
            this.SetStyle(ControlStyles.ContainerControl, true);
        }

        #endregion

        #region License management methods

        internal ButtonBarLicenseProvider.LicenseErrorType GetLicenseErrorType()
        {
            // Uses the licence stored by CheckLicense.
            return this.license.GetErrorType();
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// The null identifier, false IsCollection and null element name present the control to the
        /// layout system as a single object rather than as an element of a collection.
        /// </summary>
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

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Reads the control's state from the reader and then repaints, because loaded values
            // change appearance without triggering a paint.
            this.LoadLayoutFromReader(info);            
            this.Invalidate();
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // The control's own settings are written first; the named layouts follow only when at
            // least one exists, so an empty collection adds no entry.
            this.SaveLayoutToWriter(info);
            if (this.layouts.Count > 0)
            {
                info.AddValue("Save Layouts", this.layouts);
            }
        }
        #endregion

        #region ISupportVisualStyles Members

        string ISupportVisualStyles.ColorScheme
        {
            get
            {
                return this.ColorScheme;
            }
            set
            {
                this.ColorScheme = value;
            }
        }

        Janus.Windows.Common.VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get
            {
                return this.VisualStyleManager;
            }
            set
            {
                this.VisualStyleManager = value;
            }
        }
        #endregion

        #region ApplicationSettings

        /// <summary>
        /// Rebuilds the settings object whenever the stored one was made for a different key. The
        /// comparison ignores case, so changing the key from "Nav" to "nav" keeps the existing
        /// object.
        /// </summary>
        internal JanusApplicationSettings AppSettings
        {
            get
            {
                if (this.applicationSettings == null)
                {
                    this.applicationSettings = new JanusApplicationSettings(this, SettingsKey);
                }
                else if (string.Compare(this.applicationSettings.SettingsKey, SettingsKey, true) != 0)
                {
                    this.applicationSettings = new JanusApplicationSettings(this, SettingsKey);
                }
                return this.applicationSettings;
            }
        }

        #region IPersistComponentSettings Members
        /// <summary>
        /// Does nothing in design mode. During initialization it first captures the current layout
        /// as bytes in DefaultLayoutSettings, then applies any saved per-user layout bytes. With no
        /// saved bytes or a zero-length array, the control keeps its current state.
        /// </summary>
        public void LoadComponentSettings()
        {
            if (DesignMode)
            {
                return;
            }

            //
            // If we're asked to, save the current layout as the 
            // default.
            //
            if (this.isInitialized)
            {
                using (MemoryStream sW = new MemoryStream())
                {
                    this.SaveLayoutFile(sW);
                    byte[] sA = sW.ToArray();
                    this.AppSettings.DefaultLayoutSettings = sA;
                    sW.Close();
                    sW.Dispose();
                }
            }
            // The byte array was produced by SaveComponentSettings through SaveLayoutFile, so it
            // must be read back with the matching LoadLayoutFile.
            byte[] storedSettings = this.AppSettings.LayoutSettings;
            if (storedSettings != null && storedSettings.Length > 0)
            {
                using (MemoryStream stream = new MemoryStream(storedSettings))
                {
                    this.LoadLayoutFile(stream);
                    stream.Close();
                    stream.Dispose();
                }
            }
        }        
        
        /// <summary>
        /// Clears the stored settings through AppSettings.Reset and then runs
        /// LoadComponentSettings, which applies whatever layout bytes the settings object holds
        /// after the reset.
        /// </summary>
        public void ResetComponentSettings()
        {
            if (DesignMode)
            {
                return;
            }

            //
            // Restore to factory setting.
            //
            this.AppSettings.Reset();
            this.LoadComponentSettings();
        }        
        
        /// <summary>
        /// Serializes the current layout to an in-memory stream, stores the bytes as LayoutSettings
        /// and persists them under the current SettingsKey; there is no design-mode check here.
        /// </summary>
        public void SaveComponentSettings()
        {
            // Save settings.
            using (MemoryStream sW = new MemoryStream())
            {
                this.SaveLayoutFile(sW);
                byte[] sA = sW.ToArray();
                this.AppSettings.LayoutSettings = sA;
                this.AppSettings.Save();
                sW.Close();
                sW.Dispose();
            }
        }

        /// <summary>
        /// Only stores the flag; no member shown here reads it.
        /// </summary>
        [DefaultValue(false), Description("Indicates whether the control should automatically persist its application settings properties.")]
        public bool SaveSettings
        {
            get
            {
                return this.saveSettings;
            }
            set
            {
                this.saveSettings = value;
            }
        }
        
        /// <summary>
        /// Resolves the key used by AppSettings. For example, with no key set and Name "buttonBar1"
        /// it returns "buttonBar1". With no key set and an empty Name it returns "". An explicit
        /// key is always returned as it stands.
        /// </summary>
        [Description("Gets or sets the value of the application settings key for the current instance of the control.")]
        public string SettingsKey
        {
            get
            {
                if (this.settingsKey == null || this.settingsKey.Length == 0)
                {
                    if (this.Name != null && this.Name.Length > 0)
                    {
                        return this.Name;
                    }
                }
                if (this.settingsKey == null)
                {
                    return "";
                }
                return this.settingsKey;
            }
            set
            {
                this.settingsKey = value;
            }
        }

        #endregion

        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Exposes the flag that is true between BeginInit and EndInit.
        /// </summary>
        internal bool IsInitializing
        {
            get { return this.isInitialized; }
        }

        void ISupportInitialize.BeginInit()
        {
            // Raising this flag makes the CurrentLayout setter attach a layout without applying
            // it.
            this.isInitialized = true;
        }

        void ISupportInitialize.EndInit()
        {
            if (this.isInitialized)
            {
                // At the end of initialization the collection's default layout is attached in
                // place of any layout set during initialization. OnLayoutLoad is raised even when
                // there is no default layout.
                this.currentLayout = this.layouts.GetDefaultLayout();
                if (this.currentLayout != null)
                {
                    this.currentLayout.AcceptButtonBar(this);
                }
                this.OnLayoutLoad(EventArgs.Empty);
                // The flag is cleared last, so handlers of LayoutLoad still see initialization as
                // running.
                this.isInitialized = false;
            }
        }

        #endregion

        #region Animation
        [Category("Behavior"), DefaultValue(UnfoldEffect.Slide),
        Description("Specifies which effect is used when groups are expanded/collapsed.")]
        public UnfoldEffect UnfoldEffect
        {
            get
            {
                return this.inAndOutEffect;
            }
            set
            {
                this.inAndOutEffect = value;
            }
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Gets the version of the ButtonBar.
        /// </summary>
        /// <returns>A string containing the version of the ButtonBar.</returns>
        public static string GetButtonBarVersion()
        {
            // Turns the assembly's code-base URI into a local file path, because FileVersionInfo
            // needs a path and not a URI. The method returns the file version resource, which can
            // differ from the assembly version.
            string assemblyLocation = new Uri(typeof(ButtonBar).Assembly.EscapedCodeBase).LocalPath;
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(assemblyLocation);
            return fvi.FileVersion;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks if the control is Licensed/shared - call this method once in the constructor of a shareable control.
        /// </summary>
        private void CheckLicense()
        {
            // Only a successful run-time check sets this flag; design-time use validates on every
            // construction.
            if (licencedChecked)    // to reduce CPU hogging
                return;
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                // Holds a lock while the process-wide LicenseManager context is swapped, so that
                // concurrent constructors do not see each other's context.
                lock (typeof(LicenseManager))
                {
                    // The caller's context is saved so the finally block can always restore it,
                    // even when validation throws.
                    LicenseContext savedContext = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new JNSB();
                        LicenseManager.LockContext(ax);
                        this.license = (ButtonBarLicenseProvider.TrialLicense)LicenseManager.Validate(typeof(ButtonBar), this);
                        // The flag is set only when a licence object comes back, so a failed
                        // validation is retried by the next instance.
                        if (this.license != null) licencedChecked = true;
                    }
                    finally
                    {
                        LicenseManager.UnlockContext(ax);
                        LicenseManager.CurrentContext = savedContext;
                    }
                }
            }
            else
            {
                this.license = (ButtonBarLicenseProvider.TrialLicense)LicenseManager.Validate(typeof(ButtonBar), this);
            }
        }

        #endregion


        #region Layout

        /// <summary>
        /// Gets the layouts collection.
        /// </summary>
        /// <value>The layouts collection.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ButtonBarLayoutCollection Layouts
        {
            get { return this.layouts; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
        public ButtonBarLayout CurrentLayout
        {
            get { return this.currentLayout; }
            set
            {
                // The layout must be bound to this control and locked for updates; otherwise an
                // InvalidOperationException is thrown before any state changes.
                if (value != null && value.BindTo != this)
                {
                    throw new InvalidOperationException("Cannot set a layout that belongs to another BBar.");
                }
                if (value != null && !value.LockUpdates)
                {
                    throw new InvalidOperationException("Cannot set an un-safe-locked layout. Set the Locked property of the layout to true before setting it as the CurrentLayout. This will insure that other layouts are not changed as well.");
                }
                if (this.currentLayout != value)
                {
                    // Raises CurrentLayoutChanging with a cancellable argument; if a handler
                    // cancels, the old layout stays attached and nothing is applied.
                    CancelEventArgs args = new CancelEventArgs(false);
                    this.OnCurrentLayoutChanging(args);
                    if (args.Cancel)
                    {
                        return;
                    }
                    if (this.currentLayout != null)
                    {
                        // The previous layout is detached and its accepted flag cleared before the
                        // new layout is attached, so only one layout is accepted at a time.
                        this.currentLayout.AcceptButtonBar(null);
                        this.currentLayout.isAccepted = false;
                    }
                    this.currentLayout = value;
                    if (this.currentLayout != null)
                    {
                        this.currentLayout.AcceptButtonBar(this);
                    }
                    // During initialization the new layout is attached but not applied; EndInit
                    // later replaces it with the collection's default layout.
                    if (this.isInitialized)
                    {
                        return;
                    }
                    this.ActivateAcceptedLayout();
                }
            }
        }

        /// <summary>
        /// Applies the values of currentLayout to the control and records it as acceptedLayout.
        /// CurrentLayoutChanged is raised on every path, including when the layout is cleared.
        /// </summary>
        private void ActivateAcceptedLayout()
        {
            //
            // Accept the current layout
            //
            this.acceptedLayout = this.currentLayout;

            // Configure layout
            ButtonBarLayout layoutToLoad = null;
            if (this.currentLayout != null)
            {
                // Values are read from the CopyStructure result rather than from the stored layout
                // object itself.
                layoutToLoad = this.currentLayout.CopyStructure();
            }

            // No layout, or a layout with an empty LayoutString, is treated alike: an empty reader
            // is loaded to reset the display.
            if (layoutToLoad == null || layoutToLoad.LayoutString == "")
            {
                // without a current layout, to reset the display, clear all features of the button bar.
                this.LoadLayoutFromReader(new JanusLayoutReader());
            }
            else
            {
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(layoutToLoad);
                // Reads the same "Workspace" entry that GetLayout writes, so both sides must keep
                // this key in step.
                PropertyValue pv = reader["Workspace"];
                if (pv != null)
                {
                    pv.DeserializeObject(this);
                }

                // Repainting and LayoutLoad are skipped while initialization is running.
                if (!this.isInitialized)
                {
                    this.Update();
                    this.OnLayoutLoad(EventArgs.Empty);
                }
            }
            this.OnCurrentLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Loads the layout (cannot be an unsafe layout). 
        /// </summary>
        /// <param name="layout">The layout.</param>
        public void LoadLayout(ButtonBarLayout layout)
        {
            // Throws for a null layout and also for one whose LayoutString is empty. Unlike the
            // CurrentLayout setter, this method does not check BindTo and does not change
            // currentLayout or raise any layout events.
            if (layout == null || layout.LayoutString == "")
            {
                throw new ArgumentNullException();
            }
            if (!layout.LockUpdates)
            {
                throw new InvalidOperationException("Cannot load an un-safe-locked layout. Set the Locked property of the layout to true before loading it. This will insure that other layouts are not changed as well.");
            }
            // Deserializes from the CopyStructure result, not from the caller's layout object.
            layout = layout.CopyStructure();
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue pv = reader["Workspace"];
            if (pv != null)
            {
                pv.DeserializeObject(this);
            }
        }

        /// <summary>
        /// Gets a layout that represent the current state of the control.
        /// </summary>
        /// <returns>ButtonBarLayout</returns>
        public ButtonBarLayout GetLayout()
        {
            // Builds a new unbound layout whose data is the workspace writer's output stored under
            // "Workspace", the key that LoadLayout and ActivateAcceptedLayout read back.
            ButtonBarLayout ws = new ButtonBarLayout();
            JanusLayoutWriter barWriter = new JanusLayoutWriter();
            this.SaveWorkspaceToWriter(barWriter);
            JanusLayoutWriter.StoreInLayout("Workspace", barWriter, ws);

            return ws;
        }
        #endregion

        /// <summary>
        /// Writes each setting only when it differs from its default. For example, Vertical
        /// orientation writes nothing and any other orientation writes an "Orientation" entry. The
        /// output therefore lists only what was changed, and the key strings here must match those
        /// the matching reader expects.
        /// </summary>
        private void SaveLayoutToWriter(JanusLayoutWriter writer)
        {
            if (this.VisualStyleAreas.ShouldSerialize())
            {
                writer.AddValue("VisualStylesAreas", this.VisualStyleAreas);
            }
            // BackColor is compared against SystemColors.Control as its default.
            if (this.BackColor != SystemColors.Control)
            {
                writer.AddValue("BackColor", this.BackColor);
            }
            if (this.ShouldSerializeBlendColor())
            {
                writer.AddValue("BlendColor", this.blendColor);
            }
            if (this.ShouldSerializeDropLineColor())
            {
                writer.AddValue("DropLineColor", this.dropLineColor);
            }
            if (this.ShouldSerializeFlatBorderColor())
            {
                writer.AddValue("FlatBorderColor", this.flatBorderColor);
            }
            if (this.floatingFormatStyle.ShouldSerialize())
            {
                writer.AddValue("DefaultFormatStyleNormal", this.floatingFormatStyle);
            }
            if (this.groupsBackgroundStates.ShouldSerialize())
            {
                writer.AddValue("GroupsNormalStyle", this.groupsBackgroundStates);
            }
            if (this.ShouldSerializeGroupsBackgroundFormatStyle())
            {
                writer.AddValue("GroupsNormalStyleBackgroundFormatStyle", this.groupsBackgroundFormatStyle);
            }
            if (this.ShouldSerializeLargeImageSize())
            {
                writer.AddValue("LargeImageSize", this.largeImageSize);
            }
            if (this.ShouldSerializeSmallImageSize())
            {
                writer.AddValue("SmallImageSize", this.smallImageSize);
            }
            // Boolean settings whose default is true are written only when false, and
            // ShowSmallImages, whose default is false, only when true.
            if (!this.applyDropLineAlpha)
            {
                writer.AddValue("ApplyDropLineAlpha", this.applyDropLineAlpha);
            }
            if (this.alpha != 255)
            {
                writer.AddValue("Alpha", this.alpha);
            }
            if (this.alphaMode != AlphaMode.Opaque)
            {
                writer.AddValue("AlphaMode", this.alphaMode);
            }
            if (this.floatingAlphaMode != AlphaMode.None)
            {
                writer.AddValue("FloatingAlphaMode", this.floatingAlphaMode);
            }
            if (this.BackgroundImage != null)
            {
                writer.AddValue("DefaultFormatStyleNormalBackgroundImage", this.BackgroundImage);
            }
            if (this.backgroundImageDrawMode != ImageDrawMode.Stretched)
            {
                writer.AddValue("DefaultFormatStyleNormalBackgroundImageDrawMode", this.backgroundImageDrawMode);
            }
            if (this.borderStyle != BorderStyle.Light3D)
            {
                writer.AddValue("BorderStyle", this.borderStyle);
            }
            if (this.blendFactor != 0f)
            {
                writer.AddValue("BlendFactor", this.blendFactor);
            }
            if (this.collapseEffect != -1)
            {
                writer.AddValue("CollapseEffect", this.collapseEffect);
            }
            if (this.collapseEffectCaption.Length > 0)
            {
                writer.AddValue("CollapseEffectCaption", this.collapseEffectCaption);
            }
            if (this.expandEffect != -1)
            {
                writer.AddValue("ExpandEffect", this.expandEffect);
            }
            if (this.expandEffectCaption.Length > 0)
            {
                writer.AddValue("ExpandEffectCaption", this.expandEffectCaption);
            }
            if (this.hoverEffect != -1)
            {
                writer.AddValue(global::a.tz("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒼᓖᓊᓕᓕᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), this.hoverEffect);
            }
            if (this.hoverEffectCaption.Length > 0)
            {
                writer.AddValue(global::a.tz("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒼᓖᓊᓕᓕᒲᓖᓊᓐᓎᒴᓎᓢ"), this.hoverEffectCaption);
            }
            if (this.customGroupHeaderTransparency.HasValue)
            {
                writer.AddValue("CustomGroupHeaderOpacity", this.customGroupHeaderTransparency.Value);
            }
            if (!this.drawCustomHeaderTransparent)
            {
                writer.AddValue("DrawCustomHeaderTransparent", this.drawCustomHeaderTransparent);
            }
            if (this.DragMode != DragMode.Automatic)
            {
                writer.AddValue("DragMode", this.dragMode);
            }
            if (this.dragStyle != DragStyle.DropLine)
            {
                writer.AddValue("DragStyle", this.dragStyle);
            }
            // Compares the font by reference against Control.DefaultFont, so an equal font held in
            // a different instance is still written.
            if (this.Font != Control.DefaultFont)
            {
                writer.AddValue("Font", this.Font);
            }
            if (this.floatingTransparencyMode != AlphaMode.None)
            {
                writer.AddValue("FloatingTransparencyMode", this.floatingTransparencyMode);
            }
            if (this.groupAppearance != GroupAppearance.Light3D)
            {
                writer.AddValue("GroupAppearance", this.groupAppearance);
            }
            // The group collection is written only when it holds at least one group.
            if (this.groups.Count > 0)
            {
                writer.AddValue("Groups", this.groups);
            }
            if (!this.isContainerScrollbar)
            {
                writer.AddValue("IsContainerScrollbar", this.isContainerScrollbar);
            }
            if (this.itemAppearance != ItemAppearance.PopUp)
            {
                writer.AddValue("ItemAppearance", this.itemAppearance);
            }
            if (!this.isHoverTimer)
            {
                writer.AddValue("IsHoverTimer", this.isHoverTimer);
            }
            if (this.orientation != ButtonBarOrientation.Vertical)
            {
                writer.AddValue("Orientation", this.orientation);
            }
            if (this.ownerDrawnArea != OwnerDrawnArea.None)
            {
                writer.AddValue("OwnerDrawnArea", this.ownerDrawnArea);
            }
            if (this.scrollLocation != ScrollLocation.GroupsLevel)
            {
                writer.AddValue("ScrollLocation", this.scrollLocation);
            }
            if (this.selectionArea != SelectionArea.FullItem)
            {
                writer.AddValue("SelectionArea", this.selectionArea);
            }
            if (this.showSmallImages)
            {
                writer.AddValue("ShowSmallImages", this.showSmallImages);
            }
            if (!this.showToolTips)
            {
                writer.AddValue("ShowToolTips", this.showToolTips);
            }
            if (this.themedAreas != ThemedArea.All)
            {
                writer.AddValue("UseThemes", this.themedAreas);
            }
            if (this.visualStyle != VisualStyle.Standard)
            {
                writer.AddValue("VisualStyle", this.visualStyle);
            }
            if (this.officeColorScheme != OfficeColorScheme.Default)
            {
                writer.AddValue("OfficeColorScheme", this.officeColorScheme);
            }
            if (this.ShouldSerializeOfficeCustomColor())
            {
                writer.AddValue("OfficeCustomColor", this.officeCustomColor);
            }
        } 
 
        /// <summary>
        /// Resets the style before reading it, so any property missing under the key ends up at its
        /// default rather than keeping its previous value.
        /// </summary>
        private void LoadLayoutFromReader(JanusLayoutReader reader, string key, ButtonBarFormatStyle style)
        {
            style.Reset();
            reader.DeserializeObject(key, style);
        }
    }
}
