using System;
using System.Globalization;

namespace Janus.Data
{
	/// <summary>
	/// Base implementation of a collection of JanusGroup objects.
	/// </summary>
	public class JanusGroupCollectionBase : JanusCollectionBase, IJanusGroupCollection
	{
		/// <summary>
		/// Thrown when performing insert operations if the group's Field property is not set.
		/// </summary>
		protected const int ErrorCodeFieldNotSet = 11;
		/// <summary>
		/// Thrown when performing insert operations if group does not reference a field
		/// in the table's collection of fields.
		/// </summary>
		protected const int ErrorCodeFieldNotInTable = 12;
		/// <summary>
		/// Thrown when a custom group implementation is not supported.
		/// </summary>
		protected const int ErrorCodeGroupCollectionCustom = 20;

		internal static JanusGroupCollectionBase Create(JanusTableBase table)
		{
			JanusGroupCollectionBase o = new JanusGroupCollectionBase();
			o.owner = table;
			return o;
		}

		private JanusGroupCollectionBase():base(null)  { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Janus.Data.JanusGroupCollectionBase"/> class.
		/// </summary>
		protected JanusGroupCollectionBase(JanusTableBase table):base(table)  { }

		/// <summary>
		/// Gets the JanusTable this collection belongs to.
		/// </summary>
		new protected JanusTableBase BaseTable
		{
			get
			{
				return (JanusTableBase) owner;
			}
		}

		///<summary>
		///Adds a JanusGroup to the end of the collection.
		///</summary>
		protected int BaseAdd(JanusGroupBase group)
		{
			return this.List.Add(group);
		}

		/// <summary>
		/// Gets the JanusGroup object at the specified index.
		/// </summary>
		protected JanusGroupBase BaseGet(int index)
		{
			return (JanusGroupBase) this.List[index];
		}

		/// <summary>
		/// Returns the index of the column in this collection that has the specified key, or -1 if no group was found.
		/// </summary>
		///<param name="fieldKey">The <see cref="Janus.Data.JanusFieldBase.Key"/> value of in the collection.</param>
		///<returns>The index of the group in the collection, or -1 if no group was found in the collection.</returns>
		public int IndexOf(string fieldKey)
		{
			if (fieldKey == null || fieldKey.Length == 0)
			{
				return -1;
			}

			for (int i = 0; i < this.Count; i++)
			{
				IJanusGroup group = this.BaseGet(i);
				if (group.Field != null && String.Compare(group.Field.Key, fieldKey, true, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Gets the JanusGroup object with column with the specified JanusColumn.Key value. If no group has the specified key,
		/// returns null.
		/// </summary>
		///<param name="fieldKey">The <see cref="Janus.Data.JanusFieldBase.Key"/> value of in the collection.</param>
		/// <returns>The group that has the specified <see cref="Janus.Data.JanusFieldBase.Key"/> property value, otherwise null.
		/// </returns>
		protected JanusGroupBase BaseGet(string fieldKey)
		{
			int i = this.IndexOf(fieldKey);
			if (i == -1)
			{
				return null;
			}
			return this.BaseGet(i);
		}

		/// <summary>
		/// Returns a value indicating whether the collection contains the specifed object.
		/// </summary>
		/// <param name='group'>An object to search for.</param>
		/// <returns>True if the the specified JanusGroup is in the collection, otherwise false</returns>
		protected bool BaseContains(JanusGroupBase group)
		{
			return this.List.Contains(group);
		}

		/// <summary>
		/// Gets the numeric position of the specified JanusGroup.
		/// </summary>
		/// <param name='group'>The JanusGroup to search for</param>
		/// <returns>The index position of the specified JanusGroup, otherwise -1 if the JanusGroup is not in the
		/// collection.</returns>
		protected int BaseIndexOf(JanusGroupBase group)
		{
			return this.List.IndexOf(group);
		}

		/// <summary>
		/// Removes a JanusGroup from the collection.
		/// </summary>
		protected void BaseRemoveAt(int index)
		{
			this.List.RemoveAt(index);
		}

		/// <summary>
		/// Removes the specified JanusGroup from the collection.
		/// </summary>
		protected void BaseRemove(JanusGroupBase group)
		{
			this.List.Remove(group);
		}

		/// <summary>
		/// Removes the element from the collection with the specified <see cref="Janus.Data.JanusFieldBase.Key"/> value.
		/// </summary>
		/// <param name="fieldKey"></param>
		protected void BaseRemove(string fieldKey)
		{
			int index = this.IndexOf(fieldKey);
			if (index == -1)
			{
				return;
			}

			this.List.RemoveAt(index);
		}

		/// <summary>
		/// Inserts the specified JanusGroup object into the collection before the specified index.
		/// </summary>
		protected void BaseInsert(int index, JanusGroupBase group)
		{
			this.List.Insert(index, group);
		}

		protected override bool OnInsert(int index, object value)
		{
			JanusGroupBase w = (JanusGroupBase) value;
			if (w.CollectionOwner != null)
			{
				throw new InvalidOperationException(this.GetErrorMessage(4));
			}
			IJanusGroup d = (IJanusGroup) value;
			if (d.Field == null && (d.CustomGroup == null) && (d.Fields == null))
			{
				throw new ArgumentException(this.GetErrorMessage(ErrorCodeFieldNotSet));
			}
			if (d.Field != null && d.Field.MultipleValues == true)
			{
				foreach (IJanusGroup g in this)
				{
					if (g.Field != null && g.Field.MultipleValues == true)
					{
						throw new InvalidOperationException("组成员集合中不能添加多个基于群组集合的组。");
					}
				}
			}
			if (this.BaseTable.CanGroup((IJanusGroup) w) == false)
			{
				throw new InvalidOperationException(this.GetErrorMessage(ErrorCodeFieldNotInTable));
			}
			return base.OnInsert(index, value);
		}

		/// <summary>
		/// Returns a string that corresponds to the specified error code.
		/// </summary>
		/// <param name="errorCode">An error code from the <see cref="JanusGroupCollectionBase"/> error codes
		/// or from the error codes that the base class uses.</param>
		///<returns>The message that corresponds to the error code.</returns>
		protected override string GetErrorMessage(int errorCode)
		{
			switch (errorCode)
			{
				case ErrorCodeFieldNotInTable:
					return "分组集合中的JanusGroup.Field属性必须引用Janus.Data.JanusTable.Fields集合中的一个字段。";

				case 4:
					return "JanusGroup对象已经是另一个集合的成员。一组组不能属于多个集合。";

				case ErrorCodeFieldNotSet:
					return "JanusGroup对象没有Field属性，也没有设置 Fields，CustomGroup属性。";

				default:
					return base.GetErrorMessage(errorCode);
			};
		}

		IJanusTable IJanusGroupCollection.Table
		{
			get
			{
				return this.BaseTable;
			}
		}

		IJanusGroup IJanusGroupCollection.this[int index]
		{
			get
			{
				return (IJanusGroup) this.List[index];
			}
		}

		int IJanusGroupCollection.Add(IJanusGroup group)
		{
			return this.BaseAdd((JanusGroupBase) group);
		}

		IJanusGroup IJanusGroupCollection.Add(IJanusField field, SortOrder sortOrder)
		{
			IJanusGroup group = this.CreateGroup();
			group.Field = field;
			group.SortOrder = sortOrder;
			this.BaseAdd((JanusGroupBase) group);
			return group;
		}

		void IJanusGroupCollection.Remove(IJanusGroup group)
		{
			this.BaseRemove((JanusGroupBase) group);
		}

		void IJanusGroupCollection.RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		internal JanusGroupBase Create()
		{
			return this.CreateGroup();
		}

		/// <summary>
		/// Creates a new JanusGroup object with the default properties.
		/// </summary>
		/// <returns>A new JanusGroup instance</returns>
		protected virtual JanusGroupBase CreateGroup()
		{
			return JanusGroupBase.Create(null);
		}
	}
}
