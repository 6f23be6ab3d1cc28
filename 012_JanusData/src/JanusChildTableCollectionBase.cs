/*
 * Keeps an ordered list of child tables under one parent table and exposes it through
 * IJanusChildTableCollection. Each interface member casts to JanusTableBase and calls a protected
 * Base helper. The helpers work through the base class's List view, so adds and removals pass the
 * base hooks that set each table's parent collection and index and notify the owner. Key lookup is
 * a linear, case-insensitive scan using the invariant culture, and it returns the first match.
 */
using System;
using System.Collections;
using System.Globalization;
namespace Janus.Data
{
	public class JanusChildTableCollectionBase : JanusCollectionBase, IJanusChildTableCollection, IEnumerable
	{
		/// <summary>
		/// The private constructor passes a null owner, so the table is assigned afterwards. From
		/// then on it receives the changing and changed callbacks for this collection.
		/// </summary>
		internal static JanusChildTableCollectionBase Create(JanusTableBase table)
		{
			JanusChildTableCollectionBase collection = new JanusChildTableCollectionBase();
			collection.owner = table;
			return collection;
		}

		private JanusChildTableCollectionBase() : base(null)
		{
		}

		protected JanusChildTableCollectionBase(JanusTableBase table) : base(table)
		{
		}

		protected JanusTableBase BaseTable
		{
			get
			{
				return (JanusTableBase)this.owner;
			}
		}

		protected int BaseAdd(JanusTableBase table)
		{
			return this.List.Add(table);
		}

		protected JanusTableBase BaseGet(int index)
		{
			return (JanusTableBase)this.List[index];
		}

		protected int BaseIndexOf(JanusTableBase table)
		{
			return this.List.IndexOf(table);
		}

		/// <summary>
		/// Null or empty keys return -1 without scanning. If "Orders" and "ORDERS" are both
		/// present, the key "orders" finds whichever has the lower index.
		/// </summary>
		protected int BaseIndexOf(string key)
		{
			if (key == null || key.Length == 0)
			{
				return -1;
			}
			for (int i = 0; i < this.Count; i = checked(i + 1))
			{
				IJanusTable janusTable = this.BaseGet(i);
				if (string.Compare(janusTable.Key, key, true, CultureInfo.InvariantCulture) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		protected JanusTableBase BaseGet(string key)
		{
			int num = this.BaseIndexOf(key);
			if (num == -1)
			{
				return null;
			}
			return this.BaseGet(num);
		}

		protected void BaseRemove(JanusTableBase table)
		{
			this.List.Remove(table);
		}

		protected void BaseRemove(string key)
		{
			int index = this.BaseIndexOf(key);
			if (index != -1)
			{
				this.List.RemoveAt(index);
			}
		}

		protected void BaseRemoveAt(int index)
		{
			this.List.RemoveAt(index);
		}

		protected bool BaseContains(string key)
		{
			return this.BaseIndexOf(key) != -1;
		}

		protected bool BaseContains(JanusTableBase table)
		{
			return this.List.Contains(table);
		}

		/// <summary>
		/// The cast throws InvalidCastException for a value that is not a JanusTableBase. A table
		/// already held by any collection, including this one, is rejected before the base checks
		/// run.
		/// </summary>
		protected override bool OnInsert(int index, object value)
		{
			JanusTableBase janusTableBase = (JanusTableBase)value;
			if (((JanusCollectionElement)janusTableBase).GetParentCollection() != null)
			{
				throw new InvalidOperationException(this.GetErrorMessage(4));
			}
			return base.OnInsert(index, value);
		}

		protected override string GetErrorMessage(int errorCode)
		{
			int num = errorCode;
			if (num == 4)
			{
				return global::a.yb("ᒬᓊᓗᓗᓘᓝᒉᓊᓍᓍᒉᓊᒉᓝᓊᓋᓕᓎᒉᓠᓑᓎᓗᒉᓒᓝᒉᓒᓜᒉᓘᓠᓗᓎᓍᒉᓋᓢᒉᓊᓗᓘᓝᓑᓎᓛᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗᑳᑶᑳᒻᓎᓖᓘᓟᓎᒉᓝᓑᓎᒉᓝᓊᓋᓕᓎᒉᓏᓛᓘᓖᒉᓒᓝᓜᒉᓘᓠᓗᓎᓛᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓊᓗᓍᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ");
			}
			return base.GetErrorMessage(errorCode);
		}

		/// <summary>
		/// A different IJanusTable implementation fails the cast. The result is the new index, or
		/// -1 when the owner answers CancelNoError.
		/// </summary>
		int IJanusChildTableCollection.Add(IJanusTable table)
		{
			return this.BaseAdd((JanusTableBase)table);
		}

		IJanusTable IJanusChildTableCollection.this[int index]
		{
			get
			{
				return (IJanusTable)this.List[index];
			}
		}

		IJanusTable IJanusChildTableCollection.this[string key]
		{
			get
			{
				return (IJanusTable)this.BaseGet(key);
			}
		}

		IJanusTable IJanusChildTableCollection.ParentTable
		{
			get
			{
				return this.BaseTable;
			}
		}

		void IJanusChildTableCollection.Remove(IJanusTable table)
		{
			this.BaseRemove((JanusTableBase)table);
		}

		void IJanusChildTableCollection.Remove(string key)
		{
			this.BaseRemove(key);
		}

		void IJanusChildTableCollection.RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}
	}
}
