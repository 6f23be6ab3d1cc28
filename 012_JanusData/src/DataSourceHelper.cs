/*
 * Resolves schema details for a bound list: its display name, the DataTable behind it or behind a
 * child table reached through a named relation, and the property descriptors of its items. Item
 * properties come from ITypedList when the list offers it. Otherwise listAccessors are walked one
 * step at a time, starting from either the first item's own descriptor or the list's element type
 * found through IList<T>, ICollection<T> or a typed indexer.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace Janus.Data
{
	internal class DataSourceHelper
	{
		#region Fields
		IList _list;
		DataSourceManager _dataSourceManager;
		#endregion

		#region Ctors
		internal DataSourceHelper(IList list, DataSourceManager manager)
		{
			_dataSourceManager = manager;
			_list = list;
		}

		// A field key unique in the table: the property name, numbered when the table already holds it.
		internal string GetKey(IJanusTable table, string name)
		{
			string key = name;
			// Appends 1, 2, and so on until no field has the key: with Name and Name1 taken, the
			// result is Name2.
			for (int i = 1; table.Fields[key] != null; i++)
				key = name + i;
			return key;
		}

		#endregion

		#region Properties
		internal bool IsDataView
		{
			get
			{
				return (_list as DataView) != null;
			}
		}

		internal string GetListName(PropertyDescriptor[] listAccessors)
		{
			if (_list as ITypedList != null)
				return ((ITypedList)_list).GetListName(listAccessors);

			// Without ITypedList, the name is the list's type name when no accessor is given, else
			// the last accessor's name.
			if (listAccessors == null || listAccessors.Length == 0)
				return _list.GetType().Name;
			else
				return listAccessors[listAccessors.Length - 1].Name;
		}

		internal DataTable GetDataTable(IJanusTable tableData)
		{
			// A root table maps straight from the bound list; a child table resolves its parent's
			// DataTable recursively, then follows the child relation named by its DataMember.
			if (tableData.ParentTable == null)
				return GetDataTable(_list);
			else if (tableData.ParentTable != null)
			{
				DataTable parentTable = GetDataTable(tableData.ParentTable);
				return GetDataTable(parentTable, tableData.DataMember);
			}
			return null;
		}

		private DataTable GetDataTable(IList list)
		{
			// The manager's own lookup comes first; a DataView falls back to its underlying table.
			DataTable table = _dataSourceManager.GetDataTable(list);
			if (table != null)
				return table;

			DataView view = list as DataView;
			if (view != null)
				return view.Table;
			return null;
		}

		private DataTable GetDataTable(DataTable parent, string relationName)
		{
			// Null when the parent is null or has no child relation of that name.
			if (parent != null && parent.ChildRelations.Contains(relationName))
			{
				DataRelation rel = parent.ChildRelations[relationName];
				if (rel != null)
					return rel.ChildTable;
			}
			return null;
		}

		internal PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
		{
			// ITypedList sources describe themselves; other lists are walked starting at the first
			// accessor.
			if (_list as ITypedList != null)
				return ((ITypedList)_list).GetItemProperties(listAccessors);

			return GetItemProperties(_list, 0, listAccessors);
		}

		private PropertyDescriptorCollection GetItemProperties(IList list, int listAccessorsIndex, PropertyDescriptor[] listAccessors)
		{
			if (list == null)
				return new PropertyDescriptorCollection(new PropertyDescriptor[] { });

			// A first item with its own type descriptor, such as a DataRowView, is described
			// through the instance rather than the list type.
			if (list.Count > 0 && list[0] != null && typeof(ICustomTypeDescriptor).IsAssignableFrom(list[0].GetType()))
				return GetItemProperties(list[0], listAccessorsIndex, listAccessors);

			PropertyDescriptorCollection ret = GetItemPropertiesFromType(list.GetType(), listAccessorsIndex, listAccessors);
			// If the list type yields nothing, the first item is described instead; an empty list
			// gives an empty collection.
			if (ret == null)
				return list.Count > 0 ? GetItemProperties(list[0], listAccessorsIndex, listAccessors) : new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			else
				return ret;
		}

		public Type GetGenericArgument(Type type, Type genListType)
		{
			if (type == null) { throw new ArgumentNullException("type"); }

			try
			{
				// Matches a constructed generic type whose definition is genListType, trying the
				// type before its interfaces, so List<int> with IList<> gives int. Reflection
				// errors give null, as does no match.
				Predicate<Type> matcher = delegate(Type candidate)
				{
					return candidate.IsGenericType && candidate.GetGenericTypeDefinition() == genListType;
				};

				if (matcher(type))
				{
					return type.GetGenericArguments()[0];
				}

				foreach (Type iface in type.GetInterfaces())
				{
					if (matcher(iface))
					{
						return iface.GetGenericArguments()[0];
					}
				}
			}
			catch
			{
			}
			return null;
		}
        //
        // Summary:
        //     Determines whether the specified type represents a generic implementation
        //     of the specified generic type.
        //
        // Parameters:
        //   type:
        //     The type in question.
        //
        //   genListType:
        //     The generic interface type to test against.
        //
        // Returns:
        //     true if type represents a generic implementation of genListType; false otherwise.
        public bool IsGenericImplementation(Type type, Type genListType)
        {
            if (type == null) { throw new ArgumentNullException("type"); }
            Predicate<Type> matcher = delegate(Type candidate)
            {
                return candidate.IsGenericType && candidate.GetGenericTypeDefinition() == genListType;
            };
            if (matcher(type))
            {
                return true;
            }
            foreach (Type iface in type.GetInterfaces())
            {
                if (matcher(iface))
                {
                    return true;
                }
            }
            return false;
        }

		private PropertyDescriptorCollection GetItemPropertiesFromType(Type type, int listAccessorsIndex, PropertyDescriptor[] listAccessors)
		{
			Type elemType = null;

			if (type.IsGenericType)
			{
				// Generic lists take their element type from IList<T>; an IListSource that only
				// implements ICollection<T> uses that instead.
				elemType = GetGenericArgument(type, typeof(IList<>));
				
				//check for ICollection<T>
				if (
					elemType == null &&
					typeof(IListSource).IsAssignableFrom(type) &&
                    IsGenericImplementation(type, typeof(ICollection<>)))
				{
					elemType = GetGenericArgument(type, typeof(ICollection<>));
				}
			}

			// List types are handled here; any other type is treated as an item whose property
			// leads to the next accessor.
			if (
				typeof(IList).IsAssignableFrom(type) ||
				elemType != null)
			{
				//Look for a typed item
				if (elemType == null)
				{
					//IList indexed properties are of the collection item type
					PropertyInfo[] pi = type.GetProperties();
					foreach (PropertyInfo p in pi)
					{
						ParameterInfo[] parms = p.GetIndexParameters();
						// A non-generic list is typed by its first indexer not returning object,
						// e.g. Customer this[int] gives Customer.
						if (parms.Length > 0 && p.PropertyType != typeof(object))
						{
							elemType = p.PropertyType;
							break;
						}
					}
				}

				//no Type
				if (elemType == null)
					return null;

				// With accessors left, the element type is walked at the same index. Example:
				// List<Customer> with one accessor Orders finds Customer, then its Orders property
				// of type List<Order>, then, with the accessor used up, the browsable properties
				// of Order.
				if (listAccessors == null || listAccessorsIndex >= listAccessors.Length)
					return TypeDescriptor.GetProperties(elemType, new Attribute[] { new BrowsableAttribute(true) });
				else
					return GetItemPropertiesFromType(elemType, listAccessorsIndex, listAccessors);
			}
			else
			{
				if (listAccessors != null && listAccessors.Length > listAccessorsIndex && listAccessors[listAccessorsIndex] != null)
				{
					PropertyDescriptorCollection propDescCollection = TypeDescriptor.GetProperties(type);
					PropertyDescriptor pdresut = null;
					if(propDescCollection != null)
					{
						// The accessor is matched by name, ignoring case.
						pdresut = TypeDescriptor.GetProperties(type).Find(listAccessors[listAccessorsIndex].Name, true);
					}

					if (pdresut != null)
						return GetItemPropertiesFromType(pdresut.PropertyType, listAccessorsIndex + 1, listAccessors);
					else
						return new PropertyDescriptorCollection(new PropertyDescriptor[] { });
				}
				else
					return new PropertyDescriptorCollection(new PropertyDescriptor[] { });
			}
		}

		/// <summary>
		/// With accessors used up, the live item's browsable properties are returned; otherwise the
		/// accessor's value must be a list to continue, else the result is empty.
		/// </summary>
		private PropertyDescriptorCollection GetItemProperties(object item, int listAccessorsIndex, PropertyDescriptor[] listAccessors)
		{
			//No more accessors
			if (listAccessors == null || listAccessorsIndex >= listAccessors.Length)
				return TypeDescriptor.GetProperties(item, new Attribute[] { new BrowsableAttribute(true) });

			//Find the accessor
			IList subList = listAccessors[listAccessorsIndex].GetValue(item) as IList;
			if (subList != null)
				return GetItemProperties(subList, listAccessorsIndex + 1, listAccessors);

			return new PropertyDescriptorCollection(new PropertyDescriptor[] { });
		}
		#endregion
	}
}
