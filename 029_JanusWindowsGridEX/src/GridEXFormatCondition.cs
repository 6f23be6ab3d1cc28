// A format condition of a table: rows (or one target column's cells) that meet its filter condition are drawn
// with its format style, merged onto their own style when AllowMerge is set.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXFormatCondition
	{
		private GridEXFilterCondition filterCondition;
		private GridEXFormatStyle formatStyle = new GridEXFormatStyle();
		private string key = "";
		private GridEXFormatConditionCollection collection;

		// The table that holds the condition, and whether it is the table's own condition rather than one of
		// its FormatConditions.
		internal GridEXTable ownerTable;
		internal bool bpz;

		public GridEXFormatCondition()
		{
			this.Enabled = true;
			this.AllowMerge = true;
		}

		public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
			: this()
		{
			this.filterCondition = new GridEXFilterCondition(column, conditionOperator, value1);
		}

		public GridEXFormatCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
			: this()
		{
			this.filterCondition = new GridEXFilterCondition(column, conditionOperator, value1, value2);
		}

		public string Key
		{
			get { return this.key; }
			set { this.key = value == null ? "" : value; }
		}

		public bool Enabled { get; set; }

		// Whether the style is merged onto the row's style instead of replacing it.
		public bool AllowMerge { get; set; }

		public GridEXFilterCondition FilterCondition
		{
			get { return this.filterCondition; }
			set { this.filterCondition = value; }
		}

		// The column the filter condition compares.
		public GridEXColumn Column
		{
			get { return this.filterCondition == null ? null : this.filterCondition.Column; }
		}

		// The column whose cells take the style; null for the whole row.
		public GridEXColumn TargetColumn { get; set; }

		public GridEXFormatStyle FormatStyle
		{
			get { return this.formatStyle; }
			set { this.formatStyle = value; }
		}

		// The style the preview row of a matching row takes; null for none.
		public GridEXFormatStyle PreviewRowFormatStyle { get; set; }

		public GridEXTable Table
		{
			get { return this.collection != null ? this.collection.Table : this.ownerTable; }
		}

		// The condition's place in its table's FormatConditions; -1 when no collection holds it.
		public int Index
		{
			get { return this.collection != null ? this.collection.IndexOf(this) : -1; }
		}

		internal void SetCollection(GridEXFormatConditionCollection collection)
		{
			this.collection = collection;
		}

		// Whether a data row meets the condition.
		internal bool IsMetBy(JanusRow row)
		{
			return this.filterCondition != null && this.filterCondition.Evaluate(row);
		}

		// Whether the filter condition's columns all belong to a table.
		internal bool BelongsToTable(GridEXTable table)
		{
			if (this.filterCondition == null)
			{
				return false;
			}
			GridEXColumn column = this.filterCondition.Column;
			return column != null && column.Table == table;
		}
	}
}
