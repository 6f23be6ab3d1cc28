/*
 * Models one entry of a ribbon gallery: its text, description, images, colors, style, supertip and
 * checked state, plus the mouse events it raises to handlers. Each property setter that changes a
 * value tells the owning command, through RefreshParent with the property name or through
 * UpdateParent, so the gallery can redraw. The checked state is stored in the owning Gallery's
 * SelectedItem when the parent command is a Gallery, and in a local flag otherwise. Serialize
 * writes only values that differ from their defaults, and Deserialize puts back those defaults for
 * any key that is missing. Clone builds a detached copy with its own supertip and foreground style
 * objects.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using Janus.Windows.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Windows.Ribbon.Design;

    /// <summary>
    /// A command whose parent command, when it is a Gallery, owns the selection; the explicit
    /// interface members below supply key tips, mouse routing and invalidation.
    /// </summary>
    public class GalleryItem : CommandBase, IKeyTipProvider, IMouseEventTarget, IInvalidatable
    {
        /// <summary>
        /// Text and description start as empty strings, and their setters reject null, so Serialize
        /// can read their Length without a null check.
        /// </summary>
        private string text;
        private string description;

        /// <summary>
        /// Owned supertip settings whose ImageListProvider points back at this item;
        /// InitializeFields, Clone and Deserialize each restore that link whenever they create a
        /// new instance.
        /// </summary>
        private SuperTipSettings superTipSettings;
        
        private Image image;
        /// <summary>
        /// Checked state used only while the item has no Gallery parent; once it has one, Checked
        /// reads and writes Gallery.SelectedItem instead.
        /// </summary>
        internal bool isChecked;
        private CommandStyle style;
        private GalleryItemType itemType;
        private Icon icon;
        private RibbonForegroundStyle m_ForegroundStyle;
        private RibbonForegroundStyle m_DescriptionForegroundStyle;
        private Color backcolor;
        /// <summary>
        /// -1 means no image list index; Serialize omits the value in that case.
        /// </summary>
        private int imageIndex;
        /// <summary>
        /// Null by default; Serialize writes it whenever it is non-null, including an empty string.
        /// </summary>
        private string imageKey;
        /// <summary>
        /// Set only by Deserialize from the stored IsSelected value and read through IsSelected;
        /// the Checked setter does not change it.
        /// </summary>
        internal bool isSelected;

        #region Events declarations
        /// <summary>
        /// Keys into the inherited Events list, one per mouse event; being static they are shared
        /// by all instances and only identify the handler slot.
        /// </summary>
        private static readonly object EventMouseEnter = new object();
        private static readonly object EventMouseLeave = new object();
        private static readonly object EventMouseMove = new object();
        private static readonly object EventMouseDown = new object();
        private static readonly object EventMouseUp = new object();
        #endregion
        
        #region Constructor

        /// <summary>
        /// Used by Clone to create the copy before its fields are filled in.
        /// </summary>
        public GalleryItem()
        {
        }

        public GalleryItem(string key) : base(key)
        {
        }

        /// <summary>
        /// Delegates with a null image, so the item starts with no image.
        /// </summary>
        public GalleryItem(string key, string text) : this(key, text, null)
        {
        }

        public GalleryItem(string key, GalleryItemType itemType) : base(key)
        {
            // Lets a caller create, for example, a separator entry directly.
            this.itemType = itemType;
        }

        public GalleryItem(string key, string text, Image image)
            : base(key)
        {
            // Text goes through its setter, so a null text throws ArgumentNullException, while the
            // image is stored straight into the field without a refresh call.
            this.Key = key;
            this.Text = text;
            this.image = image;
        }
        #endregion

        internal override void InitializeFields()
        {
            // Resets every field to its default: empty strings, index -1, an empty back color,
            // Default style and Item type. Two separate RibbonForegroundStyle objects are created,
            // each given this item as owner, so the text and description styles can change
            // independently.
            base.InitializeFields();
            text = "";
            description = "";
            superTipSettings = new SuperTipSettings();
            superTipSettings.ImageListProvider = this;
            style = CommandStyle.Default;
            itemType = GalleryItemType.Item;
            m_ForegroundStyle = new RibbonForegroundStyle(this);
            m_DescriptionForegroundStyle = new RibbonForegroundStyle(this);
            backcolor = Color.Empty;
            imageIndex = -1;
        }

        void IInvalidatable.Invalidate()
        {
            // Invalidation requests from callers are forwarded to UpdateParent, with no property
            // name attached.
            UpdateParent();
        }

        [Browsable(false)]
        public Gallery Gallery
        {
            get
            {
                // Returns null both when there is no parent and when the parent command is not a
                // Gallery, since the as-cast yields null.
                if (ParentCommand != null)
                    return ParentCommand as Gallery;
                return null;
            }
        }

        // BackColor
        /// <summary>
        /// Reppresents the background color for the item.
        /// </summary>
        [Description("Represents the background color for the item.")]
        public Color BackColor
        {
            get { return backcolor; }
            set
            {
                // Uses UpdateParent rather than RefreshParent; Color.Empty means no custom color,
                // which is why ShouldSerializeBackColor tests IsEmpty.
                if (backcolor != value)
                {
                    backcolor = value;
                    UpdateParent();
                }
            }
        }

        // ItemType
        /// <summary>
        /// Specifies whether the item is represented as a button item or a seperator.
        /// </summary>
        [DefaultValue(GalleryItemType.Item)]
        [Description("Specifies whether the item is represented as a button item or a separator.")]
        public GalleryItemType ItemType
        {
            get { return itemType; }
            set
            {
                // The equality check skips the parent refresh when the value is unchanged; the
                // other setters below follow the same pattern.
                if (itemType != value)
                {
                    itemType = value;
                    RefreshParent("ItemType");
                }
            }
        }

        // DescriptionForeColor
        /// <summary>
        /// Represents the object that holds the color and FontStyle used to draw the item´s description.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the item´s description.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle DescriptionForegroundStyle
        {
            get
            {
                return m_DescriptionForegroundStyle;
            }
        }

        // ForeColor
        /// <summary>
        /// Represents the object that holds the color and FontStyle used to draw the item´s text.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the item´s text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get
            {
                return m_ForegroundStyle;
            }
        }

        // Text
        /// <summary>
        /// Represents the text displayed on the item.
        /// </summary>
        [Localizable(true), DefaultValue("")]
        [Description("Represents the text displayed on the item.")]
        public string Text
        {
            get { return text; }
            set
            {
                // Null is rejected before comparison, so the field stays non-null for Serialize
                // and drawing code.
                if (value == null)
                    throw new ArgumentNullException("Item.Text cannot be null.");
                if (text != value)
                {
                    text = value;
                    RefreshParent("Text");
                }
            }
        }

        // Description
        /// <summary>
        /// Represents a string that can be used to display an additional description for the item.
        /// </summary>
        [Localizable(true), DefaultValue("")]
        [Description("Represents a string that can be used to display an additional description for the item.")]
        public string Description
        {
            get { return description; }
            set
            {
                // Null is rejected in the same way as for Text, so Serialize can read
                // description.Length.
                if (value == null)
                    throw new ArgumentNullException("Item.Text cannot be null.");
                if (description != value)
                {
                    description = value;
                    RefreshParent("Description");
                }
            }
        }

        // Image
        /// <summary>
        /// Reppresents the image displayed on the gallery item.
        /// </summary>
        [Localizable(true), DefaultValue(null)]
        [Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        [Description("Reppresents the image displayed on the gallery item.")]
        public Image Image
        {
            get { return image; }
            set
            {
                if (image != value)
                {
                    image = value;
                    RefreshParent("Image");
                }
            }
        }

        // Icon
        /// <summary>
        /// Represents the Icon displayed on the item.
        /// </summary>
        [Localizable(true), DefaultValue(null)]
        [Description("Represents the Icon displayed on the item.")]
        public Icon Icon
        {
            get { return icon; }
            set
            {
                if (icon != value)
                {
                    icon = value;
                    RefreshParent("Icon");
                }
            }
        }

        // ImageIndex
        /// <summary>
        /// Represents the image list index value of the image displayed on the item.
        /// </summary>
        [Localizable(true), DefaultValue(-1)]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [Description("Represents the image list index value of the image displayed on the item.")]
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (imageIndex != value)
                {
                    imageIndex = value;
                    RefreshParent("ImageIndex");
                }
            }
        }

        // ImageKey
        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the item.
        /// </summary>
        [Localizable(true), DefaultValue(null)]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [Description("Represents the key accessor for the image in the ImageList displayed on the item.")]
        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                if (imageKey != value)
                {
                    imageKey = value;
                    RefreshParent("ImageKey");
                }
            }
        }

        // SuperTipSettings
        /// <summary>
        /// Represents the settings used to customize the supertip of the command.
        /// </summary>
        [TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
        [Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf",
           typeof(UITypeEditor))]
        [Description("Represents the settings used to customize the supertip of the command.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SuperTipSettings SuperTipSettings
        {
            get { return superTipSettings; }
        }

        /// <summary>
        /// Gives the designer a string form of the supertip, since SuperTipSettings itself is
        /// hidden from designer serialization.
        /// </summary>
        [Browsable(false)]
        [Localizable(true)]
        public string SupertipSettingsData
        {
            get
            {
                // Wraps only the supertip settings in a PropertyValue named SuperTipSettings and
                // writes them to a layout string.
                PropertyValue data = new PropertyValue("SuperTipSettings", this.superTipSettings);
                return new JanusLayoutWriter(data, true).ToString();
            }
            set
            {
                try
                {
                    // Copies the SuperTipSettings entry into the existing settings object, so its
                    // ImageListProvider link is kept. A missing entry leaves the settings
                    // untouched, and any exception from parsing or deserializing is discarded,
                    // keeping whatever was already applied.
                    JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                    PropertyValue val = reader["SuperTipSettings"];
                    if (val != null)
                    {
                        val.DeserializeObject(superTipSettings);
                    }
                }
                catch { }
            }
        }

        public bool ShouldSerializeSupertipSettingsData()
        {
            // Returns true at the first supertip setting that differs from what
            // ResetSupertipSettingsData assigns. Strings count as default when null or empty,
            // indices when -1, images when null, style when Office2007 and word wrap when false.
            // For example, settings whose only change is HeaderText set to "Paste" pass every
            // earlier check and return true at the HeaderText test.
            if (superTipSettings.FooterImage != null)
                return true;
            if (superTipSettings.FooterImageIndex != -1)
                return true;
            if (superTipSettings.FooterImageKey != null && superTipSettings.FooterImageKey.Length > 0)
                return true;
            if (superTipSettings.FooterText != null && superTipSettings.FooterText.Length > 0)
                return true;
            if (superTipSettings.HeaderImage != null)
                return true;
            if (superTipSettings.HeaderImageIndex != -1)
                return true;
            if (superTipSettings.HeaderImageKey != null && superTipSettings.HeaderImageKey.Length > 0)
                return true;
            if (superTipSettings.HeaderText != null && superTipSettings.HeaderText.Length > 0)
                return true;
            if (superTipSettings.Image != null)
                return true;
            if (superTipSettings.ImageIndex != -1)
                return true;
            if (superTipSettings.ImageKey != null && superTipSettings.ImageKey.Length > 0)
                return true;
            if (superTipSettings.Text != null && superTipSettings.Text.Length > 0)
                return true;
            if (superTipSettings.ToolTipStyle != ToolTipStyle.Office2007)
                return true;
            if (superTipSettings.WordWrap != false)
                return true;
            return false;
        }

        public void ResetSupertipSettingsData()
        {
            // Writes back exactly the defaults that ShouldSerializeSupertipSettingsData tests, so
            // after a reset that method returns false; the strings are set to empty rather than
            // null, which that check also treats as default.
            this.superTipSettings.FooterImage = null;
            this.superTipSettings.FooterImageIndex = -1;
            this.superTipSettings.FooterImageKey = "";
            this.superTipSettings.FooterText = "";
            this.superTipSettings.HeaderImage = null;
            this.superTipSettings.HeaderImageIndex = -1;
            this.superTipSettings.HeaderImageKey = "";
            this.superTipSettings.HeaderText = "";
            this.superTipSettings.Image = null;
            this.superTipSettings.ImageIndex = -1;
            this.superTipSettings.ImageKey = "";
            this.superTipSettings.Text = "";
            this.superTipSettings.ToolTipStyle = ToolTipStyle.Office2007;
            this.superTipSettings.WordWrap = false;
        }

        // Style
        /// <summary>
        /// Specifies how the item will be drawn.
        /// </summary>
        [DefaultValue(CommandStyle.Default)]
        [Description("Specifies how the item will be drawn.")]
        public CommandStyle Style
        {
            get { return style; }
            set
            {
                if (style != value)
                {
                    style = value;
                    RefreshParent("Style");
                }
            }
        }

        // Checked
        /// <summary>
        /// Indicates whether the item is pressed or not pressed. 
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the item is pressed or not pressed. ")]
        public bool Checked
        {
            get
            {
                // Inside a gallery the answer comes only from SelectedItem, so the local flag is
                // ignored.
                if (this.Gallery != null)
                    return this.Gallery.SelectedItem == this;
                return this.isChecked;
            }
            set
            {
                // Compares against the computed Checked value. Inside a gallery, setting true
                // makes this item the single SelectedItem, so the item selected before reads as
                // unchecked; setting false clears the selection to null. Outside a gallery only
                // the local flag changes.
                if (Checked != value)
                {
                    if (Gallery != null)
                    {
                        if (value)
                            Gallery.SelectedItem = this;
                        else
                            Gallery.SelectedItem = null;
                    }
                    else
                        isChecked = value;
                    // Runs for both paths, so the parent redraws whether the gallery selection or
                    // the local flag changed.
                    UpdateParent();
                }
            }
        }

        /// <summary>
        /// Indicates if the item item is selected. 
        /// <remarks>This property is mainly internal.</remarks>
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                // Returns the value read from the layout by Deserialize, which is separate from
                // Checked.
                return isSelected;
            }
        }

        /// <summary>
        /// Gets the real value of the Style property.
        /// </summary>
        internal CommandStyle Style2
        {
            get
            {
                // Resolves Default in two steps: use the gallery's ItemsStyle when the item is in
                // a gallery whose ItemsStyle is not Default, otherwise use ImageAndText. For
                // example, an item with Style Default in a gallery whose ItemsStyle is also
                // Default draws as ImageAndText; an explicit item style always wins.
                if (style == CommandStyle.Default)
                    if (Gallery != null && Gallery.ItemsStyle != CommandStyle.Default)
                        return Gallery.ItemsStyle;
                    else return CommandStyle.ImageAndText;
                else return style;
            }
        }

        // CommandType
        internal override CommandType CommandType
        {
            get
            {
                // Identifies this command kind to code that switches on CommandType.
                return CommandType.GalleryItem;
            }
        }

        // ShouldSerializeBackColor
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Designer serialization skips BackColor while it is Color.Empty, matching the default
            // set in InitializeFields.
            return !BackColor.IsEmpty;
        }


        // ResetBackColor
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            // Goes through the setter, so a change back to Empty also refreshes the parent.
            BackColor = Color.Empty;
        }

        // IsKeyTipAvailable -----------------------------------------------------
        /// <summary>
        /// Indicates wether the gallery item will be drawn displaying a key tip or not.
        /// </summary>
        bool IKeyTipProvider.HasKeyTip
        {
            // Gallery items never show a key tip, and KeyTip below returns an empty string to
            // match.
            get { return false; }
        }

        // KeyTip ----------------------------------------------------------------
        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        string IKeyTipProvider.KeyTip
        {
            get { return ""; }
        }

        // Clone -----------------------------------------------------------------
        /// <summary>
        /// Creates a copy of the GalleryItem.
        /// </summary>
        public override object Clone()
        {
            // Most fields are copied directly, bypassing setters, while Enabled, Image, ItemType,
            // Key, Style, Tag, Visible and AllowAddToQuickAccessBar go through their properties.
            // The checked state comes from the local flag, not from any gallery selection.
            GalleryItem item = new GalleryItem();

            item.description = this.description;
            item.Enabled = this.Enabled;
            item.Image = this.image;
            item.icon = this.icon;
            item.backcolor = this.backcolor;
            item.imageIndex = this.imageIndex;
            item.imageKey = this.imageKey;
            item.ItemType = this.itemType;
            item.Key = this.Key;
            item.Style = this.style;
            item.isChecked = this.isChecked;
            if (this.superTipSettings != null)
            {
                // The supertip settings and both foreground styles are cloned rather than shared,
                // and each clone is tied to the new item, so later changes to the copy do not
                // reach the source.
                item.superTipSettings = this.superTipSettings.Clone();
                item.superTipSettings.ImageListProvider = item;
            }
            item.Tag = this.Tag;
            item.text = this.text;
            item.Visible = this.Visible;
            item.m_ForegroundStyle = m_ForegroundStyle.Clone(item);
            item.m_DescriptionForegroundStyle = m_DescriptionForegroundStyle.Clone(item);
            item.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;
            return item;
        }

        // Serialize -------------------------------------------------------------
        /// <summary>
        /// See base member.
        /// </summary>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            // Writes the base state first, then only non-default values, so a reader has to supply
            // the same defaults, as Deserialize does. When the item is its gallery's SelectedItem,
            // both IsSelected and Checked are written as true.
            base.Serialize(writer);
            if (!backcolor.IsEmpty)
                writer.AddValue("BackColor", backcolor);
            if (imageIndex != -1)
                writer.AddValue("ImageIndex", imageIndex);
            if (imageKey != null)
                writer.AddValue("ImageKey", imageKey);
            if (Gallery != null && Gallery.SelectedItem == this)
                writer.AddValue("IsSelected", true);
            if (description.Length > 0)
                writer.AddValue("Description", description);
            if (m_DescriptionForegroundStyle.IsSet())
                writer.AddValue("Description" + "ForegroundStyle", m_DescriptionForegroundStyle);
            if (m_ForegroundStyle.IsSet())
                writer.AddValue("ForegroundStyle", m_ForegroundStyle);
            if (icon != null)
                writer.AddValue("Icon", icon);
            if (image != null)
                writer.AddValue("Image", image);
            if (Checked)
                writer.AddValue("Checked", Checked);
            if (itemType != GalleryItemType.Item)
                writer.AddValue("ItemType", itemType);
            if (style != CommandStyle.Default)
                writer.AddValue("Style", style);
            // The settings are written as one object only when IsEmpty reports some content.
            if (superTipSettings != null && !superTipSettings.IsEmpty)
                writer.AddValue("SuperTipSettings", superTipSettings);
            if (text.Length > 0)
                writer.AddValue("Text", text);
        }

        // Deserialize -----------------------------------------------------------
        /// <summary>
        /// See base member.
        /// </summary>
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            // Each missing key falls back to the default InitializeFields uses, so reading a
            // layout that omits a value resets it rather than keeping the current one.
            description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            PropertyValue val = reader["DescriptionForegroundStyle"];
            // A stored style is read into the existing object; a missing one resets that object
            // rather than replacing it.
            if (val != null)
                val.DeserializeObject(m_DescriptionForegroundStyle);
            else
                m_DescriptionForegroundStyle.Reset();
            val = reader["ForegroundStyle"];
            if (val != null)
                val.DeserializeObject(m_ForegroundStyle);
            else
                m_ForegroundStyle.Reset();
            val = reader["SuperTipSettings"];
            if (val != null)
            {
                val.DeserializeObject(SuperTipSettings);
            }
            else
            {
                // A missing entry replaces the settings with a new object, which has to be linked
                // back to this item as its image list provider.
                superTipSettings = new SuperTipSettings();
                superTipSettings.ImageListProvider = this;
            } 
            icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
            // Checked is the only value assigned through its property here. For an item already in
            // a gallery it changes Gallery.SelectedItem and calls UpdateParent, and a stored false
            // clears the selection only if this item was the selected one.
            Checked = (bool)JanusLayoutReader.GetPropertyValue(reader, "Checked", typeof(bool), false);
            itemType = (GalleryItemType)JanusLayoutReader.GetPropertyValue(reader, "ItemType", typeof(GalleryItemType), GalleryItemType.Item);
            style = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "Style", typeof(CommandStyle), CommandStyle.Default);
            // Text and the following values are written straight to fields, so reading them
            // triggers no parent refresh.
            text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
            backcolor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.Empty);
            imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
            imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
            // Stored separately from Checked and exposed only through the internal IsSelected
            // property.
            isSelected = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsSelected", typeof(bool), false);

        }

        #region Mouse Events

        // Click (overriden) -----------------------------------------------------
        // Raises the Checked property to true.
        public override void InvokeOnClick()
        {
            // Marks the item checked before the base click runs, so click handlers already see it
            // as the gallery's selected item.
            Checked = true;
            base.InvokeOnClick();
        }
        // InvokeMouseEnter ------------------------------------------------------
        void IMouseEventTarget.InvokeMouseEnter()
        {
            // Mouse notifications from the host are dropped while the item is not enabled, so none
            // of the mouse events fire for a disabled item; the four methods below apply the same
            // check.
            if (IsEnabled) OnMouseEnter(EventArgs.Empty);
        }


        // InvokeMouseLeave ------------------------------------------------------
        void IMouseEventTarget.InvokeMouseLeave()
        {
            if (IsEnabled)
            {
                OnMouseLeave(EventArgs.Empty);
            }
        }

        // InvokeMouseMove -------------------------------------------------------
        void IMouseEventTarget.InvokeMouseMove(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                OnMouseMove(e);
            }
        }

        // InvokeMouseDown -------------------------------------------------------
        void IMouseEventTarget.InvokeMouseDown(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                OnMouseDown(e);
            }
        }

        // InvokeMouseUp ---------------------------------------------------------
        void IMouseEventTarget.InvokeMouseUp(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                OnMouseUp(e);
            }
        }
        #endregion

        #region Events Overrides
        [Description("Occurs when the mouse pointer enters the item.")]
        public event EventHandler MouseEnter
        {
            add
            {
                // Handlers are stored in the inherited Events list under the static key, so items
                // without subscribers hold no delegate fields.
                Events.AddHandler(EventMouseEnter, value);
            }
            remove
            {
                Events.RemoveHandler(EventMouseEnter, value);
            }
        }

        protected virtual void OnMouseEnter(EventArgs e)
        {
            // Fetches the combined delegate stored under the key and calls it with this item as
            // sender; nothing happens when no handler is attached.
            EventHandler handler = Events[EventMouseEnter] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [Description("Occurs when the mouse pointer leaves the item.")]
        public event EventHandler MouseLeave
        {
            add
            {
                Events.AddHandler(EventMouseLeave, value);
            }
            remove
            {
                Events.RemoveHandler(EventMouseLeave, value);
            }
        }

        protected virtual void OnMouseLeave(EventArgs e)
        {
            // Same lookup as OnMouseEnter, using the MouseLeave key.
            EventHandler handler = Events[EventMouseLeave] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [Description("Occurs when the mouse pointer is moved over the item.")]
        public event MouseEventHandler MouseMove
        {
            add
            {
                Events.AddHandler(EventMouseMove, value);
            }
            remove
            {
                Events.RemoveHandler(EventMouseMove, value);
            }
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            // Passes the host's MouseEventArgs through unchanged, so handlers get the coordinates
            // and buttons the host reported.
            MouseEventHandler handler = Events[EventMouseMove] as MouseEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        [Description("Occurs when the mouse pointer is over the item and the left button is pressed.")]
        public event MouseEventHandler MouseDown
        {
            add
            {
                Events.AddHandler(EventMouseDown, value);
            }
            remove
            {
                Events.RemoveHandler(EventMouseDown, value);
            }
        }

        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            // The as-cast yields null when no MouseDown handler is stored, and then no call is
            // made.
            MouseEventHandler handler = Events[EventMouseDown] as MouseEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        [Description("Occurs when the mouse pointer is over the item and the left mouse button is released.")]
        public event MouseEventHandler MouseUp
        {
            add
            {
                Events.AddHandler(EventMouseUp, value);
            }
            remove
            {
                Events.RemoveHandler(EventMouseUp, value);
            }
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            // Raised only after InvokeMouseUp has checked IsEnabled, like the other mouse events.
            MouseEventHandler handler = Events[EventMouseUp] as MouseEventHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
