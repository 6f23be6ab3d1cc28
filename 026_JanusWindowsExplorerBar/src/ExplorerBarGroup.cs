/*
 * Holds the state of one group in an explorer bar: its header text and images, close and expand
 * buttons, items or hosted container control, and the style objects used to draw it. Most setters
 * compare the new value with the old one, store it, then call either Invalidate (a layout refresh
 * through the owning collection) or InvalidateRendering (a rendering-change notice to the
 * collection); a detached group only stores values. The layout assigns header and inner bounds,
 * and assigning header bounds recomputes the close and expand button rectangles from the
 * alignment, visual style and right-to-left settings. Serialize and Deserialize persist the group
 * to an XML layout, mostly writing only non-default values and restoring missing entries to the
 * same defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.ExplorerBar.Design;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents a group in an ExplorerBar.
    /// </summary>
    [DefaultProperty("Text")]
    [TypeConverterAttribute(typeof(ExplorerBarGroupConverter))]
    public class ExplorerBarGroup : JNSD, IJanusXmlLayoutsSupport
    {
        #region Private Members
        /// <summary>
        /// Owning collection; null until the group is added to one. Every layout refresh, rendering
        /// notice and ExplorerBar lookup goes through it, so a detached group only stores its
        /// values.
        /// </summary>
        internal ExplorerBarGroupCollection parent;
        /// <summary>
        /// True when the group hosts a container control; changed through Container, which tells
        /// the parent collection.
        /// </summary>
        internal bool containerMode = false;
        /// <summary>
        /// Control hosted by the group; its bounds follow InnerBoundsRect, and the Enabled and
        /// Visible setters copy their values onto it.
        /// </summary>
        internal ExplorerBarContainerControl containerControl;

        /// <summary>
        /// Arbitrary user data; persisted by Serialize with a type name when it is not a string.
        /// </summary>
        private object tag;
        /// <summary>
        /// Starts at 1; the ColumnSpan setter rejects values below 1.
        /// </summary>
        private int columnSpan = 1;
        private Icon _icon;
        /// <summary>
        /// -1 means no explicit header height; Serialize omits the entry at -1.
        /// </summary>
        private int _headerHeight = -1;
        /// <summary>
        /// Container height in pixels, -1 when not set; a change only refreshes the layout while
        /// the group is in container mode.
        /// </summary>
        private int containerHeigh = -1;
        // Internal fields
        internal int _index;
        /// <summary>
        /// Header rectangle assigned by the layout; Expandable and ShowCloseButton reset it to
        /// Empty when they change.
        /// </summary>
        private Rectangle headerBounds = Rectangle.Empty;
        /// <summary>
        /// Saved only when non-empty.
        /// </summary>
        private string tagString = "";
        /// <summary>
        /// Also serves as the layout identifier returned by IJanusXmlLayoutsSupport.Identifier.
        /// </summary>
        private string key = string.Empty;
        private Alignment textAlignment;
        private Alignment imageAlignment;
        /// <summary>
        /// Copied onto the hosted container control whenever it changes.
        /// </summary>
        private bool enabled = true;
        /// <summary>
        /// Copied onto the hosted container control whenever it changes; a change also refreshes
        /// the layout.
        /// </summary>
        private bool visible = true;
        /// <summary>
        /// Stored and returned through State; nothing in this class reads it.
        /// </summary>
        private ItemState itemState;
        /// <summary>
        /// Close button rectangle computed by UpdateGroupButtonBounds; Empty when the button is
        /// hidden or does not fit in the header.
        /// </summary>
        private Rectangle buttonBounds = Rectangle.Empty;
        /// <summary>
        /// Expand button rectangle computed the same way; Empty when the group is not expandable or
        /// the button does not fit.
        /// </summary>
        private Rectangle expandButtonBounds = Rectangle.Empty;
        /// <summary>
        /// Pressed flags for the two header buttons; changing either repaints only the header
        /// rectangle.
        /// </summary>
        private bool closeButtonDown;
        private bool expandButtonDown;
        /// <summary>
        /// Backing field of the deprecated ButtonAlignment; CloseButtonAlign and ExpandButtonAlign
        /// never read it.
        /// </summary>
        private ButtonAlignment buttonAlignment;
        /// <summary>
        /// Backing field of CloseButtonAlignment, persisted under the "CloseButtonAlignment" entry.
        /// </summary>
        private ButtonAlignment collapseButtonAlignment;
        private ButtonAlignment expandButtonAlignment;
        private Cursor cursor;
        /// <summary>
        /// Area below the header assigned by the layout; the hosted container control is sized from
        /// it.
        /// </summary>
        private Rectangle innerBoundsRect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Items of the group; Deserialize replaces it and Clone gives the copy a new empty one.
        /// </summary>
        private ExplorerBarItemCollection list = null;
        private Image image;
        private bool showCloseButton = false;
        /// <summary>
        /// TriState.Empty is the default and is passed on to ExplorerBar.ShowsGroupBorder.
        /// </summary>
        private TriState showGroupBorder = TriState.Empty;
        /// <summary>
        /// Created on first read of WatermarkImage, so a null field means the watermark was never
        /// touched.
        /// </summary>
        private ExplorerBarWatermarkImage watermarkImage;
        private bool specialGroup;
        //Image Property
        private Image backgroundImage = null;
        /// <summary>
        /// Stretched is the default; Serialize omits it.
        /// </summary>
        private ImageDrawMode backgroundImageDrawMode = ImageDrawMode.Stretched;
        /// <summary>
        /// Deprecated group format style, created on first read of FormatStyle.
        /// </summary>
        private ExplorerBarFormatStyle style;
        private bool expandable = true;
        /// <summary>
        /// Each image index has a matching key field; the setters keep at most one of each pair set
        /// by clearing the other one.
        /// </summary>
        private int collapsedButtonImageIndex = -1;
        private string collapsedButtonImageKey = "";
        private int expandButtonImageIndex = -1;
        private string expandButtonImageKey = "";
        private int imageIndex = -1;
        private string imageKey = "";
        private string text = "";
        private string toolTipText = "";
        /// <summary>
        /// Internal so the collection can read it; UpdateExpanded writes it without any refresh.
        /// </summary>
        internal bool expanded = true;
        private bool showGroupCaption = true;
        /// <summary>
        /// Starts at 1.
        /// </summary>
        internal int column = 1;
        private int focusImageIndex = -1;
        private string focusImageKey = "";
        private int disabledImageIndex = -1;
        private string disabledImageKey = "";
        /// <summary>
        /// Both state-style objects are built in the constructor and are then only reset in place,
        /// never replaced within this class.
        /// </summary>
        private ExplorerBarStateStyles _itemsStyle;
        private ExplorerBarStateStyles _groupStyle;
        /// <summary>
        /// Deprecated items format style, created on first read of ItemsFormatStyle.
        /// </summary>
        private ExplorerBarFormatStyle itemsStyle;
        /// <summary>
        /// Reading FormatStyle and ItemsFormatStyle here creates both deprecated style objects, and
        /// those objects are what the two state-style objects receive. So after construction
        /// neither deprecated style field is null until ResetFormatStyle or ResetItemsFormatStyle
        /// clears it.
        /// </summary>
        public ExplorerBarGroup(string text)
        {
            this.text = text;
            list = new ExplorerBarItemCollection(this);
            textAlignment = Alignment.Near;
            _groupStyle = new ExplorerBarStateStyles(this, FormatStyle, null, null);
            _itemsStyle = new ExplorerBarStateStyles(this, ItemsFormatStyle, null, null);
        }

        /// <summary>
        /// Chains to the text constructor with an empty caption, which is also the Text default.
        /// </summary>
        public ExplorerBarGroup()
            : this("")
        {
        }
        #endregion

        /// <summary>
        /// Resets the style before reading, so properties missing from the layout go back to their
        /// defaults instead of keeping earlier values.
        /// </summary>
        private void DeserializeFormatStyle(JanusLayoutReader info, string key, ExplorerBarFormatStyle style)
        {
            style.Reset();
            info.DeserializeObject(key, style);
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Layout files identify the group by its Key, so groups with an empty or repeated key
        /// share one identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return key;
            }
        }

        /// <summary>
        /// The group is a single object in the layout, not a list of elements.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Null because IsCollection is false, so there is no element name for children.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// Most values are written straight into the fields, bypassing the setters, so reading a
        /// layout causes no per-property refresh, index and key pairs are not cross-cleared, and no
        /// enum validation runs. The exceptions are Container and Key, which go through their
        /// setters. Each default passed to GetPropertyValue matches the value Serialize skips, so
        /// an entry that is missing restores the default.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.showCloseButton = (bool)info.GetPropertyValue("ShowCloseButton", typeof(bool), false);
            this.backgroundImage = (Image)info.GetPropertyValue("BackgroundImage", typeof(Image), null);
            this.backgroundImageDrawMode = (ImageDrawMode)info.GetPropertyValue("BackgroundImageDrawMode", typeof(ImageDrawMode), ImageDrawMode.Stretched);
            this.columnSpan = (int)info.GetPropertyValue("ColumnSpan", typeof(int), 1);
            // Goes through the setter, so when the value changes and the group has a parent, the
            // collection's AddContainerGroup runs during deserialization.
            this.Container = (bool)info.GetPropertyValue("Container", typeof(bool), false);
            this.containerHeigh = (int)info.GetPropertyValue("ContainerHeight", typeof(int), -1);
            this.collapsedButtonImageKey = (string)info.GetPropertyValue("CollapsedButtonImageKey", typeof(string), "");
            this.collapsedButtonImageIndex = (int)info.GetPropertyValue("CollapsedButtonImageIndex", typeof(int), -1);
            this.expandButtonImageKey = (string)info.GetPropertyValue("ExpandButtonImageKey", typeof(string), "");
            this.expandButtonImageIndex = (int)info.GetPropertyValue("ExpandButtonImageIndex", typeof(int), -1);
            this.cursor = (Cursor)info.GetPropertyValue("Cursor", typeof(Cursor), null);
            this.disabledImageIndex = (int)info.GetPropertyValue("DisabledImageIndex", typeof(int), -1);
            this.disabledImageKey = (string)info.GetPropertyValue("DisabledImageKey", typeof(string), "");
            this.enabled = (bool)info.GetPropertyValue("Enabled", typeof(bool), true);
            this.expandable = (bool)info.GetPropertyValue("Expandable", typeof(bool), true);

            this.expandButtonAlignment = (ButtonAlignment)info.GetPropertyValue("ExpandButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
            // Stored in the close-button field under the name Serialize writes for it.
            this.collapseButtonAlignment = (ButtonAlignment)info.GetPropertyValue("CloseButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
            this.buttonAlignment = (ButtonAlignment)info.GetPropertyValue("ButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
            this.focusImageIndex = (int)info.GetPropertyValue("FocusImageIndex", typeof(int), -1);
            this.focusImageKey = (string)info.GetPropertyValue("FocusImageKey", typeof(string), "");
            this.expanded = (bool)info.GetPropertyValue("Expanded", typeof(bool), true);
            // Both state styles are reset in place before reading, so styles not saved in the
            // layout go back to their defaults rather than keeping earlier ones.
            this._itemsStyle.Reset();
            this._groupStyle.Reset();
            info.DeserializeObject("ItemsStateStyles", _itemsStyle);
            info.DeserializeObject("StateStyles", _groupStyle);

            // Deprecated FormatStyle and ItemsFormatStyle entries are read after the state styles,
            // into the state styles' FormatStyle objects, so when both are present these values
            // win.
            PropertyValue pv = info["FormatStyle"];
            if (pv != null)
                pv.DeserializeObject(this._groupStyle.FormatStyle);

            pv = info["ItemsFormatStyle"];
            if (pv != null)
                pv.DeserializeObject(this.ItemsStateStyles.FormatStyle);

            this._headerHeight = (int)info.GetPropertyValue("HeaderHeight", typeof(int), -1);
            this._icon = (Icon)info.GetPropertyValue("Icon", typeof(Icon), null);
            this.image = (Image)info.GetPropertyValue("Image", typeof(Image), null);
            this.imageAlignment = (Alignment)info.GetPropertyValue("ImageAlignment", typeof(Alignment), Alignment.Near);
            this.imageIndex = (int)info.GetPropertyValue("ImageIndex", typeof(int), -1);
            this.imageKey = (string)info.GetPropertyValue("ImageKey", typeof(string), "");
            // A new collection always replaces the old one, so any existing items are dropped even
            // when the layout has no Items entry.
            PropertyValue items = info["Items"];
            this.list = new ExplorerBarItemCollection(this);
            if (items != null)
                items.DeserializeObject(this.list);

            this.Key = (string)info.GetPropertyValue("Key", typeof(string), "");

            this.showGroupCaption = (bool)info.GetPropertyValue("ShowGroupCaption", typeof(bool), true);
            this.specialGroup = (bool)info.GetPropertyValue("SpecialGroup", typeof(bool), false);
            // Tag is stored as a string. When a TagType entry is present, the type is looked up by
            // name and the text converted, for example the text of an enum value back into that
            // enum. If either step throws, the raw string is kept. Without TagType the string
            // itself becomes the tag.
            string tag = (string)info.GetPropertyValue("Tag", typeof(string), null);
            if (tag != null)
            {
                string typeName = (string)info.GetPropertyValue("TagType", typeof(string), null);
                if (typeName != null)
                {
                    try
                    {
                        Type type = Type.GetType(typeName);
                        this.tag = PropertyValue.ConvertValue(tag, type);
                    }
                    catch
                    {
                        this.tag = tag;
                    }
                }
                else
                    this.tag = tag;

            }
            else
            {
                // A layout without a Tag entry clears any tag set before loading.
                this.tag = null;
            }
            this.tagString = (string)info.GetPropertyValue("TagString", typeof(string), "");
            this.text = (string)info.GetPropertyValue("Text", typeof(string), "");
            this.textAlignment = (Alignment)info.GetPropertyValue("TextAlignment", typeof(Alignment), Alignment.Near);
            this.toolTipText = (string)info.GetPropertyValue("ToolTipText", typeof(string), "");
            this.visible = (bool)info.GetPropertyValue("Visible", typeof(bool), true);

        }

        /// <summary>
        /// Each entry is written only when it differs from the default Deserialize falls back to,
        /// so loading the output restores the same values while keeping the layout small. Entry
        /// names must stay identical to the ones Deserialize reads.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.showCloseButton)
                info.AddValue("ShowCloseButton", this.showCloseButton);
            if (this.backgroundImage != null)
                info.AddValue("BackgroundImage", this.backgroundImage);
            if (this.backgroundImageDrawMode != ImageDrawMode.Stretched)
                info.AddValue("BackgroundImageDrawMode", this.backgroundImageDrawMode);
            if (this.columnSpan != 1)
                info.AddValue("ColumnSpan", this.columnSpan);
            if (this.Container)
                info.AddValue("Container", this.Container);
            if (this.containerHeigh != -1)
                info.AddValue("ContainerHeight", this.containerHeigh);
            if (this.cursor != null)
                info.AddValue("Cursor", this.cursor);
            if (this.disabledImageIndex != -1)
                info.AddValue("DisabledImageIndex", this.disabledImageIndex);
            if (this.disabledImageKey.Length > 0)
                info.AddValue("DisabledImageKey", this.disabledImageKey);
            if (!this.enabled)
                info.AddValue("Enabled", this.enabled);
            if (!this.expandable)
                info.AddValue("Expandable", this.expandable);
            if (this.buttonAlignment != ButtonAlignment.Default)
                info.AddValue("ButtonAlignment", this.buttonAlignment);
            if (this.expandButtonAlignment != ButtonAlignment.Default)
                info.AddValue("ExpandButtonAlignment", this.expandButtonAlignment);
            // Written under "CloseButtonAlignment", which is the name Deserialize reads into the
            // same field.
            if (this.collapseButtonAlignment != ButtonAlignment.Default)
                info.AddValue("CloseButtonAlignment", this.collapseButtonAlignment);
            if (this.collapsedButtonImageIndex != -1)
                info.AddValue("CollapsedButtonImageIndex", this.collapsedButtonImageIndex);
            if (this.collapsedButtonImageKey.Length > 0)
                info.AddValue("CollapsedButtonImageKey", this.collapsedButtonImageKey);
            if (this.expandButtonImageIndex != -1)
                info.AddValue("ExpandButtonImageIndex", this.expandButtonImageIndex);
            if (this.expandButtonImageKey.Length > 0)
                info.AddValue("ExpandButtonImageKey", this.expandButtonImageKey);
            if (!this.expanded)
                info.AddValue("Expanded", this.expanded);
            if (this.focusImageIndex != -1)
                info.AddValue("FocusImageIndex", this.focusImageIndex);
            if (this.focusImageKey.Length > 0)
                info.AddValue("FocusImageKey", this.focusImageKey);
            if (this._headerHeight != -1)
                info.AddValue("HeaderHeight", this._headerHeight);
            if (this._icon != null)
                info.AddValue("Icon", this._icon);
            if (this.image != null)
                info.AddValue("Image", this.image);
            if (this.imageAlignment != Alignment.Near)
                info.AddValue("ImageAlignment", this.imageAlignment);
            if (this.imageIndex != -1)
                info.AddValue("ImageIndex", this.imageIndex);
            if (this.imageKey.Length > 0)
                info.AddValue("ImageKey", this.imageKey);
            // Items are written only when there is at least one; on reading, a missing entry gives
            // an empty collection.
            if (this.list.Count > 0)
                info.AddValue("Items", this.list);

            // State styles are written only when their ShouldSerialize reports changes from the
            // defaults.
            if (_itemsStyle.ShouldSerialize())
                info.AddValue("ItemsStateStyles", _itemsStyle);
            if (_groupStyle.ShouldSerialize())
                info.AddValue("StateStyles", _groupStyle);
            if (this.key != "")
                info.AddValue("Key", this.key);

            if (!this.showGroupCaption)
                info.AddValue("ShowGroupCaption", this.showGroupCaption);
            if (this.specialGroup)
                info.AddValue("SpecialGroup", this.specialGroup);

            // Enum tags write TagType with the full type name, then the value. Other non-string
            // tags also get a TagType, so Deserialize can convert the text back: an int 5 writes
            // TagType "System.Int32" and Tag 5. A string tag writes only Tag and comes back as a
            // plain string.
            if (this.tag != null)
            {
                if (tag.GetType().IsEnum)
                {
                    info.AddValue("TagType", this.tag.GetType().FullName);
                }
                if (this.tag.GetType().IsEnum)
                {
                    info.AddValue("Tag", this.tag);
                }
                else
                {
                    if (this.tag.GetType() != typeof(string))
                        info.AddValue("TagType", this.tag.GetType().FullName);
                    info.AddValue("Tag", this.tag);
                }
            }

            if (this.tagString != "")
                info.AddValue("TagString", this.tagString);
            if (this.text != "")
                info.AddValue("Text", this.text);
            if (this.textAlignment != Alignment.Near)
                info.AddValue("TextAlignment", this.textAlignment);
            if (this.toolTipText != "")
                info.AddValue("ToolTipText", this.toolTipText);
            if (!this.visible)
                info.AddValue("Visible", this.visible);
        }
        #endregion
        /// <summary>
        /// Indicates the number of columns in the ExplorerBar control that the group spans.
        /// </summary>
        /// <remarks>
        /// This value must be at least one.
        /// </remarks>
        /// <value>
        /// A value indicating the number of columns in the ExplorerBar control that the group spans.
        /// </value>
        [DefaultValue(1)]
        [Description("Indicates the number of columns in the ExplorerBar control that the group spans.")]
        public int ColumnSpan
        {
            get
            {
                return columnSpan;
            }
            set
            {
                // The check runs only when the value changes: setting 1 while the span is already
                // 1 does nothing, while 0 or a negative value throws InvalidOperationException and
                // leaves the span unchanged.
                if (columnSpan != value)
                {
                    if (value < 1)
                    {
                        throw new InvalidOperationException();
                    }
                    else
                    {
                        columnSpan = value;
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Layout refresh: forwards to the parent collection only when the group is attached and
        /// that collection already belongs to an ExplorerBar; otherwise the change is just stored.
        /// </summary>
        internal void Invalidate()
        {
            if (parent != null && parent.ExplorerBar != null)
                parent.Invalidate();
        }

        /// <summary>
        /// Rendering-change notice to the parent collection; unlike Invalidate it needs only a
        /// parent, not an attached ExplorerBar.
        /// </summary>
        internal void InvalidateRendering()
        {
            if (parent != null)
                parent.OnRenderingChanged();
        }
        [DefaultValue(false)]
        public bool Container
        {
            get
            {
                return containerMode;
            }
            set
            {
                // The parent is told through AddContainerGroup on every change, whether container
                // mode is turned on or off.
                if (containerMode != value)
                {
                    containerMode = value;
                    if (parent != null)
                        parent.AddContainerGroup(this);
                }
            }
        }
        /// <summary>
        /// The height of the header of the ExplorerBarGroup in pixels.
        /// </summary>
        [DefaultValue(-1)]
        [Description("The height of the header of the ExplorerBarGroup in pixels.")]
        [Localizable(true)]
        public int HeaderHeight
        {
            get
            {
                return this._headerHeight;
            }

            set
            {
                if (this._headerHeight != value)
                {
                    this._headerHeight = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// The height of the <see cref="ExplorerBarContainerControl"/> in pixels.
        /// </summary>
        [Localizable(true)]
        [Description("The height of the ExplorerBarContainerControl in pixels.")]
        [DefaultValue(-1)]
        public int ContainerHeight
        {
            // Setting the height only refreshes the layout while in container mode; otherwise the
            // value is stored for later.
            get { return containerHeigh; }
            set
            {
                if (containerHeigh != value)
                {
                    containerHeigh = value;
                    if (containerMode)
                        this.Invalidate();
                }
            }
        }
        [DefaultValue(null)]
        public ExplorerBarContainerControl ContainerControl
        {
            get { return containerControl; }
            set
            {
                // Clearing the control while in container mode first turns container mode off
                // through the Container setter, which also informs the parent. A new control
                // receives back references to this group, and to the ExplorerBar when the group
                // already has a parent.
                if (value != containerControl)
                {
                    if (containerMode && value == null)
                    {
                        Container = false;
                    }
                    containerControl = value;
                    if (parent != null && containerControl != null)
                    {
                        //Set the parent as required
                        containerControl.explorerBar = parent.ExplorerBar;
                        containerControl.explorerBarGroup = this;
                    }
                    // The group reference is set whether or not the group is attached, so a
                    // control assigned before attachment still knows its group.
                    if (containerControl != null)
                        containerControl.explorerBarGroup = this;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// An object that contains data to associate with the ExplorerBarGroup.
        /// </summary>
        [DefaultValue(null)]
        [Description("An object that contains data to associate with the ExplorerBarGroup.")]
        [Browsable(false)]
        public object Tag
        {
            // Plain storage with no refresh.
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
        /// <summary>
        /// The icon that is displayed on the ExplorerBarGroup.
        /// </summary>
        [Description("The icon that is displayed on the ExplorerBarGroup.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public Icon Icon
        {
            get
            {
                return _icon;
            }
            set
            {
                // A new icon triggers a full layout refresh, not only a repaint.
                if (_icon != value)
                {
                    _icon = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Internal access to the close button rectangle; normally set by UpdateGroupButtonBounds.
        /// </summary>
        internal Rectangle GroupButtonBounds
        {
            get { return this.buttonBounds; }
            set { this.buttonBounds = value; }
        }

        internal Rectangle ExpandButtonBounds
        {
            get { return this.expandButtonBounds; }
            set { this.expandButtonBounds = value; }
        }
        /// <summary>
        /// A string that contains data to associate with the ExplorerBarGroup.
        /// </summary>
        [DefaultValue("")]
        [Description("A string that contains data to associate with the ExplorerBarGroup.")]
        public string TagString
        {
            get
            {
                return tagString;
            }
            set
            {
                tagString = value;
            }
        }
        /// <summary>
        /// Gets the index value of the ExplorerBarGroup in the ExplorerBar.
        /// </summary>
        [Browsable(false)]
        public int Index
        {
            // Read-only here; _index is assigned only from outside this class.
            get { return _index; }
        }
        /// <summary>
        /// A string that uniquely identifies this ExplorerBarGroup in a collection.
        /// </summary>
        [DefaultValue("")]
        [Description("A string that uniquely identifies this ExplorerBarGroup in a collection.")]
        public string Key
        {
            // No null check and no uniqueness check; the value is stored as given.
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }
        /// <summary>
        /// The alignment of the text in the ExplorerBarGroup.
        /// </summary>
        [Description("The alignment of the text in the ExplorerBarGroup.")]
        [Localizable(true)]
        [DefaultValue(Alignment.Near)]
        public Alignment TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                // Values outside the Alignment enum throw InvalidEnumArgumentException before the
                // comparison, even when a cast number is passed.
                if (!Enum.IsDefined(typeof(Alignment), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (textAlignment != value)
                    {
                        textAlignment = value;
                        InvalidateRendering();
                    }
                }
            }
        }
        /// <summary>
        /// The alignment of the image in the ExplorerBarGroup.
        /// </summary>
        [Localizable(true)]
        [Description("The alignment of the image in the ExplorerBarGroup.")]
        [DefaultValue(Alignment.Near)]
        public Alignment ImageAlignment
        {
            get
            {
                return imageAlignment;
            }
            set
            {
                // Same validation as TextAlignment: undefined enum values throw before anything is
                // stored.
                if (!Enum.IsDefined(typeof(Alignment), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                else
                {
                    if (imageAlignment != value)
                    {
                        imageAlignment = value;
                        InvalidateRendering();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether the ExplorerBarGroup is enabled.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [Description("Indicates whether the ExplorerBarGroup is enabled.")]
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // The new value is copied onto any hosted container control; only rendering is
                // refreshed, because enabling does not change the layout.
                if (enabled != value)
                {
                    enabled = value;
                    if (containerControl != null)
                        containerControl.Enabled = value;

                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// A value indicating whether the ExplorerBarGroup is visble.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(true)]
        [Description("A value indicating whether the ExplorerBarGroup is visble.")]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                // Copied onto any hosted container control, with a full layout refresh, since
                // hiding a group changes where the other groups go.
                if (visible != value)
                {
                    visible = value;
                    if (containerControl != null)
                        containerControl.Visible = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Internal item state, stored and returned with no refresh.
        /// </summary>
        internal ItemState State
        {
            get
            {
                return itemState;
            }
            set
            {
                itemState = value;
            }
        }

        internal Rectangle GroupHeaderBounds
        {
            get
            {
                return headerBounds;
            }
            // Every assignment recomputes the close and expand button rectangles from the new
            // header rectangle.
            set
            {
                headerBounds = value;
                UpdateGroupButtonBounds();
            }
        }
        /// <summary>
        /// The rectangle that defines the boundaries of the header section of the ExplorerBarGroup.
        /// </summary>
        [Browsable(false)]
        public Rectangle HeaderBounds
        {
            // Read-only public view of the header rectangle assigned by the layout.
            get
            {
                return headerBounds;
            }
        }
        /// <summary>
        /// Resolves the close button's side. Default becomes Right, and under right-to-left Right
        /// and Left swap: Default with RightToLeft.Yes gives Left. Any value other than Left or
        /// Right passes through unchanged.
        /// </summary>
        internal ButtonAlignment CloseButtonAlign
        {
            get
            {
                ButtonAlignment ab = CloseButtonAlignment;
                if (ab == ButtonAlignment.Default)
                    ab = ButtonAlignment.Right;

                if (ExplorerBar != null && ExplorerBar.RightToLeft == RightToLeft.Yes)
                {
                    if (ab == ButtonAlignment.Right)
                        return ButtonAlignment.Left;
                    else if (ab == ButtonAlignment.Left)
                        return ButtonAlignment.Right;
                }

                return ab;
            }
        }

        /// <summary>
        /// Resolves the expand button's side. Default becomes Left for the VS2005 visual style, and
        /// Right for other styles or when detached. Right-to-left then swaps Left and Right, so
        /// Default under VS2005 with RightToLeft.Yes ends up Right.
        /// </summary>
        internal ButtonAlignment ExpandButtonAlign
        {
            get
            {
                ButtonAlignment ab = ExpandButtonAlignment;

                if (ab == ButtonAlignment.Default)
                {
                    if (ExplorerBar != null)
                    {
                        if (ExplorerBar.VisualStyle == VisualStyle.VS2005)
                            ab = ButtonAlignment.Left;
                        else
                            ab = ButtonAlignment.Right;
                    }
                    else
                    {
                        ab = ButtonAlignment.Right;
                    }
                }

                if (ExplorerBar != null && ExplorerBar.RightToLeft == RightToLeft.Yes)
                {
                    if (ab == ButtonAlignment.Right)
                        return ButtonAlignment.Left;
                    else if (ab == ButtonAlignment.Left)
                        return ButtonAlignment.Right;
                }

                return ab;
            }
        }

        /// <summary>
        /// Places the close and expand buttons inside headerBounds, centred vertically. Example
        /// with header (0,0,200,24) and ButtonSize 18: pad = (24-18)/2 = 3; a right-aligned close
        /// button goes at x = 200-18-6 = 176, giving (176,3,18,18); a right-aligned expand button
        /// then sits 2 px to its left at x = 176-18-2 = 156.
        /// </summary>
        private void UpdateGroupButtonBounds()
        {
            // With no header height, or a width not above ButtonSize+8, nothing is computed and
            // the previous rectangles are kept.
            if (!(headerBounds.Height <= 0 || headerBounds.Width <= (ButtonSize + 8)))
            {
                // Integer division centres the button; an odd leftover pixel goes below it.
                int _pad = (headerBounds.Height - ButtonSize) / 2;
                // Stays 0 when the close button is hidden; it is only read when the close button
                // is shown.
                int _posClose = 0;

                if (showCloseButton)
                {
                    if (CloseButtonAlign == ButtonAlignment.Right)
                        _posClose = headerBounds.Right - ButtonSize - 6;
                    else
                        _posClose = headerBounds.Left + 4;

                    buttonBounds = new Rectangle(_posClose, _pad + headerBounds.Top, ButtonSize, ButtonSize);
                    //Check correctness
                    if (buttonBounds.Right + 6 > headerBounds.Right)
                        this.buttonBounds = Rectangle.Empty;
                }
                else
                {
                    this.buttonBounds = Rectangle.Empty;
                }

                //Button boudns updated now the expand bounds
                int _posExpand;
                if (expandable)
                {
                    if (ExpandButtonAlign == ButtonAlignment.Right)
                    {
                        // When both buttons share a side, the expand button sits next to the close
                        // button with a 2 px gap, inward from the edge.
                        if (showCloseButton && CloseButtonAlign == ButtonAlignment.Right)
                            _posExpand = _posClose - ButtonSize - 2;
                        else
                            _posExpand = headerBounds.Right - ButtonSize - 6;
                    }
                    else
                    {
                        if (showCloseButton && CloseButtonAlign == ButtonAlignment.Left)
                            _posExpand = _posClose + ButtonSize + 2;
                        else
                            _posExpand = headerBounds.Left + 4;
                    }

                    expandButtonBounds = new Rectangle(_posExpand, _pad + headerBounds.Top, ButtonSize, ButtonSize);
                    // Same fit rule as the close button: a button that does not fit becomes Empty.
                    if (expandButtonBounds.Right + 6 > headerBounds.Right)
                    {
                        this.expandButtonBounds = Rectangle.Empty;
                        return;
                    }
                }
                else
                {
                    this.expandButtonBounds = Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Indicates the default alignment of the expand and close buttons on the ExplorerBarGroup.
        /// </summary>
        [Localizable(true)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [Description("Indicates the default alignment of the expand and close buttons on the ExplorerBarGroup.")]
        [System.Obsolete("This property has been deprecated. Use the CloseButtonAlignment and ExpandButtonAlignment properties instead")]
        public ButtonAlignment ButtonAlignment
        {
            // Deprecated; the setter recomputes the buttons, but the alignment resolvers read only
            // CloseButtonAlignment and ExpandButtonAlignment, so this value does not change the
            // result.
            get
            {
                return this.buttonAlignment;
            }
            set
            {
                if (buttonAlignment != value)
                {
                    buttonAlignment = value;
                    UpdateGroupButtonBounds();
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// Indicates the default alignment of the close button on the ExplorerBarGroup.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(ButtonAlignment.Default)]
        [Description("Indicates the default alignment of the close button on the ExplorerBarGroup.")]
        public ButtonAlignment CloseButtonAlignment
        {
            get { return this.collapseButtonAlignment; }
            set
            {
                // Bounds are recomputed only while the close button is shown; otherwise the next
                // header assignment places it.
                if (collapseButtonAlignment != value)
                {
                    collapseButtonAlignment = value;

                    if (showCloseButton)
                    {
                        UpdateGroupButtonBounds();
                        InvalidateRendering();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates the default alignment of the expand button on the ExplorerBarGroup.
        /// </summary>
        [DefaultValue(ButtonAlignment.Default)]
        [Localizable(true)]
        [Description("Indicates the default alignment of the expand button on the ExplorerBarGroup.")]
        public ButtonAlignment ExpandButtonAlignment
        {
            get { return this.expandButtonAlignment; }
            set
            {
                // Recomputed only while the group is expandable; a non-expandable group has no
                // expand button to move.
                if (expandButtonAlignment != value)
                {
                    expandButtonAlignment = value;

                    if (expandable)
                    {
                        UpdateGroupButtonBounds();
                        InvalidateRendering();
                    }
                }
            }
        }
        /// <summary>
        /// The cursor that is displayed when the mouse pointer is over the group.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        [Description("The cursor that is displayed when the mouse pointer is over the group.")]
        public Cursor Cursor
        {
            get
            {
                return this.cursor;
            }
            set
            {
                // Stored with no refresh.
                this.cursor = value;
            }
        }
        /// <summary>
        /// Indicates whether the expand button is displayed on the group.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the expand button is displayed on the group.")]
        public bool Expandable
        {
            get
            {
                return this.expandable;
            }
            set
            {
                // Only the headerBounds field is cleared, which bypasses UpdateGroupButtonBounds;
                // the button rectangles keep their old values until new header bounds are assigned
                // through GroupHeaderBounds.
                if (this.expandable != value)
                {
                    this.expandable = value;
                    this.headerBounds = Rectangle.Empty;
                    this.InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// Represents the image list index value of the image displayed instead of the default collapsed button image.
        /// </summary>
        [Description("Represents the image list index value of the image displayed instead of the default collapsed button image.")]
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        public int CollapsedButtonImageIndex
        {
            get
            {
                return this.collapsedButtonImageIndex;
            }
            set
            {
                // Setting an index clears the matching key, and setting a key resets the index to
                // -1, so at most one of the pair is set through these setters. A null key is
                // stored as "".
                if (collapsedButtonImageIndex != value)
                {
                    collapsedButtonImageIndex = value;
                    collapsedButtonImageKey = "";
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// The key accessor for the image in the ImageList displayed instead of the default collapsed button image.
        /// </summary>
        [DefaultValue("")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [Description("The key accessor for the image in the ImageList displayed instead of the default collapsed button image.")]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        public string CollapsedButtonImageKey
        {
            get
            {
                return this.collapsedButtonImageKey;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (collapsedButtonImageKey != value)
                {
                    collapsedButtonImageKey = value;
                    collapsedButtonImageIndex = -1;
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// Represents the image list index value of the image displayed instead of the default expand button image.
        /// </summary>
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [DefaultValue(-1)]
        [Description("Represents the image list index value of the image displayed instead of the default expand button image.")]
        public int ExpandButtonImageIndex
        {
            // Same index and key pairing as the collapsed button image, and also only a rendering
            // refresh.
            get
            {
                return this.expandButtonImageIndex;
            }
            set
            {
                if (expandButtonImageIndex != value)
                {
                    expandButtonImageIndex = value;
                    expandButtonImageKey = "";
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed instead of the default expand button image.
        /// </summary>
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [Description("Represents the key accessor for the image in the ImageList displayed instead of the default expand button image.")]
        [DefaultValue("")]
        public string ExpandButtonImageKey
        {
            get
            {
                return this.expandButtonImageKey;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (expandButtonImageKey != value)
                {
                    expandButtonImageKey = value;
                    expandButtonImageIndex = -1;
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// Indicates whether the close button is displayed on the group.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the close button is displayed on the group.")]
        public bool ShowCloseButton
        {
            get
            {
                return this.showCloseButton;
            }
            set
            {
                // Like Expandable, this clears the header rectangle directly instead of
                // recomputing the button bounds.
                if (showCloseButton != value)
                {
                    showCloseButton = value;
                    headerBounds = Rectangle.Empty;
                    InvalidateRendering();
                }
            }
        }
        internal bool CloseButtonDown
        {
            get
            {
                return this.closeButtonDown;
            }
            set
            {
                // Only the header rectangle is repainted, and only when the group is attached to
                // an ExplorerBar.
                if (closeButtonDown != value)
                {
                    closeButtonDown = value;
                    if (this.ExplorerBar != null)
                        this.ExplorerBar.Invalidate(headerBounds);
                }
            }
        }
        internal bool ExpandButtonDown
        {
            get
            {
                return this.expandButtonDown;
            }
            set
            {
                // Same as CloseButtonDown: only the header area is repainted on change.
                if (expandButtonDown != value)
                {
                    expandButtonDown = value;
                    if (this.ExplorerBar != null)
                        this.ExplorerBar.Invalidate(headerBounds);
                }
            }
        }



        /// <summary>
        /// MemberwiseClone copies every field, so the style objects, watermark, images and tag are
        /// shared by reference with the original. The copy gets a new empty items collection, no
        /// parent, and the same container control instance as the original.
        /// </summary>
        internal ExplorerBarGroup Clone()
        {
            ExplorerBarGroup g = (ExplorerBarGroup)this.MemberwiseClone();
            g.list = new ExplorerBarItemCollection(g);
            g.parent = null;
            g.containerControl = this.containerControl;
            return g;
        }

        /// <summary>
        /// Gets the size of the close and expand buttons.
        /// </summary>
        internal int ButtonSize
        {
            // Button size in pixels: 13 for VS2005, 15 for Office2003, 18 for other styles and for
            // a detached group. UpdateGroupButtonBounds uses it for both width and height.
            get
            {
                if (this.ExplorerBar != null)
                {
                    switch (this.ExplorerBar.VisualStyle)
                    {
                        case VisualStyle.VS2005:
                            return 13;
                        case VisualStyle.Office2003:
                            return 15;
                        default:
                            return 18;
                    }
                }
                return 18;
            }
        }
        /// <summary>
        /// Gets the Inner bounds rectangle
        /// </summary>
        internal Rectangle InnerBoundsRect
        {
            get
            {
                return innerBoundsRect;
            }

            // Stores the rectangle and sizes the hosted control to it. When the bar draws a border
            // for this group, the control is moved in 1 px on the left, and loses 2 px of width
            // and 1 px of height: (10,50,200,100) becomes (11,50,198,99). An empty rectangle is
            // stored but does not resize the control.
            set
            {
                innerBoundsRect = value;
                if (this.containerControl != null)
                {
                    Rectangle rect = value;
                    if (ExplorerBar != null && ExplorerBar.ShowsGroupBorder(this))
                    {
                        rect.X += 1;
                        rect.Height -= 1;
                        rect.Width -= 2;
                    }
                    if (!value.IsEmpty)
                        containerControl.Bounds = rect;
                }
            }
        }
        /// <summary>
        /// A collection containing all the items in this group.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [Description("A collection containing all the items in this group.")]
        public ExplorerBarItemCollection Items
        {
            // Always non-null after construction; Deserialize and Clone replace it with a new
            // collection.
            get
            {
                return this.list;
            }
        }
        /// <summary>
        /// The image displayed on the ExplorerBarGroup.
        /// </summary>
        [DefaultValue(null)]
        [Localizable(true)]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageEditor), typeof(UITypeEditor))]
        [Description("The image displayed on the ExplorerBarGroup.")]
        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                // Like Icon, a new image refreshes the whole layout.
                if (image != value)
                {
                    image = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The index value of the image displayed by the ExplorerBarGroup when the mouse moves over it.
        /// </summary>
        [DefaultValue(-1)]
        [Description("The index value of the image displayed by the ExplorerBarGroup when the mouse moves over it.")]
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        public int FocusImageIndex
        {
            get
            {
                return focusImageIndex;
            }
            set
            {
                // The focus image pair works like the other index and key pairs, but triggers a
                // full layout refresh rather than only a rendering refresh.
                if (focusImageIndex != value)
                {
                    focusImageIndex = value;
                    focusImageKey = "";
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when the mouse moves over it.
        /// </summary>
        [DefaultValue("")]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when the mouse moves over it.")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        public string FocusImageKey
        {
            get
            {
                return focusImageKey;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (focusImageKey != value)
                {
                    focusImageKey = value;
                    focusImageIndex = -1;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The index value of the image displayed by the ExplorerBarGroup when it is disabled.
        /// </summary>
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        [Description("The index value of the image displayed by the ExplorerBarGroup when it is disabled.")]
        [DefaultValue(-1)]
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        public int DisabledImageIndex
        {
            get
            {
                return disabledImageIndex;
            }
            set
            {
                // Disabled image pair: setting the index clears the key, and the key setter turns
                // null into "" and resets the index to -1.
                if (disabledImageIndex != value)
                {
                    disabledImageIndex = value;
                    disabledImageKey = "";
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when it is disabled.
        /// </summary>
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [DefaultValue("")]
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when it is disabled.")]
        public string DisabledImageKey
        {
            get
            {
                return disabledImageKey;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (disabledImageKey != value)
                {
                    disabledImageKey = value;
                    disabledImageIndex = -1;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The index value of the image displayed by the ExplorerBarGroup.
        /// </summary>
        [DefaultValue(-1)]
        [Description("The index value of the image displayed by the ExplorerBarGroup.")]
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                // Main image pair with the same mutual clearing; both sides refresh the whole
                // layout.
                if (imageIndex != value)
                {
                    imageIndex = value;
                    imageKey = "";
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// The key accessor for the image in the ImageList displayed by the ExplorerBarGroup.
        /// </summary>
        [Editor(typeof(ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup.")]
        [DefaultValue("")]
        [TypeConverterAttribute(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        public string ImageKey
        {
            get
            {
                return imageKey;
            }
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (imageKey != value)
                {
                    imageKey = value;
                    imageIndex = -1;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Indicates whether a border is drawn around the group.
        /// </summary>
        [Description("Indicates whether a border is drawn around the group.")]
        [DefaultValue(TriState.Empty)]
        public TriState ShowGroupBorder
        {
            get
            {
                return showGroupBorder;
            }
            set
            {
                // A change refreshes the layout, since the border also changes the inset
                // InnerBoundsRect applies to a hosted control.
                if (showGroupBorder != value)
                {
                    showGroupBorder = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Indicates how to draw a watermark image in the background.
        /// </summary>
        /// <value>
        /// A <see cref="ExplorerBarWatermarkImage"/> which specifies how to draw a warter mark image.
        /// </value>
        [Description("Indicates how to draw a watermark image in the background.")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        public ExplorerBarWatermarkImage WatermarkImage
        {
            // Reading this property creates the watermark object on first access, which is why
            // ShouldSerializeWatermarkImage checks the field instead.
            get
            {
                if (watermarkImage == null)
                {
                    watermarkImage = new ExplorerBarWatermarkImage(this);
                }
                return watermarkImage;
            }
        }
        /// <summary>
        /// Determines if the WatermarkImage should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWatermarkImage()
        {
            if (watermarkImage == null)
                return false;
            // Null means the watermark was never touched and there is nothing to save.
            return watermarkImage.ShouldSerialize();
        }
        /// <summary>
        /// Resets the WatermarkImage to default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWatermarkImage()
        {
            // Goes through the getter, so it creates the watermark object if needed before
            // resetting it.
            WatermarkImage.Reset();
        }
        /// <summary>
        /// The text displayed on the ExplorerBarGroup.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        [Description("The text displayed on the ExplorerBarGroup.")]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // A caption change refreshes rendering only.
                if (text != value)
                {
                    text = value;
                    InvalidateRendering();
                }
            }
        }
        /// <summary>
        /// The text that appears as a ToolTip for the ExplorerBarGroup.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Description("The text that appears as a ToolTip for the ExplorerBarGroup.")]
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }
            set
            {
                // Stored with no refresh.
                if (toolTipText != value)
                {
                    toolTipText = value;
                }
            }
        }
        /// <summary>
        /// Indicates whether the group should be displayed as a special group.
        /// </summary>
        [Description("Indicates whether the group should be displayed as a special group.")]
        [DefaultValue(false)]
        public bool SpecialGroup
        {
            get
            {
                return this.specialGroup;
            }
            set
            {
                // Changes refresh rendering only.
                if (specialGroup != value)
                {
                    specialGroup = value;
                    InvalidateRendering();
                }
            }
        }

        /// <summary>
        /// The background image displayed in the background of the group.
        /// </summary>
        [DefaultValue(null)]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageEditor), typeof(UITypeEditor))]
        [Description("The background image displayed in the background of the group.")]
        public Image BackgroundImage
        {
            get
            {
                return this.backgroundImage;
            }
            set
            {
                // Compared by reference; a new image refreshes rendering only.
                if (this.backgroundImage != value)
                {
                    this.backgroundImage = value;
                    this.InvalidateRendering();
                }
            }
        }

        /// <summary>
        /// Specifies how the background image is draw in the ExplorerBar.
        /// </summary>
        [DefaultValue(ImageDrawMode.Stretched)]
        [Description("Specifies how the background image is draw in the ExplorerBar.")]
        public ImageDrawMode BackgroundImageDrawMode
        {
            get
            {
                return this.backgroundImageDrawMode;
            }
            set
            {
                if (this.backgroundImageDrawMode != value)
                {
                    this.backgroundImageDrawMode = value;
                    InvalidateRendering();
                }
            }
        }

        /// <summary>
        /// Gets the ExplorerBar that contains the ExplorerBarGroup.
        /// </summary>
        [Browsable(false)]
        public ExplorerBar ExplorerBar
        {
            // Resolved through the parent collection on every read; null when detached.
            get
            {
                return (parent == null)
                            ? null
                            : parent.ExplorerBar;
            }
        }
        /// <summary>
        /// The ExplorerBarFormatStyle used to draw this ExplorerBarGroup in the ExplorerBar control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Description("The ExplorerBarFormatStyle used to draw this ExplorerBarGroup in the ExplorerBar control.")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [System.Obsolete("This property has been deprecated. Use the StateStyles.FormatStyle property instead")]
        public ExplorerBarFormatStyle FormatStyle
        {
            // Created on first access; the constructor already reads it, so it only comes back
            // null after ResetFormatStyle, and the next read creates a new one.
            get
            {
                if (style == null)
                {
                    style = new ExplorerBarFormatStyle(this);
                }
                return style;
            }
        }
        /// <summary>
        /// Resets the style to default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            // Detach property changed event.
            if (style != null)
                style.owner = null;

            // Set to null to signify it should be reset.
            style = null;
        }
        /// <summary>
        /// Indicates whether the ExplorerBarGroup is expanded.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the ExplorerBarGroup is expanded.")]
        public bool Expanded
        {
            get
            {
                return this.expanded;
            }
            set
            {
                // When attached, the new value is not stored here: only the group is passed to
                // parent.SetGroupState, so expanded changes only if other code writes it, for
                // instance through UpdateExpanded. A detached group stores the value directly.
                if (this.expanded != value)
                {
                    if (parent != null)
                        parent.SetGroupState(this);
                    else
                        this.expanded = value;
                }
            }
        }
        /// <summary>
        /// Sets the flag with no refresh and no notice to the collection.
        /// </summary>
        internal void UpdateExpanded(bool value)
        {
            this.expanded = value;
        }
        /// <summary>
        /// Determines if the style should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // Reads the field, not the getter, so checking for serialization never creates a style
            // object.
            return (this.style != null && !this.style.IsEmpty());
        }
        /// <summary>
        /// Indicates whether the header section is displayed in the ExplorerBar control.
        /// </summary>
        /// <remarks>
        /// The default value is <b>true</b>.
        /// </remarks>
        [Description("Indicates whether the header section is displayed in the ExplorerBar control.")]
        [DefaultValue(true)]
        public bool ShowGroupCaption
        {
            get
            {
                return this.showGroupCaption;
            }
            set
            {
                // Hiding the header changes the group's height, so a full layout refresh follows.
                if (this.showGroupCaption != value)
                {
                    this.showGroupCaption = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Represents the object that holds the format styles used to draw the items whitin this group in their different states.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the items whitin this group in their different states.")]
        public ExplorerBarStateStyles ItemsStateStyles
        {
            // The same instance for the group's whole lifetime; Deserialize resets it in place,
            // and Clone shares it with the copy.
            get
            {
                return this._itemsStyle;
            }
        }
        /// <summary>
        /// Represents the object that holds the format styles used to draw the header in its different states.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the header in its different states.")]
        public ExplorerBarStateStyles StateStyles
        {
            // Header state styles; the constructor built them around the deprecated FormatStyle
            // object.
            get
            {
                return this._groupStyle;
            }
        }
        /// <summary>
        /// The ExplorerBarFormatStyle used to draw the ExplorerBarItem objects whitin this group.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Description("The ExplorerBarFormatStyle used to draw the ExplorerBarItem objects whitin this group.")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
        [System.Obsolete("This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead")]
        public ExplorerBarFormatStyle ItemsFormatStyle
        {
            // Created on first access, as with FormatStyle; the constructor reads it too.
            get
            {
                if (itemsStyle == null)
                {
                    itemsStyle = new ExplorerBarFormatStyle(this);
                }
                return itemsStyle;
            }
        }
        /// <summary>
        /// Resets the style to default values.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetItemsFormatStyle()
        {
            // Detach property changed event.
            if (itemsStyle != null)
                itemsStyle.owner = null;

            // Set to null to signify it should be reset.
            itemsStyle = null;
        }
        /// <summary>
        /// Determines if the style should be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeItemsFormatStyle()
        {
            // Checks the field, so an untouched style is never created just to be tested.
            return (this.itemsStyle != null && !this.itemsStyle.IsEmpty());
        }
    
        #region Other names
        // The collection and the painting code use these names for the fields above.

        internal ExplorerBarGroupCollection ownerCollection { get { return this.parent; } set { this.parent = value; } }
        /// <summary>
        /// Both spellings read and write the same parent field, so assigning either one attaches or
        /// detaches the group.
        /// </summary>
        internal ExplorerBarGroupCollection OwnerCollection { get { return this.parent; } set { this.parent = value; } }

        /// <summary>
        /// The bounds of the close button, the expand button, the header and the items area.
        /// </summary>
        internal Rectangle GetCloseButtonBounds() { return this.GroupButtonBounds; }
        /// <summary>
        /// These accessors return the same rectangles as the internal properties above.
        /// </summary>
        internal Rectangle GetExpandButtonBounds() { return this.ExpandButtonBounds; }
        internal Rectangle GetHeaderBounds() { return this.GroupHeaderBounds; }
        internal Rectangle GetItemsAreaBounds() { return this.InnerBoundsRect; }
        /// <summary>
        /// Goes through GroupHeaderBounds, so setting the header also recomputes both button
        /// rectangles.
        /// </summary>
        internal void SetHeaderBounds(Rectangle bounds) { this.GroupHeaderBounds = bounds; }

        /// <summary>
        /// The column, from 1, the layout put the group in.
        /// </summary>
        internal int ColumnIndex { get; set; }
        /// <summary>
        /// Goes through InnerBoundsRect, so any hosted container control is resized to match.
        /// </summary>
        internal void SetItemsAreaBounds(Rectangle bounds) { this.InnerBoundsRect = bounds; }
        #endregion
    }
}
