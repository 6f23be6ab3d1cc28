// Stand-in for the CRM host's records: a record is an ID and its field values by column name; a field descriptor reads and
// writes one column of a record.
using System;
using System.Collections.Generic;
using System.Linq;
using Act.Framework.ComponentModel;
using Act.Framework.Database;
using Act.Framework.MutableEntities;

namespace Act.Framework.ComponentModel
{
	public abstract class Entity
	{
		public Guid ID { get; set; } = Guid.NewGuid();

		/// <summary>The record's field values by column name.</summary>
		public IDictionary<string, object> Values { get; protected internal set; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
	}

	/// <summary>The records of one kind, in memory.</summary>
	public class EntityStore<T> where T : Entity
	{
		private readonly List<T> _records = new List<T>();

		public IList<T> Records
		{
			get { return _records; }
		}

		public void Add(T record)
		{
			_records.Add(record);
		}

		public IEnumerable<T> GetByID(Guid[] ids)
		{
			return _records.Where(r => ids.Contains(r.ID));
		}
	}
}

namespace Act.Framework.Data.DatabaseDescriptors
{
	public class FieldDescriptor
	{
		public FieldDescriptor(string tableName, string columnName, string displayName, FieldDataType fieldType)
		{
			TableName = tableName;
			ColumnName = columnName;
			DisplayName = displayName;
			ACTFieldType = fieldType;
		}

		public string TableName { get; }

		public string ColumnName { get; }

		public string DisplayName { get; }

		public FieldDataType ACTFieldType { get; }

		public bool IsReadOnly { get; set; }

		public object GetValue(Entity entity)
		{
			object value;
			return entity.Values.TryGetValue(ColumnName, out value) ? value : null;
		}

		public void SetValue(Entity entity, object value)
		{
			if (IsReadOnly)
				throw new MutableEntityMetaDataArgumentException(DisplayName + " is read-only.");
			entity.Values[ColumnName] = value;
		}
	}
}
