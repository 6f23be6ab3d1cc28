/*
 * Implements a container control that draws a frame, an optional styled or themed background, and
 * a header made of an icon or image plus text. Property setters and Windows Forms events funnel
 * into UpdateRender, which sets layoutDirty and invalidates. OnPaint then builds a layered format
 * style, recomputes the header bounds when they are dirty, and draws the background, frame and
 * header in that order. The visualStyle renderer is created at the start of each paint pass and
 * closed and cleared at its end, so the drawing helpers treat a non-null renderer as meaning
 * themed drawing for the current pass. DisplayRectangle shrinks the client area by the header
 * height, so the area offered to child controls starts below the header.
 */
namespace Janus.Windows.EditControls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Imaging;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using Janus.Windows.UI;
    using Janus.Windows.UI.Dock;
    using Janus.Windows.UI.Internal;

    /// <summary>
    /// Represents a control that displays a frame around a group of user interface elements. 
    /// It can also display user configurable background images or gradients, a header with an icon and text, and even Windows XP Visual Styles.
    /// </summary>
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[ToolboxItem(true)]
	[Designer(typeof(Janus.Windows.UI.Design.ContainerDesigner))]
    public partial class UIGroupBox : ScrollableControl, IFormatStyleOwner, ISupportInitialize
    {
        #region Private Members
        
        /// <summary>
        /// Holds the components created for this control; Dispose releases it only when disposing
        /// is true.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// Exists only during a paint pass: OnPaint and OnPaintBackground create it when themes
        /// apply and close and null it after drawing. A non-null value tells DrawBackground,
        /// DrawFrame and DrawIconAndText to use themed drawing.
        /// </summary>
        private ThemeRenderer visualStyle;
        
        /// <summary>
        /// Token passed to LicenseManager.LockContext and UnlockContext, so only the holder of this
        /// object can unlock the context that SetComponentLicense swaps in.
        /// </summary>
        private static readonly object licensingLockObject = new object();
       
        /// <summary>
        /// Set by UpdateRender; while it is true, OnPaint recomputes the header rectangles before
        /// drawing.
        /// </summary>
        private bool layoutDirty = false;
        
        /// <summary>
        /// Header icon area; DrawIconAndText skips the icon when it is empty, and otherwise
        /// re-centres it on the image size before drawing.
        /// </summary>
        private Rectangle iconBounds = new Rectangle();
        
        /// <summary>
        /// Rectangle passed to DrawString for the header text.
        /// </summary>
        private Rectangle textBounds = new Rectangle();
        
        /// <summary>
        /// Horizontal span kept clear of frame lines: the top edge stops at its X and resumes at
        /// its Right.
        /// </summary>
        private Rectangle textGapBounds;
        
        /// <summary>
        /// Result of LicenseManager.Validate; it stays null until SetComponentLicense runs, and
        /// GetLicenseStatus dereferences it.
        /// </summary>
        private UIBarsLicenseProvider.BarsLicense license;

        /// <summary>
        /// True between ISupportInitialize.BeginInit and EndInit. While it is true the BackColor
        /// setter skips its transparency check, so BackColor and BackgroundStyle can be set in
        /// either order during initialization.
        /// </summary>
        private bool initialized;
        private bool useThemes = true;
        
        private PanelVisualStyle visualStyleType = PanelVisualStyle.Standard;
        private BackgroundStyle backgroundStyle = BackgroundStyle.Default;
        /// <summary>
        /// Read by both DisplayRectangle and DrawFrame, so changing it affects the layout as well
        /// as the painting.
        /// </summary>
        private FrameStyle frameStyle = FrameStyle.Frame;

        private Icon icon = null;


        private Image image = null;
        /// <summary>
        /// -1 means no ImageList entry; the index is only used when it is 0 or more and below the
        /// list's image count.
        /// </summary>
        private int imageIndex = -1;
        private ImageList imageList = null;
        /// <summary>
        /// When this is not empty, GetImageSize returns it in place of the source image's own size.
        /// </summary>
        private Size imageSize = new Size(16, 16);

        private ImageHorizontalAlignment imageAlignment = ImageHorizontalAlignment.BeforeText;
        private TextAlignment textAlignment = TextAlignment.Near;

        private UIFormatStyle formatStyle = null;
        /// <summary>
        /// Color.Empty lets the frame take its color from the theme, SystemColors.ControlDark or
        /// the parent background; any other color overrides all of these.
        /// </summary>
        private Color borderColor;
        private UIFormatStyle disabledFormatStyle = null;

        #endregion

        #region Destructor and Free resources

        /// <summary>
        /// Shrinks the base display area by the header height and, for FrameStyle.Frame, by 3
        /// pixels on each side. Example: text whose font height is 13 gives textHeight 14, and a
        /// 16x16 image gives iconHeight 16. With Frame, the rectangle then moves 3 right and 18
        /// down and loses 6 in width and 21 in height.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get 
            { 
                int iconHeight = 0;
                // Any exception while measuring leaves iconHeight at 0, so the property still
                // returns a rectangle, just with no header space.
                try
                {
					UIFormatStyle temp = GetProcessedFormatStyle();
                    temp = temp.Append(formatStyle);
                    // Calculate size of icon and text
                    int textHeight = 0;
                    // Empty text contributes no height, so an image alone decides the header
                    // height.
                    if (Text.Length > 0)
                        textHeight = temp.GetFont(Font).Height + 1;

                    Size imageSize = GetImageSize();
                    
                    // Calculate bounds of the header
                    if (textHeight < imageSize.Height)
                        iconHeight = imageSize.Height;
                    else
                        iconHeight = textHeight;
                }
                catch { }
                Rectangle r = base.DisplayRectangle;
                if(frameStyle == Janus.Windows.EditControls.FrameStyle.Frame)
                {
                    r.Width -= 6;
                    r.X += 3;
                    r.Height -= iconHeight+5;
                    r.Y += iconHeight+2;
                }
                else if(iconHeight > 0 || frameStyle !=FrameStyle.None)
                {
                    // Top style always reserves header space here; None only does so when there is
                    // text or an image, and otherwise the base rectangle is returned unchanged.
                    r.Height -= iconHeight+5;
                    r.Y += iconHeight+2;
                }
                return r;
            }
        }
        

        /// <summary>
        /// Releases the unmanaged resources used by the <see langword="UIGroupBox" /> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released, and only when disposing; base.Dispose
            // runs in both cases.
            if(disposing && components != null) {
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Creates the components container and sets the default size of 200x100.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            base.Size = new System.Drawing.Size(200, 100);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Delegates to the stored license, so SetComponentLicense must have run before this is
        /// called.
        /// </summary>
        internal UIBarsLicenseProvider.BarsLicense GetLicenseStatus()
        {
            return this.license.GetLicenseStatus();
        }

        /// <summary>
        /// At runtime, validation runs under a lock on the LicenseManager type with a replacement
        /// context in place. The finally block unlocks and restores the previous context even when
        /// Validate throws. At design time, Validate runs against the current context, and it
        /// throws LicenseException when no valid license is granted.
        /// </summary>
        private void SetComponentLicense()
        {
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                lock (typeof(LicenseManager))
                {
                    LicenseContext oldContext = LicenseManager.CurrentContext;
                    try
                    {
						LicenseManager.CurrentContext = new JNSDD();
                        LicenseManager.LockContext(licensingLockObject);
                        this.license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UIGroupBox), this);
                    }
                    finally
                    {
                        LicenseManager.UnlockContext(licensingLockObject);
                        LicenseManager.CurrentContext = oldContext;
                    }
                }
            }
            else
                this.license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof(UIGroupBox), this);
        }

        #endregion

        #region Control's Behavior

        #region IFormatStyleOwner Members

        /// <summary>
        /// Lets a format style reach the control it belongs to.
        /// </summary>
        Control IFormatStyleOwner.Owner
        {
            get { return this;}
        }

        /// <summary>
        /// Format style changes arrive here and mark the layout dirty, so font or image changes in
        /// the style resize the header on the next paint.
        /// </summary>
        void IFormatStyleOwner.PropertyChange()
        {
            UpdateRender();
        }

        #endregion

        #region ISupportInitialize Members

        void ISupportInitialize.BeginInit()
        {
            initialized = true;
        }

        /// <summary>
        /// Clearing the flag re-enables the BackColor transparency check; nothing else is deferred
        /// until EndInit.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            if (initialized)
            {
                initialized = false;
            }
        }

        #endregion

        /// <summary>
        /// Hides TabStop from the property grid and from the editor, with a default of false; get
        /// and set pass straight through to the base.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }

        /// <summary>
        /// Only invalidates and leaves layoutDirty unchanged; a paint pass creates a theme renderer
        /// only when this is true and ThemeSupport.d() returns true.
        /// </summary>
        [DefaultValue(true)]
        [Localizable(true)]
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        public bool UseThemes
        {
            get
            {
                return this.useThemes;
            }
            set
            {
                if(this.useThemes != value)
                {
                    this.useThemes = value;
                    this.Invalidate();
                }
            }
        }

        [Description("Specifies after which appearance style the control will be formatted")]
        [DefaultValue(PanelVisualStyle.Standard)]
        [Localizable(false)]
        public PanelVisualStyle VisualStyle
        {
            get
            {
                return visualStyleType;
            }
            set
            {
                // Undefined enum values throw InvalidEnumArgumentException; assigning the current
                // value skips the repaint.
                if (!Enum.IsDefined(typeof(PanelVisualStyle), value))
                    throw new InvalidEnumArgumentException();
                else
                    if (visualStyleType != value)
                    {
                        visualStyleType = value;
                        this.Invalidate();
                    }
            }
        }     

        public new Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                // Outside BeginInit/EndInit, a color with alpha below 255 is rejected when
                // BackgroundStyle is anything but Default; with Default, transparent colors are
                // accepted.
                if (!initialized && value.A < 255 && backgroundStyle != BackgroundStyle.Default)
                    throw new ArgumentException(
                        "It's illegal to set transparent backcolor on a control with non Default value for BackStyle property.");
                base.BackColor = value;
            }
        }

        [Description("Specifies the background style for the control")]
        [DefaultValue(BackgroundStyle.Default)]
        public BackgroundStyle BackgroundStyle
        {
            get { return this.backgroundStyle; }
            // The field is assigned before BackColor is touched, and SystemColors.Control is
            // opaque, so the replacement passes the BackColor check. Example: a Transparent back
            // color becomes SystemColors.Control when switching to Panel.
            set
            {
                if (this.backgroundStyle != value)
                {
                    this.backgroundStyle = value;
                    if (backgroundStyle != BackgroundStyle.Default)
                    {
                        if (BackColor.A != 255) // Transparent
                            BackColor = SystemColors.Control;
                    }
                    this.Invalidate();
                }
            }
        }        
      
        [Description("Specifies the frame style of the control.")]
        [DefaultValue(FrameStyle.Frame)]
        public FrameStyle FrameStyle
        {
            get { return this.frameStyle; }
            // DisplayRectangle depends on frameStyle, so the base resize handling raises Resize
            // for listeners. This bypasses this class's OnResize override, so only Invalidate
            // follows and layoutDirty is not set here.
            set 
            {
                if (this.frameStyle != value)
                {
                    this.frameStyle = value;
                    base.OnResize(EventArgs.Empty);
                    this.Invalidate();
                }
            }
        }

        [Localizable(true)]
        [DefaultValue(null)]
        [Description("The icon that is displayed on the control.")]
        public Icon Icon
        {
            get 
            { 
                return this.icon; 
            }
            // The icon changes the header height in DisplayRectangle, so the base resize handling
            // runs before UpdateRender marks the layout dirty. The Image, ImageIndex, ImageList
            // and ImageSize setters follow the same sequence.
            set 
            {
                if(this.icon != value)
                {
                    this.icon = value;
                    base.OnResize(EventArgs.Empty);
			        this.UpdateRender();
                }
            }
        }

        [DefaultValue(null)]
        [Description("The image that is displayed on the control.")]
        [Localizable(true)]
        public Image Image
        {
            get { return this.image; }
            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    base.OnResize(EventArgs.Empty);
			        this.UpdateRender();
                }
            }
        }


        [Description("Represents the index of the image in the ImageList associated with this control.")]
        [TypeConverter(typeof(Janus.Windows.UI.Design.ImageIndexConverter))]
        [DefaultValue(- 1)]
        [Editor(typeof(Janus.Windows.UI.Design.SmallImageIndexEditor), typeof(UITypeEditor))]
        [Localizable(true)]
        public int ImageIndex
        {
            get { return this.imageIndex; }
            // There is no range check: an index outside the list is stored and simply yields no
            // list image in GetImageSize and DrawIconAndText.
            set
            {
                if (this.imageIndex != value)
                {
                    this.imageIndex = value;
                    base.OnResize(EventArgs.Empty);
			        this.UpdateRender();
                }
            }
        }

        [DefaultValue(null)]
        [Description("The ImageList that contains the images used in the control.")]
        public ImageList ImageList
        {
            get { return this.imageList; }
            set
            {
                if (this.imageList != value)
                {
                    this.imageList = value;
                    base.OnResize(EventArgs.Empty);
			        this.UpdateRender();
                }
            }
        }

        [Localizable(true)]
        [Description("The size used to draw images and icons on panels")]
        public Size ImageSize
        {
            get { return imageSize; }
            // Example: the default 16x16 makes a 32x32 icon draw at 16x16, while Size.Empty lets
            // the image's own size be used.
            set
            {
                if (imageSize != value)
                {
                    imageSize = value;
                    base.OnResize(EventArgs.Empty);
			        this.UpdateRender();
                }
            }
        }

        /// <summary>
        /// Designer serialization pair: the size is written only when it differs from 16x16, and
        /// Reset restores 16x16 through the setter so the layout updates.
        /// </summary>
        public bool ShouldSerializeImageSize()
        {
            return imageSize.Width != 16 || imageSize.Height != 16;
        }
        public void ResetImageSize()
        {
            ImageSize = new Size(16, 16);
        }

        [Description("Determines the horizontal alignment of the image.")]
        [DefaultValue(ImageHorizontalAlignment.BeforeText)]
        [Localizable(false)]
        public ImageHorizontalAlignment ImageAlignment
        {
            get
            {
                return this.imageAlignment;
            }
            // Only marks the layout dirty and repaints; the header height does not change, so no
            // resize is raised.
            set
            {
                if (this.imageAlignment != value)
                {
                    this.imageAlignment = value;
			        this.UpdateRender();
                }
            }
        }

        [Description("Determines the alignment of the text.")]
        [DefaultValue(TextAlignment.Near)]
        [Localizable(false)]
        public TextAlignment TextAlignment
        {
            get { return this.textAlignment; }
            set
            {
                if (!Enum.IsDefined(typeof(TextAlignment), value))
                    throw new ArgumentException();
                // Empty is stored as Near, so drawing code only ever sees Near, Center or Far;
                // values outside the enum throw.
                if (value == TextAlignment.Empty)
                    value = TextAlignment.Near;
                if (value != this.textAlignment)
                {
                    this.textAlignment = value;
			        this.UpdateRender();
                }
            }
        }

        /// <summary>
        /// Read-only; it is layered over GetProcessedFormatStyle both for painting and in
        /// DisplayRectangle.
        /// </summary>
        [Description(
            "Represents the format style properties used to draw the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle FormatStyle
        {
            get { return formatStyle; }
        }

        public Color BorderColor
        {
            get
            {
                return this.borderColor;
            }
            // Only repaints, because DrawFrame reads the field on each paint.
            set
            {
                if (this.borderColor != value)
                {
                    this.borderColor = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Serialized only when set; Reset returns it to Color.Empty, which restores the default
        /// frame colors.
        /// </summary>
        public bool ShouldSerializeBorderColor()
        {
            return !borderColor.IsEmpty;
        }
        public void ResetBorderColor()
        {
            this.BorderColor = Color.Empty;
        }

        /// <summary>
        /// Layered on top when Enabled is false, in OnPaint and OnPaintBackground only;
        /// DisplayRectangle does not use it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description(
            "Represents the format style properties used to draw the control when it is disabled.")]
        public UIFormatStyle DisabledFormatStyle
        {
            get { return this.disabledFormatStyle; }
        }

        /// <summary>
        /// Picks the first source present, in the order icon, Image, valid ImageList entry, then
        /// returns ImageSize instead of that source's size when a source exists and ImageSize is
        /// not empty. Example: a 32x32 icon with ImageSize 16x16 gives 16x16, and having no source
        /// gives Size.Empty whatever ImageSize holds.
        /// </summary>
        private Size GetImageSize()
        {
            Size size = Size.Empty;
            if (this.icon != null)
                size = this.icon.Size;
            else if(this.image != null)
                size = this.image.Size;
            else if (this.imageList != null && this.imageIndex >= 0 &&
                this.imageIndex < imageList.Images.Count)
                size = imageList.ImageSize;
            if (!size.IsEmpty && !imageSize.IsEmpty)
                return imageSize;
            return size;
        }

        /// <summary>
        /// Common point for changes that affect the header layout: it flags layoutDirty for the
        /// next OnPaint and invalidates child controls as well.
        /// </summary>
        private void UpdateRender()
        {
            this.layoutDirty = true;
            this.Invalidate(true);
        }


        /// <summary>
        /// Text changes the header height, so resize handling runs before the relayout.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            base.OnResize(EventArgs.Empty);
            this.UpdateRender();
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            this.UpdateRender();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateRender();
        }

        /// <summary>
        /// For these two message numbers, the control and its children are invalidated before
        /// default handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 276 || m.Msg == 277)
            {
                Invalidate(true);
            }

            base.WndProc (ref m);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.UpdateRender();
        }

        /// <summary>
        /// When the control is enabled and visible and the character matches the mnemonic in Text,
        /// focus moves forward from this group box to the next tab-stop control, with nested search
        /// and wrapping. The UI permission assert is reverted in finally, and returning true marks
        /// the key as handled; otherwise base handling decides.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            if (Enabled && Visible && Control.IsMnemonic(charCode, Text))
            {
                UIPermission per=new UIPermission(UIPermissionWindow.AllWindows);
                per.Assert();
                try
                {
                    SelectNextControl(this, true, true, false, true);
                  
                }
                finally
                {
                    UIPermission.RevertAssert();  
                }
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }

        /// <summary>
        /// The font affects the header height, so this follows the same sequence as OnTextChanged.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged (e);
            base.OnResize(EventArgs.Empty);
            this.UpdateRender();
        }

        /// <summary>
        /// Paints the base background, then the styled background, using the same style layering
        /// and per-pass renderer as OnPaint. The renderer is closed and cleared and the temporary
        /// style freed before returning; a zero width or height stops after the base painting.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground (e);
            if (this.Width == 0 || this.Height == 0)
                return;
            UIFormatStyle backColorStyle = GetProcessedFormatStyle();
            backColorStyle = backColorStyle.Append(formatStyle);
            if (!this.Enabled)
                backColorStyle = backColorStyle.Append(this.disabledFormatStyle);
            if (useThemes && Janus.Windows.UI.Internal.ThemeSupport.d())
            {
                this.visualStyle = new ThemeRenderer("ButtonMenu",
                    this.VisualStyle == PanelVisualStyle.Office2003);

            }
            DrawBackground(e.Graphics, backColorStyle, this.visualStyle != null);
            if (this.visualStyle != null)
            {
                this.visualStyle.CloseItem();
                this.visualStyle = null;
            }
            backColorStyle.Free();
        }

        /// <summary>
        /// Header layout comes before drawing because DrawFrame uses textGapBounds and
        /// DrawIconAndText uses iconBounds and textBounds. The renderer is created first, so all
        /// three drawing steps see the same theme state.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // GetStringFormat centres the text vertically, but the LineAlignment assignment below
            // replaces that with Near; the format is disposed at the end of the pass.
            StringFormat format = GetStringFormat();
            // Grab the the format style
            UIFormatStyle formatStyle = GetProcessedFormatStyle();
            formatStyle = formatStyle.Append(this.formatStyle);
            if(!this.Enabled)
                formatStyle = formatStyle.Append(this.disabledFormatStyle);
            // The right-to-left swap below changes only this local copy, which is passed to
            // DrawFrame; text direction comes from the DirectionRightToLeft flag in
            // GetStringFormat. Example: Near in right-to-left makes DrawFrame treat the header as
            // Far, so a Top frame draws only the line to the left of the gap.
            TextAlignment textAlignment = this.textAlignment;
            // Vertical alignment is near here
            format.LineAlignment = StringAlignment.Near;

            // Swap the text alignment if we are RTL mode
            if (this.RightToLeft == RightToLeft.Yes)
            {
                if (textAlignment == TextAlignment.Far)
                    textAlignment = TextAlignment.Near;
                else if (textAlignment == TextAlignment.Near)
                    textAlignment = TextAlignment.Far;
            }
            // Only remake the visual style object if neccessary
            bool drawingMode = (useThemes && Janus.Windows.UI.Internal.ThemeSupport.d());
            if (drawingMode)
            {
                this.visualStyle = new ThemeRenderer("ButtonMenu", 
                    this.VisualStyle == PanelVisualStyle.Office2003);
            }
            // LayoutHeader runs only after UpdateRender has set layoutDirty; otherwise drawing
            // uses the header rectangles already stored in the fields.
            if (this.layoutDirty)
            {
                LayoutHeader(e.Graphics, format, formatStyle);
            }
            DrawBackground(e.Graphics, formatStyle, this.visualStyle != null);
            DrawFrame(e.Graphics, formatStyle, textAlignment);
            DrawIconAndText(e.Graphics, formatStyle, format);
            if (this.visualStyle != null)
            {
                this.visualStyle.CloseItem();
                this.visualStyle = null;
            }
            format.Dispose();
            base.OnPaint (e);
        }
        #endregion

        #region Drawing and helper functions

        /// <summary>
        /// Draws the background of the control.
        /// </summary>
        /// <param name="g">Graphics object used to draw the background.</param>
        /// <param name="style">Format style used to draw the background.</param>
        /// <param name="customDrawingMode">Whether the background is drawn with the theme renderer.</param>
        private void DrawBackground(Graphics g, UIFormatStyle style, bool customDrawingMode)
        {
            // A zero-sized client area draws nothing.
            if (this.ClientRectangle.Width == 0 ||
                this.ClientRectangle.Height == 0)
                return;
            // Each BackgroundStyle has a themed path, used when customDrawingMode is true, and a
            // fallback built from system colors. The Office2003 fallbacks use
            // PaintHelper.GetLighter of Control and Window.
            switch (this.BackgroundStyle)
            {
                case BackgroundStyle.Default:
                    // With Default style, a themed pass that is not Office2003 paints nothing
                    // here, leaving the base background in place.
                    if ((this.visualStyle == null) || VisualStyle == PanelVisualStyle.Office2003)
                        PaintHelper.DrawBackground(g, style, this.ClientRectangle, this.ClientRectangle);
                    break;
                case BackgroundStyle.ExplorerBarBackground:
                    if (customDrawingMode)
                    {
                        ThemeRenderer.DrawOutlookGradientRectangle(g, this.ClientRectangle, this.visualStyleType == PanelVisualStyle.Office2003);
                    }
                    else
                    {
                        if (this.VisualStyle == PanelVisualStyle.Office2003)
                        {
                            UIFormatStyle format = new UIFormatStyle();
                            format.BackgroundGradientMode = BackgroundGradientMode.Vertical;
                            // Example: the Office2003 fallback gradient runs vertically from
                            // GetLighter(Control, Window, 0.5) down to plain Control.
                            format.BackColor = PaintHelper.GetLighter(
                                SystemColors.Control,
                                SystemColors.Window,
                                0.5f);
                            format.BackColorGradient = SystemColors.Control;
                            PaintHelper.DrawBackground(g, format, this.ClientRectangle, this.ClientRectangle);
                        }
                        else
                            g.FillRectangle(SystemBrushes.Window, this.ClientRectangle);
                    }
                    break;
                case BackgroundStyle.ExplorerBarGroupBackground:
                    if (customDrawingMode)
                    {
                        ThemeRenderer.DrawOutlookGradientRectangle2(g, this.ClientRectangle, this.visualStyleType == PanelVisualStyle.Office2003);
                    }
                    else
                    {
                        if (this.VisualStyle == PanelVisualStyle.Office2003)
                        {
                            UIFormatStyle format = new UIFormatStyle();
                            format.BackgroundGradientMode = BackgroundGradientMode.Vertical;
                            format.BackColor = PaintHelper.GetLighter(
                                SystemColors.Control,
                                SystemColors.Window,
                                0.15f);
                            format.BackColorGradient = PaintHelper.GetLighter(
                                SystemColors.Control,
                                SystemColors.Window,
                                0.2f);
                            PaintHelper.DrawBackground(g, format, this.ClientRectangle, this.ClientRectangle);
                        }
                        else
                            g.FillRectangle(SystemBrushes.Window, this.ClientRectangle);
                    }
                    break;
                case BackgroundStyle.Rebar:
                    if (customDrawingMode)
                    {
                        // Reached only with customDrawingMode true, which both callers pass as
                        // visualStyle != null, so visualStyle is set here; a separate Rebar
                        // renderer is opened and closed within this case.
                        ThemeRenderer rebarRenderer = new ThemeRenderer("Rebar", !this.visualStyle.use3DEffects);
                        rebarRenderer.DrawCommandBarBackground(g,
                            this.ClientRectangle, this.ClientRectangle, true, DockStyle.Top);
                        rebarRenderer.CloseItem();
                    }
                    else
                    {
                        if (this.VisualStyle == PanelVisualStyle.Office2003)
                        {
                            UIFormatStyle style1 = new UIFormatStyle();
                            style1.BackColor = SystemColors.Control;
                            style1.BackColorGradient = PaintHelper.GetLighter(
                                SystemColors.Control,
                                SystemColors.Window,
                                0.2f);
                            style1.BackgroundGradientMode = BackgroundGradientMode.Horizontal;

                            PaintHelper.DrawBackground(g, style1, this.ClientRectangle, this.ClientRectangle);
                        }
                        else
                            g.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                    }
                    break;
                case BackgroundStyle.Panel:
                    if (this.VisualStyle == PanelVisualStyle.Office2003)
                    {
                        Color control;
                        if (customDrawingMode)
                        {
                            // By the same rule, visualStyle is non-null here, so PanelColor comes
                            // from the renderer of the current pass.
                            control = this.visualStyle.PanelColor;
                        }
                        else
                        {
                            control = PaintHelper.GetLighter(
                                SystemColors.Control,
                                SystemColors.Window,
                                0.21f);
                        }
                        // The brush is created for this one fill and disposed right after it.
                        SolidBrush brush = new SolidBrush(control);
                        g.FillRectangle(brush, this.ClientRectangle);
                        brush.Dispose();
                    }
                    else
                        g.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                    break;
                case BackgroundStyle.TabPage:
                    if (this.VisualStyle == PanelVisualStyle.Office2003)
                    {
                        UIFormatStyle format = new UIFormatStyle();
                        Color base_;
                        if (customDrawingMode)
                        {
                            // Themed passes start the gradient from ThemeRenderer.GetSelectedColor
                            // instead of Control; the gradient ends at GetLighter of that base
                            // toward Window with factor 0.35.
                            base_ = ThemeRenderer.GetSelectedColor();
                        }
                        else
                            base_ = SystemColors.Control;
                        format.BackColor = base_;
                        format.BackColorGradient = PaintHelper.GetLighter(
                            base_,
                            SystemColors.Window,
                            0.35f);
                        format.BackgroundGradientMode = BackgroundGradientMode.Vertical;
                        PaintHelper.DrawBackground(g, format, this.ClientRectangle, this.ClientRectangle);
                    }
                    else if (customDrawingMode)
                    {
                        // A themed tab page that is not Office2003 is drawn with a corner curve
                        // value of 10.
                        int curve = 10;
                        ThemeRenderer.DrawOutlookGradientRectangle4(g, this.ClientRectangle, curve);
                    }
                    else
                        g.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
                    break;
            }
        }

        /// <summary>
        /// Draws the icon and text in the control.
        /// </summary>
        /// <param name="g">Graphics object used to draw the text and icon.</param>
        private void DrawIconAndText(Graphics g, UIFormatStyle formatStyle, StringFormat format)
        {
            // The icon is skipped when iconBounds is empty, but the text is still drawn.
            if (iconBounds.IsEmpty == false)
            {
                Size size = GetImageSize();

                // Image takes precedence over an ImageList entry; the icon is passed separately to
                // PaintHelper.DrawIcon.
                Image image = null;
                int index = -1;
                if (this.image != null)
                    image = this.image;
                else if (this.ImageList != null && this.imageIndex >= 0 &&
                    this.imageIndex < imageList.Images.Count)
                {
                    image = ImageList.Images[imageIndex];
                    index = ImageIndex;
                }

                // Centres the image in its layout cell and writes the result back into the field.
                // Example: a 20x20 cell with a 16x16 image moves X and Y by 2 and shrinks the
                // bounds to 16x16.
                this.iconBounds.X += (this.iconBounds.Width-size.Width)/2;
                this.iconBounds.Y += (this.iconBounds.Height-size.Height)/2;
                this.iconBounds.Size = size;
                PaintHelper.DrawIcon(g, this.icon, image, index, this.ImageList,
                    this.iconBounds, this.Enabled, false, false, this.BackColor,
                    Janus.Windows.UI.VisualStyle.Standard, useThemes, null);
            }
            // Draw text
            Brush foreBrush = null;
            // Themed passes that are not Office2003 take the text brush from the renderer;
            // otherwise it comes from the layered style, whose ForeColor starts as GrayText when
            // the control is disabled.
            if (this.visualStyle != null && this.VisualStyle != PanelVisualStyle.Office2003)
            {
                foreBrush = visualStyle.GetBrush(Enabled);
            }
            else
            {
                foreBrush = PaintHelper.GetBrush(formatStyle.ForeColor, formatStyle.Alpha,
                    formatStyle.ForeColorAlphaMode);
            }

            // Drawn with the style's font inside textBounds; the brush is disposed afterwards
            // whatever its source.
            g.DrawString(this.Text, formatStyle.GetFont(this.Font), foreBrush,
                    this.textBounds, format);
            foreBrush.Dispose();
        }

        /// <summary>
        /// Builds a single-line format with character trimming and measured trailing spaces, and
        /// shows '&amp;' as an underline to match ProcessMnemonic. Center and Far map directly;
        /// every other value maps to Near.
        /// </summary>
        private StringFormat GetStringFormat()
        {
            StringFormat format = new StringFormat();
            format.FormatFlags |= StringFormatFlags.NoWrap;
            format.FormatFlags |= StringFormatFlags.FitBlackBox;
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            if (this.RightToLeft == RightToLeft.Yes)
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            format.Trimming = StringTrimming.Character;
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            // Assign text alignment
            if (this.textAlignment == TextAlignment.Center)
                format.Alignment = StringAlignment.Center;
            else if (this.textAlignment == TextAlignment.Far)
                format.Alignment = StringAlignment.Far;
            else // Near and Default
                format.Alignment = StringAlignment.Near;
            // Vertical aligment is always center
            format.LineAlignment = StringAlignment.Center;
            return format;
        }

        /// <summary>
        /// Builds a new base layer on each call from the control's own BackgroundImage, BackColor
        /// and ForeColor, with GrayText as ForeColor when disabled. Callers append FormatStyle and,
        /// when disabled, DisabledFormatStyle on top of it.
        /// </summary>
        private UIFormatStyle GetProcessedFormatStyle()
        {
            UIFormatStyle style = new UIFormatStyle();
            style.BackgroundImage = this.BackgroundImage;
            style.BackColor = this.BackColor;
            if (Enabled)
            {
                style.ForeColor = this.ForeColor;
            }
            else
            {
                style.ForeColor = SystemColors.GrayText;
            }
            return style;
        }


        /// <summary>
		/// Draws the frame of the group box.
		/// </summary>
		private void DrawFrame(Graphics g, UIFormatStyle style, TextAlignment textAlignment)
		{
			// Draw nothing if frame's type is set to none.
			if (this.frameStyle == FrameStyle.None) return;

            // The color of the top line.
			Color topLine = style.BackColor;

			// Rectangle as big as the original but positioned a little lower.
			Rectangle rec = new Rectangle(
                ClientRectangle.X, ClientRectangle.Y+6, ClientRectangle.Width,
				ClientRectangle.Height-6);

            // rec is the client area moved 6 pixels down, so the top edge runs 6 pixels below the
            // client top. This path uses one pen: BorderColor when set, else the renderer's brush,
            // else SystemColors.ControlDark; the pen and any brush are disposed at the end.
            if (visualStyle != null || this.VisualStyle == PanelVisualStyle.Office2003)
			{
				Pen pen = null;
				Brush frameBrush = null;
				if (this.borderColor.IsEmpty)
				{
                    if (visualStyle != null)
                    {
                        frameBrush = visualStyle.GetBrush(Enabled,
                            VisualStyle == PanelVisualStyle.Office2003);
                        pen = new Pen(frameBrush);
                    }
                    else 
                        pen = new Pen(SystemColors.ControlDark);
				}
				else
				{
					pen = new Pen(this.borderColor);
				}
				// The frame(s) is(are) top bound.
                if (frameStyle == FrameStyle.Top)
                {
                    // Top style draws only the top edge around the text gap: Near alignment omits
                    // the left segment, Far omits the right one, and Center draws both.
                    if (textAlignment != TextAlignment.Near)
                        g.DrawLine(pen, rec.X, rec.Y,
                            textGapBounds.X, rec.Y);

                    if (textAlignment != TextAlignment.Far)
                        g.DrawLine(pen, textGapBounds.Right, rec.Y,
                            rec.Right - 1, rec.Y);
                }
                else
                {
                    // Frame style draws the outline with two short diagonals at each corner, and
                    // the top edge breaks between textGapBounds.X and textGapBounds.Right.
                    // Example: rec (0,6,200,94) gives a top-left diagonal from (0,8) to (2,6).
                    g.DrawLine(pen, rec.X, rec.Y + 2, rec.X + 2, rec.Y);
                    g.DrawLine(pen, rec.X, rec.Y + 3, rec.X + 3, rec.Y);
                    g.DrawLine(pen, rec.X + 2, rec.Y, textGapBounds.X, rec.Y);

                    g.DrawLine(pen, textGapBounds.Right, rec.Y, rec.Right - 4, rec.Y);
                    g.DrawLine(pen, rec.Right - 4, rec.Y, rec.Right - 1, rec.Y + 3);
                    g.DrawLine(pen, rec.Right - 3, rec.Y, rec.Right - 1, rec.Y + 2);

                    g.DrawLine(pen, rec.Right - 1, rec.Y + 2, rec.Right - 1, rec.Bottom - 4);
                    g.DrawLine(pen, rec.Right - 1, rec.Bottom - 4, rec.Right - 4, rec.Bottom - 1);
                    g.DrawLine(pen, rec.Right - 1, rec.Bottom - 3, rec.Right - 3, rec.Bottom - 1);

                    g.DrawLine(pen, rec.Right - 4, rec.Bottom - 1, rec.X + 2, rec.Bottom - 1);
                    g.DrawLine(pen, rec.X + 3, rec.Bottom - 1, rec.X, rec.Bottom - 4);
                    g.DrawLine(pen, rec.X + 2, rec.Bottom - 1, rec.X, rec.Bottom - 3);

                    g.DrawLine(pen, rec.X, rec.Y + 2, rec.X, rec.Bottom - 4);
                }
                pen.Dispose();
                if (frameBrush != null)
                    frameBrush.Dispose();
			}
			// 3D
			else
			{
                // The 3D path starts from the style's back color and walks up the parents until it
                // finds one that is neither transparent nor empty, or runs out of parents; a set
                // BorderColor replaces the result.
                Control tmp = PaintHelper.GetParentControl(this);
				// Take the back color of the first parent that is not transparent
				while (topLine == Color.Transparent || topLine.IsEmpty)
				{
					if (tmp == null)
						break;
					topLine = tmp.BackColor;
					tmp = PaintHelper.GetParentControl(tmp);
				}
                if (!this.borderColor.IsEmpty)
                    topLine = borderColor;

				// A dark pen and a very light pen from the same base color give the edge its
				// etched look.
				Pen outDarkPen = new Pen(ControlPaint.Dark(topLine, 0));
				Pen inLightPen = new Pen(ControlPaint.LightLight(topLine));
                if (frameStyle == FrameStyle.Top)
                {
                    if (textAlignment != TextAlignment.Near)
                    {
                        g.DrawLine(outDarkPen, rec.X, rec.Y, 
                            textGapBounds.X, rec.Y);
                        g.DrawLine(inLightPen, rec.X, rec.Y + 1,
                            textGapBounds.X, rec.Y + 1);
                    }
                    if (textAlignment != TextAlignment.Far)
                    {
                        g.DrawLine(outDarkPen, textGapBounds.Right, rec.Y, 
                            rec.Right - 1, rec.Y);
                        g.DrawLine(inLightPen, textGapBounds.Right, rec.Y + 1, 
                            rec.Right - 1, rec.Y + 1);
                    }
                }
                else
                {
                    // Light lines are drawn one pixel right and down, then rec shrinks by 1 and
                    // the dark lines are drawn on it. Example: rec (0,6,200,94) gives light lines
                    // at y=7, x=1, y=99 and x=199, then dark lines at y=6, x=0, y=98 and x=198.
                    g.DrawLine(inLightPen, rec.X + 1, rec.Y + 1,
                        textGapBounds.X, rec.Y + 1);
                    g.DrawLine(inLightPen, textGapBounds.Right, rec.Y + 1,
                        rec.Right - 1, rec.Y + 1);

                    g.DrawLine(inLightPen, rec.X + 1, rec.Y + 1,
                        rec.X + 1, rec.Bottom - 1);
                    g.DrawLine(inLightPen, rec.X, rec.Bottom - 1,
                        rec.Right - 1, rec.Bottom - 1);
                    g.DrawLine(inLightPen, rec.Right - 1, rec.Bottom - 1,
                        rec.Right - 1, rec.Y);

                    rec.Height -= 1;
                    rec.Width -= 1;
                    g.DrawLine(outDarkPen, rec.X, rec.Y, textGapBounds.X, rec.Y);

                    g.DrawLine(outDarkPen, textGapBounds.Right, rec.Y,
                        rec.Right - 1, rec.Y);

                    g.DrawLine(outDarkPen, rec.X, rec.Y,
                        rec.X, rec.Bottom - 1);
                    g.DrawLine(outDarkPen, rec.X, rec.Bottom - 1,
                        rec.Right - 1, rec.Bottom - 1);
                    g.DrawLine(outDarkPen, rec.Right - 1, rec.Bottom - 1,
                        rec.Right - 1, rec.Y);
                }
                // Both pens are created per call and disposed here once all lines are drawn.
                outDarkPen.Dispose();
                inLightPen.Dispose();
			}
		}

        #endregion
    }
}
