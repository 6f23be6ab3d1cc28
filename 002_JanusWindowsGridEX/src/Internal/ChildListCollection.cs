/*
 * Holds a fixed array of child lists for one record, each tied to a GridEXTable, and exposes it as
 * a non-generic ICollection. Lookups by table scan the array in order, skip null slots and compare
 * the table each list returns from q(). A table with no list gives null from the indexer or -1
 * from IndexOf, and setting through such a table does nothing. Release calls p() on each non-null
 * list and then clears both the array and the record, so it must be the last call on the
 * collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Xml.Serialization;
namespace Janus.Windows.GridEX.Internal
{
	internal class ChildListCollection : ICollection
	{
		private Janusaq[] lists;
		internal Janusa8 record;
		public Janusaq this[int A_0]
		{
			get{ return this.lists[A_0];}
			set{ this.lists[A_0] = value;}
		}
		public Janusaq this[GridEXTable A_0]
		{
			get
			{
				int num = this.IndexOf(A_0);
				if (num == -1)
				{
					return null;
				}
				return this.lists[num];
			}
			set{ int num = this.IndexOf(A_0); if (num != -1){this[num] = value;}}
		}
		public int Count
		{
			get
			{
				return this.lists.Length;
			}
		}
		public IEnumerator GetEnumerator()
		{
			return this.lists.GetEnumerator();
		}
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}
		public object SyncRoot
		{
			get
			{
				return this.lists.SyncRoot;
			}
		}
		public void CopyTo(Array array, int index)
		{
			this.lists.CopyTo(array, index);
		}
		public bool IsSynchronized
		{
			get
			{
				return this.lists.IsSynchronized;
			}
		}
		public bool Contains(GridEXTable A_0)
		{
			Janusaq[] array = this.lists;
			for (int i = 0; i < array.Length; i++)
			{
				Janusaq janusaq = array[i];
				if (janusaq != null && janusaq.q() == A_0)
				{
					return true;
				}
			}
			return false;
		}
		public int IndexOf(GridEXTable A_0)
		{
			for (int num = 0; num < this.lists.Length; num++)
			{
				// The first matching slot wins, so if two slots report the same table, the later
				// one cannot be reached through the table indexer.
				if (this.lists[num] != null && this.lists[num].q() == A_0)
				{
					return num;
				}
			}
			return -1;
		}
		public void Release()
		{
			if (this.lists != null)
			{
				Janusaq[] array = this.lists;
				for (int i = 0; i < array.Length; i++)
				{
					Janusaq janusaq = array[i];
					if (janusaq != null)
					{
						janusaq.p();
					}
				}
				this.lists = null;
			}
			this.record = null;
		}
	}
}
