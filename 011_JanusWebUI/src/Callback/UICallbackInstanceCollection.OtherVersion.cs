/*
 * Keeps an ordered list of UICallbackInstance items and carries their state across requests
 * through IStateManager. Add always passes through AddExInternal, which starts tracking on a new
 * item when the collection itself is tracking. The CollectionBase hooks set a dirty flag for any
 * insert, remove or clear made while tracking. Once dirty, SaveViewState switches from a sparse
 * index-and-state Pair to a full list of every item's state, and LoadViewState rebuilds the list
 * from that full list.
 */
namespace Janus.Web.UI.Callback
{
	using System;
	using System.Collections;
	using System.ComponentModel.Design;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.Design;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	
	public class UICallbackInstanceCollection : CollectionBase, IStateManager
	{
        private UICallbackManager m_Manager;
		private bool m_TrackingViewState = false;
		/// <summary>
		/// Only the three completion hooks set this, and nothing in the class sets it back to
		/// false, so after the first tracked change every later save is a full list.
		/// </summary>
		private bool m_IsDirty = false;

        public UICallbackInstanceCollection()
		{
		}
		internal UICallbackInstanceCollection(UICallbackManager manager)
		{
			this.m_Manager = manager;
		}
		public UICallbackInstance this[int index]
		{
			get 
			{
				return (List[index] as UICallbackInstance);
			}
		}
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return m_TrackingViewState;
			}
		}

		void IStateManager.LoadViewState(object state) 
		{
			if (state == null)
				return;

			// A Pair holds parallel lists of item indexes and states from a sparse save; an index
			// past the current end appends a new instance rather than placing it at that index.
			if (state is Pair) 
			{
				ArrayList indexes = (ArrayList)((Pair)state).First;
				ArrayList states = (ArrayList)((Pair)state).Second;
				for (int i = 0; i < indexes.Count; i++) 
				{
					int index = (int)indexes[i];
					object savedstate = states[i];
					if (index < List.Count) 
					{
						UICallbackInstance instance = (UICallbackInstance)this[index];
						((IStateManager)instance).LoadViewState(savedstate);
					}
					else 
					{
                        UICallbackInstance instanceEx = new UICallbackInstance();
                        Add(instanceEx);
                        ((IStateManager)instanceEx).LoadViewState(savedstate);
					}
				}
			}
			else 
			{
				// A plain ArrayList is a full save; clearing first stops old items from surviving,
				// and items are recreated in saved order. If tracking is on, the Clear and each
				// Add mark the collection dirty again.
				Clear();
                ArrayList instances = (ArrayList)state;
				for (int i = 0; i < instances.Count; i++) 
				{
					object savedstate = instances[i];
                    UICallbackInstance instance = new UICallbackInstance();
					Add(instance);
					((IStateManager)instance).LoadViewState(savedstate);
				}
			}
		}

		object IStateManager.SaveViewState()
		{
			// Full save: one entry per item, null states included, so the positions line up when
			// the list is loaded.
			if (m_IsDirty) {
                ArrayList instances = new ArrayList();
				for (int i = 0; i < List.Count; i++) 
				{
					instances.Add(((IStateManager)this[i]).SaveViewState());
				}

				return instances;
			}
			else {
				ArrayList indexes = new ArrayList();
				ArrayList states = new ArrayList();
				for (int i = 0; i < List.Count; i++) 
				{
					object savedstate = ((IStateManager)this[i]).SaveViewState();
					if (savedstate != null) 
					{
						indexes.Add(i);
						states.Add(savedstate);
					}
				}
				// With three items whose states are all null, nothing is saved and null is
				// returned.
				if (indexes.Count > 0)
					return new Pair(indexes,states);
				return null;
			}
		}

		void IStateManager.TrackViewState()
		{
			m_TrackingViewState = true;
			for (int i = 0; i < List.Count; i++) 
			{
				((IStateManager)this[i]).TrackViewState();
			}
		}

        public void Add(UICallbackInstance instance) {
            AddExInternal(instance);
        }

        /// <summary>
        /// Tracking starts before the item joins the list so that changes made to it afterwards end
        /// up in its own saved state.
        /// </summary>
        private void AddExInternal(UICallbackInstance instance) {
			if (m_TrackingViewState) {
				((IStateManager)instance).TrackViewState();
			}
			List.Add(instance);
		}

        public void Remove(UICallbackInstance instance) {
			List.Remove(instance);
        }

        public void RemoveAt(int index)
		{
			Remove(this[index]);
        }

        protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			if (m_TrackingViewState) 
			{
				m_IsDirty = true;
			}
		}

        protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (m_TrackingViewState) 
			{
				m_IsDirty = true;
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (m_TrackingViewState) 
			{
				m_IsDirty = true;
			}
		}
    }
}
