/*
 * Defines a filter condition that compares a field with values or other fields, or nests child
 * conditions joined by a logical operator, forming a tree navigable through ParentCondition.
 */
using System.Collections;

namespace Janus.Web.Common
{
	/// <summary>
	/// Represents a filter condition.
	/// </summary>
	public interface IJanusFilterCondition
	{
		IJanusFieldOwner Owner { get; }

		IJanusField Field { get; set; }

		JanusConditionOperator ConditionOperator { get; set; }

		/// <summary>
		/// Non-generic collection, so child conditions come back typed as object and need a cast.
		/// </summary>
		ICollection Conditions { get; }
		JanusLogicalOperator LogicalOperator { get; set; }

		object Value1 { get; set; }

		object Value2 { get; set; }

		IJanusField FieldToCompare1 { get; set; }

		IJanusField FieldToCompare2 { get; set; }

		//Clone
		IJanusFilterCondition Clone();

		//Used to dynamically build conditions
		IJanusFilterCondition AddCondition();
		void AddCondition(IJanusFilterCondition condition);
		void AddCondition(JanusLogicalOperator logicalOperator , IJanusFilterCondition condition);
		void RemoveCondition(IJanusFilterCondition condition);
		void RemoveConditionAt(int index);
		void Clear();

		IJanusFilterCondition ParentCondition { get; }
	}
}
