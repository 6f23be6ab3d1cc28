using System;
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Represents an individual page tab in the Backstage View.
	/// </summary>
    [DefaultProperty("Text")]
    public class BackstageTab : CommandBase, IInvalidatable, IKeyTipProvider, IMouseEventTarget
    {
        private String _text = String.Empty;
        private String _keyTip = String.Empty;
        private Image _image;
        private int _imageIndex = -1;
        private Icon _icon;
        internal SuperTipSettings _superTipSettings;
        private string imageKey;
        private RibbonForegroundStyle _foregroundStyle;
        private BackstageTabControl _tabPage;
        private bool selected = false;
        private Font font;

		/// <summary>
		/// Initializes a new instance of the BackstageTab class. 
		/// </summary>
        public BackstageTab() { }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

		/// <summary>
		/// Initializes a new instance of the BackstageTab class, using the specified key. 
		/// </summary>
		/// <param name="key">The unique key of the command.</param>
        public BackstageTab(string key)
            : base(key)
        {
        }

		/// <summary>
		/// Initializes a new instance of the BackstageTab class, using the specified 
		/// key and text.
		/// </summary>
		/// <param name="key">The unique key of the command.</param>
		/// <param name="text">The text shown in the command.</param>
        public BackstageTab(string key, String text)
            : this(key, text, -1)
        {
        }

		/// <summary>
		/// Initializes a new instance of the BackstageTab class, using the specified key, 
		/// text and imageIndex.
		/// </summary>
		/// <param name="key">The unique key of the command.</param>
		/// <param name="text">The text shown in the command.</param>
		/// <param name="imageIndex">The image index of the command in the 
		/// assigned ImageList.</param>
        public BackstageTab(string key, String text, int imageIndex)
            : base(key)
        {
            this.Key = key;
            this.Text = text;
            this._imageIndex = imageIndex;
        }

        /// <summary>
        /// Gets or sets the text of the command.
        /// </summary>
        [Localizable(true), Description("Represents the text displayed on the tab.")]
        public String Text
        {
            get { return this._text; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Text");
                }
                if (this._text != value)
                {
                    this._text = value;
					this.RefreshParent("Text");
                }
            }
        }

		/// <summary>
		/// Represents the font used to display the command.
		/// </summary>
        public System.Drawing.Font Font
        {
            get
            {
                return this.font;
            }
            set
            {
                if (this.font != value)
                {
                    this.font = value;
                    this.RefreshParent("Font");
                }
            }
        }

        /// <summary>
        /// Gets the object that holds the settings that customize the SuperTip of the Command 
        /// when it is shown.
        /// </summary>
        [Localizable(true), Description("Represents the settings used to customize the supertip of the command."), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        TypeConverter("Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf"), 
        Editor("Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Design.v4, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", typeof(UITypeEditor))]        
        public SuperTipSettings SuperTipSettings
        {
            get { return _superTipSettings; }
        }

		/// <summary>
		/// Gets or sets the Supertip settings serialization data.
		/// </summary>
        [Localizable(true), Browsable(false)]
        public string SupertipSettingsData
        {
            get
            {
                PropertyValue pvRoot = new PropertyValue("RootProperty", _superTipSettings);
                JanusLayoutWriter writer = new JanusLayoutWriter(pvRoot, true);

                return writer.ToString();
            }

            set
            {
                try
                {
                    JanusLayoutReader reader = JanusLayoutReader.FromString(value);
                    PropertyValue pvRoot = reader["RootProperty"];
                    if (pvRoot != null)
                        pvRoot.DeserializeObject(_superTipSettings);
                }
                catch { }
            }
        }

		/// <summary>
		/// Determines whether the SupertipSettingsData data should be serialized.
		/// </summary>
        public bool ShouldSerializeSupertipSettingsData()
        {
            if (_superTipSettings.FooterImage != null)
                return true;
            if (_superTipSettings.FooterImageIndex != -1)
                return true;
            if (_superTipSettings.FooterImageKey != null && _superTipSettings.FooterImageKey.Length > 0)
                return true;
            if (_superTipSettings.FooterText != null && _superTipSettings.FooterText.Length > 0)
                return true;
            if (_superTipSettings.HeaderImage != null)
                return true;
            if (_superTipSettings.HeaderImageIndex != -1)
                return true;
            if (_superTipSettings.HeaderImageKey != null && _superTipSettings.HeaderImageKey.Length > 0)
                return true;
            if (_superTipSettings.HeaderText != null && _superTipSettings.HeaderText.Length > 0)
                return true;
            if (_superTipSettings.Image != null)
                return true;
            if (_superTipSettings.ImageIndex != -1)
                return true;
            if (_superTipSettings.ImageKey != null && _superTipSettings.ImageKey.Length > 0)
                return true;
            if (_superTipSettings.Text != null && _superTipSettings.Text.Length > 0)
                return true;
            if (_superTipSettings.ToolTipStyle != ToolTipStyle.Office2007)
                return true;
            if (_superTipSettings.WordWrap)
                return true;

            return false;

        }

		/// <summary>
		/// Resets SupertipSettingsData to their default values.
		/// </summary>
        public void ResetSupertipSettingsData()
        {
            _superTipSettings.FooterImage = null;
            _superTipSettings.FooterImageIndex = -1;
            _superTipSettings.FooterImageKey = "";
            _superTipSettings.FooterText = "";
            _superTipSettings.HeaderImage = null;
            _superTipSettings.HeaderImageIndex = -1;
            _superTipSettings.HeaderImageKey = "";
            _superTipSettings.HeaderText = "";
            _superTipSettings.Image = null;
            _superTipSettings.ImageIndex = -1;
            _superTipSettings.ImageKey = "";
            _superTipSettings.Text = "";
            _superTipSettings.ToolTipStyle = ToolTipStyle.Office2007;
            _superTipSettings.WordWrap = false;
        }

        /// <summary>
        /// Gets the ForegroundStyle to customize the color and style used to draw the tab text.
        /// </summary>
        [Description("Represents the object that holds the the color and FontStyle used to draw the command´s text."), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonForegroundStyle ForegroundStyle
        {
            get { return this._foregroundStyle; }
        }

        /// <summary>
        /// Gets or sets a letter to be pressed after the Alt key has been pressed 
        /// to activate directly this command.
        /// </summary>
        [DefaultValue(""), Localizable(true), Description("Represents the letter to press after the Alt key to activate the command.")]
        public string KeyTip
        {
            get { return this._keyTip; }
            set 
            {
                if (value == null)
                {
                    throw new ArgumentNullException("KeyTip");
                }
                if (this._keyTip != value)
                {
                    this._keyTip = value;
                }
            }
        }       

        /// <summary>
        /// Gets or sets the image of the command.
        /// </summary>
        [DefaultValue((string)null), Localizable(true), Description("Reppresents the image displayed on the tab."), 
        Editor(typeof(ImageEditor), typeof(UITypeEditor))]
        public Image Image
        {
            get { return this._image; }
            set
            {
                if (this._image != value)
                {
                    this._image = value;
					this.RefreshParent("Image");
                }
            }
        }

		/// <summary>
		/// Gets or sets the icon of the command.
		/// </summary>
		[DefaultValue((string)null), Localizable(true), 
		Description("Reppresents the icon displayed on the tab.")]
		public Icon Icon
		{
			get { return this._icon; }
			set
			{
				if (this._icon != value)
				{
					this._icon = value;
					this.RefreshParent("Icon");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the index value into the command's Icon or Image list.
		/// </summary>
		[DefaultValue(-1), Description("Represents the image list index value of the image " + 
         "displayed on the tab."), Localizable(true), Editor(typeof(ImageIndexEditor), typeof(UITypeEditor)),
		TypeConverter(typeof(Design.ImageIndexConverter))]
		public int ImageIndex
		{
			get { return this._imageIndex; }
			set
			{
				if (this._imageIndex != value)
				{
					this._imageIndex = value;
					this.RefreshParent("ImageIndex");
				}
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the image in the ImageList.
		/// </summary>
		[Description("Represents the key accessor for the image in the ImageList " +
         "displayed on the tab."), TypeConverter(typeof(Design.ImageKeyConverter)), Editor(typeof(ImageKeyEditor), typeof(UITypeEditor)), Localizable(true), DefaultValue((string)null)]
        public string ImageKey
        {
            get { return this.imageKey; }
            set
            {
                if (this.imageKey != value)
                {
                    this.imageKey = value;
					this.RefreshParent("ImageKey");
                }
            }
        }

        /// <summary>
        /// Gets wether the command is selected.
        /// </summary>
        [Browsable(false), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Selected
        {
            get
            {
                if (!SelectedCore && ParentCommand != null && Ribbon != null && Ribbon.BackstageControl != null && Equals(Ribbon.BackstageControl.SelectedTab))
                {
                    return true;
                }

                return SelectedCore; 
            }

            set
            {
                if (Ribbon != null)
                {
                    Ribbon.BackstageMenu.SelectedTab = this;
                }

                if (OuterRibbon != null)
                {
                    OuterRibbon.BackstageMenu.SelectedTab = this;
                }
            }
        }

        internal bool SelectedCore
        {
            get
            {
                return this.selected;
            }
            set
            {
                this.selected = value;
            }
        }
        
        /// <summary>
        /// Gets the TabPage associated with the command.
        /// </summary>
        [Browsable(false)]
        public BackstageTabControl TabPage
        {
            get
            {
                if (this._tabPage == null)
                {
                    this._tabPage = new BackstageTabControl(this);
                }

                return this._tabPage;
            }

            set
            {
                if (this._tabPage != value)
                {
                    if (this._tabPage != null)
                        this._tabPage.a = null;

                    this._tabPage = value;

                    if (this._tabPage != null)
                        this._tabPage.a = this;
                }
            }
        }

		/// <summary>
		/// Gets the type of the command.
		/// </summary>
		internal override CommandType CommandType
		{
			get { return CommandType.BackstageTab; }
		}

		#region Overrides
		/// <summary>
		/// Initializes the internal object fields.
		/// </summary>
		internal override void InitializeFields()
		{
			base.InitializeFields();
            this._text = "";
            this._keyTip = "";
			this._imageIndex = -1;
            this._foregroundStyle = new RibbonForegroundStyle(this);
            this._superTipSettings = new SuperTipSettings();
            this._superTipSettings.ImageListProvider = this;
		}

		/// <summary>
		/// Gets or sets the site of the control.
		/// </summary>
		public override System.ComponentModel.ISite Site
		{
			get { return base.Site;}
			set { base.Site = value;}
		}

		/// <summary>
		/// Serializes the instance using the specified JanusLayoutWriter.
		/// </summary>
		/// <param name="writer">The JanusLayoutWriter used to write serialization information.</param>
		internal override void Serialize(JanusLayoutWriter writer)
		{
			base.Serialize(writer);

            if (this.font != null)
                writer.AddValue("Font", this.Font);
            if (this._foregroundStyle.IsSet())
            {
                writer.AddValue("ForegroundStyle", this._foregroundStyle);
            }
            if (this._superTipSettings != null && !this._superTipSettings.IsEmpty)
            {
                writer.AddValue("SuperTipSettings", this._superTipSettings);
            }
			if (this._icon != null)
			{
				writer.AddValue("Icon", this._icon);
			}
			if (this._image != null)
			{
				writer.AddValue("Image", this._image);
			}
			if (this._imageIndex != -1)
			{
				writer.AddValue("ImageIndex", this._imageIndex);
			}
            if (this.imageKey != null)
            {
                writer.AddValue("ImageKey", this.imageKey);
            }
            if (this._keyTip.Length > 0)
            {
                writer.AddValue("KeyTip", this._keyTip);
            }
            if (this._text.Length > 0)
            {
                writer.AddValue("Text", this._text);
            }
		}

		/// <summary>
		/// Deserializes the instance using the specified JanusLayoutReader.
		/// </summary>
		/// <param name="reader">The JanusLayoutReader used to read serialization information.</param>
		internal override void Deserialize(JanusLayoutReader reader)
		{
			base.Deserialize(reader);

            this.font = (Font)JanusLayoutReader.GetPropertyValue(reader, "Font", typeof(Font), null);
            PropertyValue pvForeground = reader["ForegroundStyle"];
            if (pvForeground != null)
            {
                pvForeground.DeserializeObject(this._foregroundStyle);
            }
            else this._foregroundStyle.Reset();

            PropertyValue pvSuperTipSettings = reader["SuperTipSettings"];
            if (pvSuperTipSettings != null)
            {
                pvSuperTipSettings.DeserializeObject(this.SuperTipSettings);
            }
            else
            {
                this._superTipSettings = new SuperTipSettings();
                this._superTipSettings.ImageListProvider = this;
            }
            this._icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
            this._image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
            this._imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
            this.imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
            this._keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), "");
            this._text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), "");
		}
        #endregion

        #region IInvalidatable Members

        void IInvalidatable.Invalidate()
        {
            UpdateParent();
        }

        #endregion

        #region IKeyTipProvider Members

        bool Janus.Windows.Ribbon.IKeyTipProvider.HasKeyTip
        {
            get
            {
                if (this.KeyTip.Length > 0)
                {
                    return true;
                }

                return false;
            }
        }

        string Janus.Windows.Ribbon.IKeyTipProvider.KeyTip
        {
            get { return this.KeyTip; }
        }

        #endregion
        #region IMouseEventTarget Members

        void IMouseEventTarget.InvokeMouseEnter()
        {
            if (IsEnabled)
            {
                this.OnMouseEnter(EventArgs.Empty);
            }
        }

        void IMouseEventTarget.InvokeMouseLeave()
        {
            if (IsEnabled)
            {
                this.OnMouseLeave(EventArgs.Empty);
            }
        }

        void IMouseEventTarget.InvokeMouseMove(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                this.OnMouseMove(e);
            }
        }

        void IMouseEventTarget.InvokeMouseDown(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                this.OnMouseDown(e);
            }
        }

        void IMouseEventTarget.InvokeMouseUp(MouseEventArgs e)
        {
            if (IsEnabled)
            {
                this.OnMouseUp(e);
            }
        }

        #endregion

        #region Mouse events
        private static readonly object EventMouseEnter = new object();

        /// <summary>
        /// Occurs when the mouse pointer enters the command.
        /// </summary>
        [Description("Occurs when the mouse pointer enters the command.")]
        public event EventHandler MouseEnter
        {
            add { this.Events.AddHandler(EventMouseEnter, value); }
            remove { this.Events.RemoveHandler(EventMouseEnter, value); }
        }

        /// <summary>
        /// Raises the MouseEnter event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnMouseEnter(EventArgs e)
        {
            EventHandler h = this.Events[EventMouseEnter] as EventHandler;
            if (h != null)
                h(this, e);
        }


        private static readonly object EventMouseLeave = new object();

        /// <summary>
        /// Occurs when the mouse pointer leaves the command.
        /// </summary>
        [Description("Occurs when the mouse pointer leaves the command.")]
        public event EventHandler MouseLeave
        {
            add { this.Events.AddHandler(EventMouseLeave, value); }
            remove { this.Events.RemoveHandler(EventMouseLeave, value); }
        }

        /// <summary>
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnMouseLeave(EventArgs e)
        {
            EventHandler h = this.Events[EventMouseLeave] as EventHandler;
            if (h != null)
                h(this, e);
        }

        private static readonly object EventMouseMove = new object();

        /// <summary>
        /// Occurs when the mouse pointer is moved over the command.
        /// </summary>
        [Description("Occurs when the mouse pointer is moved over the command.")]
        public event MouseEventHandler MouseMove
        {
            add { this.Events.AddHandler(EventMouseMove, value); }
            remove { this.Events.RemoveHandler(EventMouseMove, value); }
        }

        /// <summary>
        /// Raises the MouseMove event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseEventHandler h = this.Events[EventMouseMove] as MouseEventHandler;
            if (h != null)
                h(this, e);
        }
     
        private static readonly object EventMouseDown = new object();

        /// <summary>
        /// Occurs when the mouse pointer is over the command and the left button is pressed.
        /// </summary>
        [Description("Occurs when the mouse pointer is over the command and the left button is pressed.")]
        public event MouseEventHandler MouseDown
        {
            add { this.Events.AddHandler(EventMouseDown, value); }
            remove { this.Events.RemoveHandler(EventMouseDown, value); }
        }

        /// <summary>
        /// Raises the MouseDown event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseEventHandler h = this.Events[EventMouseDown] as MouseEventHandler;
            if (h != null)
                h(this,e);
        }

        private static readonly object EventMouseUp = new object();

        /// <summary>
        /// Occurs when the mouse pointer is over the command and the left mouse button is released.
        /// </summary>
        [Description("Occurs when the mouse pointer is over the command and the left mouse button is released.")]
        public event MouseEventHandler MouseUp
        {
            add { this.Events.AddHandler(EventMouseUp, value); }
            remove { this.Events.RemoveHandler(EventMouseUp, value); }
        }

        /// <summary>
        /// Raises the MouseUp event.
        /// </summary>
        /// <param name="e">A MouseEventArgs that contains the event data.</param>
        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseEventHandler h = this.Events[EventMouseUp] as MouseEventHandler;
            if (h != null)
                h(this, e);
        }
        #endregion

    }
}
