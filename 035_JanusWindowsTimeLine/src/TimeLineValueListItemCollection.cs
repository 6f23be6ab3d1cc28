using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;

namespace Janus.Windows.TimeLine
{
    /// <summary>
	/// Represents a <see cref="TimeLineValueListItem"/> collection.
	/// </summary>
    public class TimeLineValueListItemCollection : JanusValueItemCollectionBase, ITypedList, IJanusXmlLayoutsSupport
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
				return global::a.apr("ᒲᓝᓎᓖ");
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.BaseClear();
			this.ReplaceValues = (bool)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒻᓎᓙᓕᓊᓌᓎᒿᓊᓕᓞᓎᓜ"), typeof(bool), (object)true);
			int index = 0;
			TimeLineValueListItem item = (TimeLineValueListItem)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓝᓎᓖ") + index, typeof(TimeLineValueListItem), null);
			while (item != null)
			{
				this.Add(item);
				index++;
				item = (TimeLineValueListItem)JanusLayoutReader.GetPropertyValue(info, global::a.apr("ᒲᓝᓎᓖ") + index, typeof(TimeLineValueListItem), null);
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (!this.ReplaceValues) info.AddValue(global::a.apr("ᒻᓎᓙᓕᓊᓌᓎᒿᓊᓕᓞᓎᓜ"), this.ReplaceValues);

			int index = 0;
			foreach (TimeLineValueListItem item in this)
			{
				info.AddValue(global::a.apr("ᒲᓝᓎᓖ") + index, item);
				index++;
			}
		}
        /// <summary>
		/// Initializes a new instance of the <see cref="TimeLineValueListItemCollection"/> class.
		/// </summary>
		public TimeLineValueListItemCollection()
		{
		}

		internal TimeLineValueListItemCollection(TimeLineField field) : base(field)
		{
		}

		internal TimeLine TimeLine
		{
            get 
            {
                TimeLineField tField = (TimeLineField)base.BaseOwner;
                if (tField == null) return null;
                return tField.TimeLine; 
            }
		}
		
		/// <summary>
		/// Completes the member list with the items defined in an <see cref="IEnumerable"/> list.
		/// </summary>
		/// <param name="list">An <see cref="IEnumerable"/> list.</param>
		public void PopulateValueList(IEnumerable list)
		{
            this.PopulateValueList(list, string.Empty, string.Empty, global::a.apr(""), Color.Empty, Size.Empty);
		}

		/// <summary>
		/// Chages the text and the list items to be displayed in the value list for
		/// a <see cref="IEnumerable"/> list or for a <see cref="DataTable"/>.
		/// </summary>
		/// <param name="list">An <see cref="IEnumerable"/> list.</param>
		/// <param name="textMember">A <see cref="String"/> that represents the text to be displayed in the value list.</param>
		public void PopulateValueList(IEnumerable list, string textMember)
		{
            this.PopulateValueList(list, string.Empty, textMember, global::a.apr(""), Color.Empty, Size.Empty);
		}

		/// <summary>
		/// Chages the text, the items to be displayed and the member values in the value list for
		/// a <see cref="IEnumerable"/> list or for a <see cref="DataTable"/>.
		/// </summary>
		/// <param name="list">An <see cref="IEnumerable"/> list.</param>
		/// <param name="valueMember">A <see cref="String"/> that represents the value to be displayed in the value list.</param>
		/// <param name="textMember">A <see cref="String"/> that represents the text to be displayed in the value list.</param>
		public void PopulateValueList(IEnumerable list, string valueMember, string textMember)
		{
            this.PopulateValueList(list, valueMember, textMember, global::a.apr(""), Color.Empty, Size.Empty);
		}

		/// <summary>
		/// Chages the text, the items to be displayed and the member values in the value list for
		/// a <see cref="IEnumerable"/> list or for a <see cref="DataTable"/>.
		/// </summary>
		/// <param name="list">An <see cref="IEnumerable"/> list.</param>
		/// <param name="valueMember">A <see cref="String"/> that represents the value to be displayed in the value list.</param>
		/// <param name="textMember">A <see cref="String"/> that represents the text to be displayed in the value list.</param>
		/// <param name="imageMember">A <see cref="String"/> that represents the image to be displayed in the value list.</param>
		/// <param name="imageSize">A <see cref="Size"/> value representing the size of the image.</param>
		/// <param name="imageMaskColor">A <see cref="Color"/> used as a mask transparent color.</param>
		public void PopulateValueList(IEnumerable list, string valueMember, string textMember, string imageMember, Color imageMaskColor, Size imageSize)
		{
            this.BasePopulateValueList(list, valueMember, textMember, imageMember, imageMaskColor, imageSize);
		}

