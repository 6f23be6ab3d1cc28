/*
 * Holds the child filter conditions of one filter condition and persists them in two ways: as XML
 * layout entries keyed FilterCondition0, FilterCondition1 and so on, and as ASP.NET view state.
 * View state takes one of two shapes. A full array of every condition's state is used after the
 * membership changed while tracking, or when the owner's vv flag is set. Otherwise a Pair lists
 * only the indexes of conditions whose state changed, along with those states. While a condition
 * deserializes or loads state, its tableOverride points at the table to use, and it is reset to
 * null right after. Conditions inserted while the collection tracks view state start tracking too.
 */
namespace Janus.Web.GridEX
{
    using System;
    using System.Web.UI;
    using System.ComponentModel;
    using System.Collections;
	using Janus.Web.Common;
    using Janus.Data;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Represents a collection of <see cref="GridEXFilterCondition"/> objects.
    /// </summary>
    public class GridEXFilterConditionCollection : JanusConditionCollectionBase, IEnumerable, IStateManager, IJanusXmlLayoutsSupport
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private bool isTrackingViewState;
        /// <summary>
        /// Set when conditions are cleared or removed after tracking began, or when the contents
        /// came from a full state array; it forces SaveViewState to write every condition, because
        /// saved indexes would no longer match positions.
        /// </summary>
        internal bool hasUndefinedObjects;
		/// <summary>
		/// Table handed to conditions as their tableOverride while they load view state;
		/// TableInternal also prefers it over the owner's table.
		/// </summary>
		internal GridEXTable undefinedAssignedTable;

        internal GridEXFilterConditionCollection(GridEXFilterCondition owner)
            : base (owner)
        {
        }

        /// <summary>
        /// Gets the FilterCondition instance from the collection specified by filter condition index..
        /// </summary>
        public GridEXFilterCondition this[int index]
        {
            get
            {
                return (GridEXFilterCondition) this.BaseGet(index);
            }
        }

        /// <summary>
        /// Gets or sets the filter condition object to which this collection belongs.
        /// </summary>
        /// <value>The filter condition.</value>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXFilterCondition Owner
        {
            get
            {
                return (GridEXFilterCondition) this.owner;
            }
            set
            {
                this.owner = value;
            }
        }

		/// <summary>
		/// When no table was assigned, this falls back to the owner's table, so it needs a non-null
		/// Owner in that case.
		/// </summary>
		internal GridEXTable TableInternal
		{
			get
			{
				if (this.undefinedAssignedTable != null)
				{
					return this.undefinedAssignedTable;
				}

				return this.Owner.Table;
			}
		}

        /// <summary>
        /// Returns the index within the collection of the specified filter condition.
        /// </summary>
        /// <param name="condition">Filter condition whose index in the collection is returned.</param>
        /// <returns></returns>
        public int IndexOf(GridEXFilterCondition condition)
        {
            return ((IList) this).IndexOf(condition);
        }


