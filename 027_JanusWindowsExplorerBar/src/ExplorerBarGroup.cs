/*
 * Holds the settings and layout state of one group in an ExplorerBar: caption text, images,
 * alignments, button flags, an optional container control and the group's item collection. Most
 * setters compare the new value with the stored one and, on a change, ask the owning group
 * collection to recalculate bounds (Update) or refresh items (UpdateItems); both calls do nothing
 * while the group is not in a collection. When header bounds are assigned through EIHeaderBounds,
 * CalculateContainerBounds places the close and expand button rectangles inside the header, using
 * ButtonSize and the right-to-left-aware alignment getters. The IJanusXmlLayoutsSupport members
 * write only non-default values and read them back into fields with the same defaults.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar.Design;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents an ExplorerBarGroup in an ExplorerBar control.
	/// </summary>
	[TypeConverter(typeof(ExplorerBarGroupConverter))]
	[DefaultProperty("Text")]
	public class ExplorerBarGroup : JNST, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Backs the read-only Index property; this class itself never assigns it, and Copy carries
		/// it over through MemberwiseClone.
		/// </summary>
		internal int _groupIndex;
		
		/// <summary>
		/// Created on first read of AccessibleObject and then reused, so one group hands out the
		/// same accessible object each time.
		/// </summary>
		private AccessibleObject ___accessibleObject;
		/// <summary>
		/// The ColumnSpan setter keeps this at 1 or more.
		/// </summary>
		private int _columnSpan = 1;
		private AccessibleRole accessibleRole = AccessibleRole.Default;
		private string _accessibleName;
		private string _accessibleDescription;
		/// <summary>
		/// The owning collection, or null while the group stands alone; Update, UpdateItems,
		/// ExplorerBar, Container and Expanded all route through it and do little or nothing while
		/// it is null.
		/// </summary>
		internal ExplorerBarGroupCollection explorerBarGroupCollection;
		internal bool _container = false;
		/// <summary>
		/// -1 is the default; Serialize writes the height only when it differs from -1 and
		/// Deserialize falls back to -1.
		/// </summary>
		private int _headerHeight = -1;
		/// <summary>
		/// Stored even when Container is false, but only a change made while Container is true
		/// triggers a recalculation.
		/// </summary>
		private int _containerControlHeight = -1;
		internal ExplorerBarContainerControl _containerControl;
		private object _tag;
		private Icon _icon = null;
		/// <summary>
		/// Expand button rectangle in control coordinates, filled by CalculateContainerBounds;
		/// Rectangle.Empty when the group is not expandable or the button does not fit in the
		/// header.
		/// </summary>
		private Rectangle _clExpand = Rectangle.Empty;
		/// <summary>
		/// Close button rectangle, filled by CalculateContainerBounds; Rectangle.Empty when the
		/// close button is hidden or does not fit.
		/// </summary>
		private Rectangle _clCollapse = Rectangle.Empty;
		private string _tagString = "";
		private string _key = string.Empty;
		private Alignment _textAlignment;
		private Alignment _imageAlignment;
		private bool _enabled = true;
		private bool _visible = true;
		private ItemState _itemState;
		/// <summary>
		/// Header rectangle assigned through EIHeaderBounds; Expandable and ShowCloseButton reset
		/// it to Empty, and CalculateContainerBounds skips all work while its height or width is
		/// too small.
		/// </summary>
		private Rectangle _headerBounds = Rectangle.Empty;
		private ButtonAlignment _buttonAlignment;
		private ButtonAlignment _closeButtonAlignment;
		private ButtonAlignment _expandButtonAlignment;
		private Cursor _cursor;
		private bool _expandable = true;
		/// <summary>
		/// Each image index field below has a matching key field; the setters clear the other
		/// member of the pair, so at most one of index and key is set through the public
		/// properties.
		/// </summary>
		private int _collapsedButtonImageIndex = -1;
		private string _collapsedButtonImageKey = "";
		private int _expandButtonImageIndex = -1;
		private string _expandButtonImageKey = "";
		private bool _showCloseButton;
		private bool _collapseExplorerBarButtonPushed;
		private bool _expandButtonPushed;
		/// <summary>
		/// Client area last assigned through ClientBounds; the container control, when present, is
		/// sized from it.
		/// </summary>
		private Rectangle _newClientBounds;
		private ExplorerBarItemCollection _items;
		private Image _image;
		private int _focusImageIndex = -1;
		private string _focusImageKey = "";
		private int _disabledImageIndex = -1;
		private string _disabledImageKey = "";
		private int _imageIndex = -1;
		private string _imageKey = "";
		private TriState _showGroupBorder;
		private ExplorerBarWatermarkImage watermark;
		private string _text = "";
		private string _toolTipText = "";
		private bool _specialGroup;
		private Image _backImage;
		private ImageDrawMode _imageDrawMode;
		private ExplorerBarFormatStyle formatStyle;
		/// <summary>
		/// Internal so the owning collection can read it; ExpandInternal also writes it directly.
		/// </summary>
		internal bool _expanded = true;
		private bool _showGroupCaption = true;
		private ExplorerBarStateStyles itemsStateStyles;
		private ExplorerBarStateStyles stateStyles;
		private ExplorerBarFormatStyle itemsFormatStyle;
		internal int _index = 1;
		/// <summary>
		/// Text is stored as given, including null; unlike the image key setters, nothing here
		/// turns null into an empty string.
		/// </summary>
		public ExplorerBarGroup( string text )
		{
			this._text = text;
			// The item collection is created with this group as its owner, and Copy and
			// Deserialize later replace it with a fresh one in the same way.
			this._items = new ExplorerBarItemCollection( this );
			_textAlignment = Alignment.Near;			
			// ItemsFormatStyle and FormatStyle are read through their getters, which create the
			// format style on first use, so both state style objects are built with a non-null
			// format style.
			this.itemsStateStyles = new ExplorerBarStateStyles( this,this.ItemsFormatStyle, null, null);
			this.stateStyles = new ExplorerBarStateStyles( this,this.FormatStyle, null, null);
		}
		/// <summary>
		/// Chains to the text constructor with an empty caption, which matches the "" default
		/// declared on Text.
		/// </summary>
		public ExplorerBarGroup():this(string.Empty)
		{
		}
		/// <summary>
		/// Gets or sets the number of columns in the ExplorerBar control that the group spans.
		/// </summary>
		[DefaultValue(1)]
		[Description("Indicates the number of columns in the ExplorerBar control that the group spans.")]
		public int ColumnSpan
		{
			get
			{
				return _columnSpan;
			}
			// An equal value returns before the range check, so assigning the current span never
			// throws.
			set
			{
				if ( _columnSpan!=value)
				{
					// Values below 1 throw: setting 0 or -2 raises InvalidOperationException and
					// leaves the span as it was, while setting 2 over 1 stores it and recalculates
					// bounds.
					if ( value<1)
						throw new InvalidOperationException();
					_columnSpan = value;
					Update();
				}
			}
		}
		internal AccessibleObject AccessibleObject
		{
			// Lazy creation: the first read builds the accessible object around this group and
			// later reads return the same instance.
			get
			{
				if ( ___accessibleObject == null)
					___accessibleObject = new ExplorerBarGroupAccessibleObject( this );
				return ___accessibleObject;
			}
		}
		internal AccessibleStates AccessibleState
		{
			// Every group reports Focusable, plus exactly one of Expanded or Collapsed taken from
			// the internal expanded flag.
			get
			{
				AccessibleStates state = AccessibleStates.Focusable;						
				if ( this._expanded)
					state |= AccessibleStates.Expanded;
				else
					state |=  AccessibleStates.Collapsed;
				return state;
			}
		}
		internal AccessibleRole AccessibleRoleInternal
		{
			// A role set by the user wins; with the Default role the group reports itself as
			// OutlineItem.
			get
			{
				if ( AccessibleRole!=AccessibleRole.Default)
					return AccessibleRole;

				return AccessibleRole.OutlineItem;				
			}
		}
		/// <summary>
		/// Gets or sets the accessible role of the ExplorerBarGroup.
		/// </summary>
		[Description("The role that will be reported to accessibility clients.")]
		[DefaultValue(AccessibleRole.Default)]
		public AccessibleRole AccessibleRole
		{
			get
			{
				return this.accessibleRole;
			}
			// Only stores the role; nothing is recalculated or redrawn.
			set
			{
				if ( this.accessibleRole != value) {
					this.accessibleRole = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the accesible name of the ExplorerBarGroup.
		/// </summary>
		[Description("The name that will be reported to accessibility clients.")]
		[DefaultValue(null)]
		public string AccessibleName
		{
			get
			{
				return _accessibleName;
			}
			// Only stores the name; no relayout or repaint follows.
			set
			{
				if ( _accessibleName!=value)
				{
					_accessibleName = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the accessible description of the ExplorerBarGroup.
		/// </summary>
		[Description("The description that will be reported to accessibility clients.")]
		[DefaultValue(null)]
		public string AccessibleDescription
		{
			get
			{
				return _accessibleDescription;
			}
			// Only stores the description; no relayout or repaint follows.
			set
			{
				if (_accessibleDescription!=value)
				{
					_accessibleDescription = value;
				}
			}
		}

		/// <summary>
		/// Forces the recalculation of the bounds of this ExplorerBarGroup.
		/// </summary>
		internal void Update()
		{
			// Both the collection and its ExplorerBar must be present; a group set up before being
			// added to a bar only stores values and computes no bounds.
			if ( this.explorerBarGroupCollection!=null && this.explorerBarGroupCollection.ExplorerBar!=null )
				this.explorerBarGroupCollection.CalculateBounds();
		}
		/// <summary>
		/// Unlike Update, this checks only the collection, so the collection's UpdateItems also
		/// runs when it has no ExplorerBar.
		/// </summary>
		internal void UpdateItems()
		{
			if ( this.explorerBarGroupCollection!=null)
				this.explorerBarGroupCollection.UpdateItems();
		}
		/// <summary>
		/// Gets or sets a value indicating when the ExplorerBarGroup can display child controls.
		/// </summary>
		[DefaultValue(false)]
		public bool Container
		{
			get
			{
				return _container;
			}
			// The collection is told through SetContainerStyle with this group as argument;
			// without a collection only the flag changes.
			set
			{
				if ( _container!=value)
				{
					_container = value;
					if ( this.explorerBarGroupCollection!=null)
						this.explorerBarGroupCollection.SetContainerStyle( this );
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the height of the header of the ExplorerBarGroup in pixels.
		/// </summary>
		[DefaultValue(-1)]
		[Localizable(true)]
		[Description("The height of the header of the ExplorerBarGroup in pixels.")]
		public int HeaderHeight
		{
			get
			{
				return _headerHeight;
			}
			set
			{
				if ( _headerHeight!=value)
				{
					_headerHeight = value;					
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating the height of the ExplorerBarContainerControl in pixels.
		/// </summary>
		[Localizable(true)]
		[Description("The height of the ExplorerBarContainerControl in pixels.")]
		[DefaultValue(-1)]
		public int ContainerHeight
		{
			get
			{
				return this._containerControlHeight;
			}
			// The new height is kept in all cases, but bounds are recalculated only when the group
			// is a container.
			set
			{
				if ( this._containerControlHeight!=value)
				{
					_containerControlHeight = value;
					if ( _container)
						this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the container control used to display data associated with this ExplorerBarGroup.
		/// </summary>
		[DefaultValue(null)]
		public ExplorerBarContainerControl ContainerControl
		{
			get
			{
				return this._containerControl;
			}
			// When a container group loses its control, Container is turned off through its own
			// setter first so the collection's SetContainerStyle still runs, before the field is
			// cleared.
			set
			{
				if ( value!=this._containerControl)
				{
					if ( _container && value==null)
						Container = false;

					this._containerControl = value;
					// With a collection, the control is also linked to the collection's
					// ExplorerBar; the group back-reference is set whenever the control is
					// non-null, with or without a collection.
					if ( this.explorerBarGroupCollection!=null && _containerControl!=null)
					{
						this._containerControl.ExplorerBar = this.explorerBarGroupCollection.ExplorerBar;
                        this._containerControl.ExplorerBarGroup = this;
					}
					if (this._containerControl != null)
					    this._containerControl.ExplorerBarGroup = this;
					// Runs after the control and its links are in place, so the recalculation sees
					// the new control.
					this.Update();				
				}
			}
		}
		/// <summary>
		/// Gets or sets an object containing data associated with this ExplorerBarGroup.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[Description("An object that contains data to associate with the ExplorerBarGroup.")]
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
		/// <summary>
		/// Icon displayed in the left portion of the ExplorerBarGroup caption.
		/// </summary>
		[Description("The icon that is displayed on the ExplorerBarGroup.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public Icon Icon
		{
			get
			{
				return _icon;
			}
			set
			{
				if ( _icon!=value)
				{
					_icon = value;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Written by CalculateContainerBounds and also settable by internal code; the next
		/// CalculateContainerBounds run with a large enough header overwrites whatever was set
		/// here.
		/// </summary>
		internal Rectangle ClExpand
		{
			get
			{
				return this._clExpand;
			}
			set
			{
				this._clExpand = value;
			}
		}
		/// <summary>
		/// Same as ClExpand but for the close button rectangle.
		/// </summary>
		internal Rectangle ClCollapse
		{
			get
			{
				return this._clCollapse;
			}
			set
			{
				this._clCollapse = value;
			}
		}
		/// <summary>
		/// Gets or sets a string containing data associated with this ExplorerBarGroup.
		/// </summary>
		[DefaultValue("")]
		[Description("A string that contains data to associate with the ExplorerBarGroup.")]
		public string TagString
		{
			get
			{
				return _tagString;
			}
			set
			{
				_tagString = value;
			}
		}
		/// <summary>
		/// Represents the index of this ExplorerBarGroup in the ExplorerBarCollection object, from the ExplorerBar control.
		/// </summary>
		[Browsable(false)]
		public int Index
		{	
			// Has no setter; the value comes from _groupIndex as it stands.
			get
			{
				return _groupIndex;
			}
		}
		/// <summary>
		/// Represents the key of this ExplorerBarGroup.
		/// </summary>
		[DefaultValue("")]
		[Description("A string that uniquely identifies this ExplorerBarGroup in a collection.")]
		public string Key
		{
			get
			{
				return _key;
			}
			// No uniqueness check or relayout happens here; the key also serves as the layout
			// Identifier.
			set
			{
				_key = value;
			}
		}
		/// <summary>
		/// Gets or sets the text alignment of the ExplorerBarGroup.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(Alignment.Near)]
		[Description("The alignment of the text in the ExplorerBarGroup.")]
		public Alignment TextAlignment
		{
			get
			{
				return _textAlignment;
			}
			set
			{
				// An undefined Alignment value throws InvalidEnumArgumentException before anything
				// is stored, then a real change refreshes items rather than recalculating bounds.
				if ( !Enum.IsDefined( typeof( Alignment),value))
					throw new InvalidEnumArgumentException();
					
				if ( _textAlignment!=value)
				{
					_textAlignment = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image alignment of the ExplorerBarGroup.
		/// </summary>
		[Description("The alignment of the image in the ExplorerBarGroup.")]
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
				// Same validation as TextAlignment: undefined values throw before the stored
				// alignment is compared or changed.
				if ( !Enum.IsDefined( typeof( Alignment),value))
					throw new InvalidEnumArgumentException();
				if ( _imageAlignment!=value)
				{
					_imageAlignment = value;
					this.UpdateItems();
				}

			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the ExplorerBarGroup is enabled.
		/// </summary>
		[Description("Indicates whether the ExplorerBarGroup is enabled.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				// The container control, if any, is enabled or disabled along with the group
				// before items are refreshed.
				if ( _enabled!=value)
				{
					_enabled = value;
					if ( _containerControl!=null)
						_containerControl.Enabled = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the ExplorerBarGroup is visble.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(true)]
		[Description("A value indicating whether the ExplorerBarGroup is visble.")]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				// The container control, if any, follows the group's visibility, and bounds are
				// then recalculated.
				if ( _visible!=value)
				{
					_visible = value;
					if ( _containerControl!=null)
						_containerControl.Visible = value;
					this.Update();
				}
			}
		}
		internal ItemState ItemState
		{
			get
			{
				return _itemState;
			}
			// Plain storage; assigning a state here triggers no repaint.
			set
			{
				_itemState = value;
			}
		}
		internal Rectangle EIHeaderBounds
		{
			get
			{
				return _headerBounds;
			}
			// Setting the header rectangle immediately recomputes the close and expand button
			// rectangles from it.
			set
			{
				_headerBounds = value;
				this.CalculateContainerBounds();
			}
		}
		/// <summary>
		/// Gets the bounds of the header section of this ExplorerBarGroup.
		/// </summary>
		[Browsable(false)]
		public Rectangle HeaderBounds
		{
			// Read-only public view of the same field that EIHeaderBounds writes.
			get
			{
				return _headerBounds;
			}
		}
		internal ButtonAlignment CloseButtonAlignmentInternal
		{
			// Resolves the stored close button alignment: Default becomes Right, and under
			// right-to-left Left and Right swap. Example: Default with RightToLeft.Yes gives
			// Right, then Left.
			get
			{
				ButtonAlignment bcb = this.CloseButtonAlignment;
				if ( bcb==ButtonAlignment.Default)
					bcb = ButtonAlignment.Right;

				// Only Left and Right are mirrored; any other alignment value passes through
				// unchanged.
				if (this.ExplorerBar != null && this.ExplorerBar.RightToLeft == RightToLeft.Yes)
				{
					if (bcb == ButtonAlignment.Right)
						return ButtonAlignment.Left;
					else if (bcb == ButtonAlignment.Left)
						return ButtonAlignment.Right;
				}
				return bcb;
			}
		}
		internal ButtonAlignment ExpandButtonAlignmentInternal
		{
			// Resolves the stored expand button alignment, then mirrors it under right-to-left the
			// same way as the close button. Example: Default under VS2010 gives Left, and with
			// RightToLeft.Yes that becomes Right.
			get
			{
				ButtonAlignment bcb = this.ExpandButtonAlignment;
				if ( bcb==ButtonAlignment.Default)
				{
					// For Default, the VS2005 and VS2010 styles put the expand button on the left;
					// every other style, and a group with no ExplorerBar, puts it on the right.
					if ( this.ExplorerBar!=null)
					{
						if (	this.ExplorerBar.VisualStyle == VisualStyle.VS2005 ||
								this.ExplorerBar.VisualStyle == VisualStyle.VS2010)
							bcb = ButtonAlignment.Left;
						else
							bcb = ButtonAlignment.Right;
					}
					else
						bcb = ButtonAlignment.Right;
				}
				if ( this.ExplorerBar!=null && this.ExplorerBar.RightToLeft == RightToLeft.Yes)
				{
					if ( bcb == ButtonAlignment.Right)
						return ButtonAlignment.Left;
					else if ( bcb == ButtonAlignment.Left)
						return ButtonAlignment.Right;
				}
				return bcb;
			}
		}		
		/// <summary>
		/// Computes the bounds of the buttons displayed in the header section.
		/// </summary>
		private void CalculateContainerBounds()
		{
			// Runs only when the header is taller than 0 and wider than ButtonSize + 8; otherwise
			// both button rectangles keep their previous values. With ButtonSize 18 the header
			// must be at least 27 pixels wide.
			if ( _headerBounds.Height>0 && _headerBounds.Width>ButtonSize + 8)
			{
				// Vertical offset that centres a button in the header: a 24-pixel header with
				// 18-pixel buttons gives (24 - 18) / 2 = 3, so buttons start 3 pixels below the
				// header top.
				int SMALL_INCREMENT = (_headerBounds.Height - ButtonSize) / 2;
				int left = 0;
				int left1 = 0;
				if ( ShowCloseButton)
				{
					// A right-aligned close button sits 6 pixels in from the header's right edge
					// and a left-aligned one 4 pixels in from its left edge.
					if ( this.CloseButtonAlignmentInternal == ButtonAlignment.Right)
					    left = _headerBounds.Right - ButtonSize - 6;
					else
						left = _headerBounds.Left + 4;

                    _clCollapse = new Rectangle(left, SMALL_INCREMENT + _headerBounds.Top, ButtonSize, ButtonSize);
					// The button is dropped when its right edge plus the 6-pixel margin passes the
					// header's right edge. A right-aligned button always lands exactly on that
					// limit and stays; a left-aligned one in a 27-pixel header at X 0 ends at 22,
					// and 22 + 6 = 28 > 27, so it is emptied.
					if ( _clCollapse.Right + 6  > _headerBounds.Right )
						_clCollapse = Rectangle.Empty;
				}
				else
					_clCollapse = Rectangle.Empty;

				if ( Expandable)
				{
					// A right-aligned expand button goes ButtonSize + 2 pixels left of a
					// right-aligned close button, or against the right edge when there is none on
					// that side.
					if ( this.ExpandButtonAlignmentInternal == ButtonAlignment.Right)
					{
						if ( ShowCloseButton && this.CloseButtonAlignmentInternal == ButtonAlignment.Right)
							left1 = left - ButtonSize - 2;
						else
							left1 = _headerBounds.Right - ButtonSize - 6;
					}
					else
					{
						// A left-aligned expand button goes ButtonSize + 2 pixels right of a
						// left-aligned close button, or 4 pixels from the left edge otherwise.
						// Example: header X 0, width 30, size 18, both left: close at 4 to 22,
						// expand at 24 to 42.
						if ( ShowCloseButton && this.CloseButtonAlignmentInternal == ButtonAlignment.Left)
							left1 = left + ButtonSize + 2;
						else
							left1 = _headerBounds.Left + 4;					
					}
	                _clExpand = new Rectangle(left1, SMALL_INCREMENT + _headerBounds.Top, ButtonSize, ButtonSize);
					// Same fit test as the close button: in the 30-pixel example the expand button
					// ends at 42, and 42 + 6 > 30, so it becomes Empty.
					if ( _clExpand.Right + 6 > _headerBounds.Right)
					{
						_clExpand = Rectangle.Empty;
						return;
					}
				}
				else
					_clExpand = Rectangle.Empty;
			}
		}		
		/// <summary>
		/// Gets or sets the alignment of the expand and close buttons of the group.
		/// </summary>
		[Obsolete("'ButtonAlignment' is obsolete: This property has been deprecated. Use the CloseButtonAlignment and ExpandButtonAlignment properties instead")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Indicates the default alignment of the expand and close buttons on the ExplorerBarGroup.")]
		public ButtonAlignment ButtonAlignment
		{
			get
			{
				return this._buttonAlignment;
			}
			// Changing this value recomputes the button rectangles and refreshes items whether or
			// not either button is shown.
			set
			{
				if ( this._buttonAlignment!=value)
				{
					this._buttonAlignment = value;
					this.CalculateContainerBounds();
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the button alignment of the close button of the ExplorerBarGroup.
		/// </summary>
		[Description("Indicates the default alignment of the close button on the ExplorerBarGroup.")]
		[Localizable(true)]
		[DefaultValue(ButtonAlignment.Default)]
		public ButtonAlignment CloseButtonAlignment
		{
			get
			{
				return this._closeButtonAlignment;
			}
			// While the close button is hidden the alignment is only stored; it takes effect the
			// next time CalculateContainerBounds runs.
			set
			{
				if ( this._closeButtonAlignment!=value)
				{
					this._closeButtonAlignment = value;
					if ( this.ShowCloseButton)
					{
						this.CalculateContainerBounds();
						this.UpdateItems();
					}

				}
			}
		}
		/// <summary>
		/// Gets or sets the button alignment of the expand button of the ExplorerBarGroup.
		/// </summary>
		[Description("Indicates the default alignment of the expand button on the ExplorerBarGroup.")]
		[Localizable(true)]
		[DefaultValue(ButtonAlignment.Default)]
		public ButtonAlignment ExpandButtonAlignment
		{
			get
			{
				return this._expandButtonAlignment;
			}
			// While the group is not expandable the alignment is only stored; it takes effect the
			// next time CalculateContainerBounds runs.
			set
			{
				if ( this._expandButtonAlignment!= value)
				{
					this._expandButtonAlignment = value;
					if ( this.Expandable)
					{
						this.CalculateContainerBounds();
						this.UpdateItems();
					}

				}
			}
		}
		/// <summary>
		/// Gets or sets the mouse cursor associated with this ExplorerBarGroup.
		/// </summary>
		[Description("The cursor that is displayed when the mouse pointer is over the group.")]
		[Localizable(true)]
		[DefaultValue(null)]
		public Cursor Cursor
		{
			get
			{
				return this._cursor;
			}
			// Stored only; nothing here applies the cursor to any control.
			set
			{
				this._cursor = value;

			}
		}
		/// <summary>
		/// Gets or sets a value indicating wheter the expand button is visible.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the expand button is displayed on the group.")]
		public bool Expandable
		{
			get
			{
				return this._expandable;
			}
			// The header rectangle is cleared before the recalculation, so HeaderBounds reads
			// Empty until EIHeaderBounds is assigned again and the buttons are placed afresh.
			set
			{
				if ( this._expandable!=value)
				{
					this._expandable = value;
					this._headerBounds = Rectangle.Empty;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image list index value of the image displayed when the ExplorerBarGroup is collapsed.
		/// </summary>
		[Description("Represents the image list index value of the image displayed instead of the default collapsed button image.")]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor),typeof(UITypeEditor))]
		[DefaultValue(-1)]
		public int CollapsedButtonImageIndex
		{
			get
			{
				return this._collapsedButtonImageIndex;
			}
			// Choosing an index clears the key, so the two never both select a collapsed button
			// image through these setters.
			set
			{
				if ( this._collapsedButtonImageIndex!=value)
				{
					this._collapsedButtonImageIndex = value;
					this._collapsedButtonImageKey = "";
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image list key value of the image displayed when the ExplorerBarGroup is collapsed.
		/// </summary>
		[DefaultValue("")]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor),typeof(UITypeEditor))]
		[Description("The key accessor for the image in the ImageList displayed instead of the default collapsed button image.")]
		public string CollapsedButtonImageKey
		{
			get
			{
				return _collapsedButtonImageKey;
			}
			// Null is stored as "" so that Serialize can read the key's Length; choosing a key
			// clears the index.
			set
			{
				if (value == null)
					value = "";
					
				if ( this._collapsedButtonImageKey!=value)
				{
					this._collapsedButtonImageKey = value;
					this._collapsedButtonImageIndex = -1;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image list index value of the image displayed when the ExplorerBarGroup is expanded.
		/// </summary>
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
		[Description("Represents the image list index value of the image displayed instead of the default expand button image.")]
		[DefaultValue(-1)]
		public int ExpandButtonImageIndex
		{
			get
			{
				return this._expandButtonImageIndex;
			}
			// Choosing an index clears the key; the change refreshes items rather than
			// recalculating bounds.
			set
			{
				if ( this._expandButtonImageIndex!=value)
				{
					this._expandButtonImageIndex = value;
					this._expandButtonImageKey = "";
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image list key value of the image displayed when the ExplorerBarGroup is expanded.
		/// </summary>
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
		[Description("Represents the key accessor for the image in the ImageList displayed instead of the default expand button image.")]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor),typeof(UITypeEditor))]
		[DefaultValue("")]
		public string ExpandButtonImageKey
		{
			get
			{
				return this._expandButtonImageKey;
			}
			// Null becomes ""; choosing a key resets the index to -1.
			set
			{
				if (value == null)
					value = "";

				if ( this._expandButtonImageKey!=value)
				{
					this._expandButtonImageKey = value;
					this._expandButtonImageIndex = -1;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the close button is displayed on the group.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the close button is displayed on the group.")]
		public bool ShowCloseButton
		{
			get
			{
				return this._showCloseButton;
			}
			// As with Expandable, the header rectangle is cleared before the recalculation so the
			// buttons are placed again when new header bounds arrive.
			set
			{
				if ( this._showCloseButton!=value)
				{
					this._showCloseButton = value;
					this._headerBounds = Rectangle.Empty;
					this.Update();
				}
			}
		}
		internal bool CloseExplorerBarButtonPushed
		{
			get
			{
				return this._collapseExplorerBarButtonPushed;
			}
			// Only an actual change repaints, and only the header rectangle of the bar is
			// invalidated.
			set
			{
				if ( this._collapseExplorerBarButtonPushed!=value)
				{
					this._collapseExplorerBarButtonPushed = value;
					if ( this.ExplorerBar!=null)
						this.ExplorerBar.Invalidate(this._headerBounds);
				}
			}
		}
		internal bool ExpandButtonPushed
		{
			get
			{
				return this._expandButtonPushed;
			}
			// Same pattern as the close button flag: a change invalidates just the header area
			// when the group is attached to a bar.
			set
			{
				if ( this._expandButtonPushed!=value)
				{
					this._expandButtonPushed = value;
					if ( this.ExplorerBar!=null)
						this.ExplorerBar.Invalidate(this._headerBounds);
				}
			}
		}
		/// <summary>
		/// Shallow copy via MemberwiseClone: every field is copied, then the copy gets its own
		/// empty item collection, so items are not carried over. It is detached from any
		/// collection, so Update, UpdateItems and ExplorerBar do nothing on it until it is added
		/// somewhere. Reference fields not replaced here, such as the state styles, watermark,
		/// images and container control, are shared with the original.
		/// </summary>
		internal ExplorerBarGroup Copy()
		{
			ExplorerBarGroup g =(ExplorerBarGroup) this.MemberwiseClone();
			g._items = new ExplorerBarItemCollection(g);
			g.explorerBarGroupCollection = null;
			g._containerControl = this._containerControl;
			return g;
		}        
		internal int ButtonSize
		{
			// Button edge length in pixels by visual style: 13 for VS2005 and VS2010, 15 for
			// Office2003, 18 for any other style and for a group with no ExplorerBar.
			get
			{
				if ( this.ExplorerBar!=null)
				{                
					switch (this.ExplorerBar.VisualStyle)
					{
						case VisualStyle.VS2005:
						case VisualStyle.VS2010:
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
		internal Rectangle ClientBounds
		{
			get
			{
				return this._newClientBounds;
			}
			// The raw value is always stored; the container control, if any, is sized from a copy
			// that may be adjusted.
			set
			{
				this._newClientBounds = value;
				if ( this._containerControl!=null)
				{
					Rectangle r = value;
					// When the bar reports this group as a full window selector, the control is
					// inset: (10, 20, 100, 50) becomes (11, 20, 98, 49).
					if ( this.ExplorerBar!=null && this.ExplorerBar.IsFullWindowSelector(this))
					{
						r.X +=1;
						r.Height -=1;
						r.Width -= 2;
					}
					// The emptiness test is on the incoming value, so an Empty rectangle leaves
					// the control's bounds unchanged.
					if (!value.IsEmpty)
						this._containerControl.Bounds = r;
				}
			}
		}
		/// <summary>
		/// The collection of items contained in this ExplorerBarGroup.
		/// </summary>
		[Browsable(false)]
		[Description("A collection containing all the items in this group.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarItemCollection Items
		{
			// The same collection object is returned until Copy or Deserialize replaces it.
			get
			{
				return this._items;
			}
		}
		/// <summary>
		/// Gets or sets the image displayed in the left portion of the ExplorerBarGroup caption.
		/// </summary>
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageEditor),typeof(UITypeEditor))]
		[Localizable(true)]
		[DefaultValue(null)]
		[Description("The image displayed on the ExplorerBarGroup.")]
		public Image Image
		{
			get
			{
				return this._image;
			}
			// Reference comparison: assigning a different Image object recalculates bounds even if
			// it shows the same picture.
			set
			{
				if ( this._image!=value)
				{
					this._image = value;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the index image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup to display when the user places the mouse over its client bounds.
		/// </summary>
		[DefaultValue(-1)]
		[Description("The index value of the image displayed by the ExplorerBarGroup when the mouse moves over it.")]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor),typeof(UITypeEditor))]
		public int FocusImageIndex
		{
			get
			{
				return this._focusImageIndex;
			}
			// Choosing an index clears the key; unlike the button images, this change recalculates
			// bounds.
			set
			{
				if ( this._focusImageIndex!=value)
				{
					this._focusImageIndex = value;
					this._focusImageKey = "";
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the key accessor for the image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup to display when the user places the mouse over its client bounds.
		/// </summary>
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
		[DefaultValue("")]
		[Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when the mouse moves over it.")]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor),typeof(UITypeEditor))]
		public string FocusImageKey
		{
			get
			{
				return this._focusImageKey;
			}
			// Null becomes "" so Serialize can read the key's Length; choosing a key resets the
			// index to -1.
			set
			{
				if (value == null)
					value = "";
					
				if ( this._focusImageKey!=value)
				{
					this._focusImageKey = value;
					this._focusImageIndex = -1;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the index image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup to display when it's disabled.
		/// </summary>
		[Description("The index value of the image displayed by the ExplorerBarGroup when it is disabled.")]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor),typeof(UITypeEditor))]
		[DefaultValue(-1)]
		public int DisabledImageIndex
		{
			get
			{
				return this._disabledImageIndex;
			}
			// Choosing an index clears the matching key and recalculates bounds.
			set
			{
				if ( this._disabledImageIndex!=value)
				{
					this._disabledImageIndex = value;
					this._disabledImageKey = "";
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the key accessor for the image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup to display when it's disabled.
		/// </summary>
		[DefaultValue("")]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor),typeof(UITypeEditor))]
		[Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup when it is disabled.")]
		public string DisabledImageKey
		{
			get
			{
				return this._disabledImageKey;
			}
			// Null becomes ""; choosing a key resets the index to -1 and recalculates bounds.
			set
			{
				if (value == null)
					value = "";
					
				if ( this._disabledImageKey!=value)
				{
					this._disabledImageKey = value;
					this._disabledImageIndex = -1;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the index image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup.
		/// </summary>
		[DefaultValue(-1)]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexConverter))]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageIndexEditor),typeof(UITypeEditor))]
		[Description("The index value of the image displayed by the ExplorerBarGroup.")]
		public int ImageIndex
		{
			get
			{
				return this._imageIndex;
			}
			// Choosing an index clears the key and recalculates bounds, since the caption image
			// can change the header layout.
			set
			{
				if ( this._imageIndex!=value)
				{
					this._imageIndex = value;
					this._imageKey = "";
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets the key accessor for the image in the ExplorerBarGroup ImageList associated with this ExplorerBarGroup.
		/// </summary>
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyEditor),typeof(UITypeEditor))]
		[TypeConverter(typeof(Janus.Windows.ExplorerBar.Design.ImageKeyConverter))]
		[DefaultValue("")]
		[Description("The key accessor for the image in the ImageList displayed by the ExplorerBarGroup.")]
		public string ImageKey
		{
			get
			{
				return this._imageKey;
			}
			// Null becomes ""; choosing a key resets the index to -1.
			set
			{
				if (value == null)
					value = "";
					
				if ( this._imageKey!=value)
				{
					this._imageKey = value;
					this._imageIndex = -1;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether a border is drawn around the ExplorerBarGroup.
		/// </summary>
		[DefaultValue(TriState.Empty)]
		[Description("Indicates whether a border is drawn around the group.")]
		public TriState ShowGroupBorder
		{
			get
			{
				return this._showGroupBorder;
			}
			// A change recalculates bounds; Empty is the declared default.
			set
			{
				if ( this._showGroupBorder!=value)
				{
					this._showGroupBorder =value;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets the ExplorerBarImage object used to draw the Watermark image in this ExplorerBarGroup.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("Indicates how to draw a watermark image in the background.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarWatermarkImage WatermarkImage
		{
			// Created on first read, so reading this property from a designer or from
			// ResetWatermarkImage allocates the watermark object.
			get
			{
				if ( this.watermark == null)
					this.watermark = new ExplorerBarWatermarkImage( this);
				return this.watermark;
			}
		}
		/// <summary>
		/// A watermark that was never created has nothing to save; otherwise the watermark decides
		/// for itself.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeWatermarkImage() 
		{
			if ( this.watermark==null)
				return false;
			return this.watermark.ShouldSerialize();
		}
		/// <summary>
		/// Goes through the getter, so it creates the watermark first if none exists and then
		/// resets it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetWatermarkImage()
		{
			this.WatermarkImage.Reset();
		}
		/// <summary>
		/// Gets or sets the text displayed in the ExplorerBarGroup caption.
		/// </summary>
		[Localizable(true)]
		[DefaultValue("")]
		[Description("The text displayed on the ExplorerBarGroup.")]
		public string Text
		{
			get
			{
				return this._text;
			}
			// A caption change refreshes items rather than recalculating bounds.
			set
			{
				if ( this._text!=value)
				{
					this._text = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the text that appears as a ToolTip for the ExplorerBarGroup.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[Description("The text that appears as a ToolTip for the ExplorerBarGroup.")]
		public string ToolTipText
		{
			get
			{
				return this._toolTipText;
			}
			// Stored only; no repaint or relayout follows.
			set 
			{
				if ( _toolTipText!=value)
				{
					this._toolTipText = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the ExplorerBarGroup should be displayed as a special group.
		/// </summary>
		[Description("Indicates whether the group should be displayed as a special group.")]
		[DefaultValue(false)]
		public bool SpecialGroup
		{
			get
			{
				return this._specialGroup;
			}
			// A change refreshes items; no bounds are recalculated here.
			set
			{
				if ( this._specialGroup!=value)
				{
					this._specialGroup = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the background image displayed on the ExplorerBarGroup.
		/// </summary>
		[DefaultValue(null)]
		[Description("The background image displayed in the background of the group.")]
		[Editor(typeof(Janus.Windows.ExplorerBar.Design.ImageEditor),typeof(UITypeEditor))]
		public Image BackgroundImage
		{
			get
			{
				return this._backImage;
			}
			// Reference comparison on the image, then an item refresh on change.
			set
			{
				if ( this._backImage!=value)
				{
					this._backImage = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Indicates how the background image is draw in the ExplorerBar.
		/// </summary>
		[DefaultValue(ImageDrawMode.Stretched)]
		[Description("Specifies how the background image is draw in the ExplorerBar.")]
		public ImageDrawMode BackgroundImageDrawMode
		{
			get
			{
				return this._imageDrawMode;
			}
			// Stored and followed by an item refresh on change.
			set
			{
				if ( this._imageDrawMode!=value)
				{
					this._imageDrawMode = value;
					this.UpdateItems();
				}
			}
		}
		/// <summary>
		/// Returns an ExplorerBar control to which the ExplorerBarGroup is associated.
		/// </summary>
		[Browsable(false)]
		public ExplorerBar ExplorerBar
		{
			// Null whenever the group has no collection, which makes every bar-dependent getter
			// here fall back to its default.
			get
			{
				if ( this.explorerBarGroupCollection!=null)
					return this.explorerBarGroupCollection.ExplorerBar;
				return null;
			}
		}
		/// <summary>
		/// Represents the ExplorerBarFormatStyle used to draw this ExplorerBarGroup in the ExplorerBar control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("'FormatStyle' is obsolete: This property has been deprecated. Use the StateStyles.FormatStyle property instead")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Description("The ExplorerBarFormatStyle used to draw this ExplorerBarGroup in the ExplorerBar control.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]public ExplorerBarFormatStyle FormatStyle
		{
			// Created on first read with this group as its parent; ResetFormatStyle clears it so
			// the next read builds a new one.
			get
			{
				if ( this.formatStyle == null)
					this.formatStyle = new ExplorerBarFormatStyle( this);
				return this.formatStyle;
			}
		}
		/// <summary>
		/// The old style's Parent is cleared before the field is dropped, so that object no longer
		/// points back at this group.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public void ResetFormatStyle()
		{
			if ( this.formatStyle!=null)
				this.formatStyle.Parent = null;
			this.formatStyle  = null;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the ExplorerBarGroup is expanded.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the ExplorerBarGroup is expanded.")]
		public bool Expanded
		{
			get
			{
				return this._expanded;
			}
			// Inside a collection the change is handed to ExpandGroup with this group, and the
			// requested value is neither passed on nor stored here; outside a collection the field
			// is set directly.
			set
			{
				if ( this._expanded!=value)
				{
					if ( this.explorerBarGroupCollection!=null)
						this.explorerBarGroupCollection.ExpandGroup( this);
					else
						this._expanded = value;
				}
			}
		}
		/// <summary>
		/// Writes the flag directly, with no call into the collection and no relayout.
		/// </summary>
		internal void ExpandInternal(bool val )
		{
			this._expanded = val;
		}
		/// <summary>
		/// A format style that was never created is never serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public bool ShouldSerializeFormatStyle() 
		{
			if ( this.formatStyle==null)
				return false;
			return this.formatStyle.ShouldSerialize();
		}
		/// <summary>
		/// Gets or sets a value indicating wheter the header section of the ExplorerBar is visible or not.
		/// </summary>
		[Description("Indicates whether the header section is displayed in the ExplorerBar control.")]
		[DefaultValue(true)]
		public bool ShowGroupCaption
		{
			get
			{
				return this._showGroupCaption;
			}
			// A change recalculates bounds.
			set
			{
				if ( this._showGroupCaption!=value)
				{
					this._showGroupCaption = value;
					this.Update();
				}
			}
		}
		/// <summary>
		/// Gets the collection of states styles and its associated format styles used to draw the items whitin this group according to the different states.
		/// </summary>
		[Description("Represents the object that holds the format styles used to draw the items whitin this group in their different states.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExplorerBarStateStyles ItemsStateStyles
		{
			// Created once in the constructor and never replaced; Deserialize resets and refills
			// this same object.
			get
			{
				return itemsStateStyles;
			}
		}
		/// <summary>
		/// Gets the collection of state styles and its associated format styles used to draw this header in its different states.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object that holds the format styles used to draw the header in its different states.")]
		public ExplorerBarStateStyles StateStyles
		{
			// Created once in the constructor and never replaced; Deserialize resets and refills
			// it in place.
			get
			{
				return stateStyles;
			}
		}
		/// <summary>
		/// Represents the ExplorerBarFormatStyle used to draw the ExplorerBarItem objects whitin this ExplorerBarGroup.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Obsolete("'ItemsFormatStyle' is obsolete: This property has been deprecated. Use the ItemsStateStyles.FormatStyle property instead")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("The ExplorerBarFormatStyle used to draw the ExplorerBarItem objects whitin this group.")]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ExplorerBarFormatStyle ItemsFormatStyle
		{
			// Lazy like FormatStyle; the constructor's first read creates it, so it exists before
			// the state styles are built.
			get
			{
				if ( itemsFormatStyle == null)
					itemsFormatStyle = new ExplorerBarFormatStyle( this);
				return itemsFormatStyle;
			}
		}
		/// <summary>
		/// Detaches the old style from this group and clears the field; a later read creates a
		/// fresh one.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public void ResetItemsFormatStyle()
		{
			if ( itemsFormatStyle!=null)
				itemsFormatStyle.Parent = null;
			itemsFormatStyle  = null;
		}
		/// <summary>
		/// False when the style was never created; otherwise the style decides.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]public bool ShouldSerializeItemsFormatStyle() 
		{
			if ( itemsFormatStyle==null)
				return false;
			return itemsFormatStyle.ShouldSerialize();
		}
		/// <summary>
		/// The style is reset before reading, so any property absent from the layout ends at its
		/// default rather than keeping an older value.
		/// </summary>
		private void ReadFormatStyle(JanusLayoutReader reader, string key, ExplorerBarFormatStyle style)
		{
			style.Reset();
			reader.DeserializeObject(key, style);
		}
		#region IJanusXmlLayoutsSupport Members

		/// <summary>
		/// The group's Key identifies it in saved layouts, so two groups with the same key share
		/// one identifier.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return this._key;
			}
		}

		/// <summary>
		/// A group is stored as a single object, not as a collection, which is why it has no
		/// element name.
		/// </summary>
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
		/// Each value is read with the same default that Serialize uses to skip it, so an omitted
		/// entry restores that default. Almost every value goes straight into its field, so no
		/// Update or UpdateItems runs per property.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this._showCloseButton = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowCloseButton", typeof(bool), false);
            this._backImage = (Image)JanusLayoutReader.GetPropertyValue(info, "BackgroundImage", typeof(Image), null);
			this._imageDrawMode = (ImageDrawMode)JanusLayoutReader.GetPropertyValue(info, "BackgroundImageDrawMode", typeof(ImageDrawMode), ImageDrawMode.Stretched);
			this._columnSpan = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnSpan", typeof(int), 1);
			// Container is the one value set through its property, so a real change still calls
			// the collection's SetContainerStyle when the group has one.
			this.Container = (bool)JanusLayoutReader.GetPropertyValue(info, "Container", typeof(bool), false);
			this._containerControlHeight = (int)JanusLayoutReader.GetPropertyValue(info, "ContainerHeight", typeof(int), -1);
			this._collapsedButtonImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "CollapsedButtonImageKey", typeof(string), "");
			this._collapsedButtonImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "CollapsedButtonImageIndex", typeof(int), -1);
			this._expandButtonImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ExpandButtonImageKey", typeof(string), "");
			this._expandButtonImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ExpandButtonImageIndex", typeof(int), -1);
			this._cursor = (Cursor)JanusLayoutReader.GetPropertyValue(info, "Cursor", typeof(Cursor), null);
			this._disabledImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "DisabledImageIndex", typeof(int), -1);
			this._disabledImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "DisabledImageKey", typeof(string), "");
			this._enabled = (bool)JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);
			this._expandable = (bool)JanusLayoutReader.GetPropertyValue(info, "Expandable", typeof(bool), true);
			this._buttonAlignment = (ButtonAlignment)JanusLayoutReader.GetPropertyValue(info, "ButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
			this._expandButtonAlignment = (ButtonAlignment)JanusLayoutReader.GetPropertyValue(info, "ExpandButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
			this._closeButtonAlignment = (ButtonAlignment)JanusLayoutReader.GetPropertyValue(info, "CloseButtonAlignment", typeof(ButtonAlignment), ButtonAlignment.Default);
			// The expanded flag is written directly, so ExpandGroup on the collection is not
			// called during loading.
			this._expanded = (bool)JanusLayoutReader.GetPropertyValue(info, "Expanded", typeof(bool), true);
            // Both state style objects are reset before their entries are read, so styles missing
            // from the layout return to defaults.
            this.itemsStateStyles.Reset();
			this.stateStyles.Reset();
			info.DeserializeObject("ItemsStateStyles", this.itemsStateStyles);
			info.DeserializeObject("StateStyles", this.stateStyles);            
            // Entries saved under the older FormatStyle and ItemsFormatStyle names are read after
            // the state styles and go into their FormatStyle objects, so when present they replace
            // what the state style entries set.
            PropertyValue p = info["FormatStyle"];
            if (p != null)
                p.DeserializeObject(this.stateStyles.FormatStyle);
            p = info["ItemsFormatStyle"];
            if (p != null)
                p.DeserializeObject(this.ItemsStateStyles.FormatStyle);
			this._focusImageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "FocusImageIndex", typeof(int), -1);
			this._focusImageKey = (string)JanusLayoutReader.GetPropertyValue(info, "FocusImageKey", typeof(string), "");
			this._headerHeight = (int)JanusLayoutReader.GetPropertyValue(info, "HeaderHeight", typeof(int), -1);
			this._icon = (Icon)JanusLayoutReader.GetPropertyValue(info, "Icon", typeof(Icon), null);
			this._image = (Image)JanusLayoutReader.GetPropertyValue(info, "Image", typeof(Image), null);
			this._imageAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "ImageAlignment", typeof(Alignment), Alignment.Near);
			this._imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
			this._imageKey = (string)JanusLayoutReader.GetPropertyValue(info, "ImageKey", typeof(string), "");
            PropertyValue items = info["Items"];
			// A new empty collection replaces the old one before loading, so items existing before
			// Deserialize are dropped even when the layout has no Items entry.
			this._items = new ExplorerBarItemCollection(this);
            if (items != null)
                items.DeserializeObject(this._items);
			this._key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), "");
			this._showGroupCaption = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowGroupCaption", typeof(bool), true);
			this._specialGroup = (bool)JanusLayoutReader.GetPropertyValue(info, "SpecialGroup", typeof(bool), false);
            string objValue = (string)JanusLayoutReader.GetPropertyValue(info, "Tag", typeof(string), null);
			if ( objValue!=null)
			{
                // With a saved TagType, the tag text is converted to that type; if the type lookup
                // or conversion throws, the raw string is kept. Without TagType the tag stays a
                // string, and without Tag it becomes null.
                string st = (string)JanusLayoutReader.GetPropertyValue(info, "TagType", typeof(string), null);
				if ( st!=null)
				{
					try
					{
						Type t = Type.GetType( st);
						this._tag = PropertyValue.ConvertValue( objValue, t);
					}
					catch{this._tag = objValue;}
				}
				else
					this._tag = objValue;
			}	
			else
				this._tag = null;

			// The remaining caption and visibility values are also written directly, so none of
			// them triggers a relayout.
			this._tagString = (string)JanusLayoutReader.GetPropertyValue(info, "TagString", typeof(string), "");
			this._text = (string)JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), "");
			this._textAlignment = (Alignment)JanusLayoutReader.GetPropertyValue(info, "TextAlignment", typeof(Alignment), Alignment.Near);
			this._toolTipText = (string)JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), "");
			this._visible = (bool)JanusLayoutReader.GetPropertyValue(info, "Visible", typeof(bool), true);
		}

		/// <summary>
		/// Each value is written only when it differs from the default that Deserialize falls back
		/// to, so a group left at defaults produces an almost empty entry.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if ( this._showCloseButton!=false)
				info.AddValue("ShowCloseButton", this._showCloseButton);
			if ( this._backImage!=null)
				info.AddValue("BackgroundImage", this._backImage);
			if ( this._imageDrawMode!=ImageDrawMode.Stretched)
				info.AddValue("BackgroundImageDrawMode", this._imageDrawMode);
			if ( this._columnSpan!=1)
				info.AddValue("ColumnSpan", this._columnSpan);
			if ( this._container!=false)
				info.AddValue("Container", this._container);
			if ( this._containerControlHeight!=-1)
				info.AddValue("ContainerHeight", this._containerControlHeight);
			if ( this._cursor!=null)
				info.AddValue("Cursor", this._cursor);
			if ( this._disabledImageIndex!=-1)
				info.AddValue("DisabledImageIndex", this._disabledImageIndex);
			// Reading Length requires a non-null key; the key setters turn null into "" for that
			// reason.
			if ( this._disabledImageKey.Length>0)
				info.AddValue("DisabledImageKey", this._disabledImageKey);
			if ( this._enabled!=true)
				info.AddValue("Enabled", this._enabled);
			if ( this._expandable!=true)
				info.AddValue("Expandable", this._expandable);
			if ( this._buttonAlignment!=ButtonAlignment.Default)
				info.AddValue("ButtonAlignment", this._buttonAlignment);
			if ( this._expandButtonAlignment!=ButtonAlignment.Default)
				info.AddValue("ExpandButtonAlignment", this._expandButtonAlignment);
			if ( this._closeButtonAlignment!=ButtonAlignment.Default)
				info.AddValue("CloseButtonAlignment", this._closeButtonAlignment);
			if ( this._collapsedButtonImageIndex!=-1)
				info.AddValue("CollapsedButtonImageIndex", this._collapsedButtonImageIndex);
			if ( this._collapsedButtonImageKey.Length>0)
				info.AddValue("CollapsedButtonImageKey", this._collapsedButtonImageKey);
			if ( this._expandButtonImageIndex!=-1)
				info.AddValue("ExpandButtonImageIndex", this._expandButtonImageIndex);
			if ( this._expandButtonImageKey.Length>0)
				info.AddValue("ExpandButtonImageKey", this._expandButtonImageKey);
			if ( this._expanded!=true)
				info.AddValue("Expanded", this._expanded);
			if ( this._focusImageIndex!=-1)
				info.AddValue("FocusImageIndex", this._focusImageIndex);
			if ( this._focusImageKey.Length>0)
				info.AddValue("FocusImageKey", this._focusImageKey);
			if ( this._headerHeight!=-1)
				info.AddValue("HeaderHeight", this._headerHeight);
			if ( this._icon!=null)
				info.AddValue("Icon", this._icon);
			if ( this._image!=null)
				info.AddValue("Image", this._image);
			if ( this._imageAlignment!=Alignment.Near)
				info.AddValue("ImageAlignment", this._imageAlignment);
			if ( this._imageIndex!=-1)
				info.AddValue("ImageIndex", this._imageIndex);
			if ( this._imageKey.Length>0)
				info.AddValue("ImageKey", this._imageKey);
			// Items are written only when the group has at least one; Deserialize then starts from
			// an empty collection.
			if ( this._items.Count>0)
				info.AddValue("Items", this._items);
			// Each state style object decides for itself whether it holds anything worth saving.
			if ( this.itemsStateStyles.ShouldSerialize())
				info.AddValue("ItemsStateStyles", this.itemsStateStyles);
			if ( this.stateStyles.ShouldSerialize())
				info.AddValue("StateStyles", this.stateStyles);
			if ( this._key!="")
				info.AddValue("Key", this._key);
			if ( this._showGroupCaption!=true)
				info.AddValue("ShowGroupCaption", this._showGroupCaption);
			if ( this._specialGroup!=false)
				info.AddValue("SpecialGroup", this._specialGroup);
			// For a tag whose type is not string, TagType records the type's full name, which
			// Deserialize hands to Type.GetType to convert the saved text back.
			if ( this._tag!=null)
			{
				if ( this._tag.GetType()!=typeof(string))
					info.AddValue("TagType", this._tag.GetType().FullName);
				// Enum tags are written as the enum value itself under Tag.
				if ( this._tag.GetType().IsEnum)
				{
					object i = Convert.ChangeType(this._tag, Enum.GetUnderlyingType(this._tag.GetType()));
					info.AddValue("Tag", this._tag);
				}
				else
				{
					if ( this._tag.GetType()!=typeof(string))
						info.AddValue("TagType", this._tag.GetType().FullName);
					info.AddValue("Tag", this._tag);
				}
			}
			// Empty strings are the defaults for these text values, so they are skipped.
			if ( this._tagString!="")
				info.AddValue("TagString", this._tagString);
			if ( this._text!="")
				info.AddValue("Text", this._text);
			if ( this._textAlignment !=Alignment.Near)
				info.AddValue("TextAlignment", this._textAlignment);
			if ( this._toolTipText!="")
				info.AddValue("ToolTipText", this._toolTipText);
			if ( this._visible!=true)
				info.AddValue("Visible", this._visible);
			
		}
		#endregion
	}
}
