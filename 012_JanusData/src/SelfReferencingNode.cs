/*
 * Represents one source-list item in the self-referencing tree. Each node holds the item's
 * position, its id and parent id, its current owner (the manager for roots or another node) and
 * its own child collection. Nodes compare by id, and can compare against a raw id, which lets the
 * manager sort them and search for them by parent id. SetParentNode keeps the owner links
 * consistent, and the edit methods either forward to the list item or track an edit flag that
 * holds back change processing until EndEdit.
 */
using System;
using System.ComponentModel;


namespace Janus.Data
{
    internal class SelfReferencingNode : IComparable, IEditableObject, ISelfReferencingNodeOwner
    {
        /// <summary>
        /// Position of this node's row cache in the list built by FillRows.
        /// </summary>
        internal int IndexedRowCache;
        private ISelfReferencingNodeOwner _parentNode;
        private int DataRowIndex;
        private object id;
        private object parentID;

        private SelfReferencingManager _selfReferencingManager;
        private SelfReferencingNodeCollection _childRows;
        /// <summary>
        /// Set only when the list item is not an IEditableObject; while set, the manager ignores
        /// ItemChanged for this node.
        /// </summary>
        internal bool isEditing;

        internal SelfReferencingNode(SelfReferencingManager selfReferencingManager, int dataRowIndex)
        {
            _childRows = new SelfReferencingNodeCollection(selfReferencingManager, this);
            DataRowIndex = dataRowIndex;
            _selfReferencingManager = selfReferencingManager;
        }

        /// <summary>
        /// Takes the id from the cache's first field value.
        /// </summary>
        internal void SetCache(JanusRowCache d)
        {
            id = d.FieldValues[0];
        }

        internal ISelfReferencingNodeOwner ParentNode
        {
            get { return this._parentNode; }
        }

        internal SelfReferencingNodeCollection ChildRows
        {
            get { return this._childRows; }
        }

        internal int DataIndex
        {
            get { return this.DataRowIndex; }
            set { this.DataRowIndex = value; }
        }

        internal object GetID()
        {
            return this.id;
        }

        internal void SetID(object id)
        {
            this.id = id;
        }

        internal object GetParentID()
        {
            return this.parentID;
        }

        internal void SetParentID(object parentID)
        {
            this.parentID = parentID;
        }

        /// <summary>
        /// Returns null when DataIndex is outside the current source list, for example after a
        /// removal.
        /// </summary>
        internal object GetListObject()
        {
            if (this.DataRowIndex >= 0 && this.DataRowIndex < this._selfReferencingManager.SourceList.Count)
            {
                object value = this._selfReferencingManager.SourceList[DataRowIndex];
                return value;
            }
            return null;
        }

        #region IComparable Members

        /// <summary>
        /// A node compares by the other node's id; any other object is treated as a raw id. This
        /// lets the manager call BinarySearch with a parent id value.
        /// </summary>
        int IComparable.CompareTo(object o)
        {
            object val;
            SelfReferencingNode other = o as SelfReferencingNode;
            if (other != null)
            {
                val = other.GetID(); 
            }
            else
            {
                val = o;
            }
            return DataUtility.Compare(this._selfReferencingManager.DataSourceManager.CurrentCulture, this.id, val, null, true, true);
        }

        #endregion

        #region IEditableObject Members

        void IEditableObject.BeginEdit()
        {
            IEditableObject lo = GetListObject() as IEditableObject;
            if (lo != null)
                lo.BeginEdit();
            else
                this.isEditing = true;
        }

        /// <summary>
        /// For an IEditableObject item, EndEdit is forwarded and the manager is told only when the
        /// list does not notify. For other items, an active edit forces reprocessing, because
        /// ItemChanged events that arrived during the edit were skipped.
        /// </summary>
        void IEditableObject.EndEdit()
        {
            IEditableObject lo = GetListObject() as IEditableObject;
            if (lo != null)
                lo.EndEdit();
            else
                if (this.isEditing)
                {
                    this.isEditing = false;
                    _selfReferencingManager.RowChanged(this, true);
                    return;
                }
            this.isEditing = false;
            _selfReferencingManager.RowChanged(this);
        }

        /// <summary>
        /// Clears the flag without reprocessing, so values read before the edit stay in place.
        /// </summary>
        void IEditableObject.CancelEdit()
        {
            IEditableObject lo = GetListObject() as IEditableObject;
            if (lo != null)
                lo.CancelEdit();
            this.isEditing = false;
        }

        #endregion

        /// <summary>
        /// Nothing happens when the owner is unchanged. Otherwise the node leaves its old owner
        /// before joining the new one. A null owner leaves the node outside the tree.
        /// </summary>
        internal void SetParentNode(ISelfReferencingNodeOwner node, bool notify)
        {
            if (node != _parentNode)
            {
                if (this._parentNode != null)
                {
                    this._parentNode.RemoveNode(this);
                }
                this._parentNode = node;
                if (node != null)
                    node.AddNode(this, notify);
            }
        }

        void ISelfReferencingNodeOwner.AddNode(SelfReferencingNode node, bool notify)
        {
            _childRows.AddItem(node, notify);
        }

        void ISelfReferencingNodeOwner.RemoveNode(SelfReferencingNode node)
        {
            this._childRows.DetachObjectControl(node);
        }

        SelfReferencingManager ISelfReferencingNodeOwner.SelfReferencingManager
        {
            get { return _selfReferencingManager; }
        }

        SelfReferencingNodeCollection ISelfReferencingNodeOwner.ChildRows
        {
            get 
            { 
                return _childRows; 
            }
        }
    }
}
