/*
 * Keeps the BRARORA entries of one parent row in a fixed-length array with one slot per child
 * table. Entries are reached by position or by the GridEXTable that each entry reports through its
 * Table property. Slots start null and are filled through the indexers, and table lookups scan the
 * array in order, skipping null slots. CleanUp cascades to every non-null entry and then drops
 * both the array and the parent row.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
    internal class ChildManagerCollection : ICollection
	{
		private BRARORA[] _childManagers;
		internal JNSBF _rows;

		public ChildManagerCollection(JNSBF parentRow, GridEXTable table)
		{
			if (parentRow == null || table == null)
				throw new ArgumentNullException();
          
            this._rows = parentRow;
			// The single-table form reserves exactly one slot, and it stays null until it is
			// assigned through an indexer.
			this._childManagers = new BRARORA[1];
		}

		internal ChildManagerCollection(JNSBF parentRow, GridEXChildTableCollection tables)
		{
			if (parentRow == null || tables == null)
				throw new ArgumentNullException();

            this._rows = parentRow;
			// The slot count matches tables.Count so that position i can hold the entry for child
			// table i.
			this._childManagers = new BRARORA[tables.Count];
		}

		public BRARORA this[int index]
		{
			get { return _childManagers[index]; }
			set { _childManagers[index] = value; }
		}

		public BRARORA this[GridEXTable index]
		{
			get
			{
				int i = this.IndexOf(index);
				if (i == -1)
					return null;

                return _childManagers[i];
			}
			set
			{
				int i = this.IndexOf(index);
				if (i != -1)
					this[i] = value;
			}
		}

		#region ICollection Members

		public int Count
		{
			get { return this._childManagers.Length; }
		}

		public IEnumerator GetEnumerator()
		{
			return this._childManagers.GetEnumerator();
		}

		public bool IsReadOnly
		{
			get { return false;	}
		}

		public object SyncRoot
		{
            get { return this._childManagers.SyncRoot; }
		}

		public void CopyTo(Array array, int index)
		{
            this._childManagers.CopyTo(array, index);
		}

		public bool IsSynchronized
		{
            get { return this._childManagers.IsSynchronized; }
		}
		#endregion

		public bool Contains(GridEXTable element)
		{
            foreach (BRARORA current in this._childManagers)
			{
				if (current != null && current.Table == element)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns the first matching slot, or -1 when no non-null entry reports this table.
		/// </summary>
		public int IndexOf(GridEXTable index)
		{
            for (int i = 0; i < this._childManagers.Length; i++)
			{
                if (this._childManagers[i] != null && this._childManagers[i].Table == index)
					return i;
			}

			return -1;
		}

		public void CleanUp()
		{
			// The guard makes a second call harmless, because the array is already null by then.
			if (this._childManagers != null)
			{
				foreach (BRARORA current in this._childManagers)
				{
					if (current != null)
						current.CleanUp();
				}

				this._childManagers = null;
			}

			this._rows = null;
		}

	}
}
