/*
 * Provides the shared layout, input state and painting for check-box-like controls, plus an
 * accessible object that reports a button role. Setters that change geometry call
 * InvalidateLayout, which sets needsLayout and repaints. CalculateLayout then splits the client
 * area into glyph, image and text rectangles and clears the flag. PaintBackground and
 * PaintImageAndText draw into those rectangles, using a StringFormat built by CreateStringFormat.
 * Mouse, focus and system-colour handlers keep the hot and pushed flags and the colour table
 * current and only repaint. ValidateLicense stores the license that GetLicenseState later reads,
 * so it has to run first.
 */
namespace Janus.Windows.EditControls
{
    using System;
    using System.Windows.Forms;
    using Janus.Windows.UI;
    using System.ComponentModel;
    using System.Drawing;
    using Janus.Windows.UI.Internal;
    using System.Drawing.Imaging;
    using Monitor = System.Threading.Monitor;
    /// <exclude/>
    internal class UIButtonAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
    {
        /// <exclude/>
        private UIButton button = null;
        /// <exclude/>
        public UIButtonAccessibleObject(UIButton button) : base((Control) button)
        {
            // Kept so that Role can read the button's current AccessibleRole and ButtonStyle each
            // time it is asked, not a copy taken at construction.
            this.button = button;
        }
        /// <exclude/>
        public override AccessibleRole Role
        {
            get
            {
                // An explicit AccessibleRole set on the button always wins, so the style-based
                // choice below applies only while the role is left at Default.
                if (this.button.AccessibleRole != AccessibleRole.Default)
                {
                    return this.button.AccessibleRole;
                }
                // Both drop-down styles report ButtonDropDown. Every other style falls through to
                // PushButton.
                if ((this.button.ButtonStyle == ButtonStyle.DropDown) || (this.button.ButtonStyle == ButtonStyle.DropDownButton))
                {
                    return AccessibleRole.ButtonDropDown;
                }
                return AccessibleRole.PushButton;
            }
        }
    }