        /// <summary>
        /// Called after the collection is cleared; marks the collection as changed while view state is tracked.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Only changes made after tracking began switch the save format; clearing before then
            // leaves the index-based format usable.
            if (this.isTrackingViewState)
            {
                this.hasUndefinedObjects = true;
            }
        }

        /// <summary>
        /// Called after a filter condition is inserted; starts tracking its view state when the collection tracks view state.
        /// </summary>
        /// <param name="index">Index where the filter condition was inserted.</param>
        /// <param name="value">The inserted filter condition.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            GridEXFilterCondition condition = (GridEXFilterCondition) value;

            // A condition added after tracking began is marked dirty so its whole state is saved,
            // unless it already tracks; it then tracks so later changes are recorded too.
            if (this.isTrackingViewState)
            {
                if (!((IStateManager)condition).IsTrackingViewState)
                {
                    condition.MarkStateDirty();
                }
                ((IStateManager)condition).TrackViewState();
            }
        }

        /// <summary>
        /// Called after a filter condition is removed; marks the collection as changed while view state is tracked.
        /// </summary>
        /// <param name="index">Index of the removed filter condition.</param>
        /// <param name="value">The removed filter condition.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (this.isTrackingViewState)
            {
                this.hasUndefinedObjects = true;
            }
        }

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
            get
            {
                return null;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int i = 0;
            // The running index gives keys FilterCondition0, FilterCondition1, and so on, in
            // collection order; Deserialize reads them back in the same order.
            foreach (GridEXFilterCondition condition in this)
            {
                writer.AddValue("FilterCondition" + i, condition);
                i++;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue prop = null;
            // Reading stops at the first missing index, so entries after a gap are never read;
            // loaded conditions are appended after any existing ones.
            do
            {
                prop = info["FilterCondition" + i];
                if (prop != null)
                {
                    GridEXFilterCondition condition = new GridEXFilterCondition();
                    // The override lets the condition resolve its data against this table while it
                    // deserializes, and is cleared before the condition is added.
                    condition.tableOverride = this.TableInternal;
                    prop.DeserializeObject(condition);
                    condition.tableOverride = null;
                    this.BaseAdd(condition);
                    i++;
                }
            } 
            while(prop != null);
        }
        #endregion

        #region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.isTrackingViewState;
            }
        }

        /// <summary>
        /// Conditions already present start tracking here; conditions added later start in
        /// OnInsertComplete.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            this.isTrackingViewState = true;
            foreach (GridEXFilterCondition condition in this)
            {
                ((IStateManager)condition).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
            {
                return;
            }

            // Pair format: First holds indexes and Second holds the states at matching positions.
            // An index below Count loads into the existing condition; any other index creates a
            // condition that is appended. With Count 2 and indexes [0, 3], index 0 loads into
            // this[0], and index 3 adds a new condition at position 2.
            if (savedState is Pair)
            {
                ArrayList existing = (ArrayList)((Pair)savedState).First;
                ArrayList newOnes = (ArrayList)((Pair)savedState).Second;
                GridEXFilterCondition condition = null;
                for (int i = 0; i < existing.Count; i++)
                {
                    if (((int)existing[i]) < this.Count)
                    {
                        condition = this[((int) existing[i])];
                        condition.tableOverride = this.undefinedAssignedTable;
                        ((IStateManager)condition).LoadViewState(newOnes[i]);
                        condition.tableOverride = null;
                    }
                    else
                    {
                        condition = new GridEXFilterCondition();
                        condition.tableOverride = this.undefinedAssignedTable;
                        // The new condition matches the collection's tracking mode before its
                        // state is loaded.
                        if (isTrackingViewState)
                        {
                            ((IStateManager)condition).TrackViewState();
                        }
                        ((IStateManager)condition).LoadViewState(newOnes[i]);
                        condition.tableOverride = null;
                        this.BaseAdd(condition);
                    }
                }
            }
            else if (savedState is object[])
            {
                ((IList) this).Clear();
                this.hasUndefinedObjects = true;
                object[] states = (object[])savedState;
                GridEXFilterCondition condition = null;
                for (int i = 0; i < states.Length; i++)
                {
                    condition = new GridEXFilterCondition();
                    condition.tableOverride = this.undefinedAssignedTable;
                    if (isTrackingViewState)
                    {
                        ((IStateManager)condition).TrackViewState();
                    }
                    ((IStateManager)condition).LoadViewState(states[i]);
                    condition.vv = true;
                    condition.tableOverride = null;
                    this.BaseAdd(condition);
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            // An empty collection saves nothing, so LoadViewState gets null and returns at once.
            if (this.Count == 0)
            {
                return null;
            }

            // The full array is returned only when at least one state is non-null; for example
            // states [null, s, null] return all three, while all-null states fall through to null.
            if (this.hasUndefinedObjects || (owner != null && (((GridEXFilterCondition)owner).vv)))
            {
                object[] states = new object[this.Count];
                for(int i = 0; i < this.Count; i++)
                {
                    states[i] = ((IStateManager) this[i]).SaveViewState();
                }
                for (int i = 0; i < this.Count; i++)
                {
                    if (states[i] != null)
                    {
                        return states;
                    }
                }
            }
            else
            {
                // Only changed conditions are saved, as parallel lists: states [null, s1, null,
                // s3] become Pair([1, 3], [s1, s3]).
                ArrayList existingConditions = new ArrayList();
                ArrayList newConditions = new ArrayList();
                object state = null;

                for (int i = 0; i < this.Count; i++)
                {
                    state = ((IStateManager)this[i]).SaveViewState();
                    if (state != null)
                    {
                        existingConditions.Add(i);
                        newConditions.Add(state);
                    }
                }

                if (existingConditions.Count > 0)
                {
                    return new Pair(existingConditions, newConditions);
                }
            }
            return null;
        }
        #endregion
    }
}
