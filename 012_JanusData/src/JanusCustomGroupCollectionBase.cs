using System;
using System.Globalization;

namespace Janus.Data
{
	/// <summary>
	/// Represents a generic collection of JanusCustomGroup objects.
	/// </summary>
	public class JanusCustomGroupCollectionBase : JanusCollectionBase, IJanusCustomGroupCollection
	{
		internal static JanusCustomGroupCollectionBase Create(JanusTableBase owner)
		{
			JanusCustomGroupCollectionBase cb = new JanusCustomGroupCollectionBase();
			cb.owner = owner;
			return cb;
		}

		private JanusCustomGroupCollectionBase() : base(null)
		{
		}

		protected JanusCustomGroupCollectionBase(JanusTableBase table) : base(table)
		{
		}

		protected JanusTableBase BaseTable
		{
			get
			{
				return (JanusTableBase)owner;
			}
		}

		protected int BaseAdd(JanusCustomGroupBase customGroup)
		{
			return List.Add(customGroup);
		}

		protected void BaseRemove(JanusCustomGroupBase customGroup)
		{
			List.Remove(customGroup);
		}

		protected void BaseRemoveAt(int index)
		{
			List.RemoveAt(index);
		}

		protected void BaseRemove(string key)
		{
			JanusCustomGroupBase customGroup = BaseGet(key);
			if (customGroup != null)
			{
				List.Remove(customGroup);
			}
		}

		protected bool BaseContains(string key)
		{
			return BaseGet(key) != null;
		}

		protected bool BaseContains(JanusCustomGroupBase customGroup)
		{
			return List.Contains(customGroup);
		}

		protected JanusCustomGroupBase BaseGet(int index)
		{
			return (JanusCustomGroupBase)List[index];
		}

		protected JanusCustomGroupBase BaseGet(string key)
		{
			foreach (JanusCustomGroupBase customGroup in List)
			{
				if (string.Compare(((IJanusCustomGroup)customGroup).Key, key, true, CultureInfo.InvariantCulture) == 0)
				{
					return customGroup;
				}
			}
			return null;
		}

		#region IJanusCustomGroupCollection Members
		IJanusTable IJanusCustomGroupCollection.Table
		{
			get
			{
				return BaseTable;
			}
		}

		IJanusCustomGroup IJanusCustomGroupCollection.this[int index]
		{
			get
			{
				return BaseGet(index);
			}
		}

		IJanusCustomGroup IJanusCustomGroupCollection.this[string key]
		{
			get
			{
				return BaseGet(key);
			}
		}

		int IJanusCustomGroupCollection.Add(IJanusCustomGroup customGroup)
		{
			return BaseAdd((JanusCustomGroupBase)customGroup);
		}

		void IJanusCustomGroupCollection.Remove(IJanusCustomGroup customGroup)
		{
			BaseRemove((JanusCustomGroupBase)customGroup);
		}

		void IJanusCustomGroupCollection.RemoveAt(int index)
		{
			BaseRemoveAt(index);
		}

		void IJanusCustomGroupCollection.Insert(int index, IJanusCustomGroup customGroup)
		{
			List.Insert(index, customGroup);
		}

		void IJanusCustomGroupCollection.Remove(string key)
		{
			BaseRemove(key);
		}
		#endregion
	}
}
