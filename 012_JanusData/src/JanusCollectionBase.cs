/*
 * Implements a non-generic IList over a private ArrayList of JanusCollectionElement items.
 * Inserts, removals and clears made through the IList members run in two phases. First, an
 * OnInsert, OnRemove or OnClear check may ask the owner whether to proceed, and the list changes
 * only if it returns true. Then the matching Complete hook updates each element's parent
 * collection and index and tells the owner. An owner answer of Cancel throws, CancelNoError
 * quietly skips the change, and any other answer lets it proceed. After an insert or removal,
 * elements are renumbered so that Index equals position.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
namespace Janus.Data
{
	public abstract class JanusCollectionBase : IList, ICollection, IEnumerable
	{
		protected const int ErrorCodeActionCanceled = 1;

		protected const int ErrorCodeNotCollectionElement = 2;

		protected const int ErrorCodeAddingNullElement = 3;

		protected const int ErrorCodeItemBelongsToOtherCollection = 4;

		protected const int ErrorCodeCustom = 10;

		private ArrayList innerList;

		/// <summary>
		/// May be null; every hook here then skips the owner callbacks and lets the change proceed.
		/// </summary>
		protected ICollectionOwner owner;

		protected JanusCollectionBase(ICollectionOwner owner)
		{
			this.owner = owner;
			this.innerList = new ArrayList();
		}

		/// <summary>
		/// Removing position 1 of four shifts the old positions 2 and 3 to 1 and 2, so every index
		/// after a change is rewritten.
		/// </summary>
		private void UpdateIndexes()
		{
			for (int i = 0; i < this.innerList.Count; i = checked(i + 1))
			{
				((JanusCollectionElement)this.innerList[i]).SetIndex(i);
			}
		}

		[SpecialName]
		internal ICollectionOwner GetOwner()
		{
			return this.owner;
		}

		/// <summary>
		/// The owner is dropped first, so the following Clear raises no callbacks and cannot be
		/// cancelled. Elements still lose their parent and index.
		/// </summary>
		internal void ReleaseOwner()
		{
			this.owner = null;
			this.Clear();
		}

		/// <summary>
		/// Returns this collection as IList, so subclass calls such as List.Add go through the
		/// hooked explicit members rather than the raw ArrayList.
		/// </summary>
		protected IList List
		{
			get
			{
				return this;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return this.innerList.GetEnumerator();
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this.innerList.SyncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return this.innerList.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return this.innerList.Count;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			this.innerList.CopyTo(array, index);
		}

		int IList.IndexOf(object value)
		{
			return this.innerList.IndexOf(value);
		}

		bool IList.Contains(object value)
		{
			return this.innerList.Contains(value);
		}

		void IList.Insert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
			if (!this.OnInsert(index, value))
			{
				return;
			}
			this.innerList.Insert(index, value);
			this.OnInsertComplete(index, value);
		}

		/// <summary>
		/// An empty collection returns at once, without consulting OnClear or the owner.
		/// </summary>
		public void Clear()
		{
			if (this.Count == 0)
			{
				return;
			}
			if (!this.OnClear())
			{
				return;
			}
			this.innerList.Clear();
			this.OnClearComplete();
		}

		/// <summary>
		/// The hooks see index -1 because the position is known only after the ArrayList add.
		/// Returns -1 when the change is skipped.
		/// </summary>
		int IList.Add(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
			if (!this.OnInsert(-1, value))
			{
				return -1;
			}
			int num = this.innerList.Add(value);
			this.OnInsertComplete(num, value);
			return num;
		}

		void IList.Remove(object value)
		{
			int num = this.innerList.IndexOf(value);
			if (num == -1)
			{
				return;
			}
			((IList)this).RemoveAt(num);
		}

		/// <summary>
		/// The element is read before OnRemove so that the hooks and the owner can see it.
		/// </summary>
		void IList.RemoveAt(int index)
		{
			if (index < 0 || index >= this.innerList.Count)
			{
				throw new ArgumentOutOfRangeException();
			}
			object value = this.innerList[index];
			if (!this.OnRemove(index, value))
			{
				return;
			}
			this.innerList.RemoveAt(index);
			this.OnRemoveComplete(index, value);
		}

		protected virtual string GetErrorMessage(int errorCode)
		{
			int num = errorCode;
			switch (num)
			{
			case 1:
				return global::a.yb("ᒪᓌᓝᓒᓘᓗᒉᓠᓊᓜᒉᓌᓊᓗᓌᓎᓕᓎᓍᒉᓋᓢᒉᓝᓑᓎᒉᓞᓜᓎᓛᒗ");
			case 3:
				return global::a.yb("ᒬᓊᓗᒉᓗᓘᓝᒉᓊᓍᓍᒉᓗᓞᓕᓕᒉᓟᓊᓕᓞᓎᓜᒉᓝᓘᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ");
			case 2:
				return global::a.yb("ᒸᓗᓕᓢᒉᓝᓢᓙᓎᓜᒉᓍᓎᓛᓒᓟᓎᓍᒉᓏᓛᓘᓖᒉᒳᓊᓗᓞᓜᒬᓘᓕᓕᓎᓌᓝᓒᓘᓗᒮᓕᓎᓖᓎᓗᓝᒉᓌᓊᓗᒉᓋᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ");
			default:
				return global::a.yb("");
			}
		}

		/// <summary>
		/// Makes the contents follow objects in its order. First, current elements absent from
		/// objects are removed through the hooks. Next, the list is rebuilt from those elements of
		/// objects still parented here. Finally, unparented elements are inserted at their position
		/// in objects. Example: current [A,B] and objects [C,A]. B is removed, the list becomes
		/// [A], C is inserted at 0 to give [C,A], and the indexes are renumbered.
		/// </summary>
		protected void BaseReplaceElements(IList objects)
		{
			for (int i = checked(this.Count - 1); i >= 0; i = checked(i + -1))
			{
				if (!objects.Contains(this.List[i]))
				{
					this.List.RemoveAt(i);
				}
			}
			this.innerList = new ArrayList();
			checked
			{
				for (int i = 0; i < objects.Count; i++)
				{
					JanusCollectionElement janusCollectionElement = objects[i] as JanusCollectionElement;
					if (janusCollectionElement.GetParentCollection() == this)
					{
						this.innerList.Add(janusCollectionElement);
					}
				}
				for (int i = 0; i < objects.Count; i++)
				{
					JanusCollectionElement janusCollectionElement = (JanusCollectionElement)objects[i];
					if (janusCollectionElement.GetParentCollection() == null)
					{
						this.List.Insert(i, janusCollectionElement);
					}
				}
				this.UpdateIndexes();
			}
		}

		/// <summary>
		/// On approval, every element is detached here, while it can still be enumerated, before
		/// the ArrayList is emptied.
		/// </summary>
		protected virtual bool OnClear()
		{
			if (this.owner != null)
			{
				CollectionChangingAction response = this.owner.OnCollectionChanging(this, CollectionChangeType.Clear, null);
				CollectionChangingAction collectionChangingAction = response;
				if (collectionChangingAction != CollectionChangingAction.CancelNoError)
				{
					if (collectionChangingAction == CollectionChangingAction.Cancel)
					{
						throw new Exception(this.GetErrorMessage(1));
					}
				}
				else
				{
					return false;
				}
			}
			foreach (JanusCollectionElement janusCollectionElement in this)
			{
				janusCollectionElement.SetIndex(-1);
				janusCollectionElement.SetParentCollection(null);
			}
			return true;
		}

		protected virtual void OnClearComplete()
		{
			if (this.owner != null)
			{
				this.owner.OnCollectionChanged(this, CollectionChangeType.Clear, null);
			}
		}

		/// <summary>
		/// A value that is null, is not an element, or is already in a collection is rejected
		/// before the owner is asked. Adding the same element twice therefore throws
		/// InvalidOperationException.
		/// </summary>
		protected virtual bool OnInsert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException(this.GetErrorMessage(3));
			}
			JanusCollectionElement janusCollectionElement = value as JanusCollectionElement;
			if (janusCollectionElement == null)
			{
				throw new ArgumentException(this.GetErrorMessage(2));
			}
			if (janusCollectionElement.GetParentCollection() != null)
			{
				throw new InvalidOperationException(this.GetErrorMessage(4));
			}
			if (this.owner != null)
			{
				CollectionChangingAction response = this.owner.OnCollectionChanging(this, CollectionChangeType.Insert, value);
				CollectionChangingAction collectionChangingAction = response;
				if (collectionChangingAction != CollectionChangingAction.CancelNoError)
				{
					if (collectionChangingAction == CollectionChangingAction.Cancel)
					{
						throw new Exception(this.GetErrorMessage(1));
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs after the ArrayList insert, so UpdateIndexes sees the element at its final
		/// position.
		/// </summary>
		protected virtual void OnInsertComplete(int index, object value)
		{
			JanusCollectionElement janusCollectionElement = value as JanusCollectionElement;
			janusCollectionElement.SetParentCollection(this);
			this.UpdateIndexes();
			if (this.owner != null)
			{
				this.owner.OnCollectionChanged(this, CollectionChangeType.Insert, value);
			}
		}

		protected virtual bool OnRemove(int index, object value)
		{
			if (this.owner != null)
			{
				CollectionChangingAction response = this.owner.OnCollectionChanging(this, CollectionChangeType.Remove, value);
				CollectionChangingAction collectionChangingAction = response;
				if (collectionChangingAction != CollectionChangingAction.CancelNoError)
				{
					if (collectionChangingAction == CollectionChangingAction.Cancel)
					{
						throw new Exception(this.GetErrorMessage(1));
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The removed element returns to the state of a new one, with index -1 and no parent.
		/// </summary>
		protected virtual void OnRemoveComplete(int index, object value)
		{
			JanusCollectionElement janusCollectionElement = value as JanusCollectionElement;
			janusCollectionElement.SetIndex(-1);
			janusCollectionElement.SetParentCollection(null);
			this.UpdateIndexes();
			if (this.owner != null)
			{
				this.owner.OnCollectionChanged(this, CollectionChangeType.Remove, value);
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Setting by index throws, so positions change only through insert and remove.
		/// </summary>
		object IList.this[int index]
		{
			get
			{
				return this.innerList[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}
	}
}
