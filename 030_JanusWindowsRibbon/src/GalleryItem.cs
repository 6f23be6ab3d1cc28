using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.Common.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents an item of the <see cref="Gallery"/>.
    /// </summary>
    public class GalleryItem : CommandBase, IKeyTipAccessible, IGalleryItem, IInvalidate
    {
        #region Private Members

        private string text = "";
        private string description = "";
        private SuperTipSettings superTipSettings;
        private Image image;
        private CommandStyle style;
        private GalleryItemType itemType;
        private Icon icon;
        internal bool isChecked;
        private RibbonForegroundStyle foreStyle;
        private RibbonForegroundStyle descriptionForegroundStyle;        
        private Color color;        
        private int imgIndex;
        private string imgKey;
        private bool quickAccessBarItem;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryItem"/> class.
        /// </summary>
        public GalleryItem()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryItem"/> class.
        /// </summary>
        /// <param name="key"></param>
        public GalleryItem(string key)
            : base(key)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryItem"/> class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        public GalleryItem(string key, string text)
            : this(key, text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryItem"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="itemType">Type of the item.</param>
        public GalleryItem(string key, GalleryItemType itemType)
            : base(key)
        {
            this.itemType = itemType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GalleryItem"/> class.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        /// <param name="image"></param>
        public GalleryItem(string key, string text, Image image)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this.image = image;
        }

        /// <summary>
        /// Initializes the object
        /// </summary>
        internal override void InitializeFields()
        {
            base.InitializeFields();
            this.text = this.description = "";
            this.superTipSettings = new SuperTipSettings();
            this.superTipSettings.ImageListProvider = this;
            this.style = CommandStyle.Default;
            this.itemType = GalleryItemType.Item;
            this.foreStyle = new RibbonForegroundStyle(this);
            this.descriptionForegroundStyle = new RibbonForegroundStyle(this);
            this.color = Color.Empty;
            this.imgIndex = -1;
        }

        #region IKeyTipAccesible members

        bool IKeyTipAccessible.HasKeyTip
        {
            get { return false; }
        }

        string IKeyTipAccessible.KeyTip
        {
            get { return ""; }
        }

        #endregion

        #region IInvalidate members

        void IInvalidate.Invalidate()
        {
            Invalidate();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the object of thr <see cref="Gallery"/> class owner.
        /// </summary>
        [Browsable(false)]
        public Gallery Gallery
        {
            get
            {
                if (Parent != null)
                    return Parent as Gallery;
                else
                    return null;
            }
        }

        /// <summary>
        /// Represents the background color for the item.
        /// </summary>
        [Description("Represents the background color for the item.")]
        public Color BackColor
        {
            get { return this.color; }
            set
            {
                if (this.color != value)
                {
                    this.color = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies whether the item is represented as a button item or a separator.
        /// </summary>
        [DefaultValue(GalleryItemType.Item)]
        [Description("Specifies whether the item is represented as a button item or a separator.")]
        public GalleryItemType ItemType
        {
            get { return this.itemType; }
            set
            {
                if (this.itemType != value)
                {
                    this.itemType = value;
                    this.RedrawControl("ItemType");
                }
            }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the item´s description.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the item´s description.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle DescriptionForegroundStyle
        {
            get { return this.descriptionForegroundStyle; }
        }

        /// <summary>
        /// Represents the object that holds the the color and FontStyle used to draw the item´s text.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the item´s text.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return this.foreStyle; }
        }

        /// <summary>
        /// Represents the text displayed on the item.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        [Description("Represents the text displayed on the item.")]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (this.text != value)
                {
                    this.text = value;
                    this.RedrawControl("Text");
                }
            }
        }

        /// <summary>
        /// Represents a string that can be used to display an additional description for the item.
        /// </summary>
        [Description("Represents a string that can be used to display an additional description for the item.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                if (this.description != value)
                {
                    this.description = value;
                    this.RedrawControl("Description");
                }
            }
        }

        /// <summary>
        /// Reppresents the image displayed on the gallery item.
        /// </summary>
        [DefaultValue((string)null)]
        [Editor(typeof(Design.ImageEditor), typeof(UITypeEditor))]
        [Localizable(true)]
        [Description("Reppresents the image displayed on the gallery item.")]
        public Image Image
        {
            get { return this.image; }
            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    this.RedrawControl("Image");
                }
            }
        }

        /// <summary>
        /// Represents the Icon displayed on the item.
        /// </summary>
        [DefaultValue((string)null)]
        [Localizable(true)]
        [Description("Represents the Icon displayed on the item.")]
        public Icon Icon
        {
            get { return this.icon; }
            set
            {
                if (this.icon != value)
                {
                    this.icon = value;
                    this.RedrawControl("Icon");
                }
            }
        }
        

        /// <summary>
        /// Represents the image list index value of the image displayed on the item.
        /// </summary>
        [DefaultValue(-1)]
        [Localizable(true)]
        [Description("Represents the image list index value of the image displayed on the item.")]
        [TypeConverter(typeof(Design.ImageIndexConverter))]
        [Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor))]
        public int ImageIndex
        {
            get
            {
                return this.imgIndex;
            }
            set
            {
                if (this.imgIndex != value)
                {
                    this.imgIndex = value;
                    this.RedrawControl("ImageIndex");
                }
            }
        }

        internal bool ImageVisible
        {
            get { return quickAccessBarItem; }
        }

        /// <summary>
        /// Represents the key accessor for the image in the ImageList displayed on the item.
        /// </summary>
        [DefaultValue((string)null)]
        [TypeConverter(typeof(Design.ImageKeyConverter))]
        [Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor))]
        [Description("Represents the key accessor for the image in the ImageList displayed on the item.")]
        [Localizable(true)]
        public string ImageKey
        {
            get { return this.imgKey; }
            set
            {
                if (this.imgKey != value)
                {
                    this.imgKey = value;
                    this.RedrawControl("ImageKey");
                }
            }
        }

        /// <summary>
        /// Represents the settings used to customize the supertip of the command.
        /// </summary>
        [Editor(typeof(SuperTipSettingsEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(SuperTipSettingsConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the settings used to customize the supertip of the command.")]
        public SuperTipSettings SuperTipSettings
        {
            get { return this.superTipSettings; }
        }

        /// <summary>
        /// Specifies how the item will be drawn.
        /// </summary>
        [Description("Specifies how the item will be drawn.")]
        [DefaultValue(CommandStyle.Default)]
        public CommandStyle Style
        {
            get { return this.style; }
            set
            {
                if (this.style != value)
                {
                    this.style = value;
                    this.RedrawControl("Style");
                }
            }
        }

        /// <summary>
        /// Indicates whether the item is pressed or not pressed. 
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the item is pressed or not pressed. ")]
        public bool Checked
        {
            get
            {
                if (Gallery != null)
                    return Gallery.SelectedItem == this;
                return this.isChecked ;
            }
            set
            {
                if (this.Checked != value)
                {
                    if (this.Gallery != null)
                    {
                        if (value)
                            this.Gallery.SelectedItem = this;
                        else this.Gallery.SelectedItem = null;

                    }
                    else
                        this.isChecked = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Internal Members

        internal CommandStyle DefaultStyle
        {
            get
            {
                if (this.style == CommandStyle.Default)
                {
                    if (this.Gallery != null && this.Gallery.ItemsStyle != CommandStyle.Default)
                        return this.Gallery.ItemsStyle;
                    else
                        return CommandStyle.ImageAndText;
                }
                else
                    return style;
            }
        }
        internal override CommandType CommandType
        {
            get { return CommandType.GalleryItem; }
        }

        #endregion

        #region Object Model members

        /// <summary>
        /// Returns whether the property BackColor has been set. The property could have been set to 
        /// Color.Empty or to any value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            return !this.BackColor.IsEmpty;
        }

        /// <summary>
        /// Resets the property BackColor to Color.Empty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = Color.Empty;
        }

        /// <summary>
        /// Returns a copy of the object;
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            GalleryItem item = new GalleryItem();
            item.description = this.description;
            item.Enabled = this.Enabled;
            item.Image = this.image;
            item.ItemType = this.itemType;
            item.Key = this.Key;
            item.Style = this.style;
            item.isChecked = this.isChecked;
            item.color = this.color;
            item.imgIndex = this.imgIndex;
            item.imgKey = this.imgKey;
            item.icon = this.icon;
            if (this.superTipSettings != null)
            {
                item.superTipSettings = this.superTipSettings.Clone();
                item.superTipSettings.ImageListProvider = item;
            }
            
            item.Tag = this.Tag;
            item.text = this.text;
            item.Visible = this.Visible;
            item.foreStyle = this.foreStyle.Clone(item);
            item.descriptionForegroundStyle = this.descriptionForegroundStyle.Clone(item);
            item.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;            
            return item;
        }
        
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            if(!this.color.IsEmpty)
                writer.AddValue("BackColor", this.color);
            if(this.imgIndex != -1)
                writer.AddValue("ImageIndex", this.imgIndex);
            if (this.imgKey != null)
                writer.AddValue("ImageKey", this.imgKey);
            if ((this.Gallery != null) && (this.Gallery.SelectedItem == this))
                writer.AddValue("IsSelectedItem", true);
            if (this.description.Length > 0)
                writer.AddValue("Description", this.description);
            
            if (this.descriptionForegroundStyle.ShouldSerialize())
                writer.AddValue("DescriptionForegroundStyle", this.descriptionForegroundStyle);
            if (this.foreStyle.ShouldSerialize())
                writer.AddValue("ForegroundStyle", foreStyle);
            if (this.icon != null)
                writer.AddValue("Icon", this.icon);
            if (this.image != null)
                writer.AddValue("Image", this.image);
            if (this.Checked)
                writer.AddValue("Checked", this.Checked);
            if (this.itemType != GalleryItemType.Item)
                writer.AddValue("ItemType", this.itemType);
            if (this.style != CommandStyle.Default)
                writer.AddValue("Style", this.style);
            if (this.superTipSettings != null && !this.superTipSettings.IsEmpty)
                writer.AddValue("SuperTipSettings", this.superTipSettings);
            
            if (this.text.Length > 0)
                writer.AddValue("Text", this.text);
        }

        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            this.description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            PropertyValue pv = reader["DescriptionForegroundStyle"];
            if (pv != null)
                pv.DeserializeObject(this.descriptionForegroundStyle);
            else
                this.descriptionForegroundStyle.Reset();
            pv = reader["ForegroundStyle"];
            if (pv != null)
                pv.DeserializeObject(this.foreStyle);
            else
                this.foreStyle.Reset();
            pv = reader["SuperTipSettings"];
            if (pv != null)
                pv.DeserializeObject(this.SuperTipSettings);
            else
            {
                this.superTipSettings = new SuperTipSettings();
                this.superTipSettings.ImageListProvider = this;
            }
            this.icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            this.image = (System.Drawing.Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(System.Drawing.Image), null);
            this.Checked = (bool)JanusLayoutReader.GetPropertyValue(reader, "Checked", typeof(bool), false);
            this.itemType = (GalleryItemType)JanusLayoutReader.GetPropertyValue(reader, "ItemType", typeof(GalleryItemType), GalleryItemType.Item);
            this.style = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "Style", typeof(CommandStyle), CommandStyle.Default);
            this.text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
            this.color = (Color)JanusLayoutReader.GetPropertyValue(reader, "BackColor", typeof(Color), Color.Empty);
            this.imgIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);            
            this.imgKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
            this.quickAccessBarItem = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsSelectedItem", typeof(bool), false);
        }

        #endregion

        /// <summary>
        /// Raises the <see cref="CommandBase.Click"/> event.
        /// </summary>
        public override void InvokeOnClick()
        {
            this.Checked = true;
            base.InvokeOnClick();
        }

        #region Event

        private static readonly object mouseEnterEvent = new object();
        private static readonly object mouseLeaveEvent = new object();
        private static readonly object mouseMoveEvent = new object();
        private static readonly object mouseDownEvent = new object();
        private static readonly object mouseUpEvent = new object();


        void IGalleryItem.InvokeMouseEnter()
        {
            if (this.IsEnabled)
                OnMouseEnter(EventArgs.Empty);
        }

        void IGalleryItem.InvokeMouseLeave()
        {
            if (this.IsEnabled)
                OnMouseLeave(EventArgs.Empty);
        }

        void IGalleryItem.InvokeMouseMove(MouseEventArgs e)
        {
            if (this.IsEnabled)
                OnMouseMove(e);
        }

        void IGalleryItem.InvokeMouseDown(MouseEventArgs e)
        {
            if (this.IsEnabled)
                OnMouseDown(e);
        }

        void IGalleryItem.InvokeMouseUp(MouseEventArgs e)
        {
            if (this.IsEnabled)
                OnMouseUp(e);
        }


        /// <summary>
        /// Occurs when the mouse pointer enters the item.
        /// </summary>
        [Description("Occurs when the mouse pointer enters the item.")]
        public event EventHandler MouseEnter
        {
            add { Events.AddHandler(mouseEnterEvent, value); }
            remove { Events.RemoveHandler(mouseEnterEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="MouseEnter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            EventHandler h = (EventHandler)Events[mouseEnterEvent];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves the item.
        /// </summary>
        [Description("Occurs when the mouse pointer leaves the item.")]
        public event EventHandler MouseLeave
        {
            add { Events.AddHandler(mouseLeaveEvent, value); }
            remove { Events.RemoveHandler(mouseLeaveEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="MouseLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            EventHandler h = (EventHandler)Events[mouseLeaveEvent];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over the item.
        /// </summary>
        [Description("Occurs when the mouse pointer is moved over the item.")]
        public event MouseEventHandler MouseMove
        {
            add { Events.AddHandler(mouseMoveEvent, value); }
            remove { Events.RemoveHandler(mouseMoveEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseEventHandler h = (MouseEventHandler)Events[mouseMoveEvent];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the item and the left button is pressed.
        /// </summary>
        [Description("Occurs when the mouse pointer is over the item and the left button is pressed.")]
        public event MouseEventHandler MouseDown
        {
            add { Events.AddHandler(mouseDownEvent, value); }
            remove { Events.RemoveHandler(mouseDownEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseEventHandler h = (MouseEventHandler)Events[mouseDownEvent];
            if (h != null)
            {
                h(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over the item and the left mouse button is released.
        /// </summary>
        [Description("Occurs when the mouse pointer is over the item and the left mouse button is released.")]
        public event MouseEventHandler MouseUp
        {
            add { Events.AddHandler(mouseUpEvent, value); }
            remove { Events.RemoveHandler(mouseUpEvent,value); }
        }

        /// <summary>
        /// Raises the <see cref="MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> instance containing the event data.</param>
        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseEventHandler h = (MouseEventHandler)Events[mouseUpEvent];
            if (h != null)
            {
                h(this, e);
            }
        }

        #endregion
    }
}
