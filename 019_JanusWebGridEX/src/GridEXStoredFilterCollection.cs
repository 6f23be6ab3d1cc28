using System;
using System.Web.UI;
using System.ComponentModel;
using Janus.Web.Common;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
    public class GridEXStoredFilterCollection : JanusStoredFilterCollectionBase, IJanusXmlLayoutsSupport, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private bool _collectionChanged;
        private bool _isTrackingViewState;

        /// <summary>
        /// Initialize an instance of the GridEXStoredFilterCollection
        /// </summary>
        /// <param name="table">The table that owns the GridEXStoredFilterCollection</param>
        internal GridEXStoredFilterCollection(GridEXTable table) : base(table)
        {
        }

        /// <summary>
        /// Indexer, used to access a member of the collection.
        /// </summary>
        public GridEXStoredFilter this[int index]
        {
            get { return (GridEXStoredFilter)BaseGet(index); }
        }

        /// <summary>
        /// Indexer, used to access a member of the collection.
        /// </summary>
        public GridEXStoredFilter this[string key]
        {
            get { return (GridEXStoredFilter)BaseGet(key); }
        }

        /// <summary>
        /// Indicates the parent GridEXTable object associated with this collection.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXTable Table
        {
            get { return (GridEXTable)BaseTable; }
        }

        /// <summary>
        /// Adds a new item to the collection.
        /// </summary>
        public void Add(GridEXStoredFilter storedFilter)
        {
            BaseAdd(storedFilter);
        }

        /// <summary>
        /// Add an array of GridEXStoredFilter into the collection.
        /// </summary>
        public void AddRange(GridEXStoredFilter[] storedFilters)
        {
            foreach (GridEXStoredFilter sf in storedFilters)
                BaseAdd(sf);
        }

        /// <summary>
        /// The ordinal position of the specified GridEXStoredFilter in the collection.
        /// </summary>
        /// <returns>Ordinal position of the specified GridEXStoredFilter in the collection.</returns>
        public int IndexOf(GridEXStoredFilter storedFilter)
        {
            return BaseIndexOf(storedFilter);
        }

        /// <summary>
        /// The ordinal position of the specified GridEXStoredFilter in the collection.
        /// </summary>
        /// <returns>Ordinal position of the specified GridEXStoredFilter in the collection.</returns>
        public int IndexOf(string key)
        {
            return BaseIndexOf(key);
        }

        /// <summary>
        /// Invoked after the collection was cleared.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (_isTrackingViewState)
                _collectionChanged = true;
        }

        /// <summary>
        /// Invoked after a new item is inserted into the collection.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ((Janus.Web.GridEX.Design.IGridEXStoredFilterDesigner)value).StoredFilters = this;
            if (_isTrackingViewState)
            {
                if (!((IStateManager)(value)).IsTrackingViewState)
                {
                    ((GridEXStoredFilter)(value)).TrackState();
                }
                ((IStateManager)value).TrackViewState();
            }
        }

        /// <summary>
        /// Invoked after an the item was removed from the collection.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            if (_isTrackingViewState)
                _collectionChanged = true;
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int i = 0;
            foreach (GridEXStoredFilter sf in this)
            {
                writer.AddValue(JanusLayoutWriter.DefaultPropertyName + i, sf);
                i++;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            Clear();

            int i = 0;
            PropertyValue itemValueWrapper = null;
            do
            {
                itemValueWrapper = info[JanusLayoutWriter.DefaultPropertyName + i];
                if (itemValueWrapper != null)
                {
                    GridEXStoredFilter sf = new GridEXStoredFilter();
                    BaseAdd(sf);
                    itemValueWrapper.DeserializeObject(sf);
                    i++;
                }
            }
            while (itemValueWrapper != null);
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            for (int i = 0; i < List.Count; i++)
                ((IStateManager)(List[i])).TrackViewState();
        }

        internal void TrackState()
        {
            for (int i = 0; i < List.Count; i++)
            {
                GridEXStoredFilter item = (GridEXStoredFilter)List[i];
                item.TrackState();
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            if (savedState is Pair)
            {
                // item was inserted, modified or removed previously from the collection.
                System.Collections.ArrayList changedIndexes = (System.Collections.ArrayList)(((Pair)savedState).First);
                System.Collections.ArrayList changedItemsObjects = (System.Collections.ArrayList)(((Pair)savedState).Second);

                for (int i = 0; i < changedIndexes.Count; i++)
                {
                    if (((int)(changedIndexes[i])) < this.Count)
                    {
                        // item was modified
                        ((IStateManager)this[((int)(changedIndexes[i]))]).LoadViewState(changedItemsObjects[i]);
                    }
                    else
                    {
                        // item was inserted
                        GridEXStoredFilter newInsertedItem = new GridEXStoredFilter();
                        BaseAdd(newInsertedItem);
                        ((IStateManager)(newInsertedItem)).LoadViewState(changedItemsObjects[i]);
                    }
                }

                return;
            }

            if (savedState is object[])
            {
                // the collection was cleared previously
                this.Clear();

                object[] savedItems = (object[])savedState;
                for (int i = 0; i < savedItems.Length; i++)
                {
                    GridEXStoredFilter newInsertedItem = new GridEXStoredFilter();
                    BaseAdd(newInsertedItem);
                    ((IStateManager)(newInsertedItem)).LoadViewState(savedItems[i]);
                }

                return;
            }
        }

        object IStateManager.SaveViewState()
        {
            if (this.Count == 0 && !_collectionChanged)
                return null;

            if (_collectionChanged)
            {
                // the collection was cleared, return the state of all items (saveViewState method invoked for each item)
                object[] allItemsStates = new object[this.Count];
                for (int i = 0; i < this.Count; i++)
                    allItemsStates[i] = ((IStateManager)this[i]).SaveViewState();

                for (int i = 0; i < allItemsStates.Length; i++)
                    if (allItemsStates[i] != null)
                        return allItemsStates;
                return allItemsStates;
            }
            else
            {
                // the collection wasn't cleared, save wrapper objects(changedIndexes, changedItems) from each  item if the item is modified 
                // or an array containing the position and saveViewState method value from each item (the modified items)
                // if the value is null for all items the method will return null 
                System.Collections.ArrayList changedIndexes = new System.Collections.ArrayList();
                System.Collections.ArrayList changedItems = new System.Collections.ArrayList();
                object s = null;
                for (int i = 0; i < Count; i++)
                {
                    s = ((IStateManager)this[i]).SaveViewState();
                    if (s != null)
                    {
                        changedIndexes.Add(i);
                        changedItems.Add(s);
                    }
                }

                if (changedIndexes.Count > 0)
                    return new Pair(changedIndexes, changedItems);
            }
            return null;
        }
    }
}
