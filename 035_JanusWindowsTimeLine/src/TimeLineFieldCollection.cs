using System;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the collection of TimeLineField objects.
	/// </summary>
	public class TimeLineFieldCollection : JanusFieldCollectionBase, IJanusXmlLayoutsSupport
	{
		private TimeLineTable timeline;

		string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection { get { return true; } }

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return "Field"; } }

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.Clear();

			int columnIndex = 0;
			PropertyValue serializedField = info["Field" + columnIndex];
			while (serializedField != null)
			{
				TimeLineField column = new TimeLineField();
				BaseAdd(column);

				columnIndex++;
				serializedField = info["Field" + columnIndex];
			}

			columnIndex = 0;
			serializedField = info["Field" + columnIndex];
			while (serializedField != null)
			{
				serializedField.DeserializeObject(this[columnIndex]);

				this.TimeLine.ApplyFieldEdit(this[columnIndex], EditType.Add);
				columnIndex++;
				serializedField = info["Field" + columnIndex];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int columnIndex = 0;
			foreach (TimeLineField tableColumn in this)
			{
				info.AddValue("Field" + columnIndex, tableColumn);
				columnIndex++;
			}
		}

		private bool IsAddRange = true;

		internal TimeLineFieldCollection(TimeLineTable table)
			: base(table)
		{
			this.timeline = table;
		}
        
		/// <summary>
		/// Obtains the TimeLine object whose fields are contained in the collection.
		/// </summary>
		public TimeLine TimeLine
		{
			get
			{
				if (this.timeline != null)
					return this.timeline.OwnerTimeLine;
				return null;
			}
		}

		#region Public Methods

		/// <summary>
		/// Adds a TimeLineField at the end of the collection.
		/// </summary>
		/// <param name="field">A TimeLineField object to be added to the collection.</param>
		public void Add(TimeLineField field)
		{
			BaseAdd(field);
		}
        
		/// <summary>
		/// Adds the specified TimeLineFields at the end of the collection.
		/// </summary>
		/// <param name="fields">The TimeLineField objects to be added to the collection.</param>
		public void AddRange(TimeLineField[] fields)
		{
			this.IsAddRange = false;
			for (int i = 0; i < fields.Length; i++)
			{
				this.Add(fields[i]);
			}
			this.IsAddRange = true;
			OnListChange(null, EditType.Clear);
		}

		// Puts the given fields in place of the collection's fields.
		internal void SetObjects(TimeLineField[] fields)
		{
			this.BaseReplaceElements(fields);
			OnListChange(null, EditType.Clear);
		}

		/// <summary>
		/// Removes the specified field from the collection.
		/// </summary>
		/// <param name="field">A TimeLineField object to be removed from the collection.</param>
		public void Remove(TimeLineField field)
		{
			BaseRemove(field);
		}

		/// <summary>
		/// Determines whether the collection contains a specified field.
		/// </summary>
		/// <param name="field">A Field object corresponding to the field in question</param>
		/// <returns>True if the field is in the collection, otherwise false.</returns>
		public bool Contains(TimeLineField field)
		{
			return List.Contains(field);
		}

		/// <summary>
		/// Determines whether the collection contains a specified field.
		/// </summary>
		/// <param name="fieldKey">A String object corresponding to the field name</param>
		/// <returns>True if the field is in the collection, otherwise false.</returns>
		public bool Contains(string fieldKey)
		{
			foreach (TimeLineField field in this)
			{
				if (String.Compare(field.Key, fieldKey, true) == 0)
				{
					return true;
				}
			}
			return false;
		}
        

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (TimeLine != null)
			{
				TimeLine.SetItemsImageField(null);
			}
			OnListChange(null, EditType.Clear);

		}

		internal void ReplaceFields(TimeLineField[] columns)
		{
			BaseReplaceElements(columns);
		}
        
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			TimeLineField field = (TimeLineField)value;
			if (field.ItemsImage && this.TimeLine != null)
			{
				this.TimeLine.SetItemsImageField(field);
			}
			if (field.DataMemberMapping == DataMemberMapping.Custom)
			{
				OnListChange(field, EditType.Add);
			}
			else
			{
				field.UpdateDataMember();
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			TimeLineField column = (TimeLineField)value;
			if (column.ItemsImage && this.TimeLine != null)
			{
				this.TimeLine.SetItemsImageField(null);
			}
			base.OnRemoveComplete(index, value);
			if (column.DataMemberMapping == DataMemberMapping.Custom)
			{
				OnListChange(column, EditType.Remove);
			}
		}
        
		/// <summary>
		/// Obtains the field with the specified field index in the collection.
		/// </summary>
		public TimeLineField this[int index]
		{
			get
			{
				return (TimeLineField)BaseGet(index);
			}
		}

		/// <summary>
		/// Obtains the field with the specified field name in the collection.
		/// </summary>
		public TimeLineField this[string key]
		{
			get
			{
				return (TimeLineField)BaseGet(key);
			}
		}

		internal void OnListChange(TimeLineField field, EditType editType)
		{
			if (this.IsAddRange && this.TimeLine != null)
			{
				this.TimeLine.ApplyFieldEdit(field, editType);
			}
		}

		#endregion

	}

}
