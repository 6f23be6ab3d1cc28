/*
 * Lays out a time line: it turns data-bound records into items placed on rows under a time scale
 * of one to three header tiers, and it works out the header sizes, scroll ranges and drawn
 * positions. DateToPixel converts dates into bottom-tier cell units. AddRow uses it to pack each
 * record's actual and estimated spans into sub-rows and to record relative positions on every
 * item. RefreshScrollBars then sets begPos from the first visible date and calls
 * CalculateItemBounds, which turns those relative positions into pixel rectangles. InitUI must run
 * after a bottom-tier change so that unitSeconds and the header height are up to date before
 * any date is converted.
 */
using System.Windows.Forms;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections.Generic;
using System.Configuration;
using Janus.Windows.Common;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.Common.Design;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents a TimeLine control allowing users to create an interactive plan for important steps of an event.
	/// </summary>
	public partial class TimeLine : ScrollableBase,
		ISupportInitialize,
		IJanusXmlLayoutsSupport,
		ITextBoxOwner,
		ISupportFilterEditor,
		IPersistComponentSettings
	{
		/// <summary>
		/// Calculates the bounds of the items placed on visible rows.
		/// </summary>
		private void CalculateItemBounds()
		{
			// Positions are in bottom-tier cells and become pixels through begPos and
			// scaleHeight, so this must run after RefreshScrollBars has set begPos for the
			// current scroll position.
			if (items == null)
				return;

			// Rebuilt on every call, so it only ever holds items from items whose range is
			// visible now.
			visibleItems = new ArrayList();
			foreach (TimeLineItem item in items)
			{
				// Items lying wholly outside the visible date range get no new bounds and stay out
				// of visibleItems.
				if (!IsRangeVisible(item.AbsoluteMinimum, item.AbsoluteMaximum))
					continue;

				// Items whose row is not listed, under a collapsed group, get no bounds.
				int rowIndex = item.GetRowIndex();
				if (rowIndex < 0 || rowIndex >= rows.Count)
					continue;
				LayoutRow row = (LayoutRow)rows[rowIndex];
				if (row == null)
					continue;

				Rectangle rowBounds = row.Bounds;
				if (rowBounds.IsEmpty)
					continue;

				// Example: AbsoluteMinimum 5, begPos 3, scaleHeight 20 and a client left of 0
				// give left = 40; items before the first visible date get a negative left.
				float left = ClientRectangle.Left + (float)((item.AbsoluteMinimum - begPos) * scaleHeight);
				float top = rowBounds.Y + 1;
				// Sub-rows overlap by one pixel: with RowHeight 20, sub-row 2 starts 38 pixels
				// below the first, and each item is RowHeight - 2 tall so it sits inside its row's
				// border.
				top += item.GetSubRowIndex() * (RowHeight - 1);
				item.itemBounds = new RectangleF(left, top, (float)((item.AbsoluteMaximum - item.AbsoluteMinimum) * scaleHeight), RowHeight - 2);
				// Widths and bar starts are scaled by the same scaleHeight factor so the
				// duration bars line up with the item rectangle.
				item.PixelWidth = item.RelativeWidth * scaleHeight;
				item.EstimatedPixelWidth = item.EstimatedRelativeWidth * scaleHeight;
				item.SetEstimatedDurationBarLocation(ClientRectangle.Left + (float)((item.RelativeEstimatedStartPosition - begPos) * scaleHeight), ItemsDurationBarHeight);
				item.SetDurationBarLocation(ClientRectangle.Left + (float)((item.RelativeStartPosition - begPos) * scaleHeight), ItemsDurationBarHeight);
				visibleItems.Add(item);
			}

			// Additional items are positioned the same way, but they are not filtered by the
			// visible range and are never added to visibleItems.
			if (additionalItems == null || additionalItems.Count == 0)
				return;

			foreach (TimeLineItem item in additionalItems)
			{
				int rowIndex = item.GetRowIndex();
				// Unlike the main loop, this loop checks the row index against rows before
				// indexing it and skips items whose row is out of range.
				if (rowIndex < 0 || rowIndex >= rows.Count)
					continue;

				LayoutRow row = (LayoutRow)rows[rowIndex];
				if (row == null)
					continue;

				Rectangle rowBounds = row.Bounds;
				if (rowBounds.IsEmpty)
					continue;

				float left = ClientRectangle.Left + (float)((item.AbsoluteMinimum - begPos) * scaleHeight);
				float top = rowBounds.Y + 1;
				top += item.GetSubRowIndex() * (RowHeight - 1);
				item.itemBounds = new RectangleF(left, top, (float)((item.AbsoluteMaximum - item.AbsoluteMinimum) * scaleHeight), RowHeight - 2);
				item.PixelWidth = item.RelativeWidth * scaleHeight;
				item.EstimatedPixelWidth = item.EstimatedRelativeWidth * scaleHeight;
				item.SetEstimatedDurationBarLocation(ClientRectangle.Left + (float)((item.RelativeEstimatedStartPosition - begPos) * scaleHeight), ItemsDurationBarHeight);
				item.SetDurationBarLocation(ClientRectangle.Left + (float)((item.RelativeStartPosition - begPos) * scaleHeight), ItemsDurationBarHeight);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bar indicating an item duration should be displayed on top of the items.
		/// </summary>
		/// <value>
		/// <c>true</c> if the bar indicating an item duration should be displayed on top of the items; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// If the time of the end of the item is not set, the duration will be calculated based on the control current time scale.
		/// </remarks>
		[Description("Specifies if a bar indicating the duration should be displayed on top of the items."),
		DefaultValue(true),
		Category("Timeline Items")]
		public bool ShowItemsDurationBar
		{
			// Only a real change triggers work, so assigning the same value does not cause a
			// redraw.
			get
			{
				return showItemsDurationBar;
			}
			set
			{
				if (showItemsDurationBar != value)
				{
					// Besides marking the UI dirty and redrawing, this setter calls ResizeControl;
					// the estimated-bar setter below does not.
					showItemsDurationBar = value;
					UIDirty();
					ResizeControl();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if a bar indicating the estimated duration should be displayed on top of the items.
		/// </summary>
		/// <value>
		/// <c>true</c> if the bar indicating the estimated duration should be displayed on top of the items; otherwise, <c>false</c>.
		/// </value>
		[Category("Timeline Items"),
		Description("Specifies if a bar indicating the estimated duration should be displayed on top of the items."),
		DefaultValue(false)]
		public bool ShowItemsEstimatedDurationBar
		{
			get
			{
				return showItemsEstimatedDurationBar;
			}
			set
			{
				if (showItemsEstimatedDurationBar != value)
				{
					// Marks the UI dirty and redraws, without resizing the control.
					showItemsEstimatedDurationBar = value;
					UIDirty();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text of the items should be displayed.
		/// </summary>
		/// <value>
		/// <c>true</c> if the text of the items should be displayed; otherwise, <c>false</c>.
		/// </value>
		[Description("Specifies if the text of the items should be displayed."),
		Category("Timeline Items"),
		DefaultValue(true)]
		public bool ShowLabel
		{
			get
			{
				return showLabel;
			}
			set
			{
				if (showLabel != value)
				{
					// Only a redraw follows. The label text also feeds GetItemWidth in AddRow, so
					// packing changes only when rows are next built.
					showLabel = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates how the items will be positioned on the rows of the control.
		/// </summary>
		[Description("Indicates how the items will be positioned on the rows of the control."), DefaultValue(ItemLayoutMode.NewRowOnOverlap)]
		public ItemLayoutMode ItemLayoutMode
		{
			get
			{
				return itemLayoutMode;
			}
			set
			{
				if (itemLayoutMode != value)
				{
					// AddRow reads this mode when it packs items into sub-rows.
					itemLayoutMode = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Indicates maximum number of characters displayed in an item.
		/// </summary>
		[Description("Indicates maximum number of characters displayed in an item."), DefaultValue(-1), Category("Timeline Items")]
		public int MaximumLabelLength
		{
			// -1 turns truncation off; see GetItemString.
			get
			{
				return maximumLabelLength;
			}
			set
			{
				if (maximumLabelLength != value)
				{
					// Takes effect through GetItemString on the next redraw.
					maximumLabelLength = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether multiselect is allowed.
		/// </summary>
		/// <value><c>true</c> if multiselect is allowed; otherwise, <c>false</c>.</value>
		[Description("Indicates whether multiselect is allowed"), DefaultValue(true), Category("Behavior")]
		public bool MultiSelect
		{
			get
			{
				return multiSelect;
			}
			set
			{
				// Stored without a redraw because it affects selection only.
				multiSelect = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if week numbers should be displayed in the upper header.
		/// </summary>
		/// <value>
		/// <c>true</c> if the week numbers should be displayed in the upper header; otherwise, <c>false</c>.
		/// </value>
		[DefaultValue(false), Description("Indicates whether week numbers should be displayed in the upper header."), Category("Timescale")]
		public bool ShowWeekNumbers
		{
			get { return showWeekNumbers; }
			set
			{
				if (showWeekNumbers != value)
				{
					showWeekNumbers = value;
					// Refreshes the headers only when the value actually changes.
					RefreshHeaders();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text used before the week number in the upper header when the <see cref="ShowWeekNumbers"/> property is set to true.
		/// </summary>
		/// <value>The week text.</value>
		[DefaultValue("Week"), Localizable(true), Description("The text used before the week number in the upper header when the ShowWeekNumbers property is set to true."), Category("Timescale")]
		public string WeekText
		{
			get { return weekText; }
			set
			{
				if (weekText != value)
				{
					// The headers are refreshed only when week numbers are shown, because the text
					// is not used otherwise.
					weekText = value;
					if (showWeekNumbers)
					{
						RefreshHeaders();
					}
				}
			}
		}

		/// <summary>
		/// Indicates the minimum allowed width for the items
		/// </summary>
		/// <value>The width of the min item.</value>
		[DefaultValue(20), Description("Indicates the minimum allowed width for the items"), Category("Timeline Items")]
		public int MinItemWidth
		{
			// Used as the fixed width in ItemSizeMode.FixedWidth; see GetItemWidth.
			get { return minItemWidth; }
			set
			{
				// The comparison runs before the clamp, so assigning 1 while the width is already
				// 2 stores 2 again and still redraws.
				if (minItemWidth != value)
				{
					// Values below 2 are raised to 2.
					if (value < 2)
					{
						value = 2;
					}
					minItemWidth = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets a string representation of the specified item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns></returns>
		internal string GetItemString(TimeLineItem item)
		{
			// Builds "prefix - text - suffix"; for example prefix "A", text "B" and suffix "C"
			// give "A - B - C", and an empty prefix or suffix drops its separator.
			string title = "";
			if (labelPrefix != string.Empty)
				title = labelPrefix + " - ";
			title += item.Text;

			if (labelSuffix != string.Empty)
				title = title + " - " + labelSuffix;

			// Replace the double spaces with simple ones.
			title = title.Replace("  ", " ");
			// Truncation keeps the first maximumLabelLength characters and appends "...". With a
			// limit of 5, "Hello World" becomes "Hello...", so the result can be three characters
			// longer than the limit.
			if (maximumLabelLength >= 0 && title.Length > maximumLabelLength)
				title = title.Remove(maximumLabelLength, title.Length - maximumLabelLength) + "...";
			return title;
		}

		/// <summary>
		/// Adds the items of the specified records to the specified row.
		/// </summary>
		/// <param name="value">The item's data.</param>
		/// <param name="g">The Graphics to use.</param>
		/// <param name="row">The row where to add this group.</param>
		/// <param name="itemNumber">The item number.</param>
		/// <param name="y">The starting Y coordinate</param>
		/// <returns></returns>
		int AddRow(Janus.Data.JanusRowCollection value, Graphics g, LayoutRow row, int itemNumber, int y)
		{
			// Counts the sub-rows created for this group row; it is stored on the row through
			// SetRecordCount at the end.
			int itemsCount = 0;
			// Each RangeRow tracks how far, in cells, its sub-row is already filled; the
			// collection lives only for this call, so packing starts fresh for each group.
			RangeRowCollection rows = new RangeRowCollection();
			// scaleHeight is the number of pixels per cell; dividing a measured pixel width by
			// it turns the label width into cells.
			float zoomFactor = scaleHeight;
			TextDrawer measure = new TextDrawer(!UseCompatibleTextRendering);
			measure.Alignment = StringAlignment.Center;
			measure.LineAlignment = StringAlignment.Near;

			TimeLineFormatStyle itemStyle = new TimeLineFormatStyle(itemFormatStyle);
			// A collapsed group row that serves as a row header packs all its items onto one
			// sub-row, and so does the AllItemsOnOneRow layout mode.
			bool allItemsOnOneRow = ShowLastGroupAsRowHeader && Groups.Count > 0 && !row.Expanded;
			if (!allItemsOnOneRow && itemLayoutMode == ItemLayoutMode.AllItemsOnOneRow)
				allItemsOnOneRow = true;
			bool groupAsRowHeader = ShowLastGroupAsRowHeader && Groups.Count > 0;
			// The index of the first sub-row this call adds, used later to size the shared row
			// header.
			int firstRowIndex = layoutEngine.Count;

			TimeLineItem item = null;
			foreach (Janus.Data.JanusRow r in value)
			{
				if (r.Visible)
				{
					// Each visible record is turned into a new item, and the item is tagged with
					// the group nesting level passed in as itemNumber.
					item = TimeLineDataProvider.GetTimeLineItem(r) ?? new TimeLineItem(r);

					item.SetLineNumber(itemNumber);

					object oStart = item.StartTime;
					DateTime start = item.EstimatedStartTime,
						estimatedEnd = item.EstimatedEndTime,
						end = item.EndTime;

					// Records whose start time is DBNull produce no item and no sub-row.
					if (oStart != System.DBNull.Value)
					{
						DateTime actualStart = DateTime.MinValue;

						try
						{
							// If the cast throws, the exception is swallowed and actualStart keeps
							// DateTime.MinValue.
							actualStart = (DateTime)oStart;
						}
						catch
						{
						}

						// Start positions are measured in cells from minDate, so items on every
						// row share one origin.
						double actualStartPosition = DateToPixel(minDate, actualStart);

						double startPosition;
						// With no estimated start, the estimated span is anchored at the actual
						// start.
						if (start != DateTime.MinValue)
							startPosition = DateToPixel(minDate, start);
						else
						{
							startPosition = actualStartPosition;
							start = actualStart;
						}

						string title = string.Empty;
						// With labels off, the title is empty and GetItemWidth measures only the
						// image and padding.
						if (showLabel)
						{
							title = GetItemString(item);
						}
						bool needNewRow = true;
						// In any layout mode other than these two, every item gets its own new
						// sub-row.
						if (allItemsOnOneRow || itemLayoutMode == ItemLayoutMode.NewRowOnOverlap)
						{
							foreach (RangeRow rangeRow in rows)
							{
								// In NewRowOnOverlap mode, the first sub-row whose filled end lies
								// at or before both the actual and the estimated start is reused;
								// when all items share one row, the first existing sub-row is
								// always reused.
								if (allItemsOnOneRow || (rangeRow.GetEnd() <= actualStartPosition && rangeRow.GetEnd() <= startPosition))
								{
									needNewRow = false;

									// The actual duration in cells; an end before the start,
									// including an unset end, gives a negative value, which is
									// clamped to 0 below.
									double itemWidth = DateToPixel(actualStart, end);

									//The width of the estimated interval in pixels
									double estimatedWidth;
									// No estimated end gives a zero estimated width. This width is
									// not clamped, so an estimated end before the estimated start
									// stays negative.
									if (estimatedEnd != DateTime.MinValue)
										estimatedWidth = DateToPixel(start, estimatedEnd);
									else
										estimatedWidth = 0;

									// The sub-row end becomes the largest of the label end, the
									// actual end and the estimated end. Example: start 10, label
									// 60 px at 20 px per cell gives 13; an actual width of 5 gives
									// 15; an estimated start 9 with width 3 gives 12; so the end
									// is 15.
									rangeRow.SetEnd(actualStartPosition + GetItemWidth(g, title, item, measure, itemStyle) / zoomFactor);

									if (itemWidth < 0)
										itemWidth = 0;

									item.RelativeWidth = itemWidth;
									item.EstimatedRelativeWidth = estimatedWidth;

									if (itemWidth + actualStartPosition > rangeRow.GetEnd())
										rangeRow.SetEnd(itemWidth + actualStartPosition);

									if (estimatedWidth + startPosition > rangeRow.GetEnd())
										rangeRow.SetEnd(startPosition + estimatedWidth);

									item.RelativeStartPosition = actualStartPosition;
									item.RelativeEstimatedStartPosition = startPosition;

									item.SetLocation(rangeRow.GetEnd());

									// AbsoluteMinimum is the earlier of the two starts and
									// AbsoluteMaximum is the sub-row end; CalculateItemBounds uses
									// this range for both the visibility test and the rectangle.
									if (item.RelativeStartPosition <= item.RelativeEstimatedStartPosition)
										item.AbsoluteMinimum = item.RelativeStartPosition;
									else
										item.AbsoluteMinimum = item.RelativeEstimatedStartPosition;

									item.AbsoluteMaximum = rangeRow.GetEnd();
									item.layoutRow = rangeRow.Row;
									// Stops at the first sub-row that fits, so an item is never
									// placed on two sub-rows.
									break;
								}
							}
						}
						// Create a new row for overlapping items
						if (needNewRow)
						{
							// No existing sub-row fit, or this is the first item, so a new record
							// row is created under the group row.
							itemsCount++;//Add a new row, increment
							LayoutRow newRow = new LayoutRow(RowType.Record, itemNumber, row);
							// With the last group shown as a row header, each new sub-row is
							// linked to the time line group row of its parent.
							if (groupAsRowHeader && row != null)
							{
								JanusGroupRow gr = row.Node as JanusGroupRow;
								TimeLineGroupRow tlGroupRow = gr == null ? null : dataManager.GetTimeLineGroupRow(gr);
								newRow.GroupRow = tlGroupRow;
							}
							RangeRow rangeRow = rows.Add();
							rangeRow.Row = newRow;
							item.layoutRow = newRow;

							// The same width and end rules as the reuse branch above, applied to
							// the new sub-row.
							double itemWidth = DateToPixel(actualStart, end);

							//The width of the estimated interval in pixels
							double estimatedWidth;
							if (estimatedEnd != DateTime.MinValue)
								estimatedWidth = DateToPixel(start, estimatedEnd);
							else
								estimatedWidth = 0;

							rangeRow.SetEnd(actualStartPosition + GetItemWidth(g, title, item, measure, itemStyle) / zoomFactor);

							if (itemWidth < 0)
								itemWidth = 0;

							item.RelativeWidth = itemWidth;
							item.EstimatedRelativeWidth = estimatedWidth;

							if (itemWidth + actualStartPosition > rangeRow.GetEnd())
								rangeRow.SetEnd(itemWidth + actualStartPosition);

							if (estimatedWidth + startPosition > rangeRow.GetEnd())
								rangeRow.SetEnd(startPosition + estimatedWidth);

							item.RelativeStartPosition = actualStartPosition;
							item.RelativeEstimatedStartPosition = startPosition;

							item.SetLocation(rangeRow.GetEnd());

							if (item.RelativeStartPosition <= item.RelativeEstimatedStartPosition)
								item.AbsoluteMinimum = item.RelativeStartPosition;
							else
								item.AbsoluteMinimum = item.RelativeEstimatedStartPosition;

							item.AbsoluteMaximum = rangeRow.GetEnd();

							layoutEngine.Add(newRow);

							// y advances by one row height for each sub-row added, and the caller
							// receives it as the next starting Y.
							y += RowHeight;
						}
					}
				}
			}

			if (groupAsRowHeader)
			{
				// The first sub-row of the group carries a header tall enough for all its
				// sub-rows, and the others get empty header bounds.
				LayoutRow rh = layoutEngine[firstRowIndex];
				int groupRowWidth = RowHeaderWidth;
				// The header is indented by rowIndent for each nesting level.
				int groupRowX = ClientRectangle.Left + rowIndent * itemNumber;
				// The height allows for the one-pixel overlap between sub-rows: three sub-rows at
				// RowHeight 20 give 60 - 2 = 58.
				Rectangle rect = new Rectangle(groupRowX, 0, groupRowWidth, RowHeight * (layoutEngine.Count - firstRowIndex) - ((layoutEngine.Count - (firstRowIndex + 1))));
				rh.TextBounds = rect;
				for (int i = firstRowIndex + 1; i < layoutEngine.Count; i++)
				{
					LayoutRow hiddenRow = layoutEngine[i];
					hiddenRow.TextBounds = Rectangle.Empty;
				}
			}

			row.SetRecordCount(itemsCount);
			// itemStyle is a copy made for this call, so its resources are released here once all
			// items have been measured.
			itemStyle.DisposeStyleCachedData();

			return y;
		}

		/// <summary>
		/// Gets the width to use for the specified item.
		/// </summary>
		/// <param name="g">The Graphics to use.</param>
		/// <param name="text">The text displayed in the item.</param>
		/// <param name="item">The item.</param>
		/// <param name="measure">The measurer used for the text.</param>
		/// <param name="style">The base format style of the item.</param>
		/// <returns>The computed width.</returns>
		internal float GetItemWidth(Graphics g, string text, TimeLineItem item, TextDrawer measure, TimeLineFormatStyle style)
		{
			// In duration-based mode, text and images are ignored and every item gets
			// minItemWidth pixels.
			if (ItemSizeMode == ItemSizeMode.DurationBased)
				return minItemWidth;

			float width = 0;
			// The width starts with the item's own image, if any.
			width += GetImageWidth(item);

			TimeLineFormatStyle itemStyle = style;
			// The item's own format style is layered over the base style only when it has
			// settings.
			if (item.FormatStyle.ShouldSerialize())
				itemStyle = itemStyle.ApplyStyle(item.FormatStyle);

			TimeLineFormatStyle fsMerged = itemStyle;
			// Every enabled condition that matches contributes. A condition with AllowMerge builds
			// on the styles merged so far, while one without it starts again from the item style,
			// dropping earlier merges.
			foreach (TimeLineFormatCondition fc in formatConditions)
			{
				if (fc.Enabled && fc.EvaluateItem(item))
				{
					// A condition's image counts only when the item has no image width yet, so at
					// most one image adds to the width.
					if (width == 0)
					{
						if (fc.ImageIndex != -1 || fc.ImageKey.Length > 0)
						{
							ImageList imageList = GetItemImageList();
							if (imageList != null)
							{
								// A condition image counts when its key is in the list or its
								// index is inside the list's range; the list's common image width
								// is used.
								if (imageList.Images.ContainsKey(fc.ImageKey))
									width = imageList.ImageSize.Width;
								else if (fc.ImageIndex >= 0 && fc.ImageIndex < (imageList.Images.Count))
									width = imageList.ImageSize.Width;
							}
						}
					}
					if (fc.AllowMerge)
						fsMerged = fsMerged.ApplyStyle(fc.FormatStyle);
					else
						fsMerged = itemStyle.ApplyStyle(fc.FormatStyle);
				}
			}

			// Adds a two-pixel gap between the image and the text. For example, a 16-pixel image
			// and 40 pixels of text give 16 + 2 + 40 + 2 = 60.
			if (width > 0)
				width += 2;

			// The text is measured with the font of the fully merged style, plus two pixels of
			// padding.
			width += measure.MeasureString(g, text, fsMerged.GetFont(Font), 0).Width + 2;
			fsMerged.DisposeStyleCachedData();
			itemStyle.DisposeStyleCachedData();

			return width;
		}

		internal double DateToPixel(DateTime first, DateTime now)
		{
			// Returns the distance from first to now in bottom-tier cells, not pixels; callers
			// multiply it by scaleHeight. The result is negative when now is earlier than
			// first.
			double df = 0;
			int diff;
			int maxDays, currentDays;
			TimeSpan diffDatesTicks, diffDates;
			switch (BottomTier.Interval)
			{
				case TimeLineInterval.Year:
					// Whole years divided by Count, plus the day-of-year difference as a fraction
					// of a year sized by now's year. Example with Count 1: 1 Jan 2021 to 2 Jul
					// 2022 (day 183, not a leap year) gives 1 + 182/365 ≈ 1.499.
					df = (now.Year - first.Year) / (double)BottomTier.Count;
					diff = now.DayOfYear - first.DayOfYear;
					if (DateTime.IsLeapYear(now.Year))
						df += (double)diff / 366.0 / (float)BottomTier.Count;
					else
						df += (double)diff / 365.0 / (float)BottomTier.Count;
					break;
				case TimeLineInterval.Month:
					// first is moved to the 1st of its month, but its original day is kept in diff
					// so the day fraction is still measured from it.
					diff = first.Day;
					first = new DateTime(first.Year, first.Month, 1);
					df = now.Year - first.Year;
					df *= 12.0 / bottomTier.Count;
					df += (double)(now.Month - first.Month) / (double)bottomTier.Count;

					// Example with Count 1: 10 Mar to 25 May of the same year gives 0 + 2 + 15/31
					// ≈ 2.48; the fraction uses the length of now's month.
					maxDays = DateTime.DaysInMonth(now.Year, now.Month);
					currentDays = now.Day - diff;
					df += (double)currentDays / (double)maxDays / bottomTier.Count;
					break;
				case TimeLineInterval.Week:
					DateTime now1 = now.Date;
					diffDates = now1.Subtract(first.Date);
					// With unitSeconds set to 7 × 86400 × Count, this reduces to days / (7 ×
					// Count); for example, 14 days with Count 1 gives 2.0.
					df = diffDates.TotalDays / 7 * (86400.0 / (unitSeconds / 7.0));

					diffDates = now.TimeOfDay;
					diffDatesTicks = first.TimeOfDay;
					// Adds the difference in time of day as a fraction of a week, so times within
					// the same week keep their offset.
					df += (diffDates.TotalDays - diffDatesTicks.TotalDays) / 7 * (86400.0 / (unitSeconds / 7.0));

					break;
				default:
					diffDatesTicks = now.Date.Subtract(first.Date);
					// Whole days plus the time-of-day difference, scaled by the seconds in one
					// cell. With Hour and Count 1 (3600 seconds), one day gives 24 cells.
					df = diffDatesTicks.TotalDays * (86400.0 / unitSeconds);
					df += (now.TimeOfDay.TotalDays - first.TimeOfDay.TotalDays) * (86400.0 / unitSeconds);
					break;
			}
			return df;
		}

		/// <summary>
		/// Initializes the current control.
		/// </summary>
		private void InitUI()
		{
			timescaleInvalid = false;
			// Each shown tier is its font height plus 14 pixels tall, and a hidden tier gets
			// height 0.
			if (timescaleTiers == Janus.Windows.TimeLine.TimescaleTiers.ThreeTiers)
			{
				TopTier.Height = ((int)topTier.Font.Height) + 14;
				// The width of "000" is measured in the font of the topmost shown tier; with one
				// tier only, this value is not set here.
				dataCellMaxVisualized = TextRenderer.MeasureText("000", topTier.Font, Size.Empty).Width;
			}
			else
			{
				TopTier.Height = 0;
			}

			if (timescaleTiers != Janus.Windows.TimeLine.TimescaleTiers.OneTier)
			{
				MiddleTier.Height = ((int)middleTier.Font.Height) + 14;
				if (this.TimescaleTiers==Janus.Windows.TimeLine.TimescaleTiers.TwoTiers)
					dataCellMaxVisualized = TextRenderer.MeasureText("000", MiddleTier.Font, Size.Empty).Width;
			}
			else
			{
				MiddleTier.Height = 0;
			}

			BottomTier.Height = (int)bottomTier.Font.Height + 14;

			bottomDataCellMaxVisualized = TextRenderer.MeasureText("000", BottomTier.Font, Size.Empty).Width;

			// The header height is the sum of the tier heights, and hidden tiers add nothing.
			SetHeaderHeight(TopTier.Height + MiddleTier.Height + BottomTier.Height);

			pageDirty = false;
			// The unit recalculation runs only after the bottom tier has been marked dirty, and
			// the flag is cleared at the end so it runs once per change.
			if (BottomTier.IsValid)
			{
				//Make this strange adjustments for days.
				if (BottomTier.Interval == TimeLineInterval.Day)
				{
					// For day cells, the range start is snapped to midnight and an end with a time
					// of day is rounded up to the next midnight; for example, 14:30 on the 5th
					// becomes 00:00 on the 6th.
					dateRange.Start = dateRange.Start.Date;
					if (dateRange.End.TimeOfDay != TimeSpan.Zero)
						dateRange.End = dateRange.End.Date.AddDays(1);
				}

				// Called before unitSeconds is recalculated below, so it sees the value from
				// the previous interval.
				AutosizeToFit();

				switch (BottomTier.Interval)
				{
					case TimeLineInterval.Hour:
						{
							unitSeconds = 3600;
							break;
						}
					case TimeLineInterval.Day:
						{
							unitSeconds = 86400;
							break;
						}
					case TimeLineInterval.Week:
						{
							unitSeconds = 7 * 86400;
							break;
						}

					case TimeLineInterval.Second:
						{
							unitSeconds = 1;
							break;
						}

					case TimeLineInterval.Minute:
						{
							unitSeconds = 60;
							break;
						}

					case TimeLineInterval.Year:
					case TimeLineInterval.Month:
						{
							// Year and Month positions come from calendar arithmetic in
							// DateToPixel; 86400 is only a base here, and FirstDate is snapped to
							// the start of firstDate's day.
							FirstDate = firstDate.Date;
							unitSeconds = 86400;
							break;
						}
				}
				// The cell length is scaled by Count; for example, Hour with Count 2 gives 7200
				// seconds per cell.
				unitSeconds *= BottomTier.Count;
				endTime = dateRange.End;

				Invalidate();
				ResizeControl();
				BottomTier.IsValid = false;
			}
		}

		/// <summary>
		/// Gets the preferred height of the TimeLine control.
		/// </summary>
		/// <value>
		/// The height needed to display all of the items.
		/// </value>
		[Browsable(false)]
		public int DesiredHeight
		{
			get
			{
				// Pending layout work is flushed first so the row list is current.
				if (calcDirty || resizeDirty)
				{
					Update();
				}

				int height = GetHeaderHeight();

				// foundGroup records whether the last counted group row is expanded; records and
				// deeper groups are counted only beneath an expanded group.
				bool foundGroup = true;
				int lastGroupIndex = 0;
				foreach (LayoutRow row in layoutEngine)
				{
					if (row.RowType == RowType.Group)
					{
						// A group row counts when the previous group was expanded, or when it sits
						// at the same or a higher level than the last counted group, that is a
						// sibling or an ancestor.
						if (row.GroupRow.Group != null && (foundGroup || row.GroupRow.Group.Index <= lastGroupIndex))
						{
							// The last group level, when shown as a row header, takes RowHeight
							// instead of the group row height.
							if ((row.GroupRow.Group != null && row.GroupRow.Group.Index != Groups.Count - 1) || (!ShowLastGroupAsRowHeader))
							{
								foundGroup = row.Expanded;
								height += groupHeaderHeight;
							}
							else
							{
								height += RowHeight;
								foundGroup = row.Expanded;
							}
							lastGroupIndex = row.GroupRow.Group.Index;
						}
					}
					else if (foundGroup && row.RowType == RowType.Record)
					{
						// Example: a 60-pixel header, one expanded group row of 22 pixels and
						// three records at RowHeight 20 give 60 + 22 + 60 = 142.
						height += RowHeight;
					}
				}

				return height;
			}
		}

		/// <summary>
		/// Calculates the rectangle for all 3 timescale tiers.
		/// </summary>
		private void DrawTimescaleTiers()
		{
			// tRight actually holds the left edge; tiers are stacked from the top of the client
			// area.
			int tRight, tTop;
			Rectangle tRectangle = ClientRectangle;
			tTop = tRectangle.Top;
			tRectangle = ClientRectangle;
			tRight = tRectangle.Left;
			// Each shown tier spans the full client width and is followed by a one-pixel gap;
			// hidden tiers get empty bounds.
			if (timescaleTiers == Janus.Windows.TimeLine.TimescaleTiers.ThreeTiers)
			{
				TopTier.Bounds = new Rectangle(tRight, tTop, ClientRectangle.Width, TopTier.Height);
				tTop += TopTier.Height + 1;
			}
			else
			{
				TopTier.Bounds = Rectangle.Empty;
			}

			if (timescaleTiers != Janus.Windows.TimeLine.TimescaleTiers.OneTier)
			{
				MiddleTier.Bounds = new Rectangle(tRight, tTop, ClientRectangle.Width, MiddleTier.Height);
				tTop += middleTier.Height + 1;
			}
			else
			{
				MiddleTier.Bounds = Rectangle.Empty;
			}

			BottomTier.Bounds = new Rectangle(tRight, tTop, ClientRectangle.Width, BottomTier.Height);
		}

		void RefreshScrollBars()
		{
			layoutPending = false;
			// The tier bounds are laid out first because everything below is positioned from the
			// client area.
			DrawTimescaleTiers();

			int dataCellCount = GetVisibleRowCount();
			if (rows != null && rows.Count > 0)
			{
				// Vertical paging covers the display row indexes, with one page equal to the
				// number of rows that fit and the current bar position kept.
				InitVerticalScroll(0, rows.Count - 1, dataCellCount, VerticalScrollingBar.Value);
			}
			else
			{
				// With no rows, the page size is the number of rows (RowHeight - 1 apart) that fit
				// below the header.
				InitVerticalScroll(0, 0, (ClientRectangle.Height - GetHeaderHeight()) / (RowHeight - 1), 0);
			}
			// Showing or hiding the bar changes the client area, so the method calls itself again
			// and stops; the second pass sees a bar state that already matches and goes on.
			if (dataCellCount >= rows.Count)
			{
				if (AllowVerticalScroll)
				{
					AllowVerticalScroll = false;
					RefreshScrollBars();
					return;
				}
			}
			else if (!AllowVerticalScroll)
			{
				AllowVerticalScroll = true;
				RefreshScrollBars();
				return;
			}

			// begPos is the number of cells from minDate to the first visible date;
			// CalculateItemBounds subtracts it from every item position.
			begPos = DateToPixel(minDate, firstDate);
			// The number of whole cells that fit across the client width, using integer division.
			int columnsCount = ClientRectangle.Width / scaleHeight;

			startVisiblePixelX = ClientRectangle.Left;

			// diffBetweenDates is the number of bottom-tier cells between MinDate and MaxDate;
			// years and months ignore Count.
			int diffBetweenDates = 0;
			switch (BottomTier.Interval)
			{
				case TimeLineInterval.Year:
					diffBetweenDates = MaxDate.Year - MinDate.Year;
					break;
				case TimeLineInterval.Month:
					int diffMonths = MaxDate.Year - MinDate.Year;
					diffBetweenDates = diffMonths * 12 + (MaxDate.Month - MinDate.Month);
					break;
				default:
					TimeSpan dateDiff = MaxDate.Subtract(MinDate);
					long dt1 = dateDiff.Ticks;
					// The tick difference is divided by the ticks in one cell (10,000,000 ticks
					// per second) and rounded up; for example, 5 h 30 min with one-hour cells
					// gives 6.
					diffBetweenDates = (int)(dt1 / (unitSeconds * 10000000L));
					if ((dt1 % (unitSeconds * 10000000L)) != 0)
						diffBetweenDates++;
					break;
			}

			// At least one cell, so the scroll maximum below is never negative.
			if (diffBetweenDates == 0)
				diffBetweenDates++;

			DateTime dateOfFirstColumn = _CalcGroupDate(firstDate, BottomTier.Interval, BottomTier.Count);
			switch (BottomTier.Interval)
			{
				case TimeLineInterval.Second:
					// -1 marks dataCellMaxSize as not yet computed, so each of these blocks runs
					// once until it is reset to -1.
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates > 365)
							dataCellMaxSize = (120 + columnsCount / 2) * 11;
						else
							dataCellMaxSize = (int)FirstDate.Subtract(MinDate).TotalSeconds * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
					}
					if (dateOfFirstColumn != firstDate)
					{
						// startVisiblePixelX moves left by the part of the first cell before
						// firstDate, so drawing starts partly off screen and lines up with the cell
						// grid.
						startVisiblePixelX -= (float)firstDate.Subtract(dateOfFirstColumn).TotalSeconds / unitSeconds * scaleHeight;
					}
					// Ranges over 365 cells cap the scroll maximum at a fixed count plus the
					// visible columns, tripled when more than 40 columns are visible.
					if (diffBetweenDates > 365)
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 180 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
					}
					else
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					break;
				case TimeLineInterval.Minute:
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates > 365)
							dataCellMaxSize = (77 + columnsCount / 2) * 11;
						else
							dataCellMaxSize = (int)FirstDate.Subtract(MinDate).TotalMinutes * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
					}
					if (dateOfFirstColumn != firstDate)
					{
						startVisiblePixelX -= (float)firstDate.Subtract(dateOfFirstColumn).TotalSeconds / unitSeconds * scaleHeight;
					}
					else
					{
						// When firstDate matches the column date, only the seconds part is taken
						// off.
						startVisiblePixelX -= (float)firstDate.TimeOfDay.Seconds / unitSeconds * scaleHeight;
					}
					if (diffBetweenDates > 365)
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 180 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
					}
					else
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					break;
				case TimeLineInterval.Hour:
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates > 365)
							dataCellMaxSize = (77 + columnsCount / 2) * 11;
						else
							dataCellMaxSize = (int)FirstDate.Subtract(MinDate).TotalHours * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
					}
					if (dateOfFirstColumn != firstDate)
					{
						startVisiblePixelX -= (float)firstDate.Subtract(dateOfFirstColumn).TotalSeconds / unitSeconds * scaleHeight;
					}
					else
					{
						// When firstDate matches the column date, the minutes and seconds within the
						// hour are taken off.
						startVisiblePixelX -= (float)((firstDate.TimeOfDay.Minutes) * 60 + firstDate.TimeOfDay.Seconds) / unitSeconds * scaleHeight;
					}
					if (diffBetweenDates > 365)
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 154 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
					}
					else
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					break;

				case TimeLineInterval.Month:
					{
						if (dataCellMaxSize == -1)
						{
							if (diffBetweenDates > 365)
								dataCellMaxSize = 12 + columnsCount / 2;
							else
							{
								// The starting scroll value is based on the number of whole months
								// from MinDate to FirstDate.
								int diffMonths = (FirstDate.Year - MinDate.Year) * 12 + (FirstDate.Month - MinDate.Month);
								dataCellMaxSize = diffMonths * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
							}
							HorizontalScrollingBar.SmallChange = 11;
							HorizontalScrollingBar.LargeChange = 11;
						}

						// The day offset within the month uses the length of FirstDate's month.
						int maxDays = DateTime.DaysInMonth(FirstDate.Year, FirstDate.Month);

						if (dateOfFirstColumn.Month != firstDate.Month || dateOfFirstColumn.Year != firstDate.Year)
						{
							// Whole years and months between the column date and firstDate are taken
							// off first, each divided by Count, and then the day within the month.
							startVisiblePixelX -= (float)((firstDate.Year - dateOfFirstColumn.Year) * 12) * scaleHeight / BottomTier.Count;
							startVisiblePixelX -= (float)(firstDate.Month - dateOfFirstColumn.Month) * scaleHeight / bottomTier.Count;
						}
						startVisiblePixelX -= ((firstDate.Day - 1) * ((float)scaleHeight / maxDays)) / BottomTier.Count;
						if (diffBetweenDates > 365)
						{
							if (columnsCount > 40)
								columnsCount *= 3;
							InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 24 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
						}
						else
						{
							InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
						}

						break;
					}
				case TimeLineInterval.Week:
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates > 365)
							dataCellMaxSize = (23 + columnsCount / 2) * 11;
						else
							dataCellMaxSize = (int)(FirstDate.Subtract(MinDate).TotalDays / 7) * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
					}
					// Week cells always subtract the full offset from the column date to firstDate.
					startVisiblePixelX -= (float)firstDate.Subtract(dateOfFirstColumn).TotalSeconds / unitSeconds * scaleHeight;
					if (diffBetweenDates > 365)
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 46 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
					}
					else
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					break;

				case TimeLineInterval.Year:
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates <= 365)
						{
							// Visible dates after MinDate add one more cell of scroll units.
							dataCellMaxSize = (FirstDate.Year - MinDate.Year) * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
							if (firstDate.Subtract(MinDate).TotalDays > 0)
								dataCellMaxSize += 11;
						}
						else
							dataCellMaxSize = 12 + columnsCount / 2;
					}
					if (dateOfFirstColumn.Year != firstDate.Year)
					{
						startVisiblePixelX -= (float)(firstDate.Year - dateOfFirstColumn.Year) * scaleHeight / bottomTier.Count;
					}
					// The day-of-year offset uses FirstDate's year to choose between 365 and 366
					// days.
					if (DateTime.IsLeapYear(FirstDate.Year))
						startVisiblePixelX -= (firstDate.DayOfYear - 1) * ((float)scaleHeight / 366);
					else
						startVisiblePixelX -= (firstDate.DayOfYear - 1) * ((float)scaleHeight / 365);
					if (diffBetweenDates > 365)
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						// Here the page size is the client width divided by 300, not by
						// scaleHeight.
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 24 + columnsCount), ClientRectangle.Width / 300, dataCellMaxSize);
					}
					else
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					break;
				case TimeLineInterval.Day:
					if (dataCellMaxSize == -1)
					{
						HorizontalScrollingBar.SmallChange = 11;
						HorizontalScrollingBar.LargeChange = 11;
						if (diffBetweenDates <= 365)
							dataCellMaxSize = (int)FirstDate.Subtract(MinDate).TotalDays * 100 / diffBetweenDates * diffBetweenDates / 100 * 11;
						else
							dataCellMaxSize = (41 + columnsCount / 2) * 11;
					}

					if (dateOfFirstColumn != firstDate)
					{
						startVisiblePixelX -= (float)firstDate.Subtract(dateOfFirstColumn).TotalSeconds / unitSeconds * scaleHeight;
					}
					else
					{
						// When firstDate matches the column date, the time of day is taken off; with
						// 30-pixel cells and firstDate at noon, that is 15 pixels.
						startVisiblePixelX -= (float)firstDate.TimeOfDay.TotalSeconds / unitSeconds * scaleHeight;
					}

					if (diffBetweenDates <= 365)
					{
						InitHorizontalScroll(0, diffBetweenDates - 1, ClientRectangle.Width / scaleHeight, dataCellMaxSize, false);
					}
					else
					{
						if (columnsCount > 40)
							columnsCount *= 3;
						InitHorizontalScroll(0, Math.Min(diffBetweenDates - 1, 82 + columnsCount), ClientRectangle.Width / scaleHeight, dataCellMaxSize);
					}
					break;
			}

			// The thumb tracks moves relative to its last position (lastHorizontalScrollValue): when the start value lies
			// past an end of the range, it is put in the middle, so the bar can move both ways
			// while dates remain on both sides.
			if (HorizontalScrollingBar.Value >= HorizontalScrollingBar.Max && firstDate.AddSeconds(unitSeconds) < MaxDate
				|| HorizontalScrollingBar.Value <= HorizontalScrollingBar.Min && firstDate > MinDate)
			{
				HorizontalScrollingBar.Value = (HorizontalScrollingBar.Min + HorizontalScrollingBar.Max) / 2;
				dataCellMaxSize = HorizontalScrollingBar.Value;
			}
			this.lastHorizontalScrollValue = HorizontalScrollingBar.Value;

			switch (BottomTier.Interval)
			{
				case TimeLineInterval.Year:
					{
						// The last visible date is firstDate plus the cells that fit, plus one; for
						// example, 600 pixels at 30 pixels per cell with Count 1 gives 21 years.
						SetLastDate(firstDate.AddYears((int)((float)ClientRectangle.Width / scaleHeight * BottomTier.Count) + 1));
						break;
					}
				case TimeLineInterval.Month:
					{
						SetLastDate(firstDate.AddMonths((int)((float)ClientRectangle.Width / (float)scaleHeight * BottomTier.Count) + 1));
						break;
					}
				default:
					{
						// Here the visible cells are converted to seconds, plus one cell: 600 / 30
						// × 3600 + 3600 = 75,600 seconds, that is 21 hours.
						SetLastDate(firstDate.AddSeconds((double)((float)(ClientRectangle.Width / (float)scaleHeight) * unitSeconds + unitSeconds)));
						break;
					}
			}

			// The bar is hidden when the whole range from MinDate to MaxDate is already visible.
			if (FirstDate <= MinDate && lastDate >= MaxDate)
				AllowHorizontalScroll = false;
			else
				AllowHorizontalScroll = true;

			// firstCellX keeps the x of the first visible cell, where the bottom tier starts drawing.
			firstCellX = startVisiblePixelX;
			// endPos is set before item bounds are computed so the visible range is current.
			endPos = DateToPixel(minDate, lastDate);

			CalculateItemBounds();

			if (GetSelectedItem() != null && highlight != null)
			{
				Rectangle highlightBounds = TimeLineHelper.ToRectangle(GetSelectedItem().itemBounds);
				// The highlight is clipped on the left at the indent of the selected item's line
				// and on the right at the client edge; each edge flag is cleared when that side is
				// cut.
				int minX = ClientRectangle.Left + rowIndent * GetSelectedItem().GroupLevel + 1;

				if (highlightBounds.X < minX)
				{
					// Example: minX 41 and a highlight at X 30 with width 100 give X 41, width 89,
					// and HighlightLeft false.
					int dif = minX - highlightBounds.X;
					highlight.HighlightLeft = false;
					highlightBounds.Width -= dif;
					highlightBounds.X = minX;
				}
				else
					highlight.HighlightLeft = true;

				if (highlightBounds.Right > ClientRectangle.Right)
				{
					int dif = highlightBounds.Right - ClientRectangle.Right;
					highlight.HighlightRight = false;
					highlightBounds.Width -= dif;
				}
				else
					highlight.HighlightRight = true;

				highlight.Bounds = highlightBounds;
			}

			// Clearing this flag stops DesiredHeight from calling Update again until layout is
			// marked dirty.
			calcDirty = false;
		}

		/// <summary>
		/// Gets the format style to use for the specified date range.
		/// </summary>
		/// <param name="item">The date range.</param>
		/// <param name="inputStyle">The style used for working time.</param>
		/// <param name="secondInputStyle">The style used for non-working time.</param>
		/// <returns></returns>
		internal TimeLineFormatStyle GetTimeTileFormatStyle(DateRange item, TimeLineFormatStyle inputStyle, TimeLineFormatStyle secondInputStyle)
		{
			TimeLineFormatStyle resultFormatStyle = null;
			// Looks up the working-hour tile for the range; the result may be null.
			TimeLineHourRange hourRange = this.WorkingHourSchema.GetWorkingHoursRange(item);
			// Non-working time takes the second style and working time takes the first.
			if (IsNonWorkingItem(hourRange, item.Start, item.End.Subtract(item.Start)))
			{
				resultFormatStyle=secondInputStyle;
			}
			else
			{
				resultFormatStyle=inputStyle;
			}
			// When a matching hour range exists, its own style is layered over the chosen one.
			if (hourRange != null)
				resultFormatStyle = resultFormatStyle.ApplyStyle(hourRange.FormatStyle);
			return resultFormatStyle;
		}
	}
}
