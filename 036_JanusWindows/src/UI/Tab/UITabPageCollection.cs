using System;
using System.Collections;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Tab
{
    /// <summary>
    /// Represents a collection of tab pages controls in a <see cref="UITab"/> control.
    /// </summary>
    public class UITabPageCollection: System.Collections.CollectionBase, IJanusXmlLayoutsSupport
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
            get { return "UITabPage"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;

            PropertyValue propertyValue = reader["UITabPage" + index];
            while (propertyValue != null)
            {
                UITabPage company = new UITabPage();
                this.InnerList.Add(company);
                company.index = index;

                index++;
                propertyValue.DeserializeObject(company);

                propertyValue = reader["UITabPage" + index];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int index = 0;
            foreach (UITabPage company in this)
            {
                info.AddValue("UITabPage" + index, company);
                index++;
            }
        }
        #endregion


        internal UITab tabControl;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UITabPageCollection"/> class.
        /// </summary>
        /// <param name="tabControl">The <see cref="UITab"/> that owns this collection.</param>
        internal UITabPageCollection(UITab tabControl)
            : base()
        {
            this.tabControl = tabControl;
        }

        #endregion

        #region Own Implementation

        /// <summary>
        /// Adds a collection of tab pages to this collection.
        /// </summary>
        /// <param name="tabPages">An array containing the tab pages to add.</param>
        /// <remarks>This method doesn't clear inner collection.</remarks> 
        public void AddRange(UITabPage[] tabPages)
        {
            if (tabPages != null)
                foreach (UITabPage tabPage in tabPages)
                    this.List.Add(tabPage);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.Count; i--, i++)
            {
                UITabPage item = (UITabPage)(this.List[i]);
                this.Remove(item);
            }
        }

        internal void InnerClear()
        {
            this.InnerList.Clear();
        }

        /// <summary>
        /// Adds a tab page to the collection.
        /// </summary>
        /// <param name="tabPage">The <see cref="UITabPage"/> to add.</param>
        public void Add(UITabPage tabPage)
        {
            this.List.Add(tabPage);
        }

        /// <summary>
        /// Removes a tab page from the collection.
        /// </summary>
        /// <param name="tabPage">The <see cref="UITabPage"/> to remove.</param>
        public void Remove(UITabPage tabPage)
        {
            if (this.List.Contains(tabPage))
            {
                this.List.Remove(tabPage);
            }
        }

        /// <summary>
        /// Determines whether a specified tab page is in the collection.
        /// </summary>
        /// <param name="tabPage">The tab page to locate in the collection.</param>
        public bool Contains(UITabPage tabPage)
        {
            return this.List.Contains(tabPage);
        }

        internal UITabPage InnerIndexOf(string name)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (UITabPage page in this.List)
            {
                if (String.Compare(page.Name, name, true, ci) == 0)
                {
                    return page;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether a tab page associated with the specified key is in the collection.
        /// </summary>
        /// <param name="key">The key of the tab page to locate in the collection.</param>
        public bool Contains(string key)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (UITabPage item in this)
            {
                if (String.Compare(item.Key, key, true, ci) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Inserts a tab page into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the tab page should be inserted.</param>
        /// <param name="tabPage">The <see cref="UITabPage"/> to insert.</param>
        public void Insert(int index, UITabPage tabPage)
        {
            if (this.Contains(tabPage)) this.Remove(tabPage);
            if (index >= List.Count) this.Add(tabPage);
            else this.List.Insert(index, tabPage);
        }

        /// <summary>
        /// Gets the <see cref="UITabPage"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the desired tab page.</param>
        /// <value>The <see cref="UITabPage"/> at the specified index.</value>
        public UITabPage this[int index] { get { return (UITabPage)this.List[index]; } }

        /// <summary>
        /// Gets the <see cref="UITabPage"/> associated with the specified key.
        /// </summary>
        /// <param name="key">The key of the desired tab page.</param>
        /// <value>The <see cref="UITabPage"/> associated with the specified key.</value>
        ///<exception cref="ArgumentOutOfRangeException"> Attempting to retrieve 
        /// a <see cref="UITabPage"/> using a key that doesn't exist.</exception>
        public UITabPage this[string key]
        {
            get
            {
                CultureInfo ci = CultureInfo.InvariantCulture;
                foreach (UITabPage item in List)
                {
                    if (String.Compare(item.Key, key, true, ci) == 0)
                    {
                        return item;
                    }
                }
                throw new ArgumentOutOfRangeException("There is no tabPage with name: " + key);
            }
        }
        #endregion

        #region inner stuff

        protected override void OnInsertComplete(int index, object value)
        {
            UITabPage page = (UITabPage)value;
            page.Owner = this;
            this.InnerFillIndexes();
            tabControl.OnControlsInserted(page);
            ReortUpdate();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            UITabPage page = (UITabPage)value;
            this.InnerFillIndexes();
            page.Owner = null;
            this.tabControl.OnControlsRemoved(page);
            page.index = -1;
            ReortUpdate();
        }

        internal void InnerFillIndexes()
        {
            for (int index = 0; index < this.List.Count; index++)
            {
                UITabPage page = (UITabPage)this.List[index];
                page.index = index;
            }
        }

        private void ReortUpdate()
        {
            this.tabControl.UpdateItemsReport();
        }

        #endregion
    }
}
