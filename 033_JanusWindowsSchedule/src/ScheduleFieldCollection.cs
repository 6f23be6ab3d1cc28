/*
 * Holds a schedule's fields, keeps each field's back link and index in step with its position, and
 * reports every add, remove and clear to the owning schedule through AddField. Keys are looked up
 * without regard to case. Layout data stores the fields as entries named field0, field1 and so on,
 * in list order.
 */
using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	public class ScheduleFieldCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		internal Schedule schedule;

		private bool enableEvents = true;

		string IJanusXmlLayoutsSupport.Identifier => null;

		bool IJanusXmlLayoutsSupport.IsCollection => true;

		string IJanusXmlLayoutsSupport.CollectionElementName => "field";

		public Schedule Schedule => schedule;

		internal ScheduleFieldCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		/// <summary>
		/// A field belongs to at most one collection; it must be removed from its current one
		/// before it can be added here.
		/// </summary>
		public void Add(ScheduleField field)
		{
			if (field.collection != null)
			{
				string text = string.Empty;
				text = ((field.collection != this) ? "The field is already part of another collection. Use RemoveAt or Remove in that collection to remove this field if you want to add it to this collection." : "This field is already part of the collection.");
				throw new InvalidOperationException(text);
			}
			field.index = base.List.Count;
			field.collection = this;
			// Adding through List runs OnInsertComplete, which notifies the schedule with an Add.
			base.List.Add(field);
		}

		public void AddRange(ScheduleField[] fields)
		{
			// Fields are checked one at a time, so when one is rejected, the fields before it stay
			// added.
			for (int i = 0; i < fields.Length; i++)
			{
				ScheduleField scheduleField = fields[i];
				if (scheduleField.collection != null)
				{
					string text = string.Empty;
					text = ((scheduleField.collection != this) ? "The field is already part of another collection. Use RemoveAt or Remove in that collection to remove this field if you want to add it to this collection." : "This field is already part of the collection.");
					throw new InvalidOperationException(text);
				}
				scheduleField.index = base.List.Count;
				scheduleField.collection = this;
				base.List.Add(scheduleField);
			}
		}

		public void Remove(ScheduleField field)
		{
			if (base.List.Contains(field))
			{
				field.collection = null;
				field.index = -1;
				base.List.Remove(field);
			}
		}

		public bool Contains(ScheduleField field)
		{
			return base.List.Contains(field);
		}

		public int IndexOf(ScheduleField field)
		{
			return base.List.IndexOf(field);
		}

		public bool Contains(string fieldKey)
		{
			foreach (ScheduleField item in this)
			{
				if (string.Compare(item.Key, fieldKey, ignoreCase: true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			if (enableEvents)
			{
				((ScheduleField)value).collection = null;
				((ScheduleField)value).index = -1;
				OnFieldChanged((ScheduleField)value, EditType.Remove);
			}
			// Later fields shift down by one after a removal, so every index is renumbered.
			UpdateIndices();
		}

		private void UpdateIndices()
		{
			for (int i = 0; i < Count; i++)
			{
				((ScheduleField)InnerList[i]).index = i;
			}
		}

		protected override void OnClearComplete()
		{
			if (enableEvents)
			{
				OnFieldChanged(null, EditType.Clear);
			}
		}

		protected override void OnClear()
		{
			foreach (ScheduleField item in base.List)
			{
				item.collection = null;
				item.index = -1;
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// Only ScheduleField itself is accepted; a derived type throws even though it would
			// cast.
			if (value.GetType() != typeof(ScheduleField))
			{
				throw new InvalidCastException();
			}
			if (enableEvents)
			{
				OnFieldChanged((ScheduleField)value, EditType.Add);
			}
		}

		public ScheduleField this[int index] => (ScheduleField)base.List[index];

		public ScheduleField this[string key]
		{
			get
			{
				foreach (ScheduleField item in base.List)
				{
					// The first field whose key matches, ignoring case, wins when keys repeat.
					if (string.Compare(item.Key, key, ignoreCase: true) == 0)
					{
						return item;
					}
				}
				throw new ArgumentOutOfRangeException("No field in the collection has the key equal with '" + key + "'.");
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			Clear();
			int num = 0;
			// The first pass creates empty fields directly in InnerList, which skips the insert
			// hooks and their notifications; counting stops at the first missing fieldN entry.
			for (PropertyValue propertyValue = info["field" + num]; propertyValue != null; propertyValue = info["field" + num])
			{
				ScheduleField scheduleField = new ScheduleField();
				base.InnerList.Add(scheduleField);
				scheduleField.collection = this;
				scheduleField.index = num;
				num++;
			}
			num = 0;
			// The second pass fills each field and announces it to the schedule only after all
			// fields exist and have their indices.
			for (PropertyValue propertyValue2 = info["field" + num]; propertyValue2 != null; propertyValue2 = info["field" + num])
			{
				propertyValue2.DeserializeObject(this[num]);
				schedule.AddField(this[num], EditType.Add);
				num++;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int num = 0;
			foreach (ScheduleField item in this)
			{
				// Numbering from zero with no gaps matches what Deserialize reads back.
				info.AddValue("field" + num, item);
				num++;
			}
		}

		internal void OnFieldChanged(ScheduleField field, EditType editType)
		{
			if (schedule != null)
			{
				// For a clear, field is null.
				schedule.AddField(field, editType);
			}
		}
	}
}
