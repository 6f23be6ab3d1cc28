/*
 * Implements a date picker that keeps one DateTime in inputDate, with nullDate marking an empty
 * value. The date is edited either through masked portions the control draws itself or, in the
 * Free style, through an inner TextBox, and a drop-down Calendar popup can also pick it. Non-empty
 * date changes made through Value, BindableValue, the parse helpers and the drop-down all end in
 * SetValueCore, which repaints and raises ValueChanged and BindableValueChanged.
 * BuildPortionsArray splits the current format into portions. Redraw marks layout as pending, so
 * the next OnPaint runs UpdateLayout before drawing. TextBox events are forwarded here with
 * internalUse set, which makes the input handlers skip their own editing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

using Janus.Windows.Common;
using Janus.Windows.CalendarCombo.Design;
using Janus.Windows.Common.Design;

namespace Janus.Windows.CalendarCombo
{
	#region Enums
		/// <summary>
		/// Specifies which parts of the CalendarCombo will be drawn using Windows XP Visual Styles.
		/// </summary>
		[Flags]
		public enum ThemedArea
		{
            /// <summary>
            /// The entire <see cref="CalendarCombo"/> control.
            /// </summary>
			All = Border | SpinButtons | DropDownButton | DropDownCalendar,
            /// <summary>
            /// The non-client area of the <see cref="CalendarCombo"/> control.
            /// </summary>
			Border = 1,
            /// <summary>
            /// The up-down buttons displayed when its <see cref="CalendarCombo.ShowUpDown"/> property is set to true.
            /// </summary>
			SpinButtons = 2,
            /// <summary>
            /// The drop down button displayed when its <see cref="CalendarCombo.ShowDropDown"/> property is set to true.
            /// </summary>
			DropDownButton = 4,
            /// <summary>
            /// The DropDownCalendar.
            /// </summary>
			DropDownCalendar = 8,
            /// <summary>
            /// No themes used at all.
            /// </summary>
			None = 0
		}

        /// <summary>
        /// The format of the date and time displayed in the control.
        /// </summary>
		public enum DateFormat
		{
            /// <summary>
            /// The control displays the date/time value in the format specified by the CustomFormat property.
            /// </summary>
			Custom,
            /// <summary>
            /// The control displays the date and time values using the current DateTimeFormatInfo.ShortDatePattern and current DateTimeFormatInfo.LongTimePattern.
            /// </summary>
			DateTime,
            /// <summary>
            /// The control displays the date value using the current <see cref="DateTimeFormatInfo.LongDatePattern"/>.
            /// </summary>
			Long,
            /// <summary>
            /// The control displays the date value using the current DateTimeFormatInfo.ShortDatePattern.
            /// </summary>
			Short,
            /// <summary>
            /// The control displays the time value using the current DateTimeFormatInfo.LongTimePattern.
            /// </summary>
			Time
		}

        /// <summary>
        /// Specifies the effect of the control when the mouse hovers over it
        /// </summary>
		public enum HoverMode
		{
            /// <summary>
            /// No hovering behaviour.
            /// </summary>
			None,
            /// <summary>
            /// It forces the use of the <see cref="Hot"/> style for the control. 
            /// If the <see cref="CalendarCombo.BorderStyle"/> property is set to a different value than
            /// <see cref="Janus.Windows.CalendarCombo.BorderStyle.None"/>, the control will show its
            /// border, else, no border will be shown. 
            /// </summary>
			Border,
            /// <summary>
            /// It forces the use of the <see cref="Hot"/> style for the control. No matter what the <see cref="CalendarCombo.BorderStyle"/> property is set to,
            /// the control will show its border. 
            /// </summary>
			ForceBorder,
            /// <summary>
            /// It forces the use of the <see cref="Hot"/> style for the control.  If the <see cref="CalendarCombo.BorderStyle"/> 
            /// property is set to a different value than <see cref="Janus.Windows.CalendarCombo.BorderStyle.None"/> the
            /// control will use as colors for the interior of the edit box the highlight color, else, no highlighting will be used.
            /// </summary>
			TextBoxes,
            /// <summary>
            /// It forces the use of the <see cref="Hot"/> style for the control. If the <see cref="CalendarCombo.BorderStyle"/> 
            /// property is set to a different value than <see cref="Janus.Windows.CalendarCombo.BorderStyle.None"/> the
            /// control will use as colors for the interior of the edit box the highlight color, else, no highlighting will be used. 
            /// It will also show its border. 
            /// </summary>
			All
		}

        /// <summary>
        /// Indicates when the control should validate the date in the control
        /// </summary>
		public enum MaskedValidation
		{
            /// <summary>
            /// The control will not do any validation.
            /// </summary>
			None,
            /// <summary>
            /// The control will validate each input key when it is pressed.
            /// </summary>
			OnChange,
            /// <summary>
            /// The control will validate the date when the control looses the focus.
            /// </summary>
			OnLeave
		}

		/// <summary>
		/// Specifies the edition style for the control
		/// </summary>
		public enum EditStyle
		{
            /// <summary>
            /// The date is displayed in a masked style.
            /// </summary>
			Masked,
            /// <summary>
            /// The developer can specify the way the date is displayed by using the Format property.
            /// </summary>
			Free
		}

        /// <summary>
        /// Specifies the appearance for the control.
        /// </summary>
		public enum VisualStyle
		{
            /// <summary>
            /// Windows Standard.
            /// </summary>
			Standard,
            /// <summary>
            /// Office 2003.
            /// </summary>
			Office2003,
            /// <summary>
            /// Windows XP/2003 (VisualStudio 2005).
            /// </summary>
			VS2005,			
            /// <summary>
            /// Office 2007.
            /// </summary>
			Office2007
		}
		#endregion

    #region Delegates

    /// <summary>
    /// The delegate method for the <see cref="CalendarCombo.Parse"/> method.
    /// </summary>
    public delegate void ParseEventHandler(object sender, ParseEventArgs e);


    #endregion

    /// <summary>
    /// Represents a flexible date picker.
    /// </summary>
    [Designer(typeof(CalendarComboDesigner))]
	[DefaultEvent("ValueChanged")]
	[DefaultBindingProperty("BindableValue")]
	[LicenseProvider(typeof(CalendarLicenseProvider))]
  public class CalendarCombo : ContainerControl, IButtonsStyleOwner, IDropDownListOwner,
            IVisualStyleManagerListener, ISupportVisualStyles, ITextBoxOwner, IRibbonEditControl
	{
        /// <summary>
        /// Keys into the inherited Events list for the Parse, DroppingDown and CloseUp events. Each
        /// key is a distinct object, so the custom add/remove accessors and the On... raisers find
        /// the same handler list by reference.
        /// </summary>
        private static readonly object EventParse = new object();
        private static readonly object EventDroppingDown = new object(); 
        private static readonly object EventDropDownClosed = new object();
        /// <summary>
        /// Lock token given to both LicenseManager.LockContext and LicenseManager.UnlockContext in
        /// ValidateLicense; the same object has to be passed to both calls.
        /// </summary>
        private static readonly object LicenseContextLock = new object();

		#region Visual elements
		/// <summary>
		/// The popup calendar. It also stores MinDateLimit and MaxDateLimit, which the MinDate and
		/// MaxDate properties read and write, so the range lives on this object rather than on the
		/// combo.
		/// </summary>
		private Calendar dropDownCalendar;

		/// <summary>
		/// The four clickable areas that OnPaint draws and GetButtonAt hit-tests: spin up, spin
		/// down, the check box area (controlLabelButton) and the drop-down arrow
		/// (controlMainButton). Their Bounds are assigned only in UpdateLayout, so they are valid
		/// only after the first layout has run.
		/// </summary>
		private ComboButton controlUpButton;
        private ComboButton controlDownButton;
        private ComboButton controlLabelButton;
        private ComboButton controlMainButton;
		private ControlStyle buttonsStyle;
        /// <summary>
        /// Repeats the spin step while an up or down button stays pressed. OnSpinButtonPressed
        /// starts it with a 300 ms delay, each tick sets 150 ms for the next one, and
        /// OnButtonPressed turns it off when PressedButton becomes null.
        /// </summary>
        private System.Windows.Forms.Timer moveTimer;
        /// <summary>
        /// Text baseline in pixels from the top of the client area. UpdateLayout computes it only
        /// in design mode.
        /// </summary>
        internal int textBaseline;
		private Office2007ColorScheme office2007ColorScheme;
        /// <summary>
        /// License object returned by LicenseManager.Validate. It is disposed in Dispose. It stays
        /// null for instances created at run time after the static validLicense flag is already
        /// set, because ValidateLicense then returns before validating.
        /// </summary>
        private CalendarLicenseProvider.CalendarLicense helper;
        /// <summary>
        /// Whether the inner TextBox gets DefaultContextMenu. It is switched through
        /// ITextBoxOwner.UseDefaultMenu and read again when MakeFreeEdit creates the box.
        /// </summary>
        private bool allowUserMenu = true;
        /// <summary>
        /// Ribbon edit mode. GetBackColor swaps in the ribbon background while the control is idle,
        /// and OnPaint then draws only the button arrows without their backgrounds.
        /// </summary>
        private bool actAsRibbonEditControl;
        /// <summary>
        /// Color.Empty means the DisabledBackColor and DisabledForeColor getters derive the color
        /// from the visual style, the color scheme or the system colors.
        /// </summary>
        private Color disabledBackColor = Color.Empty;
        private Color disabledForeColor = Color.Empty;
        #endregion

        #region Private members

		/// <summary>
		/// Created lazily by DefaultContextMenu as a ContextMenu with no items added here, and
		/// handed to the inner TextBox.
		/// </summary>
		private ContextMenu defaultMenu;
        private ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Static for the whole process: once one instance validates at run time, later instances
        /// skip license validation entirely.
        /// </summary>
        private static bool validLicense;

		// Values for NullValue and BindableValue properties
		private object nullValue = DBNull.Value;
		private object bindableValue;
		/// <summary>
		/// False only while the IsNullDate setter raises BindableValueChanged. EndEdit checks it
		/// before reloading the active portion's text, so a handler that reads Value during that
		/// event does not reset the portion.
		/// </summary>
		private bool bindableChecked = true;
		/// <summary>
		/// When true, the Value setter applies a date even when it equals inputDate, provided the
		/// inner TextBox holds text. Both the Value setter and CollectFreeDateText clear it.
		/// </summary>
		private bool pendingFreeText;

		/// <summary>
		/// Read only when DateFormat is Custom. The setter expands single-character specifiers into
		/// full patterns before storing them.
		/// </summary>
		private string customFormat = "";
		private DateFormat format = Janus.Windows.CalendarCombo.DateFormat.Short;
		/// <summary>
		/// When true and the control is not docked, UpdateHeight sets Height from the font and the
		/// border, overriding heights set by the caller.
		/// </summary>
		private bool autoSize = true;
		private bool showDropDown = true;
		private bool showUpDown;
		/// <summary>
		/// Set by Redraw and cleared by OnPaint right after UpdateLayout. Layout therefore runs at
		/// most once per paint, and only after something that affects it has changed.
		/// </summary>
		private bool layoutPending = true;
		private System.Drawing.Color flatBorderColor = Color.Empty;

		/// <summary>
		/// The current format split into editable and literal pieces. BuildPortionsArray replaces
		/// the whole array on each rebuild and restores the active portion by index, so other
		/// references to old CustomPortion objects go stale.
		/// </summary>
		private CustomPortion[] portions;
		/// <summary>
		/// The current date. It keeps the last date even while nullDate is true, and it is what the
		/// portions, the drop-down calendar and clipboard copy read.
		/// </summary>
		private DateTime inputDate;
		/// <summary>
		/// True when the control shows no date. While it is set, Value returns nullValue if that is
		/// a DateTime, and otherwise the last inputDate.
		/// </summary>
		private bool nullDate;
		private EditStyle editStyle = EditStyle.Masked;
        /// <summary>
        /// True while the drop-down calendar is open. ShowDropDownCalendar sets it once
        /// DroppingDown has not been canceled, and HideDropDown clears it.
        /// </summary>
        private bool dropDown;
		private Janus.Windows.CalendarCombo.MaskedValidation maskedValidation;
		/// <summary>
		/// State of the check box shown when ShowCheckBox is on. While it is false, no portion can
		/// become active and the date text is painted with DisabledForeColor.
		/// </summary>
		private bool checkedForm = true;
		/// <summary>
		/// Cleared by the Checked setter while it changes the active portion, so the Value setter
		/// does not silently re-check the box during that time.
		/// </summary>
		private bool canAutoCheck = true;
		private bool nullable;
		private bool readOnly;
		/// <summary>
		/// Backing field of ShowCheckBox. When it is true, UpdateLayout reserves 14 pixels at the
		/// near edge for the check box.
		/// </summary>
		private bool checkFormat;
		/// <summary>
		/// Exists only in the Free edit style. MakeFreeEdit creates it and MakeMaskedEdit disposes
		/// it, so code that uses it must check for null.
		/// </summary>
		private System.Windows.Forms.TextBox textBox;
		/// <summary>
		/// Set while a TextBox handler forwards an event to the matching On... method. OnKeyDown,
		/// OnKeyPress and the mouse overrides then raise the event without doing their own portion
		/// or button handling.
		/// </summary>
		private bool internalUse;
		/// <summary>
		/// Set while OnGotFocus moves focus into the TextBox, so tb_GotFocus does not call
		/// OnGotFocus a second time.
		/// </summary>
		private bool focusingTextBox;

		/// <summary>
		/// The portion currently being edited. It should be changed through ActivePortion, which
		/// deactivates and possibly commits the old portion before activating the new one.
		/// </summary>
		private CustomPortion activePortion;

        /// <summary>
        /// Changed through the PressedButton and HotButton properties, which keep each
        /// ComboButton's Pressed and Hot flags in step with these references.
        /// </summary>
        private ComboButton pressedButton;
		private ComboButton hotButton;
		private bool isHot;
		/// <summary>
		/// Refreshed on every paint from OfficeButtonRenderer.IsThemeAvailable. IsFormsThemed
		/// returns false while it is false, unless VisualStyle is Office2007.
		/// </summary>
		private bool themesActive;
		/// <summary>
		/// Mirrors the drop-down Calendar's Enabled state through dropDownCalendar_EnabledChanged;
		/// DropDownButtonEnabled combines it with the control's own Enabled.
		/// </summary>
		private bool dropDownEnabled = true;
		/// <summary>
		/// Created lazily by OfficeRenderer and disposed at the end of every OnPaint, so each paint
		/// builds a renderer for the VisualStyle current at that time.
		/// </summary>
		private OfficeButtonRenderer officeRenderer;
		/// <summary>
		/// Null means the value follows VisualStyleManager.DefaultUseCompatibleTextRendering; a set
		/// value pins it.
		/// </summary>
		private bool? useCompatibleTextRendering;
		private HoverMode hoverMode = HoverMode.None;
		private BorderStyle borderStyle = BorderStyle.SunkenLight3D;
		/// <summary>
		/// Either 0 or 2, set by UpdateBorderWidth from ActualBorderStyle. Layout and mouse hit
		/// testing use it to inset the client rectangle.
		/// </summary>
		internal int borderWidth;
		private VisualStyle visualStyle = VisualStyle.Standard;
		private ThemedArea themedAreas = ThemedArea.All;
		private Color office2007CustomColor;
		private VisualStyleManager visualStyleManager;
		private string colorScheme;
		/// <summary>
		/// Step sizes used by the arrow keys, spin buttons, mouse wheel and repeat timer. They are
		/// set through the YearIncrement through SecondIncrement properties.
		/// </summary>
		private DateIncrement inc = new DateIncrement();

		/// <summary>
		/// Grid size of months passed to dropDownCalendar.Show each time the popup opens. The
		/// setters reject only negative values.
		/// </summary>
		private int dropDownColumns = 1;
		private int dropDownRows = 1;

        /// <summary>
        /// Cached pen in FlatBorderColor. It is disposed after every paint and whenever the color
        /// changes, and FlatBorderPen recreates it on demand.
        /// </summary>
        private System.Drawing.Pen flatBorderPen;
        /// <summary>
        /// Represents the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.
        /// </summary>
        [System.ComponentModel.Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Represents the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.")]
        public ControlStyle ButtonsStyle
        {
            get { return buttonsStyle; }
        }
		#endregion

        #region Construction and licensing

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarCombo"/> class.
        /// </summary>
        public CalendarCombo()
        {
            // Initialize builds the child objects before the license check. The style flags make
            // the control paint all of itself with double buffering, repaint on resize, take focus
            // and handle mouse input itself.
            Initialize();
            ValidateLicense();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);
        }

        /// <summary>
        /// The explicit interface members forward to the public ColorScheme and VisualStyleManager
        /// properties, so assignments through the interface still run ApplyVisualSettings.
        /// </summary>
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
        /// Null in the Masked edit style, since the TextBox exists only in the Free style.
        /// </summary>
        System.Windows.Forms.TextBox ITextBoxOwner.TextBoxControl
        {
            get { return textBox; }
        }

        bool ITextBoxOwner.UseDefaultMenu
        {
            get { return allowUserMenu; }
            // Acts only on a real change. Switching the option off while the TextBox holds
            // DefaultContextMenu clears its menu; in every other case the TextBox is given
            // DefaultContextMenu. Without a TextBox only the flag is stored, and MakeFreeEdit
            // applies it later.
            set
            {
                if (value != allowUserMenu)
                {
                    allowUserMenu = value;
                    if (textBox != null)
                    {
                        if (!allowUserMenu && textBox.ContextMenu == DefaultContextMenu)
                        {
                            textBox.ContextMenu = null;
                            return;
                        }
                        textBox.ContextMenu = DefaultContextMenu;
                    }
                }
            }
        }

        bool IRibbonEditControl.ActAsRibbonEditControl
        {
            get { return actAsRibbonEditControl; }
            // The TextBox background is refreshed because GetBackColor depends on this flag.
            set
            {
                if (actAsRibbonEditControl != value)
                {
                    actAsRibbonEditControl = value;
                    if (textBox != null)
                        textBox.BackColor = GetBackColor();
                }
            }
        }

        internal ContextMenu DefaultContextMenu
        {
            get
            {
                if (defaultMenu == null)
                    defaultMenu = new ContextMenu();
                return defaultMenu;
            }
        }

        /// <summary>
        /// Creates the drop-down Calendar, the spin timer and the four buttons, and sets inputDate
        /// and the validation mode before BuildPortionsArray reads them. The buttons style is then
        /// created and shared with the calendar, and the control registers with the static
        /// VisualStyleManager listener list, which Dispose leaves again.
        /// </summary>
        private void Initialize()
        {
            dropDownCalendar = new Calendar(this);
            dropDownCalendar.EnabledChanged += new EventHandler(dropDownCalendar_EnabledChanged);
            moveTimer = new System.Windows.Forms.Timer();
            moveTimer.Enabled = false;
            moveTimer.Interval = 150;
            moveTimer.Tick += new EventHandler(moveTimer_Tick);
            controlDownButton = new ComboButton(this, 1);
            controlUpButton = new ComboButton(this, -1);
            controlLabelButton = new ComboButton(this, 0);
            controlMainButton = new ComboButton(this, 1);
            // The initial date is today, which ResetValue and ShouldSerializeValue also treat as
            // the default.
            inputDate = DateTime.Today;
            maskedValidation = Janus.Windows.CalendarCombo.MaskedValidation.OnChange;
            BuildPortionsArray();
            buttonsStyle = new ControlStyle(this);
            dropDownCalendar.ButtonsStyle = buttonsStyle;
            BackColor = SystemColors.Window;
            // Setting Size raises OnResize, and Redraw then recomputes Height from the font
            // because AutoSize starts true, so in practice only the width of 200 is kept.
            Size = new Size(200, 20);
            office2007ColorScheme = Office2007ColorScheme.Default;
            VisualStyleManager.AddListener(this);
        }

        internal CalendarLicenseProvider.LicenseKind GetLicenseKind()
        {
            return helper.GetLicenseKind();
        }

        // The trial state shown by AboutDialog; null when the control is licensed.
        internal CalendarLicenseProvider.TrialInfo ai()
        {
            if (helper == null)
                return null;
            return helper.GetTrialInfo();
        }

        /// <summary>
        /// Returns the file version of the assembly that contains the CalendarCombo control.
        /// </summary>
        public static string GetCalendarComboVersion()
        {
            // EscapedCodeBase is a URI. Passing it through Uri.LocalPath turns it into a file path
            // that FileVersionInfo can read the version resource from.
            string path = new Uri(typeof(CalendarCombo).Assembly.EscapedCodeBase).LocalPath;
            System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
            return versionInfo.FileVersion;
        }

        /// <summary>
        /// At run time, validation happens once per process. The global LicenseManager context is
        /// temporarily replaced by a LicenseFileContext and locked, and the finally block unlocks
        /// it and restores the saved context even if Validate throws. In design mode the result is
        /// cast directly instead of with as.
        /// </summary>
        private void ValidateLicense()
        {
            if (validLicense)
                return;

            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                // Locking on the LicenseManager type serializes this context swap with any other
                // code that locks the same type object.
                lock (typeof(LicenseManager))
                {
                    LicenseContext savedContext = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new LicenseFileContext();
                        LicenseManager.LockContext(LicenseContextLock);
                        helper = LicenseManager.Validate(typeof(CalendarCombo), this) as CalendarLicenseProvider.CalendarLicense;
                        if (helper != null)
                            validLicense = true;
                    }
                    finally
                    {
                        LicenseManager.UnlockContext(LicenseContextLock);
                        LicenseManager.CurrentContext = savedContext;
                    }
                }
            }
            else
                helper = (CalendarLicenseProvider.CalendarLicense)LicenseManager.Validate(typeof(CalendarCombo), this);
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooking from ColorSchemeChanged and the static listener list runs whether or not
            // disposing is true. The license object and the drop-down Calendar are disposed only
            // when it is true.
            contextMenuStrip = null;
            if (visualStyleManager != null)
            {
                visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(vsm_ColorSchemeChanged);
                visualStyleManager = null;
            }
            dropDownCalendar.EnabledChanged -= new EventHandler(dropDownCalendar_EnabledChanged);
            VisualStyleManager.RemoveListener(this);
            if (disposing)
            {
                if (helper != null)
                    helper.Dispose();
                dropDownCalendar.Dispose();
            }
            base.Dispose(disposing);
        }

        private void dropDownCalendar_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the drop-down button's enabled look in step with the Calendar's Enabled
            // property, whoever changes it.
            DropDownButtonEnabled = dropDownCalendar.Enabled;
        }

        private void moveTimer_Tick(object sender, EventArgs e)
        {
            // The step repeats only while the button is still pressed and a portion is active.
            // OnMouseMove clears Pressed when the pointer leaves the button, which pauses stepping
            // without stopping the timer. Any pressed button other than controlUpButton steps
            // downward.
            if (pressedButton != null && pressedButton.Pressed && activePortion != null)
            {
                if (pressedButton == controlUpButton)
                    Value = activePortion.GetNextValue(inputDate, inc, MaxDate);
                else
                    Value = activePortion.GetPrevValue(inputDate, inc, MinDate);
                moveTimer.Interval = 150;
            }
        }
        #endregion

        #region Hidden base properties and colors

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public override bool AutoScroll
        {
            // The setters of these hidden scrolling and background-layout properties discard the
            // value, so those base features stay at their defaults. They are also hidden from the
            // designer and from IntelliSense.
            get { return base.AutoScroll; }
            set { }
        }

        ///<exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { }
        }

        ///<exclude/>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMinSize
        {
            get { return base.AutoScrollMinSize; }
            set { }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new Size AutoScrollMargin
        {
            get { return base.AutoScrollMargin; }
            set { }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // BackColor counts as the default when it equals SystemColors.Window. Only in that
            // case does GetBackColor substitute ribbon or scheme colors.
            return !BackColor.Equals(SystemColors.Window);
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// An explicitly chosen BackColor is always used as is. A default one is replaced by the
        /// ribbon edit background in Office2007 ribbon mode while the control is not hot, not
        /// dropped down and not focused. In ribbon mode while active it stays Window, without
        /// consulting the scheme. Otherwise it becomes the scheme's WindowColor when a scheme is
        /// set.
        /// </summary>
        private Color GetBackColor()
        {
            Color color = BackColor;
            if (!ShouldSerializeBackColor())
            {
                if (actAsRibbonEditControl && VisualStyle == VisualStyle.Office2007)
                {
                    if (!IsHot && !DroppedDown && !ContainsFocus)
                        color = Office2007ControlRenderer.BackgroundRibbonEditColor;
                }
                else if (GetColorScheme() != null)
                    color = GetColorScheme().WindowColor;
            }
            return color;
        }

        /// <summary>
        /// Same rule for the text: only the default SystemColors.WindowText is replaced by the
        /// scheme's WindowTextColor. Any other ForeColor is used as set.
        /// </summary>
        internal Color GetForeColor()
        {
            if (ForeColor == SystemColors.WindowText && GetColorScheme() != null)
                return GetColorScheme().WindowTextColor;
            return base.ForeColor;
        }

        ///<exclude/>
        public override ContextMenuStrip ContextMenuStrip
        {
            get { return contextMenuStrip; }
            // The strip is kept in a private field. In the Free style it goes to the inner TextBox
            // and the base property stays null, so ContextMenuStripChanged is raised here by hand.
            // In the Masked style the base property gets it and raises the event itself.
            // MakeFreeEdit and MakeMaskedEdit move the strip between the two.
            set
            {
                if (contextMenuStrip != value)
                {
                    contextMenuStrip = value;
                    if (TextBox != null)
                    {
                        TextBox.ContextMenuStrip = value;
                        OnContextMenuStripChanged(EventArgs.Empty);
                        return;
                    }
                    base.ContextMenuStrip = value;
                }
            }
        }

        /// <summary>
        /// Specifies the background of the control when it is disabled
        /// </summary>
        [Description("Specifies the background of the control when it is disabled"), Category("Appearance")]
        public Color DisabledBackColor
        {
            // An empty stored color falls back in this order: the Office2007 renderer color, then
            // the scheme's DisabledColor, then SystemColors.Control.
            get
            {
                if (disabledBackColor.IsEmpty)
                {
                    if (VisualStyle == VisualStyle.Office2007)
                        return Office2007ControlRenderer.DisabledBackgroundColor;
                    if (GetColorScheme() != null)
                        return GetColorScheme().DisabledColor;
                    return SystemColors.Control;
                }
                return disabledBackColor;
            }
            set
            {
                // Repaints only while disabled, since this color is not shown otherwise.
                if (disabledBackColor != value)
                {
                    disabledBackColor = value;
                    if (!Enabled)
                        Invalidate();
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDisabledBackColor()
        {
            return !disabledBackColor.IsEmpty;
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDisabledBackColor()
        {
            DisabledBackColor = Color.Empty;
        }

        /// <summary>
        /// Specifies the foreground of the control when it is disabled
        /// </summary>
        [Description("Specifies the foreground of the control when it is disabled"), Category("Appearance")]
        public Color DisabledForeColor
        {
            // An empty stored color falls back in this order: the Office2007 renderer color, then
            // the scheme's GrayTextColor, then SystemColors.GrayText. OnPaint also uses it for the
            // text of an unchecked check box.
            get
            {
                if (disabledForeColor.IsEmpty)
                {
                    if (VisualStyle == VisualStyle.Office2007)
                        return Office2007ControlRenderer.DisabledForegroundColor;
                    if (GetColorScheme() != null)
                        return GetColorScheme().GrayTextColor;
                    return SystemColors.GrayText;
                }
                return disabledForeColor;
            }
            set
            {
                if (disabledForeColor != value)
                {
                    disabledForeColor = value;
                    if (!Enabled)
                        Invalidate();
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDisabledForeColor()
        {
            return !disabledForeColor.IsEmpty;
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDisabledForeColor()
        {
            DisabledForeColor = Color.Empty;
        }

        ///<exclude/>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }
        #endregion

        #region Value handling

        /// <summary>
        /// The value that represents a null date in the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public object NullValue
        {
            get { return nullValue; }
            set
            {
                // Compares object references, so a newly boxed value equal to the old one still
                // counts as a change.
                if (nullValue != value)
                {
                    nullValue = value;
                    UpdateNullValue();
                }
            }
        }

        /// <summary>
        /// Re-applies the marker through BindableValue while the control is empty. Since IsNullDate
        /// is already true, that setter changes no state and raises no event; it only records the
        /// value.
        /// </summary>
        private void UpdateNullValue()
        {
            if (IsNullDate)
                BindableValue = nullValue;
        }

        /// <summary>
        /// Represents a date, or System.DBNull.Value, associated with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false),
        Bindable(BindableSupport.Yes),
        Description("Represents a date, or System.DBNull.Value, associated with the control.")]
        public object BindableValue
        {
            // Returns nullValue, DBNull.Value unless changed, while the control is empty.
            // Otherwise it returns Value, whose getter first commits pending input through
            // EndEdit.
            get
            {
                if (nullDate)
                    return nullValue;
                return Value;
            }
            set
            {
                // null, DBNull.Value and anything comparing equal to NullValue empty the control.
                // A DateTime goes straight to SetValueCore, skipping the MinDate/MaxDate clamp and
                // the auto-check done by Value. Strings and other objects are parsed with
                // DateTime.Parse under the thread culture and go through Value. An empty text also
                // empties the control, and any parse failure is rethrown as an ArgumentException
                // without a message.
                bindableValue = value;
                if (value == null || value == DBNull.Value || ControlHelper.CompareValues(value, nullValue, null, System.Windows.Forms.Application.CurrentCulture) == 0)
                {
                    IsNullDate = true;
                    return;
                }

                // The comparison reads Value, which runs EndEdit first. A date equal to the
                // committed one on a non-empty control does nothing.
                if (value is DateTime)
                {
                    if ((DateTime)value != Value || IsNullDate)
                    {
                        nullDate = false;
                        SetValueCore((DateTime)value);
                    }
                }
                else if (value is string)
                {
                    try
                    {
                        if (((string)value).Length == 0)
                            IsNullDate = true;
                        else
                        {
                            DateTime date = DateTime.Parse((string)value);
                            Value = date;
                        }
                    }
                    catch
                    {
                        throw new ArgumentException();
                    }
                }
                else
                {
                    try
                    {
                        string text = value.ToString();
                        if (text.Length == 0)
                            IsNullDate = true;
                        else
                        {
                            DateTime date = DateTime.Parse(text);
                            Value = date;
                        }
                    }
                    catch
                    {
                        throw new ArgumentException();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the Value property is null.
        /// </summary>
        [Category("Behavior"),
        Description("Indicates whether the Value property is null."),
        DefaultValue(false)]
        public bool IsNullDate
        {
            get { return nullDate; }
            set
            {
                // On a change, this setter rewrites the Free-style TextBox, repaints and raises
                // BindableValueChanged, and in the Masked style also TextChanged. inputDate is
                // left untouched, so clearing the flag shows the last date again. ValueChanged is
                // not raised here.
                if (nullDate != value)
                {
                    nullDate = value;
                    CheckFreeDateText();
                    Invalidate();
                    bindableChecked = false;
                    OnBindableValueChanged(EventArgs.Empty);
                    bindableChecked = true;
                    if (EditStyle == EditStyle.Masked)
                        OnTextChanged(EventArgs.Empty);
                }
            }
        }

        // Writes the current date in the inner textbox.
        private void CheckFreeDateText()
        {
            // Does nothing in the Masked style or when the TextBox is missing or disposed. The
            // text is formatted with CurrentFormat and the application culture, which is also what
            // CollectFreeDateText tries first when parsing it back.
            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Free && textBox != null && !textBox.IsDisposed)
            {
                if (nullDate)
                {
                    textBox.Text = "";
                    return;
                }
                textBox.Text = inputDate.ToString(CurrentFormat, System.Windows.Forms.Application.CurrentCulture);
            }
        }

        /// <summary>
        /// Applies the pending changes made by the user to the value of the control.
        /// </summary>
        public void EndEdit()
        {
            // Masked with validation None: the active portion's typed input is folded into Value,
            // then the portion is reloaded from the committed date. Masked with OnChange or
            // OnLeave: the whole text of all portions is parsed again by CheckAndGetFormValues.
            // Free: the TextBox text is parsed by CollectFreeDateText. Because the Value getter
            // calls this method, reading Value can change the date and raise ValueChanged.
            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Masked)
            {
                if (MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                {
                    if (activePortion != null)
                    {
                        Value = activePortion.GetInputValue(inputDate);
                        // bindableChecked is false only while IsNullDate raises
                        // BindableValueChanged, so a handler reading Value inside that event does
                        // not reset the portion it is in.
                        if (bindableChecked && activePortion != null)
                        {
                            activePortion.SetActive(false);
                            activePortion.SetValue(inputDate);
                            activePortion.SetActive(true);
                        }
                    }
                }
                else
                    CheckAndGetFormValues();
            }
            else
                CollectFreeDateText();
        }

        /// <summary>
        /// The date-time value assigned to the control.
        /// </summary>
        [Description("The date-time value assigned to the control."),
        Bindable(BindableSupport.Yes),
        Category("Behavior")]
        public DateTime Value
        {
            get
            {
                // Commits pending input first. While empty, a DateTime NullValue is returned; with
                // the default DBNull marker the last inputDate is returned instead, so callers
                // have to check IsNullDate.
                EndEdit();
                if (IsNullDate && nullValue is DateTime)
                    return (DateTime)nullValue;
                return inputDate;
            }
            set
            {
                // A date equal to NullValue empties the control and raises ValueChanged only when
                // NullValue is itself a DateTime, because only then does the Value getter change.
                if (ControlHelper.CompareValues(value, nullValue, null, System.Windows.Forms.Application.CurrentCulture) == 0)
                {
                    IsNullDate = true;
                    if (nullValue is DateTime)
                        OnValueChanged(EventArgs.Empty);
                    return;
                }

                // Clamping happens before the change test. For example, 1 Jan 1900 with MinDate 1
                // Jan 2000 is stored as 1 Jan 2000, and no error is raised.
                if (value < MinDate)
                    value = MinDate;
                if (value > MaxDate)
                    value = MaxDate;

                // Nothing happens when the date equals inputDate, unless free text is pending in a
                // non-empty TextBox. An unchecked box is checked again without raising
                // CheckedChanged, except while the Checked setter itself is running.
                if (value != inputDate || pendingFreeText && textBox != null && textBox.Text != "")
                {
                    if (!Checked && !IsNullDate && canAutoCheck)
                        checkedForm = true;
                    // nullDate is cleared directly so the empty state ends without an extra
                    // BindableValueChanged; SetValueCore raises that event once.
                    if (nullDate)
                        nullDate = false;
                    pendingFreeText = false;
                    SetValueCore(value);
                }
            }
        }

        /// <summary>
        /// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                if (!useCompatibleTextRendering.HasValue)
                    return VisualStyleManager.DefaultUseCompatibleTextRendering;
                return useCompatibleTextRendering.Value;
            }
            set
            {
                // Comparing bool? with bool means that the first assignment always counts as a
                // change, even when it equals the inherited default, and it then pins the value.
                // The portions are rebuilt because each CustomPortion receives this flag when it
                // is created.
                if (useCompatibleTextRendering != value)
                {
                    useCompatibleTextRendering = value;
                    if (dropDownCalendar != null)
                        dropDownCalendar.OnUseCompatibleTextRenderingChanged();
                    BuildPortionsArray();
                    Redraw();
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            if (useCompatibleTextRendering.HasValue)
            {
                useCompatibleTextRendering = null;
                if (dropDownCalendar != null)
                    dropDownCalendar.OnUseCompatibleTextRenderingChanged();
                BuildPortionsArray();
                Redraw();
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return useCompatibleTextRendering.HasValue;
        }

        private void SetValueCore(DateTime value)
        {
            // Central write path for non-empty dates. It fires ValueChanged and
            // BindableValueChanged on every call, and in the Masked style also TextChanged,
            // whether or not the date differs. The Free style only rewrites the TextBox. Only the
            // Masked branch calls Redraw, so layout is redone only there.
            inputDate = value;
            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Masked)
            {
                // Reactivates the active portion so it shows the new value.
                CustomPortion portion = activePortion;
                ActivePortion = null;
                ActivePortion = portion;
                Redraw();
                OnTextChanged(EventArgs.Empty);
            }
            else
                CheckFreeDateText();

            Invalidate();
            OnValueChanged(EventArgs.Empty);
            OnBindableValueChanged(EventArgs.Empty);
        }

        // Builds the date from the text of the masked portions and updates the value.
        private void CheckAndGetFormValues()
        {
            // Joins every portion's text, literals included, and parses it against CurrentFormat.
            // A year portion with fewer than four characters that was neither typed into nor is
            // active is replaced by inputDate formatted with a decoded four-character pattern. A
            // typed short year is widened with the current calendar's ToFourDigitYear. The
            // modified flag of every portion is reset.
            string text = "";
            foreach (CustomPortion portion in portions)
            {
                if (portion.PortionType == PortionType.Year)
                {
                    int year = 0;
                    string yearText = portion.GetText(inputDate, nullDate);
                    if (yearText.Length > 0)
                    {
                        // This keeps an untouched short display from being read as a different
                        // date. The substitution happens only when the user did not type into the
                        // portion.
                        if (!portion.IsModified && !portion.IsActive && yearText.Length < 4)
                            yearText = inputDate.ToString(StringDecoder.Decode("ᓢᓢᓢᓢ"), System.Windows.Forms.Application.CurrentCulture);
                        year = int.Parse(yearText);
                    }
                    else
                    {
                        // An empty year portion contributes the digit 0 and skips the widening
                        // step and the SetModified call below.
                        text = text + year;
                        continue;
                    }

                    yearText = portion.GetText(inputDate, nullDate);
                    try
                    {
                        // ToFourDigitYear works on the current culture's calendar. With the usual
                        // Gregorian settings, 7 becomes 2007 and 99 becomes 1999. If the
                        // conversion throws, nothing is appended for this portion.
                        int fourDigitYear = CultureInfo.CurrentCulture.Calendar.ToFourDigitYear(year);
                        year = CultureInfo.CurrentCulture.Calendar.ToDateTime(fourDigitYear, 1, 1, 1, 1, 1, 0).Year;
                        text += year.ToString();
                    }
                    catch
                    {
                    }
                }
                else
                    text += portion.GetText(inputDate, nullDate);

                portion.SetModified(false);
            }

            DateTime parsedDate = inputDate;
            bool failed = false;
            try
            {
                string dateFormat = CurrentFormat;
                // If the span from the first to the last occurrence of the decoded character is
                // exactly two long, every two-character run of it is widened to four, so the
                // pattern matches the widened text built above.
                int firstYearChar = dateFormat.IndexOf(StringDecoder.Decode("ᓢ"));
                if (firstYearChar >= 0)
                {
                    int lastYearChar = dateFormat.LastIndexOf(StringDecoder.Decode("ᓢ"));
                    string yearFormat = dateFormat.Substring(firstYearChar, lastYearChar - firstYearChar + 1);
                    if (yearFormat.Length == 2)
                        dateFormat = dateFormat.Replace(StringDecoder.Decode("ᓢᓢ"), StringDecoder.Decode("ᓢᓢᓢᓢ"));
                }

                DateTime result;
                // An exact parse against the adjusted format is tried first and a general parse
                // second. If both fail or anything throws, the text counts as invalid.
                if (DateTime.TryParseExact(text, dateFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out result))
                    parsedDate = DateTime.ParseExact(text, dateFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                else if (DateTime.TryParse(text, out parsedDate))
                    parsedDate = DateTime.Parse(text, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                else
                    failed = true;
            }
            catch
            {
                failed = true;
            }

            // Invalid text empties the control only when Nullable is set; otherwise inputDate is
            // kept and the repaint shows it again. A changed date goes through Value, with
            // clamping and events. An unchanged date on an empty control only clears the empty
            // state and raises BindableValueChanged.
            if (failed)
            {
                if (!nullDate && Nullable)
                {
                    nullDate = true;
                    OnBindableValueChanged(EventArgs.Empty);
                }
            }
            else if (parsedDate != inputDate)
            {
                Value = parsedDate;
                nullDate = false;
            }
            else if (nullDate)
            {
                nullDate = false;
                OnBindableValueChanged(EventArgs.Empty);
            }
            Invalidate();
        }

        // Parses the text of the inner textbox and updates the value.
        private void CollectFreeDateText()
        {
            // Empty text, or text that neither the exact CurrentFormat nor a general parse with
            // the application culture accepts, is treated as empty. The outcome is offered to
            // Parse handlers, which may change both the date and the empty flag, and the values
            // they leave are the ones applied.
            bool isNull = false;
            DateTime date = inputDate;
            if (textBox != null && !textBox.IsDisposed && editStyle == Janus.Windows.CalendarCombo.EditStyle.Free)
            {
                if (textBox.Text == "")
                    isNull = true;
                else
                {
                    try
                    {
                        try
                        {
                            DateTime result;
                            if (DateTime.TryParseExact(textBox.Text, CurrentFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out result))
                                date = DateTime.ParseExact(textBox.Text, CurrentFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                            else if (DateTime.TryParse(textBox.Text, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out result))
                                date = DateTime.Parse(textBox.Text, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                            else
                            {
                                isNull = true;
                                pendingFreeText = false;
                            }
                        }
                        catch
                        {
                            // If ParseExact throws although TryParseExact succeeded, a general
                            // parse is tried. If that also throws, the outer catch treats the text
                            // as empty.
                            date = DateTime.Parse(textBox.Text, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                        }
                    }
                    catch
                    {
                        isNull = true;
                        pendingFreeText = false;
                    }
                }
            }

            // Parse is raised only when something differs: the empty state, the date, or an empty
            // control whose TextBox still holds text.
            if (isNull != nullDate || date != inputDate || nullDate && textBox.Text.Length > 0)
            {
                ParseEventArgs args = new ParseEventArgs(Text, date, isNull);
                OnParse(args);
                // If the handler chose empty, only the flag changes and inputDate keeps the last
                // date. A new date is applied through Value, with clamping and ValueChanged. The
                // same date on an empty control just clears the flag.
                if (args.IsNullDate)
                {
                    if (!nullDate)
                    {
                        nullDate = true;
                        OnBindableValueChanged(EventArgs.Empty);
                    }
                }
                else if (args.Value != inputDate)
                {
                    Value = args.Value;
                    nullDate = false;
                }
                else if (nullDate)
                {
                    nullDate = false;
                    OnBindableValueChanged(EventArgs.Empty);
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetValue()
        {
            Value = DateTime.Today;
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeValue()
        {
            // Nothing is serialized while empty, or when the date equals today at the time the
            // designer serializes.
            if (IsNullDate)
                return false;
            return !inputDate.Equals(DateTime.Today);
        }

        /// <summary>
        /// The custom date-time format string.
        /// </summary>
        [Category("Behavior"),
        DefaultValue(""),
        Description("The custom date-time format string."),
        Localizable(true)]
        public string CustomFormat
        {
            get { return customFormat; }
            set
            {
                // The comparisons are case-sensitive. After any expansion the portions are
                // rebuilt. The text is stored even when DateFormat is not Custom, where it has no
                // effect until Custom is chosen.
                if (customFormat != value)
                {
                    // Standard format strings are replaced by their patterns.
                    if (string.Compare(value, StringDecoder.Decode("ᓍ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᒭ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.LongDatePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᒰ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + StringDecoder.Decode("ᒕᒉ") + DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᒯ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᓏ"), false) == 0 || string.Compare(value, StringDecoder.Decode("ᓐ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + StringDecoder.Decode("ᒕᒉ") + DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᓝ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
                    if (string.Compare(value, StringDecoder.Decode("ᒽ"), false) == 0)
                        value = DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    customFormat = value;
                    BuildPortionsArray();
                }
            }
        }

        /// <summary>
        /// The format of the date and time displayed in the control.
        /// </summary>
        [Description("The format of the date and time displayed in the control."),
        DefaultValue(Janus.Windows.CalendarCombo.DateFormat.Short),
        Localizable(true),
        Category("Behavior")]
        public DateFormat DateFormat
        {
            get { return format; }
            set
            {
                // Undefined enum values are rejected before any state changes.
                if (!Enum.IsDefined(typeof(DateFormat), value))
                    throw new InvalidEnumArgumentException();

                if (format != value)
                {
                    format = value;
                    // BuildPortionsArray ends with its own Redraw, so the layout done at the next
                    // paint uses the new portions.
                    Redraw();
                    BuildPortionsArray();
                }
            }
        }

        private string CurrentFormat
        {
            // Patterns are read from DateTimeFormatInfo.CurrentInfo on every call, so a change of
            // thread culture is picked up by the next rebuild or parse without a notification.
            get
            {
                switch (format)
                {
                    case Janus.Windows.CalendarCombo.DateFormat.Custom:
                        return customFormat;
                    case Janus.Windows.CalendarCombo.DateFormat.DateTime:
                        // The short date and long time patterns are joined by one decoded
                        // separator character.
                        return DateTimeFormatInfo.CurrentInfo.ShortDatePattern + StringDecoder.Decode("ᒉ") + DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    case Janus.Windows.CalendarCombo.DateFormat.Long:
                        return DateTimeFormatInfo.CurrentInfo.LongDatePattern;
                    case Janus.Windows.CalendarCombo.DateFormat.Short:
                        return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                    case Janus.Windows.CalendarCombo.DateFormat.Time:
                        return DateTimeFormatInfo.CurrentInfo.LongTimePattern;
                    default:
                        return "";
                }
            }
        }
        #endregion

        #region Layout and painting

        /// <summary>
        /// 2 pixels for any visible border and 0 for none. UpdateHeight uses it to size the
        /// control.
        /// </summary>
        private int BorderThickness
        {
            get
            {
                if (ActualBorderStyle == BorderStyle.None)
                    return 0;
                return 2;
            }
        }

        // Calculates the bounds of the buttons, the date portions and the inner textbox.
        private void UpdateLayout(Graphics graphics)
        {
            // Works from the outside in. The client area is inset by borderWidth, and the
            // drop-down button goes against the far edge (the left one under RightToLeft). The
            // spin column goes next to it, and the check box at the near edge. Then either the
            // portions or the TextBox fill the space in between. textLimit tracks the inner edge
            // of the buttons placed so far.
            UpdateBorderWidth();
            Rectangle bounds = ClientRectangle;
            bounds.Inflate(-borderWidth, -borderWidth);
            int textLimit = bounds.Right;

            int buttonWidth = 0;
            // Buttons are one pixel narrower than a vertical scroll bar, 11 pixels wide for
            // Office-type styles, and back to full scroll-bar width when the button is not themed.
            // With a 17-pixel scroll bar that gives 16 themed, 17 unthemed and 11 Office.
            if (showDropDown)
            {
                buttonWidth = SystemInformation.VerticalScrollBarWidth - 1;
                if (isOffice2007Button())
                    buttonWidth = 11;
                else if (!IsFormsThemed(ThemedArea.DropDownButton))
                    buttonWidth++;
            }

            Rectangle buttonBounds;
            if (RightToLeft == RightToLeft.Yes)
            {
                buttonBounds = new Rectangle(bounds.Left, bounds.Top, buttonWidth, bounds.Height);
                if (buttonWidth > 0)
                {
                    // Office-type and fully themed buttons grow one pixel wider. When there is a
                    // border they also grow one pixel at the top and bottom, so they cover the
                    // border line instead of sitting inside it.
                    if (isOffice2007Button() || IsFormsThemed(ThemedArea.DropDownButton) && IsFormsThemed(ThemedArea.Border))
                    {
                        if (borderWidth > 0)
                        {
                            buttonBounds.Inflate(0, 1);
                            buttonBounds.X -= 1;
                        }
                        buttonBounds.Width += 1;
                    }
                    else if (!IsFormsThemed(ThemedArea.Border))
                    {
                        // For unthemed borders, styles other than Sunken and Raised let the button
                        // cover the border line. Sunken and Raised instead start the button one
                        // pixel lower and make it one pixel shorter.
                        if (ActualBorderStyle != BorderStyle.Sunken && ActualBorderStyle != BorderStyle.Raised)
                        {
                            buttonBounds.X -= 1;
                            buttonBounds.Inflate(0, 1);
                        }
                        else
                        {
                            buttonBounds.Y += 1;
                            buttonBounds.Height -= 1;
                        }
                    }
                }
                textLimit = buttonBounds.Right;
            }
            else
            {
                buttonBounds = new Rectangle(bounds.Right - buttonWidth, bounds.Top, buttonWidth, bounds.Height);
                if (buttonWidth > 0)
                {
                    if (isOffice2007Button() || IsFormsThemed(ThemedArea.DropDownButton) && IsFormsThemed(ThemedArea.Border))
                    {
                        if (borderWidth > 0)
                            buttonBounds.Inflate(0, 1);
                        else
                            buttonBounds.X -= 1;
                        buttonBounds.Width += 1;
                    }
                    else if (!IsFormsThemed(ThemedArea.Border) && ActualBorderStyle != BorderStyle.Sunken && ActualBorderStyle != BorderStyle.Raised)
                    {
                        buttonBounds.X += 1;
                        buttonBounds.Inflate(0, 1);
                    }
                }
                textLimit = buttonBounds.Left;
            }
            controlMainButton.Bounds = buttonBounds;

            // spinGap is the vertical gap between the up and down halves. With Office-type buttons
            // next to the drop-down, the spin column is moved away from the drop-down by the same
            // amount, which follows borderWidth.
            int spinGap = 0;
            if (!showUpDown)
                buttonWidth = 0;
            else
            {
                buttonWidth = SystemInformation.VerticalScrollBarWidth - 1;
                if (isOffice2007Button())
                {
                    buttonWidth = 11;
                    if (ShowDropDown)
                    {
                        if (borderWidth < 2 && borderWidth > 0)
                        {
                            spinGap = 2;
                            if (RightToLeft == RightToLeft.Yes)
                                buttonBounds.X += 1;
                            else
                                buttonBounds.X -= 1;
                        }
                        else
                        {
                            spinGap = borderWidth;
                            if (RightToLeft == RightToLeft.Yes)
                                buttonBounds.X += borderWidth;
                            else
                                buttonBounds.X -= borderWidth;
                        }
                    }
                }
                else if (!IsFormsThemed(ThemedArea.DropDownButton))
                    buttonWidth++;
            }

            if (RightToLeft == RightToLeft.Yes)
            {
                // The spin column starts at the drop-down button's inner edge. With ShowDropDown
                // off that button has zero width, so the spins end up against the border.
                buttonBounds = new Rectangle(buttonBounds.Right, bounds.Top, buttonWidth, bounds.Height);
                if (buttonWidth > 0)
                {
                    if (isOffice2007Button() || IsFormsThemed(ThemedArea.DropDownButton) && IsFormsThemed(ThemedArea.Border))
                    {
                        if (borderWidth > 0)
                        {
                            buttonBounds.Inflate(0, 1);
                            buttonBounds.X -= 1;
                        }
                        buttonBounds.Width += 1;
                    }
                    else if (!IsFormsThemed(ThemedArea.Border) && ActualBorderStyle != BorderStyle.Sunken && ActualBorderStyle != BorderStyle.Raised)
                        buttonBounds.Inflate(0, 1);
                }
                textLimit = buttonBounds.Right;
            }
            else
            {
                // The unthemed case nudges the column one pixel outward only when there is no
                // drop-down button, matching the one-pixel shift the drop-down itself gets in the
                // same case.
                buttonBounds = new Rectangle(buttonBounds.Left - buttonWidth, bounds.Top, buttonWidth, bounds.Height);
                if (buttonWidth > 0)
                {
                    if (isOffice2007Button() || IsFormsThemed(ThemedArea.DropDownButton) && IsFormsThemed(ThemedArea.Border))
                    {
                        if (borderWidth > 0)
                            buttonBounds.Inflate(0, 1);
                        else
                            buttonBounds.X -= 1;
                        buttonBounds.Width += 1;
                    }
                    else if (!IsFormsThemed(ThemedArea.Border) && ActualBorderStyle != BorderStyle.Sunken && ActualBorderStyle != BorderStyle.Raised)
                    {
                        if (!showDropDown)
                            buttonBounds.X += 1;
                        buttonBounds.Inflate(0, 1);
                    }
                }
                textLimit = buttonBounds.Left;
            }

            // The up half gets the rounded-down half of the height and the down half the rest
            // below the gap. With a height of 20 and a gap of 2, up covers 0–9 and down starts at
            // 11 with height 20-2-9 = 9; the arrow offset is 9.
            controlUpButton.Bounds = new Rectangle(buttonBounds.Left, buttonBounds.Top, buttonBounds.Width, buttonBounds.Height / 2);
            controlDownButton.Bounds = new Rectangle(buttonBounds.Left, buttonBounds.Top + (buttonBounds.Height + spinGap) / 2, buttonBounds.Width, buttonBounds.Height - spinGap - (buttonBounds.Height - spinGap) / 2);
            controlDownButton.ArrowOffset = (buttonBounds.Height - spinGap) / 2;

            // The check box takes 14 pixels only when ShowCheckBox is on, plus a one-pixel inset
            // from the border. Otherwise controlLabelButton gets a zero-width rectangle and the
            // text starts at the border.
            int checkWidth = 14;
            if (!checkFormat)
                checkWidth = 0;

            if (RightToLeft == RightToLeft.Yes)
            {
                if (checkFormat)
                    controlLabelButton.Bounds = new Rectangle(bounds.Right - checkWidth - 1, bounds.Top, checkWidth, bounds.Height);
                else
                    controlLabelButton.Bounds = new Rectangle(bounds.Right - checkWidth, bounds.Top, checkWidth, bounds.Height);
            }
            else if (checkFormat)
                controlLabelButton.Bounds = new Rectangle(bounds.Left + 1, bounds.Top, checkWidth, bounds.Height);
            else
                controlLabelButton.Bounds = new Rectangle(bounds.Left, bounds.Top, checkWidth, bounds.Height);

            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Masked)
            {
                if (RightToLeft == RightToLeft.No)
                {
                    // Portions follow one another with a one-pixel gap, starting one pixel after
                    // the check box area. Zero-width portions add no gap. Each portion gets the
                    // inner height minus 2 pixels, starting one pixel below the top.
                    int left = controlLabelButton.Bounds.Right + 1;
                    foreach (CustomPortion portion in portions)
                    {
                        portion.LayoutLeftToRight(graphics, Font, left, bounds.Top + 1, bounds.Height - 2, inputDate);
                        if (portion.Bounds.Width > 0)
                            left += portion.Bounds.Width + 1;
                    }
                }
                else
                {
                    // Under RightToLeft the portions are placed from the right edge leftward,
                    // beginning with the last one, so the visual order is mirrored.
                    int right = controlLabelButton.Bounds.Left - 1;
                    for (int i = portions.Length - 1; i >= 0; i--)
                    {
                        CustomPortion portion = portions[i];
                        portion.LayoutRightToLeft(graphics, Font, right, bounds.Top + 1, bounds.Height - 2, inputDate);
                        if (portion.Bounds.Width > 0)
                            right = portion.Bounds.Left - 1;
                    }
                }
            }
            else if (textBox != null)
            {
                // The TextBox spans from the check box to textLimit, minus one pixel on the
                // left-to-right side.
                if (RightToLeft == RightToLeft.No)
                {
                    int left = controlLabelButton.Bounds.Right + 1;
                    textBox.Bounds = new Rectangle(left, bounds.Top, textLimit - left - 1, bounds.Height);
                }
                else
                {
                    int right = controlLabelButton.Bounds.Left - 1;
                    textBox.Bounds = new Rectangle(textLimit, bounds.Top, right - textLimit, bounds.Height);
                }
                // The TextBox is centered vertically, because a single-line TextBox sizes its own
                // height from its font.
                textBox.Top = bounds.Top + (bounds.Height - textBox.Height) / 2;
            }

            // Only in the designer, textBaseline is set to the bottom of the vertically centered
            // text. A 20-pixel display rectangle and 13-pixel text give (20-13)/2+13 = 16.
            if (DesignMode)
            {
                TextDrawer drawer = new TextDrawer(!UseCompatibleTextRendering);
                drawer.SetRightToLeft(RightToLeft);
                drawer.SetAlignment(StringAlignment.Near);
                drawer.SetNoWrap(true);
                int textHeight = (int)drawer.MeasureText(graphics, Text, Font, 0).Height;
                textBaseline = (DisplayRectangle.Height - textHeight) / 2 + textHeight;
                drawer.Dispose();
            }
            Invalidate();
        }

        ///<exclude/>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            if (textBox != null)
                textBox.ForeColor = GetForeColor();
        }

        ///<exclude/>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Redraw();
        }

        ///<exclude/>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Redraw();
        }

        ///<exclude/>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Redraw();
        }

        ///<exclude/>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The TextBox is hidden while the control is disabled. OnPaint draws Text into its
            // bounds, which then shows through with DisabledForeColor.
            if (textBox != null)
                textBox.Visible = Enabled;
        }

        ///<exclude/>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The TextBox is recolored before the base raises BackColorChanged, so handlers see
            // both colors in step.
            if (textBox != null)
                textBox.BackColor = GetBackColor();
            base.OnBackColorChanged(e);
        }

        // Adjusts the height of the control to its font when AutoSize is true.
        private void UpdateHeight()
        {
            // Height is the font line height plus 2, plus twice the border thickness plus 2, plus
            // 2 more when there is no border. A 13-pixel font gives 13+2+4+2 = 21 with a border
            // and 13+2+0+2+2 = 19 without one.
            UpdateBorderWidth();
            if (autoSize && Dock == DockStyle.None)
            {
                int height = (int)Font.GetHeight() + 2;
                height += BorderThickness * 2 + 2;
                if (BorderThickness == 0)
                    height += 2;
                if (Height != height)
                    Height = height;
            }
        }

        /// <summary>
        /// Assigned on every paint. Only a change calls Redraw, which costs one extra layout and
        /// paint, and no more while theme availability stays the same.
        /// </summary>
        private bool ThemesActive
        {
            get { return themesActive; }
            set
            {
                if (themesActive != value)
                {
                    themesActive = value;
                    Redraw();
                }
            }
        }

        internal bool DropDownButtonEnabled
        {
            // Also false whenever the control itself is disabled, whatever the calendar's state.
            get { return Enabled && dropDownEnabled; }
            set
            {
                if (dropDownEnabled != value)
                {
                    dropDownEnabled = value;
                    Invalidate();
                }
            }
        }

        private OfficeButtonRenderer OfficeRenderer
        {
            get
            {
                // The renderer is built for the current VisualStyle and is disposed at the end of
                // each paint, so it never outlives one OnPaint.
                if (officeRenderer == null)
                    officeRenderer = new OfficeButtonRenderer(VisualStyle);
                return officeRenderer;
            }
        }

        /// <summary>
        /// A new pen in the enabled or disabled text color is created for each call and disposed
        /// right away. Callers pass -1 for the up button and 1 for the down and drop-down buttons.
        /// </summary>
        private void DrawArrow(Graphics graphics, Rectangle bounds, int direction)
        {
            Pen pen = null;
            if (Enabled)
                pen = new Pen(GetForeColor());
            else
                pen = new Pen(DisabledForeColor);
            ControlHelper.DrawArrow(graphics, bounds.Width, bounds, direction, pen);
            pen.Dispose();
        }

        private bool ShowBorder
        {
            // Any BorderStyle other than None always shows the border. With BorderStyle None, it
            // shows only in HoverMode None while the control is hot, focused or dropped down; with
            // the other hover modes it never shows through this property.
            get
            {
                if (BorderStyle != BorderStyle.None)
                    return true;
                if (HoverMode == HoverMode.None)
                {
                    if (IsHot || ContainsFocus || DroppedDown)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Layout is deferred to the next OnPaint, while the height is recomputed immediately. A
        /// resulting height change raises OnResize, which calls Redraw again; that second call
        /// finds the height already correct and stops.
        /// </summary>
        internal void Redraw()
        {
            layoutPending = true;
            UpdateHeight();
            Invalidate();
        }

        /// <summary>
        /// Paints the control.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Drawing order is background, text, border, check box, drop-down button, spin
            // buttons, then the hot-tracked button, each painted over the earlier ones. The
            // per-paint resources are released at the end: the flat pen, the buttons style
            // resources and the Office renderer.
            if (layoutPending)
            {
                UpdateLayout(e.Graphics);
                layoutPending = false;
            }
            // Theme availability is refreshed before drawing, so IsFormsThemed below sees the
            // current state.
            ThemesActive = OfficeButtonRenderer.IsThemeAvailable(isOffice2007Button());

            Color textColor = GetForeColor();
            if (Enabled)
            {
                Brush backBrush = new SolidBrush(GetBackColor());
                e.Graphics.FillRectangle(backBrush, ClientRectangle);
                backBrush.Dispose();
                // An unchecked check box greys the date text while the control itself stays
                // enabled.
                if (checkFormat && !checkedForm)
                    textColor = DisabledForeColor;
            }
            else
            {
                Brush disabledBrush = new SolidBrush(DisabledBackColor);
                e.Graphics.FillRectangle(disabledBrush, ClientRectangle);
                disabledBrush.Dispose();
                textColor = DisabledForeColor;
            }

            // Date text.
            TextDrawer drawer = new TextDrawer(!UseCompatibleTextRendering);
            drawer.SetRightToLeft(RightToLeft);
            drawer.SetAlignment(StringAlignment.Near);
            drawer.SetNoWrap(true);
            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Masked)
            {
                foreach (CustomPortion portion in portions)
                {
                    Rectangle portionBounds = portion.Bounds;
                    string portionText = portion.GetText(inputDate, nullDate);
                    // Numeric portions showing a single character are aligned to the far edge of
                    // their box. Wider numeric text and every other portion are centered.
                    switch (portion.PortionType)
                    {
                        case PortionType.Month:
                        case PortionType.Day:
                        case PortionType.Year:
                        case PortionType.Hour12:
                        case PortionType.Hour24:
                        case PortionType.Minute:
                        case PortionType.Second:
                            if (portionText.Length == 1)
                                drawer.SetAlignment(StringAlignment.Far);
                            else
                                drawer.SetAlignment(StringAlignment.Center);
                            break;
                        default:
                            drawer.SetAlignment(StringAlignment.Center);
                            break;
                    }

                    // The active portion is highlighted only while the control has focus and the
                    // check box, if shown, is checked.
                    if (portion.IsActive && ContainsFocus && (!checkFormat || checkedForm))
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, portionBounds);
                        drawer.DrawText(e.Graphics, portionText, portionBounds, Font, SystemColors.HighlightText);
                        continue;
                    }
                    drawer.DrawText(e.Graphics, portionText, portionBounds, Font, textColor);
                }
            }
            else
                drawer.DrawText(e.Graphics, Text, textBox.Bounds, Font, textColor);
            drawer.Dispose();

            // In ribbon mode an idle control draws only the button arrows; backgrounds return when
            // it is hot, focused or dropped down.
            bool drawButtonBackground = true;
            if (actAsRibbonEditControl && !IsHot && !ContainsFocus && !DroppedDown)
                drawButtonBackground = false;

            bool drawn = false;
            bool hot = false;
            bool pressed = false;
            // hot and pressed are set only in HoverMode None. In the other modes the buttons are
            // drawn in their normal state here, and each button's own Hot and Pressed flags still
            // apply.
            if (HoverMode == HoverMode.None)
            {
                hot = IsHot || ContainsFocus;
                pressed = DroppedDown;
            }

            // Border.
            if (ShowBorder)
            {
                // The themed border is tried first: the Office2007 renderer, a plain rectangle for
                // the other Office-type styles, or ThemeDrawer, which may report that it drew
                // nothing. If it did not draw, a flat Office border with the hot or normal pen is
                // tried, and finally the generic border drawer with a temporary ControlStyle that
                // is released right after.
                if (IsFormsThemed(ThemedArea.Border))
                {
                    drawn = true;
                    if (VisualStyle == VisualStyle.Office2007)
                        Office2007ControlRenderer.DrawBorder(e.Graphics, ClientRectangle, false, false, !Enabled, actAsRibbonEditControl);
                    else if (isOffice2007Button())
                    {
                        Pen borderPen;
                        if (Enabled)
                            borderPen = new Pen(OfficeRenderer.BorderColor);
                        else
                            borderPen = new Pen(SystemColors.ControlDark);
                        ControlHelper.DrawRectangle(e.Graphics, borderPen, ClientRectangle);
                        borderPen.Dispose();
                    }
                    else
                        drawn = ThemeDrawer.DrawBorder(e.Graphics, ClientRectangle, Enabled);
                }

                // drawn also carries the result of ThemeDrawer, so a failed theme call falls
                // through to these manual borders.
                if (!drawn)
                {
                    if (ActualBorderStyle == BorderStyle.Flat && isOffice2007Button())
                    {
                        if (hot || pressed)
                            ControlHelper.DrawRectangle(e.Graphics, buttonsStyle.HotBorderPen, ClientRectangle);
                        else
                            ControlHelper.DrawRectangle(e.Graphics, FlatBorderPen, ClientRectangle);
                        drawn = true;
                    }
                    if (!drawn)
                    {
                        ControlStyle borderStyleInfo = new ControlStyle(null);
                        borderStyleInfo.ControlColor = GetBackColor();
                        borderStyleInfo.SetBorderColor(FlatBorderColor);
                        ControlHelper.DrawBorder(e.Graphics, borderStyleInfo, ClientRectangle, ActualBorderStyle);
                        borderStyleInfo.ReleaseResources();
                    }
                }
            }
            drawn = false;

            // Check box.
            if (checkFormat)
            {
                // Same chain for the check box: the Office2007 renderer, the Office-type box, or
                // ThemeDrawer, with DrawCheckBox as the fallback whenever nothing was drawn.
                if (IsFormsThemed(ThemedArea.DropDownButton))
                {
                    if (VisualStyle == VisualStyle.Office2007)
                    {
                        CheckState state = CheckState.Unchecked;
                        if (Checked)
                            state = CheckState.Checked;
                        Rectangle area = controlLabelButton.Bounds;
                        // A 13x13 box centered in the check area. A 14x18 area puts it 0 pixels in
                        // from the left and 2 from the top.
                        Rectangle box = new Rectangle(area.Left + (area.Width - 13) / 2, area.Top + (area.Height - 13) / 2, 13, 13);
                        Office2007ControlRenderer.PaintCheckBox(e.Graphics, box, state, controlLabelButton.Hot, controlLabelButton.Pressed, !Enabled);
                        drawn = true;
                    }
                    else if (isOffice2007Button())
                    {
                        DrawOfficeCheckBox(e.Graphics);
                        drawn = true;
                    }
                    else
                        drawn = ThemeDrawer.DrawCheckBox(e.Graphics, controlLabelButton.Bounds, controlLabelButton.Hot, controlLabelButton.Pressed, checkedForm, Enabled);
                }
                if (!drawn)
                    DrawCheckBox(e.Graphics);
                drawn = false;
            }

            // Button borders are drawn while hot or pressed, or in HoverMode None whenever a
            // BorderStyle is set.
            bool drawButtonBorder = hot || pressed || hoverMode == HoverMode.None && !(BorderStyle == BorderStyle.None);

            // Drop-down button.
            if (showDropDown)
            {
                if (IsFormsThemed(ThemedArea.DropDownButton))
                {
                    if (isOffice2007Button())
                    {
                        if (!DropDownButtonEnabled)
                        {
                            Brush disabledBrush = new SolidBrush(DisabledBackColor);
                            e.Graphics.FillRectangle(disabledBrush, controlMainButton.Bounds);
                            disabledBrush.Dispose();
                        }

                        // The drop-down button looks hot and pressed for as long as the calendar
                        // is open, not only while the mouse is down.
                        bool mainHot = hot || controlMainButton.Hot || DroppedDown;
                        bool mainPressed = pressed || (controlMainButton.Pressed || DroppedDown);
                        if (VisualStyle == VisualStyle.Office2007)
                        {
                            if (Enabled)
                            {
                                if (drawButtonBackground)
                                {
                                    Office2007ControlRenderer.DrawDropDownButton(e.Graphics, controlMainButton.Bounds, mainHot, mainPressed, !DropDownButtonEnabled);
                                    if (drawButtonBorder)
                                        Office2007ControlRenderer.DrawBorder(e.Graphics, Rectangle.Inflate(controlMainButton.Bounds, 1, 1), mainHot, mainPressed, !DropDownButtonEnabled, actAsRibbonEditControl);
                                }
                                else
                                    Office2007ControlRenderer.DrawButtonArrow(e.Graphics, controlMainButton.Bounds, 1, false, false, false);
                            }
                            else
                                Office2007ControlRenderer.DrawButtonArrow(e.Graphics, controlMainButton.Bounds, 1, false, false, true);
                        }
                        else
                        {
                            OfficeRenderer.DrawButton(e.Graphics, controlMainButton.Bounds, controlMainButton.Bounds, mainHot, mainPressed, DropDownButtonEnabled, true, drawButtonBorder, borderWidth > 0);
                            DrawArrow(e.Graphics, controlMainButton.Bounds, 1);
                        }
                        drawn = true;
                    }
                    else
                        drawn = ThemeDrawer.DrawDropDownButton(e.Graphics, controlMainButton.Bounds, hot || controlMainButton.Hot, pressed || controlMainButton.Pressed, DropDownButtonEnabled);
                }
                if (!drawn)
                    controlMainButton.Draw(e.Graphics, buttonsStyle, DropDownButtonEnabled, hot, pressed, isOffice2007Button() && drawButtonBorder, FlatBorderPen, borderWidth > 0, isOffice2007Button());
                drawn = false;
            }

            // Up-down buttons.
            if (showUpDown)
            {
                if (IsFormsThemed(ThemedArea.SpinButtons))
                {
                    if (VisualStyle == VisualStyle.Office2007)
                    {
                        if (Enabled)
                        {
                            if (drawButtonBackground)
                            {
                                Office2007ControlRenderer.DrawEditButtonBackground(e.Graphics, controlUpButton.Bounds, hot || controlUpButton.Hot, controlUpButton.Pressed, !Enabled);
                                if (drawButtonBorder)
                                    Office2007ControlRenderer.DrawBorder(e.Graphics, Rectangle.Inflate(controlUpButton.Bounds, 1, 1), hot || controlUpButton.Hot, controlUpButton.Pressed, !Enabled, actAsRibbonEditControl);
                            }
                        }
                        else
                            Office2007ControlRenderer.DrawEditButtonDisabled(e.Graphics, controlUpButton.Bounds);
                        Office2007ControlRenderer.DrawButtonArrow(e.Graphics, controlUpButton.Bounds, -1, hot || controlUpButton.Hot, controlUpButton.Pressed, !Enabled);
                        drawn = true;
                    }
                    else if (isOffice2007Button())
                    {
                        // Office-type spin halves are drawn with the whole column, from the top of
                        // the up half to the bottom of the down half, as the background area,
                        // along with the half's own bounds as the active area.
                        Rectangle spinBounds = controlUpButton.Bounds;
                        spinBounds.Height = controlDownButton.Bounds.Bottom - controlUpButton.Bounds.Top;
                        OfficeRenderer.DrawButton(e.Graphics, spinBounds, controlUpButton.Bounds, hot || controlUpButton.Hot, controlUpButton.Pressed, Enabled, true, drawButtonBorder, borderWidth > 0);
                        DrawArrow(e.Graphics, controlUpButton.Bounds, -1);
                        drawn = true;
                    }
                    else
                        drawn = ThemeDrawer.DrawSpinUpButton(e.Graphics, controlUpButton.Bounds, hot || controlUpButton.Hot, controlUpButton.Pressed, Enabled);
                }
                if (!drawn)
                    controlUpButton.Draw(e.Graphics, buttonsStyle, Enabled, hot, pressed, isOffice2007Button() && drawButtonBorder, FlatBorderPen, borderWidth > 0, isOffice2007Button());
                drawn = false;

                if (IsFormsThemed(ThemedArea.SpinButtons))
                {
                    if (VisualStyle == VisualStyle.Office2007)
                    {
                        if (Enabled)
                        {
                            if (drawButtonBackground)
                            {
                                Office2007ControlRenderer.DrawEditButtonBackground(e.Graphics, controlDownButton.Bounds, hot || controlDownButton.Hot, controlDownButton.Pressed, !Enabled);
                                if (drawButtonBorder)
                                    Office2007ControlRenderer.DrawBorder(e.Graphics, Rectangle.Inflate(controlDownButton.Bounds, 1, 1), hot || controlDownButton.Hot, controlDownButton.Pressed, !Enabled, actAsRibbonEditControl);
                            }
                        }
                        else
                            Office2007ControlRenderer.DrawEditButtonDisabled(e.Graphics, controlDownButton.Bounds);
                        Office2007ControlRenderer.DrawButtonArrow(e.Graphics, controlDownButton.Bounds, 1, hot || controlDownButton.Hot, controlDownButton.Pressed, !Enabled);
                        drawn = true;
                    }
                    else if (isOffice2007Button())
                    {
                        Rectangle spinBounds = controlUpButton.Bounds;
                        spinBounds.Height = controlDownButton.Bounds.Bottom - controlUpButton.Bounds.Top;
                        OfficeRenderer.DrawButton(e.Graphics, spinBounds, controlDownButton.Bounds, hot || controlDownButton.Hot, controlDownButton.Pressed, Enabled, true, drawButtonBorder, borderWidth > 0);
                        DrawArrow(e.Graphics, controlDownButton.Bounds, 1);
                        drawn = true;
                    }
                    else
                        drawn = ThemeDrawer.DrawSpinDownButton(e.Graphics, controlDownButton.Bounds, hot || controlDownButton.Hot, controlDownButton.Pressed, Enabled);
                }
                if (!drawn)
                    controlDownButton.Draw(e.Graphics, buttonsStyle, Enabled, hot, pressed, isOffice2007Button() && drawButtonBorder, FlatBorderPen, borderWidth > 0, isOffice2007Button());
                drawn = false;
            }

            // Hot tracked button.
            if (VisualStyle != VisualStyle.Office2007)
            {
                // Only outside Office2007, and only without themes or with ThemedAreas None, the
                // button under the mouse is drawn once more on top so its hot look covers the
                // normal one. The check box area is excluded.
                if (!themesActive || ThemedAreas == ThemedArea.None)
                {
                    if (buttonsStyle.UseHotTracking && hotButton != null && hotButton != controlLabelButton)
                        hotButton.Draw(e.Graphics, buttonsStyle, Enabled, hot, pressed, isOffice2007Button() && ShowBorder, FlatBorderPen, borderWidth > 0, isOffice2007Button());
                }
            }

            // These objects are rebuilt lazily on the next paint, so colors changed in between are
            // picked up.
            DisposeFlatBorderPen();
            buttonsStyle.ReleaseResources();
            if (officeRenderer != null)
            {
                officeRenderer.Dispose();
                officeRenderer = null;
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// The box is 11x11, centered in the check area and shifted one pixel right.
        /// </summary>
        private void DrawOfficeCheckBox(Graphics graphics)
        {
            Brush brush = null;
            Pen pen = null;
            Color borderColor = Color.Empty;
            Rectangle area = controlLabelButton.Bounds;
            Rectangle box = new Rectangle(area.Left + (area.Width - 11) / 2 + 1, area.Top + (area.Height - 11) / 2, 11, 11);

            // Disabled boxes get a window fill and a border blended from black and the control
            // color. The gradient branch is used only when OfficeRenderer was already created
            // earlier in the same paint. Otherwise a hot box uses the buttons style hot or pressed
            // color, and an idle box a diagonal gradient from ControlDark to white.
            if (!Enabled)
            {
                if (GetColorScheme() != null)
                {
                    brush = new SolidBrush(GetColorScheme().WindowColor);
                    borderColor = ControlHelper.BlendColors(Color.Black, GetColorScheme().ControlColor, 0.14f);
                }
                else
                {
                    brush = new SolidBrush(SystemColors.Window);
                    borderColor = ControlHelper.BlendColors(Color.Black, SystemColors.Control, 0.14f);
                }
                pen = new Pen(borderColor);
            }
            else if (officeRenderer != null)
            {
                borderColor = SystemColors.Highlight;
                if (controlLabelButton.Hot)
                {
                    if (controlLabelButton.Pressed)
                        brush = new LinearGradientBrush(box, officeRenderer.PressedGradientStart, officeRenderer.PressedGradientEnd, LinearGradientMode.Vertical);
                    else
                        brush = new LinearGradientBrush(box, officeRenderer.HotGradientStart, officeRenderer.HotGradientEnd, LinearGradientMode.Vertical);
                }
                else
                {
                    brush = new LinearGradientBrush(box, officeRenderer.CheckBoxGradientStart, Color.White, LinearGradientMode.ForwardDiagonal);
                    Blend blend = new Blend(3);
                    blend.Positions = new float[] { 0f, 0.3f, 1f };
                    blend.Factors = new float[] { 0.4f, 0.6f, 1f };
                    ((LinearGradientBrush)brush).Blend = blend;
                }
                pen = new Pen(officeRenderer.BorderColor);
            }
            else if (controlLabelButton.Hot)
            {
                if (controlLabelButton.Pressed)
                    brush = new SolidBrush(buttonsStyle.PressedFormatStyle.BackColor);
                else
                    brush = new SolidBrush(buttonsStyle.HotFormatStyle.BackColor);

                if (GetColorScheme() != null)
                    borderColor = GetColorScheme().HighlightColor;
                else
                    borderColor = SystemColors.Highlight;
                pen = new Pen(borderColor);
            }
            else
            {
                if (GetColorScheme() != null)
                    borderColor = GetColorScheme().ControlDarkColor;
                else
                    borderColor = SystemColors.ControlDark;

                brush = new LinearGradientBrush(box, borderColor, Color.White, LinearGradientMode.ForwardDiagonal);
                Blend blend = new Blend(3);
                blend.Positions = new float[] { 0f, 0.3f, 1f };
                blend.Factors = new float[] { 0.6f, 0.8f, 1f };
                ((LinearGradientBrush)brush).Blend = blend;
                pen = new Pen(borderColor);
            }

            graphics.FillRectangle(brush, box);
            brush.Dispose();
            brush = null;
            ControlHelper.DrawRectangle(graphics, pen, box);
            pen.Dispose();

            // On enabled boxes, a light border color (brightness above 0.4) is blended with black
            // before it is reused for the check mark.
            if (Enabled && borderColor.GetBrightness() > 0.4)
                borderColor = ControlHelper.BlendColors(borderColor, Color.Black, 0.75f);

            // The inner rectangle is inset by one pixel before the mark is drawn.
            if (checkedForm)
            {
                Rectangle markBounds = box;
                markBounds.Inflate(-1, -1);
                pen = new Pen(borderColor);
                DrawCheckMark(graphics, markBounds, pen);
                pen.Dispose();
            }
        }

        private bool IsHot
        {
            get { return isHot; }
            set
            {
                if (isHot != value)
                {
                    isHot = value;
                    // The repaint and the ribbon background refresh happen only in HoverMode None
                    // or ribbon mode. In the other hover modes the flag changes silently.
                    if (HoverMode == HoverMode.None || actAsRibbonEditControl)
                    {
                        if (actAsRibbonEditControl && textBox != null)
                            textBox.BackColor = GetBackColor();
                        Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Classic box: ControlHelper.DrawRectangle draws the border and returns the rectangle that
        /// is then filled, and the mark is drawn with the default pen.
        /// </summary>
        private void DrawCheckBox(Graphics graphics)
        {
            if (isOffice2007Button())
            {
                DrawOfficeCheckBox(graphics);
                return;
            }

            Rectangle area = controlLabelButton.Bounds;
            Rectangle box = new Rectangle(area.Left + (area.Width - 11) / 2 + 1, area.Top + (area.Height - 11) / 2, 11, 11);
            Pen pen;
            Brush brush;
            if (Enabled)
            {
                pen = new Pen(FlatBorderColor);
                if (GetColorScheme() != null)
                    brush = new SolidBrush(GetColorScheme().WindowColor);
                else
                    brush = new SolidBrush(SystemColors.Window);
            }
            else
            {
                pen = new Pen(DisabledForeColor);
                brush = new SolidBrush(DisabledBackColor);
            }

            box = ControlHelper.DrawRectangle(graphics, pen, box);
            graphics.FillRectangle(brush, box);

            if (checkedForm)
                DrawCheckMark(graphics, box, null);

            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Without a pen it uses SystemPens.WindowText, or a temporary DisabledForeColor pen that
        /// it disposes afterwards. A shared system pen is never disposed.
        /// </summary>
        private void DrawCheckMark(Graphics graphics, Rectangle bounds, Pen pen)
        {
            Pen createdPen = null;
            if (pen == null)
            {
                pen = SystemPens.WindowText;
                if (!Enabled)
                    pen = createdPen = new Pen(DisabledForeColor);
            }

            bounds.Inflate(-1, -1);
            int y = bounds.Top + 2;
            int x = bounds.Left;
            // One 3-pixel vertical stroke per column of the inset rectangle, stepping down for the
            // first two columns and up afterwards. A 9-pixel rectangle, inset to 7, gives strokes
            // starting at y offsets 2, 3, 4, 3, 2, 1, 0.
            for (int i = 0; i < bounds.Width; i++)
            {
                graphics.DrawLine(pen, x, y, x, y + 2);
                if (i < 2)
                    y++;
                else
                    y--;
                x++;
            }
            if (createdPen != null)
                createdPen.Dispose();
        }
        #endregion

        #region Portions

        // Splits the current format into the portions displayed by the control.
        private void BuildPortionsArray()
        {
            // In the Free style the TextBox is first rewritten with the current format.
            if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Free)
                CheckFreeDateText();

            // The active portion is remembered by its index, because the objects are replaced and
            // only the position can be matched in the new array.
            int activeIndex = -1;
            if (activePortion != null && portions != null)
            {
                for (int i = 0; i < portions.Length; i++)
                {
                    if (activePortion == portions[i])
                    {
                        activeIndex = i;
                        break;
                    }
                }
            }

            ArrayList list = new ArrayList();
            string dateFormat = CurrentFormat;
            string current = "";
            string previous = "";
            int index = 0;
            bool inQuotes = false;
            bool isLiteral = false;

            // Single-pass scan. A particular decoded character toggles a state in which characters
            // are collected as literal text. Runs of the same format character form one editable
            // portion, two other decoded characters each form a portion of their own, and anything
            // else gathers into literal portions. For example, three equal format characters
            // followed by one other character give a three-character editable portion and a
            // one-character literal.
            while (index < dateFormat.Length)
            {
                string character = dateFormat.Substring(index, 1);
                if (character == StringDecoder.Decode("ᒐ"))
                {
                    inQuotes = !inQuotes;
                    // Entering that state flushes the text collected so far. The decoded character
                    // itself is not added to any portion.
                    if (inQuotes && current.Length > 0)
                    {
                        list.Add(new CustomPortion(isLiteral, current, maskedValidation, UseCompatibleTextRendering));
                        current = "";
                    }
                }
                else if (!inQuotes)
                {
                    if (IsFormatCharacter(character))
                    {
                        // Only repeats of the same character extend the current portion; a
                        // different format character starts a new one, and any pending literal
                        // text is flushed first.
                        if (character == previous)
                            current += character;
                        else
                        {
                            if (current.Length > 0)
                                list.Add(new CustomPortion(isLiteral, current, maskedValidation, UseCompatibleTextRendering));
                            current = character;
                        }
                        isLiteral = false;
                    }
                    else if (character == StringDecoder.Decode("ᒘ"))
                    {
                        // Each of these characters becomes a one-character portion flagged as not
                        // literal, and it ends the pending run.
                        if (current.Length > 0)
                            list.Add(new CustomPortion(false, current, maskedValidation, UseCompatibleTextRendering));
                        list.Add(new CustomPortion(false, StringDecoder.Decode("ᒘ"), maskedValidation, UseCompatibleTextRendering));
                        current = "";
                    }
                    else if (character == StringDecoder.Decode("ᒣ"))
                    {
                        if (current.Length > 0)
                            list.Add(new CustomPortion(false, current, maskedValidation, UseCompatibleTextRendering));
                        list.Add(new CustomPortion(false, StringDecoder.Decode("ᒣ"), maskedValidation, UseCompatibleTextRendering));
                        current = "";
                    }
                    else
                    {
                        // Consecutive non-format characters are merged into one literal portion;
                        // the first one after a format run starts a new one.
                        if (isLiteral)
                            current += character;
                        else
                        {
                            if (current.Length > 0)
                                list.Add(new CustomPortion(false, current, maskedValidation, UseCompatibleTextRendering));
                            current = character;
                        }
                        isLiteral = true;
                    }
                }
                else
                {
                    current += character;
                    isLiteral = true;
                }
                previous = character;
                index++;
            }
            // Flushes the trailing run. An empty format yields no portions.
            if (dateFormat.Length > 0 && current.Length > 0)
                list.Add(new CustomPortion(isLiteral, current, maskedValidation, UseCompatibleTextRendering));

            portions = new CustomPortion[list.Count];
            list.CopyTo(portions);

            // If the new array is shorter, the index is out of range and ActivePortion is cleared
            // instead of throwing.
            if (activeIndex != -1)
            {
                try
                {
                    ActivePortion = portions[activeIndex];
                }
                catch
                {
                    ActivePortion = null;
                }
            }
            Redraw();
        }

        /// <summary>
        /// Eight single characters, each compared after decoding, start editable runs in
        /// BuildPortionsArray. Any other character is literal unless it is one of the two
        /// separately handled characters there.
        /// </summary>
        private bool IsFormatCharacter(string character)
        {
            if (character == StringDecoder.Decode("ᒶ"))
                return true;
            if (character == StringDecoder.Decode("ᓢ"))
                return true;
            if (character == StringDecoder.Decode("ᓍ"))
                return true;
            if (character == StringDecoder.Decode("ᓑ"))
                return true;
            if (character == StringDecoder.Decode("ᒱ"))
                return true;
            if (character == StringDecoder.Decode("ᓖ"))
                return true;
            if (character == StringDecoder.Decode("ᓜ"))
                return true;
            if (character == StringDecoder.Decode("ᓝ"))
                return true;
            return false;
        }

        ///<exclude/>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// The minimum allowable date
        /// </summary>
        [Description("The minimum allowable date"),
        Category("Behavior"),
        Editor(typeof(DateTimeEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(DateTimeConverter))]
        public DateTime MinDate
        {
            // The range is stored on the drop-down Calendar. After each change CheckValueLimits
            // pulls the current date back inside it.
            get { return dropDownCalendar.MinDateLimit; }
            set
            {
                dropDownCalendar.MinDateLimit = value;
                CheckValueLimits();
            }
        }

        /// <summary>
        /// The maximum allowable date
        /// </summary>
        [Description("The maximum allowable date"),
        Editor(typeof(DateTimeEditor), typeof(UITypeEditor)),
        Category("Behavior"),
        TypeConverter(typeof(DateTimeConverter))]
        public DateTime MaxDate
        {
            get { return dropDownCalendar.MaxDateLimit; }
            set
            {
                dropDownCalendar.MaxDateLimit = value;
                CheckValueLimits();
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMaxDate()
        {
            // ShouldSerialize and Reset treat the date part of DateTime.MaxValue minus one year
            // (31 Dec 9998) and DateTime.MinValue plus one month (1 Feb 0001) as the defaults.
            MaxDate = DateTime.MaxValue.Date.AddYears(-1);
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaxDate()
        {
            return !MaxDate.Equals(DateTime.MaxValue.Date.AddYears(-1));
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMinDate()
        {
            return !MinDate.Equals(DateTime.MinValue.AddMonths(1));
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMinDate()
        {
            MinDate = DateTime.MinValue.AddMonths(1);
        }

        /// <summary>
        /// A non-empty date outside the range is moved to a limit through Value, which clamps again
        /// and raises ValueChanged. On an empty control inputDate is moved silently, so the date
        /// shown once the control is filled again is inside the range.
        /// </summary>
        private void CheckValueLimits()
        {
            if (inputDate < MinDate)
            {
                if (!IsNullDate)
                {
                    Value = MinDate;
                    return;
                }
                inputDate = MinDate;
                return;
            }
            if (inputDate > MaxDate)
            {
                if (!IsNullDate)
                {
                    Value = MaxDate;
                    return;
                }
                inputDate = MaxDate;
            }
        }

        /// <summary>
        /// Gets or sets the portion of the date that is being edited.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DatePortion ActiveDatePortion
        {
            // Maps the internal portion type to the public DatePortion enum. None is returned when
            // no portion is active.
            get
            {
                if (ActivePortion != null)
                    return ControlHelper.ToDatePortion(ActivePortion.PortionType);
                return DatePortion.None;
            }
            set
            {
                // Pending input is committed with EndEdit before switching, then the first portion
                // of the requested kind becomes active, or none if the format lacks it.
                if (value != ActiveDatePortion)
                {
                    EndEdit();
                    ActivePortion = FindPortion(value);
                }
            }
        }

        private CustomPortion FindPortion(DatePortion datePortion)
        {
            if (datePortion == DatePortion.None)
                return null;

            if (portions != null)
            {
                PortionType type = ControlHelper.ToPortionType(datePortion);
                foreach (CustomPortion portion in portions)
                {
                    if (type == portion.PortionType)
                        return portion;
                    // DatePortion.Hour also matches a 24-hour portion, so both hour kinds can be
                    // reached through the public enum.
                    if (datePortion == DatePortion.Hour && portion.PortionType == PortionType.Hour24)
                        return portion;
                }
            }
            return null;
        }

        private CustomPortion ActivePortion
        {
            get { return activePortion; }
            // When validation is None, deactivating the old portion commits its typed value
            // through Value; the other modes just drop it and leave validation to EndEdit or
            // OnLeave. activePortion is cleared before Value is assigned, so SetValueCore's
            // reactivation step sees no portion and does not call back into this setter.
            set
            {
                if (value != activePortion)
                {
                    if (activePortion != null)
                    {
                        if (maskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                        {
                            DateTime date = activePortion.GetInputValue(inputDate);
                            activePortion.SetActive(false);
                            activePortion = null;
                            Value = date;
                        }
                        else
                        {
                            activePortion.SetActive(false);
                            activePortion = null;
                        }
                    }

                    // Literal portions, and any portion while the check box is unchecked, leave no
                    // portion active.
                    if (value != null && !value.IsEditable || checkFormat && !checkedForm)
                        activePortion = null;
                    else
                        activePortion = value;

                    if (activePortion != null)
                    {
                        // The portion is loaded from the committed date before it is marked
                        // active, so it starts from the current value rather than from earlier
                        // keystrokes.
                        activePortion.SetValue(inputDate);
                        activePortion.SetActive(true);
                    }
                    Redraw();
                }
            }
        }
        #endregion

        #region Keyboard and mouse

        ///<exclude/>
        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow keys and Delete reach OnKeyDown only while the calendar is closed. While it is
            // open, and for all other keys, they go through ProcessDialogKey, which gives the
            // calendar the first chance.
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                case Keys.Delete:
                    return !dropDown;
            }
            return false;
        }

        ///<exclude/>
        protected override bool IsInputChar(char charCode)
        {
            // Letters and digits always count as input, so they reach OnKeyPress instead of being
            // used as mnemonics.
            if (char.IsLetterOrDigit(charCode))
                return true;
            return base.IsInputChar(charCode);
        }

        ///<exclude/>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Skipped when a handler already handled the key, when no portion is active, or when
            // the call is forwarded from the TextBox. Delete empties a Nullable control, and Up
            // and Down step the active portion by inc within MinDate and MaxDate. Left and Right
            // move between editable portions, swapped under RightToLeft, and wrap around at the
            // ends.
            if (!e.Handled && activePortion != null && !internalUse)
            {
                switch (e.KeyCode)
                {
                    case Keys.Delete:
                        if (!ReadOnly && nullable)
                            IsNullDate = true;
                        break;
                    case Keys.Up:
                        if (!readOnly)
                        {
                            if (nullDate)
                            {
                                // On an empty control the first Up or Down restores today's date
                                // instead of stepping.
                                IsNullDate = false;
                                Value = DateTime.Today;
                            }
                            else
                                Value = activePortion.GetNextValue(inputDate, inc, MaxDate);
                        }
                        break;
                    case Keys.Down:
                        if (!ReadOnly)
                        {
                            if (nullDate)
                            {
                                IsNullDate = false;
                                Value = DateTime.Today;
                            }
                            else
                                Value = activePortion.GetPrevValue(inputDate, inc, MinDate);
                        }
                        break;
                    case Keys.Left:
                        if (RightToLeft == RightToLeft.No)
                            ActivatePreviousPortion();
                        else
                            ActivateNextPortion();
                        break;
                    case Keys.Right:
                        if (RightToLeft == RightToLeft.No)
                            ActivateNextPortion();
                        else
                            ActivatePreviousPortion();
                        break;
                }
            }
        }

        ///<exclude/>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // ReadOnly stops all handling. A space toggles the check box when it is shown, and in
            // that case does nothing else. Otherwise a space and the separators , - . / : jump to
            // the next portion. Other characters go to the active portion's ProcessChar, and a
            // completed portion moves the cursor to the next editable one.
            base.OnKeyPress(e);
            if (ReadOnly)
                return;

            if (!e.Handled && !internalUse)
            {
                // A space that a handler has not marked handled toggles the check box; the switch
                // below then returns before any portion sees it.
                if (ShowCheckBox && e.KeyChar.Equals(' '))
                    Checked = !Checked;

                switch (e.KeyChar)
                {
                    case ' ':
                        if (checkFormat)
                            return;
                        ActivateNextPortion();
                        return;
                    case ',':
                    case '-':
                    case '.':
                    case '/':
                    case ':':
                        ActivateNextPortion();
                        return;
                }

                if (activePortion != null)
                {
                    // Typing into an empty control with validation None starts from today's date.
                    // The first character ProcessChar accepts sets inputDate to today and clears
                    // the empty state.
                    if (nullDate && MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                    {
                        if (activePortion.ProcessChar(e.KeyChar, DateTime.Today) && MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                        {
                            if (IsNullDate)
                                inputDate = DateTime.Today;
                            IsNullDate = false;
                            Invalidate();
                        }
                        // At the last editable portion, the portion is not moved; with validation
                        // None it is reset so the typed value is committed.
                        if (!nullDate && activePortion != null && activePortion.IsComplete)
                        {
                            if (activePortion != GetLastPortion())
                            {
                                ActivateNextPortion();
                                return;
                            }
                            if (MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                            {
                                // Setting null and then the same portion commits the typed value
                                // through the ActivePortion setter and reloads the portion from
                                // the new date.
                                ActivePortion = null;
                                ActivePortion = GetLastPortion();
                            }
                        }
                    }
                    else
                    {
                        // Here ProcessChar works against inputDate, and with OnChange or OnLeave
                        // validation the value itself is only updated later, by EndEdit or
                        // OnLeave.
                        if (activePortion != null && activePortion.ProcessChar(e.KeyChar, inputDate))
                            Invalidate();
                        if (activePortion != null && activePortion.IsComplete)
                        {
                            if (activePortion != GetLastPortion())
                            {
                                ActivateNextPortion();
                                return;
                            }
                            if (MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.None)
                            {
                                ActivePortion = null;
                                ActivePortion = GetLastPortion();
                            }
                        }
                    }
                }
            }
        }

        ///<exclude/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Focus goes to the TextBox in the Free style, or to the control otherwise. If the
            // control does not hold focus afterwards, nothing else happens.
            base.OnMouseDown(e);
            if (!internalUse)
            {
                HotButton = null;
                if (textBox != null)
                    ControlHelper.SetFocus(textBox);
                else
                    ControlHelper.SetFocus(this);

                if (!ContainsFocus)
                    return;

                if (e.Button == MouseButtons.Left)
                {
                    // A left click presses the button under the pointer unless the control is
                    // ReadOnly. Otherwise a click inside the border activates the portion under
                    // the pointer, or the next editable one after a literal, with the last
                    // editable portion as the fallback.
                    if (ReadOnly || !PressButtonAt(e.X, e.Y))
                    {
                        Rectangle bounds = ClientRectangle;
                        bounds.Inflate(-borderWidth, -borderWidth);
                        if (bounds.Contains(e.X, e.Y))
                            ActivePortion = GetPortionAt(e.X, e.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Every change calls OnButtonPressed right away. Pressing opens the calendar, toggles the
        /// check box or takes the first spin step; setting it back to null, as mouse-up and focus
        /// loss do, stops the repeat timer.
        /// </summary>
        private ComboButton PressedButton
        {
            get { return pressedButton; }
            set
            {
                if (pressedButton != value)
                {
                    if (pressedButton != null)
                        pressedButton.Pressed = false;
                    pressedButton = value;
                    if (pressedButton != null)
                        pressedButton.Pressed = true;
                    OnButtonPressed();
                }
            }
        }

        /// <summary>
        /// All actions are skipped while the control is disabled, including stopping the timer on
        /// release.
        /// </summary>
        private void OnButtonPressed()
        {
            if (Enabled)
            {
                if (pressedButton == controlMainButton)
                {
                    if (DropDownButtonEnabled)
                        OnDropDownButtonClick();
                }
                else if (pressedButton == controlLabelButton)
                    ToggleChecked();
                else if (pressedButton != null)
                    OnSpinButtonPressed(pressedButton);
                else
                    moveTimer.Enabled = false;
            }
        }

        private void ToggleChecked()
        {
            Checked = !Checked;
        }

        private void OnDropDownButtonClick()
        {
            ShowDropDownCalendar(true);
        }

        /// <summary>
        /// The first step happens at press time, and the timer then repeats it after 300 ms. On an
        /// empty control the first press only restores today's date. Without an active portion
        /// nothing happens and the timer is not started.
        /// </summary>
        private void OnSpinButtonPressed(ComboButton button)
        {
            if (activePortion != null)
            {
                if (nullDate)
                {
                    IsNullDate = false;
                    Value = DateTime.Today;
                }
                else if (button == controlUpButton)
                    Value = activePortion.GetNextValue(inputDate, inc, MaxDate);
                else
                    Value = activePortion.GetPrevValue(inputDate, inc, MinDate);

                moveTimer.Interval = 300;
                moveTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Returns whether a button was hit, so OnMouseDown knows whether to look for a portion
        /// instead.
        /// </summary>
        private bool PressButtonAt(int x, int y)
        {
            ComboButton button = GetButtonAt(x, y);
            PressedButton = button;
            return button != null;
        }

        /// <summary>
        /// Checked in a fixed order, drop-down, up, down, then check box, and the first button
        /// whose bounds contain the point wins.
        /// </summary>
        private ComboButton GetButtonAt(int x, int y)
        {
            if (controlMainButton.Contains(x, y))
                return controlMainButton;
            if (controlUpButton.Contains(x, y))
                return controlUpButton;
            if (controlDownButton.Contains(x, y))
                return controlDownButton;
            if (controlLabelButton.Contains(x, y))
                return controlLabelButton;
            return null;
        }

        ///<exclude/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Releasing anywhere clears PressedButton, which also stops the spin repeat.
            base.OnMouseUp(e);
            if (!internalUse)
                PressedButton = null;
        }

        ///<exclude/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // While dragging, a pressed button shows as pressed only while the pointer is over it.
            // Hot tracking is updated only when no mouse button is held.
            base.OnMouseMove(e);
            if (!internalUse)
            {
                if (pressedButton != null)
                    pressedButton.Pressed = pressedButton.Contains(e.X, e.Y);
                if (e.Button == MouseButtons.None)
                    HotButton = GetButtonAt(e.X, e.Y);
            }
        }

        ///<exclude/>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            IsHot = true;
        }

        ///<exclude/>
        protected override void OnMouseLeave(EventArgs e)
        {
            // IsHot stays true while the pointer is still inside the client rectangle, for example
            // when it has moved onto the inner TextBox, which also raises MouseLeave here.
            base.OnMouseLeave(e);
            HotButton = null;
            if (!ClientRectangle.Contains(PointToClient(Cursor.Position)))
                IsHot = false;
        }

        private ComboButton HotButton
        {
            get { return hotButton; }
            set
            {
                if (hotButton != value)
                {
                    if (hotButton != null)
                        hotButton.Hot = false;
                    hotButton = value;
                    if (hotButton != null)
                        hotButton.Hot = true;
                }
            }
        }

        /// <summary>
        /// Clicking a literal selects the next editable portion after it. A point past every
        /// portion, or after the last editable one, gives the last editable portion.
        /// </summary>
        private CustomPortion GetPortionAt(int x, int y)
        {
            bool found = false;
            foreach (CustomPortion portion in portions)
            {
                if (found && portion.IsEditable)
                    return portion;
                if (portion.Bounds.Contains(x, y))
                {
                    if (portion.IsEditable)
                        return portion;
                    found = true;
                }
            }
            return GetLastPortion();
        }

        /// <summary>
        /// Leaves the active portion unchanged when no portion is editable.
        /// </summary>
        private void ActivateFirstPortion()
        {
            if (portions != null)
            {
                foreach (CustomPortion portion in portions)
                {
                    if (portion.IsEditable)
                    {
                        ActivePortion = portion;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps to the first editable portion when the active one is the last editable one, or
        /// when there is no active portion.
        /// </summary>
        private void ActivateNextPortion()
        {
            if (portions != null)
            {
                bool activeFound = false;
                foreach (CustomPortion portion in portions)
                {
                    if (portion.IsEditable && activeFound)
                    {
                        ActivePortion = portion;
                        return;
                    }
                    if (portion == activePortion)
                        activeFound = true;
                }
            }
            ActivateFirstPortion();
        }

        /// <summary>
        /// Mirror of ActivateNextPortion: it walks backwards and wraps to the last editable
        /// portion.
        /// </summary>
        private void ActivatePreviousPortion()
        {
            if (portions != null)
            {
                bool activeFound = false;
                for (int i = portions.Length - 1; i >= 0; i--)
                {
                    CustomPortion portion = portions[i];
                    if (portion.IsEditable && activeFound)
                    {
                        ActivePortion = portion;
                        return;
                    }
                    if (portion == activePortion)
                        activeFound = true;
                }
            }
            ActivateLastPortion();
        }

        /// <summary>
        /// Leaves the active portion unchanged when no portion is editable.
        /// </summary>
        private void ActivateLastPortion()
        {
            if (portions != null)
            {
                for (int i = portions.Length - 1; i >= 0; i--)
                {
                    CustomPortion portion = portions[i];
                    if (portion.IsEditable)
                    {
                        ActivePortion = portion;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last editable portion without activating it; OnKeyPress and GetPortionAt use
        /// it. It returns null when the format has no editable portion.
        /// </summary>
        private CustomPortion GetLastPortion()
        {
            if (portions != null)
            {
                for (int i = portions.Length - 1; i >= 0; i--)
                {
                    CustomPortion portion = portions[i];
                    if (portion.IsEditable)
                        return portion;
                }
            }
            return null;
        }

        private CustomPortion GetFirstPortion()
        {
            if (portions != null)
            {
                for (int i = 0; i < portions.Length; i++)
                {
                    CustomPortion portion = portions[i];
                    if (portion.IsEditable)
                        return portion;
                }
            }
            return null;
        }

        ///<exclude/>
        protected override void OnGotFocus(EventArgs e)
        {
            // In the Free style focus is passed on to the TextBox. focusingTextBox keeps
            // tb_GotFocus from calling back into this method.
            base.OnGotFocus(e);
            if (textBox != null)
            {
                focusingTextBox = true;
                ControlHelper.SetFocus(textBox);
                focusingTextBox = false;
                if (actAsRibbonEditControl)
                    textBox.BackColor = GetBackColor();
            }
            Invalidate();
        }

        ///<exclude/>
        protected override void OnLostFocus(EventArgs e)
        {
            // Pending input is committed before the base raises LostFocus, so handlers see the
            // committed value. A pressed button is released as well.
            EndEdit();
            base.OnLostFocus(e);
            PressedButton = null;
            // An open calendar is hidden through its popup window and the calendar's OnHide.
            if (dropDown)
            {
                if (dropDownCalendar.PopupWindow != null && dropDownCalendar.PopupWindow.IsShowing)
                    dropDownCalendar.PopupWindow.HidePopup(true);
                dropDownCalendar.OnHide(true);
            }
            if (actAsRibbonEditControl && textBox != null)
                textBox.BackColor = GetBackColor();
            Invalidate();
        }

        ///<exclude/>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Entering the control always starts editing at the first editable portion.
            ActivateFirstPortion();
        }

        ///<exclude/>
        protected override void OnLeave(EventArgs e)
        {
            // Masked with OnLeave validation: the portions are parsed again, then deactivated.
            // Masked otherwise: deactivating commits a validation-None portion. Free: the TextBox
            // text is parsed and rewritten in the current format.
            base.OnLeave(e);
            if (EditStyle == EditStyle.Masked)
            {
                if (MaskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.OnLeave)
                {
                    CheckAndGetFormValues();
                    ActivePortion = null;
                    return;
                }
                ActivePortion = null;
                // These self-assignments commit through the getters, which run EndEdit. The
                // setters then find nothing changed, apart from Value clamping into range.
                BindableValue = BindableValue;
                Value = Value;
                return;
            }
            CollectFreeDateText();
            CheckFreeDateText();
        }
        #endregion

        #region Border and buttons appearance

        /// <summary>
        /// With BorderStyle None and HoverMode None, the border drawn when ShowBorder shows one is
        /// SunkenLight3D for Standard and Flat for the other styles. With another hover mode it
        /// stays None. Any set style becomes Flat for the Office-type styles.
        /// </summary>
        private BorderStyle ActualBorderStyle
        {
            get
            {
                if (borderStyle == BorderStyle.None)
                {
                    if (hoverMode == HoverMode.None)
                    {
                        if (VisualStyle == VisualStyle.Standard)
                            return BorderStyle.SunkenLight3D;
                        return BorderStyle.Flat;
                    }
                    return borderStyle;
                }
                if (isOffice2007Button())
                    return BorderStyle.Flat;
                return BorderStyle;
            }
        }

        /// <summary>
        /// Specifies the effect of the control when the mouse hovers over it
        /// </summary>
        [Description("Specifies the effect of the control when the mouse hovers over it"),
        Category("Appearance"),
        DefaultValue(Janus.Windows.CalendarCombo.HoverMode.None)]
        public HoverMode HoverMode
        {
            get { return hoverMode; }
            set
            {
                if (hoverMode != value)
                {
                    hoverMode = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// The CalendarCombo's border style.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(Janus.Windows.CalendarCombo.BorderStyle.SunkenLight3D),
        Description("The CalendarCombo´s border style.")]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                // Undefined enum values are rejected before the field changes.
                if (!Enum.IsDefined(typeof(BorderStyle), value))
                    throw new InvalidEnumArgumentException();

                if (borderStyle != value)
                {
                    borderStyle = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// borderWidth is 2 for every visible style and 0 only when ActualBorderStyle is None, so
        /// it can change with HoverMode and VisualStyle as well as BorderStyle.
        /// </summary>
        private void UpdateBorderWidth()
        {
            if (ActualBorderStyle == BorderStyle.None)
            {
                borderWidth = 0;
                return;
            }
            borderWidth = 2;
        }

        /// <summary>
        /// Indicates whether the height of the control automatically adjusts when the font assigned to the control is changed.
        /// </summary>
        [DefaultValue(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Description("Indicates whether the height of the control automatically adjusts when the font assigned to the control is changed."),
        Browsable(true)]
        public override bool AutoSize
        {
            // The override keeps its own field instead of the base AutoSize; UpdateHeight reads
            // it.
            get { return autoSize; }
            set
            {
                if (autoSize != value)
                {
                    autoSize = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether the drop-down button is showed.
        /// </summary>
        [DefaultValue(true),
        Description("Indicates wheter the drop-down button is showed."),
        Category("Appearance")]
        public bool ShowDropDown
        {
            get { return showDropDown; }
            set
            {
                if (showDropDown != value)
                {
                    showDropDown = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Indicates whether an up-down control is used to adjust the date-time value.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(false),
        Description("Indicates whether an up-down control is used to adjust the date-time value.")]
        public bool ShowUpDown
        {
            get { return showUpDown; }
            set
            {
                if (showUpDown != value)
                {
                    showUpDown = value;
                    Redraw();
                }
            }
        }

        ///<exclude/>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            Redraw();
        }

        /// <summary>
        /// The color of the border of the headers and the control when its border is Flat.
        /// </summary>
        [Category("Appearance"),
        Description("The color of the border of the headers and the control when it´s border is Flat.")]
        public Color FlatBorderColor
        {
            // An empty stored color falls back to the scheme's ControlDarkColor, or to
            // SystemColors.ControlDark without a scheme.
            get
            {
                if (flatBorderColor.IsEmpty)
                {
                    if (GetColorScheme() != null)
                        return GetColorScheme().ControlDarkColor;
                    return SystemColors.ControlDark;
                }
                return flatBorderColor;
            }
            set
            {
                if (value != flatBorderColor)
                {
                    // Dropping the cached pen makes the next FlatBorderPen access use the new
                    // color.
                    flatBorderColor = value;
                    DisposeFlatBorderPen();
                    Invalidate();
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            FlatBorderColor = Color.Empty;
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !flatBorderColor.IsEmpty;
        }

        /// <summary>
        /// Created on demand and disposed after each paint, so callers outside OnPaint get a fresh
        /// pen that the next paint disposes.
        /// </summary>
        private Pen FlatBorderPen
        {
            get
            {
                if (flatBorderPen == null)
                    flatBorderPen = new Pen(FlatBorderColor);
                return flatBorderPen;
            }
        }

        private void DisposeFlatBorderPen()
        {
            if (flatBorderPen != null)
            {
                flatBorderPen.Dispose();
                flatBorderPen = null;
            }
        }
        #endregion

		#region Themes related members
		
        /// <summary>
        /// Specifies which parts of the CalendarCombo will be drawn using Windows XP Visual Styles.
        /// </summary>
		[Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(FlagsEnumConverter)), 
        Description("Specifies which parts of the CalendarCombo will be drawn using Windows XP Visual Styles."),
        Category("Appearance")]
        public ThemedArea ThemedAreas
        {
            // A color scheme overrides the stored flags: All when the scheme uses themes, None
            // otherwise. The setter still stores its value, which takes effect once no scheme is
            // set.
            get
            {
                if (GetColorScheme() != null)
                {
                    if (GetColorScheme().UseThemes)
                        return ThemedArea.All;
                    return ThemedArea.None;
                }
                return themedAreas;
            }
            set
            {
                if (themedAreas != value)
                {
                    // The drop-down Calendar is told whether its own area is themed, through
                    // IsFormsThemed, which also reflects the scheme.
                    themedAreas = value;
                    dropDownCalendar.PaintWithVisualStyles=IsFormsThemed(ThemedArea.DropDownCalendar);
                    Redraw();
                }
            }
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemedAreas()
        {
            return !(themedAreas == ThemedArea.All);
        }

        ///<exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemedAreas()
        {
            ThemedAreas = ThemedArea.All;
        }

        /// <summary>
        /// Office2007 counts every area as themed regardless of the system themes. Otherwise the
        /// area needs active themes and its flag. With ThemedAreas = Border | SpinButtons, Border
        /// gives true and DropDownButton false.
        /// </summary>
        internal bool IsFormsThemed(ThemedArea area)
        {
            if (VisualStyle == VisualStyle.Office2007)
                return true;
            if (!themesActive)
                return false;
            return (ThemedAreas & area) != 0;
        }
		
		/// <summary>
		/// Indicates whether the Value property has been set with a valid date-time value and the displayed value is able to be updated.
		/// </summary>
		[Description("Indicates whether the Value property has been set with a valid date-time value and the displayed value is able to be updated."),
		DefaultValue(true),
		Category("Behavior"),
		Bindable(BindableSupport.Yes)]
		public bool Checked
		{
			get {return checkedForm;}
			set
			{
                // Checking activates the first editable portion, and unchecking clears it.
                // canAutoCheck is off meanwhile, so the Value setter cannot check the box again.
                // CheckedChanged is raised after the repaint is queued.
                if (checkedForm != value)
                {
                    checkedForm = value;
                    canAutoCheck = false;
                    if (value)
                        ActivateFirstPortion();
                    else
                        ActivePortion = null;
                    canAutoCheck = true;

                    Invalidate();
                    OnCheckedChanged(EventArgs.Empty);
                }
            }
		}

        /// <summary>
        /// Event fired when the Checked property changes
        /// </summary>
        [Description("Event fired when the Checked property changes")]
        public event EventHandler CheckedChanged;
        /// <summary>
        /// Called when the <see cref="CalendarCombo.Checked"/> property changes.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnCheckedChanged(EventArgs e) {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }

		/// <summary>
		/// Indicates whether a check box is displayed to the left of the selected date.
		/// </summary>
		[Category("Appearance"),
		DefaultValue(false),
		Description("Indicates whether a check box is displayed to the left of the selected date.")]
		public bool ShowCheckBox
		{
			get {return checkFormat;}
			set
			{
				// A redraw is needed because the layout reserves space for the check box.
				if (checkFormat != value)
				{
					checkFormat = value;
					Redraw();
				}
			}
		}

		/// <summary>
		/// Indicates whether the CalendarCombo control can accept null values.
		/// </summary>
		[Category("Behavior"),
		DefaultValue(false),
		Description("Indicates whether the CalendarCombo control can accept null values.")]
		public bool Nullable
		{
            get { return nullable; }
			set
			{
                // Mirrored to the drop-down Calendar's NullableCalendar. It governs Delete in
                // OnKeyDown and whether invalid masked text empties the control; BindableValue and
                // Text can empty the control regardless.
                if (value != nullable)
                {
                    nullable = value;
                    dropDownCalendar.NullableCalendar = value;
                }
            }
		}

		/// <summary>
        /// Spcefies the number of columns for the DropDownCalendar
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1),
		Description("Spcefies the number of columns for the DropDownCalendar")]
		public int DropDownColumns
		{
            get { return dropDownColumns; }
			set
			{
				// Zero is accepted, and negative values throw InvalidOperationException. The value
				// is only used when the calendar is next shown.
				if (value < 0)
					throw new InvalidOperationException();

				dropDownColumns = value;
			}
		}

		/// <summary>
		/// Spcefies the number of rows for the DropDownCalendar
		/// </summary>
		[Category("Appearance"),
		DefaultValue(1),
		Description("Spcefies the number of rows for the DropDownCalendar")]
		public int DropDownRows
		{
            get { return dropDownRows; }
			set
			{
				if (value < 0)
					throw new InvalidOperationException();

				dropDownRows = value;
			}
		}

		/// <summary>
		/// Gets or sets the text associated with this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),DefaultValue("")]
		public override string Text
		{
			get
			{
				// The Free style returns the raw TextBox text, even when it does not parse. The
				// Masked style returns inputDate formatted with CurrentFormat, or an empty string
				// while empty.
				if (textBox != null)
					return textBox.Text;
                else if (nullDate)
					return "";
				else	
					return inputDate.ToString(CurrentFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
			}
			set
			{
				// Empty text empties the control. Other text is parsed exactly with CurrentFormat
				// first and generally second, then applied through BindableValue's DateTime
				// branch. Text neither parse accepts throws the FormatException from
				// DateTime.Parse.
				if (value == "")
					IsNullDate = true;
				else
				{
					try
					{
						this.BindableValue = DateTime.ParseExact(value, CurrentFormat, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);	
					}
					catch
					{
						this.BindableValue = DateTime.Parse(value);	
					}
				}
			}
		}

        /// <summary>
        /// Event fired when the BindableValue property changes
        /// </summary>
        [Description("Event fired when the BindableValue property changes")]
        public event EventHandler BindableValueChanged;
        /// <summary>
        /// Called when the <see cref="CalendarCombo.BindableValue"/> property changes.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnBindableValueChanged(EventArgs e) {
            if (BindableValueChanged != null)
                BindableValueChanged(this, e);
        }

        /// <summary>
        /// Event fired when the Text in the control changes and before setting the value
        /// </summary>
        [Description("Event fired when the Text in the control changes and before setting the value")]
        public event ParseEventHandler Parse
        {
            // Stored in the inherited Events list under EventParse rather than in a delegate
            // field.
            add { Events.AddHandler(EventParse, value); }
            remove { Events.RemoveHandler(EventParse, value); }
        }

        /// <summary>
        /// Called when the <see cref="CalendarCombo.Parse"/> event occurs. 
        /// </summary>
        /// <param name="e">The <see cref="ParseEventArgs"/> instance containing the event data.</param>
        protected virtual void OnParse(ParseEventArgs e)
        {
            // The handler may change IsNullDate and Value on the arguments; CollectFreeDateText
            // applies whatever it leaves.
            ParseEventHandler handler = (ParseEventHandler)Events[EventParse];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Event fired when the TodayButton is clicked.
        /// </summary>
        [Description("Event fired when the TodayButton is clicked.")]
        public event EventHandler TodayButtonClick;
        /// <summary>
        /// Called when the today button of the drop-down calendar is clicked.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnTodayButtonClick(EventArgs e) {
            if (TodayButtonClick != null)
                TodayButtonClick(this, e);
        }

        /// <summary>
        /// Event fired when the ReadOnly property has changed.
        /// </summary>
        [Description("Event fired when the ReadOnly property has changed.")]
        public event EventHandler ReadOnlyChanged;
        /// <summary>
        /// Called when the <see cref="CalendarCombo.ReadOnly"/> property changes.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnReadOnlyChanged(EventArgs e) {
            if (ReadOnlyChanged != null)
                ReadOnlyChanged(this, e);
        }

        /// <summary>
        /// Event fired when the NoneButton is clicked.
        /// </summary>
        [Description("Event fired when the NoneButton is clicked.")]
        public event EventHandler NoneButtonClick;
        /// <summary>
        /// Called when the none button of the drop-down calendar is clicked.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnNoneButtonClick(EventArgs e) {
            if (NoneButtonClick != null)
                NoneButtonClick(this, e);
        }

        /// <summary>
        /// Event fired when the Value property changes
        /// </summary>
        [Description("Event fired when the Value property changes")]
        public event EventHandler ValueChanged;
        /// <summary>
        /// Called when the <see cref="CalendarCombo.Value"/> property changes.
        /// </summary>
        /// <param name="e">The EventArgs instance with the argument arguments for the event.</param>
        protected virtual void OnValueChanged(EventArgs e) {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Called when a system color is changed.
        /// </summary>
        /// <param name="e">A System.EventArgs object that contains the event data.</param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            UpdateDropDownSkins();
        }

        private void UpdateDropDownSkins()
        {
            dropDownCalendar.InitColors();
            buttonsStyle.RefreshSkinStyles();
        }

        private void ShowDropDownCalendar(bool show)
        {
            // Does nothing while the control is invisible, so no DroppingDown or DropDown event is
            // raised.
            if (!Visible) return;
		    Rectangle dropDownRec = this.ClientRectangle;
            dropDownRec.Location = this.PointToScreen(dropDownRec.Location);

            // A non-empty control seeds the calendar with its committed Value, and any exception
            // from that assignment is ignored. An empty control seeds it with today and its null
            // flag.
            if (BindableValue != DBNull.Value && ControlHelper.CompareValues(BindableValue, NullValue, null, System.Windows.Forms.Application.CurrentCulture) != 0)
            {
                try
                {
                    dropDownCalendar.NullDateSelected = false;
                    dropDownCalendar.ValueWithoutNullValue = Value;
                }
                catch
                {
                }
            }
            else
            {
                dropDownCalendar.ValueWithoutNullValue = DateTime.Today;
                dropDownCalendar.NullDateSelected = true;
            }

            // The first month shown is the selected date's month, or today's month for an empty
            // control.
            if (!IsNullDate)
                dropDownCalendar.FirstMonth = Value;
            else
                dropDownCalendar.FirstMonth = DateTime.Today;

		    // Raises an event to notify that it is about to be displayed.
		    System.ComponentModel.CancelEventArgs ce = new System.ComponentModel.CancelEventArgs();
		    OnDroppingDown(ce);

		    if (ce.Cancel)
			    return;
			
		    // dropDown is set only after DroppingDown was not canceled, and before DropDown is
		    // raised, so DropDown handlers see DroppedDown as true.
		    dropDown = true;
		    // Raises an event to notify that it is displayed.
			OnDropDown(EventArgs.Empty);
            // The popup is placed against the control's rectangle in screen coordinates and uses
            // the configured grid of months.
            dropDownCalendar.Show(dropDownRec, this, dropDownColumns, dropDownRows);

		    ControlHelper.SetFocus(dropDownCalendar, show);
		}

        /// <summary>
        /// Internal entry points that raise the public TodayButtonClick and NoneButtonClick events.
        /// </summary>
        internal void OnTodayButtonClick()
        {
            OnTodayButtonClick(EventArgs.Empty);
        }

        internal void OnNoneButtonClick()
        {
            OnNoneButtonClick(EventArgs.Empty);
        }

        /// <summary>
        /// Event fired when the drop-down Calendar is shown.
        /// </summary>
        [Description("Event fired when the drop-down Calendar is shown.")]
        public event EventHandler DropDown;

        /// <summary>
        /// Called when the <see cref="CalendarCombo.DropDown"/> event occurs. 
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> object that contain the event data.</param>
        protected virtual void OnDropDown(EventArgs e)
        {
            if (DropDown != null) 
                DropDown(this, e);
        }

        /// <summary>
        /// Event fired when the DropDownCalendar is about to be displayed.
        /// </summary>
        [Description("Event fired when the DropDownCalendar is about to be displayed.")]
        public event CancelEventHandler DroppingDown
        {
            add { Events.AddHandler(EventDroppingDown, value); }
            remove { Events.RemoveHandler(EventDroppingDown, value); }
        }

        /// <summary>
        /// Called when the <see cref="CalendarCombo.DroppingDown"/> event occurs. 
        /// </summary>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        protected virtual void OnDroppingDown(CancelEventArgs e)
        {
            CancelEventHandler handler = (CancelEventHandler)Events[EventDroppingDown];
            if (handler != null)
                handler(this, e);
        }

		#region Implementation of IDropDownListOwner
		/// <summary>
		/// Called when the popup closes; cancel tells HideDropDown whether to apply the calendar's
		/// selection.
		/// </summary>
		void IDropDownListOwner.OnDropListHide(bool cancel)
		{
            HideDropDown(cancel);
		}
		#endregion


        private void HideDropDown(bool cancel)
        {
            // The calendar is always told to hide, buttons are released and CloseUp is raised,
            // even when cancel is true; only applying the selection depends on cancel.
            if (dropDownCalendar != null)
            {
                dropDownCalendar.OnHide(cancel);
            }

            if (DroppedDown)
            {
                dropDown = false;
                if (controlMainButton != null)
                    controlMainButton.Pressed = false;
            }

            PressedButton = null;

            // Without cancel, the calendar's null flag is applied first, then its day combined
            // with the old time of day.
            if (!cancel)
            {
                int hour = 0, minute = 0, second = 0;
                bool wasNullDate = IsNullDate;

                if (IsNullDate != dropDownCalendar.NullDateSelected)
                    IsNullDate = dropDownCalendar.NullDateSelected;

                if (!nullDate)
                {
                    if (!wasNullDate)
                    {
                        hour = inputDate.Hour;
                        minute = inputDate.Minute;
                        second = inputDate.Second;
                    }
                    // Picking 10 June while the control holds 3 May 14:30:15 gives 10 June
                    // 14:30:15. A previously empty control gets 00:00:00. Milliseconds are dropped
                    // in both cases.
                    Value = new DateTime(dropDownCalendar.ValueWithoutNullValue.Year, dropDownCalendar.ValueWithoutNullValue.Month, dropDownCalendar.ValueWithoutNullValue.Day, hour, minute, second);
                }

                if (textBox != null)
                    textBox.SelectAll();
            }

            // CloseUp is raised for both canceled and applied closes.
            OnCloseUp(EventArgs.Empty);

            // Redraws the control.
            Invalidate();
        }

        /// <summary>
        /// Event fired when the drop-down calendar is dismissed and disappears.
        /// </summary>
        [Description("Event fired when the drop-down calendar is dismissed and disappears.")]
        public event EventHandler CloseUp
        {
            add { Events.AddHandler(EventDropDownClosed, value); }
            remove { Events.RemoveHandler(EventDropDownClosed, value); }
        }

        /// <summary>
        /// Called when the <see cref="CalendarCombo.CloseUp"/> event occurs. 
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected virtual void OnCloseUp(EventArgs e)
        {
            EventHandler handler = (EventHandler)Events[EventDropDownClosed];
            if (handler != null)
                handler(this, e);
        }

        #region Design-Time only properties

        /// <summary>
        /// Indicates whether the drop-down calendar is displayed.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(false)]
        public bool DroppedDown
        {
            get { return dropDown; }
            set
            {
                // The drop-down button's pressed look follows the flag. Setting false closes the
                // calendar without applying its selection.
                if (dropDown != value)
                {
                    dropDown = value;
                    if (controlMainButton != null) controlMainButton.Pressed = value;
                    if (value)
                    {
                        ShowDropDownCalendar(true);
                    }
                    else
                        HideDropDown(true);
                }
            }
        }
        #endregion


        #region Key Manipulation
		///<exclude/>
		[UIPermission(SecurityAction.Assert, Window=UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
            // While the calendar is open it gets the first chance at every dialog key, and the
            // keys below are not handled here.
            if (dropDown)
            {
                if (dropDownCalendar.ProcessSpecialKeys(keyData))
                    return true;
                return base.ProcessDialogKey(keyData);
            }

            switch (keyData)
            {
                // Enter commits pending input the same way focus loss would, then still passes the
                // key to the base, so the parent form can process it too.
                case Keys.Return:
			        if (textBox != null && editStyle == Janus.Windows.CalendarCombo.EditStyle.Free)
			        {
				        CollectFreeDateText();
				        CheckFreeDateText();
			        }
			        else if (maskedValidation == Janus.Windows.CalendarCombo.MaskedValidation.OnLeave)
				        CheckAndGetFormValues();
			        else
				        EndEdit();
                    break;

                // F4 and Alt+Down open the calendar unless it is hidden or the control is
                // ReadOnly.
                case Keys.F4:
                case Keys.Alt | Keys.Down:
                    if (ShowDropDown && !ReadOnly)
                    {
                        if (dropDown)
                            HideDropDown(false);
                        else
                            ShowDropDownCalendar(true);
                        return true;
                    }
                    break;

                case Keys.Escape:
                    if (dropDown)
                    {
                        HideDropDown(false);
                        return true;
                    }
                    break;

                case Keys.Control | Keys.V:
                {
                    // A DateTime on the clipboard is preferred, then text parsed with the
                    // application culture; unparsable text is ignored. The key counts as handled
                    // in every case, so it never reaches the base.
                    IDataObject data = Clipboard.GetDataObject();
                    if (data != null)
                    {
                        if (data.GetDataPresent(typeof(DateTime)))
                        {
                            Value = (DateTime)data.GetData(typeof(DateTime));
                            IsNullDate = false;
                            return true;
                        }
                        if (data.GetDataPresent(typeof(string)))
                        {
                            string text = (string)data.GetData(typeof(string));
                            try
                            {
                                Value = DateTime.Parse(text, System.Windows.Forms.Application.CurrentCulture.DateTimeFormat);
                                IsNullDate = false;
                            }
                            catch
                            {
                            }
                        }
                    }
                    return true;
                }

                case Keys.Control | Keys.C:
                {
                    // Both the DateTime and its CurrentFormat text go on the clipboard, so pasting
                    // into another CalendarCombo keeps the full value. Nothing is copied when
                    // BindableValue is DBNull.Value, compared by reference.
                    if (BindableValue != DBNull.Value)
                    {
                        IDataObject data = new DataObject();
                        data.SetData(typeof(DateTime), inputDate);
                        data.SetData(typeof(string), inputDate.ToString(CurrentFormat, System.Windows.Forms.Application.CurrentCulture));
                        Clipboard.SetDataObject(data);
                    }
                    return true;
                }

                case Keys.Control | Keys.X:
                {
                    // Same as copy; the control is then emptied by assigning DBNull.Value to
                    // BindableValue.
                    if (BindableValue != DBNull.Value)
                    {
                        IDataObject data = new DataObject();
                        data.SetData(typeof(DateTime), inputDate);
                        data.SetData(typeof(string), inputDate.ToString(CurrentFormat, System.Windows.Forms.Application.CurrentCulture));
                        Clipboard.SetDataObject(data);
                        // Erases the date.
                        BindableValue = DBNull.Value;
                    }
                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }
        #endregion

        /// <summary>
        /// The drop-down Calendar control associated with this CalendarCombo control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("The drop-down Calendar control associated with this CalendarCombo control."),
        Editor(typeof(DropDownEditor), typeof(UITypeEditor))]
        public Calendar DropDownCalendar
        {
            get { return dropDownCalendar; }
        }

        /// <summary>
        /// The text displayed in the Today button.
        /// </summary>
        [Localizable(true),
        Category("Appearance"),
        Description("The text displayed in the Today button."),
        DefaultValue("Today")]
        public string TodayButtonText
        {
            get { return dropDownCalendar.TodayButtonCaption; }
            set { dropDownCalendar.TodayButtonCaption = value; }
        }

        /// <summary>
        /// The text displayed in the Null button.
        /// </summary>
        [DefaultValue("None"),
        Description("The text displayed in the Null button."),
        Category("Appearance"),
        Localizable(true)]
        public string NullButtonText
        {
            get { return dropDownCalendar.NullButtonCaption; }
            set { dropDownCalendar.NullButtonCaption = value; }
        }
		#endregion
        #region Hide complex properties

        /// <summary>
        /// True for Office2003, VS2005 and Office2007; only Standard uses the classic buttons.
        /// </summary>
        internal bool isOffice2007Button()
        {
            if (VisualStyle == Janus.Windows.CalendarCombo.VisualStyle.Office2003 ||
                VisualStyle == Janus.Windows.CalendarCombo.VisualStyle.VS2005 ||
                VisualStyle ==  Janus.Windows.CalendarCombo.VisualStyle.Office2007 )
                return true;
            return false;
        }
		/// <summary>
		/// Specifies the the appearance for the control.
		/// </summary>
		[Category("Appearance"), Description("Specifies the the appearance for the control."), DefaultValue(VisualStyle.Standard)]
		public VisualStyle VisualStyle
		{
            get
            {
                // A color scheme's style overrides the stored one, and scheme styles other than
                // Standard, VS2005 and Office2007 map to Office2003.
                if (GetColorScheme() != null)
                {
                    if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.Standard)
                        return Janus.Windows.CalendarCombo.VisualStyle.Standard;
                    else if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.VS2005)
                        return Janus.Windows.CalendarCombo.VisualStyle.VS2005;
                    else if (GetColorScheme().VisualStyle == Janus.Windows.Common.VisualStyle.Office2007)
                        return Janus.Windows.CalendarCombo.VisualStyle.Office2007;
                    else
                        return Janus.Windows.CalendarCombo.VisualStyle.Office2003;
                }
                return visualStyle;
            }
            set
            {
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();

                if (value == VisualStyle.Standard)
                    value = Janus.Windows.CalendarCombo.VisualStyle.Standard;

                // The style is pushed to the drop-down Calendar and the buttons style so all parts
                // match.
                if (visualStyle != value)
                {
                    visualStyle = value;
                    dropDownCalendar.VisualStyle = value;
                    buttonsStyle.SetVisualStyle(value);
                    Redraw();
                }
            }
		}


		/// <summary>
		/// Specifies the color scheme used when VisualStyle of the control is Office2007
		/// </summary>
		[DefaultValue(Janus.Windows.CalendarCombo.Office2007ColorScheme.Default)]
                [Localizable(false)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get
			{
                // A color scheme's Office2007 scheme overrides the stored value.
                if (rmColorScheme != null)
                    return ControlHelper.ToCalendarColorScheme(rmColorScheme.Office2007ColorScheme);
				return office2007ColorScheme;
			}
			set
			{
				if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
					throw new InvalidEnumArgumentException();

				// Clearing the cached renderer makes the next Office2007ControlRenderer access
				// build one for the new scheme.
				if (value != office2007ColorScheme)
				{
					office2007ColorScheme = value;
					office2007ControlRenderer = null;
					this.dropDownCalendar.Office2007ColorScheme = value;
					this.Redraw();
				}
			}
		}

        /// <summary>
        /// Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get
            {
                if (GetColorScheme() != null)
                    return GetColorScheme().Office2007CustomColor;
                return office2007CustomColor;
            }
            set
            {
                if (office2007CustomColor != value)
                {
                    office2007CustomColor = value;
                    dropDownCalendar.Office2007CustomColor = value;
                    office2007ControlRenderer = null;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns whether the <see cref="Office2007CustomColor"/> property should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return !office2007CustomColor.IsEmpty;
        }

        /// <summary>
        /// Resets the <see cref="Office2007CustomColor"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            Office2007CustomColor = Color.Empty;
        }

		
        private Janus.Windows.Common.Office2007ControlRenderer office2007ControlRenderer;

	    internal Janus.Windows.Common.Office2007ControlRenderer Office2007ControlRenderer
		{
			get
			{
				// Built lazily from the effective scheme and custom color. Every change to them,
				// and every scheme notification, sets the field to null.
				if(office2007ControlRenderer==null)
                    office2007ControlRenderer = Office2007SchemeInformation.GetControlRenderer(ControlHelper.ToCommonColorScheme(Office2007ColorScheme), Office2007CustomColor);
				return office2007ControlRenderer;
			}
		}

		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
		{
            return !(visualStyle == Janus.Windows.CalendarCombo.VisualStyle.Standard);
		}

		///<exclude/>
 	    [EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisualStyle()
		{
			VisualStyle = Janus.Windows.CalendarCombo.VisualStyle.Standard;
		}
		#endregion

        #region Windows Visual Styles

        /// <summary>
        /// Scheme resolved by ApplyVisualSettings. It stays null when no VisualStyleManager is set,
        /// in which case the getters fall back to this control's own properties.
        /// </summary>
        JanusColorScheme rmColorScheme;

        /// <summary>
        /// Represents the VisualStyleManager that defines the appearance of the control.
        /// </summary>
        [Description("Represents the VisualStyleManager that defines the appearance of the control.")]
        [Category("Appearance"), DefaultValue((string)null)]
        public VisualStyleManager VisualStyleManager
        {
            get { return visualStyleManager; }
            set
            {
                // The ColorSchemeChanged subscription is moved from the old manager to the new one
                // before the settings are applied.
                if (visualStyleManager != value)
                {
                    if (visualStyleManager != null)
                    {
                        visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(vsm_ColorSchemeChanged);
                    }
                        
                    visualStyleManager = value;

                    if (visualStyleManager != null)
                    {
                        visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(vsm_ColorSchemeChanged);
                    }

                    //Update the appearance of the control ans any of its children
                    //if needed based on the new VisualStyleManager settings.
                    ApplyVisualSettings();
                }
            }
        }

        /// <summary>
        /// Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.
        /// </summary>
        [Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
        [Category("Appearance"), DefaultValue((string)null), TypeConverter(typeof(ColorSchemeConverter)), Editor(typeof(ColorSchemeEditor), typeof(UITypeEditor))]
        public string ColorScheme
        {
            get { return colorScheme; }
            set
            {
                if (colorScheme != value)
                {
                    colorScheme = value;
                    ApplyVisualSettings();
                }
            }
        }

        internal JanusColorScheme GetColorScheme()
        {
            return rmColorScheme;
        }
        internal void SetColorScheme(JanusColorScheme scheme)
        {
            rmColorScheme = scheme;
        }

        /// <summary>
        /// The cached renderer is dropped, the scheme is resolved by name and pushed to the
        /// drop-down Calendar and the buttons style, and then the layout is redone.
        /// </summary>
        private void ApplyVisualSettings()
        {
            office2007ControlRenderer=null;  
            //Retrieve the color scheme from the VisualStyleManager
            SetColorScheme(GetScheme());

            if (dropDownCalendar != null)
            {
                dropDownCalendar.ApplySchemeToChildren();
            }

            if(buttonsStyle!= null)
            {
                buttonsStyle.ApplySchemeToChildren(GetColorScheme());
            }

            Redraw();
        }

        /// <summary>
        /// Color scheme used by a style component.
        /// </summary>
        internal JanusColorScheme GetScheme()
        {
            // Looks the scheme up by ColorScheme name in the manager's collection.
            if (visualStyleManager != null)
                return visualStyleManager.ColorSchemes[colorScheme];
            return null;
        }



        void vsm_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            // The renderer cache is cleared on every notification. A null scheme in the arguments
            // is treated as affecting this control too.
            office2007ControlRenderer=null;  
            //The specified color scheme is that of one used by this control.
            if (e.ColorScheme == null || e.ColorScheme == GetScheme())
            {
                ApplyVisualSettings();
            }
        }

        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
             office2007ControlRenderer=null;
            // If we are using the system color as our default colors,
            // a system color change should trigger repainting to reflect change.
            Invalidate();
        }
        #endregion

        #region New Style

        /// <summary>
        /// Indicates the number of years to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [DefaultValue(1)]
        [Category("Behavior"),Description("Indicates the number of years to increase/decrease when the user clicks on the up-down buttons.")]
        public int YearIncrement
        {
            get { return inc.Year; }
            set 
            {
                // Only negative years are rejected. The other increments also have upper bounds:
                // months 11, days 30, hours 12, minutes and seconds 60. The portions read all of
                // them through inc when stepping.
                if (value<0)throw new ArgumentOutOfRangeException();
                inc.Year = value; 
            }
        }

        /// <summary>
        /// Indicates the number of months to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [Category("Behavior"),Description("Indicates the number of months to increase/decrease when the user clicks on the up-down buttons.")]
        [DefaultValue(1)]
        public int MonthIncrement
        {
            get { return inc.Month; }
            set
            {
                if (value < 0 || value > 11) throw new ArgumentOutOfRangeException();
                inc.Month = value;
            }
        }

        /// <summary>
        /// Indicates the number of days to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [Category("Behavior"),Description("Indicates the number of days to increase/decrease when the user clicks on the up-down buttons.")]
        [DefaultValue(1)]
        public int DayIncrement
        {
            get { return inc.Day; }
            set
            {
                if (value < 0 || value > 30) throw new ArgumentOutOfRangeException();
                inc.Day = value; 
            }
        }

        /// <summary>
        /// Indicates the number of hours to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [Category("Behavior"),Description("Indicates the number of hours to increase/decrease when the user clicks on the up-down buttons.")]
        [DefaultValue(1)]
        public int HourIncrement
        {
            get { return inc.Hour; }
            set
            {
                if (value < 0 || value > 12) throw new ArgumentOutOfRangeException();
                inc.Hour = value; 
            }
        }

        /// <summary>
        /// Indicates the number of minutes to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [Category("Behavior"),Description("Indicates the number of minutes to increase/decrease when the user clicks on the up-down buttons.")]
        [DefaultValue(5)]
        public int MinuteIncrement
        {
            get { return inc.Minute; }
            set 
            {
                if (value < 0 || value > 60) throw new ArgumentOutOfRangeException();
                inc.Minute = value; 
            }
        }

        /// <summary>
        /// Indicates the number of seconds to increase/decrease when the user clicks on the up-down buttons.
        /// </summary>
        [Category("Behavior"),Description("Indicates the number of seconds to increase/decrease when the user clicks on the up-down buttons.")]
        [DefaultValue(5)]
        public int SecondIncrement
        {
            get { return inc.Second; }
            set 
            {
                if (value < 0 || value > 60) throw new ArgumentOutOfRangeException();
                inc.Second = value; 
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.MouseWheel"/> event.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel goes through UpdateUpDown: with the calendar open it pages months,
            // otherwise it steps the active portion.
            base.OnMouseWheel(e);
            UpdateUpDown(e.Delta);
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows <see cref="Message"/> to process.</param>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }

        /// <summary>
        /// Increments or decrements the value of the selected portion of the date.
        /// </summary>
        /// <param name="delta">An integer value that specifies if it increments or decrements the value of the selected portion of the date</param>
        void UpdateUpDown(int delta)
        {
            // Only the sign of delta matters, so a multi-notch scroll still moves a single step. A
            // negative delta, wheel toward the user, moves the calendar forward a month or steps
            // the portion down; a positive delta moves back or steps up.
            if (dropDown)
            {
                if (delta < 0)
                    dropDownCalendar.FirstMonth = dropDownCalendar.FirstMonth.AddMonths(1);
                else
                    dropDownCalendar.FirstMonth = dropDownCalendar.FirstMonth.AddMonths(-1);
            }
            else
            {
                // Stepping is ignored while ReadOnly or when no portion is active, as in the Free
                // style.
                if (!ReadOnly && activePortion != null)
                {
                    if (delta < 0)
                        Value = activePortion.GetPrevValue(inputDate, inc, MinDate);
                    else
                        Value = activePortion.GetNextValue(inputDate, inc, MaxDate);
                }
            }
        }
		/// <summary>
		/// Indicates whether the today button is showed.
		/// </summary>
		[DefaultValue(true),Description("Indicates whether the today button is showed."),
		Category("Appearance")]
		public bool ShowTodayButton
		{
			get {return dropDownCalendar.ShowTodayButton;}
			set {dropDownCalendar.ShowTodayButton = value;}
		}

		/// <summary>
		/// Indicates whether the null button is showed.
		/// </summary>
		[DefaultValue(false),Description("Indicates whether the null button is showed."),
		Category("Appearance")]
		public bool ShowNullButton
		{
			get {return dropDownCalendar.ShowNullButton;}
			set {dropDownCalendar.ShowNullButton = value;}
		}

        /// <summary>
        /// Specifies the edition style for the control.
        /// </summary>
        [Description("Specifies the edition style for the control."),
        DefaultValue(EditStyle.Masked),
        Category("Behavior")]
		public EditStyle EditStyle
		{
			get {return editStyle;}
			set
			{
				// Switching the style creates or disposes the inner TextBox.
				if (editStyle != value)
				{
					editStyle = value;
					ChangeEditMode();
				}
			}
		}

        /// <summary>
        /// Indicates when the control should validate the date in the control
        /// </summary>
        [Description("Indicates when the control should validate the date in the control"), 
        Category("Behavior"),
        DefaultValue(Janus.Windows.CalendarCombo.MaskedValidation.OnChange)]
		public MaskedValidation MaskedValidation
		{
			get {return maskedValidation;}
			set
			{
				// The portions are rebuilt because each CustomPortion receives the validation mode
				// when it is created.
				if (maskedValidation != value)
				{
					maskedValidation = value;
					BuildPortionsArray();
				}
			}
		}

        /// <summary>
        /// Gets the CalendarCombo's inner TextBox.
        /// </summary>
        [Browsable(false)] 
        public System.Windows.Forms.TextBox TextBox
        {
            get {return textBox;}
        }

		///<exclude/>
		public override ContextMenu ContextMenu 
		{
			get {return base.ContextMenu;}
			set
			{
				// The menu is copied to the TextBox as well, so it appears over the whole control
				// in the Free style.
				base.ContextMenu = value;
				if (textBox!=null) textBox.ContextMenu = value;
			}
		}

		/// <summary>
		/// Indicates whether the contents of the control can be changed.
		/// </summary>
		[Category("Behavior"),
		DefaultValue(false),
		Description("Indicates whether the contents of the control can be changed.")]
		public bool ReadOnly
		{
			get {return readOnly;}
			set
			{
				// Mirrored to the TextBox, and ReadOnlyChanged is raised on every change.
				if (readOnly != value)
				{
					readOnly = value;
					if (textBox != null) textBox.ReadOnly = value;
					OnReadOnlyChanged(EventArgs.Empty);
				}
			}
		}
		#endregion

        #region Edit Style functions
		// Hides or shows the inner textbox to edit the date as a string
		private void ChangeEditMode()
		{
			if (editStyle == Janus.Windows.CalendarCombo.EditStyle.Masked)
				MakeMaskedEdit();
            else
                MakeFreeEdit();
		}

		// Removes the textbox so the date is edited through the masked portions
		private void MakeMaskedEdit()
		{
			// If the TextBox has focus, the field is cleared and focus is moved to the control
			// before disposing. Focus handlers triggered by that move therefore already see no
			// TextBox.
			if (textBox != null)
			{
				DetachTextBoxEvents();
				if (textBox.ContainsFocus)
				{
					System.Windows.Forms.TextBox txt = textBox;
					textBox = null;
					ControlHelper.SetFocus(this);				
					txt.Dispose();
				}
				else 
                {
					textBox.Dispose();
					textBox = null;
				}
                // The base property takes back the strip that the TextBox held, so the Masked
                // style shows it again.
                base.ContextMenuStrip = contextMenuStrip;

			}
		}

		// Shows the textbox to edit the date as text
		private void MakeFreeEdit()
		{
			// The width starts at 0 until the next layout sizes the box. The box stays hidden in
			// the designer and while the control is disabled.
			if (textBox == null)
			{
				// Creates the inner TextBox.
				textBox = new System.Windows.Forms.TextBox();

                // Assigns the default menu to the TextBox unless the default menu is disabled.
            	if (!allowUserMenu)
					textBox.ContextMenu = null;
				else
					textBox.ContextMenu =DefaultContextMenu;
                textBox.Width = 0;
				textBox.Visible = !this.DesignMode && this.Enabled;
				textBox.BackColor = GetBackColor();
				textBox.ForeColor = GetForeColor();
                textBox.ReadOnly = readOnly;
                textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
                // The base strip is cleared so only the TextBox shows it, just as the
                // ContextMenuStrip setter does in the Free style.
                base.ContextMenuStrip = null;
                textBox.ContextMenuStrip = contextMenuStrip;

				// Sets the initial text.
				CheckFreeDateText();
	
				// Events are attached before the box joins Controls, and Redraw then lays it out
				// within the borders.
				AttachTextBoxEvents();

				// Adds the textbox to the controls collection and updates the layout.
                Controls.Add(textBox);
				Redraw();
			}
		}

		// Attaches to the inner textbox the events controlled by the CalendarCombo control
		private void AttachTextBoxEvents()
		{
			textBox.GotFocus += new EventHandler(tb_GotFocus);		
			textBox.LostFocus += new EventHandler(tb_LostFocus);		
			textBox.KeyDown += new KeyEventHandler(tb_KeyDown);				
			textBox.KeyUp += new KeyEventHandler(tb_KeyUp);		
			textBox.KeyPress += new KeyPressEventHandler(tb_KeyPress);			
			textBox.MouseDown += new MouseEventHandler(tb_MouseDown);		
			textBox.MouseUp += new MouseEventHandler(tb_MouseUp);			
			textBox.MouseMove += new MouseEventHandler(tb_MouseMove);	
			textBox.TextChanged += new EventHandler(tb_TextChanged);
			textBox.Click += new EventHandler(this.OnOwnerTextBoxClick);
			textBox.DoubleClick += new EventHandler(this.OnOwnerTextBoxDoubleClick);
		}

		// Detaches the events from the inner textbox 
		private void DetachTextBoxEvents()
		{
			textBox.GotFocus -= new EventHandler(tb_GotFocus);				
			textBox.LostFocus -= new EventHandler(tb_LostFocus);			
			textBox.KeyDown -= new KeyEventHandler(tb_KeyDown);					
			textBox.KeyUp -= new KeyEventHandler(tb_KeyUp);	
			textBox.KeyPress -= new KeyPressEventHandler(tb_KeyPress);			
			textBox.MouseDown -= new MouseEventHandler(tb_MouseDown);		
			textBox.MouseUp -= new MouseEventHandler(tb_MouseUp);				
			textBox.MouseMove -= new MouseEventHandler(tb_MouseMove);	
			textBox.TextChanged -= new EventHandler(tb_TextChanged);
		}

		// The events of the inner textbox are redirected to the owner control
		private void OnOwnerTextBoxClick(object sender, EventArgs e)
		{
			base.OnClick(e);
		}
		
		// The events of the inner textbox are redirected to the owner control
		private void OnOwnerTextBoxDoubleClick(object sender, EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_TextChanged(object sender, EventArgs e)
		{
			// Raises this control's TextChanged with internalUse set; Text then returns the
			// TextBox text.
			internalUse = true;
			OnTextChanged(e);
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_KeyDown(object sender, KeyEventArgs e)
		{
			// internalUse makes OnKeyDown skip its portion handling, while KeyDown handlers still
			// run. An unhandled key then goes to an open calendar.
			internalUse = true;
			OnKeyDown(e);
            if (!e.Handled && dropDown && dropDownCalendar.ProcessSpecialKeys(e.KeyData))
                e.Handled = true;
			
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_KeyUp(object sender, KeyEventArgs e)
		{
			internalUse = true;
			OnKeyUp(e);
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_KeyPress(object sender, KeyPressEventArgs e)
		{
			internalUse = true;
			OnKeyPress(e);
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_MouseDown(object sender, MouseEventArgs e)
		{
			internalUse = true;
			// The coordinates are rebuilt from the cursor position in this control's client space,
			// because e.X and e.Y are relative to the TextBox.
			Point mpos = Cursor.Position;
			mpos = PointToClient(mpos);
			MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks, mpos.X, mpos.Y, e.Delta);
			OnMouseDown(ee);
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_MouseUp(object sender, MouseEventArgs e)
		{
			internalUse = true;
			Point mpos = Cursor.Position;
			mpos = PointToClient(mpos);
			MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks, mpos.X, mpos.Y, e.Delta);
			OnMouseUp(ee);
			internalUse = false;
		}

		// The events of the inner textbox are redirected to the owner control
		private void tb_MouseMove(object sender, MouseEventArgs e)
		{
			internalUse = true;
			Point mpos = Cursor.Position;
			mpos = PointToClient(mpos);
			MouseEventArgs ee = new MouseEventArgs(e.Button, e.Clicks, mpos.X, mpos.Y, e.Delta);
			OnMouseMove(ee);
			internalUse = false;
		}

		// Selects the entire contents of the inner textbox when it gets the focus.
		private void tb_GotFocus(object sender, EventArgs e)
		{
			// All text is selected on entry. This control's GotFocus is raised only when the focus
			// did not come from OnGotFocus itself.
			textBox.SelectAll();
			if (!focusingTextBox) OnGotFocus(e);
		}

		// Checks the format and the value of the contents of the inner textbox and updates the CalendarCombo control.
		private void tb_LostFocus(object sender, EventArgs e)
		{
			// The text is parsed and reformatted on every TextBox focus loss.
			CollectFreeDateText();
			CheckFreeDateText();

			// LostFocus is raised for the control only when focus left it entirely, not when it
			// moved between its parts.
			if (!this.ContainsFocus) OnLostFocus(e);
		}
        #endregion

        void IButtonsStyleOwner.OnControlStyleChanged()
        {
            // Any change to the buttons style redoes the layout and repaints.
            Redraw();
        }

        Pen IButtonsStyleOwner.FlatBorderPen
        {
            get { return FlatBorderPen; }
        }

        CalendarCombo IButtonsStyleOwner.CalendarCombo
        {
            get { return this; }
        }
    }
}
