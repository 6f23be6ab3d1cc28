// Stand-in for the CRM host's custom tables (custom sub-entities): each table's descriptor holds its fields and, in memory,
// its records with the contacts, companies, groups and opportunities each record is linked to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Act.Framework.ComponentModel;
using Act.Framework.Data.DatabaseDescriptors;
using Act.Framework.Database;
using Act.Shared.Collections.DataList;

namespace Act.Framework.CustomEntities
{
	[Flags]
	public enum TableEntityParentEntity
	{
		NONE = 0,
		PERSON = 1,
		ORGANIZATION = 2,
		GROUP = 4,
		OPPORTUNITY = 8
	}

	public class CustomEntityDescriptor
	{
		public CustomEntityDescriptor(string name, string displayName, TableEntityParentEntity parentEntity)
		{
			Name = name;
			DisplayName = displayName;
			ParentEntity = parentEntity;
		}

		public string Name { get; }

		public string DisplayName { get; }

		public TableEntityParentEntity ParentEntity { get; }

		public List<CustomEntityFieldDescriptor> Fields { get; } = new List<CustomEntityFieldDescriptor>();

		/// <summary>The table's records, in memory.</summary>
		public List<CustomEntity> Records { get; } = new List<CustomEntity>();

		public CustomEntityFieldDescriptor AddField(string columnName, string displayName, FieldDataType fieldType, string alias)
		{
			CustomEntityFieldDescriptor field = new CustomEntityFieldDescriptor(Name, columnName, displayName, fieldType, alias);
			Fields.Add(field);
			return field;
		}
	}

	public class CustomEntityFieldDescriptor : FieldDescriptor
	{
		public CustomEntityFieldDescriptor(string tableName, string columnName, string displayName, FieldDataType fieldType, string alias)
			: base(tableName, columnName, displayName, fieldType)
		{
			Alias = alias;
		}

		public string Alias { get; }
	}

	/// <summary>The records a custom record is linked to.</summary>
	public class CustomEntityLinks
	{
		public List<Guid> Contacts { get; } = new List<Guid>();

		public List<Guid> Companies { get; } = new List<Guid>();

		public List<Guid> Groups { get; } = new List<Guid>();

		public List<Guid> Opportunities { get; } = new List<Guid>();
	}

	public class CustomEntity : Entity
	{
		public CustomEntityDescriptor Descriptor { get; set; }

		public CustomEntityLinks Links { get; set; } = new CustomEntityLinks();

		/// <summary>Stores the record in its table when it is not there yet; its values are shared with the stored one.</summary>
		public virtual void Update()
		{
			if (!Descriptor.Records.Any(r => r.ID == ID))
				Descriptor.Records.Add(this);
		}

		internal void ShareWith(CustomEntity stored)
		{
			ID = stored.ID;
			Values = stored.Values;
			Links = stored.Links;
			Descriptor = stored.Descriptor;
		}
	}

	public class CustomEntityManager<T> where T : CustomEntity, new()
	{
		public CustomEntityManager(CustomEntityDescriptor managedEntity)
		{
			ManagedEntity = managedEntity;
		}

		public CustomEntityDescriptor ManagedEntity { get; }

		public CustomEntityFieldDescriptor[] GetCustomEntityFieldDescriptors()
		{
			return ManagedEntity.Fields.ToArray();
		}

		/// <summary>The table's records as <typeparamref name="T"/>.</summary>
		public IEnumerable<T> GetEntities()
		{
			return ManagedEntity.Records.Select(AsEntity);
		}

		private T AsEntity(CustomEntity stored)
		{
			T entity = stored as T;
			if (entity == null)
			{
				entity = new T();
				entity.ShareWith(stored);
			}
			return entity;
		}
	}

	public class CustomSubEntityManager<T> : CustomEntityManager<T> where T : CustomEntity, new()
	{
		public CustomSubEntityManager(CustomEntityDescriptor managedEntity) : base(managedEntity)
		{
		}

		/// <summary>A new record of the table; <see cref="CustomEntity.Update"/> stores it.</summary>
		public T CreateEntity()
		{
			return new T { Descriptor = ManagedEntity };
		}
	}

	public class CustomEntityList<T> : IEnumerable<T> where T : CustomEntity
	{
		private readonly List<T> _items;

		public CustomEntityList(IEnumerable<T> items)
		{
			_items = items.ToList();
		}

		public DataDescriptorCollection FieldDescriptors { get; } = new DataDescriptorCollection();

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class CustomEntityRegistry
	{
		private readonly List<CustomEntityDescriptor> _descriptors = new List<CustomEntityDescriptor>();

		public void Add(CustomEntityDescriptor descriptor)
		{
			_descriptors.Add(descriptor);
		}

		public CustomEntityDescriptor[] GetCustomSubEntities()
		{
			return _descriptors.ToArray();
		}
	}
}

namespace Act.Shared.Collections.DataList
{
	public class DataDescriptorCollection : Collection<FieldDescriptor>
	{
	}
}

namespace Act.Framework.PickLists
{
	public class PickListItem
	{
		public PickListItem(string value)
		{
			Value = value;
		}

		public string Value { get; }
	}

	public class PickList
	{
		public List<PickListItem> Items { get; } = new List<PickListItem>();
	}

	/// <summary>The pick lists by the field they serve.</summary>
	public class PickListCollection
	{
		private readonly Dictionary<FieldDescriptor, PickList> _lists;

		public PickListCollection(Dictionary<FieldDescriptor, PickList> lists)
		{
			_lists = lists;
		}

		public PickList this[FieldDescriptor field]
		{
			get
			{
				PickList list;
				return _lists.TryGetValue(field, out list) ? list : null;
			}
		}
	}

	public class PickListManager
	{
		private readonly Dictionary<FieldDescriptor, PickList> _lists = new Dictionary<FieldDescriptor, PickList>();

		public void Add(FieldDescriptor field, PickList list)
		{
			_lists[field] = list;
		}

		public PickListCollection GetPickLists()
		{
			return new PickListCollection(_lists);
		}
	}
}
