using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using ComponentModel = System.ComponentModel;


namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Used to create item for the <see cref="ButtonBar"/> control.
	/// </summary>
	[ComponentModel.DefaultProperty("Text"), ComponentModel.TypeConverter(typeof(ButtonBarItemConverter))]
    [System.ComponentModel.Design.Serialization.DesignerSerializer("Janus.Windows.ButtonBar.Design.ButtonBarItemSerializer, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf",
    "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public partial class ButtonBarItem : IFormatStyleOwner, IJanusXmlLayoutsSupport
	{
        #region JanusXmlLayout support
        string IJanusXmlLayoutsSupport.Identifier {
            get { return Key; }
          
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (_cursor != null)
                info.AddValue(m.a(15254), _cursor);

            if (!_enabled)
                info.AddValue(m.a(15255), _enabled);
            if (_icon != null)
                info.AddValue(m.a(15256), _icon);
            if (_image != null)
                info.AddValue(m.a(15257), _image);
            if (_imageAlignment != Alignment.Near)
                info.AddValue(m.a(15258), _imageAlignment);            
            if (_key != m.a(15228))
                info.AddValue(m.a(15259), _key);
            if (_largeImageDisabledIndex != -1)
                info.AddValue(m.a(15264), _largeImageDisabledIndex);
            if (_largeImageDisabledKey.Length > 0) 
                info.AddValue(m.a(15265), _largeImageDisabledKey);
            if (_largeImageFocusIndex != -1)
                info.AddValue(m.a(15267), _largeImageFocusIndex);
            if (_largeImageFocusKey.Length > 0)
                info.AddValue(m.a(15268), _largeImageFocusKey);
            if (_largeImageIndex != -1)
                info.AddValue(m.a(15261), _largeImageIndex);
            if(_largeImageKey.Length>0)
                info.AddValue(m.a(15262), _largeImageKey);
            if (selected)
                info.AddValue(m.a(15270), selected);
            if (_stateStyles.ShouldSerialize())
                info.AddValue(m.a(15271), _stateStyles);
            if (_smallImageDisabledIndex != -1)
                info.AddValue(m.a(15273), _smallImageDisabledIndex);
            if(_smallImageDisabledKey.Length > 0)
                info.AddValue(m.a(15274), _smallImageDisabledKey);
            if (_smallImageFocusIndex != -1)
                info.AddValue(m.a(15276), _smallImageFocusIndex);
            if(_smallImageFocusKey.Length > 0)
                info.AddValue(m.a(15277), _smallImageFocusKey);
            if (_smallImageIndex != -1)
                info.AddValue(m.a(15353), _smallImageIndex);
            if(_smallImageKey.Length > 0)
                info.AddValue(m.a(15354), _smallImageKey);
            if (_tag != null) {
                if (_tag.GetType() != typeof(string))
                info.AddValue(m.a(15280), _tag.GetType().FullName);
                if (_tag.GetType().IsEnum)
                    info.AddValue(m.a(15279), _tag);
                else {
                    if (_tag.GetType() != typeof(string))
                        info.AddValue(m.a(15280), _tag.GetType().FullName);
                    info.AddValue(m.a(15279), _tag);
                }
            }
            if(_tagString != m.a(15246))
                info.AddValue(m.a(15281), _tagString);
            if(_text != m.a(15248))
                info.AddValue(m.a(15283), _text);

            if (_textAlignment != Alignment.Near)
                info.AddValue(m.a(15285), _textAlignment);

            if(_tooltipText != m.a(15251))
                info.AddValue(m.a(15286), _tooltipText);
            if (!_visible)
                info.AddValue(m.a(15288), _visible);        
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            _cursor = (Cursor)JanusLayoutReader.GetPropertyValue(info, m.a(15254), 
                typeof(Cursor), null);
            _enabled = (bool)JanusLayoutReader.GetPropertyValue(info, m.a(15255),
                typeof(bool), true);
            _icon = (Icon)JanusLayoutReader.GetPropertyValue(info, m.a(15256), typeof(Icon), null);
            _image = (Image)JanusLayoutReader.GetPropertyValue(info, m.a(15257), typeof(Image), null);
            _imageAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, m.a(15258), typeof(Alignment),
                Alignment.Near);            
            _key = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15259), typeof(string), m.a(15260));
            _largeImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15261), typeof(int), -1);
            _largeImageKey = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15262), typeof(string), m.a(15263));
            _largeImageDisabledIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15264), typeof(int), -1);
            _largeImageDisabledKey = (string)JanusLayoutReader.GetPropertyValue(info,
                m.a(15265), typeof(string), m.a(15266));
            _largeImageFocusIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15267), typeof(int), -1);
            _largeImageFocusKey = (string)JanusLayoutReader.GetPropertyValue(info,
                m.a(15268), typeof(string), m.a(15269));
            selected = (bool) JanusLayoutReader.GetPropertyValue(info, m.a(15270), typeof(bool), false);

			_stateStyles.Reset();  
			info.DeserializeObject(m.a(15271), _stateStyles);
            PropertyValue pv = info[m.a(15272)];
            if (pv != null)
                pv.DeserializeObject(_stateStyles.FormatStyle);
            _smallImageDisabledIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15273), typeof(int), -1);
            _smallImageDisabledKey = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15274), typeof(string), m.a(15275));
            _smallImageFocusIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15276), typeof(int), -1);
            _smallImageFocusKey = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15277), typeof(string), m.a(15278));
            _smallImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, m.a(15353), typeof(int), -1);
            _smallImageKey = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15354), typeof(string), m.a(15355));

            string tagValue = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15279), typeof(string), null);
            if (tagValue != null)
            {
                string tagTypeName = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15280), typeof(string), null);
                if (tagTypeName != null)
                {
                    try
                    {
                        Type tagType = Type.GetType(tagTypeName);
                        _tag = PropertyValue.ConvertValue(tagValue, tagType);
                    }
                    catch
                    {
                        _tag = tagValue;
                    }
                }
                else
                {
                    _tag = tagValue;
                }
            }
            else
            {
                _tag = null;
            }

            _tagString = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15281), typeof(string), m.a(15282));
            _text = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15283), typeof(string), m.a(15284));
            _textAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, m.a(15285),typeof(Alignment), Alignment.Near);
            _tooltipText = (string)JanusLayoutReader.GetPropertyValue(info, m.a(15286), typeof(string), m.a(15287));
            _visible = (bool)JanusLayoutReader.GetPropertyValue(info, m.a(15288), typeof(bool), true);

        }
        #endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItem"/> class.
		/// </summary>
        public ButtonBarItem() : this(m.a(15289))
        {
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItem"/> class with the specified
		/// text as internal item text.
		/// </summary>
		/// <param name="text">The text to be displayed in the item.</param>
        public ButtonBarItem(string text) : this(text, -1)
        {
        }


        Cursor _cursor;
        AccessibleRole _accessibleRole = AccessibleRole.Default;   
        AccessibleObject _accessibleObject;
        string _accessibleName;
        string _accessibleDescription;
        string _key = string.Empty;
        object _tag;
        internal int groupIndex;
        internal ButtonBarItemCollection collection;
        internal int _index;
        string _tagString = m.a(15290);
        string _text = string.Empty;
        string _tooltipText = m.a(15291);
        bool _enabled = true;
        bool _visible = true;
        Alignment _imageAlignment;
        Alignment _textAlignment;
        Rectangle _bounds = Rectangle.Empty;
        Rectangle _imageBounds = Rectangle.Empty;
        int _imageBoundsLeft;
        int _imageBoundsTop;
        int _boundsLeft;
        int _boundsTop;
        int _boundsWidth;
        int _boundsHeight;
        Rectangle _fullBounds;
        int _fullBoundsLeft;
        int _fullBoundsTop;
        int _fullBoundsWidth;
        Icon _icon;
        Image _image;
        int _largeImageIndex = -1;
        string _largeImageKey = m.a(15292);
        int _largeImageDisabledIndex = -1;
        string _largeImageDisabledKey = m.a(15293);
        int _largeImageFocusIndex = -1;
        string _largeImageFocusKey = m.a(15294);
        int _smallImageDisabledIndex = -1;
        string _smallImageDisabledKey = m.a(15295);
        int _smallImageFocusIndex = -1;
        string _smallImageFocusKey = m.a(15296);
        int _smallImageIndex = -1;
        string _smallImageKey = m.a(15297);
        internal ItemState itemState;
        bool selected;
        ButtonBarStateStyles _stateStyles;
        ButtonBarFormatStyle _formatStyle;


		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItem"/> class with the specified
		/// text and image index as internal item text and index, respectively.
		/// </summary>
		/// <param name="text">The text to be displayed in the item.</param>
		/// <param name="smallImageIndex">The image list index value of the image to display.</param>        
        public ButtonBarItem(string text, int smallImageIndex)
        {
            _text = text;            
            _textAlignment = Alignment.Near;            
            _smallImageIndex = smallImageIndex;
            _stateStyles = new ButtonBarStateStyles(this, this.FormatStyle,null,null);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="ButtonBarItem"/> class with the specified
		/// text, small image, and large image.
		/// </summary>
		/// <param name="text">The text to be displayed in the item.</param>
		/// <param name="smallImageIndex">The image list index value of the image to display.</param>
		/// <param name="largeImageIndex">The image list index value of the image to display.</param>
		public ButtonBarItem(string text, int smallImageIndex, int largeImageIndex)
		{			
			_text=text;		
			TextAlignment = Alignment.Near;
			_smallImageIndex = smallImageIndex;
			_largeImageIndex = largeImageIndex;
            _stateStyles = new ButtonBarStateStyles(this, this.FormatStyle, null, null);
		}

        internal ButtonBarItem Clone()
        {
            ButtonBarItem bbi = (ButtonBarItem) MemberwiseClone();
            bbi.collection = null;
            return bbi;
        }

        /// <summary>
        /// Invokes the OnClick method, which raises the Click event.
        /// </summary>
        public void InvokeOnClick() 
        {
            this.OnClick(new ItemEventArgs(this));
            if (this.ButtonBar != null)
                this.ButtonBar.OnClickItem(this);
        }

        /// <summary>
        /// The cursor that is displayed when the mouse pointer is over the item.
        /// </summary>
        [ComponentModel.DefaultValue(null)]
        [ComponentModel.Localizable(true)]
        [ComponentModel.Description("The cursor that is displayed when the mouse pointer is over the item.")]
        public Cursor Cursor
        {
            get { return this._cursor; }
            set { this._cursor = value; }
        }


		/// <summary>
        /// Returns the AccessibleObject assigned to the ButtonBarItem.
		/// </summary>
		/// <returns></returns>
		internal AccessibleObject GetAccessibilityObject()
		{
			if(_accessibleObject==null)
			{
				_accessibleObject = new ButtonBarItemAccessibleObject(this);
			}
			return _accessibleObject;
		}

		/// <summary>
		/// Returns the accessible state of the ButtonBarItem.  The accessible state represents the 
		/// actual state of the ButtonBarItem that can be presented to the user when used in applications that support accessibility. 
        /// Useful for testing tools and allowing users with disabilities
        /// to use keyboard input or speech recognition software to interact with your application.
		/// </summary>
		/// <returns></returns>
		internal AccessibleStates GetAccessibleStates()
		{			
			AccessibleStates state = AccessibleStates.Selectable;
			if(!this.Visible)
				state |= AccessibleStates.Invisible;
			else if(!this.Enabled)
				state |= AccessibleStates.Unavailable;
            else 
            {
                state |= AccessibleStates.Focusable;
                if (this.itemState == ItemState.Focus || this.itemState == ItemState.SelectedFocus)
				    state |= AccessibleStates.HotTracked;
                if (this.Selected && this.ButtonBar != null && this.ButtonBar.KeepSelection)
                    state |= AccessibleStates.Checked;
            }

			return state;
		}

		/// <summary>
		/// Returns the accessible role of the ButtonBarItem .  The accessible role is
        /// the role of the ButtonBarItem in the user interface of the application.
        /// The AccessibleRole is one of the predefined AccessibilityObjectRole values.
        /// The role of the ButtonBarItem determines if and how it is reported to 
        /// accessibility client applications, such as accessibility aids or software used to 
        /// automate testing.
    	/// </summary>
		/// <returns></returns>
		internal AccessibleRole GetAccessibleRole()
		{
			if(AccessibleRole != AccessibleRole.Default)
				return AccessibleRole;
			
			return AccessibleRole.OutlineItem;
		}

		/// <summary>
		/// Gets or sets the role that is reported to Microsoft Active Accessibility.
		/// The role is one of the predefined AccessibilityObjectRole values, and is the role 
		/// of the ButtonBarItem in the user interface of the application.
		/// The AccessibleRole is reported to accessibility client applications, such as 
        /// accessibility aids or software used to
        /// automate testing.
		/// </summary>
		[ComponentModel.DefaultValue(AccessibleRole.Default)]
        [ComponentModel.Description("The role that will be reported to accessibility clients.")]
		public AccessibleRole AccessibleRole
		{
			get
			{
				return _accessibleRole;
			}

			set
			{
				if(_accessibleRole != value)
				{
					_accessibleRole = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the name that is reported to Microsoft Active Accessibility.
		/// The name is reported to accessibility client applications, such as 
        /// accessibility aids or software used to
        /// automate testing.
		/// </summary>
		[ComponentModel.DefaultValue(null)]
        [ComponentModel.Description("The name that will be reported to accessibility clients.")]
        public string AccessibleName
		{
			get
			{
				return _accessibleName;
			}

            set
			{
				if(_accessibleName != value)
				{
					_accessibleName = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the description that is reported to Microsoft Active Accessibility.
		/// The description is reported to accessibility client applications, such as 
        /// accessibility aids or software used to
        /// automate testing.
		/// </summary>
		[ComponentModel.DefaultValue(null)]
        [ComponentModel.Description("The description that will be reported to accessibility clients.")]
        public string AccessibleDescription
		{
			get
			{
				return _accessibleDescription;
			}

            set
			{
				if(_accessibleDescription != value)
				{
					_accessibleDescription = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the key accessor for the ButtonBarItem.
		/// This key can be used to reference the item in the 
		/// <see cref="ButtonBarItemCollection"/> collection.
		/// </summary>
		[ComponentModel.Description("A string that uniquely identifies this ButtonBarItem in a collection.")]
		[ComponentModel.DefaultValue("")]
		public string Key
		{
			get
			{
				return _key;
			}

			set
			{				
				this._key=value;
			}
		}

		/// <summary>
		/// Gets or sets an object that contains data to associate with the ButtonBarItem.
		/// </summary>
		[ComponentModel.Browsable(false)]
		[ComponentModel.Description("An object that contains data to associate with the ButtonBarItem.")]
		[ComponentModel.DefaultValue(null)]
		public object Tag 
		{
			get
			{
				return _tag; 
			}

			set
			{
				_tag=value;
			}
		}

		/// <summary>
		/// Gets or sets a string that contains data to associate with the ButtonBarItem.
		/// </summary>
		[ComponentModel.Description("A string that contains data to associate with the ButtonBarItem.")]
		[ComponentModel.DefaultValue("")]
		public string TagString
		{
			get { return _tagString; }
			set { _tagString = value; }
		}

		/// <summary>
		/// Gets or sets the text displayed on the ButtonBarItem.
		/// </summary>		
		[ComponentModel.Description("The text displayed on the ButtonBarItem.")]
		[ComponentModel.Localizable(true), ComponentModel.DefaultValue("")]
		public string Text 
		{
			get
			{
				return _text;
			}

			set 
			{
				if(value != _text)
				{
					this._text=value;
					
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text that appears as a ToolTip for the ButtonBarItem.
		/// </summary>		
		[ComponentModel.Description("The text that appears as a ToolTip for the ButtonBarItem.")]
		[ComponentModel.DefaultValue(""), ComponentModel.Localizable(true)]
		public string ToolTipText 
		{
			get
			{
				return _tooltipText;
			}
			set
			{
				if(_tooltipText != value)
				{
					_tooltipText = value;
				}
			}
		}

		/// <summary>
		/// Gets the position of the ButtonBarItem within the <see cref="ButtonBarItemCollection"/>.
		/// </summary>
		[ComponentModel.Browsable(false)]
		public int Index
		{
			get
			{
				return _index;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ButtonBarItem is enabled.
		/// </summary>
		[ComponentModel.Description("Indicates whether the ButtonBarItem is enabled."), ComponentModel.DefaultValue(true), ComponentModel.Localizable(true)]
		public bool Enabled 
		{
			get
			{
				return _enabled;
			}

			set 
			{
				if(_enabled != value)
				{
					this._enabled = value;
					
					OnItemAppearanceChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the item is visible.
		/// </summary>
		[ComponentModel.Description("Indicates whether the ButtonBarItem is visible."), ComponentModel.DefaultValue(true), ComponentModel.Localizable(true)]
		public bool Visible 
		{
			get
			{
				return _visible;
			}
			set 
			{
				if(_visible != value)
				{
					this._visible = value;
					
					OnItemChanged();
				}
			}
		}


		/// <summary>
		/// Gets or sets the horizontal alignment of the image on the ButtonBarItem.
		/// </summary>
		[ComponentModel.DefaultValue(Alignment.Near), ComponentModel.Localizable(true)]
		[ComponentModel.Description("The alignment of the image in the ButtonBarItem.")]
		public Alignment ImageAlignment 
		{
			get
			{
				return _imageAlignment;
			}
			set 
			{
				if(!Enum.IsDefined(typeof(Alignment), value))
					throw new InvalidEnumArgumentException();

				if(_imageAlignment != value)
				{
					this._imageAlignment = value;
					
					OnItemAppearanceChanged();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the horizontal alignment of the text on the ButtonBarItem.
		/// </summary>
		[ComponentModel.Description("The alignment of the text in the ButtonBarItem.")]
		[ComponentModel.Localizable(true), ComponentModel.DefaultValue(Alignment.Near)]
		public Alignment TextAlignment 
		{
			get
			{
				return _textAlignment;
			}
			set 
			{
				if(!Enum.IsDefined(typeof(Alignment), value))
					throw new InvalidEnumArgumentException();

				if(_textAlignment != value)
				{
					this._textAlignment = value;
					
					OnItemAppearanceChanged();
				}
			}
		}


		/// <summary>
		/// Gets the boundaries of the rectangle surrounding the image of the item.
		/// </summary>
		internal Rectangle ButtonBarItemImageBounds
		{
			get
			{
				return _imageBounds;
			}
			set
			{
				if(_imageBounds != value)
				{
					_imageBounds = value;
					
					OnItemImageBoundsChanged();
				}
			}
		}

		private void OnItemImageBoundsChanged()
		{
			_imageBoundsLeft = _imageBounds.Left;
			_imageBoundsTop = _imageBounds.Top;
		}

		/// <summary>
		/// Coordinate of the left edge of the item image.
		/// </summary> 
		internal int ImageBoundsLeft
		{
			get 
			{ 
				return _imageBoundsLeft; 
			}
			set
			{
				if(_imageBoundsLeft != value)
				{
					_imageBoundsLeft=value;
					
					_imageBounds.X=_imageBoundsLeft;
				}
			}
		}

		/// <summary>
		/// Coordinate of the top edge of the item image.
		/// </summary> 
		internal int ImageBoundsTop
		{
			get 
			{ 
				return _imageBoundsTop; 
			}
			set
			{
				if(_imageBoundsTop != value)
				{
					_imageBoundsTop=value;
					
					_imageBounds.Y=_imageBoundsTop;
				}

			}
		}


		/// <summary>
		/// Gets the boundaries of the rectangle surrounding the item.
		/// </summary>
		internal Rectangle ButtonBarItemBounds
		{
			get
			{
				return _bounds;
			}
			set
			{
				if(_bounds != value)
				{
					_bounds = value;
					
					OnItemBoundsChanged();
				}
			}
		}

		private void OnItemBoundsChanged()
		{
			_boundsLeft = _bounds.X;
			_boundsTop = _bounds.Y;
			_boundsWidth = _bounds.Width;
			_boundsHeight = _bounds.Height;
		}

		/// <summary>
		/// Coordinate of the left edge of the item bounds.
		/// </summary> 
		internal int BoundsLeft
		{
			get 
			{ 
				return _boundsLeft; 
			}
			set
			{
				if(_boundsLeft != value)
				{
					_boundsLeft=value;
					
					_bounds.X=_boundsLeft;
				}
			}
		}

		/// <summary>
		/// Coordinate of the top edge of the item bounds.
		/// </summary> 
		internal int BoundsTop
		{
			get 
			{ 
				return _boundsTop; 
			}
			set
			{
				if(_boundsTop != value)
				{
					_boundsTop=value;
					
					_bounds.Y=_boundsTop;
				}
			}
		}

		/// <summary>
		/// Width of the item's boundaries.
		/// </summary> 
		internal int BoundsWidth 
		{
			get 
			{ 
				return _boundsWidth; 
			}
			set
			{
				if(_boundsWidth != value)
				{
					_boundsWidth=value;
					
					_bounds.Width=_boundsWidth;
				}

			}
		}

		/// <summary>
		/// Height of the item's boundaries.
		/// </summary> 
		internal int BoundsHeight
		{
			get 
			{ 
				return _boundsHeight; 
			}
			set
			{
				if(_boundsHeight != value)
				{
					_boundsHeight=value;
					
					_bounds.Height=_boundsHeight;
				}

			}
		}

		/// <summary>
		/// Gets the boundaries of the rectangle surrounding the full button bar item.
		/// The full button bar item includes text and expand feedback.
		/// </summary>
		internal Rectangle ButtonBarItemFullBounds
		{
			get
			{
				return _fullBounds;
			}
			set
			{
				if(_fullBounds != value)
				{
					_fullBounds = value;
					
					OnItemFullBoundsChanged();
				}
			}
		}

        /// <summary>
        /// Represents the bounds of the Item. This takes into account the large image size and text and expand bounds
        /// </summary>
        [ComponentModel.Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                if (this.Group != null && this.Group.View == ButtonBarView.LargeIcons && this.ButtonBar != null && this.ButtonBar.SelectionArea == SelectionArea.Item)
                {
                    Rectangle newBounds = this._fullBounds;
                    newBounds.X = this.ButtonBarItemBounds.X;
                    newBounds.Width = this.ButtonBarItemBounds.Width;
                    newBounds.Height += this.ButtonBarItemBounds.Bottom - this._fullBounds.Bottom;
                    return newBounds;
                }
                return this._fullBounds;
            }
        }

		/// <summary>
		/// Gets the boundaries of the item. See if group is null.
		/// </summary>
		internal int BoundsBottom
		{
			get
			{
				if (this.Group != null)
				{
					if (this.Group.View == ButtonBarView.LargeIcons)
					{
						return this._bounds.Bottom;
					}
					return this._fullBounds.Bottom;
				}
				return 0;
			}
		}

		private void OnItemFullBoundsChanged()
		{
			_fullBoundsLeft = _fullBounds.X;
			_fullBoundsTop = _fullBounds.Y;
			_fullBoundsWidth = _fullBounds.Width;            
		}

		/// <summary>
		/// Coordinate of the left edge of the item full boundaries.
		/// </summary>
		internal int FullBoundsLeft
		{
			get 
			{ 
				return _fullBoundsLeft; 
			}
			set
			{
				if(_fullBoundsLeft != value)
				{
					_fullBoundsLeft=value;
					
					_fullBounds.X=_fullBoundsLeft;
				}
			}
		}

		/// <summary>
		/// Coordinate of the top edge of the item full boundaries.
		/// </summary> 		
		internal int FullBoundsTop
		{
			get 
			{ 
				return _fullBoundsTop; 
			}
			set
			{
				if(_fullBoundsTop != value)
				{
					_fullBoundsTop=value;
					
					_fullBounds.Y=_fullBoundsTop;
				}
			}
		}

		/// <summary>
		/// Width of the item's full boundaries.
		/// </summary> 		
		internal  int FullBoundsWidth
		{
			get 
			{ 
				return _fullBoundsWidth; 
			}
			set
			{
				if(_fullBoundsWidth != value)
				{
					_fullBoundsWidth=value;
					
					_fullBounds.Width=_fullBoundsWidth;
				}

			}
		}
		/// <summary>
		/// Gets or sets the icon that is displayed on the ButtonBarItem.
		/// </summary>
		[ComponentModel.DefaultValue(null), ComponentModel.Description("The icon that is displayed on the ButtonBarItem.")]
		[ComponentModel.Localizable(true)]
		public Icon Icon 
		{
			get
			{
				return _icon;
			}
			set 
			{
				if(_icon != value)
				{
					_icon=value;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on the ButtonBarItem.
		/// </summary>
		[ComponentModel.DefaultValue(null), ComponentModel.Editor(typeof(Design.ImageEditor), typeof(System.Drawing.Design.UITypeEditor)), ComponentModel.Description("The image that is displayed on the ButtonBarItem."), ComponentModel.Localizable(true)]
		public Image Image 
		{
			get
			{
				return _image;
			}
			set 
			{
				if(_image != value)
				{                    
					_image=value;
					
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// 
		/// This index value is for the ButtonBarItem's large image.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in large icons view.")]
		[ComponentModel.Editor(typeof(Design.LargeImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue(-1)]
		public int LargeImageIndex 
		{
			get
			{
				return _largeImageIndex;
			}
			set 
			{
				if(_largeImageIndex != value)
				{
					_largeImageIndex=value;

					_largeImageKey = m.a(15318);
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This Key is for the ButtonBarItem's large image.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Description("Gets or sets the key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in large icons view.")]
		[ComponentModel.Editor(typeof(Design.LargeImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue("")]
		public string LargeImageKey 
		{
			get
			{
				return _largeImageKey;
			}
			set 
			{
				if(value==null) value=m.a(15321);

				if(_largeImageKey != value)
				{
					_largeImageKey=value;	
					_largeImageIndex = -1;

					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// 
		/// This index value is for the ButtonBarItem's large image and is used
		/// when the item is disabled.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in large icons view and disabled.")]
		[ComponentModel.Editor(typeof(Design.LargeImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue(-1)]
		public int LargeImageDisabledIndex 
		{
			get
			{
				return _largeImageDisabledIndex;
			}
			set 
			{
				if(_largeImageDisabledIndex != value)
				{
					_largeImageDisabledIndex=value;

					_largeImageDisabledKey = m.a(15323);
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This key is for the ButtonBarItem's large image and is used
		/// when the item is disabled.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Description("The key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in large icons view and disabled.")]
		[ComponentModel.Editor(typeof(Design.LargeImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue("")]
		public string LargeImageDisabledKey 
		{
			get
			{
				return _largeImageDisabledKey;
			}
			set 
			{
				if(value==null) value=m.a(15326);

				if(_largeImageDisabledKey != value)
				{
					_largeImageDisabledKey=value;
					
					_largeImageDisabledIndex = -1;
					OnItemChanged();
				}

			}
		}


		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// 
		/// This index value is for the ButtonBarItem's large image and is used
		/// when the mouse is over the item.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in large icons view and the mouse is over it.")]
        [ComponentModel.Editor(typeof(Design.LargeImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue(-1)]
		public int LargeImageFocusIndex 
		{
			get
			{
				return _largeImageFocusIndex;
			}
			set 
			{
				if(_largeImageFocusIndex != value)
				{
					_largeImageFocusIndex=value;

					_largeImageFocusKey = m.a(15328);
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This key is for the ButtonBarItem's large image and is used
		/// when the mouse is over the item.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Description("The key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in large icons view and the mouse is over it.")]
		[ComponentModel.DefaultValue("")]
		[ComponentModel.Editor(typeof(Design.LargeImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string LargeImageFocusKey 
		{
			get
			{
				return _largeImageFocusKey;
			}
			set 
			{
				if(value==null) value=m.a(15331);

				if(_largeImageFocusKey != value)
				{
					_largeImageFocusKey=value;	

					_largeImageFocusIndex = -1;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// 
		/// This index value is for the ButtonBarItem's small image and is used
		/// when the item is disabled.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in small icons view and disabled.")]
		[ComponentModel.Editor(typeof(Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue(-1)]
		public int SmallImageDisabledIndex 
		{
			get
			{
				return _smallImageDisabledIndex;
			}
			set 
			{
				if(_smallImageDisabledIndex != value)
				{
					_smallImageDisabledIndex=value;

					_smallImageDisabledKey = m.a(15333);
					OnItemChanged();
				}

			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This key is for the ButtonBarItem's small image and is used
		/// when the item is disabled.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Description("The key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in small icons view and disabled.")]
		[ComponentModel.Editor(typeof(Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue("")]
		public string SmallImageDisabledKey 
		{
			get
			{
				return _smallImageDisabledKey;
			}
			set 
			{
				if(value==null) value=m.a(15336);

				if(_smallImageDisabledKey != value)
				{
					_smallImageDisabledKey=value;	

					_smallImageDisabledIndex = -1;
					OnItemChanged();
				}
			}
		}


		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// 
		/// This index value is for the ButtonBarItem's small image and is used
		/// when the mouse is over the item.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in small icons view and the mouse is over it.")]
		[ComponentModel.Editor(typeof(Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue(-1)]
		public int SmallImageFocusIndex 
		{
			get
			{
				return _smallImageFocusIndex;
			}
			set 
			{
				if(_smallImageFocusIndex != value)
				{
					_smallImageFocusIndex=value;

					_smallImageFocusKey = m.a(15338);
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This key is for the ButtonBarItem's small image and is used
		/// when the mouse is over the item.
		/// </summary>
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Description("The key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in small icons view and the mouse is over it.")]
		[ComponentModel.Editor(typeof(Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue("")]
		public string SmallImageFocusKey 
		{
			get
			{
				return _smallImageFocusKey;
			}
			set 
			{
				if(value==null) value=m.a(15341);

				if(_smallImageFocusKey != value)
				{
					_smallImageFocusKey=value;	

					_smallImageFocusIndex = -1;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image that is displayed on the ButtonBarItem.
		/// </summary>
		[ComponentModel.Description("The image list index value of the image displayed by the ButtonBarItem when it is in small view.")]
		[ComponentModel.Editor(typeof(Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.TypeConverter(typeof(Design.ImageIndexConverter))]
		[ComponentModel.DefaultValue(-1)]
		public int SmallImageIndex 
		{
			get
			{
				return _smallImageIndex;
			}
			set 
			{
				if(_smallImageIndex != value)
				{
					_smallImageIndex=value;
				
					_smallImageKey = m.a(15343);
					OnItemChanged();
				}				
			}
		}

		/// <summary>
		/// Gets or sets the key for the image that is displayed on the ButtonBarItem.
		/// 
		/// This key is for the ButtonBarItem's small image.
		/// </summary>
		[ComponentModel.Description("The key accessor for the image in the ImageList displayed by the ButtonBarItem when it is in small view.")]
		[ComponentModel.TypeConverter(typeof(Design.ImageKeyConverter))]
		[ComponentModel.Editor(typeof(Design.SmallImageKeyEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[ComponentModel.DefaultValue("")]
		public string SmallImageKey 
		{
			get
			{
				return _smallImageKey;
			}
			set 
			{
				if(value==null) value=m.a(15346);

				if(_smallImageKey != value)
				{
					_smallImageKey=value;
					
					_smallImageIndex = -1;
					OnItemChanged();
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the item is currently selected.
		/// </summary> 
		[ComponentModel.Browsable(false)]
		public bool Selected
		{
			get
			{
				return selected;
			}
		}

		internal void SetSelectedInternal(bool value) 
		{
			if(value!=selected) 
			{
                if (collection == null) 
                    throw new InvalidOperationException();
				selected=value;
			}
		}

		private void OnItemAppearanceChanged() 
		{
			if(collection!=null && collection.Group.Selected) 
                collection.SetItemsLayout();
		}

		private void OnItemChanged() 
		{
			
			if(collection!=null && collection.Group.Selected) 
                collection.ToggleItems();
		}

		private void OnItemLayoutChanged() 
		{
			if(collection!=null && collection.Group.Selected) 
                collection.ToggleItems();
		}


		/// <summary>
		/// Gets the ButtonBar associated with the ButtonBarItem.
		/// </summary>
		[ComponentModel.Browsable(false)]
		public ButtonBar ButtonBar
		{
			get
			{
				return (collection != null)?collection.Group.ButtonBar:null;
			}
		}

		/// <summary>
		/// Gets the ButtonBarGroup associated with the ButtonBarItem.
		/// </summary>
		[ComponentModel.Browsable(false)]
		public ButtonBarGroup Group 
		{
			get
			{
				return collection!=null?collection.Group:null;
			}
		}


		/// <summary>
		/// Gets the style applied to the ButtonBarItem.
		/// This takes into account the different states (disabled, focus, selected, focusselected).
        /// Call WriteXml to serialize this property.
		/// </summary>
		[ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Content)]
		[ComponentModel.Description("Represents the object that holds the format styles used to draw the item in its different states.")]
		public ButtonBarStateStyles StateStyles
		{
			get
			{
				return this._stateStyles;  
			}
		}

        /// <summary>
        /// This member has been deprecated. Use the FormatStyle property in the StateStyles property instead. Gets the format style for the item.
        /// Call WriteXml to serialize this property.
        /// </summary>
        [ComponentModel.DesignerSerializationVisibility(ComponentModel.DesignerSerializationVisibility.Hidden),
        ComponentModel.TypeConverter(typeof(ExpandableObjectConverter)), ComponentModel.Description("The ButtonBarFormatStyle object used to draw this item in the ButtonBar control."), ComponentModel.Browsable(false),
        Obsolete("'FormatStyle' is obsolete: This property has been deprecated. Use the StateStyles.FormatStyle property instead"), ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public ButtonBarFormatStyle FormatStyle
        {
            get
            {
                if (_formatStyle == null)
                    _formatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
                return _formatStyle;
            }
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public bool ShouldSerializeFormatStyle()
        {
            if (_formatStyle == null)
                return false;
            return this._formatStyle.ShouldSerialize();
        }

        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public void ResetFormatStyle()
        {
            if (_formatStyle == null)
                _formatStyle = new ButtonBarFormatStyle(this, PredefinedStyle.None);
            if (_formatStyle.ShouldSerialize())
            {
                _formatStyle.Reset();
                if (this.ButtonBar != null)
                    this.ButtonBar.UpdateAll();
            }
        }

        internal void ResetStateStyles()
        {

            if (_stateStyles != null && _stateStyles.ShouldSerialize())
            {
                _stateStyles.Reset();
                if(this.ButtonBar != null)
                    this.ButtonBar.UpdateAll();
            }
        }
		#region Item Events

		/// <summary>
		/// Occurs when the ButtonBarItem is clicked.
		/// </summary>
		[ComponentModel.Description("Occurs when the ButtonBarItem is clicked.")]
		public event ItemEventHandler Click;

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">An ItemEventArgs containing the event data.</param>
		protected virtual void OnClick(ItemEventArgs e) 
		{
			if (Click != null) Click(this, e);			
		}
		#endregion

	}
}
