/*
 * Adapts the generic Janus data table to a TimeLine control. Factory overrides supply
 * timeline-specific field, group, stored-filter, group-total and condition objects. Rows are
 * sorted by each item's effective start time. After grouping changes, the owner's row-header group
 * mode is applied again. The owner is set in the constructor and can be replaced through
 * OwnerTimeLine.
 */
using System;
using System.Drawing.Design;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.TimeLine;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Design;
namespace Janus.Windows.TimeLine.Data
{
	internal class TimeLineTable : JanusTableBase
	{
		private TimeLine timeLine;

		internal TimeLineTable(TimeLine timeLine)
		{
			this.timeLine = timeLine;
		}
		
		protected override JanusFieldCollectionBase CreateFieldCollection()
		{
			return new TimeLineFieldCollection(this);
		}
		
		protected override JanusGroupCollectionBase CreateGroupsCollection()
		{
			return new TimeLineGroupCollection(this);
		}
		
		protected override JanusStoredFilterCollectionBase CreateStoredFiltersCollection()
		{
			return new TimeLineStoredFilterCollection(this);
		}
		
		protected override JanusGroupTotalCollectionBase CreateGroupTotalCollection()
		{
			return new TimeLineGroupHeaderTotalCollection(this);
		}

		protected override JanusConditionBase CreateCondition()
		{
			return new TimeLineFilterCondition();
		}

		internal TimeLine OwnerTimeLine
		{
			get
			{
				return this.timeLine;
			}
			set
			{
				this.timeLine = value;
			}
		}

		/// <summary>
		/// Rows under the non-grouped root, and rows without a timeline item, keep the base order.
		/// Otherwise each item starts at the earlier of StartTime and a set EstimatedStartTime. For
		/// example, if x has StartTime 9:00 and EstimatedStartTime 8:00 and y has StartTime 8:30, x
		/// sorts first.
		/// </summary>
		protected override int CompareDataRows(JanusDataRow drx, JanusDataRow dry)
		{
			if ((object)drx.RootRow == (object)this.OwnerTimeLine.DataProvider.NonGroupedRootRow)
			{
				return base.CompareDataRows(drx, dry);
			}
			
			TimeLineItem itemx = TimeLineDataProvider.GetTimeLineItem(drx);
			TimeLineItem itemy = TimeLineDataProvider.GetTimeLineItem(dry);

			if (itemx == null || itemy == null)
				return base.CompareDataRows(drx, dry);
			
			DateTime xStart = itemx.StartTime;
			DateTime yStart = itemy.StartTime;
			if (itemx.EstimatedStartTime != DateTime.MinValue && itemx.EstimatedStartTime < xStart)
				xStart = itemx.EstimatedStartTime;
			if (itemy.EstimatedStartTime != DateTime.MinValue && itemy.EstimatedStartTime < yStart)
				yStart = itemy.EstimatedStartTime;

			int compareValue = xStart.CompareTo(yStart);

			if (compareValue != 0) return compareValue;

			// The comparison is negated, so when start times are equal the item that ends later
			// comes first.
			compareValue = -itemx.EndTime.CompareTo(itemy.EndTime);

			if (compareValue != 0) return compareValue;

			return base.CompareDataRows(drx, dry);

		}

		/// <summary>
		/// The search stops at the first group row for tLineGroup and expands it, so rows below a
		/// match are never visited.
		/// </summary>
		private void ExpandGroupRows(JanusRow row, TimeLineGroup tLineGroup)
		{
			JanusGroupRow gRow = row as JanusGroupRow;
			if (gRow != null && (object)gRow.Group == (object)tLineGroup)
			{
				gRow.Expanded = true;
				return;
			}

			foreach (JanusRow childRow in row.Rows)
			{
				this.ExpandGroupRows(childRow, tLineGroup);
			}
		}

		protected override void OnGroupSettingsChanged(CollectionChangeType change, JanusGroupBase group)
		{
			base.OnGroupSettingsChanged(change, group);

			if (this.OwnerTimeLine != null && this.OwnerTimeLine.ShowLastGroupAsRowHeader && BaseGroups.Count > 0)
			{
				// The cast throws if the last group is not a TimeLineGroup.
				TimeLineGroup lastGroup = (TimeLineGroup)((System.Collections.IList)BaseGroups)[BaseGroups.Count - 1];

				// Only the last group is adjusted, and only when its row-header mode differs from
				// the overall group mode.
				if (this.OwnerTimeLine.GroupMode == GroupMode.Collapsed)
				{
					if (this.OwnerTimeLine.RowHeaderGroupMode == GroupMode.Expanded)
						this.ExpandGroupRows(this.OwnerTimeLine.DataProvider.RootRow, lastGroup);
				}
				else
				{
					if (this.OwnerTimeLine.RowHeaderGroupMode == GroupMode.Collapsed)
						this.OwnerTimeLine.CollapseGroup(lastGroup);
				}
			}
		}
	}
}
