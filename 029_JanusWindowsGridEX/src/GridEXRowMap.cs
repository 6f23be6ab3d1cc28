/*
 * Caches GridEXRow wrappers keyed by their JanusRow, so a lookup returns the stored wrapper or
 * null. Rows can be flagged layout-dirty, and the dirty ones are later dropped after their
 * condition styles are reset. Enumeration and copying go over the cached wrappers.
 */
using System;
using System.Collections;
using System.Reflection;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	[DefaultMemberAttribute("Item")]
	internal class GridEXRowMap : ICollection
	{
        // Fields
		private Hashtable rowTable;
		internal readonly GridEX cz;

        // Methods
		internal GridEXRowMap(GridEX owner)
		{
			this.cz = owner;
			this.rowTable = new Hashtable();
		}

		/// <summary>
		/// Flags every cached row except d, so a later c() evicts all of them while d stays.
		/// </summary>
		internal void a(GridEXRow d)
		{
			foreach (GridEXRow row in this.rowTable.Values)
			{
				if (row != d)
				{
					row.layoutDirty = true;
				}
			}
		}

		/// <summary>
		/// Removing an existing entry first stops Add from throwing when the same JanusRow is
		/// stored again.
		/// </summary>
		internal void b(GridEXRow d)
		{
			if (this.rowTable.Contains(d.GetJanusRow()))
			{
				this.rowTable.Remove(d.GetJanusRow());
			}
			this.rowTable.Add(d.GetJanusRow(), d);
		}

		internal GridEXRow a(JanusRow d)
		{
			if (this.rowTable.ContainsKey(d))
			{
				return (GridEXRow) this.rowTable[d];
			}
			return null;
		}

		internal void b()
		{
			foreach (GridEXRow row in this.rowTable.Values)
			{
				row.ResetConditionStyles();
			}
			this.rowTable.Clear();
		}

		/// <summary>
		/// Keys are gathered first and removed after the loop, because removing from a Hashtable
		/// while enumerating it throws.
		/// </summary>
		internal void c()
		{
			ArrayList list = new ArrayList();
			foreach (object key in this.rowTable.Keys)
			{
				GridEXRow row = (GridEXRow) this.rowTable[key];
				if (row.layoutDirty)
				{
					row.ResetConditionStyles();
					list.Add(key);
				}
			}
			foreach (object key in list)
			{
				this.rowTable.Remove(key);
			}
		}

		public void CopyTo(Array array, int index)
		{		
			this.rowTable.Values.CopyTo(array, index);
		}

		public IEnumerator GetEnumerator()
		{
			return this.rowTable.Values.GetEnumerator();
		}
		

		// Properties
		public int Count
		{
			get
			{
				return this.rowTable.Count;
			}
		}

		public bool a()
		{
			return this.rowTable.IsReadOnly;
		}

		public bool IsSynchronized
		{
			get
			{
				return this.rowTable.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return this.rowTable.SyncRoot;
			}
		}
	}
}
