/*
 * Holds the gallery items of a ICommandContainer parent held in commandContainer, keeps each item's index in step with its
 * position, and tells the parent about public adds and removals. Public Add, Insert and Remove go
 * through CollectionBase and its completion hooks, while the internal a and b overloads work on
 * InnerList and skip those hooks and the parent notifications. Layout support writes items under
 * Items0, Items1 and so on and reads them back, reusing items matched by name. Merge and unmerge
 * record original positions, add, hide or replace items by key and merge type, then restore and
 * re-sort.
 */
using System;
using System.Collections;
using System.CodeDom;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public class GalleryItemCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        #region Field Members
        /// <summary>
        /// Shared with every item added, and used for container lookup and CommandAdded and
        /// CommandRemoved notifications.
        /// </summary>
        internal ICommandContainer commandContainer;
        #endregion
        
        #region Constructors and Destructors
        internal GalleryItemCollection(ICommandContainer parent)
        {
            commandContainer = parent;            
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members
        string IJanusXmlLayoutsSupport.Identifier
        {
            // A null Identifier together with IsCollection true makes the layout writer treat this
            // as a list of elements named Items.
            get { return null; }
        }


        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }


        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "Items"; }
        }
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;
            // Keys run Items0, Items1 and on; reading stops at the first missing index, so a gap
            // ends the list.
            PropertyValue propertyValue = reader["Items" + index];
            ArrayList source = new ArrayList();
            while (propertyValue != null)
            {
                JanusLayoutReader itemReader = propertyValue.GetLayoutReader();
                string name = (string)JanusLayoutReader.GetPropertyValue(
                    itemReader, "Name", typeof(string), "");
                // An existing item with the same name, compared without case, is reused so its
                // settings are overwritten in place; an empty name always yields a new item.
                GalleryItem item = FindByName(name);
                if (item == null)
                    item = new GalleryItem();
                // Only items not yet in a container are registered and given the parent; reused
                // items keep their container.
                if (item.Container==null)
                {
                    if (!(commandContainer is Ribbon) && commandContainer.Ribbon!=null)
                        commandContainer.Ribbon.AddToContainer(commandContainer as Component, "Items");
                    // If there is no commandContainer.Ribbon at this point
                    // it would change to a Ribbon after the AddRange method
                    // so it won't add the new galleryItems to the container later
                    AddToContainer(item, name);
                    item.SetParentCommand(commandContainer);
                }

                propertyValue.DeserializeObject(item);
                source.Add(item);
                // Index is assigned from the layout order, not from the item's previous position.
                item.Index = index;
                index += 1;
                propertyValue = reader["Items" + index];
            }
            ICommandContainer parent = commandContainer;
            // ClearCore() also nulls commandContainer, so the parent is saved and restored around the clear.
            this.ClearCore();
            commandContainer = parent;

            // Re-adding through AddCore(GalleryItem) uses InnerList, so no CommandAdded or
            // CommandRemoved events are raised for the reload.
            foreach (GalleryItem galleryItem in source)
                AddCore(galleryItem);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int index = 0;
            foreach (GalleryItem item in this)
            {
                // Keys written here match the Items plus index keys Deserialize reads.
                info.AddValue("Items" + index, item);
                index += 1;
            }
        }

        private void AddToContainer(Component componentX, string name)
        {
            if (commandContainer != null)
            {
                Ribbon ribbonX = commandContainer.Ribbon;
                // Components are added only when the ribbon's r() is true and it has a container;
                // otherwise nothing is registered.
                if (ribbonX != null && ribbonX.ShouldAddOrRemove() && ribbonX.Container != null)
                {
                    if (name != null && name.Length > 0 && ribbonX.Site != null)
                    {
                        INameCreationService service = (INameCreationService)ribbonX.Site.GetService(typeof(INameCreationService));
                        // A name the INameCreationService rejects, for example one already taken,
                        // is dropped and the container assigns its own; with no service the given
                        // name is used as is.
                        if (service != null && !service.IsValidName(name))
                        {
                            // Either there was already a name with this, or the designer didn't like the name, or whatever.
                            ribbonX.Container.Add(componentX);
                            return;
                        }

                        ribbonX.Container.Add(componentX, name);
                        return;
                    }

                    ribbonX.Container.Add(componentX);
                }
            }
        }
        #endregion
        #region Add Methods
        /// <summary>
        /// Adds the specified <see cref="GalleryItem"/> object to the collection.
        /// </summary>
        /// <param name="item">The <see cref="GalleryItem"/> object to add to the collection.</param>
        public void Add(GalleryItem item)
        {
            List.Add(item);
        }

        /// <summary>
        /// Adds the specified <see cref="GalleryItem"/> objects to the collection.
        /// </summary>
        /// <param name="items">An array of <see cref="GalleryItem"/>objects to add to the collection.</param>
        public void AddRange(GalleryItem[] items)
        {
            foreach (GalleryItem item in items)
            {
                Add(item);
            }
        }

        #endregion

        #region Remove Methods
        /// <summary>
        /// Removes the specified <see cref="GalleryItem"/> object from the collection.
        /// </summary>
        /// <param name="item">The <see cref="GalleryItem"/> object to remove from the collection.</param>
        public void Remove(GalleryItem item)
        {
            List.Remove(item);
        }
        internal void RemoveCore(GalleryItem item)
        {
            if (Contains(item))
            {
                // Removes through InnerList, so OnRemoveComplete does not run and the parent gets
                // no CommandRemoved call.
                InnerList.Remove(item);
                ((CommandBase)item).SetParentCommand((ICommandContainer)null);
                UpdateIndices();
            }
        }

        #endregion

        #region Insert Methods
        /// <summary>
        /// Inserts a <see cref="GalleryItem"/> object into the collection at the specified location.
        /// </summary>
        /// <param name="index">The location in the collection to insert the <see cref="GalleryItem"/> object.</param>
        /// <param name="item">The <see cref="GalleryItem"/> object to insert in the collection.</param>
        public void Insert(int index, GalleryItem item)
        {
            List.Insert(index, item);
        }

        internal void AddCore(GalleryItem item)
        {
            // Adds without going through the insert hooks, then renumbers all items and gives the
            // item the parent when it is not Migrated.
            InnerList.Add(item);
            UpdateIndices();
            if (!item.Migrated)
                item.SetParentCommand(commandContainer);
        }

        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
        public void Clear()
        {
            // The i--, i++ pair cancels out, so i stays 0 and each pass removes the current first
            // item through Remove until the list is empty, raising CommandRemoved for every item.
            for (int i = 0; i < List.Count; i--, i++)
            {
                GalleryItem item = (GalleryItem)List[i];
                Remove(item);
            }
        }
        internal void RemoveAllCore()
        {
            // Same loop as Clear, but each item goes through RemoveCore(GalleryItem), so no notifications
            // are raised.
            for (int i = 0; i < List.Count; i--, i++)
            {
                GalleryItem item = (GalleryItem)List[i];
                this.RemoveCore(item);
            }
        }

        #endregion

        #region Contains Methods
        /// <summary>
        /// Represents whether the collection contains the specified <see cref="GalleryItem"/>.
        /// </summary>
        /// <param name="item">The <see cref="GalleryItem"/> to look for.</param>
        /// <returns>True if the collection contains the specified <see cref="GalleryItem"/> object, false otherwise.</returns>
        public bool Contains(GalleryItem item)
        {
            return List.Contains(item);
        }

        #endregion

        #region IndexOf Methods
        /// <summary>
        /// Searches for the specified <see cref="GalleryItem"/> and returns the zero-based index of the first occurrence within the collection.
        /// </summary>
        /// <param name="item">The <see cref="GalleryItem"/> to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of owner in the collection, if found; otherwise, -1.</returns>
        public int IndexOf(GalleryItem item)
        {
            return List.IndexOf(item);
        }
        #endregion

        #region Clone Methods
        internal void ClearCore()
        {
            commandContainer = null;
            InnerList.Clear();
        }
        #endregion

        #region Find Methods
        internal GalleryItem FindByName(string name)
        {
            // An empty name never matches; lookups are case-insensitive using the invariant
            // culture.
            if (name.Length == 0)
                return null;

            CultureInfo invariantCulture = CultureInfo.InvariantCulture;

            foreach (GalleryItem item in List)
            {
                if (String.Compare(name, item.Name, true, invariantCulture) == 0)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region Contains Methods
        /// <summary>
        /// Represents whether the collection contains the command with the specified Key. This is helpful when you want to find out 
        /// if the command already exists in this collection or not.
        /// </summary>
        /// <param name="key">The Key of the command to be searched for</param>
        /// <returns>True if the collection contains this command, False otherwise</returns>
        public bool Contains(string key)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;

            foreach (GalleryItem item in List)
            {
                // Items with a null Key are skipped; matching is case-insensitive with the
                // invariant culture.
                if (item.Key != null && (String.Compare(key, item.Key, true, invariantCulture) == 0))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Indexers and Properties
        /// <summary>
        /// Represents the command located at the specified index.
        /// </summary>
        public GalleryItem this[int index]
        {
            get
            {
                return (GalleryItem)List[index];
            }
        }

        /// <summary>
        /// Represents the command with the specified Key
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The Key of the command is invalid</exception>
        public GalleryItem this[string key]
        {
            get
            {
                // search for the key
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;

                foreach (GalleryItem item in List)
                {
                    if (item.Key != null && (String.Compare(key, item.Key, true, invariantCulture) == 0))
                    {
                        return item;
                    }
                }
                // Unlike FindByKey(string), which returns null, the key indexer throws when no item
                // matches.
                throw new ArgumentOutOfRangeException("The command with key: " + key + " does not exist in the collection.", key);
            }
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Calls a(i) on every item with its current position, so indices run 0 to Count-1 after
        /// any change.
        /// </summary>
        private void UpdateIndices()
        {
            for (int i=0;i<Count;i++)
                ((GalleryItem)List[i]).Index = i;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Every public insert renumbers all items, gives the new item the parent when it is not
        /// Migrated, and then reports it through CommandAdded.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            UpdateIndices();
            GalleryItem x = (GalleryItem)value;
            if (!x.Migrated)
                x.SetParentCommand(commandContainer);
            commandContainer.CommandAdded(x);
        }

        /// <summary>
        /// Every public removal renumbers the rest and reports the item through CommandRemoved; the
        /// parent link is cleared only when it is not Migrated.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            UpdateIndices();
            GalleryItem x = (GalleryItem)value;
            if (!x.Migrated)
                ((CommandBase)x).SetParentCommand((ICommandContainer)null);
            commandContainer.CommandRemoved(x);
        }

        #endregion
        /// <summary>
        /// Builds a new collection owned by item from clones of every member; Add runs the insert
        /// hook, so the new parent gets CommandAdded for each clone.
        /// </summary>
        internal GalleryItemCollection CloneFor(ICommandContainer item)
        {
            GalleryItemCollection copy = new GalleryItemCollection(item);
            foreach (GalleryItem command in List)
            {
                GalleryItem clone = (GalleryItem)command.Clone();
                copy.Add(clone);
            }
            return copy;
        }
        internal GalleryItem FindByKey(string key)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;

            foreach (GalleryItem item in List)
            {
                if (item.Key != null && (String.Compare(key, item.Key, true, invariantCulture) == 0))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Passes each command's current index to its b() before a merge.
        /// </summary>
        private void RememberPositions()
        {
            foreach (CommandBase command in this)
            {
                command.MoveTo(IndexOf(command as GalleryItem));
            }
        }

        internal void MergeGalleryItems(GalleryItemCollection collection)
        {
            // Positions in both collections are recorded before any change so the later sort has
            // them to work from.
            RememberPositions();
            collection.RememberPositions();
            foreach (GalleryItem item in collection)
            {
                CommandMergeType mergeType = item.MergeType;
                // The incoming item is matched to an existing one by Key, without case; itemX is
                // null when there is none.
                GalleryItem itemX = FindByKey(item.Key);
                if (commandContainer != null)
                    item.SetIsRibbonOperation(commandContainer.Ribbon, true);
                else
                    item.SetIsRibbonOperation(true);
                item.loadLayoutTo = commandContainer.Ribbon;
                switch (mergeType)
                {
                    // Add and MergeItems both append the incoming item through List.Add, so each
                    // one raises CommandAdded.
                    case CommandMergeType.Add:
                        {
                            List.Add(item);
                            break;
                        }
                    case CommandMergeType.Hide:
                        {
                            // Hide never adds the incoming item; it calls SetHasPlacedInQuickAccess(true), which hides it, on the matching
                            // existing item and links it through holderCommand so unmerging can undo it.
                            if (itemX != null && !Contains(item))
                            {
                                itemX.SetHasPlacedInQuickAccess(true);
                                item.holderCommand = itemX;
                            }
                            break;
                        }
                    case CommandMergeType.MergeItems:
                        {
                            List.Add(item);

                            break;
                        }

                    default:
                        {
                            //CommandMergeType.Replace 

                            if (itemX != null)
                            {
                                // Replace swaps the incoming item into the matched item's slot and
                                // keeps the old one in ku. Example: with keys A and B, an incoming
                                // B at Replace takes index 1 and points back to the old B; an
                                // unmatched key is appended instead.
                                if (!Contains(item))
                                {
                                    item.holderCommand = itemX;
                                    ReplaceItem(itemX, item);
                                }
                            }
                            else
                            {
                                List.Add(item);
                            }

                            break;
                        }
                }

            }
            {
                CommandMergeOrderComparer comparer = new CommandMergeOrderComparer(this);
                // After all items are placed the list is sorted with CommandMergeOrderComparer and renumbered, so the
                // final order comes from that comparer, not from append order.
                InnerList.Sort(comparer);
                UpdateIndices();
            }
        }

        internal void UnmergeGalleryItems()
        {
            for (int i = 0; i < Count; i++)
            {
                GalleryItem item = (GalleryItem)List[i];
                // Items not Migrated are shown again; items with a holderCommand link are restored; the
                // rest are removed as merged-in additions.
                if (item.Migrated == false)
                {
                    item.SetHasPlacedInQuickAccess(false);
                }
                else if (item.holderCommand != null)
                {
                    if (item.MergeType == CommandMergeType.Hide)
                    {
                        // A hidden original is shown again; a replaced original is swapped back
                        // into the merged item's slot.
                        item.holderCommand.SetHasPlacedInQuickAccess(false);

                    }
                    else
                    {
                        ReplaceItem(item, item.holderCommand);
                    }
                    item.holderCommand = null;
                    if (commandContainer != null)
                        item.SetIsRibbonOperation(commandContainer.Ribbon, false);
                    else
                        item.SetIsRibbonOperation(false);
                    item.loadLayoutTo = null;
                }
                else
                {
                    // Remove raises CommandRemoved, and i is stepped back so the item that shifted
                    // into this slot is checked next.
                    Remove(item);

                    //Because the last one is gone, we need to decrement the already incremented counter.
                    i--;

                    if (commandContainer != null)
                        item.SetIsRibbonOperation(commandContainer.Ribbon, false);
                    else
                        item.SetIsRibbonOperation(false);
                    item.loadLayoutTo = null;
                }
            }

            CommandPositionComparer comparer = new CommandPositionComparer(this);
            // The restored list is sorted with CommandPositionComparer and renumbered.
            InnerList.Sort(comparer);
            UpdateIndices();
        }

        internal void ReplaceItem(CommandBase oldItem, CommandBase newItem)
        {
            int index = List.IndexOf(oldItem);
            // The slot is set in place through the list indexer, so OnInsertComplete does not run;
            // an oldItem that is not in the list gives index -1 and the setter throws
            // ArgumentOutOfRangeException.
            List[index] = newItem;
            newItem.Index = index;
        }
    }
}
