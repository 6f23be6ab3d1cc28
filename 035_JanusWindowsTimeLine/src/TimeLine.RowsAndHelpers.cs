/*
 * Row list and shared helpers of the timeline control. BuildRowList() turns the row tree that BuildLayoutRows() builds in
 * layoutEngine into rows, the list of rows that expanded groups show, numbers them and stacks them
 * below the timescale from the first visible row (firstVisibleRow) down; rows before it get bounds above the
 * client area. The group and hot-tracking helpers, the inherited colours used by the item styles
 * and the small refresh steps that the property setters call sit here too.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
		private TimeLineFormatStyle dropDownCalendarStyle = new TimeLineFormatStyle();
		private bool isSelectionChanged;
		private object designTimeList;
		private GroupMode defaultRowAreCollapsed = GroupMode.Expanded;
		private TimeLineItem hotItem;
		private ItemHighlight highlight;
		private TimeLineItem dropTarget;
		// The dates the items span and the end of the last bottom-tier cell laid out.
		private DateRange dateRange = new DateRange(DateTime.Today, DateTime.Today.AddDays(1));
		private DateTime endTime;

		/// <summary>
		/// Rebuilds rows from layoutEngine. A row is listed when every group above it is expanded;
		/// with ShowLastGroupAsRowHeader the rows of the last group level are not listed as group
		/// rows, their record rows carry the header. Bounds follow from the first visible row firstVisibleRow:
		/// group rows are groupHeaderHeight tall, record rows RowHeight, and neighbours share one
		/// pixel.
		/// </summary>
		internal void BuildRowList()
		{
			ArrayList list = new ArrayList();
			if (layoutEngine != null)
			{
				foreach (LayoutRow row in layoutEngine)
				{
					row.Bounds = Rectangle.Empty;
					row.RowIndex = -1;
					if (row.RowType == RowType.SourceRow)
						continue;
					JanusGroupRow groupRow = row.Node as JanusGroupRow;
					if (row.RowType == RowType.Group && groupRow != null)
					{
						row.GroupRow = dataManager.GetTimeLineGroupRow(groupRow);
						row.Text = row.GroupRow.GroupCaption;
					}
					if (!IsRowShown(row))
						continue;
					if (row.RowType == RowType.Group && ShowLastGroupAsRowHeader && Groups.Count > 0 && row.GroupIndex == Groups.Count - 1)
						continue;
					row.RowIndex = list.Count;
					row.Indent = GetRowLevel(row);
					list.Add(row);
				}
			}
			rows = list;
			int first = 0;
			if (firstVisibleRow != null && rows.Contains(firstVisibleRow))
				first = firstVisibleRow.RowIndex;
			else
				firstVisibleRow = rows.Count > 0 ? (LayoutRow)rows[0] : null;
			int top = base.GetHeaderHeight() + base.ClientRectangle.Top + 1;
			for (int i = first; i < rows.Count; i++)
			{
				LayoutRow row = (LayoutRow)rows[i];
				int height = GetLayoutRowHeight(row);
				SetRowBounds(row, top, height);
				top += height - 1;
			}
			emptyAreaTop = top;
			top = base.GetHeaderHeight() + base.ClientRectangle.Top + 1;
			for (int i = first - 1; i >= 0; i--)
			{
				LayoutRow row = (LayoutRow)rows[i];
				int height = GetLayoutRowHeight(row);
				top -= height - 1;
				SetRowBounds(row, top, height);
			}
			layoutPending = true;
		}

		// A row is shown when none of the group rows above it is collapsed; a collapsed row header
		// keeps its row, with all its items on it.
		private bool IsRowShown(LayoutRow row)
		{
			LayoutRow parent = row.ParentRow;
			while (parent != null)
			{
				if (parent.RowType == RowType.Group && !parent.Expanded && !(ShowLastGroupAsRowHeader && parent.GroupIndex == Groups.Count - 1))
					return false;
				parent = parent.ParentRow;
			}
			return true;
		}

		// The number of group rows above the row; a row header's hidden group row is not one.
		private int GetRowLevel(LayoutRow row)
		{
			int level = 0;
			LayoutRow parent = row.ParentRow;
			while (parent != null)
			{
				if (parent.RowType == RowType.Group && !(ShowLastGroupAsRowHeader && parent.GroupIndex == Groups.Count - 1))
					level++;
				parent = parent.ParentRow;
			}
			return level;
		}

		private int GetLayoutRowHeight(LayoutRow row)
		{
			if (row.RowType == RowType.Group)
				return groupHeaderHeight;
			return RowHeight;
		}

		private void SetRowBounds(LayoutRow row, int top, int height)
		{
			int left = base.ClientRectangle.Left;
			row.Bounds = new Rectangle(left, top, base.ClientRectangle.Right - left, height);
			int indent = groupIndent * row.Indent;
			if (row.RowType == RowType.Group)
			{
				row.ExpandGlyphBounds = new Rectangle(left + indent + (groupIndent - 12) / 2, top + (height - 12) / 2, 12, 12);
				row.TextBounds = new Rectangle(left + indent, top, Math.Max(0, base.ClientRectangle.Right - left - indent), height);
			}
			else if (ShowLastGroupAsRowHeader && Groups.Count > 0)
			{
				if (row.TextBounds != Rectangle.Empty || row.GroupRow != null)
					row.TextBounds = new Rectangle(left + indent, top, RowHeaderWidth, row.TextBounds.Height > 0 ? row.TextBounds.Height : height);
			}
		}

		/// <summary>
		/// Gives the row the focus and scrolls it into view.
		/// </summary>
		private void FocusRow(LayoutRow row)
		{
			if (row == null)
				return;
			focusedRow = row;
			if (row.RowType == RowType.Group && row.GroupRow != null)
				SetSelection(row);
			if (rows != null && base.VerticalScrollingBar != null)
			{
				if (row.RowIndex < base.VerticalScrollingBar.Value)
					base.VerticalScrollingBar.Value = row.RowIndex;
				else if (row.RowIndex >= base.VerticalScrollingBar.Value + Math.Max(1, base.VerticalScrollingBar.LargeChange))
					base.VerticalScrollingBar.Value = Math.Max(0, row.RowIndex - base.VerticalScrollingBar.LargeChange + 1);
			}
			Invalidate();
		}

		/// <summary>
		/// Rebuilds the rows after a group was expanded or collapsed.
		/// </summary>
		private void UpdateGroupRows()
		{
			BuildRowList();
			Invalidate();
		}

		private void UpdateGroup()
		{
			BuildLayoutRows();
		}

		private void UpdateFilterRow()
		{
			BuildLayoutRows();
		}

		/// <summary>
		/// Gets whether a group row may take dragged items: only with AllowItemDrag.All and a row
		/// under a group.
		/// </summary>
		private bool CanChangeGroup(TimeLineGroupRow groupRow)
		{
			return groupRow != null && (this.allowItemDrag & AllowItemDrag.All) == AllowItemDrag.All;
		}

		/// <summary>
		/// The item under the pointer is hot-tracked: it is repainted with the hot style.
		/// </summary>
		internal void SetItemToHotTracking(TimeLineItem item)
		{
			if (hotItem == item)
				return;
			if (hotItem != null)
				InvalidateItem(hotItem);
			hotItem = item;
			if (hotItem != null)
				InvalidateItem(hotItem);
		}

		internal TimeLineItem HotItem
		{
			get { return hotItem; }
		}

		// The row whose expand box is under the pointer is drawn hot.
		private void SetGroupRowHotTracking(LayoutRow row)
		{
			if (hotRow == row)
				return;
			if (hotRow != null)
			{
				hotRow.Highlighted = false;
				Invalidate(hotRow.Bounds);
			}
			hotRow = row;
			if (hotRow != null)
			{
				hotRow.Highlighted = true;
				Invalidate(hotRow.Bounds);
			}
		}

		private void InvalidateItem(TimeLineItem item)
		{
			Rectangle r = TimeLineHelper.ToRectangle(item.itemBounds);
			r.Inflate(2, 2);
			Invalidate(r);
		}

		/// <summary>
		/// Writes the edited item back and repaints it.
		/// </summary>
		private void UpdateItem(TimeLineItem item)
		{
			if (item == null)
				return;
			BuildLayoutRows();
			Invalidate();
		}

		// Selection bookkeeping of TimeLineItem.Selected.
		internal void Unselect(TimeLineItem item)
		{
			if (selectedItems != null && !selectedItems.updating && selectedItems.Contains(item))
			{
				selectedItems.Remove(item);
				isSelectionChanged = true;
			}
			Invalidate();
		}

		internal void SetSelected(TimeLineItem item)
		{
			if (selectedItems != null && !selectedItems.updating && !selectedItems.Contains(item))
			{
				if (!MultiSelect)
					selectedItems.Clear();
				selectedItems.Add(item);
				isSelectionChanged = true;
			}
			Invalidate();
		}

		// Takes the group rows out of the selection; the selected items stay.
		private void UnselectAll()
		{
			if (selectedItems == null)
				return;
			ArrayList groupRows = new ArrayList();
			foreach (ITimeLineObject selected in selectedItems)
			{
				if (selected.ItemType != ItemType.TimeLineItem)
					groupRows.Add(selected);
			}
			foreach (ITimeLineObject groupRow in groupRows)
				selectedItems.Remove(groupRow);
		}

		// Selects the item alone as SetSelection does; an item that already is the only one selected stays so,
		// without starting an edit.
		private void SelectItemAlone(TimeLineItem item)
		{
			if (selectedItems.Count != 1 || selectedItems[0] != item)
				SetSelection(item);
		}

		internal void OnSelectedItemCollectionChanged()
		{
			isSelectionChanged = true;
			RaiseSelectedItemsChanged();
			isSelectionChanged = false;
			Invalidate();
		}

		/// <summary>
		/// Called by a Timescale whose settings changed: the tiers are laid out again.
		/// </summary>
		internal void OnTimescaleChanged()
		{
			InvalidateTimescale();
		}

		/// <summary>
		/// Marks the timescale, the rows and the layout as out of date and repaints.
		/// </summary>
		internal void InvalidateTimescaleAndRows()
		{
			timescaleInvalid = true;
			rowsInvalid = true;
			layoutPending = true;
			Invalidate();
		}

		/// <summary>
		/// Applies a newly loaded layout: the rows are rebuilt and the control repainted.
		/// </summary>
		internal void ApplyLoadedLayout()
		{
			if (isInitializing)
				return;
			timescaleInvalid = true;
			rowsInvalid = true;
			BuildLayoutRows();
		}

		/// <summary>
		/// Before a layout's fields are applied the bound data is released.
		/// </summary>
		private void ClearCurrentRows()
		{
			ClearSelection();
			focusedRow = null;
			currentItem = null;
			firstVisibleRow = null;
		}

		private void UIDirty()
		{
			calcDirty = true;
			pageDirty = true;
		}

		private void ResizeControl()
		{
			resizeDirty = true;
			layoutPending = true;
			Invalidate();
		}

		private void RefreshHeaders()
		{
			timescaleInvalid = true;
			Invalidate();
		}

		private void Render()
		{
			Invalidate();
		}

		private void SynchRowTop()
		{
			rowsInvalid = true;
			layoutPending = true;
			Invalidate();
		}

		private void RefreshBoundItems()
		{
			if (dataManager != null && dataManager.RootTable != null)
				BuildLayoutRows();
		}

		private void RefreshContent()
		{
			rowsInvalid = true;
		}

		private void RefreshBottomTierSettings()
		{
			BottomTier.IsValid = true;
			timescaleInvalid = true;
		}

		private void RefreshTopTierSettings()
		{
			timescaleInvalid = true;
		}

		private void UpdateScrollBars()
		{
			layoutPending = true;
			Invalidate();
		}

		private void ClearTimeLineItem()
		{
			ClearSelection();
			currentItem = null;
			hotItem = null;
		}

		/// <summary>
		/// Reloads the items from the data source manager and rebuilds the rows.
		/// </summary>
		private void UnloadAndLoadItems()
		{
			ClearTimeLineItem();
			rowsInvalid = true;
			BuildLayoutRows();
		}

		/// <summary>
		/// Number of rows that fit under the timescale.
		/// </summary>
		private int GetVisibleRowCount()
		{
			int height = base.ClientRectangle.Height - base.GetHeaderHeight();
			if (RowHeight <= 1)
				return 0;
			return Math.Max(0, height / (RowHeight - 1));
		}

		// True when the cells from start to end overlap the visible cells.
		private bool IsRangeVisible(double start, double end)
		{
			return IsIncluded(start, end);
		}

		private TimeLineGroupRow GetSelectedGroupRow()
		{
			return focusedRow == null ? null : focusedRow.GroupRow;
		}

		private TimeLineItem GetSelectedItem()
		{
			if (selectedItems != null && selectedItems.Count > 0)
				return selectedItems[0].Item;
			return null;
		}

		// Font and colours the item styles fall back to.
		internal Font GetInheritedFont()
		{
			return this.Font;
		}

		internal Color GetInheritedForeColor()
		{
			return this.EffectiveForeColor;
		}

		internal Color GetInheritedBackColor()
		{
			return this.EffectiveBackColor;
		}

		internal Font GetDefaultFont()
		{
			return this.Font;
		}

		internal Color GetDefaultForeColor()
		{
			return SystemColors.ControlText;
		}

		internal Color GetDefaultBackgroundColor()
		{
			return SystemColors.Control;
		}

		internal Color GetLineBackColor()
		{
			return this.EffectiveBackColor;
		}

		internal Color GetTextColor()
		{
			return this.EffectiveForeColor;
		}

		/// <summary>
		/// The control's background colour: BackColor, or the window colour when it is empty.
		/// </summary>
		internal Color GetControlBackColor()
		{
			if (!this.BackColor.IsEmpty)
				return this.BackColor;
			return SystemColors.Window;
		}

		internal VisualStyle GetVisualStyle(ThemedArea area)
		{
			return GetStyle(area);
		}

		// Whether the area is drawn with the Office colour blending.
		internal bool AreaUsesOfficeThemeColorBlending(ThemedArea area)
		{
			VisualStyle style = GetStyle(area);
			return style == VisualStyle.Office2007 || style == VisualStyle.Office2010;
		}

		// The colour scheme the Office styles draw with, or null for the other styles.
		internal JanusColorScheme GetOfficeColorTable()
		{
			if (this.VisualStyle == VisualStyle.Office2010 || this.VisualStyle == VisualStyle.Office2007)
				return this.ColorSchemeText;
			return null;
		}

		// The colour scheme chosen through ColorScheme and the VisualStyleManager, or null.
		internal JanusColorScheme CurrentTheme
		{
			get { return this.ColorSchemeText; }
		}

		// The image list the item images come from.
		private ImageList GetItemImageList()
		{
			if (imageSource == ImageSource.InternalImageList)
				return internalImageList;
			return externalImageList;
		}

		private int GetImageWidth(TimeLineItem item)
		{
			if (!showItemImages || item == null)
				return 0;
			Image image = item.Image;
			if (image != null)
				return image.Width + 2;
			ImageList list = GetItemImageList();
			if (list != null && (item.ImageIndex >= 0 || !string.IsNullOrEmpty(item.ImageKey)))
				return list.ImageSize.Width + 2;
			return 0;
		}

		private Image GetImageForVirtualMode(TimeLineItem item, int imageIndex)
		{
			if (item != null && item.Image != null)
				return item.Image;
			ImageList list = GetItemImageList();
			if (list == null)
				return null;
			if (imageIndex >= 0 && imageIndex < list.Images.Count)
				return list.Images[imageIndex];
			if (item != null && !string.IsNullOrEmpty(item.ImageKey) && list.Images.ContainsKey(item.ImageKey))
				return list.Images[item.ImageKey];
			return null;
		}

		private Image GetGroupImage(TimeLineGroupRow groupRow)
		{
			return groupRow == null ? null : groupRow.Image;
		}

		/// <summary>
		/// The height of a group row caption.
		/// </summary>
		internal int GetCaptionHeight()
		{
			return groupHeaderHeight;
		}

		private string GetSmartDateFormat()
		{
			return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
		}

		/// <summary>
		/// Widens the bottom-tier cells so that a three-digit caption fits in each.
		/// </summary>
		private void AutosizeToFit()
		{
			int needed = bottomDataCellMaxVisualized + 4;
			if (scaleHeight < needed)
				scaleHeight = needed;
		}

		// The scale, in percent, that item widths follow.
		private int scale
		{
			get { return zoomPercent; }
		}

		/// <summary>
		/// Copies the bound list of the design surface, so the designer shows sample rows.
		/// </summary>
		private void InitializeCurrencyManagerHandler()
		{
			DataTable table = new DataTable();
			table.Columns.Add("StartTime", typeof(DateTime));
			table.Columns.Add("EndTime", typeof(DateTime));
			table.Columns.Add("Text", typeof(string));
			designTimeList = table;
		}

		private void DestroyCurrencyManagerHandler(bool disconnect)
		{
			if (disconnect)
				designTimeList = null;
		}

		private void RaiseDataSourceRetrieved(EventArgs e)
		{
			Invalidate();
		}

		private DataSourceManager GetDataTable()
		{
			return dataManager;
		}

		/// <summary>
		/// Tells whether the left button moved far enough from the press point to start a drag.
		/// </summary>
		private bool IsDragStart(int x, int y)
		{
			Size size = SystemInformation.DragSize;
			Rectangle r = new Rectangle(mouseDownLocation.X - size.Width / 2, mouseDownLocation.Y - size.Height / 2, size.Width, size.Height);
			return !r.Contains(x, y);
		}

		/// <summary>
		/// The time-of-day zones painted in the bottom tier: a tile of the working hours.
		/// </summary>
		private bool IsNonWorkingItem(TimeLineHourRange hourRange, DateTime start, TimeSpan length)
		{
			return !IsWorkingSlice(hourRange, start, length);
		}

		// Marks a pending layout; the next paint lays the rows out.
		private void PerformPendingLayout()
		{
			layoutUpdating = false;
			BuildLayoutRows();
		}

		private void ResetMeasurements()
		{
			rowsInvalid = true;
			calcDirty = true;
		}

		private void UpdateView()
		{
			layoutPending = true;
			Invalidate();
		}

		// Moves the item focus to the row of the date, as the keyboard handlers do.
		private void SetCurrentRow(LayoutRow row, DateTime date, int itemIndex, int itemRow)
		{
			MoveToPreviousItem(row, date, itemIndex, itemRow);
		}

		/// <summary>
		/// Defaults of the layout state that the constructor does not set through a property.
		/// </summary>
		private void InitializeLayoutDefaults()
		{
			rowBuildEnabled = true;
			groupIndent = 20;
			dataCellMaxSize = -1;
			showLabel = true;
			showItemsDurationBar = true;
			multiSelect = true;
			dropDownNavigator = true;
			forceDropOnIntervals = true;
			itemsDurationBarHeight = 7;
			yearText = "Year";
			defaultItemsImageKey = "";
			defaultItemsImageIndex = -1;
			intervalSize = 100;
			gridLineStyle = GridLineStyle.SmallDots;
			allowExpandLastGroup = true;
			minItemWidth = 20;
			maximumLabelLength = 255;
			rowIndent = 20;
			indentWidth = 20;
			explicitRowHeight = -1;
			itemDurationBarOpacity = 20;
			acceptsTab = true;
			toolTipDelay = 500;
			rowHeaderWidth = 120;
			calcDirty = true;
			resizeDirty = true;
		}

		/// <summary>
		/// Unbound mode keeps the items in an own table (unboundMode set); a data source switches it off.
		/// </summary>
		private void SetUnboundMode(bool unbound)
		{
			if (unboundMode == unbound && (!unbound || itemsTable != null))
				return;
			unboundMode = unbound;
			if (unbound)
			{
				CreateDataTable();
				if (dataManager != null)
					dataManager.BindableRootList = new BindableList(itemsTable.DefaultView);
			}
			else
			{
				ReleaseDataTable();
			}
		}

		/// <summary>
		/// True while the items are kept in the control's own table.
		/// </summary>
		private bool IsUnbound()
		{
			return unboundMode;
		}

		/// <summary>
		/// The fields were cleared: the own table starts again with its fixed columns.
		/// </summary>
		private void RecreateUnboundTable()
		{
			if (unboundMode)
			{
				CreateDataTable();
				if (dataManager != null)
					dataManager.BindableRootList = new BindableList(itemsTable.DefaultView);
			}
		}

		/// <summary>
		/// Raised when a layout brought its own fields: the rows are built again.
		/// </summary>
		private void RebuildAfterLayoutFields(EventArgs e)
		{
			if (unboundMode)
				RecreateUnboundTable();
			ApplyLoadedLayout();
		}

		/// <summary>
		/// Tab moves the keyboard focus to the next zone: the tiers from top to bottom, then the
		/// items, then back to the first tier shown.
		/// </summary>
		private void FocusNextZone()
		{
			FocusZone next;
			switch (GetFocusZone())
			{
				case FocusZone.TopTierScale:
					next = this.TimescaleTiers == TimescaleTiers.OneTier ? FocusZone.BottomTierScale : FocusZone.MiddleTierScale;
					break;
				case FocusZone.MiddleTierScale:
					next = FocusZone.BottomTierScale;
					break;
				case FocusZone.BottomTierScale:
					next = FocusZone.Items;
					break;
				default:
					if (this.TimescaleTiers == TimescaleTiers.ThreeTiers)
						next = FocusZone.TopTierScale;
					else if (this.TimescaleTiers == TimescaleTiers.TwoTiers)
						next = FocusZone.MiddleTierScale;
					else
						next = FocusZone.BottomTierScale;
					break;
			}
			SetFocusZone(next);
			Invalidate();
		}

		/// <summary>
		/// The end of the interval of count units that starts at start.
		/// </summary>
		internal DateTime GetIntervalEnd(DateTime start, TimeLineInterval interval, int count)
		{
			switch (interval)
			{
				case TimeLineInterval.Second: return start.AddSeconds(count);
				case TimeLineInterval.Minute: return start.AddMinutes(count);
				case TimeLineInterval.Hour: return start.AddHours(count);
				case TimeLineInterval.Day: return start.AddDays(count);
				case TimeLineInterval.Week: return start.AddDays(7 * count);
				case TimeLineInterval.Month: return start.AddMonths(count);
				case TimeLineInterval.Year: return start.AddYears(count);
			}
			return start;
		}

		/// <summary>
		/// Seconds in one bottom-tier cell, the unit the caption widths are measured in.
		/// </summary>
		internal int GetCaptionLength(DateTime start, bool upperTier)
		{
			return unitSeconds > 0 ? unitSeconds : 86400;
		}

		/// <summary>
		/// Seconds of the selected range.
		/// </summary>
		internal double GetCaptionLength()
		{
			return SelectedRange.End.Subtract(SelectedRange.Start).TotalSeconds;
		}

		/// <summary>
		/// The style of an interval column: the working-time style inside working hours, the
		/// background style outside.
		/// </summary>
		internal TimeLineFormatStyle GetIntervalStyle(DateRange range, TimeLineFormatStyle backgroundStyle, TimeLineFormatStyle workingStyle)
		{
			if (this.showWorkingHours && this.IsWorkingTime(range.Start, range.End))
				return workingStyle;
			return backgroundStyle;
		}

		/// <summary>
		/// Draws the control border on top of everything else.
		/// </summary>
		internal void DrawControlBorder(Graphics graphics, Rectangle bounds, OfficeScheme borderPainter, BorderStyle borderStyle)
		{
			base.PaintBorder(graphics, bounds, base.ColorSchemeText, borderStyle);
		}

		/// <summary>
		/// The item images read from the ImageMember column, or null without one.
		/// </summary>
		internal ItemImageSource GetItemImageSource()
		{
			if (string.IsNullOrEmpty(imageMember))
				return null;
			return new ItemImageSource(imageMember);
		}

		// The timeline draws no sort indicator.
		internal VisualStyleTarget UISortIndicatorStyle
		{
			get { return null; }
		}

		// The scroll bars take the visual style through the scroll bar style.
		internal VisualStyleTarget Scroller
		{
			get { return new VisualStyleTarget(this); }
		}

		/// <summary>
		/// The item under the pointer while items are dragged over the control.
		/// </summary>
		internal TimeLineItem DropTarget
		{
			get { return dropTarget; }
			set { dropTarget = value; }
		}

		/// <summary>
		/// The fields switched to reading the bound list: the items are read again.
		/// </summary>
		internal void BindList()
		{
			UnloadAndLoadItems();
		}

		internal void UnbindList()
		{
			ClearTimeLineItem();
		}

		/// <summary>
		/// Seconds of the bottom-tier unit that starts at date.
		/// </summary>
		private double GroupIntervalInSeconds(DateTime date)
		{
			return GetIntervalEnd(date, BottomTier.Interval, BottomTier.Count).Subtract(date).TotalSeconds;
		}

		/// <summary>
		/// Places the dragged copies where the drag moved them and lists them for painting.
		/// </summary>
		private void CalculateDragItemBounds()
		{
			additionalItems = draggedItems;
			CalculateItemBounds();
		}

		// The visual style and the theming the drop-down calendar is drawn with.
		private VisualStyle GetEditBoxStyle(ThemedArea area)
		{
			return GetStyle(area);
		}

		private bool GetThemeSettings(ThemedArea area)
		{
			return (this.ThemedAreas & area) != ThemedArea.None;
		}

		// Set while the print document draws the items through the control's painters.
		internal bool IsPrinting;

		// The visual style, colour scheme and Office renderer the item styles are printed with.
		internal VisualStyle GetEffectiveVisualStyle()
		{
			return this.VisualStyle;
		}

		internal JanusColorScheme GetEffectiveColorScheme()
		{
			return this.ColorSchemeText;
		}

		internal Office2007ControlRenderer GetOffice2007Renderer()
		{
			if (this.VisualStyle == VisualStyle.Office2010)
				return Office2010SchemeInformation.GetControlRenderer((Janus.Windows.Common.OfficeColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			if (this.VisualStyle == VisualStyle.Office2007)
				return Office2007SchemeInformation.GetControlRenderer((Janus.Windows.Common.Office2007ColorScheme)(int)this.OfficeColorScheme, this.OfficeCustomColor);
			return null;
		}

		// Draws the backgrounds of the row headers.
		internal RowHeaderPainter HeaderRenderer
		{
			get { return new RowHeaderPainter(); }
		}

		// Shared tooltip of the items; only one is shown at a time.
		internal TimeLineToolTip TextTooltipWindow
		{
			get { return textTooltipWindow; }
		}
	}

	/// <summary>
	/// Reads an item's image from a field of its row: an Image, or the bytes of one.
	/// </summary>
	internal class ItemImageSource
	{
		private readonly string member;

		internal ItemImageSource(string member)
		{
			this.member = member;
		}

		internal Image GetImage(TimeLineItem item)
		{
			object value;
			try
			{
				value = item.GetValue(member);
			}
			catch
			{
				return null;
			}
			Image image = value as Image;
			if (image != null)
				return image;
			byte[] bytes = value as byte[];
			if (bytes != null && bytes.Length > 0)
			{
				try
				{
					return Image.FromStream(new System.IO.MemoryStream(bytes));
				}
				catch
				{
					return null;
				}
			}
			return null;
		}

		internal int GetImageWidth(TimeLineItem item)
		{
			Image image = GetImage(item);
			return image == null ? 0 : image.Width;
		}
	}

	/// <summary>
	/// Passes a visual style change on to the control's scroll bars.
	/// </summary>
	internal class VisualStyleTarget
	{
		private readonly ScrollableBase owner;

		internal VisualStyleTarget(ScrollableBase owner)
		{
			this.owner = owner;
		}

		internal void ChangeVisualStyle(VisualStyle style)
		{
			owner.UpdateScrollBarStyle();
		}

		internal void ChangeVisualStyle(OfficeScrollBarStyle style)
		{
			owner.UpdateScrollBarStyle();
		}

		internal void ChangeVisualStyle(OfficeColorScheme scheme)
		{
			owner.UpdateScrollBarStyle();
		}

		internal void ChangeVisualStyle(Color customColor)
		{
			owner.UpdateScrollBarStyle();
		}
	}

	/// <summary>
	/// Paints a row header: its background and a border that follows the header appearance.
	/// </summary>
	internal class RowHeaderPainter
	{
		internal void DrawRowHeaderBackground(Graphics g, Rectangle bounds, bool hot, bool pressed, Appearance appearance, Color backColor, Brush brush)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			if (brush != null)
				g.FillRectangle(brush, bounds);
			else
				using (Brush back = new SolidBrush(backColor.IsEmpty ? SystemColors.Control : backColor))
					g.FillRectangle(back, bounds);
			switch (appearance)
			{
				case Appearance.Flat:
					ControlPaint.DrawBorder(g, bounds, ControlPaint.Dark(backColor.IsEmpty ? SystemColors.Control : backColor), ButtonBorderStyle.Solid);
					break;
				case Appearance.FlatBorderless:
					break;
				default:
					ControlPaint.DrawBorder3D(g, bounds, pressed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
					break;
			}
		}
	}

	/// <summary>
	/// Paints the marker of the running current-time caption.
	/// </summary>
	internal static class TextTooltip
	{
		internal static void PaintTextTooltipResetButton(Graphics graphics, Rectangle bounds, Color color)
		{
			if (bounds.Width <= 0 || bounds.Height <= 0)
				return;
			int size = Math.Min(bounds.Width, bounds.Height) / 2;
			Point center = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
			Point[] wedge = new Point[]
			{
				new Point(center.X - size / 2, center.Y - size / 2),
				new Point(center.X + size / 2, center.Y - size / 2),
				new Point(center.X, center.Y + size / 2)
			};
			using (Brush brush = new SolidBrush(color))
				graphics.FillPolygon(brush, wedge);
		}
	}

	/// <summary>
	/// The selection frame drawn around the selected item.
	/// </summary>
	internal class ItemHighlight
	{
		internal bool HighlightLeft;
		internal bool HighlightRight;
		internal Rectangle Bounds;
	}
}
