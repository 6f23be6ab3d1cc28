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
	/// Represents the collection of <see cref="TimeLineGroup"/> objects used in a <see cref="TimeLine"/>.
	/// </summary>
    public class TimeLineGroupCollection : JanusGroupCollectionBase, IJanusXmlLayoutsSupport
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
            get { return "TimeLineGroup"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int index = 0;
            PropertyValue pv = info[("TimeLineGroup" + index)];
            while (pv != null)
            {
                TimeLineGroup group = new TimeLineGroup();
                group._parentCollection = this;
                pv.DeserializeObject(group);
                group._parentCollection = null;

                BaseAdd(group);
                index++;
                pv = info[("TimeLineGroup" + index)];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (TimeLineGroup group in this)
            {
                info.AddValue(("TimeLineGroup" + i), group);
                i++;
            }
        }
        #endregion

        #region Constructors
#pragma warning disable 419
        /// <summary>
        /// For internal use.
        /// </summary>
		internal TimeLineGroupCollection( TimeLineTable table ) : base ( table )
		{
        }
#pragma warning restore 419

        internal TimeLine TimeLine
        {
            get { return ((TimeLineTable)BaseTable).OwnerTimeLine; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a group used in a <see cref="TimeLine"/>.
        /// </summary>
        /// <param name="group"><see cref="TimeLineGroup"/> Object.</param>
        public void Add(TimeLineGroup group)
        {
            BaseAdd(group);
        }
        /// <summary>
        /// Merges a list of groups used in a <see cref="TimeLine"/>.
        /// </summary>
        /// <param name="groups">List of <see cref="TimeLineGroup"/> Objects.</param>
        public void AddRange(TimeLineGroup[] groups)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                BaseAdd(groups[i]);
            }
        }
        /// <summary>
        /// Inserts a group in a specific location depending on the index assigned.
        /// </summary>
        /// <param name="index">Collection index.</param>
        /// <param name="group"><see cref="TimeLineGroup"/> Object.</param>
        public void Insert(int index , TimeLineGroup group)
        {
            BaseInsert(index, group);
        }
        /// <summary>
        /// Removes a <see cref="TimeLineGroup"/> from a <see cref="TimeLine"/>.
        /// </summary>
        /// <param name="group">TimeLine Group Object.</param>
        public void Remove(TimeLineGroup group)
        {
            BaseRemove(group);
        }
        /// <summary>
        /// Removes a <see cref="TimeLineGroup"/> from a <see cref="TimeLine"/>.
        /// </summary>
        /// <param name="index">Collection index.</param>
        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }
        /// <summary>
        /// Determines whether a <see cref="TimeLineGroup"/> exists in a <see cref="TimeLine"/>
        /// </summary>
        /// <param name="group"><see cref="TimeLineGroup"/> Object.</param>
        public bool Contains(TimeLineGroup group)
        {
            return BaseContains(group);
        }
        public bool Contains(TimeLineField field)
        {
            foreach (TimeLineGroup group in this)
            {
                if (group.Field != null && group.Field == field)
                    return true;
            }
            return false;
        }
        #endregion

        #region Public methods and properties

		public TimeLineGroup this[int index]
		{
			get
			{
				return ( TimeLineGroup ) BaseGet( index );
			}
		}
        /// <summary>
        /// Gets the <see cref="TimeLineGroup"/> at the specified key
        /// </summary>
        public TimeLineGroup this[string key]
        {
            get
            {
                foreach (TimeLineGroup group in List)
                    if (group.Key == key)
                        return group;
                throw new ArgumentOutOfRangeException("Collection does not have a group with key: " + key + " .");
            }
        }
        #endregion
	}

}
