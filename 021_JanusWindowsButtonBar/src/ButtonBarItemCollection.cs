/*
 * Holds the items of one button bar group in list order, keeping each item's idx equal to its list
 * position and its back-reference set to this collection while it is a member. Add, Insert, Remove
 * and Move adjust those indexes and then call OnItemChanged, which passes the change on to the
 * owning group. For layouts, each item is written under the collection item key with a running
 * number appended. On reading, the number counts up from zero until a numbered key is missing.
 */
using System;
using Janus.Windows.Common;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Represents a collection of <see cref="ButtonBarItem"/> objects.
	/// </summary>
	public partial class ButtonBarItemCollection : System.Collections.CollectionBase, IJanusXmlLayoutsSupport
	{
		// Fields
		private ButtonBarGroup group;

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			this.Clear();
			int num = 0;
			// Keys are numbered from zero. For example, three items are read from key+0, key+1 and
			// key+2, and the loop ends when key+3 returns null.
			PropertyValue pValue = info[Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.CollectionItemKey + num];
			while (pValue != null)
			{
				ButtonBarItem item = new ButtonBarItem();
				// The item is listed and given its back-reference and index before its own
				// properties are read, so its deserialization already sees it as a member.
				this.InnerList.Add(item);
				item.buttonBarItemCollection = this;
				item.idx = num;
				num++;
				pValue.DeserializeObject((IJanusXmlLayoutsSupport)item);
				pValue = info[Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.CollectionItemKey + num];
				// A selected item read from the layout becomes the bar's selected item, which
				// requires this collection's group to be attached to a ButtonBar.
				if (item.Selected)
				{
					this.group.ButtonBar.selectedItem = item;
					item.ItemState = ItemState.Selected;
				}
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int num = 0;
			foreach (ButtonBarItem item in this)
			{
				// The numbering matches what Deserialize reads back, so item order survives a save
				// and load.
				info.AddValue(JanusLayoutSerializationConstants.CollectionItemKey + num, item);
				num++;
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return JanusLayoutSerializationConstants.CollectionItemKey; }
		}

		#endregion

		// Constructors

		internal ButtonBarItemCollection(ButtonBarGroup group)
		{
			if (group == null)
			{
				throw new ArgumentNullException();
			}
			this.group = group;
		}

		// Methods
		
		protected override void OnClear()
		{
			// Every item is detached before the list is emptied, so each one can later be added to
			// another collection.
			foreach (ButtonBarItem current in this)
			{
				current.buttonBarItemCollection = null;
			}
		}

		protected override void OnClearComplete()
		{
			this.OnItemChanged();
		}

		public bool Contains(ButtonBarItem item)
		{
			return this.InnerList.Contains(item);
		}

		public void Insert(int index, ButtonBarItem item)
		{
			// An item can belong to only one collection, so an item still attached here or
			// elsewhere is rejected.
			if (item.buttonBarItemCollection != null)
			{
				throw new InvalidOperationException();
			}
            // Items at and after the insertion point shift one slot right. For example, inserting
            // at 1 into [A,B,C] raises B and C to 2 and 3 before the new item takes 1.
            for (int i = index; i < this.Count; i++)
            {
                this[i].idx++;
            }
			item.idx = index;
			item.buttonBarItemCollection = this;
            this.InnerList.Insert(index, item);
			this.OnItemChanged();
		}

		public void RemoveAt(int index)
		{
			if (index < 0 || index >= this.Count)
			{
				throw new ArgumentOutOfRangeException();
			}
			ButtonBarItem item = this[index];
			this.Remove(item);
		}

		public void Remove(ButtonBarItem item)
		{
			if (this.InnerList.Contains(item))
			{
				// The selection is cleared through the SelectedItem property while the item is
				// still in the list.
				if (this.group != null && this.group.ButtonBar != null && (item == this.group.ButtonBar.SelectedItem))
				{
					this.group.ButtonBar.SelectedItem = null;
				}
                // Items after the removed one shift left by one, so the indexes stay contiguous.
                for (int i = item.idx + 1; i < this.Count; i++)
                {
                    this[i].idx--;
                }
				this.InnerList.Remove(item);
				// The bar's highlighted reference is dropped as well, so it does not keep pointing
				// at an item that is no longer listed.
				if ((this.group != null) && (this.group.ButtonBar != null) && (this.group.ButtonBar.highlightedItem == item))
				{
					this.group.ButtonBar.highlightedItem = null;
				}
				item.buttonBarItemCollection = null;
				this.OnItemChanged();
			}
		}

		public void Clear()
		{
			for (int i = 0; i < this.List.Count; i--, i++)
			{
				ButtonBarItem item = (ButtonBarItem)this.List[i];
				this.Remove(item);
			}
		}

		// Properties

		internal ButtonBarGroup Parent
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

		public ButtonBarItem this[int index]
		{
			get
			{
				return (ButtonBarItem)this.InnerList[index];
			}
		}

		public ButtonBarItem this[string key]
		{
			get
			{
				foreach (ButtonBarItem item in this)
				{
					// Keys are compared without regard to case, and a missing key throws instead
					// of returning null.
					if (string.Compare(item.Key, key, true) == 0)
					{
						return item;
					}
				}
				throw new ArgumentOutOfRangeException();
			}
		}
		
		// Methods

		internal void Move(int index, ButtonBarItem item)
		{
			if (!this.InnerList.Contains(item))
			{
				throw new InvalidOperationException();
			}
			// This swaps the item with the one at index. For example, moving the item at 3 to 1
			// leaves it at 1 and sends the former occupant to 3.
			int oldIndex = item.idx;
			ButtonBarItem item2 = this[index];
			this.InnerList.RemoveAt(index);
			this.InnerList.Insert(index, item);
			item.idx = index;
			this.InnerList.RemoveAt(oldIndex);
			this.InnerList.Insert(oldIndex, item2);
			item2.idx = oldIndex;
			this.OnItemChanged();
		}


		public void Add(ButtonBarItem item)
		{
			if (item.buttonBarItemCollection != null)
			{
				throw new InvalidOperationException();
			}
			// The new index is the count before the add, which is the last position.
			item.idx = this.Count;
			this.InnerList.Add(item);
			item.buttonBarItemCollection = this;
			this.OnItemChanged();
		}

		public void AddRange(ButtonBarItem[] items)
		{
			for (int i = 0; i < items.Length; i++)
			{
				this.Add(items[i]);
			}
		}

		public void Add(string text)
		{
			ButtonBarItem item = new ButtonBarItem(text);
			this.Add(item);
		}

		public void Add(string text, int imageIndex)
		{
			ButtonBarItem item = new ButtonBarItem(text, imageIndex);
			this.Add(item);
		}
		
		internal void OnItemChanged()
		{
			if (this.group != null)
			{
				this.group.OnValueItemChanged();
			}
		}
		
		internal void OnGroupValuesChanged()
		{
			if (this.group != null)
			{
				this.group.OnValuesChanged();
			}
		}

        internal void Reset() 
        {
            // Every item is set back to the normal state.
            foreach (ButtonBarItem item in this)
            {
                item.ItemState = ItemState.Normal;
            }
        }
	}
}
