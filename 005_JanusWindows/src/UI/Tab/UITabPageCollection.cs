using System;
using System.Windows.Forms;
using System.Collections;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Tab
{
	#region UITabPageCollection

	///The collection class that represents the <see cref="UITabPage"/> in a <see cref="UITab"/>.
	public class UITabPageCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport implementation

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		// Pages are written under their own numbered names, so no element name is given.
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		/// <summary>
		/// Reads entries named TabPage0, TabPage1 and so on, stopping at the first missing index; a
		/// gap ends the read even if later entries exist.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			int i = 0;
			PropertyValue tabPageValue = reader[_LayoutTags.TabPage + i];

			while (tabPageValue != null)
			{
				UITabPage tabPageItem = new UITabPage();
				// Pages go into InnerList directly, so OnInsertComplete does not run and no owner
				// or tab-control notification happens for restored pages.
				this.InnerList.Add(tabPageItem);
				// The index is set before the page's own values are read, so the collection position is
				// fixed first.
				tabPageItem.index = i;
				i++;

				tabPageValue.DeserializeObject(tabPageItem);
				tabPageValue = reader[_LayoutTags.TabPage + i];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Numbering restarts at 0 in collection order, matching the sequence that Deserialize
			// expects.
			int i = 0;
			foreach (UITabPage tabPageItem in this)
			{
				info.AddValue(_LayoutTags.TabPage + i, tabPageItem);
				i++;
			}
		}

		#endregion
		
		/// <summary>
		/// Stores the owner of this collection.
		/// </summary>
		internal UITab tabControl = null;

        ///<exclude/>
		internal UITabPageCollection(UITab tabControl)
		{
			this.tabControl = tabControl;
		}

		///<summary>
		///Adds a range of <see cref="UITabPage"/> objects to the collection.
		///</summary>
		public void AddRange(UITabPage[] tabPages)
		{
			if (tabPages != null)
				foreach (UITabPage item in tabPages)
					this.List.Add(item);
		}


		/// <summary>
		/// Removes all pages from the collection
		/// </summary>
		public new void Clear()
		{
			// The decrement and increment cancel out, so the loop always removes index 0 until
			// Count is 0. Each removal goes through Remove and runs the OnRemoveComplete cleanup,
			// which base Clear would skip.
			for (int i = 0; i < Count; i--, i++)
			{
				UITabPage page = (UITabPage)List[i];
				this.Remove(page);
			}
		}

        ///<exclude/>
        internal void Init()
        {
            // Empties the list without the remove hooks, so pages keep their owner and Row values.
            this.InnerList.Clear();
        }

        // The designer's page collection editor empties the list under this name before re-adding the pages.
        internal void c()
        {
            Init();
        }

		/// <summary>
		/// Adds a new <see cref="UITabPage"/> instance to the <see cref="UITabPageCollection"/>.
		/// </summary>
		/// <param name="tabPage">The <see cref="UITabPage"/> to be added.</param>
		public void Add(UITabPage tabPage)
		{
            this.List.Add(tabPage);
		}

		/// <summary>
		/// Removes a <see cref="UITabPage"/> instance from the <see cref="UITabPageCollection"/>.
		/// </summary>
		/// <param name="tabPage">The <see cref="UITabPage"/> to be removed.</param>
		public void Remove(UITabPage tabPage)
		{
			// Removing a page that is not in the collection does nothing and raises no error.
			if (this.List.Contains(tabPage))
				this.List.Remove(tabPage);
		}


		/// <summary>
		/// Determines whether the <see cref="UITabPageCollection"/> contains a specific page.
		/// </summary>
		/// <param name="tabPage">The <see cref="UITabPage"/> to be found.</param>
		/// <returns>True if item is found in the <see cref="UITabPageCollection"/>; otherwise, false.</returns>
		public bool Contains(UITabPage tabPage)
		{
			return this.List.Contains(tabPage);
		}

        ///<exclude/>
        internal UITabPage FindByKey(string key)
		{
			System.Globalization.CultureInfo sc = System.Globalization.CultureInfo.InvariantCulture;
			// Returns the first page whose Key matches, ignoring case, or null.
			foreach (UITabPage item in List)
				if (String.Compare(item.Key, key, true, sc) == 0)
					return item;
			return null;
		}

        ///<exclude/>
        internal UITabPage FindByName(string name)
		{
			System.Globalization.CultureInfo sc = System.Globalization.CultureInfo.InvariantCulture;
			// Returns the first page whose Name matches, ignoring case under the invariant
			// culture, or null.
			foreach (UITabPage item in List)
				if (String.Compare(item.Name, name , true, sc) == 0)
					return item;
			return null;
		}
        /// <summary>
        /// Determines whether the <see cref="UITabPageCollection"/> contains a page identified by the given key.
        /// </summary>
        /// <param name="key">The key to be found.</param>
        /// <returns>True if item is found in the <see cref="UITabPageCollection"/>; otherwise, false.</returns>
        public bool Contains(String key)
        {
            System.Globalization.CultureInfo sc = System.Globalization.CultureInfo.InvariantCulture;
            // Key comparison ignores case, so "Tab1" and "TAB1" count as the same key.
            foreach (UITabPage item in this)
                if (String.Compare(item.Key, key, true, sc) == 0)
                    return true;
            return false;
        }
		/// <summary>
		/// Inserts a <see cref="UITabPage"/> instance into the <see cref="UITabPageCollection"/> at the specified index. 
		/// </summary>
		/// <param name="index">The index in the collection.</param>
		/// <param name="tabPage">The <see cref="UITabPage"/> to be inserted into the corresponding index.</param>
		public void Insert(int index, UITabPage tabPage)
		{
			// An existing page is taken out first, so it moves instead of appearing twice. Later
			// indexes shift down by one after the removal.
			if (this.Contains(tabPage))
			{
				this.Remove(tabPage);
			}
			// An index at or beyond Count appends the page instead of throwing.
			if (index >= List.Count)
			{
				this.Add(tabPage);
			}
			else
			{
				this.List.Insert(index,tabPage);
			} }

		/// <summary>
		/// Gets the <see cref="UITabPage"/> from the <see cref="UITabPageCollection"/> at the specified index. 
		/// </summary>
		public UITabPage this[int index]
		{
			get { return ((UITabPage)(List[index])); }
		}

        /// <summary>
        /// Gets the <see cref="UITabPage"/> from the <see cref="UITabPageCollection"/> with a <see cref="UITabPage.Key"/> equal to the specified value
        /// </summary>
        /// <value>A <see cref="UITabPage"/> reference.</value>
        /// <exception cref="System.ArgumentOutOfRangeException">If a <see cref="UITabPage"/> with a Key equal to the parameter <c>key</c> does not exist in the collection.</exception>
        public UITabPage this[string key]
        {
            get
            {
                System.Globalization.CultureInfo sc = System.Globalization.CultureInfo.InvariantCulture;
                foreach (UITabPage item in this)
                    if (String.Compare(item.Key, key, true, sc) == 0)
                        return item;
                // An unknown key throws rather than returning null, unlike FindByName.
                throw new System.ArgumentOutOfRangeException("cantfind " + key + " in collection");
            }
        }

		/// <exclude/>
		protected override void OnInsertComplete(int index, object value)
		{
			UITabPage tabPage = (UITabPage)value;
            // The owner link is set before the indexes are renumbered and before the tab control
            // is told about the page.
            tabPage.PageCollectionInternal = this;
            // Update Index property for tab pages in the collection
            this.UpdatePageIndexes();
            this.tabControl.AddPage(tabPage);
            this.NotifyOwner();
		}

		/// <exclude/>
		protected override void OnRemoveComplete(int index, object value)
		{
			UITabPage tabPage = (UITabPage)value;
            // Update Index property for tab pages in the collection
            this.UpdatePageIndexes();
                // The owner link is cleared after renumbering. The removed page then gets index -1
                // so it carries no stale position.
                tabPage.PageCollectionInternal = null;
			this.tabControl.RemovePage(tabPage);
			tabPage.index = -1;


			this.NotifyOwner();
		}
	
        ///<exclude/>
        internal void UpdatePageIndexes()
		{
			for (int i = 0; i < this.List.Count; i++)
			{
				UITabPage tabPage = (UITabPage)this.List[i];
				tabPage.index = i;
			}
		}

		private void NotifyOwner()
		{
			this.tabControl.UpdateAllPages();
		}

	}

	#endregion
}
