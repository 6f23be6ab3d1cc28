/*
 * Implements one page of the UITab control. It is a double-buffered container that holds the
 * page's child controls and carries its tab header settings: image, icon, key, tooltip, close
 * permission and visibility. The page reaches its owner only through the collection it is attached
 * to. While detached, most setters just store values; once attached, they ask the owner to rebuild
 * its tabs. DrawVariableBorder measures the header from text, image, padding and close button and
 * feeds the owner's HeaderSize. OnPaintBackground chooses gradient, themed or flat painting from
 * the owner's and the page's format styles. Layout state round-trips through the Janus XML layout
 * interface, and only non-default values are written.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using Janus.Windows.Common.Layouts;
using System.Xml.Serialization; 
using System.Drawing.Imaging; 
using Janus.Windows.Common; 
using Janus.Windows.UI.Design; 
using System.Security.Permissions;
using System.Windows.Forms.VisualStyles; 
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
    /// Represents an individual UITab page control in a UITab.
	/// </summary>
	[System.ComponentModel.Designer(typeof(JanusTabPageDesigner))]
	[System.ComponentModel.ToolboxItem(false)]
	public class UITabPage : System.Windows.Forms.ContainerControl, IJanusXmlLayoutsSupport
	{
        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// Null while the page is detached. TabControl, Refresh and the owner of both style objects
        /// are all derived from this field.
        /// </summary>
        private UITabPageCollection tabPageCollection = null;
        
        private bool allowClose = true;
        private Icon icon = null;
        /// <summary>
        /// Only read as the Selected value while detached. Once attached, Selected is computed from
        /// the owner's SelectedTab instead.
        /// </summary>
        internal bool selected = false;
        private Image image = null;
        private string toolTipText = "";
        private string key = "";
        /// <summary>
        /// Starts at -1 and is exposed read-only through Index. Nothing in this class changes it.
        /// </summary>
        internal int index = -1;
        /// <summary>
        /// ImageIndex and ImageKey exclude each other. Setting either one resets the other to its
        /// default (-1 or "").
        /// </summary>
        private int imageIndex = -1;
        private string imageKey = "";
        private bool tabVisible = true;
        /// <summary>
        /// Created lazily by StateStyles. Its Owner is kept in step with the collection by the
        /// TabPageCollection setter.
        /// </summary>
        private UIStateStyles stateStyle = null;
        /// <summary>
        /// Created lazily by PanelFormatStyle and may stay null. Painting merges it over the
        /// owner's PanelFormatStyle.
        /// </summary>
        private UIFormatStyle panelFormatStyle = null;
        
        /// <summary>
        /// Starts true and is cleared when DrawVariableBorder finishes a measurement. A hidden page
        /// returns early and leaves it unchanged.
        /// </summary>
        internal bool measure = true;
        /// <summary>
        /// Result of the last header measurement, read through TabHeaderSize.
        /// </summary>
        private Size headerSize = Size.Empty;
        /// <summary>
        /// Bitmap passed by reference to DrawThemeBackground for themed painting. It is dropped on
        /// resize, on visibility change and on disposal.
        /// </summary>
        private Bitmap paintBmp = null;
        
        /// <summary>
        /// Chains to the full constructor with empty text and image index -1.
        /// </summary>
        public UITabPage() : this("", -1)
        {
        }

        public UITabPage(string text) : this(text, -1)
        {
        }

		/// <summary>
		/// Initializes an instance of the <b>UITabPage</b> class.
		/// </summary>
		/// <param name="text"></param>
        public UITabPage(string text, int imageIndex)
        {
            // The components container must exist before any style or property work runs.
            InitializeComponent();

            // Enable default double buffering processing
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // With UserPaint and AllPaintingInWmPaint, background painting goes through the
            // OnPaintBackground override below during WM_PAINT.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.ContainerControl, true);

            // Initialize text.
            Text = text;
            // With the default -1 the setter sees no change, so it neither clears imageKey nor
            // refreshes. Any other index clears imageKey. Refresh does nothing here because the
            // page has no collection yet.
            ImageIndex = imageIndex;
        }

 		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}

                // The cached theme bitmap is released along with the container.
                DisposePaintBitmap();

                if (tabPageCollection != null)
            	{
                	// The page removes itself from its collection only when its form exists, is
                	// not being disposed and is visible. During form teardown the page is left in
                	// the collection.
                	Form form = FormHelper.FindParentForm(this); 
					if(form != null && !form.Disposing && form.Visible) 
					{
						tabPageCollection.Remove (this);
					}
            	}
			}
			base.Dispose( disposing );
		}

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        protected override void WndProc(ref Message m)
        {
            // For these three message codes the page and all its children are invalidated and
            // repainted synchronously before the base handling runs.
            if (m.Msg == 0x114 || m.Msg == 0x115 || m.Msg == 0x20A)
            {
                this.Invalidate(true);
                this.Update();
            }

            base.WndProc(ref m);
        }
        #region Properties
        /// <summary>
        /// Specifies whether the user can close the tab page using the close button of the UITab control.
        /// </summary>
        [Description("Specifies whether the user can close the tab page using the close button of the UITab control")]
        [DefaultValue(true)]
        public bool AllowClose
        {
            get
            {
            	return allowClose;
            }
            set 
            {
                // The owner is laid out again only when the internal selected flag is set and the
                // owner shows a close button. Other changes just store the value.
                if (allowClose != value)
                {
                    allowClose = value;
                    if(selected && tabPageCollection != null
                        &&  tabPageCollection.ownerUITab.ShowCloseButton)
                        tabPageCollection.ownerUITab.PerformLayout ();
                }
        	}
        }

        #region hide properties
        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new DockStyle Dock 
        {
            get
            {
                return base.Dock;
            }
            // Assignments are discarded, so the page's docking can't be changed through this
            // property.
            set
            {
                return;
            }
        }

        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new bool Visible 
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new int TabIndex 
        {
            get
            {
                return base.TabIndex;
            }
            set
            {
                base.TabIndex = value;
            }
        }

        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop 
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
        
        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new Color BackColor 
        {
            get
            {
                // Any alpha other than 255, Color.Transparent included, is resolved through
                // GetEffectiveBackColor. That method looks for a non-transparent color among the
                // parents.
                if (base.BackColor.A != 255)
                    return GetEffectiveBackColor();
            	return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color ForeColor 
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// This property is hidden in UITab.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Image BackgroundImage 
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the text of the ToolTip for the tab page.
        /// </summary>
        [Description("The text of the ToolTip for the tab page.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string ToolTipText
        {
            get
            {
            	return toolTipText;
            }
            set
            {
            	toolTipText = value;
            }
        }

        /// <summary>
		/// Specifies the key that has used to identify an item.
		/// </summary>
        [Description("Represents the key used to identify an object in a collection")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
            	return key;
            }
            set
            {
            	key = value;
            }
        }
        #endregion

        #region Private Methods
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
		}
        #endregion

        #region public Properties
        /// <summary>
        /// Gets the zero-based index of the tab page in the tab page collection.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            get
            {
                return index;
            }
        }

        /// <summary>
        /// Sets the Icon displayed on this tab.
        /// </summary>
        [Description("Represents the Icon displayed on this tab.")]
        [DefaultValue(null)]
        [Localizable(true)]
        public Icon Icon
        {
            get
            {
                return icon;
            }
            set
            {
                // Only an actual change triggers Refresh, and Refresh does nothing while the page
                // is detached.
                if (icon != value)
                {
                    icon = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicating whether tab page is selected
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get
            {
                // While attached, the stored selected field is ignored and the answer comes from
                // comparing with the owner's SelectedTab.
                if (TabControl != null)
                {
                    if (Equals(TabControl.SelectedTab))
                        return true;
                    else
                        return false;
                }
                else
                {
                    return selected;
                }
            }
            set
            {
                // While attached, any change is handed to the owner's SelectTab with this page.
                // The selected field is written only while detached.
                if (Selected != value)
                {
                    if (TabControl != null)
                    {
                        TabControl.SelectTab(this);
                    }
                    else
                    {
                        selected = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed on a tab page control.
        /// </summary>
        [Description("Represents the Image displayed on this tab.")]
        [DefaultValue(null)]
        [Localizable(true)]
        [Editor(typeof(Design.ImageEditor), typeof(UITypeEditor))]
        public Image Image
        {
            get
            {
                return image;
            }
            set
            {
                if (image != value)
                {
                    image = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index value of the image that is displayed on the tab].
        /// </summary>
        [Description("Represents the image list index value of the image displayed on this tab")]
        [DefaultValue(-1)]
        [Localizable(true)]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                // A new index clears imageKey so that only one image source stays active.
                if (imageIndex != value)
                {
                    imageIndex = value;
                    imageKey = "";
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList that is displayed on a tab page control.
        /// </summary>
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Description("Represents the key accessor for the image in the ImageList displayed on this tab")]
        [DefaultValue("")]
        [Localizable(true)]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        public string ImageKey
        {
            get
            {
                return imageKey;
            }
            set
            {
                // Null is normalised to "", which Serialize relies on when it reads
                // imageKey.Length.
                if (value == null)
                    value = "";
                if (imageKey != value)
                {
                    imageKey = value;
                    // A non-empty or changed key resets imageIndex to -1, mirroring the ImageIndex
                    // setter.
                    imageIndex = -1;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets the tabpage collection.
        /// </summary>
        internal UITabPageCollection TabPageCollection
        {
            get
            {
                return tabPageCollection;
            }
            // Style objects created while detached were given a null owner by their lazy getters.
            // Attaching or detaching the page re-points them to the current UITab, or to null.
            set
            {
                tabPageCollection = value;
                if (stateStyle != null)
                {
                    if (tabPageCollection != null)
                        stateStyle.Owner = tabPageCollection.ownerUITab;
                    else
                        stateStyle.Owner = null;
                }
                if (panelFormatStyle != null)
                {
                    if (tabPageCollection != null)
                        panelFormatStyle.Owner = tabPageCollection.ownerUITab;
                    else
                        panelFormatStyle.Owner = null;
                }
            }
        }

        #region Deserializer & such  shit
        /// <summary>
        /// The layout identifier is the page Key, so pages with an empty key share the same
        /// identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get 
            {
                return key;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get 
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get 
            {
                return null;
            }
        }

        /// <summary>
        /// Most values are written straight to the fields, bypassing the setters. Loading therefore
        /// raises no Refresh or visibility events. Each missing entry falls back to the same
        /// default the fields start with.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            allowClose = (bool)JanusLayoutReader.GetPropertyValue
                (reader, "AllowClose", typeof(bool), true);

            icon = (Icon)JanusLayoutReader.GetPropertyValue
                (reader, "Icon", typeof(Icon), null);

            image = (Image)JanusLayoutReader.GetPropertyValue
                (reader, "Image", typeof(Image), null);

            imageIndex = (int)JanusLayoutReader.GetPropertyValue
                (reader, "ImageIndex", typeof(int), -1);

            imageKey = (string)JanusLayoutReader.GetPropertyValue
                (reader, "ImageKey", typeof(string), "");

            key = (string)JanusLayoutReader.GetPropertyValue
                (reader, "Key", typeof(string), "");

            panelFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue
                (reader, "PanelFormatStyle", typeof(UIFormatStyle), null);
            // A freshly read style has no owner yet, so it is attached to the current UITab when
            // there is one.
            if (panelFormatStyle != null && tabPageCollection != null)
                panelFormatStyle.Owner = tabPageCollection.ownerUITab;

            // Clearing the field makes the StateStyles getter build a fresh object owned by the
            // current TabControl. The reader then fills that object.
            stateStyle = null;
            PropertyValue stateStyleProperty = reader["StateStyles"];
            if(stateStyleProperty != null)
                stateStyleProperty.DeserializeObject(StateStyles);

            tabVisible = (bool)JanusLayoutReader.GetPropertyValue
                (reader, "TabVisible", typeof(bool), true);

            // Text is assigned through the property, so OnTextChanged runs and refreshes the owner
            // if the page is attached.
            Text = (string)JanusLayoutReader.GetPropertyValue
                (reader, "Text", typeof(string), "");
            
            toolTipText = (string)JanusLayoutReader.GetPropertyValue
                (reader, "ToolTipText", typeof(string), "");
        }
        /// <summary>
        /// Each value is written only when it differs from the default that Deserialize falls back
        /// to. An omitted entry therefore reads back unchanged.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info) 
        {
            if(!allowClose)
                info.AddValue("AllowClose", allowClose);

            if(icon != null)
                info.AddValue("Icon", icon);

            if(image != null)
                info.AddValue("Image", image);

            if(imageIndex != -1)
                info.AddValue("ImageIndex", imageIndex);

            if(imageKey.Length > 0)
                info.AddValue("ImageKey", imageKey);

            if(key.Length > 0)
                info.AddValue("Key", key);

            if(panelFormatStyle != null && !panelFormatStyle.IsEmpty())
                info.AddValue("PanelFormatStyle", panelFormatStyle);

            if(stateStyle != null && stateStyle.ShouldSerialize())
                info.AddValue("StateStyles", stateStyle);

            if (!tabVisible)
                info.AddValue("TabVisible", tabVisible);

            if (Text.Length > 0)
                info.AddValue("Text", Text);

            if(toolTipText != null && toolTipText.Length > 0)
                info.AddValue("ToolTipText", toolTipText);

            if (Name.Length > 0)
                info.AddValue("Name", Name);
        }
        #endregion
        
        /// <summary>
        /// Gets an object that allows you to change property values for the tab page's state styles.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
        Description("Represents the object that holds the format styles used to draw the control's page in the TabControl.")]
        public UIStateStyles StateStyles 
        {
            get
            {
                // The owner passed in is TabControl at the moment of first access, which is null
                // while detached. The TabPageCollection setter corrects it later.
                if(stateStyle==null)
                    stateStyle = new UIStateStyles(TabControl);
                return stateStyle;
            }
        }
        
        /// <summary>
        /// Indicates whether the tab page should be displayed in the TabControl.
        /// </summary>
        [Description("Indicates whether the tab page should be displayed in the Tab control.")]
        [DefaultValue(true)]
        [Localizable(true)]
        public bool TabVisible
        {
            get
            {
                return tabVisible;
            }
            set
            {
                if (tabVisible != value)
                {
                    // Only hiding an attached page raises the cancelable changing notification. If
                    // a handler cancels, nothing changes and no refresh happens. Showing a page
                    // raises neither notification.
                    if(!value && TabControl != null)
                    {  //   We need fire the event just once.
                        TabCancelEventArgs e = new TabCancelEventArgs(null,this);
                        TabControl.OnTabVisibleChanging(e);
                        if (e.Cancel)
                            return;
                    }
                    
                    tabVisible = value;
                    // Below if statement used to fire the event once.
                    if (!value && TabControl != null)
                         TabControl.OnTabVisibleChanged(this);
                    // A hidden page that was selected hands the selection to the previous tab. If
                    // it is still selected afterwards, the owner's selection is cleared so that a
                    // hidden page is not left selected.
                    if (!tabVisible && Selected && TabControl != null)
                    {
                        TabControl.SelectPreviousTab(Index);
                        if(Selected)
                            TabControl.SelectedTab = null;
                    }
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets an object that allows you to change property values for the panel's tab format style.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
        Description("Represents the format style properties used to draw the background of this control.")]
        public UIFormatStyle PanelFormatStyle 
        {
            get
            {
                // Lazily created with the current TabControl as owner, which may be null until the
                // page is attached.
                if (panelFormatStyle == null)
                    panelFormatStyle = new UIFormatStyle(TabControl);
                return panelFormatStyle;
            }
        }
        #endregion

        /// <summary>
        /// Gets owner tab control.
        /// </summary>
        [Browsable(false)]
        public UITab TabControl
        {
            get
            {
                if (tabPageCollection != null)
                    return tabPageCollection.ownerUITab;
                return null;
            }
        }

        #region Paint Methods
        /// <summary>
        /// Measures this page's tab header into headerSize and stores the strip thickness it needs
        /// in the owner's HeaderSize. It dereferences TabControl without a check, so the page must
        /// be attached. A null Graphics is replaced by one created here, which is disposed on every
        /// path that measures.
        /// </summary>
        internal void DrawVariableBorder(Graphics g)
        {
            bool dispose = false; // true if graphics has been created in this function.
            // Hidden pages return before anything is measured, leaving headerSize and the owner's
            // HeaderSize as they were.
            if (!tabVisible)
                return;
            if (g == null)
            {
                g = CreateGraphics();
                dispose = true;

            }

            // In Fixed mode with both ItemSize dimensions positive, the header is exactly
            // ItemSize. The strip thickness is ItemSize.Height for top or bottom strips and
            // ItemSize.Width for left or right strips. No text is measured.
            if (TabControl.SizeMode == TabSizeMode.Fixed)
            {
                if (TabControl.TabStripAlignment == TabStripAlignment.Top || TabControl.TabStripAlignment == TabStripAlignment.Bottom)
                {
                    if (TabControl.ItemSize.Width > 0 && TabControl.ItemSize.Height > 0)
                    {
                        TabControl.HeaderSize = TabControl.ItemSize.Height;
                        headerSize = TabControl.ItemSize;
                        measure = false;
                        if (dispose)
                            g.Dispose();
                        return;
                    }
                }
                else
                {
                    if (TabControl.ItemSize.Height > 0 && TabControl.ItemSize.Width > 0)
                    {
                        TabControl.HeaderSize = TabControl.ItemSize.Width;
                        headerSize = TabControl.ItemSize;
                        measure = false;
                        if (dispose)
                            g.Dispose();
                        return;
                    }      
                }
            }
           
            // Measurement starts from an empty size and a zero strip thickness. Each portion below
            // adds to these.
            headerSize = Size.Empty;
            int neededHeaderSize = 0;

            bool needText = true;
            // The format is centred and single-line. Clipping is turned off only when the text is
            // not rotated.
            TextFormat format = new TextFormat(!TabControl.UseCompatibleTextRendering);
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Center;
            format.HideKeyboardCues = true;
            if (!TabControl.IsRotatedText)
                format.NoClip = true;
            format.NoWrap = true;

            // The text is skipped when only images are shown, or when text is shown only on the
            // selected tab and this page isn't selected.
            if (TabControl.TabDisplay == TabDisplay.Image)
                needText = false;
            else if (TabControl.TabDisplay == TabDisplay.ImageAndTextOnSelected)
                if (!Selected)
                    needText = false;

            // Measure string for text portion.
            if (needText)
            {
                Font font = TabControl.Font;
                // The owner's filtered styles are mixed with this page's StateStyles. The font
                // then follows the state picked from Enabled, Selected and, when the owner has a
                // matching tab item, its hot-track state.
                UIStateStyles styles = TabControl.FilterStyles(false);
                styles = styles.MixStyles(StateStyles);

                TabItem item = TabControl._uiTab.FindItem(this);
                if (item != null)
                {
                    UIFormatStyle format2 = TabControl.GetStyle(styles, Enabled, item.HotTrack, Selected);
                    font = format2.GetUIFont(TabControl.Font);
                }
                else
                {
                    UIFormatStyle format1 = TabControl.GetStyle(styles, Enabled, false, Selected);
                    font = format1.GetUIFont(TabControl.Font);
                }


                // Empty text measures as empty, so a square of the font height is used instead. A
                // font 15 px high gives 15x15.
                headerSize = format.LayoutText(g, Text, font, 0).ToSize();
                if (headerSize.IsEmpty)
                    headerSize = new Size(font.Height, font.Height);
                if (TabControl.IsHorizontal)
                {
                    // Horizontal strips need the text height plus 5, and the header gains 4 px in
                    // width. Text measuring 60x15 gives a thickness of 20 and a header of 64x15.
                    neededHeaderSize = headerSize.Height + 5;

                    // Adjust width
                    headerSize.Width += 4;
                }
                else
                {
                    neededHeaderSize = headerSize.Width + 5;

                    // Adjust height
                    headerSize.Height += 4;
                }

                // Releases the presenters built while resolving the font, once the styles are no
                // longer needed.
                styles.ReleaseFormatPresenters();
            }

            // Measure image portion if applicable.
            if (TabControl.TabDisplay != TabDisplay.Text)
            {
                Size imageSize = Size.Empty;
                // An Icon takes precedence over the image looked up by GetTabImage. In both cases
                // a non-empty owner ImageSize overrides the picture's own size.
                if (Icon != null)
                {
                    if (! TabControl.ImageSize.IsEmpty)
                        imageSize = TabControl.ImageSize;
                    else
                    imageSize = icon.Size;
                }
                else
                {
                    
                    Image img = TabControl.GetTabImage(this);
                    if (img != null)
                    {
                        if (!TabControl.ImageSize.IsEmpty)
                            imageSize = TabControl.ImageSize;
                        else
                        imageSize = img.Size;
                    }
                }

                // preserve minimum size to display tab icon.
                if (imageSize.IsEmpty)
                    if (TabControl.TabDisplay == TabDisplay.Image || (TabControl.TabDisplay == TabDisplay.ImageAndTextOnSelected && !Selected))
                    imageSize = new Size(16, 16);

                if (!imageSize.IsEmpty)
                {    
                    // The image and 6 px are added to both dimensions. Continuing the example,
                    // 64x15 with a 16x16 image becomes 86x37.
                    headerSize = new Size(headerSize.Width + imageSize.Width + 6, headerSize.Height + imageSize.Height + 6);
                    // When strip orientation and text rotation differ, the thickness is the whole
                    // header's width (rotated) or height (not rotated). When they agree, the
                    // thickness becomes the image dimension plus 4 if that is larger. In the
                    // example, 16+4=20 leaves the thickness at 20.
                    if (TabControl.IsHorizontal != TabControl.IsRotatedText)
                    {
                        if (TabControl.IsRotatedText)
                            neededHeaderSize = headerSize.Width;
                        else
                            neededHeaderSize = headerSize.Height;
                    }
                    else
                    {
                        int headerArea = 0;
                        if (TabControl.IsRotatedText)
                            headerArea = imageSize.Height + 4;
                        else
                            headerArea = imageSize.Width + 4;

                        if (headerArea > neededHeaderSize)
                            neededHeaderSize = headerArea;
                    }
                
                }
            }
            
            // Add 2 px for better look.
            if (TabControl.IsRotatedText)
            {
                // Rotated text pads the height by 2, which a positive ItemSize.Height replaces.
                // The width grows by 6, plus another 6 when a close button is shown.
                headerSize.Height += 2;
                if (TabControl.ItemSize.Height > 0)
                    headerSize.Height = TabControl.ItemSize.Height;

                headerSize.Width += 6;
                // Add size for close button.
                if (TabControl.HasCloseButton)
                    headerSize.Width += 6;
            }
            else
            {
                // Unrotated text pads the height by 6 and the width by 2, and a positive
                // ItemSize.Width replaces the width. A close button adds 6 to the height: 86x37
                // becomes 88x43, then 88x49.
                headerSize.Height += 6;
                headerSize.Width += 2;
                if (TabControl.ItemSize.Width > 0)
                    headerSize.Width = TabControl.ItemSize.Width;
                // Add size for close button.
                if (TabControl.HasCloseButton)
                    headerSize.Height += 6;
            }


            // This point is reached in Fixed mode only when an ItemSize dimension is zero. Each
            // positive dimension is still applied, and the one along the strip also sets the
            // thickness.
            if (TabControl.SizeMode == TabSizeMode.Fixed)
            {
                if (TabControl.IsRotatedText )
                {
                    if (TabControl.ItemSize.Width > 0)
                        headerSize.Width = TabControl.ItemSize.Width;
                    if (TabControl.ItemSize.Height > 0)
                    {
                        neededHeaderSize = TabControl.ItemSize.Height;
                        headerSize.Height = neededHeaderSize;
                    }
                }
                else
                {
                    if (TabControl.ItemSize.Height > 0)
                        headerSize.Height = TabControl.ItemSize.Height;
                    if (TabControl.ItemSize.Width > 0)
                    {
                        neededHeaderSize = TabControl.ItemSize.Width;
                        headerSize.Width = neededHeaderSize;
                    }
                }
            }
           
            // Adjust Header Size.
            TabControl.HeaderSize = neededHeaderSize;
            if (dispose)
            {
                g.Dispose();
                g = null;
            }
            // The format is disposed on this path only. The early Fixed-mode return never creates
            // it.
            format.Dispose();
            measure = false;
            return;
        }
        #endregion
        /// <summary>
        /// Size.Empty until the first measurement. It is reset to empty at the start of each
        /// non-fixed measurement.
        /// </summary>
        internal Size TabHeaderSize
        {
            get
            {
                return headerSize;
            }
        }

        /// <summary>
        /// Asks the owner to rebuild its tabs and does nothing while detached. Inside this class,
        /// calls to Refresh() bind here rather than to Control.Refresh, so they don't repaint the
        /// page directly.
        /// </summary>
        internal void Refresh()
        {
            if (tabPageCollection != null)
                TabControl.RefreshTabs();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (TabControl != null)
            {
                // The header font is chosen partly by Enabled, so the owner is asked to measure
                // again and then repaint with its children.
                TabControl.DrawVariableBorder(null);
                TabControl.Invalidate(true);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // A new caption changes the measured header, so the owner rebuilds its tabs when the
            // page is attached.
            base.OnTextChanged(e);

            if (tabPageCollection != null)
                Refresh();
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (tabPageCollection != null)
                Refresh();
        }

        /// <summary>
        /// A back color left at SystemColors.Control is swapped for the Control color of the
        /// owner's color scheme. This happens only when the owner's style isn't Office2007 and
        /// themes are off or the application isn't themed. Otherwise the stored color is returned
        /// unchanged.
        /// </summary>
        internal Color GetBackColor()
        {
            Color backColor = base.BackColor;
            if (backColor == SystemColors.Control && TabControl != null && TabControl.VisualStyle != TabVisualStyle.Office2007)
            {
                if (!TabControl.UseThemes || !UxTheme.AppIsThemed(TabControl.CurrentOSVersion))
                    return FormHelper.GetRuntimeColor(ColorName.Control, TabControl.GetColorScheme());
            }
            return backColor;
        }

        /// <summary>
        /// Only Color.Transparent triggers the walk up through FindParentControl, which returns the
        /// first non-transparent BackColor found. If every parent is transparent, or there is none,
        /// the result falls back to GetBackColor.
        /// </summary>
        private Color GetEffectiveBackColor()
        {
            Color backColor = GetBackColor();
            if (backColor == Color.Transparent)
            {
                for (Control parent = FormHelper.FindParentControl(this); parent != null; parent = FormHelper.FindParentControl(parent.Parent))
                {
                    backColor = parent.BackColor;
                    if (backColor != Color.Transparent)
                        return backColor;
                }
            }
            return GetBackColor();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (TabControl != null)
            {
                // The owner repaints itself first when it reports that a redraw is pending.
                if (TabControl.NeedRedraw)
                {
                    TabControl.DrawControl(e.Graphics);
                }
                if (TabControl.VisualStyle == TabVisualStyle.Office2007)
                {
                    // For Office2007 the rectangle is grown by 1 px on each side, which takes a
                    // 200x100 client area to 202x102. The container and an unselected tab are
                    // drawn over it, and no other background is painted.
                    Rectangle r = ClientRectangle;
                    r.Inflate(1, 1);
                    TabControl.Office2007Renderer.DrawTabContainer(e.Graphics, r, TabControl.TabStripAlignment);
                    TabControl.Office2007Renderer.DrawTab(e.Graphics, r, false);
                    return;
                }
                bool isThemed = TabControl.VisualStyle == TabVisualStyle.Office2007 || (TabControl.UseThemes && UxTheme.AppIsThemed(TabControl.CurrentOSVersion));

                if (TabControl.IsRotatedText)
                {
                    // The owner's panel style is the base, and this page's panelFormatStyle, which
                    // may be null, is merged over it. Empty colors are then filled from the visual
                    // style and theme state.
                    UIFormatStyle format = new UIFormatStyle(TabControl.PanelFormatStyle);
                    format = format.MergeParentFormat(panelFormatStyle);
                    Color color1 = format.BackColor;
                    Color color2 = format.BackColorGradient;
                    BackgroundGradientMode gradMode = format.BackgroundGradientMode;
                    Color windowColor = FormHelper.GetRuntimeColor(ColorName.Window, TabControl.GetColorScheme());
                    

                    if (color1.IsEmpty)
                    {
                            if (isThemed)
                            {
                                // by default we use control color so TabControl has the same
                                // color as used by Ribbon bands.
                                color1 = TabControl.VisualStyle == TabVisualStyle.Office2003 ? Office2003Colors.LightBackground : windowColor;
                    }
                    else
                    {
                            if (TabControl.VisualStyle == TabVisualStyle.Office2003)
                                color1 = this.GetEffectiveBackColor();
                            else
                                color1 = windowColor;
                        }
                    }

                    if (color2.IsEmpty)
                    {
                        if (TabControl.VisualStyle == TabVisualStyle.Office2003)
                            color2 = Office2003Colors.GetCheckedColor(color1, windowColor, 0.35f);
                        else if (isThemed)
                            color2 = Office2003Colors.LightBackground;
                        else // XP & Win2K
                            color2 = FormHelper.GetRuntimeColor(ColorName.Control, TabControl.GetColorScheme());
                    }

                    // Different colors with no gradient mode get a direction from the strip
                    // alignment: vertical for Top and Bottom, horizontal for Left and Right.
                    // Bottom and Right also swap the colors, so color1 sits at the opposite end
                    // compared with Top and Left.
                    if (color2 != color1 && gradMode == BackgroundGradientMode.None && TabControl.IsRotatedText)
                    {
                        // change to gradient mode according to drawing location
                        switch (TabControl.TabStripAlignment)
                        {
                            case TabStripAlignment.Top:
                                gradMode = BackgroundGradientMode.Vertical;
                                break;

                            case TabStripAlignment.Bottom:
                                // swap colors
                                Color temp = color1;
                                color1 = color2;
                                color2 = temp;
                                gradMode = BackgroundGradientMode.Vertical;
                                break;

                            case TabStripAlignment.Left:
                                gradMode = BackgroundGradientMode.Horizontal;
                                break;

                            case TabStripAlignment.Right:
                                temp = color1;
                                color1 = color2;
                                color2 = temp;
                                gradMode = BackgroundGradientMode.Horizontal;
                                break;
                        }
                    }

                    // The resolved colors and mode are written back into the merged copy before
                    // painting. That copy is disposed right after use.
                    format.BackColorGradient = color2;
                    format.BackgroundGradientMode = gradMode;
                    format.BackColor = color1;

                    FormHelper.PaintBackground(e.Graphics, format, e.ClipRectangle, ClientRectangle);
                    format.Dispose();
                }
                else
                {
                    if (isThemed)
                    {
                        // Themed, unrotated pages draw the theme's tab body through the cached
                        // paintBmp.
                        FormHelper.DrawThemeBackground(TabControl.CurrentOSVersion, ref paintBmp, ClientRectangle, e.ClipRectangle, e.Graphics, TabControl.TabStripAlignment, VisualStyleElement.Tab.Body.Normal);
                    }
                    else
                    {
                        // Unthemed, unrotated pages use the merged style. An empty back color is
                        // filled with the effective back color, so a transparent page takes its
                        // parent's color.
                        UIFormatStyle format = new UIFormatStyle(TabControl.PanelFormatStyle);
                        format = format.MergeParentFormat(panelFormatStyle);
                        if (format.BackColor.IsEmpty)
                            format.BackColor = this.GetEffectiveBackColor();
                        FormHelper.PaintBackground(e.Graphics, format, e.ClipRectangle, ClientRectangle);
                        format.Dispose ();
                    }
                }
            }
            else
            {
                // A detached page falls back to standard container background painting.
                base.OnPaintBackground(e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Only the selected page forces the owner and itself to repaint after a size change.
            if (Selected)
            {
                if (TabControl != null)
                    TabControl.Invalidate();
                Invalidate(true);
            }
            // The cached bitmap is dropped on every resize so the next themed paint builds a new
            // one.
            DisposePaintBitmap();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            DisposePaintBitmap();
		}

        /// <summary>
        /// Can be called repeatedly; the field is nulled after disposal, so a second call does
        /// nothing.
        /// </summary>
        internal void DisposePaintBitmap()
        {
            if (paintBmp != null)
            {
                paintBmp.Dispose();
                paintBmp = null;
            }
        }
    }
}
