/*
 * Draws a progress bar whose filled part shows where Value lies between Minimum and Maximum, with
 * optional borders, a percentage label and mirroring for right-to-left layout. The property
 * setters check and store values, then invalidate, and OnPaint rebuilds everything from the
 * current state on each paint. Appearance comes either from the control's own fields or from a
 * color scheme looked up in an attached VisualStyleManager; that scheme is cached in
 * janusVisualStyleObject and overrides several getters while it is set. Each paint builds the
 * effective bar and background styles, draws into an off-screen bitmap, flips it for
 * right-to-left, copies it to the screen and then draws the text on top. A license check runs at
 * construction, and its result is shared process-wide through a static flag.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;
using BorderStyle = Janus.Windows.UI.BorderStyle;
using VisualStyle = Janus.Windows.UI.VisualStyle;
using Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme;
namespace Janus.Windows.EditControls
{
    #region UIProgressBar

    /// <summary>
    /// Value is the default property, the default event source and the binding target. Each
    /// instance keeps its own range, value and style fields, and its look is worked out only at
    /// paint time.
    /// </summary>
    [DefaultProperty("Value"), DefaultEvent("ValueChanged"), DefaultBindingProperty("Value"), ToolboxItem(true), LicenseProvider(typeof(UIBarsLicenseProvider))]
    public class UIProgressBar : Control, IFormatStyleOwner, ISupportVisualStyles, IVisualStyleManagerListener
    {
        #region Constructor

        /// <summary>
        /// The license check runs only when the calling assembly is not the control's own assembly,
        /// so instances created from inside the library leave licenseInfo null. It runs before
        /// InitializeComponent, so a LicenseException from LicenseManager.Validate stops
        /// construction before anything else is set up.
        /// </summary>
        public UIProgressBar()
        {
            // Validate the LicenseKey property.
            if (Assembly.GetCallingAssembly() != GetType().Assembly)
                LicenseUsageMode();
            
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Draws the control with reduced flicker resulting from repainting
            SetStyle(ControlStyles.ResizeRedraw, true);
            // With UserPaint and AllPaintingInWmPaint, OnPaint is the only drawing path.
            // OptimizedDoubleBuffer adds buffering on top of the bitmap that OnPaint already
            // builds.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            
            // Both styles get this control as owner, and the IFormatStyleOwner members below hand
            // back this control and repaint on PropertyChange.
            barFormatStyle = new UIFormatStyle(this);
            backFormatStyle = new UIFormatStyle(this);
            // For visual styles.
            VisualStyleManager.AddListener(this);
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is created in InitializeComponent, so it is non-null for any instance
                // that finished construction.
                if (components != null)
                    components.Dispose();
            }
            // For visual styles.
            VisualStyleManager.RemoveListener(this);
            // Removing the ColorSchemeChanged handler drops the manager's reference to this
            // control, because an event subscription keeps the subscriber reachable from the
            // publisher.
            if (visualStyleManager != null)
            {
                visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                visualStyleManager = null;
            }
            
            base.Dispose(disposing);
        }

        #endregion

        // For licensing reasons -- DO NOT REMOVE
        internal UIBarsLicenseProvider.BarsLicense GetLicensedFeatures()
        {
            // Null when no validation stored a license, for example for an instance constructed
            // from within its own assembly.
            if (licenseInfo != null)
            {
                return licenseInfo.GetLicensedFeatures();
            }
            return null;
        }

        /// <summary>
        /// At runtime, validation runs once per process under a temporarily swapped license
        /// context. At design time it runs on every call against whatever context is current.
        /// </summary>
        private void LicenseUsageMode ()
        {
            // solutionLicenseProcessed is static, so once one runtime validation returns a
            // license, every later instance in the process returns here without validating.
            if (solutionLicenseProcessed)
                return;

            if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
            {
                System.ComponentModel.LicenseContext context = null;

                // Locking on typeof(LicenseManager) serializes the swap of the process-wide
                // CurrentContext, so controls built on different threads cannot restore each
                // other's saved context.
                lock (typeof(System.ComponentModel.LicenseManager))
                {
                    context = System.ComponentModel.LicenseManager.CurrentContext;

                    try
                    {
                        // Validation runs under a new JNSDI context. LockContext with the private
                        // key object stops other code from replacing that context until the
                        // finally block unlocks it with the same key.
                        System.ComponentModel.LicenseManager.CurrentContext = new JNSDD();                        
                        System.ComponentModel.LicenseManager.LockContext(LockCreateLicense);
                        this.licenseInfo = (UIBarsLicenseProvider.BarsLicense) System.ComponentModel.LicenseManager.Validate(typeof(UIProgressBar), this);
                        // Avoid next validations.
                        if (this.licenseInfo != null)
                        {
                            solutionLicenseProcessed = true;
                        }
                    }
                    finally
                    {
                        // Unlocking must come first, because CurrentContext cannot be assigned
                        // while it is locked. The saved context is then restored even when
                        // Validate throws.
                        System.ComponentModel.LicenseManager.UnlockContext(LockCreateLicense);
                        System.ComponentModel.LicenseManager.CurrentContext = context;
                    }
                }
            }
            else
            {
                // The design-time path never sets the static flag, so each new instance validates
                // again.
                this.licenseInfo = (UIBarsLicenseProvider.BarsLicense) System.ComponentModel.LicenseManager.Validate(typeof(UIProgressBar), this);
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        
        #endregion

        #region IFormatStyleOwner Members

        /// <summary>
        /// No effective style is cached anywhere, so a repaint is enough: OnPaint rebuilds both
        /// styles from scratch.
        /// </summary>
        void IFormatStyleOwner.PropertyChange()
        {
            Invalidate();
        }

        Control IFormatStyleOwner.Owner
        {
            get { return this; }
        }

        #endregion

        #region ISupportVisualStyles Members

        /// <summary>
        /// Both interface members forward to the public properties, so the setters' resubscription
        /// and scheme lookup run either way.
        /// </summary>
        string ISupportVisualStyles.ColorScheme
        {
            get { return ColorScheme; }
            set { ColorScheme = value; }
        }

        Janus.Windows.Common.VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get
            {
                return VisualStyleManager;
            }
            set
            {
                VisualStyleManager = value;
            }
        }

        #endregion

        #region Properties

        #region Public 

        #region Appearance

        /// <summary>
        /// Text, BackColor and ForeColor only pass through to the base control; the attributes hide
        /// them from the property grid and from code completion.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Gives the text color for the bar: a scheme's text color, gray when disabled, or the
        /// user's own ForeColor.
        /// </summary>
        internal Color GetForeColor()
        {
            // Only the untouched system default is replaced. Any other color the user set is
            // returned as it is, even when a scheme is attached or the control is disabled.
            if (ForeColor == SystemColors.ControlText)
            {
                if (Enabled == false)
                {
                    if (CurrentColorScheme != null)
                        return CurrentColorScheme.GrayTextColor;
                    return SystemColors.GrayText;
                }
                else if (CurrentColorScheme != null)
                    return CurrentColorScheme.ControlTextColor;
            }
            return base.ForeColor;
        }
       
        #endregion

        #region Layout

        /// <summary>
        /// Only the painting branch without a renderer object reads this value. The renderer branch
        /// ignores it.
        /// </summary>
        [DefaultValue(BorderStyle.SunkenLight3D), Description("The border style of the control.")]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                if (borderStyle != value)
                {
                    borderStyle = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// The value must stay within Minimum..Maximum inclusive or the setter throws. Setting the
        /// current value again does nothing and raises no event.
        /// </summary>
        [Bindable(true), Description("Represents the current position for the progress bar, in the range specified by the Minimum and Maximum properties."), DefaultValue(0)]
        public int Value
        {
            get
            {
                return value;
            }
            set
            {
                if (this.value != value)
                {
                    if (value > maximum || value < minimum)
                    {
                        throw new Exception("ArgumentOutOfRangeException of value " + value.ToString() + ", it can't be less than Minimum or greater than Maximum");
                    }
                    this.value = value;
                    // Handlers already see the new Value. Update then paints at once instead of
                    // waiting for the message queue, so the bar keeps up even while the UI thread
                    // sits in a loop setting Value.
                    OnValueChanged(EventArgs.Empty);
                    Invalidate();
                    Update();
                }
            }
        }

        /// <summary>
        /// If Maximum drops below Minimum, Minimum is pulled down to match. Example: Minimum 0,
        /// Maximum 100, Value 80; setting Maximum to 50 clamps Value to 50 through its setter,
        /// which raises ValueChanged.
        /// </summary>
        [Description("Represents the maximum value of the range of the control."), DefaultValue(100)]
        public int Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                if (maximum != value)
                {
                    // Always set Minimum before Maximum
                    if (value < minimum)
                        minimum = value;
                    maximum = value;
                    // Clamping goes through the Value property rather than the field, so the range
                    // check passes against the new bounds and the event fires.
                    if (Value > maximum)
                        Value = maximum;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Mirrors Maximum. Example: with the range 0..100 and Value 80, setting Minimum to 150
        /// raises Maximum to 150 as well, and Value becomes 150.
        /// </summary>
        [Description("Represents the minimum value of the range of the control."), DefaultValue(0)]
        public int Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                if (minimum != value)
                {
                    // Always set Minimum before Maximum
                    if (value > maximum)
                        maximum = value;
                    minimum = value;
                    if (Value < minimum)
                        Value = minimum;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A scheme's UseThemes wins over the field. The setter still stores the field, which takes
        /// effect only while no scheme is attached.
        /// </summary>
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        public bool UseThemes
        {
            get
            {
                if (CurrentColorScheme != null)
                    return CurrentColorScheme.UseThemes;
               
                return useThemes;
            }
            set
            {
                if (useThemes != value)
                {
                    useThemes = value;
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// True counts as the default: only false is written out, and Reset puts true back, in
        /// place of a DefaultValue attribute.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseThemes()
        {
            return !useThemes;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseThemes()
        {
            UseThemes = true;
        }

        /// <summary>
        /// An empty color means "follow the scheme's ControlDark". The painting branch without a
        /// renderer uses it for the border when the style is Flat or the visual style is not
        /// Standard.
        /// </summary>
        [Description("The color of the border of the control when it´s border is Flat.")]
        public Color FlatBorderColor
        {
            get
            {
                if (flatBorderColor.IsEmpty)
                    return JNSCB.GetColor(ColorName.ControlDark, CurrentColorScheme);
                return flatBorderColor;
            }
            set
            {
                if (flatBorderColor != value)
                {
                    flatBorderColor = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// This is the user's layer. OnPaint draws with the style that GetProgressFormatStyle
        /// builds from it, not with this object directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The format style properties used to draw the progress bar of the control.")]
        public UIFormatStyle ProgressFormatStyle
        {
            get { return barFormatStyle; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The format style properties used to draw the background of the control.")]
        public UIFormatStyle BackgroundFormatStyle
        {
            get { return backFormatStyle; }
        }

        /// <summary>
        /// The label is the integer-truncated percentage of Value within the range, drawn over the
        /// bar.
        /// </summary>
        [Description("Specifies whether a text, representing the percentage of the value, will be draw in the control."), DefaultValue(false)]
        public bool ShowPercentage
        {
            get
            {
                return showPercentage;
            }
            set
            {
                if (showPercentage != value)
                {
                    showPercentage = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Sets the label's horizontal placement. OnPaint always centers the label vertically.
        /// </summary>
        [Description("Determines how the the text is aligned"), DefaultValue(StringAlignment.Center)]
        public StringAlignment StringAlignment
        {
            get
            {
                return stringAlignment;
            }
            set
            {
                if (stringAlignment != value)
                {
                    stringAlignment = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Selects the gradient background and the first of the two drawing branches that use a
        /// renderer object.
        /// </summary>
        internal bool UseVisualStyle
        {
            get
            {
                return (VisualStyle == VisualStyle.Office2003 || VisualStyle == VisualStyle.VS2005 || VisualStyle == VisualStyle.Office2007);
            }
        }
        /// <summary>
        /// While a scheme is attached, its style is mapped onto this enum, and any style not listed
        /// falls back to Office2003; the stored field is then ignored.
        /// </summary>
        [Description("Specifies after which appearance style the control will be formatted")]
        public VisualStyle VisualStyle
        {
            get
            {
                if (CurrentColorScheme != null)
                {
                    if (CurrentColorScheme.VisualStyle == Common.VisualStyle.Standard)
                        return VisualStyle.Standard;
                    else if (CurrentColorScheme.VisualStyle == Common.VisualStyle.VS2005)
                        return VisualStyle.VS2005;
                    else if (CurrentColorScheme.VisualStyle == Common.VisualStyle.Office2007)
                        return VisualStyle.Office2007;

                    return VisualStyle.Office2003;
                }
                return visualStyle;
            }
            set
            {
                // Undefined enum values throw. The enum's default value is replaced by OfficeXP
                // before it is stored.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == default(VisualStyle))
                {
                    value = VisualStyle.OfficeXP;
                }
                if (this.visualStyle != value)
                {
                    this.visualStyle = value;
                    Invalidate();
                }
            }
        }

	    /// <summary>
	    /// Standard is also the field's initial value, so only other styles are written out.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public bool ShouldSerializeVisualStyle()
	    {
		    return visualStyle != VisualStyle.Standard;
	    }

	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public void ResetVisualStyle()
	    {
		    VisualStyle = VisualStyle.Standard;
	    }

        /// <summary>
        /// The getter reads the scheme cached in janusVisualStyleObject, converted by
        /// JNSCB.a. The setter only changes the field, which is used while
        /// no scheme is cached.
        /// </summary>
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007."), DefaultValue(Office2007ColorScheme.Default), Localizable(false)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                if (janusVisualStyleObject != null)
                    return JNSCB.a(janusVisualStyleObject.Office2007ColorScheme);

                return office2007ColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != office2007ColorScheme)
                {
                    office2007ColorScheme = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// A scheme's custom color overrides the field. An empty field is neither written out nor
        /// considered set.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get
            {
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
        /// Swapping managers moves the ColorSchemeChanged subscription from the old one to the new
        /// one, then resolves the scheme again.
        /// </summary>
        [Category("Appearance")]
        [Description("Represents the VisualStyleManager that defines the appearance of the control."), DefaultValue(null)]
        public Janus.Windows.Common.VisualStyleManager VisualStyleManager
        {
            get
            {
                return visualStyleManager;
            }
            set
            {
                // For VisualStyleManager.
                if (visualStyleManager != value)
                {
                    if (visualStyleManager != null)
                        visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                    visualStyleManager = value;
                    if (visualStyleManager != null)
                        visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(visualStyleManager_ColorSchemeChanged);
                    // Re-resolves the cached scheme for the new manager and the current
                    // ColorScheme name, then repaints.
                    SetDefaultVisualStyle();
                }
            }
        }

        /// <summary>
        /// Names a scheme in the attached manager; the name is resolved only while a manager is
        /// set.
        /// </summary>
        [Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor))]
        [Category("Appearance")]
        [TypeConverter(typeof(Janus.Windows.UI.Design.ColorSchemeConverter))]
        [Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control."), DefaultValue(null)]
        public string ColorScheme
        {
            get
            {
                return colorScheme;
            }
            set
            {
                // For VisualStyleManager.
                if (colorScheme != value)
                {
                    colorScheme = value;
                    SetDefaultVisualStyle();
                }
            }
        }
        
        /// <summary>
        /// Null means either that no manager is attached or that the lookup gave null; the
        /// properties then fall back to the control's own fields.
        /// </summary>
        internal JanusColorScheme CurrentColorScheme
        {
            get { return janusVisualStyleObject; }
        }
        
        internal void SetColorScheme(JanusColorScheme scheme)
        {
            janusVisualStyleObject = scheme;
        }
        
        /// <summary>
        /// Every manager or name change, and every relevant scheme change, comes through here, so
        /// the cached scheme and the screen are refreshed together.
        /// </summary>
        void SetDefaultVisualStyle()
        {
            SetColorScheme(GetColorScheme());
            Invalidate();
        }

        /// <summary>
        /// Returns the manager's ColorSchemes entry for colorScheme, or null when no manager is
        /// attached.
        /// </summary>
        internal JanusColorScheme GetColorScheme()
        {
            if (visualStyleManager != null)
                        return visualStyleManager.ColorSchemes[colorScheme];
            
            return null;
        }

        /// <summary>
        /// A null scheme in the event args, or the one this control resolves to, triggers a
        /// refresh; changes to other schemes are ignored.
        /// </summary>
        void visualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            if (e.ColorScheme == null || e.ColorScheme == GetColorScheme())
                SetDefaultVisualStyle();
        }

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Public 

        #region Appearance

        /// <summary>
        /// An empty field is what lets FlatBorderColor follow the scheme, so Reset restores that
        /// and ShouldSerialize skips it.
        /// </summary>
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

        #endregion

        #endregion

        #region Internal and Private 

        //Default BackGround FormatStyle
        private UIFormatStyle GetBackgroundFormatStyle()
        {
            // Builds defaults from scheme colors first, then combines them with the user's
            // BackgroundFormatStyle.
            UIFormatStyle fs = new UIFormatStyle();
            Color bColor = JNSCB.GetColor(ColorName.Control, CurrentColorScheme);
            // For the three visual styles, the Control color is blended with Window at 0.25, and a
            // horizontal gradient runs from that blend to the plain Control color.
            if (UseVisualStyle)
            {
                Color cDark = JNSCB.GetColor(ColorName.Window, CurrentColorScheme);
                fs.BackColor = JNSCB.Blend(bColor, cDark, .25f);
                fs.BackColorGradient = bColor;

                
                fs.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
            }                               
            else
            {
                fs.BackColor = bColor;
            }
            // What is returned is fs.ApplyTo with the public BackgroundFormatStyle, not fs itself.
            fs = fs.ApplyTo(BackgroundFormatStyle);
            return fs;
        }

        private UIFormatStyle GetProgressFormatStyle()
        {
            // The default bar color is derived from scheme colors, then combined with the user's
            // ProgressFormatStyle.
            UIFormatStyle fs = new UIFormatStyle();
            
            // OfficeXP and the three visual styles get a computed pastel blend with the derived
            // text color. Every other style gets plain Highlight and HighlightText.
            if (VisualStyle == VisualStyle.OfficeXP || UseVisualStyle)
            {
                    Color bkcolor = JNSCB.GetColor(ColorName.Control, CurrentColorScheme);
                    Color hglcolor = JNSCB.GetColor(ColorName.Highlight, CurrentColorScheme);
                    Color winColor = JNSCB.GetColor(ColorName.Window, CurrentColorScheme);

	                Color cColor = JNSCB.Blend(bkcolor, hglcolor, 0.1f);

                    Color cFinal = JNSCB.Blend( cColor, winColor, 0.33f);

	                //Se obtiene el promedio
                    float inull = (cFinal.R + cFinal.G + cFinal.B) / 3f / 255.0f;

	                // inull is the mean of R, G and B on a 0..1 scale. When it is 0.85 or more,
	                // cColor is first blended with black using 1 - (inull - 0.45); for example, a
	                // mean of 0.9 gives j 0.45 and a factor of 0.55.
	                if (inull >= 0.85f ) 
	                {
		                //el color C se debe de llevar a color verdadero
		                // lo oscurece pero no tanto.
		                float j = inull - 0.45f;
		                cFinal = JNSCB.Blend(
                            JNSCB.Blend(cColor, Color.Black, 1.0f - j ), winColor, 0.33f);	
	                }
                    fs.BackColor = cFinal;
                    fs.ForeColor = GetForeColor();
            }
            else
            {
                fs.BackColor = JNSCB.GetColor(ColorName.Highlight, CurrentColorScheme);
                fs.ForeColor = JNSCB.GetColor(ColorName.HighlightText, CurrentColorScheme);
            }
            // Like the background, the result comes from Clone with the user's
            // ProgressFormatStyle.
            fs = fs.ApplyTo(ProgressFormatStyle);
            return fs;
        }

        /// <summary>
        /// Renders to a bitmap: either through a renderer object or with format styles and borders.
        /// It mirrors the bitmap for right-to-left, copies it to the screen, and then draws the
        /// percentage label straight onto the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool isOffice2007 = VisualStyle == VisualStyle.Office2007;
            // && binds tighter than ||, so the renderer is always used for Office2007, and for
            // other styles only when UseThemes is on and VisualStyleSupport.IsValidOfficeRenderer accepts
            // UseVisualStyle.
            if (isOffice2007 || UseThemes && VisualStyleSupport.IsValidOfficeRenderer(UseVisualStyle))
            {
                btP_Back = new Office2007Renderer("ProgressBar", VisualStyle, Office2007ColorScheme, Office2007CustomColor);
            }

            // value is a local snapshot of Value, which the renderer branch temporarily
            // overwrites. The local ProgressFormatStyle hides the property for the rest of this
            // method.
            int value = Value;
            UIFormatStyle ProgressFormatStyle = GetProgressFormatStyle();

            Rectangle rect = ClientRectangle;

            // Drawing off-screen lets the finished image be rotated as a whole for right-to-left
            // before it reaches the screen.
            Bitmap tempBitmap = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(tempBitmap);

            if (btP_Back != null)
            {
                if (UseVisualStyle)
                {
                    if (VisualStyle != VisualStyle.Office2007)
                        btP_Back.Draw(g, ClientRectangle, false, false, true, true, true);
                    else 
                        btP_Back.Draw(g, ClientRectangle, false, false, true, true);
                    
                    // The filled part sits 3 pixels inside the edges, and its width is scaled with
                    // integer math. Example: a 200-pixel-wide client area gives 194, and Value 25
                    // in 0..100 gives 194 * 25 / 100 = 48.
                    Rectangle pRect = ClientRectangle;
                    pRect.Inflate(-3, -3);
                    if ((maximum - minimum) > 0)
                        pRect.Width = (int)((long)pRect.Width * ((long)value - minimum) / ((long)maximum - minimum));
                    else
                        pRect.Width = 0;
                    
                    if (pRect.Width > 0)
                        if (VisualStyle != VisualStyle.Office2007 )
                            btP_Back.Draw(g, pRect, true, false, true, true, true);
                        else
                            btP_Back.Draw(g, pRect, true, false, true, true);
                }
                else
                {
                    // For the other renderer styles the background call takes a whole percentage.
                    // Example: Value 1 in 0..3 gives 33; an empty range gives 0.
                    if ((maximum - minimum) > 0) 
                    {
					    float percentage = ((float) value - (float) minimum) / (maximum-minimum) * 100;
                        value = (int) percentage;
                    }
                    else
                        value = 0;

                    btP_Back.DrawBackground(g, ClientRectangle, value);
                    ProgressFormatStyle.ForeColor = GetForeColor();
                    // Restores the real Value, so the label below is computed from it and not from
                    // the percentage.
                    value =  Value ;

                }

                // rect is the area the percentage label is laid out in: the client area inset by 3
                // on each side.
                rect.Inflate(-3, -3);
            }
            else
            {
                // Without a renderer: the background style is painted, then the borders, then a
                // bar scaled into the area inside the borders.
                UIFormatStyle fs = GetBackgroundFormatStyle();
                JNSCB.DrawFormatStyle(g, fs, e.ClipRectangle, ClientRectangle);

                Rectangle rec = ClientRectangle;

                if (borderStyle != BorderStyle.None)
                {
                    // Only the Standard style with a non-Flat border uses the 3D border drawn from
                    // the back color. Flat borders and every other style use a one-pixel-pen
                    // border in FlatBorderColor.
                    if (VisualStyle == VisualStyle.Standard && borderStyle != BorderStyle.Flat)
                        rec = JNSCB.DrawBorders(g, fs.BackColor, rec, borderStyle);
                    else
                    {
                        System.Drawing.Pen p = new System.Drawing.Pen(FlatBorderColor);
                        rec = JNSCB.DrawBorders(g, p, rec);
                        p.Dispose();
                    }
                }

                fs.ResetStyle();

                // The area inside the border is inset another 3 pixels. Example: 190 wide with
                // Value 33 of 100 gives 62.7, truncated to 62.
                rec.Inflate(-3, -3);

                rect = rec;
                if ((maximum - minimum) > 0)
                {
                    float f = rec.Width * ((float) value - minimum) / (maximum - minimum);
                    rec.Width = (int) f;
                }
                else
                    rec.Width = 0;

                // The bar style gets the filled rectangle, and the label later uses the full inset
                // rect.
                ProgressFormatStyle.Rectangle = rec;
                
                if (rec.Width > 0)
                {                
                    JNSCB.DrawFormatStyle(g, ProgressFormatStyle, e.ClipRectangle, rec);
                    // Styles other than Standard outline the filled part in the scheme's Highlight
                    // color.
                    if (VisualStyle != VisualStyle.Standard)
                    {
                        using (System.Drawing.Pen p = new System.Drawing.Pen(JNSCB.GetColor(ColorName.Highlight, CurrentColorScheme)))
                        JNSCB.DrawRectangle(g, p, rec);
                    }
                }

            }
            // Mirroring the image horizontally puts the filled part at the right edge. Two quarter
            // turns and a vertical flip mirror it (libgdiplus flips a drawn image only with a turn).
            if (RightToLeft == RightToLeft.Yes)
            {
                tempBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                tempBitmap.RotateFlip(RotateFlipType.Rotate90FlipY);
            }
            e.Graphics.DrawImage(tempBitmap, ClientRectangle);

            // The Graphics is disposed only after the bitmap has been copied to the screen.
            g.Dispose();
            g = null;
            tempBitmap.Dispose();
            tempBitmap = null;

            // The label is drawn on e.Graphics after the copy, so it is never rotated. Its
            // percentage uses the same truncation as above: Value 2 in 0..3 gives 66.67, shown as
            // "66%".
            if (showPercentage)
            {
                float f = 0f;
                if ((maximum - minimum) > 0)
                {
                    f = ((float) value - minimum) / (maximum - minimum) * 100 ;
                }
                string text = ((int) f).ToString() + "%";

                TextFormat adjustTextWidth = new TextFormat(true); 
                adjustTextWidth.LineAlignment = StringAlignment.Center;
                adjustTextWidth.Anchored = false;
                adjustTextWidth.StringAlignment = stringAlignment;
                adjustTextWidth.RightToLeft = RightToLeft;
                // Text color and font come from the effective bar style, and it is laid out in the
                // inset rect with the control's RightToLeft setting.
                adjustTextWidth.AdjustText(e.Graphics, text, rect, ProgressFormatStyle.GetFontInfo(Font), ProgressFormatStyle.BackColor);                
                adjustTextWidth.ResetText();
            }
            // The renderer lives only for one paint and is created again on the next one.
            if (btP_Back != null)
            {
                btP_Back.Dispose();
                btP_Back = null;
            }
            ProgressFormatStyle.ResetStyle();
            base.OnPaint(e);
        }
        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Handlers are stored in the control's Events list under a static key, so instances with
        /// no subscribers keep no delegate field.
        /// </summary>
        [Description("Event fired when the Value property has changed.")]
        public event EventHandler ValueChanged
        {
            add
            {
                Events.AddHandler(valueChangedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(valueChangedEvent, value);
            }
        }
        /// <summary>
        /// Called only from the Value setter, after the field changes and before the repaint.
        /// </summary>
        protected virtual void OnValueChanged(EventArgs e)
        {
            EventHandler handler = Events[valueChangedEvent] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Default settings changes only need a repaint, because OnPaint reads every setting again.
        /// </summary>
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            Invalidate();
        }

        #region Miembros privados

        /// <summary>
        /// A static key object shared by all instances for locking and unlocking the license
        /// context.
        /// </summary>
        private static readonly object LockCreateLicense = new object();
        private static readonly object valueChangedEvent = new object();

        private Janus.Windows.UI.UIBarsLicenseProvider.BarsLicense licenseInfo;
        /// <summary>
        /// Static, so one successful runtime validation covers every instance in the process.
        /// </summary>
        private static bool solutionLicenseProcessed = false;
        private IContainer components = null;
        /// <summary>
        /// Starts at 0, matching minimum and maximum, so the range invariant holds from
        /// construction.
        /// </summary>
        private int value;
        
        private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
        private int maximum = 100;
        private int minimum = 0;
        private bool useThemes = true;        
        private Color flatBorderColor = Color.Empty;
        private UIFormatStyle barFormatStyle;
        private UIFormatStyle backFormatStyle;
        private bool showPercentage = false;
        private StringAlignment stringAlignment = StringAlignment.Center;
        private VisualStyle visualStyle = VisualStyle.Standard;
        private Janus.Windows.UI.Office2007ColorScheme office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Default;
        private Color office2007CustomColor = Color.Empty;
        private VisualStyleManager visualStyleManager;
        private string colorScheme;
        private JanusColorScheme janusVisualStyleObject;

        /// <summary>
        /// Set only inside OnPaint and disposed and cleared before it returns.
        /// </summary>
        private Office2007Renderer btP_Back;
        #endregion
    }

    #endregion

}
