using System;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Represents a collection of <see cref="TimeLineStoredFilter"/> objects.
    /// </summary>
    public class TimeLineStoredFilterCollection : JanusStoredFilterCollectionBase, IJanusXmlLayoutsSupport
	{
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
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛ");
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int index = 0;
			PropertyValue filterValue = info[global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛ") + index];
			while (filterValue != null)
			{
				TimeLineStoredFilter fl = new TimeLineStoredFilter();
				this.List.Add(fl);
				index++;
				filterValue.DeserializeObject(fl);
				filterValue = info[global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛ") + index];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int index = 0;
			foreach (TimeLineStoredFilter fl in this)
			{
				info.AddValue(global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛ") + index, fl);
				index++;
			}
		}

		internal TimeLineStoredFilterCollection(TimeLineTable table) : base(table)
		{
		}

		private TimeLineTable Table
		{
			get
			{
				return base.BaseTable as TimeLineTable;
			}
		}
		
		internal TimeLine TimeLine
		{
			get
			{
				TimeLineTable dv = this.Table;
				if (dv != null)
				{
					return dv.OwnerTimeLine;
				}
				return null;
			}
		}

		/// <summary>
		/// Determines the index of a specific item in the list.
		/// </summary>
		/// <param name="storedFilter">The object to locate in the list.</param>
		/// <returns>The index of filter if found in the list; otherwise, -1.</returns>
		public int IndexOf(TimeLineStoredFilter storedFilter)
		{
			return base.BaseIndexOf(storedFilter);
		}

		/// <summary>
		/// Adds an item to the list.
		/// </summary>
		/// <param name="storedFilter">The object to add to the list.</param>
		public void Add(TimeLineStoredFilter storedFilter)
		{
            base.BaseAdd(storedFilter);
		}

		/// <summary>
		/// Adds a <see cref="TimeLineStoredFilter"/> array to the collection.
		/// </summary>
		/// <param name="storedFilters">An <see cref="TimeLineStoredFilter"/> array.</param>
		public void AddRange(TimeLineStoredFilter[] storedFilters)
		{
			foreach (TimeLineStoredFilter fl in storedFilters)
			{
                base.BaseAdd(fl);
			}
		}

		/// <summary>
		/// Removes a specific item from the list.
		/// </summary>
		/// <param name="storedFilter">The object to remove from the list.</param>
		public void Remove(TimeLineStoredFilter storedFilter)
		{
            base.BaseRemove(storedFilter);
		}

		/// <summary>
		/// Returns the TimeLineStoredFilter object at a given index.
		/// </summary>
		/// <param name="index">A <see cref="int"/> value.</param>
		/// <returns>A <see cref="TimeLineStoredFilter"/> object.</returns>
        public new TimeLineStoredFilter this[int index]
        {
            get
            {
                return (TimeLineStoredFilter)base.BaseGet(index);
            }
        }

        /// <summary>
        /// Returns the TimeLineStoredFilter with the specified key.
        /// </summary>
        /// <param name="key">A <see cref="string"/> containing the Key of the element.</param>
        /// <returns>A <see cref="TimeLineStoredFilter"/> object.</returns>
        public new TimeLineStoredFilter this[string key]
        {
            get
            {
                TimeLineStoredFilter fl = (TimeLineStoredFilter)base.BaseGet(key);
                if (fl == null) throw new ArgumentOutOfRangeException(global::a.apr("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + global::a.apr("ᒐᒉᓔᓎᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
                return fl;
            }
        }

	}
}
