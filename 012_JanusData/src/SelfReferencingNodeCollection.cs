/*
 * Keeps SelfReferencingNode objects in an ArrayList held in the order set by
 * SelfReferencingNodeComparer, and presents them to data binding through IBindingList and
 * ITypedList. Adds and removes that come in through the binding interfaces are handed to the
 * owning SelfReferencingManager by row. The internal AddItem and DetachObjectControl are the
 * methods that change the array and raise ItemAdded and ItemDeleted. Contains, IndexOf and Remove
 * match a value against each node's GetListObject() by reference, but the indexer returns the node
 * itself. Column descriptors come from the manager, and new rows are allowed only when the
 * collection has no parent node.
 */
namespace Janus.Data
{
	#region Using directives

	using System;
	using System.Collections;
	using System.ComponentModel;
	using Janus.Data.Internal;

	#endregion

	/// <summary>
	/// A list object used to hold the RowCollection
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	internal class SelfReferencingNodeCollection : IBindingList, IList, ICollection, IEnumerable
		, ITypedList
	{
		/// <summary>
		/// Sorted by Comparer at all times; AddItem's binary search depends on that order.
		/// </summary>
		private ArrayList _arr;
		private SelfReferencingManager _owner;

		/// <summary>
		/// Null for a top-level collection, which is what turns on IBindingList.AllowNew.
		/// </summary>
		private SelfReferencingNode _parent;
		private SelfReferencingNodeComparer _comparer;

		internal SelfReferencingNodeCollection(SelfReferencingManager manager, SelfReferencingNode parent)
		{
			this._arr = new ArrayList();
			_owner = manager;
			_parent = parent;
		}

		#region Internal methods

		#region IEnumerable Members

		System.Collections.IEnumerator IEnumerable.GetEnumerator()
		{
			return this._arr.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Finds the node itself, not its list object, and raises ItemDeleted with the index it had
		/// before removal; a node that is not present changes nothing and raises nothing.
		/// </summary>
		internal void DetachObjectControl(SelfReferencingNode obj)
		{
			int index = this._arr.IndexOf(obj);
			if (index >= 0 && index < this._arr.Count)
			{
				this._arr.RemoveAt(index);
				OnRemoveItemComplete(index);
			}
		}

		/// <summary>
		/// Empties the array without raising ListChanged; listeners hear nothing unless Reset is
		/// called.
		/// </summary>
		internal void Clear()
		{
			this._arr.Clear();
		}

		internal void Reset()
		{
			ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.Reset, -1, -1);
			OnListChanged(args);
		}

		internal void ChangeItem(SelfReferencingNode obj)
		{
			// A node that is not in the list yields -1, and the ItemChanged event is still raised
			// with that index.
			int index = this._arr.IndexOf(obj);
			ListChangedEventArgs args = new ListChangedEventArgs(ListChangedType.ItemChanged, index, -1);

			OnListChanged(args);
		}

		#endregion

		// A committed new item gets its node unless the list already raised it.
		internal void NewRow(object dataRow)
		{
			// Uses the IList lookup, so the match is on the row object held by each node rather
			// than on the node.
			if (((System.Collections.IList)this).IndexOf(dataRow) < 0)
				_owner.AddRow(dataRow);
		}

		#region Custom Methods

		/// <summary>
		/// Built on first use and reused after that.
		/// </summary>
		private SelfReferencingNodeComparer Comparer
		{
			get
			{
				if (_comparer == null)
					_comparer = new SelfReferencingNodeComparer();
				return _comparer;
			}
		}

		internal void AddItem(SelfReferencingNode obj, bool fireInsert)
		{
			// BinarySearch returns the bitwise complement of the insertion point when there is no
			// match. Example: with three nodes, a node sorting between positions 1 and 2 gives -3,
			// and -(-3) - 1 = 2. An equal node already present gives its own index, and the new
			// node goes in front of it.
			int index = this._arr.BinarySearch(obj, Comparer);
			if (index < 0)
				index = -index - 1;
			this._arr.Insert(index, obj);
			// Passing false inserts silently, so a caller can add many nodes and raise one Reset
			// afterwards.
			if (fireInsert)
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded
					, index, -1));
		}

		private void OnListChanged(ListChangedEventArgs e)
		{
			if (ListChanged != null)
				ListChanged(this, e);
		}

		private void OnRemoveItemComplete(int index)
		{
			if (ListChanged != null)
				ListChanged(this, new ListChangedEventArgs(ListChangedType.ItemDeleted
					, index, -1));
		}

		#endregion

		#region ICollection implementation

		public int Count
		{
			get
			{
				return this._arr.Count;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this._arr.CopyTo(array, index);
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this._arr.SyncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return this._arr.IsSynchronized;
			}
		}

		#endregion

		#region IList Implementation
		int System.Collections.IList.Add(object value)
		{
			_owner.AddRow(value);
			return _arr.IndexOf(value);
		}

		void System.Collections.IList.Clear()
		{
			throw new System.InvalidOperationException();
		}

		bool System.Collections.IList.Contains(object value)
		{
			// Linear scan comparing with == on object, so two equal but distinct row objects do
			// not match.
			foreach (SelfReferencingNode ctrl in this._arr)
			{
				if (ctrl.GetListObject() == value)
					return true;
			}
			return false;
		}

		int System.Collections.IList.IndexOf(object value)
		{
			for (int i = 0; i < this._arr.Count; i++)
			{
				SelfReferencingNode ctrl = (SelfReferencingNode)_arr[i];
				if (ctrl.GetListObject() == value)
					return i;
			}
			return -1;
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			throw new NotImplementedException();
		}

		bool System.Collections.IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool System.Collections.IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void System.Collections.IList.Remove(object value)
		{
			// The value is resolved to a node and the manager removes the row by that node's
			// DataIndex. A value that is not found throws instead of being ignored.
			int index = ((System.Collections.IList)this).IndexOf(value);
			if (index >= 0 && index < this._arr.Count)
			{
				SelfReferencingNode ctrl = (SelfReferencingNode)_arr[index];
				_owner.RemoveRow(ctrl.DataIndex);
				return;
			}
			throw new ArgumentOutOfRangeException();
		}

		void System.Collections.IList.RemoveAt(int index)
		{
			if (index >= 0 && index < this._arr.Count)
			{
				SelfReferencingNode ctrl = (SelfReferencingNode)_arr[index];
				_owner.RemoveRow(ctrl.DataIndex);
				return;
			}
			throw new ArgumentOutOfRangeException();
		}

		object System.Collections.IList.this[int index]
		{
			get
			{
				// Returns the node, while Contains and IndexOf take the row object.
				return this._arr[index];
			}
			set
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		#region IBindingList

		void IBindingList.AddIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException();
		}

		object IBindingList.AddNew()
		{
			if (_parent == null)
				return null;
			return null;
		}

		bool IBindingList.AllowEdit
		{
			get { return true; }
		}

		bool IBindingList.AllowNew
		{
			get
			{
				// Only the top-level collection reports that it accepts new items.
				return _parent == null;
			}
		}

		bool IBindingList.AllowRemove
		{
			get { return true; }
		}

		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotImplementedException();
		}

		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotImplementedException();
		}

		bool IBindingList.IsSorted
		{
			get { return false; }
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes")]
		event ListChangedEventHandler IBindingList.ListChanged
		{
			add { ListChanged += value; }
			remove { ListChanged -= value; }
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
			throw new NotImplementedException();
		}

		void IBindingList.RemoveSort()
		{
			throw new NotImplementedException();
		}

		ListSortDirection IBindingList.SortDirection
		{
			get { return ListSortDirection.Ascending; }
		}

		PropertyDescriptor IBindingList.SortProperty
		{
			get { return null; }
		}

		bool IBindingList.SupportsChangeNotification
		{
			get { return true; }
		}

		bool IBindingList.SupportsSearching
		{
			get { return false; }
		}

		bool IBindingList.SupportsSorting
		{
			get { return false; }
		}
		#endregion

		#region ITypedList Members

		PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] accessors)
		{
			// The accessors are ignored, so every level exposes the same properties from the
			// manager.
			return _owner.GetItemProperties();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison")]
		string ITypedList.GetListName(PropertyDescriptor[] accessors)
		{
			return "";
		}

		#endregion

		#region Events

		/// <summary>
		/// Callers subscribe through IBindingList.ListChanged. It is raised by OnListChanged and
		/// OnRemoveItemComplete, and both check for null first, so raising with no subscribers does
		/// nothing.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
		event ListChangedEventHandler ListChanged;

		#endregion
	}
}
