/*
 * Chooses a layout for the current view, computes pixel rectangles for each visible date, and
 * fills the text of the headers and labels drawn around them. UpdateUI dispatches to the day
 * drawer, the month layout or the week layout, creating a Graphics when none is passed and
 * disposing only the one it created. Both layouts walk the dates in dates, reuse a matching cell from
 * cachedDays or create one, and collect the cells in shownDays. Headers go into headerCells and week-range labels into weekRangeLabels;
 * these are rebuilt on every pass. Working-hour lookups combine the control's schema with an
 * owner's schema, or find hours already stored on a cell.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
  public partial class Schedule
  {
    /// <summary>
    /// Places each date from dates left to right and wraps to the next row when one more column would
    /// pass h(). Cell width is the integer share of the usable width, and cell height is the share
    /// of the height left after the headers. The leftover pixels, plus one, go to the last cell of
    /// each row and to the last row.
    /// </summary>
    private void InternalDrawMonthView(Graphics graphics)
    {
      this.FillGridDates();
      if (base.IsHorizontalScrollBarVisible())
      {
        base.SetHorizontalScrollBarVisible(false);
        return;
      }
      base.VertScrollBar.Value = 0;
      // With a single row, the control switches its View to week view and draws that layout
      // instead.
      if (this.monthWeeks == 1)
      {
        this.View = ScheduleView.WeekView;
        this.DrawWeekView(graphics);
        return;
      }
      this.CacheDays();
      this.RemoveDayViewControls();
      int labelColumnWidth = 0;
      bool hasLabelColumn = false;
      // The left label column is shown when showLabelColumn is True, or when it is Default under the Office
      // 2007 style; its width, slotHeight, shifts every cell to the right.
      if (this.showLabelColumn == TriState.True || (this.showLabelColumn == TriState.Empty && this.VisualStyle == VisualStyle.Office2007))
      {
        labelColumnWidth = this.slotHeight;
        hasLabelColumn = true;
      }
      int headerHeight = this.slotHeight;
      int cellsHeight = base.ClientRectangle.Height - headerHeight;
      int cellLeft = ClientRectangle.Left + labelColumnWidth;
      int cellTop = headerHeight + base.ClientRectangle.Top;
      // When both IsOwnerView() and showOwnersHeader hold, an extra band of slotHeight+1 pixels is reserved above the cells and
      // removed from their height.
      if (this.IsOwnerView() && this.showOwnersHeader)
      {
        cellTop += headerHeight + 1;
        cellsHeight -= headerHeight + 1;
      }
      base.VertScrollBar.SetMaximum(104);
      this.SetVerticalScrollValues(0, 104, this.Weeks, this.weekScrollPosition);
      base.SetVerticalScrollBarVisible(true);
      // When compressWeekEnds is set there are six columns, because Saturday and Sunday share one column, split
      // vertically.
      int columnCount = 7;
      if (this.compressWeekEnds)
      {
        columnCount--;
      }
      // Example: a width of 703 with no label column and 7 columns gives cells 100 wide; the
      // remainder 3 becomes extraWidth = 4, which is added to each row's last cell.
      int extraWidth = (base.ClientRectangle.Width - labelColumnWidth) % columnCount;
      int extraHeight = cellsHeight % this.monthWeeks;
      extraWidth++;
      extraHeight++;
      int cellHeight = cellsHeight / this.monthWeeks;
      int cellWidth = (base.ClientRectangle.Width - labelColumnWidth) / columnCount;
      this.shownDays.Clear();
      Rectangle cellBounds = Rectangle.Empty;
      // In shared-weekend mode, Saturday takes the top half saturdayHeight and Sunday takes saturdayHeight plus the
      // odd pixel oddPixel, so a row height of 81 splits into 40 and 41.
      int saturdayHeight = cellHeight / 2;
      int oddPixel = cellHeight % 2;
      int rowNumber = 1;
      string text = string.Empty;
      DateTimeFormatInfo currentInfo = DateTimeFormatInfo.CurrentInfo;
      bool isSharedSaturday = false;
      bool isSharedSunday = false;
      int columnNumber = 1;
      int headerCount = 0;
      this.headerCells = new StorageArea();
      this.cellArea = new Rectangle(ClientRectangle.Left + labelColumnWidth, cellTop, ClientRectangle.Width - labelColumnWidth, cellsHeight);
      int headerTop = base.ClientRectangle.Top;
      this.weekRangeLabels = new StorageArea();
      if (this.IsOwnerView() && this.showOwnersHeader)
      {
        headerTop += this.slotHeight;
      }
      TextDrawingHelper graphicsUtilsMeasure = new TextDrawingHelper(!UseCompatibleTextRendering);
      foreach (DateTime val in this.dates)
      {
        // Only the first cell and the first day of each month show a month name. Office 2007
        // abbreviates names longer than three characters; otherwise the full name is used, falling
        // back to the abbreviation when its measured width reaches the column width.
        if (text == string.Empty || val.Day == 1)
        {
          if (this.VisualStyle == VisualStyle.Office2007 && currentInfo.GetMonthName(val.Month).Length > 3)
          {
            text = currentInfo.GetAbbreviatedMonthName(val.Month) + " " + val.Day;
          }
          else
          {
            text = currentInfo.GetMonthName(val.Month) + " " + val.Day;
          }
          int width2 = (int)graphicsUtilsMeasure.MeasureString(graphics, text, MonthFont, 0).Width;
          if (width2 >= cellWidth)
          {
            text = currentInfo.GetAbbreviatedMonthName(val.Month) + " " + val.Day;
          }
        }
        else
        {
          text = val.Day.ToString(Application.CurrentCulture);
        }
        int currentCellHeight = cellHeight;
        if (this.compressWeekEnds)
        {
          if (val.DayOfWeek == DayOfWeek.Saturday)
          {
            currentCellHeight = saturdayHeight;
            isSharedSaturday = true;
          }
          else if (val.DayOfWeek == DayOfWeek.Sunday)
          {
            currentCellHeight = saturdayHeight + oddPixel;
            isSharedSunday = true;
          }
        }
        // rowNumber counts rows from 1. The last row gets the extra height extraHeight, except for Saturday,
        // whose Sunday cell below it absorbs that height instead.
        if (rowNumber == this.monthWeeks && !isSharedSaturday)
        {
          currentCellHeight += extraHeight;
        }
        cellBounds = new Rectangle(cellLeft, cellTop, cellWidth, currentCellHeight);
        // The cell for this date is searched across the whole index range of cachedDays; when found, it is
        // reused with new bounds and text instead of being created.
        ScheduleDay cell = this.FindCachedDay(val, 0, this.cachedDays.Count - 1);
        if (cell == null)
        {
          cell = new ScheduleDay(val, cellBounds, text);
        }
        else
        {
          cell.Bounds = cellBounds;
          cell.Text = text;
        }
        if (this.VisualStyle == VisualStyle.Office2007)
        {
          Rectangle rectangle = new Rectangle(cellLeft, cellTop, cellWidth, this.slotHeight);
          cell.Header = new StorageInfo(val, rectangle);
        }
        // Dates before MinDate or after MaxDate are flagged false through InRange, and dates inside that
        // range are flagged true.
        if (val < this.minDate || val > this.maxDate)
        {
          cell.InRange = false;
        }
        else
        {
          cell.InRange = true;
        }
        // columnNumber holds the cell's 1-based column within its row and is reset to 1
        // on every wrap.
        cell.Column = columnNumber;
        // There are three row-end cases here. A shared Sunday ends the row. Any other day ends it
        // unless it is Saturday. A Saturday in the last column only moves down so that Sunday
        // lands below it.
        if (cellBounds.Right + cellWidth > this.GetAvailableWidth())
        {
          cell.Bounds.Width += extraWidth;
          if (cell.Header != null)
          {
            cell.Header.storeBounds.Width += extraWidth;
          }
          if (isSharedSunday)
          {
            Rectangle rectangle2;
            // The week label spans from below the Office 2007 per-cell header to the row bottom.
            // In shared mode cellTop points at the Sunday half, so saturdayHeight is subtracted to reach the
            // row top. The label's range runs from six days before this date up to this date.
            if (hasLabelColumn)
            {
              int labelTopOffset = 0;
              if (this.VisualStyle == VisualStyle.Office2007)
              {
                labelTopOffset = this.slotHeight;
              }
              int labelTop = cellTop + labelTopOffset;
              if (this.compressWeekEnds)
              {
                labelTop -= saturdayHeight;
              }
              rectangle2 = base.ClientRectangle;
              Rectangle cellSize = new Rectangle(rectangle2.Left, labelTop, labelColumnWidth, cellHeight - labelTopOffset);
              StorageInfo rectangle3 = new StorageInfo(cellSize, string.Empty);
              rectangle3.headerRange = new DateRange(val.AddDays(-6.0), val);
              this.weekRangeLabels.addItem(rectangle3);
            }
            cellTop += currentCellHeight;
            rectangle2 = base.ClientRectangle;
            cellLeft = rectangle2.Left + labelColumnWidth;
            rowNumber++;
            columnNumber = 1;
          }
          else if (!isSharedSaturday)
          {
            if (hasLabelColumn)
            {
              int labelTopOffset = 0;
              if (this.VisualStyle == VisualStyle.Office2007)
              {
                labelTopOffset = this.slotHeight;
              }
              Rectangle rectangle2 = base.ClientRectangle;
              Rectangle cellSize2 = new Rectangle(rectangle2.Left, cellTop + labelTopOffset, labelColumnWidth, currentCellHeight - labelTopOffset);
              StorageInfo rectangle4 = new StorageInfo(cellSize2, string.Empty);
              rectangle4.headerRange = new DateRange(val.AddDays(-6.0), val);
              this.weekRangeLabels.addItem(rectangle4);
            }
            cellLeft = base.ClientRectangle.Left + labelColumnWidth;
            cellTop += currentCellHeight;
            rowNumber++;
            columnNumber = 1;
          }
          else
          {
            cellTop += currentCellHeight;
          }
        }
        else
        {
          // Outside the last column, the position moves one column right. A shared Saturday
          // instead drops down by its own height and undoes the column move. A shared Sunday
          // climbs by its height less oddPixel, with extraHeight added back in the last row, so the net
          // climb is always saturdayHeight and the next Monday starts at the row top.
          cellLeft += cellWidth;
          columnNumber++;
          if (this.compressWeekEnds)
          {
            if (isSharedSaturday)
            {
              cellTop += currentCellHeight;
              cellLeft -= cellWidth;
              columnNumber--;
            }
            else if (isSharedSunday)
            {
              cellTop -= currentCellHeight - oddPixel;
              if (rowNumber == this.monthWeeks)
              {
                cellTop += extraHeight;
              }
            }
          }
        }
        // Only the first seven dates produce day-name headers. A shared Sunday adds none, because
        // the Saturday header covers the merged column. A header that passes h() is trimmed by one
        // pixel.
        if (headerCount < 7)
        {
          bool addsHeader = false;
          DayOfWeek headerDay = DayOfWeek.Monday;
          if (isSharedSaturday)
          {
            addsHeader = true;
            headerDay = val.DayOfWeek;
          }
          else if (!isSharedSunday)
          {
            addsHeader = true;
            headerDay = val.DayOfWeek;
          }
          if (addsHeader)
          {
            StorageInfo headerColumn = new StorageInfo(new Rectangle(cell.Bounds.Left, headerTop, cell.Bounds.Width, this.slotHeight), string.Empty);
            if (headerColumn.storeBounds.Right > this.GetAvailableWidth())
            {
              headerColumn.storeBounds.Width -= 1;
            }
            headerColumn.setHeaderBackgroundColumn(headerDay);
            headerColumn.setDate(cell.Date);
            this.headerCells.addItem(headerColumn);
          }
          headerCount++;
        }
        // The weekend flags describe only the current date, so they are cleared before the next
        // one.
        isSharedSaturday = false;
        isSharedSunday = false;
        if (this.IsOwnerView())
        {
          cell.Owner = CurrentOwner;
        }
        this.shownDays.Add(cell);
      }
      // Once every cell is placed, the week labels are measured, the measurer and style are
      // released, and the day-name text is chosen last.
      ScheduleFormatStyle formatStyle = new ScheduleFormatStyle(this.headersFormatStyle);
      Font font = formatStyle.ResolveFont(MonthFont);
      LabelMeasure(graphics, graphicsUtilsMeasure, font, false);
      graphicsUtilsMeasure.DisposeFormat();
      formatStyle.DisposeResources();
      this.SetMonthAppPositions();
      this.layoutPending = false;
      DrawLabels(graphics);
    }


    /// <summary>
    /// Full day names are tried on every header in order. At the first one that does not fit its
    /// header width, all headers are rewritten with abbreviated names so every header uses the same
    /// form. A shared Saturday header names both weekend days.
    /// </summary>
    private void DrawLabels(Graphics graphics)
    {
      DateTimeFormatInfo currentInfo = DateTimeFormatInfo.CurrentInfo;
      bool fullNamesFit = true;
      TextDrawingHelper graphicsUtilsMeasure;
      foreach (StorageInfo item in this.headerCells)
      {
        string text;
        if (this.compressWeekEnds && item.getHeaderBackgroundColumn() == DayOfWeek.Saturday)
        {
          text = currentInfo.GetDayName(item.getHeaderBackgroundColumn()) + " " + currentInfo.GetDayName(DayOfWeek.Sunday);
        }
        else
        {
          text = currentInfo.GetDayName(item.getHeaderBackgroundColumn());
        }
        graphicsUtilsMeasure = new TextDrawingHelper(!UseCompatibleTextRendering);
        int width = (int)graphicsUtilsMeasure.MeasureString(graphics, text, MonthFont, 0).Width;
        graphicsUtilsMeasure.DisposeFormat();
        if (width >= item.storeBounds.Width)
        {
          fullNamesFit = false;
          break;
        }
        item.setHeaderBackgroundText(text);
      }
      if (fullNamesFit)
      {
        return;
      }
      foreach (StorageInfo current in this.headerCells)
      {
        string shortText;
        if (this.compressWeekEnds && current.getHeaderBackgroundColumn() == DayOfWeek.Saturday)
        {
          shortText = currentInfo.GetAbbreviatedDayName(current.getHeaderBackgroundColumn()) + " " + currentInfo.GetAbbreviatedDayName(DayOfWeek.Sunday);
        }
        else
        {
          shortText = currentInfo.GetAbbreviatedDayName(current.getHeaderBackgroundColumn());
        }
        current.setHeaderBackgroundText(shortText);
      }
    }

    /// <summary>
    /// Each label reads like "Mar 02 - 08", or "Mar 30 - Apr 05" when the range crosses a month.
    /// Its measured width plus one is compared with the label's height, the long side of the narrow
    /// left column. When any label fails, a recursive pass with forceDrawing set assigns the text
    /// of every label without measuring and ends the loop.
    /// </summary>
    private void LabelMeasure(Graphics graphics, TextDrawingHelper graphicsUtilsMeasure, Font style, bool forceDrawing = false)
    {
      if (this.weekRangeLabels != null)
      {
        foreach (StorageInfo current in this.weekRangeLabels)
        {
          DateTime start = current.headerRange.Start;
          DateTime end = current.headerRange.End;
          if (!forceDrawing)
          {
            string startText = start.ToString("MMM dd");
            string endText = string.Empty;
            if (end.Month == start.Month)
            {
              endText = end.ToString("dd");
            }
            else
            {
              endText = end.ToString("MMM dd");
            }
            string label = startText + " - " + endText;
            int labelWidth = (int)graphicsUtilsMeasure.MeasureString(graphics, label, MonthFont, 0).Width + 1;
            if (labelWidth > current.storeBounds.Height)
            {
              LabelMeasure(graphics, graphicsUtilsMeasure, style, true);
              return;
            }
            current.setHeaderBackgroundText(label);
          }
          else
          {
            string startText = start.ToString("MMM dd");
            string endText = string.Empty;
            if (end.Month == start.Month)
            {
              endText = end.ToString("dd");
            }
            else
            {
              endText = end.ToString("MMM dd");
            }
            current.setHeaderBackgroundText(startText + " - " + endText);
          }
        }
      }
    }

    /// <summary>
    /// Adds one header for each cell in shownDays, slotHeight tall at the top of the cell, holding its long date
    /// and measured with the current view's font. If any long date does not fit, every header
    /// switches to the short date. A non-empty customDateFormat format overrides both choices.
    /// </summary>
    private void BuildDayHeaders(Graphics graphics)
    {
      bool fits = true;
      string text;
      ScheduleFormatStyle formatStyle = new ScheduleFormatStyle(this.headersFormatStyle);
      Rectangle bounds;
      StorageInfo header;
      TextDrawingHelper graphicsUtilsMeasure;
      int textWidth;
      foreach (ScheduleDay cell in this.shownDays)
      {
        DateTime cellDate = cell.Date;
        text = cellDate.ToLongDateString();
        bounds = cell.Bounds;
        bounds.Height = this.slotHeight;
        if (bounds.Right > this.GetAvailableWidth())
        {
          bounds.Width -= 1;
        }
        header = new StorageInfo(bounds, text);
        header.setDate(cell.Date);
        graphicsUtilsMeasure = new TextDrawingHelper(!UseCompatibleTextRendering);
        textWidth = (int)graphicsUtilsMeasure.MeasureString(graphics, text, this.GetViewFont(formatStyle), 0).Width;
        graphicsUtilsMeasure.DisposeFormat();
        if (textWidth >= header.storeBounds.Width)
        {
          fits = false;
        }
        header.setDate(cell.Date);
        this.headerCells.addItem(header);
      }
      if (this.customDateFormat != string.Empty)
      {
        foreach (StorageInfo item in this.headerCells)
        {
          DateTime headerDate = item.getDate();
          text = headerDate.Date.ToString(this.customDateFormat, Application.CurrentCulture);
          item.setHeaderBackgroundText(text);
        }
      }
      else if (!fits)
      {
        foreach (StorageInfo item in this.headerCells)
        {
          DateTime headerDate = item.getDate();
          text = headerDate.Date.ToShortDateString();
          item.setHeaderBackgroundText(text);
        }
      }
      formatStyle.DisposeResources();
    }

    /// <summary>
    /// Any view other than day or week uses the month font. When a style is given, the font is
    /// passed through its bfo.
    /// </summary>
    internal Font GetViewFont(ScheduleFormatStyle style)
    {
      if (this.previousView == ScheduleView.DayView)
      {
        if (style != null)
        {
          return style.ResolveFont(DayFont);
        }
        return DayFont;
      }
      if (this.previousView == ScheduleView.WeekView)
      {
        if (style != null)
        {
          return style.ResolveFont(WeekFont);
        }
        return WeekFont;
      }
      if (style != null)
      {
        return style.ResolveFont(MonthFont);
      }
      return MonthFont;
    }

    /// <summary>
    /// Arranges the dates in two columns of three rows, with Saturday and Sunday splitting one row.
    /// A column fills top-down, and the next date starts a new column when a cell's bottom plus its
    /// height passes GetAvailableHeight(). When the second column begins, cellWidth widens by the leftover width plus
    /// one; for example, a width of 501 gives columns of 250 and 252.
    /// </summary>
    private void DrawWeekView(Graphics graphics)
    {
      this.FillGridDates();
      bool ownsGraphics = false;
      if (base.IsHorizontalScrollBarVisible())
      {
        base.SetHorizontalScrollBarVisible(false);
        return;
      }
      base.VertScrollBar.Value = 0;
      // Week-range labels are not used in this view. LabelMeasure does nothing while weekRangeLabels is null.
      this.weekRangeLabels = null;
      if (graphics == null)
      {
        graphics = this.CreateGraphics();
        ownsGraphics = true;
      }
      this.CacheDays();
      this.RemoveDayViewControls();
      int columnHeaderHeight = this.slotHeight;
      this.SetVerticalScrollValues(0, 104, 1, this.weekScrollPosition);
      base.SetVerticalScrollBarVisible(true);
      int cellsTop = this.ClientRectangle.Top;
      int cellHeight;
      // Row height is a third of the client height, less the header band when both IsOwnerView() and showOwnersHeader
      // hold.
      if (!this.IsOwnerView() || !this.showOwnersHeader)
      {
        cellHeight = this.ClientRectangle.Height / 3;
      }
      else
      {
        cellHeight = (this.ClientRectangle.Height - columnHeaderHeight) / 3;
        cellsTop += columnHeaderHeight;
      }
      int cellTop = cellsTop;
      int cellWidth = this.ClientRectangle.Width / 2;
      int extraWidth = this.ClientRectangle.Width % 2;
      // The leftover height, plus one, is added to the last cell in each column.
      int extraHeight = (this.ClientRectangle.Height - (cellsTop - this.ClientRectangle.Top)) % 3;
      extraWidth++;
      extraHeight++;
      this.shownDays.Clear();
      Rectangle cellBounds = Rectangle.Empty;
      int saturdayHeight = cellHeight / 2;
      int oddPixel = cellHeight % 2;
      int columnNumber = 1;
      int cellLeft = this.ClientRectangle.Left;
      this.headerCells = new StorageArea();
      this.cellArea = this.ClientRectangle;
      foreach (DateTime current in this.dates)
      {
        if (columnNumber == 2)
        {
          cellWidth += extraWidth;
          columnNumber = 0;
        }
        int currentCellHeight = cellHeight;
        ScheduleDay cell;
        if (current.DayOfWeek == DayOfWeek.Saturday)
        {
          cellBounds = new Rectangle(cellLeft, cellTop, cellWidth, saturdayHeight);
          cell = this.FindCachedDay(current, 0, this.cachedDays.Count - 1);
          if (cell == null)
          {
            cell = new ScheduleDay(current, cellBounds);
          }
          else
          {
            cell.Bounds = cellBounds;
          }
          currentCellHeight = saturdayHeight;
        }
        else if (current.DayOfWeek == DayOfWeek.Sunday)
        {
          cellBounds = new Rectangle(cellLeft, cellTop, cellWidth, saturdayHeight + oddPixel);
          cell = this.FindCachedDay(current, 0, this.cachedDays.Count - 1);
          if (cell == null)
          {
            cell = new ScheduleDay(current, cellBounds);
          }
          else
          {
            cell.Bounds = cellBounds;
          }
          currentCellHeight = saturdayHeight + oddPixel;
        }
        else
        {
          cellBounds = new Rectangle(cellLeft, cellTop, cellWidth, cellHeight);
          cell = this.FindCachedDay(current, 0, this.cachedDays.Count - 1);
          if (cell == null)
          {
            cell = new ScheduleDay(current, cellBounds);
          }
          else
          {
            cell.Bounds = cellBounds;
          }
        }
        // For a day that ends its column, the cell is lengthened. Any day other than Saturday then
        // moves the position to the top of the next column.
        if (cellBounds.Bottom + currentCellHeight > this.GetAvailableHeight())
        {
          cell.Bounds.Height += extraHeight;
          if (current.DayOfWeek != DayOfWeek.Saturday)
          {
            cellLeft += cellWidth;
            cellTop = cellsTop;
            columnNumber++;
          }
        }
        else
        {
          cellTop += currentCellHeight;
        }
        if (current < this.minDate || current > this.maxDate)
        {
          cell.InRange = false;
        }
        else
        {
          cell.InRange = true;
        }
        if (this.IsOwnerView())
        {
          cell.Owner = CurrentOwner;
        }
        this.shownDays.Add(cell);
      }
      this.BuildDayHeaders(graphics);
      this.SetMonthAppPositions();
      if (ownsGraphics)
      {
        graphics.Dispose();
        graphics = null;
      }
      this.layoutPending = false;
    }

    /// <summary>
    /// With an owner, the owner's schema is combined with the control's schema for the range;
    /// without one, only the control's schema is used.
    /// </summary>
    internal ScheduleHourRangeCollection GetWorkingHours(DateRange dr, ScheduleAppointmentOwner owner)
    {
      ScheduleHourRangeCollection scheduleHourRangeCollection = null;
      if (owner != null)
      {
        scheduleHourRangeCollection = this.WorkingHourSchema.GetOptimized(dr, owner.WorkingHourSchema);
      }
      else
      {
        scheduleHourRangeCollection = this.WorkingHourSchema.GetOptimized(dr);
      }
      return scheduleHourRangeCollection;
    }

    /// <summary>
    /// Returns the hours stored on the first cell whose date and owner both match. If no cell
    /// matches, a new collection is created for this control.
    /// </summary>
    private ScheduleHourRangeCollection FindDisplayAndWorkingHours(ArrayList appointmentsLayout, DateTime itemDate, ScheduleAppointmentOwner owner)
    {
      foreach (ScheduleDay appointmentsLayout2 in appointmentsLayout)
      {
        DateTime cellDate = appointmentsLayout2.Date;
        ScheduleAppointmentOwner cellOwner = appointmentsLayout2.Owner;
        if (cellDate == itemDate && cellOwner == owner)
        {
          ScheduleHourRangeCollection workingHours = appointmentsLayout2.HourRanges;
          return workingHours;
        }
      }
      return new ScheduleHourRangeCollection(this);
    }

    /// <summary>
    /// Does nothing until the control has been created. Any view other than day or month uses the
    /// week layout.
    /// </summary>
    internal void UpdateUI(Graphics ui)
    {
      if (!this.Created)
      {
        return;
      }
      bool flag = false;
      if (ui == null)
      {
        ui = this.CreateGraphics();
        flag = true;
      }
      // The row heights come from the day font in every view: the month and week grids size
      // their headers and appointment rows by them, also when they are laid out first.
      this.SetAppointmentWidthValues();
      switch (this.previousView)
      {
        case ScheduleView.DayView:
        case ScheduleView.WorkWeek:
          this.SetDateUI(ui);
          break;
        case ScheduleView.MonthView:
          this.InternalDrawMonthView(ui);
          break;
        default:
          this.DrawWeekView(ui);
          break;
      }
      this.SetDrawerStates();
      if (flag)
      {
        ui.Dispose();
        ui = null;
      }
    }
  }
}
