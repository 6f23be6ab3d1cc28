using System;
using System.Collections;

using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents the collection of format conditions of a schedule.
	/// </summary>
	public class ScheduleFormatConditionCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		internal Schedule schedule;

		internal ScheduleFormatConditionCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		public int IndexOf(ScheduleFormatCondition condition)
		{
			return List.IndexOf(condition);
		}

		public void Add(ScheduleFormatCondition condition)
		{
			List.Add(condition);
		}

		public void AddRange(ScheduleFormatCondition[] conditions)
		{
			foreach (ScheduleFormatCondition condition in conditions)
			{
				List.Add(condition);
			}
		}

		public void Remove(ScheduleFormatCondition condition)
		{
			List.Remove(condition);
		}

		public bool Contains(ScheduleFormatCondition condition)
		{
			return List.Contains(condition);
		}

		public ScheduleFormatCondition this[int index]
		{
			get
			{
				return (ScheduleFormatCondition)List[index];
			}
		}

		#region Overrides

		protected override void OnInsert(int index, object value)
		{
			if (!(value is ScheduleFormatCondition))
				throw new ArgumentException();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ScheduleFormatCondition)value).owner = this;
			this.Invalidate();
		}

		protected override void OnClear()
		{
			foreach (ScheduleFormatCondition condition in this)
			{
				condition.owner = null;
			}
		}

		protected override void OnClearComplete()
		{
			this.Invalidate();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((ScheduleFormatCondition)value).owner = null;
			this.Invalidate();
		}

		private void Invalidate()
		{
			if (this.schedule != null)
				this.schedule.Invalidate();
		}

		#endregion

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
			get { return "FormatCondition"; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int count = 0;
			PropertyValue propValue = info["FormatCondition" + count.ToString()];
			while (propValue != null)
			{
				ScheduleFormatCondition condition = new ScheduleFormatCondition();
				this.List.Add(condition);
				count++;
				propValue.DeserializeObject(condition);
				propValue = info["FormatCondition" + count.ToString()];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int count = 0;
			foreach (ScheduleFormatCondition condition in this)
			{
				info.AddValue("FormatCondition" + count.ToString(), condition);
				count++;
			}
		}

		#endregion
	}
}
