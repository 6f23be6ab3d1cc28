/*
 * Holds a table's child GridEXTable objects. It forwards adds and removes to the base collection
 * and, after each structural change, tells the owning GridEX that its layouts changed. It also
 * manages view state: once TrackViewState runs, inserted children start tracking, and any removal
 * or clear makes SaveViewState write every child as an object array instead of a Pair of changed
 * indices and states. LoadViewState accepts either shape. Layout serialization writes children
 * under keys "Table0", "Table1" and so on, and layout deserialization either updates the existing
 * tables or rebuilds the list.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Web.UI;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{	
	///<summary>
	///	GridEX class  for Janus.Web.GridEX
	///</summary>
	public class GridEXChildTableCollection : JanusChildTableCollectionBase , IJanusXmlLayoutsSupport, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		 /// <summary>
		 /// Set only by TrackViewState. It controls whether removals mark the state as cleared and
		 /// whether inserted children begin tracking.
		 /// </summary>
		 bool _tracking;
		 bool _saveAllState;
		 /// <summary>
		 /// Set by a removal or a clear made while tracking. SaveViewState then writes the full
		 /// list, because index-based diffs no longer match positions once items have shifted.
		 /// </summary>
		 bool _clearedState;

		internal GridEXChildTableCollection(GridEXTable table)
			:base(table)
		{
		}

        #region Internal Methods and Properties


		#endregion
		
        #region Public Methods and Properties

		public GridEX GridEX
		{
			get
			{
				// With no parent table there is no owning grid, and SetParentGridEX then does
				// nothing.
				if (this.ParentTable == null)
					return null;
				return this.ParentTable.GridEX;
			}
		}
		public GridEXTable ParentTable
		{
			get
			{
				return (GridEXTable) BaseTable;
			}
		}

		public GridEXTable this[int index] 
		{
			get 
			{ 
				return (GridEXTable) BaseGet(index); 
			}
		}

		public GridEXTable this[ string key ] 
		{
			get 
			{ 
				return (GridEXTable)BaseGet(key); 
			}
		}		

		public void Add( GridEXTable table )
		{
			// The base add runs first, so OnInsertComplete has already started tracking the new
			// child before layouts are marked changed.
			BaseAdd(table);
			SetParentGridEX();
			return;
		}

		public void Remove(string key) 
		{
			BaseRemove(key);
			SetParentGridEX();
		}
		
		public void Remove(GridEXTable table) 
		{
			// Only this overload rejects null; the key and index overloads pass their argument
			// straight to the base.
			if (table == null)
				throw new ArgumentNullException();
			BaseRemove(table);
			SetParentGridEX();
		}
		
		public void RemoveAt(int index)
		{
			BaseRemoveAt((int)index);
			SetParentGridEX();
		}		

        #endregion

        #region Overriden Methods

		protected override void OnRemoveComplete( int index, Object value ) 
		{
            base.OnRemoveComplete(index, value);
			if (_tracking)
				this._clearedState = true;
        }
		
		protected override void OnInsertComplete( int index, Object value )
		{
            base.OnInsertComplete(index, value);
			// A child added after tracking began is marked dirty when it is not yet tracking, so
			// its whole state is saved rather than only later changes.
			if ( this._tracking )
			{
				GridEXTable _child = (GridEXTable)value;
				if (!((IStateManager)_child).IsTrackingViewState)
				    _child.SetDirty();
				((IStateManager)_child).TrackViewState();
			}
		}
				
		protected override bool OnClear()
		{
			return base.OnClear();
		}
		protected override void OnClearComplete()
		{
            base.OnClearComplete();

			// Clearing also notifies the grid, which the remove methods do themselves rather than
			// through OnRemoveComplete.
			SetParentGridEX();
			if ( this._tracking )
				this._clearedState = true;
		}

        #endregion

        #region IJanusXmlLayoutsSupport Members

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int i = 0;
            // Three children are written as "Table0", "Table1" and "Table2", in list order.
            foreach (GridEXTable child in List)
            {
                writer.AddValue("Table" + i, child);
                i++;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i;
            // With selectable fields the existing tables are kept and matched by position; a
            // missing key leaves that table untouched, and extra keys are ignored.
            if (GridEX != null && GridEX.isSelectableFields)
            {
                for (i = 0; i < List.Count; i++)
                {
                    PropertyValue val = info["Table" + i];
                    if (val != null)
                        val.DeserializeObject(this[i]);
                }
            }
            else
            {
                //Reconstitute the dynamicTables collection.
                base.Clear();
                int j = 0;
                PropertyValue val1 = null;
                // Reads consecutive keys until the first missing one, so "Table0" and "Table2"
                // without "Table1" rebuild only one table.
                do
                {
                    val1 = info["Table" + j];
                    if (val1 != null)
                    {
                        GridEXTable dynoTable = new GridEXTable();
                        base.BaseAdd(dynoTable);

                        // Tracking starts before the values are applied, so the deserialized
                        // settings are recorded as changed view state.
                        if (_tracking)
                            ((IStateManager)dynoTable).TrackViewState();

                        val1.DeserializeObject(dynoTable);
                        j++;
                    }
                } while (val1 != null);
            }
        }
        #endregion 

        #region IStateManager Members
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return this._tracking;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			object[] state;

			//
			// If none changed but Clear
			//
			if (savedState is object[])
			{
				state = ((object[])(savedState));
				if (state == (object[])null)
					return;

				this._saveAllState = true;
				base.Clear();
				this._saveAllState = false;
				for (int idx = 0; idx < ((int)(state.Length)); idx = (idx + 1))
				{
					GridEXTable table = new GridEXTable();
					base.BaseAdd(table);
					((IStateManager)table).LoadViewState(state[idx]);
				}
				return;
			}
			// Otherwise the state is a Pair: a list of child indices in First and their matching
			// states in Second.
			Pair statePair = ((Pair)(savedState));

			ArrayList indices = ((ArrayList)(statePair.First));
			ArrayList values = ((ArrayList)(statePair.Second));
			int curIdx = ((int)(-1));


			for (int idx = 0; idx < indices.Count; idx++)
			{
				curIdx = ((int)(indices[idx]));
				// An index below Count updates the existing child; any other index appends a new
				// table that receives that state.
				if ((curIdx < base.Count))
				{
					((IStateManager)this[curIdx]).LoadViewState(values[idx]);
					continue;
				}
				GridEXTable table = new GridEXTable();
				base.BaseAdd(table);
				((IStateManager)table).LoadViewState(values[idx]);
			}
		}
		object IStateManager.SaveViewState()
		{
			//
			// No items, so there is nothing to change unless the collection was cleared
			//
			if ((this.Count == 0))
				return this._clearedState ? new object[0] : null;

			//
			// Save the state for the collection
			//
			if (this._clearedState)
			{
				object[] state = new object[base.Count];
				for (int idx = 0; (idx < base.Count); idx = (idx + 1))
				{
					GridEXTable table = ((GridEXTable)(base.List[idx]));
					// SetDirty makes each child save its full state, since the load side rebuilds
					// every table from scratch.
					table.SetDirty();
					state[idx] = ((IStateManager)table).SaveViewState();
				}
				// Returns null when every child saved null.
				for (int idx = 0; (idx < ((int)(state.Length))); idx = (idx + 1))
				{
					if ((state[idx] != null))
						return state;
				}
				return null;
			}



			//
			// If not all the state needs saveing, just save the items the changed
			//
			ArrayList indices = new ArrayList();
			ArrayList values = new ArrayList();

			object changedState = null;
			for (int i = 0; i < base.Count; i++)
			{
				changedState = ((IStateManager)this[i]).SaveViewState();
				if (changedState != null)
				{
					indices.Add(i);
					values.Add(changedState);
				}
			}

			// Only non-null states were added, so this returns the Pair exactly when at least one
			// child changed.
			for (int i = 0; (i < values.Count); i = (i + 1))
			{
				if ((values[i] != null))
					return new Pair(indices, values);
			}
			return null;
		}
		void IStateManager.TrackViewState()
		{
			// Existing children start tracking too, so their later changes appear in
			// SaveViewState.
			this._tracking = true;
			for (int idx = 0; idx < this.Count; idx = (idx + 1))
				((IStateManager)(base.List[idx])).TrackViewState();
		}
        #endregion

        #region Other Private Methods
		private void SetParentGridEX()
		{
			if (this.GridEX != null)
				this.GridEX.MarkLayoutsChanged();
		}
        #endregion

    }
}