    /// <summary>
    /// Represents the base class for controls that are similar to a CheckBox.
    /// </summary>
    [LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
    [ToolboxItem(false)]
    public class UICheckBase : Control, IFormatStyleOwner
    {
        /// <summary>
        /// Disposed in Dispose when not null.
        /// </summary>
        private Container components;
        /// <exclude/>
        internal bool needsLayout;
        /// <exclude/>
        internal Rectangle checkRectangle;
        /// <exclude/>
        internal Rectangle imageRectangle;
        /// <exclude/>
        internal Rectangle textRectangle;
        /// <exclude/>
        internal ThemedButtonRenderer renderer;
        /// <exclude/>
        internal ButtonColorTable colorTable = new ButtonColorTable();
        /// <summary>
        /// Set by ValidateLicense and read by GetLicenseState. It stays null until validation has
        /// run, so GetLicenseState relies on ValidateLicense being called first.
        /// </summary>
        private Janus.Windows.UI.UIBarsLicenseProvider.BarsLicense license;
        /// <summary>
        /// One static object shared by every instance. It is the key passed to LockContext and
        /// UnlockContext, so the unlock must use this same object.
        /// </summary>
        private static readonly object licenseLock = new object();
        /// <summary>
        /// Button appearance removes the check glyph: GetCheckRectangle returns an empty rectangle
        /// and leaves the whole client area to the image and text.
        /// </summary>
        private System.Windows.Forms.Appearance appearance = System.Windows.Forms.Appearance.Normal;
        /// <summary>
        /// Only stored here. Changing it requests no repaint, because nothing in this class's
        /// layout or painting reads it.
        /// </summary>
        private bool autoCheck = true;
        private Image image;
        private ContentAlignment checkAlign = ContentAlignment.MiddleLeft;
        private ImageAlignment imageVerticalAlignment = Janus.Windows.EditControls.ImageAlignment.Center;
        private TextAlignment textVerticalAlignment = TextAlignment.Center;
        private Icon icon;
        private ImageList imageList;
        /// <summary>
        /// -1 means no list image. GetImageSize and PaintImageAndText use the list only when the
        /// index falls inside 0..Images.Count-1.
        /// </summary>
        private int imageIndex = -1;
        /// <summary>
        /// When not empty, this size replaces the native size of whichever icon, image or list
        /// image is found. A 32x32 icon is therefore laid out as 16x16 by default.
        /// </summary>
        private Size imageSize = new Size(16, 16);
        private bool showFocusRectangle = true;
        private ImageHorizontalAlignment imageAlignment = ImageHorizontalAlignment.BeforeText;
        private bool useThemes = true;
        private Janus.Windows.UI.VisualStyle visualStyle = Janus.Windows.UI.VisualStyle.Standard;
        private TextAlignment textAlignment = TextAlignment.Near;
        private UIFormatStyle formatStyle = new UIFormatStyle();

        /// <summary>
        /// A check box or radio button may be given a transparent back colour (the customize dialog's are),
        /// as the other edit controls may.
        /// </summary>
        public UICheckBase()
        {
            // Lets BackColor take a colour with alpha. Without this style, Windows Forms rejects a
            // transparent BackColor with an ArgumentException.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        /// <summary>
        /// Hover flag, set and cleared by the mouse handlers through IsHot.
        /// </summary>
        private bool hot = false;
        /// <summary>
        /// Press flag, set on a left-button MouseDown through IsPushed. PaintBackground treats it
        /// like a selection when it picks the pressed look.
        /// </summary>
        private bool pushed = false;
        /// <summary>
        /// Read by CreateStringFormat. When false, NoWrap is added so the text stays on one line.
        /// </summary>
        private bool wordWrap = true;

        /// <summary>
        /// Returns the state of the license that ValidateLicense stored. It needs that call to have
        /// run first.
        /// </summary>
        internal Janus.Windows.UI.UIBarsLicenseProvider.BarsLicense GetLicenseState()
        {
            return this.license.GetState();
        }

        /// <summary>
        /// At run time the license is validated under a temporary JNSDD license context. At design
        /// time the current context is used directly. Either way the result is validated against
        /// UICheckBox.
        /// </summary>
        internal void ValidateLicense()
        {
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                // Holding the monitor on typeof(LicenseManager) serialises the swap of the
                // process-wide CurrentContext with any other code that locks the same type.
                LicenseContext previousContext;
                System.Type lockType;
                Monitor.Enter(lockType = typeof(LicenseManager));
                try
                {
                    // Saved so that the finally block can put the caller's context back even when
                    // Validate throws.
                    previousContext = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new JNSDD();
                        // Locking the context stops other code from replacing CurrentContext while
                        // validation runs.
                        LicenseManager.LockContext(licenseLock);
                        // LicenseManager.Validate throws a LicenseException when no valid license
                        // is granted, so license is assigned only on success.
                        this.license = (Janus.Windows.UI.UIBarsLicenseProvider.BarsLicense) LicenseManager.Validate(typeof(UICheckBox), this);
                    }
                    finally
                    {
                        // The unlock has to come before the restore: LicenseManager refuses to set
                        // CurrentContext while the context is locked, so reversing these two steps
                        // would throw and leave the temporary context in place.
                        LicenseManager.UnlockContext(licenseLock);
                        LicenseManager.CurrentContext = previousContext;
                    }
                }
                finally
                {
                    // Released in its own outer finally, so the monitor is freed even if restoring
                    // the context fails.
                    Monitor.Exit(lockType);
                }
            }
            else
            {
                // At design time the current context already belongs to the designer, so it is not
                // swapped out.
                this.license = (Janus.Windows.UI.UIBarsLicenseProvider.BarsLicense) LicenseManager.Validate(typeof(UICheckBox), this);
            }
        }

        /// <summary>
        /// Called when a FormatStyle property changes. The new font or other settings may move the
        /// text, so the layout is recomputed rather than just repainted.
        /// </summary>
        void Janus.Windows.UI.Internal.IFormatStyleOwner.PropertyChange()
        {
            this.InvalidateLayout();
        }
        /// <summary>
        /// Gives the format style the control it belongs to.
        /// </summary>
        Control Janus.Windows.UI.Internal.IFormatStyleOwner.Owner
        {
            get {return this;}
        }

        /// <exclude/>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not from the finalizer path.
            if (disposing)
            {
                // Guarded because components is assigned only in InitializeComponent.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            // The base class is disposed in both paths, after this class's own resources.
            base.Dispose(disposing);
        }

        /// <exclude/>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.Size = new System.Drawing.Size(104, 23);
        }

