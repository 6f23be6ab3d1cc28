/*
 * Holds one entry of an ExplorerBar group: its text, per-state image indexes or keys, alignment,
 * cursor, tooltip, shortcut, tag data, the rectangles that layout code writes into it, and
 * optionally a hosted container control. Property setters act only when the value changes, and
 * then notify the owning collection through Invalidate or InvalidateSz; with no collection
 * attached they just store the value. The owning group and bar are both reached through
 * _collection, so an item not yet added has no ExplorerBar or Group. Layout persistence writes
 * only values that differ from their defaults, and Deserialize reads every value back with that
 * same default while assigning fields directly, so a load triggers no invalidation apart from the
 * Container switch. A click is raised on the item first and then forwarded to the bar.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.ExplorerBar.Design;
namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents a single item within the ExplorerBar control.
    /// </summary>
    [DefaultProperty("Text")]
    [TypeConverter(typeof(ExplorerBarItemConverter))]
    public class ExplorerBarItem : JNSD, IJanusXmlLayoutsSupport
    {
        #region Private Members

        /// <summary>
        /// Stored and persisted only; nothing in this class reacts to a shortcut change.
        /// </summary>
        private Shortcut _shortcut;
        /// <summary>
        /// Internal, so other code in the assembly can change the flag without the Selected setter,
        /// which also updates ExplorerBar.SelectedItem.
        /// </summary>
        internal bool _selected;
        private int _indent;

        /// <summary>
        /// Returned as the layout identifier. When it is empty, Serialize does not write a Key
        /// entry.
        /// </summary>
        private string _key = string.Empty;

        /// <summary>
        /// -1 is the default. Serialize writes Height only when the value differs from it, and
        /// Deserialize restores -1 when the entry is absent.
        /// </summary>
        private int _height = -1;
        private Cursor _cursor;
        private object _tag;
        /// <summary>
        /// Kept apart from _tag. It always round-trips as a plain string, while _tag needs a
        /// TagType entry to come back as anything else.
        /// </summary>
        private string _tagString = "";
        private Icon _icon;
        /// <summary>
        /// Owning collection, null until the item is added. ExplorerBar, Group, both invalidation
        /// helpers and the container-control link all depend on it. CloneShortcut clears it on the
        /// copy, and explorerbarItemCollection and OwnerCollection are aliases for it.
        /// </summary>
        internal ExplorerBarItemCollection _collection;
        /// <summary>
        /// Read through Index and written only through the internal index alias, so a fresh item
        /// reports 0.
        /// </summary>
        internal int _index;
        private string _text = string.Empty;
        private bool _wordWrap = true;
        /// <summary>
        /// Not persisted; it is set only through ParentWordWrap.
        /// </summary>
        private bool _parentWordWrap = true;
        private Alignment _imageAlignment;
        private Alignment _textAlignment;
        private string _toolTipText = "";
        private bool _enabled = true;
        private bool _visible = true;
        /// <summary>
        /// _rect and the _left/_top pair mirror each other. Rect copies its corner into the ints,
        /// and the Left and Top setters write back into _rect.
        /// </summary>
        private Rectangle _rect = Rectangle.Empty;
        /// <summary>
        /// Mirrored by the four _innerBounds* ints below, which are kept in step in both directions
        /// by InnerBounds and its scalar setters.
        /// </summary>
        private Rectangle _innerBounds = Rectangle.Empty;
        private int _left;
        private int _top;
        private int _innerBoundsLeft;
        private int _innerBoundsTop;
        private int _innerBoundsWidth;
        private int _innerBoundsHeight;
        /// <summary>
        /// Mirrored by three ints (left, top, width). Its height has no scalar copy.
        /// </summary>
        private Rectangle _actualBounds;
        private int _actualBoundsLeft;
        private int _actualBoundsTop;
        private int _actualBoundsWidth;
        /// <summary>
        /// The hosted control and the _container flag are separate. ContainerControl clears the
        /// flag when the control is removed while the flag is set.
        /// </summary>
        internal ExplorerBarContainerControl _containerControl;
        internal bool _container;
        private Image _image;
        /// <summary>
        /// -1 is the default. Serialize writes any value &gt;= 0, so a height of 0 is persisted and
        /// -1 is not.
        /// </summary>
        private int _containerHeight = -1;
        /// <summary>
        /// Each image state (disabled, selected, focus, normal) has an index and a key. Each setter
        /// clears its partner: an index setter resets the key to "", and a key setter resets the
        /// index to -1.
        /// </summary>
        private string _imageDisabledKeyString = "";
        private int _imageDisabledIndex = -1;
        private string _imageSelectedKeyString = "";
        private int _imageSelectedIndex = -1;
        private string _imageFocusKeyString = "";
        private int _imageFocusIndex = -1;
        private string _imageKeyString = "";
        private int _imageIndex = -1;
        /// <summary>
        /// The default that Serialize skips and Deserialize falls back to.
        /// </summary>
        private ItemType _itemType = ItemType.LinkButton;
        /// <summary>
        /// Read and written through the internal State alias; it is not persisted.
        /// </summary>
        internal ItemState _state;
        /// <summary>
        /// Created in every constructor. Serialize calls ShouldSerialize on it and Deserialize
        /// calls Reset, so it must be non-null before either runs.
        /// </summary>
        private ExplorerBarStateStyles _stateStyles;
        /// <summary>
        /// Created lazily by the FormatStyle getter, and replaced by ResetFormatStyle.
        /// </summary>
        private ExplorerBarFormatStyle _formatStyle;
        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// The item is identified in a layout by its Key, so an item with an empty key gives an
        /// empty identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return _key;
            }
        }

        /// <summary>
        /// The item is written as a single element holding its properties, not as a list of
        /// children.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Null, because IsCollection is false and there are no child elements to name.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes only values that differ from the defaults Deserialize uses. For example, an item
        /// whose only change is Text = "Open" produces a Text entry, plus StateStyles if that
        /// object reports content.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (_cursor != null)
                info.AddValue("Cursor", _cursor);
            if (!_enabled)
                info.AddValue("Enabled", _enabled);
            if (_height != -1)
                info.AddValue("Height", _height);
            if (_icon != null)
                info.AddValue("Icon", _icon);
            if (_image != null)
                info.AddValue("Image", _image);
            if (_imageAlignment != Alignment.Near)
                info.AddValue("ImageAlignment", _imageAlignment);
            if (_key != "")
                info.AddValue("Key", _key);
            if (_imageDisabledIndex != -1)
                info.AddValue("ImageDisabledIndex", _imageDisabledIndex);
            if (_imageDisabledKeyString.Length > 0)
                info.AddValue("ImageDisabledKey", _imageDisabledKeyString);
            if (_imageFocusIndex != -1)
                info.AddValue("ImageFocusIndex", _imageFocusIndex);
            if (_imageFocusKeyString.Length > 0)
                info.AddValue("ImageFocusKey", _imageFocusKeyString);
            if (_imageIndex != -1)
                info.AddValue("ImageIndex", _imageIndex);
            if (_imageKeyString.Length > 0)
                info.AddValue("ImageKey", _imageKeyString);
            if (_imageSelectedIndex != -1)
                info.AddValue("ImageSelectedIndex", _imageSelectedIndex);
            if (_imageSelectedKeyString.Length > 0)
                info.AddValue("ImageSelectedKey", _imageSelectedKeyString);
            if (_itemType != ItemType.LinkButton)
                info.AddValue("ItemType", _itemType);
            if (!_wordWrap)
                info.AddValue("WordWrap", _wordWrap);
            // The state styles are written as a nested object, and only when their own
            // ShouldSerialize reports something to save.
            if (_stateStyles.ShouldSerialize())
                info.AddValue("StateStyles", _stateStyles);
            if (_shortcut != Shortcut.None)
                info.AddValue("Shortcut", _shortcut);
            if (_container)
                info.AddValue("Container", _container);
            // The >= 0 test means a height of 0 is written, while the -1 default is left out.
            if (_containerHeight >= 0)
                info.AddValue("ContainerHeight", _containerHeight);
            // A type name goes with the tag whenever Deserialize would otherwise get a plain
            // string back. For example, Tag = 5 writes TagType "System.Int32" and Tag 5, while a
            // string tag writes no TagType at all.
            if (_tag != null)
            {
                // Enum tags record their type's full name, and the enum value itself is then
                // passed as the Tag entry.
                if (_tag.GetType().IsEnum)
                    info.AddValue("TagType", _tag.GetType().FullName);
                if (_tag.GetType().IsEnum)
                {
                    object ret = Convert.ChangeType(_tag, Enum.GetUnderlyingType(_tag.GetType()));
                    info.AddValue("Tag", _tag);
                }
                else
                {
                    // Only strings skip TagType, because they already come back as the string
                    // Deserialize reads.
                    if (_tag.GetType() != typeof(string))
                        info.AddValue("TagType", _tag.GetType().FullName);
                    info.AddValue("Tag", _tag);
                }
            }
            // TagString is written independently of Tag; both can be present at once.
            if (_tagString != "")
                info.AddValue("TagString", _tagString);
            if (_text != "")
                info.AddValue("Text", _text);
            if (_textAlignment != Alignment.Near)
                info.AddValue("TextAlignment", _textAlignment);
            if (_toolTipText != "")
                info.AddValue("ToolTipText", _toolTipText);
            if (!_visible)
                info.AddValue("Visible", _visible);
            if (_indent != 0)
                info.AddValue("Indent", _indent);
        }

        /// <summary>
        /// Every entry is read with the same default Serialize omits, so a missing entry resets the
        /// field to its default rather than keeping its current value. Fields are assigned
        /// directly, so no collection invalidation happens here except through the Container
        /// setter.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            _cursor = (Cursor)JanusLayoutReader.GetPropertyValue(info, "Cursor", typeof(Cursor), null);
            _enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
            _height = (int)JanusLayoutReader.GetPropertyValue(info, "Height", typeof(int), -1);
            _icon = (Icon)JanusLayoutReader.GetPropertyValue(info, "Icon", typeof(Icon), null);
            _indent = (int)JanusLayoutReader.GetPropertyValue(info, "Indent", typeof(int), 0);
            _image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
            _imageAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "ImageAlignment", typeof(Alignment), Alignment.Near);
            _key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
            _imageDisabledIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageDisabledIndex", typeof(int), -1);
            _imageDisabledKeyString = (string)JanusLayoutReader.GetPropertyValue(info, "ImageDisabledKey", typeof(string), "");
            _imageSelectedIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageSelectedIndex", typeof(int), -1);
            _imageSelectedKeyString = (string)JanusLayoutReader.GetPropertyValue(info, "ImageSelectedKey", typeof(string), "");
            _imageFocusIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageFocusIndex", typeof(int), -1);
            _imageFocusKeyString = (string)JanusLayoutReader.GetPropertyValue(info, "ImageFocusKey", typeof(string), "");
            _imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
            _imageKeyString = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
            _itemType = (ItemType)JanusLayoutReader.GetPropertyValue(info, "ItemType", typeof(ItemType), ItemType.LinkButton);
            _wordWrap = (bool)JanusLayoutReader.GetPropertyValue(info, "WordWrap", typeof(bool), true);
            _shortcut = (Shortcut)JanusLayoutReader.GetPropertyValue(info, "Shortcut", typeof(Shortcut), Shortcut.None);
            // Resetting first means any state-style values absent from the layout return to their
            // defaults instead of keeping values from before the load.
            this._stateStyles.Reset();
            info.DeserializeObject("StateStyles", this._stateStyles);
            // A top-level FormatStyle entry, if present, is loaded into StateStyles.FormatStyle
            // and not into the FormatStyle property.
            PropertyValue pvFormatStyle = info["FormatStyle"];
            if (pvFormatStyle != null)
                pvFormatStyle.DeserializeObject(this._stateStyles.FormatStyle);
            // ContainerHeight is loaded before Container, so the height is already in place when
            // the Container setter triggers SwitchItemMode.
            _containerHeight = (int)JanusLayoutReader.GetPropertyValue(info, "ContainerHeight", typeof(int), -1);
            // Goes through the property setter: SwitchItemMode runs only when the flag actually
            // changes and the item is hosted in an ExplorerBar.
            Container = (bool)JanusLayoutReader.GetPropertyValue(info, "Container", typeof(bool), false);
            // The tag is always read as a string first; TagType decides whether to convert it
            // back.
            string tag = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);
            if (tag != null)
            {
                string tagType = (string)JanusLayoutReader.GetPropertyValue(info, "TagType", typeof(string), null);
                if (tagType != null)
                {
                    try
                    {
                        // Type.GetType with a namespace-qualified name and no assembly name
                        // searches only the calling assembly and mscorlib. Any exception from the
                        // lookup or from ConvertValue leaves the tag as the raw string.
                        Type type = Type.GetType(tagType);
                        this._tag = PropertyValue.ConvertValue(tag, type);
                    }
                    catch
                    {
                        _tag = tag;
                    }
                }
                else
                {
                    // With no TagType, the tag stays exactly the string that was written.
                    _tag = tag;
                }
            }
            else
            {
                // An absent Tag entry clears any tag the item held before the load.
                _tag = null;
            }
            _tagString = (string)JanusLayoutReader.GetPropertyValue(info, "TagString", typeof(string), "");
            _text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
            _textAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "TextAlignment", typeof(Alignment), Alignment.Near);
            _toolTipText = (string)JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), "");
            _visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), true);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarItem"/> class.
        /// </summary>
        public ExplorerBarItem()
            : this("")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarItem"/> class with the the text to display.
        /// </summary>
        /// <param name="text">The text that will be displayed by the ExplorerBarItem. </param>
        public ExplorerBarItem(string text)
            : this(text, -1)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarItem"/> class with the the text to display and item type.
        /// </summary>
        /// <param name="text">The text that will be displayed by the ExplorerBarItem</param>
        /// <param name="itemType">The type of the item to be created</param>
        public ExplorerBarItem(string text, ItemType itemType)
        {
            // This overload does not touch _imageIndex, so it keeps its -1 initializer, and
            // _textAlignment keeps its field default.
            _text = text;
            _itemType = itemType;
            // Reading FormatStyle here creates _formatStyle, so the state styles are built around
            // that same instance.
            _stateStyles = new ExplorerBarStateStyles(this, this.FormatStyle, null, null);
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarItem"/> class with the text to display and the index of the image to display.
        /// </summary>
        /// <param name="text">The text that will be displayed by the ExplorerBarItem.</param>
        /// <param name="imageIndex">The index of the image in the Image List that will be displayed by the ExplorerBarItem.</param>
        public ExplorerBarItem(string text, int imageIndex)
        {
            // Both shorter constructors land here. -1 is an int literal, and only a constant 0
            // converts implicitly to an enum, so this(text, -1) selects this overload and leaves
            // the item with no image index.
            _text = text;
            _textAlignment = Alignment.Near;
            _imageIndex = imageIndex;
            _stateStyles = new ExplorerBarStateStyles(this, this.FormatStyle, null, null);
		}

        #endregion

		#region Public Properties


        /// <summary>
        /// Gets or sets a string that uniquely identifies this ExplorerBarItem in a collection.
        /// </summary>
        [Description("A string that uniquely identifies this ExplorerBarItem in a collection.")]
        [DefaultValue("")]
        public string Key
        {
            get { return _key; }
            set
            {
                // No uniqueness check is made here, and changing the key triggers no invalidation.
                _key = value;
            }
        }

        /// <summary>
        /// Gets or sets the shortcut key associated with the item. 
        /// </summary>
        [Description("Represents the shortcut key associated with the item. ")]
        [DefaultValue(Shortcut.None)]
        public Shortcut Shortcut
        {
            get { return _shortcut; }
            // Unlike most setters, this one neither compares the old value nor notifies the
            // collection.
            set { _shortcut = value; }
        }

        /// <summary>
        /// Indicates whether the ExplorerBarItem is in selected state.
        /// </summary>
        [DefaultValue(false)]
        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The field is updated before the bar is told. If that call sets Selected back to
                // the same value on this item, the equality guard stops it at once.
                if (_selected != value)
                {
                    _selected = value;

                    // Only a hosted item touches the bar. Setting true makes this the bar's
                    // SelectedItem, and setting false sets the bar's SelectedItem to null.
                    if (this.ExplorerBar != null)
                    {
                        if (value)
                        {
                            ExplorerBar.SelectedItem = this;
                        }
                        else
                        {
                            this.ExplorerBar.SelectedItem = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the distance to indent the ExplorerBarItem.
        /// </summary>
        [Description("Indicates the distance to indent the item")]
        [DefaultValue(0)]        
        public int Indent
        {
            get { return _indent; }
            set
            {
                if (_indent != value)
                {
                    _indent = value;
                    // Indent uses plain Invalidate, grouping with WordWrap, Enabled and the
                    // alignments rather than with the InvalidateSz setters.
                    InvalidateParentCollection();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the ExplorerBarItem in pixels.
        /// </summary>
        [Localizable(true)]
        [Description("The height of the ExplorerBarItem in pixels.")]
        [DefaultValue(-1)]
        public int Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    // Height is in the InvalidateSz group, along with Text, Icon, Image, Visible,
                    // ItemType, the image index and key setters, ContainerControl and
                    // ContainerHeight.
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the ExplorerBarItem.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        [Description("The cursor that is displayed when the mouse pointer is over the item.")]
        public Cursor Cursor
        {
            get { return _cursor; }
            // Stored only; setting it causes no repaint or invalidation.
            set { _cursor = value; }
        }

        /// <summary>
        /// Gets or sets user-defined data associated with the ExplorerBarItem.
        /// </summary>
        [Browsable(false)]
        [Description("Contains data to associate with the ExplorerBarItem.")]
        [DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            // Accepts any object. Persistence goes through a string form, so a tag whose type
            // cannot be rebuilt from TagType comes back as a string.
            set { _tag = value; }
        }

        /// <summary>
        /// Gets or sets the string value associated with the ExplorerBarItem.
        /// </summary>
        [DefaultValue("")]
        [Description("Contains data to associate with the ExplorerBarItem.")]
        public string TagString
        {
            get { return _tagString; }
            set { _tagString = value; }
        }

        /// <summary>
        /// MemberwiseClone is a shallow copy. The clone shares the original's reference fields
        /// (state styles, format style, container control, image, icon, cursor, tag) and the Click
        /// backing delegate, so it shares the original's handlers.
        /// </summary>
        internal ExplorerBarItem CloneShortcut()
        {
            ExplorerBarItem clone = (ExplorerBarItem)this.MemberwiseClone();
            // With _collection cleared, the clone reports no ExplorerBar or Group, and its setters
            // do not invalidate the original's collection.
            clone._collection = null;
            return clone;
        }

        /// <summary>
        /// Gets or sets the icon that is displayed on the ExplorerBarItem.
        /// </summary>
        [Description("The icon that is displayed on the ExplorerBarItem.")]
        [Localizable(true)]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return _icon; }
            set
            {
                // The comparison is by reference: assigning a different Icon object with the same
                // content still counts as a change.
                if (_icon != value)
                {
                    _icon = value;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed on the ExplorerBarItem.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        [Description("The text displayed on the ExplorerBarItem.")]
        public string Text
        {
            get { return _text; }
            set
            {
                // String comparison is by value, so assigning equal text does not invalidate.
                if (value != _text)
                {
                    _text = value;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ExplorerBarItem automatically wraps words to the beginning of the next line when necessary.
        /// </summary>
        [Description("Indicates whether the item automatically wraps words to the beginning of the next line when necessary.")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return _wordWrap; }
            set
            {
                if (_wordWrap != value)
                {
                    _wordWrap = value;
                    // WordWrap uses plain Invalidate, not InvalidateSz.
                    InvalidateParentCollection();
                }
            }
        }

        /// <summary>
        /// Internal and not persisted; it only stores what code elsewhere in the assembly assigns.
        /// </summary>
        internal bool ParentWordWrap
        {
            get
            {
                return _parentWordWrap;
            }
            set
            {
                _parentWordWrap = value;
            }
        }

        /// <summary>
        /// Gets or sets the text that appears as a ToolTip for the ExplorerBarItem.
        /// </summary>
        [Localizable(true)]
        [Description("The text that appears as a ToolTip for the ExplorerBarItem.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return _toolTipText; }
            set
            {
                // Tooltip changes store the text only and notify nothing.
                if (_toolTipText != value)
                {
                    _toolTipText = value;
                }
            }
        }

        /// <summary>
        /// Gets the position of the ExplorerBarItem in the ExplorerBarItemCollection.
        /// </summary>
        [Browsable(false)]
        [Description("Gets the position of the ExplorerBarItem in the ExplorerBarItemCollection.")]
        public int Index
        {
            get
            {
                // Only the collection writes this value, through the index alias, so the item
                // cannot move itself.
                return _index;
            }
        }

        /// <summary>
        /// Gets or sets whether the ExplorerBarItem is enabled.
        /// </summary>
        [Description("Indicates whether the ExplorerBarItem is enabled.")]
        [Localizable(true)]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    // A hosted control is enabled or disabled along with the item before the
                    // collection is invalidated.
                    if (_containerControl != null)
                        _containerControl.Enabled = value;
                    InvalidateParentCollection();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the ExplorerBarItem is visible.
        /// </summary>
        [Localizable(true)]
        [Description("Indicates whether the ExplorerBarItem is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    // Visibility is in the InvalidateSz group.
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the image in the ExplorerBarItem.
        /// </summary>
        [Description("The alignment of the image in the ExplorerBarItem.")]
        [Localizable(true)]
        [DefaultValue(Alignment.Near)]
        public Alignment ImageAlignment
        {
            get
            {
                return _imageAlignment;
            }
            set
            {
                // Rejects a value cast from an integer that matches no declared Alignment member.
                // It throws before any state changes.
                if (!Enum.IsDefined(typeof(Alignment), value))
                    throw new InvalidEnumArgumentException();
                if (_imageAlignment != value)
                {
                    _imageAlignment = value;
                    InvalidateParentCollection();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the ExplorerBarItem.
        /// </summary>
        [Localizable(true)]
        [Description("The alignment of the text in the ExplorerBarItem.")]
        [DefaultValue(Alignment.Near)]
        public Alignment TextAlignment
        {
            get
            {
                return _textAlignment;
            }
            set
            {
                // Same validation as ImageAlignment: an undeclared value throws and leaves the
                // current alignment unchanged.
                if (!Enum.IsDefined(typeof(Alignment), value))
                    throw new InvalidEnumArgumentException();
                if (_textAlignment != value)
                {
                    _textAlignment = value;
                    InvalidateParentCollection();
                }
            }
        }

        /// <summary>
        /// Internal layout rectangle. Setting it refreshes only the cached left and top; the width
        /// and height are not cached separately.
        /// </summary>
        internal Rectangle Rect
        {
            get { return _rect; }
            set
            {
                if (_rect != value)
                {
                    _rect = value;
                    SetVisualState();
                }
            }
        }

        /// <summary>
        /// Copies the rectangle's corner into the scalar caches so that Left and Top read the same
        /// values as Rect.
        /// </summary>
        void SetVisualState()
        {
            _left = _rect.Left;
            _top = _rect.Top;
        }

        internal int Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    // This writes into the field in place. That works because _rect is a field;
                    // through a property the struct would be a copy.
                    _rect.X = _left;
                }
            }
        }

        internal int Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    // Keeps _rect in step with the cached top, as Left does for X.
                    _rect.Y = _top;
                }
            }
        }

        internal Rectangle InnerBounds
        {
            get { return _innerBounds; }
            set
            {
                if (_innerBounds != value)
                {
                    _innerBounds = value;
                    // All four scalar copies are refreshed, so the InnerBounds* getters match the
                    // new rectangle.
                    SetVisualState2();
                }
            }
        }

        /// <summary>
        /// Copies all four edges of _innerBounds into the scalar caches.
        /// </summary>
        void SetVisualState2()
        {
            _innerBoundsLeft = _innerBounds.X;
            _innerBoundsTop = _innerBounds.Y;
            _innerBoundsWidth = _innerBounds.Width;
            _innerBoundsHeight = _innerBounds.Height;
        }

        internal int InnerBoundsLeft
        {
            get { return _innerBoundsLeft; }
            set
            {
                if (_innerBoundsLeft != value)
                {
                    _innerBoundsLeft = value;
                    // Each InnerBounds* setter writes both its cache and the matching member of
                    // _innerBounds, so either view reads the same value.
                    _innerBounds.X = _innerBoundsLeft;
                }
            }
        }

        internal int InnerBoundsTop
        {
            get { return _innerBoundsTop; }
            set
            {
                if (_innerBoundsTop != value)
                {
                    _innerBoundsTop = value;
                    _innerBounds.Y = _innerBoundsTop;
                }
            }
        }

        internal int InnerBoundsWidth
        {
            get { return _innerBoundsWidth; }
            set
            {
                if (_innerBoundsWidth != value)
                {
                    _innerBoundsWidth = value;
                    _innerBounds.Width = _innerBoundsWidth;
                }
            }
        }

        internal int InnerBoundsHeight
        {
            get { return _innerBoundsHeight; }
            set
            {
                if (_innerBoundsHeight != value)
                {
                    _innerBoundsHeight = value;
                    _innerBounds.Height = _innerBoundsHeight;
                }
            }
        }

        /// <summary>
        /// The only bounds setter that also positions the hosted control. The ActualBoundsLeft, Top
        /// and Width setters change the rectangle without moving the control.
        /// </summary>
        internal Rectangle ActualBounds
        {
            get { return _actualBounds; }
            set
            {
                if (_actualBounds != value)
                {
                    _actualBounds = value;
                    if (_containerControl != null)
                    {
                        Rectangle rectContainerBounds = value;
                        // When the group draws a border, the control is inset by one pixel on each
                        // side. For example, bounds (10, 20, 200, 50) become (11, 20, 198, 50).
                        if (ExplorerBar != null && ExplorerBar.ShowsGroupBorder(Group))
                        {
                            rectContainerBounds.X += 1;
                            rectContainerBounds.Width -= 2;
                        }
                        // An empty rectangle is still stored, but it is not pushed to the control,
                        // which keeps its previous bounds.
                        if (!value.IsEmpty)
                            _containerControl.Bounds = rectContainerBounds;
                    }
                    // The scalar caches are refreshed last, whether or not a control is hosted.
                    SetVisualState3();
                }
            }
        }

		/// <summary>
		/// Gets the bounds of the item
		/// </summary>
		[Browsable(false)]
        public Rectangle Bounds
        {
            // Public read-only view of the bounds last assigned through ActualBounds or its scalar
            // setters.
            get { return _actualBounds; }
        }

        /// <summary>
        /// Copies only left, top and width; the height is read from _actualBounds directly.
        /// </summary>
        void SetVisualState3()
        {
			_actualBoundsLeft = _actualBounds.X;
			_actualBoundsTop = _actualBounds.Y;
			_actualBoundsWidth = _actualBounds.Width;
		}

		internal int ActualBoundsLeft
        {
            get { return _actualBoundsLeft; }
            set
            {
                if (_actualBoundsLeft != value)
                {
                    _actualBoundsLeft = value;
                    // Updates the rectangle only; the hosted control keeps its old bounds until
                    // ActualBounds is assigned again.
                    _actualBounds.X = _actualBoundsLeft;
                }
            }
        }

        internal int ActualBoundsTop
        {
            get { return _actualBoundsTop; }
            set
            {
                if (_actualBoundsTop != value)
                {
                    _actualBoundsTop = value;
                    _actualBounds.Y = _actualBoundsTop;
                }
            }
        }

        internal int ActualBoundsWidth
        {
            get { return _actualBoundsWidth; }
            set
            {
                if (_actualBoundsWidth != value)
                {
                    _actualBoundsWidth = value;
                    _actualBounds.Width = _actualBoundsWidth;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ExplorerBarContainerControl associated to the item acting as container for other controls.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ExplorerBarContainerControl associated to the item acting as container for other controls.")]
        public ExplorerBarContainerControl ContainerControl
        {
            get { return _containerControl; }
            set
            {
                // Order matters here. Removing the control while in container mode first turns
                // Container off, so SwitchItemMode runs while the old control is still attached.
                if (value != _containerControl)
                {
                    if (_container && value == null)
                    {
                        Container = false;
                    }
                    _containerControl = value;
                    // The control is linked back to the bar only when the item is in a collection.
                    // It is always linked back to this item.
                    if (_collection != null && _containerControl != null)
                        _containerControl.explorerBar = ExplorerBar;
                    if (_containerControl != null)
                        _containerControl.explorerBarItem = this;
                    // Size invalidation follows any change of control, including removal.
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the ExplorerBarItem should act as a container for other controls.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the item should act as a container for other controls.")]
        public bool Container
        {
            get { return _container; }
            set
            {
                // Only a real change runs SwitchItemMode, and only for a hosted item. An
                // unattached item just records the flag.
                if (_container != value)
                {
                    _container = value;
                    if (ExplorerBar != null)
                    {
                        ExplorerBar.SwitchItemMode(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the ExplorerBarContainerControl in pixels.
        /// </summary>
        [DefaultValue(-1)]
        [Localizable(true)]
        [Description("The height of the ExplorerBarContainerControl in pixels.")]
        public int ContainerHeight
        {
            get { return _containerHeight; }
            set
            {
                if (_containerHeight != value)
                {
                    _containerHeight = value;
                    // The height affects the collection only in container mode; otherwise the
                    // value is stored silently.
                    if (_container)
                        InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed on the ExplorerBarItem.
        /// </summary>
        [Description("The image that is displayed on the ExplorerBarItem.")]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageEditor), typeof(UITypeEditor))]
        [Localizable(true)]
        [DefaultValue(null)]
        public Image Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    // Compared by reference, like Icon.
                    _image = value;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index value of the image displayed by the ExplorerBarItem when it is disabled.
        /// </summary>
        [Description("The index value of the image displayed by the ExplorerBarGroup when it is disabled.")]
        [DefaultValue(-1)]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageDisabledIndex
        {
            get { return _imageDisabledIndex; }
            set
            {
                // Setting the index clears the disabled-image key, so the last of the two assigned
                // is the one in effect.
                if (_imageDisabledIndex != value)
                {
                    _imageDisabledIndex = value;
                    _imageDisabledKeyString = "";
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList control displayed by the ExplorerBarItem when it is disabled.
        /// </summary>
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [DefaultValue("")]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when it is disabled.")]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        public string ImageDisabledKey
        {
            get { return _imageDisabledKeyString; }
            set
            {
                // Null is normalized to "", the empty state that Serialize tests with Length.
                if (value == null)
                    value = "";
                if (_imageDisabledKeyString != value)
                {
                    _imageDisabledKeyString = value;
                    // Setting a key resets the index to -1. For example, ImageDisabledKey = "x"
                    // leaves ImageDisabledIndex at -1 until an index is assigned again, which
                    // clears the key.
                    _imageDisabledIndex = -1;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index value of the image displayed by the ExplorerBarItem when the item is in selected state.
        /// </summary>
        [DefaultValue(-1)]
        [Description("The index value of the image displayed by the ExplorerBarItem when the item is selected.")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageSelectedIndex
        {
            get { return _imageSelectedIndex; }
            set
            {
                if (_imageSelectedIndex != value)
                {
                    _imageSelectedIndex = value;
                    // Same pairing as the disabled image: the selected-image key is cleared
                    // whenever the index changes.
                    _imageSelectedKeyString = "";
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList control displayed by the ExplorerBarItem when the item is in selected state.
        /// </summary>
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem when the item is selected.")]
        [DefaultValue("")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        public string ImageSelectedKey
        {
            get { return _imageSelectedKeyString; }
            set
            {
                if (value == null)
                    value = "";
                if (_imageSelectedKeyString != value)
                {
                    _imageSelectedKeyString = value;
                    // Same pairing as the disabled image: a new selected-image key resets the
                    // index to -1.
                    _imageSelectedIndex = -1;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index value of the image displayed by the ExplorerBarItem when the mouse moves over it.
        /// </summary>
        [Description("The index value of the image displayed by the ExplorerBarItem when the mouse moves over it.")]
        [DefaultValue(-1)]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageFocusIndex
        {
            get { return _imageFocusIndex; }
            set
            {
                if (_imageFocusIndex != value)
                {
                    _imageFocusIndex = value;
                    // Same pairing as the disabled image: the focus-image key is cleared whenever
                    // the index changes.
                    _imageFocusKeyString = "";
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList control displayed by the ExplorerBarItem when the mouse moves over it.
        /// </summary>
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem when the mouse moves over it.")]
        [DefaultValue("")]
        public string ImageFocusKey
        {
            get { return _imageFocusKeyString; }
            set
            {
                if (value == null)
                    value = "";
                if (_imageFocusKeyString != value)
                {
                    _imageFocusKeyString = value;
                    // Same pairing as the disabled image: a new focus-image key resets the index
                    // to -1.
                    _imageFocusIndex = -1;
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the type of the item represented by the ExplorerBarItem object in the ExplorerBar control.
        /// </summary>
        [Description("Indicates the type of the item represented by the ExplorerBarItem object in the ExplorerBar control.")]
        [DefaultValue(ItemType.LinkButton)]
        public ItemType ItemType
        {
            get { return _itemType; }
            set
            {
                if (_itemType != value)
                {
                    _itemType = value;
                    // ItemType is in the InvalidateSz group.
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the index value of the image displayed by the ExplorerBarItem.
        /// </summary>
        [Description("The index value of the image displayed by the ExplorerBarItem.")]
        [DefaultValue(-1)]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
        public int ImageIndex
        {
            get { return _imageIndex; }
            set
            {
                if (_imageIndex != value)
                {
                    _imageIndex = value;
                    // Clears the normal-image key. Deserialize bypasses this setter, so a layout
                    // holding both an index and a key restores both.
                    _imageKeyString = "";
                    InvalidateParentCollectionSz();
                }
            }
        }

        /// <summary>
        /// Gets or sets the key accessor for the image in the ImageList control displayed by the ExplorerBarItem.
        /// </summary>
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem.")]
        [Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
        public string ImageKey
        {
            get { return _imageKeyString; }
            set
            {
                if (value == null)
                    value = "";
                if (_imageKeyString != value)
                {
                    _imageKeyString = value;
                    // A new normal-image key resets the index to -1, after null has been
                    // normalized to "".
                    _imageIndex = -1;
                    InvalidateParentCollectionSz();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing for an item that is not in a collection, which makes every setter safe to
        /// call before the item is added.
        /// </summary>
        private void InvalidateParentCollection()
        {
            if (_collection != null)
            {
                _collection.Invalidate();
            }
        }

        /// <summary>
        /// The variant used by the size-affecting setters; it is likewise a no-op without a
        /// collection.
        /// </summary>
        private void InvalidateParentCollectionSz()
        {
            if (_collection != null)
            {
                _collection.InvalidateSz();
            }
        }

        /// <summary>
        /// Emulates the Click event for the ExplorerBarItem.
        /// </summary>
        public void InvokeOnClick()
        {
            // The item's own Click handlers run first, and the bar-level notification follows.
            OnClick(new ItemEventArgs(this));
            // Invoke the event handler
            if (ExplorerBar!=null)
            {
                // Only a hosted item forwards the click; an unattached item raises only its own
                // Click event.
                ExplorerBar.InvokeItemClick(this);
            }
        }

        /// <summary>
        /// Gets the ExplorerBar control hosting the item.
        /// </summary>
        [Browsable(false)]
        public ExplorerBar ExplorerBar
        {
            get
            {
                // Reached through the collection's group, so it is null until the item is added.
                if (_collection != null)
                    return _collection.Group.ExplorerBar;
                return null;
            }
        }

        /// <summary>
        /// Gets the ExplorerBarGroup hosting the item.
        /// </summary>
        [Browsable(false)]
        public ExplorerBarGroup Group
        {
            get
            {
                // Null for an item that is not in a collection, and for clones made by
                // CloneShortcut.
                if (_collection != null)
                    return _collection.Group;
                return null;
            }
        }

        /// <summary>
        /// Gets the ExplorerBarStateStyles object associated to the item.
        /// </summary>
        [Description("Represents the object that holds the format styles used to draw the item in its different states.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExplorerBarStateStyles StateStyles
        {
            // Created once in the constructor and never replaced. Deserialize resets it in place,
            // so outside references to it stay valid.
            get { return _stateStyles; }
        }

        /// <summary>
        /// This property has been deprecated. Use the StateStyles.FormatStyle property instead
        /// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("This property has been deprecated. Use the StateStyles.FormatStyle property instead")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The ExplorerBarFormatStyle object used to draw this item in the ExplorerBar control.")]
        public ExplorerBarFormatStyle FormatStyle
        {
            get
            {
                // Created on first read, so this getter never returns null.
                if (_formatStyle == null)
                    _formatStyle = new ExplorerBarFormatStyle(this);
                return _formatStyle;
            }
        }

		/// <summary>
		/// Detaches the old style from this item before creating a fresh one. StateStyles keeps
		/// whatever instance it was constructed with.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFormatStyle()
		{
            if (_formatStyle != null)
                _formatStyle.owner = null;
			_formatStyle = new ExplorerBarFormatStyle(this);
		}

		/// <summary>
		/// Follows the WinForms ShouldSerialize&lt;Property&gt; convention. It returns false when
		/// the style was never created or holds nothing.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFormatStyle()
		{
            return _formatStyle != null && !_formatStyle.IsEmpty();
		}

        #endregion

        #region Events

        /// <summary>
		/// Occurs when an ExplorerBarItem is clicked.
        /// </summary>
        [Description("Occurs when the ExplorerBarItem is clicked.")]
        public event ItemEventHandler Click;

        #endregion

        #region Events Raisers

        /// <summary>
        /// Raises Click event.
        /// </summary>
        /// <param name="e">The  <see cref="ItemEventArgs"/> instance containing the event data.</param>
		protected virtual void OnClick(ItemEventArgs e)
		{
			// Invoke the delegate
			if (Click != null)
			{
				// Handlers receive the item as sender, plus event args that also carry the item.
				Click(this, e);
			}
		}

		#endregion
    
        #region Other names
        // The collection and the painting code use these names for the fields above.

        internal int index { get { return this._index; } set { this._index = value; } }
        /// <summary>
        /// explorerbarItemCollection and OwnerCollection both read and write the same _collection
        /// field, so assigning through either one updates the other.
        /// </summary>
        internal ExplorerBarItemCollection explorerbarItemCollection { get { return this._collection; } set { this._collection = value; } }
        internal ExplorerBarItemCollection OwnerCollection { get { return this._collection; } set { this._collection = value; } }
        /// <summary>
        /// Exposes _state, which is not persisted and is not touched by any setter here.
        /// </summary>
        internal ItemState State { get { return this._state; } set { this._state = value; } }
        #endregion
    
        // The layout sets an item's bounds as SetActualBounds(rectangle), and the painters read them as GetActualBounds().
        internal Rectangle GetActualBounds() { return this.ActualBounds; }
        /// <summary>
        /// Goes through the ActualBounds setter, so an assignment here also positions any hosted
        /// container control.
        /// </summary>
        internal void SetActualBounds(Rectangle bounds) { this.ActualBounds = bounds; }
}
}
