/*
 * Restores the ribbon's state from a JanusLayoutReader, keeps an off-screen drawing buffer, and
 * tears the control down on disposal. Deserialize reads single settings first, then fills the
 * contextual tab, tab, control box and quick access collections through helper methods that empty
 * a collection when its key is missing. It then reselects a tab, lays out and redraws. Painting
 * shares the bufferedGraphics buffer and the bufferPainted flag: SetBufferedGraphics allocates the buffer,
 * UpdateBufferedGraphics paints into it at most once, and OnInvalidated marks it stale. Dispose
 * saves settings, unhooks handlers, and detaches and disposes every owned command, tab and menu
 * before the base class runs.
 */
namespace Janus.Windows.Ribbon
{
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Timers;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using System.Windows.Forms;
	using System.Resources;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;

	/// <summary>
	/// Represents a Ribbon control.
	/// </summary>
	public partial class Ribbon
	{
        #region Static events
        /// <summary>
        /// Each field holds a distinct object whose reference identity alone tells one event key
        /// from another; the objects carry no data.
        /// </summary>
        private static readonly object EventCustomization = new object();
        private static readonly object EventCommandValueChanging = new object();
        private static readonly object EventCommandClick = new object();
        private static readonly object EventCommandCheckedChanged = new object();
        private static readonly object EventCommandComboValueChanged = new object();
        private static readonly object EventCreateCommand = new object();
        private static readonly object EventSelectedTabChanged = new object();
        private static readonly object EventLayout = new object();
        private static readonly object EventLayoutComplete = new object();
        private static readonly object EventCommandUpdatingCommandBarVisibility = new object();
        private static readonly object EventCommandUpdatingChildCommandBarVisibility = new object();
        private static readonly object EventTabUpdatingTabVisibility = new object();
        private static readonly object EventTabUpdatingGroupGroupVisibility = new object();
        private static readonly object EventMinimizeTab = new object();
        private static readonly object EventToolTipPopUp = new object();
        private static readonly object EventCustomDraw = new object();
        private static readonly object EventCustomDraw2 = new object();
        private static readonly object EventGalleryItemChecked = new object();
        private static readonly object EventCommandImageSizeChanged = new object();
        private static readonly object EventAdditional1 = new object();
        private static readonly object EventAdditional2 = new object();
        private static readonly object EventAdditional3 = new object();
        private static readonly object EventAdditional4 = new object();
        #endregion

		#region -- Serialization & Tools --

		#region -- Serialization --

