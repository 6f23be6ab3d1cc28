/*
 * Holds the state of a custom-painted side bar control and manages its named layouts, which form
 * trees of layout objects that can be searched by key. Setting CurrentLayout first validates the
 * layout and raises a cancelable changing event. It then moves ownership from the old layout to
 * the new one and, unless a load is already in progress, applies it through ApplyCurrentLayout.
 * ApplyCurrentLayout deserializes the stored settings back into this control and raises the load
 * and changed events. GetLayout runs the reverse path: WriteLayout records every setting that
 * differs from its default, and the result is stored in a new layout under the same name the
 * readers look up. The isLoadingLayout flag is shared state that suppresses applying, repainting
 * and the load event while it is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
    #region ExplorerBar 

    [LicenseProvider(typeof(ExplorerBarLicenseProvider))]
	[Designer("Janus.Windows.ExplorerBar.Design.ExplorerBarDesigner, Janus.Windows.ExplorerBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	[DefaultEvent("ItemClick")]
	[DefaultProperty("Groups")]
	public partial class ExplorerBar : Control, IExplorerBarControl, ISupportInitialize, IVisualStyleManagerListener,
		Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, System.Configuration.IPersistComponentSettings
	{
        /// <summary>
        /// Value -1 for alpha, matching the alpha field's initial value and the check in
        /// WriteLayout that skips alpha while it equals -1.
        /// </summary>
        public const int AlphaEmpty = -1;

		#region Fields

		private System.ComponentModel.IContainer components;
		internal ExplorerBarPaintState save;
		private ExplorerBarLicenseProvider.LicenseInfo license;
		private ExplorerBarTimer down;
		private ExplorerBarTimer mouseOver;
		private ExplorerBarTimer cancalPopupTimer;
		private ExplorerBarTimer pinOutPopupTimer;
		private ExplorerBarTimer pinInPopupTimer;
		private ExplorerBarTimer popupTimer;
		private ExplorerBarPopup popupGroup;
		private int popupGroupLeft;
		/// <summary>
		/// Top level of the layout tree; each layout may hold ChildLayouts, which FindLayout
		/// searches recursively.
		/// </summary>
		private ExplorerBarLayoutCollection layouts;
		/// <summary>
		/// The active layout; the CurrentLayout setter binds it to this control through
		/// SetExplorerBar and unbinds the previous one.
		/// </summary>
		private ExplorerBarLayout currentLayout;
		/// <summary>
		/// Set to the current layout at the start of every ApplyCurrentLayout call, including when
		/// that layout is null.
		/// </summary>
		private ExplorerBarLayout lastLayout;
		/// <summary>
		/// While true, the CurrentLayout setter swaps the layout without applying it or raising the
		/// changed event, and ApplyCurrentLayout skips Update and the load event.
		/// </summary>
		private bool isLoadingLayout = false;
		private ExplorerBarFormatStyle backgroundStyle;
		private ExplorerBarFormatStyle groupStyle;
		private ExplorerBarFormatStyle groupItemStyle;
		private ExplorerBarFormatStyle clientAreaStyle;
		private ExplorerBarFormatStyle itemStyle;
		private ExplorerBarFormatStyle customStyle1;
		private ExplorerBarFormatStyle customStyle2;
		private ExplorerBarFormatStyle customStyle3;
		private ExplorerBarStateStyles HoverStyles;
		private ExplorerBarStateStyles NormalStyles;
		private ExplorerBarStateStyles SpecialGroupStyles;
		private Janus.Windows.Common.JanusApplicationSettings applicationSettings = null;
		private bool DoNotCreateApplicationSettings = false;
		private string persistKey = null;

		private static bool appSettingsChecked;
		private bool selectable = false;
		
		private ExplorerBarVisualStyleAreas visualStyleAreas;
		private HeaderRoundCorners headerRoundCorners;

		private bool lockUpdate = false;

		private bool loaded;

		private OfficeColorScheme officeColorScheme;
		private Color officeCustomColor;
		private OfficeScrollBarStyle officeScrollBarStyle;

		private ExplorerBarRenderer require;
		private ExplorerBarScroller stop;
		private ExplorerBarDragHelper suspend;
		private VisualStyleManager vsm;
		private string uiCulture = null;
		private Janus.Windows.Common.JanusColorScheme colorScheme;
		private VisualStyle visualStyle = VisualStyle.Standard;

		private Rectangle contentPadding = Rectangle.Empty;
		
		private Color blendColor = Color.Empty;

		private Color flatBorderColor = Color.Empty;

		private BorderStyle borderStyle;

		private ExplorerBarGroupCollection groups = null;

		private float defaultBlend;
		private int groupSpacing = 30;
		internal bool hotTracking = false;
		private bool thickLines = false;
		private ImageDrawMode backgroundImageDrawMode;
		private ExplorerBarWatermarkImage watermarkImage;
		private ImageList imageList;
		private ExplorerBarItem hoveredItem;
		private ExplorerBarGroup popupGroupObject;
		private ExplorerBarItem popupItemObject;
		private bool itemsSelectable;
		private Size imageSize = Size.Empty;
		/// <summary>
		/// WriteLayout treats 10 as this margin's default and stores it only when it differs from
		/// 10.
		/// </summary>
		private int itemBottomMargin = 10;
		/// <summary>
		/// These four margins use -1 as their unset value; WriteLayout stores each one only when it
		/// differs from -1.
		/// </summary>
		private int imageLeftMargin = -1;
		private int imageTopMargin = -1;
		private int imageRightMargin = -1;
		private int imageBottomMargin = -1;
		private bool designSelectable = true;
		/// <summary>
		/// Nullable so an unset value is told apart from an explicit false; WriteLayout stores it
		/// whenever it has a value, true or false.
		/// </summary>
		private System.Nullable<bool> autoPersistSettings = null;
		private bool isSettingsLoaded = false;
		private System.Windows.Forms.AccessibleObject exBarAccessibleObj;
		private System.Windows.Forms.Form parentForm;
        private int lastOffsetY;
        private bool isFormClosing = false;
		/// <summary>
		/// WriteLayout stores the column count only when it differs from 1.
		/// </summary>
		private int columns = 1;
		private bool isDisposed = false;
        private VerticalScrollBar verticalScrollBar;
        private int offsetY = 0;
		private BackgroundThemeStyle backgroundThemeStyle = BackgroundThemeStyle.ControlBackground;
        internal ExplorerBarScrollBarPainter verticalDrawBar;
		bool gradientScrollPaint;
		private bool allowDrop;
		private int expandableHeaderHeight = 50;
		private bool showCaptions = true;
		private Effect groupsScrollEffect;
		/// <summary>
		/// An index of -1 and an empty key mean no default image; WriteLayout stores each of these
		/// four fields only when it differs from that value.
		/// </summary>
		private int defaultItemImageIndex = -1;
		private string defaultItemImageKey = "";
		private int defaultGroupImageIndex = -1;
		private string defaultGroupImageKey = "";
		private ForegroundThemeStyle foregroundThemeStyle = ForegroundThemeStyle.None;
		private OwnerDrawnArea drawnArea;
		private ThemedArea themedAreas = ThemedArea.All;
		private bool isScrolling;
		private bool isScrollable;
		private bool hScrollable;
        private bool isInBackgroundMode = true;
        private ExplorerBarGroup _MousePressGroup;
        private ExplorerBarItem _MousePressItem;
        private ExplorerBarGroup _MouseOverGroup;
        private ExplorerBarItem _MouseOverItem;
        private System.Windows.Forms.Cursor cursor = null;
        private bool showToolTips = true;
        private ToolTip toolTip;
		private int hotGroupIndex = -1;
		private int hotGroupItemIndex = -1;
		private int alpha = -1;
        private AlphaMode alphaMode = AlphaMode.Opaque;
        private AlphaMode backColorAlphaMode;
        private AlphaMode foreColorAlphaMode;

		#endregion

        /// <summary>
        /// Sets the control styles first, then initializes the format styles and the defaults.
        /// </summary>
        public ExplorerBar()
        {
            InitializeComponent();
            // With Selectable off, the control does not take keyboard focus.
            SetStyle(ControlStyles.Selectable, false);
            // Repaints the whole control whenever it is resized, not just the newly exposed area.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Together with the next two styles, the control draws everything itself in its paint
            // handler, skips the separate background erase and draws through an off-screen buffer,
            // which avoids flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ContainerControl, true);
            InitializeFormatStyles();
            InitializeDefaults();
        }

		#region Layouts

        /// <summary>
        /// Content serialization makes the designer write out the layouts inside the collection;
        /// the property is read-only and hidden from the property grid.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ExplorerBarLayoutCollection Layouts
        {
            get { return layouts; }
        }

        /// <summary>
        /// Searches the whole layout tree, children included, and returns the first layout whose
        /// key matches case-insensitively, or null when none does.
        /// </summary>
        public ExplorerBarLayout FindLayout(string key)
        {
            return FindLayout(Layouts, key);
        }

        /// <summary>
        /// Depth-first and pre-order: each layout is compared before its children, and a layout's
        /// whole subtree is searched before its next sibling. With top-level layouts A (child B)
        /// and C, a search for "c" tests A, then B, then C. Duplicate keys resolve to the first one
        /// reached in this order.
        /// </summary>
        private ExplorerBarLayout FindLayout(ExplorerBarLayoutCollection collection, string key)
        {
            foreach (ExplorerBarLayout layout in collection)
            {
                // Case-insensitive comparison under the invariant culture, so "Main" and "MAIN"
                // match whatever the current culture is. A null key matches only a layout whose
                // Key is also null, since string.Compare treats two nulls as equal.
                if (string.Compare(layout.Key, key, true, CultureInfo.InvariantCulture) == 0)
                    return layout;

                ExplorerBarLayout childLayout = FindLayout(layout.ChildLayouts, key);
                if (childLayout != null)
                    return childLayout;
            }
            // Reached when nothing in this collection or its descendants matches, including when
            // the collection is empty.
            return null;
        }

        /// <summary>
        /// Hidden from designer serialization, so the active layout is never written into
        /// designer-generated code.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue((string)null)]
        public ExplorerBarLayout CurrentLayout
        {
            get { return currentLayout; }
            set
            {
                // These checks run before the equality test, so even reassigning the same layout
                // must pass them. A non-null layout must already report this control through
                // GetExplorerBar.
                if (value != null && value.GetExplorerBar() != this)
                    throw new InvalidOperationException(global::EncodedStrings.Decode("ᒽᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓖᓞᓜᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"));
                // A layout that fails CanBeLoaded is refused here, just as LoadLayout refuses it.
                if (value != null && !value.CanBeLoaded())
                    throw new InvalidOperationException(global::EncodedStrings.Decode("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));

                // Reassigning the current layout raises no events and does not reapply it.
                if (currentLayout == value)
                    return;

                // Handlers of the changing event can set Cancel to keep the current layout;
                // nothing has been modified at this point.
                CancelEventArgs e = new CancelEventArgs(false);
                OnCurrentLayoutChanging(e);
                if (e.Cancel)
                    return;

                // The previous layout is unbound and marked inactive before the new one is bound,
                // so the setter never leaves two layouts bound to this control.
                if (currentLayout != null)
                {
                    currentLayout.SetExplorerBar(null);
                    currentLayout.isActive = false;
                }
                currentLayout = value;
                if (currentLayout != null)
                    currentLayout.SetExplorerBar(this);

                // During a load, only the reference and the binding change: the layout is not
                // applied and the changed event is not raised.
                if (isLoadingLayout)
                    return;

                ApplyCurrentLayout();
            }
        }

        /// <summary>
        /// Applies the current layout's base layout to this control. With no layout or an empty
        /// layout string, it falls back to ReadLayout with a reader created without a layout.
        /// Otherwise it deserializes the single value stored for this control. The changed event is
        /// raised in both cases.
        /// </summary>
        private void ApplyCurrentLayout()
        {
            // Recorded before any reading, so it holds the attempted layout even if
            // deserialization throws.
            lastLayout = currentLayout;
            ExplorerBarLayout layout = null;
            if (currentLayout != null)
                layout = currentLayout.GetBaseLayout();

            // The layout here is null when CurrentLayout was set to null or when GetBaseLayout
            // returned null.
            if (layout == null || layout.LayoutString == "")
            {
                ReadLayout(new JanusLayoutReader());
            }
            else
            {
                // Looks up the value under the same name GetLayout stores it with; if that value
                // is absent, nothing is deserialized and the control keeps its current settings.
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
                PropertyValue value = reader[global::EncodedStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ")];
                if (value != null)
                    value.DeserializeObject(this);
                // Repaint and the load event are skipped while a load is in progress; this method
                // calls neither in the ReadLayout branch.
                if (!isLoadingLayout)
                {
                    Update();
                    OnLayoutLoad(EventArgs.Empty);
                }
            }
            // Raised even when the layout was empty or its stored value was missing.
            OnCurrentLayoutChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Applies a layout's settings without making it current: CurrentLayout, lastLayout and the
        /// bindings stay unchanged. Unlike ApplyCurrentLayout, it raises no load or changed event
        /// and does not call Update.
        /// </summary>
        public void LoadLayout(ExplorerBarLayout layout)
        {
            // An empty layout string is rejected with ArgumentNullException, exactly like a null
            // layout.
            if (layout == null || layout.LayoutString == "")
                throw new ArgumentNullException();
            if (!layout.CanBeLoaded())
                throw new InvalidOperationException(global::EncodedStrings.Decode("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));

            // From here on the base layout is read; the empty-string check above looked only at
            // the layout that was passed in.
            layout = layout.GetBaseLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue value = reader[global::EncodedStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ")];
            if (value != null)
                value.DeserializeObject(this);
        }

        /// <summary>
        /// Captures the current settings as a new layout object. The returned layout is not added
        /// to Layouts and is not made current.
        /// </summary>
        public ExplorerBarLayout GetLayout()
        {
            ExplorerBarLayout layout = new ExplorerBarLayout();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            WriteLayout(writer);
            // Stored under the same name that ApplyCurrentLayout and LoadLayout read, so the
            // result can be loaded back.
            JanusLayoutWriter.StoreInLayout(global::EncodedStrings.Decode("ᒮᓡᓙᓕᓘᓛᓎᓛᒫᓊᓛ"), writer, layout);
            return layout;
        }

        /// <summary>
        /// Writes each setting only when it differs from its default, checked either through a
        /// ShouldSerialize method or against a fixed value such as -1, 10, 1, an empty key or the
        /// enum's default. Settings left at their defaults are absent from the layout. Groups are
        /// written only when there is at least one, and most boolean flags only in their
        /// non-default state.
        /// </summary>
        private void WriteLayout(JanusLayoutWriter writer)
        {
            if (ShouldSerializeBackColor())
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), BackColor);
            if (ShouldSerializeBlendColor())
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), blendColor);
            if (ShouldSerializeFlatBorderColor())
                writer.AddValue(global::EncodedStrings.Decode("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), flatBorderColor);
            if (SpecialGroupStyles.ShouldSerialize())
                writer.AddValue(global::EncodedStrings.Decode("ᒼᓙᓎᓌᓒᓊᓕᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), SpecialGroupStyles);
            if (NormalStyles.ShouldSerialize())
                writer.AddValue(global::EncodedStrings.Decode("ᒰᓛᓘᓞᓙᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), NormalStyles);
            if (HoverStyles.ShouldSerialize())
                writer.AddValue(global::EncodedStrings.Decode("ᒲᓝᓎᓖᓜᒼᓝᓊᓝᓎᒼᓝᓢᓕᓎᓜ"), HoverStyles);
            if (ShouldSerializeBackgroundFormatStyle())
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), backgroundStyle);
            if (VisualStyleAreas.ShouldSerialize())
                writer.AddValue(global::EncodedStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), visualStyleAreas);
            if (visualStyle != VisualStyle.Standard)
                writer.AddValue(global::EncodedStrings.Decode("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), visualStyle);
            if (officeColorScheme != default(OfficeColorScheme))
                writer.AddValue(global::EncodedStrings.Decode("ᒸᓏᓏᓒᓌᓎᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), officeColorScheme);
            if (ShouldSerializeOfficeCustomColor())
                writer.AddValue(global::EncodedStrings.Decode("ᒸᓏᓏᓒᓌᓎᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), officeCustomColor);
            if (this.OfficeScrollBarStyle != default(OfficeScrollBarStyle))
                writer.AddValue(global::EncodedStrings.Decode("ᒸᓏᓏᓒᓌᓎᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.OfficeScrollBarStyle);
            if (alpha != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒪᓕᓙᓑᓊ"), alpha);
            if (alphaMode != AlphaMode.Opaque)
                writer.AddValue(global::EncodedStrings.Decode("ᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), alphaMode);
            if (BackColorAlphaMode != default(AlphaMode))
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), BackColorAlphaMode);
            if (BackgroundImage != null)
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), BackgroundImage);
            if (backgroundImageDrawMode != default(ImageDrawMode))
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), backgroundImageDrawMode);
            if (borderStyle != BorderStyle.SunkenLight3D)
                writer.AddValue(global::EncodedStrings.Decode("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), borderStyle);
            if (Columns != 1)
                writer.AddValue(global::EncodedStrings.Decode("ᒬᓘᓕᓞᓖᓗᓜ"), columns);
            if (DefaultBlend != 0f)
                writer.AddValue(global::EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), defaultBlend);
            if (defaultGroupImageIndex != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), defaultGroupImageIndex);
            if (defaultGroupImageKey.Length > 0)
                writer.AddValue(global::EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒰᓛᓘᓞᓙᒲᓖᓊᓐᓎᒴᓎᓢ"), defaultGroupImageKey);
            if (defaultItemImageIndex != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒲᓗᓍᓎᓡ"), defaultItemImageIndex);
            if (defaultItemImageKey.Length > 0)
                writer.AddValue(global::EncodedStrings.Decode("ᒭᓎᓏᓊᓞᓕᓝᒲᓝᓎᓖᒲᓖᓊᓐᓎᒴᓎᓢ"), defaultItemImageKey);
            if (groupsScrollEffect != default(Effect))
                writer.AddValue(global::EncodedStrings.Decode("ᒮᓏᓏᓎᓌᓝ"), groupsScrollEffect);
            if (ForeColor != Control.DefaultForeColor)
                writer.AddValue(global::EncodedStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛ"), ForeColor);
            if (ForeColorAlphaMode != default(AlphaMode))
                writer.AddValue(global::EncodedStrings.Decode("ᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), foreColorAlphaMode);
            if (groups.Count > 0)
                writer.AddValue(global::EncodedStrings.Decode("ᒰᓛᓘᓞᓙᓜ"), groups);
            if (imageLeftMargin != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒰᓛᓘᓞᓙᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), imageLeftMargin);
            if (imageSize != Size.Empty)
                writer.AddValue(global::EncodedStrings.Decode("ᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), imageSize);
            if (drawnArea != default(OwnerDrawnArea))
                writer.AddValue(global::EncodedStrings.Decode("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᒪᓛᓎᓊ"), drawnArea);
            if (imageRightMargin != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒻᓒᓐᓑᓝᒶᓊᓛᓐᓒᓗ"), imageRightMargin);
            if (imageTopMargin != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒵᓎᓏᓝᒶᓊᓛᓐᓒᓗ"), imageTopMargin);
            if (imageBottomMargin != -1)
                writer.AddValue(global::EncodedStrings.Decode("ᒽᓘᓙᒶᓊᓛᓐᓒᓗ"), imageBottomMargin);
            if (ScrollBarStyle.ShouldSerialize())
                writer.AddValue(global::EncodedStrings.Decode("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), ScrollBarStyle);
            if (!showCaptions)
                writer.AddValue(global::EncodedStrings.Decode("ᒼᓑᓘᓠᒰᓛᓘᓞᓙᒫᓘᓛᓍᓎᓛ"), showCaptions);
            if (!showToolTips)
                writer.AddValue(global::EncodedStrings.Decode("ᒼᓑᓘᓠᒽᓘᓘᓕᒽᓒᓙᓜ"), showToolTips);
            if (themedAreas != ThemedArea.All)
                writer.AddValue(global::EncodedStrings.Decode("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), themedAreas);
            if (verticalScrollBar != default(VerticalScrollBar))
                writer.AddValue(global::EncodedStrings.Decode("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), verticalScrollBar);
            if (itemBottomMargin != 10)
                writer.AddValue(global::EncodedStrings.Decode("ᒬᓘᓕᓞᓖᓗᒼᓎᓙᓊᓛᓊᓝᓒᓘᓗ"), itemBottomMargin);
            if (ShouldSerializeWatermarkImage())
                writer.AddValue(global::EncodedStrings.Decode("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), watermarkImage);
            if (!designSelectable)
                writer.AddValue(global::EncodedStrings.Decode("ᒾᓜᓎᒶᓗᓎᓖᓘᓗᓒᓌ"), designSelectable);
            if (lockUpdate)
                writer.AddValue(global::EncodedStrings.Decode("ᒼᓑᓘᓠᒯᓘᓌᓞᓜᒻᓎᓌᓝᓊᓗᓐᓕᓎ"), lockUpdate);
            if (autoPersistSettings.HasValue)
                writer.AddValue(global::EncodedStrings.Decode("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), autoPersistSettings);
        }

        /// <summary>
        /// Resets the style before deserializing into it, because WriteLayout omits default values;
        /// without the reset, a property missing from the layout would keep whatever value the
        /// previous layout gave it.
        /// </summary>
        private void ReadFormatStyle(JanusLayoutReader reader, string name, ExplorerBarFormatStyle style)
        {
            style.Reset();
            reader.DeserializeObject(name, style);
        }

		#endregion
    }

	#endregion
}
