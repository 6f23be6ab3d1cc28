/*
 * Prints a TimeLine control across pages by cutting the date range into horizontal blocks one page
 * wide and cutting the printed rows into vertical pages. PrepareDocument measures the printable
 * area, rescales the interval width, builds a flat list of layout rows and packed items from the
 * data provider's row tree, and counts pages as vertical pages times date blocks. Each OnPrintPage
 * call lays out rows from startRow and paints the background, grid, rows, timescale, items, header
 * and footer. It then advances startRow, or moves itemBlockStart and estimatedEndDate to the next
 * block. OnBeginPrint must run first to reset page and firstPage.
 */
namespace Janus.Windows.TimeLine
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using Janus.Data;
	using Janus.Windows.Common;
	using Janus.Windows.TimeLine.Internal;
	using Janus.Windows.TimeLine.Data;

	public class TimeLinePrintDocument : System.Drawing.Printing.PrintDocument
	{
		/// <summary>
		/// Printable page area: the page bounds minus the margins, as computed by
		/// CalculatePagePrintArea. Rows, the timescale, grid lines and item x positions are all
		/// placed relative to it.
		/// </summary>
		private Rectangle bounds = Rectangle.Empty;
		/// <summary>
		/// Vertical pages times horizontal date blocks, computed in PrepareDocument. Replace
		/// substitutes it for the total-page placeholder.
		/// </summary>
		private int totalPages;
		/// <summary>
		/// Flat list of group and record layout rows in depth-first tree order. Each
		/// PopulateHierarchyList call rebuilds it, and BeTruePagePositions filters it into
		/// visibleElements.
		/// </summary>
		private LayoutRowCollection drawingManager;
		/// <summary>
		/// Height of one record row, taken from timeLine.RowHeight. Neighbouring rows share a
		/// border, so in layout each row advances by headerHeight - 1.
		/// </summary>
		private int headerHeight;
		private int groupRowHeight;
		/// <summary>
		/// Layout rows that actually print, after collapsed groups are dropped. startRow and each
		/// row's StartPage are indexes into this list.
		/// </summary>
		private ArrayList visibleElements;
		/// <summary>
		/// Items that DrawItems paints on the current page. CalculatePositionForVisibleIntervals
		/// rebuilds the list for each date block, and LayoutVisibleRows adds the items whose rows
		/// are on the page.
		/// </summary>
		private ArrayList visibleItems;
		/// <summary>
		/// Cloned items for every printed row, regardless of date block. Each StartPage holds a
		/// visibleElements index.
		/// </summary>
		private ArrayList visibleItems2;
		/// <summary>
		/// Left edge of the current date block, as returned by DateToPixel from timeLine.MinDate.
		/// Item offsets are measured from it and multiplied by visibleIntervalWidth to get page x
		/// positions.
		/// </summary>
		private double itemBlockLeftDouble;
		/// <summary>
		/// Right edge of the current date block, taken from estimatedEndDate, in the same units.
		/// Overlaps tests item spans against these two edges.
		/// </summary>
		private double itemBlockRightDouble;
		/// <summary>
		/// x of the first bottom-tier interval boundary. It lies left of bounds.Left when
		/// itemBlockStart falls inside an interval, so grid lines and the lower scale stay aligned
		/// with interval starts.
		/// </summary>
		private float xOrigin;
		/// <summary>
		/// Index in visibleElements of the first row on the page being printed. PaintItemLayout
		/// advances it, and it is reset to 0 at each new date block.
		/// </summary>
		private int startRow;
		/// <summary>
		/// Sum of the heights of all printed rows. PrepareDocument divides it by the usable page
		/// height to count vertical pages.
		/// </summary>
		private int totalHeightInPixels;
		/// <summary>
		/// Page counter incremented at the end of each OnPrintPage. It starts at 0, or at
		/// PrinterSettings.FromPage when only some pages print.
		/// </summary>
		private int page;
		/// <summary>
		/// Date at the left edge of the current block. CalculateItemBlockStart moves it earlier
		/// when an explicit start date leaves room for group indents and a row header.
		/// </summary>
		private DateTime itemBlockStart;
		/// <summary>
		/// Date at the right edge of the current block, clamped to EndDate. OnPrintPage uses it as
		/// the next block's start.
		/// </summary>
		private DateTime estimatedEndDate;
		/// <summary>
		/// Number of bottom-tier intervals that fit across one page. CalculateEstimatedEndDate
		/// multiplies it by the tier's count to find where the block ends.
		/// </summary>
		private float visibleIntervals;
		/// <summary>
		/// Width in page units of one bottom-tier interval. CalculateVisibleIntervalWidth replaces
		/// it with timeLine.IntervalWidth and then rescales it so the range splits into whole page
		/// widths.
		/// </summary>
		private int visibleIntervalWidth = 84;
		private Rectangle printArea = Rectangle.Empty;
		private string pageFooterCenter = "";
		private string pageFooterLeft = "";
		private string pageFooterRight = "";
		private string pageHeaderCenter = "";
		private string pageHeaderLeft = "";
		private string pageHeaderRight = "";
		private TimeLineFormatStyle pageHeaderFormatStyle = new TimeLineFormatStyle();
		private TimeLineFormatStyle pageFooterFormatStyle = new TimeLineFormatStyle();
		private DateTime endDate = DateTime.MinValue;
		private bool printCollapsedRows = true;
		private bool grayShading = true;
		private bool printExpandBox = true;
		private TimeLine timeLine;
		private Font pageHeaderFont;
		private Font pageFooterFont;
		/// <summary>
		/// DateTime.MinValue means unset. StartDate then falls back to the control's first date,
		/// while code that reads this field directly treats the start as not given.
		/// </summary>
		private DateTime startDate;
		/// <summary>
		/// Set by OnBeginPrint so the first OnPrintPage rebuilds the layout even when page does not
		/// start at 0.
		/// </summary>
		private bool firstPage;

        /// <summary>
        /// Every printing method reads this control. OnBeginPrint cancels the job, and the public
        /// PrepareDocument returns early, when it is null.
        /// </summary>
        [Description("The TimeLine control to print.")]
        [DefaultValue(null)]
        public TimeLine TimeLine
        {
            get { return timeLine; }
            set { timeLine = value; }
        }

        [Localizable(true), Description("Indicates the first date to print.")]
        public DateTime StartDate
        {
            // While no start date was set, the getter returns timeLine.FirstDate, so
            // ShouldSerializeStartDate reports only explicit values. CalculateVisibleIntervalWidth
            // and CalculateItemBlockStart test the raw field, so with the fallback date they skip
            // the indent and row-header adjustments.
            get
            {
                if ((startDate == DateTime.MinValue) && (timeLine != null))
                    return timeLine.FirstDate;
                return startDate;
            }
            set
            {
                if (startDate != value)
                {
                    startDate = value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeStartDate()
        {
            return startDate != DateTime.MinValue;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetStartDate()
        {
            startDate = DateTime.MinValue;
        }

        [Browsable(false)]
        public int TotalPages
        {
            get { return totalPages; }
        }

        /// <summary>
        /// Current value of the page counter. OnPrintPage increments it after each page, and it is
        /// not reset until the next OnBeginPrint.
        /// </summary>
        [Browsable(false)]
        public int Page
        {
            get { return page; }
        }

        [Description("The text displayed in the footer section on the center of the page.")]
        [DefaultValue("")]
        public string PageFooterCenter
        {
            get { return pageFooterCenter; }
            set { pageFooterCenter = value; }
        }

        [Description("The text displayed in the footer section on the left of the page.")]
        [DefaultValue("")]
        public string PageFooterLeft
        {
            get { return pageFooterLeft; }
            set { pageFooterLeft = value; }
        }

        [Description("The text displayed in the footer section on the right of the page.")]
        [DefaultValue("")]
        public string PageFooterRight
        {
            get { return pageFooterRight; }
            set { pageFooterRight = value; }
        }

        [Description("The text displayed in the header section on the center of the page.")]
        [DefaultValue("")]
        public string PageHeaderCenter
        {
            get { return pageHeaderCenter; }
            set { pageHeaderCenter = value; }
        }

        [Description("The text displayed in the header section on the left of the page.")]
        [DefaultValue("")]
        public string PageHeaderLeft
        {
            get { return pageHeaderLeft; }
            set { pageHeaderLeft = value; }
        }

        [Description("The text displayed in the header section on the right of the page.")]
        [DefaultValue("")]
        public string PageHeaderRight
        {
            get { return pageHeaderRight; }
            set { pageHeaderRight = value; }
        }

        [Description("The format settings used to draw page headers.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeLineFormatStyle PageHeaderFormatStyle
        {
            get { return pageHeaderFormatStyle; }
        }

        [Description("Format settings used to draw page footers.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TimeLineFormatStyle PageFooterFormatStyle
        {
            get { return pageFooterFormatStyle; }
        }

        [Localizable(true), Description("The Font object to apply to the text displayed on the header section.")]
        public Font PageHeaderFont
        {
            // Returns Control.DefaultFont while no font was assigned.
            // ShouldSerializePageHeaderFont and ResetPageHeaderFont work on the stored null.
            get
            {
                if (this.pageHeaderFont == null)
                    return Control.DefaultFont;
                return this.pageHeaderFont;
            }
            set { this.pageHeaderFont = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePageHeaderFont()
        {
            return (this.pageHeaderFont != null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPageHeaderFont()
        {
            this.pageHeaderFont = null;
        }

        [Localizable(true), Description("The Font object to apply to the text displayed on the footer section.")]
        public Font PageFooterFont
        {
            // Same fallback to Control.DefaultFont as the header font, checked by
            // ShouldSerializePageFooterFont.
            get
            {
                if (this.pageFooterFont == null)
                    return Control.DefaultFont;
                return this.pageFooterFont;
            }
            set { this.pageFooterFont = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePageFooterFont()
        {
            return (this.pageFooterFont != null);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPageFooterFont()
        {
            this.pageFooterFont = null;
        }

        [Description("Gets or sets a value indicating the last date to print.")]
        public DateTime EndDate
        {
            // Falls back to timeLine.LastDate while unset. OnBeginPrint can assign a value here,
            // which then stays explicit for later print jobs too.
            get
            {
                if ((endDate == DateTime.MinValue) && (timeLine != null))
                    return timeLine.LastDate;
                return endDate;
            }
            set
            {
                endDate = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeEndDate()
        {
            return endDate != DateTime.MinValue;
        }

        /// <summary>
        /// Clears the explicit end date, so EndDate again follows the control's last date.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetEndTime()
        {
            endDate = DateTime.MinValue;
        }

        [Description("Determines whether collapsed rows should be printed.")]
        [DefaultValue(true)]
        public bool PrintCollapsedRows
        {
            get { return printCollapsedRows; }
            set { printCollapsedRows = value; }
        }

        /// <summary>
        /// When false, rows, items, the scale and borders are drawn in black and white instead of
        /// the control's colors, and interval column shading is skipped.
        /// </summary>
        [Description("Indicates whether background and foreground colors should be printed.")]
        [DefaultValue(true)]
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

        [Description("Specifies whether the expand box of the groups should be printed")]
        [DefaultValue(true)]
        public bool PrintExpandBox
        {
            get { return printExpandBox; }
            set { printExpandBox = value; }
        }

		/// <summary>
		/// Raises QueryPageSettings on DefaultPageSettings so handlers can change them, then
		/// shrinks the page bounds by the margins. Example: page bounds (0,0,850,1100) with 100 on
		/// every margin give (100,100,650,900).
		/// </summary>
		private Rectangle CalculatePagePrintArea()
		{
			QueryPageSettingsEventArgs queryPageSettingsArgs = new	QueryPageSettingsEventArgs(this.DefaultPageSettings);
			this.OnQueryPageSettings(queryPageSettingsArgs);
			Rectangle bounds = queryPageSettingsArgs.PageSettings.Bounds;
			Margins margins = queryPageSettingsArgs.PageSettings.Margins;
			Rectangle rectangle = new Rectangle(bounds.Left + margins.Left, bounds.Top + margins.Top, bounds.Width, bounds.Height);
			rectangle.Width -= (margins.Left + margins.Right);
			rectangle.Height -= (margins.Top + margins.Bottom);
			return rectangle;
		}

		/// <summary>
		/// Expands the &lt;time&gt;, &lt;page&gt;, &lt;totalpage&gt;, &lt;date&gt; and
		/// &lt;username&gt; placeholders in header and footer text. &lt;page&gt; shows page + 1
		/// because the counter starts at 0 in a full print. The time uses the short time format or
		/// hh:mm tt, depending on timeLine.TimeFormat.
		/// </summary>
		private string Replace(string str)
		{
			string txt = str;
			if (timeLine.TimeFormat == TimeFormat.TwentyFourHours)
				txt = txt.Replace("<time>", DateTime.Now.ToShortTimeString());
			else
				txt = txt.Replace("<time>", DateTime.Now.ToString("hh:mm tt"));
			txt = txt.Replace("<page>", (page + 1).ToString());
			txt = txt.Replace("<totalpage>", totalPages.ToString());
			txt = txt.Replace("<date>", DateTime.Today.ToShortDateString());
			txt = txt.Replace("<username>", SystemInformation.UserName);
			return txt;
		}

		/// <summary>
		/// Sets estimatedEndDate to dt plus spin bottom-tier intervals. Year and Month tiers add
		/// whole calendar units, truncated: a Month tier with Count 3 and spin 7.5 gives (int)22.5
		/// = 22 months. Other tiers add spin times timeLine.unitSeconds seconds, so fractions are
		/// kept.
		/// </summary>
		private void CalculateEstimatedEndDate(System.DateTime dt, float spin)
		{
			if (timeLine.BottomTier.Interval == TimeLineInterval.Year)
			{
				int years = (int)(spin * timeLine.BottomTier.Count);
				estimatedEndDate = dt.AddYears(years);
			}
			else if (timeLine.BottomTier.Interval == TimeLineInterval.Month)
			{
				int months = (int)(spin * timeLine.BottomTier.Count);
				estimatedEndDate = dt.AddMonths(months);
			}
			else
			{
				estimatedEndDate = dt.AddSeconds(timeLine.unitSeconds * spin);
			}
		}

		/// <summary>
		/// Decides how many horizontal date blocks the range needs and rescales
		/// visibleIntervalWidth so the range fills them. It fits pixels / IntervalWidth intervals
		/// per page, counts the intervals in the range, and rounds intervals / visibleIntervals up
		/// to availableIntervals. The width then becomes availableIntervals * pixels / intervals.
		/// Example, Month tier: pixels 650 and IntervalWidth 84 give 7 per page, so a 20-month
		/// range needs 3 blocks and width 3*650/20 = 97. Returns the block count.
		/// </summary>
		private int CalculateVisibleIntervalWidth()
		{
			visibleIntervalWidth = timeLine.IntervalWidth;
			int pixels, intervals, availableIntervals;
			long ticks, ticks2;
			DateTime end = this.EndDate;
			TimeSpan ts = end.Subtract(StartDate);
			ticks = ts.Ticks;
			pixels = bounds.Width;
			// Group indent columns and the row header reduce the width available for intervals,
			// but only when an explicit start date was set.
			if (startDate.Equals(DateTime.MinValue) == false)
			{
				pixels = bounds.Width;
				if (timeLine.Groups.Count > 0)
				{
					pixels -= timeLine.GroupIndent * (timeLine.Groups.Count - 1);
					if (timeLine.ShowLastGroupAsRowHeader)
					{
						pixels -= timeLine.RowHeaderWidth;
					}
				}
			}
			// Both operands are int, so the result is truncated before it is stored as a float.
			visibleIntervals = pixels / visibleIntervalWidth;
			this.CalculateEstimatedEndDate(StartDate, visibleIntervals);
			intervals = 0;
			availableIntervals = 0;
			int years;
			// Year and Month tiers count calendar units. A nonzero remainder rounds the block
			// count up, and a zero quotient is raised to one block.
			if (timeLine.BottomTier.Interval == TimeLineInterval.Year)
			{
			    end = EndDate;
				intervals = end.Year - StartDate.Year;
				availableIntervals = (int)(intervals / visibleIntervals);
				if ((intervals % visibleIntervals) != 0 || (availableIntervals==0))
					availableIntervals++;
			}
			else if (timeLine.BottomTier.Interval == TimeLineInterval.Month)
			{
			    end = EndDate;
				years = end.Year - StartDate.Year;
				intervals = years * 12 + (EndDate.Month - StartDate.Month);
				availableIntervals = (int)(intervals / visibleIntervals);
				if ((intervals % visibleIntervals != 0) || (availableIntervals==0))
					availableIntervals++;
			}
			else
			{
				// For other tiers, ticks2 is the span of one page of intervals. intervals rounds
				// the range up to whole units of unitSeconds (10,000,000 ticks per second), and
				// availableIntervals rounds ticks / ticks2 up, with at least one block.
				ticks2 = estimatedEndDate.Subtract(StartDate).Ticks;
				intervals	= (int)(ticks / (timeLine.unitSeconds * 10000000L));
				if ((intervals == 0) || ((ticks % (timeLine.unitSeconds * 10000000L)) != 0))
					intervals++;
				availableIntervals = (int)(ticks / ticks2);
				if (ticks %ticks2 != 0 || (availableIntervals==0))
					availableIntervals++;
			}			
			// Keeps the division below from dividing by zero when the range is empty.
			if (intervals == 0)
				intervals++;
			visibleIntervalWidth = availableIntervals * pixels / intervals;
			// For calendar tiers, the per-page count is recomputed with the new width, and blocks
			// are added until visibleIntervals * availableIntervals covers every interval.
			// Continuing the example: 650/97 = 6 per page and 6*3 = 18 < 20, so blocks become 4
			// and width 4*650/20 = 130; then 6*4 = 24 ends the loop.
			if ((timeLine.BottomTier.Interval == TimeLineInterval.Year) || (timeLine.BottomTier.Interval == TimeLineInterval.Month))
			{
				visibleIntervals = pixels / visibleIntervalWidth;
				while ((visibleIntervals * availableIntervals) < intervals)
				{
					availableIntervals++;
					visibleIntervalWidth = (int)(availableIntervals * pixels / intervals);
				}
			}
			else
			{
				visibleIntervals = (float)pixels / (float)visibleIntervalWidth;
			}
			// The first block's end is recomputed from the final per-page count and clamped to
			// EndDate.
			this.CalculateEstimatedEndDate(StartDate, visibleIntervals);
			if (estimatedEndDate > EndDate)
			{
				estimatedEndDate = EndDate;
			}
			return availableIntervals;
		}

		/// <summary>
		/// Sets itemBlockStart to dt, pulled back by the time the group indents and row header
		/// would cover, so the first interval starts to the right of those columns. Each amount is
		/// width / visibleIntervalWidth * unitSeconds + 1 seconds. Example: GroupIndent 20 with 3
		/// groups gives 40; at width 100 and unitSeconds 3600 that is 1440 + 1 = 1441 seconds
		/// earlier. Without an explicit start date there is no shift.
		/// </summary>
		private void CalculateItemBlockStart(DateTime dt)
		{
			itemBlockStart = dt;
			int pixels;

			if (startDate.Equals(DateTime.MinValue) == false)
			{
				pixels = 0;
				if (timeLine.Groups.Count > 0)
				{
					pixels = (int)((timeLine.GroupIndent * (timeLine.Groups.Count - 1)) / (float)visibleIntervalWidth * timeLine.unitSeconds) + 1;
					if (timeLine.ShowLastGroupAsRowHeader)
					{
						pixels += (int)(timeLine.RowHeaderWidth / (float)visibleIntervalWidth * timeLine.unitSeconds) + 1;
					}
				}
				itemBlockStart = itemBlockStart.AddSeconds(-pixels);
			}
		}

		/// <summary>
		/// Builds the print layout in a fixed order. The print area comes first, because the
		/// interval width depends on its width. Next come the interval width and block count, which
		/// CalculateItemBlockStart and PopulateItemDataFromAdapter read, then the row tree, and
		/// last the item rectangles for the first block. Any exception is shown in a message box
		/// and swallowed, leaving the fields as far as they got.
		/// </summary>
		private void PrepareDocument(Graphics ig)
		{
			try
			{
			    totalPages = 0;

				bounds = this.CalculatePagePrintArea();
				totalPages = 0;
				printArea = bounds;
			    headerHeight = timeLine.RowHeight;

				groupRowHeight = timeLine.GetCaptionHeight();
				
				int availableIntervals = CalculateVisibleIntervalWidth();

				this.CalculateItemBlockStart(StartDate);
				PopulateHierarchyList(ig);
				CalculateItemDrawingRectangles(ig);

				totalPages = 1;

                // Vertical pages are totalHeightInPixels divided by the page height left below the
                // timescale, rounded up. Example: height 2000, bounds.Height 900 and scale height
                // 59 give 842 per page; 2 remainder 316 makes 3 pages, and with 4 date blocks
                // totalPages is 12.
                int heightUpperArea = timeLine.GetHeaderHeight();
                int verticalPages = this.totalHeightInPixels / (bounds.Height-heightUpperArea+1);
				if (this.totalHeightInPixels % (bounds.Height-heightUpperArea+1)!=0)
						verticalPages++;
				if (verticalPages==0)
					verticalPages++;
				totalPages = verticalPages * availableIntervals;
				PrinterSettings.MinimumPage = 1;
				PrinterSettings.MaximumPage = totalPages;

			}
			catch(Exception ex)
			{				
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Clears drawingManager and refills it from the provider's root row. The root is wrapped
		/// in a SourceRow layout row that only serves as the parent and is not added to the list.
		/// BeTruePagePositions then derives visibleElements and visibleItems2. With no root row,
		/// those two lists keep their previous contents.
		/// </summary>
		internal void PopulateHierarchyList(Graphics g)
		{
			//Populate the cache
			drawingManager = new LayoutRowCollection();
			if (timeLine.DataProvider.RootRow != null)
			{
				LayoutRow element = new LayoutRow(RowType.SourceRow, (JanusRow)timeLine.DataProvider.RootRow, null);
				PopulateHierarchyList(g, ((JanusRow)timeLine.DataProvider.RootRow).Rows, element);
				BeTruePagePositions();
			}
		}

		/// <summary>
		/// Walks drawingManager in tree order and keeps the rows that print. A group row is kept
		/// when the previous kept group was expanded, when collapsed rows print, or when its group
		/// level is no deeper than the previous group's, which puts it outside a collapsed subtree.
		/// Last-level groups drawn as row headers are not added and count as expanded. Each kept
		/// group adds groupRowHeight - 1 and each record adds headerHeight to totalHeightInPixels.
		/// </summary>
		private void BeTruePagePositions()
		{
			visibleElements = new ArrayList();
			visibleItems2 = new ArrayList();
			if (drawingManager.Count == 0)
			{
				return ;
			}
			bool prevRowExpanded = true;
			int previousGroupIndex = 0;
			totalHeightInPixels = 0;
			foreach (LayoutRow element in drawingManager)
			{
				if (element.RowType == RowType.Group)
				{
					if (prevRowExpanded || printCollapsedRows || element.Node.Group.Index <= previousGroupIndex)
					{
						element.StartPage = visibleElements.Count;
						if (element.Node.Group.Index != (timeLine.Groups.Count - 1) || timeLine.ShowLastGroupAsRowHeader == false)
						{
							visibleElements.Add(element);
							prevRowExpanded = element.Node.Expanded;
							totalHeightInPixels += groupRowHeight - 1;
						}
						else
						{
							prevRowExpanded = true;
						}
						previousGroupIndex = element.Node.Group.Index;
						// Only leaf groups, whose rows are not grouped further, contribute items.
						// Each item is cloned and stamped with visibleElements.Count, the index
						// the next kept row will get.
						if (element.Node.Rows.Group == null && (prevRowExpanded || printCollapsedRows))
						{
							foreach(JanusRow row in element.Node.Rows)
							{
								//Get all the row from the adapter
								JanusDataRow dataRow = row as JanusDataRow;
								if(dataRow != null && dataRow.Visible && dataRow.DataHolder != null)
								{
									if (dataRow.DataHolder.Tag is ItemTag)
									{
										TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(row) ?? new TimeLineItem(row);
										item = item.InternalClone();
										item.StartPage = visibleElements.Count;
										visibleItems2.Add(item);
									}
								}
							}
						}
					}
				}
				else if ((prevRowExpanded || this.printCollapsedRows))
				{
					//This is a record row
					if (element.RowType == RowType.Record)
					{
						element.StartPage = visibleElements.Count;
						visibleElements.Add(element);
						totalHeightInPixels += headerHeight;
					}
				}
			}
			// Without groups there are no group rows, so every visible root row becomes an item
			// with StartPage 0.
			if (timeLine.Groups.Count == 0)
			{
				foreach(JanusRow row in ((JanusRow)timeLine.DataProvider.RootRow).Rows)
				{
					if (row.Visible)
					{
						TimeLineItem item = TimeLineDataProvider.GetTimeLineItem(row) ?? new TimeLineItem(row);
						item = item.InternalClone();
						item.StartPage = 0;
						visibleItems2.Add(item);
					}
				}
			}
		}

		/// <summary>
		/// Recurses depth first. In a grouped collection, each visible row gets a Group layout row
		/// indented by its group level and added before its descendants. At a leaf collection,
		/// PopulateItemDataFromAdapter packs the rows into record rows, using the parent's group
		/// index as the line number, or 0 under the root.
		/// </summary>
		private void PopulateHierarchyList(Graphics g, JanusRowCollection jRowColl, LayoutRow element)
		{
			if (jRowColl.Group == null)
			{
				//Populate the items of the row
				if (element.Node.Group != null)
				{
                    PopulateItemDataFromAdapter(jRowColl, g, element, element.Node.Group.Index);
				}
				else
				{
					PopulateItemDataFromAdapter(jRowColl, g, element, 0);
				}
			}
			else
			{
				//Create the drawelements for each group
				foreach (JanusRow row in jRowColl)
				{
					if (row.Visible)
					{
						//Make a drawelement for the group
						LayoutRow child = new LayoutRow(RowType.Group, row, element);
                        child.Indent = jRowColl.Group.Index;
						drawingManager.Add(child);
						PopulateHierarchyList(g, row.Rows, child);
					}
				}
			}
		}

        /// <summary>
        /// True when an item span touches the block. Example with block 10..20: span 5..12 overlaps
        /// through the second test and 20..25 through the first. Span 5..10 does not overlap,
        /// because its end must be greater than 10.
        /// </summary>
        private bool Overlaps(double start, double end)
        {
            if (start >= itemBlockLeftDouble && start <= itemBlockRightDouble)
                return true;
            if (end > itemBlockLeftDouble && start < itemBlockRightDouble)
                return true;
            return false;
        }

		/// <summary>
		/// Computes the current block's left edge, the x origin of its interval grid and its right
		/// edge, then selects the items that fall in the block. xOrigin is shifted left by the part
		/// of an interval lying between dt, from _CalcGroupDate, and itemBlockStart.
		/// </summary>
		private void CalculateItemDrawingRectangles(Graphics g)
		{	        
			itemBlockLeftDouble = timeLine.DateToPixel(timeLine.MinDate, itemBlockStart);						
            int availableIntervals = bounds.Width / visibleIntervalWidth;
			xOrigin = bounds.Left;

			DateTime dt = timeLine._CalcGroupDate(itemBlockStart, timeLine.BottomTier.Interval, timeLine.BottomTier.Count);
			int viewInterval = timeLine.unitSeconds;
			// Example for the time-based branches: Hour tier, unitSeconds 3600, width 100,
			// itemBlockStart 10:15 and dt 10:00 give 900 / 3600 * 100 = 25, so xOrigin is
			// bounds.Left - 25.
			switch(this.TimeLine.BottomTier.Interval)
			{
				case TimeLineInterval.Second:
					if (dt != itemBlockStart)
					{
						xOrigin -= (float)itemBlockStart.Subtract(dt).TotalSeconds / viewInterval * visibleIntervalWidth;
					}
					break;
				case TimeLineInterval.Minute:
					if (dt != itemBlockStart)
					{
						xOrigin -= (float)itemBlockStart.Subtract(dt).TotalSeconds / viewInterval * visibleIntervalWidth;
					}
					else
					{
						xOrigin -= ((float)itemBlockStart.TimeOfDay.Seconds / (float)viewInterval * visibleIntervalWidth);
					}
					break;
				
				case TimeLineInterval.Hour:
					if (dt != itemBlockStart)
					{
						xOrigin -= (float)itemBlockStart.Subtract(dt).TotalSeconds / viewInterval * visibleIntervalWidth;
					}
					else
					{
						xOrigin -= ((float)(itemBlockStart.TimeOfDay.Minutes * 60 + itemBlockStart.TimeOfDay.Seconds) / (float)viewInterval * visibleIntervalWidth );
					}
					break;
				// Month tier: shifts by the whole months between dt and itemBlockStart, then by
				// the days elapsed in the month. Example: width 90, a 30-day month, day 11 and
				// Count 1 shift 10 * 3 = 30.
				case TimeLineInterval.Month:
					int daysInCurrentMonth = DateTime.DaysInMonth(itemBlockStart.Year,itemBlockStart.Month);
					if (dt.Month!=itemBlockStart.Month || dt.Year!=itemBlockStart.Year)
					{
						xOrigin -= ((itemBlockStart.Year - dt.Year) * 12 * (float)visibleIntervalWidth) / (int)timeLine.BottomTier.Interval;
						xOrigin -= ((itemBlockStart.Month - dt.Month) * (float)visibleIntervalWidth) / timeLine.BottomTier.Count;
					}
					xOrigin -= ((itemBlockStart.Day-1)*((visibleIntervalWidth)/(float)daysInCurrentMonth))/timeLine.BottomTier.Count;
					break;
				case TimeLineInterval.Week:				
					xOrigin -= (float)itemBlockStart.Subtract(dt).TotalSeconds / viewInterval * visibleIntervalWidth;
					break;
				// Year tier: shifts by the elapsed part of the year, dividing the width by 366
				// days in leap years and by 365 otherwise.
				case TimeLineInterval.Year:
					int daysInMonth = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar.GetDaysInMonth(itemBlockStart.Year, itemBlockStart.Month);
					if (dt.Year!=itemBlockStart.Year)
					{
						xOrigin -= ((itemBlockStart.Year - itemBlockStart.Year) * (float)visibleIntervalWidth) / timeLine.BottomTier.Count;
					}
					if (DateTime.IsLeapYear(itemBlockStart.Year))
					{
						xOrigin -= ((itemBlockStart.DayOfYear-1)*(visibleIntervalWidth/366f));
					}
					else
					{
						xOrigin -= (itemBlockStart.DayOfYear*(visibleIntervalWidth/365f));
					}
					break;
				case TimeLineInterval.Day:
					if (dt != itemBlockStart)
					{
						xOrigin -= (float)itemBlockStart.Subtract(dt).TotalSeconds / viewInterval * visibleIntervalWidth;
					}
					else
					{
						xOrigin -= ((float)itemBlockStart.TimeOfDay.TotalSeconds / viewInterval * visibleIntervalWidth );
					}
					break;
			}

			itemBlockRightDouble = timeLine.DateToPixel(timeLine.MinDate, estimatedEndDate);
			CalculatePositionForVisibleIntervals();
		}

		/// <summary>
		/// Rebuilds visibleItems with the items in visibleItems2 whose span overlaps the current
		/// block. Returns early if BeTruePagePositions has not run yet.
		/// </summary>
		private void CalculatePositionForVisibleIntervals()
		{
			if (visibleItems2 == null)
				return ;
			this.visibleItems = new ArrayList();
			timeLine.GetHeaderHeight();
			foreach (TimeLineItem item in visibleItems2)
			{
				if (this.Overlaps(item.AbsoluteMinimum, item.AbsoluteMaximum))
				{
					this.visibleItems.Add(item);
				}
			}
		}

		/// <summary>
		/// Gives page coordinates to rows and items for the page that begins at startRow;
		/// visibleCount is how many rows CalculateVisibleArea found room for. Rows from startRow on
		/// are stacked below the timescale, each sharing a border with the one before, including
		/// rows past the page bottom. Rows before startRow are stacked upward from the same line,
		/// so their tops lie above the scale. A row header spanning several records keeps its
		/// height; only its top moves.
		/// </summary>
		private void LayoutVisibleRows(int visibleCount)
		{
			int num = startRow + visibleCount;
			int num2 = timeLine.GetHeaderHeight() + bounds.Top + 1;
			for (int i = startRow; i < visibleElements.Count; i++)
			{
				LayoutRow element = (LayoutRow)visibleElements[i];
				if (element.RowType == RowType.Group)
				{
					int x = bounds.Left + timeLine.GroupIndent * element.Indent;
					element.Bounds = new Rectangle(x, num2, bounds.Right - x, groupRowHeight);
					num2 += groupRowHeight - 1;
				}
				else
				{
					int x2 = bounds.Left + timeLine.GroupIndent * element.Indent;
					element.Bounds = new Rectangle(x2, num2, bounds.Right - x2, headerHeight);
					if (element.GroupRow != null)
					{
						System.Drawing.Rectangle rowBounds = element.TextBounds;
						if (!rowBounds.IsEmpty)
							element.TextBounds = new Rectangle(element.TextBounds.Left, num2, element.TextBounds.Width, element.TextBounds.Height);
					}
					num2 += headerHeight - 1;
				}
			}

			num2 = timeLine.GetHeaderHeight() + bounds.Top + 1;
			for (int i = startRow - 1; i >= 0; i--)
			{
				LayoutRow element;
				element = (LayoutRow)visibleElements[i];
				if (element.RowType == RowType.Group)
				{
					int x = bounds.Left + timeLine.GroupIndent * element.Indent;
					num2 -= groupRowHeight - 1;
					element.Bounds = new Rectangle(x, num2, bounds.Right - x, groupRowHeight);
				}
				else
				{
					int x2 = bounds.Left + timeLine.GroupIndent * element.Indent;
					num2 -= headerHeight - 1;
					element.Bounds = new Rectangle(x2, num2, bounds.Right - x2, headerHeight);
					if (element.GroupRow != null)
					{
						System.Drawing.Rectangle rowBounds = element.TextBounds;
						if (!rowBounds.IsEmpty)
							element.TextBounds = new Rectangle(element.TextBounds.Left, num2, element.TextBounds.Width, element.TextBounds.Height);
					}
				}
			}
			// Items whose row plus sub-row index lies between startRow and num get page
			// rectangles; all others are emptied. x is bounds.Left + (AbsoluteMinimum -
			// itemBlockLeftDouble) * visibleIntervalWidth, so a left edge of 10, minimum 12.5,
			// width 100 and bounds.Left 100 give x = 350. The height is headerHeight - 2, inside
			// the row lines.
			foreach (TimeLineItem current in this.visibleItems2)
			{
				if (current.GetSubRowIndex() + current.GetRowIndex() >= this.startRow && current.GetSubRowIndex() + current.GetRowIndex() <= num)
				{
					float x3 = bounds.Left + (float)((current.AbsoluteMinimum - this.itemBlockLeftDouble) * this.visibleIntervalWidth);
					LayoutRow rowElement = (LayoutRow)this.visibleElements[current.GetRowIndex()];
					int num4 = rowElement.Bounds.Top + 1;
					num4 += current.GetSubRowIndex() * (headerHeight - 1);
					current.itemBounds = new System.Drawing.RectangleF(x3, (float)num4, (float)((current.AbsoluteMaximum - current.AbsoluteMinimum) * this.visibleIntervalWidth), (float)(headerHeight - 2));
					current.PixelWidth = current.RelativeWidth * this.visibleIntervalWidth;
					current.EstimatedPixelWidth = current.EstimatedRelativeWidth * this.visibleIntervalWidth;
                    current.SetEstimatedDurationBarLocation(bounds.Left + (float)((current.RelativeEstimatedStartPosition - this.itemBlockLeftDouble) * visibleIntervalWidth), timeLine.ItemsDurationBarHeight);
                    current.SetDurationBarLocation(bounds.Left + (float)((current.RelativeStartPosition - this.itemBlockLeftDouble) * visibleIntervalWidth), timeLine.ItemsDurationBarHeight);
					this.visibleItems.Add(current);
				}
				else
				{
					current.itemBounds = Rectangle.Empty;
					current.itemDurationBounds = Rectangle.Empty;
					current.itemEstimatedBounds = Rectangle.Empty;
				}
			}
		}
		/// <summary>
		/// Packs the visible rows of one leaf collection into record rows and stores each item's
		/// positions in interval units measured from timeLine.MinDate. allOnOneRow puts every item
		/// on the first record. NewRowOnOverlap reuses the first record that ends at or before both
		/// the item's start and its estimated start. Any other layout mode opens one record per
		/// item. A record's end is the largest of start plus label width, start plus duration, and
		/// estimated start plus estimated duration.
		/// </summary>
		private void PopulateItemDataFromAdapter(JanusRowCollection rows, Graphics g, LayoutRow element, int rowIndex)
		{
			int rowCount = 0;
			RangeRowCollection list = new RangeRowCollection();
			float interval = visibleIntervalWidth;
			TextDrawer format = new TextDrawer(false);
			format.Alignment = StringAlignment.Center;
			TimeLineItem item;
			object val;
			DateTime endTime;

			DateTime estimatedStartTime;
			DateTime estimatedEndTime;
			
			double startOffset, duration, estimatedStartOffset, estimatedDuration;
			string text="";
			TimeLineFormatStyle itemFormat = new TimeLineFormatStyle(this.TimeLine.ItemsFormatStyle);
			// Items share one line when the group shows as a collapsed row header that is not
			// printed expanded, or when the control's layout mode asks for a single row.
			bool allOnOneRow = (this.TimeLine.ShowLastGroupAsRowHeader==true && this.TimeLine.Groups.Count>0 && element.Expanded==false && this.printCollapsedRows==false);		
			if (!allOnOneRow)
				if (this.TimeLine.ItemLayoutMode == ItemLayoutMode.AllItemsOnOneRow)
					allOnOneRow = true;
			bool isRowHeaderShowing = (this.TimeLine.ShowLastGroupAsRowHeader && this.TimeLine.Groups.Count>0);
			int drawingCount = this.drawingManager.Count;
			foreach (JanusRow row in rows)
			{
				if (row.Visible)
				{					
					item = TimeLineDataProvider.GetTimeLineItem(row) ?? new TimeLineItem(row);
					item.SetLineNumber(rowIndex);
					val = item.StartTime;
					endTime = item.EndTime;
					estimatedStartTime = item.EstimatedStartTime;
					estimatedEndTime = item.EstimatedEndTime;
					// A DBNull start time produces no item. A value that does not cast to DateTime
					// is placed at DateTime.MinValue.
					if (val != DBNull.Value)
					{					
						DateTime itemTime = DateTime.MinValue;
						try
						{
							itemTime = (DateTime)val;
						}
						catch{}
						startOffset = timeLine.DateToPixel(timeLine.MinDate, itemTime);
						if (estimatedStartTime != DateTime.MinValue)
						{
							estimatedStartOffset = timeLine.DateToPixel(timeLine.MinDate, estimatedStartTime);
						}
						else
						{
							estimatedStartOffset = startOffset;
							estimatedStartTime = itemTime;
						}

						//Get the text for the item.
						if (timeLine.ShowLabel)
							text =  timeLine.GetItemString(item);
							
						bool createNewRecord = true;
						if(allOnOneRow ||this.TimeLine.ItemLayoutMode==ItemLayoutMode.NewRowOnOverlap)
						{
							//Check to see if there is a record near enough.
							foreach (RangeRow record in list)
							{
								// Example under NewRowOnOverlap: an item at 3 with a 120-unit
								// label at width 100 and a duration of 2 ends its record at
								// max(4.2, 5) = 5. A later item starting at 5 reuses that record;
								// one starting at 4.9 opens a new one.
								if (allOnOneRow || (record.GetEnd() <= startOffset && record.GetEnd() <= estimatedStartOffset))
								{
									createNewRecord = false;
									duration = timeLine.DateToPixel(itemTime, endTime);
									if (estimatedEndTime != DateTime.MinValue)
									{
										estimatedDuration = timeLine.DateToPixel(estimatedStartTime, estimatedEndTime);										
									}
									else
									{
										estimatedDuration = 0;
									}
									record.SetEnd(startOffset + timeLine.GetItemWidth(g, text, item, format, itemFormat) / interval);
									item.RelativeWidth = duration;
									item.EstimatedRelativeWidth = estimatedDuration;
									if ((duration + startOffset) > record.GetEnd())
									{
										record.SetEnd(duration + startOffset);
									}
									if ((estimatedDuration + estimatedStartOffset) > record.GetEnd())
									{
										record.SetEnd((estimatedStartOffset + estimatedDuration));
									}
									item.RelativeStartPosition = startOffset;
									item.AbsoluteMinimum = startOffset;
									item.SetLocation(record.GetEnd());
									if (item.RelativeStartPosition <= item.RelativeEstimatedStartPosition)
									{
										item.AbsoluteMinimum = item.RelativeStartPosition;
									}
									else
									{
										item.AbsoluteMinimum = item.RelativeEstimatedStartPosition;
									}
									item.AbsoluteMaximum = record.GetEnd();
									break;
								}
							}
						}
						// A new record becomes a Record layout row, appended after the rows from
						// earlier calls. When a row header is showing, it keeps the group row so
						// PaintItemLayout can draw the header.
						if (createNewRecord)
						{
							rowCount++;
							LayoutRow child = new LayoutRow(RowType.Record, rowIndex, element);
							if (isRowHeaderShowing && element!=null)
							{
								TimeLineGroupRow grouprow = timeLine.GetGroupRow(element.Node);
								child.GroupRow = grouprow;
							}
							RangeRow temp = list.Add();
							duration = timeLine.DateToPixel(itemTime, endTime);
							if (estimatedEndTime != DateTime.MinValue)
							{
								estimatedDuration = timeLine.DateToPixel(estimatedStartTime, estimatedEndTime);
							}
							else
							{
								estimatedDuration = 0;
							}
							temp.SetEnd(startOffset + timeLine.GetItemWidth(g, text, item, format, itemFormat) / interval);
							// A negative duration is clamped to 0 before the width is stored.
							if (duration < 0)
								duration = 0;
							item.RelativeWidth = duration;
							item.EstimatedRelativeWidth = estimatedDuration;
							if ((duration + startOffset) > temp.GetEnd())
							{
								temp.SetEnd(duration + startOffset);
							}
							if ((estimatedDuration + estimatedStartOffset) > temp.GetEnd())
							{
								temp.SetEnd(estimatedStartOffset + estimatedDuration);
							}
							item.RelativeStartPosition = startOffset;
							item.RelativeEstimatedStartPosition = estimatedStartOffset;
							item.SetLocation(temp.GetEnd());
							if (item.RelativeStartPosition <= item.RelativeEstimatedStartPosition)
							{
								item.AbsoluteMinimum = item.RelativeStartPosition;
							}
							else
							{
								item.AbsoluteMinimum = item.RelativeEstimatedStartPosition;
							}
							item.AbsoluteMaximum = temp.GetEnd();
							item.SetLocation(temp.GetEnd());
							drawingManager.Add(child);
						}
					}
				}
			}

			// The first record of this call gets a TextBounds tall enough for all of its records,
			// sharing one unit per border: 3 records of height 20 give 60 - 2 = 58. The later
			// records get empty TextBounds, so only one header is drawn per group.
			if (isRowHeaderShowing)			
			{
				//Create a drawing element for the complete hierarchy node, so the RowHeader drawn node can grow vertically
				LayoutRow dw = this.drawingManager[drawingCount];
				int width = this.TimeLine.RowHeaderWidth;
				int left = bounds.Left + (this.TimeLine.GroupIndent*rowIndex)-1;
				Rectangle rect = new Rectangle(left,0,width,this.headerHeight*(this.drawingManager.Count-drawingCount)-(this.drawingManager.Count-(drawingCount+1)));
				dw.TextBounds = rect;
				//Reset the DrawElements in the node so it will not draw
				for (int i=drawingCount+1;i<this.drawingManager.Count;i++)
				{
					LayoutRow jna = this.drawingManager[i];
					jna.TextBounds = Rectangle.Empty;
				}
			}
			element.SetRecordCount(rowCount);
			itemFormat.Reset();
		}

        /// <summary>
        /// For a SomePages range, reports whether the page counter lies between FromPage and ToPage
        /// inclusive. For any other range, every page prints.
        /// </summary>
        private bool EvaluateCurrentPage(int intervalnr)
        {
            if(PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                if (intervalnr >= PrinterSettings.FromPage && intervalnr <= PrinterSettings.ToPage) 
                    return true;
                return false;
            }
            return true;
        }

		/// <summary>
		/// Counts, through visibleCount, the rows from startRow that fit below the timescale, and
		/// returns the height they use. A row fits only if its full height fits, but it advances
		/// the height by one less because neighbours share a border. Example: bounds.Height 200 and
		/// scale height 59 start the count at 60; rows of 20 start at 60, 79 and so on up to 174,
		/// so 7 fit and 193 is returned.
		/// </summary>
		private int CalculateVisibleArea(ref int visibleCount)
		{
            int calculatedHeight = this.timeLine.GetHeaderHeight()+1;
			for (int i = startRow; i < this.visibleElements.Count; i++)
			{
				LayoutRow any = (LayoutRow)this.visibleElements[i];
				if (any.RowType == RowType.Group)
				{
					//Overflow here
					if (calculatedHeight + this.groupRowHeight > bounds.Height)
					{
						return calculatedHeight;
					}
					calculatedHeight += this.groupRowHeight - 1;
				}
				else
				{
					//Overflow here
					if (calculatedHeight + this.headerHeight > bounds.Height)
					{
						return calculatedHeight;
					}
					calculatedHeight += this.headerHeight - 1;
				}
				visibleCount++;
			}
			return calculatedHeight;
		}

		/// <summary>
		/// Computes TotalPages and sets the printer page range to 1..TotalPages without printing,
		/// using a measurement Graphics from the printer settings. It raises the base BeginPrint
		/// and EndPrint events directly, so a handler can cancel. This class's OnBeginPrint, which
		/// resets the page counter, does not run.
		/// </summary>
		public void PrepareDocument()
		{
			if (timeLine == null)
				return ;
			Graphics graphics = PrinterSettings.CreateMeasurementGraphics();
			System.Drawing.Printing.PrintEventArgs ev = new System.Drawing.Printing.PrintEventArgs();
			base.OnBeginPrint(ev);
			if (ev.Cancel)
				return ;
			PrepareDocument(graphics);
			PrinterSettings.FromPage = 1;
			PrinterSettings.ToPage = totalPages;
			graphics.Dispose();
			graphics = null;
			base.OnEndPrint(ev);
		}

		/// <summary>
		/// Prints one page and advances the row and block state for the next page. On the first
		/// call, the layout is rebuilt with the printer's Graphics. For a SomePages range, the rows
		/// of pages before FromPage are skipped by repeating the fit calculation once per page,
		/// wrapping startRow to 0 when rows run out.
		/// </summary>
		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			if (this.page == 0 || firstPage == true)
			{
				this.PrepareDocument(e.Graphics);
				this.startRow = 0;
				firstPage = false;
				if (PrinterSettings.PrintRange == PrintRange.SomePages)
				{
					for(int i=1;i<PrinterSettings.FromPage;i++)
					{
						int localvisiblecount = 0;
						this.CalculateVisibleArea(ref localvisiblecount);
						if (this.startRow+localvisiblecount>this.visibleElements.Count)
						{
							localvisiblecount = this.visibleElements.Count - this.startRow;
						}
						this.startRow+=localvisiblecount;
						if (this.startRow>=this.visibleElements.Count)
						{
							this.startRow=0;
						}
					}
				}
			}
			// Clamps the fitted count to the rows that remain before laying them out.
			int visibleCount = 0;
			int calculatedHeight = this.CalculateVisibleArea(ref visibleCount);
			if (this.startRow + visibleCount > visibleElements.Count)
			{
				visibleCount = visibleElements.Count - this.startRow;
			}
			this.LayoutVisibleRows(visibleCount);
            // The PrintPage event for user handlers, and all drawing below, run only for pages
            // inside the requested range.
            if (EvaluateCurrentPage(page))
                base.OnPrintPage(e);
			Region currentPageClippingRegion = e.Graphics.Clip;
            Rectangle currentPageBounds = bounds;
            currentPageBounds.Height = calculatedHeight;

            // Background, grid lines and rows are drawn first, then the timescale over them. Items
            // follow, clipped to the area right of the group columns and below the scale. The
            // border and the header and footer, which lie in the margins, come last.
            // PaintItemLayout also advances startRow to the first row of the next page.
            if (EvaluateCurrentPage(page))
            {
				Region region = new Region(bounds);
				e.Graphics.Clip = region;

				StringFormat format = new StringFormat();
				format.FormatFlags |= StringFormatFlags.NoWrap;
				format.FormatFlags |= StringFormatFlags.FitBlackBox;
				format.LineAlignment = StringAlignment.Center;
				format.Trimming = StringTrimming.EllipsisCharacter;
				// An Office-style painter is created once on the control when it uses an Office
				// style and has none yet.
				if (timeLine.UsesOfficeStyle() && timeLine.painter == null)
				{
					timeLine.painter = new OfficeScheme(timeLine.VisualStyle,timeLine.OfficeColorScheme,timeLine.OfficeCustomColor);
				}

				// Interval column shading is skipped for Year, Month and Week bottom tiers.
				if (grayShading)
				{
					DrawTimeLineAreaEventArgs ev1 = new DrawTimeLineAreaEventArgs(e.Graphics, this.TimeLine, OwnerDrawnArea.ControlBackground, bounds,null,null,DateTime.MinValue);
					timeLine.OnDrawTimeLineArea(ev1);
					if(!ev1.Handled)
						timeLine.DrawControlBackground(e.Graphics, currentPageBounds, timeLine.BackgroundImage, currentPageBounds);
				
					if (this.TimeLine.BottomTier.Interval != TimeLineInterval.Year && 
						this.TimeLine.BottomTier.Interval != TimeLineInterval.Month &&
						this.TimeLine.BottomTier.Interval != TimeLineInterval.Week)
					{
						timeLine.FillIntervalColumns(e.Graphics, bounds, itemBlockStart, visibleIntervalWidth, (int)xOrigin);
					}
				}

				this.DrawGridLines(e.Graphics, currentPageBounds);
				this.PaintItemLayout(e.Graphics, bounds, startRow + visibleCount, currentPageBounds, format);
				this.DrawScale(e.Graphics, bounds);
				region.Dispose();
				region = null;

				int xposBorder = timeLine.GetGroupColumnsRight(bounds.Left);
				region = new Region(new Rectangle(xposBorder, timeLine.GetHeaderHeight() + currentPageBounds.Top + 1, bounds.Right - xposBorder, currentPageBounds.Height - timeLine.GetHeaderHeight()));
				e.Graphics.Clip = region;
				this.DrawItems(e.Graphics, format, bounds);
				region.Dispose();
				region = null;

				e.Graphics.Clip = currentPageClippingRegion;

				if (grayShading == false)
				{
					TimeLineHelper.DrawBorder(e.Graphics, Pens.Black, currentPageBounds);
				}
				else
				{
					timeLine.DrawControlBorder(e.Graphics, currentPageBounds, (OfficeScheme)null, BorderStyle.Flat);
				}
				this.DrawHeaderAndFooter(e.Graphics, e.MarginBounds, format );

				format.Dispose();
				format = null;
            }   

			// If rows remain, another page of the same date block follows. Otherwise the next
			// block starts at the current estimatedEndDate, its end is clamped to EndDate and item
			// rectangles are recomputed. After the last block, the control rebuilds its layout
			// rows and invalidates its timescale and rows.
			if (this.startRow < this.visibleElements.Count)
			{
				e.HasMorePages = true;
			}
			else
			{
				this.startRow = 0;
				if (this.estimatedEndDate < this.EndDate)
				{					
					this.CalculateItemBlockStart(this.estimatedEndDate);
					this.CalculateEstimatedEndDate(this.estimatedEndDate, this.visibleIntervals);
					if (estimatedEndDate > EndDate)
					{
						estimatedEndDate = this.EndDate;
					}

					this.CalculateItemDrawingRectangles(e.Graphics);

					e.HasMorePages = true;
				}
				else
				{
					timeLine.BuildLayoutRows();
					timeLine.InvalidateTimescaleAndRows();
				}
			}
			// With a page range, printing stops once the counter reaches ToPage. Since
			// OnBeginPrint starts the counter at FromPage, pages FromPage through ToPage print.
			if(PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				if (this.page==PrinterSettings.ToPage)
				{
					e.HasMorePages=false;
				}
			}
			page++;
		}

		/// <summary>
		/// Draws each visible item that intersects rect. Styles start from copies of the control's
		/// item, bar and estimated-bar styles, and enabled matching format conditions apply in
		/// order. A merging condition adds to the styles built so far and replaces the image only
		/// if it has one. A non-merging condition restarts from the base styles and always sets the
		/// image. Example: merge A (bold), non-merge B (red), merge C give red plus C, without
		/// bold. The item's own styles go on top.
		/// </summary>
		private void DrawItems(Graphics g, StringFormat format, Rectangle rect)
		{
			format.LineAlignment = StringAlignment.Far;		
			TimeLineFormatStyle itemcopy = new TimeLineFormatStyle(timeLine.ItemsFormatStyle,timeLine.GetEffectiveVisualStyle(),timeLine.GetEffectiveColorScheme(),timeLine.GetOffice2007Renderer());
			TimeLineFormatStyle itembarcopy = new TimeLineFormatStyle(timeLine.ItemsBarFormatStyle,timeLine.GetEffectiveVisualStyle(),timeLine.GetEffectiveColorScheme(),timeLine.GetOffice2007Renderer());
			TimeLineFormatStyle itemestcopy= new TimeLineFormatStyle(timeLine.ItemsEstimatedBarFormatStyle,timeLine.GetEffectiveVisualStyle(),timeLine.GetEffectiveColorScheme(),timeLine.GetOffice2007Renderer());
			int xposBorder = this.timeLine.GetGroupColumnsRight(bounds.Left);

			TimeLineFormatStyle monochromeStyle = new TimeLineFormatStyle();
			monochromeStyle.ForeColor = Color.Black;
			monochromeStyle.BackColor = Color.White;
			// IsPrinting stays set while items are drawn, and LineAlignment is Far until it is
			// restored to Center at the end.
			timeLine.IsPrinting = true;
			foreach (TimeLineItem item in visibleItems)
			{
				
				if (item.IsVisible)
				{
					System.Drawing.Rectangle rectangle = Rectangle.Intersect(rect, TimeLineHelper.ToRectangle(item.itemBounds));
					if (!rectangle.IsEmpty)
					{
						TimeLineFormatStyle itemStyle = itemcopy;
						TimeLineFormatStyle barStyle = itembarcopy;
						TimeLineFormatStyle estimatedStyle = itemestcopy;
						TimeLineFormatStyle mergedItemStyle = itemStyle;
						TimeLineFormatStyle mergedBarStyle = barStyle;
						TimeLineFormatStyle mergedEstimatedStyle = estimatedStyle;
						int imageIndex = -1;
						ImageList imageList = timeLine.GetImageList();
						foreach(TimeLineFormatCondition fc in this.TimeLine.FormatConditions)
						{
							if (fc.Enabled == true && fc.EvaluateItem(item))
							{
								int conditionImage = TimeLineHelper.GetImageIndex(imageList, fc.ImageIndex, fc.ImageKey);
								if (fc.AllowMerge)
								{
									if(conditionImage != -1)
										imageIndex = conditionImage;
									mergedItemStyle = mergedItemStyle.ApplyStyle(fc.FormatStyle);
									mergedBarStyle = mergedBarStyle.ApplyStyle(fc.ItemsBarFormatStyle);
									mergedEstimatedStyle = mergedEstimatedStyle.ApplyStyle(fc.ItemsEstimatedBarFormatStyle);
								}
								else
								{
									imageIndex=conditionImage;
									mergedItemStyle = itemStyle.ApplyStyle(fc.FormatStyle);
									mergedBarStyle = barStyle.ApplyStyle(fc.ItemsBarFormatStyle);
									mergedEstimatedStyle = estimatedStyle.ApplyStyle(fc.ItemsEstimatedBarFormatStyle);
								}
							}
						}

						itemStyle = mergedItemStyle;
						barStyle = mergedBarStyle;
						estimatedStyle = mergedEstimatedStyle;

						if(item.FormatStyle.ShouldSerialize())
							itemStyle = itemStyle.ApplyStyle(item.FormatStyle);

						if(item.ItemBarFomatStyle.ShouldSerialize())
							barStyle = barStyle.ApplyStyle(item.ItemBarFomatStyle);

						if(item.ItemEstimatedBarFormatStyle.ShouldSerialize())
							estimatedStyle = estimatedStyle.ApplyStyle(item.ItemEstimatedBarFormatStyle);

						if(grayShading==false)
							itemStyle = monochromeStyle;

						if(imageIndex==-1)
							imageIndex = TimeLineHelper.GetImageIndex(imageList,item.ImageIndex,item.ImageKey);

						DrawTimeLineAreaEventArgs e1 = new DrawTimeLineAreaEventArgs(g, this.TimeLine, OwnerDrawnArea.Items, TimeLineHelper.ToRectangle(item.itemBounds),item,null,item.StartTime);
						timeLine.OnDrawTimeLineArea(e1);
						if(!e1.Handled)
						{
                            timeLine.DrawItemsBackground(g, item, rect, itemStyle, barStyle, estimatedStyle, rect, false);
							this.DrawItemContent(g, item, imageIndex, xposBorder, itemStyle, format);
						}
						if(grayShading==false)
						{
							TimeLineHelper.DrawBorder(g,Pens.Black, TimeLineHelper.ToRectangle(item.itemBounds));
						}
						itemStyle.Reset();
						barStyle.Reset();
						estimatedStyle.Reset();
						monochromeStyle.Reset();
					}
				}
			}

			timeLine.IsPrinting = false;
			
			format.LineAlignment = StringAlignment.Center;
		}

		//Paints the specified item.
		internal void DrawItemContent(Graphics g, TimeLineItem item, int imageIndex, int xposBorder, TimeLineFormatStyle itemFormat, StringFormat sf)
		{
			Brush foreColorBrush = itemFormat.GetForeBrush(timeLine.EffectiveForeColor);
			Rectangle r0 = TimeLineHelper.ToRectangle(item.itemBounds);
			Rectangle r1 = r0;
			Image image = timeLine.GetItemImage(item, imageIndex);
			if (image != null)
			{
				Size size = image.Size;

				if (r1.Left < xposBorder)
				{
					r1.Width -= xposBorder - r1.Left;
					r1.X = xposBorder;
				}
				if (r1.Width > size.Width)
				{
					g.DrawImage(image, r1.X, r1.Bottom - size.Height - 1, 
						size.Width, size.Height);
					xposBorder += size.Width + 4;
					r0.X += size.Width + 4;
					r0.Width -= size.Width + 4;
				}
			}

			if (timeLine.ShowLabel)
				if (timeLine.ShowLabel && item.HasContent() && r0.Width > 0)
				{
					string text = timeLine.GetItemString(item);
					if (foreColorBrush != null)
					{
						//restrict drawing of text to part that is not overlapped by image.
						if (r0.Left < xposBorder)
						{
							r0.Width -= (xposBorder - r0.Left);
							r0.X = xposBorder;
							text = "   " + text;
						}
						if (r0.Width > 0 && foreColorBrush != null)
							g.DrawString(text, itemFormat.GetFont(timeLine.Font), foreColorBrush
								, r0, sf);
					}
				}
		}	

		/// <summary>
		/// Draws the six header and footer texts around the margin rectangle passed in, which hides
		/// the bounds field. Headers end at its top edge and footers start at its bottom edge. Left
		/// texts align to the left edge, center texts are centered, and right texts end at the
		/// right edge. The right-to-left flag added before the right texts stays set on format, so
		/// the left and center texts are drawn first.
		/// </summary>
		private void DrawHeaderAndFooter(Graphics g,							   
			Rectangle bounds,
			StringFormat format)
		{
			Size size = Size.Empty;
			Rectangle rect = Rectangle.Empty;
			Font font = this.PageHeaderFormatStyle.GetFont(this.PageHeaderFont);
			Font font2= this.PageFooterFormatStyle.GetFont(this.PageFooterFont);
			Brush brush = this.PageHeaderFormatStyle.GetForeBrush(Color.Black);
			Brush brush2 = this.PageFooterFormatStyle.GetForeBrush(Color.Black);
			string text;
			if (PageHeaderLeft.Length > 0)
			{
				text = Replace(this.PageHeaderLeft);
				SizeF sizef = g.MeasureString(text, font, 0, format);
				size = sizef.ToSize();
				rect = new Rectangle(bounds.Left, bounds.Top-size.Height, size.Width + 1, size.Height + 1);
				g.DrawString(text, font, brush, rect, format);
			}
			if (this.PageHeaderCenter.Length > 0)
			{
				text = this.Replace(this.PageHeaderCenter);
				SizeF sizef = g.MeasureString(text, font, 0, format);
				size = sizef.ToSize();
				rect = new Rectangle(bounds.Left + (bounds.Width - size.Width) / 2, bounds.Top - size.Height, size.Width + 1, size.Height + 1);
				g.DrawString(text, font, brush, rect, format);
			}
			if (this.PageFooterLeft.Length > 0)
			{
				text = this.Replace(this.PageFooterLeft);
				SizeF sizef = g.MeasureString(text, font2, 0, format);
				size = sizef.ToSize();
				rect = new Rectangle(bounds.Left, bounds.Top+bounds.Height, size.Width + 1, size.Height + 1);
			    g.DrawString(text, font2, brush2, rect, format);
			}
			if (this.PageFooterCenter.Length > 0)
			{
				text = this.Replace(this.PageFooterCenter);
				SizeF sizef = g.MeasureString(text, font2, 0, format);
				size = sizef.ToSize();
				rect = new Rectangle(bounds.Left + (bounds.Width - size.Width) / 2, bounds.Top + bounds.Height, size.Width + 1, size.Height + 1);
				g.DrawString(text, font2, brush2, rect, format);
			}
			
			format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			if (this.PageHeaderRight.Length > 0)
			{
				text = this.Replace(this.PageHeaderRight);
				SizeF sizef = g.MeasureString(text, font, 0, format);
				size = sizef.ToSize();
				rect = new Rectangle(bounds.Left+bounds.Width-size.Width, bounds.Top-size.Height, size.Width + 1, size.Height + 1);
				g.DrawString(text, font, brush, rect, format);
			}
			if (this.PageFooterRight.Length > 0)
			{
				text = this.Replace(this.PageFooterRight);
				size = g.MeasureString(text, font2, 0, format).ToSize();
				rect = new Rectangle(bounds.Left + bounds.Width - size.Width, bounds.Top + bounds.Height, size.Width + 1, size.Height + 1);
				g.DrawString(text, font2, brush2, rect, format);
			}
			PageHeaderFormatStyle.Reset();
			PageFooterFormatStyle.Reset();
		}

		/// <summary>
		/// Draws vertical lines below the timescale at every interval boundary, from xOrigin to the
		/// right edge. Horizontal lines are drawn at the top of each laid-out row until a row
		/// starts below the page. Lines use the control's grid color, or black without shading, and
		/// are dotted for SmallDots.
		/// </summary>
		private void DrawGridLines(Graphics g, Rectangle bounds)
		{
			if (this.TimeLine.GridLines == GridLines.None)
				return ;
			Pen pen = null;
			if (this.grayShading)
			{
				pen = new Pen(this.timeLine.GridLineColor);
			}
			else
			{
				pen = new Pen(Color.Black);
			}
			if (this.TimeLine.GridLineStyle == GridLineStyle.SmallDots)
			{
				pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			}
			if (this.TimeLine.GridLines == GridLines.Vertical || 
                this.TimeLine.GridLines == GridLines.Both)
			{
				int num = (int)this.xOrigin;
				int num2 = bounds.Top + ((ScrollableBase)this.TimeLine).GetHeaderHeight()+ 1;
				int num3 = bounds.Bottom;
				while (num <= bounds.Right)
				{
					g.DrawLine(pen, num, num2, num, num3);
					num += this.visibleIntervalWidth;
				}
			}
            if (this.TimeLine.GridLines == GridLines.Horizontal || this.timeLine.GridLines == GridLines.Both)
			{
				int num4 = bounds.Left;
				int num5 = bounds.Right;
				foreach (LayoutRow any in this.visibleElements)
				{
					System.Drawing.Rectangle rectangle = any.Bounds;
					if (!rectangle.IsEmpty)
					{
						int num6 = any.Bounds.Top;
						if (num6 > bounds.Bottom)
						{
							break;
						}
						g.DrawLine(pen, num4, num6, num5, num6);
					}
				}
			}
			pen.Dispose();
			pen = null;
		}
		/// <summary>
		/// Draws group rows, row headers and row indents for rows startRow through rightCol,
		/// advancing startRow as it goes. Each row reached at index startRow sets startRow to the
		/// next index. When i passes rightCol, startRow becomes i - 1, which is rightCol, the first
		/// row of the next page. If the list ends first, startRow equals the row count and
		/// OnPrintPage moves on to the next block. Exceptions during drawing are swallowed.
		/// </summary>
		private void PaintItemLayout(Graphics g, Rectangle bounds, int rightCol, Rectangle clip, StringFormat sf)
		{
			if (this.visibleElements == null)
			{
				return ;
			}
			if (this.visibleElements.Count == 0)
			{
				return ;
			}

			// num stays at the line just below the timescale and is passed to PaintRowHeaderLayout
			// as the lowest top a row header may have.
			int y = bounds.Top + (this.timeLine.GetHeaderHeight()) + 1 ;
			int num = y;

			LayoutRow previousElement = null;
			
			TimeLineFormatStyle itemStyle1 = new TimeLineFormatStyle(PredefinedStyle.GroupRow);
			itemStyle1.SetColorScheme(VisualStyle.Standard, this.timeLine.ColorSchemeText,null);
			TimeLineFormatStyle itemStyle2 = new TimeLineFormatStyle(PredefinedStyle.RowHeader);
			itemStyle2.SetColorScheme(VisualStyle.Standard, this.timeLine.ColorSchemeText,null);
			
			TimeLineGroup group1 = null;
			if (!grayShading)
			{
				itemStyle1.ForeColor = Color.Black;
				itemStyle2.ForeColor = Color.Black;
				itemStyle1.BackColor = Color.White;
				itemStyle1.BackColorGradient  = Color.White;
				itemStyle2.BackColor  = Color.White;
				itemStyle2.BackColorGradient = Color.White;
			}
			try
			{
				for (int i = 0; i < this.visibleElements.Count; i++)
				{
					LayoutRow element = (LayoutRow)this.visibleElements[i];
					System.Drawing.Rectangle clipRectangle2 = element.Bounds;
					y = clipRectangle2.Y;
					if (i > rightCol)
					{
						this.startRow = i - 1;
						break;
					}

					if (i >= this.startRow)
					{
						if (element.RowType == RowType.Group)
						{
							group1 = (TimeLineGroup)element.Node.Group;

							DrawTimeLineAreaEventArgs ev1 = new DrawTimeLineAreaEventArgs(g, this.TimeLine, OwnerDrawnArea.GroupRow, element.Bounds, element,null,DateTime.MinValue);
							ev1.SetPreviousRow(previousElement);
							this.TimeLine.OnDrawTimeLineArea(ev1);
							if(!ev1.Handled)
							{
								this.PaintGroupLayout(g, element.Bounds, element, sf, previousElement, group1, itemStyle1, clip);
							}
						}
						else
						{
							if (element.GroupRow != null)
							{
								System.Drawing.Rectangle rowBounds = element.TextBounds;
								if (!rowBounds.IsEmpty)
								{
									DrawTimeLineAreaEventArgs ev1 = new DrawTimeLineAreaEventArgs(g, this.TimeLine, OwnerDrawnArea.RowHeader, element.TextBounds, element,null,DateTime.MinValue);
									ev1.SetPreviousRow(previousElement);
									this.TimeLine.OnDrawTimeLineArea(ev1);
									if(!ev1.Handled)
									{
										this.PaintRowHeaderLayout(g, num, element, element.GroupRow, previousElement, sf,itemStyle2,clip);
									}
								}
							}	                        
							timeLine.DrawRowIndent(g,this.bounds,element,y,element.Indent,false,itemStyle1,!this.grayShading);
						}
						previousElement = element;
					}
					else if (element.GroupRow != null)
					{
						if (i + element.TextBounds.Height / (this.headerHeight - 1) > this.startRow)
						{
							System.Drawing.Rectangle rowBounds = element.TextBounds;
							if(!rowBounds.IsEmpty)
							{
								DrawTimeLineAreaEventArgs ev1 = new DrawTimeLineAreaEventArgs(g, this.TimeLine, OwnerDrawnArea.RowHeader, element.TextBounds, element,null,DateTime.MinValue);
								ev1.SetPreviousRow(previousElement);
								this.TimeLine.OnDrawTimeLineArea(ev1);
								if(!ev1.Handled)
								{
									this.PaintRowHeaderLayout(g, num, element, element.GroupRow, previousElement, sf,itemStyle1,clip);
								}
							}
						}
					}

					if (i == this.startRow)
					{
						this.startRow = i + 1;
					}
				}
				// Closes the last drawn row with a line, clamped to the page bottom and drawn only
				// above the clip bottom.
				if (previousElement != null && this.TimeLine.Groups.Count > 0)
				{
					int num2 = previousElement.Bounds.Bottom - 1;
					if (num2 > bounds.Bottom - 1)
					{
						num2 = bounds.Bottom - 1;
					}
					if (grayShading)
					{
						Pen gold = new Pen(this.timeLine.FlatBorderColor);
						if (num2 < clip.Bottom)
						{
							g.DrawLine(gold, bounds.Left, num2, bounds.Width, num2);
						}
						gold.Dispose();
					}
					else
					{
						if (num2 < clip.Bottom)
						{
							g.DrawLine(Pens.Black,bounds.Left, num2, bounds.Right, num2);
						}
					}
				}
			}
			catch
			{
			}
			itemStyle1.Reset();
		}

		/// <summary>
		/// Draws one group caption row: background, separator lines, image, caption with totals and
		/// expand box. The 12 by 12 glyph box is centered vertically and placed in the first indent
		/// column, offset by the group level; the caption starts one indent plus 5 to the right.
		/// Nested groups also fill the indent area at the row's left and draw a vertical line at
		/// each ancestor indent boundary. The glyph box is stored in ExpandGlyphBounds.
		/// </summary>
		private void PaintGroupLayout(Graphics g, Rectangle bounds, LayoutRow element, StringFormat format, LayoutRow previousElement, TimeLineGroup group, TimeLineFormatStyle mainStyle, Rectangle layerColumn)
		{
			int num = group.Index;
			TimeLineGroupRow grouprow = this.timeLine.GetGroupRow(element.Node);
			
			System.Drawing.Rectangle boundsRow = new System.Drawing.Rectangle(bounds.Left + (this.timeLine.GroupIndent - 14) / 2 + num, 
				bounds.Top+(this.groupRowHeight-14)/2, 12, 12);
			element.ExpandGlyphBounds = boundsRow;
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(bounds.Left + this.timeLine.GroupIndent + 5, 
				bounds.Top, bounds.Width-bounds.Left+1, groupRowHeight);
			System.Drawing.Rectangle rectangle2 = rectangle;
			Pen gold = null;
			if (grayShading==false)
				gold = new Pen(Color.Black);
			else
				gold = new Pen(ControlPaint.Dark(mainStyle.BackColor,0f));

			if (num > 0)
			{
				System.Drawing.Rectangle rectangle4 = new System.Drawing.Rectangle(this.bounds.Left, 
					bounds.Top, 
					bounds.Left,
					groupRowHeight);
				System.Drawing.Rectangle rectangle3 = rectangle4;
				rectangle3.Width = this.bounds.Width;
				Brush brush = mainStyle.GetBackBrush(rectangle3);
				if (brush != null)
				{
					g.FillRectangle(brush, rectangle4);
				}

				for (int i = num - 1; i >  0; i--)
				{
					int num2 = this.bounds.Left + i * this.timeLine.GroupIndent;
					g.DrawLine(gold, num2,bounds.Top, num2, bounds.Bottom - 1);
				}
			}
			Brush brush2 = mainStyle.GetBackBrush(bounds);
			
			if (brush2 != null)
			{
				g.FillRectangle(brush2,bounds);
			}
			// The top line is skipped for the first row painted on the page.
			if (previousElement != null)
			{
				g.DrawLine(gold, bounds.Left, bounds.Top, bounds.Right, bounds.Top);
			}
			g.DrawLine(gold, bounds.Left, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
			
			//Draw left vertical line in the group
			if (num > 0)
			{
				g.DrawLine(gold, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
			}
			
			if (bounds.Width < 0)
			{
				return ;
			}
			Image image = this.timeLine.GetGroupRowImage(grouprow);
			if (image != null)
			{
				Size size = image.Size;
				g.DrawImage(image, rectangle2.X, rectangle2.Y + (rectangle2.Height - size.Height)/2, size.Width, size.Height);
				rectangle.X += size.Width + 2;
			}

            Font tempFont = mainStyle.GetFont(this.timeLine.Font);
			Brush brush3 = mainStyle.GetForeBrush(this.TimeLine.EffectiveForeColor);
			string groupHeading = grouprow.GroupCaption + grouprow.TotalsText;
			// Doubled ampersands collapse to one before drawing.
			groupHeading = groupHeading.Replace("&&","&");
			if (groupHeading.Length > 0 && brush3 != null)
			{
                g.DrawString(groupHeading, mainStyle.GetFont(this.timeLine.Font), brush3, rectangle, format);
			}
			// An empty ForeColor on the shared style is filled from the control's effective color
			// before the expand box is drawn with that style.
			if (mainStyle.ForeColor.IsEmpty)
			{
				mainStyle.ForeColor = this.TimeLine.EffectiveForeColor;
			}
			if (PrintExpandBox)
				DrawExpandBox(g, boundsRow, mainStyle, element.Expanded, false);
		}

		/// <summary>
		/// Draws a row header spanning the records of a last-level group. Its top is clamped to my,
		/// the line below the timescale, so a header continued from an earlier page starts under
		/// the scale. With AllowExpandRowHeader and PrintExpandBox, the caption moves 16 units
		/// right to make room for the expand box. An image moves it a further image width plus 8.
		/// The expand state comes from the parent row.
		/// </summary>
		private void PaintRowHeaderLayout(Graphics g, int my, LayoutRow element, TimeLineGroupRow grouprow, LayoutRow previousElement
			, StringFormat format, TimeLineFormatStyle itemstyle, Rectangle layer)
		{
			TimeLineGroup tlg = grouprow.Group;
			System.Drawing.Rectangle boundsRow = element.TextBounds;
			
			int childrenOffset = boundsRow.Top;

			if (childrenOffset < my)
			{
				childrenOffset = my;
			}
			
			System.Drawing.Rectangle expandBoxRectangle = Rectangle.Empty;
			int rightOffset = 0;
			 
			if (this.TimeLine.AllowExpandRowHeader && PrintExpandBox)
			{
				expandBoxRectangle = new System.Drawing.Rectangle(boundsRow.Left + (this.TimeLine.GroupIndent - 14) / 2 + tlg.Index, childrenOffset + (this.headerHeight - 14) / 2, 12, 12);
				rightOffset = 16;
			}

			element.ExpandGlyphBounds = expandBoxRectangle;

			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(boundsRow.Left + rightOffset, childrenOffset, boundsRow.Width - rightOffset, this.headerHeight);
			System.Drawing.Rectangle rectangle2 = rectangle;

			Pen pen = null;
			
			if (grayShading == false)
				pen = new Pen(Color.Black);
			else
				pen = new Pen(ControlPaint.Dark(itemstyle.BackColor, 0f));

			if (grayShading)
			{
				Brush brush = itemstyle.GetBackBrush(boundsRow);
				Color backColor = itemstyle.BackColor;				
				this.TimeLine.HeaderRenderer.DrawRowHeaderBackground(g, boundsRow, false, false, this.TimeLine.HeaderAppearance, backColor, brush);
			}
			else
			{
				g.FillRectangle(Brushes.White,boundsRow);
				TimeLineHelper.DrawBorder(g, pen,boundsRow);
			}
			if (previousElement != null)
			{
				g.DrawLine(pen, boundsRow.Left, boundsRow.Top, boundsRow.Right-1, boundsRow.Top);
			}

			if (boundsRow.Width < 0)
			{
				return ;
			}

			Image image = this.TimeLine.GetGroupRowImage(grouprow);			
			//Draw the expand Icon.
			if (image != null)
			{
				Size size = image.Size;
				rectangle2.Inflate(-4,0);
				g.DrawImage(image, rectangle2.X, rectangle2.Y + (rectangle2.Height - size.Height)/2, size.Width, size.Height);
				rectangle.X += size.Width + 8;
				rectangle.Width -= size.Width + 8;
			}

            Font tempFont = itemstyle.GetFont(this.TimeLine.Font);
            Brush foreColorBrush = itemstyle.GetForeBrush(TimeLine.EffectiveForeColor);
			string groupHeading = grouprow.GroupCaption;

			groupHeading = groupHeading.Replace("&&","&");
			if (groupHeading.Length > 0 && foreColorBrush != null)
			{
                g.DrawString(groupHeading, itemstyle.GetFont(this.TimeLine.Font), foreColorBrush, rectangle, format);
			}
			if (this.TimeLine.AllowExpandRowHeader && PrintExpandBox)
				DrawExpandBox(g, expandBoxRectangle, itemstyle, element.ParentRow.Expanded, true);
		}

		/// <summary>
		/// With shading, the control draws the expand box. Otherwise a black border goes around
		/// bounds, with a glyph in a centered square: for a 12 by 12 box at (x, y), the square is
		/// (x+1, y+1, 11, 11), inset to (x+3, y+3, 7, 7). Arrow styles draw an arrow, and custom
		/// glyphs draw the expand or collapse image when set. Row headers draw built-in images.
		/// Everything else draws a minus sign, with a vertical bar added when collapsed.
		/// </summary>
		private void DrawExpandBox(Graphics g,System.Drawing.Rectangle bounds,TimeLineFormatStyle formatstyle, bool expanded, bool rowheader)
		{
			if (grayShading)
			{
				this.TimeLine.DrawExpandBox(g,bounds,this.TimeLine.HeaderAppearance,formatstyle
					, VisualStyle.Standard, expanded, rowheader, false
					, false);
				return ;
			}

			System.Drawing.Rectangle bounds2 = new System.Drawing.Rectangle(0,0,10,10);
			bounds2.X = bounds.X + (bounds.Width-bounds2.Width)/2;
			bounds2.Y = bounds.Y + (bounds.Height - bounds2.Height)/2;
			bounds2.Width ++;
			bounds2.Height ++;
			TimeLineHelper.DrawBorder(g,Pens.Black, bounds);
			bounds2.Inflate(-2,-2);
			ExpandBoxStyle ebox = this.timeLine.NormalizeExpandBoxStyle(expanded,VisualStyle.Standard);
			if (ebox == ExpandBoxStyle.Arrows)
			{
				this.TimeLine.DrawExpandArrow(g,bounds,expanded,false);
				return ;
			}
			if (ebox == ExpandBoxStyle.UseCustomGlyph)
			{
				if (expanded == true)
				{					
					if(this.timeLine.ExpandGlyph!= null)
					{
						g.DrawImage(this.timeLine.ExpandGlyph, bounds);
						return ;
					}
				}
				else
				{
					if(this.timeLine.CollapseGlyph!=null)
					{
						g.DrawImage(this.timeLine.CollapseGlyph,bounds);
						return ;
					}
				}
				return ;
			} 
			else if (rowheader)
			{
				Image image = null;
				if (expanded == true)
				{
					image = GlyphResources.ExpandedGlyph;
				}
				else
				{
					image = GlyphResources.CollapsedGlyph;
				}
				if (image != null)
				{
					bounds2.Offset(-1,-1);
					g.DrawImageUnscaled(image, bounds2);
					return ;
				}
			}
			else
			{
				g.DrawLine(Pens.Black,bounds2.Left, bounds2.Top + bounds2.Height / 2, bounds2.Right-1,bounds2.Top + bounds2.Height / 2);
				if (expanded == false)
				{
					g.DrawLine(Pens.Black,bounds2.Left + bounds2.Width / 2, bounds2.Top, bounds2.Left + bounds2.Width / 2, bounds2.Bottom-1);
				}
			}
		}	

		/// <summary>
		/// Draws one upper timescale band. The band is filled with the UpperScale style or white,
		/// the control draws the date ranges at visibleIntervalWidth, and a bottom line in the
		/// scheme's dark color or black closes the band.
		/// </summary>
		internal void DrawUpperScale(Graphics g, Timescale timeScale, DateTime dt
			, Rectangle bounds, Rectangle clippingBounds
			, ThemedArea themedArea, bool drawWeekNr, bool firstUpperScale
			, bool drawOutSide
			)
		{
			TextDrawer format = new TextDrawer(false);
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Near;
			
			TimeLineFormatStyle formatStyle = new TimeLineFormatStyle(PredefinedStyle.UpperScale);
			formatStyle.SetColorScheme(VisualStyle.Standard,this.timeLine.ColorSchemeText,null);
			
			Brush brush = null;

			if (grayShading)
			{
				brush = formatStyle.GetBackBrush(Rectangle.Ceiling(bounds));
				if (brush != null)
				{
					g.FillRectangle(brush, bounds);
				}
			}
			else
			{
				g.FillRectangle(Brushes.White,bounds);
			}
			Pen gold;
			if (grayShading)
			{
				if (this.timeLine.ColorSchemeText != null)
				{
					gold = new Pen(timeLine.ColorSchemeText.ControlDarkColor);
				}
				else
				{
					gold = new Pen(SystemColors.ControlDark);
				}
			}
			else
			{				
				gold = new Pen(Color.Black);
				formatStyle.BackColor = Color.Black;
			}

            timeLine.DrawDateRange(g, timeScale, dt, bounds, format, formatStyle, drawWeekNr,firstUpperScale,visibleIntervalWidth,drawOutSide);
			
			//Draw the bottom line.			
			g.DrawLine(gold,bounds.Left,bounds.Bottom,bounds.Right-1,bounds.Bottom);
			gold.Dispose();			
			format.Dispose();
			formatStyle.Reset();
		}

		//Draws the lower part of the scale.
		internal void DrawLowerScale(Graphics g, DateTime startTime, Rectangle bounds, float xOrigin, int visibleIntervalWidth, Rectangle clipRect, bool useClipRect)
		{			
			// Zero-size bands are skipped. The bottom tier is filled with the LowerScale style or
			// white, with black text when there is no shading. Its interval labels are drawn from
			// startTime with the given xOrigin and width, the same values the grid lines use.
			if (bounds.Height==0 || bounds.Width==0)
				return;
			
			Brush brush=null;	
			TimeLineFormatStyle formatStyle = new TimeLineFormatStyle(PredefinedStyle.LowerScale);
			formatStyle.SetColorScheme(VisualStyle.Standard,this.timeLine.ColorSchemeText,null);
			if (grayShading)
			{
				brush = formatStyle.GetBackBrush(bounds);
				if (brush != null)
				{
					g.FillRectangle(brush, bounds);
				}
			}
			else
			{
				g.FillRectangle(Brushes.White,bounds);
				formatStyle.ForeColor = Color.Black;
			}

			TextDrawer format = new TextDrawer(false);
			format.Alignment = StringAlignment.Far;
			format.LineAlignment = StringAlignment.Near;
			this.TimeLine.DrawLowerScaleIntervals(g, format, startTime, bounds, xOrigin, visibleIntervalWidth, false, formatStyle, RectangleF.Empty);
			formatStyle.Reset();
			format.Dispose();
		}


		/// <summary>
		/// Draws the timescale bands clipped to the header strip at the top of clipRect, then
		/// restores the previous clip. Bands stack from the top: the top tier when there are three
		/// tiers, the middle tier unless there is only one tier, then the bottom tier. Week numbers
		/// are hidden in the top tier when the middle tier is Month, Week or Day, and in the middle
		/// tier when the bottom tier is Week.
		/// </summary>
		private void DrawScale(Graphics g, Rectangle clipRect)
		{
			Rectangle rectangle = clipRect;
			rectangle.Height = timeLine.GetHeaderHeight() + 1;
            Region oldClipRegion = g.Clip;
            Region clippingRegion = new Region(new Rectangle(rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height + 1));
            g.Clip = clippingRegion;

			// The bands start one unit below the top of the page area.
			clipRect.Y+=1;
			Rectangle refBounds = clipRect ;
            bool show;
            if (timeLine.TimescaleTiers == TimescaleTiers.ThreeTiers)
            {
                Rectangle tierBounds = this.TimeLine.TopTier.Bounds;
                refBounds.Height = tierBounds.Height;
                show = this.TimeLine.ShowWeekNumbers;
                if (show && 
					((this.TimeLine.MiddleTier.Interval == TimeLineInterval.Month) || 
					(this.TimeLine.MiddleTier.Interval ==  TimeLineInterval.Week) || 
					(this.TimeLine.MiddleTier.Interval == TimeLineInterval.Day))
					)
                {
                    show = false;
                }
                DrawUpperScale(g, this.TimeLine.TopTier, this.itemBlockStart, refBounds, clipRect, ThemedArea.UpperTierScale, show, true, true);
                refBounds.Y += refBounds.Height;
            }
            if (this.TimeLine.TimescaleTiers != TimescaleTiers.OneTier)
            {
                refBounds.Height = this.TimeLine.MiddleTier.Height;
                show = this.TimeLine.ShowWeekNumbers;
                if (show && this.TimeLine.BottomTier.Interval == TimeLineInterval.Week)
				{
					show = false;
				}
                DrawUpperScale(g, this.TimeLine.MiddleTier, this.itemBlockStart, refBounds, clipRect, ThemedArea.UpperTierScale, show, this.TimeLine.TimescaleTiers == TimescaleTiers.TwoTiers, false);
                if (TimeLine.TimescaleTiers == TimescaleTiers.ThreeTiers &&
                    GrayShading)
                {
                    g.DrawLine(SystemPens.ControlLightLight, refBounds.Left, refBounds.Top, refBounds.Right, refBounds.Top);
                }
                refBounds.Y += refBounds.Height;
            }
            refBounds.Height = this.TimeLine.BottomTier.Bounds.Height;
			this.DrawLowerScale(g, this.itemBlockStart, refBounds, this.xOrigin, this.visibleIntervalWidth, clipRect, false);
			clippingRegion.Dispose();
			clippingRegion = null;
			g.Clip = oldClipRegion;

		}



		/// <summary>
		/// Cancels when no control is set. Otherwise it updates the control and widens a
		/// zero-length range by one bottom-tier unit, which stores an explicit EndDate. page and
		/// firstPage are reset so the first OnPrintPage rebuilds the layout. A SomePages range
		/// starts page at FromPage, so EvaluateCurrentPage and the ToPage check compare against
		/// printer page numbers.
		/// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			if (timeLine == null)
			{
				e.Cancel = true;
				return ;
			}
			timeLine.Update();
			if (StartDate == EndDate)
			{
				EndDate = StartDate.AddSeconds(timeLine.unitSeconds);
			}
			page = 0;
			firstPage = true;
			if(PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				page = PrinterSettings.FromPage;
			}
		}
	}
}
