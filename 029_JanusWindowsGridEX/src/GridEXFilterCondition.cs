// A filter condition on a column (operator and values), a condition of Janus.Data.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXFilterCondition : JanusConditionBase, IFilterCondition
	{
		// A condition applied to a table is its own filter condition.
		GridEXFilterCondition IFilterCondition.FilterCondition
		{
			get { return this; }
		}

		public GridEXFilterCondition()
		{
		}

		public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1)
			: base(column, conditionOperator, value1)
		{
		}

		public GridEXFilterCondition(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2)
			: base(column, conditionOperator, value1, value2)
		{
		}

		// The grid whose values the condition compares (read when its sub-conditions are loaded from a layout).
		public GridEX GridEX { get; set; }

		public GridEXColumn Column
		{
			get { return this.BaseField as GridEXColumn; }
			set { this.BaseField = value; }
		}

		public ConditionOperator ConditionOperator
		{
			get { return this.BaseConditionOperator; }
			set { this.BaseConditionOperator = value; }
		}

		public object Value1
		{
			get { return this.BaseValue1; }
			set { this.BaseValue1 = value; }
		}

		public object Value2
		{
			get { return this.BaseValue2; }
			set { this.BaseValue2 = value; }
		}

		public bool Enabled
		{
			get { return this.BaseEnabled; }
			set { this.BaseEnabled = value; }
		}

		public LogicalOperator LogicalOperator
		{
			get { return (LogicalOperator)this.BaseLogicalOperator; }
			set { this.BaseLogicalOperator = (Janus.Data.LogicalOperator)value; }
		}

		public GridEXFilterConditionCollection Conditions
		{
			get { return (GridEXFilterConditionCollection)this.BaseConditions; }
		}

		protected override JanusConditionCollectionBase CreateConditions()
		{
			return new GridEXFilterConditionCollection(this);
		}

		protected override JanusConditionBase CreateCondition()
		{
			return new GridEXFilterCondition();
		}

		public void AddCondition(GridEXFilterCondition condition)
		{
			this.BaseAddCondition(condition);
		}

		public void AddCondition(LogicalOperator logicalOperator, GridEXFilterCondition condition)
		{
			this.BaseAddCondition((Janus.Data.LogicalOperator)logicalOperator, condition);
		}

		public GridEXFilterCondition Clone()
		{
			return (GridEXFilterCondition)this.BaseClone();
		}

		// Whether a data row meets the condition and its sub-conditions.
		internal bool Evaluate(JanusRow row)
		{
			return this.BaseEvaluateRow(row);
		}
	}
}
