/*
 * Keeps an ordered set of GridEXFormatStyle objects for one grid and enforces that each style sits
 * in only one collection by setting and clearing the style's owner (_owner) in the
 * CollectionBase insert, remove and clear hooks. Styles can be found by key or position, written
 * to and read from a layout as consecutive "FormatStyle{i}" entries, and round-tripped through
 * view state. Once TrackViewState has run, any insert, remove or clear sets _marked. While _marked
 * is set, SaveViewState stores every style's state as a full array; otherwise it stores only the
 * styles whose state is not null, together with their positions.
 */
using System;
using System.Collections;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.UI;

namespace Janus.Web.GridEX
{

    /// <summary>
    /// Represents a collection of <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> objects
    /// </summary>
	public partial class GridEXFormatStyleCollection : System.Collections.CollectionBase, IGridEXOwner, IJanusXmlLayoutsSupport, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        /// <summary>
        /// Owning grid, passed to the internal constructor and exposed through IGridEXOwner;
        /// it stays null when the public parameterless constructor is used.
        /// </summary>
        private GridEX _gridex;
        /// <summary>
        /// Set when the list's contents change while tracking is on, which switches SaveViewState
        /// from the sparse Pair format to the full object[] format.
        /// </summary>
        private bool _marked;
        /// <summary>
        /// True after IStateManager.TrackViewState; the change hooks only set _marked while this is
        /// on.
        /// </summary>
        private bool _tracking;

        /// <summary>
        /// Initializes a new instance of the GridEXFormatStyleCollection class.
        /// </summary>
		public GridEXFormatStyleCollection(){}

        internal GridEXFormatStyleCollection(GridEX gridex) : this()
        {
            this._gridex = gridex;
        }

        /// <summary>
        /// Releases resources used by the format styles in the collection.
        /// </summary>
        internal void Dispose()
        {
            // Disposes every style but leaves them in the list and does not clear their owner
            // references.
            for (int i = 0; i < this.List.Count; i++)
            {
                GridEXFormatStyle o = (GridEXFormatStyle)List[i];
                o.Dispose();
                o = null;
            }
        }

