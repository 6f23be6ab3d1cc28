/*
 * Holds the navigation bar's settings and its tree of named layouts. It can turn the bar's
 * settings into a layout, find a layout by key, apply one, or make one the current layout.
 * GetLayout runs WriteLayout, which records only settings that differ from their defaults, and
 * stores the result under one fixed resource-string key. ApplyCurrentLayout and LoadLayout look up
 * that same key and deserialize the stored value back onto the bar. Setting CurrentLayout checks
 * that the layout belongs to this bar, raises a cancelable changing event, moves ownership from
 * the old layout to the new one, and then applies it unless initialization is still in progress.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Resources;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using JNSD = Janus.Windows.ExplorerBar.JNSD;
using JNSQ = Janus.Windows.ExplorerBar.JNSQ;

namespace Janus.Windows.ExplorerBar
{
    [Designer(typeof(Janus.Windows.ExplorerBar.Design.ExplorerBarDesigner))]
    [LicenseProvider(typeof(ExplorerBarLicenseProvider))]
    [DefaultEvent("ItemClick")]
    [DefaultProperty("Groups")]
    public partial class ExplorerBar : Control, JNSD, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, System.Configuration.IPersistComponentSettings
    {
        #region Constants

        /// <summary>
        /// Matches the initial value of the alpha field, and WriteLayout skips alpha while it still
        /// equals -1, so this value means no alpha has been set.
        /// </summary>
        public const int AlphaEmpty = -1;

        #endregion

        #region Private members

        private IContainer components;
        internal IControlStyleOwner islandsStyle;
        private ExplorerBarLicenseProvider.ExplorerBarLicense licenseProvider;
        private VisualStyleColors settingsPersister;
        private VisualStyleColors controlPersister;
        private VisualStyleColors layoutPersister;
        private VisualStyleColors optionsPersister;
        private ItemsContainerControl islandsContainer;
        private int optionsGroup;

        private ExplorerBarLayoutCollection layouts;
        private ExplorerBarLayout currentLayout;
        private ExplorerBarLayout ancestorLayout;
        private bool beginInitCalled;
        private ExplorerBarFormatStyle backgroundItemStyle;
        private ExplorerBarFormatStyle groupHeaderStyle;
        private ExplorerBarFormatStyle groupBackgroundStyle;
        private ExplorerBarFormatStyle groupCaptionStyle;
        private ExplorerBarFormatStyle itemStyle;
        private ExplorerBarFormatStyle itemCustomGroupStyle;
        private ExplorerBarFormatStyle itemSubItemStyle;
        private ExplorerBarFormatStyle itemHotStyle;
        private ExplorerBarStateStyles itemStateStyles;
        private ExplorerBarStateStyles itemCustomGroupStateStyles;
        private ExplorerBarStateStyles itemSubItemStateStyles;
        private JanusApplicationSettings customCaptionImages;
        private bool useAppStyling;
        private string layoutSchemaVersion;
        /// <summary>
        /// Static, so all instances of the bar share one flag.
        /// </summary>
        private static bool IMAGES_LOADED;
        private bool visualStyling;
        private ExplorerBarVisualStyleAreas visualStyleAreas;
        private HeaderRoundCorners groupHeaderRoundCorners;
        private bool doubleBuffering;
        private bool drawingChanged;
        private Office2007ColorScheme office2007ColorScheme;
        private Color alphaBlendColor;
        private VisualStyleManager visualStyleManager;
        private VisualStyleManager rebarVisualStyleManager;
        private string currentTheme;
        private JanusColorScheme colorSchemeAuto;
        private BorderStyle borderStyle;
        private ExplorerBarGroupCollection groups;
        private float transparentBackgroundBlend;
        internal bool isDesignMode;
        private bool drawOptimized;
        private ImageDrawMode watermarkDrawMode;
        private ExplorerBarWatermarkImage watermarkImage;
        private ImageList images;
        private ExplorerBarItem activeItem;
        private ExplorerBarGroup activeGroup;
        private ExplorerBarItem hotItem;
        private bool isHotGroupHeader;
        private bool isActiveGroupHeader;
        private bool? useCompatibleTextRendering;
        private bool useAlphaBackgroundImage;
        private Form parentForm;
        private int activationCounter;
        private bool isMessageFilterAdded;
        private bool isMouseInside;
        private VerticalScrollBar verticalScrollBar;
        private int scrollWheelChange;
        internal JNSQ currentVisualStyleManager;
        private bool useCustomActiveGroup;
        private bool usingHotItemUI;
        private Effect backEffect;

        private OwnerDrawnArea hotArea;
        private bool isScrollUpHot;
        private bool isScrollDownHot;
        private bool scrollUpThroughHotItem;
        private ExplorerBarGroup unfoldingGroup;
        private ExplorerBarItem unfoldingItem;
        private ExplorerBarGroup unfoldingSubGroup;
        private ExplorerBarItem unfoldingSubItem;
        private Cursor currentCursor;
        private ToolTip cachedToolTip;
        private AlphaMode backColorAlphaMode;
        private AlphaMode foreColorAlphaMode;

        private VisualStyle visualStyle = VisualStyle.Standard;
        private Rectangle contentBounds = Rectangle.Empty;
        private Color blendColor = Color.Empty;
        private Color flatBorderColor = Color.Empty;
        private int scrollTimerInterval = 30;
        private Size imageSize = Size.Empty;
        private int columnSeparation = 10;
        /// <summary>
        /// The -1 initial values of groupSeparation and the three margins act as an "unset" marker:
        /// WriteLayout writes each of them only when it is not -1.
        /// </summary>
        private int groupSeparation = -1;
        private int leftMargin = -1;
        private int rightMargin = -1;
        private int topMargin = -1;
        private bool useMnemonic = true;
        private int columns = 1;
        private BackgroundThemeStyle backgroundThemeStyle = BackgroundThemeStyle.ControlBackground;
        private int animationSpeed = 50;
        private bool showGroupBorder = true;
        private int defaultItemImageIndex = -1;
        private string defaultItemImageKey = "";
        private int defaultGroupImageIndex = -1;
        private string defaultGroupImageKey = "";
        private ForegroundThemeStyle foregroundThemeStyle = ForegroundThemeStyle.None;
        private ThemedArea themedAreas = ThemedArea.All;
        private bool animateExpand = true;
        private bool showToolTips = true;
        private int lastMouseX = -1;
        private int lastMouseY = -1;
        /// <summary>
        /// Starts at AlphaEmpty, and alphaMode starts at Opaque; WriteLayout
        /// treats both as defaults and leaves them out.
        /// </summary>
        private int alpha = AlphaEmpty;
        private AlphaMode alphaMode = AlphaMode.Opaque;
        #endregion

        /// <summary>
        /// Runs InitializeComponent first, then sets the control styles, and calls InitClass and
        /// LoadImages only after that. The styles make the control non-selectable, make it repaint
        /// on resize, and have it paint itself through optimized double buffering with all painting
        /// in WM_PAINT.
        /// </summary>
        public ExplorerBar()
        {
            InitializeComponent();

            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ContainerControl, true);

            InitClass();
            LoadImages();
        }

        #region Layouts

        /// <summary>
        /// Content serialization makes the designer write the collection's items instead of
        /// replacing the collection, and Browsable(false) hides it from the property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ExplorerBarLayoutCollection Layouts
        {
            get { return layouts; }
        }

        /// <summary>
        /// Searches the whole layout tree, including nested child layouts, and returns null when no
        /// key matches.
        /// </summary>
        public ExplorerBarLayout FindLayout(string key)
        {
            return FindLayout(Layouts, key);
        }

        /// <summary>
        /// Searches depth-first and checks each layout before its children, so the first match in
        /// that order wins when keys repeat. For example, with a layout "Main" that has a child
        /// "compact", searching for "COMPACT" fails on Main, recurses into Main's ChildLayouts and
        /// returns compact. An empty collection returns null at once.
        /// </summary>
        private ExplorerBarLayout FindLayout(ExplorerBarLayoutCollection layoutCollection, string key)
        {
            foreach (ExplorerBarLayout layout in layoutCollection)
            {
                // The comparison ignores case and uses the invariant culture, so the result does
                // not change with the user's locale.
                if (string.Compare(layout.Key, key, true, CultureInfo.InvariantCulture) == 0)
                {
                    return layout;
                }
                // A null result from the recursive call only means the branch had no match, and
                // the loop goes on to the next sibling.
                ExplorerBarLayout childLayout = FindLayout(layout.ChildLayouts, key);
                if (childLayout != null)
                {
                    return childLayout;
                }
            }
            return null;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        public ExplorerBarLayout CurrentLayout
        {
            get { return currentLayout; }
            set
            {
                // Both checks run before anything changes. Null is allowed and clears the current
                // layout, but a layout owned by another bar, or one that cannot be loaded, throws
                // InvalidOperationException.
                if (value != null && value.GetOwner() != this)
                {
                    throw new InvalidOperationException(ResourceStrings.Decode("ᒽᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓖᓞᓜᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"));
                }
                if (value != null && !value.IsIncrement())
                {
                    throw new InvalidOperationException(ResourceStrings.Decode("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
                }
                // Assigning the layout that is already current does nothing, so no events are
                // raised and the layout is not applied again.
                if (currentLayout != value)
                {
                    // The changing event comes first, before any state changes. A handler that
                    // sets Cancel leaves the old layout attached and current.
                    CancelEventArgs e = new CancelEventArgs(false);
                    OnCurrentLayoutChanging(e);
                    if (e.Cancel)
                    {
                        return;
                    }
                    // The old layout is detached and its isCurrent flag cleared before the new one
                    // is attached, so only one layout points back at this bar.
                    if (currentLayout != null)
                    {
                        currentLayout.Owner = null;
                        currentLayout.isCurrentLayout = false;
                    }
                    currentLayout = value;
                    if (currentLayout != null)
                    {
                        currentLayout.Owner = this;
                    }
                    // During initialization the new layout is only stored and not applied, so its
                    // settings are not pushed onto a bar that is only partly set up.
                    if (beginInitCalled)
                    {
                        return;
                    }
                    ApplyCurrentLayout();
                }
            }
        }

        /// <summary>
        /// ancestorLayout records the layout that was selected, before GetStandaloneLayout turns it
        /// into the layout actually read. A null current layout, or one with an empty LayoutString,
        /// sends a fresh reader with nothing loaded to ReadLayout. Either way,
        /// OnCurrentLayoutChanged is raised at the end.
        /// </summary>
        private void ApplyCurrentLayout()
        {
            ancestorLayout = currentLayout;
            ExplorerBarLayout layout = null;
            if (currentLayout != null)
            {
                layout = currentLayout.ConvertToStandAlone();
            }
            if (layout == null || layout.LayoutString == "")
            {
                InitializeFromLayoutReader(new JanusLayoutReader());
            }
            else
            {
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
                // This is the same key GetLayout stores under. When the key is absent, nothing is
                // deserialized and the bar keeps its present settings.
                PropertyValue value = reader[ResourceStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ")];
                if (value != null)
                {
                    value.DeserializeObject(this);
                }
                // The repaint and the LayoutLoad event are skipped while initialization is in
                // progress.
                if (!beginInitCalled)
                {
                    Update();
                    OnLayoutLoad(EventArgs.Empty);
                }
            }
            OnCurrentLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Unlike setting CurrentLayout, this applies the layout's settings without making it
        /// current. It raises no changing, changed or load events and does not call Update. A null
        /// layout and a layout with an empty LayoutString both throw ArgumentNullException.
        /// </summary>
        public void LoadLayout(ExplorerBarLayout layout)
        {
            if (layout == null || layout.LayoutString == "")
            {
                throw new ArgumentNullException();
            }
            if (!layout.IsIncrement())
            {
                throw new InvalidOperationException(ResourceStrings.Decode("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
            }
            // The standalone form is what gets read, not the layout object that was passed in.
            layout = layout.ConvertToStandAlone();
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue value = reader[ResourceStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ")];
            if (value != null)
            {
                value.DeserializeObject(this);
            }
        }

        /// <summary>
        /// Builds a new, detached layout from the bar's present settings. Because WriteLayout
        /// leaves out default values, a bar still at its defaults produces a layout holding little
        /// more than the stored groups. The result can be passed back to LoadLayout to restore the
        /// same settings.
        /// </summary>
        public ExplorerBarLayout GetLayout()
        {
            ExplorerBarLayout layout = new ExplorerBarLayout();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            WriteLayout(writer);
            // Everything WriteLayout recorded is kept under a single key, which ApplyCurrentLayout
            // and LoadLayout later read back with DeserializeObject.
            JanusLayoutWriter.StoreInLayout(ResourceStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ"), writer, layout);
            return layout;
        }

        /// <summary>
        /// Each value is written only when it differs from its default. The defaults are checked
        /// through ShouldSerialize methods or by comparing with the field's initial value: Opaque
        /// for alphaMode, 1 for columns, 10 for columnSeparation, and -1 for margins and image
        /// indexes. Empty image keys and an empty group collection are left out too. Transient
        /// state such as the hot or active item is never written.
        /// </summary>
        private void WriteLayout(JanusLayoutWriter writer)
        {
            if (ShouldSerializeBackColor())
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), BackColor);
            }
            if (ShouldSerializeBlendColor())
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), blendColor);
            }
            if (ShouldSerializeFlatBorderColor())
            {
                writer.AddValue(ResourceStrings.Decode("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), flatBorderColor);
            }
            if (itemSubItemStateStyles.ShouldSerialize())
            {
                writer.AddValue(ResourceStrings.Decode("ᒼᓙᓎᓌᓒᓊᓕᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), itemSubItemStateStyles);
            }
            if (itemCustomGroupStateStyles.ShouldSerialize())
            {
                writer.AddValue(ResourceStrings.Decode("ᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), itemCustomGroupStateStyles);
            }
            if (itemStateStyles.ShouldSerialize())
            {
                writer.AddValue(ResourceStrings.Decode("ᒲᓝᓎᓖᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), itemStateStyles);
            }
            if (ShouldSerializeBackgroundFormatStyle())
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), backgroundItemStyle);
            }
            if (VisualStyleAreas.ShouldSerialize)
            {
                writer.AddValue(ResourceStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), visualStyleAreas);
            }
            // visualStyle starts as Standard, so it is written only after it has been changed.
            if (visualStyle != VisualStyle.Standard)
            {
                writer.AddValue(ResourceStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), visualStyle);
            }
            if (alpha != AlphaEmpty)
            {
                writer.AddValue(ResourceStrings.Decode("ᒪᓕᓙᓑᓊ"), alpha);
            }
            if (alphaMode != AlphaMode.Opaque)
            {
                writer.AddValue(ResourceStrings.Decode("ᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), alphaMode);
            }
            if (BackColorAlphaMode != AlphaMode.Empty)
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), BackColorAlphaMode);
            }
            if (BackgroundImage != null)
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), BackgroundImage);
            }
            if (watermarkDrawMode != ImageDrawMode.Stretched)
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), watermarkDrawMode);
            }
            if (borderStyle != BorderStyle.SunkenLight3D)
            {
                writer.AddValue(ResourceStrings.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), borderStyle);
            }
            if (Columns != 1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒬᓘᓕᓞᓖᓗᓜ"), columns);
            }
            if (DefaultBlend != 0f)
            {
                writer.AddValue(ResourceStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), transparentBackgroundBlend);
            }
            if (defaultGroupImageIndex != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), defaultGroupImageIndex);
            }
            if (defaultGroupImageKey.Length > 0)
            {
                writer.AddValue(ResourceStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒴᓎᓢ"), defaultGroupImageKey);
            }
            if (defaultItemImageIndex != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), defaultItemImageIndex);
            }
            if (defaultItemImageKey.Length > 0)
            {
                writer.AddValue(ResourceStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒴᓎᓢ"), defaultItemImageKey);
            }
            if (backEffect != Effect.None)
            {
                writer.AddValue(ResourceStrings.Decode("ᒮᓏᓏᓎᓌᓝ"), backEffect);
            }
            if (ForeColor != Control.DefaultForeColor)
            {
                writer.AddValue(ResourceStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), ForeColor);
            }
            if (ForeColorAlphaMode != AlphaMode.Empty)
            {
                writer.AddValue(ResourceStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), foreColorAlphaMode);
            }
            if (groups.Count > 0)
            {
                writer.AddValue(ResourceStrings.Decode("ᒰᓛᓘᓞᓙᓜ"), groups);
            }
            if (groupSeparation != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒰᓛᓘᓞᓙᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), groupSeparation);
            }
            if (imageSize != Size.Empty)
            {
                writer.AddValue(ResourceStrings.Decode("ᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), imageSize);
            }
            if (hotArea != OwnerDrawnArea.None)
            {
                writer.AddValue(ResourceStrings.Decode("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), hotArea);
            }
            if (rightMargin != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒻᓒᓐᓑᓝᒶᓊᓛᓐᓒᓗ"), rightMargin);
            }
            if (leftMargin != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), leftMargin);
            }
            if (topMargin != -1)
            {
                writer.AddValue(ResourceStrings.Decode("ᒽᓘᓙᒶᓊᓛᓐᓒᓗ"), topMargin);
            }
            if (ScrollBarStyle.ShouldSerialize())
            {
                writer.AddValue(ResourceStrings.Decode("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), ScrollBarStyle);
            }
            // Boolean settings whose default is true are written only when false, and
            // doubleBuffering, which starts false, only when true, so only the non-default value
            // ever appears.
            if (!showGroupBorder)
            {
                writer.AddValue(ResourceStrings.Decode("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒫᓘᓛᓍᓎᓛ"), showGroupBorder);
            }
            if (!showToolTips)
            {
                writer.AddValue(ResourceStrings.Decode("ᒼᓑᓘᓠᒽᓘᓘᓕᒽᓒᓙᓜ"), showToolTips);
            }
            if (themedAreas != ThemedArea.All)
            {
                writer.AddValue(ResourceStrings.Decode("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), themedAreas);
            }
            if (verticalScrollBar != VerticalScrollBar.Automatic)
            {
                writer.AddValue(ResourceStrings.Decode("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), verticalScrollBar);
            }
            if (columnSeparation != 10)
            {
                writer.AddValue(ResourceStrings.Decode("ᒬᓘᓕᓞᓖᓗᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), columnSeparation);
            }
            if (ShouldSerializeWatermarkImage())
            {
                writer.AddValue(ResourceStrings.Decode("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), watermarkImage);
            }
            if (!useMnemonic)
            {
                writer.AddValue(ResourceStrings.Decode("ᒾᓜᓎᒶᓗᓎᓖᓘᓗᓒᓌ"), useMnemonic);
            }
            if (doubleBuffering)
            {
                writer.AddValue(ResourceStrings.Decode("ᒼᓑᓘᓠᒯᓘᓌᓞᓜᒻᓎᓌᓝᓊᓗᓐᓕᓎ"), doubleBuffering);
            }
            // The nullable value is written whenever it has been set, even to false. Only null,
            // meaning not set, is left out.
            if (useCompatibleTextRendering.HasValue)
            {
                writer.AddValue(ResourceStrings.Decode("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), useCompatibleTextRendering);
            }
        }

        /// <summary>
        /// The order is reset first, then deserialize under propertyName. Reversing the two calls
        /// would wipe out the values just read from the reader.
        /// </summary>
        private void ReadFormatStyle(JanusLayoutReader reader, string propertyName, ExplorerBarFormatStyle formatStyle)
        {
            formatStyle.Reset();
            reader.DeserializeObject(propertyName, formatStyle);
        }

        #endregion
    }
}
