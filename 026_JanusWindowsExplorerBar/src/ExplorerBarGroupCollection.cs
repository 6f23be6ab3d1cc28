/*
 * Holds the groups of one bar and keeps each group's parent and _index fields matching its owner
 * and position. Each public add, insert, remove, move and clear ends by asking the bar to lay
 * itself out again, which is all Sort does. Container groups are registered with the bar when
 * added. Removing or clearing detaches groups and turns off their Container flag, except during
 * ClearKeepingContainers, which lowers sortingInnerLoop around the clear. The collection also
 * writes and reads itself in layouts as numbered Group elements.
 */
namespace Janus.Windows.ExplorerBar
{
	using System.Collections;
	using System;
	using System.ComponentModel;
	using Janus.Windows.Common.Layouts;
	using System.Globalization;

	[Serializable()]
	public class ExplorerBarGroupCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private ExplorerBar exb;
		/// <summary>
		/// Normally true; while false, removal and clearing leave each group's Container flag as it
		/// was.
		/// </summary>
		private bool sortingInnerLoop = true;


		/// <summary>
		/// The bar is required; assigning it also triggers the first layout.
		/// </summary>
		internal ExplorerBarGroupCollection(ExplorerBar ExplorerBar)
		{
			if (ExplorerBar == null)
			{
				throw new ArgumentNullException();
			}
			this.ExplorerBar = ExplorerBar;
		}

		#region Public methods
		public bool Contains(ExplorerBarGroup group)
		{
			return this.InnerList.Contains(group);
		}

		internal void ResetWidgetIndex()
		{
            // Rebuilds every group's index from its position and points it back at this
            // collection, as needed after list changes that skip the index bookkeeping, such as
            // InnerAdd.
            for (int i = 0; i < Count; i++)
            {
                this[i]._index = i;
                this[i].parent = this; 
            }
		}
        internal ExplorerBar ExplorerBar
		{
			get
			{
				return this.exb;
			}
			set
			{
				this.exb = value;
				if (this.exb != null)
				{
					this.Sort();
				}
			}
		}
		internal void AddContainerGroup(ExplorerBarGroup group)
		{
			if (exb != null)
			{
                exb.UpdateContainerControl(group);
			}
		}

		public void Insert(int index, ExplorerBarGroup group)
		{
            // A group owned by any collection, this one included, is refused; it must be removed
            // first.
            if (group.parent != null)
			{
				throw new InvalidOperationException();
			}
			// Later groups shift up by one before the insert: inserting at 1 into A(0), B(1), C(2)
			// makes B 2 and C 3, and the new group takes 1.
			for (int i = index; i < this.Count; i++)
			{
                this[i]._index++;
			}
            group._index = index;
			this.InnerList.Insert(index, group);
            group.parent = this;
            if (group.Container)
			{
				this.AddContainerGroup(group);
			}
            Sort();
		}

        internal void InnerRemove(ExplorerBarGroup group)
		{
			// Hands the group to the bar's ToggleGroup when a bar is attached; without one it does
			// nothing.
			if (this.ExplorerBar != null)
			{
                this.ExplorerBar.ToggleGroup(group);
			}
		}

		internal void Sort()
		{
			if (this.ExplorerBar != null)
			{
                this.ExplorerBar.Relayout();
			}
		}

		internal void InvalidateExplorerBar()
		{
			if (this.ExplorerBar != null)
			{
                this.ExplorerBar.Invalidate(true);
			}
		}

		public void AddRange(ExplorerBarGroup[] groups)
		{			
			// Each Add already relayouts, so the last Sort repeats it once more. A null array or
			// element throws, and groups added before the failure stay added.
			for (int i = 0; i < groups.Length; i++)
			{
				ExplorerBarGroup b = (ExplorerBarGroup)groups[i];
				this.Add(b);
			}

            Sort();
		}

		public void Add(ExplorerBarGroup group)
		{
            if (group.parent != null)
			{
				throw new InvalidOperationException();
			}
            // The index is the count before adding, which is the position the group takes.
            group._index = this.Count;
            group.parent = this;
			this.InnerList.Add(group);
            if (group.Container)
			{
				this.AddContainerGroup(group);
			}
            Sort();
        }

		/// <summary>
		/// LoadLayout builds the new collection with this: a group read from the layout joins it with its
		/// order kept; a group it takes over from the old collection is re-pointed afterwards.
		/// </summary>
		internal void AddGroup(ExplorerBarGroup group)
		{
			// Unlike Add, a group that already has a parent is kept without throwing, and no
			// relayout or container registration happens.
			if (group.parent == null)
			{
				group.parent = this;
			}
			group._index = this.Count;
			this.InnerList.Add(group);
		}

		internal void InnerAdd(ExplorerBarGroup group)
		{
			// Only the list changes; index and parent are left for the caller to set, for example
			// through ResetWidgetIndex.
			this.InnerList.Add(group);
		}

		public void Add(string text)
		{
			ExplorerBarGroup item = new ExplorerBarGroup(text);
			this.Add(item);
		}

		public void Remove(ExplorerBarGroup group)
		{
			if (this.InnerList.Contains(group))
			{
				// Indices after the removed group drop by one, which relies on its _index matching
				// its position. A group not in the list is ignored.
				for (int i = group._index + 1; i < this.Count; i++)
				{
                    this[i]._index--;
				}
				this.InnerList.Remove(group);
				if (sortingInnerLoop)
				{
					group.Container = false;
				}
                group.parent = null;
				this.Sort();
			}
		}

