/*
 * Holds a flat, depth-first list of grid tables. Adding a table appends it and then, recursively,
 * each of its child tables, so each parent comes before its descendants. Tables can be looked up
 * by position, by object reference, or by key ignoring case.
 */
namespace Janus.Windows.GridEX
{
    using System;
    using System.Collections;

    public class GridEXTableCollection : CollectionBase
    {
        internal GridEXTableCollection()
        {
        }

        internal void AddTable(GridEXTable table)
        {
            this.List.Add(table);
            this.AddChildTables(table.ChildTables);
        }

        internal void AddChildTables(GridEXChildTableCollection childTables)
        {
            if ((object) childTables != null)
            {
                foreach (GridEXTable table in childTables)
                {
                    this.AddTable(table);
                }
            }
        }

        /// <summary>
        /// Matches by reference, not by key, and returns -1 when the table was never added.
        /// </summary>
        internal int GetTableIndex(GridEXTable table)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if ((object) this[i] == (object) table)
                {
                    return i;
                }
            }
            return -1;
        }

        public GridEXTable this[int index]
        {
            get
            {
                return (GridEXTable) this.List[index];
            }
        }

        /// <summary>
        /// Returns the first table whose key matches ignoring case, and throws
        /// ArgumentOutOfRangeException when none does.
        /// </summary>
        public GridEXTable this[string key]
        {
            get
            {
                foreach (GridEXTable table in this)
                {
                    if (string.Compare(table.Key, key, true) == 0)
                    {
                        return table;
                    }
                }
                throw new ArgumentOutOfRangeException();
            }
        }
    }
}
