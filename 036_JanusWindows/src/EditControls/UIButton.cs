/*
 * Custom-painted Windows Forms button that works as a plain button, as a drop-down that opens a
 * UIContextMenu, or as a split button with a separate arrow area, drawing its face from a Janus
 * color scheme together with an image or icon and optional text. Nearly every property setter
 * stores its value and calls InvalidateLayout, which raises layoutPending and clears
 * preferredSize. The next OnPaint then runs CalculateLayout to measure the preferred size and
 * compute the face, drop-down, text and image rectangles before anything is drawn. Mouse and
 * keyboard handlers only flip the raw hot, pressed and drop-down flags, whose setters repaint,
 * while the IsHot and IsPressed getters fold the drop-down flags in. When a VisualStyleManager
 * supplies a color scheme, that scheme overrides the control's own VisualStyle, UseThemes and
 * Office 2007 settings, and ResetColorScheme pushes the result into the button palette and the
 * drop-down menu.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Represents a Windows button control.
    /// </summary>
    [Designer(typeof(Janus.Windows.EditControls.Design.BaseEditControlDesigner))]
	[LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
	public partial class UIButton : System.Windows.Forms.Control , IFormatStyleOwner, IButtonControl, ISupportVisualStyles, JNSZ, IVisualStyleManagerListener
    {
        /// <summary>
        /// Static key handed to both LicenseManager.LockContext and UnlockContext. The same object
        /// must be used for both calls, so every instance shares it.
        /// </summary>
        private static readonly object licenseContextLock = new object();
        /// <summary>
        /// Shared by all instances. Once any runtime validation yields a license, ValidateLicense
        /// returns at once for every later button in the process. Design-time validation never sets
        /// it.
        /// </summary>
        private static bool licensed;

        private Container components;
        /// <summary>
        /// Refreshed through a(VisualStyle, CurrentColorScheme) in the constructor, in
        /// ResetColorScheme and in OnSystemColorsChanged. GetDefaultStateStyles reads its color
        /// fields to build the default look of each state.
        /// </summary>
        internal EditControlColors buttonColors;
        /// <summary>
        /// Result of LicenseManager.Validate. It stays null for instances whose constructor skipped
        /// validation, and for runtime instances created after the static licensed flag was set,
        /// because ValidateLicense returns before assigning it.
        /// </summary>
        private UIBarsLicenseProvider.BarsLicense license;

        private DialogResult dialogResult;
        private bool isDefault;
        private bool autoSize;
        private Image image;
        private Icon icon;
        private ButtonStyle buttonStyle;
        private ImageList imageList;
        /// <summary>
        /// Null means the value follows VisualStyleManager.DefaultUseCompatibleTextRendering. A set
        /// value, even one equal to that default, is kept and serialized.
        /// </summary>
        private bool? useCompatibleTextRendering;
        private UIFormatStyle activeFormatStyle;
        private UIStateStyles stateStyles;
        private Janus.Windows.UI.Office2007ColorScheme office2007ColorScheme;
        private Color office2007CustomColor;
        private VisualStyleManager visualStyleManager;
        private string colorScheme;
        /// <summary>
        /// Scheme looked up in visualStyleManager under the colorScheme name. When non-null it
        /// takes precedence over visualStyle, useThemes, office2007ColorScheme and
        /// office2007CustomColor in their getters.
        /// </summary>
        private JanusColorScheme currentColorScheme;
        private UIContextMenu dropDownContextMenu;
        /// <summary>
        /// Raw tracking flags. hot and pressed are read through IsHot and IsPressed, which also
        /// count the drop-down area. droppedDown is set by DropDown around the menu's Show call and
        /// cleared afterwards or when the menu closes.
        /// </summary>
        private bool hot;
        private bool pressed;
        private bool droppedDown;
        private bool dropDownPressed;
        private bool dropDownHot;
        /// <summary>
        /// Records whether the most recent mouse press used the right button. OnClick ignores the
        /// click while it is set and then clears it.
        /// </summary>
        private bool rightButtonDown;
        private JNSAS balloonToolTip;
        private ToolTip toolTip;
        private Office2007Renderer renderer;

        /// <summary>
        /// Computed by CalculateLayout and used by painting and hit testing, so they are stale
        /// whenever layoutPending is true. dropDownBounds is empty unless the effective style is
        /// DropDown or DropDownButton.
        /// </summary>
        private Rectangle faceBounds = Rectangle.Empty;
        private Rectangle dropDownBounds = Rectangle.Empty;
        private Rectangle textBounds = Rectangle.Empty;
        internal Rectangle imageBounds = Rectangle.Empty;
        /// <summary>
        /// Empty until MeasurePreferredSize runs. InvalidateLayout clears it again, and
        /// PreferredSize falls back to the base value while it is empty.
        /// </summary>
        private Size preferredSize = Size.Empty;

        private bool wordWrap = true;
        /// <summary>
        /// 16x16 is the value that ShouldSerializeImageSize and ResetImageSize treat as the
        /// default. Any non-empty value replaces the natural size of whatever image is found (see
        /// GetImageSize).
        /// </summary>
        private Size imageSize = new Size(16, 16);

        /// <summary>
        /// Each image slot is chosen either by index (-1 means unset) or by key (empty means
        /// unset). The setters clear the other half of the pair, and GetImageIndex tries the key
        /// before the index.
        /// </summary>
        private int imageIndex = -1;
        private string imageKey = string.Empty;
        private int hotImageIndex = -1;
        private string hotImageKey = string.Empty;
        private int disabledImageIndex = -1;
        private string disabledImageKey = string.Empty;
        private int pressedImageIndex = -1;
        private string pressedImageKey = string.Empty;

        private TextAlignment textHorizontalAlignment = TextAlignment.Center;
        private TextAlignment textVerticalAlignment = TextAlignment.Center;

		private ImageHorizontalAlignment imageHorizontalAlignment = ImageHorizontalAlignment.BeforeText;
		private ImageVerticalAlignment imageVerticalAlignment = ImageVerticalAlignment.Center;

        private Janus.Windows.UI.Appearance appearance = Janus.Windows.UI.Appearance.Light3D;

        /// <summary>
        /// May be set to null. SetToolTip treats null like an empty string and removes the tool
        /// tip.
        /// </summary>
        private string toolTipText = "";

        private bool useThemes = true;
        private bool useMnemonic = true;

        private Color flatBorderColor = Color.Empty;

        private Janus.Windows.UI.VisualStyle visualStyle = Janus.Windows.UI.VisualStyle.Standard;

        private bool highlightActiveButton = true, showFocusRectangle = true;
        private string associatedUICommand = "";

        private Rectangle contentBounds = Rectangle.Empty;
        /// <summary>
        /// Starts true so that the first paint computes the layout before drawing.
        /// </summary>
        private bool layoutPending = true;

        /// <summary>
        /// Constructor..
        /// </summary>
        public UIButton()
            : base()
        {
            // Licensing is checked only when the constructor is called from a different assembly
            // than the one defining this control. Calls from inside that assembly skip it.
            if (Assembly.GetCallingAssembly() !=
				GetType().Assembly)
                ValidateLicense();

            // Sets the default 75x23 size before the style objects and colors are created.
            InitializeComponent();

            // Both style objects are created with this button as their owner.
            // IFormatStyleOwner.PropertyChange below answers owner notifications by redoing the
            // layout.
            activeFormatStyle = new UIFormatStyle(this);
            stateStyles = new UIStateStyles(this);

            buttonColors = new EditControlColors();
            // At this point no manager is attached, so VisualStyle returns the field default
            // Standard and CurrentColorScheme is null.
            buttonColors.a(VisualStyle, CurrentColorScheme);

            // The control paints itself completely and double-buffered, and repaints on every
            // resize. The repaint on resize matters because the drop-down area and the text and
            // image placement depend on the client size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.StandardClick, true);
            // Double-clicks get no standard DoubleClick handling from the base control.
            SetStyle(ControlStyles.StandardDoubleClick, false);            

            // Registers with the static listener list so that OnDefaultSettingsChanged can
            // repaint. Dispose removes the registration.
            VisualStyleManager.AddListener(this);            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // Runs whether or not disposing is true. Without this, the static listener list and
            // the manager's ColorSchemeChanged event would keep references to this button.
            Janus.Windows.Common.VisualStyleManager.RemoveListener(this);
            if (visualStyleManager != null)
            {
                visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(OnVisualStyleManagerColorSchemeChanged);
                visualStyleManager = null;
            }
            // Tool tips are released on both paths as well.
            DisposeToolTips();

            base.Dispose(disposing);
        }

        internal UIBarsLicenseProvider.BarsLicense GetLicenseInfo()
        {
            // Null when no license object is held, which includes every instance that skipped
            // validation.
            if (license != null)
                return license.a();

            return null;
        }

        internal void ValidateLicense()
        {
            // A single successful runtime validation covers all later instances.
            if (licensed)
                return;

	            // At runtime the global LicenseManager context is temporarily replaced with a
	            // JNSDD instance so that Validate runs against it. At design time validation uses
	            // the designer's context unchanged.
	            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
	            {
	                // Locking on the LicenseManager type serializes this context swap with other
	                // code that locks the same object. LockContext additionally blocks context
	                // changes by other callers until UnlockContext is called with the same key.
	                lock (typeof(LicenseManager))
	                {
	                    LicenseContext savedLicenseContext = LicenseManager.CurrentContext;
	                    try
	                    {
	                        LicenseManager.CurrentContext =
		                        new Janus.Windows.UI.JNSDD();
	                        LicenseManager.LockContext(licenseContextLock);
	                        // LicenseManager.Validate throws LicenseException when no valid
	                        // license is granted, so a failure propagates out of the constructor.
	                        // The finally block still unlocks and restores the saved context.
	                        license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(
		                        typeof(UIButton), this);
	                        if (license != null)  // Only if we get a successfull result!
		                        licensed = true;
	                    }
	                    finally
	                    {
	                        // Unlocking must come before the restore, because assigning
	                        // LicenseManager.CurrentContext while the context is locked throws
	                        // InvalidOperationException.
	                        LicenseManager.UnlockContext(licenseContextLock);
	                        LicenseManager.CurrentContext =
		                        savedLicenseContext;
	                    }
	                }
	              }
	            else
	            {
	                // Design-time validation stores the license but never sets the static flag, so
	                // each designer instance validates again.
	                license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(
	                    typeof(UIButton), this);
	            }
        }

        /// <summary>
        /// Gets or sets the dialog result produced in a modal form by clicking the button.
        /// </summary>
        [
        DefaultValue(DialogResult.None),
        Description("The dialog result produced in a modal form by clicking the button.")
        ]
        public DialogResult DialogResult
        {
            // Only stored here. OnClick copies it to the owning form when it is not None.
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        public void NotifyDefault(bool value)
        {
            isDefault = value;

            // In the Standard style the default state can change geometry, because CalculateLayout
            // insets faceBounds for a highlighted default button, so layout is redone. In other
            // styles it only changes the colors chosen in OnPaint, so a repaint is enough.
            if (VisualStyle == Janus.Windows.UI.VisualStyle.Standard)
                InvalidateLayout();
            else
                Invalidate();
        }

        /// <summary>
        /// Generates a Click event for the button. 
        /// </summary>
		public void PerformClick()
        {
            // Disabled buttons ignore programmatic clicks entirely, including their dialog result.
            if (!Enabled)
                return;

            //Validates contained user input when click is performed.
            for (Control parent = JNSCB.b(this); parent != null; parent = JNSCB.b(parent))
            {
                // Only the nearest ContainerControl ancestor is asked to validate. Success ends
                // the walk and lets the click proceed; failure cancels the click.
                ContainerControl container = parent as ContainerControl;
                if (container != null)
                {
                    if (container.Validate())
                        break;
                    return;
                }
            }
								
			// For the DropDown style with a menu, the menu is shown first. OnClick then returns
			// before raising Click for that style, so a programmatic click only opens the menu.
			if (EffectiveButtonStyle == ButtonStyle.DropDown && dropDownContextMenu != null)
				DropDown();

            // pressed is forced true for the duration of OnClick. Afterwards the earlier raw value
            // is restored rather than cleared, so a mouse or key press that is still in progress
            // keeps its pressed look.
            bool wasPressed = pressed;
			IsPressed = true;
            OnClick(EventArgs.Empty);
            IsPressed = wasPressed;
        }

        private void InitializeComponent()
        {
            components = new Container();
            Size = new Size(75, 23);
        }

        /// <summary>
        /// CalculateLayout takes its measuring font from the format style, so any style change
        /// redoes the whole layout instead of just repainting.
        /// </summary>
        void IFormatStyleOwner.PropertyChange()
        {
            InvalidateLayout();
        }

        Control IFormatStyleOwner.Owner
        {
            get { return this; }
        }

        string ISupportVisualStyles.ColorScheme
        {
            get { return ColorScheme; }
            set { ColorScheme = value; }
        }

        VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get { return VisualStyleManager; }
            set { VisualStyleManager = value; }
        }

        /// <summary>
        /// Reports a vertical position just above the bottom of the laid-out text. For example,
        /// textBounds starting at y=4 with height 15 gives 19 - 4 = 15. Before the first layout, or
        /// when the text area is empty, it is 0.
        /// </summary>
        int JNSZ.Offset
        {
            get
            {
                if (!textBounds.IsEmpty)
                    return textBounds.Bottom - 4;

                return 0;
            }
        }

        #region Context Menu Support

        /// <summary>
		/// Gets or sets the menu to be displayed in the drop-down button.
        /// </summary>
        [
        DefaultValue(null),
        Description("Represents the menu to be displayed in the drop-down button."),
        TypeConverter(typeof(Janus.Windows.UI.Design.ContextMenuConverter)),
        Editor(typeof(Janus.Windows.UI.Design.ContextMenuEditor), typeof(UITypeEditor))
        ]
        public virtual UIContextMenu DropDownContextMenu
        {
            get { return dropDownContextMenu; }
            set
            {
                // Only a newly assigned menu receives this button's VisualStyle and UseThemes
                // here. A replaced menu keeps whatever was pushed to it earlier.
                if (dropDownContextMenu != value)
                {
                    dropDownContextMenu = value;
                    if (dropDownContextMenu != null)
                    {
                        dropDownContextMenu.VisualStyle = VisualStyle;
                        if (UseThemes)
                            dropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
                        else
                            dropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.False;                        
                    }
                    // With ButtonStyle Default, the effective style depends on whether a menu is
                    // attached (DropDownButton versus Button). That changes dropDownBounds, so
                    // layout is redone.
                    InvalidateLayout();
                }
            }
        }

        #endregion
       
        /// <summary>
        /// Hidden from the designer and IntelliSense; the value passes straight through to the base
        /// property. The painting code in this class reads its colors from format styles instead.
        /// </summary>
        [
        EditorBrowsable(EditorBrowsableState.Never),
        Browsable(false)
        ]
        public new System.Drawing.Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        [
        DefaultValue(false),
        Browsable(true),
        Localizable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Indicates whether the control will automatically size itself to fit its contents.")
        ]
        public bool AutoSize
        {
            get { return autoSize; }
            set 
			{ 
				// When true, MeasurePreferredSize assigns the measured size to Size during layout.
				// CreateStringFormat then skips the word-wrap setting and passes ellipsis trimming
				// instead.
				if (value != autoSize)
				{
					autoSize = value;
					InvalidateLayout();
				}
			}
        }

        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never)
        ]
        public new System.Drawing.Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        [
        DefaultValue(true),
        Description("Indicates whether the control automatically wraps words to the beginning of the next line when necessary.")
        ]
        public bool WordWrap
        {
            get { return wordWrap; }
            set
            {
                // Has no effect on the word-wrap setting while AutoSize is true. When false,
                // CreateStringFormat also requests ellipsis trimming.
                if (wordWrap != value)
                {
                    wordWrap = value;
                    InvalidateLayout();
                }
            }
        }

		/// <summary>
		/// Gets or sets the image that is displayed on a button control.
		/// </summary>
		[DefaultValue(null),
		Description("Represents the image that is displayed on the button control.")]
		public Image Image
		{
			get { return image; }
			set
			{
				// An Image set here wins over every image-list source, because GetImageIndex
				// returns -1 while it is non-null.
				if (image != value)
				{
					image = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Icon displayed in this control.
		/// </summary>
        [DefaultValue(null),
		Description("Represents the Icon displayed on the button."),]
		public Icon Icon
		{
             get { return icon; }
             set
             {
				// An icon, either this one or the associated command's, decides the measured image
				// size ahead of any Image (see GetImageSize).
				if (icon != value)
				{
					icon = value;
					InvalidateLayout();
				}
			}
		}

        /// <summary>
        /// Gets or sets image size for the button.
        /// </summary>
        [Localizable(true),
        Description("The size used to draw images and icons on panels"),]
        public Size ImageSize
        {
            get { return imageSize; }
            set
            {
                // An empty size lets the natural image, icon or list size through. Any other value
                // is used for layout whenever some image exists.
                if (imageSize != value)
                {
                    imageSize = value;

                    InvalidateLayout();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeImageSize()
        {
            // Only sizes that differ from the 16x16 field default are written by the designer.
            return imageSize.Width != 16 || imageSize.Height != 16;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetImageSize()
        {
            ImageSize = new Size(16, 16);
        }

		/// <summary>
		/// Gets or sets the button style.
		/// </summary>
        [
        DefaultValue(ButtonStyle.Default),
		Description("Specifies the style and behavior of the button"),
        ]
		public ButtonStyle ButtonStyle
		{
			get { return buttonStyle; }
			set
			{
				// Undefined numeric values are rejected before any state changes.
				if (!Enum.IsDefined(typeof(ButtonStyle), value)) throw new InvalidEnumArgumentException();
				if (buttonStyle != value)
				{
					buttonStyle = value;
					InvalidateLayout();
				}
			}
		}

        /// <summary>
        /// Gets or sets the image list to get the image to display in the face of the control.
        /// </summary>
        [Description("The image list to get the image to display in the face of the control."),
        DefaultValue(null)]
        public ImageList ImageList
		{
			get { return imageList; }
			set
			{
				if (imageList != value)
				{
					imageList = value;
					InvalidateLayout();
				}
			}
        }

        /// <summary>
        /// Gets or sets the image list index value of the image displayed in the face of the control.
        /// </summary>
        [
        Description("The index of the image in the image list to display in the face of the control."),
        Localizable(true), Editor(typeof(Janus.Windows.UI.Design.ImageIndexEditor), typeof(UITypeEditor)),
        DefaultValue(-1),
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageIndexConverter))]
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                if (imageIndex != value)
                {
                    imageIndex = value;
                    imageKey = string.Empty;
                    // Without an image list the index cannot affect the picture, so only the value
                    // is stored.
                    if (imageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list key accessor for the image displayed in the face of the control.
        /// </summary>
        [
        Description("The key accessor for the image in the ImageList displayed on the face of the control."),
        DefaultValue(""),
		TypeConverter(typeof(Janus.Windows.UI.Design.ImageKeyConverter)), 
        Localizable(true), 
        Editor(typeof(Janus.Windows.UI.Design.ImageKeyEditor), typeof(UITypeEditor))
        ]
        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                // Null is normalized to the empty string, which means no key. Setting a key also
                // resets the matching index to -1.
                if (value == null)
                    value = "";
                if (imageKey != value)
                {
                    imageKey = value;
                    imageIndex = -1;
                    if (imageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list index value of the image displayed by the button when the mouse is over it.
        /// </summary>
        [
        Description("Represents the image list index value of the image displayed by the control when the mouse is over it."),
        Localizable(true), Editor(typeof(Janus.Windows.UI.Design.ImageIndexEditor), typeof(UITypeEditor)),
        DefaultValue(-1),
		TypeConverter(typeof(Janus.Windows.UI.Design.ImageIndexConverter))]
        public int HotImageIndex
        {
            get { return hotImageIndex; }
            set
            {
                if (hotImageIndex != value)
                {
                    hotImageIndex = value;
                    hotImageKey = string.Empty;
                    // Like ImageIndex, the layout is only redone when an image list exists to
                    // resolve the index.
                    if (ImageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list key accessor for the image displayed by the button when the mouse is over it.
        /// </summary>
        [
        Description("The key accessor for the image in the ImageList displayed by the control when the mouse is over it."),
        DefaultValue(""),
        Localizable(true), 
		TypeConverter(typeof(Janus.Windows.UI.Design.ImageKeyConverter)), 
        Editor(typeof(Janus.Windows.UI.Design.ImageKeyEditor), typeof(UITypeEditor))
        ]
        public string HotImageKey
        {
            get { return hotImageKey; }
            set
            {
                if (value == null)
                    value = "";
                if (hotImageKey != value)
                {
                    hotImageKey = value;
                    hotImageIndex = -1;
                    if (ImageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list index value of the image displayed by the button when it is disabled.
        /// </summary>
        [
        Description("Represents the image list index value of the image displayed by the button when it is disabled."),
        DefaultValue(-1),
        Localizable(true), 
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageIndexConverter)), 
		Editor(typeof(Janus.Windows.UI.Design.ImageIndexEditor), typeof(UITypeEditor))
        ]
        public int DisabledImageIndex
        {
            get { return disabledImageIndex; }
            set
            {
                if (disabledImageIndex != value)
                {
                    disabledImageIndex = value;
                    disabledImageKey = string.Empty;
                    // The disabled image only matters while the button is disabled. When the
                    // button is enabled, the value is simply stored for later.
                    if (!Enabled && ImageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list key accessor for the image displayed by the button when it is disabled.
        /// </summary>

        [
        Description("The key accessor for the image in the ImageList displayed by the button when it is disabled."),
        DefaultValue(""),
        Localizable(true),
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageKeyConverter)), 
        Editor(typeof(Janus.Windows.UI.Design.ImageKeyEditor), typeof(UITypeEditor))
        ]
        public string DisabledImageKey
        {
            get { return disabledImageKey; }
            set
            {
                if (value == null)
                    value = "";
                if (disabledImageKey != value)
                {
                    disabledImageKey = value;
                    disabledImageIndex = -1;
                    if (!Enabled && ImageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list index value of the image displayed by the button when it is pressed.
        /// </summary>        
        [
        Description("The image list index value of the image displayed by the control when it is pressed."),
        DefaultValue(-1),
        Localizable(true), 
		TypeConverterAttribute(typeof(Janus.Windows.UI.Design.ImageIndexConverter)), 
		Editor(typeof(Janus.Windows.UI.Design.ImageIndexEditor), typeof(UITypeEditor))
        ]
        public int PressedImageIndex
        {
            get { return pressedImageIndex; }
            set
            {
                if (pressedImageIndex != value)
                {
                    pressedImageIndex = value;
                    pressedImageKey = string.Empty;
                    // The pressed image is chosen only while the button is both hot and pressed
                    // (see GetImageIndex).
                    if (ImageList != null)
                        InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image list key accessor for the image displayed by the button when it is pressed.
        /// </summary>
        [
        Description("The key accessor for the image in the ImageList displayed by the control when it is pressed."),
        DefaultValue(""), 
		TypeConverter(typeof(Janus.Windows.UI.Design.ImageKeyConverter)),
        Localizable(true), 
		Editor(typeof(Janus.Windows.UI.Design.ImageKeyEditor), typeof(UITypeEditor))
        ]
        public string PressedImageKey
        {
            get { return pressedImageKey; }
            set
            {
                if (value == null)
                    value = "";
                if (pressedImageKey != value)
                {
                    pressedImageKey = value;
                    pressedImageIndex = -1;
                    if (ImageList != null)
                        InvalidateLayout();
                }
            }
        }
       
		/// <summary>
		/// Gets or sets the horizontal alignment of the text.
		/// </summary>
        [
        Localizable(false),
        Description("Determines the horizontal alignment of the text."),
        DefaultValue( TextAlignment.Center)
        ]
        public TextAlignment TextHorizontalAlignment
		{
			get { return textHorizontalAlignment; }
			set
			{
				// Unlike the other enum setters, this one throws ArgumentException rather than
				// InvalidEnumArgumentException for undefined values.
				if (!Enum.IsDefined(typeof(TextAlignment), value))
					throw new ArgumentException();
                if (value != textHorizontalAlignment)
                {
                    textHorizontalAlignment = value;
                    InvalidateLayout();
                }
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the text.
		/// </summary>
        [
        Localizable(false),
        Description("Determines the vertical alignment of the text."),
        DefaultValue( TextAlignment.Center)
        ]
        public TextAlignment TextVerticalAlignment
		{
			get { return textVerticalAlignment; }
			set
			{
				if (!Enum.IsDefined(typeof(TextAlignment), value))
					throw new ArgumentException();
                if (value != textVerticalAlignment)
                {
                    textVerticalAlignment = value;
                    InvalidateLayout();
                }
			}
		}

		/// <summary>
		/// Gets or sets the horizontal alignment of the image.
		/// </summary>
        [
        Description("Determines the horizontal alignment of the image."),
        DefaultValue(ImageHorizontalAlignment.BeforeText)
        ]
		public ImageHorizontalAlignment ImageHorizontalAlignment
		{
			get
			{
				return imageHorizontalAlignment;
			}
			set
			{
                // No enum check is made here; any value is stored and later passed to the layout
                // helpers.
                if (imageHorizontalAlignment != value)
                {
					imageHorizontalAlignment = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the image.
		/// </summary>
        [
        Description("Determines the vertical alignment of the image."),
        DefaultValue( ImageVerticalAlignment.Center)
        ]
		public ImageVerticalAlignment ImageVerticalAlignment
		{
			get
			{
				return imageVerticalAlignment;
			}
			set
			{
                if (imageVerticalAlignment != value)
                {
					imageVerticalAlignment = value;
					InvalidateLayout();
				}
			}
		}

        /// <summary>
        /// Gets or sets the visual appearance of the control.
        /// </summary>
        [
        Description("Specifies the visual appearance of the control."),
		DefaultValue(Janus.Windows.UI.Appearance.Light3D)
        ]		
        public Janus.Windows.UI.Appearance Appearance
        {
            get { return appearance; }
            set
            {
                // The appearance decides how much CalculateContentBounds insets the content and
                // which border DrawBorder draws. FlatBorderless also leaves the opaque flag false
                // in OnPaint unless the button is active, pressed, or hot in an Office style.
                if (!Enum.IsDefined(typeof(Janus.Windows.UI.Appearance), value)) throw new InvalidEnumArgumentException();
                if (appearance != value)
                {
                    appearance = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text to shown when the mouse hovers over the button.
        /// </summary>
        [
        DefaultValue(""),
        Localizable(true),
        Description("The text that is shown when the mouse hovers over the control.")
        ]
        public string ToolTipText
        {
            get { return toolTipText; }
            // Only read when the button becomes hot, so a change shows up on the next hover rather
            // than immediately.
            set { toolTipText = value; }
        }

        /// <summary>
        /// Gets or sets whether control is drawn with Windows XP Visual Styles. 
        /// </summary>
        [
        Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")        
        ]
        public bool UseThemes
        {
            get
            {
                // A color scheme's own UseThemes takes precedence. The local value is still stored
                // by the setter and applies again once the scheme is removed.
                if (CurrentColorScheme != null)
                    return CurrentColorScheme.UseThemes;

                return useThemes;
            }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    // ResetColorScheme pushes the new value into the drop-down menu and the
                    // palette, then redoes the layout, because themed faces use a different
                    // content inset.
                    ResetColorScheme();
                }
            }
        }

        /// <summary>
        /// Determines whether to use compatible text rendering engine (GDI+) or not (GDI).
        /// </summary>
        [
        Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")        
        ]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // Falls back to the global default on VisualStyleManager when this button has
                // never been given a value.
                if (!useCompatibleTextRendering.HasValue)
                    return VisualStyleManager.DefaultUseCompatibleTextRendering;

                return useCompatibleTextRendering.Value;
            }
            set
            {
                // Comparing the nullable field with the bool means that assigning a value equal to
                // the inherited default still pins it locally.
                if (useCompatibleTextRendering != value)
                {
                    // The flag feeds every TextFormat built for measuring and drawing, so the
                    // layout is redone.
                    useCompatibleTextRendering = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// If true the first character preceded by an ampersand (&) will be used as the button mnemonic key.
        /// </summary>
        [DefaultValue(true),
         Description("If True the first character preceded by an ampersand (&) will be used as the button's mnemonic key")]
        public bool UseMnemonic
        {
            get
            {
                return useMnemonic;
            }
            set
            {
                if (useMnemonic != value)
                {
                    useMnemonic = value;
                    // Only a repaint is needed, because CreateStringFormat reads the flag on each
                    // paint. ProcessMnemonic does not consult it.
                    Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            // Clearing back to null makes the global default apply again and redoes the layout,
            // because measurement may change.
            if (useCompatibleTextRendering.HasValue)
            {
                useCompatibleTextRendering = null;
                InvalidateLayout();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return useCompatibleTextRendering.HasValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseThemes()
        {
            // Only a false value differs from the default of true.
            return !useThemes;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseThemes()
        {
            UseThemes = true;
        }

        /// <summary>
        /// Gets the UIFormatStyle object used to draw the button when it has the focus.
        /// </summary>
        [
        Description("Represents the object used to draw the button when it has the focus."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public UIFormatStyle ActiveFormatStyle
        {
            // Applied in GetFormatStyle whenever the button or a child contains the focus, before
            // any state style.
            get { return activeFormatStyle; }
        }

        /// <summary>
        /// Gets the UIStateStyles object that holds the format styles used to draw the button in its different states.
        /// </summary>
        [
        Description("Represents the object that holds the format styles used to draw the button in its different states."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public UIStateStyles StateStyles
        {
            get { return stateStyles; }
        }

        /// <summary>
        /// Color of the border of the control when it´s border is Flat.
        /// </summary>
        [
        Description("The color of the border of the control when it´s border is Flat.")
        ]
        public Color FlatBorderColor
        {
            get
            {
                // The stored empty color means unset. In that case the getter returns
                // JNSCB.a(ColorName.ControlDark, CurrentColorScheme). Reset and serialization work
                // on the stored field, not on the returned color.
                if (flatBorderColor.IsEmpty)
                    return JNSCB.a(Janus.Windows.UI.ColorName.ControlDark, CurrentColorScheme);
                else
                    return flatBorderColor;
            }
            set
            {
                if (flatBorderColor != value)
                {
                    flatBorderColor = value;
                    // Only borders use this color, so layout stays valid and a repaint suffices.
                    Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            FlatBorderColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !flatBorderColor.IsEmpty;
        }

        /// <summary>
        /// Gets whether the current visual style is one of the Office-like styles.
        /// </summary>
        internal bool IsOfficeStyle
        {
            get
            {
                // These three styles share the Office painting branch in DrawBackground and
                // OnPaint. They also get a solid disabled background in GetDefaultStateStyles.
                return (VisualStyle == Janus.Windows.UI.VisualStyle.Office2003 ||
                        VisualStyle == Janus.Windows.UI.VisualStyle.VS2005 ||
                        VisualStyle == Janus.Windows.UI.VisualStyle.Office2007);
            }
        }

        /// <summary>
        /// Gets or sets visual appearance of a control.
        /// </summary>
        [
        Description("Specifies after which appearance style the control will be formatted"),
        ]
        public Janus.Windows.UI.VisualStyle VisualStyle
        {
            get
            {
                // With a scheme attached, the scheme's style is mapped to this enum and the stored
                // visualStyle is ignored. Any scheme style other than Standard, VS2005 and
                // Office2007 is reported as Office2003.
                if (CurrentColorScheme != null)
                {
                    if (CurrentColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.Standard)
                        return Janus.Windows.UI.VisualStyle.Standard;
                    if (CurrentColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.VS2005)
                        return Janus.Windows.UI.VisualStyle.VS2005;
                    if (CurrentColorScheme.VisualStyle == Janus.Windows.Common.VisualStyle.Office2007)
                        return Janus.Windows.UI.VisualStyle.Office2007;

                    return Janus.Windows.UI.VisualStyle.Office2003;
                }

                return visualStyle;
            }
            set
            {
                if (!Enum.IsDefined(typeof(Janus.Windows.UI.VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                // Default is stored as Standard, so the field never holds Default and
                // ShouldSerializeVisualStyle compares against Standard.
                if (value == Janus.Windows.UI.VisualStyle.Default)
                    value = Janus.Windows.UI.VisualStyle.Standard;
                if (visualStyle != value)
                {
                    visualStyle = value;
                    ResetColorScheme();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            // Reflects only the locally stored style, not a style coming from a color scheme.
            return visualStyle != Janus.Windows.UI.VisualStyle.Standard;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            VisualStyle = Janus.Windows.UI.VisualStyle.Standard;
        }

        /// <summary>
        /// Gets or sets color scheme of a control when it’s visual style is Office2007.
        /// </summary>
        [
        Description("Specifies the color scheme used when VisualStyle of the control is Office2007."),
        DefaultValue(Janus.Windows.UI.Office2007ColorScheme.Default),
        Localizable(false),
        ]
        public Janus.Windows.UI.Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                // A scheme's Office 2007 color scheme, passed through JNSCB.a, takes precedence
                // over the stored value.
                if (currentColorScheme != null)
                    return JNSCB.a(currentColorScheme.Office2007ColorScheme);

                return office2007ColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof(Janus.Windows.UI.Office2007ColorScheme), value))
                    throw new InvalidEnumArgumentException();

                // Only a repaint is requested, since this choice affects colors and not geometry.
                if (value != office2007ColorScheme)
                {
                    office2007ColorScheme = value;
                    Invalidate();
                }
            }
        }

        [
        Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom."),
        ]
        public Color Office2007CustomColor
        {
            get
            {
                // As with the other scheme-aware getters, an attached scheme wins over the stored
                // color.
                if (CurrentColorScheme != null)
                    return CurrentColorScheme.Office2007CustomColor;

                return office2007CustomColor;
            }
            set
            {
                if (office2007CustomColor != value)
                {
                    office2007CustomColor = value;
                    Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return !office2007CustomColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            Office2007CustomColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets VisualStyleManager that defines the appearance of the control.
        /// </summary>
        [
          Category("Appearance"),
          Description("Represents the VisualStyleManager that defines the appearance of the control."),
          DefaultValue(null)
        ]
        public Janus.Windows.Common.VisualStyleManager VisualStyleManager
        {
            get { return visualStyleManager; }
            set
            {
                if (visualStyleManager != value)
                {
                    // The handler moves from the old manager to the new one, so only the current
                    // manager can trigger ResetColorScheme. Dispose performs the same
                    // unsubscription.
                    if (visualStyleManager != null)
                    {
                        visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(OnVisualStyleManagerColorSchemeChanged);
                    }
                    visualStyleManager = value;
                    if (visualStyleManager != null)
                    {
                        visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(OnVisualStyleManagerColorSchemeChanged);
                    }

                    // Scheme lookup depends on the manager, so it is redone even when the
                    // ColorScheme name is unchanged.
                    ResetColorScheme();
                }
            }
        }

        /// <summary>
        /// Gets or sets the ColorScheme in the VisualStyleManager that defines the appearance of the control.
        /// </summary>
        [
          Category("Appearance"),
          Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control."),
          DefaultValue(null),
          TypeConverter(typeof(Janus.Windows.UI.Design.ColorSchemeConverter)),
          Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor))
        ]
        public string ColorScheme
        {
            get { return colorScheme; }
            set
            {
                // Names the scheme to look up in the manager. With no manager the name is kept but
                // has no effect.
                if (colorScheme != value)
                {
                    colorScheme = value;
                    ResetColorScheme();
                }
            }
        }

        internal JanusColorScheme CurrentColorScheme
        {
            // Assigned only through ResetColorScheme in this class. The setter itself refreshes
            // neither colors nor layout.
            get { return currentColorScheme; }
            set { currentColorScheme = value; }
        }

        /// <summary>
        /// Resets the color scheme used to paint the control depending on its visual style.
        /// </summary>
        internal virtual void ResetColorScheme()
        {
            // The scheme must be resolved first, because VisualStyle and UseThemes, which the next
            // steps read, both prefer the scheme's values.
            CurrentColorScheme = FindColorScheme();

            if (dropDownContextMenu != null)
            {
                dropDownContextMenu.VisualStyle = VisualStyle;
                if (UseThemes)
                    dropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.True;
                else
                    dropDownContextMenu.UseThemes = Janus.Windows.UI.InheritableBoolean.False;
            }
            // The palette is rebuilt for the resolved style before the relayout repaint uses it.
            buttonColors.a(VisualStyle, CurrentColorScheme);           

            InvalidateLayout();
        }

        internal JanusColorScheme FindColorScheme()
        {
            // Returns null without a manager, which makes every scheme-aware getter fall back to
            // the control's own fields.
            if (visualStyleManager != null)
                return visualStyleManager.ColorSchemes[colorScheme];

            return null;
        }

        private void OnVisualStyleManagerColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            // A null scheme in the event arguments is treated as affecting this button. Otherwise
            // only a change to the scheme this button currently resolves to causes a reset.
            if (e.ColorScheme == null || e.ColorScheme == FindColorScheme())
                ResetColorScheme();
        }

        /// <summary>
        /// Gets or sets whether to highlight the button when it is the default button.
        /// </summary>
        [
        Description("Indicaties whether the button will be highlighted when active."),
        DefaultValue(true)
        ]
        public bool HighlightActiveButton
        {
            get { return highlightActiveButton; }
            set
            {
                // Feeds the default-button inset in CalculateLayout as well as the highlight
                // checks in OnPaint and DrawBorder, so layout is redone.
                if (highlightActiveButton != value)
                {
                    highlightActiveButton = value;
                    InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether a focus rectangle is shown when the button has the focus.
        /// </summary>
        [
        DefaultValue(true),
        Description("Indicates whether the control should display focus rectangles on the tab pages."),
        ]
        public bool ShowFocusRectangle
        {
            get { return showFocusRectangle; }
            // Only painting reads this flag, so a repaint suffices.
            set { if (showFocusRectangle != value) { showFocusRectangle = value; Invalidate(); } }
        }

        [
        Description("Represents the Key of the UICommand in the DropDownContextMenu that will behave as the default command. For instance when the user clicks in the button the Click event of the command will be fired"),
        DefaultValue(""),
        TypeConverter(typeof(Janus.Windows.UI.Design.AssociatedCommandConverter)),
        Localizable(true),
        Editor(typeof(Janus.Windows.UI.Design.AssociatedCommandEditor), typeof(UITypeEditor))]
        public string AssociatedUICommand
        {
            get
            {
                return associatedUICommand;
            }
            set
            {
                // Setting the key neither repaints nor relayouts. AssociatedCommand looks the
                // command up again on every access.
                if (associatedUICommand != value)
                {
                    associatedUICommand = value;
                }
            }
        }

        internal UICommand AssociatedCommand
        {
            get
            {
                // Needs both a non-empty key and an attached menu. Callers check the result for
                // null and then fall back to the button's own images, icon and state.
                if (associatedUICommand.Length > 0 && DropDownContextMenu != null)
                    return DropDownContextMenu.Commands.b(associatedUICommand);

                return null;
            }
        }

        /// <summary>
        /// Gets the preferred size of the button.
        /// </summary>
        public System.Drawing.Size PreferredSize
        {
            get
            {
                // When the layout is stale and a handle exists, Update processes the pending paint
                // (InvalidateLayout always invalidates), so CalculateLayout fills preferredSize
                // before it is read. Without a handle, or before any measurement, the base
                // preferred size is returned.
                if (layoutPending && IsHandleCreated)
                    Update();
                if (preferredSize.IsEmpty)
                    return base.PreferredSize;
                else
                    return preferredSize;
            }
        }

        #region Tracking

        internal bool IsHot
        {
            get
            {
                // The face counts as hot whenever the drop-down area is hot or the menu is open.
                if (!hot && DropDownHot)
                    return true; 
                else 
                    return hot;
            }
            set
            {
                if (hot != value)
                {
                    hot = value;
                    // Becoming hot shows ToolTipText. Leaving the hot state calls SetToolTip with
                    // an empty string, which routes to DisposeToolTips.
                    if (hot)
                        SetToolTip(toolTipText);   
                    else
                        SetToolTip("");
                    Invalidate();
                }
            }
        }

        internal bool IsPressed
        {
            get
            {
                // In the DropDown style the arrow and the face act as one button, so a pressed
                // arrow or an open menu makes the whole button report pressed. In the
                // DropDownButton style the two halves stay independent.
                if (!pressed
				    && DropDownPressed
				    && EffectiveButtonStyle == ButtonStyle.DropDown)
                    return true;
                else
                    return pressed;
            }
            set
            {
                // The setter changes only the raw flag, so the getter may still return true
                // afterwards through the drop-down rule.
                if (pressed != value)
                {
                    pressed = value;
                    Invalidate();
                }
            }
        }

        private bool DropDownPressed
        {
            get
            {
                // An open menu keeps the arrow pressed. The next rule mirrors IsPressed: in the
                // DropDown style, pressing the face also presses the arrow. This getter reads the
                // raw pressed field, so the two getters never call each other in a loop.
                if (droppedDown)
                    return true;
                if (!dropDownPressed && pressed && EffectiveButtonStyle == ButtonStyle.DropDown)
                    return true;
                return dropDownPressed;
            }
            set
            {
                if (dropDownPressed != value)
                {
                    dropDownPressed = value;
                    Invalidate();
                }
            }
        }

        private bool DropDownHot
        {
            get
            {
                // An open menu keeps the arrow hot regardless of where the mouse is.
                if (droppedDown)
                    return true;
                else
                    return dropDownHot;
            }
            set
            {
                if (dropDownHot != value)
                {
                    dropDownHot = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Marks the layout as outdated and repaints the button.
        /// </summary>
        internal void InvalidateLayout()
        {
            // Only sets flags and requests a repaint; the measurement waits for OnPaint, so
            // several property changes in a row cost a single layout.
            layoutPending = true;
            preferredSize = Size.Empty;
            Invalidate(); 
        }

		/// <summary>
		/// Gets the active Image from the associated instances with this UIButton
		/// </summary>
        internal Image GetImage(bool isHot, bool isPressed)
		{
            // Priority is the button's Image, then the associated command's Image, then an
            // image-list entry chosen by GetImageIndex for the given state.
            Image r = Image;
            if (r == null && AssociatedCommand != null) r = AssociatedCommand.Image;

			if (r == null && ImageList != null)
			{
				int index = GetImageIndex(isHot, isPressed);
				// ImageList.Images[index] returns a new Bitmap on each access, which is why
				// callers hand the result to ReleaseListImage after use.
				if (index >= 0 && index < ImageList.Images.Count)
					return ImageList.Images[index];
			}
			return r;
		}

		internal int GetImageIndex(bool isHot, bool isPressed)
		{
			// Returns -1 whenever Image is set or no image list exists, even if the associated
			// command has image-list settings of its own.
			if (Image == null && ImageList != null)
			{
                UICommand command = AssociatedCommand;
                // A disabled associated command makes the button count as disabled for image
                // choice, even when the control itself is enabled.
                bool enabled = Enabled && (command == null || command.IsEnabled);
				if (!enabled)
				{
                    // Every state searches in the same order: the button's key, the button's
                    // index, the command's key, then the command's index. A key counts only if it
                    // is present in the list, and an index only if it is in range. Anything not
                    // found falls through to the normal image below.
                    if (disabledImageKey.Length > 0 && ImageList.Images.ContainsKey(disabledImageKey))
						return ImageList.Images.IndexOfKey(disabledImageKey);
					else if (disabledImageIndex >= 0 && disabledImageIndex < ImageList.Images.Count)
						return disabledImageIndex;
                    if (command != null)
                    {
                        if (command.DisabledImageKey.Length > 0 && ImageList.Images.ContainsKey(command.DisabledImageKey))
                            return ImageList.Images.IndexOfKey(command.DisabledImageKey);
                        else if (command.DisabledImageIndex >= 0 && command.DisabledImageIndex < ImageList.Images.Count)
                            return command.DisabledImageIndex;
                    }
				}
				else
				{
                    // Hot and pressed together picks the pressed image, with the command's
                    // selected image as the fallback. Pressed without hot, such as a press dragged
                    // off the button, goes straight to the normal image.
                    if (isHot && isPressed)
                    {
                        if (pressedImageKey.Length > 0 && ImageList.Images.ContainsKey(pressedImageKey))
                            return ImageList.Images.IndexOfKey(pressedImageKey);
                        else if (pressedImageIndex >= 0 && pressedImageIndex < ImageList.Images.Count)
                            return pressedImageIndex;
                        if (command != null)
                        {
                            if (command.SelectedImageKey.Length > 0 && ImageList.Images.ContainsKey(command.SelectedImageKey))
                                return ImageList.Images.IndexOfKey(command.SelectedImageKey);
                            else if (command.SelectedImageIndex >= 0 && command.SelectedImageIndex < ImageList.Images.Count)
                                return command.SelectedImageIndex;
                        }
                    }
                    else if (isHot)
                    {
                        if (hotImageKey.Length > 0 && ImageList.Images.ContainsKey(hotImageKey))
                            return ImageList.Images.IndexOfKey(hotImageKey);
                        else if (hotImageIndex >= 0 && hotImageIndex < ImageList.Images.Count)
                            return hotImageIndex;
                        if (command != null)
                        {
                            if (command.HotImageKey.Length > 0 && ImageList.Images.ContainsKey(command.HotImageKey))
                                return ImageList.Images.IndexOfKey(command.HotImageKey);
                            else if (command.HotImageIndex >= 0 && command.HotImageIndex < ImageList.Images.Count)
                                return command.HotImageIndex;
                        }
                    }
				}
					
				// Example: a list of 3 images, DisabledImageIndex 5 and ImageIndex 1 on a disabled
				// button without a command. Index 5 is out of range, so this fallback returns 1.
				if (imageKey.Length > 0 && ImageList.Images.ContainsKey(imageKey))
					return ImageList.Images.IndexOfKey(imageKey);
				else if (imageIndex >= 0 && imageIndex < ImageList.Images.Count)
					return imageIndex;
                if (command != null)
                {
                    if (command.ImageKey.Length > 0 && ImageList.Images.ContainsKey(command.ImageKey))
                        return ImageList.Images.IndexOfKey(command.ImageKey);
                    else if (command.ImageIndex >= 0 && command.ImageIndex < ImageList.Images.Count)
                        return command.ImageIndex;
                }
			}
			return -1;
		}

        /// <summary>
        /// Calculates the area inside the borders of the button.
        /// </summary>
        private void CalculateContentBounds()
        {
            contentBounds = ClientRectangle;
            // Themed and Office 2007 faces use a 2-pixel inset; otherwise the inset follows the
            // appearance. Example: a 75x23 client with the Normal appearance yields (2, 2, 71,
            // 19). FlatBorderless has no case, so its content area is the whole client.
            if (VisualStyle == Janus.Windows.UI.VisualStyle.Office2007 || UseThemes && VisualStyleSupport.a(IsOfficeStyle))
            {
                contentBounds.Inflate(-2, -2);
                return;
            }

            switch (appearance)
            {
                case Janus.Windows.UI.Appearance.Empty:
                case Janus.Windows.UI.Appearance.Flat:
                case Janus.Windows.UI.Appearance.Light3D:
                    contentBounds.Inflate(-1, -1);
                    break;
                case Janus.Windows.UI.Appearance.Normal:
                    contentBounds.Inflate(-2, -2);
                    break;
            }
        }

        /// <summary>
        /// Gets the button style in effect, resolving the default style.
        /// </summary>
        internal ButtonStyle EffectiveButtonStyle
        {
            get
            {
                // Default resolves to DropDownButton when a menu is attached and to Button
                // otherwise; every other value is returned unchanged. Most layout and painting
                // decisions use this resolved value, while the Ellipsis checks read ButtonStyle
                // directly.
                if (buttonStyle == ButtonStyle.Default)
                {
                    if (dropDownContextMenu != null)
                        return ButtonStyle.DropDownButton;
                    return ButtonStyle.Button;
                }
                return buttonStyle;
            }
        }

        /// <summary>
        /// Gets the size of the image or icon displayed on the button.
        /// </summary>
        protected virtual Size GetImageSize()
        {
            // Size priority is the icon (the button's own, else the command's), then the image
            // from GetImage, then the list's ImageSize when a valid index exists.
            Size size = Size.Empty;
            Icon currentIcon = icon;
            Image currentImage = GetImage(false, false);
            if (currentIcon == null && AssociatedCommand != null)
                currentIcon = AssociatedCommand.Icon;

            if (currentIcon != null)
                size = currentIcon.Size;
            else if (currentImage != null)
                size = currentImage.Size;
            else if (imageList != null)
            {
                int index = GetImageIndex(false, false);
                if (index >= 0)
                    size = imageList.ImageSize;
            }

            // GetImage may have returned a list copy, so it is released here whether or not its
            // size was used.
            ReleaseListImage(currentImage);

            // Any image that was found is laid out at ImageSize unless ImageSize is empty. For
            // example, a 32x32 icon with the default ImageSize is measured as 16x16.
            if (!size.IsEmpty && !imageSize.IsEmpty)
                return imageSize;

            return size;
        }

		/// <summary>
		/// Calculates the preferred size of the button and applies it when AutoSize is set.
		/// </summary>
        private void MeasurePreferredSize(Graphics g, Font font, Size currentImageSize, TextFormat stringFormat)
        {
            //Get layout dimentions
            int h = Height;
            // A dimension that docking stretches keeps its current value instead of being
            // measured.
            int w = Width;

            if (Dock != DockStyle.Right && Dock != DockStyle.Left)
            {
                // Height is the taller of the font and the image, plus 10 and the vertical
                // padding. When the image sits above or below the text, the image height plus 4 is
                // added as well. Example: a 13-pixel font and a 16x16 image beside the text with
                // no padding give 16 + 10 = 26.
                h = font.Height;
                if (currentImageSize.Height > h)
                    h = currentImageSize.Height;
                h += 10;

                //Add padding
                h += Padding.Top + Padding.Bottom;

                if (!currentImageSize.IsEmpty)
                {
                    if (this.ImageVerticalAlignment == ImageVerticalAlignment.BottomOfText ||
                        this.ImageVerticalAlignment == ImageVerticalAlignment.TopOfText)
                    {
                        h += currentImageSize.Height + 4;
                    }
                }
            }            
            if (Dock != DockStyle.Bottom && Dock != DockStyle.Top && Dock != DockStyle.Fill)
            {
                // Width is the width returned for Text (not ButtonText) plus 8. The image width
                // plus 4 is added when the image is not centered, then the horizontal padding.
                // Example: 40-pixel text with a 16-pixel side image gives 40 + 8 + 16 + 4 = 68.
                int textWdt =  (int)stringFormat.a(g, Text, font, 0).Width;
                w = textWdt + 8;
                if (!currentImageSize.IsEmpty && this.ImageHorizontalAlignment != ImageHorizontalAlignment.Center)
                {
                    w += currentImageSize.Width + 4;
                }

                //Add padding
                w += Padding.Left + Padding.Right;
            }

            //Set Preffered size
            preferredSize = new Size(w, h);
            
            //Change control size if AutoSize
            if (AutoSize)
            {
                // Clamps to MinimumSize and to MaximumSize, where a zero maximum dimension means
                // no limit, then assigns Size. A real size change raises OnResize, which calls
                // InvalidateLayout.
                if (MinimumSize.Width > preferredSize.Width)
                    preferredSize.Width = MinimumSize.Width;
                if (MinimumSize.Height > preferredSize.Height)
                    preferredSize.Height = MinimumSize.Height;
                if (MaximumSize.Width > 0 && MaximumSize.Width < preferredSize.Width)
                    preferredSize.Width = MaximumSize.Width;
                if (MaximumSize.Height > 0 && MaximumSize.Height < preferredSize.Height)
                    preferredSize.Height = MaximumSize.Height;

                Size = preferredSize;
            }
        }

        /// <summary>
        /// Calculates the face, drop-down, text and image areas of the button.
        /// </summary>
        private void CalculateLayout(Graphics dc, TextFormat stringFormat)
        {
            // The format style for the current state supplies the font, so hot or pressed styles
            // with a different font change the measurement.
            UIFormatStyle c = GetFormatStyle(IsHot, IsPressed);

            Size currentImageSize = GetImageSize();

            Font font = c.czp(Font);

            // Measuring comes first because, with AutoSize, it can change Size, and the bounds
            // below are taken from the resulting ClientRectangle.
            MeasurePreferredSize(dc, font, currentImageSize, stringFormat);

            CalculateContentBounds();

            textBounds = contentBounds;

            // The drop-down area is as wide as a vertical scroll bar, plus one pixel unless the
            // face is flat.
            int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;

            //Determine front face bounds
            faceBounds = ClientRectangle;
            bool flat = false;

            // A highlighted default button in the unthemed Standard look shrinks the face by one
            // pixel on every side, or grows it by one for FlatBorderless. This is also the only
            // case where the flat flag can become true.
            if (isDefault && highlightActiveButton && VisualStyle == Janus.Windows.UI.VisualStyle.Standard)
            {
                if (!VisualStyleSupport.a(false) || !UseThemes)
                {
                    if (appearance == Janus.Windows.UI.Appearance.Flat)
                        flat = true;

                    if (appearance != Janus.Windows.UI.Appearance.FlatBorderless)
                        faceBounds.Inflate(-1, -1);
                    else
                        faceBounds.Inflate(1, 1);
                }
            }
            if (EffectiveButtonStyle == ButtonStyle.DropDown ||
				EffectiveButtonStyle == ButtonStyle.DropDownButton)
            {
                // Right-to-left puts the arrow at the left edge and moves the text and the face to
                // the right; otherwise the arrow sits at the right edge. Example: left-to-right,
                // width 75, scroll bar 17, not flat gives dropDownBounds (57, 0, 18, 23), a face
                // width of 58, and a Light3D text area that shrinks from 73 to 56.
                if (RightToLeft == RightToLeft.Yes)
                {
                    if (flat)
                        dropDownBounds = new Rectangle(faceBounds.Left, faceBounds.Top, scrollBarWidth, faceBounds.Height);
                    else
                        dropDownBounds = new Rectangle(faceBounds.Left, faceBounds.Top, scrollBarWidth + 1, faceBounds.Height);
                    textBounds = new Rectangle(textBounds.Left + scrollBarWidth, textBounds.Top, textBounds.Width - scrollBarWidth, textBounds.Height);

                    faceBounds.X += scrollBarWidth;
                    faceBounds.Width -= scrollBarWidth;
                }
                else
                {
                    if (flat)
                        dropDownBounds = new Rectangle(faceBounds.Right - scrollBarWidth, faceBounds.Top, scrollBarWidth, faceBounds.Height);
                    else
                        dropDownBounds = new Rectangle(faceBounds.Right - scrollBarWidth - 1, faceBounds.Top, scrollBarWidth + 1, faceBounds.Height);

                    // When the button is too narrow for anything but the arrow (the arrow starts
                    // at x <= 0), no text area remains.
                    if (dropDownBounds.X > 0)
                        textBounds = new Rectangle(textBounds.Left, textBounds.Top, textBounds.Width - scrollBarWidth, textBounds.Height);
                    else
                        textBounds = Rectangle.Empty;

                    faceBounds.Width -= scrollBarWidth;
                }
            }
            else
            {
                dropDownBounds = Rectangle.Empty;
            }

            //Determine image area
            if (!currentImageSize.IsEmpty)
            {
                // The space used for placement excludes the image width unless the image is
                // centered. Both helpers receive textBounds by reference and may move or shrink
                // it; the horizontal one runs first.
                int boundsWidth = textBounds.Width;
                if (imageHorizontalAlignment != ImageHorizontalAlignment.Center)
                    boundsWidth -= currentImageSize.Width;
                int imgX = JNSCB.a(dc, currentImageSize, ref textBounds, boundsWidth, imageHorizontalAlignment, ButtonText, stringFormat, Font);
                int imgY = JNSCB.a(dc, currentImageSize, ref textBounds, imageVerticalAlignment, ButtonText, Font, stringFormat);
                this.imageBounds = new Rectangle(imgX, imgY, currentImageSize.Width, currentImageSize.Height);
            }
            else
            {
                this.imageBounds = Rectangle.Empty;
            }

            // For Ellipsis, the text area becomes the origin of three dots, centered on an 8-pixel
            // run and placed vertically by TextVerticalAlignment. Example: a text width of 56
            // moves X right by (56 - 8) / 2 = 24.
            if (ButtonStyle == ButtonStyle.Ellipsis)
            {
                textBounds.X += (textBounds.Width - 8) / 2;
                
                if (textVerticalAlignment == TextAlignment.Far)
                    textBounds.Y = textBounds.Bottom - 4;
                else if (textVerticalAlignment == TextAlignment.Near)
                    textBounds.Y += 2;
                else
                    textBounds.Y += (textBounds.Height - 2) / 2;
            }

            // Cleared last, so a layout that throws part way is attempted again on the next paint.
            layoutPending = false;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Text drives the measured width and the text and image placement, so the layout is
            // redone.
            InvalidateLayout();
        }

		/// <summary>
		/// Gets the current Button Text (you can override this for special purpose)
		/// </summary>
		protected virtual string ButtonText
		{
			get
			{
                // Layout placement and DrawText use this value, while MeasurePreferredSize still
                // measures Text.
                if (this.ButtonStyle == ButtonStyle.Ellipsis)
                    return "...";
                
                return Text;
			}
		}

        public ButtonHitTest HitTest()
        {
            // Uses the current cursor position converted to client coordinates, not the position
            // of any pending mouse message.
            Point mousePosition = System.Windows.Forms.Cursor.Position;
            mousePosition = PointToClient(mousePosition);
            return HitTest(mousePosition.X, mousePosition.Y);
        }
        /// <summary>
        /// Returns the object that is at the specified location.
        /// </summary>
        /// <param name="pt">Indicates the location where you must get the object.</param>
        /// <returns>The part of the button at the location.</returns>
        public ButtonHitTest HitTest(Point pt)
        {
            return HitTest(pt.X, pt.Y);
        }
        /// <summary>
        /// Returns the portion of a UI button that belongs to a certain point.
        /// </summary>
        /// <param name="x">Abscissa of the point.</param>
        /// <param name="y">Ordinate of the point.</param>
        /// <returns>The part of the button at the point.</returns>
        public ButtonHitTest HitTest(int x, int y)
        {
            Rectangle a = ClientRectangle;
            // Points outside the client rectangle return None, even if they fall on an open menu.
            if (a.Contains(x, y))
            {
                // The arrow area is tested before anything else. It is empty unless a drop-down
                // style is active.
                if (dropDownBounds.Contains(x, y))
                {
                    return ButtonHitTest.DropDownButton;
                }
                // A point inside the client area is also tested against the Bounds of the object
                // returned by the menu's s(). The point is converted to screen coordinates first,
                // because it is compared with those bounds as a screen position.
                if (dropDownContextMenu != null && dropDownContextMenu.s() != null)
                {
                    Point screenPoint = this.PointToScreen(new Point(x, y));
                    if (dropDownContextMenu.s().Bounds.Contains(screenPoint))
                    {
                        return ButtonHitTest.DropDownMenu;
                    }
                }
                return ButtonHitTest.Button;
            }
            return ButtonHitTest.None;
        }
        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessMnemonic(char charCode)
        {
            // Fires for the matching &-prefixed character in Text when the button is enabled and
            // visible, independent of UseMnemonic, with a pressed look around the click.
            if (Enabled && Visible && Control.IsMnemonic(charCode, Text))
            {
                IsPressed = true;
                PerformClick();
                IsPressed = false;
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ButtonAccessibleObject(this);
        }

        /// <summary>
        /// Gets the alignment and justification for the text.
        /// </summary>
        private TextFormat CreateStringFormat()
        {
            // A new TextFormat is built for every paint, and OnPaint releases it with cyt. The
            // constructor argument is the inverse of UseCompatibleTextRendering.
            TextFormat result = new TextFormat(!UseCompatibleTextRendering);
            switch (TextHorizontalAlignment)
            {
                // Empty alignment is treated as Center, here and in the vertical switch below.
                case TextAlignment.Empty:
                case TextAlignment.Center:
                    result.a(StringAlignment.Center);
                    break;
                case TextAlignment.Near:
                    result.a(StringAlignment.Near);
                    break;
                case TextAlignment.Far:
                    result.a(StringAlignment.Far);
                    break;
            }
            switch (TextVerticalAlignment)
            {
                case TextAlignment.Empty:
                case TextAlignment.Center:
                    result.b(StringAlignment.Center);
                    break;
                case TextAlignment.Near:
                    result.b(StringAlignment.Near);
                    break;
                case TextAlignment.Far:
                    result.b(StringAlignment.Far);
                    break;
            }
            result.a(RightToLeft);

            // WordWrap is passed only for fixed-size buttons; with AutoSize the control is sized
            // to the text instead.
            if (!AutoSize)
            {
                result.a(WordWrap);            
            }
       
            if (this.UseMnemonic)
            {
                result.c(true);
            }

            // Ellipsis trimming is passed whenever the text cannot wrap, either because WordWrap
            // is off or because AutoSize is on.
            if (!wordWrap || AutoSize)
            {
                result.a(StringTrimming.EllipsisCharacter);
            }

            return result;
        }

        /// <summary>
        /// Raises the Click event.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // Suppressed while the menu is open and after a right-button press. rightButtonDown is
            // cleared at the end either way.
            if (!droppedDown && !rightButtonDown)
            {
                Form form = JNSCB.a(this);
                // The dialog result reaches the form before the drop-down check, so a click that
                // only opens the menu still sets it.
                if (form != null && DialogResult != DialogResult.None)
                {
                    form.DialogResult = DialogResult;
                }
                if (EffectiveButtonStyle == ButtonStyle.DropDown
					|| EffectiveButtonStyle == ButtonStyle.DropDownButton )
                {
                    if (dropDownContextMenu != null)
                    {
                        // In the DropDown style a click never raises Click; the menu is opened by
                        // OnMouseDown or PerformClick. In the DropDownButton style a click on the
                        // arrow area is swallowed and a click on the face goes on; the cursor
                        // position is read at click time.
                        if (EffectiveButtonStyle == ButtonStyle.DropDown
                            || this.dropDownBounds.Contains(PointToClient(System.Windows.Forms.Cursor.Position)))
                        {
                            return;
                        }
                    }
                }
            
                // The associated command's click runs before this control's own Click handlers.
                if (AssociatedCommand != null)
                    AssociatedCommand.InvokeOnClick();
				
                base.OnClick(e);
            }
            rightButtonDown = false;
        }

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
            // Client size feeds every computed rectangle, so the layout is redone.
            InvalidateLayout();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            Invalidate();
            // Losing focus ends any hover, press or arrow highlight, and each setter repaints.
            IsHot = false;
            DropDownHot = false;
            IsPressed = false;
            base.OnLostFocus(e);
            JNSCB.a(this, false);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // The repaint draws the focus rectangle and applies the focused format style.
            Invalidate();
        }

        /// <summary>
        /// Gets the UIStateStyles object that holds the format styles used to draw the button in its different states.
        /// </summary>
        internal UIStateStyles GetDefaultStateStyles()
        {
            // Built fresh on every call from buttonColors and the scheme's ControlText color, so
            // palette refreshes take effect without extra bookkeeping. ss.a is then given the
            // user's StateStyles, and its result is used from there on.
            UIStateStyles ss = new UIStateStyles();
            ss.FormatStyle.ForeColor = JNSCB.a(Janus.Windows.UI.ColorName.ControlText, CurrentColorScheme);
            ss.FormatStyle.BackColor = buttonColors.bml;
            ss.FormatStyle.BackColorGradient = buttonColors.b;
            ss.HotFormatStyle.BackColor = buttonColors.c;
            ss.PressedFormatStyle.BackColor = buttonColors.d;
            ss.SelectedFormatStyle.BackColor = buttonColors.e;
            ss.DisabledFormatStyle.ForeColor = buttonColors.f;
            ss.DisabledFormatStyle.BackColor = buttonColors.g;
            if (IsOfficeStyle)
                ss.DisabledFormatStyle.BackgroundGradientMode = Janus.Windows.UI.BackgroundGradientMode.Solid;

            ss = ss.a(StateStyles);

            return ss;
        }


        /// <summary>
        /// Gets the UIFormatStyle object appropriate for the button's state.
        /// </summary>
        private UIFormatStyle GetFormatStyle(bool isHot, bool isPressed)
        {
            // Called during every layout and every paint, so new style objects are created each
            // time; OnPaint disposes its result with DisposeInternal.
            UIStateStyles s = GetDefaultStateStyles();
            if (AssociatedCommand != null)
                s = s.a(AssociatedCommand.StateStyles);

            UIFormatStyle c = new UIFormatStyle(s.FormatStyle);

            // Focus adds ActiveFormatStyle first. Then exactly one state style is applied, in this
            // priority: disabled, hot and pressed, pressed only, hot only. Example: a non-Standard
            // default button that is not hovered is painted with the Selected style, because
            // OnPaint passes isActive as isPressed.
            if (ContainsFocus)
                c = c.a(activeFormatStyle);
            if (!Enabled )
                c = c.a(s.DisabledFormatStyle);
            else if (isHot && isPressed)
                c = c.a(s.PressedFormatStyle);
            else if (isPressed)
                c = c.a(s.SelectedFormatStyle);
            else if (isHot)
                c = c.a(s.HotFormatStyle);
            
            return c;
        }

        /// <summary>
        /// Releases the tool tips of the button.
        /// </summary>
        internal void DisposeToolTips()
        {
            // Both kinds are dropped so that SetToolTip creates fresh instances the next time.
            if (balloonToolTip != null)
            {
                balloonToolTip.q();
                balloonToolTip = null;
            }
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
        }

        /// <summary>
        /// Shows the given text as the tool tip of the button.
        /// </summary>
        private void SetToolTip(string value)
        {
            // An empty text removes any tool tip instead of showing an empty one.
            if (value == null || value.Length == 0)
            {
                DisposeToolTips();
                return;
            }

            // VisualStyleSupport.c() chooses between the JNSAS tip and a standard ToolTip.
            if (VisualStyleSupport.c())
            {
                if (balloonToolTip == null)
                {
                    // The JNSAS tip captures the Font, scheme and text-rendering mode when
                    // created. Leaving the hot state disposes it, so each hover creates it again
                    // with the current values.
                    balloonToolTip = new JNSAS(Font, CurrentColorScheme, UseCompatibleTextRendering);
                    balloonToolTip.a(value, this);
                }
                else
                    balloonToolTip.a(value);
            }
            else
            {
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                    // ShowAlways lets the tip appear even when the owning form is not active.
                    toolTip.ShowAlways = true;
                }
                toolTip.SetToolTip(this, value);
            }
        }

        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // The palette is rebuilt so that system color changes reach GetDefaultStateStyles;
            // geometry is unaffected, so a plain repaint suffices.
            buttonColors.a(VisualStyle, CurrentColorScheme);
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (Enabled)
            {
                // Over the arrow only the arrow flag is set, because IsHot already reports true
                // through DropDownHot. Elsewhere a disabled associated command leaves the hot flag
                // unchanged.
                if (dropDownBounds.Contains(e.X, e.Y))
                    DropDownHot = true;
                else if (AssociatedCommand == null || AssociatedCommand.IsEnabled)
                {
                    // The client test matters when the mouse is captured by a press and moves
                    // outside the button.
                    if (ClientRectangle.Contains(e.X, e.Y))
                        IsHot = true;
                    else
                        IsHot = false;
                }
            }
            else
            {
                IsHot = false;
                DropDownHot = false;
            }
        }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
            // Recorded for every button press, so OnClick can skip a right-click.
            rightButtonDown = (e.Button == MouseButtons.Right);
			if (Enabled && e.Button == MouseButtons.Left)
			{
                // IsDisposed is checked right after JNSCB.dbg(this), and handling stops if the
                // button has been disposed by then.
                JNSCB.dbg(this);
				if (IsDisposed)
					return;

				// A press on the arrow marks only the arrow. A press on the face is ignored when
				// the associated command is disabled.
				if (dropDownBounds.Contains(e.X, e.Y))
				{
					DropDownPressed = true;
				}
                else if (AssociatedCommand == null || AssociatedCommand.IsEnabled)
				{
					IsPressed = true;
				}

                // The menu opens on mouse down rather than on click: anywhere on a DropDown
                // button, but only on the arrow of a DropDownButton.
                if (EffectiveButtonStyle == ButtonStyle.DropDown
                    || EffectiveButtonStyle == ButtonStyle.DropDownButton)
                {
                    if (dropDownContextMenu != null)
                    {
                        if (EffectiveButtonStyle == ButtonStyle.DropDown
                            || dropDownBounds.Contains(e.X, e.Y))
                        {
                            DropDown();
                        }
                    }
                }
			}
		}
		
        /// <summary>
        /// Displays the attached context menu.
        /// </summary>
        public void DropDown()
        {
            if (dropDownContextMenu != null)
            {
                // Calling this again while the menu is open closes it instead of showing it twice.
                if (!droppedDown)
                {
                    // Update paints the pressed arrow synchronously before the menu appears.
                    DropDownPressed = true;
                    Update();
                    droppedDown = true;
                    // The menu receives this button's height and width through cuc and cud for the
                    // duration of Show; both are set back to -1 afterwards.
                    dropDownContextMenu.cuc = Height;
                    dropDownContextMenu.cud = Width;
                    // The Closed handler is attached only around Show, and the same state reset
                    // runs after Show returns, so the flags are cleared by whichever happens.
                    dropDownContextMenu.Closed += new EventHandler(OnDropDownMenuClosed);
                    // The menu is anchored at the bottom-left corner of the client area.
                    dropDownContextMenu.Show(this, new Point(ClientRectangle.Left, ClientRectangle.Bottom));
                    dropDownContextMenu.Closed -= new EventHandler(OnDropDownMenuClosed);
                    dropDownContextMenu.cuc = -1;
                    dropDownContextMenu.cud = -1;
                    droppedDown = false;
                    DropDownPressed = false;
                    DropDownHot = false;
                    IsPressed = false;
                    IsHot = false;
                    Invalidate();
                }
                else
                {
                    dropDownContextMenu.Close();
                    droppedDown = false;
                    DropDownPressed = false;
                    IsPressed = false;
                }
            }
        }
        
        private void OnDropDownMenuClosed(object sender, EventArgs e)
        {
            // Clears the same flags as the code after Show, so the button stops looking pressed as
            // soon as the menu reports it closed.
            droppedDown = false;
            DropDownPressed = false;
            DropDownHot = false;
            IsPressed = false;
            IsHot = false;
        }

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
            // Release ends both pressed states. The menu's open state is tracked separately by
            // droppedDown and keeps the arrow pressed while set.
            rightButtonDown = false;
			DropDownPressed = false;
            IsPressed = false;
		}

        protected override void WndProc(ref Message m)
        {
            // Hot is cleared before the base handler processes the message; OnMouseLeave below
            // clears it again together with DropDownHot.
            if (m.Msg == 0x02A3) // WM_MOUSELEAVE
                IsHot = false;
            base.WndProc(ref m);
        }

		protected override void OnMouseLeave(EventArgs e)
		{
            base.OnMouseLeave(e);
            // Both flags are cleared; each setter repaints only if the value changes.
            DropDownHot = false;
            IsHot = false;
		}

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // The arrow switches sides, so every rectangle is recomputed.
            InvalidateLayout();
        }

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Keys that an earlier handler marked as handled, and keys sent to a disabled or
			// hidden button, are ignored.
			if (!e.Handled && Enabled && this.Visible)
			{
                // Down in any style, or Up in the DropDown style, presses and clicks at once; in
                // the DropDown style IsInputKey lets both arrows reach this handler. Enter clicks
                // on key down, while Space only shows the press here and clicks in OnKeyUp.
                if (e.KeyData == Keys.Down || (e.KeyData == Keys.Up && EffectiveButtonStyle == ButtonStyle.DropDown))
                {
                    IsHot = true;
                    IsPressed = true;
                    this.PerformClick();
                }
                else if (e.KeyData == Keys.Enter || e.KeyData == Keys.Space)
                {
                    IsHot = true;
                    IsPressed = true;
                    if (e.KeyData == Keys.Enter)
                        this.PerformClick();
                }
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Only acts while IsPressed, so a Space release with no matching press does nothing.
			if (IsPressed)
			{
                if (e.KeyData == Keys.Enter || e.KeyData == Keys.Space)
                {
                    // The press is cleared before the click; PerformClick then presses it
                    // temporarily itself.
                    IsHot = false;
                    IsPressed = false;
                }

				if (!e.Handled && Enabled && this.Visible)
				{
					if(e.KeyData == Keys.Space)
					this.PerformClick();
				}
			}
		}

		protected override bool IsInputKey(Keys keyData)
        {
            Keys keys = keyData;
            if (keys == Keys.Up || keys == Keys.Down)
            {
                // In the DropDown style Up and Down are input keys so that OnKeyDown sees them;
                // other styles leave arrows to the base handling.
                if (EffectiveButtonStyle == ButtonStyle.DropDown)
                    return true;
                else
                    return base.IsInputKey(keyData);
            }
            else
            {
                return base.IsInputKey(keyData);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // A button that is disabled mid-press or mid-hover must not keep that look; the
            // repaint applies the disabled style and image.
            IsHot = false;
            IsPressed = false;
            this.Invalidate();
        }

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
            // Font drives measurement, so the layout is redone.
            InvalidateLayout();
        }

        /// <summary>
        /// Renders the button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
			// Built on every paint and released near the end with cyt.
			TextFormat sf = CreateStringFormat();

            if (layoutPending)
            {
                CalculateLayout(e.Graphics, sf);
            }

            // A default button is highlighted only while enabled and with HighlightActiveButton
            // on. In the Standard style the highlight does not count as active; that look shows it
            // through the face inset and DrawBorder instead.
            bool highlight = isDefault && highlightActiveButton && Enabled;
            bool isActive = IsPressed || (VisualStyle == Janus.Windows.UI.VisualStyle.Standard ? false : highlight);

            UIFormatStyle ufs = GetFormatStyle(IsHot, isActive);

            // FlatBorderless buttons stay unbordered (opaque false) until they are active,
            // pressed, or hot in an Office style.
            bool opaque = appearance != Janus.Windows.UI.Appearance.FlatBorderless  ||  isActive || IsPressed || IsOfficeStyle && hot;

            // The renderer path is used for Office2007, or when theming applies. Disabled
            // Office-style buttons always take the classic path below.
            if ((VisualStyle == Janus.Windows.UI.VisualStyle.Office2007 || (UseThemes && VisualStyleSupport.a(IsOfficeStyle))) && (Enabled || !IsOfficeStyle))
            {
                // A renderer is created on every paint and released with czs at the end.
                renderer = new Office2007Renderer("ButtonInternal", VisualStyle, Office2007ColorScheme, Office2007CustomColor);
                if (IsOfficeStyle)
                {
					bool office2007 = VisualStyle == Janus.Windows.UI.VisualStyle.Office2007;

                    // In the DropDown style the face and the arrow are painted as one piece over
                    // the whole client area; otherwise only the face is painted here.
                    if (EffectiveButtonStyle == ButtonStyle.DropDown)
                        this.renderer.a(e.Graphics, ClientRectangle, IsHot, IsPressed ? true : highlight, 
                                       true, false, opaque, true, office2007);
					else
						this.renderer.a(e.Graphics, faceBounds, IsHot, IsPressed ? true : highlight, true, false, opaque, true, office2007);
					
					if (EffectiveButtonStyle == ButtonStyle.DropDown || EffectiveButtonStyle == ButtonStyle.DropDownButton)
					{
						Rectangle dropDownArea = dropDownBounds;
						// Only the split style gets its own arrow-area background, pressed
						// according to DropDownPressed.
						if (EffectiveButtonStyle == ButtonStyle.DropDownButton)
                            renderer.a(e.Graphics, dropDownBounds, IsHot, DropDownPressed ? true : highlight, Enabled, false, opaque, true, office2007);

                        // A pen in the state's fore color is passed together with the drop-down
                        // area to JNSCB.b, then disposed.
                        Pen myPen = new Pen(ufs.GetForeColorWithAlpha());
                        JNSCB.b(e.Graphics, 11, dropDownArea, 1, myPen);
                        myPen.Dispose();
                        myPen = null;
                    }
                }
                else
                {
                    // The themed non-Office path paints the whole client area once, pressed if
                    // either part is pressed.
                    renderer.d(e.Graphics, ClientRectangle, IsHot, IsPressed || DropDownPressed, Enabled, highlight);

                    if (EffectiveButtonStyle == ButtonStyle.DropDown ||
						EffectiveButtonStyle == ButtonStyle.DropDownButton)
                    {
                        Rectangle dropDownArea = dropDownBounds;

                        if (EffectiveButtonStyle == ButtonStyle.DropDownButton)
                        {
                            // The split style gets a two-line separator, dark then light, inset 4
                            // pixels from the top and 5 from the bottom. In right-to-left layout
                            // it sits at the arrow area's right edge; otherwise at its left edge.
                            if (RightToLeft == RightToLeft.Yes)
                            {
                                e.Graphics.DrawLine(SystemPens.ControlDark, dropDownArea.Right - 2, dropDownArea.Y + 4, 
                                                    dropDownArea.Right - 2, dropDownArea.Bottom - 5);
                                e.Graphics.DrawLine(SystemPens.ControlLightLight, dropDownArea.Right - 1, dropDownArea.Y + 4, 
                                                    dropDownArea.Right - 1, dropDownArea.Bottom - 5);
                            }
                            else
                            {
                                e.Graphics.DrawLine(SystemPens.ControlDark, dropDownArea.X, dropDownArea.Y + 4, 
                                                    dropDownArea.X, dropDownArea.Bottom - 5);
                                e.Graphics.DrawLine(SystemPens.ControlLightLight, dropDownArea.X + 1, dropDownArea.Y + 4, 
                                                    dropDownArea.X + 1, dropDownArea.Bottom - 5);
                            }
                        }                        
                        // In this path the area passed to JNSCB.b is widened by 2 pixels on each
                        // side.
                        dropDownArea.Inflate(2, 0);
                        Pen myPen = new Pen(ufs.GetForeColorWithAlpha());
                        JNSCB.b(e.Graphics, 11, dropDownArea, 1, myPen);
                        myPen.Dispose();
                        myPen = null;
                    }
                }
            }
            else
            {
				if (EffectiveButtonStyle == ButtonStyle.DropDown)
					this.DrawBackground(e.Graphics, ufs, ClientRectangle, e.ClipRectangle, IsHot, isActive, opaque);
				else
					this.DrawBackground(e.Graphics, ufs, faceBounds, e.ClipRectangle, IsHot, isActive, opaque);
				
				if (EffectiveButtonStyle == ButtonStyle.DropDown
					|| EffectiveButtonStyle == ButtonStyle.DropDownButton
					)
				{
					// The arrow area gets its own style, pressed while the arrow is pressed.
					UIFormatStyle ufsDown = GetFormatStyle(IsHot, DropDownPressed ? true : isActive);
					Rectangle dropDownArea = dropDownBounds;
					// In the classic raised looks the arrow area is narrowed by one pixel on the
					// side that adjoins the face (the left side in left-to-right layout).
					if (VisualStyle == Janus.Windows.UI.VisualStyle.Standard
						&& appearance != Janus.Windows.UI.Appearance.Flat
						&& appearance != Janus.Windows.UI.Appearance.FlatBorderless)
					{
						if (RightToLeft != RightToLeft.Yes)
						{
							dropDownArea.X += 1;
							dropDownArea.Width -= 1;
						}
						else
						{
							dropDownArea.Width -= 1;
						}
					}
					if (EffectiveButtonStyle == ButtonStyle.DropDownButton)
					{
                        this.DrawBackground(e.Graphics, ufsDown, dropDownArea, e.ClipRectangle, IsHot, DropDownPressed ? true : isActive,
                                          opaque && EffectiveButtonStyle == ButtonStyle.DropDownButton);
					}
                    Pen myPen = new Pen(ufs.GetForeColorWithAlpha());
                    JNSCB.b(e.Graphics, 11, dropDownArea, 1, myPen);
                    // The extra style is disposed here, while ufs lives until the end of OnPaint.
                    ufsDown.DisposeInternal();
                    myPen.Dispose();
                    myPen = null;
                }
			}
			
            // Image, text and focus rectangle are clipped to the content area so they cannot
            // overwrite the border; the previous clip is restored before base.OnPaint.
            Region contentRegion = new Region(this.contentBounds);
            Region oldClip = e.Graphics.Clip;
            e.Graphics.Clip = contentRegion;
			this.DrawImage(e.Graphics, ufs);

            this.DrawText(e.Graphics, ufs, sf);

            if (Focused && ShowFocusRectangle)
            {
                Pen focusPen = new Pen(SystemColors.WindowFrame);
                focusPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // The focus rectangle sits 3 pixels inside the face, so it excludes the arrow
                // area.
                Rectangle r = faceBounds;
                r.Inflate(-3, -3);
                JNSCB.a(e.Graphics, focusPen, r);
                focusPen.Dispose();
           }

            ufs.DisposeInternal();
            sf.cyt();
            
            if (renderer != null)
            {
                renderer.czs();
                renderer = null;
            }

            e.Graphics.Clip = oldClip;
            contentRegion.Dispose();
            // Raises the Paint event after the control's own drawing, so handlers draw on top with
            // the original clip.
            base.OnPaint(e);
		}

        private void DrawText(Graphics g, UIFormatStyle fs, TextFormat stringFormat)
        {
			if (ButtonStyle == ButtonStyle.Ellipsis)
			{
				// Three 2x2 dots start at the textBounds origin prepared by CalculateLayout and
				// are 3 pixels apart, spanning 8 pixels.
				int x = textBounds.X;
				int y = textBounds.Top;

				for (int i = 0; i < 3; i++)
				{
					Rectangle dot = new Rectangle(x,y,2,2);
					g.FillRectangle(fs.ForeBrush,dot);
					x+=3;
				}
			}
			else
			{
				// Needs text, a non-null fs.a() and a non-empty text area. A drop-down button too
				// narrow for text has an empty text area and draws nothing here.
				if (ButtonText.Length > 0 && fs.a() != null && !textBounds.IsEmpty)
				{
					Color col = fs.czq();
					if (!col.IsEmpty)
					{
						// Disabled text is drawn with the normal call in Office styles, when a
						// renderer is active, or in flat appearances, using the style's color.
						// Otherwise ControlPaint.DrawStringDisabled gives the classic disabled
						// look against the style's back color.
						if (Enabled || IsOfficeStyle || renderer != null || appearance == Janus.Windows.UI.Appearance.Flat || appearance == Janus.Windows.UI.Appearance.FlatBorderless)
						{
							stringFormat.a(g, ButtonText, textBounds, fs.czp(Font), col);
						}
						else
						{
							ControlPaint.DrawStringDisabled(g, ButtonText, fs.czp(Font), fs.BackColor, textBounds, stringFormat.a());
						}
					}
				}
			}
        }

        /// <summary>
        /// Draws the image or icon of the button.
        /// </summary>
        protected virtual void DrawImage(Graphics g, UIFormatStyle style)
        {
            // Skipped when layout found no image size. The image and index are chosen for the live
            // hot and pressed state, which may differ from the state used at layout.
            if (!imageBounds.IsEmpty)
            {
                Image currentImage = GetImage(IsHot, IsPressed);
                int index = GetImageIndex(IsHot, IsPressed);
                Icon currentIcon = icon;
                if (currentIcon == null && AssociatedCommand != null)
                    currentIcon = AssociatedCommand.Icon;

                // The icon, a possible list copy and the index are all passed so JNSCB.a can use
                // whichever source is set.
                JNSCB.a(g, currentIcon, currentImage, index, imageList, imageBounds, Enabled, false, false, style.BackColor, VisualStyle, UseThemes, null);
                ReleaseListImage(currentImage);
            }
        }

        /// <summary>
        /// Disposes an image that was copied from the image list.
        /// </summary>
        internal void ReleaseListImage(Image img)
        {
            // Anything other than the button's own Image or the command's Image came from the
            // image list as a new copy, so it is disposed; the shared images are left alone.
            if (img != null && img != image && (AssociatedCommand == null || img != AssociatedCommand.Image))
                img.Dispose();
        }

        /// <summary>
        /// Draws the background and, when requested, the border of an area of the button.
        /// </summary>
        private void DrawBackground(Graphics g, UIFormatStyle style, Rectangle bounds, Rectangle clip, bool isHot, bool isActive, bool drawBorder)
        {
            if (IsOfficeStyle)
            {
                // Zero-sized areas are skipped.
                if (bounds.Height > 0 && bounds.Width > 0)
                {
                    // Active or hot Office areas are filled through JNSCB.a and bordered with a
                    // color from style.a; idle areas get a vertical gradient instead.
                    if (isActive || isHot)
                    {
                        JNSCB.a(g, style, clip, bounds);
                        if (drawBorder)
                        {
                            Pen borderPen = new Pen(style.a(isHot, isActive, CurrentColorScheme));
                            JNSCB.a(g, borderPen, bounds);
                            borderPen.Dispose();
                            borderPen = null;
                        }
                    }
                    else
                    {
                        LinearGradientBrush brush = new LinearGradientBrush(bounds, style.BackColor, style.BackColorGradient, LinearGradientMode.Vertical);
                        Blend blend = new Blend(4);
                        // The blend ramps from BackColor to 30% of the way toward
                        // BackColorGradient at 53% of the height, steps to 35% at that same point,
                        // and reaches the gradient color at the bottom. Example: on a 23-pixel
                        // face the step lies near y = 12.
                        blend.Positions = new float[] { 0f, 0.53f, 0.53f, 1f };
                        blend.Factors = new float[] { 0f, 0.3f, 0.35f, 1f };
                        brush.Blend = blend;
                        g.FillRectangle(brush, bounds);
                        brush.Dispose();
                        brush = null;
                        if (drawBorder)
                        {
                            Pen borderPen = new Pen(FlatBorderColor);
                            JNSCB.a(g, borderPen, bounds);
                            borderPen.Dispose();
                            borderPen = null;
                        }
                    }
                }
            }
            else if (VisualStyle == Janus.Windows.UI.VisualStyle.OfficeXP)
            {
                // OfficeXP always fills. It borders with the state color when active or hot and
                // with FlatBorderColor otherwise, both only when drawBorder is set.
                JNSCB.a(g, style, clip, bounds);
                if (isActive || isHot)
                {
                    if (drawBorder)
                    {
                        Pen borderPen = new Pen(style.a(isHot, isActive, CurrentColorScheme));
                        JNSCB.a(g, borderPen, bounds);
                        borderPen.Dispose();
                        borderPen = null;
                    }
                }
                else if (drawBorder)
                {
                    Pen borderPen = new Pen(FlatBorderColor);
                    JNSCB.a(g, borderPen, bounds);
                    borderPen.Dispose();
                    borderPen = null;
                }
            }
            else
            {
                // Every other style fills, then leaves the border to DrawBorder.
                JNSCB.a(g, style, clip, bounds);
                if (drawBorder)
                    DrawBorder(g, bounds, style, isHot, isActive);
            }
        }

        /// <summary>
        /// Draws the border of the button according to its appearance.
        /// </summary>
        private void DrawBorder(Graphics g, Rectangle bounds, UIFormatStyle style, bool isHot, bool isPressed)
        {
            // An enabled, highlighted default button also passes a black pen and the whole client
            // rectangle to JNSCB.a, independent of bounds.
            if (isDefault && highlightActiveButton && Enabled)
                JNSCB.a(g, Pens.Black, ClientRectangle);

            // isPressed here is the caller's isActive, so a border looks sunken only when hot and
            // active together. FlatBorderless has no case and gets no border here.
            switch (appearance)
            {
                case Janus.Windows.UI.Appearance.Flat:
                    Pen borderPen = new Pen(FlatBorderColor);
                    JNSCB.a(g, borderPen, bounds);
                    borderPen.Dispose();
                    break;
                case Janus.Windows.UI.Appearance.Empty:
                case Janus.Windows.UI.Appearance.Light3D:
                    if (isHot && isPressed)
                        JNSCB.a(g, style.BackColor, bounds, Janus.Windows.UI.BorderStyle.SunkenLight3D);
                    else
                        JNSCB.a(g, style.BackColor, bounds, Janus.Windows.UI.BorderStyle.RaisedLight3D);
                    break;
                case Janus.Windows.UI.Appearance.Normal:
                    if (isHot && isPressed)
                        JNSCB.a(g, style.BackColor, bounds, Janus.Windows.UI.BorderStyle.Sunken);
                    else
                        JNSCB.a(g, style.BackColor, bounds, Janus.Windows.UI.BorderStyle.Raised);
                    break;
            }
        }

        #endregion

        #region IVisualStyleManagerListener Members

        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            // Only a repaint is requested; values read during painting pick up the new defaults.
            Invalidate();
        }

        #endregion
    }
}
