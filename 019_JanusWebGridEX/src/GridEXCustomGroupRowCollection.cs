/*
 * Holds the rows of one GridEXCustomGroup on top of JanusCustomGroupRowCollectionBase, whose
 * BaseAdd, BaseRemove, BaseRemoveAt and BaseGet do the list work. The overridden completion hooks
 * keep view-state tracking in step: rows inserted while tracking are marked dirty and tracked, and
 * removals or clears mark the collection dirty. Rows are written to and read from XML layouts as
 * numbered CustomGroupRowN entries. View state is saved either as a full object array when dirty,
 * or as a Pair of changed indexes and states.
 */
namespace Janus.Web.GridEX
{
    using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
    using Janus.Data;
    using Janus.Web.GridEX.Design;
    using System.ComponentModel;
    using System.Web.UI;

    [Editor(typeof(CustomGroupRowsEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class GridEXCustomGroupRowCollection : JanusCustomGroupRowCollectionBase, IJanusXmlLayoutsSupport, IStateManager
    {
    	/// <summary>
    	/// This layout property returns null.
    	/// </summary>
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        // Fields
        private bool tracking;
        /// <summary>
        /// Set by a removal or clear while tracking, so that SaveViewState writes every row instead
        /// of only the changed ones.
        /// </summary>
        private bool dirty;

        // Methods
        internal GridEXCustomGroupRowCollection(GridEXCustomGroup owner) : base(owner)
        {
        }

        public int Add(GridEXCustomGroupRow customGroupRow)
        {
            return BaseAdd(customGroupRow);
        }

        public void Remove(GridEXCustomGroupRow customGroupRow)
        {
            BaseRemove(customGroupRow);
        }

        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXTable GetTable()
        {
            // Reaches the table through the owning custom group. Returns null when the owner is
            // not a GridEXCustomGroup.
            GridEXCustomGroup owner = base.owner as GridEXCustomGroup;
            if (owner != null)
            {
                return owner.GetTable();
            }
            return null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            // While tracking, a newly inserted row that is not yet tracking is marked dirty so its
            // whole state is saved, and then it starts tracking.
            if (tracking)
            {
                GridEXCustomGroupRow item = (GridEXCustomGroupRow) value;
                if (!((IStateManager) item).IsTrackingViewState)
                {
                    item.SetDirty();
                }
                ((IStateManager) item).TrackViewState();
            }
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (tracking)
            {
                dirty = true;
            }
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            // A removal while tracking makes the next SaveViewState write the full array, so the
            // missing row carries over.
            if (tracking)
            {
                dirty = true;
            }
        }

        // Properties
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                // Unlike the column set collection, this one reports itself to layouts as a
                // collection.
                return true;
            }
        }

        public GridEXCustomGroupRow this[int index]
        {
            get
            {
                return (GridEXCustomGroupRow) BaseGet(index);
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return tracking;
            }
        }

        // Methods
        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            int num = 0;
            Janus.Windows.Common.Layouts.PropertyValue ownerValue;
            // Reads CustomGroupRow0, CustomGroupRow1 and so on until the first missing name. Each
            // row is appended to the existing rows, since the list is not cleared first, and each
            // is added before it is filled.
            while ((ownerValue = reader["CustomGroupRow" + num]) != null)
            {
                GridEXCustomGroupRow value = new GridEXCustomGroupRow();
                BaseAdd(value);
                ownerValue.DeserializeObject(value);
                num++;
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            for (int i = 0; i < Count; i++)
            {
                // These names match the ones Deserialize reads.
                writer.AddValue("CustomGroupRow" + i, this[i]);
            }
        }

        void IStateManager.TrackViewState()
        {
            // Only the existing rows start tracking here; rows inserted later start tracking in
            // OnInsertComplete.
            tracking = true;
            for (int i = 0; i < Count; i++)
            {
                ((IStateManager) this[i]).TrackViewState();
            }
        }

        object IStateManager.SaveViewState()
        {
            bool flag;
            object[] objArray2;
            int num2;
            // When dirty, it returns an array with each row's state in order, nulls included. Both
            // branches return this array, so an emptied collection saves an empty array.
            if (dirty)
            {
                flag = false;
                objArray2 = new object[Count];
                for (num2 = 0; num2 < Count; num2++)
                {
                    objArray2[num2] = ((IStateManager) this[num2]).SaveViewState();
                    if (objArray2[num2] != null)
                    {
                        flag = true;
                    }
                }
                if (!flag)
                {
                    return objArray2;
                }
                return objArray2;
            }
            // When not dirty, it returns a Pair of changed indexes and states, or null when no row
            // returned state.
            bool flag2 = false;
            System.Collections.ArrayList first = new System.Collections.ArrayList();
            System.Collections.ArrayList second = new System.Collections.ArrayList();
            for (int i = 0; i < Count; i++)
            {
                object obj2 = ((IStateManager) this[i]).SaveViewState();
                if (obj2 != null)
                {
                    first.Add(i);
                    second.Add(obj2);
                    flag2 = true;
                }
            }
            if (!flag2)
            {
                return null;
            }
            return new Pair(first, second);
        }

        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                // An object array means the full form. The list is cleared, and each row's state
                // is loaded before BaseAdd, so the insert hook sees a row that is already loaded.
                if (state is object[])
                {
                    object[] objArray = (object[]) state;
                    Clear();
                    for (int i = 0; i < objArray.Length; i++)
                    {
                        GridEXCustomGroupRow item = new GridEXCustomGroupRow();
                        ((IStateManager) item).LoadViewState(objArray[i]);
                        BaseAdd(item);
                    }
                }
                else
                {
                    // A Pair patches rows by saved index. An index at or beyond Count appends a
                    // new row instead.
                    Pair pair = (Pair) state;
                    System.Collections.ArrayList first = (System.Collections.ArrayList) pair.First;
                    System.Collections.ArrayList second = (System.Collections.ArrayList) pair.Second;
                    for (int j = 0; j < first.Count; j++)
                    {
                        int index = (int) first[j];
                        if (index < Count)
                        {
                            GridEXCustomGroupRow current = this[index];
                            ((IStateManager) current).LoadViewState(second[j]);
                        }
                        else
                        {
                            GridEXCustomGroupRow customGroupRow = new GridEXCustomGroupRow();
                            ((IStateManager) customGroupRow).LoadViewState(second[j]);
                            BaseAdd(customGroupRow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks every row dirty so that each one saves its full state.
        /// </summary>
        internal void SetDirty()
        {
            for (int i = 0; i < Count; i++)
            {
                this[i].SetDirty();
            }
        }
    }
}
