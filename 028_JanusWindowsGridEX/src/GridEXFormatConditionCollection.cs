/*
 * Holds the format conditions of one GridEXTable and maintains each item's Collection link and
 * Index position. Add, AddRange, Remove and Clear change the inner list directly and then call
 * OnSetComplete. OnSetComplete calls InvalidateLayout, which asks the grid to refresh the table's
 * format conditions when a grid is reachable. Layout deserialization attaches each new item to the
 * collection before reading it, so the item can resolve its columns through the collection's
 * table.
 */
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Resources;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Defines a collection of FormatCondition.
    /// </summary>
    public class GridEXFormatConditionCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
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
        /// Reads items under keys made of Serializable.CollectionItem and 0, 1, 2 and so on until a
        /// key is missing. Collection and index are set before DeserializeObject because the item
        /// resolves its column indices through Table, which it gets from this collection. The grid
        /// is refreshed once, after all items are read.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue pv = info[Serializable.CollectionItem + i];
            while (pv != null)
            {
                GridEXFormatCondition condition = new GridEXFormatCondition();
                this.InnerList.Add(condition);
                condition.Collection = this;
                condition.index = i;
                i++;
                pv.DeserializeObject(condition);
                pv = info[Serializable.CollectionItem + i];
            }
            this.OnSetComplete();
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (GridEXFormatCondition c in this)
            {
                info.AddValue(Serializable.CollectionItem + i, c);
                i++;
            }
        }


        #endregion

        /// <summary>
        /// The table that owns these conditions; conditions inside the collection report it as
        /// their Table.
        /// </summary>
        internal GridEXTable table;

        internal GridEXFormatConditionCollection(GridEXTable table)
        {
            this.table = table;
        }

        internal GridEX GridEX
        {
            get
            {
                if (this.table != null)
                {
                    return table.GridEX;
                }
                return null;
            }
        }


        /// <summary>
        /// Returns the index of the specified entry in the collection.
        /// </summary>
        /// <param name="formatCondition"></param>
        public int IndexOf(GridEXFormatCondition formatCondition)
        {
            return this.InnerList.IndexOf(formatCondition);
        }


        /// <summary>
        /// Adds the contents of an array to the end of the collection.
        /// </summary>
        /// <param name="conditions"></param>
        public void AddRange(GridEXFormatCondition[] conditions)
        {
            // Null entries are skipped. Unlike Add, no in-use or table check is made, and the grid
            // is refreshed once at the end rather than once per item.
            for (int i = 0; i < conditions.Length; i++)
            {
                if (conditions[i] != null)
                {
                    this.InnerList.Add(conditions[i]);
                    conditions[i].index = this.Count - 1;
                    conditions[i].Collection = this;
                }
            }
            this.OnSetComplete();
        }


        /// <summary>
        /// Adds an object at the end of the collection.
        /// </summary>
        /// <param name="condition"></param>
        public void Add(GridEXFormatCondition condition)
        {
            // A condition can belong to only one collection, and its columns or filter condition
            // must fit this table (see TableBelongsTo). The index is Count - 1 taken after the
            // item is added.
            if (condition == null)
                throw new ArgumentNullException();
            if (condition.Collection != null)
                throw new InvalidOperationException();
            if (!condition.TableBelongsTo(this.table))
                throw new ArgumentException();
            this.InnerList.Add(condition);
            condition.index = this.Count - 1;
            condition.Collection = this;
            this.OnSetComplete();
        }

        /// <summary>
        /// Hides CollectionBase.RemoveAt so that removal by position also detaches the item and
        /// renumbers the rest.
        /// </summary>
        public new void RemoveAt(int index)
        {
            GridEXFormatCondition c = this[index];
            this.Remove(c);
        }

        public void Remove(GridEXFormatCondition condition)
        {
            if (condition == null)
                throw new ArgumentNullException();
            // Detaching sets the removed item's index to -1. RefreshIndex then closes the gap:
            // removing index 1 of three items moves the former index 2 to 1.
            this.InnerList.Remove(condition);
            condition.Collection = null;
            this.RefreshIndex();
            this.OnSetComplete();
        }

        private void RefreshIndex()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].index = i;
            }
        }

        /// <summary>
        /// Performs additional custom processes when clearing the contents of the Collection instance.
        /// </summary>
        protected override void OnClear()
        {
            // CollectionBase calls this before emptying the list, so the items can still be
            // enumerated and detached.
            base.OnClear();
            foreach (GridEXFormatCondition c in this)
            {
                c.Collection = null;
            }
        }

        /// <summary>
        /// Refreshes the grid once the list is empty.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.OnSetComplete();
        }


        /// <summary>
        /// Gets the GridEXFormatCondition at a specified index.
        /// </summary>
        /// <value></value>
        /// <returns>The GridEXFormatCondition at a specified index.</returns>
        public GridEXFormatCondition this[int index]
        {
            get
            {
                return (GridEXFormatCondition)this.InnerList[index];
            }
        }

        public GridEXFormatCondition this[string key]
        {
            get
            {
                // A case-insensitive linear search that returns the first match, so with duplicate
                // keys the later items are unreachable. A missing key throws instead of returning
                // null.
                foreach (GridEXFormatCondition condition in this)
                {
                    if (string.Compare(condition.Key, key, true) == 0)
                    {
                        return condition;
                    }
                }
                throw new ArgumentOutOfRangeException();
            }
        }

        private void OnSetComplete()
        {
            this.InvalidateLayout();
        }
        /// <summary>
        /// Has no effect while the table or its grid is missing.
        /// </summary>
        internal void InvalidateLayout()
        {
            if (this.GridEX != null)
                this.GridEX.RefreshFormatConditions(this.table);
        }


    }
}