		public void RemoveAt(int index)
		{
			// An index out of range throws from the indexer.
			ExplorerBarGroup group = this[index];
			this.Remove(group);
		}
		#endregion

		#region Public properties
		new public ExplorerBarGroup this[int index]
		{
			get
			{
				return (ExplorerBarGroup)this.InnerList[index];
			}	
		}    
        public ExplorerBarGroup this[string key]
		{
			get
			{
                // The first key matching case-insensitively under the current culture wins; with
                // no match this throws, unlike FindByKey.
                foreach (ExplorerBarGroup result in this)
                {
                    if (string.Compare(result.Key, key, true) == 0)
                    {
                        return result;
                    }
                }
				throw new ArgumentOutOfRangeException();
			}
		}

		internal ExplorerBarGroup FindByKey(string key)
		{
			// Same case-insensitive match but under the invariant culture, returning null when no
			// key matches.
			CultureInfo c = CultureInfo.InvariantCulture;
			foreach (ExplorerBarGroup group in this.List)
			{
				if (string.Compare(group.Key, key ,true, c)==0)
				{
					return group;
				}
			}
		
			return null;
		}

		/// <summary>
		/// Swaps group with the one at index. Tracing [A, B, C, D] with MoveAt(0, C): A is saved, C
		/// replaces it giving [C, B, C, D], the old C at 2 is removed giving [C, B, D], and A goes
		/// in at 2, giving [C, B, A, D]. When index equals the group's own index the list is
		/// unchanged.
		/// </summary>
		public void MoveAt(int index, ExplorerBarGroup group)
		{
			//Check if the group belongs to the collection.
			if (!this.InnerList.Contains(group))
			{ 
				throw new InvalidOperationException();
			}

			//Now that we know the group belongs to the collection, extract its index.
            int targetIndex = group._index;

			//Extract the group to be moved.
			ExplorerBarGroup tempGroup = (ExplorerBarGroup)this.InnerList[index];

			//Remote the elements in the placed index and place the new group in the index.
			this.InnerList.RemoveAt(index);
			this.InnerList.Insert(index, group);
            group._index = index;

			//Now remove the group object from its original position.
			this.InnerList.RemoveAt(targetIndex);

			//We can safely insert the group that will be moved to the position of the new object.
			this.InnerList.Insert(targetIndex, tempGroup);

			//Update its index
            tempGroup._index = targetIndex;
			//Sort the collection again.
			this.Sort();
		}
		#endregion

		protected override void OnClear()
		{
			// Runs before CollectionBase clears the list, so every group is detached and can be
			// added again elsewhere.
			foreach(ExplorerBarGroup group in this)
			{
				if (sortingInnerLoop)
				{
					group.Container = false;   
				}
                group.parent = null;
			}
		}


        internal void ClearKeepingContainers()
        {
            // List.Clear goes through OnClear and OnClearComplete, so the flag stays down for the
            // whole call and is raised again afterwards.
            this.sortingInnerLoop = false;
            this.List.Clear();
            this.sortingInnerLoop = true;
        }

	


		protected override void OnClearComplete()
		{
			this.Sort();
		}
        #region IJanusLayoutSupport Members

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
            get { return "Group"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            // Clearing first detaches the current groups and turns off their Container flag.
            Clear();
            int i = 0;
            // Elements are read as Group0, Group1 and so on; reading stops at the first missing
            // number, so any after a gap are skipped.
            PropertyValue pv = info[(this as IJanusXmlLayoutsSupport).CollectionElementName + i];
            while (pv != null)
            {
                ExplorerBarGroup g = new ExplorerBarGroup();
                // The group is added and attached before its properties are read, so it already
                // has its parent while deserializing. No relayout or container registration
                // follows here.
                this.InnerList.Add(g);
                g.parent = this;
                g._index = i;
                i++;
                pv.DeserializeObject(g);
                pv = info[(this as IJanusXmlLayoutsSupport).CollectionElementName + i];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (ExplorerBarGroup g in this)
            {
                // Names follow position, matching what Deserialize expects.
                info.AddValue((this as IJanusXmlLayoutsSupport).CollectionElementName + i, g);
                i++;
            }
        }

        #endregion

    
		#region Names the groups and the bar call
		/// <summary>
		/// These three forward to the methods above under the names other classes call.
		/// </summary>
		internal void Invalidate()
		{
			this.InvalidateExplorerBar();
		}

		internal void Reindex()
		{
			this.ResetWidgetIndex();
		}

		internal void ClearWithoutDispose()
		{
			this.ClearKeepingContainers();
		}

		/// <summary>
		/// Expands or collapses the group through the bar, which raises the expanding/collapsing events first.
		/// </summary>
		internal void SetGroupState(ExplorerBarGroup group)
		{
			if (this.exb != null)
			{
				this.exb.ToggleGroup(group);
			}
			else
			{
				// Without a bar the state flips directly through UpdateExpanded.
				group.UpdateExpanded(!group.Expanded);
			}
		}

		/// <summary>
		/// A change that alters the groups' sizes: the bar lays them out again.
		/// </summary>
		internal void OnRenderingChanged()
		{
			// Without a bar nothing is laid out.
			if (this.exb != null)
			{
				this.exb.Relayout();
			}
		}
		#endregion
	}
}
