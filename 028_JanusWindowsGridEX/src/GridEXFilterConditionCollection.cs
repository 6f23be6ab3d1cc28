/*
 * Holds the child filter conditions of one GridEXFilterCondition and keeps each child's
 * parentCollection link in step with its membership. Add, Remove, Clear and the indexer all reject
 * changes with an InvalidOperationException while the owner is attached to a format condition
 * (owner.formatCondition is set), so such a condition tree cannot be edited. The OnInsert, OnSet,
 * OnValidate, OnInsertComplete and OnRemoveComplete helpers follow the CollectionBase hook pattern
 * but are called by hand around each ArrayList operation. The layout Serialize and Deserialize
 * methods write and read the children under numbered keys.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Resources;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Defines a collection of FilterCondition.
    /// </summary>
    public class GridEXFilterConditionCollection:System.Collections.ICollection , ICloneable, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Backing store. Items are added and removed only through this class, so each stored
        /// condition's parentCollection points back here.
        /// </summary>
        private ArrayList innerList;
        /// <summary>
        /// The filter condition this collection belongs to; null for a copy made by Clone. Every
        /// guard checks this owner's formatCondition.
        /// </summary>
        private GridEXFilterCondition owner;

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }
        /// <summary>
        /// Reads children from keys made of Serializable.FilterCondition and 0, 1, 2 and so on,
        /// stopping at the first key with no value, so a gap in the numbering ends the read. Items
        /// go straight into innerList, so the OnInsert checks do not run here.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue pv = info[Serializable.FilterCondition + i];
            while (pv != null)
            {
                GridEXFilterCondition condition = new GridEXFilterCondition();
                // The new child shares the owner's format-condition link only while
                // DeserializeObject runs. The link is cleared again before the child is stored, so
                // the child keeps no format-condition link of its own.
                condition.formatCondition = this.owner.formatCondition;
                pv.DeserializeObject(condition);
                condition.formatCondition = null;
                this.innerList.Add(condition);
                condition.parentCollection = this;
                i++;
                pv = info[Serializable.FilterCondition + i];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            // Numbering starts at 0 and follows list order, matching the keys Deserialize reads
            // back.
            foreach (GridEXFilterCondition c in this)
            {
                info.AddValue(Serializable.FilterCondition + i, c);
                i++;
            }
        }

        #endregion

        /// <summary>
        /// The owner may be null; the guards then skip the lock check.
        /// </summary>
        internal GridEXFilterConditionCollection(GridEXFilterCondition owner)
        {
            this.owner = owner;
            this.innerList = new ArrayList();
        }

        internal GridEXFilterCondition Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <summary>
        /// The lock check runs first, so a locked owner throws before anything changes. The parent
        /// link is cleared even when the condition was not in the list, because ArrayList.Remove
        /// does nothing for an absent item.
        /// </summary>
        internal void Remove(GridEXFilterCondition condition)
        {
            this.OnValidate(condition);
            this.innerList.Remove(condition);
            this.OnRemoveComplete(condition);
        }
        /// <summary>
        /// Gets or sets the GridEXFilterCondition at a specified index.
        /// </summary>
        /// <value></value>
        /// <returns>The GridEXFilterCondition at a specified index.</returns>
        public GridEXFilterCondition this[int index]
        {
            get
            {
                return (GridEXFilterCondition)this.innerList[index];
            }
            set
            {
                // The old item is unlinked before the new one is linked. When the same object is
                // set again, it therefore ends with parentCollection still pointing here.
                object oldValue = this.innerList[index];
                this.OnSet(oldValue, value);
                this.innerList[index] = value;
                this.OnRemoveComplete(oldValue);
                this.OnInsertComplete(index, value);
            }
        }

        /// <summary>
        /// A condition with LogicalOperator.None is switched to And before the checks. OnInsert
        /// then rejects the owner itself and any condition that already has a parent collection or
        /// a format condition.
        /// </summary>
        internal void Add(GridEXFilterCondition condition)
        {
            if (condition == null)
                throw new ArgumentNullException();

            if (condition.LogicalOperator == LogicalOperator.None)
                condition.LogicalOperator = LogicalOperator.And;

            this.OnInsert(-1, condition);
            this.innerList.Add(condition);
            this.OnInsertComplete(this.Count - 1, condition);
        }

        /// <summary>
        /// The operator is written onto the condition before Add runs its checks, so it stays
        /// changed even if Add then throws.
        /// </summary>
        internal void Add(LogicalOperator logicalOperator, GridEXFilterCondition condition)
        {
            condition.LogicalOperator = logicalOperator;
            this.Add(condition);
        }

        #region ICloneable Members

        object ICloneable.Clone()
        {
            // The copy has no owner, so its own guards never report it as locked. Each child is
            // cloned and added through Add, which links it to the copy.
            GridEXFilterConditionCollection collection = new GridEXFilterConditionCollection(null);
            foreach (GridEXFilterCondition condition in this)
            {
                collection.Add((GridEXFilterCondition)condition.Clone());
            }
            return collection;
        }

        #endregion

        /// <summary>
        /// Gets the number of elements actually contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return this.innerList.Count;
            }
        }

        /// <summary>
        /// Runs the lock check, then unlinks every child. Clear calls it before emptying the list,
        /// while the children can still be enumerated.
        /// </summary>
        private void OnValidate()
        {
            if (owner != null && owner.formatCondition != null)
            {
                throw new InvalidOperationException(GridEXFilterCondition.ErrorModiying);
            }

            foreach (GridEXFilterCondition condition in this)
            {
                condition.parentCollection = null;
            }
        }

        internal void Clear()
        {
            this.OnValidate();
            this.innerList.Clear();
        }

        /// <summary>
        /// The index is not used; Add passes -1.
        /// </summary>
        private void OnInsert(int index, object value)
        {
            if (owner != null && owner.formatCondition != null)
            {
                throw new InvalidOperationException(GridEXFilterCondition.ErrorModiying);
            }
            GridEXFilterCondition condition = (GridEXFilterCondition)value;
            if (condition == owner)
            {
                throw new InvalidOperationException("Cannot add itself to the collection.");
            }
            if (condition.parentCollection != null || condition.formatCondition != null)
            {
                throw new InvalidOperationException("Already in use.");
            }
        }


        private void OnInsertComplete(int index, object value)
        {
            ((GridEXFilterCondition)value).parentCollection = this;
        }

        private void OnValidate(object value)
        {
            if (owner != null && owner.formatCondition != null)
            {
                throw new InvalidOperationException(GridEXFilterCondition.ErrorModiying);
            }

        }

        private void OnRemoveComplete(object value)
        {
            ((GridEXFilterCondition)value).parentCollection = null;
        }

        /// <summary>
        /// Setting the same object again skips the in-use check, since that object's
        /// parentCollection already points here. A different object must be free of both links.
        /// </summary>
        private void OnSet(object oldValue, object newValue)
        {
            if (newValue == null)
                throw new ArgumentNullException();

            if (oldValue != newValue)
            {
                // Can't add the same object twice.
                GridEXFilterCondition condition = (GridEXFilterCondition)newValue;
                if (condition.formatCondition != null || condition.parentCollection != null)
                {
                    throw new InvalidOperationException("Already in use.");
                }
            }
        }
        /// <summary>
        /// Returns the index of the specified entry in the collection.
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int IndexOf(GridEXFilterCondition condition)
        {
            return this.innerList.IndexOf(condition);
        }

        /// <summary>
        /// Uses ArrayList.CopyTo directly, so no type check is made on the target array beyond what
        /// ArrayList does.
        /// </summary>
        void System.Collections.ICollection.CopyTo(System.Array array, int arrayIndex)
        {
            this.innerList.CopyTo(array, arrayIndex);
        }
        bool System.Collections.ICollection.IsSynchronized
        {
            get
            {
                return this.innerList.IsSynchronized;
            }
        }
        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                return this.innerList.SyncRoot;
            }
        }

        /// <summary>
        /// Returns a enumerator that can iterate through the elements of the collection.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.innerList.GetEnumerator();
        }
    }


}