        /// <summary>
        /// Determines the appearance of the check box control
        /// </summary>
        [DefaultValue(System.Windows.Forms.Appearance.Normal)]
        [Description("Determines the appearance of the check box control")]
        public System.Windows.Forms.Appearance Appearance
        {
            // Each geometry-affecting setter below follows one pattern: it does nothing when the
            // value is unchanged, and otherwise stores the value and calls InvalidateLayout so the
            // rectangles are rebuilt before the next paint.
            get {return this.appearance;}
            set
            {
                // The Button appearance drops the glyph rectangle, so switching appearance changes
                // the layout and not just the colours.
                if (this.appearance != value)
                {
                    this.appearance = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Indicates whether the Checked or CheckState values and the check box's appearance are automatically changed when the check box is clicked.
        /// </summary>
        [Description("Indicates whether the Checked or CheckState values and the check box's appearance are automatically changed when the check box is clicked.")]
        [DefaultValue(true)]
        public bool AutoCheck
        {
            get {return this.autoCheck;}
            set
            {
                this.autoCheck = value;
            }
        }

        /// <summary>
        /// The image that is displayed on the control.
        /// </summary>
        [LocalizableAttribute(true)]
        [Description("The image that is displayed on the control.")]
        [DefaultValue(null)]
        public System.Drawing.Image Image
        {
            get {return this.image;}
            set
            {
                // A reference comparison: assigning the same Image object again does not trigger
                // relayout.
                if (this.image != value)
                {
                    this.image = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <exclude/>
        [DefaultValue(ContentAlignment.MiddleLeft)]
        public ContentAlignment CheckAlign
        {
            get {return this.checkAlign;}
            set
            {
                if (this.checkAlign != value)
                {
                    this.checkAlign = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Determines the vertical alignment of the image.
        /// </summary>
        [Description("Determines the vertical alignment of the image.")]
        [DefaultValue(Janus.Windows.EditControls.ImageAlignment.Center)]
        public ImageAlignment ImageVerticalAlignment
        {
            get {return this.imageVerticalAlignment;}
            // There is no range check, unlike TextVerticalAlignment. Any value other than Top or
            // Bottom is laid out as centred by CalculateLayout.
            set { if (this.imageVerticalAlignment!=value)
                  { 
            this.imageVerticalAlignment = value;
            this.InvalidateLayout(); }              }
        }

        /// <summary>
        /// Determines the vertical alignment of the text.
        /// </summary>
        [Description("Determines the vertical alignment of the text.")]
        [LocalizableAttribute(false)]
        [DefaultValue(TextAlignment.Center)]
        public TextAlignment TextVerticalAlignment
        {
            get {return this.textVerticalAlignment;}
            set
            {
                // Undefined numeric values are rejected. Empty is accepted and stored as is, and
                // CreateStringFormat then treats it as Center.
                if (!System.Enum.IsDefined(typeof(TextAlignment), value))
                {
                    throw new ArgumentException();
                }
                if (value != this.textVerticalAlignment)
                {
                    this.textVerticalAlignment = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// The icon that is displayed on the control.
        /// </summary>
        [Description("The icon that is displayed on the control.")]
        [DefaultValue(null)]
        [LocalizableAttribute(true)]
        public Icon Icon
        {
            get {return this.icon;}
            set
            {
                // The Icon takes priority over Image and ImageList in GetImageSize, so setting it
                // can change the image rectangle.
                if (this.icon != value)
                {
                    this.icon = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// The ImageList that contains the images used in the control.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ImageList that contains the images used in the control.")]
        public System.Windows.Forms.ImageList ImageList
        {
            get {return this.imageList;}
            set
            {
                if (this.imageList != value)
                {
                    this.imageList = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <exclude/>
        [LocalizableAttribute(true)]
        [Description("Represents the index of the image in the ImageList associated with this control.")]
        [DefaultValue(-1)]
        [TypeConverter(typeof(Janus.Windows.UI.Design.ImageIndexConverter))]
        [Editor(typeof(Janus.Windows.UI.Design.SmallImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public int ImageIndex
        {
            get {return this.imageIndex;}
            set
            {
                // Out-of-range indexes are stored without complaint. They simply make GetImageSize
                // find no list image.
                if (this.imageIndex != value)
                {
                    this.imageIndex = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <exclude/>
        [Description("The size used to draw images and icons on panels")]
        [LocalizableAttribute(true)]
        public System.Drawing.Size ImageSize
        {
            get {return this.imageSize;}
            set
            {
                if (this.imageSize != value)
                {
                    this.imageSize = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <exclude/>
        public bool ShouldSerializeImageSize()
        {
            // Designer serialization hook: the value is written only when it differs from the
            // 16x16 default.
            return (this.imageSize.Width != 16) || (this.imageSize.Height != 16);
        }

        /// <exclude/>
        public void ResetImageSize()
        {
            // Goes through the property setter so that the reset also relayouts when the size
            // really changes.
            this.ImageSize = new Size(16, 16);
        }

        /// <summary>
        /// Indicates whether the control should display focus rectangles.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the control should display focus rectangles.")]
        public bool ShowFocusRectangle
        {
            get {return this.showFocusRectangle;}
            set
            {
                // Only a repaint is needed here, because CalculateLayout never reads this flag.
                if (this.showFocusRectangle != value)
                {
                    this.showFocusRectangle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines the horizontal alignment of the image.
        /// </summary>
        [LocalizableAttribute(false)]
        [DefaultValue(ImageHorizontalAlignment.BeforeText)]
        [Description("Determines the horizontal alignment of the image.")]
        public ImageHorizontalAlignment ImageAlignment
        {
            get {return this.imageAlignment;}
            set
            {
                // BeforeText and Near put the image on the left in left-to-right layout. AfterText
                // and Far put it on the right. Right-to-left mirrors both.
                if (this.imageAlignment != value)
                {
                    this.imageAlignment = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Specifies whether the control will be drawn using Windows XP Visual Styles.
        /// </summary>
        [LocalizableAttribute(true)]
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        [DefaultValue(true)]
        public bool UseThemes
        {
            get {return this.useThemes;}
            set
            {
                // Repaint only: theming affects how things are drawn, not the rectangles.
                if (this.useThemes != value)
                {
                    this.useThemes = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Specifies after which appearance style the control will be formatted
        /// </summary>
        [DefaultValue(Janus.Windows.UI.VisualStyle.Standard)]
        [LocalizableAttribute(false)]
        [Description("Specifies after which appearance style the control will be formatted")]
        public Janus.Windows.UI.VisualStyle VisualStyle
        {
            get {return this.visualStyle;}
            set
            {
                // Unknown numeric values throw InvalidEnumArgumentException before anything is
                // stored.
                if (!System.Enum.IsDefined(typeof(Janus.Windows.UI.VisualStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Default is normalised to Standard, so the getter never returns Default.
                if (value == Janus.Windows.UI.VisualStyle.Default)
                {
                    value = Janus.Windows.UI.VisualStyle.Standard;
                }
                if (this.visualStyle != value)
                {
                    this.visualStyle = value;
                    // The colour table is rebuilt for the new style before the relayout's repaint,
                    // so PaintOfficeBackground reads matching colours.
                    this.colorTable.Update(this.visualStyle);
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Determines the alignment of the text.
        /// </summary>
        [LocalizableAttribute(false)]
        [DefaultValue(TextAlignment.Near)]
        [Description("Determines the alignment of the text.")]
        public TextAlignment TextAlignment
        {
            get {return this.textAlignment;}
            set
            {
                // Undefined values throw ArgumentException, the same check that
                // TextVerticalAlignment makes.
                if (!System.Enum.IsDefined(typeof(TextAlignment), value))
                {
                    throw new System.ArgumentException();
                }
                // Empty is stored as Near, so the getter never returns Empty.
                if (value == TextAlignment.Empty)
                {
                    value = TextAlignment.Near;
                }
                if (value != this.textAlignment)
                {
                    this.textAlignment = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// Represents the format style properties used to draw the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Represents the format style properties used to draw the control.")]
        public UIFormatStyle FormatStyle
        {
            // Read-only: callers change the existing UIFormatStyle in place, and its changes come
            // back through IFormatStyleOwner.PropertyChange.
            get {return this.formatStyle;}
        }

        /// <exclude/>
        internal bool IsHot
        {
            // Hover state. The setter repaints only on a real change, so repeated mouse moves do
            // not keep invalidating.
            get {return this.hot;}
            set
            {
                if (this.hot != value)
                {
                    this.hot = value;
                    this.Invalidate();
                }
            }
        }

        /// <exclude/>
        internal bool IsPushed
        {
            // Press state, with the same repaint-on-change rule as IsHot.
            get {return this.pushed;}
            set
            {
                if (this.pushed != value)
                {
                    this.pushed = value;
                    this.Invalidate();
                }
            }
        }

        /// <exclude/>
        private void InvalidateLayout()
        {
            // The flag must be set before Invalidate so that the paint it triggers recomputes the
            // rectangles instead of reusing stale ones.
            this.needsLayout = true;
            this.Invalidate();
        }

        /// <summary>
        /// Places a square glyph of circleSize pixels and takes its space out of clip, which is
        /// passed by reference. CalculateLayout then lays out the image and text in what is left.
        /// </summary>
        private Rectangle GetCheckRectangle(int circleSize, ref Rectangle clip)
        {
            // No glyph in Button appearance, and clip stays untouched.
            if (this.appearance == System.Windows.Forms.Appearance.Button)
            {
                return Rectangle.Empty;
            }
            // A local copy: mirroring for right-to-left never changes the stored CheckAlign.
            ContentAlignment @checked = this.CheckAlign;
            // Only do the adjustment for machines that are configured for a right to left language.
            if (this.RightToLeft == RightToLeft.Yes)
            {
                // Left and right swap sides. The three Center alignments keep their place.
                switch (@checked)
                {
                    case ContentAlignment.TopLeft:
                        @checked = ContentAlignment.TopRight;
                        break;
                    case ContentAlignment.MiddleLeft:
                        @checked = ContentAlignment.MiddleRight;
                        break;
                    case ContentAlignment.BottomLeft:
                        @checked = ContentAlignment.BottomRight;
                        break;
                    case ContentAlignment.TopRight:
                        // Only change ContentAlignments that effect the Checkbox..not the text.
                        @checked = ContentAlignment.TopLeft;
                        break;
                    case ContentAlignment.MiddleRight:
                        @checked = ContentAlignment.MiddleLeft;
                        break;
                    case ContentAlignment.BottomRight:
                        // Only change ContentAlignments that effect the Checkbox..not the text.
                        @checked = ContentAlignment.BottomLeft;
                        break;
                }
            }
            // Vertical placement. With a 23-pixel-high control and a 13-pixel glyph, the middle
            // case gives y = (23 - 13) / 2 = 5.
            int y = 0;
            switch (@checked)
            {
                case ContentAlignment.BottomRight:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomLeft:
                    y = clip.Bottom - circleSize;
                    break;
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:
                    y = clip.Top;
                    break;
                default:
                    y = (clip.Height - circleSize) / 2;
                    break;
            }
            // Clamped so a control shorter than the glyph still draws it from the top edge.
            if (y < 0)
            {
                y = 0;
            }
            Rectangle circle = Rectangle.Empty;
            switch (@checked)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    // Left glyph: the text area starts 2 pixels past it. With clip X = 0 and width
                    // 104, the glyph is at X 0, and clip becomes X = 15 with width 89.
                    circle = new Rectangle(clip.X, y, circleSize, circleSize);
                    clip.Width -= circleSize + 2;
                    clip.X += circleSize + 2;
                    break;
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    // A centred glyph takes no space from clip, so the text rectangle still spans
                    // the full width under it.
                    int x = clip.X + ((clip.Width - circleSize) / 2);
                    if (x < 0)
                    {
                        x = 0;
                    }
                    circle = new Rectangle(x, y, circleSize, circleSize);
                    break;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    // Right glyph: with Right = 104 it sits at X = 104 - 13 - 1 = 90. Only the
                    // width shrinks, by 15, because the text still starts at the left.
                    circle = new Rectangle(clip.Right - circleSize - 1, y, circleSize, circleSize);
                    clip.Width -= circleSize + 2;
                    break;
            }

            return circle;
        }

        /// <summary>
        /// Lays out the glyph, image and text rectangles that the paint code draws into (the
        /// subclasses call it while needsLayout is set): the glyph by CheckAlign, the image before
        /// or after the text by ImageAlignment and vertically by ImageVerticalAlignment, the text in
        /// what is left.
        /// </summary>
        internal void CalculateLayout(Graphics g, UIFormatStyle style, StringFormat sf)
        {
            // Starts from the full client area. Each step below takes its part out of clip, and
            // whatever is left becomes the text rectangle.
            Rectangle clip = this.ClientRectangle;
            // The glyph is a fixed 13 pixels square, whatever the font or image size.
            this.checkRectangle = GetCheckRectangle(13, ref clip);
            this.imageRectangle = Rectangle.Empty;
            // Empty when no icon, image or valid list image exists. The image rectangle then stays
            // empty, and PaintImageAndText skips the image.
            Size imgSize = GetImageSize();
            if (!imgSize.IsEmpty)
            {
                int y;
                switch (this.imageVerticalAlignment)
                {
                    case Janus.Windows.EditControls.ImageAlignment.Top:
                        y = clip.Top;
                        break;
                    case Janus.Windows.EditControls.ImageAlignment.Bottom:
                        y = clip.Bottom - imgSize.Height;
                        break;
                    default:
                        // Centred within the area left after the glyph. A 16-pixel image in a
                        // 23-pixel height gives y = 0 + (23 - 16) / 2 = 3.
                        y = clip.Top + (clip.Height - imgSize.Height) / 2;
                        break;
                }
                bool afterText = this.imageAlignment == ImageHorizontalAlignment.AfterText || this.imageAlignment == ImageHorizontalAlignment.Far;
                // Right-to-left flips the side. BeforeText in a right-to-left control gives false
                // != true, so the image goes to the right edge.
                bool atRight = afterText != (this.RightToLeft == RightToLeft.Yes);
                // Left-to-right, BeforeText, with clip X = 15 and width 89: the image goes at X =
                // 15, and the text then starts at 33 with width 71.
                this.imageRectangle = new Rectangle(atRight ? clip.Right - imgSize.Width : clip.X, y, imgSize.Width, imgSize.Height);
                // The 2-pixel gap sits between the image and the text. Only a left-placed image
                // also moves the text start.
                clip.Width -= imgSize.Width + 2;
                if (!atRight)
                    clip.X += imgSize.Width + 2;
            }
            this.textRectangle = clip;
            // Cleared last, so a repaint triggered while these rectangles are being rebuilt still
            // sees layout as pending.
            this.needsLayout = false;
        }

        /// <summary>
        /// Picks the first source found, in the order icon, then Image, then a list image with a
        /// valid index, then replaces its size with ImageSize unless ImageSize is empty.
        /// </summary>
        private System.Drawing.Size GetImageSize()
        {
            System.Drawing.Size imgSize = System.Drawing.Size.Empty;
            if (this.icon != null)
            {
                imgSize = this.icon.Size;
            }
            else if (this.image != null)
            {
                imgSize = this.image.Size;
            }
            else if (this.imageList != null)
            {
                if (this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
                {
                    // Uses the list's common ImageSize, not the size of the individual image.
                    imgSize = this.imageList.ImageSize;
                }
            }

            // A source was found and an override exists, so the override wins. Setting ImageSize
            // to Size.Empty brings back the native size.
            if (!imgSize.IsEmpty && !this.imageSize.IsEmpty)
                return this.imageSize;

            return imgSize;
        }

        /// <exclude/>
        protected override void OnRightToLeftChanged(System.EventArgs e)
        {
            // Right-to-left mirrors the glyph and the image side, so the whole layout must be
            // rebuilt.
            this.InvalidateLayout();
            base.OnRightToLeftChanged(e);
        }

        /// <exclude/>
        protected override void OnTextChanged(System.EventArgs e)
        {
            // Text changes relayout, keeping this size-driven layout in step with the text.
            base.OnTextChanged(e);
            this.InvalidateLayout();
        }

        /// <exclude/>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Repainted so the dotted focus rectangle from PaintImageAndText appears.
            this.Invalidate();
        }

        /// <exclude/>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // The highlight is cleared through ControlUtilities before the repaint, so the control
            // does not stay drawn as highlighted after focus leaves.
            ControlUtilities.SetHighlighted(this, false);
            this.Invalidate();
        }

        /// <exclude/>
        protected override void OnMouseEnter(EventArgs e)
        {
            // Hover is shown only while the window that holds the control has focus, so controls
            // in inactive windows do not light up under the pointer.
            Form form = ControlUtilities.GetTopLevelControl(this);
            if (form != null && form.ContainsFocus)
            {
                this.IsHot = true;
            }
            base.OnMouseEnter(e);
        }

        /// <exclude/>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Always cleared on leave, whatever the focus state.
            this.IsHot = false;
        }

        /// <exclude/>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            // System colours feed the colour table, so it is rebuilt for the current visual style
            // before the repaint.
            this.colorTable.Update(this.visualStyle);
            this.Invalidate();
        }

        /// <exclude/>
        protected override void OnMouseMove(MouseEventArgs me)
        {
            // While a button is held, MouseMove can report points outside the control. Hover is
            // then cleared until the pointer comes back in.
            base.OnMouseMove(me);
            // Disabled controls never become hot from movement. The focused-window rule of
            // OnMouseEnter also applies here.
            if (this.Enabled)
            {
                Form form = ControlUtilities.GetTopLevelControl(this);
                if (form != null && form.ContainsFocus)
                {
                    if (!this.ClientRectangle.Contains(me.X, me.Y))
                    {
                        this.IsHot = false;
                        return;
                    }
                    this.IsHot = true;
                }
            }
        }

        [Description("Indicates whether the control automatically wraps words to the beginning of the next line when necessary.")]
        [DefaultValue(true)]
        public bool WordWrap
        {
            get {return this.wordWrap;}
            set
            {
                if (this.wordWrap != value)
                {
                    this.wordWrap = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <exclude/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus is taken for any mouse button, but only the left button sets the pushed look.
            base.OnMouseDown(e);
            ControlUtilities.SetFocus(this);
            if (e.Button == MouseButtons.Left)
            {
                this.IsPushed = true;
            }
        }

        /// <exclude/>
        protected override void OnFontChanged(System.EventArgs e)
        {
            // A new font changes text extents, so the layout is marked stale.
            base.OnFontChanged(e);
            // Adjust size.
            this.InvalidateLayout();
        }

        /// <exclude/>
        protected override void OnResize(System.EventArgs e)
        {
            // The glyph, image and text rectangles all come from ClientRectangle, so any resize
            // must rebuild them.
            base.OnResize(e);
            this.InvalidateLayout();
        }

        /// <summary>
        /// Fills and outlines the whole client area in Office colours. A disabled control gets only
        /// a ControlDark border, with no fill.
        /// </summary>
        internal void PaintOfficeBackground(System.Drawing.Graphics g, UIFormatStyle formatStyle, bool selected, bool hot, bool pushed, bool enable, bool pressed)
        {
            System.Drawing.Brush brush;
            System.Drawing.Pen pen;
            if (this.Enabled)
            {
                // Hot together with pushed or selected gives PressedColor. Hot alone gives
                // HotColor. Pushed or selected without hot gives CheckedColor. All three use a
                // Highlight border.
                if (hot || pushed || selected)
                {
                    if (hot)
                    {
                        if (pushed || selected)
                        {
                            brush = new SolidBrush(this.colorTable.PressedColor);
                        }
                        else
                        {
                            brush = new SolidBrush(this.colorTable.HotColor);
                        }
                    }
                    else
                    {
                        brush = new System.Drawing.SolidBrush(this.colorTable.CheckedColor);
                    }
                    pen = new System.Drawing.Pen(System.Drawing.SystemColors.Highlight);
                }
                else if (!pressed)
                {
                    if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
                    {
                        // Office2003 idle look: a vertical gradient whose blend factor rises from
                        // 0 to 0.3 at 53% of the height, steps to 0.35, then reaches 1 at the
                        // bottom, giving a slight break at that point.
                        brush = new System.Drawing.Drawing2D.LinearGradientBrush(this.ClientRectangle, this.colorTable.GradientBeginColor, this.colorTable.GradientEndColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(4);
                        blend.Positions = new float[] {0.0F, 0.53F, 0.53F, 1.0F};
                        blend.Factors = new float[] {0.0F, 0.3F, 0.35F, 1.0F};
                        ((System.Drawing.Drawing2D.LinearGradientBrush) brush).Blend = blend;
                        pen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark);
                    }
                    else
                    {
                        // Sets Blend on the style object passed in, so the change stays on that
                        // style after this call.
                        formatStyle.Blend = 0.5F;
                        brush = formatStyle.GetBackgroundBrush(this.ClientRectangle);
                        pen = new System.Drawing.Pen(System.Windows.Forms.ControlPaint.Dark(formatStyle.GetRenderingBackColor()));
                    }
                }
                else
                {
                    // Pressed but neither hot nor pushed nor selected: a flat Control fill.
                    brush = new SolidBrush(System.Drawing.SystemColors.Control);
                    pen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark);
                }

                if (brush != null)
                {
                    g.FillRectangle(brush, this.ClientRectangle);

                    // The brush is disposed here because each branch above created it for this
                    // call alone.
                    brush.Dispose();
                    brush = null;
                }
            }
            else
            {
                pen = new System.Drawing.Pen(System.Drawing.SystemColors.ControlDark);
            }

            // The border is drawn last, over the fill, in every enabled and disabled case.
            if (pen != null)
            {
                ControlUtilities.DrawRectangle(g, pen, this.ClientRectangle);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Chooses the renderer or one of the fallback painters from the visual style. pressed
        /// disables the enabled look, and IsPushed or paintSelection both count as the pushed
        /// state.
        /// </summary>
        internal void PaintBackground(Graphics g, UIFormatStyle formatStyle, Rectangle imageRectangle, bool paintSelection, bool pressed)
        {
            bool enabled = this.Enabled && !pressed;
            bool focus = this.IsHot;
            bool flat = this.IsPushed ? true : paintSelection;

            Rectangle clip = this.ClientRectangle;
            bool paintBackground = true;

            if (this.VisualStyle == Janus.Windows.UI.VisualStyle.Office2003)
            {
                // Office2003 uses the themed renderer when one is set, and otherwise the Office
                // colour painter.
                if (this.renderer != null)
                {
                    this.renderer.DrawBackground(g, clip, focus, flat, enabled, false, true, true);
                }
                else
                    this.PaintOfficeBackground(g, formatStyle, paintSelection, focus, flat, enabled, pressed);
            }
            else
            {
                if (this.renderer != null)
                {
                    // With a renderer, paintSelection forces both the hot and the pushed
                    // arguments, and ContainsFocus is passed as the focus state.
                    this.renderer.DrawBackground(g, ClientRectangle, focus ? true : paintSelection, flat ? true : paintSelection, enabled, ContainsFocus);
                }
                else if (VisualStyle == Janus.Windows.UI.VisualStyle.OfficeXP)
                    this.PaintOfficeBackground(g, formatStyle, paintSelection, focus, flat, enabled, pressed);
                else
                {
                    // Draw image background.
                    ControlUtilities.DrawBackground(g, formatStyle, imageRectangle, clip);
                    // The Standard path: draws the format style's background, including any image
                    // in imageRectangle, then a 3D or flat border from PaintBorder.
                    if (paintBackground)
                        this.PaintBorder(g, clip, formatStyle, paintSelection, focus, flat, pressed);
                }
            }
        }

        /// <summary>
        /// Sunken when hot and pushed, or when selected. Flat when pressed. Raised in all other
        /// cases.
        /// </summary>
        private void PaintBorder(Graphics g, Rectangle rectangle, UIFormatStyle formatStyle, bool paintSelection, bool focus, bool flat, bool pressed)
        {
            if ((focus && flat) || paintSelection)
                ControlUtilities.DrawBackground(g, formatStyle.BackColor, SystemColors.ControlDark, rectangle, Janus.Windows.UI.BorderStyle.SunkenLight3D);
            else if (pressed)
                ControlUtilities.DrawBackground(g, formatStyle.BackColor, SystemColors.ControlDark, rectangle, Janus.Windows.UI.BorderStyle.Flat);
            else
                ControlUtilities.DrawBackground(g, formatStyle.BackColor, SystemColors.ControlDark, rectangle, Janus.Windows.UI.BorderStyle.RaisedLight3D);
        }

        /// <summary>
        /// Draws into the rectangles from the last CalculateLayout, so needsLayout should be
        /// cleared before this runs.
        /// </summary>
        internal void PaintImageAndText(Graphics g, UIFormatStyle formatStyle, StringFormat sf)
        {
            if (!this.imageRectangle.IsEmpty)
            {
				System.Drawing.Image img = null;
                bool isImageDrawn = false;

                // A set Image is drawn ahead of the ImageList, even though GetImageSize measures
                // the Icon first.
                if (this.image != null)
                {
                    img = this.image;
                }
                else if (this.ImageList != null && this.imageIndex >= 0 && this.imageIndex < this.imageList.Images.Count)
                {
                    // List path: the index and the list are also passed to DrawImage, and the flag
                    // stops the second draw below.
                    img = this.ImageList.Images[this.imageIndex];
                    
                    ControlUtilities.DrawImage(g, Icon, img, ImageIndex, ImageList,
                    imageRectangle, Enabled, false, false, BackColor, Janus.Windows.UI.VisualStyle.Standard,
                    UseThemes, null);
                    
                    isImageDrawn = true;
                }
                
                // Image, icon or nothing: DrawImage gets the Icon and img with index -1 and no
                // list.
                if (!isImageDrawn)
                {
                    ControlUtilities.DrawImage(g, Icon, img, -1, null,
                    imageRectangle, Enabled, false, false, BackColor, Janus.Windows.UI.VisualStyle.Standard,
                    UseThemes, null);
                }
            }

            // No text is drawn when the format style gives no foreground brush.
            Brush textBrush = formatStyle.GetForegroundBrush();

            if (textBrush != null)
            {
                // The font comes from the format style, with the control's Font passed in.
                g.DrawString(Text, formatStyle.GetFont(Font), textBrush, textRectangle, sf);
            }

            if (Focused && ShowFocusRectangle)
            {
                Pen pen = new Pen(System.Drawing.SystemColors.WindowFrame);
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                // The focus frame outlines the text rectangle, clamped to the client height so it
                // never reaches below the control.
                Rectangle rect = this.textRectangle;
                if (rect.Height > this.ClientRectangle.Height)
                    rect.Height = this.ClientRectangle.Height;
                ControlUtilities.DrawRectangle(g, pen, rect);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Builds a new StringFormat on each call from the alignment, direction and wrap settings.
        /// Disposing it is left to the caller.
        /// </summary>
        internal StringFormat CreateStringFormat()
        {
            StringFormat sf = new StringFormat();
            {
                // FitBlackBox lets glyphs overhang the layout box, and MeasureTrailingSpaces
                // counts trailing spaces.
                sf.FormatFlags |= StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces;
                if (this.RightToLeft == RightToLeft.Yes)
                    sf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
                // Show underlines the mnemonic letter marked by an ampersand instead of printing
                // the ampersand.
                sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                sf.Trimming = System.Drawing.StringTrimming.Character;

                // Center and Far map directly. Every other value maps to Near.
                if (this.textAlignment == TextAlignment.Center)
                    sf.Alignment = System.Drawing.StringAlignment.Center;
                else if (this.textAlignment == TextAlignment.Far)
                    sf.Alignment = System.Drawing.StringAlignment.Far;
                else
                    sf.Alignment = System.Drawing.StringAlignment.Near;

                // Here Near and Far map directly, and every other value, including Empty, centres
                // the text vertically.
                if (this.textVerticalAlignment == TextAlignment.Near)
                    sf.LineAlignment = System.Drawing.StringAlignment.Near;
                else if (this.textVerticalAlignment == TextAlignment.Far)
                    sf.LineAlignment = System.Drawing.StringAlignment.Far;
                else
                    sf.LineAlignment = System.Drawing.StringAlignment.Center;

                // Wrapping is on by default. NoWrap is added only when WordWrap is false.
                if (!this.wordWrap)
                    sf.FormatFlags |= StringFormatFlags.NoWrap;
            }
            return sf;
        }
    }
}
