/*
 * Draws and drives a push button whose look depends on a set of hot, pressed and drop-down flags.
 * Mouse, keyboard, focus and menu events change these flags, and each change repaints the control.
 * Setters that affect layout call UpdateData, which marks the layout dirty so that the next
 * OnPaint runs CalculateInnerData before drawing. OnPaint then builds a format style from the
 * flags and draws the background, the image, the text and the focus rectangle. The image comes
 * from the first source found: the Image property, then the associated command's image, then an
 * ImageList entry chosen by state. A click raises the Click event only while a pressed flag is
 * set; it then sets the form's DialogResult and invokes the associated menu command.
 */
namespace Janus.Windows.EditControls {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using Janus.Windows.UI;
	using System.Drawing.Drawing2D;
	using System.Drawing.Text;
	using System.Windows.Forms;
	using Janus.Windows.UI.CommandBars;
	using Janus.Windows.UI.Internal;
	using Janus.Windows.UI.Design;
	using Appearance = Janus.Windows.UI.Appearance;
	using BorderStyle = Janus.Windows.UI.BorderStyle;
	using ImageIndexConverter = Janus.Windows.UI.Design.ImageIndexConverter;
	
	/// <summary>
	/// Represents a Windows button control
	/// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	public partial class UIButton : Control, IFormatStyleOwner, IButtonControl {
        #region Data Structures

