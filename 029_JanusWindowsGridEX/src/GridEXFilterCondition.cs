// A filter condition on a column (operator and values), a condition of Janus.Data.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXFilterCondition : JanusConditionBase
	{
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
	}
}