		/// <summary>
		/// Add a <see cref="TimeLineValueListItem"/> value to the <see cref="TimeLineField.ValueList"/> collection. 
		/// </summary>
		/// <param name="item">The <see cref="TimeLineValueListItem"/> value to add.</param>
		public void Add(TimeLineValueListItem item)
		{
            this.BaseAdd(item);
		}

		/// <summary>
		/// Adds an array of <see cref="TimeLineValueListItem"/> items to the collection.
		/// </summary>
		/// <param name="items">An <see cref="TimeLineValueListItem"/> array of items.</param>
		public void AddRange(TimeLineValueListItem[] items)
		{
			foreach(TimeLineValueListItem item in items)
			{
				this.Add(item);
			}
		}

		/// <summary>
		/// The <see cref="TimeLineValueListItem"/> located at the specified index in the collection.
		/// </summary>
		/// <param name="index">An <see cref="Int32"/> zero-based index.</param>
		/// <returns>An <see cref="TimeLineValueListItem"/> value.</returns>
        public new TimeLineValueListItem this[int index]
        {
            get 
            {
                return (TimeLineValueListItem)this.BaseGet(index);
            }
        }

        /// <summary>
        /// The <see cref="TimeLineValueListItem"/> located with the specified value the collection.
        /// </summary>
        /// <param name="value">The value of the elment to find.</param>
        /// <returns>An <see cref="TimeLineValueListItem"/> value.</returns>	
		public new TimeLineValueListItem this[object value]
		{
            get
            {
                return (TimeLineValueListItem)this.BaseGet(value);
            }
		}

        /// <summary>
        /// The <see cref="TimeLineValueListItem"/> located with the specified text the collection.
        /// </summary>
        /// <param name="text">The text of the elment to find.</param>
        /// <returns>An <see cref="TimeLineValueListItem"/> value.</returns>		
		public new TimeLineValueListItem this[string text]
		{
            get
            {
                return (TimeLineValueListItem)this.BaseGet(text);
            }
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The object to locate in the collection. </param>
		/// <returns>The index of item if found in the collection; otherwise, -1.</returns>
		public int IndexOf(TimeLineValueListItem item)
		{
            return this.BaseIndexOf(item);
		}

        /// <summary>
		/// Sorts the items alphanumerically by <see cref="TimeLineValueListItem.Text"/> property.
		/// </summary>
		public void Sort()
		{
            this.BaseSort();
		}

        /// <summary>
		/// Removes a <see cref="TimeLineValueListItem"/> from the collection.
		/// </summary>
		/// <param name="item">The <see cref="TimeLineValueListItem"/> to remove.</param>
		public void Remove(TimeLineValueListItem item)
		{
            this.BaseRemove(item);
		}

		/// <summary>
		/// Removes all the elements in the collection.
		/// </summary>
		public void Clear()
		{
            this.BaseClear();
		}

		internal TimeLineValueListItem FindString(string text)
		{
			foreach(TimeLineValueListItem item in this)
			{
                string itemText = item.Text;
                if (itemText.Length >= text.Length &&
                    string.Compare(itemText, 0, text, 0, text.Length, true) == 0)
                {
                    return item;
                }
			}
			return null;
		}

        /// <summary>
        /// Indicates whether the collection values should be cleared or not when the collection is repopulated with <see cref="TimeLineValueListItemCollection.PopulateValueList(IEnumerable)"/>. Default is true.
        /// </summary>
        public bool ReplaceValues
        {
            get 
            {
                return base.BaseReplaceValues;
            }
            set
            {
                base.BaseReplaceValues = value;
            }
        }

        #region ITypedList Members

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] properties)
        {
            if (properties == null)
            {
                return TypeDescriptor.GetProperties(typeof(TimeLineValueListItem));
            }
            return null;
        }

        string ITypedList.GetListName(PropertyDescriptor[] properties)
        {
            if (properties == null)
            {
                return global::a.apr("ᒿᓊᓕᓞᓎᒵᓒᓜᓝ");
            }
            return "";
        }

        #endregion

        protected override JanusValueItemBase CreateValueItem(object value, string text, Image image)
        {
            TimeLineValueListItem valueItem = new TimeLineValueListItem(value, text, -1);
            valueItem.Image = image;
            return valueItem;
        }

	}
}
