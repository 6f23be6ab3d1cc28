using System;
using System.Collections;
namespace Janus.Data
{
	///<summary>
	///Strongly typed collection of <see cref="JanusCondition">JanusCondition</see> objects.
	///</summary>
	public class JanusConditionCollectionBase : JanusCollectionBase, IJanusConditionCollection, IEnumerable
	{
		internal static JanusConditionCollectionBase Create(JanusConditionBase c)
		{
			JanusConditionCollectionBase conditions = new JanusConditionCollectionBase();
			conditions.owner = c;
			return conditions;
		}
		private JanusConditionCollectionBase()
			: base(null)
		{
		}
		///<summary>
		///Initializes a new instance of the JanusConditionCollectionBase class.
		///</summary>
		protected JanusConditionCollectionBase(JanusConditionBase owner)
			: base(owner)
		{
		}

		///<summary>
		///Adds a <see cref="JanusConditionBase">JanusCondition</see> to the end of the collection.
		///</summary>
		///<param name="condition"><see cref="JanusConditionBase">JanusCondition</see> to be added to the end of the collection.</param>
		///<returns>The position into which the new element was inserted.</returns>
		protected int BaseAdd(JanusConditionBase condition)
		{
			return List.Add(condition);
		}
		internal void _Add(JanusConditionBase c)
		{
			IJanusCondition iCond = c;
			if (iCond.LogicalOperator == LogicalOperator.None)
				iCond.LogicalOperator = LogicalOperator.And;
			List.Add(c);
		}
		internal void _Add(LogicalOperator logicalOperator, JanusConditionBase c)
		{
			IJanusCondition iCond = c;
			iCond.LogicalOperator = logicalOperator;
			_Add(c);
		}

		#region Remove
		internal void _Remove(JanusConditionBase c)
		{
			List.Remove(c);
		}
		#endregion

		///<summary>
		///Returns object in the specified index of the collection.
		///</summary>
		///<param name="index">Index of the object in the collection.</param>
		protected JanusConditionBase BaseGet(int index)
		{
			return (JanusConditionBase)List[index];
		}

		///<summary>
		///Inserts a new value into the collection.
		///</summary>
		///<param name="index">Index of the value.</param>
		///<param name="value">Object to be added.</param>
		protected override bool OnInsert(int index, object value)
		{
			if (!(value is JanusConditionBase))
			{
				throw new ArgumentException(L.G(14));
			}
			return base.OnInsert(index, value);
		}

		#region IJanusConditionCollection Members

		int IJanusConditionCollection.Count
		{
			get
			{
				return this.Count;
			}
		}

		IJanusCondition IJanusConditionCollection.this[int index]
		{
			get
			{
				return BaseGet(index);
			}
		}

		#endregion

		internal void _Add(JanusConditionCollectionBase from)
		{
			foreach (JanusConditionBase condition in from)
			{
				JanusConditionBase temp = (JanusConditionBase)((ICloneable)condition).Clone();
				BaseAdd(temp);
			}
		}
	}
}
