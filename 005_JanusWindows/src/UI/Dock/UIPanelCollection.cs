using System.Collections;

namespace Janus.Windows.UI.Dock
{
	/// <summary>
	/// Represents a collection of panels that belong to a layout owner.
	/// </summary>
	public class UIPanelCollection : IList
	{
		private ArrayList panels;
		private IPanelContainer owner;
		private bool setOwner;

		internal UIPanelCollection(IPanelContainer owner, bool setOwner)
		{
			if (owner == null)
			{
				throw new System.ArgumentNullException();
			}
			this.owner = owner;
			panels = new ArrayList();
			this.setOwner = setOwner;
		}

		/// <summary>
		/// Method for internal use.
		/// </summary>
		internal void ReplacePanel(UIPanelBase docPanel, UIPanelBase dockingPanel)
		{
			int position = IndexOf(docPanel);
			if (position >= 0)
			{
				// The replacement is not checked for a duplicate and the owner is not asked for
				// approval, unlike in Add and Insert.
				panels[position] = dockingPanel;
				if (setOwner)
				{
					// The outgoing panel's owner is cleared before the replacement gets it, and
					// only when this collection assigns owners.
					docPanel.SetParentArea(null);
					dockingPanel.SetParentArea(owner);
				}
                owner.InvalidateLayout();
            }
        }

        /// <summary>
        /// Gets the index of the specified panel, or -1 if the panel is not found inside the collection.
        /// </summary>
        /// <param name="panel">The panel to retrieve the index of.</param>
        public int IndexOf(UIPanelBase panel)
		{
			return panels.IndexOf(panel);
		}

		/// <summary>
		/// Indicates whether the collection contains the specfied panel;
		/// </summary>
		public bool Contains(UIPanelBase panel)
		{
			return IndexOf(panel) >= 0;
		}

		/// <summary>
		/// Gets the number of items in the collection. 
		/// </summary>
		public int Count
		{
			get
			{
				return panels.Count;
			}
		}

		/// <summary>
		/// Adds the specified panel in the collection.
		/// </summary>
		/// <param name="panel">The panel to add.</param>
        public void Add(UIPanelBase panel)
        {
            // Null panels, duplicates and panels the owner rejects are silently ignored. The owner
            // is given the index the panel would take.
            if (panel != null && !Contains(panel) && owner.OnPanelAdd(panel, panels.Count))
            {
                panels.Add(panel);
                if (setOwner) panel.SetParentArea(owner);
                owner.OnPanelAdded(panel);
            }
        }

		/// <summary>
		/// Inserts the specifed panel in a specific position in the collection.
		/// </summary>
		/// <param name="index">The position to insert the panel at.</param>
		/// <param name="panel">The panel to insert.</param>
		public void Insert(int index, UIPanelBase panel)
		{
			if (panel != null)
			{
				// Count itself is a valid index and appends the panel. A null panel returns before
				// the range check, so it never throws.
				if (index < 0 || index > panels.Count)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				if (!Contains(panel))
				{
                    if (owner.OnPanelAdd(panel, index))
                    {
                        panels.Insert(index, panel);
                        if (setOwner)
                            panel.SetParentArea(owner);
                        owner.OnPanelAdded(panel);
                    }
				}
				else
				{
					// Moving a panel later in the list shifts the target left once it is taken
					// out, so the index is lowered by one. For example, with five panels,
					// inserting the panel at 1 into position 4 moves it to index 3, which puts it
					// just before the panel that was at 4.
					if (IndexOf(panel) < index)
					{
						index--;
					}
                    SetPanelIndex(panel, index);
				}
			}
		}

		/// <summary>
		/// Sets the index of the specified panel in the collection.
		/// </summary>
		/// <param name="panel">The panel to set the index of.</param>
		/// <param name="index">The index to set.</param>
		public void SetPanelIndex(UIPanelBase panel, int index)
		{
			int currentIndex = IndexOf(panel);
			if (currentIndex < 0)
			{
				throw new System.ArgumentException(b.a("ᒐᓙᓊᓗᓎᓕᒐᒉᓒᓜᒉᓗᓘᓝᒉᓙᓊᓛᓝᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗ"));
			}
            // Moving to the same index is skipped without asking the owner, so a no-op move raises
            // no notifications.
            if (currentIndex != index && owner.OnPanelMove(panel, index))
            {
                // Removing and then inserting at the same index puts the panel exactly at the
                // requested position. The index must be within 0 to Count minus 1, or the insert
                // throws.
                panels.Remove(panel);
                panels.Insert(index, panel);
                owner.OnPanelMoved(panel);
            }
		}

		/// <summary>
		/// Removes a panel from the collection.
		/// </summary>
		/// <param name="panel">The panel to remove.</param>
        public void Remove(UIPanelBase panel)
        {
            if (Contains(panel) && owner.OnPanelRemove(panel))
            {
                panels.Remove(panel);
                owner.OnPanelRemoved(panel);
                // The owner is cleared only if it is still this collection's owner, so a panel
                // already handed to another layout keeps its new owner.
                if (panel.GetParentArea() == owner)
                    panel.SetParentArea(null);
            }
        }

		/// <summary>
		/// Removes a panel at a specific index from the collection.
		/// </summary>
		/// <param name="index">The index to remove the panel at.</param>
		public void RemoveAt(int index)
		{
			Remove((UIPanelBase)panels[index]);
		}

        /// <summary>
        /// Removes all panels from the collection.
        /// </summary>
        public void Clear()
        {
            // Every panel is asked about first and only the approved ones are removed afterwards,
            // because removing from the ArrayList while enumerating it would throw.
            ArrayList list = new ArrayList();
            foreach (UIPanelBase panel in panels)
                if (owner.OnPanelRemove(panel))
                    list.Add(panel);

            foreach (UIPanelBase panel in list)
            {
                panels.Remove(panel);
                owner.OnPanelRemoved(panel);
                if (panel.GetParentArea() == owner)
                    panel.SetParentArea(null);
            }
        }

		/// <summary>
		/// Gets a panel at the specified index.
		/// </summary>
		public UIPanelBase this[int index]
		{
			get
			{
				return (UIPanelBase)panels[index];
			}
		}

		#region IList Members


		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
            panels.CopyTo(array, index);
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get
			{
				return panels.IsSynchronized;
			}
		}

		object System.Collections.ICollection.SyncRoot
		{
			get
			{
				return panels.SyncRoot;
			}
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return panels.GetEnumerator();
		}

		int System.Collections.IList.Add(object value)
		{
			Add((UIPanelBase)value);
            // This returns -1 when the panel was refused or was null. A panel that was already
            // present returns its existing index.
            return panels.IndexOf(value);
		}

		bool System.Collections.IList.Contains(object value)
		{
            return panels.Contains(value);
		}

		int System.Collections.IList.IndexOf(object value)
		{
            return panels.IndexOf(value);
		}

		void System.Collections.IList.Insert(int index, object value)
		{
			Insert(index, (UIPanelBase)value);
		}

		bool System.Collections.IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool System.Collections.IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}

		void System.Collections.IList.Remove(object value)
		{
			Remove((UIPanelBase)value);
		}

		object System.Collections.IList.this[int index]
		{
			get
			{
                return panels[index];
			}
			set
			{
				// Replacing an item through IList is rejected, so the owner's checks cannot be
				// bypassed.
				throw new System.NotSupportedException();
			}
		}

		#endregion
	}
}
