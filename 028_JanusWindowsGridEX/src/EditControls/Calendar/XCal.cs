/*
 * Shows a grid of month pages (labels, rows by columns) in a drop-down form, keeps a single date
 * or a date range as the selection, and reports the close to an IDropDownOwner. Drop sizes the
 * control from a measured template, hosts it in a new DropDownForm and places it below the owner's
 * rectangle within the virtual screen; UnDrop tears the form down and calls OnDropListHide with
 * the cancel flag. Mouse handlers share press and hover flags with the painters: arrows scroll
 * through GoToDate with a timer repeating the step, a header click drops the secondary calendar
 * whose choice comes back through ReleaseMonth, and day clicks or drags go through SelectedDate or
 * SelectRange. Keys reach ProcessDialogKey directly or through ProcessKey. _drawDate (first month
 * shown), _currentDate with staticDate, and rangeSelection are the state every path reads.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls.Calendar;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	/// <summary>
	/// Drop-down calendar that shows one or more months and lets the user pick a date.
	/// </summary>
	internal partial class XCal : Control
	{
		#region Private Members
		/// <summary>
		/// Bounds used by GetDayLabelFromDate and GetDayFromDate: a date before its Start or after
		/// its End is treated as not shown.
		/// </summary>
		private XSelectionRange _selection;

		/// <summary>
		/// Supplies the brushes, pens and paint routines used by the painters and decides whether
		/// hover changes trigger a repaint.
		/// </summary>
		internal ControlStyle controlStyle;
		/// <summary>
		/// Repeats arrow scrolling while the mouse is held; OnMouseDown enables it over an arrow
		/// and OnMouseUp disables it.
		/// </summary>
		private Timer timer;
		/// <summary>
		/// Secondary month picker dropped over a clicked month header; while its isOwnerCombo is
		/// set, UnDrop does nothing.
		/// </summary>
		private XCalendar calendar;
		/// <summary>
		/// Month pages indexed [row, column]; SelectedDate uses its Length, rows times columns, as
		/// the number of months shown.
		/// </summary>
		private XDayLabel[,] labels;
		internal Font labelFont;
		internal Color labelColor;
		/// <summary>
		/// True only during a range drag that started on a day, from OnMouseDown to OnMouseUp.
		/// </summary>
		private bool mouseDown;
		protected bool isDropped;
		private bool ownerDrawFullDays;
		private int labelHeight;
		private int labelWidth;
		private int dayHeaderHeight;
		private int dayHeaderWidth;
		/// <summary>
		/// Hit areas of the two scroll arrows: index 0 scrolls back and index 1 scrolls forward.
		/// </summary>
		private Rectangle[] arrowRects;
	    /// <summary>
	    /// Kept at 1 or more by CalculateSize and SetLayout, so the paint and hit loops always
	    /// cover at least one page.
	    /// </summary>
	    private int columns;
		private int rows;
		/// <summary>
		/// One month page measured by CalculateWidthHeight; its Size is the cell size for
		/// CalculateSize, SetLayout and GetDayFromPoint.
		/// </summary>
		private XDayLabel template;
		/// <summary>
		/// Seven weekday names, the first being the first day of the week; filled by UpdateDayNames
		/// and drawn by DrawDays.
		/// </summary>
		private string[] days;
		private DaysOfWeekEnum daysOfWeekHeader;
		private DayOfWeekAbbreviationEnum daysOfWeekHeaderFormat;
		private Rectangle bottomRect;
		private XButton todayButton;
		private XButton cancelButton;
		/// <summary>
		/// Set when the mouse went down on the Today or Cancel button; the next move or release
		/// then deals only with that button.
		/// </summary>
		private bool isOverToday;
		private bool isOverCancel;
		private DateTime _drawDate;
		/// <summary>
		/// Signed month count applied by each arrow scroll and timer tick: minus scrollStep for the
		/// back arrow, plus scrollStep for the forward arrow.
		/// </summary>
		private int displacment;
		private int scrollStep;
		/// <summary>
		/// MonthDelta of the page whose header was clicked; ReleaseMonth subtracts it so that page,
		/// not the first one, shows the picked month.
		/// </summary>
		private int monthToRelese;
		private Font releaseMonthFont;
		private DateTime[] blackedDates;
		private DateTime[] nonBoldDates;
		private DateTime _currentDate;
		/// <summary>
		/// When true, no date is chosen: SelectedDate returns null even though _currentDate still
		/// holds a value.
		/// </summary>
		private bool staticDate;
		private Color todayFrameColor;
		private bool drawTodayFrame;
		private Color arrowColor;
		private Color arrowDisabledColor;
		private SelectionStyleEnum _selectionStyle;
		private XSelectionRange rangeSelection;
		/// <summary>
		/// Anchor day of a range drag, null otherwise; SelectRange uses it to decide which end to
		/// clamp.
		/// </summary>
		private object rangeStart;
		/// <summary>
		/// Largest number of days, counting both ends, that SelectRange lets a range span.
		/// </summary>
		private int _maxIntervalSelection;
		private IDropDownOwner dropOwner;
		private DropDownForm dropDownForm;
		internal bool isFullTrust;
		/// <summary>
		/// Held by HideDropDown during teardown so a nested UnDrop or HideDropDown returns at once.
		/// </summary>
		private bool isUnDropping;
		private string todayText;
		private string cancelText;
		private GridEXFormatStyle _selectedStyle;
		#endregion

		/// <summary>
		/// Creates the secondary calendar hidden and zero-sized, and a timer that ticks every 150
		/// ms for held arrow scrolling.
		/// </summary>
		private void InternalInitialize()
		{
			calendar=CreateXCalendar();
			calendar.owner=this;

			timer=new Timer();

			calendar.Visible=false;
			calendar.Location=new Point(7,34);
			calendar.TabIndex=0;
			calendar.Size=new Size(0,0);

			timer.Interval=150;
			timer.Tick+=new EventHandler(timer_Tick);
			BackColor=SystemColors.Window;
			Text="";
		}

		private XCalendar CreateXCalendar()
		{
			// The demand throws SecurityException when unmanaged code is not permitted; the plain
			// XCalendar is then used, and NativeXCalendar is only built after a successful demand.
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				permission.Demand();
				return CreateXCalendarInternal();
			}
			catch (SecurityException)
			{
				return new XCalendar();
			}
		}

		private XCalendar CreateXCalendarInternal()
		{
			return new NativeXCalendar();
		}
		protected void timer_Tick(object sender, EventArgs e)
		{
			// Each tick moves on from the current first month, so holding the back arrow with
			// scrollStep 1 goes back one month every 150 ms.
			GoToDate(_drawDate.AddMonths(displacment));
		}
		private void InitializeXCal()
		{
			// Resets the template, names and fonts; the bold font is only made here when none
			// exists, while the Font setter always rebuilds it.
			template=new XDayLabel();
			UpdateDayNames();
			_drawDate=DateTime.Now;
			labelFont=(Font) base.Font.Clone();
			labelColor= SystemColors.GrayText;
			if(releaseMonthFont==null)
			releaseMonthFont=new Font(base.Font,FontStyle.Bold);
		}
		/// <summary>
		/// Font used for the buttons text.
		/// </summary>
		public Font LabelFont
		{
			get{return labelFont;}
			set
			{
				// Label height depends on this font, so the layout is measured again and the
				// control resized.
				labelFont=value;
				CalculateWidthHeight();
				CalculateSize();
			}
		}

		/// <summary>
		/// Color used for LabelFont.
		/// </summary>
		public Color LabelColor
		{
			get{return labelColor;}
			set
			{
				labelColor=value;
				InvalidateAll();
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Order matters: a tracked Today or Cancel press is finished first, otherwise the drag
			// and arrow scrolling end and a release over a day commits.
			try
			{
				base.OnMouseUp (e);

				if(isOverToday)
				{
					TodayButtonPushed=false;
					// Today applies only if released over the button; otherwise the mouse is
					// captured again so a later click outside still reaches OnMouseDown.
					if(todayButton.rect.Contains(e.X,e.Y)) 
						SetToday();
					else
						Capture=true;
					isOverToday=false;
					return;
				}
				if(isOverCancel)
				{
					CancelButtonPushed=false;
					if(cancelButton.rect.Contains(e.X,e.Y))
						SetCancel();
					isOverCancel=false;
					return;
				}
				timer.Enabled=false;
				mouseDown=false;
				rangeStart=null;
				XDay clicked;
				// Releasing over any shown day closes the drop-down as not cancelled, which ends
				// both a single click and a range drag.
				if(ClientRectangle.Contains(e.X,e.Y))
				{
					clicked=GetDayFromPoint(e.X,e.Y);
					if(clicked!=null)
						UnDrop(false);
				}
			}
			catch
			{}
		}
		private void SetToday()
		{
			// Picks today's date without its time and closes as a commit.
			SelectedDate=DateTime.Now.Date;
			UnDrop(false);				
		}
		private void SetCancel()
		{
			// Marks the value as not chosen, so SelectedDate reads null, and closes without the
			// cancel flag.
			staticDate=true;
			UnDrop(false);				
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove (e);
				// While a button press is tracked, its pushed look follows whether the pointer is
				// still over it.
				if(isOverToday)
				{
					TodayButtonPushed=todayButton.rect.Contains(e.X,e.Y);
					return;
				}
				if(isOverCancel)
				{
					CancelButtonPushed=cancelButton.rect.Contains(e.X,e.Y);
					return ;
				}
				if(mouseDown)
				{
					XDay clicked=GetDayFromPoint(e.X,e.Y);
					if(clicked!=null)
						SelectRange(new XSelectionRange(rangeStart,clicked.Date));					
					return ;
				}
				// Hover highlighting only happens when no mouse button is held.
				if(e.Button==MouseButtons.None)
				{
					TodayButtonHot=todayButton.rect.Contains(e.X,e.Y);
					CancelButtonHot=cancelButton.rect.Contains(e.X,e.Y);
				}
			}
			catch
			{}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			// Clears hover and press tracking so a release after leaving the control triggers
			// neither button.
			TodayButtonHot=false;
			TodayButtonPushed=false;
			isOverToday=false;
			
			CancelButtonHot=false;
			CancelButtonPushed=false;
			isOverCancel=false;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			try
			{
				base.OnMouseDown (e);
				// A click outside the client area while dropped closes the drop-down as cancelled,
				// releasing capture first.
				if(isDropped) 
					if(!ClientRectangle.Contains(e.X,e.Y))
					{
						Capture=false;
						UnDrop(true);
						return;
					}				
				for(int i=0;i<2;i++)
				{
					if(arrowRects[i].Contains(e.X, e.Y))
					{
						if(i==0)
						  displacment=-scrollStep;
						else
						  displacment=scrollStep;
						// Scrolls once at once so a short click moves one step; the timer supplies
						// the repeats until the release.
						GoToDate(_drawDate.AddMonths(displacment));			
						timer.Enabled=true;
						return ;
					}
				}
				// Header hit area excludes 12 pixels at each end, the same area used by
				// GetLabelFromPoint.
				XDayLabel clicked=GetLabelFromPoint(e.X,e.Y);
				
				if(clicked!=null)
				{
					monthToRelese=clicked.MonthDelta;
					Rectangle r=clicked.Header.rect;
					// The picker is dropped in screen coordinates over the shrunk header, using
					// the page's month and this control's colors, font and selected style.
					r.Inflate(-12,-1);
					Point p=r.Location;
					p=PointToScreen(p);
					calendar.BackColor=controlStyle.WindowColor;
				    calendar.ForeColor=this.controlStyle.WindowTextColor;
					calendar.Font=this.Font;
					calendar.SetDisplayMonth(new DateTime(clicked.Year,clicked.Month,1));
					calendar.selectedStyle =this._selectedStyle;
					calendar.Drop(p, r.Size, (DateTime)calendar.SelectedDate);
				}
				else //First ,check if click is made over a day and if that day is valid
				{
					XDay d=GetDayFromPoint(e.X,e.Y);
					if(d!=null)
					{
						// Free selects nothing on press; Single sets the date at once; Range
						// anchors a one-day range and starts a drag.
						switch(this._selectionStyle)
						{
							case SelectionStyleEnum.Free:
								break;
							case SelectionStyleEnum.Single:
								SelectedDate=d.Date;
								break;
							case SelectionStyleEnum.Range:
								rangeStart=d.Date;
								this.SelectRange(new XSelectionRange(d.Date,d.Date));
								mouseDown=true;								
								break;
						}
					}					
					else //in the click was not made over a day, then it must be over a button so check
					{
						// Neither day nor header was hit, so a press on Today or Cancel is tracked
						// until the mouse is released.
						TodayButtonHot=false;
						CancelButtonHot=false;
						if(todayButton.rect.Contains(e.X,e.Y))
						{
							TodayButtonPushed=true;
							this.isOverToday=true;
						}
						else
						if(cancelButton.rect.Contains(e.X,e.Y))
						{
							CancelButtonPushed=true;
							this.isOverCancel=true;
						}
					}			
				}
				
			}
			catch
			{}
		}

		private XDay GetDayFromPoint(int x ,int y)
		{
			int objRow,objColumn;
			XDayLabel dayLabel;			
			try
			{
				// Integer division by the page size finds the page: with a 198×160 page, point
				// (450,170) falls in row 1, column 2; past the last row or column gives null and
				// any exception also gives null.
				objRow=(y/template.Size.Height);
				objColumn=(x/template.Size.Width);
				if(objRow>(rows-1)|| objColumn>(columns-1))
					return null;
				dayLabel=labels[objRow,objColumn]; 
				return dayLabel.GetDayFromPoint(x,y);
			} catch
			{
				return null;
			}
		}

		internal bool ownerDrawn
		{
			get{return ownerDrawFullDays;}
			set
			{
				// Repaints only when the value changes.
				if(value!=ownerDrawFullDays)
				{
					ownerDrawFullDays=value;
					Invalidate();
				}
			}
		}
		protected override void OnPaint(PaintEventArgs pe)
		{
			this.DoPaint(pe.Graphics) ;
			// The one-pixel window frame is drawn after the content so nothing covers it.
			GridEXUtility.DrawRectangle(pe.Graphics,SystemPens.WindowFrame,ClientRectangle);
		}
		private void DoPaint(Graphics gfx)
		{						
			OnRelease (false) ;
			// DoPaintFullDays always returns true, so when the flag is set and the Office XP style
			// is active it replaces the rest of this method.
			if(ownerDrawFullDays && JanusGraphics.IsOfficeXPStyle && DoPaintFullDays(gfx))
				return;

			Rectangle rect=ClientRectangle;
			gfx.FillRectangle(controlStyle.MenuBack, rect);
			if(rows>0 && columns>0)
			{
				// Each row has one header bar running from the left of its first page to the right
				// of its last, painted with the last page's hot and pushed state.
				for(int row=0;row<rows;row++)
				{
					XDayLabel tempLabel=labels[row,0];
					Rectangle labelRect;
					int left=tempLabel.Header.rect.Left;
					tempLabel =labels[row,columns-1];
					int top=tempLabel.Header.rect.Top+1,width=tempLabel.Header.rect.Right-left,height=tempLabel.Header.rect.Height;
					rect=new Rectangle(left,top,width,height);
					controlStyle.OnHeaderBarPaint(gfx,tempLabel.Header,tempLabel.Header.hot,tempLabel.Header.pushed);
					// Arrows exist only in the first row, as squares as tall as the bar at its
					// ends: a bar from x=1 to x=397, 20 high, has arrows at x=1 and x=377.
					if(row==0)
					{
						labelRect=new Rectangle(		rect.Left,rect.Top,rect.Height,rect.Height);
						controlStyle.OnScrollButtonPaint(gfx,labelRect,-1,tempLabel.Header.pushed,tempLabel.Header.hot,tempLabel.Header.borderState);
						labelRect=new Rectangle(rect.Right-rect.Height,rect.Top,rect.Height,rect.Height);
						controlStyle.OnScrollButtonPaint(gfx,labelRect,1,tempLabel.Header.pushed,tempLabel.Header.hot,tempLabel.Header.borderState);
					}
					for(int column=0;column<columns;column++)
					{
						tempLabel=labels[row,column];	
						// Page titles are drawn after the arrows, over the same bar.
						this.DrawDayBackground(gfx,tempLabel,tempLabel.Header.rect);
						this.DrawDays(gfx,tempLabel);
					}
				}
			}
			this.PaintBackButton(gfx);
			this.PaintCancelButton(gfx);	
		}
		private bool OwnerDrawBackButton(Graphics gfx)
		{
			// A disabled button draws nothing and still counts as drawn.
			if (todayButton.enabled)
			{
				Rectangle rect=todayButton.rect;				
				return JanusGraphics.DrawString(gfx,rect,this.Font,this.todayText,todayButton.hot,todayButton.pushed,TextAlignment.Center,TextAlignment.Center,false);				
			}
			else return true;
		}
		private bool OwnerDrawCancelButton(Graphics gfx)
		{
			if (cancelButton.enabled)
			{
				Rectangle rect=cancelButton.rect;
				return JanusGraphics.DrawString(gfx,rect,this.Font,this.cancelText,cancelButton.hot,cancelButton.pushed,TextAlignment.Center,TextAlignment.Center,false);
			}
			else return true;
		}
		/// <summary>
		/// Same layout as DoPaint, but the bar starts one pixel further left and has no top offset,
		/// titles come from JanusGraphics, and the arrows are painted after the titles so they sit
		/// on top.
		/// </summary>
		private bool DoPaintFullDays(Graphics gfx)
		{
			OnRelease (false) ;
			Rectangle rect=ClientRectangle;
			gfx.FillRectangle(controlStyle.MenuBack, rect);
			if(rows>0 && columns>0)
			{
				for(int row=0;row<rows;row++)
				{
					XDayLabel tempLabel=labels[row,0];
					Rectangle labelRect;
					int left=tempLabel.Header.rect.Left-1;
					tempLabel =labels[row,columns-1];
					int top=tempLabel.Header.rect.Top,width=tempLabel.Header.rect.Right-left,height=tempLabel.Header.rect.Height;
					rect=new Rectangle(left,top,width,height);
					for(int column=0;column<columns;column++)
					{
						tempLabel=labels[row,column];							
						this.DrawFullDayBackground(gfx,tempLabel,tempLabel.Header.rect);
						this.DrawDays(gfx,tempLabel);
					}
					if(row==0)
					{
						labelRect=new Rectangle(	rect.Left,rect.Top,rect.Height,rect.Height);
						controlStyle.OnScrollButtonPaint(gfx,labelRect,-1,tempLabel.Header.pushed,tempLabel.Header.hot,tempLabel.Header.borderState);
						labelRect=new Rectangle(rect.Right-rect.Height,rect.Top,rect.Height,rect.Height);
						controlStyle.OnScrollButtonPaint(gfx,labelRect,1,tempLabel.Header.pushed,tempLabel.Header.hot,tempLabel.Header.borderState);
					}
				}
			}
			this.OwnerDrawBackButton(gfx);
			this.OwnerDrawCancelButton(gfx);
			return true;
		}


		private void PaintBackButton(Graphics gfx)
		{
			// Text is inset 2 pixels and moves 1 pixel right and down while pushed when the style
			// asks for BoldPushedText.
			if (todayButton.enabled)
			{
				Rectangle rect=todayButton.rect;
				controlStyle.OnLabelBackPaint(gfx,todayButton.rect,todayButton.hot,todayButton.pushed);                
				rect.Inflate(-2,-2);
				StringFormat strFormat=new StringFormat();
				strFormat.Alignment=StringAlignment.Center;
				strFormat.LineAlignment=StringAlignment.Center;
				strFormat.FormatFlags|=StringFormatFlags.NoWrap;
				if(todayButton.pushed&&controlStyle.BoldPushedText)
					rect.Offset(1,1);
				gfx.DrawString(todayText,this.LabelFont,controlStyle.GetLabelTextBrush(),rect,strFormat);
				strFormat.Dispose();
			}
		}

		private void PaintCancelButton(Graphics gfx)
		{
			if (cancelButton.enabled)
			{
				// Same steps as the Today button, using the cancel text.
				Rectangle rect=cancelButton.rect;
				controlStyle.OnLabelBackPaint(gfx,cancelButton.rect,this.cancelButton.hot,this.cancelButton.pushed);
				rect.Inflate(-2,-2);
				StringFormat strFormat=new StringFormat();
				strFormat.Alignment=StringAlignment.Center;
				strFormat.LineAlignment=StringAlignment.Center;
				strFormat.FormatFlags|=StringFormatFlags.NoWrap;
				if(cancelButton.pushed&&controlStyle.BoldPushedText)
					rect.Offset(1,1);
				gfx.DrawString(cancelText,this.LabelFont,controlStyle.GetLabelTextBrush(),rect,strFormat);
				strFormat.Dispose();
			}
		}

		/// <summary>
		/// Returns the month label whose header contains the given point.
		/// </summary>
		private XDayLabel GetLabelFromPoint(int x,int y)
		{
			// Returns the first page whose header, shrunk 12 pixels each side and 1 top and
			// bottom, holds the point: header (1,1,200,20) tests against (13,2,176,18).
			for(int row=0;row<rows;row++)
			{
				for(int column=0;column<columns;column++)
				{
					Rectangle headerRect;
					XDayLabel dl=labels[row,column];
					headerRect=dl.Header.rect;
					headerRect.Inflate(-12,-1);
					if(headerRect.Contains(x,y))
						return dl;
				}
			}
			return null;
		}

		private void DrawDays(Graphics gfx,XDayLabel dayLabel)
		{
			Rectangle rect;
			XDay day;
			StringFormat strFormat=new StringFormat();
			strFormat.Alignment=StringAlignment.Far;
			strFormat.LineAlignment=StringAlignment.Center;
			strFormat.FormatFlags=StringFormatFlags.NoWrap;
			// Weekday names are right-aligned, each cell one pixel shorter so its underline lies
			// inside it.
			for(int i=0;i<7;i++)
			{
				day=dayLabel.GetWeekDayHeader(i);
				rect=day.Rectangle;
				rect.Height=rect.Height-1;
				gfx.DrawLine(controlStyle.GetLinePen(),rect.Left,rect.Bottom,rect.Right,rect.Bottom);
				gfx.DrawString(days[i],Font,controlStyle.GetTextBrush(),rect,strFormat);
			}
			for(int row=0;row<6;row++)
			{
				for(int column=0;column<7;column++)
				{
					day=dayLabel.GetDay(row,column);
					rect=day.Rectangle;
					Font dayFont;
					bool selected;
					// Free mode marks only the day equal to _currentDate; other modes use the
					// Selected flag that SelectRange sets.
					if(_selectionStyle==SelectionStyleEnum.Free)
						selected=day.Date==_currentDate;
					else
						selected=day.Selected;
					Brush backBrush,textBrush;
					// Only days of the page's own month get the selected fill; a style with no
					// back brush leaves the background as is, and a null fore brush falls back to
					// the normal text brush.
					if(selected && day.InMonth)
					{
						backBrush=SelectedStyle.GetBackBrush(rect);
						if(backBrush!=null)
							gfx.FillRectangle(backBrush,rect);
						textBrush=SelectedStyle.GetForeBrush();
					}
					else if(day.Dimmed)
						textBrush=controlStyle.GetGrayTextBrush();
					else
						textBrush=controlStyle.GetTextBrush();
					if(textBrush==null)
						textBrush=controlStyle.GetTextBrush();
					// Days outside the page's month are not drawn at all, even when selected or
					// dimmed.
					if(day.InMonth)
					{
						if(day.Bold)
							dayFont=releaseMonthFont;
						else
							dayFont=Font;
						gfx.DrawString(day.Text,dayFont,textBrush,rect,strFormat);
						// The today frame is outlined with a pen made and disposed for each
						// drawing.
						if(drawTodayFrame && day.Date==DateTime.Today)
						{
							Pen framePen=new Pen(todayFrameColor);
							gfx.DrawRectangle(framePen,rect);
							framePen.Dispose();
						}
					}
				}
			}
			strFormat.Dispose();
		}

		private void InvalidateAll()
		{
			Rectangle rect=ClientRectangle;
			Region region=new Region(rect);
			Invalidate(region);
			region.Dispose();
		}

		private void DrawDayBackground(Graphics gfx,XDayLabel dayLabel,Rectangle rect)
		{
			// Draws the page's title text centered over its header rectangle.
			DrawText(gfx,dayLabel.Text,Font,controlStyle.GetLabelTextBrush(),rect,StringAlignment.Center,StringAlignment.Center,false);
		}

		private bool DrawFullDayBackground(Graphics gfx,XDayLabel dayLabel,Rectangle rect)
		{
			return JanusGraphics.DrawString(gfx,rect,Font,dayLabel.Text,dayLabel.Header.hot,dayLabel.Header.pushed,TextAlignment.Center,TextAlignment.Center,false,SortOrder.Unsorted,null,-1);
		}

		public override Font Font
		{
			get{return base.Font;}
			set
			{
				// The bold day font and the label font both follow the new font, replacing a
				// LabelFont set earlier, and the layout is measured again.
				base.Font=value;
				releaseMonthFont=new Font(base.Font,FontStyle.Bold);
				labelFont=(Font)value.Clone();
				CalculateWidthHeight();
				CalculateSize();
			}
		}

		/// <summary>
		/// Measures the fonts and lays out the month template.
		/// </summary>
		protected internal void CalculateWidthHeight()
		{
			// Does nothing after disposal, and any failure while measuring leaves the old metrics
			// in place.
			if(IsDisposed)
				return;
			UpdateDayNames();
			try
			{
				template=new XDayLabel();
				Graphics gfx=CreateGraphics();
				gfx.PageUnit=GraphicsUnit.Pixel;
				SizeF size=gfx.MeasureString("",labelFont);
				// Header height is the label font height plus 6; cell width and day header height
				// come from the bold font plus 2 and 3, then the width is adjusted for the day
				// names.
				labelHeight=(int)size.Height+6;
				size=gfx.MeasureString("",releaseMonthFont);
				labelWidth=(int)size.Width+2;
				dayHeaderHeight=(int)size.Height+3;
				for(int i=0;i<7;i++)
				{
					size=gfx.MeasureString(days[i],base.Font);
					if((int)size.Width+4>labelWidth)
						labelWidth=(int)size.Width+4;
				}
				dayHeaderWidth=labelWidth;
				// A page spans two day header widths plus seven cells, so a cell width of 22 gives
				// 9×22 = 198 pixels.
				Rectangle rect=new Rectangle(1,1,dayHeaderWidth*2+labelWidth*7,labelHeight);
				template.SetRectangle(rect);
				template.SetDayMetrics(labelWidth,dayHeaderHeight,dayHeaderWidth,new Point(0,0));
				gfx.Dispose();
			}
			catch
			{}
		}

		private void UpdateDayNames()
		{
			string dayName;
			int day;
			// Starts at the culture's first day of the week for Default, else at the numeric value
			// of the chosen enum, used as a DayOfWeek.
			DateTimeFormatInfo format=GridEXUtility.GetCulture().DateTimeFormat;
			if(daysOfWeekHeader==DaysOfWeekEnum.Default)
				day=(int)format.FirstDayOfWeek;
			else
				day=(int)daysOfWeekHeader;
			for(int i=0;i<7;i++)
			{
				// Wraps past Saturday: starting at 1 fills the names for days 1 to 6 and then day
				// 0.
				if(day==7)
					day=0;
				dayName=format.GetAbbreviatedDayName((DayOfWeek)day);
				if(daysOfWeekHeaderFormat==DayOfWeekAbbreviationEnum.FirstLetter)
					dayName=dayName.Substring(0,1);
				days[i]=dayName;
				day++;
			}
		}

		/// <summary>
		/// First day shown in the week header.
		/// </summary>
		public DaysOfWeekEnum FirstDayOfWeek
		{
			get{return daysOfWeekHeader;}
			set
			{
				// Only the names are refreshed; no re-measure or repaint happens here.
				daysOfWeekHeader=value;
				UpdateDayNames();
			}
		}

		/// <summary>
		/// How the day names are abbreviated in the week header.
		/// </summary>
		public DayOfWeekAbbreviationEnum DayOfWeekAbbreviation
		{
			get{return daysOfWeekHeaderFormat;}
			set
			{
				daysOfWeekHeaderFormat=value;
				// Names first, since CalculateWidthHeight measures their widths before
				// CalculateSize fits pages to the result.
				UpdateDayNames();
				CalculateWidthHeight();
				CalculateSize();
			}
		}

		/// <summary>
		/// Fits the number of months to the client area.
		/// </summary>
		protected internal void CalculateSize()
		{
			int oldRows,oldColumns;
			// Fits whole pages into the client area, at least one each way, then snaps the control
			// to an exact multiple: 420×330 with 198×160 pages gives 2×2 and size 396×320.
			Rectangle rect=ClientRectangle;
			Size size=template.Size;
			oldRows=rows;
			oldColumns=columns;
			columns=rect.Width/size.Width;
			if(columns==0)
				columns=1;
			rows=rect.Height/size.Height;
			if(rows==0)
				rows=1;
			// A full repaint happens only when the page count changes.
			if(oldColumns!=columns || oldRows!=rows)
				InvalidateAll();
			base.Size=new Size(size.Width*columns,size.Height*rows);
		}

		private void SetLayout(int rowCount,int columnCount)
		{
			int oldRows,oldColumns;
			// Same as CalculateSize but with given counts, zero being raised to one.
			Size size=template.Size;
			oldRows=rows;
			oldColumns=columns;
			columns=columnCount;
			if(columns==0)
				columns=1;
			rows=rowCount;
			if(rows==0)
				rows=1;
			if(oldColumns!=columns || oldRows!=rows)
				InvalidateAll();
			base.Size=new Size(size.Width*columns,size.Height*rows);
		}

		private bool TodayButtonPushed
		{
			get{return todayButton.pushed;}
			set
			{
				// Only the button rectangle is repainted, and only on a real change.
				if(value!=todayButton.pushed)
				{
					todayButton.pushed=value;
					Invalidate(todayButton.rect);
				}
			}
		}

		private bool CancelButtonPushed
		{
			get{return cancelButton.pushed;}
			set
			{
				if(value!=cancelButton.pushed)
				{
					cancelButton.pushed=value;
					Invalidate(cancelButton.rect);
				}
			}
		}

		private bool TodayButtonHot
		{
			get{return todayButton.hot;}
			set
			{
				// Whether hover changes repaint is left to the style, given whether Office XP
				// owner drawing is in use.
				if(value!=todayButton.hot)
				{
					todayButton.hot=value;
					if(controlStyle.RepaintOnHotChange(ownerDrawFullDays && JanusGraphics.IsOfficeXPStyle))
						Invalidate(todayButton.rect);
				}
			}
		}

		private bool CancelButtonHot
		{
			get{return cancelButton.hot;}
			set
			{
				if(value!=cancelButton.hot)
				{
					cancelButton.hot=value;
					if(controlStyle.RepaintOnHotChange(ownerDrawFullDays && JanusGraphics.IsOfficeXPStyle))
						Invalidate(cancelButton.rect);
				}
			}
		}

		private void DrawText(Graphics gfx,string text,Font font,Brush brush,RectangleF rect,StringAlignment alignment,StringAlignment lineAlignment,bool noWrap)
		{
			StringFormat strFormat=new StringFormat();
			strFormat.Alignment=alignment;
			strFormat.LineAlignment=lineAlignment;
			if(noWrap)
				strFormat.FormatFlags=StringFormatFlags.NoWrap;
			gfx.DrawString(text,font,brush,rect,strFormat);
			strFormat.Dispose();
		}

		/// <summary>
		/// First month shown.
		/// </summary>
		public DateTime DrawDate
		{
			// Starts as the current moment, and only GoToDate moves it.
			get{return _drawDate;}
		}

		/// <summary>
		/// Number of months scrolled by the arrow buttons.
		/// </summary>
		public int ScrollStep
		{
			get{return scrollStep;}
			set{scrollStep=value;}
		}

		internal void ReleaseMonth(object month)
		{
			// The picked month is moved back by the clicked page's MonthDelta: delta 2 and a
			// picked March make January the first month, so March appears on the clicked page.
			if(month!=null)
				GoToDate(((DateTime)month).AddMonths(-monthToRelese));
			// Mouse capture is taken back from the picker so clicks outside the drop-down keep
			// reaching OnMouseDown.
			Capture=true;
		}

		public DateTime[] BlackedDates
		{
			get{return blackedDates;}
			set
			{
				// Day states are updated before the repaint so the new list is drawn.
				blackedDates=value;
				UpdateDayStates();
				InvalidateAll();
			}
		}

		public DateTime[] NonBoldDates
		{
			get{return nonBoldDates;}
			set
			{
				nonBoldDates=value;
				UpdateDayStates();
				InvalidateAll();
			}
		}

		private XDayLabel GetDayLabelFromDate(object date)
		{
			// Returns null for anything other than a DateTime or a date outside _selection,
			// otherwise the first page whose DateRange holds the date.
			if(date==null||!(date is DateTime)) return null;
			if(GridEXUtility.Compare(date,_selection.Start)<0||GridEXUtility.Compare(date,_selection.End)>0)
				return null;
			
			for(int row=0;row<rows;row++)
			{
				for(int column=0;column<columns;column++)
				{
					XDayLabel dl=labels[row,column];
					if(GridEXUtility.Compare(date,dl.DateRange.Start)>=0)
						if(GridEXUtility.Compare(date,dl.DateRange.End)<=0)
							return dl;
				}
			}
			return null;
		}
		/// <summary>
		/// Gets or sets the selected date. Returns null if no date is choosen.
		/// </summary>
		public object SelectedDate
		{
			get
			{
				// The getter hands out a boxed DateTime, or null when no date is chosen.
				if(!staticDate)
					return _currentDate;
				return null;
			}
			set
			{
				object date=value;
				// Null stores today's date but marks it as not chosen, so the getter keeps
				// returning null.
				staticDate=false;
				if(date==null)
				{
					date=DateTime.Now.Date;
					staticDate=true;
				}
				// The old day is repainted before _currentDate changes, while GetDayFromDate can
				// still find it.
				InvalidateDay(_currentDate);
				_currentDate=(DateTime)date;

				// A date before the first shown month becomes the first month.
				if(_currentDate<_drawDate)
				{
					GoToDate(new DateTime(_currentDate.Year,_currentDate.Month,1));
					return;
				}
				//now calculate if the last month is included or not..
				DateTime lastMonth;
				// The last shown day is the end of the month pages minus one months after
				// _drawDate: with January 1 and four pages it is April 30, so May 3 scrolls to May
				// 1.
				int f=labels.Length;
				if(f==0) f=1;
				lastMonth=_drawDate.AddMonths(f-1);
				lastMonth=new DateTime(lastMonth.Year,lastMonth.Month,DateTime.DaysInMonth(lastMonth.Year,lastMonth.Month));
				if(_currentDate>lastMonth)
				{
					lastMonth=new DateTime(_currentDate.Year,_currentDate.Month,1);
					GoToDate(lastMonth);
					return;
				}
				InvalidateDay(_currentDate);
			}
		}
		/// <summary>
		/// Return the XDay object that represents the passed DateTime object.
		/// </summary>
		/// <param name="date"></param>
		/// <returns></returns>
		private XDay GetDayFromDate(object date)
		{
			// Same bounds check as GetDayLabelFromDate, then the page finds the day cell.
			if(date==null||!(date is DateTime)) return null;
			if(GridEXUtility.Compare(date,_selection.Start)<0||GridEXUtility.Compare(date,_selection.End)>0)
				return null;
			XDayLabel dl=GetDayLabelFromDate(date);
			if(dl!=null)
				return dl.GetDayFromDate(date);
			return null;
		}
		/// <summary>
		/// Repaints the day that shows the given date.
		/// </summary>
		/// <param name="date"></param>
		private void InvalidateDay(DateTime date)
		{
			// Dates not shown are ignored.
			XDay d=GetDayFromDate(date);
			if(d!=null)
				InvalidateRectangle(d.Rectangle);
		}

		private void InvalidateRectangle(Rectangle rect)
		{
			Region region=new Region(rect);
			Invalidate(region);
		}

		public Color TodayFrameColor
		{
			get{return todayFrameColor;}
			set{todayFrameColor=value;}
		}

		public bool DrawTodayFrame
		{
			get{return drawTodayFrame;}
			set
			{
				drawTodayFrame=value;
				InvalidateAll();
			}
		}

		public Color ArrowColor
		{
			get{return arrowColor;}
			set
			{
				arrowColor=value;
				InvalidateAll();
			}
		}

		public Color ArrowDisabledColor
		{
			get{return arrowDisabledColor;}
			set
			{
				arrowDisabledColor=value;
				InvalidateAll();
			}
		}

		public SelectionStyleEnum SelectionStyle
		{
			get{return _selectionStyle;}
			set
			{
				_selectionStyle=value;
				// Switching to Range keeps the existing range, or starts a one-day range on the
				// current date when none exists.
				if(_selectionStyle==SelectionStyleEnum.Range)
				{
					if(rangeSelection.Start==null && rangeSelection.End==null)
					{
						SelectRange(new XSelectionRange(_currentDate,_currentDate));
						return;
					}
					SelectRange(rangeSelection);
				}
			}
		}

		/// <summary>
		/// Sets the current DateTime selected when the selectionMode is Range.
		/// </summary>
		public void SelectRange(XSelectionRange range)
		{
			// The region gathers every changed day rectangle so one Invalidate repaints them all.
			Region r=new Region(new Rectangle(0,0,0,0));
			DateTime t;
			XSelectionRange aux=range;
			// Ends are swapped so Start is never after End.
			if(GridEXUtility.Compare(aux.Start,aux.End)>0)
			{				
				t=(DateTime)aux.Start;
				aux.Start=aux.End;
				aux.End=t;
			}
			// Counts both ends; when the span is too long it is cut at the end away from the
			// anchor.
			int delta=GetDaysBetweenDates((DateTime)aux.Start,(DateTime)aux.End);
			if(delta>_maxIntervalSelection)
			{
				if(rangeStart==null)
				{
					aux.End=((DateTime)aux.Start).AddDays(this._maxIntervalSelection-1);
				}
				else
					if(GridEXUtility.Compare(rangeStart,aux.Start)>0)
					aux.Start=((DateTime)rangeStart).AddDays(-(this._maxIntervalSelection-1));
				else
					aux.End=((DateTime)rangeStart).AddDays(this._maxIntervalSelection-1);
			}

			// An unchanged range needs no unmarking or repaint.
			if (aux.Start==rangeSelection.Start && aux.End==rangeSelection.End )
				return;
			XDay tempDay;
			//first un-mark the dates that were previously marked
			if(rangeSelection.Start!=null && rangeSelection.End!=null )
			{
				t=(DateTime)rangeSelection.Start;
				while(GridEXUtility.Compare(t,rangeSelection.End)<=0)
				{
					// Days of the old range that are not shown are skipped.
					tempDay=GetDayFromDate(t);					
					if(tempDay!=null)
					{
						tempDay.Selected=false;					
						r.Union(tempDay.Rectangle);
						tempDay=null;
					}
					t=t.AddDays(1);
				}
			}
			// A null end takes the other end's value, so the stored range has either both ends or
			// neither.
			if(aux.Start==null)
				aux.Start=aux.End;
			if(aux.End==null)
				aux.End=aux.Start;
			rangeSelection=aux;
			if(rangeSelection.Start!=null && rangeSelection.End!=null )
			{
				t=(DateTime)rangeSelection.Start;
				while(GridEXUtility.Compare(t,rangeSelection.End)<=0)
				{
					tempDay=GetDayFromDate(t);
					if(tempDay!=null)
					{
						tempDay.Selected=true;
						r.Union(tempDay.Rectangle);
						tempDay=null;
					}
					t=t.AddDays(1);
				}
			}
			Invalidate(r);
		}

		/// <summary>
		/// Sets or gets the maximum days selected in range mode.
		/// </summary>
		public int MaxRange 
		{
			get{return _maxIntervalSelection;}
			set
			{
				// Reapplies the current range so the new limit takes effect; Free mode only
				// repaints.
				_maxIntervalSelection=value;
				if(_selectionStyle==SelectionStyleEnum.Range)
					SelectRange(rangeSelection);
				else
					if(_selectionStyle==SelectionStyleEnum.Free)
					InvalidateAll();
			}
		}
		private int GetDaysBetweenDates(DateTime first,DateTime second)
		{
			// Times are dropped and the result counts both days: March 3 at 23:00 and March 1 at
			// 01:00 give 3.
			DateTime a=first.Date,b=second.Date;
			TimeSpan days=a.Subtract(b);
			int j=days.Days;
			if (j<0) j=-j;
			return j+1;
		}
		internal virtual void Drop(Rectangle rect, IDropDownOwner owner)
		{
			DoDrop(rect,owner);
		}

		private void DoDrop(Rectangle rect,IDropDownOwner owner)
		{
			// Each drop makes a new form whose close handler is UnDrop, and the layout is measured
			// and labels created before the control is added.
			Cursor=Cursors.Arrow;
			Visible=false;
			dropDownForm=new DropDownForm();
			dropDownForm.closeHandler=new DropDownCloseHandler(UnDrop);
			dropOwner=owner;
			CalculateWidthHeight();
			CreateLabels();
			dropDownForm.Controls.Add(this);
			Location=new Point(0,0);
			// Opens just below the owner rectangle, left-aligned, then clamped to the virtual
			// screen horizontally.
			Point location=new Point(rect.X,rect.Bottom+1);
			if(location.X+Width>SystemInformation.VirtualScreen.Right)
				location.X=SystemInformation.VirtualScreen.Right-Width;
			if(location.X<SystemInformation.VirtualScreen.Left)
				location.X=SystemInformation.VirtualScreen.Left;
			// If it overflows the bottom, it opens above when there is more room above, pinned to
			// the top and shortened to rect.Y if needed; otherwise it is shortened to the room
			// below. Screen bottom 1080, rect 900 to 920, height 300: 900 > 160, so it opens at y
			// 600.
			if(location.Y+Height>SystemInformation.VirtualScreen.Bottom)
			{
				if(rect.Y>SystemInformation.VirtualScreen.Bottom-rect.Bottom)
				{
					location.Y=rect.Y-Height;
					if(location.Y<SystemInformation.VirtualScreen.Top)
					{
						location.Y=SystemInformation.VirtualScreen.Top;
						Height=rect.Y;
					}
				}
				else
					Height=SystemInformation.VirtualScreen.Bottom-rect.Bottom;
			}
			dropDownForm.Location=location;
			dropDownForm.Size=new Size(Width,Height);
			Show();
			dropDownForm.TopMost=true;
			dropDownForm.Show();
			isDropped=true;
			// Focus lets keys reach ProcessDialogKey while dropped.
			Focus();
		}
		internal void SetFullSecurity()
		{
			// Records whether the unmanaged-code permission demand succeeds.
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				permission.Demand();
				isFullTrust = true;
			}
			catch
			{
				isFullTrust = false;
			}
		}
		internal virtual void UnDrop(bool cancel)
		{			
			// Repeated calls and calls during teardown do nothing.
			if (!isDropped || isUnDropping)
				return;
			if (calendar != null && calendar.isOwnerCombo)
				return;
			// The owner is notified after the form is gone, and its reference is cleared so it is
			// told only once per drop.
			Capture = false;
			HideDropDown(cancel);
			isDropped = false;
			if (dropOwner != null)
			{
				dropOwner.OnDropListHide(cancel);
				dropOwner = null;
			}
		}
		internal void HideDropDown(bool cancel)
		{
			if (!isUnDropping)
			{
				// The control is removed from the form before the form is disposed, since
				// disposing a form disposes the controls it still holds.
				isUnDropping = true;
				dropDownForm.Hide();
				Hide();
				dropDownForm.Controls.Remove(this);
				dropDownForm.Dispose();
				dropDownForm = null;
				isUnDropping = false;
			}
		}			

		internal bool ProcessKey(System.Windows.Forms.Keys key)
		{
			// Lets the owner forward keys it receives.
			return ProcessDialogKey(key);
		}
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			Keys key =keyData ;
			// Moves go through SelectedDate, which scrolls when needed; AddMonths keeps to the
			// month's end, so PageDown from January 31 gives February 28 or 29.
			switch (key)
			{
				case Keys.PageUp:
				{
					SelectedDate=_currentDate.AddMonths(-1);
					break;

				}
				case Keys.PageDown:
				{
					SelectedDate=_currentDate.AddMonths(1);
					break;

				}
				case Keys.Down:
				{
					SelectedDate=_currentDate.AddDays(7);
					break;

				}
				case Keys.Up:
				{
					SelectedDate=_currentDate.AddDays(-7);
					break;

				}
				case Keys.Right :
				{
					SelectedDate=_currentDate.AddDays(1);
					break;

				}
				case Keys.Left :
				{
					SelectedDate=_currentDate.AddDays(-1);
					break;

				}
				// Enter, F4 and Alt+Down commit and close; Escape closes as cancelled.
				case Keys.Enter :
				case Keys.F4 :
				case Keys.Alt | Keys.Down :
				{
					UnDrop(false);
					break;

				}

				case Keys .Escape :
				{
					UnDrop(true);
					break;

				}
				case Keys.Tab :
				{
					// Tab is reported as not handled; keys not listed go to the base handling.
					return false;
				}
				default :
					return base.ProcessDialogKey(keyData);
			}
			return true;
		}
		/// <summary>
		/// Custom text for Today button in the control
		/// </summary>
		public string TodayButtonText
		{
			get { return todayText; }
			set
			{
				// Only the text is stored; no repaint happens here.
				if (value != todayText)
				{
					todayText = value;
				}
			}
		}

		/// <summary>
		/// Custom text for Cancel button in the control
		/// </summary>
		public string CancelButtonText
		{
			get { return cancelText; }
			set
			{
				if (value != cancelText)
				{
					cancelText = value;
				}
			}
		}
		internal GridEXFormatStyle SelectedStyle
		{
			get
			{
				// Made on first use with the predefined selected style when none has been set.
				if (_selectedStyle == null)
					_selectedStyle = new GridEXFormatStyle(PredefinedStyle.SelectedFormatStyle);
				return _selectedStyle;
			}
		}
		internal void SetSelectedStyle(GridEXFormatStyle value)
		{		
			// Null leaves the default to the getter; otherwise a new GridEXFormatStyle is built
			// from the given one and empty colors take the system highlight colors.
			_selectedStyle = value;
			if (_selectedStyle != null)
			{
				_selectedStyle = new GridEXFormatStyle(_selectedStyle);
				if (_selectedStyle.ForeColor == Color.Empty)
				{
					_selectedStyle.ForeColor = SystemColors.HighlightText;
				}
				if (_selectedStyle.BackColor == Color.Empty)
				{
					_selectedStyle.BackColor = SystemColors.Highlight;
				}
			}						
		}
	}
}