		/// <summary>
		/// Created in InitializeComponent and disposed only on the managed path of Dispose.
		/// </summary>
		private Container components;
		/// <summary>
		/// Supplies the default background colours used in GetParentUIStateStyles; the VisualStyle
		/// setter and OnSystemColorsChanged refresh it with _colors.a(_visualStyle), so a style
		/// change reaches the palette before the repaint.
		/// </summary>
		internal JNSE _colors;
		/// <summary>
		/// Face, drop-down, text and image rectangles are read by the paint methods and by the
		/// mouse handlers; Rectangle.Contains is false for an empty rectangle, so an empty
		/// _rectDropDown means no press ever counts as a drop-down press.
		/// </summary>
		private Rectangle _rectFace;
		private Rectangle _rectDropDown;
		private Rectangle _rectText;
		internal Rectangle _rectImage;
		/// <summary>
		/// Set only by CheckLicense; GetLicense dereferences it, so CheckLicense must have run
		/// first.
		/// </summary>
		private UIBarsLicenseProvider.bm _license;
		private DialogResult _dialogResult;
		/// <summary>
		/// Set by NotifyDefault. Together with _highlightActiveButton and Enabled, it makes
		/// non-Standard styles paint as selected and makes DrawComponentBorder add a black frame.
		/// </summary>
		private bool _isActive;
		/// <summary>
		/// CreateStringFormat adds NoWrap and ellipsis trimming only when this is false.
		/// </summary>
		private bool _wordWrap = true;
		private Image _image;
		private Icon _icon;
		/// <summary>
		/// When it is non-empty and some image source exists, GetImageSize returns this size
		/// instead of the image's own size.
		/// </summary>
		private Size _imageSize;
		private ButtonStyle _buttonStyle;
		private ImageList _imageList;
		/// <summary>
		/// All four indexes use -1 for unset. GetImageIndex replaces a negative index with the
		/// associated command's index and ignores any index outside the ImageList's range.
		/// </summary>
		private int _imageIndex = -1;
		private int _hotImageIndex = -1;
		private int _disabledImageIndex = -1;
		private int _pressedImageIndex = -1;
		private TextAlignment _textHorizontalAlignment;
		private TextAlignment _textVerticalAlignment;
		private ImageHorizontalAlignment _imageHorizontalAlignment = ImageHorizontalAlignment.BeforeText;
		private ImageVerticalAlignment _imageVerticalAlignment;
		private Appearance _appearance;
		private string _toolTipText = global::b.a("");
		private bool _useThemes = true;
		private UIFormatStyle _activeFormatStyle;
		private UIStateStyles _stateStyles;
		private Color _flatBorderColor;
		/// <summary>
		/// The VisualStyle setter maps Default to Standard, so the setter never stores Default
		/// here.
		/// </summary>
		private VisualStyle _visualStyle = VisualStyle.Standard;
		private bool _highlightActiveButton = true;
		private bool _showFocusRectangle = true;
		/// <summary>
		/// An empty key means no associated command; GetAssociatedCommand checks the length before
		/// it looks up the key.
		/// </summary>
		private string _associatedUICommand = "";
        private UIContextMenu _dropDownContextMenu;
		/// <summary>
		/// Hot flag of the main face, set by mouse movement and keyboard presses.
		/// </summary>
		private bool _isHot;
		/// <summary>
		/// Pressed flag of the main face; OnClick does nothing unless IsPressed() is true, which
		/// depends mainly on this flag.
		/// </summary>
		private bool _isPressed;
        /// <summary>
        /// True only while DropDown is inside its Show call. While it is true, IsDropDownHot and
        /// IsDropDownPressed both report true and OnClick skips the click work.
        /// </summary>
        private bool _dropDownForceClosed;
		/// <summary>
		/// Pressed flag of the drop-down part, read through IsDropDownPressed.
		/// </summary>
		private bool _isSelectedState;
		/// <summary>
		/// Hot flag of the drop-down part, read through IsDropDownHot.
		/// </summary>
		private bool _isSelected;
        /// <summary>
        /// Set by CalculateAvailableArea to the client rectangle shrunk by the border width of the
        /// current appearance.
        /// </summary>
        private Rectangle _rectAvailableImageArea;
        /// <summary>
        /// Set by UpdateData; OnPaint recomputes the inner layout only when this is true.
        /// </summary>
        private bool _dirtyStateImage;
        /// <summary>
        /// One of two tooltip mechanisms: EnableToolTip uses this handler when JNSCW.c() is true
        /// and the standard ToolTip otherwise. DisposeToolTip releases whichever exists.
        /// </summary>
        private CustomToolTip _toolTipHandler;
        private ToolTip _toolTip;
	    /// <summary>
	    /// Exists only during a themed OnPaint: it is created at the start of that branch and
	    /// released and nulled at the end. DrawText tests it for null to choose normal or
	    /// disabled-style text.
	    /// </summary>
	    private JNSCX _visualStyles;
        #endregion

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="Control"/> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing) {
			// The component container is disposed only when disposing is true.
			if (disposing && components != null)
				components.Dispose();
			
            // Tooltip objects are released on both the disposing and the finalizing path.
            DisposeToolTip();
            
            base.Dispose(disposing);
		}

        /// <summary>
        /// Gets the Control License Key
        /// </summary>
        internal UIBarsLicenseProvider.bn GetLicense() {
			// Throws a NullReferenceException if CheckLicense has not assigned _license yet.
			return _license.a();
		}

		/// <summary>
		/// Gets the license for the control
		/// </summary>
		internal void CheckLicense() {
			// At runtime the current LicenseContext is replaced by a JNSDD instance for the
			// validation. The lock on typeof(LicenseManager) serialises this swap with other
			// callers that take the same lock. At design time the existing context validates
			// directly. LicenseManager.Validate throws LicenseException when no licence can be
			// granted.
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
				lock (typeof (LicenseManager)) {
					LicenseContext previousContext = LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new JNSDD();
						// Locking with the static _contextLocker stops other code from replacing
						// the context while Validate runs; UnlockContext must be called with the
						// same object.
						LicenseManager.LockContext(_contextLocker);
						_license = (UIBarsLicenseProvider.bm)LicenseManager.Validate(typeof (UIButton), this);
					}
					finally {
						// Unlocking comes before the restore because LicenseManager rejects a
						// change to CurrentContext while the context is locked. The finally block
						// restores the previous context even when Validate throws.
						LicenseManager.UnlockContext(_contextLocker);
						LicenseManager.CurrentContext = previousContext;
					}
				}
			}
			else _license = (UIBarsLicenseProvider.bm)LicenseManager.Validate(typeof (UIButton), this);
		}

        #region Properties

        #region IButtonControl Members

        /// <summary>
        /// Gets or sets the dialog result produced in a modal form by clicking the button.
        /// </summary>
        /// <returns>One of the <see cref="DialogResult"/> values. The default value is DialogResult.None.</returns>
        [DefaultValue(DialogResult.None)]
        [Description("The dialog result produced in a modal form by clicking the button.")]
		public DialogResult DialogResult {
			// OnClick copies this value to the containing form only when it is not None.
			get { return _dialogResult; }
			set { _dialogResult = value; }
		}

        /// <summary>
        /// Notifies the button whether it is the default button.
        /// </summary>
        /// <param name="value">true to notify the button it is the default button; otherwise, false.</param>
        public void NotifyDefault(bool value) {
            // The form calls this as the default button changes. Standard style sends the change
            // through UpdateData; other styles only repaint, because OnPaint reads _isActive
            // through highlightDefault.
            _isActive = value;
            
            if (VisualStyle == VisualStyle.Standard) {
                UpdateData();
                return;
            }
            Invalidate();
        }

        /// <summary>
        /// Generates a <see cref="Control.Click"/> event for the control.
        /// </summary>
        public void PerformClick() {
            // A disabled button neither validates nor clicks.
            if (!this.Enabled)
                return;
            
            // Validation.
            for (Control parent = DrawingHelper.b(this); parent != null; parent = DrawingHelper.b(parent)) {
                if (parent is ContainerControl) {
                    ContainerControl container = (ContainerControl) parent;
                    if (container.Validate())
                        break;
                    
                    return;
                }
            }

            // Compares the ButtonStyle property, not EffectiveButtonStyle, so a Default-style
            // button with a menu does not open it here.
            if (ButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown && DropDownContextMenu  != null)
                DropDown();

            // OnClick returns at once unless IsPressed() is true, so the pressed flag must be set
            // before the call or a click from code would raise nothing.
            SetPressedState(true);
            this.OnClick(EventArgs.Empty);
        }

		#endregion
		#endregion
        
        #region Constructors

        /// <summary>
        /// Gives a new button a 75 by 23 pixel size.
        /// </summary>
        private void InitializeComponent() {
			components = new Container();
            Size = new Size(75, 23);
		}

		/// <summary>
		/// Called back by a format style the control owns when that style changes; UpdateData
		/// forces layout and repaint.
		/// </summary>
		void IFormatStyleOwner.PropertyChange() {
			UpdateData();
		}

		Control IFormatStyleOwner.Owner {
            get { return this; }
        }
        #endregion
        
        #region Propiedades
        
        #region Non control properties

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color BackColor {
            // Hidden from the designer; painting takes its background from _colors and the state
            // styles, not from this property.
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new Color ForeColor {
            // Hidden from the designer, but GetParentUIStateStyles still copies it into the normal
            // FormatStyle's ForeColor.
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text wraps to the next line when necessary.
        /// </summary>
        [Description("Indicates whether the control automatically wraps words to the beginning of the next line when necessary.")]
        [DefaultValue(true)]
        public bool WordWrap {
            get { return _wordWrap; }
            set {
                // As in the other layout setters, assigning the current value changes nothing, and
                // a real change goes through UpdateData.
                if (_wordWrap != value) {
                    _wordWrap = value;
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Indica la imagen que se muestra en el botón.
        /// </summary>
        [DefaultValue((string) null)]
        [Description("Represents the image that is displayed on the button control.")]
        public Image Image {
            get { return _image; }
            set {
                if (_image != value) {
                    _image = value;
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Represents the Icon displayed on the button.
        /// </summary>
        [DefaultValue((string) null)]
        [Description("Represents the Icon displayed on the button.")]
		public Icon Icon {
			get { return _icon; }
			set {
				// An icon takes precedence over an image when GetImageSize picks the size, and
				// both are handed to the image drawing call.
				if (_icon != value) {
					_icon = value;
					UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the image to be used on the button as displayed in the ImageList.
		/// </summary>
		/// <remarks>
		/// <para>If none size is specified, the ImageList size is used.</para>
		/// </remarks>
		[Localizable(true)]
		[Description("The size used to draw images and icons on panels")]
		public Size ImageSize {
			get { return _imageSize; }
			set {
				if (_imageSize != value) {
					_imageSize = value;
					UpdateData();
				}
			}
		}
		/// <summary>
		/// Method used to control the persistence of the ImageSize property.
		/// </summary>
		public bool ShouldSerializeImageSize() {
			// Persisted only when it differs from 16 by 16, the size ResetImageSize restores.
			return _imageSize.Width != 16 || _imageSize.Height != 16;
		}
	
		/// <summary>
		/// Method used to reset the ImageSize property.
		/// </summary>
		public void ResetImageSize() {
			ImageSize = new Size(16, 16);
		}

        /// <summary>
        /// Gets or sets the style and behavior of the button.
        /// </summary>
        [DefaultValue(ButtonStyle.Default)]
        [Description("Specifies the style and behavior of the button")]
        public ButtonStyle ButtonStyle {
            get { return _buttonStyle; }
            set {
                // Values outside the enum throw InvalidEnumArgumentException before anything is
                // stored.
                if (!Enum.IsDefined(typeof(ButtonStyle), value))
                    throw new InvalidEnumArgumentException();
                if (_buttonStyle != value) {
                    _buttonStyle = value;
                    UpdateData();
                }
            }
        }

		/// <summary>
		/// Gets or sets a reference to an <see cref="ImageList"/> that contains the images to display in the face of the control.
		/// </summary>
		[DefaultValue((string) null)]
		[Description("The image list to get the image to display in the face of the control.")]
		public ImageList ImageList {
			get { return _imageList; }
			set {
				if (_imageList != value) {
					// A new list triggers a relayout only when ImageIndex is set; Hot, Pressed and
					// Disabled indexes alone do not trigger one here.
					_imageList = value;
                    if (_imageIndex != -1)
                        UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the image in the <see cref="ImageList"/> to display in the face of the control.
		/// </summary>
		[Localizable(true)]
        [Editor(typeof(SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The index of the image in the image list to display in the face of the control.")]
        [TypeConverter(typeof(ImageIndexConverter))]
        [DefaultValue(-1)]public int ImageIndex {
			get { return _imageIndex; }
			set {
				if (_imageIndex != value) {
					_imageIndex = value;
                    // Without an ImageList, GetImageIndex never reads the indexes, so a relayout
                    // is needed only when a list is present.
                    if (_imageList != null) 
                        UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed by the button when the mouse is over it.
		/// </summary>
		[Localizable(true)]
		[Editor(typeof (SmallImageIndexEditor), typeof (System.Drawing.Design.UITypeEditor))]
        [DefaultValue(-1)]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Description("Represents the image list index value of the image displayed by the control when the mouse is over it.")]
		public int HotImageIndex {
			get { return _hotImageIndex; }
			set {
				if (_hotImageIndex != value) {
					_hotImageIndex = value;
					if (ImageList != null) UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed by the button when it is disabled.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(-1)]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor(typeof(SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Represents the image list index value of the image displayed by the button when it is disabled.")]
		public int DisabledImageIndex {
			get { return _disabledImageIndex; }
			set {
				if (_disabledImageIndex != value) {
					_disabledImageIndex = value;
                    // The disabled index is used only while the button is disabled, so only then
                    // does a change trigger a relayout.
                    if (!Enabled && ImageList != null) UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the image list index value of the image displayed by the control when it is pressed.
		/// </summary>
		[Localizable(true)]
		[DefaultValue(-1)]
        [TypeConverter(typeof(ImageIndexConverter))]
        [Editor(typeof(SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The image list index value of the image displayed by the control when it is pressed.")]
		public int PressedImageIndex {
			get { return _pressedImageIndex; }
			set {
				if (_pressedImageIndex != value) {
					_pressedImageIndex = value;
					if (ImageList != null) UpdateData();
				}
			}
		}

        /// <summary>
        /// Gets or sets the horizontal alignment of the text.
        /// </summary>
        [DefaultValue(TextAlignment.Center)]
        [Localizable(false)]
        [Description("Determines the horizontal alignment of the text.")]
        public TextAlignment TextHorizontalAlignment {
            get { return _textHorizontalAlignment; }
            set {
                // Undefined enum values throw ArgumentException and leave the old alignment in
                // place.
                if (!Enum.IsDefined(typeof(TextAlignment), value))
                    throw new ArgumentException();
                if (value != _textHorizontalAlignment) {
                    _textHorizontalAlignment = value;
                    UpdateData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the text.
        /// </summary>
        [Localizable(false)]
        [DefaultValue(TextAlignment.Center)]
        [Description("Determines the vertical alignment of the text.")]
        public TextAlignment TextVerticalAlignment {
            get { return _textVerticalAlignment; }
            set {
                // Same check as the horizontal alignment: undefined values throw and nothing is
                // stored.
                if (!Enum.IsDefined(typeof(TextAlignment), value))
                    throw new ArgumentException();
                if (value != _textVerticalAlignment) {
                    _textVerticalAlignment = value;
                    UpdateData();
                }
            }
        }

		/// <summary>
		/// Gets or sets the horizontal alignment for the current button's image.
		/// </summary>
		[Description("Determines the horizontal alignment of the image.")]
		[DefaultValue(ImageHorizontalAlignment.BeforeText)]
		public ImageHorizontalAlignment ImageHorizontalAlignment {
			get { return _imageHorizontalAlignment; }
			set {
				if (_imageHorizontalAlignment != value) {
					_imageHorizontalAlignment = value;
					UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment for the current button's image.
		/// </summary>
		[Description("Determines the vertical alignment of the image.")]
		[DefaultValue(ImageVerticalAlignment.Center)]
		public ImageVerticalAlignment ImageVerticalAlignment {
			get { return _imageVerticalAlignment; }
			set {
				if (_imageVerticalAlignment != value) {
					_imageVerticalAlignment = value;
					UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the visual appearance of the button.
		/// </summary>
		[Description("Specifies the visual appearance of the control.")]
		[DefaultValue(Appearance.Light3D)]
		public Appearance Appearance {
			get { return _appearance; }
			set {
				// Undefined values throw InvalidEnumArgumentException before anything is stored.
				if (!Enum.IsDefined(typeof(Appearance), value))
					throw new InvalidEnumArgumentException();
				if (_appearance != value) {
					_appearance = value;
					UpdateData();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text that is shown when the mouse hovers over the control.
		/// </summary>
		[Description("The text that is shown when the mouse hovers over the control.")]
		[DefaultValue(""), Localizable(true)]
		public string ToolTipText {
			get { return _toolTipText; }
			// Only stored here; it takes effect the next time SetHotState makes the button hot and
			// passes it to EnableToolTip.
			set { _toolTipText = value; }
		}

        /// <summary>
        /// Gets or sets a value that specifies if the component should use themes.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        public bool UseThemes {
            get { return _useThemes; }
            set {
                if (_useThemes != value) {
                    _useThemes = value;
                    // Keeps the drop-down menu's theme setting in step with the button, in the
                    // same way as the DropDownContextMenu setter.
                    if (_dropDownContextMenu != null)
                        if (UseThemes)
                            _dropDownContextMenu.UseThemes = InheritableBoolean.True;
                        else
                            _dropDownContextMenu.UseThemes = InheritableBoolean.False;
                    
                    UpdateData();
                }
            }
        }

		/// <summary>
		/// Gets the <see cref="UIFormatStyle"/> used for the control when it has the focus.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object used to draw the button when it has the focus.")]
		public UIFormatStyle ActiveFormatStyle {
			// Read-only; when the control contains the focus, getControlFormatStyle layers this
			// style over the normal style.
			get { return _activeFormatStyle; }
		}

		/// <summary>
		/// Gets the <see cref="UIStateStyles"/> used for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the object that holds the format styles used to draw the button in its different states.")]
		public UIStateStyles StateStyles {
			// Read-only; GetParentUIStateStyles combines these styles with the built-in defaults.
			get { return _stateStyles; }
		}

		/// <summary>
		/// Gets or sets the border color of the button when it is drawn with Flat appearance.
		/// </summary>
		[Description("The color of the border of the control when it´s border is Flat.")]
		public Color FlatBorderColor {
			get { return _flatBorderColor; }
			set {
				// Only painting uses the border colour, so a repaint is enough and no relayout is
				// needed.
				if (_flatBorderColor != value) {
					_flatBorderColor = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Method used to reset the FlatBorderColor property.
		/// </summary>
		public void ResetFlatBorderColor() {
			FlatBorderColor = SystemColors.ControlDark;
		}
	
		/// <summary>
		/// Method used to control the persistence of the FlatBorderColor property.
		/// </summary>
		public bool ShouldSerializeFlatBorderColor() {
			// Persisted only when it differs from SystemColors.ControlDark, the value
			// ResetFlatBorderColor restores.
			return !_flatBorderColor.Equals(SystemColors.ControlDark);
		}
		
		/// <summary>
		/// Gets or sets the visual appearance style to which the control will be formatted after.
		/// </summary>
		[DefaultValue(VisualStyle.Standard)]
		[Description("Specifies after which appearance style the control will be formatted")]
		public VisualStyle VisualStyle {
			get { return _visualStyle; }
			set {
				if (!Enum.IsDefined(typeof(VisualStyle), value))
					throw new InvalidEnumArgumentException();
				// Default passes the enum check but is stored as Standard.
				if (value == VisualStyle.Default)
					value = VisualStyle.Standard;

				if (_visualStyle != value) {
					_visualStyle = value;
					// The menu follows the new style, and the palette is refreshed before
					// UpdateData so the next paint uses the new colours.
					if (_dropDownContextMenu != null)
						_dropDownContextMenu.VisualStyle = VisualStyle;
                    
                    _colors.a(_visualStyle);
					UpdateData();
				}
			}
		}

        /// <summary>
		/// Gets or sets a value indicating whether the button will be highlighted when its is the default one.
        /// </summary>
		[Description("Indicaties whether the button will be highlighted when active.")]
        [DefaultValue(true)]
        public bool HighlightActiveButton {
            get { return _highlightActiveButton; }
            set {
                if (_highlightActiveButton != value) {
                    _highlightActiveButton = value;
                    UpdateData();
                }
            }
        }

	    /// <summary>
		/// Gets or sets a value indicating whether the control should display focus rectangles.
        /// </summary>
        [DefaultValue(true)]
		[Description("Indicates whether the control should display focus rectangles on the tab pages.")]
		public bool ShowFocusRectangle {
			get { return _showFocusRectangle; }
			set {
				if (_showFocusRectangle != value) {
					_showFocusRectangle = value;
					Invalidate();
				}
			}
		}
        
        /// <summary>
        /// Gets or sets the Key of the <see cref="UICommand"/> in the <see cref="DropDownContextMenu"/> that will behave as the default command.
		/// For instance when the user clicks in the button the <see cref="Control.Click"/> event of the command will be fired.
        /// </summary>
        [Localizable(true)]
		[DefaultValue("")]
		[Description("Represents the Key of the UICommand in the DropDownContextMenu that will behave as the default command. For instance when the user clicks in the button the Click event of the command will be fired")]
        [Editor(typeof(AssociatedCommandEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(AssociatedCommandConverter))]
		public string AssociatedUICommand {
			get { return _associatedUICommand; }
			set {
				// Changing the key does not repaint; the command is looked up again each time an
				// image, style or click needs it.
				if (_associatedUICommand != value) {
					_associatedUICommand = value;
				}
			}
		}

		/// <summary>
		/// Looks the key up in the menu's Commands through Commands.b. It returns null when the key
		/// is empty or no menu is set, and every caller tests for null first.
		/// </summary>
		internal UICommand GetAssociatedCommand() {
			if (_associatedUICommand.Length > 0 && DropDownContextMenu != null)
				return DropDownContextMenu.Commands.b(_associatedUICommand);
			return null;
		}

        /// <summary>
        /// Gets or sets the menu to be displayed in the drop-down button.
        /// </summary>
        [DefaultValue((string) null)]
        [Editor(typeof(ContextMenuEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Represents the menu to be displayed in the drop-down button.")]
        [TypeConverter(typeof(ContextMenuConverter))]
		public virtual UIContextMenu DropDownContextMenu {
			get { return _dropDownContextMenu; }
			set {
				if (_dropDownContextMenu != value) {
					_dropDownContextMenu = value;
					if (_dropDownContextMenu != null) {
						_dropDownContextMenu.VisualStyle = VisualStyle;
						if (UseThemes)
							_dropDownContextMenu.UseThemes = InheritableBoolean.True;
						else
							_dropDownContextMenu.UseThemes = InheritableBoolean.False;
					}
					UpdateData();
				}
			}
		}

		/// <summary>
		/// The button counts as hot when the face is hot or the drop-down part is hot, and the
		/// drop-down part is always hot while the menu is showing.
		/// </summary>
		internal bool IsHot() {
			if (!_isHot && IsDropDownHot())
				return true;
			return _isHot;
		}

		internal void SetHotState(bool value) {
			if (_isHot != value) {
				_isHot = value;
				if (_isHot)
                    EnableToolTip(_toolTipText);
                else
                    EnableToolTip(global::b.a(""));
				Invalidate();
			}
		}

		internal bool IsPressed() {
			// The drop-down press counts for the whole button only when ButtonStyle is set to
			// DropDown explicitly.
			if (!_isPressed && IsDropDownPressed() && ButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)
				return true;
			return _isPressed;
		}

		internal void SetPressedState(bool value) {
			if (_isPressed != value) {
				_isPressed = value;
				Invalidate();
			}
		}

		private bool IsDropDownPressed() {
			// While DropDown is showing the menu, the arrow part always draws as pressed.
			if (_dropDownForceClosed)
				return true;
			
			// In DropDown style a press on the face also counts as a press on the arrow, because
			// the whole button opens the menu.
			if (!_isSelectedState && _isPressed && ButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)
				return true;

			return _isSelectedState;
		}

		private void SetDropDownPressedState(bool value) {
			// Repaints only on a real change, as do the other state setters.
			if (_isSelectedState != value) {
				_isSelectedState = value;
				Invalidate();
			}
		}

		private bool IsDropDownHot() {
			// The drop-down part stays hot while the menu is open, even after the mouse has left.
			if (_dropDownForceClosed)
				return true;

			return _isSelected;
		}

		private void SetDropDownHotState(bool value) {
			if (_isSelected != value) {
				_isSelected = value;
				Invalidate();
			}
		}

        /// <summary>
        /// All layout-affecting changes end here; the actual recalculation waits until the next
        /// OnPaint.
        /// </summary>
        internal void UpdateData() {
            _dirtyStateImage  = true;
            Invalidate();
        }
        
        internal Image GetImage(bool hot, bool selected) {
            // Sources are tried in order: the Image property, the associated command's Image, then
            // an ImageList entry. Example: with no image or command, a list of 3 images and
            // ImageIndex 5, GetImageIndex returns -1 and the result is null.
            Image img = Image ;
            
            if (img == null && GetAssociatedCommand() != null)  
                img = GetAssociatedCommand().Image ;
            
            if (img == null && ImageList != null) {
                int index = GetImageIndex(hot, selected);
                if (index >= 0 && index < ImageList.Images.Count)
                    return ImageList.Images[index];
            }
            
            return img;
        }
        
        internal int GetImageIndex(bool hot, bool selected) {
            // Indexes are used only when no Image is set and a list exists; otherwise the result
            // is -1.
            if (Image == null && ImageList != null) {
                // The button counts as disabled when either the control or its associated command
                // is disabled.
                bool enabled = Enabled && (GetAssociatedCommand() == null || GetAssociatedCommand().IsEnabled);
                
                if (!enabled) {
                    // Falls back to the command's DisabledImageIndex, and then to the normal index
                    // if neither is in range.
                    int index = DisabledImageIndex;
                    if (index < 0 && GetAssociatedCommand() != null)
                        index = GetAssociatedCommand().DisabledImageIndex;
                    if (index >= 0 && index < ImageList.Images.Count)
                        return index;
                } else {
                    int selIndex = PressedImageIndex;
                    int hotIndex = HotImageIndex;
                    if (selIndex < 0 && GetAssociatedCommand() != null)
                        selIndex = GetAssociatedCommand().SelectedImageIndex;
                    if (hotIndex < 0 && GetAssociatedCommand() != null)
                        hotIndex = GetAssociatedCommand().HotImageIndex;
                    // The pressed image needs both hot and selected. Example: enabled, hot and
                    // selected, PressedImageIndex -1, the command's SelectedImageIndex 2 and a
                    // list of 4 images give 2. Selected without hot skips to the normal index.
                    if (selected) {
                        if (hot && selIndex >= 0 && selIndex < ImageList.Images.Count)
                            return selIndex;
                    }
                    
                    if (hot && hotIndex >= 0 && hotIndex < ImageList.Images.Count)
                        return hotIndex;
                }
                
                // The last fallback is ImageIndex, then the command's ImageIndex; an out-of-range
                // result gives -1.
                int index2 = ImageIndex;
                if (index2 < 0 && GetAssociatedCommand() != null)
                    index2 = GetAssociatedCommand().ImageIndex;
                
                if (index2 >= 0 && index2 < ImageList.Images.Count)
                    return index2;
            }

            return -1;
        }
        #endregion
        #endregion

        #region Non Control Procedures
        
        private void CalculateAvailableArea() {
			// Shrinks the client rectangle by the border width. Example: a 75 by 23 button with
			// Normal appearance gets a 71 by 19 area at (2, 2). The themed path, when JNSCW.b
			// returns true for the Office2003 test, also removes 2 pixels per side.
			_rectAvailableImageArea = ClientRectangle;
			if (_useThemes && JNSCW.b(VisualStyle == VisualStyle.Office2003)) {
				_rectAvailableImageArea.Inflate(-2, -2);
			} else {
				switch (_appearance) {
					case Appearance.Empty:
					case Appearance.Flat:
					case Appearance.Light3D:
						_rectAvailableImageArea.Inflate(-1, -1);
						break;
					case Appearance.Normal:
						_rectAvailableImageArea.Inflate(-2, -2);
						break;
					case Appearance.FlatBorderless:
						break;
				}
			}
        }

		/// <summary>
		/// Resolves Default to DropDownButton when a menu is set and to Button otherwise. Some code
		/// still tests ButtonStyle directly, so Default with a menu never gets the whole-button
		/// DropDown behaviour.
		/// </summary>
		internal ButtonStyle EffectiveButtonStyle {
			get {
				if (_buttonStyle == Janus.Windows.EditControls.ButtonStyle.Default) {
                    if (_dropDownContextMenu != null)
                        return Janus.Windows.EditControls.ButtonStyle.DropDownButton;
                    return Janus.Windows.EditControls.ButtonStyle.Button;
                }

                return _buttonStyle;
			}
		}

        /// <summary>
        /// Gets the size to be used to draw icons or images on this control.
        /// </summary>
        protected virtual Size GetImageSize() {
			// Takes the size of the first source found: the icon (own or command), then the image,
			// then the list's ImageSize when a valid index exists. A non-empty ImageSize replaces
			// a found size: a 32 by 32 icon with ImageSize 16 by 16 gives 16 by 16. With no source
			// the result is Size.Empty, whatever ImageSize holds.
			var size = Size.Empty;
			Icon icon = _icon;
			Image image = GetImage(false, false);

			if (icon == null && GetAssociatedCommand() != null)
				icon = GetAssociatedCommand().Icon;
			
			if (icon != null)
				size = icon.Size;
			else if (image != null)
				size = image.Size;
			else if (_imageList != null) {
				int index = GetImageIndex(false, false);
				if (index >= 0 && index < _imageList.Images.Count)
					size = _imageList.ImageSize;
			}

			if (!size.IsEmpty && !_imageSize.IsEmpty)
				return _imageSize;
			else 
                return size;
        }

        #endregion
		
        #region Control Procedures

        /// <summary>
		/// Fires the <see cref="Control.TextChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            // Text affects the text rectangle, so it is laid out again.
            UpdateData();
        }

        /// <summary>
        /// Gets the text that is shown on the button.
        /// </summary>
        protected virtual string ButtonText {
            get {
                // The Ellipsis style shows a fixed string instead of Text, and DrawText paints
                // that style as dots, not as this string.
                if (ButtonStyle == Janus.Windows.EditControls.ButtonStyle.Ellipsis)
                    return global::b.a("ᒗᒗᒗ");
                return Text;
            }
        }

		/// <summary>
		/// Gererates a Click event for the button when one of its access keys is pressed.
		/// </summary>
		/// <param name="charCode">The character of the access key that was pressed.</param>
		protected override bool ProcessMnemonic(char charCode) {
			// The access key is matched against Text, not ButtonText. The pressed flag is set so
			// that the OnClick gate passes.
			if (Enabled && Visible && IsMnemonic(charCode, Text)) {
                SetPressedState(true);
				Focus();
				PerformClick();
				return true;
			}

			return base.ProcessMnemonic(charCode);
		}

		/// <summary>
		/// Creates an <see cref="AccessibleObject"/> for this control.
		/// </summary>
		protected override AccessibleObject CreateAccessibilityInstance() {
			// Accessibility is provided by JNSI, built around this button.
			return new JNSI(this);
		}

		private StringFormat CreateStringFormat() {
            // Works on a clone of the generic format, because OnPaint disposes the returned format
            // after every paint.
            var stringFormat = (StringFormat)StringFormat.GenericDefault.Clone();

            switch (TextHorizontalAlignment) {
                // Empty alignment is treated as Center, on both axes.
                case TextAlignment.Empty:
                case TextAlignment.Center:
                    stringFormat.Alignment = StringAlignment.Center;
                    break;
                case TextAlignment.Near:
                    stringFormat.Alignment = StringAlignment.Near;
                    break;
                case TextAlignment.Far:
                    stringFormat.Alignment = StringAlignment.Far;
                    break;
            }

            switch (TextVerticalAlignment) {
                case TextAlignment.Empty:
                case TextAlignment.Center:
                    stringFormat.LineAlignment = StringAlignment.Center;
                    break;
                case TextAlignment.Near:
                    stringFormat.LineAlignment = StringAlignment.Near;
                    break;
                case TextAlignment.Far:
                    stringFormat.LineAlignment = StringAlignment.Far;
                    break;
            }

            // Renders an ampersand-marked access key as an underlined character.
            stringFormat.HotkeyPrefix = HotkeyPrefix.Show;

	        // NoClip lets glyphs draw past the text rectangle; this replaces any flags taken from
	        // the generic default.
	        stringFormat.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.FitBlackBox;
            if (RightToLeft == RightToLeft.Yes)
                stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

            // With wrapping off, text stays on one line and is trimmed with an ellipsis character.
            if (!_wordWrap) {
                stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
                stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            }

            return stringFormat;
		}

        /// <summary>
        /// Genera un evento Click.
        /// </summary>
        /// <param name="e">Un <see cref="EventArgs"/> que contiene los datos del evento.</param>
        protected override void OnClick(EventArgs e) {
            // Clicks that arrive while IsPressed() is false are ignored; the flag is cleared first
            // so the repaint shows the button released.
            if (!IsPressed()) return;
            SetPressedState(false);

			// While the menu is showing, the click does not set a dialog result, run the command
			// or raise Click.
			if (!_dropDownForceClosed) {
				// DrawingHelper.a(this) may return null, and then no dialog result is set. Assigning
				// DialogResult to a modal form closes it.
				Form frm = DrawingHelper.a(this);
				if (frm != null)
					if (DialogResult != DialogResult.None)
						frm.DialogResult = DialogResult;
				
				// The associated command's click runs before the button's own Click handlers.
				if (GetAssociatedCommand() != null)
					GetAssociatedCommand().InvokeOnClick();

				base.OnClick(e);
			}
		}
        
        /// <summary>
        /// Fires the <see cref="Control.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // The control size changes every rectangle, so it is laid out again.
            UpdateData();
        }

        /// <summary>
        /// Fires the <see cref="Control.LostFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
        	
			// Hot flags are cleared after the DrawingHelper.a call so a button that loses focus does not
			// stay highlighted.
			DrawingHelper.a(this, false);
        	
			this.Invalidate();
        	this.SetHotState(false);
        	this.SetDropDownHotState(false);
        }
        
        /// <summary>
        /// Fires the <see cref="Control.GotFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            // The focus rectangle and ActiveFormatStyle depend on focus, so the control repaints.
            Invalidate();
        }

        /// <summary>
        /// Recalculates the format styles used by this control.
        /// </summary>
        /// <returns>A copy of the StateStyles with the property sheet formatings applied.</returns>
        internal UIStateStyles GetParentUIStateStyles() {
            // Built-in defaults: normal colours come from ForeColor and _colors, the hot, pressed
            // and selected backgrounds come from _colors, and disabled text uses GrayText.
            var stateStyles = new UIStateStyles {
                                                FormatStyle = {
                                                                  ForeColor = ForeColor,
                                                                  BackColor = _colors.dc,
                                                                  BackColorGradient = _colors.b
                                                              },
                                                HotFormatStyle = {
                                                                     BackColor = _colors.c
                                                                 },
                                                PressedFormatStyle = {
                                                                         BackColor = _colors.d
                                                                     },
                                                SelectedFormatStyle = {
                                                                          BackColor = _colors.e
                                                                      },
                                                DisabledFormatStyle = {
                                                                          ForeColor = SystemColors.GrayText
                                                                      }
                                            };

            // Office2003 also gives disabled buttons a solid Control-coloured background.
            if (_visualStyle == VisualStyle.Office2003) {
				stateStyles.DisabledFormatStyle.BackColor = SystemColors.Control;
				stateStyles.DisabledFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
			} 

			// The local copy is replaced by the result of combining it with the user's StateStyles
			// through stateStyles.a.
			stateStyles = stateStyles.a(StateStyles);
            
            return stateStyles;
        }
        
        private UIFormatStyle getControlFormatStyle(bool hot, bool selected) {
        	var controlStates = GetParentUIStateStyles();
        	
			if (GetAssociatedCommand() != null)
				controlStates = controlStates.a(GetAssociatedCommand().StateStyles);
			
			// Starts from a copy of the normal style. Focus layers ActiveFormatStyle on top, then
			// exactly one state style is applied in priority order: disabled, then hot and
			// selected (pressed), then selected, then hot. Example: enabled, not hot, selected
			// gives SelectedFormatStyle.
			var uiFormatStyle = new UIFormatStyle(controlStates.FormatStyle);
            
            if (ContainsFocus)
                uiFormatStyle = uiFormatStyle.a(_activeFormatStyle);
            
            if (!Enabled)
                uiFormatStyle = uiFormatStyle.a(controlStates.DisabledFormatStyle);
            else if (hot && selected)
                uiFormatStyle = uiFormatStyle.a(controlStates.PressedFormatStyle);
            else if (selected)
                uiFormatStyle = uiFormatStyle.a(controlStates.SelectedFormatStyle);
            else if (hot)
                uiFormatStyle = uiFormatStyle.a(controlStates.HotFormatStyle);

            return uiFormatStyle;
        }

		internal void DisposeToolTip() {
			// Both references are nulled so that EnableToolTip creates fresh objects next time.
			if (_toolTipHandler != null) {
				_toolTipHandler.o();
				_toolTipHandler = null;
            }
			if (_toolTip != null) {
				_toolTip.Dispose();
				_toolTip = null;
			}
		}

        private void EnableToolTip(string toolTipText) {
            // Empty text removes any tooltip instead of showing an empty one.
            if (toolTipText.Length == 0) {
                DisposeToolTip();
                return;
            }

            // When JNSCW.c() is true, the first call creates a CustomToolTip handler with the control font
            // and attaches it to this button, and later calls only change its text.
            if (JNSCW.c()) {
                if (_toolTipHandler == null) {
                    _toolTipHandler = new CustomToolTip(Font);
                    _toolTipHandler.a(toolTipText, this);
                    return;
                }
                _toolTipHandler.a(toolTipText);
                return;
            }

            if (_toolTip == null) {
                _toolTip = new ToolTip();
                // ShowAlways lets the tooltip appear even when the owning form is not active.
                _toolTip.ShowAlways = true;
            }
            _toolTip.SetToolTip(this, toolTipText);
        }

        /// <summary>
        /// Fires the <see cref="Control.SystemColorsChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnSystemColorsChanged(EventArgs e) {
            base.OnSystemColorsChanged(e);
            // System colours feed the palette, so it is rebuilt for the current style before the
            // repaint.
            _colors.a(_visualStyle);
        	
			this.Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            // Over the arrow rectangle only the drop-down hot flag is set, and the face flag is
            // left unchanged. Elsewhere the face is hot when the point is inside the client area,
            // unless the command is disabled, in which case nothing changes. A disabled button
            // clears both flags.
            if (Enabled) {
                if (_rectDropDown.Contains(e.X, e.Y)) {
                    SetDropDownHotState(true);
                    return;
                }
                if (GetAssociatedCommand() == null || GetAssociatedCommand().IsEnabled) {
                	if (base.ClientRectangle.Contains(e.X, e.Y)) {
                		this.SetHotState(true);
                		return;
                	}
                	this.SetHotState(false);
                } 
            } else {
            	this.SetHotState(false);
            	SetDropDownHotState(false);
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // Only the left button reacts. A press in the arrow rectangle marks the drop-down part
            // pressed; elsewhere the face is marked pressed unless the command is disabled.
            if (Enabled && e.Button == MouseButtons.Left) {
				DrawingHelper.csf(this);
				
              	if (_rectDropDown.Contains(e.X, e.Y)) {
            		SetDropDownPressedState(true);
            	} else if (GetAssociatedCommand() == null || GetAssociatedCommand().IsEnabled) {
            		SetPressedState(true);
            	}
                
                // DropDown style opens the menu from anywhere on the button; DropDownButton opens
                // it only from the arrow rectangle; other styles never open it here.
                if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown || EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton) {
	                if (_dropDownContextMenu != null) {
	                	if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown || _rectDropDown.Contains(e.X, e.Y)) {
		        			if (DropDownContextMenu  != null)
							    DropDown();
					    }
                	}
                }
            }
        }

        /// <summary>
        /// Generates a drop down menu.
        /// </summary>
		public void DropDown() {
            // Acts as a toggle: when the menu is not showing it opens it; when
            // _dropDownForceClosed is already set, the call comes during Show and closes the menu
            // instead.
            if (_dropDownContextMenu != null) {
                if (!_dropDownForceClosed) {
                    SetDropDownPressedState(true);
                    // Update forces a synchronous repaint so the arrow shows pressed before the
                    // menu appears.
                    Update();
                    _dropDownForceClosed = true;
                
                	// The menu is placed at the button's bottom-left corner, for example (0, 23)
                	// on a 75 by 23 button, and its ahy is given the button height.
                	_dropDownContextMenu.ahy = Height;
                	_dropDownContextMenu.Show(this, new Point(base.ClientRectangle.Left, base.ClientRectangle.Bottom));
                    
                    // After Show returns, every pressed and hot flag is cleared so the button
                    // redraws at rest.
                    _dropDownForceClosed = false;
                    SetDropDownPressedState(false);
                    SetPressedState(false);
                    SetHotState(false);
                	
                	Invalidate();
                } else {
                    // Closing from inside Show clears the flags here as well, because the outer
                    // call resets them only after Show returns.
                    _dropDownContextMenu.Close();
                    _dropDownForceClosed = false;
                    SetDropDownPressedState(false);
                    SetPressedState(false);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            // Releasing any mouse button clears both pressed flags, so a click that arrives
            // afterwards fails the OnClick gate.
            SetDropDownPressedState(false);
            SetPressedState(false);
        }

		/// <summary>
		/// Fires the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			// Leaving clears both hot flags; SetHotState(false) also passes a new text to
			// EnableToolTip.
			SetDropDownHotState(false);
			this.SetHotState(false);
		}

		/// <summary>
		/// Fires the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e) {
			base.OnRightToLeftChanged(e);
			UpdateData();
		}

   		/// <summary>
		/// Fires the <see cref="Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
   		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown(e);

			// Down clicks in every style. Up clicks only in DropDown style, the only style where
			// IsInputKey admits arrow keys.
			if (!e.Handled && Enabled && Visible) {
				if (e.KeyData == Keys.Down || (e.KeyData == Keys.Up && EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)) {
					this.SetHotState(true);
	                SetPressedState(true);
	                PerformClick();
	                return;
	            }
				// Enter presses and clicks at once. Space only presses here and clicks on key up,
				// as with standard buttons.
				if (e.KeyData == Keys.Enter || e.KeyData == Keys.Space) {
					this.SetHotState(true);
	                SetPressedState(true);
					if (e.KeyData == Keys.Enter)
						PerformClick();
				}
			}
		}

		/// <summary>
		/// Fires the <see cref="Control.KeyUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);
            // Acts only when a press is recorded, so a key up without a matching key down does
            // nothing.
            if (IsPressed()) {
				if (e.KeyData == Keys.Enter || e.KeyData == Keys.Space) {
					this.SetHotState(false);
                    SetPressedState(false);
                }
				// PerformClick sets the pressed flag again, so Space still passes the OnClick gate
				// after the flags were cleared.
				if (!e.Handled && Enabled && Visible && e.KeyData == Keys.Space)
					PerformClick();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values.</param>
		/// <returns>
		///   <b>true</b> if the specified key is a regular input key; otherwise, <b>false</b>.
		/// </returns>
		protected override bool IsInputKey(Keys keyData) {
			switch (keyData) {
				case Keys.Up:
				case Keys.Down:
                    // Arrow keys are handed to OnKeyDown as input only in DropDown style.
                    if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)
					    return true;
					break;
			}
			return base.IsInputKey(keyData);
		}

		/// <summary>
		/// Fires the EnabledChanged Event
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnEnabledChanged(EventArgs e) {
			base.OnEnabledChanged(e);
			
			// Enabling or disabling drops any hot or pressed state left from before.
			this.SetHotState(false);
        	this.SetPressedState(false);
            
			Invalidate();
		}

		/// <summary>
		/// Fires the FontChanged event.
		/// </summary>
		/// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
		protected override void OnFontChanged(EventArgs e) {
			base.OnFontChanged(e);
			// Font affects the text measurement, so the control is laid out again.
			UpdateData();
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			
			var stringFormat = CreateStringFormat();
			
			// Inner rectangles are recomputed only after UpdateData has marked them dirty, using
			// this paint's Graphics and string format.
			if (_dirtyStateImage) {
				CalculateInnerData(g, stringFormat);
			}
			
			// Get StateStyle
			bool highlightDefault = _isActive && _highlightActiveButton && Enabled;
			// Standard style never turns the default highlight into the selected look; it uses the
			// black frame in DrawComponentBorder instead. Example: an Office2003 default button
			// that is not pressed paints as selected.
			bool forceSelected = IsPressed() || (_visualStyle == VisualStyle.Standard ? false : highlightDefault);
			
			var format = getControlFormatStyle(IsHot(), forceSelected);
			// FlatBorderless draws a border only when selected or pressed, or when hot in
			// Office2003.
			bool hasBorder = _appearance != Appearance.FlatBorderless || forceSelected || IsPressed() ||
			                 (_visualStyle == VisualStyle.Office2003 && _isHot);

			// A disabled Office2003 button skips the themed path and is drawn with format styles.
			bool useStyles = _useThemes && JNSCW.b(_visualStyle == VisualStyle.Office2003) && (Enabled || _visualStyle != VisualStyle.Office2003);
			
			if (useStyles) {
				// A new JNSCX is created for each paint; its second argument tells it whether the
				// style is Office2003.
				_visualStyles = new JNSCX(global::b.a("ᒫᓞᓝᓝᓘᓗ"), _visualStyle == VisualStyle.Office2003);
				if (_visualStyle == VisualStyle.Office2003) {
					// DropDown style themes the whole client area as one face; other styles theme
					// only _rectFace, which leaves room for the arrow part.
					if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)
						_visualStyles.a(g, ClientRectangle, IsHot(), IsPressed() ? true : highlightDefault, true, false, hasBorder, true);
					else
						_visualStyles.a(g, _rectFace, IsHot(), IsPressed() ? true : highlightDefault, true, false, hasBorder, true);

					if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown || EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton) {
						Rectangle rectDropDown = _rectDropDown;
						// Only DropDownButton gets a separate themed arrow background, pressed by
						// its own drop-down state.
						if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton)
							_visualStyles.a(g, _rectDropDown, IsHot(), IsDropDownPressed() ? true : highlightDefault, Enabled, false, hasBorder, true);

						// The arrow is drawn through DrawingHelper.b with a pen in the style's colour from
						// format.a(); the pen is disposed right after.
						var arrowPen = new Pen(format.a());
						DrawingHelper.b(g, 11, rectDropDown, 1, arrowPen);
						arrowPen.Dispose();
					}
				} else {
					// Other themed styles draw one background; it shows pressed when either the
					// face or the drop-down part is pressed.
					_visualStyles.a(g, ClientRectangle, IsHot(), IsPressed() || IsDropDownPressed(), Enabled, highlightDefault);
					if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown || EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton) {
						Rectangle rectDropDown = _rectDropDown;
						if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton) {
							if (RightToLeft == RightToLeft.Yes) {
								g.DrawLine(SystemPens.ControlDark, rectDropDown.Right - 2, rectDropDown.Y + 4, rectDropDown.Right - 2, rectDropDown.Bottom - 5);
								g.DrawLine(SystemPens.ControlLightLight, rectDropDown.Right - 1, rectDropDown.Y + 4, rectDropDown.Right - 1, rectDropDown.Bottom - 5);
							} else {
								g.DrawLine(SystemPens.ControlDark, rectDropDown.X, rectDropDown.Y + 4, rectDropDown.X, rectDropDown.Bottom - 5);
								g.DrawLine(SystemPens.ControlLightLight, rectDropDown.X + 1, rectDropDown.Y + 4, rectDropDown.X + 1, rectDropDown.Bottom - 5);
							}
						}
						// Only the local copy is widened by 2 pixels per side before the arrow is
						// drawn.
						rectDropDown.Inflate(2, 0);
						var arrowPen = new Pen(format.a());
						DrawingHelper.b(g, 11, rectDropDown, 1, arrowPen);
						arrowPen.Dispose();
					}
				}
            } else {
	            DrawComponentWithFormatStyle(g, format, e, forceSelected, hasBorder);
            }
			
			// Image and text are drawn over the background on every path.
			DrawImage(g, format);
			DrawText(g, format, stringFormat);
			
			// The dotted focus rectangle sits 3 pixels inside _rectFace.
			if (Focused && ShowFocusRectangle) {
				Pen p = new Pen(SystemColors.WindowFrame);
				p.DashStyle = DashStyle.Dot;
				Rectangle r = _rectFace;
				r.Inflate(-3, -3);
				DrawingHelper.a(g, p, r);
				p.Dispose();
			}

			// The format's DisposeInternal() and the string format are released after every paint.
			format.DisposeInternal();
			stringFormat.Dispose();

            // Released only after DrawText has run, because DrawText reads _visualStyles to choose
            // the text drawing call.
            if (_visualStyles != null) {
                _visualStyles.ctc();
                _visualStyles = null;
            }

			base.OnPaint(e);
		}

	    private void DrawComponentWithFormatStyle(Graphics g, UIFormatStyle format, PaintEventArgs e,
	                                                   bool forceSelected, bool hasBorder) {
            // DropDown style gives the whole client area one background; other styles fill only
            // _rectFace.
            if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown)
                DrawFormat(g, format, ClientRectangle, e.ClipRectangle, IsHot(), forceSelected, hasBorder);
            else
                DrawFormat(g, format, _rectFace, e.ClipRectangle, IsHot(), forceSelected, hasBorder);

            if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDown || EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton) {
                // The arrow part gets its own style, shown as selected when it is pressed or when
                // the face is forced selected.
                var formatDropDown = getControlFormatStyle(IsHot(), IsDropDownPressed() ? true : forceSelected);
                Rectangle rectDropDown = _rectDropDown;
                // With Standard 3D borders the arrow rectangle loses one pixel. Example: X 58,
                // width 17 becomes X 59, width 16 in left-to-right layout, or stays at X 58 with
                // width 16 in right-to-left layout.
                if (_visualStyle == VisualStyle.Standard && _appearance != Appearance.Flat && _appearance != Appearance.FlatBorderless) {
                    if (RightToLeft != RightToLeft.Yes) {
                        rectDropDown.X += 1;
                        rectDropDown.Width -= 1;
                    } else {
                        rectDropDown.Width -= 1;
                    }
                }
                // Only DropDownButton gets a separate arrow background and border; DropDown draws
                // just the arrow over the shared face.
                if (EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton)
                    this.DrawFormat(g, formatDropDown, rectDropDown, e.ClipRectangle, this.IsHot(), this.IsDropDownPressed() ? true : forceSelected, hasBorder && EffectiveButtonStyle == Janus.Windows.EditControls.ButtonStyle.DropDownButton);
                
                var pen = new Pen(format.a());
                DrawingHelper.b(g, 11, rectDropDown, 1, pen);
                formatDropDown.DisposeInternal();

                pen.Dispose();
            }
        }

		private void DrawText(Graphics g, UIFormatStyle styleNormal, StringFormat stringFormat) {
            // Ellipsis style paints three 2 by 2 squares from the top-left of _rectText, 3 pixels
            // apart: at x, x+3 and x+6.
            if (ButtonStyle == Janus.Windows.EditControls.ButtonStyle.Ellipsis)  {
                int x = _rectText.X;
                int y = _rectText.Top;
                for (int i = 0; i < 3; i++) {
                    var r = new Rectangle(x, y, 2, 2);
                    g.FillRectangle(styleNormal.a(), r);
                    x += 3;
                }
            } else { 
				// Nothing is drawn when the text is empty, the style has no brush, or the text
				// rectangle is empty.
				if (ButtonText.Length > 0 && (styleNormal.a() != null) && !_rectText.IsEmpty) {
					// Enabled buttons, Office2003, themed paints and flat appearances draw normal
					// text; other disabled buttons use ControlPaint.DrawStringDisabled with the
					// style's background colour.
					if (Enabled || _visualStyle == VisualStyle.Office2003 || _visualStyles != null || _appearance == Appearance.Flat || _appearance == Appearance.FlatBorderless) {
						g.DrawString(ButtonText, styleNormal.ctx(Font), styleNormal.a(), _rectText, stringFormat);
					} else {
						ControlPaint.DrawStringDisabled(g, ButtonText, styleNormal.ctx(Font), styleNormal.BackColor, _rectText, stringFormat);
					}
				}
			}
		}

		/// <summary>
		/// Draws the image or icon of the button.
		/// </summary>
		/// <param name="g">The <see cref="Graphics"/> used to draw.</param>
		/// <param name="style">The <see cref="UIFormatStyle"/> used to draw the button.</param>
		protected virtual void DrawImage(Graphics g, UIFormatStyle style) {
			// Draws nothing when the image rectangle is empty. The image, index and icon are
			// picked for the current hot and pressed state, with the command's icon as a fallback.
			if (_rectImage.IsEmpty == false) {
				var image = GetImage(IsHot(), IsPressed());
				int imageIndex = GetImageIndex(IsHot(), IsPressed());
				var icon = _icon;
                
				if (icon == null && GetAssociatedCommand() != null)
					icon = GetAssociatedCommand().Icon;
				
                DrawingHelper.a(g, icon, image, imageIndex, _imageList, this._rectImage, Enabled, false, false, style.BackColor, VisualStyle, UseThemes, null);
			}
		}

        private void DrawFormat(Graphics g, UIFormatStyle style, Rectangle bounds, Rectangle clipRect, bool hot, bool selected, bool drawBorder) {
            switch (VisualStyle) {
                case VisualStyle.Office2003:
                    // Zero-sized bounds are skipped; a LinearGradientBrush cannot be built over an
                    // empty rectangle.
                    if (bounds.Height > 0 && bounds.Width > 0) {
                        // Hot or selected states fill through DrawingHelper.a and take their border colour
                        // from style.a(hot, selected).
                        if (selected || hot) {
                            DrawingHelper.a(g, style, clipRect, bounds);
                            if (drawBorder) {
                                var p = new Pen(style.a(hot, selected));
                                DrawingHelper.a(g, p, bounds);
                                p.Dispose();
                            }
                        } else {
                            // The resting state uses a vertical gradient. The blend runs to 30% of
                            // the colour change by 53% of the height, jumps to 35% at the same
                            // point, then reaches the end colour at the bottom.
                            var lgBrush = new LinearGradientBrush(bounds, style.a(), style.b(), LinearGradientMode.Vertical);
                            var blend = new Blend(4);

                            blend.Positions = new[] { 0f, 0.53f, 0.53f, 1.0f };
                            blend.Factors = new[] { 0f, 0.3f, 0.35f, 1.0f };

                            lgBrush.Blend = blend;

                            g.FillRectangle(lgBrush, bounds);
                            lgBrush.Dispose();

                            if (drawBorder) {
                                // The resting border uses FlatBorderColor.
                                var p = new Pen(_flatBorderColor);
                                DrawingHelper.a(g, p, bounds);
                                p.Dispose();
                            }
                        }
                    }

                    break;
                case VisualStyle.OfficeXP:
                    // OfficeXP always fills first; only the border colour depends on state.
                    DrawingHelper.a(g, style, clipRect, bounds);
                    if (selected || hot) {
                        if (drawBorder) {
                            var p = new Pen(style.a(hot, selected));
                            DrawingHelper.a(g, p, bounds);
                            p.Dispose();
                        }
                    } else {
                        if (drawBorder) {
                            var p = new Pen(_flatBorderColor);
                            DrawingHelper.a(g, p, bounds);
                            p.Dispose();
                        }
                    }
                    break;
                default:
                    // Other styles fill and then draw a 3D or flat border. The pressed look comes
                    // from _isPressed, not from the selected argument.
                    DrawingHelper.a(g, style, clipRect, bounds);
                    if (drawBorder) {
                        DrawComponentBorder(g, bounds, style, hot, _isPressed);
                    }
                    break;
            }
        }

		private void DrawComponentBorder(Graphics g, Rectangle rect, UIFormatStyle style, bool hot, bool pressed) {
			// The default-button frame is drawn around the whole client area, whatever rectangle
			// was passed in.
			if (_isActive && _highlightActiveButton && Enabled) {
				DrawingHelper.a(g, Pens.Black, this.ClientRectangle);
			}
			// FlatBorderless matches no case and gets no border here.
			switch (_appearance) {
				case Appearance.Flat:
					DrawingHelper.a(g, style.BackColor, _flatBorderColor, rect, BorderStyle.Flat);
					break;
				case Appearance.Empty:
				case Appearance.Light3D:
					// The border sinks only while the button is both hot and pressed, so dragging
					// off a pressed button shows it raised again.
					if (hot && pressed)
						DrawingHelper.a(g, style.BackColor, _flatBorderColor, rect, BorderStyle.SunkenLight3D);
					else
						DrawingHelper.a(g, style.BackColor, _flatBorderColor, rect, BorderStyle.RaisedLight3D);
					break;
				case Appearance.Normal:
					if (hot && pressed)
						DrawingHelper.a(g, style.BackColor, _flatBorderColor, rect, BorderStyle.Sunken);
					else
						DrawingHelper.a(g, style.BackColor, _flatBorderColor, rect, BorderStyle.Raised);
					break;
			}
		}

        #endregion

        /// <summary>
        /// Shared by all instances as the key for LockContext and UnlockContext in CheckLicense.
        /// </summary>
        private static readonly object _contextLocker = new object();
	}
}
