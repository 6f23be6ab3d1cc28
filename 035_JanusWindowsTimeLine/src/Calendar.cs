using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Globalization;
using System.Drawing.Design;
using Janus.Windows.TimeLine.Internal;
#pragma warning disable 1591 

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Hidden from the toolbox; the instance is created internally by the owning timeline or by
	/// code that calls the internal constructors.
	/// </summary>
	[ToolboxItem(false)]
	public class Calendar : Control, IFormatStyleOwner, IJanusXmlLayoutsSupport, ISupportVisualStyles, IVisualStyleManagerListener
	{
		/// <summary>
		/// Win32 values: the extended tool-window style added in CreateParams, and the two messages
		/// that WndProc intercepts to keep or drop mouse capture while the calendar is dropped.
		/// </summary>
		private const int WS_EX_TOOLWINDOW = 0x80;
		private const int WM_CAPTURECHANGED = 0x215;
		private const int WM_CANCELMODE = 0x1F;

		private IContainer components;
		internal Timer scrolTimer;
		internal CalendarUpDownBox calendarUpDownControl;
		/// <summary>
		/// Starts as a 0x0 array, so Length is 0 and every grid loop does nothing until
		/// DatesArrangement builds the real grid.
		/// </summary>
		private TimelineCtrl[,] calCtrl = new TimelineCtrl[0, 0];
		/// <summary>
		/// Holds the value returned by DesktopParent.AttachToDesktop in Drop; UnDropInternal passes
		/// it back to DetachFromDesktop and then resets it to zero.
		/// </summary>
		private IntPtr parentWndProc = IntPtr.Zero;
		/// <summary>
		/// Lets WndProc re-take mouse capture only the first time capture is lost while the control
		/// is visible.
		/// </summary>
		private bool firstVisible = true;
		protected TimeLine timeLine;
		internal Font headerFont;
		private Color blendColor = Color.Empty;
		private float defaultBlend;
		private Timer timerBeforeScroll;
		private Appearance headerAppearance = Appearance.Light3D;
		private TimelineCtrl mouseOverControl;
		private TimelineCtrl selectionControl;
		private Brush altBrush;
		private Pen dayHeadersLine;
		private OfficeScheme officeScheme;
		private Font trailingFont;
		private bool weekNumbers;
		private int controlBoxItemHeight;
		private int controlBoxItemWidth;
		private int controlBoxHeight;
		private int controlBoxWidth;
		/// <summary>
		/// Hit rectangles of the two scroll arrows. Index 0 scrolls back by ScrollChange months and
		/// index 1 scrolls forward; both are set in DatesArrangement.
		/// </summary>
		private Rectangle[] scrolRect = new Rectangle[2];
		private VisualStyle visualStyle;
		private OfficeColorScheme officeColorScheme;
		private Color officeCustomColor;
		private bool useThemes;
		private Janus.Windows.Common.VisualStyleManager visualStyleManager;
		private string colorScheme;
		private JanusColorScheme customColorScheme;
		private bool flatStyle = true;
		private BorderStyle borderStyle = Janus.Windows.TimeLine.BorderStyle.Flat;
		private int calWidth;
		private int calHeight;
		private TimelineCtrl templateCtrl;
		private string[] daysOfWeekArray = new string[7];
		private DayOfWeek firstDayOfWeek;
		private DayOfWeekAbbreviation dayOfWeekAbbreviation;
		private Rectangle forcedSize = Rectangle.Empty;
		/// <summary>
		/// Total border thickness in both directions. Half of it is used as the inset on each side
		/// when months are laid out, and UpdateBorderSizes recomputes it from the style.
		/// </summary>
		private Size borderSize = new Size(2, 2);
		/// <summary>
		/// Always the first day of the first displayed month; the CurrentMonth setter and BckgInit
		/// both keep the day at 1.
		/// </summary>
		private DateTime currentMonth;
		/// <summary>
		/// Signed month step chosen by the arrow that was pressed; scrolTimer_Tick applies it again
		/// on each tick while the arrow is held.
		/// </summary>
		private int scrollOffset;
		private int scrollChange = 1;
		private bool boldDatesWithItems = true;
		/// <summary>
		/// Dates bolded because a timeline item starts on them, kept so that UnSyncTimeLines can
		/// remove exactly that bolding.
		/// </summary>
		private ArrayList boldedDateCtrls;
		/// <summary>
		/// Id of the month whose header opened the month picker. Callback subtracts it, so the
		/// chosen month lands in the same grid slot.
		/// </summary>
		private int monthDifference;
		private Font textCtrlFont;
		private DateTime[] boldedDatesArray = new DateTime[0];
		private DateTime[] annualBoldedArray = new DateTime[0];
		private DateTime calendarDate = DateTime.Today;
		private TimeLineFormatStyle selectedStyle;
		private TimeLineFormatStyle trailingStyle;
		private TimeLineFormatStyle daysStyle;
		private TimeLineFormatStyle headerStyle;
		private TimeLineFormatStyle dayHeadersStyle;
		private TimeLineFormatStyle monthStyle;
		private DateRange visibleTimeLineRange;
		private Color todayRectColor;
		private bool todayRect = true;
		/// <summary>
		/// Defaults are 9998-12-31 for maxDate and 0001-02-01 for minDate. The MaxDate and MinDate
		/// setters reject values beyond these same bounds, and ShouldSerialize compares against
		/// them.
		/// </summary>
		private DateTime maxDate = DateTime.MaxValue.Date.AddYears(-1);
		private DateTime minDate = DateTime.MinValue.AddMonths(1);
		private DropDownOwner ownerControl;
		internal bool ignoreValidateClparentMouse = true;
		private Rectangle headerClientArea;
		private ButtonItem buttonToday;
		private ButtonItem buttonNone;
		private ButtonItem hotButton;
		private ButtonItem pressedButton;
		internal bool isDropped;
		private string todayText = "Today";
		private string noneText = "Done";
		/// <summary>
		/// Set by the None button. It stops DrawHeaderCtrl from highlighting calendarDate, and the
		/// CurrentDate setter clears it again.
		/// </summary>
		private bool noneSelected;
		private bool showCloseButton;
		private bool showNoneButton;
		private bool showTodayButton = true;

		/// <summary>
		/// Parameterless form leaves timeLine null, so CompatTimeLine is true and color schemes
		/// come only from customColorScheme. Any exception during setup is swallowed, which can
		/// leave the control partly initialized.
		/// </summary>
		internal Calendar()
		{			
			try
			{
				this.InitializeComponent();
				this.BckgInit();
				SetStyle(ControlStyles.Selectable, true);
				SetStyle(ControlStyles.Opaque, true);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}
			catch
			{}
		}

		/// <summary>
		/// Adds WS_EX_TOOLWINDOW to the window's extended style, so the popup window is created as
		/// a tool window rather than a normal top-level window.
		/// </summary>
		protected override CreateParams CreateParams {
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TOOLWINDOW;
				return cp;
			}
		}

        #region IJanusLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Restores every property, using as the default the same value that Serialize treats as
        /// "not worth writing". Format styles are filled in place inside the existing style
        /// objects. Several values are written straight to fields (todayRectColor,
        /// boldDatesWithItems, borderStyle, dayOfWeekAbbreviation, defaultBlend, scrollChange,
        /// todayRect, weekNumbers), which skips their setters' re-layout, syncing and repaint.
        /// MaxDate is applied before MinDate, and each setter validates against the current value
        /// of the other limit.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.AnnuallyBoldedDates = (DateTime[]) JanusLayoutReader.GetPropertyValue(info, "AnnuallyBoldedDates", typeof(DateTime[]), new DateTime[]{});
            this.BackColor = (System.Drawing.Color) JanusLayoutReader.GetPropertyValue(info, "BackColor", typeof(System.Drawing.Color), SystemColors.Window);
            this.BackgroundImage = (Image) JanusLayoutReader.GetPropertyValue(info, "BackgroundImage", typeof(Image), null);
            this.BlendColor = (System.Drawing.Color) JanusLayoutReader.GetPropertyValue(info, "BlendColor", typeof(System.Drawing.Color), System.Drawing.Color.Empty);
            this.BoldedDates = (DateTime[]) JanusLayoutReader.GetPropertyValue(info, "BoldedDates", typeof(DateTime[]), new DateTime[]{});
            info.DeserializeObject("DayHeadersFormatStyle", dayHeadersStyle);
            info.DeserializeObject("DaysFormatStyle", daysStyle);
            this.ForeColor = (System.Drawing.Color) JanusLayoutReader.GetPropertyValue(info, "ForeColor", typeof(System.Drawing.Color), SystemColors.ControlText);
            this.HeaderFont = (Font) JanusLayoutReader.GetPropertyValue(info, "HeaderFont", typeof(Font), null);
            info.DeserializeObject("HeaderFormatStyle", headerStyle);
            this.MaxDate = (DateTime) JanusLayoutReader.GetPropertyValue(info, "MaxDate", typeof(DateTime), DateTime.MaxValue.Date.AddYears(-1));
            this.MinDate = (DateTime) JanusLayoutReader.GetPropertyValue(info, "MinDate", typeof(DateTime), (DateTime.MinValue.AddMonths(1)));
            info.DeserializeObject("MonthBackgroundFormatStyle", monthStyle);
            info.DeserializeObject("SelectedFormatStyle", selectedStyle);
            this.todayRectColor = (System.Drawing.Color) JanusLayoutReader.GetPropertyValue(info, "TodayRectColor", typeof(System.Drawing.Color), System.Drawing.Color.Empty);
            info.DeserializeObject("TrailingFormatStyle", trailingStyle);
            this.boldDatesWithItems = (bool) JanusLayoutReader.GetPropertyValue(info, "BoldDatesWithItems", typeof(bool), true);
            this.borderStyle = (BorderStyle) JanusLayoutReader.GetPropertyValue(info, "BorderStyle", typeof(BorderStyle), Janus.Windows.TimeLine.BorderStyle.Flat);
            this.dayOfWeekAbbreviation = (DayOfWeekAbbreviation) JanusLayoutReader.GetPropertyValue(info, "DayOfWeekAbbreviation", typeof(DayOfWeekAbbreviation), Janus.Windows.TimeLine.DayOfWeekAbbreviation.UseFirstLetter);
            this.defaultBlend = (float) JanusLayoutReader.GetPropertyValue(info, "DefaultBlend", typeof(float), 0f);
            this.Font = (Font) JanusLayoutReader.GetPropertyValue(info, "Font", typeof(Font), this.Font);
            this.scrollChange = (int) JanusLayoutReader.GetPropertyValue(info, "ScrollChange", typeof(int), 1);
            this.todayRect = (bool) JanusLayoutReader.GetPropertyValue(info, "TodayRect", typeof(bool), true);
            this.weekNumbers = (bool) JanusLayoutReader.GetPropertyValue(info, "WeekNumbers", typeof(bool), false);
        }

        /// <summary>
        /// Writes only values that differ from their defaults, using the ShouldSerialize methods
        /// where they exist and direct comparisons otherwise, so a reader falling back to
        /// Deserialize's defaults rebuilds the same state.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if(this.ShouldSerializeAnnuallyBoldedDates())
                info.AddValue("AnnuallyBoldedDates", this.AnnuallyBoldedDates);
            if(this.ShouldSerializeBackColor())
                info.AddValue("BackColor", this.BackColor);
            if(this.ShouldSerializeBlendColor())
                info.AddValue("BlendColor", this.blendColor);
            if(this.ShouldSerializeBoldedDates())
                info.AddValue("BoldedDates", this.BoldedDates);
            if(this.ShouldSerializeDayHeadersFormatStyle())
                info.AddValue("DayHeadersFormatStyle", this.dayHeadersStyle);
            if(this.ShouldSerializeDaysFormatStyle())
                info.AddValue("DaysFormatStyle", this.daysStyle);
            if(this.ShouldSerializeForeColor())
                info.AddValue("ForeColor", this.ForeColor);
            if(this.ShouldSerializeHeaderFont())
                info.AddValue("HeaderFont", this.headerFont);
            if(this.ShouldSerializeHeaderFormatStyle())
                info.AddValue("HeaderFormatStyle", this.headerStyle);
            if(this.ShouldSerializeMaxDate())
                info.AddValue("MaxDate", this.maxDate);
            if(this.ShouldSerializeMinDate())
                info.AddValue("MinDate", this.minDate);
            if(this.ShouldSerializeMonthBackgroundStyle())
                info.AddValue("MonthBackgroundFormatStyle", this.monthStyle);
            if(this.ShouldSerializeSelectedFormatStyle())
                info.AddValue("SelectedFormatStyle", this.selectedStyle);
            if(this.ShouldSerializeTodayRectColor())
                info.AddValue("TodayRectColor", this.todayRectColor);
            if(this.ShouldSerializeTrailingFormatStyle())
                info.AddValue("TrailingFormatStyle", this.trailingStyle);
            if(this.BackgroundImage != null)
                info.AddValue("BackgroundImage", this.BackgroundImage);
            if(!this.BoldDatesWithItems)
                info.AddValue("BoldDatesWithItems", this.boldDatesWithItems);
            if(this.borderStyle != Janus.Windows.TimeLine.BorderStyle.Flat)
                info.AddValue("BorderStyle", this.borderStyle);
            if(this.DayOfWeekAbbreviation != Janus.Windows.TimeLine.DayOfWeekAbbreviation.UseFirstLetter)
                info.AddValue("DayOfWeekAbbreviation", this.DayOfWeekAbbreviation);
            if(this.defaultBlend != 0f)
                info.AddValue("DefaultBlend", this.defaultBlend);
            if(this.Font != Control.DefaultFont)
                info.AddValue("Font", this.Font);
            if(this.ScrollChange != 1)
                info.AddValue("ScrollChange", this.ScrollChange);
            if(!this.TodayRect)
                info.AddValue("TodayRect", this.TodayRect);
            if(this.WeekNumbers)
                info.AddValue("WeekNumbers", this.WeekNumbers);
        }

        #endregion       
		
		#region ISupportVisualStyles Members

		/// <summary>
		/// Forwards to the public ColorScheme property, so a change made through the interface also
		/// runs ColorSchemeChanged.
		/// </summary>
		string ISupportVisualStyles.ColorScheme {
			get
			{
				return ColorScheme;
			}
			set
			{
				ColorScheme = value;
			}
		}

		/// <summary>
		/// Forwards to the public property, so subscription to the manager's ColorSchemeChanged
		/// event is moved correctly.
		/// </summary>
		Janus.Windows.Common.VisualStyleManager ISupportVisualStyles.VisualStyleManager {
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

		/// <summary>
		/// timeLine is assigned before BckgInit because BckgInit reads CompatTimeLine when it
		/// creates the CalendarUpDownBox, and CompatTimeLine depends on timeLine. The format styles
		/// created there also take this control as owner and reach the timeline through
		/// IFormatStyleOwner.
		/// </summary>
		internal Calendar(TimeLine timeLine)
		{
			try
			{
                this.timeLine = timeLine;
				this.InitializeComponent();
				this.BckgInit();
				SetStyle(ControlStyles.Selectable, true);
				SetStyle(ControlStyles.Opaque, true);
				SetStyle(ControlStyles.ResizeRedraw, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Undoes the registration made by AddListener in BckgInit and unhooks the manager event,
		/// so neither the static listener list nor the manager keeps calling into a disposed
		/// control. These steps run whether disposing is true or false.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			Janus.Windows.Common.VisualStyleManager.RemoveListener(this);
			if (visualStyleManager != null)
			{
				visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(TimelineVisualStyleManager_ColorSchemeChanged);
				visualStyleManager = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Gives format styles access to the owning timeline; this is null when the parameterless
		/// constructor was used.
		/// </summary>
		TimeLine IFormatStyleOwner.TimeLine
		{
			get
			{
				return timeLine;
			}
		}

		/// <summary>
		/// Sets the base colors that ShouldSerializeBackColor and ShouldSerializeForeColor treat as
		/// defaults (Window and ControlText).
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			this.BackColor = SystemColors.Window;
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Text = "Calendar";
		}

		/// <summary>
		/// The first tick comes after SystemInformation.DoubleClickTime (set in OnMouseDown). After
		/// that the interval drops to 200 ms, so holding an arrow keeps scrolling at a steady rate
		/// until OnMouseUp disables the timer.
		/// </summary>
		private void scrolTimer_Tick(object sender, EventArgs e)
		{
			CurrentMonth = currentMonth.AddMonths(scrollOffset);
			scrolTimer.Interval = 200;
		}

		/// <summary>
		/// Initializes all the elements of the Calendar.
		/// </summary>
		private void  BckgInit()
		{
			// The order matters: daysOfWeekArray is filled here before PropertyChanged measures
			// the day names, and templateCtrl exists before DatesArrangement or HitTestDay read
			// its size.
			scrolTimer = new Timer();
			scrolTimer.Interval = 200;
			scrolTimer.Tick += new EventHandler(this.scrolTimer_Tick);
			this.buttonToday = new ButtonItem(this, 0);
			this.buttonNone = new ButtonItem(this, 0);
			this.templateCtrl = new TimelineCtrl();
			UpdateDaysOfWeekArray();
			this.currentMonth = new DateTime(System.DateTime.Today.Year, System.DateTime.Today.Month, 1);
			// The bold copy of the font is what PropertyChanged measures with a sample digit to
			// size the day columns and rows.
			if(this.textCtrlFont == null)
			{
				this.textCtrlFont = new Font(base.Font, FontStyle.Bold);
			}
			this.todayRectColor = Color.Empty;

			// Each predefined style is built with this control as owner.
			// SetWindowsThemedVisualStyle later re-colors header, selected and trailing from the
			// active scheme.
			headerStyle = new TimeLineFormatStyle(this, PredefinedStyle.Header);
			daysStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
			selectedStyle = new TimeLineFormatStyle(this, PredefinedStyle.Selected);
			monthStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);
			trailingStyle = new TimeLineFormatStyle(this, PredefinedStyle.Trailing);
			dayHeadersStyle = new TimeLineFormatStyle(this, PredefinedStyle.None);

			this.UseThemes = true;
			// The month picker starts hidden with zero size; OnMouseDown positions it over a
			// clicked month header, colors it and drops it.
			this.calendarUpDownControl = new CalendarUpDownBox(!this.CompatTimeLine);
			this.calendarUpDownControl.calendarOwner = this;
			this.calendarUpDownControl.Visible = false;
			this.calendarUpDownControl.Location = new Point(7, 34);
			this.calendarUpDownControl.TabIndex = 0;
			this.calendarUpDownControl.Size = new Size(0,0);
			this.TabStop = false;

			// After registering, default-settings changes reach OnDefaultSettingsChanged, which
			// reruns ColorSchemeChanged. Dispose removes the registration.
			Janus.Windows.Common.VisualStyleManager.AddListener(this);
		}

		/// <summary>
		/// When unset, the getter falls back to the parent's font, or to Control.DefaultFont
		/// without a parent. It reads the parent under an asserted UI permission that is always
		/// reverted in the finally block.
		/// </summary>
		[ Description("The font of the text displayed in the header by the Calendar.") ]
		public Font HeaderFont
		{
			get
			{
				if (headerFont == null)
				{
					UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
					permission.Assert();
					try
					{
						if (Parent != null)
							return Parent.Font;
						return Control.DefaultFont;
					}
					finally
					{
						CodeAccessPermission.RevertAssert();
					}
				}
				else
					return headerFont;
			}
			set
			{
				// Any real change reruns the full layout chain: measure, size, rebuild the grid,
				// reassign months with bolding, then repaint. Setting null returns to the
				// inherited font.
				if (headerFont != value)
				{
					headerFont = value;
					PropertyChanged();
					this.ComputeDroppedControlSize();
					this.DatesArrangement(true);
					this.SetControlDate(true);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// The layout is rebuilt only when no header font was set, because only then does the
		/// header follow the parent's font.
		/// </summary>
		protected override void OnParentFontChanged(EventArgs e)
		{
			base.OnParentFontChanged(e);
			if (this.headerFont == null)
			{
				PropertyChanged();
				this.ComputeDroppedControlSize();
				this.DatesArrangement(true);
				this.SetControlDate(true);
				this.Invalidate();
			}
		}

		/// <summary>
		/// True only when a header font was set explicitly; the inherited fallback is never
		/// persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeaderFont()
		{
			if(headerFont!=null)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Passes null through the setter, so the layout is rebuilt with the inherited font.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHeaderFont()
		{
			this.HeaderFont=null;
		}

		/// <summary>
		/// Clears both month-header hover and Today/None button hot state when the pointer leaves
		/// the control.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetMouseOverControl(null);
			HotButton = null;
		}

		/// <summary>
		/// When unset, the getter returns the scheme's window color, or SystemColors.Window without
		/// a scheme. ShouldSerializeBlendColor checks the field, so this fallback is never
		/// persisted.
		/// </summary>
		[
		Description("The color that blends with the BackColor and BackColorGradient properties of the TimeLineFormatStyle and CalendarBackgroundStyle when its Blend property is not zero."),
		]
		public Color BlendColor
		{
			get
			{
				if (blendColor.IsEmpty)
				{
					if (this.WindowsThemedVisualStyle!=null)
						return this.WindowsThemedVisualStyle.WindowColor;
					else
						return SystemColors.Window;
				}
				return blendColor;
			}
			set
			{
				if (!blendColor.Equals(value))
				{
					blendColor = value;
					this.Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBlendColor()
		{
			this.BlendColor=Color.Empty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBlendColor()
		{
			return !blendColor.IsEmpty;
		}

		/// <summary>
		/// Only a changed value is validated; the accepted range is 0.0 to 1.0 inclusive, so 0.25
		/// is stored and repaints while 1.5 throws ArgumentOutOfRangeException.
		/// </summary>
		[
		Description("Indicates the default percentage of the BlendColor to use."),
		DefaultValue(0.0f),
		]
		public float DefaultBlend
		{
			get
			{
				return defaultBlend;
			}
			set
			{
				if (defaultBlend != value)
				{
					if (value < 0.0 || value > 1.0)
					{
						throw new System.ArgumentOutOfRangeException("DefaultBlend", "The BlendValue must have a value greater than or equal to 0.0 and less than or equal to 1.0.");
					}
					defaultBlend = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// While dropped, a one-shot 20 ms timer re-takes mouse capture after the base class has
		/// handled the release. Releasing also stops arrow auto-scroll.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (Visible && isDropped)
			{
				timerBeforeScroll = new Timer();
				timerBeforeScroll.Interval = 20;
				timerBeforeScroll.Tick += new EventHandler(TimerTicked);
				timerBeforeScroll.Enabled = true;
			}
			scrolTimer.Enabled = false;
			scrolTimer.Interval = 200;
			// A button click fires only if the release happens inside the bounds of the button
			// that was pressed, like a normal push button; either way the pressed state is
			// cleared.
			if (pressedButton == buttonToday)
			{
				if (buttonToday.Bounds.Contains(e.X, e.Y))
					TodayButtonClick();
				PressedButton = null;
			}
			else if (pressedButton == buttonNone)
			{
				if (buttonNone.Bounds.Contains(e.X, e.Y))
					NoneButtonClick();
				PressedButton = null;
			}
			scrolTimer.Enabled = false;
			scrolTimer.Interval = 200;
			DateAppointment day;
			// Releasing over a day cell (tested with the whole cell, not just the date area)
			// closes the calendar as a commit, not a cancel.
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				day = HitTestDay(e.X, e.Y, false);
				if (day != null)
					UnDrop(false);
			}
		}

		/// <summary>
		/// One-shot handler: it re-takes capture if still visible, then disposes its own timer so
		/// it never fires again.
		/// </summary>
		void TimerTicked(object sender, EventArgs e)
		{
			if (Visible)
				TimeLineHelper.SetCapture(this, true);
			if (timerBeforeScroll != null)
			{
				timerBeforeScroll.Dispose();
				timerBeforeScroll = null;
			}
		}

		/// <summary>
		/// For WM_CAPTURECHANGED the LParam is the window gaining capture. When it is zero on the
		/// first loss while visible, capture is re-taken and the message is not passed on further.
		/// WM_CANCELMODE closes the calendar as a cancel before the base class handles it.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode=true)]
		protected override void WndProc(ref Message msg)
		{
			if (msg.Msg == WM_CAPTURECHANGED)
			{
				base.WndProc(ref msg);
				if (firstVisible && msg.LParam == IntPtr.Zero && Visible)
				{
					TimeLineHelper.SetCapture(this, true);
					firstVisible = false;
					return;
				}
			}
			else if (msg.Msg == WM_CANCELMODE)
			{
				UnDrop(true);
				base.WndProc(ref msg);
			}
			else
				base.WndProc(ref msg);
		}

		/// <summary>
		/// While a button is held down, only its pressed look follows the pointer and nothing else
		/// updates. Hot tracking runs only with no mouse button held. An exception during hit
		/// testing abandons the hover update for that move.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (this.pressedButton != null)
			{
				if (this.HitTestButton(e.X, e.Y) != this.pressedButton)
				{
					this.pressedButton.SetPressed(false);
					return;
				}
				this.pressedButton.SetPressed(true);
				return;
			}

			if (e.Button == MouseButtons.None)
				HotButton = HitTestButton(e.X, e.Y);

			TimelineCtrl mouseOverCtrl;
			try
			{
				this.HitTestHeader(e.X, e.Y);
				mouseOverCtrl = this.HitTestCtrl(e.X, e.Y, false);
			}
			catch 
			{ 
				return; 
			}
			if (mouseOverCtrl != null)
			{
				if (mouseOverCtrl != this.mouseOverControl)
					this.SetMouseOverControl(mouseOverCtrl);
			}
			else
				this.SetMouseOverControl(null);
		}

		/// <summary>
		/// Checks run in a fixed order, and the first match wins: a click outside while dropped
		/// releases capture and cancels; then the scroll arrows; then a month header, which opens
		/// the month picker; then a day; and finally the buttons. Any exception in the chain is
		/// swallowed.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				base.OnMouseDown(e);

				if(isDropped)
				{
					if(!this.ClientRectangle.Contains(e.X, e.Y))
					{
						TimeLineHelper.SetCapture(this, false);
						this.UnDrop(true);
						return;
					}
				}

				int i;
				// Each arrow click scrolls one step at once, then arms the timer with the
				// double-click delay so that holding the arrow auto-repeats.
				for (i = 0; i < 2; i++)
				{
					if (scrolRect[i].Contains(e.X, e.Y))
					{
						if (i == 0)
							scrollOffset = -scrollChange;
						else
							scrollOffset = scrollChange;
						CurrentMonth = currentMonth.AddMonths(scrollOffset);
						scrolTimer.Interval = SystemInformation.DoubleClickTime;
						scrolTimer.Enabled = true;
						return;
					}
				}

				Rectangle rect;
				TimelineCtrl selTimelineCtrl = HitTestCtrl(e.X, e.Y, true);
				Point loc;

				// The header hit uses the inset date area (12 px in from each side, 1 px top and
				// bottom), so clicks on the arrow zones at the header edges do not open the
				// picker.
				if (selTimelineCtrl != null)
				{
					SetSelectionControl(selTimelineCtrl);
					this.Update();
					monthDifference = selTimelineCtrl.Id;
					rect = selTimelineCtrl.Rectangle;
					// The picker covers the header minus the arrow zones. For a header at x=1 that
					// is 150 wide with a 2 px border, the width becomes 149; the inflate then
					// gives x=13 and width 125. The location is converted to screen coordinates
					// before Drop.
					rect.Width -= borderSize.Width / 2;
					rect.Inflate(-12, -1);
					loc = rect.Location;
					loc = PointToScreen(loc);
					this.calendarUpDownControl.BackColor = GetBackColor();
					this.calendarUpDownControl.ForeColor = GetForeColor();
					this.calendarUpDownControl.Font = Font;
					this.calendarUpDownControl.Selection = new DateTime(selTimelineCtrl.Year,selTimelineCtrl.Month,1);
					this.calendarUpDownControl.formatStyle = this.selectedStyle;

					// Border color: in office styles it is the scheme border when flat, else the
					// theme or system dark control color; in other styles it is the selected
					// style's back color.
					if (this.UsesOfficeRendering)
					{
						if (this.IsFlat)
						{
							officeScheme = new OfficeScheme(this.VisualStyle, this.OfficeColorScheme, OfficeCustomColor);
							this.calendarUpDownControl.borderColor = officeScheme.BorderColor;
							// This OfficeScheme exists only to read one color, so it is cleaned up
							// and the field is cleared right away; painting creates its own.
							this.officeScheme.Cleanup();
							this.officeScheme=null;
						}
						else if (this.WindowsThemedVisualStyle==null)
							this.calendarUpDownControl.borderColor= SystemColors.ControlDark;
						else
							this.calendarUpDownControl.borderColor= WindowsThemedVisualStyle.ControlDarkColor;
					}
					else
					{
						this.calendarUpDownControl.borderColor = this.selectedStyle.BackColor;
					}
					this.calendarUpDownControl.Drop(loc, rect.Size, (DateTime)this.calendarUpDownControl.Selection);
					return;
				}

				// Days whose CurrEnabled is false (for example outside MinDate/MaxDate) are
				// ignored and do not change the selection.
				DateAppointment sel = HitTestDay(e.X, e.Y, true);
				if(sel!=null && sel.CurrEnabled)
				{
					this.CurrentDate = sel.Date;
				}
				// Becomes null when the click is not on a button, which also clears any earlier
				// pressed state.
				PressedButton = HitTestButton(e.X, e.Y);
			}
			catch {}
		}

		/// <summary>
		/// Returns the Today or None button at the x,y point.
		/// </summary>
		private ButtonItem HitTestButton(int x, int y)
		{
			// Today is tested first, so if the two bounds ever overlap, Today wins; empty bounds
			// never contain a point.
			if (this.buttonToday.Contains(x, y))
				return buttonToday;
			if (this.buttonNone.Contains(x, y))
				return buttonNone;
			return null;
		}

		/// <summary>
		/// Returns the day on the x,y point.
		/// </summary>
		internal DateAppointment HitTestDay(int x, int y, bool useDateArea)
		{
			// The point is divided by the month size to find the grid cell. With a 160x140 month,
			// (170, 50) gives row 0 and column 1, which returns null on a 1x1 grid. A zero-sized
			// template throws a division error, which is also turned into null.
			int row, column;
			TimelineCtrl ctrl;
			DateAppointment day;
			try
			{
				row = y / templateCtrl.GetCtrlSize().Height;
				column = x / templateCtrl.GetCtrlSize().Width;
				if (row > calHeight - 1 || column > calWidth - 1)
				{
					day = null;
				}
				else
				{
					ctrl = calCtrl[row, column];
					day = ctrl.HitTest(x, y, useDateArea);
				}
			}
			catch (Exception)
			{
				day = null;
			}
			return day;
		}

		/// <summary>
		/// Changing the value only repaints. PopUp also turns on header hover tracking in
		/// SetMouseOverControl.
		/// </summary>
		[ Description("Determines the appearance of the headers in the Calendar") ]
		[ DefaultValue(Appearance.Light3D) ]
		public Appearance HeaderAppearance 
		{ 
			get
			{ 
				return headerAppearance; 
			}
			set
			{
				if (headerAppearance != value)
				{
					headerAppearance = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Draws the border of the control.
		/// </summary>
		internal void DrawBorder(System.Drawing.Graphics graphics)
		{
			// Flat styles with a border draw either one office-colored line, or the scheme pen
			// with an inner light line inside the rectangle it returns. Other styles draw a 3D
			// border through a temporary ScrollBarStyle, using GetBorderStyle. The OfficeScheme
			// created here lives until CleanGraphicUp.
			Rectangle rectC = ClientRectangle;
			Pen borderPen;
			if (flatStyle && this.borderStyle != Janus.Windows.TimeLine.BorderStyle.None)
			{
				if(this.officeScheme==null)
					this.officeScheme=new OfficeScheme(this.VisualStyle, this.OfficeColorScheme,this.OfficeCustomColor);
				if (this.UsesOfficeRendering)
				{
					borderPen = new Pen(officeScheme.BorderColor);
					rectC = TimeLineHelper.DrawBorder(graphics, borderPen, rectC);
					borderPen.Dispose();
					borderPen=null;
					return;
				}
				rectC = TimeLineHelper.DrawBorder(graphics, this.officeScheme.GetPen(), rectC);
				TimeLineHelper.DrawBorder(graphics, SystemPens.ControlLightLight, rectC);
				return;
			}
			ScrollBarStyle style = new ScrollBarStyle((ScrollableBase)null);
			style.ControlColor = this.GetBackColor();
			TimeLineHelper.DrawBorder(graphics, style, rectC, GetBorderStyle());
			style.Dispose();
			style = null;
		}

		/// <summary>
		/// Hover tracking only happens when flat or with PopUp headers. The old and new month
		/// headers are both invalidated, so only those areas repaint.
		/// </summary>
		private void SetMouseOverControl(TimelineCtrl ctrl)
		{
			if (this.flatStyle == true || this.headerAppearance == Appearance.PopUp)
			{
				if (mouseOverControl != null)
				{
					mouseOverControl.SetMouseOver(false);
					Invalidate(mouseOverControl.Rectangle);
				}
				mouseOverControl = ctrl;
				if (mouseOverControl != null)
				{
					mouseOverControl.SetMouseOver(true);
					Invalidate(mouseOverControl.Rectangle);
				}
			}
		}

		/// <summary>
		/// The selected header look exists only in flat style; in 3D style the call changes
		/// nothing.
		/// </summary>
		private void SetSelectionControl(TimelineCtrl ctrl)
		{
			if (flatStyle==true)
			{
				if (selectionControl != null)
				{
					selectionControl.SetSelected(false);
					Invalidate(selectionControl.Rectangle);
				}
				selectionControl = ctrl;
				if (selectionControl != null)
				{
					selectionControl.SetSelected(true);
					Invalidate(selectionControl.Rectangle);
				}
			}
		}

		#region Canvas

		/// <summary>
		/// Everything is painted from this method.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Flatness is recomputed on every paint from the style and the active theme, and an
			// actual change runs the full re-layout in the IsFlat setter. Painting then fills the
			// background, header strips, each month's header and days, the buttons and the border,
			// and finally frees the per-paint objects. Any exception is reported in a message box
			// instead of being thrown.
			try
			{
				Rectangle headerRect;
				int row, column, startLeft;
				TimelineCtrl headerCtrl;
				Graphics g = e.Graphics;
				if (this.IsNewOfficeStyle() || this.UseThemes && VisualStyleHelper.IsThemeActive(this.UsesOfficeRendering))
				{
					IsFlat = true;
				}
				else
				{
					IsFlat = false;
				}
				DatesArrangement(false);
				altBrush = new SolidBrush(this.GetBackColor());
				g.FillRectangle(altBrush, ClientRectangle);
				TimeLineFormatStyle monthStyle	= TimeLineFormatStyle.GetStyle(this.monthStyle, null);
				TimeLineFormatStyle headerStyle = TimeLineFormatStyle.GetStyle(this.headerStyle, null);

				Brush wholeCtrlBackBrush = monthStyle.GetBackBrush(this.ClientRectangle);
				if (wholeCtrlBackBrush != null)
				{
					g.FillRectangle(wholeCtrlBackBrush, e.ClipRectangle);
				}

				// Nothing more is painted until a grid exists.
				if (calWidth == 0 || calHeight == 0)
					return;
				Rectangle ctrlRect, office2007HeaderRect;
				Brush lightFocusBorder;
				Rectangle borderRect;
				Brush borderBrush;
				for (row = 0; row < calHeight; row++)
				{
					// The row's header strip runs from the left edge of the first month to the
					// right edge of the last month in that row.
					headerCtrl = this.calCtrl[row, 0];
					startLeft = headerCtrl.Rectangle.Left;
					headerCtrl = this.calCtrl[row, this.calWidth - 1];
					headerRect = new Rectangle(startLeft, headerCtrl.Rectangle.Top, headerCtrl.Rectangle.Right - startLeft, headerCtrl.Rectangle.Height);
					if (flatStyle==false)
					{
						this.DrawHeaderBackground(g, headerRect, headerCtrl, headerStyle, headerCtrl.MouseOver);
						if (row==0)
						{
							DrawArrow(g,-1,scrolRect[0],headerStyle);
							DrawArrow(g,1,scrolRect[1],headerStyle);
						}
					}
					else if(officeScheme==null)
					{
						officeScheme = new OfficeScheme(this.VisualStyle,this.OfficeColorScheme,this.OfficeCustomColor);
					}
					for (column = 0; column < calWidth; column++)
					{
						headerCtrl = calCtrl[row, column];
						// The month background rectangle starts at the header's bottom edge and
						// uses the header's width and height.
						ctrlRect = new Rectangle(headerCtrl.Bounds.Left, headerCtrl.Rectangle.Bottom, headerCtrl.Rectangle.Width, headerCtrl.Rectangle.Height);

						wholeCtrlBackBrush = GetBrushFrom(headerCtrl, ctrlRect, monthStyle);

						if (wholeCtrlBackBrush != null)
						{
							g.FillRectangle(wholeCtrlBackBrush, ctrlRect);
						}
						if (this.timeLine != null && this.UsesOfficeRendering)
						{
							if (flatStyle==true)
							{
								office2007HeaderRect = headerCtrl.Rectangle;
								// With more than one column, each header fill is one pixel
								// narrower and, after the first column, shifted one pixel right,
								// which leaves a one-pixel gap between neighbouring headers.
								if (calWidth > 1)
								{
									office2007HeaderRect.Width -= 1;
									if(column > 0)
										office2007HeaderRect.X += 1;
								}
								lightFocusBorder = null;
								lightFocusBorder = new SolidBrush(this.officeScheme.HeaderColor);
								g.FillRectangle(lightFocusBorder, office2007HeaderRect);
								lightFocusBorder.Dispose();
								lightFocusBorder=null;
							}
							else
							{
							    // The brush is built for a rectangle one pixel taller than the
							    // area it fills; the height is restored before filling.
							    borderRect = headerCtrl.Rectangle;
								borderRect.Height+=1;
								borderBrush = HeaderFormatStyle.GetBackBrush(borderRect);
								borderRect.Height-=1;

								if (calWidth > 1)
								{
									borderRect.Width -= 1;
									if(column > 0)
										borderRect.X += 1;
								}

								if (borderBrush!=null)
									g.FillRectangle(borderBrush, borderRect);
							}
						}
						else if (flatStyle)
						{
							this.officeScheme.DrawControl(g, headerCtrl.Rectangle, headerCtrl.Rectangle, headerCtrl.Bounds, VisualStyle.Standard);
						}
						else
						{
							this.DrawHeaderBackground(g, headerCtrl.Rectangle, headerCtrl, headerStyle, headerCtrl.MouseOver);
						}

						if (row == 0)
						{
							DrawArrow(g, -1, scrolRect[0], headerStyle);
							DrawArrow(g, 1, scrolRect[1], headerStyle);
						}
						DrawHeaderText(g, headerCtrl, headerCtrl.Rectangle, headerStyle);
						DrawHeaderCtrl(g, headerCtrl);
					}
				}

				TextDrawer body;
				Rectangle voRect;
				Brush headerBrush;
				ScrollBarStyle style;
				// The Today button has three paths: themed or newer office styles (an office
				// button with header-styled text, or a system themed button); the other office
				// styles (selected-style fill when hot or pressed, header-style fill otherwise,
				// plus a highlight border); and everything else, drawn through the timeline's or a
				// new ScrollBarStyle.
				if (buttonToday.Bounds.IsEmpty == false)
				{
					if (this.IsNewOfficeStyle() || this.UseThemes && VisualStyleHelper.IsThemeActive(this.UsesOfficeRendering))
					{
						if (this.UsesOfficeRendering)
						{
							officeScheme.DrawOffice2010Button(g, buttonToday.Bounds, buttonToday.Pressed, buttonToday.Hot, true);
							body = new TextDrawer(!this.CompatTimeLine);
							body.Alignment = StringAlignment.Center;
							body.LineAlignment = StringAlignment.Center;
							body.RightToLeft = this.RightToLeft;
							body.DrawString(g, this.TodayText, buttonToday.Bounds, HeaderFormatStyle.GetFont(Font), HeaderFormatStyle.GetForeColor(GetForeColor()));
						}
						else
						{
							VisualStyleHelper.DrawThemedButton(g, buttonToday.Bounds, HeaderFont, todayText, buttonToday.Hot, buttonToday.Pressed);
						}
					}
					else if (this.UsesOfficeRendering)
					{
						voRect = buttonToday.Bounds;
						headerBrush = null;

						if (buttonToday.Pressed || buttonToday.Hot)
						{
							headerBrush = SelectedFormatStyle.GetBackBrush(voRect);
						}
						else
						{
							headerBrush = HeaderFormatStyle.GetBackBrush(voRect);
						}
						if (headerBrush!=null)
							g.FillRectangle(headerBrush, voRect);

						body = new TextDrawer(!this.CompatTimeLine);
						body.Alignment = StringAlignment.Center;
						body.LineAlignment = StringAlignment.Center;
						body.RightToLeft = this.RightToLeft;
						body.DrawString(g, this.TodayText, voRect, HeaderFormatStyle.GetFont(Font), HeaderFormatStyle.GetForeColor(GetForeColor()));

						if (buttonToday.Hot || buttonToday.Pressed)
						{
							TimeLineHelper.DrawBorder(g,SystemPens.Highlight, voRect);
						}
					}
					else
					{
						if (this.timeLine!=null)
							style = this.timeLine.ScrollBarStyle;
						else
							style = new ScrollBarStyle();

						buttonToday.Draw(g, todayText, HeaderFont, style, RightToLeft==RightToLeft.Yes);
					}
				}
				// The None button tries the themed drawing first and falls back to ButtonItem.Draw
				// when DrawThemedButton reports it did not draw.
				if (buttonNone.Bounds.IsEmpty == false)
				{
					if (this.VisualStyle == VisualStyle.Office2007 || this.UseThemes && VisualStyleHelper.IsThemeActive(this.UsesOfficeRendering))
					{
						if (!VisualStyleHelper.DrawThemedButton(g, buttonNone.Bounds, HeaderFont, noneText, buttonNone.Hot, buttonNone.Pressed))
						{
							buttonNone.Draw(g, noneText, HeaderFont, timeLine.ScrollBarStyle, RightToLeft == RightToLeft.Yes);
						}
					}
					else
					{
						buttonNone.Draw(g, noneText, HeaderFont, timeLine.ScrollBarStyle, RightToLeft == RightToLeft.Yes);
					}
				}

				// The border is painted last so it sits over the fills; the OfficeScheme, brush
				// and cached style data are released afterwards because they are rebuilt on every
				// paint.
				DrawBorder(e.Graphics);
				CleanGraphicUp();

				HeaderFormatStyle.DisposeStyleCachedData();
				if (timeLine != null)
				{
					timeLine.ScrollBarStyle.Dispose();
				}
				monthStyle.DisposeStyleCachedData();
				headerStyle.DisposeStyleCachedData();
			}
			catch (Exception ex)
			{
				MessageBox.Show("An unexpected error occurs. "+ex.Message+"\r\n"+ex);
			}
		}

		/// <summary>
		/// Returns the background brush of a month.
		/// </summary>
		private Brush GetBrushFrom(TimelineCtrl ctrl, Rectangle ctrlRect, TimeLineFormatStyle monthStyle)
		{
			// The month background brush is built one pixel wider on each side; a 150 px month
			// yields a brush rectangle 152 px wide.
			ctrlRect.Inflate(1, 0);
			return monthStyle.GetBackBrush(ctrlRect);
		}

		/// <summary>
		/// Cleans graphics objects up.
		/// </summary>
		private void CleanGraphicUp()
		{
			// The OfficeScheme is nulled so the next DrawBorder or OnPaint creates a fresh one for
			// the current style.
			if (officeScheme != null)
			{
				officeScheme.Cleanup();
				officeScheme = null;
			}

			if (altBrush != null)
			{
				altBrush.Dispose();
				altBrush = null;
			}
		}

		/// <summary>
		/// Searches for the month that was hit by the cursor.
		/// </summary>
		private TimelineCtrl HitTestCtrl(int x, int y, bool useDateArea)
		{
			// Returns the first month, in row-major order, whose header rectangle contains the
			// point. With useDateArea, the rectangle is shrunk 12 px horizontally and 1 px
			// vertically to leave out the arrow zones.
			for (int row = 0; row < calHeight; row++)
			{
				for (int column = 0; column < calWidth; column++)
				{
					Rectangle rect;
					TimelineCtrl sel = calCtrl[row, column];
					rect = sel.Rectangle;
					if (useDateArea)
					{
						rect.Inflate(-12, -1);
					}
					if (rect.Contains(x, y))
					{
						return sel;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Tests the whole month bounds rather than the header only, and turns any exception into
		/// null.
		/// </summary>
		private TimelineCtrl HitTestHeader(int x, int y)
		{
			try
			{
				for (int row = 0; row < calHeight; row++)
				{
					for (int column = 0; column < calWidth; column++)
					{
						Rectangle rect;
						TimelineCtrl ctrl = calCtrl[row, column];
						rect = ctrl.Bounds;
						if (rect.Contains(x, y))
						{
							return ctrl;
						}
					}
				}
				return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the font used for the week numbers.
		/// </summary>
		private Font TrailingFont
		{
			// Created on first use, 2 points smaller than Font (8.25 pt becomes 6.25 pt), then
			// cached; it is used for week numbers.
			get
			{
				if (trailingFont == null)
					trailingFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.SizeInPoints - 2);
				return trailingFont;
			}
		}

		/// <summary>
		/// Week-numbering rule taken from the owning timeline; DrawHeaderCtrl passes it to
		/// GetWeekOfYear.
		/// </summary>
		internal CalendarWeekRule WeekRule
		{
			get
			{
				return timeLine.WeekRule;
			}
		}

		#region Drawing_Functions
		/// <summary>
		/// Returns the appropriate brush depending on the selected, leftDays or rightDays.
		/// </summary>
		private  Brush GetBrushFrom(DateAppointment day,TimeLineFormatStyle standardStyle, TimeLineFormatStyle selectedStyle, TimeLineFormatStyle opositeStyle, bool currentSelected)
		{
			// Priority: selected beats trailing (opposite) days, and trailing beats ordinary days.
			if (currentSelected==true)
			{
				return selectedStyle.GetBackBrush(day.Rectangle);
			}
			if (day.CurrOpposite)
				return opositeStyle.GetBackBrush(day.Rectangle);
			return standardStyle.GetBackBrush(day.Rectangle);
		}

		/// <summary>
		/// Returns the appropriate font for the days in the Calendar.
		/// </summary>
		private Font GetFontFrom(DateAppointment day, TimeLineFormatStyle standardStyle, TimeLineFormatStyle selectedStyle, TimeLineFormatStyle opositeStyle, bool currentSelected)
		{
			// Same priority as the brush; each style resolves its font against the control's base
			// font.
			Font ctrlFont = null;
			if (currentSelected == true)
			{
				ctrlFont = selectedStyle.GetFont(base.Font);
			}
			else
				if (day.CurrOpposite)
					ctrlFont = opositeStyle.GetFont(base.Font);
				else
					ctrlFont = standardStyle.GetFont(base.Font);
			return ctrlFont;
		}

		/// <summary>
		/// Returns the appropriate color for the days.
		/// </summary>
		private Brush GetForeBrushFrom(DateAppointment day, TimeLineFormatStyle standardStyle, TimeLineFormatStyle selectedStyle, TimeLineFormatStyle opositeStyle, bool currentSelected)
		{
			// Disabled days get a new gray brush, from the theme when present, and the caller
			// disposes it. Otherwise the brush comes from the selected, trailing or ordinary
			// style, in that priority.
			if (day.CurrEnabled == false)
			{
				if (this.WindowsThemedVisualStyle != null)
					return new SolidBrush(this.WindowsThemedVisualStyle.GrayTextColor);
				else
					return new SolidBrush(SystemColors.GrayText);
			}
			if (currentSelected == true)
			{
				return selectedStyle.GetForeBrush(this.GetForeColor());
			}
			if (day.CurrOpposite)
				return opositeStyle.GetForeBrush(GetForeColor());
			return standardStyle.GetForeBrush(GetForeColor());
		}

		/// <summary>
		/// Draws the week header and the days of each week
		/// </summary>
		private void DrawHeaderCtrl(System.Drawing.Graphics graphics, TimelineCtrl ctrl)
		{
			// Day styles are layered: the resolved days style is the base, and the selected,
			// trailing and day-header styles are applied on top of it. The method draws 7 weekday
			// headers, then a 6x7 day grid, and optionally week numbers.
			Rectangle headerRect;
			DateAppointment day;
			System.DayOfWeek dayOfWeek = this.ConvertDayOfWeek(this.FirstDayOfWeek);
			TextDrawer textPainter = new TextDrawer(!this.CompatTimeLine);
			textPainter.LineAlignment = StringAlignment.Center;
			textPainter.ClearType = true;
			TimeLineFormatStyle finalDaysStyle		= TimeLineFormatStyle.GetStyle(this.daysStyle, null);
			TimeLineFormatStyle finalSelectedStyle	= finalDaysStyle.ApplyStyle(this.selectedStyle);
			TimeLineFormatStyle trailingDaysStyle	= finalDaysStyle.ApplyStyle(this.trailingStyle);
			TimeLineFormatStyle dayHeaders			= finalDaysStyle.ApplyStyle(this.dayHeadersStyle);

			// Line color for the weekday separator: the scheme's dark line in office styles
			// (system dark when no scheme exists yet), otherwise a dark shade of the header back
			// color.
			if(this.UsesOfficeRendering)
			{
				if(this.officeScheme!=null)
					dayHeadersLine = new Pen(officeScheme.DarkLineColor);
				else
					dayHeadersLine = new Pen(SystemColors.ControlDark);
			}
			else
				dayHeadersLine = new Pen(ControlPaint.Dark(headerStyle.BackColor, 0f));

			System.Globalization.DateTimeFormatInfo dfInfo = System.Globalization.DateTimeFormatInfo.CurrentInfo;

			Color lightColor	= dayHeaders.GetForeColor(GetForeColor());
			Font lightFont		= dayHeaders.GetFont(base.Font);
			int printOffset		= 0;
			int branchOffset	= 0;
			textPainter.Alignment = StringAlignment.Center;

			//Header
			Brush dayHeaderBrush;
			for (int i = 0; i < 7; i++)
			{
				// The cell is shortened by one pixel, so the separator falls on its last row and
				// the fill stays above it; labels start 2 px in from the left.
				day = ctrl.GetDayHeader(i);
				headerRect = day.Rectangle;
				headerRect.Height = headerRect.Height - 1;
				graphics.DrawLine(dayHeadersLine, headerRect.Left, headerRect.Bottom, headerRect.Right, headerRect.Bottom);
				dayHeaderBrush = dayHeaders.GetBackBrush(headerRect);
				if (dayHeaderBrush != null)
				{
					graphics.FillRectangle(dayHeaderBrush, headerRect);
				}
				headerRect.X += 2;
				textPainter.DrawString(graphics, daysOfWeekArray[i], headerRect, lightFont, lightColor);
			}
			//Days
			textPainter.Alignment = StringAlignment.Far;

			Font ctrlFont;
			bool current = false;
			Brush standardBrush;
			Brush foreBrush;
			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 7; j++)
				{
					day = ctrl.GetDay(i, j);
					// The selected cell matches calendarDate by date, unless None was chosen.
					if (day.Date == this.calendarDate && !this.noneSelected)
						current= true;
					else
						current = false;

					// In office styles the selected cell uses the scheme's selected back color
					// with ordinary text color; that brush is created here and disposed further
					// down.
					if (current && this.UsesOfficeRendering && officeScheme != null)
					{
						standardBrush = new SolidBrush(officeScheme.SelectedBackColor);
						foreBrush = GetForeBrushFrom(day, finalDaysStyle, finalSelectedStyle, trailingDaysStyle, false);
					}
					else
					{
						standardBrush = GetBrushFrom(day, finalDaysStyle, finalSelectedStyle, trailingDaysStyle, current);
						foreBrush = GetForeBrushFrom(day, finalDaysStyle, finalSelectedStyle, trailingDaysStyle, current);
					}

					headerRect = day.Rectangle;
					if (standardBrush != null)
					{
						graphics.FillRectangle(standardBrush, headerRect);
					}
					if (day.CurrVisible)
					{
						// Bold days get a temporary bold copy of their resolved font, disposed
						// after the text is drawn.
						if (day.IsBold)
						{
							Font boldSelectedFont = GetFontFrom(day, finalDaysStyle, finalSelectedStyle, trailingDaysStyle, current);
							ctrlFont = new System.Drawing.Font(boldSelectedFont, boldSelectedFont.Style | System.Drawing.FontStyle.Bold);
						}
						else
							ctrlFont = GetFontFrom(day, finalDaysStyle, finalSelectedStyle, trailingDaysStyle, current);
						if (this.todayRect==true && day.Date == DateTime.Today)
						{
							// Drawing width-1 by height-1 keeps the frame inside the cell, because
							// DrawRectangle draws one pixel past the given size.
							Pen todayPen = new Pen(this.TodayRectColor);
							graphics.DrawRectangle(todayPen, headerRect.Left, headerRect.Top, headerRect.Width - 1, headerRect.Height - 1);
							todayPen.Dispose();
							todayPen = null;
						}
						// Outside compatible rendering, the far-aligned number is kept 2 px from
						// the cell's right edge; the width is restored afterwards.
						if (!this.CompatTimeLine)
							headerRect.Width -= 2;
						if (foreBrush != null)
						{
							textPainter.DrawString(graphics, day.Text, headerRect, ctrlFont, foreBrush);
						}
						if (!this.CompatTimeLine)
							headerRect.Width += 2;
						if (day.IsBold)
						{
							ctrlFont.Dispose();
							ctrlFont = null;
						}
					}
					if (current && this.UsesOfficeRendering && officeScheme != null)
						standardBrush.Dispose();
					if (!day.CurrEnabled)
						foreBrush.Dispose();
					// When either button is shown, a line under the sixth week separates the days
					// from the button area.
					if (i == 5)
					{
						if (this.showNoneButton || this.showTodayButton)
						{
							graphics.DrawLine(this.dayHeadersLine, headerRect.Left, headerRect.Bottom, headerRect.Right, headerRect.Bottom);
						}
					}
				}
				// The week number comes from the row's last cell, or its first cell if the last is
				// hidden, using the current culture's calendar, WeekRule and the first day of
				// week. It is drawn at the left of the month bounds. printOffset tracks where the
				// vertical separator ends.
				if (weekNumbers == true)
				{
					day = ctrl.GetDay(i, 6);
					if (!day.CurrVisible)
					{
						day = ctrl.GetDay(i, 0);
					}
					if (day.CurrVisible)
					{
						int actualWeekOfTheYear = dfInfo.Calendar.GetWeekOfYear(day.Date, WeekRule, dayOfWeek);
						Rectangle dayRect = day.Rectangle;
						Rectangle headerNumberArea = ctrl.Bounds;
						dayRect.X = headerNumberArea.X;
						if (!this.CompatTimeLine)
							dayRect.Width -= 2;
						textPainter.DrawString(graphics, actualWeekOfTheYear.ToString(System.Windows.Forms.Application.CurrentCulture), dayRect, TrailingFont, lightColor);
						Rectangle headerBottomRect = day.Rectangle;
						printOffset = headerBottomRect.Bottom - 3;
					}
					else
					{
						Rectangle headerTopRect = day.Rectangle;
						printOffset = headerTopRect.Top;
					}
				}
			}
			if (weekNumbers == true)
			{
				// The separator runs along the month's right bound, from below the weekday header
				// to the last visible week.
				Rectangle headerArea = ctrl.GetDayHeader(0).Rectangle;
				branchOffset = headerArea.Bottom;
				graphics.DrawLine(dayHeadersLine, ctrl.Bounds.Right, branchOffset, ctrl.Bounds.Right, printOffset);
			}
			finalSelectedStyle.DisposeStyleCachedData();
			finalDaysStyle.DisposeStyleCachedData();
			trailingDaysStyle.DisposeStyleCachedData();
			dayHeadersLine.Dispose();
			dayHeadersLine = null;
			textPainter.Dispose();
		}

		/// <summary>
		/// Changing the value only repaints; column widths are not recomputed.
		/// </summary>
		[ Description("Indicates whether the Calendar control displays week numbers (1-52) to the left of each row of days.") ]
		[ DefaultValue(false) ]
		public bool WeekNumbers 
		{
			get
			{ 
				return weekNumbers;
			}
			set
			{
				if (weekNumbers != value)
				{
					weekNumbers = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Draws an arrow with a gradient pen, line by line.
		/// </summary>
		internal void DrawArrow(Graphics g, Rectangle rect, int dir, Color col)
		{
			// Worked example for a 13x13 rect: w=4 and h=7; for dir>0, x=left+4 and y=top+3. The
			// loop draws vertical lines of 7, 5, 3 and then a half-pixel line, moving x by dir and
			// y down one each time, which gives a 4-column triangle. The pen's gradient runs from
			// alpha 80 to alpha 245 of the color.
			int w = rect.Width / 4 + 1;
			int h = w * 2 - 1;
			int y;
			int x;

			// x, y, will be at the bottom of the arrow
			if (dir > 0)
				x = rect.Left + (rect.Width - w) / 2;
			else
				x = rect.Left + (rect.Width - w) / 2 + w - 1;
			y = rect.Top + (rect.Height - h) / 2;

			Pen p = null;
			Rectangle rectG = new Rectangle(x-w/2,y-h/2, w*2, h*2);
			Color startColor	= Color.FromArgb(80,col);
			Color endColor		= Color.FromArgb(245,col);
			LinearGradientBrush br = new LinearGradientBrush(rectG, startColor, endColor, LinearGradientMode.ForwardDiagonal);
			p = new Pen(br);
			br.Dispose();
			 
			while (h >= 0)
			{
				if (h == 1)
				{
					g.DrawLine(p, x, y, x, y + .5f);
				}
				else
				{
					g.DrawLine(p, x, y, x, y + h - 1);
				}
				x += dir;
				h -= 2;
				y++;
			}
			p.Dispose();
		}

		/// <summary>
		/// Color comes from the header style, replaced by the scheme arrow color for newer office
		/// styles or by the control fore color when empty. Office2010 uses the gradient arrow; flat
		/// non-office styles draw a resource bitmap (nothing is drawn if it is null); others draw a
		/// line chevron.
		/// </summary>
		private void DrawArrow(Graphics g, int dir, Rectangle rect, TimeLineFormatStyle _headerStyle)
		{
			Color arrowColor = _headerStyle.ForeColor;
			if (this.IsNewOfficeStyle() && this.officeScheme != null)
				arrowColor = this.officeScheme.ArrowColor;
			else if (arrowColor == Color.Empty)
				arrowColor = this.GetForeColor();
			if (this.VisualStyle == VisualStyle.Office2010)
			{
				this.DrawArrow(g,rect,dir,arrowColor);
				return;
			}
			if (flatStyle && !this.UsesOfficeRendering)
			{
				if (dir == -1)
				{
					Bitmap b = TimeLineHelper.MakeTransparent(DrawingResources.ButtonLeft);
					if (b != null)
					{
						officeScheme.DrawBitmap(g, b, rect, arrowColor, dir, borderSize.Width / 2);
						return;
					}
				}
				else
				{
					Bitmap b = TimeLineHelper.MakeTransparent(DrawingResources.ButtonRight);
					if (b != null)
					{
						officeScheme.DrawBitmap(g, b, rect, arrowColor, dir, borderSize.Width / 2);
						return;
					}
				}
			}
			else
			{
				Point tip;
				Point start;
				Pen pen = new Pen(arrowColor);
				if (dir == -1)
					tip = new Point(rect.Left + 6, rect.Top + rect.Height / 2);
				else
					tip = new Point(rect.Right - 6, rect.Top + rect.Height / 2);
				start = tip;
				g.DrawLine(pen, tip.X, tip.Y, tip.X - dir, tip.Y);
				for (int i = 0; i < 4; i++)
				{
					tip.Offset(-dir, -1);
					start.Offset(-dir, 1);
					g.DrawLine(pen, tip, start);
				}
				pen.Dispose();
				pen = null;
			}
		}

		/// <summary>
		/// Indicates whether the control is drawn with any of the non standard visual styles.
		/// </summary>
		internal bool UsesOfficeRendering
		{
			// True for exactly five styles; IsNewOfficeStyle below is the three-style subset.
			get
			{
				switch (this.VisualStyle)
				{
					case VisualStyle.Office2003:
					case VisualStyle.VS2005:
					case VisualStyle.Office2007:
					case VisualStyle.Office2010:
					case VisualStyle.VS2010:
						return true;
					default:
						return false;
				}
			}
		}

		internal bool IsNewOfficeStyle()
		{
			if (this.VisualStyle == VisualStyle.Office2010 || this.VisualStyle == VisualStyle.Office2007 || this.VisualStyle == VisualStyle.VS2010)
				return true;
			return false;
		}

		/// <summary>
		/// Gets or sets the visual style of the Calendar.
		/// </summary>
		internal VisualStyle VisualStyle
		{
			// A color scheme, when present, overrides the stored field; any scheme style not
			// listed maps to Office2003. The setter rejects undefined values and changes only the
			// field.
			get
			{
				if(WindowsThemedVisualStyle!=null)
				{
					switch(WindowsThemedVisualStyle.VisualStyle)
					{
						case Janus.Windows.Common.VisualStyle.Standard:
							return VisualStyle.Standard;
						case Janus.Windows.Common.VisualStyle.VS2005:
							return VisualStyle.VS2005;
						case Janus.Windows.Common.VisualStyle.VS2010:
							return VisualStyle.VS2010;
						case Janus.Windows.Common.VisualStyle.Office2007:
							return VisualStyle.Office2007;
						case Janus.Windows.Common.VisualStyle.Office2010:
							return VisualStyle.Office2010;
						default:
							return VisualStyle.Office2003;
					}
				}
				return visualStyle;
			}
			set
			{
				if (!System.Enum.IsDefined(typeof(VisualStyle), value))
					throw new System.ComponentModel.InvalidEnumArgumentException();
				if (visualStyle != value)
					visualStyle = value;
			}
		}

		/// <summary>
		/// Getter prefers the custom scheme's value; setting a new value reruns ColorSchemeChanged.
		/// </summary>
		[
		LocalizableAttribute(false),
		DefaultValue(Janus.Windows.TimeLine.OfficeColorScheme.Default),
		Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")
		]
		public OfficeColorScheme OfficeColorScheme {
			get
			{
				if(customColorScheme!=null)
					return TimeLineHelper.ToOfficeColorScheme(customColorScheme.OfficeColorScheme);
				return officeColorScheme;
			}
			set
			{
				if (!System.Enum.IsDefined(typeof(OfficeColorScheme), value))
					throw new System.ComponentModel.InvalidEnumArgumentException();
				if (value != officeColorScheme)
				{
					officeColorScheme = value;
					ColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// A scheme from the control or the timeline overrides the stored color; a changed value
		/// reruns ColorSchemeChanged.
		/// </summary>
		[ Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.") ]
		public System.Drawing.Color OfficeCustomColor
		{
			get
			{
				if(this.WindowsThemedVisualStyle!=null)
					return this.WindowsThemedVisualStyle.OfficeCustomColor;
				return officeCustomColor;
			}
			set
			{
				if (officeCustomColor != value)
				{
					officeCustomColor = value;
					ColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Obsolete wrapper that converts to and from OfficeColorScheme; its ShouldSerialize
		/// returns false, so only the newer property is persisted.
		/// </summary>
		[ Description("Specifies the color scheme used when VisualStyle of the control is Office2007.") ]
		[ LocalizableAttribute(false) ]
        [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Office2007ColorScheme Office2007ColorScheme {
			get
			{
				return TimeLineHelper.ToOffice2007ColorScheme(OfficeColorScheme);
			}
			set
			{
				OfficeColorScheme = TimeLineHelper.ToOfficeColorScheme(value);
			}
		}

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007ColorScheme() 
		{
			return false;
		}

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007ColorScheme() 
		{
			this.OfficeColorScheme = Janus.Windows.TimeLine.OfficeColorScheme.Default;
		}

        /// <summary>
        /// Obsolete alias for OfficeCustomColor, kept out of serialization in the same way.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
        [Browsable(false)]
        public Color Office2007CustomColor 
        {
			get
			{
				return this.OfficeCustomColor;
			}
			set
			{
				this.OfficeCustomColor = value;
			}
		}

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor() 
		{
			return false;
		}

        [Obsolete]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor() 
		{
			this.ResetOfficeCustomColor();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOfficeCustomColor()
		{
			return !this.officeCustomColor.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOfficeCustomColor()
		{
			this.OfficeCustomColor = Color.Empty;
		}

		/// <summary>
		/// True without a timeline, so text then uses compatible rendering; the value is pushed to
		/// the picker by SyncTimelineCompatibility.
		/// </summary>
		internal bool CompatTimeLine
		{
			get
			{
				return timeLine==null || timeLine.UseCompatibleTextRendering;
			}
		}

		internal void SyncTimelineCompatibility()
		{
			if(this.calendarUpDownControl != null)
				this.calendarUpDownControl.useCompatibleTextRendering = this.CompatTimeLine;
		}

		/// <summary>
		/// Specifies whether the Calendar control uses the visual styles applied to the application.
		/// </summary>
		internal bool UseThemes
		{
			// A scheme's UseThemes overrides the stored flag.
			get
			{
				if(this.WindowsThemedVisualStyle!=null)
				{
					if(this.WindowsThemedVisualStyle.UseThemes)
						return true;
					return false;
				}
				return this.useThemes;
			}
			set
			{
				if (this.useThemes != value)
				{
					this.useThemes = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the VisualStyleManager of the control.
		/// </summary>
		[DefaultValue(null)]
		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		public Janus.Windows.Common.VisualStyleManager VisualStyleManager
		{
			get
			{
				return this.visualStyleManager;
			}
			// Moves the event subscription to the new manager, then re-resolves the scheme and the
			// layout through ColorSchemeChanged.
			set
			{
				if (visualStyleManager != value)
				{
					if (visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(TimelineVisualStyleManager_ColorSchemeChanged);
					}
					this.visualStyleManager = value;
					if (visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(TimelineVisualStyleManager_ColorSchemeChanged);
					}
					this.ColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color scheme of the control.
		/// </summary>
		[Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(Janus.Windows.Common.Design.ColorSchemeConverter))]
		[
		Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control."),
		DefaultValue(null)
		]
		public string ColorScheme
		{
			get
			{
				return this.colorScheme;
			}
			set
			{
				if (this.colorScheme != value)
				{
					this.colorScheme = value;
					this.ColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Uses customColorScheme when set, otherwise the timeline's scheme. ColorSchemeChanged
		/// overwrites customColorScheme, and it becomes null when no manager exists.
		/// </summary>
		internal JanusColorScheme WindowsThemedVisualStyle
		{
			get
			{
				if(this.customColorScheme==null && this.timeLine!=null)
					return ((ScrollableBase)timeLine).ColorSchemeText;
				return this.customColorScheme;
			}
			set
			{
				this.customColorScheme = value;
			}
		}

		/// <summary>
		/// Order matters: resolve the scheme, re-color the format styles, recompute the border size
		/// (which depends on style and theme), then run the layout chain.
		/// </summary>
		internal void ColorSchemeChanged()
		{
			this.WindowsThemedVisualStyle = GetWindowsColorScheme();
			SetWindowsThemedVisualStyle();
			Size clientSize = borderSize;
		    UpdateBorderSizes();
			ClientRectangle.Inflate(new Size(borderSize.Width - clientSize.Width, borderSize.Height - clientSize.Height));
			this.ComputeDroppedControlSize();
			this.PropertyChanged();
			this.DatesArrangement(true);
			this.SetControlDate(true);
			this.Invalidate();
		}

		/// <summary>
		/// Looks up the named scheme in the manager; without a manager there is no scheme.
		/// </summary>
		internal JanusColorScheme GetWindowsColorScheme()
		{
			if(this.visualStyleManager != null)
				return this.visualStyleManager.ColorSchemes[this.colorScheme];
			else
				return null;
		}

		/// <summary>
		/// Reacts when the event carries no specific scheme, or carries the scheme this control
		/// currently resolves.
		/// </summary>
		private void TimelineVisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || e.ColorScheme == GetWindowsColorScheme())
			{
				ColorSchemeChanged();
			}
		}

		/// <summary>
		/// Gets or sets if the Calendar is flat or 3D.
		/// </summary>
		private bool IsFlat
		{
			// OnPaint sets this on every paint; only an actual change recomputes borders and
			// reruns the layout chain.
			get
			{
				return flatStyle;
			}
			set
			{
				if (flatStyle != value)
				{
					flatStyle = value;
					Size clientSize = borderSize;
			        UpdateBorderSizes();
					ClientRectangle.Inflate(new Size(borderSize.Width - clientSize.Width, borderSize.Height - clientSize.Height));
					this.ComputeDroppedControlSize();
					this.PropertyChanged();
					this.DatesArrangement(true);
					this.SetControlDate(true);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Paints the header like a non-pressed button, using headerAppearance, the hover state and
		/// the style's back brush.
		/// </summary>
		private void DrawHeaderBackground(Graphics g, Rectangle rect, TimelineCtrl ctrl, TimeLineFormatStyle style, bool mouseOver)
		{
			ScrollBarStyle scrollBarStyle = new ScrollBarStyle();
			scrollBarStyle.PaintButton(g, rect, mouseOver, false, headerAppearance, style.BackColor, style.GetBackBrush(rect));
			scrollBarStyle.Dispose();
		}

		/// <summary>
		/// Centers the month caption in the header, honoring right-to-left, with the header font
		/// resolved through the style.
		/// </summary>
		private void DrawHeaderText(Graphics g, TimelineCtrl ctrl, Rectangle rect, TimeLineFormatStyle style)
		{
			TextDrawer drawer = new TextDrawer(!this.CompatTimeLine);
			drawer.Alignment = StringAlignment.Center;
			drawer.LineAlignment = StringAlignment.Center;
			drawer.RightToLeft = this.RightToLeft;
			drawer.DrawString(g, ctrl.Text, rect, style.GetFont(HeaderFont), style.GetForeColor(GetForeColor()));
			drawer.Dispose();
		}

		/// <summary>
		/// The bold font is rebuilt before PropertyChanged, because PropertyChanged measures it.
		/// </summary>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			textCtrlFont	= new Font(base.Font, FontStyle.Bold);
			PropertyChanged();
			this.ComputeDroppedControlSize();
			this.DatesArrangement(true);
			this.SetControlDate(true);
			this.Invalidate();
		}

		/// <summary>
		/// None is always kept; office rendering otherwise forces Flat, so Sunken under Office2007
		/// becomes Flat.
		/// </summary>
		private BorderStyle GetBorderStyle()
		{
			if (this.BorderStyle == Janus.Windows.TimeLine.BorderStyle.None)
			{
				return this.BorderStyle;
			}
			if (this.UsesOfficeRendering)
			{
				return Janus.Windows.TimeLine.BorderStyle.Flat;
			}
			return this.BorderStyle;
		}

		/// <summary>
		/// Stablishes the type of border to draw in the calendar.
		/// </summary>
		[
		Description("The Calendar´s border style."), 
		DefaultValue(Janus.Windows.TimeLine.BorderStyle.Flat)
		]
		public BorderStyle BorderStyle
		{
			// A change recomputes borderSize and reruns the layout chain, because border thickness
			// shifts every month.
			get
			{
				return borderStyle;
			}
			set
			{
				if (borderStyle != value)
				{
					borderStyle = value;
					Size clientSize = borderSize;
			        UpdateBorderSizes();
					ClientRectangle.Inflate(new Size(borderSize.Width - clientSize.Width, borderSize.Height - clientSize.Height));
					this.ComputeDroppedControlSize();
					this.PropertyChanged();
					this.DatesArrangement(true);
					this.SetControlDate(true);
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Recalculates the size of each month and of its parts.
		/// </summary>
		internal void PropertyChanged()
		{
			// forcedSize is the client area inset by half the border. Measuring a digit gives the
			// header row height (text + 6), the column width (bold digit + 2, widened to the
			// widest day name + 2) and the row height (bold digit + 3). Example: header digit 14
			// high, bold digit 7x13, widest day name 18 gives 20, 20 and 16. The template is 9
			// columns wide, 180 px here.
			forcedSize = ClientRectangle;
			forcedSize.Inflate(-borderSize.Width / 2, -borderSize.Height / 2);
			Graphics graphics;
			Size controlsSize;
			SizeF result;
			TextDrawer textPainter = new TextDrawer(!this.CompatTimeLine);
			textPainter.ClearType = true;
			if (this.HeaderFont == null || textCtrlFont == null) 
				return;
			templateCtrl = new TimelineCtrl();
			graphics = this.CreateGraphics();
			result = textPainter.MeasureString(graphics, "0", HeaderFont, 0);
			controlsSize = new Size((int)result.Width, (int)result.Height);
			controlBoxItemHeight = controlsSize.Height + 6;
			result = textPainter.MeasureString(graphics, "0", textCtrlFont, 0);
			controlsSize = new Size((int)result.Width, (int)result.Height);
			controlBoxItemWidth = controlsSize.Width + 2;
			controlBoxHeight = controlsSize.Height + 3;
			for (int i = 0; i < 7; i++)
			{
				result = textPainter.MeasureString(graphics, daysOfWeekArray[i], base.Font, 0);
				controlsSize = new Size((int)result.Width, (int)result.Height);
				if (controlsSize.Width + 2 > controlBoxItemWidth)
				{
					controlBoxItemWidth = controlsSize.Width + 2;
				}
			}
			controlBoxWidth = controlBoxItemWidth;
			Rectangle rectScroll = new Rectangle(0, 0, controlBoxWidth * 2 + controlBoxItemWidth * 7, controlBoxItemHeight);
			templateCtrl.SetRectangle(rectScroll);
			templateCtrl.SetCtrlParties(controlBoxItemWidth, controlBoxHeight, controlBoxWidth, new Point(0,0), borderSize);

			graphics.Dispose();
			graphics = null;

			ComputeDroppedControlSize();
			textPainter.Dispose();
			Invalidate();
		}

		/// <summary>
		/// Maps this namespace's DayOfWeek to System.DayOfWeek; any value not listed falls back to
		/// the current culture's first day.
		/// </summary>
		private System.DayOfWeek ConvertDayOfWeek(DayOfWeek aDay)
		{
			switch (aDay) {
				case DayOfWeek.Sunday :
					return System.DayOfWeek.Sunday;
				case DayOfWeek.Monday :
					return System.DayOfWeek.Monday;
				case DayOfWeek.Tuesday :
					return System.DayOfWeek.Tuesday;
				case DayOfWeek.Wednesday :
					return System.DayOfWeek.Wednesday;
				case DayOfWeek.Thursday :
					return System.DayOfWeek.Thursday;
				case DayOfWeek.Friday :
					return System.DayOfWeek.Friday;
				case DayOfWeek.Saturday :
					return System.DayOfWeek.Saturday;
				default :
					return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Case-insensitive match against six culture names; it decides how UpdateDaysOfWeekArray
		/// shortens labels.
		/// </summary>
		private bool EnCultureEnabled()
		{
			string cultureName = CultureInfo.CurrentCulture.Name;
			if (String.Compare(cultureName,"en-US",true)==0 || String.Compare(cultureName,"en-ZA",true)==0)
			{
				return true;
			}
			if (String.Compare(cultureName,"en-GB",true)==0 || String.Compare(cultureName,"en-AU",true)==0)
			{
				return true;
			}
			if (String.Compare(cultureName,"en-CA",true)==0)
			{
				return true;
			}
			if (String.Compare(cultureName,"es-US",true)==0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Labels start at the first day and wrap from Saturday (6) to Sunday (0); a Monday start
		/// gives 1..6 then 0. UseFirstLetter takes the culture's shortest name for the listed
		/// cultures and the first character of the abbreviated name otherwise. Other settings keep
		/// the abbreviated name.
		/// </summary>
		private void UpdateDaysOfWeekArray()
		{
			bool en = EnCultureEnabled();
			int i;
			String day;
			int dayOfWeeki = (int)this.ConvertDayOfWeek(this.FirstDayOfWeek);
			for (i = 0; i < 7; i++)
			{
				if (dayOfWeeki == 7)
					dayOfWeeki = 0;
				day = DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((System.DayOfWeek)dayOfWeeki);
				if (this.dayOfWeekAbbreviation == Janus.Windows.TimeLine.DayOfWeekAbbreviation.UseFirstLetter)
				{
					if (!en)
						day = day.Substring(0, 1);
					else
						day = DateTimeFormatInfo.CurrentInfo.GetShortestDayName((System.DayOfWeek)dayOfWeeki);
				}
				daysOfWeekArray[i] = day;
				dayOfWeeki++;
			}
		}

		/// <summary>
		/// Only the labels are refreshed here; week layout follows on the next SetControlDate.
		/// </summary>
		internal DayOfWeek FirstDayOfWeek
		{
			get
			{
				return firstDayOfWeek;
			}
			set
			{
				if (firstDayOfWeek != value)
				{
					firstDayOfWeek = value;
					UpdateDaysOfWeekArray();
				}
			}
		}

        /// <summary>
        /// Label width affects column width, so after refreshing the labels the whole layout chain
        /// is rerun.
        /// </summary>
        [DefaultValue(Janus.Windows.TimeLine.DayOfWeekAbbreviation.UseFirstLetter)]
        [Description("Indicates the format for the days of the week.")]
        public DayOfWeekAbbreviation DayOfWeekAbbreviation
        {
            get
            {
                return dayOfWeekAbbreviation;
            }
            set
            {
                if (dayOfWeekAbbreviation != value)
                {
                    dayOfWeekAbbreviation = value;
                    this.UpdateDaysOfWeekArray();
                    this.PropertyChanged();
                    this.ComputeDroppedControlSize();
                    this.DatesArrangement(true);
                    this.SetControlDate(true);
                    this.Invalidate();
                }
            }
        }

		private void UpdateBorderSizes()
		{
			// The newer office styles take 2x2 in the first branch whatever the border style.
			// Otherwise a themed non-None border is 2x2, Sunken or Raised is 4x4, and any other
			// non-None border is 2x2. Office rendering then adds 6, so Office2007 gives 8x8 and
			// Office2003 with None gives 6x6.
			borderSize = Size.Empty;
			if (this.IsNewOfficeStyle() || this.UseThemes && VisualStyleHelper.IsThemeActive(this.UsesOfficeRendering) && this.GetBorderStyle() != Janus.Windows.TimeLine.BorderStyle.None)
				borderSize=new Size(2,2);
			else if (this.GetBorderStyle() == Janus.Windows.TimeLine.BorderStyle.Sunken || this.GetBorderStyle() == Janus.Windows.TimeLine.BorderStyle.Raised)
				borderSize=new Size(4,4);
			else if (this.GetBorderStyle() != Janus.Windows.TimeLine.BorderStyle.None)
				borderSize=new Size(2,2);
			if (this.UsesOfficeRendering)
			{
				borderSize = new Size(borderSize.Width + 6, borderSize.Height + 6);
			}
		}

		/// <summary>
		/// Returns the first month after the last month that can be displayed.
		/// </summary>
		private DateTime GetMaxViewDate()
		{
			// Example: min 2020-03-15, max 2020-04-10. With a 1-month grid the span of 1 month is
			// not less than 0, so the result is 2020-05-10. With 4 months, 1 < 3, so the result is
			// 2020-03-01 plus 4 months, 2020-07-01.
			int months = maxDate.Month - minDate.Month + (maxDate.Year - minDate.Year) * 12;
			if (months < calCtrl.Length - 1)
				return FirstOfMonth(minDate).AddMonths(calCtrl.Length);
			return maxDate.AddMonths(1);
		}

		/// <summary>
		/// Drops the day and time, keeping year and month.
		/// </summary>
		private DateTime FirstOfMonth(DateTime aDate)
		{
			return new DateTime(aDate.Year, aDate.Month, 1);
		}

		/// <summary>
		/// Gets or sets the first month displayed; the calendar moves so that the date is in the first month.
		/// </summary>
		internal DateTime CurrentMonth
		{
			// The value is normalized to day 1 and clamped by calling the setter again: below
			// minDate it restarts at minDate. If the last visible day reaches GetMaxViewDate, it
			// restarts one grid length earlier. Example with a 1-month grid and max 2020-04-10:
			// May gives 2020-05-31 ≥ 2020-05-10, so it restarts at 2020-04-10, which becomes
			// 2020-04-01 and is accepted. Exceptions are swallowed.
			get
			{
				return currentMonth;
			}
			set
			{
				try
				{
					if (currentMonth != value)
					{
						if (value.Day != 1)
							value = new DateTime(value.Year, value.Month, 1);

						DateTime calendarMax = value;
						if (FirstOfMonth(minDate) > value)
						{
							CurrentMonth = minDate;
							return;
						}
						if (calCtrl.Length > 1)
							calendarMax = value.AddMonths(calCtrl.Length - 1);
						calendarMax = new DateTime(calendarMax.Year, calendarMax.Month, DateTime.DaysInMonth(calendarMax.Year, calendarMax.Month));

						if (GetMaxViewDate() <= calendarMax)
						{
							if (calCtrl.Length == 0)
								CurrentMonth = GetMaxViewDate().AddMonths(-1);
							else
								CurrentMonth = GetMaxViewDate().AddMonths(-calCtrl.Length);
							return;
						}
						currentMonth = value;
						DatesArrangement(false);
						SetControlDate(false);
						SetBoldedDates(true);
					}
				}
				catch
				{}
			}
		}

		/// <summary>
		/// Repositions and resizes all the months and the scroll arrows.
		/// </summary>
		internal void DatesArrangement(bool rebuild)
		{
			// Months are placed from half the border inward, advancing by the template size, with
			// Ids in row-major order. A zero template size triggers PropertyChanged first. The
			// grid is rebuilt only when asked or when its dimensions changed.
			Point offSet = new Point(borderSize.Width / 2, borderSize.Height / 2);
			TimelineCtrl tmp;
			int row, column;
			int ctrNum = 0;
			int fLeft, gTop, fRight;
			Size ctrSize = templateCtrl.GetCtrlSize();

			if (ctrSize.Width == 0 || ctrSize.Height == 0)
				PropertyChanged();
			if (rebuild || calCtrl.GetUpperBound(0) + 1 != calHeight || calCtrl.GetUpperBound(1) + 1 != calWidth)
			{
				calCtrl = new TimelineCtrl[calHeight, calWidth];
				for (row = 0; row < calHeight; row++)
				{
					for (column = 0; column < calWidth; column++)
					{
						tmp = new TimelineCtrl();
						tmp.SetId(ctrNum);
						tmp.SetCtrlSize(templateCtrl.GetCtrlSize());
						tmp.SetCtrlParties(controlBoxItemWidth, controlBoxHeight, controlBoxWidth, offSet, borderSize);
						calCtrl[row, column] = tmp;
						offSet.X = offSet.X + templateCtrl.GetCtrlSize().Width;
						ctrNum++;
					}
					offSet.X = borderSize.Width / 2;
					offSet.Y = offSet.Y + templateCtrl.GetCtrlSize().Height;
				}
				SetControlDate(true);

				// The arrows are squares one pixel smaller than the header height, at forcedSize's
				// top-left and right edge. Example: item height 20 and right edge 196 place the
				// right arrow at x=175. Before layout (Right ≤ 0), the template width is used
				// instead.
				fLeft = forcedSize.Left;
			    gTop = forcedSize.Top;
				fRight = forcedSize.Right - controlBoxItemHeight - 1;
				if (forcedSize.Right <= 0)
				{
					fRight = fLeft + templateCtrl.GetCtrlSize().Width - controlBoxItemHeight - 1;
				}

				scrolRect[0] = new Rectangle(fLeft, gTop, controlBoxItemHeight - 1, controlBoxItemHeight - 1);
				scrolRect[1] = new Rectangle(fRight, gTop, controlBoxItemHeight - 1, controlBoxItemHeight - 1);
				Invalidate();
			}
		}

		/// <summary>
		/// Sets the month, limits and layout of every displayed month.
		/// </summary>
		private void SetControlDate(bool updateBolded)
		{
			// Months are assigned consecutively in row-major order from currentMonth, each with
			// both limits and first/last flags. The visible range then spans from the first
			// month's start to the last month's end.
			bool isFirst;
			bool isLast;
			DateTime month = this.currentMonth;
			for (int row = 0; row < calHeight; row++)
			{
				for (int column = 0; column < calWidth; column++)
				{
					TimelineCtrl ctlTmp = calCtrl[row, column];
					ctlTmp.SetMonth(month.Month);
					ctlTmp.SetYear(month.Year);
					ctlTmp.SetMinimumDate(minDate);
					ctlTmp.SetMaximumDate(maxDate);
					isFirst = row == 0 & column == 0;
					isLast = row == (calHeight - 1) & column == (calWidth - 1);
					ctlTmp.SetInfo(isFirst, isLast, FirstDayOfWeek);
					month = month.AddMonths(1);
				}
			}
			if (calCtrl.Length > 0)
				this.SetVisibleTimeLineRange(new DateRange(calCtrl[0, 0].Range.Start, calCtrl[calHeight - 1, calWidth - 1].Range.End));

			if (updateBolded)
				SetBoldedDates(true);
			Invalidate();
		}

		/// <summary>
		/// Sets the new VisibleTimeLineRange for the Calendar months
		/// </summary>
		private void SetVisibleTimeLineRange(DateRange value)
		{
			// Assigns only when either end changed; the range bounds every date lookup and bolding
			// pass.
			if (visibleTimeLineRange.Start != value.Start || visibleTimeLineRange.End != value.End)
			{
				visibleTimeLineRange = value;
			}
		}

		/// <summary>
		/// scroll rate for Calendar control
		/// Default is 1 interval
		/// </summary>
		[DefaultValue(1)]
		[Description("The scroll rate for Calendar control.")]
		public int ScrollChange
		{
			// Zero becomes 1; a negative step is stored and reverses what the two arrows do.
			get
			{
				return scrollChange;
			}
			set
			{
				if (value == 0)
					value = 1;
				scrollChange = value;
			}
		}

		/// <summary>
		/// Turning it on with a timeline bolds the item dates; turning it off, or having no
		/// timeline, removes only the item bolding.
		/// </summary>
		[
		DefaultValue(true),
		Description("Indicates if the days with items should be displayed in bold.")
		]
		public bool BoldDatesWithItems
		{
			get
			{
				return boldDatesWithItems;
			}
			set
			{
				if (boldDatesWithItems != value)
				{
					boldDatesWithItems = value;
					if (value == true && this.timeLine != null)
						SyncTimelinesItems();
					else
						UnSyncTimeLines();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Restores the bold value of the dates in the calendar control
		/// </summary>
		private void UnSyncTimeLines()
		{
			// Only dates still inside the visible range are found and unbolded; the record is then
			// dropped.
			DateAppointment calDate = null;
			if (this.boldedDateCtrls != null)
			{
				foreach (DateTime calendarDate in boldedDateCtrls)
				{
					calDate = GetDateControl(calendarDate);
					if (calDate != null)
					{
						calDate.SetAppointmentBold(false);
					}
				}
				this.boldedDateCtrls.Clear();
				this.boldedDateCtrls = null;
			}
		}

		/// <summary>
		/// Clears the previous item bolding, then bolds each day in the visible range on which a
		/// timeline item starts, recording the date for later removal.
		/// </summary>
		private void SyncTimelinesItems()
		{
			UnSyncTimeLines();
			boldedDateCtrls = new ArrayList();
			DateTime iterTime = visibleTimeLineRange.Start;
			DateAppointment dayCtrl;
			foreach (TimeLineItem item in timeLine.Items)
			{
				if (item.StartTime >= iterTime && item.StartTime <= visibleTimeLineRange.End)
				{
					dayCtrl = GetDateControl(item.StartTime.Date);
					if (dayCtrl != null)
					{
						dayCtrl.SetAppointmentBold(true);
						boldedDateCtrls.Add(item.StartTime.Date);
					}
				}
				if (iterTime > visibleTimeLineRange.End)
					break;
			}
			Invalidate();
		}

		#region BoldedDates
		/// <summary>
		/// Array with the dates to be shown in bold.
		/// </summary>
		[
		Description("The array of DateTime objects that determines which nonrecurring dates are displayed in bold.")
		]
		public DateTime[] BoldedDates
		{
			// The setter stores the array and reapplies bolding; ShouldSerialize is true only for
			// a non-empty array.
			get
			{
				return boldedDatesArray;
			}
			set
			{
				boldedDatesArray = value;
				SetBoldedDates(false);
				Invalidate();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetBoldedDates()
		{
			this.BoldedDates = new System.DateTime[0];
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBoldedDates()
		{
			return boldedDatesArray.Length>0;
		}

		/// <summary>
		/// Month and day are reused for every displayed year; ShouldSerialize is true only for a
		/// non-empty array.
		/// </summary>
		[
		Description("The array of DateTime objects that determines which annual days are displayed in bold.")
		]
		public DateTime[] AnnuallyBoldedDates
		{
			get
			{
				return annualBoldedArray;
			}
			set
			{
				annualBoldedArray = value;
				SetBoldedDates(false);
				Invalidate();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAnnuallyBoldedDates()
		{
			return annualBoldedArray.Length>0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAnnuallyBoldedDates()
		{
			this.AnnuallyBoldedDates = new System.DateTime[0];
		}

		/// <summary>
		/// Fixed dates are bolded in the month that contains them. Annual dates are rebuilt with
		/// each month's own year and skipped when that day does not exist (Feb 29 in 2023, since 29
		/// &gt; 28). They must also fall strictly between the month's range start and end. Item
		/// bolding then runs last, and any exception is swallowed.
		/// </summary>
		private void SetBoldedDates(bool showProvenience)
		{
			try
			{
				int i=0;
				int mx,my;
				DateTime sWorkDate;
				DateTime aux;
				TimelineCtrl calDate;
				DateAppointment internCalDate;
				for (; i < boldedDatesArray.Length; i++)
				{
					sWorkDate = boldedDatesArray[i];
					calDate = GetControlFromDate(sWorkDate);
					if (calDate != null)
					{
						internCalDate = calDate.FindChild(sWorkDate);
						if (internCalDate != null)
						{
							internCalDate.SetAppointmentBold(true);
						}
					}
					calDate = null;
					internCalDate = null;
				}
				i = 0;
				for (;i < annualBoldedArray.Length; i++)
				{
					sWorkDate = annualBoldedArray[i];
					for (mx = 0; mx <= calCtrl.GetUpperBound(0); mx++)
					{
						for (my = 0; my <= calCtrl.GetUpperBound(1); my++)
						{
							calDate = calCtrl[mx, my];
							if (sWorkDate.Day > DateTime.DaysInMonth(calDate.Year, sWorkDate.Month))
								continue;
							aux = new DateTime(calDate.Year, sWorkDate.Month, sWorkDate.Day);
							if(aux > calDate.Range.Start)
							{
								if(aux < calDate.Range.End)
								{
									internCalDate = calDate.FindChild(aux);
									if (internCalDate != null)
									{
										internCalDate.SetAppointmentBold(true);
									}
									else
										internCalDate=null;
								}
							}
						}
					}
				}
				if (timeLine != null && boldDatesWithItems==true)
					SyncTimelinesItems();
			}
			catch {}
		}

		#endregion BoldedDates
		#region CalendarDateMethods

		/// <summary>
		/// Gets the month corresponding to a certain date.
		/// </summary>
		private TimelineCtrl GetControlFromDate(DateTime dateResult)
		{		
			// DateTime.MinValue and dates outside the visible range give null; otherwise the first
			// month in row-major order whose range includes the date is returned.
			if (dateResult == DateTime.MinValue)
			{
				return null;
			}
			if (dateResult < this.visibleTimeLineRange.Start || dateResult > this.visibleTimeLineRange.End)
			{
				return null;
			}
			for (int row = 0; row < this.calHeight; row++)
			{
				for (int column = 0; column < this.calWidth; column++)
				{
					TimelineCtrl sel;
					sel = this.calCtrl[row, column];
					if (dateResult >= sel.Range.Start)
					{
						if (dateResult <= sel.Range.End)
						{
							return sel;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets or sets the currently selected date of the Calendar. 
		/// (When it is changed the whole calendar changes so that the month of the date is shown).
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public DateTime CurrentDate
		{
			// The setter clears None, repaints the old and new cells, drops the time of day, then
			// moves the grid so that month comes first, clamped by CurrentMonth.
			get
			{
				return calendarDate;
			}
			set
			{
				noneSelected = false;
				InvalidateDate(calendarDate);
				calendarDate = value.Date;
				InvalidateDate(calendarDate);
				CurrentMonth = calendarDate;
			}
		}

		/// <summary>
		/// Returns the date at the given point of the control.
		/// </summary>
		public DateTime GetDateAt(int x, int y)
		{
			// Only the date area of a cell counts; anything else returns DateTime.MinValue.
			DateAppointment sel = HitTestDay(x, y, true);
			if (sel != null)
				return sel.Date.Date;
			return DateTime.MinValue;
		}

		/// <summary>
		/// Forwards the point's coordinates.
		/// </summary>
		public DateTime GetDateAt(Point pt)
		{
			return this.GetDateAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Uses the current cursor position converted to client coordinates.
		/// </summary>
		public DateTime GetDateAt()
		{
			Point pt = PointToClient( System.Windows.Forms.Cursor.Position );
			return this.GetDateAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Returns the day control of the provided date.
		/// </summary>
		private DateAppointment GetDateControl(DateTime dateResult)
		{
			// Rejects MinValue and out-of-range dates before locating the month and asking it for
			// the day cell.
			if (dateResult == DateTime.MinValue)
			{
				return null;
			}
			if (dateResult < this.visibleTimeLineRange.Start || dateResult > this.visibleTimeLineRange.End)
			{
				return null;
			}
			TimelineCtrl timelineCtrl = GetControlFromDate(dateResult);
			if (timelineCtrl != null)
				return timelineCtrl.FindChild(dateResult);
			return null;
		}

		/// <summary>
		/// Invalidates the area of the day of the provided date.
		/// </summary>
		private void InvalidateDate(DateTime dateResult)
		{
			// Repaints one cell only; dates not visible do nothing.
			DateAppointment dateControl = GetDateControl(dateResult);
			if (dateControl != null)
			{
				Invalidate(dateControl.Rectangle);
			}
		}

		/// <summary>
		/// Arrow keys are claimed as input keys, so they reach OnKeyDown instead of moving focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Down || keyData == Keys.Up || keyData == Keys.Left || keyData == Keys.Right)
				return true;
			return base.IsInputKey(keyData);
		}
		#endregion CalendarDateMethods

		#region SelectedFormatStyle
		/// <summary>
		/// The TimeLineFormatStyle object used to draw the selected days in the Calendar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The TimeLineFormatStyle object used to draw the selected days in the Calendar.")
		]
		public TimeLineFormatStyle SelectedFormatStyle
		{
			// Read-only reference; the designer edits it in place and persists its content.
			get
			{
				return selectedStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeSelectedFormatStyle()
		{
			return this.selectedStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetSelectedFormatStyle()
		{
			this.selectedStyle.Reset();
			Invalidate();
		}
		#endregion SelectedFormatStyle

		#region TrailingFormatStyle
		/// <summary>
		/// The TimeLineFormatStyle used to draw the trailing days.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The TimeLineFormatStyle used to draw the trailing days.")
		]
		public  TimeLineFormatStyle TrailingFormatStyle
		{
			get
			{
				return trailingStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTrailingFormatStyle()
		{
			return this.trailingStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTrailingFormatStyle()
		{
			this.trailingStyle.Reset();
			Invalidate();
		}
		#endregion TrailingFormatStyle

		#region UnOverrided VisualSettings
		/// <summary>
		/// The following members re-expose base properties with `new` only to attach designer and
		/// browsing attributes; they read and write straight through.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}

		[DefaultValue(""),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public new string Text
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

		[DefaultValue(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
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

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new int TabIndex
		{
			get
			{
				return base.TabIndex;
			}
			set
			{
				base.TabIndex = value;
			}
		}

		[DefaultValue(DockStyle.None), Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		public new DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				base.Dock = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}
		#endregion UnOverrided VisualSettings

		#region New Styles

		#region DaysFormatStyle
		/// <summary>
		/// The TimeLineFormatStyle object used to draw the days of the months.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The TimeLineFormatStyle object used to draw the days of the months.")
		]
		public TimeLineFormatStyle DaysFormatStyle
		{
			get
			{
				return daysStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDaysFormatStyle()
		{
			return this.daysStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDaysFormatStyle()
		{
			this.daysStyle.Reset();
			Invalidate();
		}
		#endregion DaysFormatStyle

		#region HeaderFormatStyle
		/// <summary>
		/// The TimeLineFormatStyle used to draw the header in the Calendar control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The TimeLineFormatStyle used to draw the header in the Calendar control.")
		]
		public TimeLineFormatStyle HeaderFormatStyle
		{
			get
			{
				return headerStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeaderFormatStyle()
		{
			return this.headerStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHeaderFormatStyle()
		{
			this.headerStyle.Reset();
			Invalidate();
		}
		#endregion HeaderFormatStyle

		#region DayHeadersFormatStyle
		/// <summary>
		/// The TimeLineFormatStyle object used to draw the section that displays the day of the week.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The TimeLineFormatStyle object used to draw the section that displays the day of the week.")
		]
		public TimeLineFormatStyle DayHeadersFormatStyle
		{
			get 
			{
				return dayHeadersStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDayHeadersFormatStyle()
		{
			return this.dayHeadersStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDayHeadersFormatStyle()
		{
			this.dayHeadersStyle.Reset();
			Invalidate();
		}
		#endregion DayHeadersFormatStyle

		#region MonthBackgroundStyle
		/// <summary>
		/// The CalendarBackgroundStyle object used to draw the background of the month in the Calendar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[
		Description("The CalendarBackgroundStyle object used to draw the background of the month in the Calendar.")
		]
		public TimeLineFormatStyle MonthBackgroundStyle
		{
			get 
			{
				return monthStyle;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeMonthBackgroundStyle()
		{
			return this.monthStyle.ShouldSerialize();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetMonthBackgroundStyle()
		{
			this.monthStyle.Reset();
			Invalidate();
		}
		#endregion MonthBackgroundStyle

		/// <summary>
		/// Arrows move the selection by a day or a week unless a handler already marked the key
		/// handled; each move goes through CurrentDate, which also scrolls the grid.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			if (e.Handled)
				return;

			switch (e.KeyData)
			{
				case Keys.Left :
					CurrentDate = calendarDate.AddDays(-1);
					break;
				case Keys.Right :
					CurrentDate = calendarDate.AddDays(1);
					break;
				case Keys.Up :
					CurrentDate = calendarDate.AddDays(-7);
					break;
				case Keys.Down :
					CurrentDate = calendarDate.AddDays(7);
					break;
			}
		}

		/// <summary>
		/// Refreshes the Calendar´s format styles for the current visual style. 
		/// </summary>
		internal void SetWindowsThemedVisualStyle()
		{
			// For Office2010 and Office2007, a renderer is built from the color scheme cast by
			// integer value. Only the header, selected and trailing styles are re-colored.
			Janus.Windows.Common.Office2007ControlRenderer renderer = null;
			if (this.VisualStyle == VisualStyle.Office2010)
			{
				renderer = Janus.Windows.Common.Office2010SchemeInformation.GetControlRenderer((Janus.Windows.Common.OfficeColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			}
			else if (this.VisualStyle == VisualStyle.Office2007)
			{
				renderer = Janus.Windows.Common.Office2007SchemeInformation.GetControlRenderer((Janus.Windows.Common.Office2007ColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			}
			if (headerStyle != null)
				HeaderFormatStyle.SetColorScheme(this.VisualStyle, WindowsThemedVisualStyle, renderer);
			if (this.selectedStyle != null)
				SelectedFormatStyle.SetColorScheme(this.VisualStyle, WindowsThemedVisualStyle, renderer);
			if (this.trailingStyle != null)
				TrailingFormatStyle.SetColorScheme(this.VisualStyle, WindowsThemedVisualStyle, renderer);
			Invalidate();
		}
		#endregion New Styles

		#region TodayProperties
		[Description("Indicates the color of the frame in today´s date.")]
		public Color TodayRectColor
		{
			// When unset, the getter returns a fixed color for Office2007, another for Office2010,
			// and DarkRed otherwise; only an explicit color is serialized.
			get
			{
				if (todayRectColor.IsEmpty)
				{
					if (this.VisualStyle == VisualStyle.Office2007)
						return Color.FromArgb(187,85,3);
					else if (this.VisualStyle == VisualStyle.Office2010)
						return Color.FromArgb(235,137,0);
					else
						return Color.DarkRed;
				}
				return todayRectColor;
			}
			set
			{
				if (todayRectColor != value)
				{
					todayRectColor = value;
					this.Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeTodayRectColor()
		{
			return !todayRectColor.IsEmpty;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetTodayRectColor()
		{
			TodayRectColor=Color.Empty;
		}

		/// <summary>
		/// Changing the value only repaints; the frame is drawn in DrawHeaderCtrl.
		/// </summary>
		[
		Description("Indicates whether today's date its framed."),
		DefaultValue(true)
		]
		public bool TodayRect
		{
			get
			{
				return todayRect;
			}
			set
			{
				if (todayRect != value)
				{
					todayRect = value;
					Invalidate();
				}
			}
		}
		#endregion TodayProperties

		#region MaxDate And MinDate

		internal DateTime MaxDate
		{
			get
			{
				return maxDate;
			}
			// Compares and stores the date part only. The value is rejected below minDate or after
			// 9998-12-31, and is pushed to the picker. If it falls before the last day of the
			// visible span, the grid moves. Example: 1-month grid at 2020-03-01, so the span ends
			// 2020-04-30. Max 2020-04-10 moves it to 2020-04-01.
			set
			{
				if (maxDate != value.Date)
				{
					if (value.Date < minDate)
					{
						throw new ArgumentOutOfRangeException("CalendarMinDateGreater");
					}
					if (value.Date > new DateTime(9998, 12, 31))
					{
						throw new ArgumentOutOfRangeException(value.ToShortDateString() + "(MaxDate)" + "CalendarDateOutOfRange" + "MaxDate" + " " + "1900/01/01" + ",  " + "2900/01/01" + ". " + "1-1-1-MaxDate");
					}
					maxDate = value.Date;
					this.calendarUpDownControl.max = maxDate;

					DateTime aux = currentMonth.AddMonths(1);
					if (calCtrl.Length > 1)
						aux = currentMonth.AddMonths(calCtrl.Length - 1);
					aux = new DateTime(aux.Year, aux.Month, DateTime.DaysInMonth(aux.Year, aux.Month));

					//If maxDate is before the end of the visible calendar, the calendar moves
					//so the maxDate is in the last month.
					if (maxDate < aux)
					{
						CurrentMonth = maxDate.AddMonths(-(calCtrl.Length - 1));
					}
				}
			}
		}

		/// <summary>
		/// Restores the 9998-12-31 default through the setter.
		/// </summary>
		internal void ResetMaxDate()
		{
			MaxDate = DateTime.MaxValue.Date.AddYears(-1);
		}

		/// <summary>
		/// True when maxDate differs from the 9998-12-31 default.
		/// </summary>
		internal bool ShouldSerializeMaxDate()
		{
			DateTime time1 = maxDate;
			return !time1.Equals(DateTime.MaxValue.Date.AddYears(-1));
		}

		internal DateTime MinDate
		{
			get
			{
				return minDate;
			}
			// Compares and stores the date part only. The value is rejected above maxDate or
			// before 0001-02-01, and is pushed to the picker. When it falls after the first
			// displayed month, the grid moves there.
			set
			{
				if (minDate != value.Date)
				{
					if (value.Date > maxDate)
					{
						throw new ArgumentOutOfRangeException("CalendarMinDateGreater");
					}
					if (value.Date < new DateTime(1, 2, 1))
					{
						throw new ArgumentOutOfRangeException(value.ToShortDateString() + "(MinDate)" + "CalendarDateOutOfRange" + "MinDate" + " " + "1900/01/01" + ", " + "2900/01/01" + " " + "1-1-1-MinDate");
					}
					minDate = value.Date;
					this.calendarUpDownControl.min = minDate;

					//If minDate is after the first month, the calendar moves so the minDate is in the first month.
					if (minDate > CurrentMonth)
					{
						CurrentMonth = minDate;
					}
				}
			}
		}

		/// <summary>
		/// True when minDate differs from the 0001-02-01 default.
		/// </summary>
		internal bool ShouldSerializeMinDate()
		{
			DateTime time1 = minDate;
			return !time1.Equals(DateTime.MinValue.AddMonths(1));
		}

		internal void ResetMinDate()
		{
			MinDate = DateTime.MinValue.AddMonths(1);
		}
		#endregion MaxDate And MinDate

		#region Colors
		public new Color BackColor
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

		/// <summary>
		/// A scheme's window color replaces BackColor only while BackColor is still the default
		/// Window color.
		/// </summary>
		private Color GetBackColor()
		{
			Color backColor = BackColor;
			if (!ShouldSerializeBackColor() && this.WindowsThemedVisualStyle != null)
			{
				backColor = this.WindowsThemedVisualStyle.WindowColor;
			}
			return backColor;
		}

		/// <summary>
		/// A scheme's text color replaces ForeColor only while ForeColor is still ControlText.
		/// </summary>
		internal Color GetForeColor()
		{
			if (ForeColor == SystemColors.ControlText && this.WindowsThemedVisualStyle!=null)
			{
				return this.WindowsThemedVisualStyle.ControlTextColor;
			}
			return base.ForeColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeBackColor()
		{
			return !BackColor.Equals(SystemColors.Window);
		}

		/// <summary>
		/// Default Window color, matching ShouldSerializeBackColor.
		/// </summary>
		public void ResetBackColor()
		{
			BackColor = SystemColors.Window;
		}

		public new Color ForeColor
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeForeColor()
		{
			return !ForeColor.Equals(SystemColors.ControlText);
		}

		/// <summary>
		/// Default ControlText, matching ShouldSerializeForeColor.
		/// </summary>
		public void ResetForeColor()
		{
			base.ForeColor = SystemColors.ControlText;
		}
		#endregion
		
		#region DropDown

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		EditorBrowsable(EditorBrowsableState.Never)]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Owner must be a DropDownOwner, or the cast throws. After measuring and sizing, the
		/// window is attached to the desktop and placed at (rect.X-1, rect.Top). It is clamped
		/// against the virtual screen width and left edge, and flipped above rect when it would
		/// pass the bottom. Example: width 1920, Width 200, X 1800 gives X 1720.
		/// </summary>
		protected internal virtual void Drop(System.Drawing.Rectangle rect, object owner)
		{
			this.isDropped = true;
			this.ownerControl = (DropDownOwner)owner;
			this.PropertyChanged();
			this.ComputeDroppedControlSize();
			this.parentWndProc = DesktopParent.AttachToDesktop(Handle, IntPtr.Zero);

			Point location = new Point(rect.X - 1, rect.Top);

			if (location.X + Width > SystemInformation.VirtualScreen.Width)
			{
				Rectangle r = SystemInformation.VirtualScreen;
				location.X = r.Width - Width;
			}
			if (location.X < SystemInformation.VirtualScreen.Left)
			{
				Rectangle r = SystemInformation.VirtualScreen;
				location.X = r.Left;
			}
			if (location.Y + Height > SystemInformation.VirtualScreen.Height)
			{
				location.Y = rect.Y - Height;
			}

			Location = location;
			DatesArrangement(true);
			Visible = true;
			Update();
		}

		/// <summary>
		/// Sets the flag under an asserted unmanaged-code permission, reverted in finally.
		/// </summary>
		internal void AddException()
		{
			SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			sp.Assert();
			try
			{
				try
				{
					ignoreValidateClparentMouse = true;
				}
				catch
				{
					ignoreValidateClparentMouse = false;
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Does nothing when not dropped, so a second close request, such as WM_CANCELMODE after a
		/// click, does not notify the owner twice. The owner is told whether this was a cancel,
		/// then released.
		/// </summary>
		protected internal virtual void  UnDrop(bool cancel)
		{
			if (!isDropped)
				return;

			UnDropInternal(cancel);

			isDropped = false;

			if (ownerControl != null)
			{
				ownerControl.OnDropListHide(cancel);
				ownerControl = null;
			}
		}

		/// <summary>
		/// Hides the window, detaches it using the saved window procedure, releases capture and
		/// forgets the saved value.
		/// </summary>
		internal void UnDropInternal(bool activateParent)
		{
			isDropped = false;
			Hide();
			DesktopParent.DetachFromDesktop(Handle, parentWndProc);
			TimeLineHelper.SetCapture(this, false);
			parentWndProc = IntPtr.Zero;
		}

		/// <summary>
		/// Lets other code route a key through ProcessDialogKey.
		/// </summary>
		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
		internal bool ProcessDlgKey(System.Windows.Forms.Keys keyData)
		{
			return this.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Return commits and Escape cancels, each after closing the month picker. Page Up and Page
		/// Down move by a month and arrows by a day or week. Handled keys return true; others go to
		/// the base class.
		/// </summary>
		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			switch (keyData)
			{
				case System.Windows.Forms.Keys.Return :
					if (this.calendarUpDownControl != null)
						this.calendarUpDownControl.UnDrop(false);
					this.UnDrop(false);
					break;
				case System.Windows.Forms.Keys.Escape :
					if (this.calendarUpDownControl != null)
						this.calendarUpDownControl.UnDrop(false);
					this.UnDrop(true);
					break;
				case System.Windows.Forms.Keys.Prior :
					CurrentDate = calendarDate.AddMonths(-1);
					break;
				case System.Windows.Forms.Keys.Next :
					CurrentDate = calendarDate.AddMonths(1);
					break;
				case System.Windows.Forms.Keys.Down :
					CurrentDate = calendarDate.AddDays(7);
					break;
				case System.Windows.Forms.Keys.Up :
					CurrentDate = calendarDate.AddDays(-7);
					break;
				case System.Windows.Forms.Keys.Right :
					CurrentDate = calendarDate.AddDays(1);
					break;
				case System.Windows.Forms.Keys.Left :
					CurrentDate = calendarDate.AddDays(-1);
					break;
				default :
					// Other keys may have meaning to other controls
					return base.ProcessDialogKey(keyData);
			}
			return true;
		}

		/// <summary>
		/// Clears the hot look on the previous button before setting it on the new one.
		/// </summary>
		private ButtonItem HotButton
		{
			get
			{
				return hotButton;
			}
			set
			{
				if (hotButton != value)
				{
					if (hotButton != null)
						hotButton.SetHot(false);
					hotButton = value;
					if (hotButton != null)
						hotButton.SetHot(true);
				}
			}
		}

		/// <summary>
		/// Same handover as HotButton, for the pressed look.
		/// </summary>
		private ButtonItem PressedButton
		{
			get
			{
				return pressedButton;
			}
			set
			{
				if (pressedButton != value)
				{
					if (pressedButton != null)
						pressedButton.SetPressed(false);
					pressedButton = value;
					if (pressedButton != null)
						pressedButton.SetPressed(true);
				}
			}
		}

		[
		Localizable(true),
		DefaultValue("Today"),
		Description("Represents the text for the Today button")
		]
		public string TodayText
		{
			get
			{
				return this.todayText;
			}
			set
			{
				this.todayText = value;
			}
		}

		internal string NoneText
		{
			get
			{
				return this.noneText;
			}
			set
			{
				this.noneText = value;
			}
		}

		/// <summary>
		/// A DateTime other than MinValue becomes the new first month after subtracting
		/// monthDifference. With Id 2 and 2021-06-01 chosen, the grid starts at 2021-04-01.
		/// Scrolling then stops and capture is re-taken if dropped.
		/// </summary>
		internal void Callback(object state)
		{
			SetSelectionControl(null);
			if (state != null && (DateTime)state != DateTime.MinValue)
				CurrentMonth = ((DateTime)state).AddMonths(-monthDifference);

			scrolTimer.Enabled = false;
			scrolTimer.Interval = 200;
			if (this.isDropped)
				TimeLineHelper.SetCapture(this, true);
		}

		/// <summary>
		/// Selects today and closes as a commit.
		/// </summary>
		private void TodayButtonClick()
		{
			CurrentDate = DateTime.Today;
			UnDrop(false);
		}

		/// <summary>
		/// Marks that no date is chosen and closes as a commit.
		/// </summary>
		private void NoneButtonClick()
		{
			noneSelected = true;
			UnDrop(false);
		}

		internal bool NoneSelected
		{
			get
			{
				return noneSelected;
			}
			set
			{
				noneSelected = value;
			}
		}

		internal bool ShowCloseButton
		{
			get
			{
				return showCloseButton;
			}
			set
			{
				showCloseButton = value;
			}
		}

		internal bool ShowNoneButton
		{
			get
			{
				return showNoneButton;
			}
			set
			{
				showNoneButton = value;
			}
		}

		internal bool ShowTodayButton
		{
			get
			{
				return showTodayButton;
			}
			set
			{
				showTodayButton = value;
			}
		}

		/// <summary>
		/// Computes the size of the dropped control and places the Today and None buttons.
		/// </summary>
		protected internal void ComputeDroppedControlSize()
		{
			// The grid is fixed at 1x1. Buttons add font height + 15 to the height. Each button is
			// its text width + 8, at least a third of the month width, and both are equalized.
			// They are halved when they do not fit, centered with an 18 px gap, and placed 7 px
			// below the month. Example: month 180 wide, border 8, only Today shown: width is 60,
			// left is (184-60)/2 = 62.
			calHeight = 1;
			calWidth = 1;
			int height;
			Size ctrlSize = templateCtrl.GetCtrlSize();
			height = ctrlSize.Height + borderSize.Height / 2;
			int width = ctrlSize.Width + borderSize.Width / 2;
			int top = ctrlSize.Height + borderSize.Height / 2;
			if (showTodayButton || showNoneButton)
			{
				TextDrawer measurer = new TextDrawer(!this.CompatTimeLine);
				measurer.Alignment = StringAlignment.Center;
				int fontHeight;
				Graphics g = CreateGraphics();
				fontHeight = (int)HeaderFont.GetHeight(g);
				height += fontHeight + 15;
				headerClientArea = new Rectangle(0, ctrlSize.Height, ctrlSize.Width, fontHeight + 15);
				int minButtonWidth = ctrlSize.Width / 3;
				int todayWidth = 0;
				int noneWidth = 0;
				int left;
				if (showTodayButton)
				{
					SizeF textSize = measurer.MeasureString(g, todayText, HeaderFont, 0);
					todayWidth = (int)textSize.Width + 8;
					if (todayWidth < minButtonWidth)
						todayWidth = minButtonWidth;
				}
				if (showNoneButton)
				{
					noneWidth = (int)measurer.MeasureString(g, noneText, HeaderFont, 0).Width + 8;
					if (noneWidth < minButtonWidth)
						noneWidth = minButtonWidth;
				}
				if (todayWidth > noneWidth)
					noneWidth = todayWidth;
				else if (showTodayButton)
					todayWidth = noneWidth;
				int availableWidth = ctrlSize.Width - 3;
				if (todayWidth + noneWidth > availableWidth)
				{
					if (noneText.Length > 0 && todayText.Length > 0)
					{
						todayWidth = availableWidth / 2;
						noneWidth = todayWidth;
					}
					else if (noneText.Length > 0)
						noneWidth = availableWidth;
					else
						todayWidth = availableWidth;
				}
				if (showNoneButton)
				{
					if (showTodayButton && todayText.Length > 0)
					{
						left = (width - (18 + todayWidth + noneWidth)) / 2;
						buttonToday.Bounds = new Rectangle(left, top + 7, todayWidth, fontHeight + 8);
						buttonNone.Bounds = buttonToday.Bounds;
						buttonNone.Bounds.Offset(18 + todayWidth, 0);
					}
					else
					{
						left = (width - noneWidth) / 2;
						buttonNone.Bounds = new Rectangle(left, top + 7, noneWidth, fontHeight + 8);
						buttonToday.Bounds = Rectangle.Empty;
					}
				}
				else if (showTodayButton)
				{
					left = (width - todayWidth) / 2;
					buttonToday.Bounds = new Rectangle(left, top + 7, todayWidth, fontHeight + 8);
					buttonNone.Bounds = Rectangle.Empty;
				}
				g.Dispose();
				g = null;
			}
			else
			{
				headerClientArea = Rectangle.Empty;
				buttonToday.Bounds = Rectangle.Empty;
				buttonNone.Bounds = Rectangle.Empty;
			}
			Size = new Size(ctrlSize.Width + borderSize.Width, height + borderSize.Height);
		}

		/// <summary>
		/// Default visual settings changed, so the scheme and layout are re-resolved.
		/// </summary>
		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			ColorSchemeChanged();
		}

		/// <summary>
		/// The visual style the calendar takes from its TimeLine's DropDownCalendar area.
		/// </summary>
		internal void SetEditBoxStyle(VisualStyle style)
		{
			// Default resolves to the timeline's style; if that is also Default, the current style
			// stays. The styles are re-colored either way.
			if (style == VisualStyle.Default && this.timeLine != null)
				style = this.timeLine.VisualStyle;
			if (style != VisualStyle.Default)
				this.VisualStyle = style;
			this.SetWindowsThemedVisualStyle();
		}

		/// <summary>
		/// Whether the calendar draws with the system themes.
		/// </summary>
		internal void SetThemeSettings(bool themed)
		{
			// Stores the flag only; a scheme's UseThemes still overrides it.
			this.UseThemes = themed;
		}

		private bool canShowDropDownMonths;

		/// <summary>
		/// Whether the designer keeps the month list of the caption open.
		/// </summary>
		internal bool CanShowDropDownMonths
		{
			get { return canShowDropDownMonths; }
		}

		/// <summary>
		/// Stores the flag and repaints.
		/// </summary>
		internal void iChangeShowDropDownMonths(bool value)
		{
			canShowDropDownMonths = value;
			Invalidate();
		}

		internal delegate void DateSelectedHandler(DateTime SelDate);

		#endregion DropDown
		#endregion Drawing_Functions
		#endregion Canvas
	}
}
