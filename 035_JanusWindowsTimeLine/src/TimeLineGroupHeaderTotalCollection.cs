/*
 * Holds the header totals of one TimeLineTable and reaches the owning TimeLine through that table.
 * Add, AddRange and Remove pass straight to the base collection, and the two indexers return
 * totals by position or by key. For layouts, each total is written under a numbered name and read
 * back in the same order.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using Janus.Data;
using Janus.Windows.TimeLine.Data;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the collection of <see cref="TimeLineGroupHeaderTotal"/> objects used in a <see cref="TimeLine"/>
	/// </summary>
    public class TimeLineGroupHeaderTotalCollection : JanusGroupTotalCollectionBase, IJanusXmlLayoutsSupport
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

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "TimeLineGroupHeaderTotals"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int index = 0;
            // Names run "TimeLineGroupHeaderTotals0", "TimeLineGroupHeaderTotals1" and so on;
            // reading stops at the first missing number, so a gap ends the list.
            PropertyValue pv = info[("TimeLineGroupHeaderTotals" + index)];
            while (pv != null)
            {
                TimeLineGroupHeaderTotal groupHeaderTotal = new TimeLineGroupHeaderTotal();
                // The total is added to List and linked to this collection before it is read, so
                // its TimeLine is known and the stored field index can be mapped to a field.
                List.Add(groupHeaderTotal);
                groupHeaderTotal.SetParentCollection(this);

                pv.DeserializeObject(groupHeaderTotal);
                index++;
                pv = info[("TimeLineGroupHeaderTotals" + index)];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int count = 0;
            foreach (TimeLineGroupHeaderTotal groupHeaderTotal in this)
            {
                // Numbers start at 0 and increase by one for each total in enumeration order,
                // matching the names Deserialize reads.
                info.AddValue(("TimeLineGroupHeaderTotals" + count), groupHeaderTotal);
                count++;
            }
        }
        #endregion

        #region Constructors
#pragma warning disable 419
        /// <summary>
        /// For internal use.
        /// </summary>
		internal TimeLineGroupHeaderTotalCollection( TimeLineTable table ) : base ( table )
		{
        }
#pragma warning restore 419

        private TimeLineTable GridTable
        {
            // Yields null when the base table is not a TimeLineTable, and TimeLine then returns
            // null as well.
            get { return BaseTable as TimeLineTable; }
        }
        public TimeLine TimeLine
        {
            get
            {
                TimeLineTable table = this.GridTable;
                return (table != null) ? table.OwnerTimeLine : null;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a list of total calculations to a <see cref="TimeLine"/>.
        /// </summary>
        public void Add(TimeLineGroupHeaderTotal groupHeaderTotal)
        {
            BaseAdd(groupHeaderTotal);
        }
        /// <summary>
        /// Adds a list of total calculations to a <see cref="TimeLine"/>.
        /// </summary>
        public void AddRange(TimeLineGroupHeaderTotal[] groupHeaderTotals)
        {
            // Each item goes through BaseAdd in array order, and a null array throws when Length
            // is read.
            for (int i = 0; i < groupHeaderTotals.Length; i++)
            {
                BaseAdd(groupHeaderTotals[i]);
            }
        }

        /// <summary>
        /// Removes a total calculation from a <see cref="TimeLine"/>.
        /// </summary>
        public void Remove(TimeLineGroupHeaderTotal groupTotal)
        {
            BaseRemove(groupTotal);
        }
        #endregion

        #region Public methods and properties
        public TimeLineGroupHeaderTotal this[int index]
        {
            get
            {
                return ((TimeLineGroupHeaderTotal)BaseGet(index));
            }
        }

        public TimeLineGroupHeaderTotal this[string key]
        {
            get
            {
                TimeLineGroupHeaderTotal total = (TimeLineGroupHeaderTotal)BaseGet(key);
                // When BaseGet finds nothing for the key, the indexer throws
                // ArgumentOutOfRangeException instead of returning null.
                if (total != null)
                    return total;
                else
                    throw new ArgumentOutOfRangeException("Collection does not have an item with key: " + key + " .");
            }
        }

        public int IndexOf(TimeLineGroupHeaderTotal groupHeaderTotal)
        {
            return BaseIndexOf(groupHeaderTotal);
        }
        #endregion

	}
}
