using System;
using System.Collections;

using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents the child conditions of a filter condition.
	/// </summary>
	public class ScheduleFilterConditionCollection : CollectionBase, ICloneable, IJanusXmlLayoutsSupport
	{
		private ScheduleFilterCondition owner;

		internal ScheduleFilterConditionCollection(ScheduleFilterCondition owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The condition that holds this collection.
		/// </summary>
		internal ScheduleFilterCondition GetOwner()
		{
			return this.owner;
		}

		/// <summary>
		/// Gives the collection to another condition (a clone).
		/// </summary>
		internal void SetOwner(ScheduleFilterCondition owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Adds a condition joined to the ones before it by the given operator.
		/// </summary>
		internal void Add(LogicalOperator logicalOperator, ScheduleFilterCondition condition)
		{
			if (condition.parentCollection != null)
				throw new InvalidOperationException();
			condition.LogicalOperator = logicalOperator;
			List.Add(condition);
		}

		/// <summary>
		/// Removes every condition.
		/// </summary>
		internal void RemoveAll()
		{
			List.Clear();
		}

		public int IndexOf(ScheduleFilterCondition condition)
		{
			return List.IndexOf(condition);
		}

		public void Remove(ScheduleFilterCondition condition)
		{
			List.Remove(condition);
		}

		public ScheduleFilterCondition this[int index]
		{
			get
			{
				return (ScheduleFilterCondition)List[index];
			}
		}

		#region Overrides

		protected override void OnInsertComplete(int index, object value)
		{
			((ScheduleFilterCondition)value).parentCollection = this;
		}

		protected override void OnClear()
		{
			foreach (ScheduleFilterCondition condition in this)
			{
				condition.parentCollection = null;
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ScheduleFilterCondition)value).parentCollection = null;
		}

		#endregion

		object ICloneable.Clone()
		{
			ScheduleFilterConditionCollection copy = new ScheduleFilterConditionCollection(this.owner);
			foreach (ScheduleFilterCondition condition in this)
			{
				copy.List.Add(condition.Clone());
			}
			return copy;
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "Condition"; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int count = 0;
			PropertyValue propValue = info["Condition" + count.ToString()];
			while (propValue != null)
			{
				ScheduleFilterCondition condition = new ScheduleFilterCondition();
				this.List.Add(condition);
				count++;
				propValue.DeserializeObject(condition);
				propValue = info["Condition" + count.ToString()];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int count = 0;
			foreach (ScheduleFilterCondition condition in this)
			{
				info.AddValue("Condition" + count.ToString(), condition);
				count++;
			}
		}

		#endregion
	}
}