        /// <summary>
        /// Reads the properties of this Ribbon object from a JanusLayoutReader object.
        /// </summary>
        internal void Deserialize(JanusLayoutReader reader)
        {
            // Each GetPropertyValue call returns the stored value, or the given default when the
            // key is absent; for example, a layout without ImageSize yields 16x16 for imageSize.
            bfs = ((bool)JanusLayoutReader.GetPropertyValue(reader, "Office2007Style", typeof(bool), true));
            PropertyValue pv = reader["GroupsDisplayModeOptions"];
            // When GroupsDisplayModeOptions is absent, builtInTexts keeps whatever values it already had;
            // it is not reset.
            if (pv != null)
            {
                pv.DeserializeObject(builtInTexts);
            }

            superTipDelay = ((int)JanusLayoutReader.GetPropertyValue(reader, "AlwaysShowGroupCaptions", typeof(int), 9000));
            groupCaptionButtonSize = ((Size)JanusLayoutReader.GetPropertyValue(reader, "GroupCaptionButtonSize", typeof(Size), new Size(32, 32)));
            bef = ((int)JanusLayoutReader.GetPropertyValue(reader, "MinimumHeaderWidth", typeof(int), 3));
            
            quickAccessPosition = ((QuickAccessPosition)JanusLayoutReader.GetPropertyValue(reader, "QuickAccessPosition", typeof(QuickAccessPosition), QuickAccessPosition.AboveRibbon));
            bgd = ((bool)JanusLayoutReader.GetPropertyValue(reader, "ShowQuickAccessToolbar", typeof(bool), true));
            bfd = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowGroupCaptionButton", typeof(bool), false);
            bfe = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowSingleGroupCaption", typeof(bool), false);
            bep = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowGroupCaptions", typeof(bool), true);
            imageSize = ((Size)JanusLayoutReader.GetPropertyValue(reader, "ImageSize", typeof(Size), new Size(16, 16)));

            bfb = (int)JanusLayoutReader.GetPropertyValue(reader, "LiteModeWidth", typeof(int), 210);
            beq = (int)JanusLayoutReader.GetPropertyValue(reader, "DefaultTabHeight", typeof(int), 34);
            helpUrl = (string)JanusLayoutReader.GetPropertyValue(reader, "HelpUrl", typeof(string), "");
            pinUrl = (string)JanusLayoutReader.GetPropertyValue(reader, "PinUrl", typeof(string), "");
            bij = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoLockCommands", typeof(bool), true);
            // The defaults for these two colors come from bes, so a missing key keeps the colors
            // bes currently reports.
            foreColorWhenTextIsHidden = (Color) JanusLayoutReader.GetPropertyValue(reader, "ForeColorWhenTextIsHidden", typeof(Color), bes.ForeColorWhenTextIsHidden);
            ribbonForeColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "ForeColor", typeof(Color), bes.ForeColor);
            bhi = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowProductInformationButton", typeof(bool), true);
            bgm = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsRightToLeft", typeof(bool), false);
            minimumFormSize = (Size)JanusLayoutReader.GetPropertyValue(reader, "MinimumSize", typeof(Size), Size.Empty);
            // The two VisualStyleManager_Office2007 values are read only to serve as fallbacks: if
            // OfficeColorScheme is absent, the stored Office2007 scheme converted by
            // RibbonUtilities.ConvertOfficeColorScheme is used, and if OfficeCustomColor is absent, the stored
            // Office2007 custom color is used.
            Office2007ColorScheme color = (Office2007ColorScheme)JanusLayoutReader.GetPropertyValue(reader, "VisualStyleManager_Office2007ColorScheme", typeof(Office2007ColorScheme), Office2007ColorScheme.Default);
            Color customColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "VisualStyleManager_Office2007CustomColor", typeof(Color), Color.Empty);
            OfficeColorScheme = (OfficeColorScheme)JanusLayoutReader.GetPropertyValue(reader, "OfficeColorScheme", typeof(OfficeColorScheme), RibbonUtilities.ConvertOfficeColorScheme(color));
            OfficeCustomColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "OfficeCustomColor", typeof(Color), customColor);
            officeScrollBarStyle = (OfficeScrollBarStyle) JanusLayoutReader.GetPropertyValue(reader, "OfficeScrollBarStyle", typeof(OfficeScrollBarStyle), OfficeScrollBarStyle.Dark);
            bgs = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoHideApplicationMenu", typeof(bool), true);
            ShowControlBoxButton = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowControlBoxButton", typeof(bool), true);
            controlBoxMode = (ControlBoxMode)JanusLayoutReader.GetPropertyValue(reader, "ControlBoxMode", typeof(ControlBoxMode), ControlBoxMode.Default);
            overlayFont = (Font)JanusLayoutReader.GetPropertyValue(reader, "OverlayFont", typeof(Font), null);
            bhs = (int)JanusLayoutReader.GetPropertyValue(reader, "OverlayTextColorIndex", typeof(int), -1);
            bim = (int)JanusLayoutReader.GetPropertyValue(reader, "OverlayMargin", typeof(int), 48);
            bht = (bool)JanusLayoutReader.GetPropertyValue(reader, "AnimateCommandClick", typeof(bool), true);
            // A null default lets a missing key be told apart from a stored false: absent gives
            // beg null, a stored true or false is kept as is.
            object someObject = JanusLayoutReader.GetPropertyValue(reader, "BufferedInvalidation", typeof(bool), null);
            if (someObject != null)
            {
                beg = (bool)someObject;
            }
            else
            {
                beg = null;
            }
            
            // The tab collections are filled before the menus, the option command and the command
            // collections, and all of them before selection and layout run.
            DeserializeContextualTabs(reader);
            DeserializeTabs(reader);

            pv = reader["ControlBoxOptions"];
            if (pv != null)
                pv.DeserializeObject(controlBoxMenu);
            pv = reader["ApplicationMenu"];
            if (pv != null)
                pv.DeserializeObject(backstageMenu);
            pv = reader["OptionCommand"];
            if (pv != null)
                pv.DeserializeObject(helpButton);

            DeserializeQuickAccessCommands(reader);
            DeserializeControlBoxCommands(reader);
            
            // The selection held in selectedTab is cleared before SelectFirstVisibleTab runs, so the selection
            // is settled against the freshly read collections.
            if (selectedTab != null)
                selectedTab.SetSelected(false);
            selectedTab = null;
            
            int selTabIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "SelectedTabIndex", typeof(int), -1);
            if (selTabIndex >= 0 && selTabIndex < Tabs.Count)
            {
                selectedTab = Tabs[selTabIndex];
                selectedTab.SetSelected(true);
            }

            // Selection, relayout and redraw run once, only after every property and collection
            // has been restored.
            SelectFirstVisibleTab();
            InvalidateRibbonLayout();
            Invalidate();
		}

		/// <summary>
		/// With a Tabs entry, the stored tabs are read into the existing tabCollection collection; without
		/// one, every current tab is disposed, so the layout leaves no tabs.
		/// </summary>
		private void DeserializeTabs(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["Tabs"];
            if (pv != null)
                pv.DeserializeObject(tabCollection);
            else
            {
	            // The i++ and i-- cancel out, so each pass disposes tabCollection[0]; the loop ends only
	            // when Count reaches zero.
	            for (int i = 0; i < tabCollection.Count; i++, i--)
	            { 
					tabCollection[i].Dispose();
	            }
            }
                
        }

        /// <summary>
        /// Unlike the tab helpers, a missing key here clears controlBoxCommands without disposing its commands.
        /// </summary>
        private void DeserializeControlBoxCommands(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["ControlBoxCommands"];
            if (pv != null)
                pv.DeserializeObject(controlBoxCommands);
            else
                controlBoxCommands.Clear();
        }

        private void DeserializeQuickAccessCommands(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["QuickAccessCommands"];
            if (pv != null)
                pv.DeserializeObject(quickAccessCommands);
            else
                quickAccessCommands.Clear();
        }

        private void DeserializeContextualTabs(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["ContextualTabs"];
            if (pv != null)
                pv.DeserializeObject(contextualTabs);
            else
            {
	            // Same pattern as for tabs: the index stays at 0 and the loop ends only when contextualTabs
	            // becomes empty.
	            for (int i = 0; i < contextualTabs.Count; i++, i--)
	            { 
					contextualTabs[i].Dispose();
	            }
            }
        }



        /// <summary>
        /// Writes the properties that Deserialize reads, each under the same key and only when it
        /// differs from the default Deserialize falls back to.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (!bfs)
                writer.AddValue("Office2007Style", bfs);
            if (builtInTexts != null)
                writer.AddValue("GroupsDisplayModeOptions", builtInTexts);
            if (superTipDelay != 9000)
                writer.AddValue("AlwaysShowGroupCaptions", superTipDelay);
            if (groupCaptionButtonSize != new Size(32, 32))
                writer.AddValue("GroupCaptionButtonSize", groupCaptionButtonSize);
            if (bef != 3)
                writer.AddValue("MinimumHeaderWidth", bef);
            if (quickAccessPosition != QuickAccessPosition.AboveRibbon)
                writer.AddValue("QuickAccessPosition", quickAccessPosition);
            if (!bgd)
                writer.AddValue("ShowQuickAccessToolbar", bgd);
            if (bfd)
                writer.AddValue("ShowGroupCaptionButton", bfd);
            if (bfe)
                writer.AddValue("ShowSingleGroupCaption", bfe);
            if (!bep)
                writer.AddValue("ShowGroupCaptions", bep);
            if (imageSize != new Size(16, 16))
                writer.AddValue("ImageSize", imageSize);
            if (bfb != 210)
                writer.AddValue("LiteModeWidth", bfb);
            if (beq != 34)
                writer.AddValue("DefaultTabHeight", beq);
            if (!string.IsNullOrEmpty(helpUrl))
                writer.AddValue("HelpUrl", helpUrl);
            if (!string.IsNullOrEmpty(pinUrl))
                writer.AddValue("PinUrl", pinUrl);
            if (!bij)
                writer.AddValue("AutoLockCommands", bij);
            if (foreColorWhenTextIsHidden != bes.ForeColorWhenTextIsHidden)
                writer.AddValue("ForeColorWhenTextIsHidden", foreColorWhenTextIsHidden);
            if (ribbonForeColor != bes.ForeColor)
                writer.AddValue("ForeColor", ribbonForeColor);
            if (!bhi)
                writer.AddValue("ShowProductInformationButton", bhi);
            if (bgm)
                writer.AddValue("IsRightToLeft", bgm);
            if (minimumFormSize != Size.Empty)
                writer.AddValue("MinimumSize", minimumFormSize);
            if (officeColorScheme != OfficeColorScheme.Default)
                writer.AddValue("OfficeColorScheme", officeColorScheme);
            if (!officeCustomColor.IsEmpty)
                writer.AddValue("OfficeCustomColor", officeCustomColor);
            if (officeScrollBarStyle != OfficeScrollBarStyle.Dark)
                writer.AddValue("OfficeScrollBarStyle", officeScrollBarStyle);
            if (!bgs)
                writer.AddValue("AutoHideApplicationMenu", bgs);
            if (!ShowControlBoxButton)
                writer.AddValue("ShowControlBoxButton", false);
            if (controlBoxMode != ControlBoxMode.Default)
                writer.AddValue("ControlBoxMode", controlBoxMode);
            if (overlayFont != null)
                writer.AddValue("OverlayFont", overlayFont);
            if (bhs != -1)
                writer.AddValue("OverlayTextColorIndex", bhs);
            if (bim != 48)
                writer.AddValue("OverlayMargin", bim);
            if (!bht)
                writer.AddValue("AnimateCommandClick", bht);
            if (beg.HasValue)
                writer.AddValue("BufferedInvalidation", beg.Value);

            if (contextualTabs.Count > 0)
                writer.AddValue("ContextualTabs", contextualTabs);
            if (tabCollection.Count > 0)
                writer.AddValue("Tabs", tabCollection);
            writer.AddValue("ControlBoxOptions", controlBoxMenu);
            writer.AddValue("ApplicationMenu", backstageMenu);
            writer.AddValue("OptionCommand", helpButton);
            if (quickAccessCommands.Count > 0)
                writer.AddValue("QuickAccessCommands", quickAccessCommands);
            if (controlBoxCommands.Count > 0)
                writer.AddValue("ControlBoxCommands", controlBoxCommands);
            if (selectedTab != null)
                writer.AddValue("SelectedTabIndex", selectedTab.Index);
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            Deserialize(reader);
        }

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

        /// <summary>
        /// Gets or sets the layout applied to the ribbon. CurrentLayoutChanging may cancel the
        /// change; the new layout, merged with its parent layouts, is loaded before
        /// CurrentLayoutChanged is raised. While initializing the layout is only kept, and EndInit
        /// applies it.
        /// </summary>
        [Browsable(false), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RibbonLayout CurrentLayout
        {
            get { return currentLayout; }
            set
            {
                if (currentLayout == value)
                    return;
                CancelEventArgs args = new CancelEventArgs(false);
                OnCurrentLayoutChanging(args);
                if (args.Cancel)
                    return;
                if (currentLayout != null)
                    currentLayout.Ribbon = null;
                currentLayout = value;
                if (currentLayout != null)
                {
                    currentLayout.Ribbon = this;
                    if (initializing)
                        return;
                    LoadLayout(currentLayout.FullLayout);
                }
                OnCurrentLayoutChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a layout that holds the current state of the ribbon.
        /// </summary>
        public RibbonLayout GetLayout()
        {
            RibbonLayout layout = new RibbonLayout();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            ((IJanusXmlLayoutsSupport)this).Serialize(writer);
            JanusLayoutWriter.StoreInLayout("Ribbon", writer, layout);
            return layout;
        }

        /// <summary>
        /// Applies a layout taken with GetLayout and raises LayoutLoad.
        /// </summary>
        public void LoadLayout(RibbonLayout layout)
        {
            if (layout == null)
                throw new System.ArgumentNullException("layout");
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue pv = reader["Ribbon"];
            if (pv != null)
                pv.DeserializeObject(this);
            OnLayoutLoad(System.EventArgs.Empty);
        }

        /// <summary>
        /// Saves the ribbon's current state to a stream, as a layout that LoadLayoutFile reads.
        /// </summary>
        public void SaveLayoutFile(System.IO.Stream stream)
        {
            GetLayout().Save(stream);
        }

        /// <summary>
        /// Applies the state that SaveLayoutFile wrote to the stream.
        /// </summary>
        public void LoadLayoutFile(System.IO.Stream stream)
        {
            LoadLayout(RibbonLayout.FromStream(stream));
        }

        /// <summary>
        /// Whether the ribbon saves its layout into the application settings when it is disposed.
        /// </summary>
        [DefaultValue(false)]
        public bool SaveSettings
        {
            get { return bif; }
            set { bif = value; }
        }

        /// <summary>
        /// The key under which the ribbon's settings are stored in the application settings.
        /// </summary>
        [DefaultValue("")]
        public string SettingsKey
        {
            get { return settingsKey; }
            set { settingsKey = value; }
        }

        // Built again when SettingsKey no longer matches the key of the cached settings.
        internal JanusApplicationSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null || string.Compare(applicationSettings.SettingsKey, SettingsKey, true) != 0)
                    applicationSettings = new JanusApplicationSettings(this, SettingsKey);
                return applicationSettings;
            }
        }

        /// <summary>
        /// Loads the layout saved in the application settings under SettingsKey, if there is one.
        /// </summary>
        public void LoadComponentSettings()
        {
            if (DesignMode)
                return;
            byte[] settingsBytes = ApplicationSettings.LayoutSettings;
            if (settingsBytes != null && settingsBytes.Length > 0)
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream(settingsBytes))
                {
                    LoadLayout(RibbonLayout.FromStream(stream));
                }
            }
        }

        /// <summary>
        /// Saves the layout of the ribbon into the application settings under SettingsKey.
        /// </summary>
        public void SaveComponentSettings()
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                GetLayout().Save(stream);
                ApplicationSettings.LayoutSettings = stream.ToArray();
            }
            ApplicationSettings.Save();
        }

        public void ResetComponentSettings()
        {
            if (DesignMode)
                return;
            ApplicationSettings.Reset();
            LoadComponentSettings();
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        /// <summary>
        /// True when a command, tab or gallery item added to or removed from the ribbon is to be
        /// added to or removed from the designer's container: in a designer, outside the
        /// BeginInit/EndInit of the designer's own code, which puts its components there itself.
        /// </summary>
        internal bool ShouldAddOrRemove()
        {
            return DesignMode && !initializing;
        }

        /// <summary>
        /// Acts only after BeginInit. The layout marked current among Layouts, or the one set while
        /// initializing, is applied once every property has been set.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            if (!initializing)
                return;
            initializing = false;
            RibbonLayout layout = currentLayout;
            if (layout == null)
            {
                foreach (RibbonLayout item in layoutCollection)
                {
                    if (item.isCurrent)
                    {
                        layout = item;
                        break;
                    }
                }
            }
            if (layout != null)
            {
                currentLayout = null;
                CurrentLayout = layout;
            }
        }

        #region -- Painting of Components --
    
        /// <summary>
        /// Paints the whole visual style into the buffer only when bufferPainted says it is stale and a
        /// buffer exists; after one paint, calls do nothing until OnInvalidated resets bufferPainted.
        /// </summary>
        private void UpdateBufferedGraphics(Rectangle rect)
        {
            if (bufferPainted) return;
            if (bufferedGraphics == null) return;
            PaintVisualStyle(bufferedGraphics.Graphics, rect);
            bufferPainted = true;
        }
        
        /// <summary>
        /// A new size gets a new buffer of that size, and the tab row and the tab content are laid
        /// out again for the new width.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            SetBufferedGraphics();
            InvalidateRibbonLayout();
        }

        /// <summary>
        /// The caption font is built again from the new font, and the heights and the layout that
        /// follow from it are computed again.
        /// </summary>
        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            titleBar.ResetFont();
            UpdateHeight();
            InvalidateRibbonLayout();
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            // Any invalidation marks the buffered image stale, so the next UpdateBufferedGraphics
            // repaints it.
            bufferPainted = false;
            base.OnInvalidated(e);
        }
    
        /// <summary>
        /// The control's own DoubleBuffered is turned off because drawing goes through bufferedGraphics. With no
        /// handle or an empty size, bufferedGraphics stays null and buffered painting is skipped.
        /// </summary>
        private void SetBufferedGraphics()
        {
            DoubleBuffered = false;
            
            if (!IsHandleCreated) return;
        
            #region (Re)Create buffered graphics
            
            // The old buffer is disposed first, so resizing never keeps a buffer of the previous
            // size.
            if (bufferedGraphics != null)
            {
                bufferedGraphics.Dispose();
                bufferedGraphics = null;
            }
            Rectangle r = this.Bounds;
            if (r.Width <= 0 || r.Height <= 0) return;

            // The context's maximum is set one pixel wider and taller than the control, e.g.
            // 801x151 for bounds of 800x150, so this allocation stays within it.
            BufferedGraphicsManager.Current.MaximumBuffer = new Size(this.Bounds.Width + 1, this.Bounds.Height + 1);
            // Bounds is in parent coordinates; moving the rectangle to 0,0 makes the buffer cover
            // the control's client area.
            r.Location = new Point(0, 0);
            Graphics graphics = CreateGraphics();
            bufferedGraphics = BufferedGraphicsManager.Current.Allocate(graphics, r);
            graphics.Dispose();
            // A new buffer starts blank, so it is marked stale to force the first paint.
            bufferPainted = false;
            
            #endregion
        }


        #endregion

		#endregion

		#endregion

        /// <summary>
        /// A change to the visual style manager's defaults reapplies the visual style to this
        /// ribbon.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            UpdateVisualStyle();
        }

        #region -- Initializer/Disposer --
        protected override void Dispose(bool disposing)
        {
            // On the finalizer thread (disposing false) only the base class runs: the tabs, commands and
            // hosted controls are left alone.
            if (!disposing)
            {
                base.Dispose(disposing);
                return;
            }

            // Settings are saved first, while tabs and commands still exist; design mode never
            // saves.
            if (bif && !this.DesignMode)
            {
                SaveComponentSettings();
            }
            // isDisposingRibbon is set before teardown; the check further down reads the same field on mergedChildRibbon so
            // that SetOwnerRibbon is skipped once mergedChildRibbon's isDisposingRibbon is set.
            isDisposingRibbon = true;
            if (disposing && components != null)
            {
                components.Dispose();
            }
            
            if(superTip != null)
            {
                // Handlers are removed before each object is disposed, so a late event cannot call
                // back into this ribbon.
                superTip.ToolTipPopUp -= new ToolTipPopUpEventHandler(SuperTip_ToolTipPopUp);
                ((Component)superTip).Dispose();
                superTip = null;
            }

            // No control box animation or caption timer runs in this model (the title bar strip
            // paints its caption and control box in the paint pass), so none is stopped here.

            if (customizeContextMenu != null)
            {
                customizeContextMenu.CommandClick -= new CommandEventHandler(ContextMenu_CommandClick);
                customizeContextMenu.Dispose();
            }
            // Removing the listener stops OnDefaultSettingsChanged from being called after
            // disposal.
            VisualStyleManager.RemoveListener(this);
            SetParentForm(null);
            
            // Each command is detached from this ribbon as host and owner before being disposed.
            for (int i = 0; i < QuickAccessCommands.Count; i++)
            {
                QuickAccessCommands[i].SetParentCommand(null);
                QuickAccessCommands[i].CommandsOwner = null;
                QuickAccessCommands[i].Dispose();
            }
            
            for (int i = 0; i < controlBoxCommands.Count; i++)
            {
                controlBoxCommands[i].SetParentCommand(null);
                controlBoxCommands[i].CommandsOwner = null;
                controlBoxCommands[i].Dispose();
            }
            
            // Tabs and contextual tabs are likewise unlinked from the ribbon (host or owner set to
            // null) before Dispose.
            for (int i = 0; i < Tabs.Count; i++)
            {
                Tabs[i].ParentCommandContainer = null;
                Tabs[i].Dispose();
            }

            for (int i = 0; i < ContextualTabs.Count; i++)
            {
                ContextualTabs[i].ribbon = null;
                ContextualTabs[i].Dispose();
            }
            
            if(backstageMenu != null)
            {
                backstageMenu.Dispose();
            }

            if(helpButton != null)
            {
                helpButton.Dispose();
            }

            if (ParentForm != null)
            {
                this.SetParentForm(null);
            }

            if (tabContent != null)
            {
                tabContent = null;
            }

            // Any exception from SetOwnerRibbon is swallowed so the rest of disposal, including
            // base.Dispose, still runs.
            if (mergedChildRibbon != null)
            {
                try
                {
                    if (!mergedChildRibbon.isDisposingRibbon)
                    {
                        mergedChildRibbon.SetOwnerRibbon(null);
                    }
                }
                catch
                {

                }

            }

            base.Dispose(disposing);
        }
         
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ribbon));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Add.Ico");
            this.imageList1.Images.SetKeyName(1, "Options.ico");
            this.imageList1.Images.SetKeyName(2, "QatAbove.Ico");
            this.imageList1.Images.SetKeyName(3, "QatBelow.Ico");
            this.imageList1.Images.SetKeyName(4, "QatMoveDown.ico");
            this.imageList1.Images.SetKeyName(5, "QatMoveUp.ico");
            this.imageList1.Images.SetKeyName(6, "QatRemove.ico");
            this.imageList1.Images.SetKeyName(7, "IconContextCustom.ico");
            this.imageList1.Images.SetKeyName(8, "MinusSBCommand.ico");
            this.imageList1.Images.SetKeyName(9, "PlusSBCommand.ico");
            this.imageList1.Images.SetKeyName(10, "AutoHide16.bmp");
            this.imageList1.Images.SetKeyName(11, "Pin16.bmp");
            this.imageList1.Images.SetKeyName(12, "IconExpandUp.ico");
            this.imageList1.Images.SetKeyName(13, "IconExpandDown.ico");
            // 
            // Ribbon
            // 
            this.Dock = System.Windows.Forms.DockStyle.Top;
            this.ResumeLayout(false);

		} 

		#endregion
		#endregion


        #region ICommandContainer Members

        /// <summary>
        /// Exposes the control's own AccessibilityObject through the ICommandContainer interface.
        /// </summary>
        AccessibleObject ICommandContainer.AccessibilityObject
        {
            get { return AccessibilityObject; }
        }

        #endregion
    }
}
