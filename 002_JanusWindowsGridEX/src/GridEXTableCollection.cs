/*
 * Keeps a flat list of grid tables that can be read by position or by key, where adding a table
 * also adds all of its child tables.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
	public class GridEXTableCollection : CollectionBase
	{
		internal GridEXTableCollection()
		{
		}

		/// <summary>
		/// Each table goes in before its children, so the list ends up in depth-first, parent-first
		/// order.
		/// </summary>
		internal void Add(GridEXTable table)
		{
			List.Add(table);
			Add(table.ChildTables);
		}

		internal void Add(GridEXChildTableCollection childTables)
		{
			if (childTables != null)
				foreach (GridEXTable table in childTables)
					Add(table);
		}
		public GridEXTable this[int index]
		{
			get
			{
				return (GridEXTable) List[index];
			}
		}
		public GridEXTable this[string key]
		{
			get
			{
				foreach (GridEXTable tbl in this)
					if (string.Compare(tbl.Key,key, true) == 0)
						return tbl;
				// Keys match ignoring case; no match throws.
				throw new ArgumentOutOfRangeException();
			}
		}
	}
}
