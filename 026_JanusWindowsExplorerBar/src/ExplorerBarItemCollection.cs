/*
 * Ordered list of ExplorerBarItems belonging to one ExplorerBarGroup. Each item carries a
 * back-reference to the collection and its position in index, and add, insert, remove and swap
 * keep both in step with the inner list before asking the group to rebuild its rendering. Items
 * reach their group through Invalidate and InvalidateSz. The list saves and restores itself as
 * numbered ExplorerBarItem entries in a Janus layout.
 */
namespace Janus.Windows.ExplorerBar
{
	using Janus.Windows.Common.Layouts;
	using System.Collections;

	public class ExplorerBarItemCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private ExplorerBarGroup group;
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
            get { return "ExplorerBarItem"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            Clear();
            int i = 0;
            // Entries are read as ExplorerBarItem0, ExplorerBarItem1 and on until the first
            // missing number, so a gap ends the load; each item is linked and indexed before its
            // properties are filled in.
            PropertyValue propertyValue = info["ExplorerBarItem" + i];
            while (propertyValue != null)
            {
                ExplorerBarItem item = new ExplorerBarItem();
                this.InnerList.Add(item);
                item.explorerbarItemCollection = this;
                item.index = i;
                i++;
                propertyValue.DeserializeObject(item);
                propertyValue = info["ExplorerBarItem" + i];
            }                
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (ExplorerBarItem item in this)
            {
                info.AddValue("ExplorerBarItem" + i, item);
                i++;                
            }
       
        }

		internal ExplorerBarItemCollection(ExplorerBarGroup group)
		{
			if (group == null)
				throw new System.ArgumentNullException();
			this.group = group;
		}

		/// <summary>
		/// Reached only through the base CollectionBase.Clear, such as via IList, because the
		/// public Clear below hides it.
		/// </summary>
		protected override void OnClear()
		{
			foreach (ExplorerBarItem item in this)
				item.explorerbarItemCollection = null;
		}
		
		protected override void OnClearComplete()
		{
			this.TriggerSortItemsEvent();
		}

		public bool Contains(ExplorerBarItem item)
		{
			return this.InnerList.Contains(item);
		}

		public void Insert(int index, ExplorerBarItem item)
		{
			// An item belongs to one collection at a time and has to be removed from its current
			// one first.
			if (item.explorerbarItemCollection != null)
				throw new System.InvalidOperationException();
			for (int i = index ; i < this.Count ; i++)
			{
				this[i].index++;
			}
			item.index = index;
			item.explorerbarItemCollection = this;
			this.InnerList.Insert(index, item);
			this.TriggerSortItemsEvent();
		}

		public void Remove(ExplorerBarItem item)
		{
			if (this.InnerList.Contains(item))
			{
				// Later items shift down by one: removing index 1 from five items turns old
				// indexes 2, 3, 4 into 1, 2, 3.
				for (int i = item.index + 1 ; i < this.Count ; i++)
				{
					this[i].index--;
				}
				this.InnerList.Remove(item);
                if (item.ContainerControl != null && item.ExplorerBar != null)
                {
                    item.ExplorerBar.UpdateContainerControl(item);
                }
				item.explorerbarItemCollection = null;
				this.TriggerSortItemsEvent();
			}
		}

		public void RemoveAt(int index)
		{
			ExplorerBarItem item = this[index] as ExplorerBarItem;
			this.Remove(item);
		}

		internal ExplorerBarGroup Group
		{
			get
			{ 
				return this.group;
			}
			set
			{
				this.group = value; 
			}
		}

		public ExplorerBarItem this[int index]
		{
			get 
			{ 
				try
				{
					return (ExplorerBarItem) this.InnerList[index];
				}
				catch
				{
					throw new System.ArgumentOutOfRangeException();
				}
			}
		}

		public ExplorerBarItem this[string key]
		{
			get 
			{
				foreach (ExplorerBarItem item in this)
				{
					// Keys match case-insensitively, the first match wins, and no match throws
					// instead of returning null.
					if (string.Compare(item.Key, key, true) == 0)
						return item;
				}
				throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Traced with item at 3 and itemIndex 1: position 1 is replaced by item while item still
		/// sits at 3, then position 3 is replaced by the old item from 1, and both index fields are
		/// updated.
		/// </summary>
		internal void SwapItem(int itemIndex, ExplorerBarItem item)
		{
			if (!this.InnerList.Contains(item))
				throw new System.InvalidOperationException();
			int index = item.index;
			ExplorerBarItem item1 = this[itemIndex];
			
			this.InnerList.RemoveAt(itemIndex);
			this.InnerList.Insert(itemIndex, item);
			item.index = itemIndex;
			
			this.InnerList.RemoveAt(index);
			this.InnerList.Insert(index, item1);
			item1.index = index;
			
			this.TriggerSortItemsEvent();
		}
		
		public new void Clear()
		{
			// i-- then i++ leaves i at 0, so each pass removes the current first item through
			// Remove, which fixes indexes and unlinks it, until the list is empty.
			for (int i = 0; i < this.List.Count; i--, i++)
			{
				ExplorerBarItem item1 = (ExplorerBarItem)this.List[i];
				this.Remove(item1);
			}
		}
		
		public void Add(ExplorerBarItem item)
		{
			if (item.explorerbarItemCollection != null)
				throw new System.InvalidOperationException();
			item.index = this.Count;
			this.InnerList.Add(item);
			item.explorerbarItemCollection = this;
			this.TriggerSortItemsEvent();
		}
		
		public void AddRange(ExplorerBarItem[] items)
		{
			for (int i = 0; i < items.Length; i++)                
				this.Add(items[i]);
		}

		public void Add(string text)
		{
			ExplorerBarItem item = new ExplorerBarItem(text);
			this.Add(item);
		}

		public void Add(string text, int imageIndex)
		{
			ExplorerBarItem item = new ExplorerBarItem(text, imageIndex);
			this.Add(item);
		}

		public void Add(string text, ItemType itemType)
		{
			ExplorerBarItem item = new ExplorerBarItem(text, itemType);
			this.Add(item);
		}

		/// <summary>
		/// Only rebuilds the group's rendering; without a group it does nothing.
		/// </summary>
		internal void TriggerSortItemsEvent()
		{
			if (this.group != null)
				this.group.InvalidateRendering();
		}

		internal void NotifyGroup()
		{
			if (this.group != null)				
				this.group.Invalidate();
		}

		internal void ResetItemStates()
		{
			foreach (ExplorerBarItem item in this)
				item.State = ItemState.Normal;
		}

	
		#region Names the items call
		/// <summary>
		/// Repaints the group of the items.
		/// </summary>
		internal void Invalidate()
		{
			if (this.group != null)
			{
				this.group.Invalidate();
			}
		}

		/// <summary>
		/// A change of an item's size: the bar lays the groups out again.
		/// </summary>
		internal void InvalidateSz()
		{
			if (this.group != null && this.group.ExplorerBar != null)
			{
				this.group.ExplorerBar.Relayout();
			}
		}
		#endregion
	}
}
