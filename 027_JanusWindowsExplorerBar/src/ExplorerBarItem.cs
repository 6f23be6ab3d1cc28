/*
 * Models one entry inside an explorer-bar group: its text, images, alignment, state styles,
 * optional hosted container control and the layout rectangles the owning control computes for it.
 * Property setters store the new value and then ask the owning item collection to repaint
 * (InvalidateNoBounds) or to repaint and re-measure (InvalidateItem); both calls do nothing until
 * the item is in a collection. The owning ExplorerBar and group are never stored here; they are
 * reached each time through itemsCollection, so a detached item or a clone reports null for both.
 * The layout-support members write only values that differ from their defaults and read them back
 * with the same defaults, so the two lists must be kept in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.ExplorerBar;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents an item of an <see cref="ExplorerBar"/> control.
    /// </summary>
    [DefaultProperty("Text")]
    [TypeConverter(typeof(ExplorerBarItemConverter))]
    public class ExplorerBarItem : ExplorerBarStyleOwner, IJanusXmlLayoutsSupport
    {
        #region Serializable state

        /// <summary>
        /// Serializes the properties of the object.
        /// </summary>
        /// <param name="info"></param>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Each property is written only when it differs from the default that Deserialize
            // passes for the same name, which keeps layouts small; adding a property means adding
            // a matching pair here and in Deserialize with the same name and the same default.
            if (Cursor != null)
                info.AddValue("Cursor", Cursor);
            if (!this.enabled)
                info.AddValue("Enabled", this.enabled);
            if (this.height != -1)
                info.AddValue("Height", this.height);
            if (this.icon != null)
                info.AddValue("Icon", this.icon);
            if (this.image != null)
                info.AddValue("Image", this.image);
            if (this.imageAlignment != Alignment.Near)
                info.AddValue("ImageAlignment", this.imageAlignment);
            // Key is compared against "" while the image keys below use Length, so the same
            // empty-means-default rule holds for both.
            if (this.key != "")
                info.AddValue("Key", this.key);
            if (this.imageDisabledIndex != -1)
                info.AddValue("ImageDisabledIndex", this.imageDisabledIndex);
            if (this.imageDisabledKey.Length > 0)
                info.AddValue("ImageDisabledKey", this.imageDisabledKey);
            if (this.imageFocusIndex != -1)
                info.AddValue("ImageFocusIndex", this.imageFocusIndex);
            if (this.imageFocusKey.Length > 0)
                info.AddValue("ImageFocusKey", this.imageFocusKey);
            if (this.imageIndex != -1)
                info.AddValue("ImageIndex", this.imageIndex);
            if (this.imageKey.Length > 0)
                info.AddValue("ImageKey", this.imageKey);
            if (this.imageSelectedIndex != -1)
                info.AddValue("ImageSelectedIndex", this.imageSelectedIndex);
            if (this.imageSelectedKey.Length > 0)
                info.AddValue("ImageSelectedKey", this.imageSelectedKey);
            if (this.itemType != ItemType.LinkButton)
                info.AddValue("ItemType", this.itemType);
            if (!this.wordWrap)
                info.AddValue("WordWrap", this.wordWrap);
            // The state styles decide on their own whether they hold anything worth saving; they
            // are written as one nested object under the name "FormatStyles".
            if (this.stateStyles.ShouldSerialize())
                info.AddValue("FormatStyles", this.stateStyles);
            if (this.shortcut != Shortcut.None)
                info.AddValue("Shortcut", this.shortcut);
            // Container defaults to false, so only a true value is written; ContainerHeight is
            // written only for zero or positive heights, which keeps the -1 default and any other
            // negative value out of the layout.
            if (container)
                info.AddValue("Container", this.container);
            if (this.containerHeight >= 0)
                info.AddValue("ContainerHeight", this.containerHeight);
            // A non-string tag also records its runtime type's full name as "TagType", so that
            // Deserialize can try to convert the stored text back into that type; string tags
            // carry no type and come back as plain strings.
            if (tag != null)
            {
                if (tag.GetType() != typeof(String))
                    info.AddValue("TagType", tag.GetType().FullName);
                if (tag.GetType().IsEnum)
                {
                    object i = Convert.ChangeType(tag, Enum.GetUnderlyingType(tag.GetType()));
                    info.AddValue("Tag", tag);
                }
                else
                {
                    if (tag.GetType() != typeof(String))
                        info.AddValue("TagType", tag.GetType().FullName);
                    info.AddValue("Tag", tag);
                }
            }
            // TagString is stored separately from Tag and needs no type information because it is
            // always a string.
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
            if (this.indent != 0)
                info.AddValue("Indent", this.indent);
        }

        /// <summary>
        /// Deserializes the properties of the object.
        /// </summary>
        /// <param name="info"></param>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Fields are assigned directly rather than through the property setters, so no repaint
            // or relayout is requested for each value while the layout loads; each fallback here
            // must equal the default that Serialize leaves out.
            this.cursor = (Cursor)JanusLayoutReader.GetPropertyValue(info, "Cursor", typeof(Cursor), null);
            this.enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
            this.height = (int)JanusLayoutReader.GetPropertyValue(info, "Height", typeof(int), -1);
            this.icon = (Icon)JanusLayoutReader.GetPropertyValue(info, "Icon", typeof(Icon), null);
            this.indent = (int)JanusLayoutReader.GetPropertyValue(info, "Indent", typeof(int), 0);
            this.image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
            this.imageAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "ImageAlignment", typeof(Alignment), Alignment.Near);
            this.key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
            this.imageDisabledIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageDisabledIndex", typeof(int), -1);
            this.imageDisabledKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageDisabledKey", typeof(string), "");
            this.imageSelectedIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageSelectedIndex", typeof(int), -1);
            this.imageSelectedKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageSelectedKey", typeof(string), "");
            this.imageFocusIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageFocusIndex", typeof(int), -1);
            this.imageFocusKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageFocusKey", typeof(string), "");
            this.imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
            this.imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
            this.itemType = (ItemType)JanusLayoutReader.GetPropertyValue(info, "ItemType", typeof(ItemType), ItemType.LinkButton);
            this.wordWrap = (bool)JanusLayoutReader.GetPropertyValue(info, "WordWrap", typeof(bool), true);
            this.shortcut = (Shortcut)JanusLayoutReader.GetPropertyValue(info, "Shortcut", typeof(Shortcut), Shortcut.None);
            // FormatStyle Deserialize.
            this.stateStyles.Reset();

            info.DeserializeObject("FormatStyles", this.stateStyles);
            // Backwards compatibility.
            PropertyValue deformatstyle = info["FormatStyle"];
            if (deformatstyle != null)
                deformatstyle.DeserializeObject(this.StateStyles.FormatStyle);
            // EndFormatStyle deserialize;
            this.containerHeight = (int)JanusLayoutReader.GetPropertyValue(info, "ContainerHeight", typeof(int), -1);
            this.Container = (bool)JanusLayoutReader.GetPropertyValue(info, "Container", typeof(bool), false);
            // The tag is read as raw text first; a missing "Tag" clears any existing tag to null
            // instead of keeping it.
            string s = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);

            if (s != null)
            {
                // With a recorded type name the text is converted back to that type; if the lookup
                // or the conversion throws, the raw string is kept as the tag, so a bad type name
                // never stops a layout from loading.
                string typename = (string)JanusLayoutReader.GetPropertyValue(info, "TagType", typeof(string), null);
                if (typename != null)
                {
                    try
                    {
                        Type t = Type.GetType(typename);
                        this.tag = PropertyValue.ConvertValue(s, t);
                    }
                    catch { this.tag = s; }
                }
                else
                    this.tag = s;

            }
            else
                this.tag = null;
            // The remaining text values fall back to "" and the flags to their normal defaults,
            // matching the conditions under which Serialize left them out.
            this.tagString = (string)JanusLayoutReader.GetPropertyValue(info, "TagString", typeof(string), "");
            this.text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
            this.textAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "TextAlignment", typeof(Alignment), Alignment.Near);
            this.toolTipText = (string)JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), "");
            this.visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), true);
        }

        /// <summary>
        /// The item's Key serves as its identifier in saved layouts; an empty key is returned as
        /// is.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
        get { return this.key; }
        }


        /// <summary>
        /// An item is saved as a single object, not as a collection, so it has no element name for
        /// children.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
        get { return false; }
        }
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }
        #endregion

        #region AccessibleObject

        /// <summary>
        /// Created on first request and then reused, so accessibility clients keep seeing the same
        /// object for this item.
        /// </summary>
        private AccessibleObject accessibleObject = null;

        /// <summary>
        /// This property is supported by the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        internal AccessibleObject AccessibilityObject
        {
            // Builds the accessible object lazily on the first read and caches it in
            // accessibleObject.
            get
            {
                if (this.accessibleObject == null)
                {
                    this.accessibleObject = new ExplorerBarItemAccessibleObject(this);
                }
                return this.accessibleObject;
            }
        }

        /// <summary>
        /// This property is supported by the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        internal AccessibleStates AccessibilityState
        {
            // Starts from Selectable. A hidden item only adds Invisible and a disabled one only
            // adds Unavailable, so neither reaches the type-specific branch. Otherwise the item
            // type decides. For example, a visible, enabled link button in the SelectedFocus state
            // that is selected, in a bar with KeepSelection, reports Focusable | Selectable |
            // HotTracked | Checked.
            get
            {
                AccessibleStates state = AccessibleStates.Selectable;

                if (!this.Visible)
                {
                    state |= AccessibleStates.Invisible;
                }
                else if (!this.Enabled)
                {
                    state |= AccessibleStates.Unavailable;
                }
                else
                {
                    switch (this.ItemType)
                    {
                        // Description items stay Selectable and also report ReadOnly.
                        case ItemType.Description:
                            state |= AccessibleStates.ReadOnly;
                            break;
                        // Separators replace the whole state with None, dropping the Selectable
                        // starting value.
                        case Janus.Windows.ExplorerBar.ItemType.Separator:
                            state = AccessibleStates.None;
                            break;
                        default:
                            // Every other type starts over with Focusable | Selectable; HotTracked
                            // is added for the two focus states, and Checked only when the item is
                            // selected and the owning bar keeps the selection.
                            state = AccessibleStates.Focusable | System.Windows.Forms.AccessibleStates.Selectable;
                            if (this.ItemState == ItemState.Focus || this.ItemState == ItemState.SelectedFocus)
                            {
                                state |= AccessibleStates.HotTracked;
                            }

                            if (this.Selected && ExplorerBar != null && ExplorerBar.KeepSelection)
                            {
                                state |= AccessibleStates.Checked;
                            }
                            break;
                    }
                }
                return state;
            }
        }
        /// <summary>
        /// This property is supported by the .NET Framework infrastructure and is not intended to be used directly from your code.
        /// </summary>
        internal AccessibleRole AccessibilityRole
        {
            get
            {
                // A role set explicitly through AccessibleRole always wins; only Default falls
                // through to a role derived from the item type, with OutlineItem for all types
                // other than separator and description.
                if (AccessibleRole != AccessibleRole.Default)
                    return AccessibleRole;
                switch (this.itemType)
                {
                    case Janus.Windows.ExplorerBar.ItemType.Separator:
                        return AccessibleRole.Separator;
                    case Janus.Windows.ExplorerBar.ItemType.Description:
                        return AccessibleRole.StaticText;
                }
                return AccessibleRole.OutlineItem;
            }
        }
        #endregion

        private AccessibleRole accessibleRole = AccessibleRole.Default;
        private string accessibleName = null;
        private string accessibleDescription = null;
        private string key = string.Empty;
        private Shortcut shortcut = System.Windows.Forms.Shortcut.None;
        /// <summary>
        /// Internal so the owning code can change the selection flag directly without going through
        /// the Selected setter and its call back into the ExplorerBar.
        /// </summary>
        internal bool selected;
        private int indent;
        /// <summary>
        /// -1 is the "not set" height; it is also the default that Serialize omits and Deserialize
        /// restores.
        /// </summary>
        private int height = -1;

        #region Cursor
        private System.Windows.Forms.Cursor cursor = null;
        #endregion

        #region Tag
        private object tag = null;
        #endregion

        #region Icon
        private Icon icon = null;
        #endregion

        /// <summary>
        /// Set while the item belongs to a collection; every route to the owning group and
        /// ExplorerBar, and both invalidation helpers, go through this reference, so null means the
        /// item is detached.
        /// </summary>
        internal ExplorerBarItemCollection itemsCollection;
        /// <summary>
        /// Position within the collection, written by the owning code and returned as is by Index;
        /// it is 0 until something assigns it.
        /// </summary>
        internal int itemIndex;
        private Alignment imageAlignment = Alignment.Near;
        private Alignment textAlignment = Alignment.Near;
        /// <summary>
        /// Cached copies of the suggestedBounds position; the Suggested* properties keep these ints
        /// and the rectangle equal in both directions.
        /// </summary>
        private int suggestedX;
        private int suggestedY;
        /// <summary>
        /// Cached copies of all four contentBounds values, kept equal to the rectangle by the
        /// Content* properties.
        /// </summary>
        private int contentX;
        private int contentY;
        private int contentWidth;
        private int contentHeight;

        #region TagString        
        private string tagString = "";
        #endregion        

        private string text = string.Empty;
        private string toolTipText = "";
        private bool enabled = true;
        private bool visible = true;
        /// <summary>
        /// Separate from Visible; it is a plain internal flag with no invalidation and is not saved
        /// in layouts.
        /// </summary>
        private bool shown = true;

        private Rectangle bounds = Rectangle.Empty;

        private Rectangle suggestedBounds = Rectangle.Empty;

        private Rectangle contentBounds = Rectangle.Empty;

        /// <summary>
        /// Every image index defaults to -1 and every image key to "", both meaning "no image";
        /// each index/key pair is kept exclusive by the setters further down.
        /// </summary>
        private int imageDisabledIndex = -1;
        private int imageFocusIndex = -1;

        private string imageDisabledKey = "";

        private string imageFocusKey = "";

        private int imageSelectedIndex = -1;
        private string imageSelectedKey = "";

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class.
        /// </summary>
        public ExplorerBarItem()
            : this("")
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class with the specified text.
        /// </summary>
        /// <param name="text">The text of the ExplorerBarItem. </param>
        public ExplorerBarItem(string text)
            : this(text, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class with the specified text and item type.
        /// </summary>
        /// <param name="text">The text to associate with the ExplorerBarItem.</param>
        /// <param name="itemType">The type of the explorer bar item.</param>
        public ExplorerBarItem(string text, ItemType itemType)
        {
            // This overload leaves imageIndex at its field default of -1; the parameterless and
            // text-only constructors do not come here, because the -1 they pass is an int and
            // therefore picks the (string, int) overload.
            this.text = text;
            this.itemType = itemType;
            // FormatStyle is read here, which creates the legacy format style on first access, and
            // it is handed to the state styles together with this item as owner.
            this.stateStyles = new ExplorerBarStateStyles(this, FormatStyle, null, null);
        }

        /// <summary>
        /// Initializes a new instance of the ExplorerBarItem class with the specified text and image index of the ExplorerBar.ImageList property.
        /// </summary>
        /// <param name="imageIndex">The image index of the image associated with the ExplorerBarItem.</param>
        /// <param name="text">The text to associate with the ExplorerBarItem.</param>
        public ExplorerBarItem(string text, int imageIndex)
        {
            this.text = text;
            // Text alignment is set to Near, the same value as its field default; the item type
            // stays LinkButton from the field initializer.
            this.textAlignment = Alignment.Near;
            this.imageIndex = imageIndex;
            this.stateStyles = new ExplorerBarStateStyles(this, FormatStyle, null, null);
        }

        #region Accessibility

        /// <summary>
        /// Gets or set the accessible role of the control.
        /// </summary>
        [DefaultValue(AccessibleRole.Default)]
        [Description("The role that will be reported to accessibility clients.")]
        public AccessibleRole AccessibleRole
        {
            get { return this.accessibleRole; }
            set
            {
                // Only stores the value; AccessibilityRole reads it on each query, so nothing
                // needs refreshing here.
                if (this.accessibleRole != value)
                {
                    this.accessibleRole = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the control used by accessibility client applications.
        /// </summary>
        [DefaultValue(null)]
        [Description("The name that will be reported to accessibility clients.")]
        public string AccessibleName
        {
            get { return this.accessibleName; }
            set
            {
                // Stored without any notification; it is not part of the saved layout.
                if (this.accessibleName != value)
                {
                    this.accessibleName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the description that will be reported to accessibility client applications.
        /// </summary>
        [DefaultValue(null)]
        [Description("The description that will be reported to accessibility clients.")]
        public string AccessibleDescription
        {
            get { return this.accessibleDescription; }
            set
            {
                // Stored without any notification; it is not part of the saved layout.
                if (this.accessibleDescription != value)
                {
                    this.accessibleDescription = value;
                }
            }
        }
        #endregion
         
        /// <summary>
        /// Gets or sets the key accessor for the item.
        /// </summary>
        [DefaultValue("")]
        [Description("A string that uniquely identifies this ExplorerBarItem in a collection.")]
        public string Key
        {
            get { return this.key; }
            // No uniqueness check or null guard is done here, although the key doubles as the
            // layout identifier.
            set { this.key = value; }
        }

        /// <summary>
        /// Gets or sets the shortcut key associated with the item.
        /// </summary>
        [Description("Represents the shortcut key associated with the item. ")]
        [DefaultValue(Shortcut.None)]
        public Shortcut Shortcut
        {
            get { return this.shortcut; }
            // Stored without invalidation, since the shortcut does not affect drawing or
            // measurement here.
            set { this.shortcut = value; }
        }

        /// <summary>
        /// Gets or sets value indicating whether the item is selected.
        /// </summary>
        [DefaultValue(false)]
        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {               
                // The flag is updated before the ExplorerBar is told, so if the bar's SelectedItem
                // setter sets Selected on this item again, the equality guard turns that call into
                // a no-op and avoids recursion.
                if (this.selected != value)
                {                    
                    this.selected = value;
                    if (ExplorerBar!=null)
                    {
                        // Selecting makes this item the bar's selected item; deselecting clears
                        // the bar's SelectedItem to null. A detached item only changes its own
                        // flag.
                        if (value)
                            ExplorerBar.SelectedItem = this;
                        else
                            ExplorerBar.SelectedItem=null;
                    }                   
                }
            }
        }

        /// <summary>
        /// Indicates the distance to indent the item
        /// </summary>
        [DefaultValue(0)]
        [Description("Indicates the distance to indent the item")]
        public int Indent
        {
            get
            {
                return this.indent;
            }
            set
            {
                if (this.indent != value)
                {
                    this.indent = value;                    
                    // Indent changes only request a repaint through the collection, not a
                    // recalculation of item bounds.
                    this.InvalidateNoBounds();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the ExplorerBarItem in pixels.
        /// </summary>
        [DefaultValue(-1)]
        [Localizable(true)]
        [Description("The height of the ExplorerBarItem in pixels.")]
        public int Height
        {
            get { return this.height; }
            set
            {
                 // Height changes the item's size, so the collection is asked to recalculate
                 // bounds as well as repaint; -1 keeps the "not set" meaning.
                 if (this.height != value)
                {
                    this.height = value;
                    InvalidateItem();
                }
            }
        }        

        /// <summary>
        /// Gets or sets the cursor that is displayed when the mouse pointer is over the item.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(null)]
        [Description("The cursor that is displayed when the mouse pointer is over the item.")]
        public System.Windows.Forms.Cursor Cursor
        {
            get { return this.cursor; }
            set
            {
                // The cursor is stored without invalidation or an equality check, because it does
                // not affect drawing or layout here.
                this.cursor = value;                
            }
        }

        #region TAG & TagString
        /// <summary>
        /// Gets or sets the object that contains data about the ExplorerBarItem.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [Description("Contains data to associate with the ExplorerBarItem.")]
        public object Tag
        {
            get { return this.tag; }
            // Any object is accepted; only its string form and runtime type name survive a layout
            // round trip, as handled in Serialize and Deserialize.
            set { this.tag = value; }
        }

        /// <summary>
        /// Gets or sets the object that contains data about the ExplorerBarItem.
        /// </summary>
        [DefaultValue("")]        
        [Description("Contains data to associate with the ExplorerBarItem.")]
        public string TagString
        {
            get { return this.tagString; }
            // A string companion to Tag, saved in layouts only when non-empty.
            set { this.tagString = value; }
        }
        #endregion

        /// <summary>
        /// This method is supported by the Janus framework and is not intended to be used directly from your code.
        /// </summary>
        /// <returns></returns>
        internal ExplorerBarItem GetClone()
        {
            // MemberwiseClone makes a shallow copy: the clone shares reference fields such as
            // stateStyles, image, icon, formatStyle and containerControl with this item. Clearing
            // itemsCollection detaches the clone, so its ExplorerBar and Group are null and its
            // invalidations do nothing until it is added somewhere.
            ExplorerBarItem clone = (ExplorerBarItem)this.MemberwiseClone();
            clone.itemsCollection = null;
            return clone;
        }
        /// <summary>
        /// Gets or sets the icon that is displayed on the ExplorerBarItem.
        /// </summary>
        [Localizable(true)]
        [Description("The icon that is displayed on the ExplorerBarItem.")]
        [DefaultValue(null)]
        public Icon Icon
        {
            get { return this.icon; }
            set
            {
                // Icons are compared by reference, so assigning the same instance again triggers
                // no relayout.
                if (this.icon != value)
                {
                    this.icon = value;
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed on the ExplorerBarItem.
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        [Description("The text displayed on the ExplorerBarItem.")]
        public string Text
        {
            get { return this.text; }
            set
            {
                // Text can change the measured size, especially with word wrap, so a full relayout
                // is requested rather than only a repaint.
                if (value != this.text)
                {
                    this.text = value;
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item automatically wraps words to the beginning of the next line when necessary.
        /// </summary>
        [Description("Indicates whether the item automatically wraps words to the beginning of the next line when necessary.")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get { return this.wordWrap; }
            set
            {
                // Only a repaint is requested when wrapping is toggled, not a bounds
                // recalculation.
                if (this.wordWrap != value)
                {
                    this.wordWrap = value;
                    this.InvalidateNoBounds();
                }
            }
        }

        private bool wordWrap = true;

        internal bool Shown
        {
            get
            {
                return this.shown;
            }
            set
            {
                this.shown = value;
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
            get { return this.toolTipText; }
            set
            {
                // Stored without any repaint or relayout request.
                if (this.toolTipText != value)
                {
                    this.toolTipText = value;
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
            // Returns the index last written by the owning code; a detached item keeps whatever
            // value it had.
            get { return this.itemIndex; }
        }

    
        /// <summary>
        /// Gets or sets a value indicating whether the ExplorerBarItem is enabled.
        /// </summary>
        [Description("Indicates whether the ExplorerBarItem is enabled.")]
        [Localizable(true)]
        [DefaultValue(true)]
        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                // A hosted container control is enabled or disabled together with the item, so its
                // child controls follow the item's state.
                if (this.enabled != value)
                {
                    this.enabled = value;
                    if (this.containerControl != null)
                    {
                        this.containerControl.Enabled = value;
                    }
                    // Only a repaint is needed for the enabled state; the bounds do not change.
                    this.InvalidateNoBounds();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ExplorerBarItem is visible.
        /// </summary>
        [Localizable(true)]
        [DefaultValue(true)]
        [Description("Indicates whether the ExplorerBarItem is visible.")]
        public bool Visible
        {
            get { return this.visible; }
            set
            {
                if (this.visible != value)
                {
                    // Hiding or showing an item changes which items take space, so the collection
                    // recalculates bounds as well as repainting.
                    this.visible = value;
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the image in the ExplorerBarItem. 
        /// </summary>
        [Localizable(true)]
        [DefaultValue(Alignment.Near)]
        [Description("The alignment of the image in the ExplorerBarItem.")]
        public Alignment ImageAlignment
        {
            get { return this.imageAlignment; }
            set
            {
                // Undefined enum values, such as a cast integer outside Alignment, are rejected
                // before any state changes; the stored value stays as it was.
                if (!Enum.IsDefined(typeof(Alignment), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (this.imageAlignment != value)
                {
                    this.imageAlignment = value;
                    this.InvalidateNoBounds();
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text in the ExplorerBarItem. 
        /// </summary>
        [Localizable(true)]
        [DefaultValue(Alignment.Near)]
        [Description("The alignment of the text in the ExplorerBarItem.")]
        public Alignment TextAlignment
        {
            get { return this.textAlignment; }
            set
            {
                // Same validation as ImageAlignment: the exception is thrown before the field is
                // touched.
                if (!Enum.IsDefined(typeof(Alignment), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (this.textAlignment != value)
                {
                    this.textAlignment = value;
                    this.InvalidateNoBounds();
                }
            }
        }

        /// <summary>
        /// Internal layout rectangle; assigning the whole rectangle also refreshes the cached X and
        /// Y ints.
        /// </summary>
        internal Rectangle SuggestedBounds
        {
            get
            {
                return this.suggestedBounds;
            }
            set
            {
                if (this.suggestedBounds != value)
                {
                    this.suggestedBounds = value;
                    this.InternalSetSuggested();
                }
            }
        }

        /// <summary>
        /// Copies only Left and Top; the suggested size has no cached counterpart.
        /// </summary>
        private void InternalSetSuggested()
        {
            this.suggestedX = this.suggestedBounds.Left;
            this.suggestedY = this.suggestedBounds.Top;
        }        

        /// <summary>
        /// Writing X updates both the cached int and the rectangle; this works because
        /// suggestedBounds is a field, so setting its X changes the stored struct in place rather
        /// than a copy.
        /// </summary>
        internal int SuggestedX
        {
            get
            {
                return this.suggestedX;
            }
            set
            {
                if (this.suggestedX != value)
                {
                    this.suggestedX = value;
                    this.suggestedBounds.X = this.suggestedX;
                }
            }
        }

        /// <summary>
        /// Same pattern as SuggestedX for the vertical position.
        /// </summary>
        internal int SuggestedY
        {
            get
            {
                return this.suggestedY;
            }
            set
            {
                if (this.suggestedY != value)
                {
                    this.suggestedY = value;
                    this.suggestedBounds.Y = this.suggestedY;
                }
            }
        }

        /// <summary>
        /// Internal rectangle for the content area; assigning it refreshes all four cached values
        /// through InternalSetContentBounds.
        /// </summary>
        internal Rectangle ContentBounds
        {
            get
            {
                return this.contentBounds;
            }
            set
            {
                if (this.contentBounds != value)
                {
                    this.contentBounds = value;
                    this.InternalSetContentBounds();
                }
            }
        }

        /// <summary>
        /// Keeps contentX, contentY, contentWidth and contentHeight equal to the rectangle after it
        /// is assigned as a whole.
        /// </summary>
        private void InternalSetContentBounds()
        {
            this.contentX = this.contentBounds.X;
            this.contentY = this.contentBounds.Y;
            this.contentWidth = this.contentBounds.Width;
            this.contentHeight = this.contentBounds.Height;
        }

        /// <summary>
        /// Setting one coordinate updates the cached int and the matching member of the
        /// contentBounds field in place, so both views stay equal.
        /// </summary>
        internal int ContentX
        {
            get
            {
                return this.contentX;
            }
            set
            {
                if (this.contentX != value)
                {
                    this.contentX = value;
                    this.contentBounds.X = this.contentX;
                }
            }
        }

        /// <summary>
        /// Same in-place update as ContentX, for the vertical position.
        /// </summary>
        internal int ContentY
        {
            get
            {
                return this.contentY;
            }
            set
            {
                if (this.contentY != value)
                {
                    this.contentY = value;
                    this.contentBounds.Y = this.contentY;
                }
            }
        }

        /// <summary>
        /// Same in-place update as ContentX, for the width.
        /// </summary>
        internal int ContentWidth
        {
            get
            {
                return this.contentWidth;
            }
            set
            {
                if (this.contentWidth != value)
                {
                    this.contentWidth = value;
                    this.contentBounds.Width = this.contentWidth;
                }
            }
        }

        /// <summary>
        /// Same in-place update as ContentX, for the height.
        /// </summary>
        internal int ContentHeight
        {
            get
            {
                return this.contentHeight;
            }
            set
            {
                if (this.contentHeight != value)
                {
                    this.contentHeight = value;
                    this.contentBounds.Height = this.contentHeight;
                }
            }
        }

        /// <summary>
        /// Internal setter for the item's rectangle; when a container control is hosted it is moved
        /// to match, and then the cached X, Y and width are refreshed.
        /// </summary>
        internal Rectangle ItemBounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                if (this.bounds != value)
                {
                    this.bounds = value;
                    if (this.containerControl != null)
                    {
                        Rectangle rect = value;
                        // When the bar draws a border for this item's group, the hosted control is
                        // inset one pixel on each side so that the border stays visible. For
                        // example, bounds (10, 20, 200, 30) place the control at (11, 20, 198,
                        // 30).
                        if (ExplorerBar != null && ExplorerBar.CanDrawBorder(this.Group))
                        {
                            rect.X += 1;
                            rect.Width -= 2;
                        }
                        // An empty rectangle is stored for the item but is not pushed to the
                        // hosted control, which keeps its last bounds.
                        if (!value.IsEmpty)
                            this.containerControl.Bounds = rect;
                    }
                    this.InternalSetBounds();
                }
            }
        }

        /// <summary>
        /// Gets the bounds of the explorer bar item.
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            // Read-only public view of the same rectangle set through ItemBounds.
            get { return this.bounds; }
        }

        /// <summary>
        /// Caches X, Y and Width only; the height has no cached counterpart, so no BoundsHeight
        /// accessor exists.
        /// </summary>
        private void InternalSetBounds()
        {
            this.boundsX = this.bounds.X;
            this.boundsY = this.bounds.Y;
            this.boundsWidth = this.bounds.Width;
        }

        /// <summary>
        /// Writing X updates the cached int and the bounds field in place; unlike ItemBounds, it
        /// does not move a hosted container control.
        /// </summary>
        internal int BoundsX
        {
            get
            {
                return this.boundsX;
            }
            set
            {
                if (this.boundsX != value)
                {
                    this.boundsX = value;
                    this.bounds.X = this.boundsX;
                }
            }
        }

        /// <summary>
        /// Same in-place update as BoundsX, for the vertical position, also without moving a hosted
        /// control.
        /// </summary>
        internal int BoundsY
        {
            get
            {
                return this.boundsY;
            }
            set
            {
                if (this.boundsY != value)
                {
                    this.boundsY = value;
                    this.bounds.Y = this.boundsY;
                }
            }
        }

        /// <summary>
        /// Same in-place update as BoundsX, for the width, also without moving a hosted control.
        /// </summary>
        internal int BoundsWidth
        {
            get
            {
                return this.boundsWidth;
            }
            set
            {
                if (this.boundsWidth != value)
                {
                    this.boundsWidth = value;
                    this.bounds.Width = this.boundsWidth;
                }
            }
        }

        private int boundsX;
        private int boundsY;
        private int boundsWidth;
        private ExplorerBarContainerControl containerControl;
        /// <summary>
        /// Internal so the owning code can read it directly; the Container property is the path
        /// that also notifies the bar.
        /// </summary>
        internal bool container = false;
        private int containerHeight = -1;
        private Image image;
        private ItemType itemType = ItemType.LinkButton;

        /// <summary>
        /// Plain field for the item's current interaction state; AccessibilityState reads it to
        /// report HotTracked for Focus and SelectedFocus.
        /// </summary>
        internal ItemState ItemState;

        /// <summary>
        /// Gets or sets the ExplorerBarContainerControl associated to the item acting as container for other controls.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ExplorerBarContainerControl associated to the item acting as container for other controls.")]
        public ExplorerBarContainerControl ContainerControl
        {
            get
            {
                return this.containerControl;
            }
            set
            {
                if (value != this.containerControl)
                {
                    // Removing the hosted control from a container item first turns Container off
                    // through its setter, so the bar relayouts its container items.
                    if (this.container && value == null)
                        this.Container = false;

                    this.containerControl = value;                                                            
                    // The owning bar is passed to the new control only while the item is in a
                    // collection; the control's OwnerItem is always set to this item.
                    if (this.itemsCollection != null && this.containerControl != null)
                        this.containerControl.OwnerExplorerBar = this.ExplorerBar;
                    if (this.containerControl!=null)
                        this.containerControl.OwnerItem = this;
                    // A relayout follows any change of control, including setting it to null.
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item should act as a container for other controls.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the item should act as a container for other controls.")]
        public bool Container
        {
            get { return this.container; }
            set
            {
                // Toggling container mode asks the owning bar to recompute its container items; a
                // detached item only stores the flag.
                if (this.container != value)
                {
                    this.container = value;
                    if (this.ExplorerBar!=null)
                        this.ExplorerBar.InvalidateContainerItems(this);                    
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the ExplorerBarContainerControl in pixels.
        /// </summary>
        [Description("The height of the ExplorerBarContainerControl in pixels.")]
        [Localizable(true)]
        [DefaultValue(-1)]
        public int ContainerHeight
        {
            get { return this.containerHeight; }
            set
            {
                if (this.containerHeight != value)
                {
                    this.containerHeight = value;
                    // The height matters only while the item acts as a container, so otherwise the
                    // value is just stored for later.
                    if (this.container)
                    {
                        this.InvalidateItem();
                    }
                }
            }
        }

        /// <summary>
        /// Images are compared by reference; a new image triggers a full relayout because it can
        /// change the item's size.
        /// </summary>
        [Editor(typeof(Design.ImageEditor), typeof(UITypeEditor)),
        Localizable(true),
        DefaultValue(null),
        Description("The image that is displayed on the ExplorerBarItem.")]
        public Image Image
        {
            get { return this.image; }
            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the index value of the image displayed by the ExplorerBarGroup when it is disabled.
        /// </summary>
        [DefaultValue(-1)]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [Description("The index value of the image displayed by the ExplorerBarGroup when it is disabled.")]
        public int ImageDisabledIndex
        {
            get { return this.imageDisabledIndex; }
            set
            {
                // The index and key ways to pick the disabled image are exclusive: setting an
                // index clears the key.
                if (this.imageDisabledIndex != value)
                {
                    this.imageDisabledIndex = value;
                    this.imageDisabledKey = "";
                    this.InvalidateItem();
                }
            }
        }

        [DefaultValue("")]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when it is disabled.")]
        public string ImageDisabledKey
        {
            get { return this.imageDisabledKey; }
            set
            {
                // A null key is normalised to "", so the key is never null and the Length checks
                // in Serialize are always valid.
                if (value == null)
                    value = "";

                if (this.imageDisabledKey != value)
                {
                    this.imageDisabledKey = value;
                    // Choosing a key resets the index to -1. For example, setting
                    // ImageDisabledIndex = 2 and then ImageDisabledKey = "x" leaves index -1 and
                    // key "x".
                    this.imageDisabledIndex = -1;
                    this.InvalidateItem();
                }
            }
        }

        [Description("The index value of the image displayed by the ExplorerBarItem when the item is selected.")]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageSelectedIndex
        {
            get { return this.imageSelectedIndex; }
            set
            {
                // Setting a selected-image index clears the selected-image key, keeping the pair
                // exclusive.
                if (this.imageSelectedIndex != value)
                {
                    this.imageSelectedIndex = value;
                    this.imageSelectedKey = "";
                    this.InvalidateItem();
                }
            }
        }

        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem when the item is selected.")]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [DefaultValue("")]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        public string ImageSelectedKey
        {
            get { return this.imageSelectedKey; }
            set
            {
                // Null becomes "", then a changed key resets the selected-image index to -1.
                if (value == null)
                    value = "";

                if (this.imageSelectedKey != value)
                {
                    this.imageSelectedKey = value;
                    this.imageSelectedIndex = -1;
                    this.InvalidateItem();
                }
            }
        }

        [Description("The index value of the image displayed by the ExplorerBarItem when the mouse moves over it.")]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageFocusIndex
        {
            get { return this.imageFocusIndex; }
            set
            {
                // Setting a focus-image index clears the focus-image key.
                if (this.imageFocusIndex != value)
                {
                    this.imageFocusIndex = value;
                    this.imageFocusKey = "";
                    this.InvalidateItem();
                }
            }
        }

        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem when the mouse moves over it.")]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [DefaultValue("")]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        public string ImageFocusKey
        {
            get { return this.imageFocusKey; }
            set
            {
                // Null becomes ""; a changed key then resets the focus-image index to -1 and
                // requests a relayout.
                if (value == null) value = "";
                if (this.imageFocusKey != value)
                {
                    this.imageFocusKey = value;
                    this.imageFocusIndex = -1;
                    this.InvalidateItem();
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
            get { return this.itemType; }
            set
            {
                // Changing the type can change both size and drawing, and it also changes the
                // accessible role and state reported above.
                if (this.itemType != value)
                {
                    this.itemType = value;
                    this.InvalidateItem();
                }
            }
        }

        private int imageIndex = -1;

        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [DefaultValue(-1)]
        [Description("The index value of the image displayed by the ExplorerBarItem.")]
        public int ImageIndex
        {
            get { return this.imageIndex; }
            set
            {
                // Setting the main image index clears imageKey. For example, after ImageKey = "a"
                // and then ImageIndex = 3, only index 3 remains in effect and the key is "".
                if (this.imageIndex != value)
                {
                    this.imageIndex = value;
                    this.imageKey = "";
                    this.InvalidateItem();
                }
            }
        }

        private string imageKey = "";

        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        [Description("The key accessor for the image in the ImageList displayed by the ExplorerBarItem.")]
        public string ImageKey
        {
            get { return this.imageKey; }
            set
            {
                // Null becomes ""; a changed key resets imageIndex to -1, so only one way of
                // picking the image is active at a time.
                if (value == null) value = "";
                if (this.imageKey != value)
                {
                    this.imageKey = value;
                    this.imageIndex = -1;
                    this.InvalidateItem();
                }
            }
        }

        /// <summary>
        /// Invalidates and force the item to redraw itself.
        /// </summary>
        private void InvalidateNoBounds()
        {
            // Only a repaint request to the collection; a detached item has no collection, and the
            // call does nothing.
            if (this.itemsCollection != null)
            {
                this.itemsCollection.InvalidateNoBounds();
            }
        }

        /// <summary>
        /// Invalidates and force the item to redraw itself plus recalculate bounds.
        /// </summary>
        private void InvalidateItem()
        {
            // Asks the collection to recalculate bounds and repaint; a detached item does nothing,
            // which is why Deserialize can assign fields without triggering layout work.
            if (this.itemsCollection != null)
            {
                this.itemsCollection.InvalidateItems();
            }
        }
        /// <summary>
        /// Raises the Click event of the item and notifies the containing ExplorerBar.
        /// </summary>
        public void InvokeOnClick()
        {
            // The item's own Click handlers run first, then the owning bar is told so it can raise
            // its item-click event; a detached item raises only its own event.
            this.OnClick(new ItemEventArgs(this));
            if (this.ExplorerBar != null)
                this.ExplorerBar.RaiseItemClick(this); 
        }

        /// <summary>
        /// Gets the ExplorerBar control containing the item.
        /// </summary>
        [Browsable(false)]
        public ExplorerBar ExplorerBar
        {
            get
            {
                // Resolved on every read through the collection's group, so the result follows the
                // item as it moves between collections and is null when it is detached.
                if (this.itemsCollection != null)
                    return this.itemsCollection.GetGroup().ExplorerBar;
                else return null;

            }
        }
        
        [Browsable(false)]
        public ExplorerBarGroup Group
        {
            get
            {
                // Resolved through the collection each time; ItemBounds passes this value to the
                // bar when it decides whether to inset a hosted control.
                if (this.itemsCollection != null)
                    return this.itemsCollection.GetGroup();
                return null;
            }
        }

        /// <summary>
        /// Created in each constructor and never replaced afterwards; Deserialize resets and
        /// refills this same instance.
        /// </summary>
        ExplorerBarStateStyles stateStyles;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the item in its different states.")]
        public ExplorerBarStateStyles StateStyles
        {
            // Returns the shared instance so that callers and the designer edit it in place; there
            // is no setter.
            get
            {
                return this.stateStyles;
            }
        }
        /// <summary>
        /// Created lazily by FormatStyle; the constructors read that property, so it already exists
        /// once construction has finished.
        /// </summary>
        private ExplorerBarFormatStyle formatStyle = null;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("The ExplorerBarFormatStyle object used to draw this item in the ExplorerBar control.")] 
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("'FormatStyle' is obsolete: This property has been deprecated. Use the StateStyles.FormatStyle property instead")]
        public ExplorerBarFormatStyle FormatStyle
        {
            get
            {
                // Created on first read with this item as owner; later reads return the same
                // instance until ResetFormatStyle replaces it.
                if (this.formatStyle == null)
                {
                    this.formatStyle = new ExplorerBarFormatStyle(this);
                }
                return this.formatStyle;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            if (this.formatStyle != null)
            {
                // The old style's PropertyChanged handlers are cleared before it is replaced, so
                // changes to the discarded instance no longer reach any listeners.
                this.formatStyle.PropertyChanged = null;
            }                
            this.formatStyle = new ExplorerBarFormatStyle(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            // Returns true only when the style exists and holds a non-empty value, so an untouched
            // item does not write this hidden legacy property.
            return (this.formatStyle != null) && !this.formatStyle.IsEmpty();
        }
        #region Events
        [Description("Occurs when the ExplorerBarItem is clicked.")]
        public event ItemEventHandler Click;
        /// <summary>
        /// Protected and virtual so derived items can react to clicks; calling it directly raises
        /// only the item's event, while InvokeOnClick also notifies the bar.
        /// </summary>
        protected virtual void OnClick(ItemEventArgs e)
        {
            if (this.Click != null)
                this.Click(this, e);
        }
        #endregion
    }
}
