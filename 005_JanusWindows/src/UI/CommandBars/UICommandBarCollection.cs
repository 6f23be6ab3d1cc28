using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// A Collection that stores <see cref="UICommandBar"/> objects.
    /// </summary>
    public class UICommandBarCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// If true, a check will be done to verify if the UICommandBar belongs to the same UICommandManager before being added to the collection
        /// </summary>
        private bool _validateBars = true;

        /// <summary>
        /// The object that owns this collection.
        /// </summary>
        internal NotifySerializable owner = null;

        /// <summary>
        /// Backup collection of the bars merged from other command managers.
        /// </summary>
        internal UICommandBarCollection CommandBarsCache = null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the UICommandBarCollection class.
        /// </summary>
        internal UICommandBarCollection(NotifySerializable owner, bool validateBars)
            : base()
        {
            this._validateBars = validateBars;
            this.owner = owner;
        }

        /// <summary>
        /// Initializes a new instance of the UICommandBarCollection class.
        /// </summary>
        internal UICommandBarCollection(NotifySerializable owner) : this(owner, true) { }

        #endregion

        #region Protected members

        /// <summary>
        /// Gets the command manager owner.
        /// </summary>
        /// <value>The command manager owner.</value>
        internal UICommandManager CommandManagerOwner
        {
            get { return this.owner.GetCommandManagerOwner(); }
        }

        #endregion

        #region Public members.


        /// <summary>
        /// Checks if a CommandBar exists in the collection.
        /// </summary>
        /// <param name="commandBar">UICommandBar to search for.</param>
        /// <returns>True if the commandBar object exists in the collection, false otherwise.</returns>
        public bool Contains(UICommandBar commandBar)
        {
            return this.List.Contains(commandBar);
        }

        /// <summary>
        /// Checks if a CommandBar with a specified key exists in the collection.
        /// </summary>
        /// <param name="key">Key of CommandBar to search for.</param>
        /// <returns>True if the commandBar is found in the collection, false otherwise</returns>
        public bool Contains(string key)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandBar in this)
            {
                if (string.Compare(commandBar.Key, key, true, c) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the index of a CommandBar in the collection.
        /// </summary>
        /// <param name="commandBar">CommandBar to search for.</param>
        /// <returns>The index of the needed commandBar.</returns>
        public int IndexOf(UICommandBar commandBar)
        {
            return this.List.IndexOf(commandBar);
        }

        /// <summary>
        /// Index so that the user can access the internal collection directly by index.
        /// </summary>
        public UICommandBar this[int index]
        {
            get
            {
                return (UICommandBar)this.List[index];
            }
        }

        /// <summary>
        /// Adds a range of UICommandBar objects to the collection.
        /// </summary>
        /// <param name="commandBars">An array of commandBars.</param>
        public void AddRange(UICommandBar[] commandBars)
        {
            foreach (UICommandBar commandbar in commandBars)
                this.Add(commandbar);
        }

        /// <summary>
        /// Adds a new CommandBar to the collection.
        /// </summary>
        /// <param name="commandBar">An UICommandBar.</param>
        public void Add(UICommandBar commandBar)
        {
            // A duplicate add is ignored while loading, without a manager, or while rebar bands
            // are shadowed. Otherwise it is an error.
            if (this.List.Contains(commandBar))
            {
                if (this.owner.GetCommandManagerOwner() == null || this.owner.IsInitializing || this.owner.GetCommandManagerOwner().ShadowRebarBands)
                    return;
                throw new InvalidOperationException("Cannot add the same UICommandBar into the collection. This operation is not allowed.");
            }

            // Only a manager owner can veto the add. A false return from OnCommandBarAdding drops
            // the bar silently.
            if (this.owner is UICommandManager)
            {
                if (!this.CommandManagerOwner.OnCommandBarAdding(commandBar))
                    return;
            }

            this.List.Add(commandBar);
        }

        /// <summary>
        /// Writes to InnerList directly, which skips the OnInsert validation, the manager veto,
        /// index renumbering and the OnBarAdded notification. Deserialization depends on this.
        /// </summary>
        internal void AddInternal(UICommandBar commandBar)
        {
            this.InnerList.Add(commandBar);
        }

        /// <summary>
        /// Removes a CommandBar from the collection.
        /// </summary>
        /// <param name="commandBar">An UICommandBar.</param>
        public void Remove(UICommandBar commandBar)
        {
            if (this.owner is UICommandManager)
            {
                if (!this.CommandManagerOwner.OnCommandBarRemoving(commandBar))
                    return;
            }

            this.List.Remove(commandBar);
        }

        /// <summary>
        /// Removes the CommandBar from a specified index.
        /// </summary>
        /// <param name="index">The index at which the CommandBar is removed.</param>
        public void RemoveAt(int index)
        {
            this.Remove(this[index]);
        }

        /// <summary>
        /// Index so that the user can access the internal collection directly by key.
        /// </summary>
        public UICommandBar this[string key]
        {
            get
            {
                CultureInfo c = CultureInfo.InvariantCulture;
                foreach (UICommandBar commandbar in this.List)
                {
                    if (string.Compare(commandbar.Key, key, true, c) == 0)
                    {
                        return commandbar;
                    }
                }
                throw new System.ArgumentOutOfRangeException(string.Concat("The CommandBar with the key ", key, " cannot be found in the collection."));
            }
        }

        /// <summary>
        /// Internal method that is used to find an existing UICommandBar item in the collection given the command bar key,or null if not found.
        /// </summary>
        internal UICommandBar FindItemByKey(string key)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandbar in this.List)
            {
                if (string.Compare(commandbar.Key, key, true, c) == 0)
                {
                    return commandbar;
                }
            }
            return null;
        }

        internal UICommandBar FindItemByKey(string key, Guid manager)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandbar in this.List)
            {
                if (string.Compare(commandbar.Key, key, true, c) == 0 && manager == commandbar.OwnerGuid)
                {
                    return commandbar;
                }
            }
            return null;
        }

        /// <summary>
        /// Internal method that is used to find an existing UICommandBar item in the collection given a specific command,or null if not found.
        /// </summary>
        /// <param name="search">The UICommand instance to search for.</param>
        internal UICommandBar FindItembyCommand(UICommand search)
        {
            foreach (UICommandBar commandBar in this.List)
            {
                if (commandBar.CommandInFlyout != null && commandBar.CommandInFlyout.BaseCommand == search)
                    return commandBar;
            }
            return null;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Renumbers every bar before notifying the owner, so handlers already see the new
        /// CollectionIndex values that the comparers use for tie-breaking.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            UICommandBar bar = (UICommandBar)value;
            this.UpdateCollectionIndexes();

            this.owner.OnBarAdded(bar);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            UICommandBar bar = (UICommandBar)value;

            // Only a manager owner clears the index. Bars in caches keep their old index.
            if (this.owner is UICommandManager)//a visual client application
                bar._collectionIndex = -1;

            if (this.owner != null)
            {
                this.owner.OnBarRemoved(bar);
            }

            this.UpdateCollectionIndexes();

        }

        /// <summary>
        /// Validation runs before the base insert, so a bar owned by a different manager throws and
        /// is never added.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            this.ValidateCommandBarsInserter((UICommandBar)value);
            base.OnInsert(index, value);
        }

        /// <summary>
        /// Removes all the command bars from the collection.
        /// </summary>
        public void Clear()
        {
            // Each pass removes the bar at i. If the manager cancels a removal, the bar is kept
            // and the loop moves on to the next one.
            for (int i = 0; i < List.Count; )
            {
                UICommandBar item = (UICommandBar)this.List[i];
                this.Remove(item);
                if (this.List.Contains(item))
                    i++;
            }
        }

        /// <summary>
        /// Used internally to clear the original backup collection if the KeepMergeSettings property is set to false.
        /// </summary>
        internal void ReleaseOriginalValues()
        {
            this.InnerList.Clear();
        }

        /// <summary>
        /// Verify that the command band can inserted in the collection.
        /// </summary>
        internal void ValidateCommandBarsInserter(UICommandBar commandBar)
        {
            // Caches are built with validation off, because they hold bars that still belong to
            // other managers.
            if (this._validateBars)
            {
                if (commandBar.CommandManager != null)
                {
                    // Throw an exception if another UICommandManager already owns the bands and we try to add to a different manager
                    if (commandBar.CommandManager != null && this.CommandManagerOwner != null && commandBar.CommandManager != this.CommandManagerOwner)
                        throw new InvalidOperationException("A CommandBar cannot belong to more than one CommandManager");
                }
            }
        }

        /// <summary>
        /// Used internally to apply saved dynamic order to the bands in the collection.
        /// </summary>
        internal void ApplyMergeOrderSettingToItems(UICommandManager manager, Boolean closingDialogForm)
        {
            // Snapshots each bar's current row and location as its merge order and position. This
            // lets a later merge restore where the user left the bar.
            for (int i = 0; i < List.Count; i++)
            {
                UICommandBar bar = (UICommandBar)List[i];
                bar.MergeRowOrder = bar.RowIndex;
                bar.Position = bar.Location;

                if (bar.IsMerged)
                {
                    bar.RemoveFlyoutCommandBar();

                    int counter = 0;

                    if (this.CommandBarsCache != null)
                    {
                        foreach (UICommandBar buffer in this.CommandBarsCache)
                        {
                            // This key match is case-sensitive, unlike FindItemByKey. The cache
                            // slot is replaced with the live bar so its current settings are kept.
                            if (string.Compare(buffer.Key, bar.Key) == 0 && buffer.OwnerGuid == manager.Id)
                            {
                                this.CommandBarsCache.List[counter] = bar;
                                break;
                            }
                            counter++;
                        }
                    }

                    bool containsTest = manager.CommandBars.Contains(bar);

                    if (containsTest)//no need to continue if it's not in the collection.
                    {
                        this.Remove(bar);
                        if (closingDialogForm)
                        {
                            bar.BarManager = manager;
                            if (!manager._customizingFormOpen)
                            {
                                bar._undoCustomizeFormInvalidate = true;
                                // Assigning DockStyle to itself is done only for its setter's side
                                // effects, with the invalidate flag set just before.
                                bar.DockStyle = bar.DockStyle;
                                manager.InvalidateLayout();
                            }
                        }
                        // Steps back because Remove shifted the following bars down one index.
                        // Without this the next bar would be skipped.
                        if (!this.List.Contains(bar))
                            i--;//required because the item was removed.
                    }
                }
                else
                {
                    try
                    {
                        bar.SetupSubCommand();
                        if (closingDialogForm)
                        {
                            UICommandBar original = manager.CommandBars.FindItemByKey(bar.Key);

                            if (original != null)
                                original.Visible = true;
                        }
                    }
                    catch(Exception ex)
                    {
                          throw ex;
                    }
                }
            }

            //Need to remove the original deserialized values from the backup collection.
            if (this.CommandManagerOwner != null && !this.CommandManagerOwner.KeepMergeSettings && this.CommandBarsCache != null)
            {
                this.CommandBarsCache.ReleaseOriginalValues();
                this.CommandBarsCache = null;
            }

            // Bars with an empty Position were never placed, so their visibility is not reapplied
            // here.
            ArrayList bars = this.GetSortedCommandBars(true, true, true);
            foreach (UICommandBar bar in bars)
                if (!bar.Position.IsEmpty)
                    bar.ApplyVisibleSetting(true);
        }

		/// <summary>
		/// Merges bars from a child manager into this collection. First it merges commands into
		/// bars already present, then it adds new child bars, restoring cached row and position,
		/// and finally it reorders rows and restores locations.
		/// </summary>
		internal void ProcessItems(UICommandManager manager)
		{
			foreach (UICommandBar bar in this)
			{
				if (bar.IsSubCommand)
				{
					UICommandBar clone = manager.CommandBars.FindItemByKey(bar.Key);

					if (clone != null)
					{
						// A child bar with the same key is hidden, because its commands are merged
						// into this collection's bar.
						clone.Visible = false;

						bar.Commands.Merge(clone.Commands, manager);
					}
					else
					{
						bar.Commands.Merge(null, manager);
						if (bar.MergeRowOrder == -1)
							bar.MergeRowOrder = bar.RowIndex;
					}
				}
			}

			foreach (UICommandBar bar in manager.CommandBars)
			{
                bar.OwnerGuid = manager.Id;
                if (bar.IsSubCommand)
				{
					UICommandBar original = this.FindItemByKey(bar.Key);

					if (original == null)
					{
						if (this.CommandBarsCache != null)
						{
							original = CommandBarsCache.FindItemByKey(bar.Key, manager.Id);
						}
						else
						{
							// The cache is created empty on first need, so the lookup above is
							// skipped the first time and the bar is treated as new.
							this.CommandBarsCache = new UICommandBarCollection(this.owner, false);//backup isn't backup if it's validated.
						}

						if (original == null)
						{
							this.CommandBarsCache.Add(bar);//original
							// A new bar with no saved row goes after the existing bars. For
							// example, with 3 bars present it gets MergeRowOrder 3.
							if (bar.MergeRowOrder < 0)
								bar.MergeRowOrder = this.Count;
						}
						else//cached
						{
							bar.MergeRowOrder = original.MergeRowOrder;
							bar.Position = original.Position;
						}

						// Detaches the bar from its manager before Add. Otherwise validation would
						// reject a bar owned by another manager.
						bar.BarManager = null;
                        bar.SetMerged(true);
						this.Add(bar);

						if (original != null)//Not a new bar.
							bar.MakeCopy(original, manager);
						else//New bar.
						{
							bar._undoCustomizeFormInvalidate = true;						
							bar.DockStyle = bar.DockStyle;
						}
					}
				}
			}

			ArrayList bars = this.GetSortedCommandBars(true, true, true);

			// Walks bars in merged order, so lower rows are reordered before the higher rows that
			// depend on them.
			foreach (UICommandBar bar in bars)//Apply the ordering
			{
				if (bar.MergeRowOrder >= 0)
				{
					if (bar.RowIndex != bar.MergeRowOrder)
						bar.Reorder(bar.MergeRowOrder);
					else
						bar.ApplyVisibleSetting(true);
				}
				else
					bar.ApplyVisibleSetting(true);
			}

			foreach (UICommandBar bar in bars)//Set the Location
			{
				if (!bar.Position.IsEmpty && bar.ContainerRow != null)
				{
					if (bar.Location != bar.Position)
					{
						// On vertical rows only the X origin is set, and on horizontal rows only
						// the Y origin. The Location assignment below then applies the full saved
						// point.
						if (bar.ContainerRow.IsVertical)
							bar.SetOriginX(bar.Position.X);
						else
							bar.SetOriginY(bar.Position.Y);
					}
					bar.Location = bar.Position;
				}
			}
		}

        /// <summary>
        /// Keeps each bar's CollectionIndex equal to its list position. This holds only for
        /// manager-owned collections.
        /// </summary>
        internal void UpdateCollectionIndexes()
        {
            if (this.owner is UICommandManager)//a visual client application
                for (int i = 0; i < this.Count; i++)
                    this[i]._collectionIndex = i;
        }

        /// <summary>
        /// Gets a collection of UICommandBar objects sorted by their position in the manager.
        /// </summary>
        internal ArrayList GetSortedCommandBars(bool useLocation, bool compareByRow)
        {
            return GetSortedCommandBars(useLocation, compareByRow, false);
        }

        /// <summary>
        /// Gets a collection of UICommandBar objects sorted by their position in the manager.
        /// </summary>
        internal ArrayList GetSortedCommandBars(bool useLocation, bool compareByRow, bool compareMergedValues)
        {
            CommandBarComparer comparer = new CommandBarComparer(compareByRow, compareMergedValues);
            comparer.UseLocation = useLocation;
            ArrayList list = new ArrayList();
            foreach (UICommandBar bar in this.List)
                list.Add(bar);

            list.Sort(comparer);
            return list;
        }

        /// <summary>
        /// Gets a collection of UICommandBar objects sorted by their position in the manager.
        /// </summary>
        internal ArrayList GetSortedCommandBars(bool isHorizontalSort)
        {
            StatusBarComparer comparer = new StatusBarComparer(isHorizontalSort);
            ArrayList list = new ArrayList();
            foreach (UICommandBar bar in this.List)
                list.Add(bar);

            list.Sort(comparer);
            return list;
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Reads the keys CommandBar0, CommandBar1 and so on until one is missing, so a gap in the
        /// numbering ends the load. Bars are added before they are filled in.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int i = 0;
            PropertyValue cb = reader[CommandManagerXmlConstants.CommandBar + i.ToString()];
            while (cb != null)
            {
                UICommandBar ub = new UICommandBar();
                this.AddInternal(ub);
                i++;
                cb.DeserializeObject(ub);
                cb = reader[CommandManagerXmlConstants.CommandBar + i.ToString()];
            }
        }

        /// <summary>
        /// Writes each bar under its own key, unlike the numbered keys Deserialize reads. The cache
        /// is saved too, so merge positions survive a reload.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            foreach (UICommandBar ub in this)
                info.AddValue(ub.Key, ub);
            if (this.CommandBarsCache != null)
            {
                info.AddValue(CommandManagerXmlConstants.CommandBarsCache, this.CommandBarsCache);
            }
        }

        #endregion

    }
}
