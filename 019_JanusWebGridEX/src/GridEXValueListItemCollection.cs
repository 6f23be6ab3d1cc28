using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Provides a collection of <see cref="GridEXValueListItem"/> objects, used to represent a dropdown list of valid values for a <see cref="GridEXColumn"/>.
	/// </summary>
	public class GridEXValueListItemCollection : JanusValueItemCollectionBase, IJanusXmlLayoutsSupport, ITypedList, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private StateBag savedState = null;
        private bool isTrackingState = false;

        internal bool UseItemImages = true;

        /// <summary>
        /// The grid row whose cell the list was filled for by the grid's DropDown event (null for a list that
        /// depends on no row).
        /// </summary>
        internal Janus.Data.JanusRow dropDownRow;
        internal string ItemImagesRelativePath = string.Empty;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GridEXValueListItemCollection"/> class.
		/// </summary>
		public GridEXValueListItemCollection()
		{
		}

		internal GridEXValueListItemCollection(GridEXColumn column) : base(column)
		{
		}

		#endregion

		#region Properties

        internal GridEXColumn OwnerColumn
		{
			get { return (GridEXColumn)BaseOwner; }
		}

		/// <summary>
		/// Gets a <see cref="GridEXValueListItem"/> that has the specified value.
		/// </summary>
		/// <param name="value">the value to identify the object to get.</param>
		/// <returns>A <see cref="GridEXValueListItem"/> identified by the specified value. If the object is not found, the return value is null.</returns>
		public GridEXValueListItem this[object value]
		{
            get { return (GridEXValueListItem)base.BaseGet(value); }
		}

		/// <summary>
		/// Gets a <see cref="GridEXValueListItem"/> in the specified index.
		/// </summary>
		/// <param name="index">the index where the object to get is stored.</param>
		/// <returns>A <see cref="GridEXValueListItem"/> identified by the specified index.</returns>
		public new GridEXValueListItem this[int index]
		{
            get { return (GridEXValueListItem)base.BaseGet(index); }
		}

		/// <summary>
		/// Gets a <see cref="GridEXValueListItem"/> that has the specified <see cref="JanusValueItemBase.Text">text</see>.
		/// </summary>
		/// <remarks>
		/// Because <see cref="GridEXValueListItemCollection"/>'s <see cref="GridEXValueListItem.Text">Text</see> 
		/// property is not guaranteed to be unique, this method returns the first <see cref="GridEXValueListItem"/> 
		/// it finds with the specified <i>text</i>.</remarks>
		/// <param name="text"></param>
		/// <returns></returns>
		public GridEXValueListItem this[string text]
		{
            get { return (GridEXValueListItem)base.BaseGet(text); }
		}

        /// <summary>
        /// Gets or sets a value indicating whether the items in the collection will replace the values for the associate column in 
        /// the <see cref="JanusGridBase.DataGrid">DataGrid</see> control.
        /// </summary>
        /// <value><b>true</b> if the items of the collection will replace the values in the column; 
        /// otherwise <b>false</b> and the values associated to the column are displayed in raw format. 
        /// The default value is <b>true</b>.</value>
        [DefaultValue(true)]
        public new bool ReplaceValues
        {
            get { return base.BaseReplaceValues; }
            set
            {
                base.BaseReplaceValues = value;
                if (!this.ReplaceValues)
                    this.OwnerColumn.LayoutProperties["ReplaceValues"] = this.ReplaceValues;
                else
                    this.OwnerColumn.LayoutProperties["ReplaceValues"] = null;
            }
        }

        private StateBag ViewState
        {
            get
            {
                if(this.savedState == null)
                {
                    this.savedState = new StateBag(false);
                    if (this.isTrackingState)
                        ((IStateManager)this.savedState).TrackViewState();
                }

                return this.savedState;
            }
        }

		#endregion

		#region Methods

		/// <summary>
		/// Adds a <see cref="GridEXValueListItem"/> object to the end of the collection.
		/// </summary>
		/// <param name="item">A <see cref="GridEXValueListItem"/> to be added to the collection. The object cannot be <b>null</b></param>
		public void Add(GridEXValueListItem item)
		{
            this.SetItemStateTracking(item);
			base.BaseAdd(item);
		}

		/// <summary>
		/// Creates and adds a <see cref="GridEXValueListItem"/> object to the collection.
		/// </summary>
		/// <param name="value">A <see cref="JanusValueItemBase.Value"/></param>
		/// <param name="text">A <see cref="JanusValueItemBase.Text"/></param>
		/// <returns>A <see cref="GridEXValueListItem"/> object newly created.</returns>
		public GridEXValueListItem Add(object value, string text)
		{
            return (GridEXValueListItem)base.BaseAdd(value, text, null);
		}

        public GridEXValueListItem Add(object value, string text, string image)
        {
            GridEXValueListItem result = this.Add(value, text);
            result.Image = image;
            return result;
        }

		/// <summary>
		/// Adds an array of GridEXValueListItem objects to the collection.
		/// </summary>
		/// <param name="items">An Array of <see cref="GridEXValueListItem"/> objects.</param>
		public void AddRange(GridEXValueListItem[] items)
		{
			foreach (GridEXValueListItem item in items)
			{
                this.SetItemStateTracking(item);
                base.BaseAdd(item);
			}
		}

        private void SetItemStateTracking(GridEXValueListItem item)
        {
            if (this.isTrackingState)
            {
                if (!((IStateManager)item).IsTrackingViewState)
                    item.ResetSavedState();

                item.IsTrackingItem = true;

                ((IStateManager)item).TrackViewState();
            }
        }

        protected override JanusValueItemBase CreateValueItem(object value, string text, Image image)
        {
            GridEXValueListItem e = new GridEXValueListItem(value, text);
            this.SetItemStateTracking(e);
            return e;
        }

        /// <summary>
        /// Determines whether the collection contains a value. 
        /// </summary>
        /// <param name="value">A <see cref="JanusValueItemBase.Value"/> to check.</param>
        /// <returns><b>true</b> if an element exists with the specified value; otherwise, <b>false</b> </returns>
        public bool Contains(Object value)
        {
            return base.BaseContains(value);
        }

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			base.BaseClear();
		}

		#region PopulateValueList

        /// <summary>
        /// Adds the items of the specified collection to the current value list items collection.
        /// </summary>
        /// <param name="list">An object that implements the <see cref="IEnumerable"/> interface, and whose items
        /// will be added to the value list.</param>
        /// <remarks>This method is useful when you want to bind a value list to a list of values that is <b>not</b>
        /// a data list (one that implements the <b>IList</b> interface). Examples of this are an object of anonymous type, 
        /// enumerations, collections based on generics, collections based on collection objects, and so on.</remarks>
        public void PopulateValueList(IEnumerable list)
        {
            this.PopulateValueList(list, string.Empty, string.Empty);
        }

		/// <summary>
		/// Creates a value list from the items of the provided list.
		/// </summary>
		/// <param name="list">An object that implements the <see cref="IEnumerable"/> interface, and whose members will populate the value list.</param>
		/// <param name="textMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Text"/>.</param>
		/// <remarks>This method is useful when you want to bind a value list to a list of values that is <b>not</b> a data list (one that implements the ILlist interface). Examples of this are an object of anonymous type, enumerations, collections based on generics, collections based on collection objects, and so on.</remarks>
		public void PopulateValueList(IEnumerable list, string textMember)
		{
			this.PopulateValueList(list, string.Empty, textMember);
		}

		/// <summary>
		/// Creates a value list from the items of the specified list.
		/// </summary>
		/// <param name="list">An object that implements the <see cref="IEnumerable"/> interface, and whose members will populate the value list.</param>
		/// <param name="valueMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Value"/>.</param>
		/// <param name="textMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Text"/>.</param>
		/// <remarks>This method is useful when you want to bind a value list to a list of values that is <b>not</b> a data list (one that implements the ILlist interface). Examples of this are an object of anonymous type, enumerations, collections based on generics, collections based on collection objects, and so on.</remarks>
        public void PopulateValueList(IEnumerable list, string valueMember, string textMember)
		{
            this.PopulateValueList(list, valueMember, textMember, string.Empty);
		}

        /// <summary>
        /// Creates a value list from the items of the specified list.
        /// </summary>
        /// <param name="list">An object that implements the <see cref="IEnumerable"/> interface, and whose members will populate the value list.</param>
        /// <param name="valueMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Value"/>.</param>
        /// <param name="textMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Text"/>.</param>
        /// <param name="imageMember">A string representing the property of the <i>list</i> to use as the <see cref="GridEXValueListItem.Image"/>.</param>
        /// <remarks>This method is useful when you want to bind a value list to a list of values that is <b>not</b> a data list (one that implements the ILlist interface). Examples of this are an object of anonymous type, enumerations, collections based on generics, collections based on collection objects, and so on.</remarks>
        public void PopulateValueList(IEnumerable list, string valueMember, string textMember, string imageMember)
        {
            this.BasePopulateValueList(list, valueMember, textMember, string.Empty, Color.Empty, Size.Empty);

            if (imageMember.Length > 0)
            {
                int index = 0;
                bool isTuple = false;
                PropertyDescriptor imgMemberPD = null;

                PropertyDescriptorCollection pdc;

                foreach (object item in list)
                {
                    if (isTuple == false)
                    {
                        pdc = TypeDescriptor.GetProperties(item);
                        if (imageMember.Length > 0)
                        {
                            imgMemberPD = pdc.Find(imageMember, true);
                        }
                    }

                    if (imgMemberPD != null)
                    {
                        this[index].Image = (string)imgMemberPD.GetValue(item);
                    }

                    index++;
                }
            }
        }

		#endregion

		/// <summary>
		/// Sorts the <see cref="GridEXValueListItem"/> entries in the value list.
		/// </summary>
		public void Sort()
		{
			base.BaseSort();
		}

		#endregion

        #region Internal Members

        internal string GetTextByValue(object value, bool ignoreCase)
		{
            foreach (GridEXValueListItem item in this)
            {
                if (GridEXHelper.Compare(item.Value, value, null, ignoreCase) == 0)
                {
                    return item.Text;
                }
            }

			return null;
		}

        #endregion

        #region IJanusXmlLayoutsSupport

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            for (int i = 0; i < this.Count; i++)
            {
                GridEXValueListItem vl = this[i];

                writer.AddValue("Item" + i, vl);
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.Clear();

            int i = 0;
            PropertyValue pv = null;

            do
            {
                pv = reader["Item" + i];

                if (pv != null)
                {
                    GridEXValueListItem vl = new GridEXValueListItem();
                    this.BaseAdd(vl);

                    if (this.isTrackingState)
                        ((IStateManager)vl).TrackViewState();

                    i++;
                }
            } while (pv != null);

            pv = null;
            i = 0;

            do
            {
                pv = reader["Item" + i];
                if (pv != null)
                {
                    pv.DeserializeObject(this[i]);

                    i++;
                }
            } while (pv != null);
        }

        #endregion

        #region IStateManager

        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            Pair baseState = (Pair)savedState;

            if (baseState.First != null)
                ((IStateManager)this.ViewState).LoadViewState(baseState.First);

            if (baseState.Second != null)
            {
                GridEXValueListItem newItem = null;
                ArrayList arrayItems = (ArrayList)baseState.Second;
                for (int i = 0; i < arrayItems.Count; i++)
                {
                    newItem = new GridEXValueListItem();
                    if (this.isTrackingState)
                        ((IStateManager)newItem).TrackViewState();

                    if (arrayItems[i] != null)
                        ((IStateManager)newItem).LoadViewState(arrayItems[i]);

                    base.BaseAdd(newItem);
                }
            }
        }

        object IStateManager.SaveViewState()
        {
            Pair newState = new Pair();
            newState.First = (this.savedState == null ? null : ((IStateManager)this.savedState).SaveViewState());
            newState.Second = null;

            ArrayList childStates = new ArrayList();
            foreach (GridEXValueListItem item in this)
            {
                childStates.Add(((IStateManager)item).SaveViewState());
            }

            for (int i = 0; i < childStates.Count; i++)
            {
                if (childStates[i] != null)
                {
                    newState.Second = childStates;
                    break;
                }
            }

            if (newState.First == null && newState.Second == null)
                return null;

            return newState;
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return this.isTrackingState; }
        }

        void IStateManager.TrackViewState()
        {
            this.isTrackingState = true;

            if (this.savedState != null)
                ((IStateManager)this.savedState).TrackViewState();

            foreach (GridEXValueListItem item in this)
            {
                ((IStateManager)item).TrackViewState();
            }
        }

        internal void ResetSavedState()
        {
            GridEXHelper.ClearBag(savedState);

            foreach (GridEXValueListItem item in this)
            {
                item.ResetSavedState();
            }
        }
        #endregion

        #region ITypedList Members

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] properties)
        {
            if (properties == null)
                return TypeDescriptor.GetProperties(typeof(GridEXValueListItem));

            return null;
        }

        string ITypedList.GetListName(PropertyDescriptor[] properties)
        {
            if (properties == null)
                return "Items";

            return "";
        }
        #endregion

        /// <summary>
        /// Prepares the list's state for persistence: its unset entries are dropped.
        /// </summary>
        internal void Validate()
        {
            GridEXHelper.CompactStateBag(this.savedState);
        }
    }
}
