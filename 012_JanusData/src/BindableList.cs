/*
 * Wraps an IList for data binding and, when that same list also implements IBindingList or
 * ICancelAddNew, forwards adding, change events and the commit or cancel of a new row to it.
 * Without those interfaces the calls do nothing and the members fall back to defaults.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Janus.Data
{
	public class BindableList
	{
		private IBindingList _blist;
		private IList _list;
		
		public BindableList(IList list)
		{
			this._list = list;
			// Null when the list does not implement IBindingList; each member that uses it checks
			// for that.
			this._blist = list as IBindingList;
		}	

		public IList List 
		{
			get 
			{
				return this._list;
			}
		}

		public IBindingList BindingList 
		{
			get 
			{
				return this._blist;
			}
		}

		/// <summary>
		/// A plain IList has no AllowRemove flag, so removal counts as allowed when there is no
		/// binding list.
		/// </summary>
		internal bool XAllowRemove() {
			return (this._blist == null || this._blist.AllowRemove);
		}

		public virtual object AddNew()
		{
			if (this._blist != null)
			{
				return this._blist.AddNew();
			}
			return null;
		}	

		public virtual bool SupportsChangeNotification 
		{
			get 
			{
				if (this._blist != null)
				{
					return this._blist.SupportsChangeNotification;
				}
				return false;
			}
		}

		/// <summary>
		/// Handlers go onto the wrapped list itself, so with a plain IList they are dropped and
		/// never raised.
		/// </summary>
		public virtual event ListChangedEventHandler ListChanged
		{
			add 
			{
				if (this._blist != null)
				{
					this._blist.ListChanged += value;
				}
			}
			
			remove 
			{
				if (this._blist != null)
				{
					this._blist.ListChanged -= value;
				}
			}
		}

		public int Count 
		{
			get 
			{
				if (this._list != null)
				{
					return this._list.Count;
				}
				return 0;
			}
		}

		public object this[int index]
		{
			get 
			{
				if (this._list != null)
				{
					return this._list[index];
				}
				return null;
			}
		}

		public void CancelAddNew(int index)
		{
			ICancelAddNew can = this._list as ICancelAddNew;
			if (can != null)
			{
				can.CancelNew(index);
			}
		}

		public void EndAddNew(object dataRow)
		{
			ICancelAddNew can = this._list as ICancelAddNew;
			if (can != null)
			{
				// EndNew takes a position, so the row is located by IndexOf; a row not in the list
				// gives -1, which is passed on unchanged.
				int index = this._list.IndexOf(dataRow);
				can.EndNew(index);
			}
		}
	}
}
