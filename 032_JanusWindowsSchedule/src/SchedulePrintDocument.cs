/*
 * Renders the current view of a Schedule control onto printed pages as a PrintDocument, one sheet
 * per OnPrintPage call. For each sheet OnPrintPage takes the margin bounds as printArea, then, for
 * the week, month or day/work-week view, runs a layout method that fills dayViewRowCollection and
 * columnHeaderCollection, a populate method that builds AppointmentDrawer lists, and print methods
 * that draw backgrounds, headers, the time navigator and appointments; header and footer texts and
 * small month calendars come last. Many fields (dayInterval, topOfAppointment, dayAreaLeft,
 * printArea, yCoordBelowLast) are layout state written by layout and date-banner methods and read
 * by drawing methods, so those calls must keep their order. currentPage and pageNumber carry over
 * between calls and decide which sheet or day comes next and when HasMorePages is set. Public
 * properties hold fonts, texts, the time range and paging options; unset ones fall back to the
 * control's own values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// SchedulePrintDocument generates printed output for a Schedule.
    /// </summary>
    /// <remarks>
    /// To print a Schedule first set the properties of this document through code or using the .NET Designer.
    /// Make sure the Schedule property is set after deciding the font and location of headers and footers. Once complete 
    /// use the Print Method to print. Alternatively use a print preview dialog.
    /// </remarks>
    public class SchedulePrintDocument : PrintDocument
    {
        #region Private variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Chooses how GetMonthViewTitle names a printed month view whose first and last dates fall
        /// in different months; it has no effect when both lie in the same month.
        /// </summary>
        private MonthViewHeaderNaming monthViewHeaderNaming;
        /// <summary>
        /// The control being printed; nearly every drawing method dereferences it without a null
        /// check, which is why OnBeginPrint cancels the job while it is null.
        /// </summary>
        private Janus.Windows.Schedule.Schedule schedule = null;
        /// <summary>
        /// Boxed so that null can mean "not set": StartTime then falls back to the control's
        /// WorkStartTime, and only a non-null value is serialized or cleared by ResetStartTime.
        /// </summary>
        private object objStartTime = null;
        private System.Drawing.Font headerFont = null;
        private System.Drawing.Font footerFont = null;
        private string headerLeft = "";
        private string headerCenter = "";
        private string headerRight = "";
        private string footerLeft = "";
        private string footerCenter = "";
        private string footerRight = "";
        /// <summary>
        /// Font of the large date banner drawn above week, month and day views; the setter rejects
        /// null and the reset method recreates it, so it is never null.
        /// </summary>
        private System.Drawing.Font dateHeadingsFont = new Font("Microsoft Sans Serif", 24);
        /// <summary>
        /// Regular and bold fonts of the small month calendars; the bold one marks selected days
        /// and, because bold digits are wider, also sets the width of each day cell.
        /// </summary>
        private System.Drawing.Font monthHeadingsFont;
        private System.Drawing.Font monthHeadingsBFont;
        /// <summary>
        /// TimeSpan.Zero means "not set": EndTime then falls back to the control's WorkEndTime, or
        /// to 24 hours when that is zero as well.
        /// </summary>
        private System.TimeSpan printEndTime = TimeSpan.Zero;
        /// <summary>
        /// Weekday letters or shortest names for the small calendars, filled by SetWeekDays in the
        /// order that starts at the control's first day of week; PrintCalendar reads them by column
        /// index 0 to 6.
        /// </summary>
        private string[] strWeekDays = new string[7];
        /// <summary>
        /// Stays true until FooterCenter is assigned; while true, OnPrintPage overwrites
        /// footerCenter with the current page number before every sheet's footers are drawn.
        /// </summary>
        private bool getFooterCenter = true;
        private bool showDateHeader = true;
        private bool grayShading = true;
        /// <summary>
        /// Layout of one small month calendar, recreated by PrintMonthDayHeadings for each calendar
        /// and then filled and drawn by PrintHeaderSchedule and PrintCalendar.
        /// </summary>
        private MonthLayout calendar;
        /// <summary>
        /// Area holding the day cells or time rows; passed to PaintBackground and used as the left
        /// edge of the outer frames.
        /// </summary>
        private Rectangle dayArea = Rectangle.Empty;

        /// <summary>
        /// Height in pixels shared by layout and drawing: in week and month views it is the header
        /// row height set by GetHeaderHeight, in day views it is the height of one time row set by
        /// GetAppropriateHeight. PrepareDayView resets it to 0 so the next day layout recomputes
        /// it.
        /// </summary>
        private int dayInterval;
        /// <summary>
        /// The cells of the current layout: one ScheduleDay per month or week cell, or one per day
        /// column with its time rows in day views; week and month sheets two reuse the collection
        /// built on sheet one.
        /// </summary>
        private ScheduleDayCollection dayViewRowCollection;
        /// <summary>
        /// Date or weekday header cells of the week and month layouts, each tagged with the column
        /// number that decides on which sheet it is printed.
        /// </summary>
        private StorageArea columnHeaderCollection;

        /// <summary>
        /// The row granularity in use; the code treats its integer value as rows per hour, so 60
        /// divided by it gives minutes per row. GetTimeIntervalBasedOnHeight may step it to a
        /// coarser value when rows would be too short to print.
        /// </summary>
        private Interval timeInterval;

        /// <summary>
        /// X coordinate where the day columns start, right of the time navigator; set by
        /// CalculateTimeNavigatorWidth and again by PrintTimeNavigator with the same formula.
        /// </summary>
        private int dayAreaLeft;
        /// <summary>
        /// Font of the hour numbers in the time navigator; CreateHourFont disposes the previous
        /// instance before building a new one.
        /// </summary>
        private System.Drawing.Font hourFont;
        /// <summary>
        /// Y coordinate of the first timed row in day views; 0 means not yet computed, and
        /// OnPrintPage resets it to 0 before each day-view sheet so the layout recomputes it.
        /// </summary>
        private int topOfAppointment;
        /// <summary>
        /// Running y cursor used while building time rows in the layout methods and while drawing
        /// them in PrintTimeNavigator.
        /// </summary>
        private int topOfDayArea;
        /// <summary>
        /// AppointmentDrawer objects for timed day-view appointments or for week and month pieces;
        /// CreateAppointment, AddApp and the populate methods fill it, PrintAppointments draws it,
        /// and GetNewPosition reads it to stack pieces.
        /// </summary>
        private System.Collections.ArrayList dayViewAppointmentArrayList;
        /// <summary>
        /// Bottom of the last time row, the lower limit of the time bar, navigator and
        /// timed-appointment clipping.
        /// </summary>
        private int yCoordBelowLast;
        /// <summary>
        /// Top of the all-day piece placed most recently, compared with topOfAppointment to decide
        /// whether the all-day area must grow.
        /// </summary>
        private int allDayTop;
        /// <summary>
        /// Width of one day column in day views, used to size all-day pieces.
        /// </summary>
        private int dayWidth;
        /// <summary>
        /// Counts how often an all-day piece pushed topOfAppointment down; a non-zero value after
        /// PrepareAllDayAppointments makes the day layout run again.
        /// </summary>
        private int allDayRowsAdded;
        /// <summary>
        /// Created lazily by GetOutlinePen and then kept for the lifetime of this document, across
        /// sheets and print jobs.
        /// </summary>
        private Pen outLinePen;
        /// <summary>
        /// First lane of row slots, built by PopulateDayViewAppointmentCollection and stored as the
        /// first entry of commonCollection.
        /// </summary>
        private ScheduleAppointment[] copyAppt;
        /// <summary>
        /// Lanes for overlapping day-view appointments: each entry is an array with one slot per
        /// time row of a full day, holding the appointment that occupies that row in that lane; a
        /// lane's index becomes the appointment's layoutColumn.
        /// </summary>
        internal System.Collections.ArrayList commonCollection;
        /// <summary>
        /// Minutes covered by one time row, 60 divided by the integer value of timeInterval, for
        /// example 30 when there are two rows per hour.
        /// </summary>
        private int minutesRepresentation;
        /// <summary>
        /// Left edge of a timed appointment's text, after any images DrawImages placed in front of
        /// it.
        /// </summary>
        private int apptBeginX;
        /// <summary>
        /// White fill and black text brushes, set on the first sheet; the fill is used for
        /// appointments when gray shading is off and the text brush for most printed text.
        /// </summary>
        private Brush appBrush;
        private Brush appFontBrush;
        /// <summary>
        /// All-day AppointmentDrawer objects of day views, emptied and rebuilt by
        /// PrepareAllDayAppointments for each layout pass.
        /// </summary>
        private System.Collections.ArrayList allDayAppointmentArrayList;
        /// <summary>
        /// Font overrides; null makes MonthFont, WeekFont and DayFont return the control's fonts.
        /// GetAppropriateHeight may store a reduced font in dayFont, which then stays in effect.
        /// </summary>
        private System.Drawing.Font monthFont;
        private System.Drawing.Font weekFont;
        private System.Drawing.Font dayFont;
        /// <summary>
        /// Drawing area of the current sheet: starts as the margin bounds, is doubled in width for
        /// two-sheet week and month layouts, and loses 122 pixels at the top to each date banner.
        /// </summary>
        private Rectangle printArea;
        /// <summary>
        /// Width and right edge of one sheet's margin bounds; content laid out beyond pageRight is
        /// shifted left by pageWidth when the second sheet is printed.
        /// </summary>
        private int pageWidth;
        private int pageRight;
        /// <summary>
        /// Whether weekends are actually compressed on the current sheet: set from the
        /// CompressWeekEnds setting or forced on by a two-sheet layout.
        /// </summary>
        private bool compressWeekEndsInUse;
        private bool compressWeekEnds;
        private DayViewPrintMode dayViewPrintMode;
        private System.Drawing.Font pageNumberFont;
        private LayoutPages layoutPages;
        /// <summary>
        /// Week start used by the month layout; GetCompressedWeekends switches it to Monday when
        /// compressing a Sunday-first week.
        /// </summary>
        private ScheduleDayOfWeek firstDayOfWeek = ScheduleDayOfWeek.Sunday;
        /// <summary>
        /// Sheet number of a two-sheet week or month print, 1 or 2; OnPrintPage returns it to 1
        /// after the last sheet.
        /// </summary>
        private int currentPage = 1;
        /// <summary>
        /// Index of the shown day being printed in day views, -1 before the first sheet of a job;
        /// GetOwnerHeader also uses it to pick an owner header.
        /// </summary>
        private int pageNumber = -1;
        /// <summary>
        /// Number of sheets the current week or month layout uses, 1 or 2;
        /// ResolveVariablesInHeaders passes it on to the header and footer tokens.
        /// </summary>
        private int pageCount = 1;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the SchedulePrintDocument class.
        /// </summary>
        public SchedulePrintDocument()
        {
            // The right footer defaults to today's short date, which ShouldSerializeFooterRight
            // treats as the default value.
            footerRight = DateTime.Now.ToShortDateString();
            footerCenter = String.Empty;
            footerLeft = String.Empty;
            headerCenter = String.Empty;
            headerLeft = String.Empty;
            headerRight = String.Empty;
            monthHeadingsFont = new System.Drawing.Font("Microsoft Sans Serif", 6f);
            monthHeadingsBFont = new System.Drawing.Font("Microsoft Sans Serif", 6f, System.Drawing.FontStyle.Bold);
            InitializeComponent();
        }
        #endregion

        #region DisposeResources
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Miscellaneous Methods

        /// <summary>
        /// Replaces the variables of a header or footer template with their current values.
        /// </summary>
        string ResolveVariables(string template, int totalPages, int pageNumber)
        {
            // Replaces the tokens $TIME$, $PAGE TOTAL$, $CURRENT PAGE$, $CURRENT DATE$ and $USER
            // NAME$; string.Replace is case-sensitive, so tokens must be written exactly this way.
            // For example "$CURRENT PAGE$/$PAGE TOTAL$" with totalPages 2 and pageNumber 1 becomes
            // "1/2"; text without tokens comes back unchanged.
            string result = template;
            // The time follows the control's clock: the culture's short time pattern for
            // twelve-hour clocks, otherwise a fixed 24-hour "HH:mm".
            if (schedule.TimeFormat == TimeFormat.TwelveHours)
                result = result.Replace("$TIME$", System.DateTime.Now.ToShortTimeString());
            else
                result = result.Replace("$TIME$", System.DateTime.Now.ToString("HH:mm"));

            result = result.Replace("$PAGE TOTAL$", totalPages.ToString());
            result = result.Replace("$CURRENT PAGE$", pageNumber.ToString());
            result = result.Replace("$CURRENT DATE$", System.DateTime.Today.ToShortDateString());
            result = result.Replace("$USER NAME$", System.Windows.Forms.SystemInformation.UserName);
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating the naming rule of the date header when the Schedule control
        /// is on month view.
        /// </summary>
        [Description("Specifies the rule for printing the date header when the Schedule control is on MonthView."), DefaultValue(MonthViewHeaderNaming.Automatic)]
        public MonthViewHeaderNaming MonthViewHeaderNaming
        {
            get { return monthViewHeaderNaming; }
            set
            {
                monthViewHeaderNaming = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the dates displayed in the Schedule will be printed.
        /// </summary>
        [Description("Specifies whether the header displaying the date is printed."), DefaultValue(true)]
        public bool ShowDateHeader
        {
            get { return showDateHeader; }
            set
            {
                showDateHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets the Schedule control to print.
        /// </summary>
        [Description("The Schedule control to print."), DefaultValue(null)]
        public Janus.Windows.Schedule.Schedule Schedule
        {
            get { return schedule; }
            set
            {
                // Assigning null or the control already set does nothing, so the printed control
                // cannot be cleared through this setter. A new control's CompressWeekEnds and
                // Interval are copied at assignment, replacing any CompressWeekEnds value set
                // earlier on this document.
                if (value != schedule)
                {
                    if (value != null)
                    {
                        schedule = value;
                        compressWeekEnds = this.Schedule.CompressWeekEnds;
                        timeInterval = schedule.Interval;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the start time to print for the day view.
        /// </summary>
        [Localizable(true), Description("Indicates the start time to print for the day view.")]
        public TimeSpan StartTime
        {
            // Falls back to the control's WorkStartTime when no start time was set, and to
            // midnight when no control is assigned either.
            get { return objStartTime != null ? (TimeSpan)objStartTime : schedule != null ? schedule.WorkStartTime : TimeSpan.Zero; }
            set { objStartTime = value; }
        }

        /// <summary>
        /// Used to determine if the StartTime should be serialized.
        /// </summary>
        public bool ShouldSerializeStartTime()
        {
            return objStartTime != null;
        }

        /// <summary>
        /// Causes the StartTime to be reset to its default value.
        /// </summary>
        public void ResetStartTime()
        {
            objStartTime = null;
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SchedulePrintDocument));
        }

        /// <summary>
        /// Gets or sets the end time to print for the day view.
        /// </summary>
        [Localizable(true), Description("Gets or sets a value indicating the end time to print for the day view.")]
        public TimeSpan EndTime
        {
            get
            {
                // A non-zero stored end time wins; without a control the stored value, possibly
                // zero, is returned; otherwise the control's WorkEndTime, or 24 hours when that is
                // zero. Assigning TimeSpan.Zero therefore restores the fallback.
                if (!printEndTime.Equals(TimeSpan.Zero) || schedule == null)
                    return printEndTime;
                else
                    return schedule.WorkEndTime != TimeSpan.Zero ? schedule.WorkEndTime : new TimeSpan(24, 0, 0);
            }
            set
            {
                // PrepareDayView writes its rounded end time through this setter, so the rounded
                // value stays stored after a day-view print.
                if (printEndTime != value)
                {
                    printEndTime = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEndTime()
        {
            return !printEndTime.Equals(TimeSpan.Zero);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetEndTime()
        {
            printEndTime = TimeSpan.Zero;
        }

        /// <summary>
        /// Gets or sets the Font object used for the text displayed in the header section of the page.
        /// </summary>
        [Localizable(true), Description("The Font object to apply to the text displayed on the header section.")]
        public System.Drawing.Font HeaderFont
        {
            // Falls back to Control.DefaultFont while no header font is set, and ResetHeaderFont
            // returns to that fallback; FooterFont works the same way.
            get { return headerFont == null ? Control.DefaultFont : headerFont; }
            set
            {
                headerFont = value;
            }
        }

        /// <summary>
        /// Used to determine if the HeaderFont should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderFont()
        {
            return headerFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHeaderFont()
        {
            headerFont = null;
        }

        /// <summary>
        /// Gets or sets the Font object used for the text displayed in the footer section of the page.
        /// </summary>
        [Localizable(true), Description("The Font object to apply to the text displayed on the footer section.")]
        public System.Drawing.Font FooterFont
        {
            get { return footerFont == null ? Control.DefaultFont : footerFont; }
            set
            {
                footerFont = value;
            }
        }

        /// <summary>
        /// Used to determine if the FooterFont should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFooterFont()
        {
            return footerFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFooterFont()
        {
            footerFont = null;
        }


        /// <summary>
        /// Gets or sets the text displayed in the left corner of the header section.
        /// </summary>
        [Localizable(true), Description("The text displayed in the header section on the left corner of the page."), DefaultValue("")]
        public string HeaderLeft
        {
            get { return headerLeft; }
            set
            {
                headerLeft = value;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in the center of the header section.
        /// </summary>
        [Localizable(true), Description("The text displayed in the header section on the center of the page."), DefaultValue("")]
        public string HeaderCenter
        {
            get { return headerCenter; }
            set
            {
                headerCenter = value;
            }
        }
        /// <summary>
        /// Gets or sets the text displayed in the right corner of the header section.
        /// </summary>
        [Localizable(true), Description("The text displayed in the header section on the right corner of the page."), DefaultValue("")]
        public string HeaderRight
        {
            get { return headerRight; }
            set
            {
                headerRight = value;
            }
        }
        /// <summary>
        /// Gets or sets the text displayed in the left corner of the footer section.
        /// </summary>
        [Localizable(true), Description("The text displayed in the footer section on the left corner of the page."), DefaultValue("")]
        public string FooterLeft
        {
            get { return footerLeft; }
            set
            {
                footerLeft = value;
            }
        }
        /// <summary>
        /// Gets or sets the text displayed in the center of the footer section.
        /// </summary>
        [Localizable(true), Description("The text displayed in the footer section on the center of the page."), DefaultValue("")]
        public string FooterCenter
        {
            get { return footerCenter; }
            set
            {
                footerCenter = value;
                // Assigning any text, even an empty string, turns off the automatic page number
                // that OnPrintPage writes into the center footer, for the rest of this document's
                // life.
                getFooterCenter = false;
            }
        }
        [Localizable(true), Description("The text displayed in the footer section on the right corner of the page.")]
        public string FooterRight
        {
            get { return footerRight; }
            set { footerRight = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFooterRight()
        {
            // FooterRight counts as default, and is not serialized, while it equals today's short
            // date compared without case.
            string tmpStr = System.DateTime.Today.ToShortDateString();
            return string.Compare(tmpStr, footerRight, true) != 0;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFooterRight()
        {
            FooterRight = System.DateTime.Today.ToShortDateString();
        }

        /// <summary>
        /// Prints the header and footer texts around the given page area.
        /// </summary>
        private void ResolveVariablesInHeaders(Graphics g, int x, int y, int width, int height)
        {
            Size size = Size.Empty;
            System.Drawing.StringFormat textFormat = new StringFormat();
            // Each text is vertically centered in a box exactly as tall as its measured size, and
            // never wraps.
            textFormat.LineAlignment = StringAlignment.Center;
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle headerFooterBounds = Rectangle.Empty;


            // These locals shadow the fields: for week and month views they start as pageCount and
            // currentPage. For day views the local pageNumber becomes 1 in PagePerView mode or the
            // count of shown days otherwise, and totalCount becomes the field pageNumber plus one.
            // totalCount is then passed as ResolveVariables' totalPages and the local pageNumber
            // as its pageNumber.
            int pageNumber = pageCount;
            int totalCount = currentPage;
            if (schedule.View == ScheduleView.DayView || schedule.View == ScheduleView.WorkWeek)
            {
                if (dayViewPrintMode == DayViewPrintMode.PagePerView)
                {
                    pageNumber = 1;
                }
                else
                {
                    pageNumber = schedule.shownDays.Count;
                }

                totalCount = this.pageNumber + 1;
            }

            string strHeaderLeft, strHeaderCenter, strFooterLeft, strFooterCenter, strHeaderRight, strFooterRight;
            if (this.headerLeft.Length > 0)
            {
                strHeaderLeft = ResolveVariables(headerLeft, totalCount, pageNumber);
                size = g.MeasureString(strHeaderLeft, this.HeaderFont, 0, textFormat).ToSize();
                // Headers end at y, so they sit above the top margin; the extra pixel in width and
                // height keeps the truncated measured size from clipping the text.
                headerFooterBounds = new Rectangle(x, y - size.Height, size.Width + 1, size.Height + 1);
                g.DrawString(strHeaderLeft, this.HeaderFont, appFontBrush, headerFooterBounds, textFormat);
            }
            if (this.headerCenter.Length > 0)
            {
                strHeaderCenter = ResolveVariables(headerCenter, totalCount, pageNumber);
                size = g.MeasureString(strHeaderCenter, this.HeaderFont, 0, textFormat).ToSize();
                // Centered over the margin width: x plus half the width left over after the text.
                headerFooterBounds = new Rectangle(x + (width - size.Width) / 2, y - size.Height, size.Width + 1, size.Height + 1);
                g.DrawString(strHeaderCenter, this.HeaderFont, appFontBrush, headerFooterBounds, textFormat);
            }

            if (this.footerLeft.Length > 0)
            {
                strFooterLeft = ResolveVariables(footerLeft, totalCount, pageNumber);
                size = g.MeasureString(strFooterLeft, this.FooterFont, 0, textFormat).ToSize();
                // Footers start at y + height, just below the bottom margin.
                headerFooterBounds = new Rectangle(x, y + height, size.Width + 1, size.Height + 1);
                g.DrawString(strFooterLeft, this.FooterFont, appFontBrush, headerFooterBounds, textFormat);
            }

            if (this.footerCenter.Length > 0)
            {
                strFooterCenter = ResolveVariables(footerCenter, totalCount, pageNumber);
                size = g.MeasureString(strFooterCenter, this.FooterFont, 0, textFormat).ToSize();
                headerFooterBounds = new Rectangle(x + (width - size.Width) / 2, y + height, size.Width + 1, size.Height + 1);
                g.DrawString(strFooterCenter, this.FooterFont, appFontBrush, headerFooterBounds, textFormat);
            }
            // Set only after the left and center texts are drawn, so the right-to-left direction
            // applies to the right header and footer only.
            textFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            if (this.headerRight.Length > 0)
            {
                strHeaderRight = ResolveVariables(headerRight, totalCount, pageNumber);
                size = g.MeasureString(strHeaderRight, this.HeaderFont, 0, textFormat).ToSize();
                // Right-aligned by placing the box so that it ends at the right margin.
                headerFooterBounds = new Rectangle(x + width - size.Width, y - size.Height, size.Width + 1, size.Height + 1);
                g.DrawString(strHeaderRight, this.HeaderFont, appFontBrush, headerFooterBounds, textFormat);
            }

            if (this.footerRight.Length > 0)
            {
                strFooterRight = ResolveVariables(footerRight, totalCount, pageNumber);
                size = g.MeasureString(strFooterRight, this.FooterFont, 0, textFormat).ToSize();
                headerFooterBounds = new Rectangle(x + width - size.Width, y + height, size.Width + 1, size.Height + 1);
                g.DrawString(strFooterRight, this.FooterFont, appFontBrush, headerFooterBounds, textFormat);
            }
            textFormat.Dispose();
            textFormat = null;

        }

        /// <summary>
        /// Gets or sets the Font to be used to draw date headings.
        /// </summary>
        [Localizable(true), Description("The Font object to apply to the text displayed on the date header section.")]
        public System.Drawing.Font DateHeadingsFont
        {
            get { return dateHeadingsFont; }
            set
            {
                // The stored font is never null, so null always differs from it and is always
                // rejected with ArgumentNullException.
                if (dateHeadingsFont != value)
                {
                    if (value == null)
                        throw new ArgumentNullException();
                    dateHeadingsFont = value;

                }
            }
        }
        /// <summary>
        /// Checks if the DateHeadingsFont should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDateHeadingsFont()
        {
            // Compares with a freshly created default font; Font equality compares the font's
            // properties, so a font equal to the default is not serialized.
            return !(this.dateHeadingsFont.Equals(new System.Drawing.Font("Microsoft Sans Serif", 24)));
        }
        /// <summary>
        /// Sets the DateHeadingsFont to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDateHeadingsFont()
        {
            this.dateHeadingsFont = new System.Drawing.Font("Microsoft Sans Serif", 24);
        }

        /// <summary>
        /// Converts a schedule day of week into a system day of week.
        /// </summary>
        private System.DayOfWeek GetDayOfWeek(ScheduleDayOfWeek day)
        {
            // Sunday and any value not listed map to DayOfWeek.Sunday through the final return.
            switch (day)
            {
                case ScheduleDayOfWeek.Monday:
                    return DayOfWeek.Monday;
                case ScheduleDayOfWeek.Tuesday:
                    return DayOfWeek.Tuesday;
                case ScheduleDayOfWeek.Wednesday:
                    return DayOfWeek.Wednesday;
                case ScheduleDayOfWeek.Thursday:
                    return DayOfWeek.Thursday;
                case ScheduleDayOfWeek.Friday:
                    return DayOfWeek.Friday;
                case ScheduleDayOfWeek.Saturday:
                    return DayOfWeek.Saturday;
            }
            return DayOfWeek.Sunday;
        }

        #endregion

        #region Draw month view

        /// <summary>
        /// Checks if the culture uses the shortest day names for the weekday headings
        /// </summary>
        private bool IsTwoLetterCulture()
        {
            // Compares the current culture name, ignoring case, with six fixed Arabic and Hebrew
            // culture names; only these get the culture's shortest day names, every other culture
            // gets the first letter of the abbreviated name.
            string CurrentCulture = System.Globalization.CultureInfo.CurrentCulture.Name;
            if (string.Compare(CurrentCulture, "ar-SA", true) == 0 || string.Compare(CurrentCulture, "ar-JO", true) == 0)
                return true;

            if (string.Compare(CurrentCulture, "ar-KW", true) == 0 || string.Compare(CurrentCulture, "ar-LB", true) == 0)
                return true;

            if (string.Compare(CurrentCulture, "ar-AE", true) == 0)
                return true;

            if (string.Compare(CurrentCulture, "he-IL", true) == 0)
                return true;

            return false;
        }


        /// <summary>
        /// Stores the weekday array
        /// </summary>
        private void SetWeekDays()
        {
            bool shortname = IsTwoLetterCulture();
            string strWeekDay;

            // Index 0 to 6 of the first weekday of the printed week; the loop below wraps it at 7
            // back to 0.
            int day = (int)ScheduleUtility.ToDayOfWeek(schedule.FirstDayOfWeek);

            for (int i = 0; i < 7; i++)
            {

                // Wrap example: with Monday (1) as first day, i = 6 reaches 7 and becomes 0, so
                // the seventh column is Sunday.
                if (day == 7) day = 0;

                strWeekDay = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetAbbreviatedDayName((DayOfWeek)day);
                if (shortname == false)
                {
                    // Keeps only the first character of the abbreviated name, so "Tue" becomes "T"
                    // and two days may share a letter.
                    strWeekDay = strWeekDay.Substring(0, 1);
                }
                else
                {
                    strWeekDay = System.Globalization.DateTimeFormatInfo.CurrentInfo.GetShortestDayName((DayOfWeek)day);
                }

                strWeekDays[i] = strWeekDay;

                day += 1;

            }
        }

        /// <summary>
        /// Prepares the small month calendar at the given location
        /// </summary>
        private void PrintMonthDayHeadings(Graphics g, Point pt)
        {
            // Any exception while building or sizing the calendar is swallowed, so a failure
            // leaves the calendar without a finished layout rather than stopping the page.
            try
            {
                // A new layout is created for every small calendar, so the second, left-hand
                // calendar does not reuse the right one's state.
                calendar = new MonthLayout(null, "AAAAAA,AAAAAA");

                Size dayRect;
                SizeF size;

                // Cell height comes from the height of two digits in the regular font plus 6
                // pixels.
                size = g.MeasureString("00", monthHeadingsFont);
                dayRect = new Size((int)size.Width, (int)size.Height);
                int dayHeight = dayRect.Height + 6;

                // Cell width and header height come from the bold font, because selected days are
                // drawn bold and must still fit.
                size = g.MeasureString("00", monthHeadingsBFont);
                dayRect = new Size((int)size.Width, (int)size.Height);
                int dayWidth = dayRect.Width + 2;
                int dayHeader = dayRect.Height + 3;

                for (int i = 0; i < 7; i++)
                {
                    size = g.MeasureString(strWeekDays[i], monthHeadingsFont);
                    dayRect = new Size((int)size.Width, (int)size.Height);
                    // Widens cells for longer weekday names: a name whose width plus 4 exceeds the
                    // cell makes the cell that name's width plus 2.
                    if (dayRect.Width + 4 > dayWidth)
                        dayWidth = dayRect.Width + 2;
                }

                // Spacing is two thirds of a cell; the title strip spans two spacings plus seven
                // cells, for example 15-pixel cells give 9 + 9 + 105 = 123 pixels.
                int monthHeadingSpacing = (int)(dayWidth * 0.66);
                Rectangle headingArea = new Rectangle(pt.X, pt.Y, monthHeadingSpacing * 2 + dayWidth * 7, dayHeight);

                calendar.TitleBounds = headingArea;
                calendar.Layout(dayWidth, dayHeader, monthHeadingSpacing, new Point(0, 0));
            }
            catch { }

        }
        /// <summary>
        /// Draws text with the given alignments and optional no-wrap; a null brush draws nothing,
        /// while the format object is still created and disposed.
        /// </summary>
        private void PrintString(Graphics g, string r, System.Drawing.Font p, Brush q, RectangleF rectangle, StringAlignment horizontalAlignment, StringAlignment verticalAlignment, bool noWrap)
        {
            StringFormat s = new StringFormat();

            s.Alignment = horizontalAlignment;
            s.LineAlignment = verticalAlignment;
            if (noWrap)
            {
                s.FormatFlags = StringFormatFlags.NoWrap;
            }

            if (q != null)
            {
                g.DrawString(r, p, q, rectangle, s);
            }

            s.Dispose();
            s = null;
        }

        /// <summary>
        /// Draws the weekday headings and days of a small month calendar
        /// </summary>
        private void PrintCalendar(Graphics g, MonthLayout calendar)
        {
            // Day numbers and weekday letters are right-aligned and vertically centered in their
            // cells, on one line.
            StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Far;
            textFormat.LineAlignment = StringAlignment.Center;
            textFormat.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF layoutRect;
            Rectangle day;


            Pen noUnselectedPen = null;

            // With shading the header underline uses the darkened control color of the active
            // color scheme, or ControlDark without a scheme; without shading it is black.
            if (grayShading)
            {
                Color monthBackColor = SystemColors.ControlDark;
                if (schedule.GetActiveColorScheme() != null)
                {
                    monthBackColor = schedule.GetActiveColorScheme().ControlColor;
                    monthBackColor = ControlPaint.Dark(monthBackColor, 0);
                }
                noUnselectedPen = new Pen(monthBackColor);
            }
            else
                noUnselectedPen = new Pen(Color.Black);

            for (int i = 0; i < 7; i++)
            {
                MonthLayoutCell d = calendar.GetDayHeader(i);
                day = d.Bounds;
                // One pixel shorter so the underline drawn at Bottom stays inside the header cell.
                day.Height -= 1;
                g.DrawLine(noUnselectedPen, day.Left, day.Bottom, day.Right, day.Bottom);
                layoutRect = day;
                g.DrawString(strWeekDays[i], monthHeadingsFont, appFontBrush, layoutRect, textFormat);
            }

            Brush grayTextBrush = null;
            if (schedule.GetActiveColorScheme() != null)
                grayTextBrush = new System.Drawing.SolidBrush(schedule.GetActiveColorScheme().GrayTextColor);
            else
                grayTextBrush = new System.Drawing.SolidBrush(SystemColors.GrayText);

            // Six week rows of seven days; trailing days outside the month are drawn gray and
            // selected days bold.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    MonthLayoutCell d = calendar.GetDay(i, j);
                    Brush brsh;
                    if (d.Trailing)
                        brsh = grayTextBrush;
                    else
                        brsh = appFontBrush;

                    day = d.Bounds;
                    layoutRect = day;

                    System.Drawing.Font fnt;
                    if (d.Selected)
                        fnt = monthHeadingsBFont;
                    else
                        fnt = monthHeadingsFont;

                    g.DrawString(d.Text, fnt, brsh, layoutRect, textFormat);
                }
            }

            noUnselectedPen.Dispose();
            grayTextBrush.Dispose();
            textFormat.Dispose();
            textFormat = null;
        }
        /// <summary>
        /// Same mapping as GetDayOfWeek but into CalendarDayOfWeek, again with Sunday as the
        /// fallback for anything unlisted.
        /// </summary>
        private CalendarDayOfWeek GetCalendarDayOfWeek(ScheduleDayOfWeek day)
        {
            switch (day)
            {
                case ScheduleDayOfWeek.Monday:
                    return CalendarDayOfWeek.Monday;
                case ScheduleDayOfWeek.Tuesday:
                    return CalendarDayOfWeek.Tuesday;
                case ScheduleDayOfWeek.Wednesday:
                    return CalendarDayOfWeek.Wednesday;
                case ScheduleDayOfWeek.Thursday:
                    return CalendarDayOfWeek.Thursday;
                case ScheduleDayOfWeek.Friday:
                    return CalendarDayOfWeek.Friday;
                case ScheduleDayOfWeek.Saturday:
                    return CalendarDayOfWeek.Saturday;
            }
            return CalendarDayOfWeek.Sunday;
        }

        /// <summary>
        /// Prints the small month calendars in the top right corner of the page
        /// </summary>
        private void PrintHeaderSchedule(Graphics g, Rectangle bounds)
        {

            // The right calendar begins 110 pixels left of the right margin and 5 below the top,
            // over the right end of the date banner.
            Point pt = new Point(bounds.Right - 110, bounds.Top + 5);

            // SetWeekDays must run before PrintMonthDayHeadings, which measures the weekday names
            // it stores.
            SetWeekDays();
            PrintMonthDayHeadings(g, pt);

            DateTime first = DateTime.MinValue;
            DateTime end = DateTime.MinValue;

            // With a valid range the right calendar shows the month of the range end and first
            // holds the range start; otherwise only the first shown date is used and first stays
            // MinValue, so no second calendar is drawn.
            if (schedule.IsValidRange())
            {
                DateRange range = schedule.DateRange;
                first = range.Start;
                end = schedule.DateRange.End;
            }
            else
                end = schedule.Dates[0];

            calendar.Year = end.Year;
            calendar.Month = end.Month;
            calendar.FillDays(false, false, GetCalendarDayOfWeek(schedule.FirstDayOfWeek));
            PrintString(g, calendar.Title, monthHeadingsFont, appFontBrush, calendar.TitleBounds, StringAlignment.Center, StringAlignment.Center, false);
            PrintCalendar(g, calendar);

            // A second calendar 110 pixels further left shows the start month when the range
            // crosses a month boundary: a range from the 28th of one month into the next prints
            // the later month on the right and the earlier on the left.
            if (first != DateTime.MinValue &&
                first.Month != end.Month)
            {
                pt.Offset(-110, 0);
                PrintMonthDayHeadings(g, pt);

                calendar.Year = first.Year;
                calendar.Month = first.Month;
                calendar.FillDays(false, false, GetCalendarDayOfWeek(schedule.FirstDayOfWeek));
                PrintString(g, calendar.Title, monthHeadingsFont, appFontBrush, calendar.TitleBounds, StringAlignment.Center, StringAlignment.Center, false);
                PrintCalendar(g, calendar);
            }
        }
        #endregion

        #region Draw week view

        /// <summary>
        /// Use this method to calculate the header height
        /// </summary>
        private void GetHeaderHeight(Graphics g)
        {
            // Header row height is the line height of the view's font plus 3 pixels;
            // LayoutWeekView and LayoutMonthView read it from dayInterval.
            Font f = GetAppropriateFont();
            dayInterval = (int)f.GetHeight(g) + 3;
        }

        /// <summary>
        /// Copies the settings of the schedule's cell for the given date into a cell.
        /// </summary>
        private void GetCalendarObject(ScheduleDay arrayList, DateTime arraylistDate)
        {
            // Copies only the FormatStyle of the control's shown day for that date; a date the
            // control does not show keeps the new cell's own style.
            ScheduleDay newArrayList = schedule.shownDays.GetDay(arraylistDate);
            if (newArrayList != null)
                arrayList.FormatStyle = newArrayList.FormatStyle;
        }

        /// <summary>
        /// Lays out the day cells of the week view
        /// </summary>
        private void LayoutWeekView(Graphics g)
        {
            // Sets dayInterval first, since the owner-header offset and the header rows of the
            // cells depend on it.
            GetHeaderHeight(g);

            int yCoord = printArea.Top;
            int formatCalHeight = printArea.Height;
            // When the owner header is shown it takes one header row at the top of every column.
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                yCoord += dayInterval;
                formatCalHeight -= dayInterval;
            }
            // Week cells form two columns of three rows; the leftover pixels plus one are kept for
            // the last cell of each column and for the second column.
            int eachDayHeight = formatCalHeight / 3;
            int eachDayWidth = printArea.Width / 2;
            int remainingWidth = printArea.Width % 2;
            int remainingHeight = formatCalHeight % 3;
            remainingWidth += 1;
            remainingHeight += 1;

            Rectangle headerRectangle = Rectangle.Empty;

            // Saturday and Sunday share one slot split in two halves, Sunday taking the odd pixel.
            int halfDayHeight = eachDayHeight / 2;
            int halfDayRemainder = eachDayHeight % 2;
            int counter = 1;

            int xCoord = printArea.Left;
            dayArea = printArea;

            dayViewRowCollection = new ScheduleDayCollection();
            columnHeaderCollection = new StorageArea();

            int columnNumber = 1;
            foreach (ScheduleDay arrayList in schedule.shownDays)
            {
                // counter reaches 2 when the first column has ended, so the first cell of the
                // second column adds the leftover horizontal pixels to the width.
                if (counter == 2)
                {
                    eachDayWidth += remainingWidth;
                    halfDayRemainder += remainingWidth;

                    counter = 0;
                }

                ScheduleDay dr = new ScheduleDay(arrayList.Date);
                dr.Column = columnNumber;
                this.GetCalendarObject(dr, arrayList.Date);
                int shiftHeight = eachDayHeight;

                DateTime cellDate = dr.Date;

                if (cellDate.DayOfWeek == DayOfWeek.Saturday)
                {
                    headerRectangle = new Rectangle(xCoord, yCoord, eachDayWidth, halfDayHeight);
                    dr.Bounds = headerRectangle;
                    shiftHeight = halfDayHeight;
                }
                else if (cellDate.DayOfWeek == DayOfWeek.Sunday)
                {
                    headerRectangle = new Rectangle(xCoord, yCoord, eachDayWidth, halfDayHeight + halfDayRemainder);
                    dr.Bounds = headerRectangle;
                    shiftHeight = halfDayHeight + halfDayRemainder;
                }
                else
                {
                    headerRectangle = new Rectangle(xCoord, yCoord, eachDayWidth, eachDayHeight);
                    dr.Bounds = headerRectangle;
                }

                // A cell is the last of its column when one more cell of its height would pass the
                // bottom; it absorbs the leftover height. Example with a 600-pixel area starting
                // at 0: Monday 0 to 200, Tuesday 200 to 400, and Wednesday ends at 600, closing
                // the column.
                if (headerRectangle.Bottom + shiftHeight > printArea.Bottom)
                {
                    dr.Bounds.Height += remainingHeight;
                    // Saturday never closes a column, because its Sunday half must follow below it
                    // in the same slot.
                    if (dr.Date.DayOfWeek != System.DayOfWeek.Saturday)
                    {
                        xCoord += eachDayWidth;
                        yCoord = printArea.Top;

                        if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                            yCoord += dayInterval;

                        counter += 1;
                        // In OnePage mode every cell keeps column 1; otherwise the column number
                        // rises so the second sheet can select its cells.
                        if (this.layoutPages != Janus.Windows.Schedule.LayoutPages.OnePage)
                            columnNumber += 1;
                    }
                }
                else
                    yCoord += shiftHeight;

                dayViewRowCollection.Add(dr);
            }
            // Headers need the finished cell bounds, and appointments need the header row height,
            // so both run after the loop.
            BuildWeekViewHeaders(g);
            PopulateWeekViewAppointments();
        }

        /// <summary>
        /// Creates the date headers of the week view
        /// </summary>
        private void BuildWeekViewHeaders(Graphics g)
        {
            bool validity = true;
            string date;
            // The header style is built only to measure with the header font, and is disposed at
            // the end.
            ScheduleFormatStyle format = new ScheduleFormatStyle(PredefinedStyle.Header);
            format.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);

            foreach (ScheduleDay dayCell in dayViewRowCollection)
            {
                DateTime cellDate = dayCell.Date;
                date = cellDate.ToLongDateString();
                Rectangle bounds = dayCell.Bounds;
                bounds.Height = dayInterval;
                // Headers of the second column are made one pixel narrower.
                if (dayCell.Column == 2)
                    bounds.Width -= 1;

                StorageInfo hrow = new StorageInfo(bounds, date);
                hrow.setColumn(dayCell.Column);
                hrow.setDate(dayCell.Date);

                int requiredwidth = (int)g.MeasureString(date, GetFormatFont(format), 0).Width;
                // One long date that does not fit invalidates the long format for every header.
                if (requiredwidth >= hrow.storeBounds.Width)
                    validity = false;

                columnHeaderCollection.addItem(hrow);
            }

            // A custom date format wins over both long and short dates and is formatted with the
            // application culture; a format that throws leaves an empty header text.
            if (schedule.CustomDateFormat != "")
            {
                foreach (StorageInfo item in columnHeaderCollection)
                {
                    try
                    {
                        DateTime itemDate = item.getDate();
                        date = itemDate.Date.ToString(schedule.CustomDateFormat, Application.CurrentCulture);
                    }
                    catch
                    {
                        date = "";
                    }

                    item.setHeaderBackgroundText(date);
                }
            }
            else if (!validity)
            {
                // All headers switch to the short date together, not only those that overflowed.
                foreach (StorageInfo item in columnHeaderCollection)
                {
                    DateTime cellDate = item.getDate();
                    date = cellDate.Date.ToShortDateString();
                    item.setHeaderBackgroundText(date);
                }
            }
            format.DisposeResources();
        }

        /// <summary>
        /// Draws the day cells of the month view between the given columns
        /// </summary>
        private void PrintMonthDays(Graphics g, int firstColumn, int lastColumn)
        {
            // Without shading the grid is black; otherwise the control's grid line pen is used.
            Pen linePen = null;
            if (!grayShading)
                linePen = Pens.Black;
            else
                linePen = schedule.GetGridLinePen();

            StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Far;
            textFormat.LineAlignment = StringAlignment.Near;
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
            ScheduleFormatStyle dayStyle = null;
            // The control paints its background into the day area first, so the cells drawn
            // afterwards lie on top of it.
            schedule.PaintBackground(g, printArea, dayArea, schedule.BackgroundImage, dayArea);

            foreach (ScheduleDay dayCell in dayViewRowCollection)
            {
                Rectangle bounds = dayCell.Bounds;
                // Only cells in the given column range are drawn; on the second sheet they move
                // left by one sheet width, so column 4 of a six-column layout lands at the left
                // margin.
                if (dayCell.Column <= lastColumn && dayCell.Column >= firstColumn)
                {
                    if (currentPage > 1)
                        bounds.X -= pageWidth;

                    DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.MonthViewDay, bounds, dayCell);
                    schedule.RaiseDrawScheduleArea(drawArgs);
                    // An owner-draw handler that sets Handled replaces the whole cell, borders and
                    // text included.
                    if (!drawArgs.Handled)
                    {
                        // Style is layered: the month-day style, then the alternating style for
                        // even-numbered months, then the cell's own style; for example February,
                        // month 2, takes the alternating style.
                        dayStyle = new ScheduleFormatStyle(schedule.MonthDaysFormatStyle);
                        if (dayCell.Date.Month % 2 == 0)
                            dayStyle = dayStyle.Override(schedule.AlternatingMonthDaysFormatStyle);
                        if (dayCell.FormatStyle != null)
                            dayStyle = dayStyle.Override(dayCell.FormatStyle);

                        if (grayShading)
                        {
                            Brush backBrush = dayStyle.GetBackBrush(bounds);
                            if (backBrush != null)
                                g.FillRectangle(backBrush, bounds);
                        }
                        // Each cell draws only its right and bottom borders; the frame drawn after
                        // the loop closes the outer left and top edges.
                        g.DrawLine(linePen, bounds.Right, bounds.Top, bounds.Right, bounds.Bottom - 1);
                        g.DrawLine(linePen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                        // Shrinks the rectangle so the date text, right-aligned at the top, stays
                        // off the border lines.
                        bounds.Inflate(-1, -1);
                        bounds.Width -= 1;
                        if (grayShading)
                        {
                            Brush textBrush = dayStyle.GetForeBrush(schedule._ControlTextColor);
                            if (textBrush != null)
                                g.DrawString(dayCell.Text, dayStyle.ResolveFont(MonthFont), textBrush, bounds, textFormat);
                        }
                        else
                            g.DrawString(dayCell.Text, dayStyle.ResolveFont(MonthFont), appFontBrush, bounds, textFormat);

                        dayStyle.DisposeResources();
                    }
                }
            }
            // Headers are drawn after the cells so they cover the top edge of the first row.
            PrintColumnHeaders(g, firstColumn, lastColumn);
            g.DrawRectangle(linePen, dayArea.Left, printArea.Top, pageWidth, printArea.Bottom);
        }

        /// <summary>
        /// Draws the day cells of the week view
        /// </summary>
        private void PrintWeekViewDays(Graphics g)
        {
            Pen linePen = null;
            if (!grayShading)
                linePen = new Pen(Color.Black);
            else
                linePen = schedule.GetGridLinePen();

            ScheduleFormatStyle dayStyle = null;
            schedule.PaintBackground(g, printArea, dayArea, schedule.BackgroundImage, dayArea);

            foreach (ScheduleDay dayCell in dayViewRowCollection)
            {
                Rectangle bounds = dayCell.Bounds;
                // An owner-draw handler that sets Handled skips this cell's background; its
                // borders are still drawn by the second loop.
                DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.WeekViewDay, bounds, dayCell);
                schedule.RaiseDrawScheduleArea(drawArgs);
                if (drawArgs.Handled)
                    continue;

                // In a two-sheet layout only cells of the current sheet's column are filled; in
                // other layouts every cell is.
                if (dayCell.Column == currentPage || layoutPages != Janus.Windows.Schedule.LayoutPages.TwoPages)
                {
                    // Cells laid out past the first sheet's right edge are skipped on the first
                    // sheet and shifted left by one sheet width on the second.
                    if (bounds.Left >= pageRight)
                    {
                        if (currentPage <= 1)
                            continue;
                        bounds.X -= pageWidth;
                    }
                    // The top header row of each cell is left out of the fill, since the headers
                    // are drawn over it.
                    bounds.Y += dayInterval;
                    bounds.Height -= dayInterval;
                    dayStyle = new ScheduleFormatStyle(schedule.WeekDaysBackgroundStyle);
                    if (dayCell.FormatStyle != null)
                        dayStyle = dayStyle.Override(dayCell.FormatStyle);
                    if (grayShading)
                    {
                        Brush backBrush = dayStyle.GetBackBrush(bounds);
                        if (backBrush != null)
                            g.FillRectangle(backBrush, bounds);
                    }
                    dayStyle.DisposeResources();
                }
            }

            // Two-sheet layouts print the headers of column 1 on the first sheet and of column 2
            // on the second; one-sheet layouts print both columns.
            if (layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages)
            {
                if (currentPage > 1)
                    PrintColumnHeaders(g, 2, 2);
                else
                    PrintColumnHeaders(g, 1, 1);
            }
            else
                PrintColumnHeaders(g, 1, 2);

            g.DrawRectangle(linePen, dayArea.Left, dayArea.Top, pageWidth, dayArea.Height);

            // Borders are drawn only for cells whose column equals currentPage; in OnePage mode
            // every cell has column 1, so the first sheet draws all of them.
            foreach (ScheduleDay dayCell in dayViewRowCollection)
            {
                if (dayCell.Column != currentPage)
                    continue;

                Rectangle bounds = dayCell.Bounds;
                if (bounds.Left >= pageRight)
                {
                    if (currentPage <= 1)
                        continue;
                    bounds.X -= pageWidth;
                }
                g.DrawLine(linePen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom);
                g.DrawLine(linePen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
                g.DrawLine(linePen, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
            }
        }

        /// <summary>
        /// Draws the owner header and the column headers between the given columns
        /// </summary>
        private void PrintColumnHeaders(Graphics g, int firstColumn, int lastColumn)
        {
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                // The owner header is one header row across the top of the print area, halved in
                // two-sheet week and month layouts so it fits on one sheet; it shows the current
                // owner's text unless an owner-draw handler takes over.
                Rectangle ownerBounds = new Rectangle(printArea.Left, printArea.Top, printArea.Width, dayInterval);
                if (layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages && schedule.View != ScheduleView.DayView && schedule.View != ScheduleView.WorkWeek)
                    ownerBounds.Width /= 2;

                DrawScheduleAreaEventArgs ownerArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.OwnerHeader, ownerBounds, null);
                schedule.RaiseDrawScheduleArea(ownerArgs);
                if (!ownerArgs.Handled)
                    PrintString(g, ownerBounds, schedule.CurrentOwner.Text);
            }

            foreach (StorageInfo header in columnHeaderCollection)
            {
                if (header.getColumn() <= lastColumn && header.getColumn() >= firstColumn)
                {
                    // On the second sheet the header moves left by one sheet width, and the moved
                    // bounds are stored back into the header before the owner-draw event receives
                    // them.
                    Rectangle bounds = header.storeBounds;
                    if (currentPage > 1)
                        bounds.X -= pageWidth;
                    header.storeBounds = bounds;

                    DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.DateHeader, header.storeBounds, header);
                    schedule.RaiseDrawScheduleArea(drawArgs);
                    if (!drawArgs.Handled)
                        PrintString(g, header.storeBounds, header.getHeaderBackgroundText());
                }
            }
        }

        /// <summary>
        /// Draws a header cell with its text
        /// </summary>
        void PrintString(Graphics g, Rectangle headerRectangle, string value)
        {
            Color backColor = Color.Empty;
            ScheduleFormatStyle format = new ScheduleFormatStyle(PredefinedStyle.Header);
            format.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);

            StringFormat header = new StringFormat();
            header.Alignment = StringAlignment.Center;
            header.FormatFlags = StringFormatFlags.NoWrap;
            header.LineAlignment = StringAlignment.Center;
            // Texts too long for the header end with an ellipsis.
            header.Trimming = StringTrimming.EllipsisCharacter;

            // Without shading the header is a black outline; with shading the control's scroll bar
            // style paints a button face in the header style's colors.
            if (grayShading == false)
                ScheduleUtility.DrawBorder(g, Pens.Black, headerRectangle);
            else
            {
                Brush dayBackBrush = format.GetBackBrush(headerRectangle);
                backColor = format.BackColor;
                schedule.ScrollBarStyle.PaintButton(g, headerRectangle, false, false, schedule.HeaderAppearance, backColor, dayBackBrush);

            }

            // With shading the text uses the style's fore brush and is skipped when the style
            // gives none; without shading it is black.
            if (grayShading)
            {
                Brush dayTextBrush = format.GetForeBrush(schedule._ControlTextColor);
                if (dayTextBrush != null)
                    g.DrawString(value, GetFormatFont(format), dayTextBrush, headerRectangle, header);
            }
            else
                g.DrawString(value, GetFormatFont(format), appFontBrush, headerRectangle, header);

            header.Dispose();
            header = null;
            format.DisposeResources();
            schedule.ScrollBarStyle.Dispose();
        }

        /// <summary>
        /// Draws the date heading of the week view
        /// </summary>
        private void PrintWeekViewDateHeader(Graphics g)
        {
            Rectangle formatCalender = printArea;
            formatCalender.Width = pageWidth;
            // The banner is 120 pixels tall and one sheet wide, even when printArea spans two
            // sheets.
            formatCalender.Height = 120;

            System.Drawing.StringFormat textFormat = new StringFormat();
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
            textFormat.FormatFlags |= StringFormatFlags.FitBlackBox;

            if (grayShading)
            {
                Color decoratedColor = SystemColors.Control;
                if (schedule.GetActiveColorScheme() != null) decoratedColor = schedule.GetActiveColorScheme().ControlColor;
                Brush decoratedBrush = new SolidBrush(decoratedColor);

                if (decoratedBrush != null)
                {
                    g.FillRectangle(decoratedBrush, formatCalender);
                    decoratedBrush.Dispose();
                }
            }

            g.DrawRectangle(Pens.Black, formatCalender.Left, formatCalender.Top, formatCalender.Width, formatCalender.Height);

            // Title text is printed on the first sheet only; the second sheet gets just the
            // shaded, outlined box, keeping the same offset below it.
            if (currentPage == 1)
            {
                // Text stays 250 pixels clear of the right margin, where PrintHeaderSchedule
                // places up to two 110-pixel calendars.
                formatCalender.Width = printArea.Width - 250;
                string title, subTitle;
                DateTime firstDay = schedule.Dates[0];
                title = firstDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                // Several dates print the first followed by " -" on one line and the last date on
                // the next; a single date prints its day name on the second line.
                if (schedule.Dates.Count > 1)
                {
                    title += " -";
                    DateTime lastDay = schedule.Dates[schedule.Dates.Count - 1];
                    subTitle = lastDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                }
                else
                    subTitle = cultureInfo.DateTimeFormat.GetDayName(schedule.Dates[0].DayOfWeek);

                Rectangle textBounds = formatCalender;
                int headerHeight = (int)g.MeasureString(title, dateHeadingsFont, 0, textFormat).Height;
                g.DrawString(title, dateHeadingsFont, appFontBrush, textBounds, textFormat);
                textBounds.Y += headerHeight;
                textBounds.Height -= headerHeight;
                g.DrawString(subTitle, dateHeadingsFont, appFontBrush, textBounds, textFormat);
            }

            // Reserves the banner plus 2 pixels by moving the top of printArea down, so the layout
            // that follows must run after this call.
            printArea.Height -= 122;
            printArea.Y += 122;
        }

        /// <summary>
        /// Gets the title of the month view
        /// </summary>
        private string GetMonthViewTitle()
        {
            string returnString = "";
            DateTime firstDay = schedule.Dates[0];
            DateTime lastDay = schedule.Dates[schedule.Dates.Count - 1];
            // When the first and last shown dates share a month the title is the first date,
            // whatever naming rule is set.
            if (lastDay.Month == firstDay.Month)
                return firstDay.ToString("MMMM d, yyyy", Application.CurrentCulture);

            switch (monthViewHeaderNaming)
            {
                // Range names both ends: the first date's month name, " TO " and the full last
                // date.
                case MonthViewHeaderNaming.Range:
                    if (lastDay.Month != firstDay.Month)
                        returnString = firstDay.ToString("MMMM", Application.CurrentCulture) + " TO " + lastDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    else
                        returnString = firstDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    break;
                case MonthViewHeaderNaming.MainMonth:
                    // MainMonth picks the month holding more of the dates: daysFirstMonth counts
                    // days after the first date in its month, the rest belong to later months.
                    // Example: starting on the 29th of a 31-day month with 35 dates, 2 days stay
                    // in the first month and 33 follow, so the last date's month wins.
                    int daysSecondMonth = schedule.Dates.Count;
                    int daysFirstMonth = DateTime.DaysInMonth(firstDay.Year, firstDay.Month) - schedule.Dates[0].Day;
                    if ((daysSecondMonth - daysFirstMonth) > daysFirstMonth)
                        returnString = lastDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    else
                        returnString = firstDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    break;
                // Automatic: a view starting on the 1st is titled by its first date; otherwise the
                // title depends on whether the day after the last date falls in the month that
                // follows the first date.
                default:
                    lastDay = lastDay.AddDays(1);
                    if (firstDay.Day == 1)
                        return firstDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    // If one month after the first date is not in the month of the day after the
                    // end, that date becomes the title; for a six-week view starting on the 26th,
                    // one month later lies in the next month while the end lies two months on.
                    // Otherwise a range up to the day after the last date is printed.
                    DateTime dateOfNextMonth = firstDay.AddMonths(1);
                    if (dateOfNextMonth.Month != lastDay.Month)
                        return dateOfNextMonth.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    returnString = firstDay.ToString("MMMM", Application.CurrentCulture) + " TO " + lastDay.ToString("MMMM d, yyyy", Application.CurrentCulture);
                    break;
            }
            return returnString;
        }

        /// <summary>
        /// Draws the heading for the month view
        /// </summary>
        private void PrintMonthViewDateHeader(Graphics g)
        {
            Rectangle formatCalender = printArea;
            formatCalender.Width = pageWidth;
            formatCalender.Height = 120;

            System.Drawing.StringFormat textFormat = new StringFormat();
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
            textFormat.FormatFlags |= StringFormatFlags.FitBlackBox;

            if (grayShading)
            {
                Color decoratedColor = SystemColors.Control;
                if (schedule.GetActiveColorScheme() != null) decoratedColor = schedule.GetActiveColorScheme().ControlColor;
                Brush decoratedBrush = new SolidBrush(decoratedColor);

                if (decoratedBrush != null)
                {
                    g.FillRectangle(decoratedBrush, formatCalender);
                    decoratedBrush.Dispose();
                }
            }

            g.DrawRectangle(Pens.Black, formatCalender.Left, formatCalender.Top, formatCalender.Width, formatCalender.Height);
            // Narrowed after the box is drawn so the title text keeps clear of the small calendars
            // on the right.
            formatCalender.Width = printArea.Width - 250;
            if (currentPage == 1)
            {
                string title = GetMonthViewTitle();
                g.DrawString(title, dateHeadingsFont, appFontBrush, formatCalender, textFormat);
            }

            // Same 122-pixel reservation as the week banner; LayoutMonthView reads the reduced
            // printArea.
            printArea.Height -= 122;
            printArea.Y += 122;
        }
        #endregion

        #region Draw day view

        /// <summary>
        /// Draws the all day area
        /// </summary>
        private void PrintAllDayArea(Graphics g)
        {
            // The all-day area runs from the top of the print area down to the first time row, so
            // topOfAppointment must already be final when this runs.
            Rectangle formatCalender = new Rectangle(printArea.Left, printArea.Top, printArea.Width, topOfAppointment - printArea.Top + 1);

            DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.AllDayArea,
                formatCalender, null);

            schedule.RaiseDrawScheduleArea(drawArgs);
            if (drawArgs.Handled == true)
                return;

            if (grayShading)
            {
                ScheduleFormatStyle format = new ScheduleFormatStyle(PredefinedStyle.TimeNavigator);
                format.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);
                Rectangle bounds = formatCalender;
                // The left strip under the time navigator is filled with the time navigator style;
                // its brush is created for the full print height, but only the all-day height is
                // filled.
                bounds.Width = dayAreaLeft - formatCalender.Left - 5;
                bounds.Height = printArea.Height;

                Rectangle bounds1 = bounds;
                bounds1.Height = formatCalender.Height;
                Brush bkBrush = format.GetBackBrush(bounds);
                if (bkBrush != null)
                    g.FillRectangle(bkBrush, bounds1);
                format.DisposeResources();
                // The all-day band starts below the date header row, and below the owner row when
                // shown, and spans the day columns.
                Rectangle bounds2 = new Rectangle(dayAreaLeft - 5, printArea.Top + dayInterval, printArea.Right - dayAreaLeft + 5, formatCalender.Height - dayInterval);
                if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                {
                    bounds2.Y += dayInterval;
                    bounds2.Height -= dayInterval;
                }
                ScheduleFormatStyle alldayFormat = new ScheduleFormatStyle(PredefinedStyle.AllDay);
                alldayFormat.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);
                bkBrush = alldayFormat.GetBackBrush(bounds2);
                if (bkBrush != null)
                    g.FillRectangle(bkBrush, bounds2);
                alldayFormat.DisposeResources();
            }

            if (grayShading)
            {
                Color gray = SystemColors.ControlDark;
                if (schedule.GetActiveColorScheme() != null)
                {
                    gray = schedule.GetActiveColorScheme().ControlColor;
                    gray = ControlPaint.Dark(gray, 0);
                }

                Pen grayPen = new Pen(gray);

                ScheduleUtility.DrawBorder(g, grayPen, formatCalender);

                grayPen.Dispose();
            }
            else
                ScheduleUtility.DrawBorder(g, Pens.Black, formatCalender);
        }
        /// <summary>
        /// Returns the control's first day header for that date, or null when none matches.
        /// </summary>
        private StorageInfo GetColumnHeader(AllDayAreaControl headers, DateTime value)
        {
            foreach (StorageInfo m in headers.dayHeaders)
            {
                if (m.getDate().Date == value)
                    return m;
            }
            return null;
        }
        private StorageInfo GetOwnerHeader(AllDayAreaControl headers, DateTime value)
        {
            // Matches the date and also requires the header's position in the list to equal
            // pageNumber, so the sheet index picks among owner headers of the same date; null when
            // none qualifies.
            int position = 0;
            foreach (StorageInfo m in headers.ownerHeaders)
            {
                if (m.getDate().Date == value && position == pageNumber)
                    return m;
                position++;
            }
            return null;
        }

        /// <summary>
        /// Draws the date and owner headers of all the columns of the day view
        /// </summary>
        private void PrintColumnHeadings(Graphics g, int yCoordBelowHeader)
        {
            int totalColumns = schedule.Dates.Count;
            // Columns share the width from 5 pixels left of the day area to the right edge, and
            // the last absorbs the remainder. Example: right edge 800 and dayAreaLeft 100 give 705
            // pixels, three columns of 235 and extraSpace 1, so the last is 236.
            int widthofEachColumn = (printArea.Right - dayAreaLeft + 5) / totalColumns;
            int extraSpace = printArea.Right - ((widthofEachColumn * totalColumns) + dayAreaLeft - 5) + 1;
            int temp = dayAreaLeft - 5;
            int colCount = 1;

            AllDayAreaControl headers = schedule.allDayArea;
            foreach (StorageInfo ar in headers.dayHeaders)
            {
                if (colCount == totalColumns)
                    widthofEachColumn += extraSpace;
                Rectangle rec = new Rectangle(temp, yCoordBelowHeader, widthofEachColumn, dayInterval);
                PrintString(g, rec, ar.getHeaderBackgroundText());

                temp += widthofEachColumn;

                // Vertical separators run from below each header down to the time rows, except in
                // owner views, after the last column, or with flat borderless headers.
                if (schedule.IsOwnerView() == false && schedule.HeaderAppearance != Appearance.FlatBorderless)
                    if (colCount != totalColumns)
                        g.DrawLine(Pens.Black, rec.Right, rec.Bottom + 1, rec.Right, topOfAppointment - 2);

                colCount++;

            }

            // Owner headers form a second row below the date headers, one per laid-out day column,
            // so LayoutDayViewColumns must have filled dayViewRowCollection first.
            if (schedule.IsOwnerView())
            {
                colCount = 1;
                totalColumns = dayViewRowCollection.Count;
                widthofEachColumn = (printArea.Right - dayAreaLeft + 5) / totalColumns;
                extraSpace = printArea.Right - ((widthofEachColumn * totalColumns) + dayAreaLeft - 5) + 1;
                temp = dayAreaLeft - 5;
                yCoordBelowHeader += dayInterval;

                foreach (StorageInfo ar in headers.ownerHeaders)
                {

                    if (colCount == totalColumns)
                        widthofEachColumn += extraSpace;
                    Rectangle rec = new Rectangle(temp, yCoordBelowHeader, widthofEachColumn, dayInterval);
                    PrintString(g, rec, ar.getHeaderBackgroundText());

                    temp += widthofEachColumn;

                    if (schedule.HeaderAppearance != Appearance.FlatBorderless)
                        if (colCount != totalColumns)
                            g.DrawLine(Pens.Black, rec.Right, rec.Bottom + 1, rec.Right, topOfAppointment - 2);

                    colCount++;

                }

            }
            // Without shading a black line marks the left edge of the header area.
            if (!grayShading)
                g.DrawLine(Pens.Black, dayAreaLeft - 5, yCoordBelowHeader, dayAreaLeft - 5, topOfAppointment);
        }

        /// <summary>
        /// Draws the date and owner header of a single day
        /// </summary>
        private void PrintDayHeader(Graphics g, int yCoordHeader, DateTime currentDate)
        {
            // The single-day header spans every column, from 5 pixels left of the day area to the
            // right edge.
            int formatCalWidth = printArea.Right - dayAreaLeft + 5;
            int xCoord = dayAreaLeft - 5;
            AllDayAreaControl headers = schedule.allDayArea;

            StorageInfo columnHeader = GetColumnHeader(headers, currentDate.Date);
            Rectangle headerRectangle = new Rectangle(xCoord, yCoordHeader, formatCalWidth, dayInterval);

            DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.DateHeader,
                headerRectangle, columnHeader);

            // Without an owner-draw handler the header shows the long date of the matched header,
            // not its stored text.
            schedule.RaiseDrawScheduleArea(drawArgs);
            if (drawArgs.Handled == false)
                PrintString(g, headerRectangle, columnHeader.getDate().Date.ToLongDateString());

            // The owner header is a second row under the date header, chosen by GetOwnerHeader
            // through pageNumber.
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                formatCalWidth = printArea.Right - dayAreaLeft + 5;
                xCoord = dayAreaLeft - 5;
                yCoordHeader += dayInterval;


                columnHeader = GetOwnerHeader(headers, currentDate.Date);
                headerRectangle = new Rectangle(xCoord, yCoordHeader, formatCalWidth, dayInterval);

                drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.OwnerHeader,
                    headerRectangle, columnHeader);

                schedule.RaiseDrawScheduleArea(drawArgs);
                if (drawArgs.Handled == false)
                    PrintString(g, headerRectangle, columnHeader.getHeaderBackgroundText());
            }

            if (!grayShading)
                g.DrawLine(Pens.Black, dayAreaLeft - 5, yCoordHeader, dayAreaLeft - 5, topOfAppointment);
        }
        /// <summary>
        /// Prints day column header
        /// </summary>
        private void PrintTextDayHeader(Graphics g, DateTime currentDate)
        {
            // Banner of 120 pixels with the long date of the given day in the date heading font;
            // text too wide for the space ends with an ellipsis.
            Rectangle formatCalender = printArea;
            formatCalender.Height = 120;

            System.Drawing.StringFormat textFormat = new StringFormat();
            textFormat.Trimming = StringTrimming.EllipsisCharacter;
            textFormat.FormatFlags |= StringFormatFlags.FitBlackBox;

            if (grayShading)
            {
                Color gray = SystemColors.Control;
                if (schedule.GetActiveColorScheme() != null) gray = schedule.GetActiveColorScheme().ControlColor;
                Brush bkBrsh = new SolidBrush(gray);

                if (bkBrsh != null)
                {
                    g.FillRectangle(bkBrsh, formatCalender);
                    bkBrsh.Dispose();
                }
            }
            g.DrawRectangle(Pens.Black, formatCalender.Left, formatCalender.Top, formatCalender.Width - 1, formatCalender.Height - 1);
            // 150 pixels on the right stay free for the small calendars.
            formatCalender.Width = printArea.Width - 150;

            string title = currentDate.ToLongDateString();

            int headerHeight = (int)g.MeasureString(title, dateHeadingsFont, 0, textFormat).Height;
            g.DrawString(title, dateHeadingsFont, appFontBrush, formatCalender, textFormat);
            formatCalender.Y += headerHeight;
            formatCalender.Height -= headerHeight;

            // Same 122-pixel reservation as the other banners; it must run before the day layout
            // so the rows start below it.
            printArea.Height -= 122;
            printArea.Y += 122;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value that indicates if the backcolor of cells should be printed.
        /// </summary>
        [Description("Indicates whether background and foreground colors should be printed."), DefaultValue(true)]
        public bool GrayShading
        {
            get { return grayShading; }
            set
            {
                if (grayShading != value)
                {
                    grayShading = value;
                }
            }
        }
        #endregion

        #region Day view layout

        /// <summary>
        /// Increases the time interval until the rows are high enough to be printed.
        /// </summary>
        private int GetTimeIntervalBasedOnHeight(int rowCount, int availableHeight, Interval eachTimeSpan)
        {
            double totheight;
            int fullheight;
            // Steps to the next coarser granularity along 1, 2, 3, 4, 5, 6, 10, 15, 20, 30 and 60
            // minutes; sixty minutes and unlisted values stay as they are. The change is stored in
            // timeInterval, so every later layout step uses it.
            switch (eachTimeSpan)
            {
                case Interval.OneMinute:
                    timeInterval = Interval.TwoMinutes;
                    break;
                case Interval.TwoMinutes:
                    timeInterval = Interval.ThreeMinutes;
                    break;
                case Interval.ThreeMinutes:
                    timeInterval = Interval.FourMinutes;
                    break;
                case Interval.FourMinutes:
                    timeInterval = Interval.FiveMinutes;
                    break;
                case Interval.TenMinutes:
                    timeInterval = Interval.FifteenMinutes;
                    break;
                case Interval.FifteenMinutes:
                    timeInterval = Interval.TwentyMinutes;
                    break;
                case Interval.TwentyMinutes:
                    timeInterval = Interval.ThirtyMinutes;
                    break;
                case Interval.ThirtyMinutes:
                    timeInterval = Interval.SixtyMinutes;
                    break;
                case Interval.SixMinutes:
                    timeInterval = Interval.TenMinutes;
                    break;
                case Interval.FiveMinutes:
                    timeInterval = Interval.SixMinutes;
                    break;
            }

            TimeSpan tSpan = EndTime;
            // Row count for the printed time range at the new granularity; a zero count is raised
            // to 1 so the division below cannot divide by zero.
            totheight = tSpan.TotalHours - StartTime.TotalHours;
            fullheight = (int)(totheight * (int)timeInterval);
            if (fullheight == 0) fullheight += 1;
            // Recurses while rows would be under 13 pixels and a coarser step exists. Example: 8
            // hours at an interval value of 4 gives 32 rows; 400 pixels give 12 each, so it steps
            // again.
            if (availableHeight / fullheight < 13 && timeInterval != Interval.SixtyMinutes)
            {
                return this.GetTimeIntervalBasedOnHeight(rowCount, availableHeight, timeInterval);
            }
            else if (availableHeight / fullheight > 13)
            {
                // Rows taller than 13 pixels keep their full share of the height; otherwise 13 is
                // returned as the minimum row height.
                return availableHeight / fullheight;
            }
            return 13;
        }

        /// <summary>
        /// Calculates the row height of the day view and reduces the day font when needed.
        /// </summary>
        private void GetAppropriateHeight(int totalRowItems, Graphics g, int availHeight)
        {
            // Row height is the available height divided by the row count; below 13 pixels the
            // granularity is coarsened and its returned height used instead.
            int requiredHeight = availHeight / totalRowItems;

            Font tempFont = DayFont;
            int dayIntervalHeight = (int)tempFont.GetHeight(g);

            if (requiredHeight < 13)
                requiredHeight = this.GetTimeIntervalBasedOnHeight(totalRowItems, availHeight, schedule.Interval);
            // When the day font's line is taller than a row minus 2 pixels it is scaled by that
            // ratio: a 16-pixel line in a 14-pixel row gives 12/16, so 10 points become 7.5. The
            // smaller font is stored in dayFont, so DayFont returns it from then on.
            if (dayIntervalHeight > requiredHeight - 2)
            {
                double ratio = (requiredHeight - 2) / (double)dayIntervalHeight;
                float tempFontSize = tempFont.SizeInPoints - (tempFont.SizeInPoints * ((float)(1 - ratio)));
                dayFont = new System.Drawing.Font(tempFont.FontFamily, tempFontSize, tempFont.Style, tempFont.Unit);
            }
            // dayInterval now holds the row height the day layouts build their rows with.
            dayInterval = requiredHeight;
        }

        /// <summary>
        /// Calculates where the day columns start, after the time navigator.
        /// </summary>
        private void CalculateTimeNavigatorWidth(Graphics g)
        {
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            // The hour font is rebuilt first because its size depends on DayFont and timeInterval.
            CreateHourFont();

            CultureInfo cultureInfo = CultureInfo.CurrentCulture;
            string amString = cultureInfo.DateTimeFormat.AMDesignator;
            // An empty AM designator is measured as "AM" so the column is never sized for empty
            // text.
            if (amString == "") amString = "AM";

            int amWidthRequired = (int)g.MeasureString(amString, DayFont, 0).Width + 2;
            int tsWidthRequired = 0;
            // Width of the literal sample "HH:mm" in the hour font plus the AM designator width in
            // the day font.
            if (timeInterval != Interval.SixtyMinutes)
                tsWidthRequired = (int)g.MeasureString("HH:mm", hourFont, 0, format).Width + amWidthRequired;
            else
                tsWidthRequired = (int)g.MeasureString("HH:mm", hourFont, 0, format).Width + amWidthRequired;

            format.Dispose();
            format = null;
            // Day columns start 10 pixels right of the navigator width.
            dayAreaLeft = printArea.Left + tsWidthRequired + 10;
        }

        /// <summary>
        /// Prepares the day view before its first page is printed.
        /// </summary>
        private void PrepareDayView(Graphics g)
        {
            // Starts from the control's granularity again, undoing any coarsening from an earlier
            // print.
            timeInterval = schedule.Interval;
            this.CalculateTimeNavigatorWidth(g);
            // Zero forces the next layout call to compute the row height.
            dayInterval = 0;

            int dateTimePickerSecond;
            TimeSpan objTs = this.EndTime;
            dateTimePickerSecond = objTs.Minutes;
            TimeSpan tempTimeSpanVar2 = this.EndTime;
            // Rounds an end time that is not on a half hour up to the next one: 17:10 gains 20
            // minutes to 17:30, 17:45 gains 15 to 18:00.
            if (tempTimeSpanVar2.TotalMinutes % 30 != 0)
            {
                if (dateTimePickerSecond > 30)
                    dateTimePickerSecond = 60 - this.EndTime.Minutes;
                else if (dateTimePickerSecond < 30)
                    dateTimePickerSecond = 30 - this.EndTime.Minutes;

                this.EndTime = this.EndTime.Add(new TimeSpan(0, dateTimePickerSecond, 0));
            }

            // Created once per print job here; each PagePerDay sheet appends its column, so the
            // column of sheet n sits at index n.
            dayViewRowCollection = new ScheduleDayCollection();

        }
        #endregion

        #region Week and month view appointments

        /// <summary>
        /// Creates the appointments of the month view
        /// </summary>
        private void PopulateMonthViewAppointments()
        {
            // Appointments start one header row plus 4 pixels below the top of their cell.
            int rowHeight = dayInterval;
            dayViewAppointmentArrayList = new ArrayList();
            System.Collections.ArrayList appointmentArrayList = null;
            DateRange arrayListRange = new DateRange(dayViewRowCollection.GetDay(0).Date,
                dayViewRowCollection.GetDay(dayViewRowCollection.Count - 1).Date);

            // Only the current owner's appointments are printed when the control is in owner view
            // or has a current owner.
            if (schedule.IsOwnerView() || schedule.CurrentOwner != null)
            {
                appointmentArrayList = schedule.Appointments.GetAppointmentsByDateRangeAndOwner(arrayListRange, true, schedule.CurrentOwner);
            }
            else
            {
                appointmentArrayList = schedule.Appointments.GetAppointmentsByDateRange(arrayListRange, true);
            }

            foreach (ScheduleAppointment appointment in appointmentArrayList)
            {
                ScheduleDay xArrayList = dayViewRowCollection.GetDay(appointment.StartTime.Date);
                // Appointments starting before the first cell, or on a date without a cell, begin
                // in the first cell.
                if (xArrayList == null || appointment.StartTime.Date < dayViewRowCollection.GetDay(0).Date)
                    xArrayList = dayViewRowCollection.GetDay(0);

                int xPos = xArrayList.Bounds.Left;
                int yPos = xArrayList.Bounds.Top + rowHeight + 4;

                AppointmentDrawer apptInDate = this.CreateAppointment(xPos, yPos, xArrayList, appointment, GetAppropriateFont(), false);
                if (apptInDate != null)
                {
                    // Width starts at 0; ExtendAppointment grows it across the days the
                    // appointment covers.
                    apptInDate.Bounds = new Rectangle(xArrayList.Bounds.Left + 4, apptInDate.RowTop, 0, rowHeight);
                    // A piece starting on the appointment's own start date shows its start; one
                    // that began earlier is marked as continuing from before.
                    if (apptInDate.Date == appointment.StartTime.Date)
                        apptInDate.ShowStart = true;
                    else
                        apptInDate.ContinuesBefore = true;

                    this.ExtendAppointment(apptInDate, xArrayList);
                }
            }
        }

        /// <summary>
        /// Extends an appointment over the following days when weekends are compressed
        /// </summary>
        private void ExtendAppointmentCompressed(AppointmentDrawer appt, ScheduleDay dayArrayList)
        {
            int index = dayArrayList.Index;
            int eachColWidth = dayArrayList.Bounds.Width;
            DateTime builtDate = dayArrayList.Date;
            // With compressed weekends a week row has six cells; linkCount is the column past
            // which the row wraps, one higher when the week starts on Monday.
            int linkCount = 6;
            if (schedule.FirstDayOfWeek == ScheduleDayOfWeek.Monday)
                linkCount += 1;
            bool firstTemp = true;
            int count;
            if (appt.Appointment.StartTime.Date != appt.Appointment.EndTime.Date)
            {
                count = dayArrayList.Column;
                do
                {
                    // Past the row's last column a new piece starts in the cell at index, on the
                    // next row, and is extended recursively; this piece then hides its end.
                    if (count > linkCount)
                    {
                        appt.ShowEnd = false;
                        if (index >= dayViewRowCollection.Count) break;
                        ScheduleDay nD = dayViewRowCollection.GetDay(index);
                        int xPos = nD.Bounds.Left;
                        int yPos = nD.Bounds.Top + dayInterval + 4;

                        AppointmentDrawer apptInDate = this.CreateAppointment(xPos, yPos, nD, appt.Appointment, GetAppropriateFont(), false);

                        if (apptInDate == null) break;
                        Rectangle bounds = dayViewRowCollection.GetDay(index).Bounds;
                        apptInDate.Bounds = new Rectangle(bounds.Left + 4, apptInDate.RowTop, 0, dayInterval);
                        apptInDate.ShowStart = false;
                        this.ExtendAppointmentCompressed(apptInDate, dayViewRowCollection.GetDay(index));
                        break;
                    }

                    if (index >= dayViewRowCollection.Count) break;
                    // Saturday and Sunday are stacked in one column: a Saturday after the first
                    // day widens this piece when its row fits inside the Saturday half, otherwise
                    // the cell is marked as hiding appointments and the piece continues.
                    if ((builtDate.DayOfWeek == System.DayOfWeek.Saturday || builtDate.DayOfWeek == System.DayOfWeek.Sunday) && firstTemp == false)
                    {
                        ScheduleDay nD = dayViewRowCollection.GetDay(index);
                        if (builtDate.DayOfWeek == System.DayOfWeek.Saturday)
                        {
                            if ((appt.RowTop + dayInterval) <= nD.Bounds.Bottom)
                                appt.Bounds.Width += eachColWidth;
                            else
                            {
                                nD.HasHiddenAppointments = true;
                                appt.ShowEnd = false;
                                appt.ContinuesAfter = true;
                            }
                        }
                        else
                        {
                            // Sunday sits below Saturday, not beside it, so it gets a separate
                            // piece in the lower half, which hides its end when the appointment
                            // runs past the next day.
                            int xPos = nD.Bounds.Left;
                            int yPos = nD.Bounds.Top + dayInterval + 4;

                            AppointmentDrawer apptInDate = this.CreateAppointment(xPos, yPos, nD, appt.Appointment, MonthFont, true);
                            if (apptInDate != null)
                            {
                                apptInDate.Bounds = new Rectangle(nD.Bounds.Left + 4, apptInDate.RowTop, eachColWidth - 8, dayInterval);
                                apptInDate.ShowStart = false;
                                appt.ShowEnd = false;
                                DateTime weekEndDate = nD.Date;
                                if (weekEndDate.AddDays(1) < appt.Appointment.EndTime.Date)
                                    apptInDate.ShowEnd = false;

                                if (nD.Date == appt.Appointment.StartTime.Date)
                                    apptInDate.ShowStart = true;
                            }
                            else
                            {
                                appt.ShowEnd = false;
                                appt.ContinuesAfter = true;
                            }
                        }
                    }
                    else if (builtDate.DayOfWeek == System.DayOfWeek.Monday && firstTemp == false)
                    {
                        // A Monday after the first day starts a new week row, because the stacked
                        // weekend closes a row in LayoutMonthView, so the appointment continues
                        // there as a new piece extended recursively.
                        ScheduleDay nD = dayViewRowCollection.GetDay(index);
                        int xPos = nD.Bounds.Left;
                        int yPos = nD.Bounds.Top + dayInterval + 4;

                        AppointmentDrawer apptInDate = this.CreateAppointment(xPos, yPos, nD, appt.Appointment, GetAppropriateFont(), true);
                        if (apptInDate != null)
                        {
                            apptInDate.Bounds = new Rectangle(nD.Bounds.Left + 4, appt.RowTop, 0, dayInterval);
                            apptInDate.ShowStart = false;
                            appt.ShowEnd = false;
                            appt.ContinuesAfter = false;
                            this.ExtendAppointmentCompressed(apptInDate, nD);
                            break;
                        }
                        appt.ShowEnd = false;
                        appt.ContinuesAfter = true;
                    }
                    else
                        appt.Bounds.Width += eachColWidth;

                    // firstTemp keeps the weekend and Monday rules from applying to the day the
                    // piece starts on.
                    firstTemp = false;
                    count += 1;
                    index += 1;
                    builtDate = builtDate.AddDays(1);
                }
                while (builtDate < appt.Appointment.EndTime);
            }
            else
                appt.Bounds.Width += eachColWidth;
            // The 8-pixel reduction, with the left edge at cell left plus 4, leaves 4 pixels of
            // margin on each side.
            appt.Bounds.Width -= 8;
        }

        /// <summary>
        /// Extends an appointment over the following days
        /// </summary>
        private void ExtendAppointment(AppointmentDrawer appt, ScheduleDay dayArrayList)
        {
            // Compressed month layouts use the variant above because their weekend cells are
            // stacked.
            if (schedule.View == Janus.Windows.Schedule.ScheduleView.MonthView && compressWeekEndsInUse)
            {
                ExtendAppointmentCompressed(appt, dayArrayList);
                return;
            }

            // Uses the cell's Index as its position in dayViewRowCollection when looking up
            // following cells.
            int index = dayArrayList.Index;
            int eachColWidth = dayArrayList.Bounds.Width;
            DateTime builtDate = dayArrayList.Date;
            int linkCount = 7;

            int count;
            // Multi-day appointments grow by one cell width for each further day; one-day
            // appointments take exactly one cell.
            if (appt.Appointment.StartTime.Date != appt.Appointment.EndTime.Date)
            {
                count = dayArrayList.Column;
                do
                {
                    // Past column 7 the row wraps: a new piece starts in the next row's first cell
                    // and is extended recursively. Example in a Sunday-first grid: a
                    // Thursday-to-Monday appointment in column 5 grows over Friday and Saturday,
                    // then at count 8 continues from Sunday, leaving this piece three cells wide
                    // minus 8 pixels.
                    if (count > linkCount)
                    {
                        if (index >= dayViewRowCollection.Count) break;
                        appt.ShowEnd = false;
                        ScheduleDay nD = dayViewRowCollection.GetDay(index);
                        int xPos = nD.Bounds.Left;
                        int yPos = nD.Bounds.Top + dayInterval + 4;

                        AppointmentDrawer apptInDate = this.CreateAppointment(xPos, yPos, nD, appt.Appointment, GetAppropriateFont(), false);

                        if (apptInDate == null) break;
                        Rectangle bounds = dayViewRowCollection.GetDay(index).Bounds;
                        apptInDate.Bounds = new Rectangle(bounds.Left + 4, apptInDate.RowTop, 0, dayInterval);
                        apptInDate.ShowStart = false;
                        this.ExtendAppointment(apptInDate, dayViewRowCollection.GetDay(index));
                        break;
                    }

                    count = count + 1;
                    index += 1;
                    builtDate = builtDate.AddDays(1);
                    Rectangle apptBounds = appt.Bounds;
                    apptBounds.Width += eachColWidth;
                    appt.Bounds = apptBounds;
                }
                while (builtDate < appt.Appointment.EndTime);
            }
            else
                appt.Bounds.Width = eachColWidth;
            appt.Bounds.Width -= 8;
        }

        /// <summary>
        /// Creates an appointment in a day cell of the week or month view
        /// </summary>
        private AppointmentDrawer CreateAppointment(int x, int howMuch, ScheduleDay tmparrayList, ScheduleAppointment record, System.Drawing.Font objFont, bool formatSaturday)
        {
            // Moves below any piece already placed at this x, so overlapping appointments stack in
            // the cell.
            howMuch = this.GetNewPosition(x + 5, howMuch);
            AppointmentDrawer appt = null;
            DateTime dateToUse = tmparrayList.Date;
            // A piece whose row would pass the cell bottom is not created: the cell, and unless
            // formatSaturday is set every later cell the appointment reaches, is marked as hiding
            // appointments, and null is returned; an exception while marking also returns null.
            if (howMuch + dayInterval > tmparrayList.Bounds.Bottom - 1)
            {
                try
                {
                    if (formatSaturday == false)
                    {
                        ScheduleDay currentDay = tmparrayList;
                        currentDay.HasHiddenAppointments = true;
                        int cDayIndex = currentDay.Index;
                        dateToUse = tmparrayList.Date.AddDays(1);
                        while (dateToUse < record.EndTime)
                        {
                            if (cDayIndex >= dayViewRowCollection.Count - 1) break;
                            cDayIndex += 1;
                            dateToUse = dateToUse.AddDays(1);
                            dayViewRowCollection.GetDay(cDayIndex).HasHiddenAppointments = true;
                        }
                    }
                    else
                        tmparrayList.HasHiddenAppointments = true;
                }
                catch { return null; }
                return appt;
            }

            appt = new AppointmentDrawer(record, dayInterval, (int)timeInterval, false, schedule.View, tmparrayList.Date, schedule, true);
            appt.TextFont = objFont;

            appt.RowTop = howMuch;
            appt.ShowClocks = schedule.ClockStyle != ClockStyle.None;

            // A duration of at least one whole day marks the piece as spanning days, which makes
            // PrintAllDayAppointment draw edges and start and end clocks.
            if ((int)record.Duration.TotalDays >= 1)
                appt.SpansMultipleDays = true;
            else
                appt.SpansMultipleDays = false;

            dayViewAppointmentArrayList.Add(appt);

            return appt;
        }

        /// <summary>
        /// Calculates the y coordinate of the next free position
        /// </summary>
        private int GetNewPosition(int pos, int y)
        {
            // Restarts the scan after each move: y drops by a row plus 4 pixels while any placed
            // piece contains the point just below y. Example: with 16-pixel rows, a piece at 100
            // to 116 moves y from 100 to 120.
            foreach (AppointmentDrawer appt in dayViewAppointmentArrayList)
            {
                if (appt.Bounds.Contains(pos, y + 1))
                {
                    y += dayInterval + 4;
                    return GetNewPosition(pos, y);
                }
            }
            return y;
        }

        /// <summary>
        /// Returns a pen of the given color
        /// </summary>
        internal Pen GetPen(Color c)
        {
            // Returns a new pen on every call, which the caller disposes.
            if (c.IsEmpty)
                c = ControlPaint.LightLight(c);

            return new Pen(c);
        }

        /// <summary>
        /// Gets the dates of the month view when the weekends are compressed
        /// </summary>
        private DateCollection GetCompressedWeekends(DateTime displayDate)
        {
            DateCollection tmpDscds = new DateCollection(schedule);
            DateTime tmpTime = displayDate;
            int startIndex;
            int currentIndex;
            int fillLength;

            if (schedule.View == ScheduleView.MonthView)
            {
                // currentIndex and startIndex are day positions taken from the control; fillLength
                // is how many days to go back to reach the week start.
                currentIndex = schedule.SGetDayNumber(displayDate.DayOfWeek);

                // When compressing a Sunday-first week, firstDayOfWeek becomes Monday and the
                // start index is fixed at 2.
                if (compressWeekEndsInUse && schedule.FirstDayOfWeek == ScheduleDayOfWeek.Sunday)
                {
                    firstDayOfWeek = ScheduleDayOfWeek.Monday;
                    currentIndex = schedule.SGetDayNumber(displayDate.DayOfWeek);
                    startIndex = 2;

                }
                else
                    startIndex = schedule.SGetDayOfWeek(schedule.FirstDayOfWeek);

                // Example: current 4 with start 2 goes back 2 days, equal positions go back 0, and
                // current 1 with start 2 goes back 7 - 1 = 6.
                fillLength = 7;
                if (currentIndex > startIndex)
                    fillLength = currentIndex - startIndex;
                else if (currentIndex == startIndex)
                    fillLength = 0;
                else
                    fillLength = 7 - (startIndex - currentIndex);

                tmpTime = displayDate.Subtract(new TimeSpan(fillLength, 0, 0, 0));
            }

            // Fills Weeks times 7 consecutive dates from that start.
            int daysToFill = schedule.Weeks * 7;

            for (int i = 0; i < daysToFill; i++)
            {
                tmpDscds.AppendDate(tmpTime);

                tmpTime = tmpTime.AddDays(1);
            }
            return tmpDscds;
        }

        /// <summary>
        /// Lays out the day cells of the month view
        /// </summary>
        private void LayoutMonthView(Graphics g)
        {
            GetHeaderHeight(g);

            // Keeps the control's week start unless GetCompressedWeekends changes it below.
            firstDayOfWeek = schedule.FirstDayOfWeek;

            int headerHeight = dayInterval;
            int remainingHeightOfCalendar = printArea.Height - headerHeight;
            int xCoord = printArea.Left;
            int yCoord = printArea.Top + headerHeight;
            // With the owner header shown, the day grid starts one more header row lower and is
            // that much shorter.
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                yCoord += dayInterval;
                remainingHeightOfCalendar -= dayInterval;
            }

            // Compressed weekends share one column, leaving six.
            int noOfDays = 7;
            if (compressWeekEndsInUse)
                noOfDays -= 1;

            int decoratedColumns = 1;
            if (this.layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages)
                decoratedColumns = 2;

            // Leftover pixels per sheet: sheet width modulo the columns of one sheet. Example with
            // two 700-pixel sheets (printArea 1400) and six columns: cells are 233 wide and 700 %
            // 3 = 1, so a third-column cell gets one more pixel and ends exactly at the sheet
            // edge.
            int freeSpaceForRow = printArea.Width / decoratedColumns % (noOfDays / decoratedColumns);
            // Rows share the height equally; the leftover plus one goes to the last row.
            int remainingHeight = remainingHeightOfCalendar % schedule.Weeks;
            remainingHeight += 1;
            int heightOfRow = remainingHeightOfCalendar / schedule.Weeks;
            int cellWidth = printArea.Width / noOfDays;

            Rectangle headerRectangle = Rectangle.Empty;
            // A compressed Saturday takes the upper half of a row and Sunday the lower half plus
            // the odd pixel.
            int halfRemainingHeight = heightOfRow / 2;
            int secondHalfRemainingHeight = heightOfRow % 2;

            ScheduleDay arrayList;
            int counter = 1;
            string dantm = string.Empty;
            DateTimeFormatInfo info = DateTimeFormatInfo.CurrentInfo;
            bool decoratedFormatSaturday = false;
            bool decoratedFormatSunday = false;
            int ownerCount = 1;
            int cellCount = 0;

            columnHeaderCollection = new StorageArea();

            // dayArea starts one header row below the top of the print area.
            dayArea = new Rectangle(printArea.Left, printArea.Top + dayInterval, printArea.Width, printArea.Height - dayInterval);

            dayViewRowCollection = new ScheduleDayCollection();

            DateCollection collection;

            // The control's dates are reused when its compression matches this print; otherwise
            // the grid is rebuilt from the control's date.
            if (compressWeekEndsInUse != schedule.CompressWeekEnds)
                collection = GetCompressedWeekends(schedule.Date);
            else
                collection = schedule.Dates;

            foreach (DateTime cellDate in collection)
            {
                arrayList = new ScheduleDay(cellDate);
                this.GetCalendarObject(arrayList, cellDate);
                // The first cell and every 1st of a month show month and day, abbreviated when the
                // full month name would not fit the cell; other cells show only the day number.
                if (dantm == string.Empty || cellDate.Day == 1)
                {
                    dantm = info.GetMonthName(cellDate.Month) + " " + cellDate.Day;
                    int requiredWidth = (int)g.MeasureString(dantm, GetAppropriateFont(), 0).Width;

                    if (requiredWidth >= cellWidth)
                        dantm = info.GetAbbreviatedMonthName(cellDate.Month) + " " + cellDate.Day;
                }
                else
                    dantm = cellDate.Day.ToString(Application.CurrentCulture);

                int eachDayHeight = heightOfRow;
                if (compressWeekEndsInUse)
                {
                    if (cellDate.DayOfWeek == DayOfWeek.Saturday)
                    {
                        eachDayHeight = halfRemainingHeight;
                        decoratedFormatSaturday = true;
                    }
                    else if (cellDate.DayOfWeek == DayOfWeek.Sunday)
                    {
                        eachDayHeight = halfRemainingHeight + secondHalfRemainingHeight;
                        decoratedFormatSunday = true;
                    }
                }

                // The last row takes the leftover height, except for Saturday, whose Sunday below
                // takes it.
                if (counter == schedule.Weeks && decoratedFormatSaturday == false)
                    eachDayHeight += remainingHeight;
                headerRectangle = new Rectangle(xCoord, yCoord, cellWidth, eachDayHeight);
                arrayList.Bounds = headerRectangle;
                arrayList.Text = dantm;
                arrayList.Column = ownerCount;
                // A cell with no room for another of the same width is the last in its row: it
                // takes the leftover width, and a Sunday or any non-Saturday cell wraps to the
                // next row, while Saturday only moves down so its Sunday sits under it.
                if (headerRectangle.Right + cellWidth > printArea.Right)
                {
                    arrayList.Bounds.Width += freeSpaceForRow;
                    if (decoratedFormatSunday == true)
                    {
                        yCoord += eachDayHeight;
                        xCoord = printArea.Left;
                        counter += 1;
                        ownerCount = 1;
                    }
                    else if (decoratedFormatSaturday == false)
                    {
                        xCoord = printArea.Left;
                        yCoord += eachDayHeight;
                        counter += 1;
                        ownerCount = 1;
                    }
                    else
                        yCoord += eachDayHeight;
                }
                else
                {
                    xCoord += cellWidth;
                    ownerCount += 1;
                    // Inside a row, a compressed Saturday moves y down and x back so Sunday shares
                    // its column; after Sunday y returns to the row top.
                    if (compressWeekEndsInUse)
                    {
                        if (decoratedFormatSaturday == true)
                        {
                            yCoord += eachDayHeight;
                            xCoord -= cellWidth;
                            ownerCount -= 1;
                        }
                        else if (decoratedFormatSunday == true)
                        {
                            yCoord -= eachDayHeight - secondHalfRemainingHeight;
                            if (counter == schedule.Weeks)
                                yCoord += remainingHeight;
                        }
                    }
                }

                // In two-sheet layouts the third cell of a row, the last on the first sheet, takes
                // the leftover width and moves the following cells right.
                if (decoratedColumns > 1 && ownerCount == 4)
                {
                    arrayList.Bounds.Width += freeSpaceForRow;
                    xCoord += freeSpaceForRow;
                }

                // Headers come from the first seven cells only; a compressed Sunday adds none
                // because it shares Saturday's header.
                if (cellCount < 7)
                {
                    bool dayView = false;
                    System.DayOfWeek day = System.DayOfWeek.Monday;
                    if (decoratedFormatSaturday)
                    {
                        dayView = true;
                        day = cellDate.DayOfWeek;
                    }
                    else if (decoratedFormatSunday == false)
                    {
                        dayView = true;
                        day = cellDate.DayOfWeek;
                    }

                    if (dayView)
                    {
                        int yPos = printArea.Top;
                        if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                        {
                            yPos += dayInterval;
                        }

                        StorageInfo columnHead = new StorageInfo(new Rectangle(arrayList.Bounds.Left, yPos, arrayList.Bounds.Width, dayInterval), "");
                        columnHead.setHeaderBackgroundColumn(day);
                        columnHead.setColumn(arrayList.Column);
                        // The seventh cell's header is one pixel narrower.
                        if (cellCount == 6)
                        {
                            columnHead.storeBounds.Width -= 1;
                        }
                        columnHeaderCollection.addItem(columnHead);

                    }

                    cellCount++;
                }
                decoratedFormatSaturday = false;
                decoratedFormatSunday = false;
                dayViewRowCollection.Add(arrayList);
            }
            // Weekday texts need the finished header widths, and appointments need the finished
            // cells, so both run after the loop.
            SetWeekDayHeaderTexts(g);
            PopulateMonthViewAppointments();
        }

        /// <summary>
        /// Sets the day names shown on the top of each column in month view
        /// </summary>
        private void SetWeekDayHeaderTexts(Graphics g)
        {
            System.Globalization.DateTimeFormatInfo info = System.Globalization.DateTimeFormatInfo.CurrentInfo;
            bool validity = true;
            int requiredWidth;
            string dayName;
            foreach (StorageInfo s in columnHeaderCollection)
            {
                // In compressed layouts the Saturday header names both weekend days, for example
                // "Saturday - Sunday".
                if (compressWeekEndsInUse && s.getHeaderBackgroundColumn() == DayOfWeek.Saturday)
                    dayName = info.GetDayName(s.getHeaderBackgroundColumn()) + " - " +
                        info.GetDayName(DayOfWeek.Sunday);
                else
                    dayName = info.GetDayName(s.getHeaderBackgroundColumn());
                requiredWidth = (int)g.MeasureString(dayName, GetAppropriateFont(), 0).Width;
                // One name that does not fit ends the loop and switches every header to
                // abbreviated names below.
                if (requiredWidth >= s.storeBounds.Width)
                {
                    validity = false;
                    break;
                }
                s.setHeaderBackgroundText(dayName);
            }
            if (validity == false)
            {
                foreach (StorageInfo s in columnHeaderCollection)
                {
                    if (compressWeekEndsInUse && s.getHeaderBackgroundColumn() == System.DayOfWeek.Saturday)
                        dayName = info.GetAbbreviatedDayName(s.getHeaderBackgroundColumn()) + " - " +
                            info.GetAbbreviatedDayName(System.DayOfWeek.Sunday);
                    else
                        dayName = info.GetAbbreviatedDayName(s.getHeaderBackgroundColumn());
                    s.setHeaderBackgroundText(dayName);
                }
            }
        }
        #endregion

        #region Day view drawing

        /// <summary>
        /// Lays out the rows of a single day column of the day view
        /// </summary>
        private void LayoutDayViewColumn(Graphics g, ScheduleDay arrayList)
        {
            // A null day means every column, as in PagePerView mode, and is handled by
            // LayoutDayViewColumns.
            if (arrayList == null)
            {
                LayoutDayViewColumns(g);
                return;
            }

            int oneGroup = (int)timeInterval;

            // Row count is the hours between StartTime and EndTime times rows per hour; an end
            // before the start throws InvalidOperationException and a zero span is raised to 1
            // row.
            double dTimeBet = EndTime.TotalHours - StartTime.TotalHours;
            int workingTimeSpan = (int)(dTimeBet * oneGroup);
            if (workingTimeSpan == 0)
                workingTimeSpan += 1;
            else if (workingTimeSpan < 0)
                throw new System.InvalidOperationException();

            // A first pass sizes rows against the whole print area; they are sized again below
            // once the all-day area is known.
            if (dayInterval == 0)
                this.GetAppropriateHeight(workingTimeSpan, g, printArea.Height);

            this.CalculateTimeNavigatorWidth(g);

            // Zero means this sheet has no first-row position yet: it goes below the date header
            // row, the owner row when shown, and 5 pixels of all-day area plus one row when the
            // control has all-day appointments.
            if (topOfAppointment == 0)
            {
                topOfAppointment = printArea.Top + dayInterval;
                if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                {
                    topOfAppointment += dayInterval;
                }
                if (schedule.ShowAllDayArea)
                {
                    topOfAppointment += 5;
                    if (schedule.allDayDrawers.Count > 0)
                        topOfAppointment += dayInterval;
                }
            }

            int TotalAvailableHeight = printArea.Bottom - topOfAppointment;

            this.GetAppropriateHeight(workingTimeSpan, g, TotalAvailableHeight);

            int TotalDayItems = (int)(dTimeBet * (int)timeInterval);

            int currentWidth = printArea.Right - dayAreaLeft;
            dayWidth = currentWidth;

            // When all-day appointments need more rows, PrepareAllDayAppointments has already
            // redone this layout recursively, so this pass stops here.
            if (PrepareAllDayAppointments(g, arrayList))
                return;

            // Spare height that does not make a whole row: available height in rows minus the row
            // count, times the row height. Example: 500 pixels with 20-pixel rows and 24 rows
            // leave one row, 20 pixels.
            double totalDayItemsHeight = ((double)printArea.Bottom - (double)topOfAppointment) / dayInterval;

            int intTotalDayItems = TotalDayItems;
            totalDayItemsHeight = (totalDayItemsHeight - intTotalDayItems) * dayInterval;
            int tempIntTotalDayItemHeight = (int)System.Math.Round(totalDayItemsHeight);

            // With the all-day area shown it absorbs the spare height so the last row ends at the
            // bottom; otherwise rows start right below the header rows.
            if (schedule.ShowAllDayArea)
                topOfAppointment += tempIntTotalDayItemHeight;
            else
            {
                topOfAppointment = printArea.Top + dayInterval;
                if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                    topOfAppointment += (dayInterval);
            }
            topOfDayArea = topOfAppointment;

            int xShift = dayAreaLeft;

            int minutesInterval = 60 / (int)timeInterval;

            // A fresh column copies date, owner, hour ranges and style from the control's day, so
            // the control's own collection is not changed.
            ScheduleDay array = new ScheduleDay(arrayList.Date, arrayList.Owner);

            array.SetHourRanges(arrayList.HourRanges);
            array.FormatStyle = arrayList.FormatStyle;

            topOfDayArea = topOfAppointment;
            {
                DateTime recordDateTime = array.Date;
                DateTime timeToDisplay = recordDateTime.Add(StartTime);

                // One StorageInfo per row, stamped with its start time, row number, weekday and
                // whether it falls in working hours; times advance by minutes per row.
                for (int i = 0; i < TotalDayItems; i++)
                {
                    Rectangle timeSpanRowRectangle = new Rectangle(xShift, topOfDayArea, currentWidth, dayInterval);
                    StorageInfo timeSpanRow = new StorageInfo(i, timeSpanRowRectangle);
                    timeSpanRow.setDate(timeToDisplay);
                    topOfDayArea += dayInterval;

                    timeSpanRow.setHeaderBackgroundColumn(array.Date.DayOfWeek);
                    timeSpanRow.setWorkingTime(schedule.IsWorkingTime(array.Date, timeToDisplay, new TimeSpan(0, schedule.MinuteInterval, 0), array.HourRanges));
                    timeSpanRow.setRow(i);
                    array.Rows.addItem(timeSpanRow);
                    timeSpanRow.setDayColumn(array);
                    timeToDisplay = timeToDisplay.AddMinutes(minutesInterval);
                }

                yCoordBelowLast = topOfDayArea;
                // dayArea and the column bounds span from the first row to the bottom of the last.
                dayArea = new Rectangle(dayAreaLeft - 5, topOfAppointment, printArea.Right - (dayAreaLeft - 5), yCoordBelowLast - topOfAppointment);
                array.Bounds = new Rectangle(xShift, topOfAppointment, currentWidth, yCoordBelowLast - topOfAppointment);

                dayViewRowCollection.Add(array);
            }
        }

        /// <summary>
        /// Creates the font used for the hours of the time navigator.
        /// </summary>
        private void CreateHourFont()
        {
            System.Drawing.FontStyle tempStyle = FontStyle.Regular;
            string tempFont = DayFont.FontFamily.Name;

            // Styles come from the time navigator's format style where its tri-states are True.
            if (schedule.TimeNavigatorFormatStyle.FontUnderline == TriState.True)
                tempStyle = tempStyle | FontStyle.Underline;

            if (schedule.TimeNavigatorFormatStyle.FontBold == TriState.True)
                tempStyle = tempStyle | FontStyle.Bold;

            if (schedule.TimeNavigatorFormatStyle.FontItalic == TriState.True)
                tempStyle = tempStyle | FontStyle.Italic;

            if (schedule.TimeNavigatorFormatStyle.FontStrikeout == TriState.True)
                tempStyle = tempStyle | FontStyle.Strikeout;

            FontFamily tempFontFamily = new FontFamily(tempFont);

            // If the family lacks that combined style, the first available of Bold, Italic,
            // Strikeout and Underline is used, and a family with none of them gets a copy of
            // DayFont.
            if (!tempFontFamily.IsStyleAvailable(tempStyle))
            {
                if (!tempFontFamily.IsStyleAvailable(FontStyle.Bold))
                {
                    if (tempFontFamily.IsStyleAvailable(FontStyle.Italic))
                        tempStyle = FontStyle.Italic;
                    else if (tempFontFamily.IsStyleAvailable(FontStyle.Strikeout))
                        tempStyle = FontStyle.Strikeout;
                    else if (tempFontFamily.IsStyleAvailable(FontStyle.Underline))
                        tempStyle = FontStyle.Underline;
                    else
                    {
                        if (hourFont != null)
                        {
                            hourFont.Dispose();
                            hourFont = null;
                        }
                        hourFont = (System.Drawing.Font)DayFont.Clone();
                        return;
                    }
                }
                else
                {
                    tempStyle = FontStyle.Bold;
                }
            }
            else
            {
                tempStyle = FontStyle.Regular;
            }


            if (hourFont != null)
            {
                hourFont.Dispose();
                hourFont = null;
            }

            // Hour numbers use twice the whole-point size of DayFont, so 8.25 points gives 16,
            // unless rows are an hour long, when DayFont's own size is kept.
            if (timeInterval != Interval.SixtyMinutes)
                hourFont = new Font(tempFont, (float)((int)DayFont.Size * 2), tempStyle);
            else
                hourFont = new Font(tempFont, DayFont.SizeInPoints, tempStyle);
        }

        /// <summary>
        /// Draws the time navigator on the left side of the day view
        /// </summary>
        private void PrintTimeNavigator(Graphics g)
        {
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            format.Alignment = StringAlignment.Center;
            format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            topOfDayArea = topOfAppointment;

            TimeSpan objTspan = StartTime;
            int counter = objTspan.Hours;
            CreateHourFont();
            // Minutes per row, used for the minute labels and their steps.
            minutesRepresentation = 60 / (int)timeInterval;

            // When StartTime is not on the hour, drawing starts the skipped rows higher, so the
            // partial first hour is drawn above the clip and cut off, and counter moves to the
            // next hour. Example: 8:30 with 30-minute rows starts one row above the first row.
            if (StartTime.Minutes != 0)
            {
                int skippedRows = StartTime.Minutes / (60 / (int)timeInterval);
                topOfDayArea -= skippedRows * dayInterval;
                counter++;
            }

            Pen dayDecorator = null;
            ScheduleFormatStyle calendarFormat = new ScheduleFormatStyle(PredefinedStyle.TimeNavigator);
            calendarFormat.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);
            CultureInfo cInfo = CultureInfo.CurrentCulture;
            string amDesignator = cInfo.DateTimeFormat.AMDesignator;
            if (amDesignator == "") amDesignator = "AM";
            // Separator lines use the darkened navigator back color with shading, otherwise black.
            if (grayShading && !calendarFormat.BackColor.IsEmpty)
                dayDecorator = new Pen(ControlPaint.Dark(calendarFormat.BackColor, 0));
            else
                dayDecorator = new Pen(Color.Black);

            int amWidthRequired = (int)g.MeasureString(amDesignator, DayFont, 0).Width + 2;
            int widthRequired;
            if (timeInterval == Interval.SixtyMinutes)
                widthRequired = (int)g.MeasureString("HH:mm", hourFont, 0, format).Width + amWidthRequired;
            else
                widthRequired = (int)g.MeasureString("HH:mm", hourFont, 0, format).Width + amWidthRequired;

            // The navigator column spans from the first row to the last, one pixel taller at the
            // top.
            Rectangle rowHeader = new Rectangle(printArea.Left, topOfAppointment - 1, widthRequired + 5, yCoordBelowLast - topOfAppointment + 1);

            // Each hour label covers two rows, or one row when rows are an hour long.
            int rowAltnate = dayInterval;
            if (timeInterval != Interval.SixtyMinutes)
                rowAltnate = rowAltnate * 2;

            Font aFont = calendarFormat.ResolveFont(DayFont);

            // Recomputes the left edge of the day area with the same formula as
            // CalculateTimeNavigatorWidth.
            dayAreaLeft = printArea.Left + widthRequired + 10;
            int x = (int)g.MeasureString("HH:mm", hourFont, rowHeader.Width, format).Width + printArea.Left;

            string hourFormat = "hh";
            string am, pm;

            // Twenty-four hour clocks use "HH" hours; twelve-hour clocks use "hh" with the
            // culture's designators, each replaced by "AM" when empty and lower-cased below.
            if (schedule.TimeFormat == TimeFormat.TwentyFourHours)
            {
                hourFormat = "HH";
                am = "AM";
                pm = "AM";
            }
            else
            {
                am = amDesignator;
                pm = cInfo.DateTimeFormat.PMDesignator;
            }

            if (am == String.Empty) am = "AM";
            if (pm == String.Empty) pm = "AM";

            am = am.ToLower(cInfo);
            pm = pm.ToLower(cInfo);

            DateTime currentDay = schedule.Dates[0];
            DateTime tempTimeVar = currentDay.Date.Add(StartTime);
            DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.TimeNavigator, rowHeader, null);

            // An owner-draw handler that sets Handled replaces the whole navigator.
            schedule.RaiseDrawScheduleArea(drawArgs);
            if (drawArgs.Handled == true)
                return;

            if (grayShading)
            {
                Brush bkBrush = calendarFormat.GetBackBrush(rowHeader);
                if (bkBrush != null)
                    g.FillRectangle(bkBrush, rowHeader);
            }
            Region timeSpanRegion = new Region(rowHeader);
            Region oldRegion = g.Clip;

            // Clips to the navigator so rows started above its top are cut off.
            g.Clip = timeSpanRegion;
            if (grayShading)
            {
                Color tmpColor = SystemColors.ControlDark;
                if (schedule.GetActiveColorScheme() != null)
                {
                    tmpColor = schedule.GetActiveColorScheme().ControlColor;
                    tmpColor = ControlPaint.Dark(tmpColor, 0);
                }
                Pen rowDecorator = new Pen(tmpColor);
                g.DrawRectangle(rowDecorator, rowHeader);
                rowDecorator.Dispose();
            }
            else
                g.DrawRectangle(Pens.Black, rowHeader);

            do
            {
                string ifOtherString = "AA";
                // Midnight shows the AM designator and noon the PM one; the first hour of the
                // range, held in counter, shows the designator of its half of the day.
                if (tempTimeVar.TimeOfDay.Hours == 0)
                    ifOtherString = am;
                else if (tempTimeVar.TimeOfDay.Hours == 12)
                    ifOtherString = pm;
                else if (tempTimeVar.TimeOfDay.Hours == counter)
                {
                    if (tempTimeVar.TimeOfDay.Hours < 12)
                        ifOtherString = am;
                    else
                        ifOtherString = pm;
                }

                // The hour number is formatted with the current culture.
                string timeString = tempTimeVar.ToString(hourFormat, cInfo);

                if (timeInterval == Interval.SixtyMinutes)
                {
                    if (ifOtherString == "AA")
                        timeString += " a";
                    else
                        timeString += " p";
                }
                Brush textBrush = calendarFormat.GetForeBrush(schedule._ControlTextColor);
                format.Alignment = StringAlignment.Far;
                Rectangle viewArea = new Rectangle(printArea.Left, topOfDayArea, widthRequired - amWidthRequired + 1, rowAltnate);

                if (grayShading)
                {
                    if (textBrush != null)
                        g.DrawString(timeString, hourFont, textBrush, viewArea, format);
                }
                else
                    g.DrawString(timeString, hourFont, appFontBrush, viewArea, format);

                Point pnt1 = new Point(printArea.Left + 5, topOfDayArea);
                Point pnt2 = new Point(printArea.Left + widthRequired, topOfDayArea);
                // A line spans the full navigator width at the top of each hour; lines between the
                // hour's rows start at x, next to the hour number.
                g.DrawLine(dayDecorator, pnt1, pnt2);
                Rectangle insertTitle = new Rectangle(x + 1, topOfDayArea, printArea.Left + widthRequired - x, dayInterval);
                format.Alignment = StringAlignment.Center;

                if (grayShading)
                {
                    if (textBrush != null)
                        g.DrawString(ifOtherString, aFont, textBrush, insertTitle, format);
                }
                else
                    g.DrawString(ifOtherString, aFont, appFontBrush, insertTitle, format);

                int alternateInt = 0;
                // One step per further row of the hour: with ShowMinutesInTimeNavigator each row
                // after the first is labeled with its minutes, so 15-minute rows show 15, 30 and
                // 45.
                for (int s = 1; s < (int)timeInterval; s++)
                {
                    if (schedule.ShowMinutesInTimeNavigator)
                    {
                        if (alternateInt > 0)
                        {
                            insertTitle = new Rectangle(x + 1, topOfDayArea, widthRequired - x + printArea.Left + 1, dayInterval);
                            if (textBrush != null)
                                g.DrawString(alternateInt.ToString(), aFont, textBrush, insertTitle, format);
                        }
                        alternateInt += minutesRepresentation;
                    }

                    topOfDayArea += dayInterval;
                    pnt1 = new Point(x, topOfDayArea);
                    pnt2 = new Point(printArea.Left + widthRequired, topOfDayArea);

                    g.DrawLine(dayDecorator, pnt1, pnt2);
                }

                if (schedule.ShowMinutesInTimeNavigator)
                {
                    if (alternateInt > 0)
                    {
                        insertTitle = new Rectangle(x + 1, topOfDayArea, widthRequired - x + printArea.Left + 1, dayInterval);
                        if (textBrush != null)
                            g.DrawString(alternateInt.ToString(), aFont, textBrush, insertTitle, format);
                    }
                    alternateInt += minutesRepresentation;
                }

                topOfDayArea += dayInterval;

                // Each pass draws one hour; the loop ends once the cursor passes the navigator
                // bottom.
                tempTimeVar = tempTimeVar.AddHours(1);
            }
            while (topOfDayArea <= rowHeader.Bottom);

            // Restores the caller's clip before releasing the navigator region and format objects.
            g.Clip = oldRegion;
            timeSpanRegion.Dispose();
            timeSpanRegion = null;

            format.Dispose();
            format = null;
            calendarFormat.DisposeResources();
            if (dayDecorator != null)
            {
                dayDecorator.Dispose();
                dayDecorator = null;
            }
        }

        /// <summary>
        /// Only columns with an owner can match both date and owner; returns null when none does.
        /// </summary>
        internal ScheduleDay FindCalendarObject(DateTime rowDateTime, ScheduleAppointmentOwner owner)
        {
            foreach (ScheduleDay arrayList in dayViewRowCollection)
            {
                if (arrayList.Date == rowDateTime.Date &&
                    arrayList.Owner != null &&
                    arrayList.Owner.Equals(owner))
                    return arrayList;
            }
            return null;
        }

        /// <summary>
        /// Draws the busy bar on the left of a day column when the owners header is shown
        /// </summary>
        private void PrintOwnerTimeBar(Graphics g, ScheduleDay arrayList)
        {
            ArrayList dayList;
            float last;
            // Minutes per row: a segment's height is its minutes divided by this, times the row
            // height. Example: 90 minutes with 30-minute rows and 20-pixel rows is 60 pixels.
            int interval = 60 / (int)timeInterval;

            Rectangle tList = printArea;
            tList.Y = topOfAppointment + 1;
            tList.Height = yCoordBelowLast - tList.Y;
            // Clips to the time rows so segments running past them are cut.
            Region RowRegion = new Region(tList);
            Region oldRegion = g.Clip;

            g.Clip = RowRegion;

            Brush alternateBrush = schedule.GetTimeBarFreeBrush();

            if (arrayList != null)
            {
                Brush appointmentBrush;
                // The bar is 5 pixels wide, left of the column, and is first filled as free time.
                Rectangle newRect = new Rectangle(arrayList.Bounds.Left - 5, arrayList.Bounds.Top, 5, arrayList.Bounds.Height);
                last = arrayList.Bounds.Top;
                if (grayShading)
                {
                    if (alternateBrush != null)
                        g.FillRectangle(alternateBrush, newRect.Left, newRect.Top, newRect.Width, newRect.Height);
                }
                else
                    g.FillRectangle(appBrush, newRect);

                DateTime recordDateTime = arrayList.Date;
                DateTime timeToDisplay = recordDateTime.Add(StartTime);

                foreach (ScheduleAppointment item in schedule.allDayAppointments)
                {
                    // Scans the all-day appointments in list order and stops at the first of
                    // another owner or one starting after this day.
                    if (arrayList.Owner.IsOwnerValue(item.Owner) == false) break;
                    if (item.StartTime.Date > arrayList.Date || timeToDisplay.Date > arrayList.Date) break;
                    // timeToDisplay tracks where the previous segment ended; the part of an
                    // appointment before it is not counted again, and a gap before a later start
                    // moves the segment down.
                    if (item.EndTime > timeToDisplay)
                    {
                        float rowCounter = (float)item.Duration.TotalMinutes / interval;
                        if (item.StartTime < timeToDisplay)
                            rowCounter -= (float)timeToDisplay.Subtract(item.StartTime).TotalMinutes / interval;

                        float initRowCounter = rowCounter * dayInterval;

                        if (item.StartTime > timeToDisplay)
                            last += (float)item.StartTime.Subtract(timeToDisplay).TotalMinutes / interval * dayInterval;

                        RectangleF newRect2 = new RectangleF((float)newRect.Left, last, (float)newRect.Width, initRowCounter);

                        if (grayShading)
                        {
                            appointmentBrush = schedule.GetTimeBarBusyBrush(item);
                            if (appointmentBrush != null)
                                g.FillRectangle(appointmentBrush, newRect2);
                        }
                        else
                            g.FillRectangle(appBrush, newRect2);

                        // The next position comes from the appointment's end time of day relative
                        // to StartTime, in rows, plus the first row's top.
                        last = (float)item.EndTime.TimeOfDay.Subtract(StartTime).TotalMinutes / interval * dayInterval + topOfAppointment;
                        timeToDisplay = item.EndTime;
                    }
                }

                // The timed appointments of this date and owner come next, or none when the
                // control holds no entry for them.
                DayAppointments timeSpan = schedule.dayAppointments[arrayList.Date, arrayList.Owner];
                if (timeSpan != null)
                    dayList = timeSpan.Appointments;
                else
                    dayList = new ArrayList();

                foreach (ScheduleAppointment item in dayList)
                {
                    if (arrayList.Owner.IsOwnerValue(item.Owner) == false) break;
                    if (item.StartTime.Date > arrayList.Date || timeToDisplay.Date > arrayList.Date) break;
                    if (item.EndTime > timeToDisplay)
                    {
                        float rowCounter = (float)item.Duration.TotalMinutes / interval;
                        if (item.StartTime < timeToDisplay)
                            rowCounter -= (float)timeToDisplay.Subtract(item.StartTime).TotalMinutes / interval;

                        float initRowCounter = rowCounter * dayInterval;

                        if (item.StartTime > timeToDisplay)
                            last += (float)item.StartTime.Subtract(timeToDisplay).TotalMinutes / interval * dayInterval;

                        RectangleF tempRect = new RectangleF((float)newRect.Left, last, (float)newRect.Width, initRowCounter);
                        // Timed segments are cut at the bottom of the print area.
                        if (tempRect.Bottom > printArea.Bottom)
                            tempRect.Height = printArea.Bottom - tempRect.Top;

                        if (grayShading)
                        {
                            appointmentBrush = schedule.GetTimeBarBusyBrush(item);
                            if (appointmentBrush != null)
                                g.FillRectangle(appointmentBrush, tempRect);
                        }
                        else
                            g.FillRectangle(appBrush, tempRect);

                        last = (float)item.EndTime.TimeOfDay.Subtract(StartTime).TotalMinutes / interval * dayInterval + topOfAppointment;
                        timeToDisplay = item.EndTime;
                    }
                }
            }

            if (grayShading)
            {
                ScheduleFormatStyle calendarFormat = new ScheduleFormatStyle(PredefinedStyle.TimeNavigator);
                calendarFormat.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);
                Color tmpColor = calendarFormat.BackColor;
                tmpColor = ControlPaint.Dark(tmpColor, 0);
                Pen rowDecorator = GetPen(tmpColor);
                // Divider line between navigator and day area, darkened from the navigator color
                // with shading.
                g.DrawLine(rowDecorator, dayAreaLeft - 5, topOfAppointment - 1, dayAreaLeft - 5, yCoordBelowLast);
                rowDecorator.Dispose();
            }
            else
                g.DrawLine(Pens.Black, dayAreaLeft - 5, topOfAppointment - 1, dayAreaLeft - 5, yCoordBelowLast);

            RowRegion.Dispose();
            RowRegion = null;
            g.Clip = oldRegion;
        }

        /// <summary>
        /// Draws the busy bar on the left of a day column
        /// </summary>
        private void PrintTimeBar(Graphics g, ScheduleDay arrayList)
        {
            // Owner views with visible owner headers use the owner variant; otherwise the same
            // segment logic runs over all-day appointments, then the control's view appointments.
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                PrintOwnerTimeBar(g, arrayList);
                return;
            }

            float last;
            int interval = 60 / (int)timeInterval;

            Rectangle tList = printArea;
            tList.Y = topOfAppointment + 1;
            tList.Height = yCoordBelowLast - tList.Y;
            Region RowRegion = new Region(tList);
            Region oldRegion = g.Clip;

            g.Clip = RowRegion;

            Brush alternateBrush = schedule.GetTimeBarFreeBrush();
            Brush appointmentBrush;

            Rectangle newRect = new Rectangle(arrayList.Bounds.Left - 5, arrayList.Bounds.Top, 5, arrayList.Bounds.Height);
            last = arrayList.Bounds.Top;
            if (grayShading)
            {
                if (alternateBrush != null)
                    g.FillRectangle(alternateBrush, newRect.Left, newRect.Top, newRect.Width, newRect.Height);
            }
            else
                g.FillRectangle(appBrush, newRect);

            DateTime recordDateTime = arrayList.Date;
            DateTime timeToDisplay = recordDateTime.Add(StartTime);

            foreach (ScheduleAppointment item in schedule.allDayAppointments)
            {
                if (item.StartTime.Date > arrayList.Date || timeToDisplay.Date > arrayList.Date) break;
                if (item.EndTime > timeToDisplay)
                {
                    float rowCounter = (float)item.Duration.TotalMinutes / interval;
                    if (item.StartTime < timeToDisplay)
                        rowCounter -= (float)timeToDisplay.Subtract(item.StartTime).TotalMinutes / interval;

                    float initRowCounter = rowCounter * dayInterval;

                    if (item.StartTime > timeToDisplay)
                        last += (float)item.StartTime.Subtract(timeToDisplay).TotalMinutes / interval * dayInterval;

                    RectangleF newRect2 = new RectangleF((float)newRect.Left, last, (float)newRect.Width, initRowCounter);
                    if (newRect2.Bottom > printArea.Bottom)
                        newRect2.Height = printArea.Bottom - newRect2.Top;

                    if (grayShading)
                    {
                        appointmentBrush = schedule.GetTimeBarBusyBrush(item);
                        if (appointmentBrush != null)
                            g.FillRectangle(appointmentBrush, newRect2);
                    }
                    else
                        g.FillRectangle(appBrush, newRect2);

                    last = (float)item.EndTime.TimeOfDay.Subtract(StartTime).TotalMinutes / interval * dayInterval + topOfAppointment;
                    timeToDisplay = item.EndTime;
                }
            }

            // The control's view appointments are read without an owner filter, stopping at the
            // first that starts after this day.
            foreach (ScheduleAppointment item in schedule.viewAppointments)
            {
                if (item.StartTime.Date > arrayList.Date || timeToDisplay.Date > arrayList.Date) break;
                if (item.EndTime > timeToDisplay)
                {
                    float rowCounter = (float)item.Duration.TotalMinutes / interval;
                    if (item.StartTime < timeToDisplay)
                        rowCounter -= (float)timeToDisplay.Subtract(item.StartTime).TotalMinutes / interval;

                    float initRowCounter = rowCounter * dayInterval;

                    if (item.StartTime > timeToDisplay)
                        last += (float)item.StartTime.Subtract(timeToDisplay).TotalMinutes / interval * dayInterval;

                    RectangleF tempRect = new RectangleF((float)newRect.Left, last, (float)newRect.Width, initRowCounter);
                    if (grayShading)
                    {
                        appointmentBrush = schedule.GetTimeBarBusyBrush(item);
                        if (appointmentBrush != null)
                            g.FillRectangle(appointmentBrush, tempRect);
                    }
                    else
                        g.FillRectangle(appBrush, tempRect);

                    last = (float)item.EndTime.TimeOfDay.Subtract(StartTime).TotalMinutes / interval * dayInterval + topOfAppointment;
                    timeToDisplay = item.EndTime;
                }
            }
            if (grayShading)
            {
                ScheduleFormatStyle calendarFormat = new ScheduleFormatStyle(PredefinedStyle.TimeNavigator);
                calendarFormat.SetFormatStyle(VisualStyle.Standard, schedule.GetActiveColorScheme(), OfficeColorScheme.Default, Color.Empty, (Janus.Windows.Common.Office2007ControlRenderer)null);
                Color tmpColor = calendarFormat.BackColor;
                tmpColor = ControlPaint.Dark(tmpColor, 0);
                Pen rowDecorator = GetPen(tmpColor);
                g.DrawLine(rowDecorator, dayAreaLeft - 5, topOfAppointment - 1, dayAreaLeft - 5, yCoordBelowLast);
                rowDecorator.Dispose();
            }
            else
                g.DrawLine(Pens.Black, dayAreaLeft - 5, topOfAppointment - 1, dayAreaLeft - 5, yCoordBelowLast);

            RowRegion.Dispose();
            RowRegion = null;
            g.Clip = oldRegion;
        }

        /// <summary>
        /// Calculates the first free y coordinate in the all day area
        /// </summary>
        private int GetAllDayYCoordinate(int xCoordinate, int yCoordinate)
        {
            // Moves down one row at a time, restarting the scan, until no all-day piece covers the
            // point.
            foreach (AppointmentDrawer ar in allDayAppointmentArrayList)
            {
                if (ar.Bounds.Contains(xCoordinate, yCoordinate))
                {
                    yCoordinate += dayInterval;
                    return GetAllDayYCoordinate(xCoordinate, yCoordinate);
                }
            }

            return yCoordinate;
        }

        /// <summary>
        /// Sets the bounds of an all day appointment and grows the all day area when needed
        /// </summary>
        private void SetAllDayAppointmentBounds(AppointmentDrawer appt, int width, bool isStart, bool isEnd, int shiftX)
        {
            // 10 pixels are kept free at the right of the piece.
            width -= 10;
            // The first all-day row starts 5 pixels below the date header row, and one row lower
            // with an owner header.
            int yCoord = dayInterval + printArea.Top + 5;
            if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
            {
                yCoord += dayInterval;
            }
            allDayTop = this.GetAllDayYCoordinate(shiftX, yCoord);
            appt.Bounds = new Rectangle(shiftX, allDayTop, width, dayInterval);
            appt.ShowStart = isStart;
            appt.ShowEnd = isEnd;
            if (isStart == false)
                appt.ContinuesBefore = true;
            if (isEnd == false)
                appt.ContinuesAfter = true;

            // A piece placed in the last row before the time rows grows the all-day area by one
            // row. Example: topOfAppointment 150 with 20-pixel rows; a piece at 135 is past 130,
            // so topOfAppointment becomes 155 and allDayRowsAdded rises.
            if (allDayTop > topOfAppointment - dayInterval)
            {
                topOfAppointment = allDayTop + dayInterval;
                allDayRowsAdded++;
            }
        }

        /// <summary>
        /// Lays out an all day appointment when the schedule shows several owners
        /// </summary>
        private void LayoutOwnerAllDayAppointment(AppointmentDrawer appt, DateTime rowDateTime, ScheduleDay dayCell)
        {
            int columnWidth = dayWidth;
            int toPrint = 0;
            int shiftX = dayAreaLeft + 5;
            ScheduleAppointment appointment = appt.Appointment;
            DateTime rowEndFake = appointment.EndTime;

            bool isStart = false;
            bool isEnd = false;

            // Walks the control's shown columns left to right, each dayWidth plus 5 pixels wide.
            foreach (ScheduleDay newArrayList in schedule.shownDays)
            {
                // In PagePerDay mode only the column being printed counts, and x does not advance
                // for the others.
                if (this.DayViewPrintMode == Janus.Windows.Schedule.DayViewPrintMode.PagePerDay && dayCell != null && newArrayList != dayCell)
                    continue;

                // Columns of other owners are passed over, advancing x.
                if (newArrayList.Owner.IsOwnerValue(appointment.Owner) == false)
                {
                    shiftX += columnWidth + 5;
                    continue;
                }

                DateTime tempDateTimeVar = newArrayList.Date;
                if (tempDateTimeVar == appointment.StartTime.Date)
                    isStart = true;
                else
                    isStart = false;

                // The piece shows its end when the column's date is within one day before the end
                // time.
                if (tempDateTimeVar <= rowEndFake &&
                    tempDateTimeVar.AddDays(1) >= rowEndFake)
                    isEnd = true;
                else
                    isEnd = false;

                // The first column on or after rowDateTime that the appointment covers gets a
                // one-column piece; a new drawer for the next day is laid out recursively, so a
                // multi-day appointment becomes one piece per column, and the walk stops here.
                if (rowDateTime <= tempDateTimeVar && rowEndFake > tempDateTimeVar)
                {
                    toPrint += columnWidth;
                    if (toPrint <= 0) continue;
                    SetAllDayAppointmentBounds(appt, toPrint, isStart, isEnd, shiftX);
                    AppointmentDrawer newAppt = CreateAllDayAppointment(appointment);
                    if (newAppt != null)
                    {
                        if (newArrayList.Date < schedule.Dates[schedule.Dates.Count - 1].Date && newArrayList.Date < appointment.endTime.Date)
                            LayoutOwnerAllDayAppointment(newAppt, newArrayList.Date.AddDays(1), dayCell);
                    }
                    return;
                }

                shiftX += columnWidth + 5;
            }
        }

        /// <summary>
        /// Lays out an all day appointment of the day view
        /// </summary>
        private void LayoutAllDayAppointment(AppointmentDrawer p, ScheduleDay q)
        {
            if (schedule.IsOwnerView())
            {
                LayoutOwnerAllDayAppointment(p, p.Appointment.StartTime.Date, q);
                return;
            }
            int dayViewAppointmentWidth = dayWidth;
            int totalHeight = 0;
            int xCoord = dayAreaLeft + 5;
            ScheduleAppointment app = p.Appointment;

            // In PagePerView mode the piece starts at the first covered column and spans all
            // covered dates; with three columns and an appointment on the second and third, x
            // moves one column right and the width is two columns minus 10 pixels. In PagePerDay
            // mode it is one column wide.
            if (dayViewPrintMode == DayViewPrintMode.PagePerView)
            {
                foreach (DateTime arrayListDate in schedule.Dates)
                {
                    DateTime tempDateTimeVar3 = app.StartTime;
                    if (tempDateTimeVar3.Date <= arrayListDate && app.EndTime > arrayListDate)
                        totalHeight += dayViewAppointmentWidth;
                    else if (app.StartTime.Date > arrayListDate)
                    {
                        xCoord += dayViewAppointmentWidth;
                    }
                }
            }
            else
                totalHeight += dayViewAppointmentWidth;

            totalHeight -= 10;
            int yPos = dayInterval + printArea.Top + 5;

            allDayTop = this.GetAllDayYCoordinate(xCoord, yPos);
            // The piece is a row minus 2 pixels tall.
            p.Bounds = new Rectangle(xCoord, allDayTop, totalHeight, dayInterval - 2);
            // Same growth rule as SetAllDayAppointmentBounds: a piece in the last row before the
            // time rows lowers topOfAppointment by one row.
            if (allDayTop > topOfAppointment - dayInterval)
            {
                topOfAppointment = allDayTop + dayInterval;
                allDayRowsAdded++;
            }
        }

        /// <summary>
        /// Draws a line from the center of a clock outwards
        /// </summary>
        private void PrintArrow(Graphics g, Pen outLinePen, PointF center, int degreesFromCenter, float radiusInner, float radiusOuter)
        {
            // Angles are degrees from the 3 o'clock direction; since y grows downward they turn
            // clockwise. The line runs between the inner and outer radius.
            float x1 = center.X + (float)radiusOuter * (float)System.Math.Cos(degreesFromCenter * System.Math.PI / 180);
            float y1 = center.Y + (float)radiusOuter * (float)System.Math.Sin(degreesFromCenter * System.Math.PI / 180);
            PointF pt1 = new PointF(x1, y1);
            x1 = center.X + (float)radiusInner * (float)System.Math.Cos(degreesFromCenter * System.Math.PI / 180);
            y1 = center.Y + (float)radiusInner * (float)System.Math.Sin(degreesFromCenter * System.Math.PI / 180);
            PointF pt2 = new PointF(x1, y1);

            g.DrawLine(outLinePen, pt1, pt2);
        }

        /// <summary>
        /// Returns the pen used to draw the outline of appointments
        /// </summary>
        internal Pen GetOutlinePen()
        {
            // Built on first use and cached, so it reflects GrayShading and the control's outline
            // color at that moment. PrintClockImage reads the field directly, so this must have
            // been called before it.
            if (outLinePen == null)
            {
                if (grayShading)
                    outLinePen = new Pen(schedule.AppointmentOutLineColor);
                else
                    outLinePen = new Pen(Color.Black);
            }
            return outLinePen;
        }

        /// <summary>
        /// Draws a clock showing the start or end time of an appointment
        /// </summary>
        private void PrintClockImage(Graphics g, bool bottomLine, ScheduleAppointment so, Rectangle bounds)
        {

            float xPos = bounds.Left + 1;
            Pen pen = GetOutlinePen();
            Brush startStyle = null;
            // A 14-pixel clock, vertically centered; the start clock sits at the left and the end
            // clock at the right edge.
            float clockSize = 14;
            float yPos = bounds.Top + (bounds.Height - clockSize) / 2;

            float rHr;
            int rMi;
            bool isPM = false;
            if (bottomLine)
            {
                xPos = bounds.Right - clockSize - 2;
                // End clocks use fractional hours, so the hour hand sits between hours; start
                // clocks use whole hours.
                rHr = (float)so.EndTime.TimeOfDay.TotalHours;
                rMi = so.EndTime.TimeOfDay.Minutes;

                // From noon on the clock is filled with the outline color and drawn with white
                // hands.
                if (so.EndTime.TimeOfDay.TotalHours >= 12)
                {
                    pen = Pens.White;
                    startStyle = new System.Drawing.SolidBrush(outLinePen.Color);
                    isPM = true;
                }
            }
            else
            {
                rHr = so.StartTime.TimeOfDay.Hours;
                rMi = so.StartTime.TimeOfDay.Minutes;
                if (so.StartTime.TimeOfDay.TotalHours >= 12)
                {
                    pen = Pens.White;
                    startStyle = new System.Drawing.SolidBrush(outLinePen.Color);
                    isPM = true;
                }
            }


            // Converts to a 12-hour dial and shifts by 3 hours and 15 minutes because angle 0
            // points to 3 o'clock. Example: 7:40 gives 4 hours at 30 degrees each, 120, and 25
            // minutes at 6 degrees each, 150.
            if (rHr > 12) rHr -= 12;
            rHr -= 3;
            rMi -= 15;


            RectangleF clock = new RectangleF(xPos, yPos, clockSize, clockSize);
            float fWidth = clock.Width / 2;
            PointF ptCenter = new PointF((float)(clock.Left + clock.Width / 2), (float)(clock.Top + clock.Height / 2));

            // Modern style, or any print without shading, draws a ring with 30-degree tick marks;
            // otherwise a bitmap for morning or afternoon is drawn when it fits inside the bounds.
            if (this.schedule.ClockStyle == ClockStyle.Modern || this.GrayShading == false)
            {
                g.DrawEllipse(outLinePen, clock);
                if (startStyle != null)
                    g.FillEllipse(startStyle, clock);
                for (int i = 0; i <= 360; i += 30)
                {
                    PrintArrow(g, pen, ptCenter, i, fWidth - 1, fWidth);
                }
            }
            else
            {
                pen = Pens.Black;

                Bitmap image = null;

                if (isPM == true)
                    image = ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap2);
                else
                    image = ScheduleUtility.MakeTransparent(ResourceFileAccessor.Bitmap1);

                if (bounds.Right > clock.Right &&
                    bounds.Left <= clock.Left)
                    g.DrawImageUnscaled(image, (int)clock.X, (int)clock.Y);
            }

            float fHourAngle;
            // Negative offsets wrap: 1:05 gives -2 hours and -10 minutes, both 300 degrees.
            if (rHr < 0)
                fHourAngle = 360 + rHr * 30;
            else
                fHourAngle = rHr * 30;

            int iMinuteAngle;
            if (rMi < 0)
                iMinuteAngle = 360 + rMi * 6;
            else
                iMinuteAngle = rMi * 6;

            PrintArrow(g, pen, ptCenter, (int)fHourAngle, 0, fWidth / 2 - 1);
            PrintArrow(g, pen, ptCenter, iMinuteAngle, 0, fWidth - 2);

            // Only the afternoon path created a fill brush.
            if (isPM == true)
            {
                startStyle.Dispose();
                startStyle = null;
            }
        }

        /// <summary>
        /// Draws an all day appointment or an appointment of the week and month views
        /// </summary>
        private void PrintAllDayAppointment(Graphics g, AppointmentDrawer appointment, Rectangle bounds)
        {
            Rectangle dayViewArea = bounds;

            // Multi-day pieces get outlined edges and are filled inside them; other pieces fill
            // the whole rectangle.
            if (appointment.SpansMultipleDays)
                dayViewArea = DrawAppointmentEdges(g, appointment.ShowStart, appointment.ShowEnd, bounds);

            Region RowRegion = null;

            ScheduleFormatStyle appointmentFormatStyle = null;
            ScheduleFormatStyle adjustedAppointmentFormatStyle = null;
            System.Drawing.StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Near;
            textFormat.LineAlignment = StringAlignment.Center;
            textFormat.FormatFlags = StringFormatFlags.NoWrap;
            textFormat.Trimming = StringTrimming.EllipsisCharacter;

            // The schedule's appointment style is overridden by the appointment's own, then by
            // each enabled condition that matches.
            appointmentFormatStyle = new ScheduleFormatStyle(schedule.AppointmentsFormatStyle);
            adjustedAppointmentFormatStyle = appointmentFormatStyle.Override(appointment.Appointment.FormatStyle);

            int startStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex1, appointment.Appointment.ImageKey1);
            int endStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex2, appointment.Appointment.ImageKey2);
            int mainStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex3, appointment.Appointment.ImageKey3);
            // Image slots default to the appointment's images; -1 means no image.
            int imageStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex4, appointment.Appointment.ImageKey4);

            foreach (ScheduleFormatCondition cond in schedule.FormatConditions)
            {
                if (cond.Enabled == false) continue;
                if (cond.Evaluate(appointment.Appointment) == false) continue;

                int tmpStartImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, cond.ImageIndex1, cond.ImageKey1);
                int tmpEndImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, cond.ImageIndex2, cond.ImageKey2);
                int tmpMainImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, cond.ImageIndex3, cond.ImageKey3);
                int tmpImageImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, cond.ImageIndex4, cond.ImageKey4);

                // A merging condition layers onto the result so far; a non-merging one starts
                // again from schedule and appointment style, so only the last non-merging
                // condition and later merging ones count.
                if (cond.AllowMerge)
                {
                    adjustedAppointmentFormatStyle = adjustedAppointmentFormatStyle.Override(cond.FormatStyle);

                    if (tmpStartImageIndex != -1) startStyle = tmpStartImageIndex;
                    if (tmpEndImageIndex != -1) endStyle = tmpEndImageIndex;
                    if (tmpMainImageIndex != -1) mainStyle = tmpMainImageIndex;
                    if (tmpImageImageIndex != -1) imageStyle = tmpImageImageIndex;
                }
                else
                {
                    adjustedAppointmentFormatStyle = appointmentFormatStyle.Override(appointment.Appointment.FormatStyle).Override(cond.FormatStyle);

                    if (tmpStartImageIndex != -1)
                        startStyle = tmpStartImageIndex;
                    else
                        startStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex1, appointment.Appointment.ImageKey1);

                    if (tmpEndImageIndex != -1)
                        endStyle = tmpEndImageIndex;
                    else
                        endStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex2, appointment.Appointment.ImageKey2);

                    if (tmpMainImageIndex != -1)
                        mainStyle = tmpMainImageIndex;
                    else
                        mainStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex3, appointment.Appointment.ImageKey3);

                    if (tmpImageImageIndex != -1)
                        imageStyle = tmpImageImageIndex;
                    else
                        imageStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex4, appointment.Appointment.ImageKey4);
                }
            }
            if (grayShading)
            {
                Brush backBrush = adjustedAppointmentFormatStyle.GetBackBrush(dayViewArea);
                if (backBrush != null)
                    g.FillRectangle(backBrush, dayViewArea);
            }
            else
                g.FillRectangle(appBrush, dayViewArea);

            // Multi-day pieces show a start clock at the left and an end clock at the right, each
            // taking 15 pixels, for whichever end is shown.
            if (appointment.SpansMultipleDays)
            {
                if (schedule.ClockStyle != ClockStyle.None)
                {
                    if (appointment.ShowStart)
                    {
                        this.PrintClockImage(g, false, appointment.Appointment, bounds);
                        dayViewArea.X += 15;
                        dayViewArea.Width -= 15;
                    }
                    if (appointment.ShowEnd)
                    {
                        this.PrintClockImage(g, true, appointment.Appointment, bounds);
                        dayViewArea.Width -= 15;
                    }
                }
            }
            else if (appointment.OmitTimeText)
            {
                // When time text is omitted, clocks from PrintClocks take its place; otherwise the
                // drawer writes its time text and returns the area left for the subject.
                if (schedule.ClockStyle != ClockStyle.None)
                {
                    Rectangle tempRect = this.PrintClocks(g, appointment.Appointment, bounds);
                    dayViewArea.X = tempRect.Right + 2;
                    dayViewArea.Width -= tempRect.Width + 5;
                    textFormat.Alignment = StringAlignment.Near;
                }
            }
            else
            {
                dayViewArea = appointment.DrawTimeText(g, dayViewArea);
                textFormat.Alignment = StringAlignment.Near;
            }

            Region oldRegion = g.Clip;
            // Images are clipped to the text area and move its left edge to where the drawer says
            // text begins.
            if (appointment.HasImages(startStyle, endStyle, mainStyle, imageStyle))
            {
                int temp = dayViewArea.Left;
                RowRegion = new Region(dayViewArea);
                g.Clip = RowRegion;
                appointment.DrawImages(g, dayViewArea.Width, dayViewArea.Left, dayViewArea.Top, dayViewArea.Height, appointment.Appointment, startStyle, endStyle, mainStyle, imageStyle, false);
                dayViewArea.X = appointment.TextLeft;
                dayViewArea.Width -= (dayViewArea.X - temp);
                textFormat.Alignment = StringAlignment.Near;
                if (RowRegion != null)
                {
                    RowRegion.Dispose();
                    RowRegion = null;
                    g.Clip = oldRegion;
                }
            }
            string str = "";
            // Text is the appointment's prefix, else the control's prefix, else none, followed by
            // the appointment text.
            if (appointment.Appointment.Prefix != "") str = appointment.Appointment.Prefix + " " + appointment.Appointment.Text;
            else if (schedule.AppointmentsPrefix != "") str = schedule.AppointmentsPrefix + " " + appointment.Appointment.Text;
            else str = appointment.Appointment.Text;
            if (str.Length > 0)
            {
                // Appointments of a day or more use the control's all-day alignment.
                if (appointment.Appointment.Duration.TotalDays >= 1)
                    textFormat.Alignment = schedule.AllDayEventsAlignment;
                if (grayShading)
                {
                    Color textColor = adjustedAppointmentFormatStyle.GetForeColor(schedule._ControlTextColor);
                    Brush textBrush = new SolidBrush(textColor);

                    g.DrawString(str, adjustedAppointmentFormatStyle.ResolveFont(GetAppropriateFont()), textBrush, dayViewArea, textFormat);
                    textBrush.Dispose();
                }
                else
                    g.DrawString(str, adjustedAppointmentFormatStyle.ResolveFont(GetAppropriateFont()), appFontBrush, dayViewArea, textFormat);
            }

            if (adjustedAppointmentFormatStyle != null)
                adjustedAppointmentFormatStyle.DisposeResources();
            if (appointmentFormatStyle != null)
                appointmentFormatStyle.DisposeResources();
            textFormat.Dispose();
            textFormat = null;
        }

        /// <summary>
        /// Draws the start and end clocks inside a rectangle
        /// </summary>
        internal Rectangle PrintClocks(Graphics g, ScheduleAppointment t, Rectangle r)
        {
            // Two clocks in a 33-pixel box when 36 pixels can go with 50 still left, one in 18
            // pixels when 18 can; otherwise none and an empty rectangle. Example: 90 wide gives
            // two, 70 gives one, 60 none.
            Rectangle returnValue = Rectangle.Empty;
            if (r.Width - 36 >= 50)
            {
                returnValue = new Rectangle(r.Left + 3, r.Top, 33, r.Height);
                this.PrintClockImage(g, false, t, returnValue);
                this.PrintClockImage(g, true, t, returnValue);
            }
            else if (r.Width - 18 >= 50)
            {
                returnValue = new Rectangle(r.Left + 3, r.Top, 18, r.Height);
                this.PrintClockImage(g, false, t, returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Checks whether the rows needed by an appointment are still free
        /// </summary>
        internal bool FindAvailableSpace(ScheduleAppointment[] Ap, ScheduleAppointment item, DateTime dte)
        {
            int fVal;
            int tVal;
            int rValue;
            int calcHeight;
            int itr;

            TimeSpan objtspan;
            // Rows needed: visible duration over minutes per row, plus one when start or duration
            // is off the row grid, and at least one.
            objtspan = item.VisibleDuration(dte);
            fVal = (int)objtspan.TotalMinutes;
            objtspan = item.VisibleStartTime(dte);
            tVal = (int)objtspan.TotalMinutes;
            rValue = fVal / minutesRepresentation;
            if (fVal % minutesRepresentation == 0 && tVal % minutesRepresentation == 0)
            {
                if (rValue == 0)
                    rValue = rValue + 1;
            }
            else
                rValue = rValue + 1;

            // The first row comes from the visible start; the range is cut at the end of the lane.
            calcHeight = tVal / minutesRepresentation;
            if (rValue + calcHeight > Ap.Length)
                rValue = Ap.Length - calcHeight;

            // Example: 30-minute rows, a 9:15 start and 60 minutes need rows 18, 19 and 20; any
            // occupied slot among them rejects the lane.
            for (itr = calcHeight; itr < calcHeight + rValue; itr++)
            {
                if (Ap[itr] != null)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Creates the day-view drawer spanning b rows from row a; a null day does nothing, and
        /// only owner views keep the owner.
        /// </summary>
        internal void AddApp(ScheduleAppointment openItem, DateTime dte, int a, int b, ScheduleDay o)
        {
            if (o != null)
            {
                AppointmentDrawer sameDayAppointment = new AppointmentDrawer(openItem, dayInterval, (int)timeInterval, false, ScheduleView.DayView, dte, schedule, true);
                sameDayAppointment.TextFont = DayFont;
                sameDayAppointment.VisibleStart = new TimeSpan(0, a * minutesRepresentation, 0);
                sameDayAppointment.VisibleEnd = new TimeSpan(0, (a + b) * minutesRepresentation, 0);
                if (schedule.IsOwnerView())
                {
                    sameDayAppointment.Owner = o.Owner;
                }
                else
                    sameDayAppointment.Owner = null;
                dayViewAppointmentArrayList.Add(sameDayAppointment);
            }
        }

        /// <summary>
        /// Places an appointment in the first appointment lane with free rows
        /// </summary>
        private void UpdateControlArray(ScheduleAppointment[] copyAppt, ScheduleAppointment item, DateTime dte, ScheduleDay o)
        {
            int apptStart;
            int apptEnd;
            int dChars;
            int h;
            int w;
            ScheduleAppointment[] AppointmentArray;
            TimeSpan objtspan;
            // apptStart holds the visible duration and apptEnd the visible start, both in whole
            // minutes.
            objtspan = item.VisibleDuration(dte);
            apptStart = (int)objtspan.TotalMinutes;
            objtspan = item.VisibleStartTime(dte);
            apptEnd = (int)objtspan.TotalMinutes;
            dChars = apptEnd / minutesRepresentation;
            // h is the pixel offset of StartTime, so rows are placed relative to the first printed
            // row: with 30-minute rows, 20-pixel rows and StartTime 8:00, h is 320, and a 9:00
            // appointment at row 18 gets top topOfAppointment + 40.
            h = (int)StartTime.TotalMinutes / minutesRepresentation * dayInterval;
            // w counts rows spanned, including a partial first one: 9:15 for 60 minutes gives (15
            // + 60) / 30 = 2, plus one for the remainder, so 3.
            w = ((apptEnd % minutesRepresentation) + apptStart) / minutesRepresentation;
            int y = topOfAppointment;
            if (((apptEnd % minutesRepresentation) + apptStart) % minutesRepresentation != 0)
            {
                w = w + 1;
            }

            if (w == 0)
            {
                w = w + 1;
            }

            if (dChars + w > copyAppt.Length)
                w = copyAppt.Length - dChars;

            // A free lane takes the appointment in its slots and records the lane index; otherwise
            // the next lane is tried, created when this is the last one.
            if (FindAvailableSpace(copyAppt, item, dte))
            {
                for (int Itr = dChars; Itr < dChars + w; Itr++)
                    copyAppt.SetValue(item, Itr);

                item.layoutColumn = commonCollection.IndexOf(copyAppt);

                item.BoundsTop = dChars * dayInterval - h + y;
                item.BoundsHeight = w * dayInterval;
                this.AddApp(item, dte, dChars, w, o);

            }
            else
            {
                int index = commonCollection.IndexOf(copyAppt);
                if (index == commonCollection.Count - 1)
                {
                    AppointmentArray = new ScheduleAppointment[copyAppt.Length];
                    commonCollection.Add(AppointmentArray);
                    UpdateControlArray(AppointmentArray, item, dte, o);
                }
                else
                {
                    UpdateControlArray((ScheduleAppointment[])(commonCollection[index + 1]), item, dte, o);
                }
            }
        }

        /// <summary>
        /// Releases the appointments of the previous day column
        /// </summary>
        private void ResetAppointments()
        {
            // UpdateLayout runs on each drawer before the list is cleared for the next column.
            if (dayViewAppointmentArrayList != null)
            {
                foreach (AppointmentDrawer dayAppt in dayViewAppointmentArrayList)
                {
                    dayAppt.UpdateLayout();
                }

                dayViewAppointmentArrayList.Clear();
            }
        }

        /// <summary>
        /// Creates and positions the timed appointments of a day column
        /// </summary>
        private void PopulateDayViewAppointmentCollection(ScheduleDay o)
        {
            // Any exception stops population silently; pieces created before it are still printed.
            try
            {
                // Every lane has one slot per row of a full day.
                int ItemCount = (int)timeInterval * 24;
                dayViewAppointmentArrayList = new ArrayList();
                minutesRepresentation = 60 / (int)timeInterval;
                commonCollection = new System.Collections.ArrayList();
                copyAppt = new ScheduleAppointment[ItemCount];
                commonCollection.Add(copyAppt);
                System.Collections.ArrayList aptList;
                // Appointments come from the column's owner in owner views, otherwise from the
                // date alone or for the control's current owner.
                if (schedule.IsOwnerView())
                    aptList = schedule.dayAppointments[o.Date, o.Owner].Appointments;
                else if (schedule.CurrentOwner == null)
                    aptList = schedule.dayAppointments[o.Date].Appointments;
                else
                    aptList = schedule.dayAppointments[o.Date, schedule.CurrentOwner].Appointments;

                foreach (ScheduleAppointment item in aptList)
                {
                    // With the all-day area shown, appointments of 24 hours or more are left to
                    // PrepareAllDayAppointments.
                    if (schedule.ShowAllDayArea && item.DurationInHours >= 24) continue;
                    if (item.StartTime.Date <= o.Date)
                        UpdateControlArray(copyAppt, item, o.Date, o);
                }

                // Second pass widens each piece into the lanes to its right while they stay free;
                // lane width is the column width plus 5 divided by the lane count. Example: a
                // 295-pixel column with 3 lanes gives 100-pixel lanes, and a piece in lane 0 with
                // lane 1 free and lane 2 busy becomes 195 wide.
                foreach (AppointmentDrawer Ap in dayViewAppointmentArrayList)
                {
                    // Only pieces for this column's date and owner are positioned; owners are
                    // compared by reference.
                    if (Ap.Date != o.Date || !object.ReferenceEquals(Ap.Owner, o.Owner))
                        continue;

                    ScheduleAppointment appointment = Ap.Appointment;
                    int c = 0;
                    int x1 = 0;

                    int tempIndex = appointment.layoutColumn;
                    for (int i = appointment.layoutColumn + 1; i < commonCollection.Count; i++)
                    {
                        if (!FindAvailableSpace((ScheduleAppointment[])(commonCollection[i]), appointment, o.Date))
                            break;

                        tempIndex = i;
                    }

                    x1 = o.Bounds.Width + 5;
                    c = o.Bounds.Left - 5;
                    int p = x1 / commonCollection.Count;

                    x1 = p * (tempIndex - appointment.layoutColumn + 1) - 5;
                    c += p * appointment.layoutColumn;

                    Ap.Bounds = new Rectangle(c, appointment.BoundsTop, x1, appointment.BoundsHeight);

                    o.ColumnCount = commonCollection.Count;
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws the outline of an all day appointment and returns its inner area
        /// </summary>
        private Rectangle DrawAppointmentEdges(Graphics g, bool formatLeft, bool t, Rectangle r)
        {
            // Top and bottom are always drawn; the left side only when the start is shown and the
            // right only when the end is, so pieces continuing elsewhere stay open. Returns the
            // area inside the lines.
            Pen p = GetOutlinePen();
            g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
            g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);

            if (formatLeft)
            {
                g.DrawLine(p, r.Left, r.Top, r.Left, r.Bottom);
                r.X += 1;
                r.Width -= 1;
            }
            if (t)
            {
                g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom);
                r.Width -= 1;
            }

            r.Y += 1;
            r.Height -= 2;
            return r;
        }
        private bool IsTimeHintPrintRequired(AppointmentDrawer appt)
        {
            // In the remaining mode a hint is printed only for cut-off pieces: starting after the
            // appointment's start time of day or ending after the printed EndTime.
            if (schedule.ShowTimeHintOnAppointments == Janus.Windows.Schedule.TimeHintOnAppointments.Never)
                return false;
            else if (schedule.ShowTimeHintOnAppointments == Janus.Windows.Schedule.TimeHintOnAppointments.Always)
                return true;
            else
            {
                if (appt.VisibleStart != appt.Appointment.StartTime.TimeOfDay)
                    return true;
                else if (appt.VisibleEnd > EndTime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Draws a timed appointment of the day view
        /// </summary>
        private void PrintTimedAppointment(Graphics g, AppointmentDrawer appointment, Rectangle r, Rectangle bounds)
        {
            Rectangle innerBounds;
            Region RowRegion = null;
            Region oldRegion = g.Clip;
            // The box starts 5 pixels right of the laid-out bounds.
            Rectangle apptBounds = new Rectangle(r.Left + 5, r.Top, r.Width - 5, r.Height);
            g.DrawRectangle(GetOutlinePen(), apptBounds.Left, apptBounds.Top, apptBounds.Width - 1, apptBounds.Height - 1);
            innerBounds = apptBounds;
            innerBounds.Inflate(-1, -1);

            ScheduleFormatStyle saveStyle = new ScheduleFormatStyle(schedule.AppointmentsFormatStyle);
            ScheduleFormatStyle formatStyle = saveStyle.Override(appointment.Appointment.FormatStyle);

            int startStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex1, appointment.Appointment.ImageKey1);
            int endStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex2, appointment.Appointment.ImageKey2);
            int mainStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex3, appointment.Appointment.ImageKey3);
            int imageStyle = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex4, appointment.Appointment.ImageKey4);
            // The border color starts as the appointment's and is replaced by each enabled,
            // matching condition with a non-empty border color.
            Color c = appointment.Appointment.BorderColor;

            foreach (ScheduleFormatCondition fcond in schedule.FormatConditions)
            {
                if (fcond.Enabled == false) continue;
                if (fcond.Evaluate(appointment.Appointment) == false) continue;

                int tmpStartImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, fcond.ImageIndex1, fcond.ImageKey1);
                int tmpEndImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, fcond.ImageIndex2, fcond.ImageKey2);
                int tmpMainImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, fcond.ImageIndex3, fcond.ImageKey3);
                int tmpImageImageIndex = ScheduleUtility.GetImageIndex(appointment.AppointmentImages, fcond.ImageIndex4, fcond.ImageKey4);

                if (fcond.AllowMerge)
                {
                    formatStyle = formatStyle.Override(fcond.FormatStyle);

                    if (tmpStartImageIndex != -1) startStyle = tmpStartImageIndex;
                    if (tmpEndImageIndex != -1) endStyle = tmpEndImageIndex;
                    if (tmpMainImageIndex != -1) mainStyle = tmpMainImageIndex;
                    if (tmpImageImageIndex != -1) imageStyle = tmpImageImageIndex;
                }
                else
                {
                    formatStyle = saveStyle.Override(appointment.Appointment.FormatStyle).Override(fcond.FormatStyle);

                    startStyle = tmpStartImageIndex != -1 ? tmpStartImageIndex : ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex1, appointment.Appointment.ImageKey1);
                    endStyle = tmpEndImageIndex != -1 ? tmpEndImageIndex : ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex2, appointment.Appointment.ImageKey2);
                    mainStyle = tmpMainImageIndex != -1 ? tmpMainImageIndex : ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex3, appointment.Appointment.ImageKey3);
                    imageStyle = tmpImageImageIndex != -1 ? tmpImageImageIndex : ScheduleUtility.GetImageIndex(appointment.AppointmentImages, appointment.Appointment.ImageIndex4, appointment.Appointment.ImageKey4);
                }

                if (fcond.BorderColor.IsEmpty == false)
                    c = fcond.BorderColor;
            }
            // The drawer paints the appointment's time bar with that border color.
            appointment.DrawTimeBar(g, appointment.Bounds, c, grayShading, GetOutlinePen());

            if (grayShading)
            {
                Brush b = formatStyle.GetBackBrush(innerBounds);
                if (b != null)
                    g.FillRectangle(b, innerBounds);
            }
            else
                g.FillRectangle(appBrush, innerBounds);
            // bounds is a copy, so intersecting it with the inner box changes only the clip used
            // here.
            bounds.Intersect(innerBounds);
            RowRegion = new Region(bounds);
            g.Clip = RowRegion;
            if (appointment.HasImages(startStyle, endStyle, mainStyle, imageStyle))
            {
                appointment.DrawImages(g, innerBounds.Width, innerBounds.Left, innerBounds.Top, innerBounds.Height, appointment.Appointment, startStyle, endStyle, mainStyle, imageStyle, false);
                apptBeginX = appointment.TextLeft;
            }
            else
                apptBeginX = innerBounds.Left;

            Rectangle r1 = new Rectangle(apptBeginX, innerBounds.Top, innerBounds.Right - apptBeginX, r.Height);
            // For an appointment starting above the first printed row, the text moves down to that
            // row and the visible start becomes StartTime, which the time hint then reflects.
            if (innerBounds.Top < topOfAppointment)
            {
                int tmpHt = topOfAppointment - innerBounds.Top;
                r1.Y += tmpHt;
                r1.Height -= tmpHt;
                appointment.VisibleStart = StartTime;
            }

            string StrToPrint = "";
            if (appointment.Appointment.Prefix != "") StrToPrint = appointment.Appointment.Prefix + " " + appointment.Appointment.Text;
            else if (schedule.AppointmentsPrefix != "") StrToPrint = schedule.AppointmentsPrefix + " " + appointment.Appointment.Text;
            else StrToPrint = appointment.Appointment.Text;

            if (grayShading)
                appointment.DrawText(g, StrToPrint, r1, GetFormatFont(formatStyle), formatStyle.GetForeColor(schedule._ControlTextColor), IsTimeHintPrintRequired(appointment));
            else
                appointment.DrawText(g, StrToPrint, r1, GetFormatFont(formatStyle), Color.Black, IsTimeHintPrintRequired(appointment));

            if (formatStyle != null)
                formatStyle.DisposeResources();
            if (saveStyle != null)
                saveStyle.DisposeResources();

            if (RowRegion != null)
            {
                RowRegion.Dispose();
                RowRegion = null;
                g.Clip = oldRegion;
            }
        }

        /// <summary>
        /// Draws the appointments of the current page
        /// </summary>
        private void PrintAppointments(Graphics g, int firstColumn, int lastColumn, int maxWidth)
        {
            DrawScheduleAreaEventArgs drawArgs;
            // Day views draw all-day pieces first, unclipped, then timed ones clipped to the rows.
            if (schedule.View == ScheduleView.DayView || schedule.View == Janus.Windows.Schedule.ScheduleView.WorkWeek)
            {
                foreach (AppointmentDrawer textBounds in allDayAppointmentArrayList)
                {
                    drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.Appointments,
                        textBounds.Bounds, textBounds.Appointment);

                    schedule.RaiseDrawScheduleArea(drawArgs);
                    if (drawArgs.Handled == false)
                    {
                        Rectangle textEclipse = textBounds.Bounds;

                        // With a positive maxWidth, as PagePerDay passes, wider all-day pieces are
                        // cut to maxWidth minus 10 pixels.
                        if (maxWidth > 0 && textEclipse.Width > maxWidth)
                            textEclipse.Width = maxWidth - 10;

                        PrintAllDayAppointment(g, textBounds, textEclipse);
                    }
                }
                Region oldRegion = g.Clip;
                Rectangle tList = printArea;
                tList.Y = topOfAppointment;
                tList.Height = yCoordBelowLast - tList.Y;
                Region RowRegion = new Region(tList);
                g.Clip = RowRegion;

                foreach (AppointmentDrawer textBounds in dayViewAppointmentArrayList)
                {
                    drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.Appointments,
                        textBounds.Bounds, textBounds.Appointment);

                    schedule.RaiseDrawScheduleArea(drawArgs);
                    if (drawArgs.Handled == false)
                    {
                        PrintTimedAppointment(g, textBounds, textBounds.Bounds, tList);
                    }
                }
                RowRegion.Dispose();
                RowRegion = null;
                g.Clip = oldRegion;
                return;
            }

            foreach (AppointmentDrawer textBounds in dayViewAppointmentArrayList)
            {
                Rectangle textEclipse = textBounds.Bounds;
                ScheduleDay arrayList = dayViewRowCollection.GetDay(textBounds.Date);
                // In two-sheet layouts the first sheet skips cells past lastColumn; on the second,
                // month pieces all move left by one sheet width and rely on the page clip, while
                // week pieces of earlier columns are skipped.
                if (this.layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages)
                {
                    if (currentPage == 1)
                    {
                        if (arrayList.Column > lastColumn)
                            continue;
                    }
                    else if (schedule.View == ScheduleView.MonthView)
                        textEclipse.X -= pageWidth;
                    else if (currentPage == 2)
                    {
                        if (arrayList.Column < firstColumn)
                            continue;
                        textEclipse.X -= pageWidth;
                    }
                }

                drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.Appointments,
                    textEclipse, textBounds.Appointment);

                schedule.RaiseDrawScheduleArea(drawArgs);
                if (drawArgs.Handled == false)
                {
                    PrintAllDayAppointment(g, textBounds, textEclipse);
                }
            }
        }

        /// <summary>
        /// Creates the all day appointments of the day view; returns true when the layout had to be redone
        /// </summary>
        private bool PrepareAllDayAppointments(Graphics g, ScheduleDay arrayList)
        {
            allDayRowsAdded = 0;
            if (allDayAppointmentArrayList != null && allDayAppointmentArrayList.Count > 0)
            {
                // i is decremented and incremented each pass, so it stays 0 and the head is
                // removed until the list is empty, with UpdateLayout on each removed drawer.
                for (int i = 0; i < allDayAppointmentArrayList.Count; i--, i++)
                {
                    AppointmentDrawer tmpAppt = (AppointmentDrawer)allDayAppointmentArrayList[i];
                    allDayAppointmentArrayList.Remove(tmpAppt);
                    tmpAppt.UpdateLayout();
                    tmpAppt = null;
                }
            }
            allDayAppointmentArrayList = new ArrayList();

            foreach (ScheduleAppointment appointment in schedule.allDayAppointments)
            {
                // Appointments under 24 hours stay in the time rows.
                if (appointment.DurationInHours < 24)
                    continue;
                if (this.schedule.IsOwnerView() && arrayList != null && !arrayList.Owner.IsOwnerValue(appointment.Owner))
                    continue;
                // For a single column only appointments covering its date count.
                if (arrayList != null)
                    if (!(appointment.StartTime.Date <= arrayList.Date) || !(appointment.EndTime > arrayList.Date))
                        continue;

                AppointmentDrawer bme = this.CreateAllDayAppointment(appointment);
                if (bme != null)
                    LayoutAllDayAppointment(bme, arrayList);
            }

            // Any growth means the rows were placed too high; the layout of this column, or of all
            // columns for null, runs again with the lower topOfAppointment.
            if (allDayRowsAdded > 0)
            {
                LayoutDayViewColumn(g, arrayList);
                return true;
            }

            return false;
        }
        /// <summary>
        /// Creates an all day appointment
        /// </summary>
        internal AppointmentDrawer CreateAllDayAppointment(ScheduleAppointment a)
        {
            AppointmentDrawer appt = null;
            // Created hidden with empty bounds as a spanning piece with clocks; selected
            // appointments get the focus state. The layout methods set its bounds afterwards.
            appt = new AppointmentDrawer(a, dayInterval, (int)timeInterval, true, ScheduleView.MonthView, a.StartTime, schedule, true);
            appt.TextFont = DayFont;

            if (a.Selected)
                appt.State = AppointmentState.Focus;
            else
                appt.State = AppointmentState.Normal;

            appt.Visible = false;
            appt.Bounds = Rectangle.Empty;
            appt.SpansMultipleDays = true;
            appt.ShowClocks = true;
            allDayAppointmentArrayList.Add(appt);
            return appt;
        }
        /// <summary>
        /// Gets the vertical position of the all day area
        /// </summary>
        private int GetVerticalPositionOfAlldayArea()
        {
            // Returns the lowest bottom of the control's all-day drawers, at least one header row
            // plus 5 pixels below the top of the print area.
            int ySecondLine = printArea.Top + dayInterval + 5;
            System.Collections.ArrayList apptContainerList = schedule.allDayDrawers;
            foreach (AppointmentDrawer apptContainer in apptContainerList)
            {
                Rectangle tt = apptContainer.Bounds;
                if (tt.Bottom > ySecondLine)
                    ySecondLine = apptContainer.Bounds.Bottom;

            }

            return ySecondLine;
        }

        /// <summary>
        /// Fills the background of a day view row
        /// </summary>
        private void PrintDayViewRowBackground(Graphics g, StorageInfo h,
            ScheduleFormatStyle style0,
            ScheduleFormatStyle style1,
            ScheduleFormatStyle style2,
            ScheduleFormatStyle style3, ScheduleDay i)
        {
            // The control picks one of the four styles for the row; its brush fills the row when
            // one is given.
            ScheduleFormatStyle gStyle = schedule.GetRowStyle(h, style0, style1, style2, style3);
            Brush gBrush = gStyle.GetBackBrush(h.storeBounds);
            if (gBrush != null)
                g.FillRectangle(gBrush, h.storeBounds);

            gStyle.DisposeResources();
        }

        /// <summary>
        /// Lays out the rows of all the day columns of the day view
        /// </summary>
        private void LayoutDayViewColumns(Graphics g)
        {
            // Same row count, sizing and first-row rules as LayoutDayViewColumn, applied to every
            // shown column.
            int oneGroup = (int)timeInterval;

            double dTimeBet = EndTime.TotalHours - StartTime.TotalHours;
            int workingTimeSpan = (int)(dTimeBet * oneGroup);
            if (workingTimeSpan == 0)
                workingTimeSpan += 1;
            else if (workingTimeSpan < 0)
                throw new System.InvalidOperationException();

            if (dayInterval == 0)
                this.GetAppropriateHeight(workingTimeSpan, g, printArea.Height);

            this.CalculateTimeNavigatorWidth(g);

            if (topOfAppointment == 0)
            {
                topOfAppointment = printArea.Top + dayInterval;
                if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                {
                    topOfAppointment += dayInterval;
                }
                if (schedule.ShowAllDayArea)
                {
                    topOfAppointment += 5;
                    if (schedule.allDayDrawers.Count > 0)
                        topOfAppointment += dayInterval;
                }
            }

            int TotalAvailableHeight = printArea.Bottom - topOfAppointment;

            this.GetAppropriateHeight(workingTimeSpan, g, TotalAvailableHeight);

            workingTimeSpan = (int)(dTimeBet * (int)timeInterval);

            int DayScheduleCells = schedule.Dates.Count;
            // In owner views every date appears once per visible owner.
            if (schedule.IsOwnerView())
                DayScheduleCells *= schedule.visibleOwners.Count;
            // Columns share the width after 5-pixel gaps, and the last takes the rest. Example:
            // right edge 800, dayAreaLeft 100 and 3 columns give (700 - 10) / 3 = 230 each with
            // nothing left over.
            int currentWidth = (printArea.Right - dayAreaLeft - (DayScheduleCells - 1) * 5) / DayScheduleCells;
            dayWidth = currentWidth;

            // All-day appointments are placed before the rows so topOfAppointment includes their
            // rows.
            PrepareAllDayAppointments(g, null);

            double totalRowItemAvailableHeight = ((double)printArea.Bottom - (double)topOfAppointment) / dayInterval;

            int totalWorkingTimeSpan = workingTimeSpan;
            totalRowItemAvailableHeight = (totalRowItemAvailableHeight - totalWorkingTimeSpan) * dayInterval;
            int heightNeededForLastRow = (int)System.Math.Round(totalRowItemAvailableHeight);

            if (schedule.ShowAllDayArea)
                topOfAppointment += heightNeededForLastRow;
            else
            {
                topOfAppointment = printArea.Top + dayInterval;
                if (schedule.IsOwnerView() && schedule.ShowOwnersHeader)
                    topOfAppointment += (dayInterval);
            }

            topOfDayArea = topOfAppointment;

            int mXCoordinate = dayAreaLeft;

            int additionalWidth = printArea.Right - ((DayScheduleCells * currentWidth) +
                ((DayScheduleCells - 1) * 5) + dayAreaLeft);

            int timeItemWidth = currentWidth;

            int minutesInterval = 60 / (int)timeInterval;

            dayViewRowCollection = new ScheduleDayCollection();

            foreach (ScheduleDay arrayList in schedule.shownDays)
            {
                ScheduleDay array = new ScheduleDay(arrayList.Date, arrayList.Owner);
                array.SetHourRanges(arrayList.HourRanges);
                array.FormatStyle = arrayList.FormatStyle;

                int tempCounter = arrayList.Index;

                // The last shown column gets the leftover width.
                if (tempCounter == schedule.shownDays.Count - 1)
                    timeItemWidth = timeItemWidth + additionalWidth;

                topOfDayArea = topOfAppointment;

                DateTime firstTime = array.Date.Add(StartTime);

                for (int i = 0; i < workingTimeSpan; i++)
                {
                    Rectangle applyRow = new Rectangle(mXCoordinate, topOfDayArea, timeItemWidth, dayInterval);
                    StorageInfo dayRow = new StorageInfo(i, applyRow);
                    dayRow.setDate(firstTime);
                    topOfDayArea += dayInterval;

                    dayRow.setWorkingTime(schedule.IsWorkingTime(array.Date, firstTime, new TimeSpan(0, schedule.MinuteInterval, 0), array.HourRanges));
                    dayRow.setRow(i);
                    array.Rows.addItem(dayRow);
                    dayRow.setDayColumn(array);
                    firstTime = firstTime.AddMinutes(minutesInterval);

                }
                yCoordBelowLast = topOfDayArea;
                array.Bounds = new Rectangle(mXCoordinate, topOfAppointment, timeItemWidth, yCoordBelowLast - topOfAppointment);
                // Columns are 5 pixels apart, the space where PrintTimeBar draws each column's
                // bar.
                mXCoordinate += (timeItemWidth + 5);
                dayViewRowCollection.Add(array);
            }
            dayArea = new Rectangle(dayAreaLeft - 5, topOfAppointment, printArea.Right - (dayAreaLeft - 5), yCoordBelowLast - topOfAppointment);
        }

        /// <summary>
        /// Draws the rows of a day column
        /// </summary>
        private void PrintDayViewRow(Graphics g, ScheduleDay arrayList)
        {
            Pen outLinePen;
            if (!grayShading)
                outLinePen = Pens.Black;
            else
                outLinePen = schedule.GetGridLinePen();

            // Four layered styles: hour rows, alternating hour rows, working hours, and
            // alternating working hours on top of working hours.
            ScheduleFormatStyle rowStyle = new ScheduleFormatStyle(schedule.HourBackgroundStyle);
            ScheduleFormatStyle alternateRowStyle = rowStyle.Override(schedule.AlternatingHourBackgroundStyle);
            ScheduleFormatStyle temporarayRowStyle = rowStyle.Override(schedule.WorkingHourBackgroundStyle);
            ScheduleFormatStyle repeatedRowStyle = temporarayRowStyle.Override(schedule.AlternatingWorkingHourBackgroundStyle);

            for (int x = 0; x < arrayList.Rows.Count; x++)
            {
                StorageInfo hrow = arrayList.Rows.getItem(x);
                Rectangle f = hrow.storeBounds;
                DrawScheduleAreaEventArgs drawArgs = new DrawScheduleAreaEventArgs(g, schedule, OwnerDrawnArea.DayViewRow,
                    hrow.storeBounds, hrow);

                schedule.RaiseDrawScheduleArea(drawArgs);
                // An owner-draw handler skips the row's background and bottom line; the column's
                // side edges are still drawn.
                if (drawArgs.Handled == false)
                {
                    if (grayShading)
                        PrintDayViewRowBackground(g, hrow, rowStyle, alternateRowStyle, temporarayRowStyle, repeatedRowStyle, arrayList);

                    g.DrawLine(outLinePen, f.Left + 1, f.Bottom - 1, f.Right, f.Bottom - 1);
                }
            }

            g.DrawLine(outLinePen, arrayList.Bounds.Left, arrayList.Bounds.Top, arrayList.Bounds.Left, arrayList.Bounds.Bottom);
            g.DrawLine(outLinePen, arrayList.Bounds.Right, arrayList.Bounds.Top, arrayList.Bounds.Right, arrayList.Bounds.Bottom);
            repeatedRowStyle.DisposeResources();
            temporarayRowStyle.DisposeResources();
            alternateRowStyle.DisposeResources();
            rowStyle.DisposeResources();
        }
        #endregion

        #region Fonts and printing

        /// <summary>
        /// Gets or sets the Font used when the Schedule is on month view.
        /// </summary>
        [Localizable(true), Description("The Font object used by this print document when the Schedule is on month view.")]
        public System.Drawing.Font MonthFont
        {
            get
            {
                // A set font wins; otherwise the control's font, or null without a control.
                // WeekFont and DayFont follow the same rule.
                if (monthFont != null || schedule == null)
                    return monthFont;
                return this.Schedule.MonthFont;
            }
            set { monthFont = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMonthFont()
        {
            return monthFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMonthFont()
        {
            monthFont = null;
        }

        /// <summary>
        /// Gets or sets the Font used when the Schedule is on week view.
        /// </summary>
        [Localizable(true), Description("The Font object used by this print document when the Schedule is on week view.")]
        public System.Drawing.Font WeekFont
        {
            get
            {
                if (weekFont != null || schedule == null)
                    return weekFont;
                return this.Schedule.WeekFont;
            }
            set { weekFont = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWeekFont()
        {
            return weekFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetWeekFont()
        {
            weekFont = null;
        }

        /// <summary>
        /// Gets or sets the Font used when the Schedule is on day or work-week view.
        /// </summary>
        [Localizable(true), Description("The Font object used by this print document when the Schedule is on day or work-week view.")]
        public System.Drawing.Font DayFont
        {
            get
            {
                if (dayFont != null || schedule == null)
                    return dayFont;
                return this.Schedule.DayFont;
            }
            set { dayFont = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDayFont()
        {
            return dayFont != null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDayFont()
        {
            dayFont = null;
        }

        /// <summary>
        /// Gets the font of a format style for the current view
        /// </summary>
        private System.Drawing.Font GetFormatFont(ScheduleFormatStyle style)
        {
            // Day and work-week views, and any view other than month and week, use DayFont.
            if (schedule.View == ScheduleView.MonthView)
                return style.ResolveFont(MonthFont);
            if (schedule.View == ScheduleView.WeekView)
                return style.ResolveFont(WeekFont);
            return style.ResolveFont(DayFont);
        }

        /// <summary>
        /// Gets the font of the current view
        /// </summary>
        private System.Drawing.Font GetAppropriateFont()
        {
            if (schedule.View == ScheduleView.MonthView)
                return MonthFont;
            if (schedule.View == ScheduleView.WeekView)
                return WeekFont;
            return DayFont;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the weekends are compressed in one day when printing the month view.
        /// </summary>
        [DefaultValue(false), Localizable(true), Description("Indicates whether the weekends should be compressed in one day when printing the MonthView of the Schedule.")]
        public bool CompressWeekEnds
        {
            get { return compressWeekEnds; }
            set { compressWeekEnds = value; }
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            // Without a control the job is cancelled; pageNumber returns to -1 so a day-view print
            // starts with its first day.
            if (schedule == null)
                e.Cancel = true;
            pageNumber = -1;
        }

        /// <summary>
        /// Gets or sets how the Schedule is printed when it is on day view.
        /// </summary>
        [Description("Specifies how the Schedule will be printed when the Schedule is on DayView."), DefaultValue(Janus.Windows.Schedule.DayViewPrintMode.PagePerDay)]
        public DayViewPrintMode DayViewPrintMode
        {
            get { return dayViewPrintMode; }
            set { dayViewPrintMode = value; }
        }

        /// <summary>
        /// Prints one sheet per call; state in currentPage and pageNumber carries over between
        /// calls and tells which page comes next. Any exception ends the job and clears schedule.printing
        /// so the control is not left in print mode.
        /// </summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            try
            {
                // Calls the control's Update first, then marks it as printing until this sheet is
                // done.
                schedule.Update();
                schedule.printing = true;
                // Weekends are compressed when requested, and always in two-sheet layouts.
                compressWeekEndsInUse = compressWeekEnds || layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages;

                Region pageRegion = new Region(e.MarginBounds);
                Region oldRegion = e.Graphics.Clip;
                // Drawing is clipped to the margins; the clip is lifted again before headers and
                // footers, which lie outside them.
                e.Graphics.Clip = pageRegion;
                printArea = e.MarginBounds;
                pageWidth = e.MarginBounds.Width;
                pageRight = e.MarginBounds.Right;

                bool isDayView = schedule.View == ScheduleView.DayView || schedule.View == ScheduleView.WorkWeek;
                int lastColumn = 7;
                pageCount = 1;
                // Two-sheet week and month prints lay out across a doubled width, three columns
                // per sheet with weekends compressed.
                if (layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages && !isDayView)
                {
                    printArea.Width *= 2;
                    lastColumn = 3;
                    compressWeekEndsInUse = true;
                    pageCount = 2;
                }
                else if (compressWeekEndsInUse && schedule.View == ScheduleView.MonthView)
                    lastColumn = 6;

                // Only the first sheet lays out; the second reuses that layout and draws the cells
                // and appointments beyond the first sheet shifted left.
                if (currentPage == 1)
                {
                    // Brushes are set only here and stay set for the second sheet.
                    appBrush = Brushes.White;
                    appFontBrush = Brushes.Black;
                    if (schedule.View == ScheduleView.WeekView)
                    {
                        // The banner comes before the layout because it lowers printArea.
                        if (showDateHeader)
                            PrintWeekViewDateHeader(e.Graphics);
                        LayoutWeekView(e.Graphics);
                        PrintWeekViewDays(e.Graphics);
                        PrintAppointments(e.Graphics, 1, 1, -1);
                    }
                    else if (isDayView)
                    {
                        // Each day-view sheet recomputes where its time rows start.
                        topOfAppointment = 0;
                        // The first sheet prepares the day view and starts at day 0; later sheets
                        // print the banner for the day in pageNumber.
                        if (pageNumber < 0)
                        {
                            if (showDateHeader)
                                PrintTextDayHeader(e.Graphics, schedule.shownDays.GetDay(0).Date);
                            PrepareDayView(e.Graphics);
                            pageNumber = 0;
                        }
                        else
                        {
                            if (showDateHeader)
                                PrintTextDayHeader(e.Graphics, schedule.shownDays.GetDay(pageNumber).Date);
                            allDayRowsAdded = 0;
                        }

                        if (this.DayViewPrintMode == Janus.Windows.Schedule.DayViewPrintMode.PagePerDay)
                        {
                            // PagePerDay: clears the previous day's pieces, lays out this day's
                            // column, which sits at index pageNumber of the collection
                            // PrepareDayView created, and places its appointments.
                            ResetAppointments();
                            ScheduleDay dayColumn = schedule.shownDays.GetDay(pageNumber);
                            LayoutDayViewColumn(e.Graphics, dayColumn);
                            dayColumn = dayViewRowCollection.GetDay(pageNumber);
                            PopulateDayViewAppointmentCollection(dayColumn);

                            // The background event may replace the control's own background
                            // painting.
                            DrawScheduleAreaEventArgs backgroundArgs = new DrawScheduleAreaEventArgs(e.Graphics, schedule, OwnerDrawnArea.ControlBackground, printArea, null);
                            schedule.RaiseDrawScheduleArea(backgroundArgs);
                            if (!backgroundArgs.Handled)
                                schedule.PaintBackground(e.Graphics, printArea, dayArea, schedule.BackgroundImage, dayArea);

                            // Order matters: rows, navigator and all-day area first, then header
                            // and time bar, with appointments last so they lie on top.
                            PrintDayViewRow(e.Graphics, dayColumn);
                            PrintTimeNavigator(e.Graphics);
                            PrintAllDayArea(e.Graphics);
                            PrintDayHeader(e.Graphics, printArea.Top + 1, dayColumn.Date);
                            PrintTimeBar(e.Graphics, dayColumn);
                            PrintAppointments(e.Graphics, 0, 0, dayColumn.Bounds.Width);
                        }
                        else
                        {
                            // PagePerView lays out every column on one sheet; both branches below
                            // draw the all-day area and the column headings.
                            LayoutDayViewColumns(e.Graphics);
                            if (showDateHeader)
                            {
                                PrintAllDayArea(e.Graphics);
                                PrintColumnHeadings(e.Graphics, printArea.Top + 1);
                            }
                            else
                            {
                                PrintAllDayArea(e.Graphics);
                                PrintColumnHeadings(e.Graphics, printArea.Top + 1);
                            }

                            DrawScheduleAreaEventArgs backgroundArgs = new DrawScheduleAreaEventArgs(e.Graphics, schedule, OwnerDrawnArea.ControlBackground, printArea, null);
                            schedule.RaiseDrawScheduleArea(backgroundArgs);
                            if (!backgroundArgs.Handled)
                                schedule.PaintBackground(e.Graphics, printArea, dayArea, schedule.BackgroundImage, dayArea);

                            PrintTimeNavigator(e.Graphics);
                            // Each column resets and refills the shared appointment list before
                            // its rows, bar and appointments are drawn.
                            foreach (ScheduleDay dayColumn in dayViewRowCollection)
                            {
                                ResetAppointments();
                                PopulateDayViewAppointmentCollection(dayColumn);
                                PrintDayViewRow(e.Graphics, dayColumn);
                                PrintTimeBar(e.Graphics, dayColumn);
                                PrintAppointments(e.Graphics, 0, 0, -1);
                            }
                        }
                    }
                    else
                    {
                        if (showDateHeader)
                            PrintMonthViewDateHeader(e.Graphics);
                        LayoutMonthView(e.Graphics);
                        PrintMonthDays(e.Graphics, 1, lastColumn);
                        PrintAppointments(e.Graphics, 1, lastColumn, -1);
                    }
                }
                else if (schedule.View == ScheduleView.WeekView)
                {
                    // Second sheet of a week: column 2 from the stored layout.
                    if (showDateHeader)
                        PrintWeekViewDateHeader(e.Graphics);
                    PrintWeekViewDays(e.Graphics);
                    PrintAppointments(e.Graphics, 2, 2, -1);
                }
                else if (schedule.View == ScheduleView.MonthView)
                {
                    if (showDateHeader)
                        PrintMonthViewDateHeader(e.Graphics);
                    // Second sheet of a month: columns 4 to 6 from the stored layout.
                    PrintMonthDays(e.Graphics, 4, 6);
                    PrintAppointments(e.Graphics, 4, 6, -1);
                }

                if (showDateHeader)
                {
                    // Small calendars print on every one-sheet or day-view page, but in two-sheet
                    // layouts only on the second sheet.
                    if (this.LayoutPages == Janus.Windows.Schedule.LayoutPages.OnePage || isDayView)
                        PrintHeaderSchedule(e.Graphics, e.MarginBounds);
                    else if (currentPage == 2)
                        PrintHeaderSchedule(e.Graphics, e.MarginBounds);
                }

                pageRegion.Dispose();
                pageRegion = null;
                e.Graphics.Clip = oldRegion;

                // Without a user-set center footer it shows the day index plus one for day views,
                // or the sheet number otherwise.
                if (getFooterCenter)
                {
                    if (isDayView)
                        footerCenter = (pageNumber + 1).ToString();
                    else
                        footerCenter = currentPage.ToString();
                }

                ResolveVariablesInHeaders(e.Graphics, e.MarginBounds.Left, e.MarginBounds.Top, e.MarginBounds.Width, e.MarginBounds.Height);

                // Week and month: after the first of two sheets one more follows; otherwise the
                // job ends and currentPage returns to 1.
                if (!isDayView)
                {
                    if (layoutPages == Janus.Windows.Schedule.LayoutPages.TwoPages && currentPage == 1)
                    {
                        e.HasMorePages = true;
                        currentPage++;
                    }
                    else
                    {
                        e.HasMorePages = false;
                        currentPage = 1;
                    }
                }
                else if (this.DayViewPrintMode == Janus.Windows.Schedule.DayViewPrintMode.PagePerDay && schedule.shownDays.Count - 1 > pageNumber)
                {
                    pageNumber++;
                    e.HasMorePages = true;
                }
                else
                    pageNumber = -1;

                schedule.printing = false;
            }
            catch
            {
                // Any exception ends the job without a further page.
                e.HasMorePages = false;
                schedule.printing = false;
            }
        }

        /// <summary>
        /// Gets the font used for page numbers
        /// </summary>
        private System.Drawing.Font GetPageNumberFont()
        {
            // Created once on first use and kept.
            if (pageNumberFont == null)
                pageNumberFont = new System.Drawing.Font("Microsoft Sans Serif", 8f);
            return pageNumberFont;
        }

        /// <summary>
        /// Gets or sets the number of pages printed by the document.
        /// </summary>
        [Description("Indicates the number of pages printed by the document."), DefaultValue(Janus.Windows.Schedule.LayoutPages.OnePage)]
        public LayoutPages LayoutPages
        {
            get { return layoutPages; }
            set { layoutPages = value; }
        }

        /// <summary>
        /// Creates the appointments of the week view
        /// </summary>
        private void PopulateWeekViewAppointments()
        {
            foreach (ScheduleDay item in dayViewRowCollection)
            {
                // Hidden-appointment marks from an earlier layout are cleared first.
                item.HasHiddenAppointments = false;
            }

            dayViewAppointmentArrayList = new ArrayList();
            DateTime dateToPopulate;
            int appXCoord;
            int appYCoord;
            AppointmentDrawer appRow;

            foreach (ScheduleAppointment record in schedule.viewAppointments)
            {
                foreach (ScheduleDay item in dayViewRowCollection)
                {
                    // An appointment ending exactly at midnight after its start is treated as
                    // ending the day before, so it does not reach into that day's cell. Example:
                    // Monday 10:00 to Wednesday 00:00 prints on Monday and Tuesday only.
                    dateToPopulate = record.EndTime;
                    if (dateToPopulate > record.StartTime)
                    {
                        if (dateToPopulate.TimeOfDay.TotalHours == 0)
                            dateToPopulate = dateToPopulate.Subtract(new TimeSpan(24, 0, 0));
                    }

                    // Every cell from the start date up to that end gets its own piece, stacked
                    // below earlier ones by CreateAppointment, as wide as the cell minus 8 pixels.
                    if (item.Date >= record.startTime.Date &&
                        item.Date <= dateToPopulate)
                    {
                        appXCoord = item.Bounds.Left;
                        appYCoord = item.Bounds.Top + dayInterval + 4;

                        appRow = this.CreateAppointment(appXCoord, appYCoord, item, record, GetAppropriateFont(), false);
                        if (appRow != null)
                        {
                            appRow.Bounds = new Rectangle(item.Bounds.Left + 4, appRow.RowTop, item.Bounds.Width - 8, dayInterval);
                            // Pieces after the start date hide the start mark, and pieces before
                            // the end date hide the end mark.
                            if (item.Date != record.StartTime.Date)
                                appRow.ShowStart = false;
                            if (item.Date != dateToPopulate.Date)
                                appRow.ShowEnd = false;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
