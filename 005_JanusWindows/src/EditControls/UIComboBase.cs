using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;
using BorderStyle = Janus.Windows.UI.BorderStyle;
using VisualStyle = Janus.Windows.UI.VisualStyle;

namespace Janus.Windows.EditControls
{
	/// <summary>
	/// Base class for controls that contains multiple data Items.
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[ToolboxItem(false)]
	public partial class UIComboBase :
		Control,
		IJanusDropHostControl,
		IControlAppearanceOwner,
		IFormatStyleOwner,
		ITextBoxOwner,
		IRibbonEditControl
	{
		#region Private Members

		internal TextBox textBox;
		internal DropDownList dropTreeListControl;
		ContextMenu _contextMenu;
		private UIBarsLicenseProvider.BarsLicense _runtimeLicenser;
		private Pen _oneFlatBorderPen;
		private ComboButtonState _buttonState;
		private StringFormat _stringFormat;
		private bool isMoving;
		private bool isExecutingText;
		private Form topForm;
		private bool _droppedDown;
		private EventHandler AcceptChanged;
		internal Image image;
		private EventHandler ChangeEvent;
		private int topPadding;
		private int leftPadding;
		private int bottomPadding;
		private int rightPadding;
		private ImageList _imageList;
		private UIControlAppearance controlAppearance;
		private Rectangle textBoxClientRectangle = Rectangle.Empty;
		private Rectangle imageClientRectangle = Rectangle.Empty;
		private Rectangle imageButtonRectangle = Rectangle.Empty;
		private bool _useDefaultMenu = true;
		internal JanusDropListControl listControlDropList = null;
		private Font dropDownFont = null;
		bool _readOnly = false;
		private Color flatBorderColor1 = SystemColors.ControlDark;
		private bool _using3D = true;
		private int _indentWidth = 20;
		private bool _autoSize = true;
		private bool _useThemes = true;
		private VisualStyle _visualStyle = VisualStyle.Standard;
		private bool actAsRibbonEditControl;
		private OfficeColorScheme officeColorScheme;
		private Color officeCustomColor;
		private BorderStyle _borderStyle = BorderStyle.SunkenLight3D;
		private HoverMode _hoverMode = HoverMode.None;
		private UIStateStyles _stateStyles = null;
		ThemedWindow themedWindow = null;
		bool isHot = false;
		private EditStyle style = EditStyle.Combo;
		private ComboStyle _comboStyle = ComboStyle.Combo;
		private bool isMultiline = false;
		private ImageHorizontalAlignment _imageHAlign = ImageHorizontalAlignment.BeforeText;
		private ImageVerticalAlignment _imageVAlign = ImageVerticalAlignment.Center;
		private TextAlignment _textAlignment = TextAlignment.Near;
		private CharacterCasing _characterCasing = CharacterCasing.Normal;
		private bool _allowDrop = false;
		private bool isInvalidateFormatStyle = true;
		private int textBoxCount = 0;
		private bool _hasImage = true;
		private bool _hasText = true;
		private int iImageIndex = -1;
		private string imageKey = "";
		private bool useCustomBindings = true;
		private UIFormatStyle formatStyleItems = null;
		private UIFormatStyle formatStyle = null;
		private bool _includeLiterals = true;
		private int _maxDropDownItems = 8;
		private int _maxDropDownWidth = -1;
		private Janus.Windows.UI.DropDownAnimation _dropDownAnimation = Janus.Windows.UI.DropDownAnimation.None;
		private char _textBoxCharacter = '\0';

		private static readonly object uiLockContext = new object();
		private static readonly object EventReadOnlyChanged = new object();
		private static readonly object EventClosed = new object();
		private static readonly object EventDroppingDown = new object();
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a new instance of UICombobase.
		/// </summary>
		public UIComboBase()
		{
			// License validation runs only when the control is created from another assembly.
			// Instances built by this assembly itself skip it.
			if (Assembly.GetCallingAssembly() != GetType().Assembly)
				validateLicense();
            
			initialize();
			createTextBox();
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            
			// The drop-down controls are created after the text box and before anything reads
			// them. The VisualStyle setter and OnSystemColorsChanged dereference
			// listControlDropList without a null check.
			dropTreeListControl = new DropDownList();
			dropTreeListControl.IndentWidth = _indentWidth;
			listControlDropList = new JanusDropListControl();
			listControlDropList.VisualStyle = _visualStyle;

			calculateRectangles(null);
		}
		#endregion

		#region ITextBoxOwner Members

		TextBox Janus.Windows.Common.ITextBoxOwner.TextBoxControl
		{
			get { return this.textBox; }
		}

		internal bool _processTabKey = true;

		bool Janus.Windows.Common.ITextBoxOwner.UseDefaultMenu
		{
			get { return _useDefaultMenu; }
			set
			{
				if (value != _useDefaultMenu)
				{
					_useDefaultMenu = value;
					if (textBox != null)
					{
						// The default menu is removed only if the text box still shows this
						// control's own menu. Otherwise the own menu is assigned.
						if (!_useDefaultMenu && textBox.ContextMenu == OwnContextMenu)
							textBox.ContextMenu = null;
						else
							textBox.ContextMenu = this.OwnContextMenu;
					}
				}
			}
		}

		/// <summary>
		/// Returns (after lazy initializing) the context menu of the text box.
		/// </summary>
		internal ContextMenu OwnContextMenu
		{
			get
			{
				if (_contextMenu == null)
					_contextMenu = new ContextMenu();
				return _contextMenu;
			}
		}

		#endregion

		#region License Support

		/// <summary>
		/// Gets the licenser.
		/// </summary>
		internal UIBarsLicenseProvider.BarsLicense GetLicenser()
		{
			return _runtimeLicenser.GetLicenser();
		}

		internal void validateLicense()
		{
			if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// The lock on the LicenseManager type serialises the context swap below, so two
				// controls validating at once cannot observe each other's temporary context.
				lock (typeof(LicenseManager))
				{
					// The caller's context is saved so the finally block can restore it even if
					// Validate throws.
					LicenseContext currentContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new JNSDD();
						// Locking the context with uiLockContext stops other code from replacing
						// it while Validate runs. The same key must be passed to UnlockContext.
						LicenseManager.LockContext(uiLockContext);
						_runtimeLicenser = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UIComboBase), this);
					}
					finally
					{
						LicenseManager.UnlockContext(uiLockContext);
						LicenseManager.CurrentContext = currentContext;
					}
				}
			}
			else
				_runtimeLicenser = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UIComboBase), this);

		}

		#endregion

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_oneFlatBorderPen != null)
				{
					_oneFlatBorderPen.Dispose();
					_oneFlatBorderPen = null;
				}
				if (_stringFormat != null)
				{
					_stringFormat.Dispose();
					_stringFormat = null;
				}
				if (_contextMenu != null)
				{
					if (textBox != null && textBox.ContextMenu == _contextMenu)
						textBox.ContextMenu = null;
					_contextMenu.Dispose();
					_contextMenu = null;
				}
				if (dropTreeListControl != null)
					dropTreeListControl.Dispose();
			}
			base.Dispose(disposing);
		}

		#region IControlAppearanceOwner implementation

		Pen IControlAppearanceOwner.FlatBorderPen
		{
			get { return oneFlatBorderPen; }
		}

		void IControlAppearanceOwner.OnControlStyleChanged()
		{
			Invalidate();
		}

		#endregion

		#region Appearance

		[Localizable(true)]
		[Description("Represents the Font used by the drop down window")]
		public Font DropListFont
		{
			// Without its own font, the drop-down uses the control's font.
			get { return dropDownFont == null ? Font : dropDownFont; }
			set { dropDownFont = value;}
		}
		/// <summary>
		/// Represents a value indicating whether the contents of a System.Windows.Forms.TextBoxBase control can be changed.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the contents of the control can be changed.")]
		public bool ReadOnly
		{
			get { return _readOnly; }
			set
			{
				_readOnly = value;
				if (textBox != null)
				{
					textBox.ReadOnly = _readOnly;
				}
				OnReadOnlyChanged(EventArgs.Empty);
			}
		}

        /// <summary>
        /// Indicates whether the <see cref="DropListFont" /> should be serialized at runtime.
        /// </summary>
		public bool ShouldSerializeDropListFont()
		{
			return dropDownFont != null;
		}

        /// <summary>
        /// Resets the value of the <see cref="DropListFont" />
        /// </summary>
		public void ResetDropListFont()
		{
			dropDownFont = null;
		}

		/// <summary>
		/// The color of the "flat" border of the control.
		/// </summary>
		public Color FlatBorderColor
		{
			get { return flatBorderColor1; }
			set
			{				
				if (value != flatBorderColor1)
				{
					flatBorderColor1 = value;
					if (_oneFlatBorderPen != null)
					{
						// The cached pen is disposed and cleared so oneFlatBorderPen recreates it
						// lazily with the new colour.
						_oneFlatBorderPen.Dispose();
						_oneFlatBorderPen = null;
					}
					Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the combobox will use the three-dimensional look.
		/// </summary>
		internal bool Using3D
		{
			get {return _using3D; }
			set
			{
				if (_using3D != value)
				{
					_using3D = value;
				}
			}
		}

		/// <summary>
		/// The width of the indent area on the left side of the control.
		/// </summary>
		[DefaultValue(20)]
		[Description("Represents the distance, in pixels, in an indent.")]
		public int IndentWidth
		{
			get { return _indentWidth; }
			set
			{
				if (_indentWidth != value)
				{
					dropTreeListControl.IndentWidth = value;
					_indentWidth = value;
				}
			}
		}

        /// <summary>
        /// Resets the value of the <see cref="FlatBorderColor" />
        /// </summary>
		public void ResetFlatBorderColor()
		{
			this.FlatBorderColor = SystemColors.ControlDark;
		}
		/// <summary>
        /// Indicates whether the <see cref="FlatBorderColor" /> should be serialized at runtime.
		/// </summary>
		public bool ShouldSerializeFlatBorderColor()
		{
			return !flatBorderColor1.Equals(SystemColors.ControlDark);
		}

		/// <summary>
		/// Returns (after lazy initializing) the Pen for drawing the "flat" border of the control.
		/// </summary>
		private Pen oneFlatBorderPen
		{
			get
			{
				if (_oneFlatBorderPen == null)
				{
					_oneFlatBorderPen = new Pen(flatBorderColor1);
				}
				return _oneFlatBorderPen;
			}
		}

		#endregion

		/// <summary>
		/// Initializes the control.
		/// </summary>
		private void initialize()
		{	
			controlAppearance = new UIControlAppearance(this);
		
			// The default size is set here, before the text box exists.
			Size = new Size(176, 20);

			BackColor = SystemColors.Window;
		}
		protected override void OnResize(EventArgs re)
		{
			base.OnResize(re);
			// Every resize re-applies the text box alignment through setTextAlignment.
			if (this.textBox != null)
				setTextAlignment();
			invalidateLayout();
		}

		/// <summary>
		/// Gets or sets the format used to draw the text of the control.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringFormat StringFormat
		{
			get
			{
				if (_stringFormat == null)
				{
					// GenericTypographic is a shared instance, so a clone is modified instead of
					// the shared object.
					_stringFormat = (StringFormat)StringFormat.GenericTypographic.Clone();
					switch (this.TextAlignment)
					{
						case TextAlignment.Center:
							_stringFormat.Alignment = StringAlignment.Center;
							break;
						case TextAlignment.Empty:
						case TextAlignment.Near:
							_stringFormat.Alignment = StringAlignment.Near;
							break;
						case TextAlignment.Far:
							_stringFormat.Alignment = StringAlignment.Far;
							break;
					}
					_stringFormat.HotkeyPrefix = HotkeyPrefix.None;
					// NoWrap with LineAlignment Center keeps single-line text vertically centred.
					// NoClip lets glyph overhangs draw past the layout box.
					_stringFormat.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox;
					_stringFormat.LineAlignment = StringAlignment.Center;
					_stringFormat.Trimming = StringTrimming.None;
					if (RightToLeft == RightToLeft.Yes)
						_stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
				}
				return _stringFormat;
			}
			set
			{
				if (_stringFormat != value)
				{
					_stringFormat = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Indicates whether the control's height is automatically resized to display the font.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(true)]
		[Description("Indicates whether the control's height is automatically resized to display the font.")]
		public new bool AutoSize
		{
			get { return _autoSize; }
			set
			{
				if (value != _autoSize)
				{
					_autoSize = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets the border style actually used to draw the control.
		/// </summary>
		private BorderStyle InBorderStyle
		{
			get
			{
				// This picks the border that is actually drawn. With None and no hover mode, a
				// sunken border is still drawn (or Flat for Office2003). Office2003 otherwise
				// always draws Flat.
				if (BorderStyle == BorderStyle.None)
				{
					if (this.HoverMode == HoverMode.None)
					{
						if (VisualStyle == VisualStyle.Office2003)
							return BorderStyle.Flat;
						return BorderStyle.SunkenLight3D;
					}
					return BorderStyle;
				}
				if (VisualStyle == VisualStyle.Office2003)
					return BorderStyle.Flat;
				return BorderStyle;
			}
		}

		private int BorderWidth
		{
			get
			{
				if (InBorderStyle == BorderStyle.None)
					return 0;
				return 2;
			}
		}

		/// <summary>
		/// Gets the rectangle that represents the display area of the control.
		/// </summary>
		public override Rectangle DisplayRectangle
		{
			get
			{
				int inset = DisplayInset;
				return Rectangle.Inflate(ClientRectangle, -inset, -inset);
			}
		}

		private int DisplayInset
		{
			get
			{
				// Any drawn border takes a 1-pixel inset. Otherwise BorderWidth gives 0.
				if (InBorderStyle != BorderStyle.None)
					return 1;
				return BorderWidth;
			}
		}

		/// <summary>
		/// Specifies whether the control will be drawn using Windows XP Visual Styles.
		/// </summary>
		[Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool UseThemes
		{
			get { return _useThemes; }
			set
			{
				if (_useThemes != value)
				{
					_useThemes = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// If set to true, the control behaves as a ribbon edit control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ActAsRibbonEditControl
		{
			get { return actAsRibbonEditControl; }
			set { actAsRibbonEditControl = value; }
		}

		/// <summary>
		/// The Office color scheme of the ribbon that hosts the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public OfficeColorScheme OfficeColorScheme
		{
			get { return officeColorScheme; }
			set { officeColorScheme = value; Invalidate(); }
		}

		/// <summary>
		/// The base color of the hosting ribbon's Custom color scheme.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color OfficeCustomColor
		{
			get { return officeCustomColor; }
			set { officeCustomColor = value; Invalidate(); }
		}

		/// <summary>
		/// Specifies after which appearance style the control will be formatted.
		/// </summary>
		[DefaultValue(VisualStyle.Standard)]
		[Localizable(false)]
		[Description("Specifies after which appearance style the control will be formatted")]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(VisualStyle), value))
					throw new InvalidEnumArgumentException();
				// Default is stored as OfficeXP, so the getter never returns Default.
				if (value == VisualStyle.Default)
					value = VisualStyle.OfficeXP;
				if (_visualStyle != value)
				{
					_visualStyle = value;
					listControlDropList.VisualStyle = _visualStyle;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		public new Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// Indicates whether the <see cref="BackColor" /> should be serialized at runtime.
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			return !BackColor.Equals(SystemColors.Window);
		}

		/// <summary>
		/// Resets the value of the <see cref="BackColor" />
		/// </summary>
		public new void ResetBackColor()
		{
			BackColor = SystemColors.Window;
		}

		/// <summary>
		/// The border style of the control.
		/// </summary>
		[DefaultValue(BorderStyle.SunkenLight3D)]
		[Description("The border style of the control.")]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(BorderStyle), value))
					throw new InvalidEnumArgumentException();
				if (value != _borderStyle)
				{
					_borderStyle = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Specifies the effect of the control when the mouse hovers over it.
		/// </summary>
		[Description("Specifies the effect of the control when the mouse hovers over it")]
		[DefaultValue(HoverMode.None)]
		public HoverMode HoverMode
		{
			get { return _hoverMode; }
			set
			{
				if (_hoverMode != value)
				{
					_hoverMode = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Represents the object that holds the format styles used to draw the buttons of the combo in their different states.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object that holds the format styles used to draw the buttons of the combo in their different states.")]
		public UIStateStyles StateStyles
		{
			get
			{
				if (_stateStyles == null)
					_stateStyles = new UIStateStyles(this);
				return _stateStyles;
			}
		}

		private void createTextBox()
		{
			// Only the Combo edit style owns a text box. Other styles draw the text themselves in
			// OnDrawImage.
			if (Style == EditStyle.Combo)
			{
				if (textBox == null)
				{
					textBox = new TextBox();
					if (!_useDefaultMenu)
						textBox.ContextMenu = null;
					else
						textBox.ContextMenu = this.OwnContextMenu;
									
					textBox.WordWrap = false;
					textBox.Multiline = false;
					textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
					textBox.Text = Text;
					textBox.TabStop = false;
					textBox.ReadOnly = _readOnly;
					// Setting AllowDrop can need clipboard permission, so it is asserted for these
					// assignments and always reverted in finally.
					UIPermission perm = new UIPermission(UIPermissionClipboard.AllClipboard);
					perm.Assert();
					try
					{
						// With a text box present, drops go to the text box and the container
						// itself refuses them.
						base.AllowDrop = false;
						textBox.AllowDrop = _allowDrop;
					}
					finally
					{
						CodeAccessPermission.RevertAssert();
					}
					textBox.RightToLeft = RightToLeft.Inherit;
					textBox.BackColor = BackColor;
					
					textBox.Click += new EventHandler(textBox_Click);
					textBox.DoubleClick += new EventHandler(textBox_DoubleClick);
					textBox.DragEnter += new DragEventHandler(textBox_DragEnter);
					textBox.DragLeave += new EventHandler(textBox_DragLeave);
					textBox.DragOver += new DragEventHandler(textBox_DragOver);
					textBox.GotFocus += new EventHandler(textBox_GotFocus);
					textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
					textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
					textBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
					textBox.LostFocus += new EventHandler(textBox_LostFocus);
					textBox.MouseDown += new MouseEventHandler(textBox_MouseDown);
					textBox.MouseEnter += new EventHandler(textBox_MouseEnter);
					textBox.MouseLeave += new System.EventHandler(textBox_MouseLeave);
					textBox.MouseMove += new MouseEventHandler(textBox_MouseMove);
					textBox.MouseUp += new MouseEventHandler(textBox_MouseUp);
					textBox.TextChanged += new EventHandler(textBox_TextChanged);
					
					Controls.Add(textBox);
				}
				
			}
			else
			{
				if (textBox != null)
				{
					textBox.Click -= new EventHandler(textBox_Click);
					textBox.DoubleClick -= new EventHandler(textBox_DoubleClick);
					textBox.DragEnter -= new DragEventHandler(textBox_DragEnter);
					textBox.DragLeave -= new EventHandler(textBox_DragLeave);
					textBox.DragOver -= new DragEventHandler(textBox_DragOver);
					textBox.GotFocus -= new EventHandler(textBox_GotFocus);
					textBox.KeyDown -= new KeyEventHandler(textBox_KeyDown);
					textBox.KeyPress -= new KeyPressEventHandler(textBox_KeyPress);
					textBox.KeyUp -= new KeyEventHandler(textBox_KeyUp);
					textBox.LostFocus -= new EventHandler(textBox_LostFocus);
					textBox.MouseDown -= new MouseEventHandler(textBox_MouseDown);
					textBox.MouseEnter -= new EventHandler(textBox_MouseEnter);
					textBox.MouseLeave -= new EventHandler(textBox_MouseLeave);
					textBox.MouseMove -= new MouseEventHandler(textBox_MouseMove);
					textBox.MouseUp -= new MouseEventHandler(textBox_MouseUp);
					textBox.TextChanged -= new EventHandler(textBox_TextChanged);
					// Handlers are removed and the box is taken out of Controls before it is
					// disposed. The field is set to null so later null checks skip it.
					Controls.Remove(textBox);
					textBox.Dispose();
					textBox = null;

					UIPermission perm = new UIPermission(UIPermissionClipboard.AllClipboard);
					perm.Assert();
					try
					{
						// Without a text box, the container takes over the AllowDrop setting.
						base.AllowDrop = _allowDrop;
					}
					finally
					{
						CodeAccessPermission.RevertAssert();
					}
				}
			}
			invalidateLayout();
		}

		private void textBox_GotFocus(object sender, EventArgs e)
		{
			if (!isExecutingText)
				OnGotFocus(e);
		}

		/// <summary>
		/// Overrides Focus().
		/// </summary>
		/// <returns></returns>
		public new bool Focus()
		{			
			try
			{
				if (textBox != null)
				{
					// The text box is shown only when the control displays text. Otherwise focus
					// goes to the control itself.
					textBox.Visible = HasText;
					if (textBox.Visible)
						return UIHelper.FocusControl(textBox);
					return base.Focus();
				}
				return base.Focus();
			}
			catch { return false; }
		}

		/// <summary>
		/// Commits the selection done by the user.
		/// </summary>
		public void CommitSelection()
		{
			OnAcceptChanges(EventArgs.Empty);
		}
		private void textBox_DragEnter(object sender, DragEventArgs e)
		{
			base.OnDragEnter(e);
		}
		private void textBox_DragLeave(object sender, EventArgs e)
		{
			base.OnDragLeave(e);
		}
		private void textBox_DragOver(object sender, DragEventArgs e)
		{
			base.OnDragOver(e);
		}
		private void textBox_LostFocus(object sender, EventArgs e)
		{
			// Losing focus to the drop-down, or to another child of this control, does not count
			// as the combo losing focus.
			if (!ContainsFocus && !DroppedDown)
				OnLostFocus(e);
		}
		private void textBox_MouseEnter(object sender, EventArgs e)
		{
			if (!isHot)
				OnMouseEnter(e);
		}
		private void textBox_MouseLeave(object sender, System.EventArgs e)
		{
			// The text box covers most of the control. Leaving it only counts as leaving the combo
			// when the cursor is outside this control's client area.
			Point point = this.PointToClient(Cursor.Position);
			if (!ClientRectangle.Contains(point))
				OnMouseLeave(e);
		}
		/// <summary>
		/// Processes the BackColorChanged event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			if (textBox != null)
			{
				textBox.BackColor = this.BackColor;
			}
			base.OnBackColorChanged(e);
		}

		#region Accessibility

		/// <summary>
		/// Creates the accessibility instance for this control.
		/// </summary>
		/// <returns>The object corresponding to the accessibility instance for this control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new UIComboBaseAccessibleObject(this);
		}
		#endregion

		#region IFormatStyleOwner implementation

		void IFormatStyleOwner.PropertyChange()
		{
			invalidateLayout();
		}
		
		/// <summary>
		/// Returns the control associated with this format style owner.
		/// </summary>
		Control IFormatStyleOwner.Owner
		{
			get { return this; }
		}

		#endregion

		/// <summary>
		/// Processes the EnabledChanged event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnEnabledChanged (EventArgs e)		
		{
			base.OnEnabledChanged (e);
			if (textBox != null)
			{
				if (!Enabled)
					textBox.BackColor = SystemColors.Control;
				else
					textBox.BackColor = BackColor;
			}
		}
		/// <summary>
		/// Processes the SystemColorsChanged event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			this.listControlDropList.VisualStyle = _visualStyle;
			this.Invalidate();
		}
		/// <summary>
		/// Processes the RightToLeftChanged event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged (e);
			// The flag is toggled on the existing format instead of rebuilding it, which keeps a
			// format assigned through the setter.
			if (RightToLeft == RightToLeft.Yes)
				this.StringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			else
				this.StringFormat.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;

			invalidateLayout();
		}

		/// <summary>
		/// Processes the FontChanged event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			if (textBox != null)
			{
				textBox.Font = this.Font;
			}
			if (this._autoSize)
				invalidateLayout();
		}

		/// <summary>
		/// Marks the layout as outdated and repaints the control.
		/// </summary>
		private void invalidateLayout()
		{
			isInvalidateFormatStyle = true;
			Invalidate();
		}

		/// <summary>
		/// Processes the ForeColorChanged event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged (e);
			if (textBox != null)
			{
				this.textBox.ForeColor = this.ForeColor;
			}
		}

		/// <summary>
		/// Cancels changes done by the user.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnCancelChanges(EventArgs e)
		{
			// Cancelling only closes an open list. With the list closed it does nothing here.
			if (_droppedDown)
				OnDropHide(true);
		}

        internal event EventHandler DispatchAcceptChanges
        {
            add { AcceptChanged += value; }
            remove { AcceptChanged -= value; }
        }

		/// <summary>
		/// Raises the <see cref="E:AcceptChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnAcceptChanges(EventArgs e)
		{
			// While the list is open, accepting only closes it without cancelling, and
			// AcceptChanged is not raised. A second accept raises it.
			if (_droppedDown)
			{
				OnDropHide(false);
				return;
			}
			if (AcceptChanged != null)
				AcceptChanged(this, e);
		}

		private void textBox_KeyPressed(object sender,EventArgs e)
		{
			OnKeyPressed(e);
		}

		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		private void textBox_KeyUp(object sender, KeyEventArgs e)
		{
			OnKeyUp(e);
		}

		private void textBox_MouseDown(object sender,MouseEventArgs e)
		{
			// Mouse events from the text box are converted to this control's client coordinates
			// before being forwarded, so hit tests against _buttonState.Bounds stay correct.
			base.OnMouseDown(UIHelper.PointInClientCoords((Control)sender, this, e));
		}

		private void textBox_MouseUp(object sender,MouseEventArgs e)
		{
			base.OnMouseUp(UIHelper.PointInClientCoords((Control)sender, this, e));
		}

		private void textBox_MouseMove(object sender,MouseEventArgs e)
		{
			base.OnMouseMove(UIHelper.PointInClientCoords((Control)sender, this, e));
		}

		private void textBox_Click(object sender,EventArgs e)
		{
			base.OnClick(e);
		}

		private void textBox_DoubleClick(object sender,EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// Processes the TextPressed event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> instance containing the event data.</param>
		protected internal virtual void OnKeyPressed(EventArgs e)
		{
			return;
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the text of the control.
		/// </summary>
		[DefaultValue(""), Bindable(true), Localizable(true)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				if (value != Text)
				{
					base.Text = value;
					calculateRectangles(null);
					// When the text box already holds the value, only a repaint is needed.
					if (textBox != null && textBox.Text != value)
					{
						textBox.Text = value;
						try
						{
							// The caret is moved to the start after text is set programmatically.
							// If that is refused with a SecurityException, everything is selected
							// instead.
							if (value != null)
								textBoxSelect(0, 0);
						}
						catch (SecurityException)
						{
							textBox.SelectAll();
						}
					}
					else
						Invalidate();
				}
			}
		}
		/// <summary>
		/// Processes the InternalProcessChar event.
		/// </summary>
		/// <param name="keyChar">The key character.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected virtual void InternalProcessChar(char keyChar)
		{
			return;
		}

		#region Image Support
		/// <summary>
		/// An image set here takes precedence over ImageList and ImageIndex when drawing.
		/// </summary>
		internal Image GetImage()
		{
			return image;
		}
		internal void SetImage(Image value)
		{
			if (image != value)
			{
				image = value;
				invalidateLayout();
			}
		}
		#endregion

		private void textBox_TextChanged(object sender,System.EventArgs e)
		{
			// The text box is the source of truth while the user types. base.Text is set directly
			// so the Text setter does not write back into the text box and move the selection.
			base.Text = textBox.Text;
			if (GetImage() != null)
			{
                // calculateRectangles may relayout the text box when an image is shown. The caret
                // position is saved and restored around it so typing does not jump.
                int textPos = TextBox.SelectionStart;
                this.calculateRectangles(null);
                textBox.SelectionStart = textPos;
			}
			// textBoxCount is set to 1 by OnKeyPress for ordinary characters, and the next
			// TextChanged brings it to 0 and raises OnKeyPressed. Enter and Backspace set it to
			// -1, which this branch never decrements, so those keys raise nothing.
			if (textBoxCount > 0)
			{
				textBoxCount--;
				if (textBoxCount == 0)
					this.OnKeyPressed(e);
			}
		}

        internal event EventHandler DispatchChange
        {
            add { ChangeEvent += value; }
            remove { ChangeEvent -= value; }
        }
    
		/// <summary>
		/// Raises the <see cref="E:ChangeEvent"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected internal virtual void OnChange(EventArgs e)
		{
			if (ChangeEvent != null)
				ChangeEvent(this, e);
		}

		/// <summary>
		/// Determines whether a character is an input character that the control recognizes.
		/// </summary>
		/// <param name="charCode">The character to test.</param>
		/// <returns>true if the character should be sent directly to the control and not preprocessed; otherwise, false.</returns>
		protected override bool IsInputChar(char charCode)
		{
			if (char.IsLetterOrDigit(charCode)) 
				return true;
			return base.IsInputChar(charCode);
		}
		
        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
        /// <returns>
        /// true if the key was processed by the control; otherwise, false.
        /// </returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// In read-only mode none of the drop-down or accept keys are intercepted.
			if (_readOnly) return base.ProcessDialogKey(keyData);
			switch (keyData)
			{
				case Keys.Enter:
				{
					// _droppedDown is read before OnAcceptChanges, because that call clears it
					// through OnDropHide. Enter is reported as handled only when it closed a
					// drop-down.
					bool flag = _droppedDown;
					OnAcceptChanges(EventArgs.Empty);
					if (flag)
						return true;
					break;
				}
				case Keys.Tab:
				{
					// _processTabKey is cleared while the base class moves focus and then put
					// back. Code that reads it during that call sees false.
					bool processTabKey = this._processTabKey;
					this._processTabKey = false;
					bool flag = base.ProcessDialogKey(keyData);
					this._processTabKey = processTabKey;
					return flag;
				}
				case Keys.Alt | Keys.Down:
				case Keys.F4:
				{
					// F4 and Alt+Down toggle the list. In Text style they fall through to the
					// default processing.
					if (style == EditStyle.Text)
						break;
					if (_droppedDown)
						OnDropHide(false);
					else
						DropListControl(true);
					return true;
				}
				case Keys.Escape:
				{
					if (style == EditStyle.Text)
						break;
					if (_droppedDown)
					{
						OnDropHide(true);
						return true;
					}
					else
					{
						// Escape with the list closed cancels changes, and the key is still passed
						// on so a form's cancel button can react.
						OnCancelChanges(EventArgs.Empty);
						return base.ProcessDialogKey(keyData);
					}
				}
			}

            return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Processes the KeyPress event.
		/// </summary>
		/// <param name="e">The <see cref="KeyPressEventArgs" /> instance containing the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Carriage return and backspace are kept out of the count so they do not trigger
			// OnKeyPressed through the following TextChanged.
			if (e.KeyChar != '\r' && e.KeyChar != '\b')
				textBoxCount = 1;
			else 
				textBoxCount = -1;
		}

		/// <summary>
		/// Processes the KeyDown event.
		/// </summary>
		/// <param name="e"><see cref="KeyEventArgs"/> instance containing the event data.</param>
		protected override void OnKeyDown (KeyEventArgs e)
		{
			base.OnKeyDown (e);
			// Keys already handled by a KeyDown handler, and all keys when read-only, do not open
			// or close the list.
			if (!e.Handled && !ReadOnly)
				switch (e.KeyCode)
				{
					case Keys.F4:
						DroppedDown = !_droppedDown;
						break;
					case Keys.Escape:
						DroppedDown = false;
						break;
					case Keys.Enter:
						if (DroppedDown)
							OnDropHide(false);
						break;
				}
		}
		#endregion

		#region Painting

		/// <summary>
		/// Draws the control when it is disabled.
		/// </summary>
		private void OnDrawImage(Graphics g, UIFormatStyle FS)
		{
			UIHelper.DrawImageOverlay(g, FS, ClientRectangle, ClientRectangle);
			Image image = null;
			int imageIndex = -1;
			if (_hasImage && !this.imageClientRectangle.IsEmpty)
			{
				image = GetImage();
				// The ImageList image is used only when no direct image is set and the index is
				// within range.
				if (image == null && _imageList != null && iImageIndex >= 0 && iImageIndex < _imageList.Images.Count)
				{
					image = _imageList.Images[iImageIndex];
					imageIndex = iImageIndex;
				}
				else if (image == null && _imageList != null && imageKey.Length > 0 && _imageList.Images.ContainsKey(imageKey))
				{
					imageIndex = _imageList.Images.IndexOfKey(imageKey);
					image = _imageList.Images[imageIndex];
				}
			}
			Brush foreBrush = FS.GetForegroundBrush();
			OnDrawImage(g, image, imageIndex, _imageList, foreBrush, FS.GetFont(Font), StringFormat);
			if (UseThemes && VisualStyle != VisualStyle.Office2003 && VisualStyleHelper.IsSupported(false))
			{
				ThemedWindow.DrawButton(g, _buttonState.Bounds, _buttonState.Hot, _buttonState.Pressed, Enabled);
				if (BorderStyle != BorderStyle.None)
					VisualStyleHelper.DrawTextBox(g, ClientRectangle, Enabled, false);
			}
			else
			{
				if (BorderStyle != BorderStyle.None)
				{
					if (VisualStyle == VisualStyle.Standard)
						UIHelper.Draw3DBorder(g, BackColor, flatBorderColor1, ClientRectangle, InBorderStyle);
					else
						UIHelper.DrawOffice2003(g, SystemPens.ControlDark, ClientRectangle);
				}
				UIHelper.DrawArrowHead(g, 11, _buttonState.Bounds, 1, SystemPens.GrayText);
			}
		}

        internal UIStateStyles getActualStateStyle()
        {
            UIStateStyles SS = new UIStateStyles();
            SS.FormatStyle.ForeColor = ForeColor;
            SS.FormatStyle.BackColor = listControlDropList.BackgroundColor;
            SS.FormatStyle.BackColorGradient = listControlDropList.BackgroundColorGradient;
            SS.HotFormatStyle.BackColor = listControlDropList.HotBackgroundColor;
            SS.PressedFormatStyle.BackColor = listControlDropList.PressedBackgroundColor;
            SS.SelectedFormatStyle.BackColor = listControlDropList.SelectedBackgroundColor;
            SS.DisabledFormatStyle.ForeColor = SystemColors.GrayText;
            SS.DisabledFormatStyle.BackColor = SystemColors.Control;
            SS = SS.GetUpdatedStateStyles(this.StateStyles);			
            return SS;
        }
        /// <summary>
        /// Associates the default <see cref="Control.OnPaint"/> event method with the callback instance used to draw the button.
        /// </summary>
        /// <param name="e"><see cref="PaintEventArgs"/> that contains event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (isInvalidateFormatStyle)
				calculateRectangles(e.Graphics);
			
			UIStateStyles SS = getActualStateStyle();
			UIFormatStyle FS;
			FS = new UIFormatStyle(SS.FormatStyle);
			bool hasFocus = false;
			// A disabled control goes through the simpler OnDrawImage path and skips hover, focus
			// and button state logic.
			if (!Enabled)
			{
				FS = FS.UpdateFormatStyle(SS.DisabledFormatStyle);
				
				this.OnDrawImage(e.Graphics,FS);
				base.OnPaint(e);
				return;
			}

			// The button looks pressed while the list is open or while the left button is held
			// over it.
			bool pressed = DroppedDown || isPressing();
			bool hoverMode = (isMouseOn() || DroppedDown);
			// With no hover effect configured, the focused or hot control is drawn in its hover
			// state so it still stands out.
			if (!hoverMode && this.HoverMode == Janus.Windows.EditControls.HoverMode.None)
				hoverMode = this.isActive() || this.Focused;

			FS = getActualFormatStyle(SS, FS, hoverMode, pressed);

			// Draw the selected area.
			if ((this.Style == EditStyle.DropDownList) || !Focused)
				if (!_droppedDown)
				{
					// This computes the caption area left of the button. For example, with a
					// 176x20 client and a 16-pixel button, inflating by -3 gives width 170, and
					// subtracting 17 gives (3,3,153,14).
					Rectangle cbCaptionRectangle = ClientRectangle;
					cbCaptionRectangle.Inflate(-3, -3);
					// In right-to-left layout the button is on the left, so the caption starts
					// after it.
					if (RightToLeft == RightToLeft.Yes) cbCaptionRectangle.X += _buttonState.Bounds.Width + 1;
					cbCaptionRectangle.Width -= _buttonState.Bounds.Width + 1;

					if ((this.VisualStyle != VisualStyle.Office2003) && UseThemes && (VisualStyleHelper.IsSupported(false)))
					{
						if (RightToLeft == RightToLeft.Yes)
							cbCaptionRectangle.X -= 2;
						// Themed buttons leave 2 more pixels to the caption, so in the example
						// above the width becomes 155.
						cbCaptionRectangle.Width += 2;
					}

					if (Focused)
					{
						e.Graphics.FillRectangle(SystemBrushes.Highlight, cbCaptionRectangle);
						hasFocus = true;
					}
				}
			bool drawImage = true;
			Image image = null;
			int imageIndex = -1;
			if (HasImage && !this.imageClientRectangle.IsEmpty)
			{
				image = GetImage();
				if (image == null && this.ImageList != null && this.ImageIndex >= 0 && this.ImageIndex < this.ImageList.Images.Count)
				{
					image = this.ImageList.Images[this.ImageIndex];
					imageIndex = this.ImageIndex;
				}
			}
			Brush foreBrush;
			if (hasFocus)
			{
				// The brushes are created per paint and disposed at the end of OnPaint.
				foreBrush = new SolidBrush(SystemColors.HighlightText);
			}
			else
				foreBrush = new SolidBrush(this.ForeColor);

			bool drawBorder = true;
			// Without a border style, a border is drawn only in hover modes, and then only while
			// hot or pressed.
			if (this.BorderStyle == BorderStyle.None)
			{
				if (this.HoverMode == HoverMode.None)
					drawBorder = false;
				else 
					drawBorder = hoverMode ? true : pressed;
			}
			OnDrawImage(e.Graphics, image, imageIndex, this.ImageList, foreBrush, FS.GetFont(Font), StringFormat);
			
			if (this.UseThemes)
				if (VisualStyleHelper.IsSupported(VisualStyle == VisualStyle.Office2003))
				{
					if (VisualStyle != VisualStyle.Office2003)
						drawImage = !ThemedWindow.DrawButton(e.Graphics, _buttonState.Bounds, _buttonState.Hot, _buttonState.Pressed, Enabled);
					else
						themedWindow = new Janus.Windows.UI.Internal.ThemedWindow("Combobox", true);
				}
			if (drawBorder)
			{
				if (this.UseThemes && VisualStyleHelper.IsSupported(VisualStyle == VisualStyle.Office2003))
				{
					if (VisualStyle == VisualStyle.Office2003)
						UIHelper.DrawOffice2003(e.Graphics, themedWindow.GetChromePen(), ClientRectangle);
					else
						if (drawBorder) VisualStyleHelper.DrawComboBox(e.Graphics, ClientRectangle, Enabled, _buttonState.Hot || this.ComboStyle == ComboStyle.DropDownList && isActive());
				}
				else
				{
					if (VisualStyle == VisualStyle.Standard)
						UIHelper.Draw3DBorder(e.Graphics, BackColor, flatBorderColor1, ClientRectangle, InBorderStyle);
					else
					{
						Pen pen;
						// This branch paints the hot or pressed border colour when no hover mode
						// is set.
						if (this.HoverMode == HoverMode.None && (hoverMode || pressed))
						{
							pen = new Pen(FS.GetBorderColor(hoverMode, pressed));
							UIHelper.DrawOffice2003(e.Graphics, pen, ClientRectangle);
							pen.Dispose();
							pen = null;
						}
						else
							UIHelper.Draw3DBorder(e.Graphics, BackColor, flatBorderColor1, ClientRectangle, BorderStyle.Flat);
					}
				}
			}
			if (drawImage)
			{
				OnDrawImageButton(e, FS, hoverMode, pressed, drawBorder, e.ClipRectangle);
			}
			if (themedWindow != null)
			{
				themedWindow.Dispose(); themedWindow = null;
			}
			if (foreBrush != null)
			{
				foreBrush.Dispose();
				foreBrush = null;
			}
			FS.Dispose();
			base.OnPaint(e);
		}

		/// <summary>
		/// Hot with pressed uses the pressed style, and hot alone uses the hot style. Pressed
		/// without hover uses the selected style.
		/// </summary>
		private UIFormatStyle getActualFormatStyle(UIStateStyles SS, UIFormatStyle FS, bool hoverMode, bool pressed)
		{
			if (hoverMode)
			{
				if (pressed)
					FS = FS.UpdateFormatStyle(SS.PressedFormatStyle);
				else
					FS = FS.UpdateFormatStyle(SS.HotFormatStyle);
			}
			else if (pressed)
				FS = FS.UpdateFormatStyle(SS.SelectedFormatStyle);
			return FS;
		}

		private void OnDrawImage(Graphics g, Image image, int imageIndex, ImageList imageList, Brush foreBrush, Font font, StringFormat SF)
		{
			if (image != null)
			{
				UIHelper.DrawImage(g, null, image, imageIndex, imageList, imageClientRectangle, Enabled, false, false, SystemColors.Control, VisualStyle.Standard, false, null);
			}
			// The text is drawn only when there is a text area to draw it in.
			if (HasText && Text.Length > 0 && foreBrush != null)
			{
				if (!textBoxClientRectangle.IsEmpty)
				{
					g.DrawString(this.Text, font, foreBrush, this.textBoxClientRectangle, SF);
				}
			}
		}
		/// <summary>
		/// Draws the drop-down button of the control.
		/// </summary>
		private void OnDrawImageButton(PaintEventArgs e, UIFormatStyle FS, bool hoverMode, bool selected, bool drawBorder, Rectangle ClipRectangle)
		{
			Rectangle R = _buttonState.Bounds;
			if (VisualStyle == VisualStyle.Office2003)
			{
				if (this.themedWindow != null)
				{
					if (hoverMode || selected)
					{
						// With a border, the button grows 1 pixel on every side to overlap the
						// frame. Without one, it only widens by 1 pixel toward the text.
						if (drawBorder)
							R.Inflate(1, 1);
						else
						{
							if (this.RightToLeft != RightToLeft.Yes)
								R.X -= 1;
							R.Width += 1;
						}
						drawBorder = true;
					}
					else if (this.HoverMode == Janus.Windows.EditControls.HoverMode.None && this.BorderStyle != BorderStyle.None)
					{
						drawBorder = true;
						R.Inflate(1, 1);
					}
					else
						drawBorder = false;

					themedWindow.DrawButton(e.Graphics, R, hoverMode, selected, Enabled, true, drawBorder, true);
				}
				else if (R.Height > 0 && R.Width > 0)
				{
					if (hoverMode || selected)
					{
						UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
						Pen pen = new Pen(FS.GetBorderColor(hoverMode, selected));
						
						if (drawBorder)
							R.Inflate(1, 1);
						else if (this.RightToLeft == RightToLeft.Yes)
						{
							R.X += 1;
							R.Width += 1;
						}
						else
						{
							R.X -= 1;
							R.Width += 1;
						}
						
						UIHelper.DrawOffice2003(e.Graphics, pen, R);
						pen.Dispose();
						pen = null;
					}
					else
					{
					    if (HoverMode == Janus.Windows.EditControls.HoverMode.None) R.Inflate(1, 1);
					    LinearGradientBrush gradient = new LinearGradientBrush(R, FS.GetRenderingBackColor(), FS.GetRenderingBackColorGradient(), LinearGradientMode.Vertical);
					    // Positions 0.53 are repeated so the gradient changes sharply at 53% of
					    // the height. The upper part runs to factor 0.3 and the lower part runs
					    // from 0.35 to 1.
					    Blend blend = new Blend(4);
					    blend.Positions = new float[4] { 0, 0.53f, 0.53f, 1 };
					    blend.Factors = new float[] { 0, 0.3f, 0.35f, 1 };
					    gradient.Blend = blend;

					    e.Graphics.FillRectangle(gradient, R);
					    gradient.Dispose();
					    gradient = null;
						if (HoverMode == Janus.Windows.EditControls.HoverMode.None)
						{
							Pen oneFlatBorderPen = new System.Drawing.Pen(flatBorderColor1);
							UIHelper.DrawOffice2003(e.Graphics, oneFlatBorderPen, R);
							oneFlatBorderPen.Dispose(); oneFlatBorderPen = null;
						}
					}
				}
			}
			else if (_visualStyle == VisualStyle.Standard)
			{
				if (selected)
				{
					// In the Standard style the hot or pressed button is shifted 2 pixels toward
					// the text and widened by 2 on each side before its 3D border is drawn.
					if (this.RightToLeft == RightToLeft.Yes)
						R.Offset(2, 0);
					else
						R.Offset(-2, 0);
					R.Inflate(2, 0);
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
					UIHelper.Draw3DBorder(e.Graphics, FS.BackColor, flatBorderColor1, R, BorderStyle.SunkenLight3D);
				}
				else if (hoverMode)
				{
					if (this.RightToLeft == RightToLeft.Yes)
						R.Offset(2, 0);
					else
						R.Offset(-2, 0);
					R.Inflate(2, 0);
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
					UIHelper.Draw3DBorder(e.Graphics, FS.BackColor, flatBorderColor1, R, BorderStyle.RaisedLight3D);
				}
				else
				{
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
				}
			}
			else
			{
				if (hoverMode || selected)
				{
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
					Pen pen = new Pen(FS.GetBorderColor(hoverMode, selected));
					
					if (drawBorder)
						R.Inflate(1, 1);
					else if (this.RightToLeft == RightToLeft.Yes)
					{
						R.X += 1;
						R.Width += 1;
					}
					else
					{
						R.X -= 1;
						R.Width += 1;
					}
					
					UIHelper.DrawOffice2003(e.Graphics, pen, R);
					pen.Dispose();
					pen = null;
				}
				else
					if (HoverMode == Janus.Windows.EditControls.HoverMode.None)
				{
					R.Inflate(1, 1);
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
					Pen oneFlatBorderPen = new System.Drawing.Pen(flatBorderColor1);
					UIHelper.DrawOffice2003(e.Graphics, oneFlatBorderPen, R);
					oneFlatBorderPen.Dispose(); oneFlatBorderPen = null;
				}
				else
					UIHelper.DrawImageOverlay(e.Graphics, FS, ClipRectangle, R);
			}

			// The arrow is drawn last with the current fore colour so it sits above the button
			// background and border.
			Pen pen1 = new Pen(FS.ForeColor);
			
			UIHelper.DrawArrowHead(e.Graphics, 11, R, 1, pen1);
			pen1.Dispose();
			pen1 = null;
		}
		#endregion

		#region Mouse State

		/// <summary>
		/// Gets a value indicating whether the mouse is over the control.
		/// </summary>
		internal bool isActive()
		{
			return isHot;
		}
		/// <summary>
		/// Sets a value indicating whether the mouse is over the control.
		/// </summary>
		internal void setActive(bool value)
		{
			if (isHot != value)
			{
				isHot = value;
				Invalidate();
			}
		}
        /// <summary>
        /// Gets a value indicating whether the button is pressed.
        /// </summary>
		private bool isPressing()
		{
			return _buttonState.Pressed;
		}
        /// <summary>
        /// Sets a value indicating whether the button is pressed.
        /// </summary>
		private void setPressing(bool value)
		{
			if (value != _buttonState.Pressed)
			{
				_buttonState.Pressed = value;
				this.Invalidate();
			}
		}
		/// <summary>
		/// Gets a value indicating whether the mouse is over the button.
		/// </summary>
		private bool isMouseOn()
		{
			return _buttonState.Hot;
		}
		/// <summary>
		/// Sets a value indicating whether the mouse is over the button.
		/// </summary>
		private void setMouseOn(bool value)
		{
			if (value != _buttonState.Hot)
			{
				_buttonState.Hot = value;
				this.Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs me)
		{
			base.OnMouseDown(me);
			setMouseOn (false);
			Focus();
			// If Focus did not bring focus into the control, for example because a validating
			// handler cancelled it, the click does nothing further.
			if (!this.ContainsFocus) return;
			
			if (!_readOnly && (me.Button == MouseButtons.Left))
			{
				if(_buttonState.Visible && _buttonState.Bounds.Contains(me.X, me.Y))
				{
					// isMoving marks a press that started on the button. OnMouseMove then tracks
					// the pressed look only for that drag.
					isMoving = true;
					setPressing(true);
					showDropDown();
					return;
				}
				if (this.Style == EditStyle.DropDownList)
					DropListControl(false);
			}
		}

        protected override void OnGotFocus(EventArgs e)
        {
            if (textBox != null && HasText)
            {
                textBox.Visible = true;
                // isExecutingText suppresses textBox_GotFocus while focus is handed to the text
                // box from here. Without it OnGotFocus would re-enter itself.
                isExecutingText = true;
                textBox.Select();
                isExecutingText = false;
                // While the inner text box holds focus, the control itself is made non-selectable
                // so focus does not bounce back to it. OnLostFocus makes it selectable again.
                SetStyle(ControlStyles.Selectable, false);
            }
            base.OnGotFocus(e);
            Invalidate();
        }

		/// <summary>
		/// On validation an open list is closed and kept. Otherwise pending changes are accepted,
		/// so the committed value is in place before the Validating handlers run.
		/// </summary>
		protected override void OnValidating(CancelEventArgs e)
		{
			if (DroppedDown)
				OnDropHide(false);
			else
				OnAcceptChanges(EventArgs.Empty);
			base.OnValidating (e);

		}

	    protected override void OnLostFocus(EventArgs e)
		{
			SetStyle(ControlStyles.Selectable, true);
			// This restores Selectable, which OnGotFocus turned off, and hides focus cues.
			base.OnLostFocus (e);
			UIHelper.ShowFocusCues(this, false);
			Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove(me);
			Form form = UIHelper.GetTopForm(this);
			// Hover and pressed tracking happen only while the top-level form has focus, so an
			// inactive window does not show hot buttons.
			if (form != null && form.ContainsFocus)
			{
				// During a left-button drag that began on the button, the pressed look follows
				// whether the cursor is still over the button.
				if (isMoving && me.Button == MouseButtons.Left)
					setPressing(_buttonState.Bounds.Contains(me.X, me.Y));
				if (me.Button == MouseButtons.None)
					setMouseOn(_buttonState.Bounds.Contains(me.X, me.Y));
			}
		}

		protected override void OnMouseUp(MouseEventArgs me)
		{
			base.OnMouseUp(me);
			setPressing(false);
			isMoving = false;
			setMouseOn(false);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			setActive(false);
			setPressing(false);
			isMoving = false;
			setMouseOn(false);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (!isHot)
			{
				Form form = UIHelper.GetTopForm(this);
				// The hot state is set only when the top-level form has focus. The MouseEnter
				// event is still raised either way.
				if (form != null && form.ContainsFocus)
					setActive(true);
				base.OnMouseEnter(e);
			}
		}
		#endregion

		#region Drop Down

        private void showDropDown()
        {
            DropListControl(false);
        }

	    protected internal virtual void DropListControl(bool setCapture)
	    {
	        // The form's Deactivate event is hooked so that switching away from the window closes
	        // the list as a cancel. OnDropHide unhooks it.
	        topForm = UIHelper.GetTopForm(this);
	        if (topForm != null)
	        {
	            topForm.Deactivate += this.onFormDeactivate;
	        }
	        OnDropDown(EventArgs.Empty);
	        Invalidate();
	        // _droppedDown becomes true only after OnDropDown returns, so DropDown handlers still
	        // see DroppedDown as false.
	        _droppedDown = true;
	    }

		private void onFormDeactivate(object sender, EventArgs e)
		{
			if (DroppedDown)
				OnDropHide(true);
		}

		[DefaultValue(false)]
		[Browsable(false)]
		public bool DroppedDown
		{
		    get { return _droppedDown; }
			set
			{
				// A Text-style control never opens a list. Setting true is ignored, while setting
				// false is still honoured.
				if (value && style == EditStyle.Text) return;
				if (value != _droppedDown)
				{
					// The field is set before calling DropListControl or OnDropHide, so reentrant
					// reads of DroppedDown already see the new value.
					_droppedDown = value;
					if (value)
						DropListControl(true);
					else
						OnDropHide(true);
				}
			}
		}

		IntPtr IJanusDropHostControl.DropWindowHandle
		{
			get { return dropTreeListControl.Handle; }
		}

		void IJanusDropHostControl.OnDropListHide(bool cancel)
		{
			this.OnDropHide(cancel);
		}

		void IJanusDropHostControl.OnComputeRows()
		{
		}

		protected internal virtual void OnDropHide(bool cancel)
		{
			if (topForm != null)
			{
				// The Deactivate handler is removed and topForm cleared so the form does not keep
				// this control alive. A later drop-down also cannot add a second subscription.
				topForm.Deactivate -= this.onFormDeactivate;
				topForm = null;
			}
			// The Closed event fires after _droppedDown is cleared, so handlers see the list as
			// closed.
			this._droppedDown = false;
            OnClosed(EventArgs.Empty);
			Invalidate();
		}
		#endregion

		internal EditStyle Style
		{
			get { return style; }
			set
			{
				if (!Enum.IsDefined(typeof(EditStyle), value))
					throw new InvalidEnumArgumentException();
				if (value != style)
				{
					style = value;
					createTextBox(); // We need to create/delete the textbox if the style has changed.
				}
			}
		}

		/// <summary>
		/// Controls the appearance and functionality of the combo box.
		/// </summary>
		[DefaultValue(ComboStyle.Combo), LocalizableAttribute(false)]
		[Description("Controls the appearance and functionality of the combo box")]
		public ComboStyle ComboStyle
		{
			get { return _comboStyle; }
			set 
			{ 
				if (!Enum.IsDefined(typeof(ComboStyle), value))
					throw new InvalidEnumArgumentException();
				if (value != _comboStyle)
				{
				    _comboStyle = value;
					// Combo maps to the Combo edit style and every other value maps to
					// DropDownList, which recreates or removes the text box.
					if (_comboStyle == ComboStyle.Combo)
						Style = EditStyle.Combo;
					else
						Style = EditStyle.DropDownList;
				}
			}
		}
		/// <summary>
		/// Indicates whether a System.Windows.Forms.TextBoxBase control uses multiple lines.
		/// </summary>
		private bool Multiline
		{
			get { return isMultiline; }
			set 
			{
				if (isMultiline != value)
				{
					isMultiline = value;
					if (textBox != null)
					{
						textBox.WordWrap = isMultiline;
						textBox.Multiline =  isMultiline;
                        invalidateLayout();
					}
					else
						Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the control has input focus.
		/// </summary>			
		public override bool Focused
		{
			get
			{
				return ContainsFocus;
			}
		}

		[Description("Determines the horizontal alignment of the image.")]
		[DefaultValue(ImageHorizontalAlignment.BeforeText)]
		[Localizable(false)]
		public ImageHorizontalAlignment ImageHorizontalAlignment
		{
			get { return this._imageHAlign; }
			set
			{
				if (this._imageHAlign != value)
				{
					this._imageHAlign = value;
                    invalidateLayout();
				}
			}
		}

		[Description("Determines the vertical alignment of the image.")]
		[DefaultValue(ImageVerticalAlignment.Center)]
		[Localizable(false)]
		public ImageVerticalAlignment ImageVerticalAlignment
		{
			get { return this._imageVAlign; }
			set
			{
				if (this._imageVAlign != value)
				{
					this._imageVAlign = value;
                    invalidateLayout();
				}
			}
		}
		/// <summary>
		/// Text Alignment.
		/// </summary>
		[DefaultValue(TextAlignment.Near)]
		[Description("Determines how the the text is aligned")]
		[Localizable(false)]
		public TextAlignment TextAlignment
		{
			get { return this._textAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(TextAlignment), value))
					throw new ArgumentException();
				else if (value != this._textAlignment)
				{
					this._textAlignment = value;
					setTextAlignment();
					// The cached format is disposed and cleared so the StringFormat getter
					// rebuilds it with the new alignment on next use.
					if (this._stringFormat != null)
					{
						this._stringFormat.Dispose();
						this._stringFormat = null;
					}
					invalidateLayout();
				}
			}
		}
		private void setTextAlignment()
		{
			if (this.textBox != null)
			{
				switch (this._textAlignment)
				{
					case TextAlignment.Center:
						this.textBox.TextAlign = HorizontalAlignment.Center;
						break;
					case TextAlignment.Far:
						this.textBox.TextAlign = HorizontalAlignment.Right;
						break;
					default:
						this.textBox.TextAlign = HorizontalAlignment.Left;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the combo modifies the case of characters as they are typed.
		/// </summary>
		[DefaultValue(CharacterCasing.Normal), Localizable(true), Description("Specifies whether the control modifies the case of characters as they are typed.")]
		public CharacterCasing CharacterCasing
		{
			get { return this._characterCasing; }
			set
			{
				if (this._characterCasing != value)
				{
					this._characterCasing = value;
					if (this.textBox != null)
					{
						this.textBox.CharacterCasing = value;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the control can accept dragged data.
		/// </summary>
		public override bool AllowDrop
		{
			get
			{
				return _allowDrop;
			}
			set
			{
				if (value != _allowDrop)
				{
					UIPermission perm = new UIPermission(UIPermissionClipboard.AllClipboard);
					perm.Assert();
					try
					{
						_allowDrop = value;
						if (textBox != null)
						{
							base.AllowDrop = false;
							textBox.AllowDrop = _allowDrop;
						}
						else
							base.AllowDrop = _allowDrop;
					}
					finally
					{
						CodeAccessPermission.RevertAssert();
					}
				}
			}
		}
		/// <summary>
		/// Gets a reference to the TextBox control of the combo.
		/// </summary>
		[Browsable(false)]
		public TextBox TextBox
		{
			get { return textBox; }
		}

		/// <summary>
		/// Indicates whether the control should display an image.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(true)]
		[Description("Indicates whether the control should display an image.")]
		public bool HasImage
		{
			get { return _hasImage; }
			set
			{
				if (value != _hasImage)
				{
					_hasImage = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Indicates whether the control should display text.
		/// </summary>
		[Description("Indicates whether the control should display text.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool HasText
		{
			get { return _hasText; }
			set
			{
				if (value != _hasText)
				{
					_hasText = value;
					// Changing HasText adds or removes nothing by itself, because createTextBox
					// decides only by Style. The call still refreshes the layout.
					createTextBox();
					invalidateLayout();
				}
			}
		}

		internal void SetPadding(int top, int bottom, int left, int right)
		{
			topPadding = top;
			bottomPadding = bottom;
			leftPadding = left;
			rightPadding = right;
			invalidateLayout();
		}

		internal int ImageIndex
		{
			get { return iImageIndex; }
			set
			{
				if (iImageIndex != value)
				{
					iImageIndex = value;
					invalidateLayout();
				}
			}
		}

		// UIComboBox (036) sets the shown image through these when its selected item changes.
		internal void setImageIndex(int value)
		{
			ImageIndex = value;
		}

		internal void setImageKey(string value)
		{
			if (imageKey != value)
			{
				imageKey = value;
				invalidateLayout();
			}
		}

		/// <summary>
		/// Selects a range of the text in the edit portion of the control.
		/// </summary>
		public void Select(int start, int length)
		{
			if (textBox != null)
				textBox.Select(start, length);
		}

		internal bool isDesignMode()
		{
			return DesignMode;
		}

		/// <summary>
		/// True while the items are added by code; false while they are built from a data source
		/// (UIComboBox's DataSource setter reports it through internalDataBinding).
		/// </summary>
		internal bool UseCustomBindings
		{
			get { return useCustomBindings; }
		}

		internal void internalDataBinding(bool noDataSource)
		{
			useCustomBindings = noDataSource;
		}

		/// <summary>
		/// The ImageList that contains the images used in the control.
		/// </summary>
		[Description("The ImageList that contains the images used in the control.")]
		[DefaultValue(null)]
		[Localizable(true)]
		public ImageList ImageList
		{
			get { return _imageList; }
			set
			{
				if (_imageList != value)
				{
					_imageList = value;
					if (dropTreeListControl != null)
						dropTreeListControl.Images = value;
					invalidateLayout();
				}
			}
		}

		/// <summary>
		/// Represents the format style used to draw the items.
		/// </summary>
		[Description("Represents the format style used to draw the items")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle ItemsFormatStyle
		{
			get
			{
				if (formatStyleItems == null)
					formatStyleItems = new UIFormatStyle(this);
				return formatStyleItems;
			}
		}

		/// <summary>
		/// Represents the format style used to draw the selected item.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the format style used to draw the selected item")]
		public UIFormatStyle SelectedItemFormatStyle
		{
			get
			{
				if (formatStyle == null)
					formatStyle = new UIFormatStyle(this);
				return formatStyle;
			}
		}

		/// <summary>
		/// Selects the text between two positions of the text box.
		/// </summary>
		internal void textBoxSelect(int start, int end)
		{
			if (textBox != null)
			{
				int selectionStart, selectionLength;
				// Start and end may come in either order. For example, (5, 2) selects from 2 with
				// length 3, and equal values give an empty selection at that position.
				if (start < end)
				{
					selectionStart = start;
					selectionLength = end - start;
				}
				else
				{
					selectionStart = end;
					selectionLength = start - end;
				}
				textBox.Select(selectionStart, selectionLength);
				textBox.ScrollToCaret();
			}
		}

		/// <summary>
		/// Indicates whether literals should be included when updating a masked value.
		/// </summary>
		[Description("Indicates whether literals should be included when updating a masked value.")]
		[DefaultValue(true)]
		[Localizable(true)]
		public bool IncludeLiterals
		{
			get { return _includeLiterals; }
			set
			{
				if (_includeLiterals != value)
					_includeLiterals = value;
			}
		}

		/// <summary>
		/// Indicates the maximum number of entries to display in the dropdown list.
		/// </summary>
		[DefaultValue(8)]
		[Description("Indicates the maximum number of entries to display in the dropdown list.")]
		public int MaxDropDownItems
		{
			get { return _maxDropDownItems; }
			set { _maxDropDownItems = value; }
		}

		/// <summary>
		/// Indicates the maximum width of the dropdown list.
		/// </summary>
		[DefaultValue(-1)]
		[Description("Indicates the maximum of the dropdown list.")]
		public int MaxDropDownWidth
		{
			get { return _maxDropDownWidth; }
			set { _maxDropDownWidth = value; }
		}

		internal int MaxLength
		{
			get
			{
				// Without a text box the length reads as 0 and writes are dropped.
				if (textBox == null)
					return 0;
				return textBox.MaxLength;
			}
			set
			{
				if (textBox != null)
					textBox.MaxLength = value;
			}
		}

		internal UIControlAppearance ControlAppearance
		{
			get { return controlAppearance; }
			set
			{
				if (controlAppearance != value)
				{
					controlAppearance = value;
					OnControlStyleChanged();
				}
			}
		}

		internal Janus.Windows.UI.DropDownAnimation DropDownAnimation
		{
			get { return _dropDownAnimation; }
			set
			{
				if (!Enum.IsDefined(typeof(Janus.Windows.UI.DropDownAnimation), value))
					throw new InvalidEnumArgumentException();
				// The value is only checked against the enum and stored.
				_dropDownAnimation = value;
			}
		}

		/// <summary>
		/// Passes the control appearance on to the drop-down list.
		/// </summary>
		protected virtual void OnControlStyleChanged()
		{
			if (dropTreeListControl != null)
				dropTreeListControl.SetControlsLayout(ControlAppearance);
		}

		/// <summary>
		/// Occurs when the ReadOnly property value has changed.
		/// </summary>
		[Description("Event fired when the ReadOnly property has changed.")]
		public event EventHandler ReadOnlyChanged
		{
			add { Events.AddHandler(EventReadOnlyChanged, value); }
			remove { Events.RemoveHandler(EventReadOnlyChanged, value); }
		}
		
		/// <summary>
		/// Raises the <see cref="E:ReadOnlyChanged"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnReadOnlyChanged(EventArgs e)
		{
			EventHandler evh = Events[EventReadOnlyChanged] as EventHandler;
			if (evh != null) evh(this, e);
		}

        /// <summary>
        /// Occurs when the DropDown list is closed.
        /// </summary>
        [Description("Event fired when the drop down list is closed.")]
        public event EventHandler Closed
        {
            add { Events.AddHandler(EventClosed, value); }
            remove { Events.RemoveHandler(EventClosed, value); }
        }

        /// <summary>
        /// Raises the <see cref="E:Closed"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected virtual void OnClosed(EventArgs e)
        {
            EventHandler evh = Events[EventClosed] as EventHandler;
            if (evh != null) evh(this, e);
        }

		/// <summary>
		/// Occurs when the DropDown list is about to be shown.
		/// </summary>
		[Description("Event fired when the drop down list is about to be displayed.")]
		public event System.ComponentModel.CancelEventHandler DroppingDown
		{
			add { Events.AddHandler(EventDroppingDown, value); }
			remove { Events.RemoveHandler(EventDroppingDown, value); }
		}

		/// <summary>
		/// Raises the <see cref="E:DroppingDown"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected virtual void OnDroppingDown(System.ComponentModel.CancelEventArgs e)
		{
			System.ComponentModel.CancelEventHandler	evh = Events[EventDroppingDown] as System.ComponentModel.CancelEventHandler;
			if (evh != null) evh(this, e);
		}

		/// <summary>
		/// Occurs when the DropDown list is shown.
		/// </summary>
		[Description("Event fired when the drop-down list is shown.")]
		public event EventHandler DropDown;

		/// <summary>
		/// Raises the <see cref="E:DropDown"/> event.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected virtual void OnDropDown(EventArgs e)
		{
			if (this.DropDown != null)
				DropDown(this, e);
		}

		#region Mouse Wheel Support

		/// <summary>
		/// Processes a turn of the mouse wheel.
		/// </summary>
		/// <param name="delta">The number of wheel notches turned.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal virtual void OnDoMouseWheel(int delta)
		{
		}

		/// <summary>
		/// Processes the WndProc event.
		/// </summary>
		/// <param name="msg"><see cref="Message" /> instance containing the event data.</param>
		protected override void WndProc(ref Message msg)
		{
			// Wheel messages are consumed here and are not passed to base.WndProc, so the standard
			// MouseWheel event is not raised for them.
			if (msg.Msg == 0x020A) //WM_MOUSEWHEEL
			{
				// The high word of WParam carries the signed wheel delta, which is taken as a
				// 16-bit value. Dividing by 120 turns it into notches. For example, a delta
				// of 240 in the high word gives 240 / 120 = 2.
				Int32 p = unchecked((Int32)msg.WParam.ToInt64());
				int foo = unchecked((short)(p >> 16)) / 120;
				this.OnDoMouseWheel(foo);
			}
            else
                base.WndProc(ref msg);
		}
		#endregion

		internal char TextBoxCharacter
		{
			get { return _textBoxCharacter; }
			set
			{
				if (_textBoxCharacter != value)
				{
					_textBoxCharacter = value;
					// Switching to Text and back forces createTextBox to dispose the text box and
					// build a new one. Any text box settings not restored in createTextBox are
					// lost.
					EditStyle lastStyle = style;
					Style = EditStyle.Text;
					Style = lastStyle;
				}
			}
		}
	}
}
