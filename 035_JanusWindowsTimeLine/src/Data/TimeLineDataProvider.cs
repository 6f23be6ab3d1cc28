using Janus.Data;

namespace Janus.Windows.TimeLine.Data
{
	/// <summary>
	/// The data-source manager of a TimeLine: it builds the control's table and rows from the bound
	/// list, and ties each data row to its TimeLineItem (an ItemTag) and each group row to its
	/// TimeLineGroupRow (a GroupRowTag).
	/// </summary>
	internal class TimeLineDataProvider : DataSourceManager
	{
		private TimeLine timeLine;

		internal TimeLineDataProvider(TimeLine timeLine)
		{
			this.timeLine = timeLine;
			// The items collection and the layout pass walk the rows without groups too.
			this.HasNonGroupedView = true;
		}

		// Rows that were added, changed or removed lay the control's rows out again.
		protected override void OnRowChange(JanusRow row, RowChangeType change)
		{
			this.timeLine._RecalculateLayout();
		}

		protected override void OnRowChanged(JanusRow row)
		{
			this.timeLine._RecalculateLayout();
		}

		protected override void OnNonGroupRowManagerChange()
		{
			this.timeLine._RecalculateLayout();
		}

		protected override void OnDataRowDelete(DataHolderRow row)
		{
			this.timeLine.OnRowRemoved(row);
			this.timeLine._RecalculateLayout();
		}

		// A row read from the list gets its item.
		protected override void OnDataRowRead(DataHolderRow row)
		{
			GetTimeLineItem(row);
		}

		// The fields read from the list are TimeLine fields.
		protected override JanusFieldBase CreateJanusField()
		{
			return new TimeLineField();
		}

		protected override JanusTableBase CreateJanusTable()
		{
			return new TimeLineTable(this.timeLine);
		}

		/// <summary>
		/// Returns the item of a data row, having the row's TimeLine create it on first use.
		/// </summary>
		internal static TimeLineItem GetTimeLineItem(JanusRow row)
		{
			if (row == null)
				return null;
			// A data row keeps its item on the row that holds its data.
			JanusDataRow dataRow = row as JanusDataRow;
			if (dataRow != null && dataRow.DataHolder != null)
				row = dataRow.DataHolder;
			ItemTag holder = row.Tag as ItemTag;
			if (holder == null)
			{
				holder = new ItemTag();
				row.Tag = holder;
			}
			if (holder.item == null)
			{
				TimeLineDataProvider manager = row.DataSourceManager as TimeLineDataProvider;
				if (manager != null)
					manager.timeLine.EnsureRowItem(row);
			}
			return holder.item;
		}

		/// <summary>
		/// Returns the TimeLineGroupRow that stands for a group row, made once per row.
		/// </summary>
		internal TimeLineGroupRow GetTimeLineGroupRow(JanusGroupRow groupRow)
		{
			GroupRowTag holder = groupRow.Tag as GroupRowTag;
			if (holder == null)
			{
				holder = new GroupRowTag();
				groupRow.Tag = holder;
			}
			if (holder.row == null)
				holder.row = new TimeLineGroupRow(groupRow, this.timeLine);
			return holder.row;
		}
	}
}
