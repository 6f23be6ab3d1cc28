/*
 * Keeps the ordered list of controls refreshed by one callback instance and persists it across
 * postbacks. It works like the instance collection: after structural changes made while tracking,
 * it saves a full ArrayList of item states. Otherwise it saves a sparse Pair of changed indices
 * and states, or null when nothing changed. LoadViewState accepts either format and patches or
 * rebuilds the list. Items added while tracking are tracked before they are stored.
 */
namespace Janus.Web.UI.Callback
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Collections;

	/// <summary>
	/// Represents a strongly typed collection of UICallbackUpdatableControl
	/// objects keyed by their ID values. This class cannot be inherited.
	/// </summary>
	/// <seealso cref="UICallbackUpdatableControl"/>
	[Browsable(false)]
	public class UICallbackUpdatableControlCollection : CollectionBase, IStateManager
	{
		///<summary>
		/// Initializes a new instance of the <see cref="UICallbackUpdatableControlCollection"/> class.
		///</summary>
		public UICallbackUpdatableControlCollection()
		{
		}
		/// <summary>
		/// Used by UICallbackInstance.UpdatableControls, which passes itself as the owner.
		/// </summary>
		internal UICallbackUpdatableControlCollection(UICallbackInstance instance)
		{
			this._CallbackInstance = instance;			
		}
		
		private UICallbackInstance _CallbackInstance;
		private bool _TrackingViewState;
		/// <summary>
		/// Becomes true only through insert, remove or clear after tracking starts, and from then
		/// on it selects the full-list save format.
		/// </summary>
		private bool _IsDirty;

		public UICallbackUpdatableControl this[int index]
		{get{
				 return this.List[index] as UICallbackUpdatableControl;
		}}

		
		/// <summary>
		/// Adds a user-defined help control to the end of an UICallbackUpdatableControl collection.
		/// </summary>
		/// <param name="control">The updatable control to add.</param>	
		public void Add(UICallbackUpdatableControl control)
		{
			this.AddInternal(control);
		}
		/// <summary>
		/// Tracking is enabled before the item is listed so its later changes are recorded. The
		/// List.Add then triggers OnInsertComplete.
		/// </summary>
		private void AddInternal(UICallbackUpdatableControl entry)
		{
			if (_TrackingViewState)
				((IStateManager)entry).TrackViewState();

			this.List.Add(entry);
		}
		
		/// <summary>
		/// Removes the specified UICallbackUpdatableControl object.
		/// </summary>
		/// <param name="control">The UICallbackUpdatableControl object to remove.</param>
		public void Remove(UICallbackUpdatableControl control)
		{
			this.List.Remove(control);
		}


		/// <summary>
		/// Removes the UICallbackUpdatableControl object at the specified index from the collection.
		/// </summary>
		/// <param name="index">The index of the object to remove.</param>
		public void RemoveAt(int index)
		{
			this.Remove(this[index]);
		}

		/// <summary>
		/// Performs additional custom processes after removing an entry from the System.Collections.CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			// The flag is set before calling the base, unlike the instance collection; the outcome
			// is the same because the base hook does nothing with it.
			if (_TrackingViewState)
				_IsDirty = true;
			
			base.OnRemoveComplete(index,value);
		}
	
		/// <summary>
		/// Performs additional custom processes after inserting a new element into the System.Collections.CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			if (_TrackingViewState)
				_IsDirty = true;

			base.OnInsertComplete (index, value);
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the System.Collections.CollectionBase instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			if (_TrackingViewState)
				_IsDirty = true;

			base.OnClearComplete();
		}
		
		bool IStateManager.IsTrackingViewState
		{get{
				return _TrackingViewState;
		}}


		/// <summary>
		/// A Pair holds parallel index and value lists from a sparse save; any other non-null state
		/// is the full list from a dirty save.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			if(state == null)
				return;

			if(state is Pair)
			{
				ArrayList indices = (state as Pair).First as ArrayList;
				ArrayList values = (state as Pair).Second as ArrayList;
			
				for(int i=0; i<indices.Count; i++)
				{
					int index = (int)indices[i];
					object entryState = values[i];

					// An existing position is updated in place. An index at or beyond Count
					// appends a new control at the end, so restored items follow the order of the
					// saved indices.
					if(index < this.List.Count)
					{
						UICallbackUpdatableControl entry = this[index];
						((IStateManager)entry).LoadViewState(entryState);
					}
					else // if does not exists adds a new object of the type UICallbackUpdatableControl to the collection
					{
						UICallbackUpdatableControl entry = new UICallbackUpdatableControl();
						this.Add(entry);
						((IStateManager)entry).LoadViewState(entryState);
					}
				}

				return;
			}

			// otherwise

			this.Clear();
			// The list was just cleared and is rebuilt from scratch. Under tracking, that Clear
			// and these Adds mark it dirty again for the next save.
			ArrayList fullList = state as ArrayList;
			
			for(int i=0; i<fullList.Count; i++)
			{
				object entryState = fullList[i];
				UICallbackUpdatableControl item = new UICallbackUpdatableControl();
				this.Add(item);
				((IStateManager)item).LoadViewState(entryState);
			}
		}
		
		/// <summary>
		/// A dirty list keeps every item's state in order, nulls included, so indices line up when
		/// it is reloaded.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if(_IsDirty)
			{
				ArrayList viewState = new ArrayList();
				
				for (int i = 0; i < this.List.Count; i++)
				{
					UICallbackUpdatableControl item = this[i];
					viewState.Add(((IStateManager)item).SaveViewState());
				}

				return viewState;
			}
			// Dirty is false, just save the entries that have been changed.
			ArrayList changedIndices = new ArrayList();
			ArrayList changedValues = new ArrayList();

			// For example, four controls where only items 0 and 3 have state produce Pair([0,3],
			// [s0,s3]).
			for (int i = 0; i < this.List.Count; i++)
			{
				object entryState = ((IStateManager)this[i]).SaveViewState();
				if (entryState != null)
				{
					changedIndices.Add(i);
					changedValues.Add(entryState);
				}
			}

			if (changedIndices.Count > 0)
				return new Pair(changedIndices, changedValues);

			return null;
		}

		/// <summary>
		/// Cascades to items already present; items added later are handled by AddInternal.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_TrackingViewState = true;

			for (int i = 0; i < this.List.Count; i++)
				((IStateManager)this[i]).TrackViewState();
		}

	}
}
