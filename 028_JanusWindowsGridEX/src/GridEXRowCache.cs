/*
 * Keeps the grid's GridEXRow objects in a Hashtable keyed by each row's LogicalRow, so GetRow
 * returns the cached row for a logical row or null when none is cached. Calling MarkAll and then
 * RemoveMarked drops every row whose uz flag is still true at that point. ReleaseAll calls d() on
 * each cached row before emptying the cache, while Clear only empties it.
 */
using System;
using System.Collections;
using System.Reflection;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	[DefaultMember("Item")]
	internal class GridEXRowCache : ICollection
	{
		private Hashtable rows;

		internal readonly GridEX grid;

		internal void MarkAll()
		{
			foreach (GridEXRow item in rows.Values)
			{
				item.uz = true;
			}
		}

		internal void Add(GridEXRow row)
		{
			// Hashtable.Add throws on a duplicate key, so any earlier entry for this logical row
			// is removed first and the newest row wins.
			if (rows.Contains(row.LogicalRow))
			{
				rows.Remove(row.LogicalRow);
			}
			rows.Add(row.LogicalRow, row);
		}

		internal GridEXRow GetRow(Janusx logicalRow)
		{
			if (rows.ContainsKey(logicalRow))
			{
				return (GridEXRow)rows[logicalRow];
			}
			return null;
		}

		internal void ReleaseAll()
		{
			// The loop runs over a copied array of the rows rather than over the live table, and
			// the table is cleared only after every row has had d() called.
			GridEXRow[] array = new GridEXRow[checked(rows.Values.Count - 1 + 1)];
			rows.Values.CopyTo(array, 0);
			GridEXRow[] array2 = array;
			foreach (GridEXRow gridEXRow in array2)
			{
				gridEXRow.d();
			}
			rows.Clear();
		}

		internal void Clear()
		{
			rows.Clear();
		}

		/// <summary>
		/// Keys are collected first and removed in a second loop because a Hashtable cannot be
		/// changed while its keys are being enumerated.
		/// </summary>
		internal void RemoveMarked()
		{
			ArrayList arrayList = new ArrayList();
			foreach (object key in rows.Keys)
			{
				GridEXRow gridEXRow = (GridEXRow)rows[key];
				if (gridEXRow.uz)
				{
					arrayList.Add(key);
				}
			}
			foreach (object item in arrayList)
			{
				rows.Remove(item);
			}
		}

		public void CopyTo(Array array, int index)
		{
			rows.Values.CopyTo(array, index);
		}

		public int Count
		{
			get
			{
				return rows.Count;
			}
		}

		public bool IsReadOnly()
		{
			return rows.IsReadOnly;
		}

		public bool IsSynchronized
		{
			get
			{
				return rows.IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return rows.SyncRoot;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return rows.Values.GetEnumerator();
		}
	}
}
