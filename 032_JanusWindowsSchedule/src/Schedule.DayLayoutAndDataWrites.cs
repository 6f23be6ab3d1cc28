/*
 * Lays out the schedule control and keeps its appointments in step with a bound data list.
 * SetDateUI is the layout pass. It trims the dates to the allowed range and rebuilds one
 * ScheduleDay per date, or per date and owner. It then measures the time ruler, fits slot rows to
 * the client height, fills each day with AppointmentView slots, resets the scroll bars and lays
 * out the appointments. CreateAuxButtons and DestroyAuxButtons place or remove the two FindButton
 * controls. The data methods read and write row values through accessor fields (GetValue,
 * SetValue, IsReadOnly). They wrap writes in BeginEdit/EndEdit when the row is an IEditableObject,
 * and they lower a flag (removeOnItemDeleted, refreshOnItemChanged or addOnItemAdded) while writing. An active FilterConditionApplied can then
 * move the appointment out of appointments, or back into it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a schedule control.
	/// </summary>
	public partial class Schedule : ScrollableBase, System.ComponentModel.ISupportInitialize, 
		IJanusXmlLayoutsSupport, ITextBoxOwner, IPersistComponentSettings
	{
		#region Public properties

		/// <summary>
		/// Indicates whether a user can drag appointments over non working time.
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates whether the user can drag the appoinments over non working times")]
		public bool AllowDragInNonWorkingTime
		{
			set{ this.allowDragInNonWorkingTime = value; }
			get{ return this.allowDragInNonWorkingTime; }
		}

		/// <summary>
		/// Gets or sets a valie indicating whethe the user will be allowed to drag and move appointments.
		/// </summary>
		[DefaultValue(AllowAppointmentDrag.All)]
		[Category("Behavior")]
		[Description("Indicates which options the user has when dragging appointments.")]
		[TypeConverter(typeof(FlagsEnumConverter))]
		[Editor(typeof(FlagsEnumEditor),typeof(System.Drawing.Design.UITypeEditor))]
		public AllowAppointmentDrag AllowAppointmentDrag
		{
			get{ return this.allowAppointmentDrag; }
			set
			{
				// Only a real change walks the appointments. In work week view the collection allDayDrawers
				// gets the same flags, so both stay consistent.
				if(allowAppointmentDrag != value)
				{
					allowAppointmentDrag = value;
					// go through the appointments to update them
					foreach (AppointmentDrawer appointment in drawers)
						appointment.AllowDrag = value;
					if (previousView==ScheduleView.WorkWeek)
						foreach (AppointmentDrawer appointment in allDayDrawers)
							appointment.AllowDrag = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether appointments can be editted.
		/// </summary>
		[Description("Indicates whether edits are allowed")]
		[DefaultValue(true)]
		[Category("Behavior")]
		public bool AllowEdit
		{
			get{ return this.allowEdit; }
			set
			{
				// As with AllowAppointmentDrag, the appointments in drawers are updated, and those in
				// allDayDrawers too when in work week view.
				if(allowEdit != value)
				{
					allowEdit = value;
					// go through the appointments to update them
					foreach (AppointmentDrawer appointment in drawers)
						appointment.AllowEdit = value;
					
					if (previousView==ScheduleView.WorkWeek)
						foreach (AppointmentDrawer appointment in allDayDrawers)
							appointment.AllowEdit = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the user can resize day columns when in day or work week view.
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Determines whether the user can resize day columns when in day or work week view.")]
		public bool AllowDayResize
		{
			set{ allowDayResize = value; }
			get{ return allowDayResize; }
		}
		#endregion

		/// <summary>
		/// Sets up the date related UI
		/// </summary>
		/// <param name="graphics">Graphics to use.  If null one is created</param>
		private void SetDateUI(Graphics graphics)
		{
			//keep track if created
			bool wasCreated = false;
			// A Graphics created here is disposed before every return, including the early exits
			// after synchronization. A Graphics passed in by the caller is left open.
			if(graphics == null)
			{
				graphics = CreateGraphics();
				wasCreated = true;
			}
			
			weekRangeLabels = null;
			int minuteva = (int)interval;
			int hourva = minuteva * 24;	// number of intervals in a day
			// Worked example: with minuteva 4, DayStartHour 8 and DayEndHour 18, hourva is 96 and
			// intervalConst is 40 slots.
			int intervalConst = minuteva * (this.DayEndHour - this.DayStartHour);

			SetAppointmentWidthValues();
			this.InitMaskBounds();

			bool areDatesAdded = false;
			columnGap = 5;
			if (this.VisualStyle == VisualStyle.Office2007)
				columnGap = 0;

			// An empty date list is seeded with layoutDate's date through Dates.
			if (this.dates.Count == 0)
			{
				this.Dates.Add(this.layoutDate.Date);
				areDatesAdded = true;
			}
			
			// Dates before MinDate's date or after MaxDate are dropped. The i-- after RemoveAt keeps the
			// loop from skipping the element that slides into the freed index.
			for(int i=0;i<this.dates.Count;i++)
			{
				DateTime day = this.dates[i];
				if (day.Date < this.minDate.Date || day.Date > this.maxDate)
				{
					this.dates.RemoveAt(i);
					areDatesAdded = true;
					i--;
				}
			}

			// The list is seeded again if pruning emptied it, so dates[0] below has an element.
			if (this.dates.Count == 0)
			{
				this.Dates.Add(this.layoutDate.Date);
				areDatesAdded = true;
			}

			// layoutDate must be one of the shown dates; otherwise it moves to the first one.
			if (!dates.Contains(layoutDate))
			{
				this.layoutDate = dates[0];
			}

			// With singleDateSetsDate set and a single date, the Date setter takes over and areDatesAdded is cleared, so
			// this method does not raise DatesChanged.
			if(singleDateSetsDate && dates.Count==1)
			{
				this.Date = dates[0];
				areDatesAdded = false;
			}

			if (areDatesAdded)
			{
				// raisingDatesChanged is true only while OnDatesChanged runs. hourLayoutChanged makes the loops below request hour
				// ranges again for every day.
				raisingDatesChanged = true;
				hourLayoutChanged = true;
				OnDatesChanged(System.EventArgs.Empty);
				raisingDatesChanged = false;
				SetHourRanges();
			}

			ArrayList oldList = null;

			// When hourLayoutChanged is false the old ScheduleDay objects are kept so their hour ranges can be
			// copied onto the rebuilt days instead of being queried again.
			if (!hourLayoutChanged)
			{
				oldList = new ArrayList();
				foreach (ScheduleDay d in shownDays)
					oldList.Add(d);
			}

			//set up our visual DayViews
			shownDays = new Janus.Windows.Schedule.ScheduleDayCollection();
			// In owner view a ScheduleDay is made for each date and owner pair, grouped by date: 2
			// dates and 3 owners give 6 columns in shownDays.
			if (this.IsOwnerView())
			{
				foreach (DateTime day in this.dates)
				{
					foreach (ScheduleAppointmentOwner ownerAdded in visibleOwners)
					{
						ScheduleDay appView = new ScheduleDay(day,ownerAdded);
						if (hourLayoutChanged)
						{
							// Fresh ranges for the span from day to day+1 are passed through
							// OnQueryHourRange. Handlers may replace e.HourRanges before they are
							// applied.
							DateRange dayRange = new DateRange(day, day.AddDays(1));
							ScheduleHourRangeCollection hourRanges = GetWorkingHours(dayRange, ownerAdded);
							QueryHourRangeEventArgs e = new QueryHourRangeEventArgs(hourRanges, day, ownerAdded);
							OnQueryHourRange(e);
							appView.SetHourRanges(e.HourRanges);
						}
						else
						{
							ScheduleHourRangeCollection hourRangeCollection = FindDisplayAndWorkingHours(oldList, day, ownerAdded);
							appView.SetHourRanges(hourRangeCollection);
						}
						shownDays.Add(appView);
					}
				}
			}
			else
			{
				foreach (DateTime day in this.dates)
				{
					ScheduleDay appView = new ScheduleDay(day);
					if (hourLayoutChanged)
					{
						DateRange dayRange = new DateRange(day, day.AddDays(1));
						ScheduleHourRangeCollection hourRanges = GetWorkingHours(dayRange, null);
						QueryHourRangeEventArgs e = new QueryHourRangeEventArgs(hourRanges, day, null);
						OnQueryHourRange(e);
						appView.SetHourRanges(e.HourRanges);
					}
					else
					{
						ScheduleHourRangeCollection hourRangeCollection = FindDisplayAndWorkingHours(oldList, day, null);
						appView.SetHourRanges(hourRangeCollection);
					}
					shownDays.Add(appView);
				}
			}

			oldList = null;
			// Clearing hourLayoutChanged makes the next layout reuse the existing hour ranges.
			hourLayoutChanged = false;

			//set the primary offset
			if(topSlot != null)
			{
				// topSlot's slot index carries the vertical position across rebuilds. If it falls
				// before DayStartHour it is moved there: slotMinutes 30 and hour 8 give topSlotIndex 16.
				topSlotIndex = topSlot.GetViewMinute();
				TimeSpan maskTimeSpan = new System.TimeSpan(0, slotMinutes * topSlotIndex, 0);
				if(maskTimeSpan.Hours < this.DayStartHour)
					topSlotIndex = this.DayStartHour * 60 / slotMinutes;
			}
			else if(topSlotIndex<0) 
				topSlotIndex = (int)requestedFirstVisibleTime.TotalMinutes / slotMinutes;

			// used for rowHourCalculation
			int rowcount = shownDays.Count;

			// Everything from here to dayColumnsLeft works out the width of the time ruler.
			SizeF addsize;
			TextDrawingHelper format = new TextDrawingHelper(!UseCompatibleTextRendering);
			int maxWidthLeft = 0;
			int maxWidth = 0;
			string s = CultureInfo.CurrentCulture.DateTimeFormat.AMDesignator;
			// A culture with an empty AM designator is measured as AM, so the left part of the
			// ruler never has zero width.
			if (s==string.Empty)
				s="AM";
			float textWidth;

			addsize = format.MeasureString(graphics, s, this.DayFont, 0);
			maxWidthLeft = (int)addsize.Width;

			if (this.UseCompatibleTextRendering)
				maxWidthLeft += 2;

			if (this.interval == Interval.SixtyMinutes)
			{
				addsize = format.MeasureString(graphics, "22 AM", this.timeRulerHourFont, 0);
				textWidth = addsize.Width;
				// The ruler width is the sample hour text plus the designator width.
				maxWidth = (int)textWidth + maxWidthLeft;
			}
			else
			{
				textWidth = format.MeasureString(graphics, "22 AM", this.timeRulerHourFont, 0).Width;
				maxWidth = (int)textWidth + maxWidthLeft;
			}

			format.DisposeFormat();

			// Buttons Start Where The TimeRuler Ends
			this.dayColumnsLeft = maxWidth + 5 + columnGap + ClientRectangle.Left;

			this.headerCells.Clear();

			// Column Width Of Day Views
			int columnWidth = 0;
			// When rg is between 1 and rowcount-1, only rg columns share the width and the rest
			// scroll sideways. Width 800, dayColumnsLeft 60, columnGap 5 and rg 3 give (800-60-10)/3 = 243 pixels.
			if (rg < rowcount && rg > 0)
				columnWidth = (this.GetAvailableWidth() - dayColumnsLeft - (rg - 1) * columnGap)/rg;
			else
				columnWidth =(this.GetAvailableWidth() - dayColumnsLeft - (rowcount - 1) * columnGap)/rowcount;

			// The header is created on the first layout and only re-sized later. Its shown width
			// is moved left by firstVisibleColumn column widths to follow horizontal scrolling.
			if (allDayArea==null)
			{
				this.allDayArea = new AllDayAreaControl(this, dates, slotHeight, dayColumnsLeft-columnGap-ClientRectangle.Left
					-firstVisibleColumn*(columnWidth+columnGap), this.workWeek, this.FirstDayOfWeek);
				this.allDayArea.SetLeftDayPanelWidth(dayColumnsLeft - columnGap - ClientRectangle.Left
					-firstVisibleColumn*(columnWidth+columnGap));
				this.allDayArea.showOwners = this.IsOwnerView();
				this.allDayArea.Font = this.DayFont;
				this.allDayArea.columnWidth = columnWidth+columnGap;
				this.allDayArea.BringToFront();
				this.allDayArea.Bounds= new Rectangle(ClientRectangle.Left,
					ClientRectangle.Top,GetHeaderControlWidth(),this.allDayAreaHeight);
			
				Controls.Add(this.allDayArea);
				this.allDayArea.columnCount=rowcount;

				// Synchronization Is Taking Place
				if (this.AttemptSynchronization(graphics))
				{
					this.SetScrollBounds(this.allDayArea,false);
					if (wasCreated)
						graphics.Dispose();
					return;
				}

				// With allDayAreaVisible the header height comes from the title. Otherwise it is headerRowHeight, plus one
				// more headerRowHeight in owner view when showOwnersHeader is set.
				if (allDayAreaVisible)
					this.allDayAreaHeight = CalculateAllDayAreaHeight()+2;
				else
				{
					this.allDayAreaHeight = this.headerRowHeight;

					if (this.IsOwnerView() && showOwnersHeader)
						allDayAreaHeight += this.headerRowHeight;
				}

				this.SetScrollBounds(this.allDayArea,false);
			}
			else
			{
				// The header stays hidden while its bounds, width and dates change, and is shown
				// again once the layout is done.
				this.allDayArea.Visible = false;
				this.allDayArea.SetLeftDayPanelWidth(dayColumnsLeft
					-columnGap-ClientRectangle.Left-firstVisibleColumn*(columnWidth+columnGap));
				this.allDayArea.showOwners = this.IsOwnerView();
				this.allDayArea.Bounds= new Rectangle(ClientRectangle.Left,ClientRectangle.Top,
					GetHeaderControlWidth(), this.allDayAreaHeight);
				this.allDayArea.columnWidth = columnWidth+columnGap;
				this.allDayArea.columnCount=rowcount;

				// Synchronization Is Taking Place
				if (this.AttemptSynchronization(graphics))
				{
					if (wasCreated)
						graphics.Dispose();
					return;
				}

				this.allDayAreaHeight = CalculateAllDayAreaHeight()+2;
				this.allDayArea.rowHeight = slotHeight;
				this.allDayArea.SetDays(this.dates);
				this.allDayArea.layoutRequired = true;
			}

			// Must Have The Same Height In Order To Draw Line Properly
			if (allDayAreaVisible)
			{
				this.allDayAreaHeight = CalculateAllDayAreaHeight()+2;
				this.allDayArea.rowHeight = slotHeight;
			}
			else
			{
				this.allDayAreaHeight = this.headerRowHeight;

				if (this.IsOwnerView() && showOwnersHeader)
					allDayAreaHeight += this.headerRowHeight;
				this.allDayArea.rowHeight = headerRowHeight;
			}
			this.allDayArea.SetLeftDayPanelWidth(dayColumnsLeft - columnGap - ClientRectangle.Left - firstVisibleColumn*(columnWidth+columnGap));

			// Set Up Bounds For Hours To Not Require A Resize	
			double newResizeControlValue = (((double)this.ClientRectangle.Height - (double)this.allDayAreaHeight) / slotHeight );
			int intNewResizeControlValue = (this.ClientRectangle.Height - this.allDayAreaHeight) / slotHeight;
			newResizeControlValue = (newResizeControlValue - intNewResizeControlValue) * slotHeight;	// how many extra pixels exist
			this.spareHeight = (int)System.Math.Round(newResizeControlValue);
		
			// if there's uncovered space, and not resizing then spread entries over uncovered space
			if (this.spareHeight > 0)
			{
				// With allDayAreaVisible the leftover goes to the header. Otherwise it is divided over the slots,
				// which is 19/21 = 0 extra pixels in the example above.
				if (allDayAreaVisible)
					this.allDayAreaHeight += this.spareHeight;
				else
				{
					int actualResizeControlValue = 
						(this.ClientRectangle.Height - this.allDayAreaHeight) / slotHeight;
					if (actualResizeControlValue>0)
						this.slotHeight += this.spareHeight/actualResizeControlValue;
				}
			}
		
			// Make Sure Time Ruler Doesn't Exceed Bounds
			int minuteDifference = (this.ClientRectangle.Height - this.allDayAreaHeight) / slotHeight;
			// If more slots fit than the working day holds, slotHeight grows so that exactly intervalConst
			// slots fill the area: 460 pixels and 40 slots give slotHeight 11. With allDayAreaVisible the header takes
			// the remainder.
			if (minuteDifference > intervalConst)
			{
				slotHeight = (this.ClientRectangle.Height - this.allDayAreaHeight) / intervalConst;
				if (allDayAreaVisible)
					this.allDayAreaHeight += this.ClientRectangle.Height - this.allDayAreaHeight - intervalConst * slotHeight;
				minuteDifference = intervalConst;
			}

			// The first slot is pulled back so the view ends no later than the day's last slot or
			// DayEndHour. It is then raised to DayStartHour if that went too far, and floored at
			// zero. Example: hourva 48, 20 visible slots and topSlotIndex 40 give topSlotIndex 28.
			int bottomDifference = topSlotIndex + minuteDifference;
	
			// not too few minutes on screen
			if (bottomDifference>hourva)
				topSlotIndex -= bottomDifference - hourva;

			// cant move beyond our given ending point
			if(topSlotIndex + minuteDifference > this.DayEndHour * minuteva)
			{
				topSlotIndex -= topSlotIndex + minuteDifference - this.DayEndHour * minuteva;
				if(topSlotIndex < this.DayStartHour * minuteva)
					topSlotIndex = this.DayStartHour * minuteva;
			}

			if(topSlotIndex<0)
				topSlotIndex=0;
			
			// firstVisibleSlotTime is the time of day of the first shown slot, and topSlot is moved to the same index if
			// it differs.
			this.firstVisibleSlotTime = new System.TimeSpan(0,topSlotIndex * slotMinutes, 0);
			if (topSlot != null && topSlot.GetViewMinute() != topSlotIndex)
				topSlot.SetViewMinute(topSlotIndex);
	
			// With allDayAreaVisible, when the rest of the day fits with room to spare, the header takes the
			// spare pixels so the last slot ends at the bottom.
			if(allDayAreaVisible)
			{
				if( this.ClientRectangle.Height - (hourva-topSlotIndex) * slotHeight - this.allDayAreaHeight>0)
					this.allDayAreaHeight = this.ClientRectangle.Height - (hourva - topSlotIndex) * slotHeight;
			}

			// A fixed header makes the scroll minimum equal its height.
			if (!this.HasFixedHeader())
				this.BarWidth = 0;
			else
				this.BarWidth = this.allDayAreaHeight;

			layoutPending = false;

			// Page scroll drawing is turned off only when every working slot fits on screen.
			if ((this.ClientRectangle.Height - this.allDayAreaHeight)/slotHeight >= intervalConst)
				this.SetVerticalScrollBarVisible(false);
			else
				this.SetVerticalScrollBarVisible(true);
		
			//NOTE: The following block determines how many day views to draw and column width.
			// If there are too many the day view columns must scroll.
			
			if (rg < rowcount && rg > 0)
				columnWidth = (this.GetAvailableWidth() - dayColumnsLeft - (rg - 1) * columnGap)/rg;
			else
				columnWidth = (this.GetAvailableWidth() - dayColumnsLeft - (rowcount - 1) * columnGap)/rowcount;
				
			int buttonTop = this.allDayAreaHeight + ClientRectangle.Top;
			// cellArea spans the day column area below the header, from one gap left of dayColumnsLeft to the
			// available width.
			this.cellArea = new System.Drawing.Rectangle(dayColumnsLeft-columnGap, this.allDayAreaHeight,
				this.GetAvailableWidth()-(dayColumnsLeft-columnGap),
				(int)(this.ClientRectangle.Height) - this.allDayAreaHeight);
		
			// make sure that the buttons left aligned with TimeRuler
			int left = dayColumnsLeft-firstVisibleColumn*(columnGap+columnWidth);
			int extraPix = 0;

			foreach (ScheduleDay appView in shownDays)
			{
				appView.Slots.Clear();
				// If the space left after this column is positive but fewer pixels than there are
				// columns, the remainder widens the column to the edge. For example, 3 spare
				// pixels with 5 columns add 3.
				if (GetAvailableWidth()-left-columnWidth< rowcount 
					&& GetAvailableWidth()-left-columnWidth>0)
				{
					if (rowcount > columnWidth && appView.Index < shownDays.Count - 1)
						extraPix = 0;
					else
						extraPix = GetAvailableWidth() - left - columnWidth;
				}
				else 
					extraPix = 0;

				appView.Bounds = new System.Drawing.Rectangle(left, this.allDayAreaHeight + ClientRectangle.Top
					, columnWidth + extraPix, this.ClientRectangle.Height - this.allDayAreaHeight);
				buttonTop = this.allDayAreaHeight + ClientRectangle.Top;
				// Slots before topSlotIndex are built upward from the header line, above the visible area.
				// They run backward from one slot before firstVisibleSlotTime, each keeping its own index and start
				// time.
				System.DateTime hourLabel = appView.Date.Add(firstVisibleSlotTime.Subtract(new System.TimeSpan(0,slotMinutes,0)));
				
				for (int i=topSlotIndex-1;i>=0;i--)
				{
					buttonTop -= slotHeight;
					System.Drawing.Rectangle r = new System.Drawing.Rectangle(left, buttonTop,
						columnWidth+extraPix, slotHeight);
					AppointmentView slot = new AppointmentView(i,r);
					slot.SetIntervalStartTime(hourLabel);
					slot.SetDayOfTheWeek(appView.Date.DayOfWeek);
					// Working time is judged per slot from the day, the slot start and the slot
					// length.
					slot.SetIsWorkingTime(  this.IsWorkingTime(appView.Date, hourLabel,
						new System.TimeSpan(0,slotMinutes,0), appView.HourRanges));
					slot.SetViewMinute(i);
					appView.Slots.AddSubView(slot);
					slot.SetDay(appView);
					hourLabel = hourLabel.Subtract(new System.TimeSpan(0,slotMinutes,0));
				}

				// MinuteRectsApplied is called after the earlier slots are added and before the
				// visible ones; keep that order.
				appView.Slots.MinuteRectsApplied();
				buttonTop = this.allDayAreaHeight + ClientRectangle.Top;
				hourLabel = appView.Date.Add(firstVisibleSlotTime);

				// Slots from topSlotIndex to the end of the day are built downward from allDayAreaHeight, one row of
				// height slotHeight each, with the start time moving forward slotMinutes minutes per slot.
				for(int i=topSlotIndex;i<hourva;i++)
				{
					System.Drawing.Rectangle r = new System.Drawing.Rectangle(
						left, buttonTop, columnWidth + extraPix, slotHeight);
				
					AppointmentView slot = new AppointmentView(i,r);
					slot.SetIntervalStartTime(hourLabel);
					buttonTop+=slotHeight;
					slot.SetDayOfTheWeek(appView.Date.DayOfWeek);
					slot.SetIsWorkingTime(this.IsWorkingTime(appView.Date,hourLabel,
						new System.TimeSpan(0,slotMinutes,0), appView.HourRanges));
					appView.Slots.AddSubView(slot);
					slot.SetDay(appView);
					hourLabel = hourLabel.AddMinutes(slotMinutes);
				}

				// The next column begins after this width, the gap, and any extra pixels given to
				// this column.
				left += (columnWidth + columnGap + extraPix);
			}
			
			//NOTE: This must be called in the second run for appointmentViews to map correctly to their corresponding
			// AppointmentView object in  the day views.
			if (this.topSlot == null)
				this.topSlot = shownDays.GetDay(0).Slots.GetRelative(topSlotIndex);
			else
				this.topSlot = shownDays.GetDay(0).Slots.GetRelative(this.topSlot.GetViewMinute());
		
			//need to reset our up and down scroll
			int offset = topSlotIndex - GetPageScrollMinimumAmt();

			this.VertScrollBar.Value = offset;
			this.SetVerticalScrollValues(0, intervalConst - 1, minuteDifference, offset);
			this.allDayArea.Size= new Size(GetHeaderControlWidth(), this.allDayAreaHeight);
			this.allDayArea.Visible=true;
		
			// Appointments are placed only after the slots and scroll values exist.
			this.SetAppPositions();

			// Making Sure Not To Query A Time After A Max
			topSlotIndex = this.topSlot.GetViewMinute();

			// If the day's last slot ends above the bottom, the bar moves on by the whole slots of
			// empty space. Example: 45 spare pixels with slotHeight 20 add 2.
			if (topSlotIndex + VertScrollBar.Maximum >= hourva)
			{
				int scrollMaxAmount = this.GetAvailableHeight() - shownDays.GetDay(0).Slots.GetRelative(hourva-1).rect.Bottom;
				int amount = scrollMaxAmount/this.slotHeight;
				if (amount>0)
				{
					ScheduleScrollBar displayScrollBar = this.VertScrollBar;
					displayScrollBar.Value = displayScrollBar.Value + amount;
				}
			}
		
			if (wasCreated) // Dispose Of The Graphics Object
				graphics.Dispose();

			try 
			{
				// Columns of 1 pixel or less scroll one column per page. Otherwise a page is as
				// many columns as fit, and the scroll arrows are drawn only when not all columns
				// fit. Requiring columnWidth above 1 keeps columnWidth-1 from being zero, and any
				// exception just shows the arrows.
				if (columnWidth <=1)
				{
					this.SetHorizontalScrollValues(0, rowcount-1,1, firstVisibleColumn);
					if (rowcount>1)
						this.SetHorizontalScrollBarVisible(true);
					else 
						this.SetHorizontalScrollBarVisible(false);
				}
				else
				{
					this.SetHorizontalScrollValues(0, rowcount-1,(GetAvailableWidth() - dayColumnsLeft)/ (columnWidth) , firstVisibleColumn);
					if ((GetAvailableWidth() - dayColumnsLeft) / (columnWidth-1) >= rowcount)
						this.SetHorizontalScrollBarVisible(false);
					else 
						this.SetHorizontalScrollBarVisible(true);
				}
			}
			catch
			{
				this.SetHorizontalScrollBarVisible(true);
			}
		}

		/// <summary>
		/// Builds the find buttons again so they take new captions; buttons that are not shown stay
		/// absent.
		/// </summary>
		private void UpdateFindAppointmentButtons()
		{
			bool shown = this.findPreviousButton != null || this.findNextButton != null;
			this.DestroyAuxButtons();
			if (shown && this.IsHandleCreated)
			{
				using (Graphics graphics = this.CreateGraphics())
				{
					this.CreateAuxButtons(graphics);
				}
			}
		}

		/// <summary>
		/// Lays the date headers out again, so their texts follow a new date format.
		/// </summary>
		private void UpdateDateHeaders()
		{
			if (this.allDayArea != null)
			{
				this.allDayArea.SetDays(this.dates);
			}
			this.RedrawControls();
		}

		/// <summary>
		/// Removes the previous/next appointment buttons.
		/// </summary>
		private void DestroyAuxButtons()
		{
			// Nulling the fields lets the next CreateAuxButtons build fresh buttons.
			if (findPreviousButton != null)
			{
				findPreviousButton.Dispose();
				findPreviousButton = null;
			}
			if (findNextButton != null)
			{
				findNextButton.Dispose();
				findNextButton = null;
			}
		}

		/// <summary>
		/// Handles FindButtons when previous/next text is drawn bewteen the time ruler and 1st day view.
		/// </summary>
		/// <param name="graphics"></param>
		private void CreateAuxButtons(Graphics graphics)
		{
			// Button width is the font height plus 6, never under 24 pixels.
			int h=DayFont.Height + 6;
            if (h<24)
                h=24;
			
			// The buttons are created once and reused on later layouts.
			if (this.findPreviousButton==null)
				this.findPreviousButton = new FindButton(this, PreviousAppointmentText, FindButtonType.FindPrevious);
			if (this.findNextButton==null)
				this.findNextButton = new FindButton(this, NextAppointmentText, FindButtonType.FindNext);

			TextDrawingHelper format = new TextDrawingHelper(false);
			format.SetAlignment(StringAlignment.Center);

			
			// The measured text width becomes the button's height (space), so the longer label
			// decides the length of both buttons.
			int textHeightPrev = (int)format.MeasureString(graphics, PreviousAppointmentText, DayFont, 0).Width+1;
			int textHeightNext = (int)format.MeasureString(graphics, NextAppointmentText, DayFont, 0).Width+1;
			format.DisposeFormat();
			int maxTextHeight =textHeightPrev;

			if (textHeightNext>textHeightPrev)
				maxTextHeight = textHeightNext;
			
			int space=maxTextHeight+64;

			// The buttons are centred on the control's height. If that puts them above the header,
			// 32-pixel buttons are centred below the header instead: Height 300, allDayAreaHeight 200 and text
			// 180 give a start of 234. If even that does not fit, both buttons are removed.
			int startPoint = (this.Height - space)/2;
			bool veryShort = false;

			if (startPoint <this.allDayAreaHeight)
			{
				veryShort = true;
				space = 32;
				int hSpace = this.Height-this.allDayAreaHeight;
				startPoint = this.allDayAreaHeight+(hSpace-space)/2;

				if (startPoint < this.allDayAreaHeight)	// Too little space to draw buttons
				{
					this.DestroyAuxButtons();
					return;
				}
			}

			// The previous button sits at the left edge of the columns and the next button is
			// flush with the right edge. If the two overlap, both are removed.
			Rectangle leftR = new Rectangle(dayColumnsLeft-columnGap , startPoint , h,space);
			Rectangle rightR = new Rectangle(ClientRectangle.Right-h,startPoint,h,space);

			// Window Too Small To Draw Time Ruler
			if (rightR.X<leftR.Right)
			{
				this.DestroyAuxButtons();
				return;
			}

			this.findPreviousButton.Bounds= leftR;
			this.findNextButton.Bounds= rightR;

			this.findPreviousButton.compressedWidth = veryShort;

			this.findNextButton.compressedWidth = veryShort;

			// Each button is enabled only when an earlier or later appointment exists.
			this.findPreviousButton.Enabled = PreviousAppointmentsExist(false);
			this.findNextButton.Enabled = NextAppointmentsExist(false);

			this.findPreviousButton.SetState(graphics, false);
			this.findNextButton.SetState(graphics, false);

			Controls.Add(this.findPreviousButton);
			Controls.Add(this.findNextButton);
			this.findPreviousButton.BringToFront();
			this.findNextButton.BringToFront();
		}

		/// <summary>
		/// Synchronizes internal collection to the data source.
		/// </summary>
		/// <param name="positionChange">The position where the object was added.</param>
		private void UpdateDataBinding(int positionChange)
		{
			ScheduleAppointment appointment = null;
			// Nothing is built unless nw is set. Null or DBNull values leave the start and end at
			// DateTime.MinValue and the texts empty.
			if (startTimeDescriptor!=null)
			{
				object startTime;
				object endTime = null;
				DateTime startTimeTime = DateTime.MinValue;
				DateTime endTimeTime = DateTime.MinValue;
				string description= string.Empty;
				string text = string.Empty;
				object owner;
				
				object row = currencyManager.List[positionChange];

				startTime = startTimeDescriptor.GetValue(row);
				if (startTime!=null && startTime!=System.DBNull.Value)
					startTimeTime = (DateTime)startTime;

				if (this.endTimeDescriptor!=null)
				{
					endTime = endTimeDescriptor.GetValue(row);
					if (endTime!=null && endTime!=System.DBNull.Value)
						endTimeTime = (DateTime)endTime;
				}

				if (textDescriptor!=null)
				{
					object buffer =textDescriptor.GetValue(row);

					if (buffer!=null && buffer!=DBNull.Value)
						text = buffer.ToString();
				}

				if (descriptionDescriptor!=null)
				{
					object buffer = descriptionDescriptor.GetValue(row);

					if (buffer!=null && buffer!=DBNull.Value)
						description = buffer.ToString();

				}

				if (ownerDescriptor!=null)
					owner =ownerDescriptor.GetValue(row);
				else 
					owner = null;
				// With no end time the appointment gets zero length at its start time.
				if (endTimeTime!=DateTime.MinValue)
                    appointment = CreateAppointment(startTimeTime, endTimeTime, text);
				else 
                    appointment = CreateAppointment(startTimeTime, startTimeTime, text);

				// A DBNull owner is not copied; a null or real value is.
				if (owner != DBNull.Value)
					appointment.Owner = owner;
				appointment.Description=description;
				// updateDataSource is false only while the recurrence string is applied. A string
				// the setter rejects leaves RecurrencePattern null.
				appointment.updateDataSource = false;
				if (this.recurrenceInfoDescriptor!=null)
				{
					object ob =  this.recurrenceInfoDescriptor.GetValue(row);
					if (ob != null && ob.GetType() == typeof(string))
					{
						string recurrenceInfoStr = (string)ob;
						if(recurrenceInfoStr.Length != 0)
						{
							try
							{
								appointment.RecurrencePatternInfo = recurrenceInfoStr;
							}
							catch
							{
								appointment.RecurrencePattern = null;
							}
						}
					}
				}
                appointment.updateDataSource = true;

				// Only non-empty string values are applied as settings, and errors from the
				// SettingsInfo setter are swallowed.
				if (this.appointmentSettingsDescriptor != null)
				{
					object ob = this.appointmentSettingsDescriptor.GetValue(row);
					if (ob != null && ob.GetType() == typeof(string))
					{
						string settingsInfoStr = (string)ob;
						if(settingsInfoStr.Length != 0)
						{
							try
							{
								appointment.SettingsInfo = (string)ob;
							}
							catch{}
						}
					}
				}
			}

			// just in case no exceptions have been added we need to add an appointment to the collection
			// explicitly
			if (appointment!=null)
			{
				// dbItem and schedule are set only while the appointment is added, with addAction marking
				// the add as a data source notification. Example: with 5 items in rowAppointments, position 2
				// inserts at 2 and position 4 appends.
				appointment.dbItem = currencyManager.List[positionChange];
				appointment.schedule = this;
				addAction = AddAction.DataSourceNotification;
				if (positionChange < rowAppointments.Count - 1)
				{
					appointmentsChanged = true;
					appointments.Insert(positionChange, appointment);
				}
				else
				{
					appointmentsChanged = true;
					appointments.Add(appointment);
				}
				appointment.dbItem=null;
				appointment.schedule = null;
			}
		}

        /// <summary>
        /// Resets the reminders on all appointments.
        /// </summary>
        private void ResetDataReminders()
        {
            // Reminders are reset only when the bound list has rows.
            if(currencyManager!=null && currencyManager.Count>0)
                ResetReminders();
        }

		/// <summary>
		/// Used to remove an appointment from the internal collection or the data source
		/// </summary>
		/// <param name="appointment">The appointment to remove.</param>
		private void RemoveAppointmentFromDataSource(ScheduleAppointment appointment)
		{
			// Skipped when ownDragRunning is set or nothing is bound. removeOnItemDeleted is false during the removal and true
			// afterwards, even if the removal throws, because errors are swallowed.
			if (!ownDragRunning && currencyManager!=null)
			{
				removeOnItemDeleted = false;

				try
				{
					object row;
					// The row is looked up only to wrap the removal in BeginEdit/EndEdit; the
					// removal itself is done by dataRowIndex.
					if (appointment.dbItem!=null)
					{
						row = appointment.dbItem;
					}
					else
					{
						row = currencyManager.List[appointment.dataRowIndex];
					}
					
					if (row is System.ComponentModel.IEditableObject)
						((IEditableObject)row).BeginEdit();
					currencyManager.RemoveAt(appointment.dataRowIndex);
					if (row is System.ComponentModel.IEditableObject)
						((IEditableObject)row).EndEdit();
				}
				catch
				{
					removeOnItemDeleted = true;
				}
				appointment.dataRowIndex = -1;
				removeOnItemDeleted = true;
			}
		}

		/// <summary>
		/// Adds an appointment to the data source.
		/// </summary>
		/// <param name="appointment">The appointment to add.</param>
		internal void AddAppointmentToDataSource(ScheduleAppointment appointment)
		{
			// The write goes ahead when ownDragRunning is clear, when the appointment is a recurrence
			// exception, or when gx is missing or does not hold it. In every case it needs a data
			// list and an appointment without a DataRow.
			if (!ownDragRunning || appointment.recurrenceState == RecurrenceState.Exception || gx == null || !gx.Contains(appointment))
			{
				if (GetDataList() != null && appointment.DataRow == null)
				{
					addOnItemAdded = false;
					object row = null;
					bool isNewObject = false;
					// Unless skipGetNewObject is set, GetNewObject handlers may supply the row. Such a row is
					// added to the list by hand at the end.
					if (!skipGetNewObject)
					{
						GetNewObjectEventArgs e = new GetNewObjectEventArgs();
						OnGetNewObject(e);
						row = e.NewObject;
					}

					if (row == null)
					{
						// If AddNew throws, the appointment is taken out of appointments and rowAppointments before the
						// exception is rethrown.
						try
						{
							currencyManager.AddNew();
							row = currencyManager.Current;
						}
						catch (Exception ex)
						{
							appointments.FastRemove(appointment);
							rowAppointments.FastRemove(appointment);
							throw ex;
						}
					}
					else
						isNewObject = true;

					if (startTimeDescriptor != null)
					{
						appointment.dbItem = row;
						// An exception appointment with no row index takes the last index of the
						// list.
						if (appointment.dataRowIndex < 0 && appointment.recurrenceState == RecurrenceState.Exception)
							appointment.dataRowIndex = currencyManager.List.Count - 1;

						// Read-only accessors are skipped and a null owner is not written.
						startTimeDescriptor.SetValue(row, appointment.StartTime);
						if (endTimeDescriptor != null)
							endTimeDescriptor.SetValue(row, appointment.EndTime);
						if (textDescriptor != null && !textDescriptor.IsReadOnly)
							textDescriptor.SetValue(row, appointment.Text);
						if (descriptionDescriptor != null && !descriptionDescriptor.IsReadOnly)
							descriptionDescriptor.SetValue(row, appointment.Description);
						if (ownerDescriptor != null && !ownerDescriptor.IsReadOnly)
						{
							object owner = appointment.Owner;
							if (owner != null)
								ownerDescriptor.SetValue(row, owner);
						}
						if (recurrenceInfoDescriptor != null && !recurrenceInfoDescriptor.IsReadOnly)
							recurrenceInfoDescriptor.SetValue(row, appointment.RecurrencePatternInfo);
						if (appointmentSettingsDescriptor != null && !appointmentSettingsDescriptor.IsReadOnly)
							appointmentSettingsDescriptor.SetValue(row, appointment.SettingsInfo);

						// Custom values go to non-system fields with IncludeInCopy and are then
						// cleared from the appointment.
						if (appointment.HasCustomValues())
						{
							foreach (ScheduleField field in Fields)
							{
								if (!IsReservedField(field) && field.IncludeInCopy)
									SetValue(row, field.DataMember, appointment.GetValue(field));
							}
							appointment.ClearCustomValues();
						}
						appointment.SetBoundToDataSource(true);
						appointment.schedule = this;
					}

					// A handler-supplied row is added with binding suspended, between
					// BeginDataSourceUpdate and EndDataSourceUpdate. addOnItemAdded, lowered at the start, is
					// raised again only here.
					if (isNewObject)
					{
						IList list = currencyManager.List;
						BeginDataSourceUpdate();
						currencyManager.SuspendBinding();
						list.Add(row);
						currencyManager.ResumeBinding();
						EndDataSourceUpdate();
						addOnItemAdded = true;
					}
				}
			}
		}

		/// <summary>
		/// Writes the recurrence information of an appointment to the data source.
		/// </summary>
		/// <param name="appointment">The appointment to update.</param>
		internal void UpdateRecurrenceInfo(ScheduleAppointment appointment)
		{
			if (currencyManager != null)
			{
				// refreshOnItemChanged is false while writing. The row comes from dbItem, or else from the list at
				// dataRowIndex.
				refreshOnItemChanged = false;
				object row;
				if (appointment.dbItem != null)
					row = appointment.dbItem;
				else
					row = currencyManager.List[appointment.dataRowIndex];

				// BeginEdit, EndEdit and EndCurrentEdit run only when the appointment is not in
				// its own edit, so an edit in progress is not committed by this write.
				if (!appointment.IsInEdit() && row is IEditableObject)
					((IEditableObject)row).BeginEdit();
				if (recurrenceInfoDescriptor != null && !recurrenceInfoDescriptor.IsReadOnly)
					recurrenceInfoDescriptor.SetValue(row, appointment.RecurrencePatternInfo);
				if (!appointment.IsInEdit() && row is IEditableObject)
					((IEditableObject)row).EndEdit();

				// If the appointment fails the filter and is in appointments, it is removed and keeps
				// schedule set to this. Otherwise schedule is set to null.
				if (FilterConditionApplied != null)
				{
					if (appointment.Schedule == null)
						appointment.schedule = this;
					if (!FilterConditionApplied.Evaluate(appointment) && appointments.Contains(appointment))
					{
						appointment.removingByFilter = true;
						appointments.FastRemove(appointment);
						appointment.schedule = this;
						appointment.removingByFilter = false;
					}
					else
						appointment.schedule = null;
				}

				if (!appointment.IsInEdit())
					currencyManager.EndCurrentEdit();
			}
			refreshOnItemChanged = true;
		}

		/// <summary>
		/// Writes the settings information of an appointment to the data source.
		/// </summary>
		/// <param name="appointment">The appointment to update.</param>
		internal void UpdateSettingsInfo(ScheduleAppointment appointment)
		{
			// With neither dbItem nor a row index there is no row, so refreshOnItemChanged is restored and nothing
			// is written.
			if (currencyManager != null)
			{
				refreshOnItemChanged = false;
				object row;
				if (appointment.dbItem != null)
					row = appointment.dbItem;
				else if (appointment.dataRowIndex >= 0)
					row = currencyManager.List[appointment.dataRowIndex];
				else
				{
					refreshOnItemChanged = true;
					return;
				}

				if (!appointment.IsInEdit() && row is IEditableObject)
					((IEditableObject)row).BeginEdit();
				if (appointmentSettingsDescriptor != null && !appointmentSettingsDescriptor.IsReadOnly)
					appointmentSettingsDescriptor.SetValue(row, appointment.SettingsInfo);
				if (!appointment.IsInEdit() && row is IEditableObject)
					((IEditableObject)row).EndEdit();

				// A failed filter match removes the appointment from appointments; a match does not add it
				// back.
				if (FilterConditionApplied != null && !FilterConditionApplied.Evaluate(appointment) && appointments.Contains(appointment))
				{
					appointment.removingByFilter = true;
					appointments.FastRemove(appointment);
					appointment.schedule = this;
					appointment.removingByFilter = false;
				}

				if (!appointment.IsInEdit())
					currencyManager.EndCurrentEdit();
			}
			refreshOnItemChanged = true;
			// Settings of a recurrence exception also make the master's recurrence info be written
			// again.
			if (appointment.RecurrenceState == RecurrenceState.Exception && appointment.MasterAppointment != null)
				UpdateRecurrenceInfo(appointment.MasterAppointment);
		}

		/// <summary>
		/// Writes the times, text, description and owner of an appointment to the data source.
		/// </summary>
		/// <param name="appointment">The appointment to update.</param>
		private void UpdateAppointmentInDataSource(ScheduleAppointment appointment)
		{
			if (!ownDragRunning)
			{
				if (currencyManager != null)
				{
					// An occurrence is not written here; CreateException turns it into an
					// exception instead.
					if (appointment.RecurrenceState == RecurrenceState.Occurrence)
					{
						appointment.CreateException();
						return;
					}

					refreshOnItemChanged = false;
					object row;
					if (appointment.dbItem != null)
						row = appointment.dbItem;
					else
						row = currencyManager.List[appointment.dataRowIndex];

					if (!appointment.IsInEdit() && row is IEditableObject)
						((IEditableObject)row).BeginEdit();

					// writingTimes is true only while the start and end times are written.
					writingTimes = true;
					if (startTimeDescriptor != null)
						startTimeDescriptor.SetValue(row, appointment.StartTime);
					if (endTimeDescriptor != null)
						endTimeDescriptor.SetValue(row, appointment.EndTime);
					writingTimes = false;

					if (textDescriptor != null && !textDescriptor.IsReadOnly)
						textDescriptor.SetValue(row, appointment.Text);
					if (descriptionDescriptor != null && !descriptionDescriptor.IsReadOnly)
						descriptionDescriptor.SetValue(row, appointment.Description);
					if (ownerDescriptor != null && !ownerDescriptor.IsReadOnly)
					{
						object owner = appointment.Owner;
						if (owner != null)
							ownerDescriptor.SetValue(row, owner);
					}

					if (!appointment.IsInEdit() && row is IEditableObject)
						((IEditableObject)row).EndEdit();

					// After the write the filter decides membership: a non-matching appointment
					// leaves appointments and a matching one absent from appointments is added back.
					if (FilterConditionApplied != null)
					{
						bool matches = FilterConditionApplied.Evaluate(appointment);
						if (!matches)
						{
							if (appointments.Contains(appointment))
							{
								appointment.removingByFilter = true;
								appointments.FastRemove(appointment);
								appointment.schedule = this;
								appointment.removingByFilter = false;
							}
						}
						else if (!appointments.Contains(appointment))
							appointments.FastAppend(appointment);
					}

					if (!appointment.IsInEdit())
						currencyManager.EndCurrentEdit();
				}
				refreshOnItemChanged = true;
			}
		}

		/// <summary>
		/// Gets the appointment bound to the given row of the data source.
		/// </summary>
		/// <param name="rowIndex">The index of the row.</param>
		private ScheduleAppointment GetAppointmentByRowIndex(int rowIndex)
		{
			// Linear search of rowAppointments that returns the first appointment with this row index, or null
			// if none has it.
			foreach (ScheduleAppointment appointment in rowAppointments)
			{
				if (appointment.dataRowIndex == rowIndex)
					return appointment;
			}
			return null;
		}
	}
}
