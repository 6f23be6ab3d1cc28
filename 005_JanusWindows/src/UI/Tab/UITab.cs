/*
 * Implements a tab control whose pages are child controls, with only the selected page visible,
 * while the strip of tabs is laid out, hit-tested and painted by the control itself from a
 * collection of tab elements. Property setters never draw directly: they mark the strip dirty
 * through UpdateTabStripBounds or UpdateAllPages and invalidate, and the next paint or
 * DisplayRectangle request rebuilds the layout. Every selection change goes through the
 * SelectedTab setter, which raises the cancelable ChangingSelectedTab event, swaps page
 * visibility, scrolls the strip and raises SelectedTabChanged; mouse, keyboard, mnemonic and
 * close-button handling all end there. Layout persistence pairs Serialize, which writes only
 * non-default values, with Deserialize, which restores every property using the same defaults;
 * GetLayout, LoadLayout, the layout stream and the CurrentLayout property all reach them. Between
 * BeginInit and EndInit, layout application and automatic first-page selection are held back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// UITab is a light-weight tab control, with many enhanced features like
	/// adding close buttons in tab pages, displaying the tab image or text and support
	/// for Themes.
	/// </summary>
	[ToolboxItem(true), DefaultProperty("TabPages")]
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[Designer(typeof(JanusTabDesigner))]
	[DefaultEvent("SelectedTabChanged")]
	public partial class UITab : Control , IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, IJanusControl
	{
        #region IJanusControl Members

        Control IJanusControl.Control { get { return this; } }

        string IJanusControl.DataMember { get { return ""; } }

        object IJanusControl.DataSource { get { return null; } }

        /// <summary>
        /// Factory used by shared layout tooling: asking for the control interface yields a new
        /// UITab, and asking for the format style interface yields a new UIFormatStyle; any other
        /// type throws NotSupportedException.
        /// </summary>
        object IJanusControl.CreateObject(Type type)
        {
            if (type == typeof(IJanusControl))
                return new UITab();
            else if (type == typeof(IJanusFormatStyle))
                return new UIFormatStyle();
            else throw new NotSupportedException();
        }

        bool IJanusControl.CanHaveRootFieldOwner { get { return false; } }

        IJanusFieldOwner IJanusControl.RootFieldOwner
        {
            get { return null; }
            set { throw new NotSupportedException(); }
        }

        int IJanusControl.FieldOwnersCount { get { return 0; } }

        IJanusFieldOwner IJanusControl.GetFieldOwner(int index) { return null; }

        /// <summary>
        /// Returns a new empty list on every read, so items added to it are not kept and the
        /// control reports no format styles through this interface.
        /// </summary>
        IList IJanusControl.FormatStyles
        {
            get
            {
                ArrayList formatStyles = new ArrayList();
                return formatStyles;
            }
        }

        IJanusLayout IJanusControl.GetLayout() { return GetLayout(); }

        string IJanusControl.GetVersionString() { return GetUIVersionString(); }

        ImageList IJanusControl.ImageList { get { return this.imageList; } }

        ImageList IJanusControl.LargeImageList { get { return null; } }

        IList IJanusControl.Layouts { get { return layouts; } }

        void IJanusControl.LoadItems(Stream stream)
        {
            throw new NotSupportedException();
        }

        void IJanusControl.SaveItems(Stream stream)
        {
            throw new NotSupportedException();
        }

        void IJanusControl.LoadItems(Stream stream, bool overWriteFields)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only layouts of type UITabLayout are accepted; any other kind throws
        /// InvalidOperationException before anything is applied. An accepted layout goes through
        /// the public LoadLayout, which makes its own null, empty and validity checks.
        /// </summary>
        void IJanusControl.LoadJanusLayout(IJanusLayout layout)
        {
            if (!(layout is UITabLayout))
                throw new InvalidOperationException();

            LoadLayout((UITabLayout)layout);
        }

        /// <summary>
        /// Stream loading and saving through the interface use the same public LoadLayoutFile and
        /// SaveLayoutFile that callers use directly, so both paths read and write the same format.
        /// </summary>
        void IJanusControl.LoadLayout(Stream stream)  { LoadLayoutFile(stream); }
        
        void IJanusControl.SaveLayout(Stream stream) { SaveLayoutFile(stream); }

        IJanusWatermarkImage IJanusControl.WatermarkImage
        {
            get { return null;}
        }

        /// <summary>
        /// Format styles, layouts, and layout export and import through streams are reported as supported;
        /// every other feature answers false, matching the item-loading members above that throw
        /// NotSupportedException.
        /// </summary>
        bool IJanusControl.Supports(ControlSupportedFeature feature)
        {
            switch (feature)
            {
                case ControlSupportedFeature.FormatStyles:
                case ControlSupportedFeature.Layouts:
                case ControlSupportedFeature.LayoutPersistence:
                    return true;

                default: return false;
            }
        }

        IJanusLayout IJanusControl.CreateLayoutFromStream(Stream stream) { return UITabLayout.FromStream(stream); }

        IJanusLayout IJanusControl.CreateLayoutFromXMLReader(XmlReader xmlReader) { return UITabLayout.FromXMLReader(xmlReader); }

        IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString) { return UITabLayout.FromXMLString(xmlString); }

        Type IJanusControl.PredefinedFormatStyles
        {
            get { return null; }
        }

        #endregion IJanusControl Members

        #region IJanusXmlLayoutsSupport Members
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }
        
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) { Deserialize(reader); }

        /// <summary>
        /// The current layout is refreshed from the live control first so the saved collection
        /// matches what is on screen. The control's non-default properties are then written, and
        /// the Layouts collection is added only when it holds at least one layout, so empty
        /// collections are left out of the output.
        /// </summary>
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (currentLayout != null)
                currentLayout.Update();

            Serialize(info);

            if (layouts.Count > 0)
                info.AddValue("Layouts", this.layouts);
        }
        #endregion
			
		#region Fields

        /// <summary>
        /// True between BeginInit and EndInit; while set, CurrentLayout does not apply layouts,
        /// LayoutStream keeps its stream instead of loading it, AddPage does not auto-select a lone
        /// page and ApplyCurrentLayout does not raise LayoutLoad.
        /// </summary>
        private bool initIsRunning;
        /// <summary>
        /// Repeat timer for a held scroll button; it is created when a scroll button is pressed and
        /// is stopped, unhooked and disposed when the button is released. The back and forward
        /// buttons share it.
        /// </summary>
        private Timer scrollButtonsTimer;
        private Container components;
        private UIBarsLicenseProvider.BarsLicense licenseProviderValidationValue;
        /// <summary>
        /// The layout currently attached to this control; it is given this control as owner when
        /// assigned and is released from it when replaced.
        /// </summary>
        private UITabLayout currentLayout;
        private UITabLayout layoutToApply;
        private UITabLayoutCollection layouts;
        private Stream layoutStreamToApply;
        internal bool isDeserializing;
        /// <summary>
        /// The page collection. Deserialize replaces this instance with a rebuilt collection, so
        /// other code should read it through TabPages each time rather than keep a reference.
        /// </summary>
        private UITabPageCollection itemTabs;
        /// <summary>
        /// Set by UpdateTabStripBounds whenever anything that affects tab geometry changes;
        /// OnPaint, DisplayRectangle and the SelectedTab setter check it before they rely on tab
        /// bounds.
        /// </summary>
        private bool isTabDirty;
        private PageBorder pageBorder;
        private TabStripAlignment alignment;
        private TabDisplay tabDisplay;
        private TextOrientation textOrientation;
        private bool multiLine;
        private bool showToolTips;
        /// <summary>
        /// Offset of the tab strip, exposed as TabStripOffset and never below 2.
        /// </summary>
        private int tabOffset;
        /// <summary>
        /// Offset of the first tab, exposed as FirstTabOffset and never below 2; layouts store it
        /// under the ColumnsCount key.
        /// </summary>
        private int controlOffset;
        private bool showTabs;
        /// <summary>
        /// Index remembered by the SelectedIndex setter; the getter returns it only while no tab is
        /// selected.
        /// </summary>
        private int selectedIndex;
        /// <summary>
        /// Page with the keyboard highlight. It is null while the control lacks focus, and arrow
        /// keys move it without always changing the selection.
        /// </summary>
        private UITabPage hotTab;
        private bool showColseButton;
        /// <summary>
        /// Selected page. It is internal so page code can read it, but changes should go through
        /// SelectedTab so that events fire and page visibility stays in step.
        /// </summary>
        internal UITabPage selectedTab;
        private ImageList imageList;
        private Size imageSize;
        private UIFormatStyle tabStripFormatStyle;
        private UIFormatStyle panelFormatStyle;
        private UIStateStyles tabsStateStyles;
        /// <summary>
        /// Largest tab extent reported while measuring. It only grows through TabSpace, and
        /// UpdateAllPages resets it to zero so the next measurement starts fresh.
        /// </summary>
        private int tabSpace;
        private Size itemSize;
        private bool useThemes;
        private TabSizeMode sizeMode;
        /// <summary>
        /// Tab elements that carry the laid-out bounds, the image and text rectangles and the row
        /// numbers used for painting, hit testing and scrolling.
        /// </summary>
        internal TabElementCollection elements;
        private int columnsCount;
        private Rectangle tabStripBounds;
        /// <summary>
        /// Rows of tab elements in multi-line mode, each row an ArrayList of TabElement; row
        /// navigation and SolveTabPageSpacing index into it by TabElement.Row.
        /// </summary>
        private ArrayList tabRows;
        private Rectangle pageBounds;
        private TabVisualStyle tabVisualStyle;
        private bool showFocusRectangle;
        private Color flatBorderColor;
        /// <summary>
        /// True when tab text is drawn horizontally; when false, both text StringFormats get
        /// DirectionVertical.
        /// </summary>
        internal bool horizontalText;
        /// <summary>
        /// True when tabs run along the top or bottom edge. Scrolling, row navigation, the focus
        /// rectangle and the button geometry use it to choose between X and Y coordinates.
        /// </summary>
        internal bool isHorizontal;
        internal TabElement scrollBackButton;
        internal TabElement scrollForwardButton;
        internal TabElement closeButton;
        /// <summary>
        /// Scroll position of the single-line strip, counted in tabs. ScrollBack and ScrollForward
        /// move it by one within 0 to elements.Count - 1, EnsureVisible adjusts it, and clearing
        /// the selection sets it to -1.
        /// </summary>
        private int currentScrollTab;
        /// <summary>
        /// Pressed and hot flags for the scroll and close buttons; the matching internal properties
        /// keep them in step with the drawn state of the button elements.
        /// </summary>
        private bool isBackButtonPressed;
        private bool isForwardButtonPressed;
        private bool isCloseButtonPressed;
        private bool isForwardButtonHot;
        private bool isBackButtonHot;
        private bool isCloseButtonHot;
        private bool focusOnClick;
        private CustomToolTip controlBoxToolTip;
        private ToolTip toolTip;
        private TabElement hoverButton;
        private bool isThemed;
        /// <summary>
        /// Renderer created lazily for themed drawing and disposed at the end of each paint, so a
        /// new one is made on the next paint or button draw.
        /// </summary>
        private ThemeRenderer themeRenderer;
        #endregion


        #region Destructors
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Whether the Dispose method was called.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the component container only when called from Dispose rather than from the
            // finalizer; the base Control then releases the window handle and child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ISupportInitialize Members
        void ISupportInitialize.BeginInit()
        {
            // Only the flag is raised here; all deferred work happens in EndInit.
            initIsRunning = true;
        }

        void ISupportInitialize.EndInit()
        {
            // The flag is cleared first so the SelectedTab setter below behaves as at run time. A
            // control with pages but no selection gets its first page selected, and the setter
            // moves to the nearest visible page when that page's tab is hidden. HasVisibleTabs
            // leaves a control whose tabs are all hidden without a selection. A layout stream or
            // current layout held back during initialization is applied before that.
            initIsRunning = false;
            if (layoutStreamToApply != null)
            {
                LoadLayoutFile(layoutStreamToApply);
                layoutStreamToApply = null;
            }
            else if (currentLayout != null)
                ApplyCurrentLayout();
            if (selectedTab == null && HasVisibleTabs)
            { SelectedTab = itemTabs[0]; }

            // Each page is made visible and then hidden again unless it is the selected one, so
            // exactly the selected page is left showing. After that, the child controls of each
            // page give up their own binding context.
            foreach (UITabPage page in itemTabs)
            {
                page.Visible = true;
                if (page.Visible && !page.Selected)
                {
                    page.Visible = false;
                }
                RemoveChildControlsBindingContext(page);
            }
        }

        /// <summary>
        /// Walks the whole control tree below the given control, depth first, and clears each
        /// BindingContext. A control with no binding context of its own takes its parent's, so
        /// every child ends up sharing the context that OnBindingContextChanged hands to the pages.
        /// </summary>
        void RemoveChildControlsBindingContext(Control control)
        {
            foreach (Control ctrl in control.Controls)
            {
                ctrl.BindingContext = null;
                RemoveChildControlsBindingContext(ctrl);
            }
        }
        #endregion


        /// <summary>
        /// Reports the status held by the license object that InitComponents obtained.
        /// </summary>
        internal UIBarsLicenseProvider.BarsLicense GetLicenseStatus()
        {
            return this.licenseProviderValidationValue.GetStatus();
        }

        /// <summary>
        /// Validates the license of this control.
        /// </summary>
		private void InitComponents()
		{
            // At run time the global LicenseManager context is swapped for a RuntimeLicenseContext
            // for the duration of the check, under a lock on the LicenseManager type so that
            // concurrent validations do not see each other's context. The inner finally unlocks
            // and restores the original context even when validation throws, and the outer finally
            // releases the monitor. At design time the current context is used unchanged.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                LicenseContext originalLicenseContext;
                Type currentType = typeof(LicenseManager);
                System.Threading.Monitor.Enter(currentType);
                try
                {
                    originalLicenseContext = LicenseManager.CurrentContext;
                    try
                    {
                        // Inject our custom license context.
                        LicenseManager.CurrentContext = new JNSDD();
                        // LockContext with the private static key stops other code from replacing
                        // the context until the matching UnlockContext in the finally block.
                        LicenseManager.LockContext(licenseLockKey);
                        licenseProviderValidationValue = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UITab), this);
                    }
                    finally
                    {
                        LicenseManager.UnlockContext(licenseLockKey);

                        // Restore the original license context.
                        LicenseManager.CurrentContext = originalLicenseContext;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(currentType);
                }
            }
            else
            { licenseProviderValidationValue = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UITab), this); }
		}

        /// <summary>
        /// Creates the objects the rest of the class assumes are never null: pages, elements, panel
        /// style and layouts. TabStripFormatStyle and TabsStateStyles are instead created on first
        /// read.
        /// </summary>
        private void SetDefaultValues()
        {
            itemTabs = new UITabPageCollection(this);
            elements = new TabElementCollection(this);
            panelFormatStyle = new UIFormatStyle(this);
            layouts = new UITabLayoutCollection(this);
        }

        #region IFormatStyleOwner Members
        Control IFormatStyleOwner.Owner
        {
            get { return this; }
        }

        void IFormatStyleOwner.PropertyChange()
        {
            // Any format style change repaints the control together with its children, since the
            // panel style affects the pages as well.
            Invalidate(true);
        }
        #endregion IFormatStyleOwner Members

        /// <summary>
        /// Rectangle that represents the portion of the UITab that is used to display the UITabPage.
        /// This rectangle represents the actual children area of the control.
        /// </summary>
        public override Rectangle DisplayRectangle
		{
			// The layout is brought up to date first, so the bounds returned reflect the current
			// settings. With a selected page, its bounds are the child area; otherwise the
			// computed page area is used. Windows Forms reads this property when docking children,
			// so a stale value would place them wrongly.
			get
			{
				if (this.isTabDirty)
                {
                    this.UpdateLayout();
                }
				if (selectedTab != null)
					return selectedTab.Bounds;
				else
					return pageBounds;
			}
		}

        /// <summary>
        /// Specifies the current layout of the tab strip.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
        public UITabLayout CurrentLayout
        {
            get { return currentLayout; }
            // The checks come first: a layout owned by another control, or one that is not valid,
            // throws before any event is raised. Assigning null detaches the current layout and,
            // outside initialization, resets the control to its defaults through
            // ApplyCurrentLayout.
            set
            {
                if (value != null && value.ControlOwner != this)
                    throw new InvalidOperationException("Cannot apply a layout that doesn't belong to the calling control.");
                if (value != null && !value.IsValid)
                    throw new InvalidOperationException("Cannot apply an invalid layout.");
                try
                {
                    if (this.currentLayout != value)
                    {
                        // A CurrentLayoutChanging handler can cancel; then nothing changes, not
                        // even the owner of either layout.
                        CancelEventArgs e = new CancelEventArgs(false);
                        this.OnCurrentLayoutChanging(e);
                        if (e.Cancel)
                        {
                            return;
                        }
                        // The outgoing layout loses its owner and its transaction flag before the
                        // new one is attached, so only one layout at a time is tied to the
                        // control.
                        if (this.currentLayout != null)
                        {
                            this.currentLayout.SetControlOwner(null);
                            currentLayout.IsLoadedWithTransaction = false;
                        }

                        this.currentLayout = value;
                        if (currentLayout != null)
                        {
                            this.currentLayout.SetControlOwner(this);
                        }

                        // During initialization the layout is only recorded: it is not applied,
                        // and no CurrentLayoutChanged event is raised.
                        if (initIsRunning)
                            return;

                        ApplyCurrentLayout();
                    }
                }
                catch (Exception ex) { throw ex; }
            }
        } 

        /// <summary>
        /// Applies whatever CurrentLayout holds and always finishes by raising
        /// CurrentLayoutChanged. LayoutLoad is raised only when real layout data was applied and
        /// initialization is not running.
        /// </summary>
        private void ApplyCurrentLayout()
        {
            this.layoutToApply = currentLayout;

            UITabLayout layout = null;

            if (currentLayout != null)
                layout = this.currentLayout.GetCurrentLayout();

            if (layout == null || layout.LayoutString == "")
            {
                //create a JanusLayoutReader reader with empty layout data
                // the Deserialize will just take care of the default layout data.
                this.Deserialize(new JanusLayoutReader());
            }
            else
            {
                // The stored data is wrapped under a TabControl entry, the same key GetLayout
                // writes, and DeserializeObject hands it to this control; a layout without that
                // entry changes nothing, yet still counts as loaded.
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
                PropertyValue pv = reader["TabControl"];
                if (pv != null)
                    pv.DeserializeObject(this);

                if (!initIsRunning)
                    this.OnLayoutLoad(EventArgs.Empty);
            }

            this.OnCurrentLayoutChanged(EventArgs.Empty);
        }
		/// <summary>
		/// Applies a given UITabLayout to this instance of UITab.
		/// </summary>
		/// <param name="layout">The UITabLayout to be applied to this instance of UITab.</param>
		public void LoadLayout(UITabLayout layout)
		{
			// An empty LayoutString is rejected with ArgumentNullException, just like null. Unlike
			// ApplyCurrentLayout, this method neither raises events nor changes CurrentLayout.
			if (layout == null || layout.LayoutString == "")
                throw new ArgumentNullException();
            if (!layout.IsValid)
                throw new InvalidOperationException("Cannot apply an invalid layout.");
            // The given layout is replaced by the one its GetCurrentLayout returns before reading,
            // the same step ApplyCurrentLayout takes.
            layout = (UITabLayout)layout.GetCurrentLayout();

            //create a JanusLayoutReader from the source layout
            JanusLayoutReader layoutReader = JanusLayoutReader.FromLayout(layout);
            PropertyValue pv = layoutReader["TabControl"];
            if (pv != null)
                pv.DeserializeObject(this);
		}
        
        /// <summary>
        /// Apply the layout stored in the specified stream
        /// </summary>
        /// <param name="stream">The stream from which to load the layout data</param>
        public void LoadLayoutFile(Stream stream)
        {
            try
            {
                // Get the layout.
                JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
                // The stream must hold a TabControl entry whose nested reader carries both the
                // control's properties and its Layouts collection; a stream without that entry
                // leaves the control untouched.
                PropertyValue pv = reader["TabControl"];
                if (pv != null)
                {
                    JanusLayoutReader reader1 = pv.GetLayoutReader();

                    this.Deserialize(reader1);

                    // Load layouts.
                    layouts.Clear();
                    // The layouts collection was emptied just above, so after this call it holds
                    // exactly what the stream stored. When one of those layouts is current,
                    // assigning CurrentLayout applies it and raises the layout events; otherwise
                    // CurrentLayout is cleared and LayoutLoad is raised here so listeners still
                    // learn that a load happened.
                    pv = reader1["Layouts"];
                    if (pv != null)
                        pv.DeserializeObject(layouts);
                    UITabLayout layout = layouts.GetCurrent();
                    if (layout != null)
                        this.CurrentLayout = layout;
                    else
                    {
                        this.CurrentLayout = null;
                        this.OnLayoutLoad(EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Saves the tab layout to a specified stream
        /// </summary>
        /// <param name="stream">The stream to which to save the layout data.</param>
        public void SaveLayoutFile(Stream stream)
        {
            // The current layout is refreshed first so the layouts written with the control
            // reflect the live state.
            if (currentLayout != null)
            {
                currentLayout.Update();
            }
            // The control is wrapped under the TabControl key, the same key LoadLayoutFile looks
            // up, together with a fixed layout type string; the writer then fills the stream the
            // caller passed in and still owns.
            PropertyValue pv = new PropertyValue("TabControl", this);
            pv.LayoutType = "OBJECT:farmLayoutCreator.markups.farmDataSetUIBars.bars.TabControl,farmLayoutCreator.markups.farmDataSetUIBars, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
            JanusLayoutWriter layoutWriter = new JanusLayoutWriter(pv, true);
            layoutWriter.FillStream(stream);
        }

        /// <summary>
        /// Collection of layouts of this UI Tab.
        /// </summary>
        /// <remarks>
        /// The layouts represent different UI configurations of this UI Tab.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UITabLayoutCollection Layouts
        {
            get { return layouts; }
        }


        /// <summary>
        /// A stream containing the layout for this UITab. 
        /// </summary>
        /// <remarks>
        /// This property makes it easier to store the layout of this UITab, without needing to import its classes.
        /// </remarks>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(null), Localizable(true)]
        public Stream LayoutStream
        {
            // No stream is produced while the layouts collection is empty, so designer code stores
            // nothing. Otherwise a new MemoryStream is filled and rewound to position 0 for the
            // reader. Each read builds a new stream that the caller owns.
            get
            {
                if (layouts != null && layouts.Count == 0)
                {
                    return null;
                }
                MemoryStream stream = new MemoryStream();
                this.SaveLayoutFile(stream);
                stream.Flush();
                stream.Position = 0;
                return stream;
            }
            // Null is ignored. During initialization the stream is kept in layoutStreamToApply
            // instead of being loaded.
            set
            {
                if (value != null)
                {
                    if (!initIsRunning)
                    {
                        LoadLayoutFile(value);
                    }
                    else
                    {
                        layoutStreamToApply = value;
                    }
                }
            }
        }

        /// <summary>
        /// Creates a UITabLayout object that represents the layout of this UITab.
        /// </summary>
        /// <returns>A UITabLayout that represents the layout of this UITab.</returns>
        public UITabLayout GetLayout()
        {
            // Builds a standalone layout from the current properties: Serialize fills a fresh
            // writer, which is then stored in the new layout under the TabControl key that
            // LoadLayout and ApplyCurrentLayout read.
            UITabLayout layout = new UITabLayout();

            JanusLayoutWriter writer = new JanusLayoutWriter();
            this.Serialize(writer);

            JanusLayoutWriter.StoreInLayout("TabControl", writer, layout);
            return layout;
        }

        /// <summary>
        /// Writes only values that differ from their defaults. Each default here must match the
        /// fallback that Deserialize uses for the same key, or a round trip would change the value.
        /// For example, an ImageSize of 16 by 16 is omitted and one of 24 by 24 is written.
        /// </summary>
        internal void Serialize(JanusLayoutWriter info)
        {
            // The first tab offset is stored under the ColumnsCount key, which is also the key
            // Deserialize reads it back from.
            if (this.controlOffset != 2)
                info.AddValue("ColumnsCount", this.controlOffset);

            if (!FocusOnClick)
                info.AddValue("FocusOnClick", FocusOnClick);

            if (this.imageSize.Width != 16 || this.imageSize.Height != 16)
                info.AddValue("ImageSize", this.imageSize);

            if (!this.itemSize.IsEmpty)
                info.AddValue("ItemSize", this.itemSize);

            if (this.multiLine) 
                info.AddValue("MultiLine", this.multiLine);

            if (this.panelFormatStyle != null && !this.panelFormatStyle.IsEmpty())
                info.AddValue("PanelFormatStyle", this.panelFormatStyle);

            if (this.SelectedIndex != -1)
                info.AddValue("SelectedIndex", this.SelectedIndex);

            if (this.showColseButton)
                info.AddValue("ShowCloseButton", this.showColseButton);

            if (!this.showFocusRectangle)
                info.AddValue("ShowFocusRectangle", this.showFocusRectangle);

            if (!this.showTabs)
                info.AddValue("ShowTabs", this.showTabs);

            if (!this.showToolTips)
                info.AddValue("ShowToolTips", this.showToolTips);

            if (this.TabDisplay != TabDisplay.ImageAndText)
                info.AddValue("TabDisplay", this.TabDisplay);

            // Pages are written as a nested collection; Deserialize matches them back to existing
            // pages by their Key.
            if (this.itemTabs != null && this.itemTabs.Count > 0)
                info.AddValue("TabPages", this.itemTabs);

            if (this.tabsStateStyles != null && !this.tabsStateStyles.ShouldSerialize())
                info.AddValue("TabsStateStyles", this.tabsStateStyles);

            if (this.alignment != Janus.Windows.UI.Tab.TabStripAlignment.Top)
                info.AddValue("TabStripAlignment", this.alignment);

            if (this.tabStripFormatStyle != null && !this.tabStripFormatStyle.IsEmpty())
                info.AddValue("TabStripFormatStyle", this.tabStripFormatStyle);

            if (this.tabOffset != 2)
                info.AddValue("TabStripOffset", this.tabOffset);

            if (this.textOrientation != Janus.Windows.UI.Tab.TextOrientation.Default)
                info.AddValue("TextOrientation", this.textOrientation);

            if (!this.useThemes)
                info.AddValue("UseThemes", this.useThemes);

            if (tabVisualStyle != TabVisualStyle.Light3D)
                info.AddValue("VisualStyle", tabVisualStyle);

            // After writing, the pages are marked for remeasuring and the strip is marked dirty,
            // so the control is repainted.
            UpdateAllPages();
            UpdateTabStripBounds();
        }

        /// <summary>
        /// Restores every property from the reader and uses the defaults for missing keys, so an
        /// empty reader resets the control. Pages are rebuilt first so that SelectedIndex can be
        /// checked against the new page count at the end.
        /// </summary>
        internal void Deserialize(JanusLayoutReader info)
        {
            PropertyValue pv = info["TabPages"];
            // Pages are collected into a new collection in stored order. A stored page whose Key
            // matches an existing page reuses that instance, keeping its child controls; any other
            // stored page is created new with the stored name. For example, existing pages A, B
            // and C with stored pages C and A give the order C, A, and B is removed.
            UITabPageCollection pagesCopy = new UITabPageCollection(this);
            string key;

            if (pv != null)
            {
                JanusLayoutReader reader2 = pv.GetLayoutReader();
                if (reader2 != null)
                {
                    for (int i = 0; i < reader2.Count; i++)
                    {
                        PropertyValue pv2 = reader2[i];
                        JanusLayoutReader reader3 = pv2.GetLayoutReader();
                        key = (string)JanusLayoutReader.GetPropertyValue(reader3, "Key", typeof(string), "");
                        UITabPage tabPage = itemTabs.FindByKey(key);
                        if (tabPage == null)
                            tabPage = new UITabPage(pv2.Name);
                        pv2.DeserializeObject(tabPage);
                        pagesCopy.Add(tabPage);
                    }
                }
            }

            // Existing pages absent from the layout are removed from the old collection. The index
            // steps back after each removal so that the page shifted into the freed slot is not
            // skipped.
            for (int i = 0; i < itemTabs.Count; i++)
            {
                UITabPage page = itemTabs[i];
                if (!pagesCopy.Contains(page))
                {
                    this.itemTabs.Remove(page);
                    i--;
                }
            }

            // The rebuilt collection replaces the old one, and UpdatePageIndexes renumbers the pages
            // to match their new positions.
            this.itemTabs = pagesCopy;

            this.itemTabs.UpdatePageIndexes();

            // Fields are assigned directly here, bypassing the property setters and their repaint
            // calls; the single relayout is requested by the calls at the end.
            this.useThemes = (bool)JanusLayoutReader.GetPropertyValue(info, "UseThemes", typeof(bool), true);

            this.controlOffset = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnsCount", typeof(int), 2);

            this.focusOnClick = (bool)JanusLayoutReader.GetPropertyValue(info, "FocusOnClick", typeof(bool), true);

            this.imageSize = (Size)JanusLayoutReader.GetPropertyValue(info, "ImageSize", typeof(Size), new Size(16, 16));

            this.itemSize = (Size)JanusLayoutReader.GetPropertyValue(info, "ItemSize", typeof(Size), Size.Empty);

            this.multiLine = (bool)JanusLayoutReader.GetPropertyValue(info, "MultiLine", typeof(bool), false);

            // A stored panel style is adopted and given this control as owner so that its changes
            // repaint the control. When none is stored, a new empty style takes its place, keeping
            // panelFormatStyle non-null.
            this.panelFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(info, "PanelFormatStyle", typeof(UIFormatStyle), null);

            if (this.panelFormatStyle != null)
            {
                this.panelFormatStyle.Owner = this;
            }
            else
            {
                this.panelFormatStyle = new UIFormatStyle(this);
            }

            this.showColseButton = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowCloseButton", typeof(bool), false);

            this.showFocusRectangle = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowFocusRectangle", typeof(bool), true);

            this.showTabs = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowTabs", typeof(bool), true);

            this.showToolTips = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowToolTips", typeof(bool), true);

            // TabDisplay is set through its property, which remeasures the pages when the value
            // changes.
            this.TabDisplay = (TabDisplay)JanusLayoutReader.GetPropertyValue(info, "TabDisplay", typeof(TabDisplay), TabDisplay.ImageAndText);

			// The state styles are cleared so that the TabsStateStyles getter creates a fresh
			// object; stored values are then read into it, and when none are stored it stays
			// empty.
			this.tabsStateStyles = null;
			pv = info["TabsStateStyles"];
			if (pv != null)
				pv.DeserializeObject(this.TabsStateStyles);

            this.alignment = (TabStripAlignment)JanusLayoutReader.GetPropertyValue(info, "TabStripAlignment", typeof(TabStripAlignment), TabStripAlignment.Top);

            // Unlike the panel style, a missing tab strip style leaves the field null; the
            // TabStripFormatStyle getter recreates it on first read.
            this.tabStripFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(info, "TabStripFormatStyle", typeof(UIFormatStyle), null);

            if (this.tabStripFormatStyle != null)
            {
                this.tabStripFormatStyle.Owner = this;
            }

            this.tabOffset = (int)JanusLayoutReader.GetPropertyValue(info, "TabStripOffset", typeof(int), 2);

            this.textOrientation = (TextOrientation)JanusLayoutReader.GetPropertyValue(info, "TextOrientation", typeof(TextOrientation), TextOrientation.Default);

            this.tabVisualStyle = (TabVisualStyle)JanusLayoutReader.GetPropertyValue(info, "VisualStyle", typeof(TabVisualStyle), TabVisualStyle.Light3D);

            // A stored index is used only when it lies inside the rebuilt page list; for example,
            // index 4 with three pages becomes -1. Setting -1 through SelectedIndex changes
            // nothing while a tab is selected, because that setter acts only on values of 0 or
            // more.
            int selectedIndex2 = (int)JanusLayoutReader.GetPropertyValue(info, "SelectedIndex", typeof(int), -1);
            if (selectedIndex2 != -1)
            {
                if (this.itemTabs.Count > selectedIndex2)
                {
                    this.SelectedIndex = selectedIndex2;
                }
                else
                {
                    this.SelectedIndex = -1;
                }
            }
            else
            {
                this.SelectedIndex = -1;
            }

            this.UpdateAllPages();
            this.UpdateTabStripBounds();

        }
        
        /// <summary>
        /// Gets / sets the collection of UITabPages contained in this UITab.
        /// </summary>
        [Description("The collection of tab pages in this tab control."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(TabPagesEditor), typeof(UITypeEditor))]
        public UITabPageCollection TabPages
        {
            get { return itemTabs; }
        }
        
        /// <summary>
        /// Creates the components container and sets the default size of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(200, 100);
        }

        /// <summary>
        /// Adds a UITabPage to this UITab.
        /// </summary>
        /// <param name="page">The UITabPage to add to this UITab.</param>
        internal void AddPage(UITabPage page)
        {
            // Called for each page added to the collection. The page joins the component container
            // when there is one, becomes a child control and shares this control's binding
            // context.
            try
            {
                // Container is the component container of this control, usually the designer's;
                // adding the page there makes it a component of the same site.
                if (Container != null)
                    Container.Add(page);
                this.Controls.Add(page);
                page.BindingContext = this.BindingContext;
                // The new page takes the selection when it was marked selected, when it is the
                // only page and initialization is not running, or when the selected page's tab is
                // hidden and the new page's tab is visible. Every other page starts hidden, so
                // only the selected page is shown.
                bool addingFirstTabPage = (selectedTab != null && !selectedTab.TabVisible && page.TabVisible);
                if (page.selected || (itemTabs.Count == 1 && !this.initIsRunning) || addingFirstTabPage)
                {
                    SelectedTab = page;
                    page.Visible = true;
                }
                else
                    page.Visible = false;
                this.Invalidate(true);
            }
            catch{}
        }
        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            // Each time the control becomes visible, the pages are reset the same way as in
            // EndInit: only the selected page stays visible, and the child binding contexts are
            // cleared so they inherit again.
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                foreach (UITabPage page in this.TabPages)
                {
                    page.Visible = true;
                    if (page.Visible && !page.Selected)
                    {
                        page.Visible = false;
                    }
                    RemoveChildControlsBindingContext(page);
                }
            }
        }
        /// <summary>
        /// Removes a UITabPage from the UITabPageCollection of this UITab.
        /// </summary>
        /// <param name="page">The UITabPage to be removed.</param>
        internal void RemovePage(UITabPage page)
        {
            // When the removed page is selected, the page after it takes the selection, or the
            // page before it when the removed page was last. Each while loop returns on its first
            // pass, so it acts as a single check. For example, removing the selected page at index
            // 3 of four pages selects index 2.
            if (page.Selected)
            {
                int index = page.index;
                while (index < itemTabs.Count)
                {
                    UITabPage p = itemTabs[index];
                    SelectedTab = p;
                    return;
                }
                int index2 = page.index - 1;
                while (index2 >= 0)
                {
                    UITabPage p = itemTabs[index2];
                    SelectedTab = p;
                    return;
                }
            }
        }

        /// <summary>
        /// Gets / sets a valure that specifies the border of the tabpages in this UITab. This property has no
        /// effect using XP style.
        /// </summary>
        [Description("Gets or sets a value specifying the parts of the border that will be painted" +
			" in the control. This property has no effect using Windows XP style."), DefaultValue(PageBorder.All)]
        public PageBorder PageBorder
        {
            get { return this.pageBorder; }
            set
            {
                if (this.pageBorder != value)
                {
                    this.pageBorder = value;
                    UpdateTabStripBounds();
                }
            }
        }		
       
        /// <summary>
        /// Removes a UITabPage physically from the UITab, and from the collection.
        /// </summary>
        /// <param name="page">The UITabPage to be removed from the UITab.</param>
        internal void DisposePage(UITabPage page)
        { 
            // If the page being disposed is selected, a replacement is chosen by
            // GetNextVisibleTabPage, searching from the page's own index with the fallback turned
            // on, so a page is returned while any remain.
            if (page.Selected)
            {
                if (TabPages.Count > 0)
                {
                    this.SelectedTab = GetNextVisibleTabPage(page.index, true);
                }
                else
                    selectedTab = null;
            }
            // The page leaves the component container and the control collection; both checks let
            // this run when the page was never added to a container or was already removed from
            // the controls.
            if (this.Container != null && (page).Container != null)
            {
                page.Container.Remove(page);
            }
            if (this.Controls.Contains(page))
            {
                this.Controls.Remove(page);
            }
        }
        
        /// <summary>
        /// Searches for the next UITabPage with <code>TabVisible = true</code>
        /// </summary>
        /// <param name="index">The index of the initial page to start the search.</param>
        /// <param name="startFromBeginingIfNull">When no visible and enabled page is found, true returns the page
        /// at the given index (or the last page), false returns null.</param>
        /// <returns>The next tabpage, or null if none found.</returns>
        private UITabPage GetNextVisibleTabPage(int index, bool startFromBeginingIfNull)
        {
            // The search starts at index itself and requires both a visible tab and an enabled
            // page. For example, with pages 0 to 4 and page 3 hidden, a search from 3 returns page
            // 4.
            for (int i = index; i < this.itemTabs.Count; i++)
            {
                UITabPage p = itemTabs[i];
                if (p.TabVisible && p.Enabled)
                    return p;
            }

            // With the fallback on, the page at index is returned even when it is hidden or
            // disabled, and an index past the end returns the last page.
            if (startFromBeginingIfNull)
            {
                if (this.TabPages.Count > index)
                    return itemTabs[index];
                else
                    return itemTabs[itemTabs.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// Searches for the previous UITabPage with <code>TabVisible = true</code>
        /// </summary>
        /// <param name="index">The index of the initial page to start the search.</param>
        /// <returns>The prevoius tabpage, or null if none is found.</returns>
        private UITabPage GetPreviousVisibleTabPage(int index)
        {
            // Walks backward from index, inclusive; a negative index skips the loop and yields
            // null.
            for (int i = index; i >= 0; i--)
            {
                UITabPage p = itemTabs[i];
                if (p.TabVisible && p.Enabled)
                    return p;
            }

            return null;
        }

        /// <summary>
        /// Forces an update of all TabPages to synchronize the changes.
        /// </summary>
        internal void UpdateAllPages()
        {
            // Resets the measured tab space and marks every page image dirty, so the next layout
            // remeasures all tabs from scratch; then it marks the strip dirty.
            this.tabSpace = 0;
            foreach (UITabPage page in itemTabs)
            {
                page.imageIsDirty = true;
            }
            this.UpdateTabStripBounds();
        }

        /// <summary>
        /// Marks the tabs as dirty and repaints the control.
        /// </summary>
        internal void UpdateTabStripBounds()
        {
            // Only flags the layout as stale and invalidates the control and its children; the
            // recalculation is left to the next paint or layout request, so many property changes
            // in a row cost a single relayout.
            this.isTabDirty = true;
            Invalidate(true);
        }
        /// <summary>
        /// Specifies the area of the control where the tabs are aligned.
        /// </summary>
        [LocalizableAttribute(false), DefaultValue(TabStripAlignment.Top), Description("Indicates the area of the control where the tabs are aligned.")]
        public TabStripAlignment TabStripAlignment
        {
            get
            {
                return alignment;
            }
            set
            {
                // A new edge affects every tab, so all pages are remeasured rather than only the
                // strip being marked dirty.
                if (alignment != value)
                {
                    alignment = value;
                    this.UpdateAllPages();
                }
            }
        }

        /// <summary>
        /// Specifies the how the tab pages will be drawn on the control.
        /// </summary>
        [Description("Specifies the how the tab pages will be drawn on the control."), LocalizableAttribute(false), DefaultValue(TabDisplay.ImageAndText)]
        public TabDisplay TabDisplay
        {
            get { return this.tabDisplay; }
            set
            {
                if (this.tabDisplay != value)
                {
                    this.tabDisplay = value;
                    this.UpdateAllPages();
                }
            }
        }

        /// <summary>
        /// Gets / sets a value that determines the rotation of the text of the tabpages.
        /// </summary>
        [DefaultValue(TextOrientation.Default), LocalizableAttribute(false), Description("Specifies the orientation of the text of the pages in the control.")]
        public TextOrientation TextOrientation
        {
            get { return this.textOrientation; }
            set
            {
                if (this.textOrientation != value)
                {
                    this.textOrientation = value;
                    this.UpdateAllPages();
                }
            }
        }


        /// <summary>
        /// Specifies whether more than one row of tabs can be displayed.
        /// </summary>
        [LocalizableAttribute(true), DefaultValue(false), Description("Indicates whether more than one row of tabs can be displayed.")]
        public bool MultiLine
        {
            get
            {
                return this.multiLine;
            }
            set
            {
                // Toggling multi-line mode remeasures every page, since row layout and single-line
                // scrolling lay the tabs out differently.
                if (multiLine != value)
                {
                    this.multiLine = value;
                    this.UpdateAllPages();
                }
            }
        }
		
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), LocalizableAttribute(true), EditorBrowsable(EditorBrowsableState.Never)]
        public string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }

        /// <summary>
        /// Indicates whether a ToolTip is shown when the mouse passes over a tab page.
        /// </summary>
        [Description("Indicates whether a ToolTip is shown when the mouse passes over a tab page."), LocalizableAttribute(true), DefaultValue(true)]
        public bool ShowToolTips
        {
            get { return showToolTips; }
            set { showToolTips = value; }
        }

        /// <summary>
        /// Specifies the offset of the TabStrip.
        /// </summary>
        [LocalizableAttribute(true), DefaultValue(2), Description("Represents the offset of the tab strip in the control.")]
        public int TabStripOffset
        {
            get { return tabOffset; }
            set
            {
                // Values below 2 are raised to 2, so setting 0 stores 2, and a later set to 2 then
                // does nothing.
                if (value < 2)
                    value = 2;
                if (this.tabOffset != value)
                {
                    this.tabOffset = value;
                    this.UpdateTabStripBounds();
                }
            }
        }

        /// <summary>
        /// Specifies the offset used to draw the first UITabPage.
        /// </summary>
        [DefaultValue(2), Description("Represents the offset of the first tab page in the control."), LocalizableAttribute(true)]
        public int FirstTabOffset
        {
            get { return controlOffset; }
            set
            {
                // Same floor as TabStripOffset: any value under 2 becomes 2.
                if (value < 2)
                    value = 2;
                if (controlOffset != value)
                {
                    controlOffset = value;
                    this.UpdateTabStripBounds();
                }
            }
        }
        /// <summary>
        /// Specifies whether the tab strip will be displayed.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether the tab strip will be displayed in the control.")]
        public bool ShowTabs
        {
            get { return showTabs; }
            set
            {
                // Hiding the strip also turns off Ctrl+Tab and Ctrl+Shift+Tab navigation in
                // ProcessDialogKey.
                if (showTabs != value)
                {
                    showTabs = value;
                    this.UpdateTabStripBounds();
                }
            }		

        }

        /// <summary>
        /// Gets / sets the index of the current UITabPage in the TabPages collection.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(-1)]
        public int SelectedIndex
        {
            // The selected page's own index takes precedence; the stored field is only a fallback
            // while no page is selected.
            get
            {
                if (selectedTab != null)
                    return selectedTab.index;
                return selectedIndex;
            }
            // With no pages, the stored index is forced to -1, and negative values are ignored. A
            // value beyond the page count is stored but selects nothing, so with three pages and
            // no selection, setting 5 makes the getter return 5.
            set
            {
                if (this.SelectedIndex != value)
                {
                    if (itemTabs.Count == 0)
                    {
                        selectedIndex = -1;
                        return;
                    }
                    if (value >= 0)
                    {
                        selectedIndex = value;
                        if (itemTabs.Count > value)
                            SelectedTab = itemTabs[value];

                    }
                }
            }
        }

        /// <summary>
        /// Gets / sets the tab page that has the keyboard highlight.
        /// </summary>
        internal UITabPage HotTab
        {
            get { return hotTab; }
            // Changing the highlight scrolls the strip so the highlighted tab is in view, then
            // repaints this control without its children.
            set
            {
                if (hotTab != value)
                {
                    hotTab = value;
                    EnsureVisible(hotTab);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies whether this UITab displaya a close button for the selected TabPage.
        /// </summary>
        [DefaultValue(false), Description("Specifies whether a button for closing the selected tab is displayed. This property has no effect if the Multiline property of the UITab is set as true.")]
        public bool ShowCloseButton
        {
            get { return showColseButton; }
            set
            {
                // Only marks the strip dirty; the close button takes effect at the next layout.
                if (showColseButton != value)
                {
                    showColseButton = value;
                    this.UpdateTabStripBounds();
                }
            }
        }

        /// <summary>
        /// Specifies the TabPage that is currently selected in this UITab.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
        public UITabPage SelectedTab
        {
            get { return selectedTab; }
            // Only an actual change does anything. Null is allowed only while no tab is visible, a
            // page that belongs to another control throws, and a page whose tab is hidden is
            // replaced by its nearest visible neighbour through SelectNearestVisibleTab.
            set
            {
                if (selectedTab != value)
                {
                    if (value == null && HasVisibleTabs)
                        throw new ArgumentNullException();

                    // A page counts as belonging here when it is in the collection or is a child
                    // of this control.
                    if (value != null && !itemTabs.Contains(value) && UIHelper.GetParent(value) != this)
                        throw new InvalidOperationException("A different TabPage cannot be assigned as Selected to this control.");

                    if (value != null && !value.TabVisible)
                    {
                        SelectNearestVisibleTab(value.Index);
                        return;
                    }

                    // ChangingSelectedTab receives the old and the new page. Cancelling is
                    // honoured only when a page is already selected, so the first selection cannot
                    // be vetoed.
                    TabCancelEventArgs cc = new TabCancelEventArgs(selectedTab, value);
                    this.OnChangingSelectedTab(cc);

                    if (cc.Cancel && selectedTab != null)
                        return;

                    TabEventArgs tabEventArgs = new TabEventArgs(selectedTab, value);

                    // The outgoing page is hidden and unflagged before the field changes, and the
                    // incoming page is then shown, so exactly one page stays visible.
                    if (selectedTab != null)
                    {
                        selectedTab.Visible = false;
                        selectedTab.selected = false;
                    }

                    selectedTab = value;

                    // While the control has a keyboard highlight, the highlight follows the
                    // selection; assigning the field directly avoids HotTab's own scroll and
                    // repaint.
                    if (hotTab != null)
                        hotTab = value; 


                    if (selectedTab != null)
                    {
                        selectedTab.Visible = true;
                        selectedTab.selected = true;
                    }
                    else
                        currentScrollTab = -1;

                    // UpdateAllPages marks the strip dirty. When the form is showing, the tabs are
                    // laid out at once with a temporary Graphics, so EnsureVisible below works on
                    // current bounds rather than stale ones.
                    this.UpdateAllPages();

                    if (isTabDirty)
                    {
                        Form form = UIHelper.GetForm(this);
                        if (form != null && !form.Disposing && form.Visible)
                        {
                            Graphics g = this.CreateGraphics();
                            this.UpdateTabs(g);
                            g.Dispose();
                            g = null;
                        }
                    }

                    // Multi-line strips are not scrolled here; only the single-line strip moves
                    // its scroll position to reveal the new tab.
                    if (!this.MultiLine)
                    {
                        this.EnsureVisible(selectedTab);
                    }

                    // Update paints the control synchronously, so the new page is drawn before
                    // SelectedTabChanged handlers run.
                    this.Update();
                    this.OnSelectedTabChanged(tabEventArgs);

                    // Accessibility clients are told that the child object of the selected tab
                    // took focus, using the element index; any exception from the notification is
                    // ignored so selection does not fail because of it.
                    if (selectedTab != null)
                    {
                        TabElement element = elements.GetElement(selectedTab);
                        if (element != null)
                        {
                            try
                            {
                                Form form = UIHelper.GetForm(this);
                                if (form != null && !form.Disposing && form.Visible)
                                    this.AccessibilityNotifyClients(AccessibleEvents.Focus, element.Index);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scrolls the tab strip until the tab of the specified page is visible.
        /// </summary>
        /// <param name="tabPage">The tab page to bring into view.</param>
        public void EnsureVisible(UITabPage tabPage)
        {
            // Scrolls one tab at a time: each pass compares the element with the visible edge,
            // moves currentScrollTab by one, lays the tabs out again and calls itself until the
            // tab fits or the scroll position reaches an end.
            if (tabPage != null)
            {
                TabElement element = elements.GetElement(tabPage);
                if (element != null)
                {
                    bool needsScroll = false;
                    // A tab whose index already equals the scroll position needs no scrolling.
                    if (this.currentScrollTab != tabPage.Index)
                    {
                        if (this.isHorizontal)
                        {
                            // The usable edge is the end of the strip, or the start of the scroll
                            // buttons when they are visible. For example, with the strip ending at
                            // 300 and the back button starting at 260, a tab whose right edge is
                            // at 270 counts as hidden, and the strip scrolls forward by one.
                            int edge = tabStripBounds.Right;
                            if (scrollBackButton != null && scrollBackButton.IsVisible())
                            {
                                edge = scrollBackButton.Bounds.Left;
                            }

                            if (element.Bounds.Right >= edge)
                            {
                                if (currentScrollTab < elements.Count - 1)
                                {
                                    currentScrollTab += 1;
                                    needsScroll = true;
                                }
                            }
                            else if (element.Bounds.X < tabStripBounds.Left && currentScrollTab > 0)
                            {
                                currentScrollTab -= 1;
                                needsScroll = true;
                            }
                        }
                        else
                        {
                            // The vertical case applies the same rule with top and bottom in place
                            // of left and right.
                            int edge = tabStripBounds.Bottom;
                            if (scrollBackButton != null && scrollBackButton.IsVisible())
                            {
                                edge = scrollBackButton.Bounds.Top;
                            }

                            if (element.Bounds.Bottom >= edge)
                            {
                                if (currentScrollTab < elements.Count - 1)
                                {
                                    currentScrollTab += 1;
                                    needsScroll = true;
                                }
                            }
                            else if (element.Bounds.Top < tabStripBounds.Top && currentScrollTab > 0)
                            {
                                currentScrollTab -= 1;
                                needsScroll = true;
                            }
                        }

                        // The relayout runs only when the form is visible, since it needs a window
                        // to create a Graphics from.
                        if (needsScroll)
                        {
                            Form form = UIHelper.GetForm(this);
                            if (form != null && !form.Disposing && form.Visible)
                            {
                                Graphics g = this.CreateGraphics();
                                this.UpdateTabs(g);
                                g.Dispose();
                                g = null;
                            }
                            // The recursive call re-checks with the new position. Each call moves
                            // at most one step, and the checks against 0 and elements.Count - 1
                            // bound the recursion.
                            this.EnsureVisible(tabPage);
                            this.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the ImageList object from which this UITab takes its images. 
        /// </summary>
        [Description("The ImageList object from which this tabs takes its images."), DefaultValue(null), LocalizableAttribute(true)]
        public ImageList ImageList
        {
            get { return imageList; }
            set
            {
                if (imageList != value)
                {
                    imageList = value;
                    this.UpdateAllPages();
                }
            }
        }

        /// <summary>
        /// Specifies the size used to draw the images of the UITabPages.
        /// </summary>	
        [Description("The size used to draw images and icons on panels"), LocalizableAttribute(true)]
        public Size ImageSize
        {
            get { return imageSize; }
            set
            {
                // Only the strip is marked dirty here; pages are not remeasured as they are when
                // ItemSize or ImageList changes.
                if (imageSize != value)
                {
                    imageSize = value;
                    this.UpdateTabStripBounds();
                }
            }
        }
        /// <summary>
        /// Indicates whether the image size should be serialized.
        /// </summary>
        /// <returns>A bool value that determines whether the image size should be serialized.</returns>
        public bool ShouldSerializeImageSize()
        {
            // 16 by 16 is the default image size, matching the value Serialize omits and the
            // fallback Deserialize uses.
            return !imageSize.Equals(new Size(16, 16));
        }
        /// <summary>
        /// Resets the image size to its default value.
        /// </summary>
        public void ResetImageSize()
        {
            this.ImageSize = new Size(16, 16);
        }
				
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set
            {
                base.BackgroundImage = value;
            }
        }

        /// <summary>
        /// Represents the Style properties of the tabstrip.
        /// </summary>
        [Description("The format style properties used to draw the background of the tab strip."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle TabStripFormatStyle
        {
            // Created on first read so the property never returns null, even after Deserialize
            // left the field empty.
            get
            {
                if (tabStripFormatStyle == null)
                {
                    tabStripFormatStyle = new UIFormatStyle(this);
                }
                return tabStripFormatStyle;
            }
        }
        /// <summary>
        /// Represents the Style properties of the UITabPages.
        /// </summary>
        [Description("Represents the format style properties used to draw the background of the UITabPage."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle PanelFormatStyle
        {
            get
            {
                if (panelFormatStyle == null)
                {
                    panelFormatStyle = new UIFormatStyle(this);
                }
                return panelFormatStyle;
            }
        }


        /// <summary>
        /// Represents the Style properties of each UITabPage in its different states.
        /// </summary>
        [Description("Represents the object that holds the format styles used to draw the tab pages in their different states."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIStateStyles TabsStateStyles
        {
            get
            {
                if (tabsStateStyles == null)
                    tabsStateStyles = new UIStateStyles(this);
                return tabsStateStyles;
            }
        }

        /// <summary>
        /// Gets / sets the tabspace. The value only grows when set.
        /// </summary>
        internal int TabSpace
        {
            get { return tabSpace; }
            // Only larger values are kept: setting 30 and then 20 leaves 30. UpdateAllPages is the
            // only place that sets it back to zero.
            set
            {
                if (tabSpace < value)
                {
                    tabSpace = value;
                }
            }
        }

        /// <summary>
        /// Returns 0 when no tab is visible. When the space has been reset, every page is measured
        /// again, which can raise TabSpace, and the result is whatever TabSpace holds afterwards.
        /// </summary>
        private int GetTabArea(Graphics g)
        {
            if (!HasVisibleTabs)
                return 0;
            if (TabSpace == 0)
            {
                foreach (UITabPage pg in this.TabPages)
                {
                    pg.MeasureTab(g);
                }
            }
            return TabSpace;
        }
        
        /// <summary>
        /// Gets / sets the size of the tabs.
        /// </summary>
        [LocalizableAttribute(true), Description("Indicates the size of the control's tabs.")]
        public Size ItemSize
        {
            get { return this.itemSize; }
            set
            {
                if (itemSize != value)
                {
                    itemSize = value;
                    this.UpdateAllPages();
                }
            }
        }
        /// <summary>
        /// Indicates whether the tab size should be serialized.
        /// </summary>
        /// <returns>A bool value that specifies whether the tab size should be serialized.</returns>
        public bool ShouldSerializeItemSize()
        {
            return !itemSize.IsEmpty;
        }
        
        /// <summary>
        /// Resets the tab size to its default value.
        /// </summary>
        public void ResetItemSize()
        {
            this.ItemSize = Size.Empty;
        }

        /// <summary>
        /// Indicates whether the control will be drawn using Windows XP Visual Styles.
        /// </summary>
        [LocalizableAttribute(true), Description("Specifies whether the control will be drawn using Windows XP Visual Styles."), DefaultValue(true)]
        public bool UseThemes
        {
            get { return this.useThemes; }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    this.UpdateTabStripBounds();
                }
            }
            
        }

        /// <summary>
        /// Indicates the behavior that must be performed when the tabs must be resized.
        /// </summary>
        [DefaultValue(TabSizeMode.Normal), LocalizableAttribute(true), Description("Indicates how tabs are sized.")]
        public TabSizeMode SizeMode
        {
            get
            {
                return sizeMode;
            }
            set
            {
                if (sizeMode != value)
                {
                    sizeMode = value;
                    this.UpdateAllPages();
                }
            }
        }

        /// <summary>
        /// Swaps the given row of tabs with the last row.
        /// </summary>
        /// <param name="rows">The rows of tab elements.</param>
        /// <param name="rowIndex">The index of the row to swap with the last one.</param>
        /// <param name="vertical">True to swap the vertical positions, false to swap the horizontal ones.</param>
        private void SolveTabPageSpacing(ArrayList rows, int rowIndex, bool vertical)
        {
            // Swaps a row with the last row by exchanging their starting coordinates: every
            // element of one row takes the first-element position of the other row on the chosen
            // axis, together with its image and text rectangles and its Row number. For example,
            // if row 0 starts at Y 2 and the last row at Y 40, the elements of row 0 move to Y 40
            // and those of the last row to Y 2. Passing rows.Count does nothing.
            if (rowIndex != rows.Count)
            {
                ArrayList arrayList1 = (ArrayList)rows[rowIndex];
                ArrayList arrayList2 = (ArrayList)rows[rows.Count - 1];
                int num1;
                int num2;
                if (vertical)
                {
                    num1 = ((TabElement)arrayList1[0]).Bounds.Top;
                    num2 = ((TabElement)arrayList2[0]).Bounds.Top;
                }
                else
                {
                    num1 = ((TabElement)arrayList1[0]).Bounds.Left;
                    num2 = ((TabElement)arrayList2[0]).Bounds.Left;
                }
                foreach (TabElement element in arrayList1)
                {
                    element.Row = tabRows.Count - 1;
                    if (vertical)
                    {
                        element.Bounds.Y = num2;
                        element.ImageBounds.Y = num2;
                        element.TextBounds.Y = num2;
                    }
                    else
                    {
                        element.Bounds.X = num2;
                        element.ImageBounds.X = num2;
                        element.TextBounds.X = num2;
                    }
                }

                foreach (TabElement element in arrayList2)
                {
                    element.Row = rowIndex;
                    if (vertical)
                    {
                        element.Bounds.Y = num1;
                        element.ImageBounds.Y = num1;
                        element.TextBounds.Y = num1;
                    }
                    else
                    {
                        element.Bounds.X = num1;
                        element.TextBounds.X = num1;
                        element.ImageBounds.X = num1;
                    }
                }
                // The list entries are swapped last, so the rows list stays ordered by position
                // after the move.
                rows[rowIndex] = arrayList2;
                rows[rows.Count - 1] = arrayList1;
            }
        }

        /// <summary>
        /// Specifies the visual appearance of the tabs.
        /// </summary>
        [DefaultValue(TabVisualStyle.Light3D), LocalizableAttribute(false), Description("Specifies the visual appearance of the control's tabs.")]
        public TabVisualStyle VisualStyle
        {
            get { return tabVisualStyle; }
            set
            {
                if (tabVisualStyle != value)
                {
                    tabVisualStyle = value;
                    this.UpdateAllPages();
                }
            }
        }

        /// <summary>
        /// Indicates whether focus rectangles must be displayed on the tabs.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether the control should display focus rectangles on the tab pages.")]
        public bool ShowFocusRectangle
        {
            get { return showFocusRectangle; }
            set
            {
                // Only a repaint is needed, since the focus rectangle is drawn inside the existing
                // tab bounds.
                if (showFocusRectangle != value)
                {
                    showFocusRectangle = value;
                    this.Invalidate();
                }
            }
        }		

        /// <summary>
        /// Gets / sets the color of the border when VisualStyle.Flat is used.
        /// </summary>
        public Color FlatBorderColor
        {
            get { return flatBorderColor; }
            set
            {
                if (!flatBorderColor.Equals(value))
                {
                    flatBorderColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Indicated whether the FlatBorderColor should be serialized
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeFlatBorderColor()
        {
            // The color counts as the default when it equals SystemColors.ControlDark, the value
            // ResetFlatBorderColor restores.
            return !SystemColors.ControlDark.Equals(flatBorderColor);
        }
        
        /// <summary>
        /// Resets the FlatBorderColor to the default value (SystemColors.ControlDark).
        /// </summary>
        public void ResetFlatBorderColor()
        {
            this.FlatBorderColor = SystemColors.ControlDark;
        }

        /// <summary>
        /// Sets whether the tab text is drawn horizontally, measuring all the tabs again when it changes.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="g"></param>
        internal void SetHorizontalText(bool value, Graphics g)
        {
            // Changing the text direction alters tab sizes, so every page is measured again with
            // the given Graphics; a repeated call with the same value does nothing.
            if (this.horizontalText != value)
            {
                this.horizontalText = value;
                foreach (UITabPage page in TabPages)
                {
                    page.MeasureTab(g);
                }
            }
        }

        /// <summary>
        /// Looks after the given index first and only then before it, taking the first page whose
        /// tab is visible; the enabled state is not checked here. For example, with tabs 0 to 4 and
        /// only tab 1 visible, starting at 3 selects tab 1. With no visible tab, nothing is
        /// selected.
        /// </summary>
        internal void SelectNearestVisibleTab(int page)
        {
            for (int index = page + 1; index < this.itemTabs.Count; ++index)
            {
                UITabPage pageTab = this.itemTabs[index];
                if (pageTab.TabVisible)
                {
                    this.SelectedTab = pageTab;
                    return;
                }
            }

            for (int index = page - 1; index >= 0; --index)
            {
                UITabPage pageTab = this.itemTabs[index];
                if (pageTab.TabVisible)
                {
                    this.SelectedTab = pageTab;
                    return;
                }
            }
        }
       
        /// <summary>
        /// True when at least one page has TabVisible set. Selection, painting and the first-page
        /// logic in EndInit use it to decide whether a selection or a drawn strip is possible.
        /// </summary>
        internal bool HasVisibleTabs
        {
            get
            {
                foreach (UITabPage page in TabPages)
                {
                    if (page.TabVisible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        
        /// <summary>
        /// A page's own Image takes precedence; otherwise the image list entry at ImageIndex is
        /// used when the index is in range. An exception while reading the list yields null instead
        /// of propagating.
        /// </summary>
        internal Image GetImageToDraw(UITabPage page) 
        {
                if (page.Image != null) 
                {
                    return page.Image;
                }
                Image img;
                if ((page.ImageIndex >= 0) && (this.ImageList != null) && (page.ImageIndex < this.ImageList.Images.Count)) 
                {
                    try 
                    {
                        img = this.ImageList.Images[page.ImageIndex];
                    }
                    catch
                    {
                        img = null;
                    }
                } 
                else 
                {
                    return null;
                }
                return img;
        }

        internal TabElement GetElementAt(int x, int y)
        {
            if (elements.Count <= 0)
                return null;
            // Office2003 tabs are tested with IsPointInButton rather than with their bounds, and
            // the selected tab is tested first so that it takes points it shares with its
            // neighbours.
            if (this.tabVisualStyle == Janus.Windows.UI.Tab.TabVisualStyle.Office2003)
            {
                TabElement selectedElement = elements.GetElement(this.selectedTab);
                if (selectedElement != null && selectedElement.IsPointInButton(x, y, true))
                    return selectedElement;
                foreach (TabElement element in elements)
                {
                    // The third argument is true only for the element at the current scroll
                    // position in single-line mode; the selected element was already tested with
                    // true above.
                    if (element != selectedElement && element.IsPointInButton(x, y, element.Index == currentScrollTab && !this.multiLine))
                        return element;
                }
            }
            else
            {
                // Other styles use plain rectangle tests in collection order, so the first element
                // whose bounds contain the point wins.
                foreach (TabElement element in elements)
                {
                    if (element.Bounds.Contains(x, y))
                        return element;
                }
            }

            return null;
        }
		
		/// <summary>
		/// Indicates which UITabpage is found at the specified coordinate values.
		/// </summary>
		/// <param name="x">The x-coordinate of the control to evaluate.</param>
		/// <param name="y">The y-coordinate of the control to evaluate.</param>
		/// <returns>A UITabPage at the specified coordinates.</returns>
		public UITabPage GetTabAt(int x, int y)
		{
			// Returns the page of the element under the point, in client coordinates, or null when
			// no tab element is there.
			TabElement element = this.GetElementAt(x, y);
			if (element != null)
			{
				return element.TabPage;
			}
			return null;
		}
		/// <summary>
		/// Indicates which UITabpage is found at the specified Point.
		/// </summary>
		/// <param name="pt">The Point with the coordinates of the desired tab in this control.</param>
		/// <returns>A UITabPage at the specified point.</returns>
		public UITabPage GetTabAt(Point pt)
		{
			return GetTabAt(pt.X, pt.Y);
		}
		/// <summary>
		/// Indicates which UITabpage is found at the Cursor location.
		/// </summary>
		/// <returns>The UITabPage at the Cursor location.</returns>
		public UITabPage GetTabAt()
		{
			// The screen cursor position is converted to client coordinates before the hit test.
			Point pt = this.PointToClient(Cursor.Position);
			return this.GetTabAt(pt.X, pt.Y);
		}

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e">MouseEventArgs parameter.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing the mouse always unpresses both scroll buttons. The close button acts only
            // if it was pressed and the pointer is still over it, so moving off before releasing
            // cancels the close.
            if (scrollBackButton != null)
                scrollBackButton.Pressed = false;
            if (scrollForwardButton != null)
                scrollForwardButton.Pressed = false;
            if (closeButton != null && closeButton.Pressed)
            {
                closeButton.Pressed = false;
                if (closeButton.Bounds.Contains(e.X, e.Y))
                {
                    TabCancelEventArgs e2 = new TabCancelEventArgs(null, selectedTab);
                    this.OnClosingTab(e2);
                    // Closing hides the selected page's tab rather than removing the page.
                    // ClosingTab handlers can cancel it, and TabClosed reports the page that was
                    // selected when the close began.
                    if (!e2.Cancel)
                    {
                        TabEventArgs e3 = new TabEventArgs(null, selectedTab);
                        SelectedTab.TabVisible = false;
                        this.OnTabClosed(e3);
                    }
                }
            }

            // All press flags are cleared last, which also stops and disposes the scroll repeat
            // timer.
            CloseButtonPressed = false;
            BackButtonPressed = false;
            ForwardButtonPressed = false;
        }
        
        /// <summary>
        /// Moves the highlight to the next visible, enabled tab without wrapping around; in
        /// single-line mode the selection follows the highlight.
        /// </summary>
        private void MoveHotToNextTab()
        {
            int index = hotTab.index + 1;
            UITabPage page = GetNextVisibleTabPage(index, false);
            if (page != null)
            {
                HotTab = page;
                if (!MultiLine)
                {
                    SelectedTab = HotTab;
                }
            }
        }

        /// <summary>
        /// Used for Ctrl+Tab. The next visible, enabled tab after the selection is highlighted, and
        /// it is also selected unless the strip is multi-line. When none follows, the search wraps
        /// to the first such tab before the current one, and that tab is always selected. For
        /// example, with five tabs and the last one selected, tab 0 is selected.
        /// </summary>
        private void SelectNextTab()
        {
            int index = selectedTab.index + 1;
            UITabPage page = GetNextVisibleTabPage(index, false);
            if (page != null)
            {
                HotTab = page;
                if (!MultiLine)
                {
                    SelectedTab = HotTab;
                }
            }
            else
            {
                for (int i = 0; i < selectedTab.Index; i++)
                {
                    page = TabPages[i];
                    if (page.TabVisible && page.Enabled)
                    {
                        HotTab = page;
                        SelectedTab = HotTab;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Ctrl+Shift+Tab counterpart: it moves backward and, when nothing precedes the selection,
        /// wraps to the last visible, enabled tab, which may be the selected one itself.
        /// </summary>
        private void SelectPreviousTab()
        {
            int index = selectedTab.index - 1;
            UITabPage page = GetPreviousVisibleTabPage(index);
            if (page != null)
            {
                HotTab = page;
                if (!MultiLine)
                {
                    SelectedTab = HotTab;
                }
            }
            else
            {
                for (int i = itemTabs.Count - 1; i >= 0; i--)
                {
                    page = TabPages[i];
                    if (page.TabVisible && page.Enabled)
                    {
                        HotTab = page;
                        SelectedTab = HotTab;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Arrow-key counterpart of MoveHotToNextTab: there is no wrap-around, and the selection
        /// changes only in single-line mode.
        /// </summary>
        private void MoveHotToPreviousTab()
        {
            int index = hotTab.index - 1;
            UITabPage page = GetPreviousVisibleTabPage(index);
            if (page != null)
            {
                HotTab = page;
                if (!MultiLine)
                {
                    SelectedTab = HotTab;
                }
            }
        }

        /// <summary>
        /// Moves the highlight to the next row in multi-line mode, choosing the first tab in that
        /// row whose far edge reaches the start of the highlighted tab. For example, with the
        /// highlighted tab at X 80 and next-row tabs ending at 60, 120 and 180, the tab ending at
        /// 120 is chosen. Nothing happens on the last row.
        /// </summary>
        private void MoveToNextRow()
        {
            if (this.MultiLine)
            {
                TabElement element = elements.GetElement(hotTab);
                if (element != null && element.Row < tabRows.Count - 1)
                {
                    Rectangle bounds = element.Bounds;
                    ArrayList list = (ArrayList)tabRows[element.Row + 1];

                    if (this.isHorizontal)
                    {
                        foreach (TabElement item in list)
                        {
                            if (item.Bounds.Right >= bounds.X)
                            {
                                HotTab = item.TabPage;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (TabElement item in list)
                        {
                            if (item.Bounds.Bottom >= bounds.Y)
                            {
                                HotTab = item.TabPage;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MoveToNextRow for the preceding row; nothing happens on the first row.
        /// </summary>
        private void MoveToPreviousRow()
        {
            if (this.MultiLine)
            {
                TabElement element = elements.GetElement(hotTab);
                if (element != null && element.Row > 0)
                {
                    Rectangle bounds = element.Bounds;
                    ArrayList list = (ArrayList)tabRows[element.Row - 1];

                    if (this.isHorizontal)
                    {
                        foreach (TabElement item in list)
                        {
                            if (item.Bounds.Right >= bounds.X)
                            {
                                HotTab = item.TabPage;
                                break;
                            }
                        }
                    }
                    else
                    {
                        foreach (TabElement item in list)
                        {
                            if (item.Bounds.Bottom >= bounds.Y)
                            {
                                HotTab = item.TabPage;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Processes a mnemonic character.
        /// </summary>
        /// <remarks>If the mnemonic matches the text of an enabled and visible page, that page is
        /// selected and receives the focus.
        /// </remarks>
        /// <param name="charCode">The character to evaluate against the mnemonics of the pages contained in the UITab.</param>
        /// <returns>returns true if the method processed a mnemonic, or false if not.</returns>
        protected override bool ProcessMnemonic(char charCode)
        {
            // Mnemonics are handled only while the control is enabled and visible, and only pages
            // that are enabled and have a visible tab take part; the first match in collection
            // order wins.
            if (this.Enabled && this.Visible)
            {
                foreach (UITabPage page in itemTabs)
                {
                    if (page.Enabled && page.TabVisible && Control.IsMnemonic(charCode, page.Text))
                    {
                        if (!page.Selected)
                            SelectedTab = page;
                        // With FocusOnClick, the page itself takes focus; otherwise focus moves to
                        // the first tab-stop control inside the page, searching nested children
                        // and wrapping around.
                        if (FocusOnClick)
                            page.Focus();
                        else
                            page.SelectNextControl(page, true, true, true, true);
                        return true;
                    }
                }
            }

            // Unmatched characters go to the base class so that other controls on the form can
            // still handle them.
            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// Processes the navigation keys of the tab strip.
        /// </summary>
        /// <param name="keyData">The keyData submitted to be processed.</param>
        /// <returns>returns true if the key was processed, or false if not.</returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Ctrl+Tab and Ctrl+Shift+Tab work only while a page is selected and the tabs are
            // shown; both prepare the focus change before moving.
            if (selectedTab != null && ShowTabs)
            {
                if (keyData == (Keys.Control | Keys.Shift | Keys.Tab))
                {
                    UIHelper.PrepareFocusChange(this);
                    SelectPreviousTab();
                    return true;
                }
                if (keyData == (Keys.Control | Keys.Tab))
                {
                    UIHelper.PrepareFocusChange(this);
                    SelectNextTab();
                    return true;
                }
            }
            // The remaining keys need a keyboard highlight, which exists only while the control
            // has focus. Arrow keys map to tab or row moves according to the edge the strip sits
            // on, and they are always reported as handled, even when no move was possible.
            if (hotTab != null)
            {
                switch (keyData)
                {
                    // Enter selects the highlighted page when it is enabled and not yet selected;
                    // otherwise the key falls through to the base handling.
                    case Keys.Enter:
                        if (hotTab.Enabled && SelectedTab != hotTab)
                        {
                            SelectedTab = hotTab;
                            return true;
                        }
                        break;
                    // For a top strip, Up goes to the previous row; a bottom strip reverses that,
                    // and side strips treat Up as the previous tab.
                    case Keys.Up:
                        switch (this.TabStripAlignment)
                        {
                            case TabStripAlignment.Top: this.MoveToPreviousRow(); break;
                            case TabStripAlignment.Bottom: this.MoveToNextRow(); break;
                            case TabStripAlignment.Left:
                            case TabStripAlignment.Right: this.MoveHotToPreviousTab(); break;
                        } return true;
                    // Left goes to the previous row on a left-hand strip and to the next row on a
                    // right-hand strip, because the rows run outward from opposite edges.
                    case Keys.Left:
                        switch (this.TabStripAlignment)
                        {
                            case TabStripAlignment.Top:
                            case TabStripAlignment.Bottom: this.MoveHotToPreviousTab(); break;
                            case TabStripAlignment.Left: this.MoveToPreviousRow(); break;
                            case TabStripAlignment.Right: this.MoveToNextRow(); break;
                        } return true;
                    case Keys.Down:
                        switch (this.TabStripAlignment)
                        {
                            case TabStripAlignment.Top: this.MoveToNextRow(); break;
                            case TabStripAlignment.Bottom: this.MoveToPreviousRow(); break;
                            case TabStripAlignment.Left:
                            case TabStripAlignment.Right: this.MoveHotToNextTab(); break;
                        } return true;
                    case Keys.Right:
                        switch (this.TabStripAlignment)
                        {
                            case TabStripAlignment.Top:
                            case TabStripAlignment.Bottom: this.MoveHotToNextTab(); break;
                            case TabStripAlignment.Left: this.MoveToNextRow(); break;
                            case TabStripAlignment.Right: this.MoveToPreviousRow(); break;
                        } return true;	
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus clears the keyboard highlight, so no focus rectangle is drawn;
            // OnGotFocus puts it back on the selected page.
            base.OnLostFocus(e);
            UIHelper.RemoveFocus(this, false);
            HotTab = null;
        }
		
        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            // The highlight starts on the selected page whenever focus arrives, and the control is
            // repainted so the focus rectangle appears.
            base.OnGotFocus(e);
            HotTab = SelectedTab;
            Invalidate();
        }
        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <returns>This method is not relevant for this class.</returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new UITabAccessibleObject(this);
        }
		/// <summary>
		/// This method is not relevant for this class.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
            // Only presses inside the strip count. The scroll and close buttons are checked first
            // with force set, so a press on one of them stops further handling. Disabled pages and
            // hidden elements ignore clicks.
            if (tabStripBounds.Contains(e.X, e.Y))
            {
                if (this.UpdateButtonsState(new Point(e.X, e.Y), true, e.Button == MouseButtons.Left, true))
                    return;
                TabElement element = this.GetElementAt(e.X, e.Y);
                if (element != null && element.TabPage.Enabled && element.IsVisible())
                {
                    // With FocusOnClick, the control first tries to take focus. If focus did not
                    // arrive and the control is not in design mode, the click changes nothing;
                    // otherwise the highlight moves to the clicked tab before the tab is selected.
                    if (focusOnClick)
                    {
                        UIHelper.PrepareFocusChange(this);
                        if (!Focused && !DesignMode)
                            return;
                        HotTab = element.TabPage;
                    }
                    SelectedTab = element.TabPage;
                }
            }
		}

        /// <summary>
        /// Pressing the back button scrolls one step at once and starts the repeat timer, using the
        /// system double-click time as the first delay; releasing it stops and disposes the timer.
        /// </summary>
        internal bool BackButtonPressed
        {
            get { return this.isBackButtonPressed; }
            set
            {
                if (this.isBackButtonPressed == value)
                    return;

                this.isBackButtonPressed = value;

                if (this.scrollBackButton != null)
                    this.scrollBackButton.UpdateButtonStyle(value);

                if (this.isBackButtonPressed)
                {
                    this.ScrollBack();
                    if (this.scrollButtonsTimer == null)
                    {
                        this.scrollButtonsTimer = new Timer();
                        this.scrollButtonsTimer.Tick += new EventHandler(this.ScrollControlClick);
                    }
                    this.scrollButtonsTimer.Interval = SystemInformation.DoubleClickTime;
                    this.scrollButtonsTimer.Start();
                }
                else if (this.scrollButtonsTimer != null)
                {
                    // The field is cleared before the timer is stopped, unhooked and disposed, so
                    // the next press creates a new timer.
                    try
                    {
                        Timer timer = this.scrollButtonsTimer;
                        this.scrollButtonsTimer = null;
                        timer.Stop();
                        timer.Tick -= new EventHandler(this.ScrollControlClick);
                        if (timer != null)
                        {
                            timer.Dispose();
                            timer = null;
                        }
                    }
                    catch { }
                }

                // Accessibility clients are notified with index elements.Count, the position right
                // after the last tab element; the forward button uses elements.Count + 1.
                if (this.scrollBackButton != null)
                {
                    try
                    {
                        this.AccessibilityNotifyClients(AccessibleEvents.Focus, this.elements.Count);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Same as BackButtonPressed, but for the forward direction. Both share one timer field, so
        /// pressing one while the other is held reuses the running timer.
        /// </summary>
        internal bool ForwardButtonPressed
        {
            get { return this.isForwardButtonPressed; }
            set
            {
                if (this.isForwardButtonPressed == value) 
                    return;

                this.isForwardButtonPressed = value;

                if (this.scrollForwardButton != null)
                    this.scrollForwardButton.UpdateButtonStyle(value);

                if (this.isForwardButtonPressed)
                {
                    this.ScrollForward();
                    if (this.scrollButtonsTimer == null)
                    {
                        this.scrollButtonsTimer = new Timer();
                        this.scrollButtonsTimer.Tick += new EventHandler(this.ScrollControlClick);
                    }
                    this.scrollButtonsTimer.Interval = SystemInformation.DoubleClickTime;
                    this.scrollButtonsTimer.Start();
                }
                else if (this.scrollButtonsTimer != null)
                {
                    try
                    {
                        Timer timer = this.scrollButtonsTimer;
                        this.scrollButtonsTimer = null;
                        timer.Stop();
                        timer.Tick -= new EventHandler(this.ScrollControlClick);
                        if (timer != null)
                        {
                            timer.Dispose();
                            timer = null;
                        }
                    }
                    catch { }
                }

                if (this.scrollForwardButton != null)
                {
                    try
                    {
                        this.AccessibilityNotifyClients(AccessibleEvents.Focus, this.elements.Count + 1);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Unlike the scroll buttons, pressing the close button does nothing by itself; the close
        /// happens in OnMouseUp.
        /// </summary>
        internal bool CloseButtonPressed
        {
            get { return this.isCloseButtonPressed; }
            set
            {
                if (this.isCloseButtonPressed != value)
                {
                    this.isCloseButtonPressed = value;

                    if (this.closeButton != null)
                        this.closeButton.UpdateButtonStyle(value);
                }
            }
        }

        /// <summary>
        /// The hot flags only pass the new state to the button element through SetHoverState;
        /// nothing else is recalculated.
        /// </summary>
        internal bool ForwardButtonHot
        {
            get { return this.isForwardButtonHot; }
            set
            {
                if (this.isForwardButtonHot != value)
                {
                    this.isForwardButtonHot = value;

                    if (this.scrollForwardButton != null)
                        this.scrollForwardButton.SetHoverState(value);
                }
            }
        }

        internal bool BackButtonHot
        {
            get { return this.isBackButtonHot; }
            set
            {
                if (this.isBackButtonHot != value)
                {
                    this.isBackButtonHot = value;

                    if (this.scrollBackButton != null)
                        this.scrollBackButton.SetHoverState(value);
                }
            }
        }

        internal bool CloseButtonHot
        {
            get { return this.isCloseButtonHot; }
            set
            {
                if (this.isCloseButtonHot != value)
                {
                    this.isCloseButtonHot = value;

                    if (this.closeButton != null)
                        this.closeButton.SetHoverState(value);
                }
            }
        }

        /// <summary>
        /// The close button is enabled only when the selected page allows closing; with no
        /// selection it is left as it is.
        /// </summary>
        internal void UpdateCloseButton()
        {
            if (this.closeButton != null && this.selectedTab != null)
                this.closeButton.SetEnabled(this.selectedTab.AllowClose);
        }

        /// <summary>
        /// Steps back one tab when the back button exists, is enabled and the strip is not at its
        /// start; the strip is then marked for relayout.
        /// </summary>
        internal void ScrollBack()
        {
            if (this.scrollBackButton != null && this.scrollBackButton.IsEnabled() && this.currentScrollTab > 0)
            {
                this.currentScrollTab--;
                this.UpdateTabStripBounds();
            }
        }

        /// <summary>
        /// Stops at elements.Count - 1, so at most the last tab can become the scroll position.
        /// </summary>
        internal void ScrollForward()
        {
            if (this.scrollForwardButton != null && this.scrollForwardButton.IsEnabled() && this.currentScrollTab < this.elements.Count - 1)
            {
                this.currentScrollTab++;
                this.UpdateTabStripBounds();
            }
        }

        /// <summary>
        /// Checks the back, forward and close buttons in that order and returns true as soon as the
        /// point is over one; each button the point is not over loses its hot and pressed state.
        /// The pressed state is set only for an enabled button, and only when it was already
        /// pressed or force is true, so dragging back onto the pressed button resumes it while
        /// sliding onto another button does not press it. Disabled buttons still consume the point.
        /// </summary>
        private bool UpdateButtonsState(Point pt, bool hot, bool pressed, bool force)
        {
            if (this.scrollBackButton != null)
            {
                if (this.scrollBackButton.Bounds.Contains(pt))
                {
                    this.ForwardButtonHot = false;
                    this.CloseButtonHot = false;
                    if (this.scrollBackButton.IsEnabled())
                    {
                        this.BackButtonHot = hot;
                        if (pressed && (this.scrollBackButton.Pressed || force))
                        {
                            this.scrollBackButton.Pressed = true;
                            this.BackButtonPressed = pressed;
                        }
                    }
                    return true;
                }
                this.BackButtonHot = false;
                this.BackButtonPressed = false;
            }
            if (this.scrollForwardButton != null)
            {
                if (this.scrollForwardButton.Bounds.Contains(pt))
                {
                    this.CloseButtonHot = false;
                    if (this.scrollForwardButton.IsEnabled())
                    {
                        this.ForwardButtonHot = hot;
                        if (pressed && (this.scrollForwardButton.Pressed || force))
                        {
                            this.scrollForwardButton.Pressed = true;
                            this.ForwardButtonPressed = pressed;
                        }
                    }
                    return true;
                }
                this.ForwardButtonHot = false;
                this.ForwardButtonPressed = false;
            }
            if (this.closeButton != null)
            {
                if (this.closeButton.Bounds.Contains(pt))
                {
                    if (this.closeButton.IsEnabled())
                    {
                        this.CloseButtonHot = hot;
                        if (pressed && (this.closeButton.Pressed || force))
                        {
                            this.closeButton.Pressed = true;
                            this.CloseButtonPressed = pressed;
                        }
                    }
                    return true;
                }
                this.CloseButtonHot = false;
                this.CloseButtonPressed = false;
            }

            return false;
        }
		
        /// <summary>
        /// Indicates whether the control receives the focus when a tab is clicked.
        /// </summary>
        [DefaultValue(true), LocalizableAttribute(true), Description("Indicates whether the control can receive keyboard focus")]
		public bool FocusOnClick
		{
			get { return focusOnClick; }
			set { focusOnClick = value; }
		}

        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Inside the strip, a left-button drag first tries to keep or resume a button press.
            // Otherwise hover is updated, with buttons taking precedence over tabs, so a tab never
            // shows hover while the pointer is over a button.
            base.OnMouseMove(e);
            if (tabStripBounds.Contains(e.X, e.Y))
            {
                Point pt = new Point(e.X, e.Y);
                if (e.Button == MouseButtons.Left && this.UpdateButtonsState(pt, true, true, false))
                {
                    return;
                }
               if (this.UpdateButtonsState(pt, true, false, false)) 
                {
                    this.HoverElement = null;
                    return;
                }
                TabElement element = this.GetElementAt(e.X, e.Y);
                this.HoverElement = element;
            }
        }
		/// <summary>
		/// This method is not relevant for this class.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseLeave(EventArgs e)
		{
            // Leaving the control clears every hot and pressed flag, which also stops any scroll
            // repeat, and removes tab hover together with its tooltip.
            base.OnMouseLeave(e);
            this.BackButtonHot = false;
            this.ForwardButtonHot = false;
            this.BackButtonPressed = false;
            this.ForwardButtonPressed = false;
            this.HoverElement = null;
            this.CloseButtonHot = false;
            this.CloseButtonPressed = false;
		}

        /// <summary>
        /// Both tooltip objects are disposed and cleared, so the next hover creates a new one.
        /// </summary>
        internal void RemoveToolTips()
        {
            if (this.controlBoxToolTip != null)
            {
                this.controlBoxToolTip.HideTip();
                this.controlBoxToolTip = null;
            }
            if (this.toolTip != null)
            {
                this.toolTip.Dispose();
                this.toolTip = null;
            }
        }

        private void UpdateToolTipState(TabElement button)
        {
            // No element, no page, or an empty tooltip text removes any tooltip that is showing.
            if (button == null || button.TabPage == null ||
                (button.TabPage.ToolTipText != null &&
                button.TabPage.ToolTipText.Length == 0))
            {
                this.RemoveToolTips();
                return;
            }

            if (ShowToolTips)
            {
                string toolTipText = button.TabPage.ToolTipText;
                // A themed tooltip is used when the platform supports one; it is created once and
                // then shown again with each new text. Otherwise a standard ToolTip is attached to
                // the whole control, with ShowAlways set so it also appears while the form is
                // inactive.
                if (ThemeSupport.c())
                {
                    if (this.controlBoxToolTip == null)
                    {
                        this.controlBoxToolTip = new CustomToolTip(this.Font);
                        this.controlBoxToolTip.Show(toolTipText, this);
                    }
                    else {
                        this.controlBoxToolTip.ShowTip(toolTipText);
                    }
                }
                else
                {
                    if (this.toolTip == null)
                    {
                        this.toolTip = new ToolTip();
                        this.toolTip.ShowAlways = true;
                    }
                    this.toolTip.SetToolTip(this, toolTipText);
                }
            }
        }

        /// <summary>
        /// Switching the hovered element clears hover on the previous one, updates the tooltip for
        /// the new one and marks it hovered only when its page is enabled. In the multi-line
        /// Office2003 style, the whole control is repainted.
        /// </summary>
        internal TabElement HoverElement
        {
            get { return this.hoverButton; }
            set
            {
                if (this.hoverButton != value)
                {
                    if (this.hoverButton != null) 
                        this.hoverButton.SetHoverState(false);
                    hoverButton = value;
                    this.UpdateToolTipState(hoverButton);
                    if (hoverButton != null && hoverButton.TabPage.Enabled)
                    {
                        hoverButton.SetHoverState(true);
                    }
                    if (multiLine && this.VisualStyle == TabVisualStyle.Office2003)
                    {
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// A change in theming marks the strip dirty, so the next layout is done for the new
        /// drawing mode.
        /// </summary>
        internal bool IsThemed
        {
            get { return this.isThemed; }
            set
            {
                if (this.isThemed != value)
                {
                    this.isThemed = value;
                    UpdateTabStripBounds();
                }
            }
        }

        /// <summary>
        /// Theming is decided on every paint: UseThemes must be set and a theme must be active for
        /// the chosen style. The order is layout if dirty, strip background, page area, then tabs
        /// and buttons.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (useThemes && ThemeSupport.d())
            {
                IsThemed = true;
                if (this.themeRenderer == null)
                {
                    this.themeRenderer = new ThemeRenderer("TabStrip", VisualStyle == TabVisualStyle.Office2003);
                }
            }
            else
            {
                IsThemed = false;
            }
            // The layout happens here, with the paint Graphics, whenever something has marked the
            // strip dirty.
            if (isTabDirty)
                this.UpdateTabs(pe.Graphics);
            // The strip background is painted here for classic drawing and always for Office2003;
            // other themed styles skip this step.
            if (themeRenderer == null || VisualStyle == TabVisualStyle.Office2003)
                this.DrawTabStripBackground(pe.Graphics, pe.ClipRectangle);
            UIStateStyles uistates = GetStates(false);
            // With no visible tab, the whole client area is treated as the page area and no tabs
            // are drawn; the state styles and the renderer are disposed before the early return.
            if (!this.HasVisibleTabs)
            {
                if (!this.isThemed)
                {
                    UIFormatStyle formatStyle = this.PanelFormatStyle;
                    UIHelper.FillBackground(pe.Graphics, formatStyle, pe.ClipRectangle, this.ClientRectangle);
                    formatStyle.Dispose();
                }

                this.DrawTabContentBackground(pe.Graphics, this.ClientRectangle, uistates);
                uistates.Dispose();
                if (themeRenderer != null)
                {
                    themeRenderer.Dispose();
                    themeRenderer = null;
                }
                return;
            }

            // The page area is drawn first and the tabs after it, so the tabs lie over the page
            // border where they meet. The tabs are skipped when the clip does not reach the strip
            // widened by 2 pixels, the same margin DrawTabArea clips to.
            this.DrawTabContentBackground(pe.Graphics, pageBounds, uistates);
            if (!tabStripBounds.IsEmpty)
            {
                Rectangle clipRectangle = tabStripBounds;
                clipRectangle.Inflate(2, 2);
                if (pe.Graphics.ClipBounds.IntersectsWith(clipRectangle))
                {
                    this.DrawTabArea(pe.Graphics, uistates);
                    this.UpdateButtons(pe.Graphics);
                }
            }

            uistates.Dispose();

            // The renderer lives only for one paint; it is disposed here and recreated when
            // needed.
            if (themeRenderer != null)
            {
                themeRenderer.Dispose();
                themeRenderer = null;
            }
            base.OnPaint(pe);
        }

        /// <summary>
        /// Refreshes the UITab.
        /// </summary>
        /// <param name="e">Not relevant for this method.</param>
        protected override void OnResize(EventArgs e)
        {
            // Only a created control with a non-empty client area is laid out at once, and errors
            // during that early layout are ignored. In every case the strip is marked dirty for
            // the next paint.
            base.OnResize(e);
            if (this.Created && this.ClientRectangle.Width > 0 && this.ClientRectangle.Height > 0) 
            {
                try
                {
                    Graphics g = this.CreateGraphics();
                    this.UpdateTabs(null);
                    g.Dispose();
                    g = null;
                }
                catch { }
            }
            this.UpdateTabStripBounds();
        }
        
        /// <summary>
        /// Updates the UITab.
        /// </summary>
        /// <param name="e">Not relevant for this method.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.UpdateAllPages();
        }

        /// <summary>
        /// Image mode never shows text, ImageAndTextOnSelected shows it only on the selected tab,
        /// and every other mode always shows it.
        /// </summary>
        private bool CanDrawText(TabElement element)
        {
            if (tabDisplay == TabDisplay.Image)
                return false;

            return (tabDisplay != TabDisplay.ImageAndTextOnSelected ? true : element.IsSelected());
        }

        /// <summary>
        /// The precedence is selected, then disabled, then hover, then normal, so a selected tab
        /// under the mouse still reports the selected state; the number is passed to the theme
        /// renderer as the tab state.
        /// </summary>
        private int GetButtonState(TabElement element)
        {
            if (element.IsSelected())
                return 3;

            if (!element.IsEnabled())
                return 4;

            if (element.IsHover())
                return 2;

            return 1;
        }

        /// <summary>
        /// Themed drawing path: unselected tabs are drawn in collection order and the selected tab
        /// last, so it lies over its neighbours. Elements that are hidden or fall outside the strip
        /// are skipped.
        /// </summary>
        private void DrawButtons(Graphics g, UIStateStyles tabStyles)
        {
            if(themeRenderer == null)
                themeRenderer = new ThemeRenderer("TabStrip", VisualStyle == TabVisualStyle.Office2003);

            Rectangle buttonsRect = Rectangle.Empty;
            TabElement selectedElem = null;

            // Text is centred on one line, trimmed with an ellipsis at word boundaries, rotated
            // when text is not horizontal, and drawn with mnemonic underlines.
            StringFormat stringformat = new StringFormat();
            stringformat.LineAlignment = StringAlignment.Center;
            stringformat.Alignment = StringAlignment.Center;
            stringformat.FormatFlags |= StringFormatFlags.NoWrap;
            stringformat.Trimming = StringTrimming.EllipsisWord;
            if (!horizontalText)
                stringformat.FormatFlags |= StringFormatFlags.DirectionVertical;
            stringformat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            foreach (TabElement jsn in elements)
            {
                buttonsRect = jsn.Bounds;

                if (jsn.IsVisible())
                {
                    if (!Rectangle.Intersect(tabStripBounds, buttonsRect).IsEmpty)
                    {
                        int bstate = GetButtonState(jsn);
                        if (jsn.IsSelected())
                        {
                            selectedElem = jsn;
                        }
                        else
                        {
                            themeRenderer.DrawTab(g, buttonsRect, alignment, 1, bstate, false);
                            UIStateStyles uistates = tabStyles.Merge(jsn.TabPage.StateStyles);
                            UIFormatStyle formatStyle = GetFormatStyle(uistates, jsn, jsn.IsEnabled(), jsn.IsHover(), jsn.IsSelected());
                            DrawTabContent(g, jsn, formatStyle.GetFont(this.Font), stringformat, formatStyle.ForeBrush, false, false, SystemColors.Menu);
                            tabStyles.Dispose();
                            formatStyle.Dispose();
                        }
                    }
                }
            }

            if (selectedElem != null)
            {
                bool flag = false;
                int bg = GetButtonState(selectedElem);
                buttonsRect = selectedElem.Bounds;
                int nz = 1;

                // The part passed for the selected tab depends on whether the tab touches the
                // client edges: 1 by default, 2 when it starts at the left or top edge, 3 when it
                // ends at the right or bottom edge, and 2 with the size reduced by 2 and the flag
                // set when it spans both. For example, a tab from 0 to 200 in a control 200 pixels
                // wide is drawn 198 wide with part 2.
                if (isHorizontal)
                {
                    if (buttonsRect.X == base.ClientRectangle.X)
                    {
                        nz = 2;
                    }

                    if (buttonsRect.Right == base.ClientRectangle.Right)
                    {
                        if (nz == 2)
                        {
                            buttonsRect.Width -= 2; flag = true;
                        }
                        else
                            nz = 3;
                    }
                }
                else
                {
                    if (buttonsRect.Y == base.ClientRectangle.Y)
                    {
                        nz = 2;
                    }
                    if (buttonsRect.Bottom == base.ClientRectangle.Bottom)
                    {
                        if (nz == 2)
                        {
                            buttonsRect.Height -= 2; flag = true;
                        }
                        else
                            nz = 3;
                    }
                }
                themeRenderer.DrawTab(g, buttonsRect, alignment, nz, bg, flag);
                UIStateStyles uistates = tabStyles.Merge(selectedElem.TabPage.StateStyles);
                UIFormatStyle uiformatstyle = GetFormatStyle(uistates, selectedElem, selectedElem.IsEnabled(), selectedElem.IsHover(), true);
                DrawTabContent(g, selectedElem, uiformatstyle.GetFont(this.Font), stringformat, uiformatstyle.ForeBrush, false, true, SystemColors.Menu);
                uiformatstyle.Dispose();
                uistates.Dispose();
            }
        }

        /// <summary>
        /// Draws the image, then the text, then a dotted focus rectangle on the highlighted tab
        /// while the control has focus.
        /// </summary>
        private void DrawTabContent(Graphics g, TabElement element, Font font, StringFormat stringFormat, Brush brush, bool isFlat, bool isSelected, Color color)
        {
            if (!element.ImageBounds.IsEmpty && this.tabDisplay != Janus.Windows.UI.Tab.TabDisplay.Text)
            {
                Size imageSize = Size.Empty;
                Rectangle iconRect = element.ImageBounds;

                // The image size comes from ImageSize when set, else from the page icon, else from
                // the element image, and the image is then centred in its rectangle. For example,
                // a 16 by 16 image in a 24 by 20 rectangle moves right 4 and down 2.
                if (!this.imageSize.IsEmpty)
                    imageSize = this.imageSize;
                else if (element.TabPage.Icon != null)
                    imageSize = element.TabPage.Icon.Size;
                else if (element.Image != null)
                    imageSize = element.Image.Size;

                iconRect.X += (iconRect.Width - imageSize.Width) / 2;
                iconRect.Y += (iconRect.Height - imageSize.Height) / 2;

                // For bottom strips the image moves up one pixel, and for left strips it moves
                // left one pixel.
                if (this.alignment == TabStripAlignment.Bottom)
                    iconRect.Y -= 1;

                if (this.alignment == TabStripAlignment.Left)
                    iconRect.X -= 1;

                iconRect.Size = imageSize;
                int imageIndex = -1;
                // The image index is passed only when the page has no Image of its own, so the
                // page image takes precedence when UIHelper draws.
                if (element.TabPage.Image == null)
                    imageIndex = element.TabPage.ImageIndex;

                UIHelper.DrawTabImage(g, element.TabPage.Icon, element.Image, imageIndex, this.ImageList, iconRect, 
                    element.IsEnabled(), element.IsHover(), isSelected, color, Janus.Windows.UI.VisualStyle.Standard, 
                    this.UseThemes, (ImageAttributes)null);
            }

            // Text is drawn only when the display mode allows it, a brush exists and the layout
            // gave the element a text rectangle.
            if (this.CanDrawText(element) && brush != null && !element.TextBounds.IsEmpty)
            {
                Rectangle rect = element.TextBounds;
                g.DrawString(element.Text, font, brush, rect, stringFormat);
            }

            if (this.showFocusRectangle && Focused && element.TabPage == this.HotTab)
            {
                Rectangle rect = element.Bounds;

                // In Office2003 the focus rectangle leaves out the leading part of the tab: a
                // horizontal tab gives up a square as wide as the tab is tall, or 5 pixels for
                // vertical text. For example, an 80 by 20 tab becomes 60 wide starting 20 pixels
                // in, then 56 by 18 after inflation, shifted one pixel toward the page.
                if (this.VisualStyle == TabVisualStyle.Office2003)
                {
                    if (this.isHorizontal)
                    {
                        if (!this.multiLine || element.IsVisible())
                        {
                            if (this.textOrientation != Janus.Windows.UI.Tab.TextOrientation.Vertical)
                            {
                                rect.Width -= rect.Height;
                                rect.X += rect.Height;
                            }
                            else
                            {
                                rect.Width -= 5;
                                rect.X += 5;
                                rect.Inflate(0, -1);
                            }
                        }

                        rect.Inflate(-2, -1);

                        if (this.alignment == TabStripAlignment.Top)
                            rect.Y += 1;
                        else
                            rect.Y -= 1;
                    }
                    else
                    {
                        if (!this.multiLine || element.IsVisible())
                        {
                            if (this.textOrientation != Janus.Windows.UI.Tab.TextOrientation.Horizontal)
                            {
                                rect.Height -= rect.Width;
                                rect.Y += rect.Width;
                            }
                            else
                            {
                                rect.Height -= 5;
                                rect.Y += 5;
                                rect.Inflate(-1, 0);
                            }
                        }
                        rect.Inflate(-1, -2);
                        if (this.alignment == TabStripAlignment.Left)
                            rect.X += 1;
                        else
                            rect.X -= 1;
                    }
                }
                else
                {
                    // Other styles simply inset the focus rectangle by 3 pixels on each side.
                    rect.Inflate(-3, -3);
                }

                Pen pen;
                // The dotted pen uses the text brush, so the rectangle matches the text color, or
                // ControlText when there is no brush.
                if (brush != null)
                {
                    pen = new Pen(brush);
                }
                else
                {
                    pen = new Pen(SystemColors.ControlText);
                }

                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                UIHelper.DrawRectangle(g, pen, rect);

                pen.Dispose();
                pen = null;
            }
        }

        /// <summary>
        /// Draws the close button and the pair of scroll buttons. Themed non-Office2003 drawing
        /// uses the renderer's button methods, and other styles draw their own. In the Standard
        /// style, the strip background behind the buttons is painted first, across the full depth
        /// of the strip, so tabs under the buttons are covered.
        /// </summary>
        private void UpdateButtons(Graphics g)
        {
            if (closeButton != null)
            {
                if (isThemed && this.VisualStyle != TabVisualStyle.Office2003)
                {
                    ThemeRenderer.DrawCloseButton(g, closeButton.Bounds, closeButton.IsHover(), closeButton.IsSelected(), Enabled && closeButton.IsEnabled());
                }
                else
                {
                    if (this.tabVisualStyle == TabVisualStyle.Normal)
                    {
                        UIFormatStyle formatstylebackgroundColor = new UIFormatStyle(TabStripFormatStyle);
                        if (formatstylebackgroundColor.BackColor.IsEmpty)
                        {
                            formatstylebackgroundColor.BackColor = this.BackColor;
                        }

                        Rectangle rect;
                        if (isHorizontal)
                        {
                            rect = new Rectangle(closeButton.Bounds.Left, tabStripBounds.Y, closeButton.Bounds.Width, tabStripBounds.Height);
                        }
                        else
                        {
                            rect = new Rectangle(tabStripBounds.X, closeButton.Bounds.Top, tabStripBounds.Width, closeButton.Bounds.Height);
                        }

                        Brush brushbk = formatstylebackgroundColor.GetCapBrush(rect);
                        if (brushbk != null)
                        {
                            g.FillRectangle(brushbk, rect);
                        }
                        formatstylebackgroundColor.Dispose();
                    }
                    this.DrawButton(g, closeButton.Bounds, true, -1, horizontalText, closeButton.IsHover(), closeButton.IsSelected(), Enabled && closeButton.IsEnabled());
                }
            }

            if (scrollBackButton != null)
            {
                if (isThemed && this.VisualStyle != TabVisualStyle.Office2003)
                {
                    if (isHorizontal)
                    {
                        ThemeRenderer.DrawScrollLeftButton(g, scrollBackButton.Bounds, scrollBackButton.IsHover(), scrollBackButton.IsSelected(), Enabled && scrollBackButton.IsEnabled());
                        ThemeRenderer.DrawScrollRightButton(g, scrollForwardButton.Bounds, scrollForwardButton.IsHover(), scrollForwardButton.IsSelected(), Enabled && scrollForwardButton.IsEnabled());
                        return;
                    }
                    ThemeRenderer.DrawScrollUpButton(g, scrollBackButton.Bounds, scrollBackButton.IsHover(), scrollBackButton.IsSelected(), Enabled && scrollBackButton.IsEnabled());
                    ThemeRenderer.DrawScrollDownButton(g, scrollForwardButton.Bounds, scrollForwardButton.IsHover(), scrollForwardButton.IsSelected(), Enabled && scrollForwardButton.IsEnabled());
                    return;
                }

                if (this.tabVisualStyle == TabVisualStyle.Normal)
                {
                    UIFormatStyle formatstylebackgroundColor = new UIFormatStyle(TabStripFormatStyle);
                    if (formatstylebackgroundColor.BackColor.IsEmpty)
                    {
                        formatstylebackgroundColor.BackColor = this.BackColor;
                    }

                    Rectangle rect;
                    if (isHorizontal)
                    {
                        // The background covers both scroll buttons at once: twice the back
                        // button's size along the strip.
                        rect = new Rectangle(scrollBackButton.Bounds.Left, tabStripBounds.Y, scrollBackButton.Bounds.Width * 2, tabStripBounds.Height);
                    }
                    else
                    {
                        rect = new Rectangle(tabStripBounds.X, scrollBackButton.Bounds.Top, tabStripBounds.Width, scrollBackButton.Bounds.Height * 2);
                    }

                    Brush brushbk = formatstylebackgroundColor.GetCapBrush(rect);
                    if (brushbk != null)
                    {
                        g.FillRectangle(brushbk, rect);
                    }
                    formatstylebackgroundColor.Dispose();
                }
                this.DrawButton(g, scrollBackButton.Bounds, false, -1, isHorizontal, scrollBackButton.IsHover(), scrollBackButton.IsSelected(), Enabled && scrollBackButton.IsEnabled());
                this.DrawButton(g, scrollForwardButton.Bounds, false, 1, isHorizontal, scrollForwardButton.IsHover(), scrollForwardButton.IsSelected(), Enabled && scrollForwardButton.IsEnabled());
            }
        }

        /// <summary>
        /// Standard style draws a 3D border only when enabled and hot or pressed, followed by the
        /// arrow or close glyph. Other styles fill the background from the state styles or the
        /// theme, draw a border, and then draw the glyph in ControlText or GrayText.
        /// </summary>
        private void DrawButton(Graphics g, Rectangle rect, bool isCloseButton, int direction, bool horizontal, bool hot, bool pressed, bool enabled)
        {
            UIStateStyles uistates = GetStates(true);
            if (this.VisualStyle == TabVisualStyle.Normal)
            {
                Rectangle borderRect = rect;
                if (enabled)
                {
                    if (pressed)
                    {
                        borderRect.Height -= 1;
                        borderRect.Width -= 1;
                        DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.ControlDark, borderRect, BorderStyle.SunkenLight3D);
                    }
                    else if (hot)
                    {
                        borderRect.Height -= 1;
                        borderRect.Width -= 1;
                        DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.ControlDark, borderRect, BorderStyle.RaisedLight3D);
                    }
                }
                // The Standard glyphs use a fixed blend of black and the control color, whatever
                // the hot or pressed state.
                Pen arrowPen = new Pen(DrawingUtilities.BlendColors(Color.Black, SystemColors.Control, 0.46f));
                if (isCloseButton)
                {
                    Image closeImage = UIHelper.GetResourceImage("down");
                    if (closeImage != null)
                    {
                        UIHelper.DrawMaskImage(g, closeImage, rect, DrawingUtilities.BlendColors(Color.Black, SystemColors.Control, 0.46f));
                    }
                }
                else if (horizontal)
                {
                    DrawingUtilities.DrawVerticalArrow(g, rect.Height, rect, direction, arrowPen, enabled);
                }
                else
                {
                    DrawingUtilities.DrawHorizontalArrow(g, rect.Width, rect, direction, arrowPen, enabled);
                }
                arrowPen.Dispose();
                arrowPen = null;
                return;
            }

            // With a renderer, only hot or pressed buttons get a themed background. Without one,
            // the state styles choose the fill: the pressed style when hot, enabled and pressed,
            // the hot style when hot and enabled, otherwise the base style, with the control's
            // BackColor where the style has none.
            UIFormatStyle formatStyle = null;
            if (themeRenderer != null)
            {
                if (hot || pressed)
                {
                    themeRenderer.DrawButtonBackground(g, rect, hot, pressed, enabled, false, true, isHorizontal);
                }
            }
            else
            {
                formatStyle = uistates.FormatStyle;
                if (hot)
                {
                    if (enabled)
                    {
                        if (pressed)
                            formatStyle = uistates.PressedFormatStyle;
                        else
                            formatStyle = uistates.HotFormatStyle;
                    }
                }
                if (formatStyle.BackColor.IsEmpty)
                {
                    formatStyle.BackColor = this.BackColor;
                }
                Brush brush = formatStyle.GetCapBrush(rect);
                if (brush != null)
                {
                    g.FillRectangle(brush, rect);
                }
                formatStyle.Dispose();

            }
            // The arrow size is one more than the rectangle's height or width, taken before the
            // border may shrink the rectangle.
            int val = rect.Height + 1;
            int tmp = rect.Width + 1;
            Pen pen = null;
            // Office2003 outlines the button only when hot, or pressed and enabled, and only
            // without a renderer. Other styles always draw a raised or sunken border, plain for
            // Normal and light 3D otherwise, and the glyph is drawn in the rectangle the border
            // leaves.
            if (this.VisualStyle == TabVisualStyle.Office2003)
            {
                if ((hot || pressed && enabled) && themeRenderer == null)
                {
                    Pen pen2 = new Pen(formatStyle.GetBorderColor(hot, pressed));
                    UIHelper.DrawRectangle(g, pen2, rect);
                    pen2.Dispose();
                    pen2 = null;
                }
            }
            else
            {
                if (pressed && enabled)
                {
                    if (this.tabVisualStyle == TabVisualStyle.Normal)
                    {
                        rect = DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.Control, rect, BorderStyle.Sunken);
                    }
                    else
                    {
                        rect = DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.Control, rect, BorderStyle.SunkenLight3D);
                    }
                }
                else
                {
                    if (this.tabVisualStyle == TabVisualStyle.Normal)
                    {
                        rect = DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.Control, rect, BorderStyle.Raised);
                    }
                    else
                    {
                        rect = DrawingUtilities.DrawBorder(g, SystemColors.Control, SystemColors.Control, rect, BorderStyle.RaisedLight3D);
                    }
                }
            }

            Color color;

            if (enabled)
            {
                color = SystemColors.ControlText;
            }
            else
            {
                color = SystemColors.GrayText;
            }

            if (isCloseButton)
            {
                Image img = UIHelper.GetResourceImage("down");
                if (img != null)
                {
                    UIHelper.DrawMaskImage(g, img, rect, color);
                    return;
                }
            }
            else
            {
                pen = new Pen(color);
                if (horizontal)
                {
                    DrawingUtilities.DrawHorizontalArrow(g, val, rect, direction, pen, enabled);
                }
                else
                {
                    DrawingUtilities.DrawVerticalArrow(g, tmp, rect, direction, pen, enabled);
                }
                pen.Dispose();
            }
        }

        /// <summary>
        /// The enabled state changes how tabs and buttons are drawn, so the strip is marked dirty.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.UpdateTabStripBounds();
        }

        // Get Versions
        /// <summary>
        /// Gets a string that represents the version of the Janus.Windows.UI.dll assembly in used by the calling application.
        /// </summary>
        /// <returns>A string representing the version of Janus.Windows.UI.dll</returns>
        public static string GetUIVersionString()
        {
            // Reads the version of the assembly that contains UITab, formatted by
            // Version.ToString.
            Assembly assembly1 = Assembly.GetAssembly(typeof(UITab));
            return assembly1.GetName().Version.ToString();
        }



        #region Properties

        /// <summary>
        /// Builds a fresh set of state styles on every call, which the caller must dispose.
        /// Office2003 gets disabled and hot colors computed from system colors, and for buttons
        /// also selected and pressed colors; the result is merged with TabsStateStyles last.
        /// </summary>
        internal UIStateStyles GetStates(bool forButtons)
        {
            UIStateStyles states = new UIStateStyles();
            if (VisualStyle == TabVisualStyle.Office2003)
            {
                states.DisabledFormatStyle.ForeColor = DrawingUtilities.BlendColors(SystemColors.ControlDark, SystemColors.Window, 0.9f);
                Color back = DrawingUtilities.BlendColors(SystemColors.Control, SystemColors.Highlight, 0.1f);
                Color test = DrawingUtilities.BlendColors(back, SystemColors.Window, 0.33f);
                // The hot color depends on brightness: value is the mean of the R, G and B
                // channels scaled to 0 to 1. At 0.85 or above, the color is first blended with
                // black at weight 1 - (value - 0.45) and then with the window color; for example,
                // a value of 0.95 gives weight 0.5. Below 0.85 the plain blend is used.
                float value = ((test.R + test.G + test.B) / 3f) / 255f;
                if (value >= 0.85f)
                {
                    float num = (value - 0.45f);
                    back = DrawingUtilities.BlendColors(DrawingUtilities.BlendColors(back, Color.Black, 1f - num), SystemColors.Window, 0.33f);
                }
                else
                {
                    back = test;
                }
                states.HotFormatStyle.BackColor = back;
                if (forButtons)
                {
                    states.SelectedFormatStyle.BackColor = DrawingUtilities.BlendColors(DrawingUtilities.BlendColors(SystemColors.Control, SystemColors.Highlight, 0.8f), SystemColors.Window, 0.53f);
                    states.PressedFormatStyle.BackColor = DrawingUtilities.BlendColors(SystemColors.Highlight, SystemColors.Window, 0.5f);
                    states.SelectedFormatStyle.BackColor = DrawingUtilities.BlendColors(SystemColors.Highlight, SystemColors.Window, 0.5f);
                }
            }
            states.FormatStyle.ForeColor = this.ForeColor;
            states = states.Merge(this.TabsStateStyles);
            return states;
        }
		
        /// <summary>
        /// The base style is copied and then merged with the selected style, the hot style, and the
        /// pressed style when a tab is both selected and hot. Disabled pages, or a disabled
        /// control, use the disabled style instead. Any ForeColor still empty falls back to the
        /// control's, and the caller disposes the result.
        /// </summary>
        internal UIFormatStyle GetFormatStyle(UIStateStyles states, TabElement element, bool enabled, bool hot, bool selected)
        {
            if (!this.Enabled)
                enabled = false;
            UIFormatStyle formatStyle = new UIFormatStyle(states.FormatStyle);

            if (!enabled)
            {
                formatStyle = formatStyle.Merge(states.DisabledFormatStyle);
            }
            else
            {
                if (selected)
                    formatStyle = formatStyle.Merge(states.SelectedFormatStyle);
                if (hot)
                    formatStyle = formatStyle.Merge(states.HotFormatStyle);
                if (selected)
                {
                    if (hot)
                        formatStyle = formatStyle.Merge(states.PressedFormatStyle);
                }
            }

            if (formatStyle.ForeColor.IsEmpty)
            {
                formatStyle.ForeColor = this.ForeColor;
            }

            return formatStyle;
        }

        /// <summary>
        /// Paints a line in BackColor along the edge of the tab that faces the page, inset by 1
        /// pixel with the default border and by 2 otherwise; the Normal style adds a second line.
        /// For example, a top strip rectangle from X 10 to 110 with bottom 30 and the default
        /// border gets a line from (11, 29) to (108, 29).
        /// </summary>
        internal void DrawUsingStyle(Graphics g, Rectangle tabStripRect, bool useDefaultBorder)
        {
            Pen pen = null;

            pen = new Pen(BackColor);

            int val = 2;
            int val2 = 2;
            if (useDefaultBorder)
            {
                val = 1;
                val2 = 1;
            }

            switch (this.alignment)
            {
                case TabStripAlignment.Top:
                    g.DrawLine(pen, tabStripRect.Left + val2, tabStripRect.Bottom - val, tabStripRect.Right - val2 - 1, tabStripRect.Bottom - val);
                    if (tabVisualStyle == TabVisualStyle.Normal)
                        g.DrawLine(pen, tabStripRect.Left + val2, tabStripRect.Bottom - val + 1, tabStripRect.Right - val2 - 1, tabStripRect.Bottom - val + 1);
                    break;
                case TabStripAlignment.Left:
                    g.DrawLine(pen, tabStripRect.Right - val, tabStripRect.Top + val2, tabStripRect.Right - val, tabStripRect.Bottom - val2 - 1);
                    if (tabVisualStyle == TabVisualStyle.Normal)
                        g.DrawLine(pen, tabStripRect.Right - val + 1, tabStripRect.Top + val2, tabStripRect.Right - val + 1, tabStripRect.Bottom - val2 - 1);
                    break;
                case TabStripAlignment.Bottom:
                    // Without the default border, bottom and right strips use one pixel less
                    // inset, because their facing edge is the rectangle's inclusive start rather
                    // than its exclusive end.
                    if (!useDefaultBorder)
                        val -= 1;
                    g.DrawLine(pen, tabStripRect.Left + val2, tabStripRect.Top + val, tabStripRect.Right - val2 - 1, tabStripRect.Top + val);
                    if (tabVisualStyle == TabVisualStyle.Normal)
                        g.DrawLine(pen, tabStripRect.Left + val2, tabStripRect.Top + val - 1, tabStripRect.Right - val2 - 1, tabStripRect.Top + val - 1);
                    break;
                case TabStripAlignment.Right:
                    if (!useDefaultBorder)
                        val -= 1;
                    g.DrawLine(pen, tabStripRect.Left + val, tabStripRect.Top + val2, tabStripRect.Left + val, tabStripRect.Bottom - val2 - 1);
                    if (tabVisualStyle == TabVisualStyle.Normal)
                        g.DrawLine(pen, tabStripRect.Left + val - 1, tabStripRect.Top + val2, tabStripRect.Left + val - 1, tabStripRect.Bottom - val2 - 1);
                    break;
            }

            pen.Dispose();
            pen = null;

        }

        /// <summary>
        /// Fills the strip part of the client area with TabStripFormatStyle, and a transparent
        /// BackColor skips it entirely. Office2003 supplies defaults for missing colors and a
        /// gradient direction across the strip.
        /// </summary>
        private void DrawTabStripBackground(Graphics g, Rectangle rect)
        {
            if (BackColor != Color.Transparent)
            {
                UIFormatStyle formatStyle = new UIFormatStyle(this.TabStripFormatStyle);

                if (VisualStyle == TabVisualStyle.Office2003)
                {
                    if (formatStyle.BackColor.IsEmpty)
                    {
                        if (themeRenderer == null)
                        {
                            formatStyle.BackColor = SystemColors.Control;
                        }
                        else {
                            formatStyle.BackColor = themeRenderer.TabStripBackColor;
                        }
                    }
                    if (formatStyle.BackColorGradient.IsEmpty)
                    {
                        formatStyle.BackColorGradient = SystemColors.Window;
                    }
                }


                Color color;
                Rectangle mainRect = this.ClientRectangle;
                switch (this.TabStripAlignment)
                {
                    case TabStripAlignment.Top:
                        if (formatStyle.BackgroundGradientMode == BackgroundGradientMode.Empty && this.VisualStyle == TabVisualStyle.Office2003)
                        {
                            formatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
                        }
                        mainRect.Height = this.tabStripBounds.Bottom;
                        break;
                    // Bottom and right strips swap the two gradient colors, so the gradient runs
                    // the same way relative to the tabs as on top and left strips.
                    case TabStripAlignment.Bottom:
                        mainRect.Y = tabStripBounds.Top;
                        mainRect.Height = this.ClientRectangle.Bottom - this.tabStripBounds.Top;
                        if (this.VisualStyle == TabVisualStyle.Office2003)
                        {
                            if (formatStyle.BackgroundGradientMode == BackgroundGradientMode.Empty)
                            {
                                formatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Vertical;
                            }
                            color = formatStyle.BackColor;
                            formatStyle.BackColor = formatStyle.BackColorGradient;
                            formatStyle.BackColorGradient = color;
                        }

                        break;
                    case TabStripAlignment.Left:
                        mainRect.Width = this.tabStripBounds.Right;
                        if (formatStyle.BackgroundGradientMode == BackgroundGradientMode.Empty && this.VisualStyle == TabVisualStyle.Office2003)
                        {
                            formatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
                        }
                        break;
                    case TabStripAlignment.Right:
                        mainRect.X = tabStripBounds.Left;
                        mainRect.Width = this.ClientRectangle.Right - this.tabStripBounds.Left;
                        if (this.VisualStyle == TabVisualStyle.Office2003)
                        {
                            if (formatStyle.BackgroundGradientMode == BackgroundGradientMode.Empty)
                            {
                                formatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Horizontal;
                            }
                            color = formatStyle.BackColor;
                            formatStyle.BackColor = formatStyle.BackColorGradient;
                            formatStyle.BackColorGradient = color;
                        }

                        break;
                }
                // The paint clip limits what is drawn, while mainRect, running from the client
                // edge through the strip, is the area the fill is laid out over.
                UIHelper.FillBackground(g, formatStyle, rect, mainRect);
            }
        }

        /// <summary>
        /// Classic and Office2003 drawing: the clip is limited to the strip widened by 2 pixels,
        /// and each visible tab in the strip is drawn in the chosen style with its content. Except
        /// for Flat, the selected tab is drawn again at the end so it lies over its neighbours, and
        /// the original clip is restored afterwards.
        /// </summary>
        private void DrawTabArea(Graphics g, UIStateStyles tabsStyles)
        {
            if (isThemed && this.VisualStyle != TabVisualStyle.Office2003)
            {
                this.DrawButtons(g, tabsStyles);
                return;
            }

            Rectangle fancyrect = tabStripBounds;

            fancyrect.Inflate(2, 2);

            Region cliprect = new Region(fancyrect);

            Region original = g.Clip;

            g.Clip = cliprect;
            bool isFlat = this.tabVisualStyle == TabVisualStyle.Flat;

            StringFormat StringFormat = new StringFormat();
            StringFormat.LineAlignment = StringAlignment.Center;
            StringFormat.Alignment = StringAlignment.Center;
            StringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            StringFormat.Trimming = StringTrimming.EllipsisWord;
            if (!horizontalText)
                StringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
            StringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            Rectangle tabRect = Rectangle.Empty;
            Rectangle selectedRect = Rectangle.Empty;

            UIFormatStyle selectedFormatStyle = null;
            UIFormatStyle formatStyle = null;
            Brush backBrush = null;
            Brush foreBrush = null;
            Rectangle contentRect;
            UIStateStyles uistates = null;
            // A transparent BackColor is replaced by the first non-transparent parent color, which
            // the tab drawing uses as the surrounding color.
            Color color = BackColor;
            if (color == Color.Transparent)
            {
                for (Control control = UIHelper.GetParent(this); control != null; control = UIHelper.GetParent(control))
                {
                    color = control.BackColor;
                    if (color != Color.Transparent)
                    {
                        break;
                    }
                }
            }

            // Each visible tab that intersects the strip gets its state styles merged with its
            // page's styles, giving a per-tab format style that supplies the brushes, font and
            // fill; both are disposed after the tab is drawn.
            foreach (TabElement element in elements)
            {
                tabRect = element.Bounds;

                if (element.IsVisible())
                {
                    if (!Rectangle.Intersect(tabStripBounds, tabRect).IsEmpty)
                    {
                        uistates = tabsStyles.Merge(element.TabPage.StateStyles);
                        formatStyle = this.GetFormatStyle(uistates, element, element.IsEnabled(), element.IsHover(), element.IsSelected());
                        foreBrush = formatStyle.ForeBrush;
                        // Flat tabs draw their outline and then fill inside the tab; when the
                        // style gives no back color, the page-facing line is painted with
                        // DrawUsingStyle.
                        if (isFlat)
                        {
                            UIHelper.DrawFlatTab(g, tabRect, this.alignment, element.IsSelected(), this.isHorizontal);
                            UIHelper.FillBackground(g, formatStyle, fancyrect, tabRect);
                            if (formatStyle.BackColor.IsEmpty)
                            {
                                this.DrawUsingStyle(g, tabRect, true);
                            }
                        }
                        else if (this.tabVisualStyle == TabVisualStyle.Office2003)
                        {
                            element.Draw(g, alignment, flatBorderColor, formatStyle, color, themeRenderer, element.IsSelected(), element.IsHover());
                        }
                        else
                        {
                            contentRect = UIHelper.DrawTab(g, this.tabVisualStyle, this.alignment, formatStyle.BackColor, color, tabRect, base.ClientRectangle, false, this.isHorizontal, backBrush);
                            UIHelper.FillBackground(g, formatStyle, fancyrect, contentRect);
                        }
                        // The rectangle and style of the selected tab are remembered for the
                        // second pass below.
                        if (element.IsSelected() && !isFlat)
                        {
                            selectedRect = tabRect;
                            selectedFormatStyle = formatStyle;
                        }
                        this.DrawTabContent(g, element, formatStyle.GetFont(this.Font), StringFormat, foreBrush, isFlat, element.IsSelected(), formatStyle.BackColor);
                        uistates.Dispose();
                        formatStyle.Dispose();
                    }
                }
            }
            // Styles other than Office2003 redraw the selected tab on top with its cap brush; when
            // its style has no back color, the page-facing line is painted so the tab joins the
            // page.
            if (selectedRect != Rectangle.Empty)
            {
                if (this.tabVisualStyle != TabVisualStyle.Office2003)
                {
                    UIHelper.DrawTab(g, this.tabVisualStyle, this.alignment, selectedFormatStyle.BackColor, color, selectedRect, base.ClientRectangle, true, this.isHorizontal, selectedFormatStyle.GetCapBrush(selectedRect));
                    if (selectedFormatStyle.BackColor.IsEmpty)
                    {
                        this.DrawUsingStyle(g, selectedRect, false);
                    }
                }

                selectedFormatStyle.Dispose();
            }

            // The original clip is restored and the temporary region and string format are
            // released, leaving the Graphics as the caller passed it.
            g.Clip = original;
            cliprect.Dispose();
            cliprect = null;
            StringFormat.Dispose();
            StringFormat = null;
        }

        /// <summary>
        /// The first tick comes after the double-click time set on press; from then on, ticks come
        /// every 100 ms while the button stays pressed, each scrolling one step. Back takes
        /// precedence if both flags are set.
        /// </summary>
        private void ScrollControlClick(object sender, EventArgs e)
        {
            scrollButtonsTimer.Interval = 100;
            if (isBackButtonPressed)
            {
                ScrollBack();
                return;
            }
            if (isForwardButtonPressed)
            {
                ScrollForward();
            }
        }

        /// <summary>
        /// Draws the page area. Themed non-Office2003 styles use the themed pane, themed Office2003
        /// draws only a border, and classic styles draw a border whose color comes from the
        /// selected page's styles, falling back to BackColor and then to the first non-transparent
        /// parent. PageBorder None suppresses the border except on the themed pane path.
        /// </summary>
        private void DrawTabContentBackground(Graphics g, Rectangle tabContentArea, UIStateStyles states)
        {
            int part;
            Image image;
            if (isThemed)
            {
                if (themeRenderer == null)
                {
                    themeRenderer = new ThemeRenderer("TabStrip", VisualStyle == TabVisualStyle.Office2003);
                }
                if (this.tabVisualStyle != TabVisualStyle.Office2003)
                {
                    part = 9;
                    image = null;
                    // The themed pane is drawn through UIHelper with a fixed part number, and any
                    // bitmap it hands back through the ref argument is disposed here.
                    UIHelper.DrawThemedTabPane(g, ref image, tabContentArea, tabContentArea, this.alignment, part);

                    if (image != null)
                    {
                        ((Image)image).Dispose();
                        image = null;
                        return;
                    }
                }
                else if (this.pageBorder != PageBorder.None)
                {
                    UIHelper.DrawRectangle(g, themeRenderer.GetBorderPen(), tabContentArea);
                }
                return;
            }

            if (this.pageBorder == PageBorder.None)
                return;

            if (this.VisualStyle == TabVisualStyle.Office2003)
            {
                Pen pen = new Pen(this.flatBorderColor);
                UIHelper.DrawRectangle(g, pen, tabContentArea);
                pen.Dispose();
                pen = null;
                return;
            }

            // When the selected page has an element, the page's own state styles take part in the
            // border color; otherwise the control's Enabled state is used with the base styles.
            TabElement jsn = elements.GetElement(this.selectedTab);

            UIFormatStyle formatStyle = null;
            UIStateStyles states2 = states;
            if (jsn != null)
            {
                states2 = states2.Merge(jsn.TabPage.StateStyles);
                formatStyle = this.GetFormatStyle(states2, jsn, jsn.IsEnabled(), false, false);
            }
            else
            {
                formatStyle = GetFormatStyle(states2, jsn, Enabled, false, false);
            }
            // Standard and Light3D get a light 3D raised border; every other style gets a plain
            // raised one.
            BorderStyle borderStyle = BorderStyle.Raised;
            if (this.tabVisualStyle == TabVisualStyle.Normal)
            {
                borderStyle = BorderStyle.RaisedLight3D;
            }
            else if (this.tabVisualStyle == TabVisualStyle.Light3D)
            {
                borderStyle = BorderStyle.RaisedLight3D;
            }
            Color backColor = formatStyle.BackColor;
            if (backColor.IsEmpty)
            {
                backColor = this.BackColor;
                if (backColor == Color.Transparent)
                {
                    for (Control parent = UIHelper.GetParent(this); parent != null; parent = UIHelper.GetParent(parent))
                    {
                        backColor = parent.BackColor;
                        if (backColor != Color.Transparent)
                        {
                            break;
                        }
                    }
                }
            }
            DrawingUtilities.DrawBorder(g, backColor, this.flatBorderColor, tabContentArea, borderStyle);
        }
		#endregion
		
		#region OnBindingContextChanged
        /// <summary>
        /// This method is not relevant for this class.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBindingContextChanged(EventArgs e)
		{
			// The pages receive the new binding context directly, so their data-bound children
			// follow the tab control.
			base.OnBindingContextChanged(e);
			foreach(UITabPage pg in TabPages)
				pg.BindingContext = this.BindingContext;
		}
		#endregion		

        #region Custom Events
        /// <summary>
        /// Static keys for the Events list: each event stores its handlers under its own key, so no
        /// per-instance delegate fields are needed.
        /// </summary>
        private static readonly object licenseLockKey = new object();
        private static readonly object layoutLoadEvent = new object();
        private static readonly object currentLayoutChangedEvent = new object();
        private static readonly object currentLayoutChangingEvent = new object();
        private static readonly object closingTabEvent = new object();
        private static readonly object tabClosedEvent = new object();
        private static readonly object selectedTabChangedEvent = new object();
        private static readonly object changingSelectedTabEvent = new object();


		/// <summary>
		/// It occurs after loading a new layout.
		/// </summary>
		[Description("Occurs after a layout is loaded.")]
		public event EventHandler LayoutLoad
		{
			add { base.Events.AddHandler(layoutLoadEvent, value); }
			remove { base.Events.RemoveHandler(layoutLoadEvent, value); }
		}
		/// <summary>
		/// Provides a way to raise the LayoutLoad event.
		/// </summary>
		/// <param name="e">The EventArgs object that triggers this event.</param>
		protected virtual void OnLayoutLoad(EventArgs e)
		{
			// LayoutLoad is raised by ApplyCurrentLayout outside initialization and by
			// LoadLayoutFile when no current layout was stored; handlers run synchronously.
			EventHandler handler1 = base.Events[layoutLoadEvent] as EventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
		/// <summary>
		/// Occurs when the CurrentLayout property has changed.
		/// </summary>
		[Description("Occurs after the CurrentLayout property has changed.")]
		public event EventHandler CurrentLayoutChanged
		{
			add { base.Events.AddHandler(currentLayoutChangedEvent, value); }
			remove { base.Events.RemoveHandler(currentLayoutChangedEvent, value); }
		}
		/// <summary>
		/// Provides a way to raise the CurrentLayoutChanged event.
		/// </summary>
		/// <param name="e">The EventArgs object that triggers this event.</param>
		protected virtual void OnCurrentLayoutChanged(EventArgs e)
		{
			// Raised by ApplyCurrentLayout after every layout assignment that was applied,
			// including clearing the layout.
			EventHandler handler1 = base.Events[currentLayoutChangedEvent] as EventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
		/// <summary>
		/// Occurs when the CurrentLayout property is about to change.
		/// </summary>
		[Description("Occurs before the CurrentLayout property has changed")]
		public event CancelEventHandler CurrentLayoutChanging
		{
			add { base.Events.AddHandler(currentLayoutChangingEvent, value); }
			remove { base.Events.RemoveHandler(currentLayoutChangingEvent, value); }
		}
		/// <summary>
		/// Provides a way to raise the CurrentLayoutChanging event.
		/// </summary>
		/// <param name="e">The CancelEventArgs object that triggers this event.</param>
		protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
		{
			// A handler that sets Cancel keeps the old layout attached and leaves the control
			// unchanged.
			CancelEventHandler handler1 = base.Events[currentLayoutChangingEvent] as CancelEventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}

		/// <summary>
		/// Occurs when the Close button of a TabPage is pressed.
		/// </summary>
		[Description("Event fired when the SelectedTab is about to be closed.")]
		public event TabCancelEventHandler ClosingTab
		{
			add { base.Events.AddHandler(closingTabEvent, value); }
			remove { base.Events.RemoveHandler(closingTabEvent, value); }
		}
        /// <summary>
        /// Provides a way to raise the ClosingTab event.
        /// </summary>
        /// <param name="e">The TabCancelEventArgs object that triggers this event.</param>
        protected virtual void OnClosingTab(TabCancelEventArgs e)
		{
			// Raised from OnMouseUp when the close button is released over itself; the new page
			// argument is the selected page.
			TabCancelEventHandler handler1 = base.Events[closingTabEvent] as TabCancelEventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
		/// <summary>
		/// Occurs after a tabpage has been closed.
		/// </summary>
		[Description("Event fired when the SelectedTab is closed.")]
		public event TabEventHandler TabClosed
		{
			add { base.Events.AddHandler(tabClosedEvent, value); }
			remove { base.Events.RemoveHandler(tabClosedEvent, value); }
		}
        /// <summary>
        /// Provides a way to raise the TabClosed event.
        /// </summary>
        /// <param name="e">The TabEventArgs object that triggers this event.</param>
        protected virtual void OnTabClosed(TabEventArgs e)
		{
			// Raised after the closed page's tab has been hidden.
			TabEventHandler handler1 = base.Events[tabClosedEvent] as TabEventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
		/// <summary>
		/// Occurs when a tabpage has been selected.
		/// </summary>
		[Description("Event fired when the SelectedTab property has changed.")]
		public event TabEventHandler SelectedTabChanged
		{
			add { base.Events.AddHandler(selectedTabChangedEvent, value); }
			remove { base.Events.RemoveHandler(selectedTabChangedEvent, value); }
		}
        /// <summary>
        /// Provides a way to raise the SelectedTabChanged event.
        /// </summary>
        /// <param name="e">The TabEventArgs object that triggers this event.</param>
        protected virtual void OnSelectedTabChanged(TabEventArgs e)
		{
			// Raised by the SelectedTab setter after the new page has been shown and painted.
			TabEventHandler handler1 = base.Events[selectedTabChangedEvent] as TabEventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
		/// <summary>
		/// Occurs when a new tabpage is selected.
		/// </summary>
		[Description("Event fired when a new UITabPage is about to be selected")]
		public event TabCancelEventHandler ChangingSelectedTab
		{
			add { base.Events.AddHandler(changingSelectedTabEvent, value); }
			remove { base.Events.RemoveHandler(changingSelectedTabEvent, value); }
		}
		/// <summary>
		/// Provides a way to raise the ChangingSelectedTab event.
		/// </summary>
		/// <param name="e">The TabCancelEventArgs object that triggers this event.</param>
		protected virtual void OnChangingSelectedTab(TabCancelEventArgs e)
		{
			// Raised before the selection changes; cancelling takes effect only when a page is
			// already selected.
			TabCancelEventHandler handler1 = base.Events[changingSelectedTabEvent] as TabCancelEventHandler;
			if (handler1 != null)
			{
				handler1(this, e);
			}
		}
        #endregion 
    }
}
