/*
 * Builds and maintains a tree over a flat list whose items each carry an id and a parent id, with
 * one SelfReferencingNode per item. Two arrays hold the same nodes: _dataRowIndexOrder follows the
 * source list's order, and _indexOrder is sorted by id so that a parent can be found by binary
 * search on a parent id. Root nodes live in the manager's own _childRows, and each child lives in
 * its parent node's collection. The tree is either rebuilt from the list's values or loaded from
 * row caches, and ListChanged events from the source list, marshalled through the
 * DataSourceManager, keep it in step incrementally. FillRows writes each node's cache position and
 * sorted position back into a row-cache list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace Janus.Data
{
    internal class SelfReferencingManager : ISelfReferencingNodeOwner
    {
        /// <summary>
        /// Nodes sorted by id; BinarySearch on this array is how parents are located.
        /// </summary>
        private ArrayList _indexOrder;
        /// <summary>
        /// Nodes by source-list position; entry i is the node whose DataIndex is i.
        /// </summary>
        private ArrayList _dataRowIndexOrder;
        private SelfReferencingNodeCollection _childRows;
        private JanusTableBase _table;
        private BindableList _sourceList;
        private PropertyDescriptor _idProp;
        private PropertyDescriptor _parentIDProp;
        private string _idPropName;
        private string _parentIDPropName;
        private JanusFieldBase _idField;
        private JanusFieldBase _parentIDField;

        private DataSourceManager _dataSourceManager;

        internal SelfReferencingManager(DataSourceManager dataSourceManager, JanusTableBase table, BindableList sourceList)
        {
            this._dataSourceManager = dataSourceManager;
            this._parentIDPropName = string.Empty;
            this._idPropName = string.Empty;
            // Created before SourceList is assigned, because the setter runs Load, which clears
            // this collection.
            this._childRows = new SelfReferencingNodeCollection(this, null);
            this._table = table;
            this.SourceList = sourceList;
        }

        internal DataSourceManager DataSourceManager
        {
            get { return this._dataSourceManager; }
        }

        /// <summary>
        /// Restores the tree from row caches instead of reading item values. The first pass creates
        /// a node per cache, stores it in parentIndexes at its DataRowIndex, takes its id and
        /// parent id from IDIndex and ParentIDIndex, and places it in orderedNodes at IndexOrder.
        /// The second pass fills _indexOrder and attaches owners: -1 makes the node a root, -2
        /// leaves it without an owner, and any other value is looked up in parentIndexes.
        /// </summary>
        internal void Load(List<JanusRowCache> rows, object[] parentIndexes)
        {
            if (rows != null)
            {
                // Unlike the SourceList setter, this assignment does not change the ListChanged
                // subscription or rerun SetUpSelfReference.
                this._sourceList = new BindableList(rows);

                this._indexOrder = new ArrayList(this._sourceList.Count);
                this._dataRowIndexOrder = new ArrayList(this._sourceList.Count);
                this._childRows.Clear();

                SelfReferencingNode[] orderedNodes = new SelfReferencingNode[this._sourceList.Count];
                for (int i = 0; i < this._sourceList.Count; i++)
                {
                    JanusRowCache cache = rows[i];
                    SelfReferencingNode node = new SelfReferencingNode(this, i);
                    parentIndexes[cache.DataRowIndex] = node;
                    node.SetID(cache.IDIndex);
                    node.SetParentID(cache.ParentIDIndex);
                    this._dataRowIndexOrder.Add(node);
                    int v = cache.IndexOrder;
                    if (v != -1)
                    {
                        // Slots that no cache claims stay null and are still added to _indexOrder
                        // below.
                        orderedNodes[v] = node;
                    }
                }

                for (int i = 0; i < orderedNodes.Length; i++)
                {
                    this._indexOrder.Add(orderedNodes[i]);
                    JanusRowCache cache = rows[i];
                    int v = cache.ParentIndexOrder;
                    if (v == -1)
                        ((SelfReferencingNode)this._dataRowIndexOrder[i]).SetParentNode(this, false);
                    else if (v != -2)
                        ((SelfReferencingNode)this._dataRowIndexOrder[i]).SetParentNode((SelfReferencingNode)parentIndexes[v], false);
                }
            }
            else
            {
                this._sourceList = null;
                this._indexOrder = null;
                this._dataRowIndexOrder = null;
                this._childRows.Clear();
            }
        }

        /// <summary>
        /// When the list raises change notifications, its ItemAdded event builds the node;
        /// otherwise the node is built here. This way the node is never added twice.
        /// </summary>
        internal void AddRow(object row)
        {
            int i = this._sourceList.List.Add(row);
            if (!this._sourceList.SupportsChangeNotification)
            {
                OnListItemAdded(i);
            }
        }

        internal BindableList SourceList
        {
            get { return this._sourceList; }
            // The order matters: unsubscribe from the old list, swap, rebuild, then subscribe.
            // Without it, events from the old list could reach the rebuilt tree. Assigning the
            // same instance does nothing.
            set 
            {
                if (this._sourceList != value)
                {
                    UnregisterEventHandlers();
                    this._sourceList = value;
                    Load();
                    RegisterEventHandlers();
                }
            }
        }

        internal PropertyDescriptorCollection GetItemProperties()
        {

            DataSourceHelper co = new DataSourceHelper(this._sourceList.List, this._dataSourceManager);
            PropertyDescriptorCollection list =  co.GetItemProperties(null);

            return list;
        }

        /// <summary>
        /// Resolves how ids are read. ChildMember names the parent-id member and ParentMember names
        /// the id member. A bound field is preferred; in Unbound mode the table's Fields collection
        /// is the fallback, and a property descriptor is looked up only when no field was found. An
        /// empty name clears its descriptor, and an empty id name returns early.
        /// </summary>
        private void SetUpSelfReference()
        {
            if (this._sourceList != null)
            {
                IJanusSelfReferencingSettings savedSettings = ((IJanusTable)this._table).SelfReferencingSettings;
                _parentIDPropName = savedSettings.ChildMember;
                _idPropName = savedSettings.ParentMember;

                this._parentIDField = this._table.GetBoundField(_parentIDPropName);
                if (this._parentIDField == null && this._dataSourceManager.BoundMode == BoundMode.Unbound)
                    this._parentIDField = ((IJanusTable)this._table).Fields[_parentIDPropName] as JanusFieldBase;
                this._idField = this._table.GetBoundField(_idPropName);
                if (this._idField == null && this._dataSourceManager.BoundMode == BoundMode.Unbound)
                    this._idField = ((IJanusTable)this._table).Fields[_idPropName] as JanusFieldBase;

                DataSourceHelper co = new DataSourceHelper(this._sourceList.List, this._dataSourceManager);
                PropertyDescriptorCollection pdc = co.GetItemProperties(null);
                if (pdc != null)
                {
                    if (_parentIDPropName.Length > 0)
                    {
                        if (this._parentIDField == null)
                            this._parentIDProp = pdc.Find(_parentIDPropName, true);
                    }
                    else
                    {
                        this._parentIDProp = null;
                    }

                    if (_idPropName.Length > 0)
                    {
                        if (this._idField == null)
                            this._idProp = pdc.Find(_idPropName, true);
                    }
                    else
                    {
                        this._idProp = null;
                        return;
                    }
                }
                else
                {
                    this._parentIDProp = null;
                    this._idProp = null;
                }
            }
        }

        /// <summary>
        /// Rereads both ids from the list item. Nothing is done when either member name is empty.
        /// If the id changed, the node is moved to its new sorted position, and every node whose
        /// parent id equals the new id is reparented. For example, when a node's id changes from 5
        /// to 7, the rows whose parent id is 7 move under it, and the node itself becomes a root if
        /// its own parent id is 7.
        /// </summary>
        private void LoadParent(SelfReferencingNode node)
        {
            if (_parentIDPropName.Length > 0 && _idPropName.Length > 0)
            {
                object listItem = node.GetListObject();
                object id = null;
                if (this._parentIDField != null)
                {
                    node.SetParentID(this._parentIDField.GetValue(listItem));
                }
                else
                {
                    node.SetParentID(DataUtility.GetPropertyValue(listItem, this._parentIDProp, this._parentIDPropName));
                }

                if (this._idField != null)
                    id = this._idField.GetValue(listItem);
                else
                    id = DataUtility.GetPropertyValue(listItem, this._idProp, this._idPropName);

                if (DataUtility.Compare(this._dataSourceManager.CurrentCulture, id, node.GetID(), null, true, true) != 0)
                {
                    int pos;

                    // The old entry is located by BinarySearch while the node still has its old
                    // id, because the sorted order depends on that id.
                    if (this._indexOrder.Contains(node))
                    {
                        pos = this._indexOrder.BinarySearch(node);
                        if (pos >= 0 && pos < this._indexOrder.Count)
                            this._indexOrder.RemoveAt(pos);
                    }

                    node.SetID(id);

                    //Обновление индекса
                    pos = this._indexOrder.BinarySearch(node);
                    // When a node with an equal id already exists, BinarySearch returns a
                    // non-negative value and the node is not inserted. Otherwise the complement
                    // gives the insertion point; for example, -1 gives 0.
                    if (pos < 0)
                    {
                        pos = -pos;
                        pos--;
                        this._indexOrder.Insert(pos, node);
                    }

                    foreach (SelfReferencingNode cachedRow in this._dataRowIndexOrder)
                    {
                        if (DataUtility.Compare(this._dataSourceManager.CurrentCulture, cachedRow.GetParentID(), node.GetID(), null, true, true) == 0)
                        {
                            if (cachedRow == node)
                            {
                                cachedRow.SetParentNode(this, true);
                            }
                            else
                            {
                                cachedRow.SetParentNode(node, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides by ParentRootMode: NullValue needs a null parent id, SelfReferencingNode needs
        /// the id to equal the parent id, and UseParentRootValue needs the parent id to equal the
        /// configured value. Any other mode treats no node as a root.
        /// </summary>
        private bool IsRoot(SelfReferencingNode node)
        {
            IJanusSelfReferencingSettings savedSettings = ((IJanusTable)this._table).SelfReferencingSettings;
            switch (savedSettings.ParentRootMode)
            {
                case ParentRootMode.NullValue:
                    if (DataUtility.IsNull(node.GetParentID()))
                        return true;
                    else
                        return false;
                case ParentRootMode.SelfReferencingNode:
                    if (DataUtility.Compare(this._dataSourceManager.CurrentCulture, node.GetID(), node.GetParentID(), null, true, true) == 0)
                        return true;
                    else
                        return false;
                case ParentRootMode.UseParentRootValue:
                    if (DataUtility.Compare(this._dataSourceManager.CurrentCulture, node.GetParentID(), savedSettings.ParentRootValue, null, true, true) == 0)
                        return true;
                    else
                        return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Roots go to the manager. Otherwise the parent is found by a BinarySearch of the parent
        /// id in _indexOrder, which works because a node compares its id against a raw value. A
        /// node is never made its own parent. An orphan, such as a node with parent id 3 when no
        /// node has id 3, becomes a root only when TreatOrphanRowsAsRoot is set. Otherwise it gets
        /// a null owner and is detached from the tree.
        /// </summary>
        private void AssignParentNode(SelfReferencingNode node, bool notify)
        {
            ISelfReferencingNodeOwner pn = null;

            if (IsRoot(node))
                pn = this;
            else
            {
                IJanusSelfReferencingSettings savedSettings = ((IJanusTable)this._table).SelfReferencingSettings;
                int n = this._indexOrder.BinarySearch(node.GetParentID());
                if (n >= 0)
                {
                    SelfReferencingNode parent = (SelfReferencingNode)this._indexOrder[n];
                    if (parent != node)
                        pn = parent;
                }
                if (pn == null && savedSettings.TreatOrphanRowsAsRoot != false)
                    pn = this;
            }
            node.SetParentNode(pn, notify);
        }

        /// <summary>
        /// Full rebuild: one node per item, with DataIndex equal to its position. The ids are read,
        /// _indexOrder is sorted once, and then parents are attached in source order without
        /// notifications, so that a single Reset covers the whole tree. A null list empties
        /// everything.
        /// </summary>
        private void Load()
        {
            SetUpSelfReference();

            if (_sourceList != null)
            {
                _indexOrder = new ArrayList();
                this._dataRowIndexOrder = new ArrayList();
                this._childRows.Clear();

                int i = 0;
                foreach (object item in _sourceList.List)
                {
                    SelfReferencingNode node = new SelfReferencingNode(this, i);
                    if (_parentIDField != null)
                    {
                        node.SetParentID(_parentIDField.GetValue(item));
                    }
                    else
                    {
                        node.SetParentID(DataUtility.GetPropertyValue(item, this._parentIDProp, this._parentIDPropName));
                    }

                    if (_idField != null)
                    {
                        node.SetID(_idField.GetValue(item));
                    }
                    else
                    {
                        node.SetID(DataUtility.GetPropertyValue(item, this._idProp, this._idPropName));
                    }

                    this._indexOrder.Add(node);
                    this._dataRowIndexOrder.Add(node);
                    i++;
                }

                // Parents can only be searched once every node is present and sorted, so the
                // parents are attached in a separate pass.
                this._indexOrder.Sort();
                foreach (SelfReferencingNode v in this._dataRowIndexOrder)
                {
                    AssignParentNode(v, false);
                }

                this._childRows.Reset();
                return;
            }
            this._indexOrder = null;
            this._dataRowIndexOrder = null;
            this._childRows.Clear();
        }

        /// <summary>
        /// The handler is removed with a newly created delegate; this works because delegates with
        /// the same target and method are equal.
        /// </summary>
        private void UnregisterEventHandlers()
        {
            if (_sourceList != null && this._sourceList.SupportsChangeNotification)
                this._sourceList.ListChanged -= new ListChangedEventHandler(OnListChanged);
        }

        private void RegisterEventHandlers()
        {
            if (_sourceList != null && this._sourceList.SupportsChangeNotification)
                this._sourceList.ListChanged += new ListChangedEventHandler(OnListChanged);
        }

        /// <summary>
        /// forceChange lets an item that does not implement IEditableObject be reprocessed after
        /// EndEdit even when the list notifies on its own.
        /// </summary>
        internal void RowChanged(SelfReferencingNode rec, bool forceChange)
        {
            if (this._sourceList.SupportsChangeNotification == false || forceChange == true)
            {
                OnListItemChanged(rec.DataIndex);
            }
        }

        /// <summary>
        /// When the list notifies, its ItemChanged event triggers the reprocessing instead.
        /// </summary>
        internal void RowChanged(SelfReferencingNode rec)
        {
            if (this._sourceList.SupportsChangeNotification == false)
            {
                OnListItemChanged(rec.DataIndex);
            }
        }

        internal object NewRow()
        {
            return this._sourceList.AddNew();
        }

        /// <summary>
        /// Accepts events raised by the BindableList or by its inner List and ignores all others.
        /// When the DataSourceManager reports InvokeRequired, the work is marshalled to its thread.
        /// If there is no DataSourceManager, the event is dropped.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (sender != this._sourceList && (this._sourceList == null || this._sourceList.List != sender))
                return;

            if (this._dataSourceManager != null)
            {
                if (this._dataSourceManager.InvokeRequired)
                {
                    ListChangedHandler cb = new ListChangedHandler(OnListChanged);
                    _dataSourceManager.Invoke(cb, new object[] { e });
                }
                else
                {
                    OnListChanged(e);
                }
            }
        }

        /// <summary>
        /// Change types not listed here, such as property descriptor changes, are ignored.
        /// </summary>
        private void OnListChanged(ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.Reset:
                    OnListReset();
                    break;
                case ListChangedType.ItemDeleted:
                    OnListItemDeleted(e.NewIndex);
                    break;
                case ListChangedType.ItemChanged:
                    OnListItemChanged(e.NewIndex);
                    break;
                case ListChangedType.ItemAdded:
                    OnListItemAdded(e.NewIndex);
                    break;
                case ListChangedType.ItemMoved:
                    OnListItemMoved(e.NewIndex, e.OldIndex);
                    break;
            } 
        }

        /// <summary>
        /// Treated as a delete at the old index followed by an add at the new index, each only when
        /// the index is within the list's current count.
        /// </summary>
        private void OnListItemMoved(int newIndex, int oldIndex)
        {
            if (oldIndex >= 0 && oldIndex < this._sourceList.Count)
                OnListItemDeleted(oldIndex);
            if (newIndex >= 0 && newIndex < this._sourceList.Count)
                OnListItemAdded(newIndex);

        }

        private void OnListReset()
        {
            Load();
        }

        /// <summary>
        /// A DataRowView that is still new is ignored here. Otherwise a node is inserted at the
        /// same position and the nodes after it are renumbered. For example, after an insert at 2
        /// into five nodes, the nodes formerly at 2 to 4 get DataIndex 3 to 5. LoadParent then
        /// reads the ids, and the node enters _indexOrder there when its read id compares unequal
        /// to its initial null id.
        /// </summary>
        private void OnListItemAdded(int newIndex)
        {
            DataRowView row = this._sourceList[newIndex] as DataRowView;
            if (row != null)
            {
                if (row.IsNew)
                    return;
            }
            SelfReferencingNode node = new SelfReferencingNode(this, newIndex);
            this._dataRowIndexOrder.Insert(newIndex, node);

            int i;
            for (i = newIndex + 1; i < this._dataRowIndexOrder.Count; i++)
            {
                ((SelfReferencingNode)this._dataRowIndexOrder[i]).DataIndex = i;
            }

            LoadParent(node);
            AssignParentNode(node, true);
        }

        /// <summary>
        /// Skipped while the node is in an edit that it tracks itself. If the ids leave the node
        /// under the same owner, ChangeItem is called on that owner's collection; if the owner
        /// changed, SetParentNode has already moved the node.
        /// </summary>
        private void OnListItemChanged(int index)
        {
            SelfReferencingNode node = (SelfReferencingNode)this._dataRowIndexOrder[index];
            if (node.isEditing)
                return;
            
            LoadParent(node);
            ISelfReferencingNodeOwner sv = node.ParentNode;
            AssignParentNode(node, true);
            if (node.ParentNode != null && node.ParentNode == sv)
                node.ParentNode.ChildRows.ChangeItem(node);
        }

        /// <summary>
        /// Removes the node from both arrays and from its owner, then renumbers the following
        /// nodes. For example, deleting index 1 of four nodes gives the old nodes 2 and 3 DataIndex
        /// 1 and 2.
        /// </summary>
        private void OnListItemDeleted(int index)
        {
            SelfReferencingNode node = (SelfReferencingNode)this._dataRowIndexOrder[index];

            //Remove node
            this._indexOrder.Remove(node);
            this._dataRowIndexOrder.RemoveAt(index);
            if (node.ParentNode != null)
                node.ParentNode.RemoveNode(node);

            for (int i = index; i < this._dataRowIndexOrder.Count; i++)
            {
                ((SelfReferencingNode)this._dataRowIndexOrder[i]).DataIndex = i;
            }
        }

        internal IList ChildRows
        {
            get { return this._childRows; }
        }

        /// <summary>
        /// The manager acts as the owner of root nodes, which live in its own _childRows.
        /// </summary>
        void ISelfReferencingNodeOwner.AddNode(SelfReferencingNode node, bool notify)
        {
            this._childRows.AddItem(node, notify);
        }

        void ISelfReferencingNodeOwner.RemoveNode(SelfReferencingNode node)
        {
            this._childRows.DetachObjectControl(node);
        }

        SelfReferencingManager ISelfReferencingNodeOwner.SelfReferencingManager
        {
            get { return this; }
        }

        /// <summary>
        /// Assigning null unsubscribes from the list and, through Load, clears the tree.
        /// </summary>
        internal void Dispose()
        {
            SourceList = null;
        }

        /// <summary>
        /// Mirrors AddRow: when the list does not notify, the node is removed here.
        /// </summary>
        internal void RemoveRow(int rowIndex)
        {
            this._sourceList.List.RemoveAt(rowIndex);
            if (!this._sourceList.SupportsChangeNotification)
            {
                OnListItemDeleted(rowIndex);
            }
        }

        SelfReferencingNodeCollection ISelfReferencingNodeOwner.ChildRows
        {
            get { return this._childRows; }
        }

        /// <summary>
        /// Two passes: every node needs a cache slot recorded in IndexedRowCache before IndexRow
        /// reads those slots.
        /// </summary>
        internal void FillRows(DataSourceManager dataSourceManager, List<JanusRowCache> dataCache, int index)
        {
            foreach (SelfReferencingNode node in this._dataRowIndexOrder)
            {
                FillRow(dataSourceManager, dataCache, node, index);
            }
            //Save index and sorting data
            foreach (SelfReferencingNode node in this._dataRowIndexOrder)
            {
                IndexRow(dataCache, node);
            }
        }

        /// <summary>
        /// Each cache records its own position in the list as ParentIndexOrder, and the node
        /// remembers that position. Every cache in one call shares the given DataRowIndex.
        /// </summary>
        private void FillRow(DataSourceManager dataSourceManager, List<JanusRowCache> dataCache, SelfReferencingNode node, int index)
        {
            JanusRowCache cache = dataSourceManager.CreateRowCache(null);
            cache.Managed = 5;
            cache.DataRowIndex = index;
            cache.ParentIndexOrder = dataCache.Count;
            node.IndexedRowCache = dataCache.Count;
            dataCache.Add(cache);
        }

        /// <summary>
        /// Stores the node's position in the id-sorted order, or -1 when BinarySearch does not find
        /// it.
        /// </summary>
        private void IndexRow(List<JanusRowCache> dataCache, SelfReferencingNode node)
        {
            int i;
            JanusRowCache cache = dataCache[node.IndexedRowCache];
            i = this._indexOrder.BinarySearch(node);
            if (i < 0)
                i = -1;
            cache.SetIndexOrderPosition(_table, node, i);
        }
    }
}
