/*
 * Keeps an ordered list of callback instances and persists it across postbacks in one of two
 * formats. If items were added, removed or cleared while tracking, the whole list is saved as an
 * ArrayList of per-item states. Otherwise only the items whose own state is non-null are saved, as
 * a Pair of an index list and a value list. LoadViewState recognises either format and rebuilds or
 * patches the list to match. Items added while tracking are switched to tracking before they enter
 * the list.
 */
namespace Janus.Web.UI.Callback
{
	using System;
	using System.ComponentModel;
	using System.Web.UI;
	using System.Web;
	using System.Collections;

	/// <summary>
	/// A collection of UICallbackInstance objects.
	/// </summary>
	[Browsable(false)]
	public class UICallbackInstanceCollection : CollectionBase, IStateManager
	{
		///<summary>
		/// Initializes a new instance of the <see cref="UICallbackInstanceCollection"/> class.
		///</summary>
		public UICallbackInstanceCollection(){
		}
		/// <summary>
		/// Used by the owning manager; the public constructor leaves the owner null.
		/// </summary>
		internal UICallbackInstanceCollection(UICallbackManager manager)
		{
			this._Manager = manager;			
		}
		
		private UICallbackManager _Manager;
		private bool _TrackingViewState;
		/// <summary>
		/// Set by the insert, remove and clear hooks, but only after tracking starts. Once set,
		/// every later save uses the full-list format.
		/// </summary>
		private bool _IsDirty;

		public UICallbackInstance this[int index]
		{get{
				 return this.List[index] as UICallbackInstance;
		}}

		bool IStateManager.IsTrackingViewState
		{get{
				return _TrackingViewState;
		}}


		/// <summary>
		/// A Pair means the sparse format from a non-dirty save; any other non-null state is
		/// treated as the full ArrayList.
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

					// A saved index within the current count patches the existing item in place.
					// An index at or beyond Count appends a fresh instance at the end instead.
					if(index < this.List.Count)
					{
						UICallbackInstance entry = this[index];
						((IStateManager)entry).LoadViewState(entryState);
					}
					else // if does not exists adds a new object of the type UICallbackInstance to the collection
					{
						UICallbackInstance entry = new UICallbackInstance();
						this.Add(entry);
						((IStateManager)entry).LoadViewState(entryState);
					}
				}

				return;
			}

			// otherwise

			this.Clear();
			// At this point the collection has just been cleared and is rebuilt item by item.
			// While tracking, the Clear and the Adds set _IsDirty, so the next save writes the
			// full list again.
			ArrayList fullList = state as ArrayList;
			
			for(int i=0; i<fullList.Count; i++)
			{
				object entryState = fullList[i];
				UICallbackInstance item = new UICallbackInstance();
				this.Add(item);
				((IStateManager)item).LoadViewState(entryState);
			}
		}
		
		/// <summary>
		/// Save order decides the format. A dirty list saves every item's state, including nulls,
		/// so positions line up on load. A clean list saves only items with changes.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if(_IsDirty)
			{
				ArrayList viewState = new ArrayList();
				
				for (int i = 0; i < this.List.Count; i++)
				{
					UICallbackInstance item = this[i];
					viewState.Add(((IStateManager)item).SaveViewState());
				}

				return viewState;
			}
			// Dirty is false, just save the entries that have been changed.
			ArrayList changedIndices = new ArrayList();
			ArrayList changedValues = new ArrayList();

			// For example, with three items where only item 1 changed, this produces Pair([1],
			// [state1]).
			for (int i = 0; i < this.List.Count; i++)
			{
				object entryState = ((IStateManager)this[i]).SaveViewState();
				if (entryState != null)
				{
					changedIndices.Add(i);
					changedValues.Add(entryState);
				}
			}

			// When no item changed, null is returned so nothing is written for this collection.
			if (changedIndices.Count > 0)
				return new Pair(changedIndices, changedValues);

			return null;
		}

		/// <summary>
		/// Cascades tracking to every item already present; later additions are handled in
		/// AddInternal.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_TrackingViewState = true;

			for (int i = 0; i < this.List.Count; i++)
				((IStateManager)this[i]).TrackViewState();
		}

		/// <summary>
		/// Adds a user-defined help instance to the end of an UICallbackInstance collection.
		/// </summary>
		/// <param name="instance">The callback instance to add.</param>	
		public void Add(UICallbackInstance instance)
		{
			this.AddInternal(instance);
		}
		/// <summary>
		/// Tracking is switched on before the item is listed, so edits to it after this point are
		/// recorded. The List.Add then raises OnInsertComplete, which may mark the list dirty.
		/// </summary>
		private void AddInternal(UICallbackInstance entry)
		{
			if (_TrackingViewState)
				((IStateManager)entry).TrackViewState();

			this.List.Add(entry);
		}
		
		/// <summary>
		/// Removes the specified UICallbackInstance object.
		/// </summary>
		/// <param name="instance">The UICallbackInstance object to remove.</param>
		public void Remove(UICallbackInstance instance)
		{
			this.List.Remove(instance);
		}


		/// <summary>
		/// Removes the UICallbackInstance object at the specified index from the collection.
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
			base.OnRemoveComplete(index,value);
			// Only structural changes made after tracking starts force the full-list format;
			// changes before then, such as those made while parsing markup, do not.
			if (_TrackingViewState)
				_IsDirty = true;
		}
	
		/// <summary>
		/// Performs additional custom processes after inserting a new element into the System.Collections.CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			if (_TrackingViewState)
				_IsDirty = true;
			
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the System.Collections.CollectionBase instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (_TrackingViewState)
				_IsDirty = true;
		}
	}
}