        /// <summary>
        /// Returns the <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> with the specified key.
        /// </summary>
        public GridEXFormatStyle this[string key]
        {
            get
            {
                // Linear search that returns the first style whose Key matches (ordinally, case
                // included), so a later style with the same key can never be reached this way.
                foreach (GridEXFormatStyle style in this.List)
                {
                    if (string.CompareOrdinal(style.Key, key) == 0)
                    {
                        return style;
                    }
                }
                // A missing key throws instead of returning null, so callers that are unsure
                // whether a key exists must catch this exception.
                throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> at the specified index.
        /// </summary>
		public GridEXFormatStyle this[int index]
		{
			get
			{
                // Checks the range explicitly and reads InnerList directly, which skips the
                // CollectionBase validation hooks for a plain read.
                if (index < 0 || index >= this.Count)
                {
                    throw new System.ArgumentOutOfRangeException();
                }
				return (GridEXFormatStyle)this.InnerList[index];
			}
		}

        /// <summary>
        /// Adds a new <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> to a collection.
        /// </summary>
        /// <returns>A new <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> object added to the collection</returns>
		public GridEXFormatStyle Add()
		{
			// The new style has no owner yet, so it passes the ownership check in OnInsert and is
			// bound to this collection in OnInsertComplete.
			GridEXFormatStyle style = new GridEXFormatStyle();
			this.Add(style);
			return style;
		}

        /// <summary>
        /// Adds the specified <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> to the collection. 
        /// </summary>
        /// <param name="style">The <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> to add.</param>
		public void Add(GridEXFormatStyle style)
		{
            // Adding through List runs OnValidate, OnInsert and OnInsertComplete, so a null value,
            // a non-style value or a style that already has an owner is rejected.
            this.List.Add(style);
		}

        /// <summary>
        /// Copies the elements of an array at the end of the collection.
        /// </summary>
        /// <param name="formatStyles">An array of FormatStyle objects.</param>
        public void AddRange(GridEXFormatStyle[] formatStyles)
        {
            if (formatStyles == null)
            {
                throw new ArgumentNullException();
            }
            // Styles are added one at a time, so a failure partway leaves the earlier ones in
            // place; with three styles where the third is already owned, the first two stay added
            // and then the exception is thrown.
            for (int i = 0; i < formatStyles.Length; i++)
            {
                this.List.Add(formatStyles[i]);
            }
        }

        internal void InternalAdd(GridEXFormatStyle style)
        {
            // Writes to InnerList directly, so no ownership check runs, the owner is not set
            // and _marked is not touched.
            this.InnerList.Add(style);
        }

        /// <summary>
        /// Searches for the specified <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> and returns the zero-based index of the first occurrence.
        /// </summary>
        /// <param name="style">The <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> to locate.</param>
        public int IndexOf(GridEXFormatStyle style)
        {
            return this.List.IndexOf(style);
        }

        /// <summary>
        /// Removes the specified <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> from the collection.
        /// </summary>
        /// <param name="style">The <see cref="Janus.Web.GridEX.GridEXFormatStyle">GridEXFormatStyle</see> to remove.</param>
        public void Remove(GridEXFormatStyle style)
        {
            this.List.Remove(style);
        }

        /// <summary>
        /// Returns the grid given at construction; the explicit implementation makes it visible
        /// only through the interface.
        /// </summary>
        GridEX IGridEXOwner.GridEX
        {
            get { return _gridex; }
        }

        System.Web.UI.WebControls.WebControl IGridEXOwner.Control
        {
            // Returns the same grid object typed as a WebControl.
            get { return this._gridex; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                // Tells the layout system that the contents are enumerated entries rather than one
                // object.
                return true;
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                // No identifier is supplied for this collection in the layout.
                return null;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            for (int i = 0; i < this.Count; i++)
            {
                GridEXFormatStyle s = this[i];
                // Entries are numbered from 0 with no gaps, which is the sequence that Deserialize
                // reads back.
                writer.AddValue("FormatStyle" + i, s);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            // Clear runs OnClear, so the current styles lose their owner before new ones are
            // loaded.
            this.Clear();
            int i = 0;
            PropertyValue gridex = null;
            do
            {
                // Reading stops at the first missing index; with FormatStyle0, FormatStyle1 and
                // FormatStyle3 present, only two styles are loaded.
                gridex = reader["FormatStyle" + i];
                if (null != gridex)
                {
                    GridEXFormatStyle styleint = new GridEXFormatStyle();
                    // Adds through InnerList and sets the owner by hand, so the insert hooks do
                    // not run and loading a layout does not set _marked.
                    this.InnerList.Add(styleint);
                    styleint._owner = this;
                    gridex.DeserializeObject(styleint);
                    i++;
                }
            } while (gridex != null);
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _tracking; }
        }

        void IStateManager.TrackViewState()
        {
            // Starts tracking on the collection and on each style present now.
            this._tracking = true;
            foreach (GridEXFormatStyle style in this)
            {
                ((IStateManager)style).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
            {
                return;
            }
            // A Pair holds the sparse format written when _marked is not set: First lists the
            // saved states and Second lists the list positions they belong to.
            if (savedState is Pair)
            {
                ArrayList _viewStates = (ArrayList)((Pair)savedState).First;
                ArrayList _index = (ArrayList)((Pair)savedState).Second;
                for (int i = 0; i < _index.Count; i++)
                {
                    int s = (int)_index[i];
                    // A position inside the current list reloads that style; any other position
                    // appends a new style at the end, so with Count 2 and positions [0, 3], style
                    // 0 is reloaded and a new style becomes item 2.
                    if (s < this.Count)
                    {
                        ((IStateManager)this[s]).LoadViewState(_viewStates[i]);
                    }
                    else
                    {
                        GridEXFormatStyle style1 = new GridEXFormatStyle();
                        this.List.Add(style1);
                        ((IStateManager)style1).LoadViewState(_viewStates[i]);
                    }
                }
            }
            else
            {
                if (savedState is object[])
                {
                    // The object[] format holds every style in order, so the current list is
                    // replaced completely.
                    this.Clear();
                    object[] states = (object[])savedState;
                    for (int j = 0; j < states.Length; j++)
                    {
                        GridEXFormatStyle style2 = new GridEXFormatStyle();
                        this.List.Add(style2);
                        ((IStateManager)style2).LoadViewState(states[j]);
                    }
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            // After a structural change, all states are saved so that LoadViewState rebuilds the
            // list from scratch.
            if (this._marked)
            {
                object[] states = new object[this.Count];
                for (int i = 0; (i < this.Count); i++)
                {
                    // Every setting of the style is saved, since LoadViewState makes each style anew.
                    this[i].AddStyleAttributesToRenderIfDefined();
                    states[i] = ((IStateManager)this[i]).SaveViewState();
                }
                // The full array is returned even if the list is empty, so the structural change
                // still reaches LoadViewState.
                return states;
            }
            else
            {
                // Records the non-null states along with their positions, for example states from
                // items 1 and 4 give Pair([s1, s4], [1, 4]).
                ArrayList _states = new ArrayList();
                ArrayList _index = new ArrayList();
                object state = null;
                for (int i = 0; (i < this.Count); i++)
                {
                    state = ((IStateManager)this[i]).SaveViewState();
                    if (state != null)
                    {
                        _states.Add(state);
                        _index.Add(i);
                    }
                }
                // Nothing changed in any style, so no view state is stored.
                if (((_states.Count == 0) && (_index.Count == 0)))
                {
                    return null;
                }
                for (int i = 0; i < this.Count; i++)
                {
                    if ((_states[i] != null))
                    {
                        return new Pair(_states, _index);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Performs additional custom processes before inserting a new element into the List.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert the new element.</param>
        /// <param name="value">The new value of the element at index.</param>
        protected override void OnInsert(int index, object value)
        {
            if (!(value is GridEXFormatStyle))
            {
                throw new System.InvalidOperationException();
            }
            // Rejects a style that already belongs to any collection, including this one, so it
            // must be removed from its old list before it is added here.
            if (((GridEXFormatStyle)value).IsOwnedByCollection())
            {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Performs additional custom processes after inserting a new element into the List.
        /// </summary>
        /// <param name="index">The zero-based index at which to insert the new element.</param>
        /// <param name="value">The new value of the element at index.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            ((GridEXFormatStyle)value)._owner = this;
            if (_tracking)
            {
                _marked = true;
            }
        }

        /// <summary>
        /// Performs additional custom processes after removing an element from the List.
        /// </summary>
        /// <param name="index">The zero-based index at which value can be found.</param>
        /// <param name="value">The value of the element to remove from index.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            ((GridEXFormatStyle)value)._owner = null;
            if (_tracking)
            {
                _marked = true;
            }
        }

        /// <summary>
        /// Performs additional custom processes when clearing the elements from the List.
        /// </summary>
        protected override void OnClear()
        {
            // Owner references are cleared here, while the inner list still holds the items,
            // because they can no longer be enumerated once the clear has completed.
            base.OnClear();

            foreach (GridEXFormatStyle style in this)
            {
                style._owner = null;
            }
        }

        /// <summary>
        /// Performs additional custom processes after clearing the elements from the List.
        /// </summary>
        protected override void OnClearComplete()
        {
            // A clear while tracking sets _marked, which forces the next save to use the full
            // format.
            if (_tracking)
            {
                _marked = true;
            }
        }
    }
}
