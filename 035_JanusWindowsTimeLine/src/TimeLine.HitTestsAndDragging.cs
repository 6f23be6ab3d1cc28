/*
 * A timeline control that lays out grouped rows, answers hit tests, steps the current item by
 * start time, shows item tooltips and runs item drags. Hit tests scan the row list rows for row
 * rectangles and the list visibleItems, from its end, for item rectangles. A drag starts in
 * _PerformMoveItem, which clones the selected items into draggedItems, hides the originals and blocks in
 * DoDragDrop. While it runs, OnQueryContinueDrag snaps the time under the pointer and reshapes the
 * clone dragItem. A drop inside the client area sets dropInClientArea, so _ProcessDrop writes the clone values back
 * to each OldItem, changing group fields where the target row allows it.
 */
namespace Janus.Windows.TimeLine
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Security;
	using System.Security.Permissions;
	using System.Windows.Forms;

	using Janus.Data;
	using Janus.Windows.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Windows.TimeLine.Internal;

	/// <summary>
	/// Represents a timebased Gantt chart control.
	/// </summary>
	public partial class TimeLine : ScrollableBase, ISupportInitialize, IJanusXmlLayoutsSupport, Janus.Windows.Common.ITextBoxOwner, Janus.Data.ISupportFilterEditor, System.Configuration.IPersistComponentSettings
	{
		/// <summary>
		/// Group rows are laid out before item rows, and then every laid-out row is stretched to
		/// the client's right edge, so row rectangles span the new width after a resize. Rows with
		/// an empty RowRect are skipped and keep their empty rectangle.
		/// </summary>
		protected override void OnClientResize()
		{
			BuildRowList();

			if (rows != null)
			{
				long t1 = DateTime.Now.Ticks;
				CalculateItemBounds();

				foreach (LayoutRow grow in rows)
				{
					Rectangle r1 = grow.Bounds;
					if (r1.IsEmpty)
						continue;
					r1.Width = this.ClientRectangle.Right - r1.X;
					grow.Bounds = r1;
				}
				t1 = (DateTime.Now.Ticks - t1);
			}
			this.Invalidate();
		}

		/// <summary>
		/// Recalculates the layout of the TimeLine control.
		/// </summary>
		internal void RecalculateLayout()
		{
			// _RecalculateLayout only raises a flag and invalidates, so Invalidate is added here to
			// show the result straight away.
			this._RecalculateLayout();
			this.Invalidate();
		}

		internal void _RecalculateLayout()
		{
			// The layout itself is not rebuilt here: only rowsInvalid is set and the control invalidated,
			// leaving the work to the code that reads rowsInvalid.
			this.rowsInvalid = true;
			this.Invalidate();
		}

		/// <summary>
		/// Gets the group row at the cursor position.
		/// </summary>
		/// <returns>The group that was found, or null otherwise.</returns>
		public TimeLineGroupRow GetGroupRowAt()
		{
			Point pt = PointToClient(System.Windows.Forms.Cursor.Position);
			return this.GetGroupRowAt(pt);
		}

		/// <summary>
		/// Gets the group row at the given position.
		/// </summary>
		/// <param name="pt">The Point from which the GroupRow is to be retrieved.</param>
		/// <returns>The group that was found, or null otherwise.</returns>
		public TimeLineGroupRow GetGroupRowAt(Point pt)
		{
			return GetGroupRowAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Gets the group row at the given position.
		/// </summary>
		/// <param name="x">The x-coordinate.</param>
		/// <param name="y">The y-coordinate.</param>
		public TimeLineGroupRow GetGroupRowAt(int x, int y)
		{
			try
			{
				// Record rows yield null. A group row maps directly, and any other row type climbs
				// ParentRow until it reaches the nearest Group ancestor; if none exists the result
				// is null.
				var g1 = this._RowAtPoint(x, y);
				if (g1 != null && g1.RowType != RowType.Record)
				{
					if (g1.RowType == RowType.Group)
					{
						var grow = g1.Node as JanusGroupRow;
						return GetGroupRow(grow);
					}
					g1 = g1.ParentRow;
					while (g1 != null)
					{
						if (g1.RowType == RowType.Group)
							return GetGroupRow(g1.Node);
						g1 = g1.ParentRow;
					}
				}
				return null;
			}
			catch
			{
				// Any exception during the lookup is swallowed and reported as no group row.
				return null;
			}
		}

		private LayoutRow _RowAtPoint(Point p1)
		{
			return this._RowAtPoint(p1.X, p1.Y);
		}

		private LayoutRow _RowAtPoint(int x, int y)
		{
			if (rows != null)
			{
				// This is a linear scan in rows order, and the first row whose RowRect contains the
				// point wins. It returns null when rows is null or no rectangle matches.
				foreach (LayoutRow row in rows)
				{
					if (row.Bounds.Contains(x, y))
						return row;
				}
			}
			return null;
		}

		private LayoutRow _GetRow(int index)
		{
			if (rows != null)
			{
				// Matches on the row's Index value, not on its position in rows, so it returns null
				// when no row carries that index.
				foreach (LayoutRow row in rows)
				{
					if (row.RowIndex == index)
						return row;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets a value indicating whether the specified coordinates are within
		/// a given area of the TimeLine.
		/// </summary>
		/// <returns></returns>
		public TimeLineArea HitTest()
		{
			Point pt = Cursor.Position;
			pt = PointToClient(pt);
			return HitTest(pt.X, pt.Y);
		}

		/// <summary>
		/// Gets a value indicating whether the specified coordinates are within
		/// a given area of the TimeLine.
		/// </summary>
		/// <param name="pt">The Point to check</param>
		/// <returns></returns>
		public TimeLineArea HitTest(Point pt)
		{
			return HitTest(pt.X, pt.Y);
		}

		/// <summary>
		/// Gets a value indicating whether the specified coordinates are within
		/// a given area of the TimeLine.
		/// </summary>
		/// <param name="x">X-coordinate</param>
		/// <param name="y">Y-coordinate</param>
		/// <returns></returns>
		public TimeLineArea HitTest(int x, int y)
		{
			Rectangle clientBounds = ClientRectangle;
			// The order of checks matters: items come first, then the three tier bands, then rows.
			// Any client point that lies in no row reports GroupIndent, and points outside the
			// client area report None.
			if (clientBounds.Contains(x, y))
			{
				if (GetItemAt(x, y) != null)
					return TimeLineArea.TimeLineItem;

				if (MiddleTier.Bounds.Contains(x, y))
					return TimeLineArea.MiddleTier;

				if (BottomTier.Bounds.Contains(x, y))
					return TimeLineArea.BottomTier;

				if (TopTier.Bounds.Contains(x, y))
					return TimeLineArea.TopTier;

				if (rows != null)
				{
					foreach (LayoutRow grp in rows)
					{
						Rectangle bounds = grp.Bounds;

						if (bounds.Contains(x, y))
						{
							// For a group row the whole RowHeaderRect counts as the expand box;
							// the rest of the row is GroupRow.
							if (grp.RowType == RowType.Group)
							{
								Rectangle rowOffset = grp.TextBounds;
								if (rowOffset.Contains(x, y))
									return TimeLineArea.ExpandBox; 
								else
									return TimeLineArea.GroupRow;
							}

							if (grp.GroupRow != null)
							{
								if (grp.GroupRow.bounds.Contains(x, y))
									return TimeLineArea.ExpandBox;

								// The row header band starts after groupIndent pixels per nesting level.
								// For example, with groupIndent 16, Level 2 and a client left of 0, x must
								// be strictly between 32 and 32 + RowHeaderWidth.
								int offset = ClientRectangle.Left + groupIndent * grp.Indent;

								if (x > offset && x < offset + this.RowHeaderWidth)
								{
									return TimeLineArea.RowHeader;
								}
							}

							return TimeLineArea.Background;
						}

					}
				}

				return TimeLineArea.GroupIndent;
			}

			return TimeLineArea.None;
		}

		/// <summary>
		/// Makes the first item in the TimeLine the current item.
		/// </summary>
		public void MoveFirst()
		{
			DateTime startTime = DateTime.MaxValue;
			TimeLineItem item = null;
			// look for the first item based on start time
			foreach (TimeLineItem tItem in items)
			{
				if (tItem.StartTime < startTime)
				{
					startTime = tItem.StartTime;
					item = tItem;
				}
			}

			this.SetFocusZone(FocusZone.Items);
			if (item != null)
				this.CurrentItem = item;
		}

		/// <summary>
		/// Makes the last item in the TimeLine the current item.
		/// </summary>
		public void MoveLast()
		{
			DateTime startTime = DateTime.MinValue;
			TimeLineItem item = null;
			// look for the last item based on start time
			foreach (TimeLineItem tItem in items)
			{
				if (tItem.StartTime > startTime)
				{
					startTime = tItem.StartTime;
					item = tItem;
				}
			}

			this.SetFocusZone(FocusZone.Items);
			if (item != null)
				this.CurrentItem = item;
		}

		/// <summary>
		/// Moves to the previous Item.
		/// </summary>
		public void MovePrevious()
		{
			if (this.CurrentItem != null)
				this.MovePrevious(this.CurrentItem);
		}

		/// <summary>
		/// Moves to the previous Item.
		/// </summary>
		/// <param name="item">The base item from which to locate the previous item</param>
		/// <exception cref="ArgumentNullException"><c>item</c> is a null reference</exception>
		public void MovePrevious(TimeLineItem item)
		{
			if (item == null)
				throw new ArgumentNullException();

			DateTime currentStartTime = item.StartTime;
			DateTime previousStartTime = DateTime.MinValue;
			int currentOffset = item.Index;
			TimeLineItem resultItem = null;
			// Picks the latest start not after the current one. An item with the same start
			// qualifies only if its GetIndex is lower, and because of the >= comparison later ties
			// replace earlier ones. Example: the current item starts at 10:00 with index 5, and
			// the candidates are 9:00 with index 2, 10:00 with index 3 and 10:00 with index 7.
			// Index 7 is skipped, so index 3 wins.
			foreach (TimeLineItem item1 in items)
			{
				DateTime item1StartTime = item1.StartTime;
				if (item1StartTime <= currentStartTime && item1StartTime >= previousStartTime)
				{
					if (item1StartTime == currentStartTime && (item.Equals(item1) || item1.Index >= currentOffset))
						continue;

					previousStartTime = item1.StartTime;
					resultItem = item1;
				}
            }

			this.SetFocusZone(FocusZone.Items);

			if (resultItem != null)
				this.CurrentItem = resultItem;
		}

		/// <summary>
		/// Moves to the previous item in the same group, based on the sameGroup parameter
		/// </summary>
		/// <param name="item">The item from where to start the search.</param>
		/// <param name="sameGroup">true to move to the previous item in the same group, false to move to the previous item outside the group.</param>
		/// <exception cref="ArgumentNullException"><c>item</c> is a null reference</exception>
		public void MovePrevious(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
				throw new ArgumentNullException();

			// When groups exist and sameGroup is false, the search falls back to the ungrouped
			// start-time search.
			if (!sameGroup && Groups.Count > 0)
			{
				this.MovePrevious(item);
				return;
			}

			if (Groups.Count == 0)
			{
				// Without groups, the search runs on the record row the item was placed on.
				LayoutRow row = item.layoutRow;
				this.MoveToPreviousItem(row, item.StartTime, item.Index, item.GetSubRowIndex());
			}
			else
			{
				// With groups, the search runs on the group row that holds the item's row, or on
				// the item's own row when it carries the row header; such a row also passes its
				// group value.
				foreach (LayoutRow grow in rows)
				{
					if (grow.RowType == RowType.Group)
					{
						if (item.layoutRow != null && item.layoutRow.ParentRow == grow)
							this.MoveToPreviousItem(grow, item.StartTime, item.Index, item.GetSubRowIndex());
					}
					else if (grow.GroupRow != null)
					{
						if (grow == item.layoutRow)
							this.MoveToPreviousItem(grow, item.StartTime, item.Index, item.GetSubRowIndex(), grow.GroupRow.Value);
					}
				}
			}
			this.SetFocusZone(FocusZone.Items);
			// The search helpers leave their result in currentItem, which is scrolled into view and
			// selected here instead of being assigned through CurrentItem.
			if (currentItem != null)
			{
				this.EnsureVisible(this.currentItem);
				this.SetSelection(this.currentItem);
			}
		}

		/// <summary>
		/// Moves to the next Item.
		/// </summary>
		public void MoveNext()
		{
			if (this.CurrentItem != null)
				this.MoveNext(this.CurrentItem);
		}

		/// <summary>
		/// Moves to the next Item.
		/// </summary>
		/// <exception cref="ArgumentNullException"><c>item</c> is a null reference</exception>
		public void MoveNext(TimeLineItem item)
		{
			if (item == null)
				throw new ArgumentNullException();

			DateTime currentStartTime = item.StartTime;
			DateTime nextStartTime = DateTime.MaxValue;
			TimeLineItem resultItem = null;
			// Picks the earliest start not before the current one. An item with the same start
			// qualifies only if its GetIndex is higher, and the strict < comparison keeps the
			// first tie found.
			foreach (TimeLineItem item1 in items)
			{
				DateTime item1StartTime = item1.StartTime;
				if (item1StartTime >= currentStartTime && item1StartTime < nextStartTime)
				{
					if (item1StartTime == currentStartTime && (item.Equals(item1) || item1.Index <= item.Index))
						continue;

					nextStartTime = item1.StartTime;
					resultItem = item1;
				}
			}
			this.SetFocusZone(FocusZone.Items);
			if (resultItem != null)
				this.CurrentItem = resultItem;
		}

		/// <summary>
		/// Moves to the next item based on group.
		/// </summary>
		/// <param name="item">The item from where to start the search.</param>
		/// <param name="sameGroup">true to find the next item in the same group, false to find an item outside the group.</param>
		/// <exception cref="ArgumentNullException"><c>item</c> is a null reference</exception>
		public void MoveNext(TimeLineItem item, bool sameGroup)
		{
			if (item == null)
				throw new ArgumentNullException();

			if (!sameGroup && Groups.Count > 0)
			{
				this.MoveNext(item);
				return;
			}

			if (Groups.Count == 0)
			{
				// Same row choice as the MovePrevious overload, but the search runs forward.
				this.MoveToNextItem(item.layoutRow, item.StartTime, item.Index, item.GetSubRowIndex());
			}
			else
			{
				foreach (LayoutRow grow in rows)
				{
					if (grow.RowType == RowType.Group)
					{
						if (item.layoutRow != null && item.layoutRow.ParentRow == grow)
							this.MoveToNextItem(grow, item.StartTime, item.Index, item.GetSubRowIndex());
					}
					else if (grow.GroupRow != null)
					{
						if (grow == item.layoutRow)
							this.MoveToNextItem(grow, item.StartTime, item.Index, item.GetSubRowIndex(), grow.GroupRow.Value);
					}
				}
			}

			this.SetFocusZone(FocusZone.Items);
			if (currentItem != null)
			{
				this.EnsureVisible(this.currentItem);
				this.SetSelection(this.currentItem);
			}
		}

		/// <summary>
		/// Gets the next item in a given item's group
		/// </summary>
		public TimeLineItem GetNextItem(TimeLineItem item)
		{
			if (Groups.Count == 0)
			{
				// The result is read back from currentItem, which the forward search leaves behind.
				this.MoveToNextItem(item.layoutRow, item.StartTime, item.Index, item.GetSubRowIndex());
				return this.currentItem;
			}

			foreach (LayoutRow grow in rows)
			{
				if (grow.RowType != RowType.Group && grow.GroupRow == null)
                    continue;
                    
				// Unlike MoveNext, the first group or record row at the item's level is used,
				// whatever its Index. The method returns null when no row has that level.
				if (item.layoutRow != null && (item.layoutRow.ParentRow == grow || item.layoutRow == grow))
				{
					this.MoveToNextItem(grow, item.StartTime, item.Index, item.GetSubRowIndex());

					return this.currentItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the previous item in a given item's group
		/// </summary>
		public TimeLineItem GetPreviousItem(TimeLineItem item)
		{
			if (Groups.Count == 0)
			{
				this.MoveToPreviousItem(item.layoutRow, item.StartTime, item.Index, item.GetSubRowIndex());
				return this.currentItem;
			}

			foreach (LayoutRow grow in rows)
			{
				if (grow.RowType != RowType.Group && grow.GroupRow == null)
                    continue;
                
				// Same rule as GetNextItem: the first row at the item's level is searched, and the
				// method returns null when none exists.
				if (item.layoutRow != null && (item.layoutRow.ParentRow == grow || item.layoutRow == grow))
				{
					this.MoveToPreviousItem(grow, item.StartTime, item.Index, item.GetSubRowIndex());
					return this.currentItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Retrieves all items from a given range.
		/// </summary>
		/// <param name="range">The range containing all matching items.</param>
		public TimeLineItem[] GetItemsFromRange(DateRange range)
		{
			// The ArrayList from items is copied into a typed array in the same order, so an empty
			// match gives an empty array.
			ArrayList arr = items.GetItemsInRange(range);
			TimeLineItem[] itms = new TimeLineItem[arr.Count];
			int count = 0;
			foreach (TimeLineItem item in arr)
			{
				itms.SetValue(item, count);
				++count;
			}

			return itms;
		}

		/// <summary>
		/// Retrieves the item at a given point.
		/// </summary>
		/// <param name="x">X-coordinate of the point</param>
		/// <param name="y">Y-coordinate of the point</param>
		/// <returns>The item found at the given point (x, y).  A null reference if an item does not exist in the point.</returns>
		public TimeLineItem GetItemAt(int x, int y)
		{
			// we will search starting from the end
			if (visibleItems == null)
				return null;

			// check if in area
			if (x < this.GetGroupColumnsRight(ClientRectangle.Left))
				return null;

			Rectangle rMiddle = MiddleTier.Bounds;
			if (rMiddle.Contains(x, y))
				return null;

			Rectangle rBottom = BottomTier.Bounds;
			if (rBottom.Contains(x, y))
				return null;

			if (TopTier.Bounds.Contains(x, y))
				return null;
            
			// Scanning from the end means that where items overlap, the one latest in visibleItems wins.
			for (int count = visibleItems.Count - 1; count >= 0; count--)
			{
				TimeLineItem item = (TimeLineItem)visibleItems[count];
				if (item.itemBounds.Contains(x, y))
					return item;
			}

			return null;
		}

		/// <summary>
		/// Retrieves the item at a given point.
		/// </summary>
		/// <param name="pt">The point to check</param>
		/// <returns>The item found at the given point.  A null reference if an item does not exist in the point.</returns>
		public TimeLineItem GetItemAt(Point pt)
		{
			return this.GetItemAt(pt.X, pt.Y);
		}

		/// <summary>
		/// Retrieves the item at a given point.
		/// </summary>
		/// <returns>The item found at the current cursor position.</returns>
		public TimeLineItem GetItemAt()
		{
			Point pt = PointToClient(Cursor.Position);
			return this.GetItemAt(pt.X, pt.Y);
		}

		private LayoutRow CurrentGroupRow
		{
			get { return currentGroupRow; }
			set
			{
				// Assigning the same row does nothing. Otherwise the hot flag moves from the old
				// row to the new one, and header invalidation is done only when group rows are
				// themed.
				if (currentGroupRow != value)
				{
					if (currentGroupRow != null)
					{
						currentGroupRow.Highlighted = false;
						if (NeedsFlatStyling(ThemedArea.GroupRows))
							Invalidate(currentGroupRow.TextBounds);
					}

					currentGroupRow = value;

					if (currentGroupRow != null)
					{
						currentGroupRow.Highlighted = true;
						if (NeedsFlatStyling(ThemedArea.GroupRows))
							Invalidate(currentGroupRow.TextBounds);
					}
				}
			}
		}

		private TimeLineItem ToolTipItem
		{
			get { return toolTipItem; }
			set
			{
				// Reassigning the same item does nothing, so hovering inside one item does not
				// rebuild its tooltip.
				if (toolTipItem != value)
				{
					// The previous tooltip, of either kind, is torn down only when there was a
					// previous item.
					if (toolTipItem != null)
					{
						if (toolTip != null)
						{
							toolTip.Dispose();
							toolTip = null;
						}

						if (textTooltipWindow != null)
						{
							textTooltipWindow.Close();
							textTooltipWindow = null;
						}
					}

					toolTipItem = value;

					if (toolTipItem != null)
					{
						string text = string.Empty;
						// The text source follows itemToolTip. Any other value leaves the text empty, and
						// an empty text shows no tooltip.
						switch (itemToolTip)
						{
							case ItemToolTip.UseToolTipText:
								text = toolTipItem.ToolTipText;
								break;
							case ItemToolTip.UseItemText:
								text = toolTipItem.Text;
								break;
							case ItemToolTip.UseToolTipMember:
								text = GetToolTipMemberValue(toolTipItem);
								break;
						}

						if (text.Length > 0)
							this._ShowItemToolTip(toolTipItem, text);
					}
				}
			}
		}

		[Description("Indicates the hour time format for the TimeLine")]
		[Localizable(true)]
		[DefaultValue(TimeFormat.TwelveHours)]
		[Category("Timescale")]
		public TimeFormat TimeFormat
		{
			get { return this.timeFormat; }
			set
			{
				// A repaint is requested only when the value actually changes.
				if (this.timeFormat != value)
				{
					timeFormat = value;
					Invalidate();
				}
			}
		}
        
		/// <summary>
		/// Specifies which TimeLine area needs to be owner painted.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(OwnerDrawnArea.None)]
		[Editor(typeof(Design.FlagsEnumEditor), typeof(UITypeEditor))]
		[Description("Specifies which area of a TimeLine control needs to be drawn manually.")]
		[TypeConverter(typeof(Design.FlagsEnumConverter))]
		public OwnerDrawnArea OwnerDrawnArea
		{
			get { return this.ownerDrawnArea; }
			set
			{
				// Only a changed value triggers a repaint.
				if (this.ownerDrawnArea != value)
				{
					ownerDrawnArea = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the working hour schema used by this timeline.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WorkingHoursSchema WorkingHourSchema
		{
			get { return workingHourSchema; }
		}

		/// <summary>
		/// Determines the length of time the tooltip remains visible if the pointer is stationary inside the tooltip region
		/// </summary>
		[DefaultValue(5000)]
		[Description("Determines the length of time the tooltip remains visible if the pointer is stationary inside the tooltip region")]
		[Category("Behavior")]
		public int ToolTipDelay
		{
			get { return this.toolTipDelay; }
			// Existing tooltips keep their delay; the new value is applied when the next tooltip
			// is created in _ShowItemToolTip.
			set { toolTipDelay = value; }
		}

		private void _ShowItemToolTip(TimeLineItem item, string text)
		{
            UIPermission windowPermission = new UIPermission(UIPermissionWindow.AllWindows);
            // FindForm runs under an asserted window permission, which the finally block reverts
            // so the assert never outlives the call.
            windowPermission.Assert();
            Form form = null;
            try
            {
                form=this.FindForm();
            }
            finally
            {
                UIPermission.RevertAssert();
            }
			
			// A tooltip appears only when the control has no form or its form contains the focus.
			if (form == null || form.ContainsFocus)
			{
				if (TimeLineToolTip.IsSupported())
				{
					// A new tooltip is built only when none exists; the ToolTipItem setter clears
					// the old one before calling here.
					if (textTooltipWindow == null)
					{
						if (textTooltipWindow == null)
						{
							this.textTooltipWindow = new TimeLineToolTip(this.UseCompatibleTextRendering);
						}

						if (this.CurrentTheme != null)
						{
							textTooltipWindow.BackColor = this.CurrentTheme.InfoColor;
							textTooltipWindow.ForeColor = this.CurrentTheme.InfoTextColor;
						}

						textTooltipWindow.Delay = this.toolTipDelay;
						textTooltipWindow.Font = this.TooltipFont;
						textTooltipWindow._Show(text, this);
					}
				}
				else
				{
					// When the custom renderer is not supported, the standard ToolTip is used
					// instead, with toolTipDelay as its automatic delay.
					if (toolTip == null)
					{

						this.toolTip = new ToolTip();
						toolTip.AutomaticDelay = this.toolTipDelay;
						toolTip.ShowAlways = true;
						toolTip.SetToolTip(this, text);
					}
				}
			}
		}

		internal DateTime _CalcGroupDate(DateTime dd, TimeLineInterval tunit, int nUnit)
		{
			int remainder;
			// Snaps dd down to the start of its bucket of nUnit intervals. An nUnit of 1 only
			// truncates the smaller fields, and an unknown interval returns dd unchanged.
			switch (tunit)
			{
				case TimeLineInterval.Second:
					if (nUnit != 1)
					{
						remainder = (dd.Second % nUnit);
						if (remainder > 0)
							dd = dd.AddSeconds(-remainder);
					}
					break;
				case TimeLineInterval.Day:
					dd = dd.Date;
					if (nUnit != 1)
					{
						// Days are counted from DateTime.MinValue, so multi-day buckets follow
						// that count rather than month or week boundaries.
						remainder = (int)(dd.Ticks / TimeSpan.TicksPerDay) % nUnit;
						if (remainder > 0)
							dd = dd.AddDays(-remainder);
					}
					break;
				case TimeLineInterval.Hour:
					dd = new DateTime(dd.Year, dd.Month, dd.Day, dd.Hour, 0, 0);
					if (nUnit != 1)
					{
						// For example, with nUnit 6 and an hour of 14, the remainder is 2, because
						// a whole day of hours is divisible by 6, so the result is 12:00.
						remainder = (int)(dd.Ticks / TimeSpan.TicksPerHour) % nUnit;
						if (remainder > 0)
							dd = dd.AddHours(-remainder);
					}
					break;
				case TimeLineInterval.Minute:
					dd = new DateTime(dd.Year, dd.Month, dd.Day, dd.Hour, dd.Minute, 0);
					if (nUnit != 1)
					{
						// For example, with nUnit 15 the minute of day 637 (10:37) gives a
						// remainder of 7, so the result is 10:30.
						remainder = (int)(dd.Ticks / TimeSpan.TicksPerMinute) % nUnit;
						if (remainder > 0)
							dd = dd.AddMinutes(-remainder);
					}
					break;
				case TimeLineInterval.Year:
					dd = new DateTime(dd.Year, 1, 1, 0, 0, 0);
					if (nUnit != 1)
					{
						// The year number itself is lowered to the nearest multiple of nUnit.
						remainder = dd.Year % nUnit;
						if (remainder != 0)
							dd = dd.AddYears(-remainder);
					}
					break;
				case TimeLineInterval.Month:
					dd = new DateTime(dd.Year, dd.Month, 1, 0, 0, 0);
					if (nUnit != 1)
					{
						// Months are counted as Year * 12 + Month. With nUnit 3, month 5 has a
						// remainder of 2 and snaps to month 3, while month 1 has a remainder of 1
						// and snaps back to month 12 of the previous year.
						remainder = ((dd.Year * 12 + dd.Month) % nUnit);
						if (remainder != 0)
							dd = dd.AddMonths(-remainder);
					}
					break;
				case TimeLineInterval.Week:
					dd = GetFirstDayOfWeek(dd);
					if (nUnit != 1)
					{
						// The week of year, under the control's WeekRule and FirstDayOfWeek,
						// decides the bucket, and the date moves back 7 days per remainder week.
						int nWeek = System.Globalization.DateTimeFormatInfo.CurrentInfo.Calendar.GetWeekOfYear(dd,
							this.WeekRule, TimeLineHelper.ToSystemDayOfWeek(this.FirstDayOfWeek));

						remainder = nWeek % nUnit;
						if (remainder > 0)
						{
							dd = dd.AddDays(-remainder * 7);
						}
					}
					break;
			}

			return dd;
		}

		internal bool _CheckItemDrag(int itemX, int itemY)
		{
			Size dragSize = SystemInformation.DragSize;

			// The rectangle spans DragSize on each side of the press point mouseDownLocation. For example, with
			// DragSize 4x4 and mouseDownLocation at (100,50), it covers x 96 to 103 and y 46 to 53, so (104,50)
			// starts a drag.
			Rectangle dragRect = new Rectangle(
				mouseDownLocation.X - dragSize.Width,
				mouseDownLocation.Y - dragSize.Height,
				dragSize.Width * 2,
				dragSize.Height * 2);

			if (!dragRect.Contains(itemX, itemY))
				return true;

			return false;
		}

		private void _PerformMoveItem()
		{
			BuildRowList();
			// A press on the only selected item started its edit and its timer: the drag ends both before the editor opens.
			EditedItem = null;
			StopHotTracking();

			dragItem = this.currentItem;
			draggedItems = new ArrayList();
			ItemDragEventArgs e;

			// Each selected timeline item raises ItemDrag. A cancelled item stays in place, and an
			// accepted one is replaced on screen by a hidden-original clone kept in draggedItems.
			foreach (ITimeLineObject tItem in this.SelectedItems)
			{
				// only TimeLine items are moved
				if (tItem.ItemType != ItemType.TimeLineItem)
					continue;

				e = new ItemDragEventArgs(tItem.Item, dragType);
				OnItemDrag(e);

				if (!e.Cancel)
				{
					TimeLineItem newTimeLineItem = tItem.Item.InternalClone();
					draggedItems.Add(newTimeLineItem);

					if (tItem.Item == this.currentItem)
						dragItem = newTimeLineItem;
                    
					tItem.Item.IsVisible = false;
				}
				else
				{
					// If the focused item currentItem was cancelled, dragItem is cleared so the first clone
					// takes the lead role below.
					if (e.Item == this.currentItem)
						dragItem = null;
				}
			}

			if (draggedItems.Count == 0)
			{
				// Nothing was accepted, so no drag runs.
				return;
			}

			if (dragItem == null)
				dragItem = (TimeLineItem)draggedItems[0];

			// dragOffset is the pointer's offset from the lead item's left edge, divided by scaleHeight. For
			// example, mouseDownLocation.X 130, ItemRect.X 100 and scaleHeight 2 give 15.
			this.dragOffset =
				(this.mouseDownLocation.X - (int)dragItem.itemBounds.X) / scaleHeight;

			bool allowDrop = this.AllowDrop;
			// AllowDrop is forced on for the drag and restored afterwards. internalDrag marks an internal
			// drag for the drag event handlers.
			TimeLineHelper.SetAllowDrop(this, true);
			internalDrag = true;
			// DoDragDrop blocks until the drop or cancel. Move drags allow all effects, while the
			// resize kinds allow only Move.
			if (dragType == ItemDragType.Move)
				DoDragDrop(dragItem, DragDropEffects.All);
			else
				DoDragDrop(dragItem, DragDropEffects.Move);

			// dropInClientArea is set by OnQueryContinueDrag only for drops inside the client area, so a drop
			// elsewhere writes nothing back.
			if (dropInClientArea)
			{
				this._ProcessDrop(this.PointToClient(System.Windows.Forms.Cursor.Position));
				dropInClientArea = false;
			}

			// Originals are shown again whether or not the drop was processed.
			foreach (TimeLineItem item in draggedItems)
			{
				item.OriginalItem.IsVisible = true;
			}

			internalDrag = false;
			TimeLineHelper.SetAllowDrop(this, allowDrop);
			draggedItems = null;
			mouseDownLocation = Point.Empty;
			this.Invalidate();
			this.Update();
		}

		protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
		{
			base.OnGiveFeedback(e);

			// Resize drags turn off the default drag cursors, while a Move drag keeps them.
			if (dragType != ItemDragType.Move)
			{
				e.UseDefaultCursors = false;
				return;
			}

			e.UseDefaultCursors = true;
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			if (internalDrag)
			{
				// During the control's own drag the Move effect is forced, so the drop is
				// accepted (a resize drag allows Move alone).
				e.Effect = DragDropEffects.Move;
			}

			base.OnDragOver(e);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);

			// Leaving the control during the control's own drag resets every clone to its old
			// values.
			if (internalDrag)
			{
				this._UndoDrag();
				this.Invalidate();
				this.Update();
			}
		}

		protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
		{
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
			}
			else
			{
				// Runs on every drag tick. The pointer time comes from GetDateTimeAt, and a
				// MinValue result, meaning no time under the pointer, resets the clones.
				Point pt = PointToClient(Cursor.Position);
				UpdateTimes(pt);
				DateTime newRefTime = this.GetDateTimeAt(pt);

				if (newRefTime == DateTime.MinValue)
				{
					this._UndoDrag();
				}
				else
				{
					// When forceDropOnIntervals is set, the time is snapped down to the start of a bottom-tier
					// bucket.
					if (forceDropOnIntervals)
						newRefTime = _CalcGroupDate(newRefTime,
							this.BottomTier.Interval, this.BottomTier.Count);

					switch (dragType)
					{

						case ItemDragType.Move:
							// check for restrictions
							if ((this.AllowItemDrag & Janus.Windows.TimeLine.AllowItemDrag.Move) == 0)
							{
								// When Move is not allowed, the time is pinned to the original
								// start and dragOffset is cleared before _MoveItemTo runs.
								newRefTime = dragItem.OriginalItem.StartTime;
								dragOffset = 0;
							}

							this.UpdateDateChange(newRefTime, pt);
							this.CalculateDragItemBounds();
							break;

						case ItemDragType.EndTimeChange:
							if (forceDropOnIntervals)
							{
								// End-type drags add the seconds returned by
								// _GroupIntervalInSeconds to the snapped time.
								newRefTime = newRefTime.AddSeconds(
									GroupIntervalInSeconds(newRefTime));
							}

							// The end is clamped so it never precedes the clone's start; the start
							// below is likewise clamped to the end.
							if (newRefTime < dragItem.StartTime)
								newRefTime = dragItem.StartTime;

							this._EndTimeItemTo(newRefTime, pt);
							break;

						case ItemDragType.StartTimeChange:
							if (newRefTime > dragItem.EndTime)
								newRefTime = dragItem.EndTime;

							this._StartTimeItemTo(newRefTime, pt);
							break;

						case ItemDragType.EstimatedStartTimeChange:
							if (newRefTime > dragItem.EstimatedEndTime)
							{
								// With no estimated end yet, the end is set to the item's start
								// and the new time is not clamped.
								if (dragItem.EstimatedEndTime == DateTime.MinValue)
								{
									dragItem.EstimatedEndTime = dragItem.StartTime;
								}
								else
									newRefTime = dragItem.EstimatedEndTime;
							}

							this._EstStartTimeItemTo(newRefTime, pt);
							break;

						case ItemDragType.EstimatedEndTimeChange:
							if (forceDropOnIntervals)
							{
								newRefTime = newRefTime.AddSeconds(
									GroupIntervalInSeconds(newRefTime));
							}

							// An unset estimated start defaults to the item's start before the end
							// is clamped against it.
							if (dragItem.EstimatedStartTime == DateTime.MinValue)
								dragItem.EstimatedStartTime = dragItem.StartTime;

							if (newRefTime < dragItem.EstimatedStartTime)
								newRefTime = dragItem.EstimatedStartTime;

							this._EstEndTimeItemTo(newRefTime, pt);
							break;
					}
					this.Invalidate();
				}
			}

			// Only drops with the cursor inside the client area set dropInClientArea for _ProcessDrop.
			if (e.Action == DragAction.Drop)
			{
				internalDrag = false;

				if (ClientRectangle.Contains(PointToClient(
					System.Windows.Forms.Cursor.Position)))
				{
					dropInClientArea = true;
				}
			}

			base.OnQueryContinueDrag(e);
		}

		private void _UndoDrag()
		{
			foreach (TimeLineItem item in draggedItems)
			{
				// SetOldValues restores each clone, and the visible list is rebuilt so hit tests
				// see the restored rectangles.
				item.SetOldValues();
			}

			this.CalculateDragItemBounds();
		}

		private void _ProcessDrop(Point pt)
		{
			this._GetRow(dragItem.GetRowIndex());
			TimeLineGroupRow groupRowAt;
			bool droppable;
			DateTime adjustedStart, adjustedEnd;
			DateTime estAdjustedStart, estAdjustedEnd;
			switch (dragType)
			{
				case ItemDragType.Move:
					// check if row is droppable
					groupRowAt = this.GetGroupRowAt(new Point(pt.X, (int)dragItem.itemBounds.Y));
					droppable = this._IsDroppable(groupRowAt);
					if (!droppable)
						groupRowAt = null;

					this.CalculateDragItemBounds();
					foreach (TimeLineItem item in draggedItems)
					{
						if (forceDropOnIntervals)
						{
							// With snapping, the bar's left edge plus one pixel is converted to a
							// time and then snapped down to its bottom-tier bucket.
							adjustedStart = GetDateTimeAt((int)item.itemDurationBounds.X + 1);
							estAdjustedStart = GetDateTimeAt((int)item.itemEstimatedBounds.X + 1);

							adjustedStart = _CalcGroupDate(adjustedStart,
								this.BottomTier.Interval, this.BottomTier.Count);
							estAdjustedStart = _CalcGroupDate(estAdjustedStart,
								this.BottomTier.Interval, this.BottomTier.Count);
						}
						else
						{
							adjustedStart = GetDateTimeAt((int)item.itemDurationBounds.X);
							estAdjustedStart = GetDateTimeAt((int)item.itemEstimatedBounds.X);
						}
						// Ends are start plus the clone's duration, so a move keeps each item's
						// length.
						adjustedEnd = adjustedStart + item.Duration;
						estAdjustedEnd = estAdjustedStart + item.DurationEstimated;
                        
						DroppingItemEventArgs dropArgs =
							new DroppingItemEventArgs(item.OriginalItem, adjustedStart, adjustedEnd, groupRowAt);

						OnDroppingItem(dropArgs);
						// Cancelling DroppingItem skips only this item; the others are still
						// written.
						if (dropArgs.Cancel)
							continue;

						// process grouped changes
						if (groupRowAt != null)
							this._HandleChangeGroup(groupRowAt, item.OriginalItem);

						if (item.EstimatedStartTime != DateTime.MinValue)
						{
							// When moving later, the end is written before the start; when moving
							// earlier, the start is written first. Either way the estimated end
							// never falls before the estimated start in between.
							if (estAdjustedEnd > item.OriginalItem.EstimatedStartTime)
							{
								item.OriginalItem.EstimatedEndTime = estAdjustedEnd;
								item.OriginalItem.EstimatedStartTime = estAdjustedStart;
							}
							else
							{
								item.OriginalItem.EstimatedStartTime = estAdjustedStart;
								item.OriginalItem.EstimatedEndTime = estAdjustedEnd;
							}
						}

						item.OriginalItem.Move(adjustedStart, adjustedEnd);
                        
						ItemEventArgs dropEventArgs 
							= new ItemEventArgs(item.OriginalItem);

						OnItemDropped(dropEventArgs);
					}

					break;

				case ItemDragType.EndTimeChange:
					// Resize drags write back only the lead clone dragItem, never the other clones.
					dragItem.OriginalItem.EndTime = dragItem.EndTime;
					break;

				case ItemDragType.StartTimeChange:
					dragItem.OriginalItem.StartTime = dragItem.StartTime;
					break;

				case ItemDragType.EstimatedStartTimeChange:
					if (dragItem.OriginalItem.EstimatedEndTime == DateTime.MinValue)
						dragItem.OriginalItem.EstimatedEndTime = dragItem.EstimatedEndTime;

					dragItem.OriginalItem.EstimatedStartTime = dragItem.EstimatedStartTime;
					break;

				case ItemDragType.EstimatedEndTimeChange:
					if (dragItem.OriginalItem.EstimatedStartTime == DateTime.MinValue)
						dragItem.OriginalItem.EstimatedStartTime = dragItem.EstimatedStartTime;

					dragItem.OriginalItem.EstimatedEndTime = dragItem.EstimatedEndTime;
					break;
			}
		}

		/// <summary>
		/// Each grouping level's field gets its row value, from the innermost group out through
		/// ParentRow.
		/// </summary>
		private void _HandleChangeGroup(TimeLineGroupRow grow, TimeLineItem item)
		{
			// set group value
			item.SetValue(grow.Group.Field, grow.Value);

			// take care of multiple groups
			if (grow.ParentRow != null)
				this._HandleChangeGroup(grow.ParentRow, item);
		}

		private void _EstEndTimeItemTo(DateTime newDate, Point pt)
		{
			// Raise an event and see if this drag should be canceled 
			TimeLineGroupRow groupRow = GetGroupRowAt(pt);
			// DraggingItem carries the original estimated start with the new end. Cancelling it
			// leaves the clone as it was for this tick.
			DraggingItemEventArgs e
				= new DraggingItemEventArgs(dragItem.OriginalItem, dragType, dragItem.OriginalItem.EstimatedStartTime, newDate, groupRow);
            
			OnDraggingItem(e);
			if (e.Cancel)
				return;

			// get duration
			double ticks = DateToPixel(dragItem.EstimatedStartTime, newDate);
			dragItem.EstimatedEndTime = newDate;
			dragItem.EstimatedRelativeWidth = ticks;
			dragItem.EstimatedPixelWidth = ticks * scaleHeight;
            
			// convert into pixel offset
			float changeX = (float)((dragItem.RelativeEstimatedStartPosition - begPos) * scaleHeight)
				+ ClientRectangle.Left;

			dragItem.SetEstimatedDurationBarLocation(changeX, ItemsDurationBarHeight);
		}

		private void _EstStartTimeItemTo(DateTime newDate, Point pt)
		{
			// Raise an event and see if this drag should be canceled 
			TimeLineGroupRow groupRow = GetGroupRowAt(pt);
			DraggingItemEventArgs e
				= new DraggingItemEventArgs(dragItem.OriginalItem, dragType, newDate, dragItem.OriginalItem.EstimatedEndTime, groupRow);
            
			OnDraggingItem(e);
			if (e.Cancel)
				return;

			dragItem.EstimatedStartTime = newDate;
			// The new start is measured from minDate, and that offset, minus begPos and scaled by scaleHeight,
			// gives the bar's left pixel.
			double ticks = DateToPixel(minDate, newDate);
			float changeX = (float)((ticks - begPos) * scaleHeight)
				+ ClientRectangle.Left;
			dragItem.RelativeEstimatedStartPosition = ticks;
            
			// The duration is recomputed from the new start to the unchanged estimated end, so the
			// bar's right edge stays put.
			double estDuration = DateToPixel(newDate, dragItem.EstimatedEndTime);
			dragItem.EstimatedRelativeWidth = estDuration;
			dragItem.EstimatedPixelWidth = estDuration * scaleHeight;
            
			dragItem.SetEstimatedDurationBarLocation(changeX, ItemsDurationBarHeight);
		}

		private void _EndTimeItemTo(DateTime newDate, Point pt)
		{
			// Raise an event and see if this drag should be canceled 
			TimeLineGroupRow groupRow = GetGroupRowAt(pt);
			// DraggingItem carries the original start with the new end. Cancelling it leaves the
			// clone as it was.
			DraggingItemEventArgs e
				= new DraggingItemEventArgs(dragItem.OriginalItem, dragType, dragItem.OriginalItem.StartTime, newDate, groupRow);
            
			OnDraggingItem(e);
			if (e.Cancel)
				return;

			// get duration
			double ticks = DateToPixel(dragItem.StartTime, newDate);
			dragItem.EndTime = newDate;
			dragItem.RelativeWidth = ticks;
			dragItem.PixelWidth = ticks * scaleHeight;
            
			// The left edge comes from the unchanged SPoint, so only the bar's width changes.
			float changeX = (float)((dragItem.RelativeStartPosition - begPos) * scaleHeight)
				+ ClientRectangle.Left;
            
			dragItem.SetDurationBarLocation(changeX, ItemsDurationBarHeight);
		}

		private void _StartTimeItemTo(DateTime newDate, Point pt)
		{
			// Raise an event and see if this drag should be canceled 
			TimeLineGroupRow groupRow = GetGroupRowAt(pt);
			DraggingItemEventArgs e
				= new DraggingItemEventArgs(dragItem.OriginalItem, dragType, newDate, dragItem.OriginalItem.EndTime, groupRow);
            
			OnDraggingItem(e);
			if (e.Cancel)
				return;

			dragItem.StartTime = newDate;
			// For example, a start 50 units after minDate with begPos 20 and scaleHeight 2 places the left edge
			// 60 pixels right of the client left.
			double ticks = DateToPixel(minDate, newDate);
			float changeX = (float)((ticks - begPos) * scaleHeight)
				+ ClientRectangle.Left;
			dragItem.RelativeStartPosition = ticks;
            
			// The duration is recomputed against the unchanged EndTime, so the right edge stays in
			// place.
			double duration = DateToPixel(newDate, dragItem.EndTime);
			dragItem.RelativeWidth = duration;
			dragItem.PixelWidth = duration * scaleHeight;
            
			dragItem.SetDurationBarLocation(changeX, ItemsDurationBarHeight);
		}

		private bool _IsDroppable(TimeLineGroupRow g)
		{
			// A row accepts a drop only if allowItemDrag includes GroupChange and no field on the path from
			// the row up through its parent rows is read-only. A null row is never droppable.
			if (g != null && (this.allowItemDrag & Janus.Windows.TimeLine.AllowItemDrag.GroupChange) != 0)
			{
				while (g != null)
				{
					if (g.Group.Field.ReadOnly)
						return false;

					g = g.ParentRow;
				}
                
				return true;
			}
			return false;
		}
	}
}
