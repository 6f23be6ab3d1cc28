using System;
using System.Collections;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// The groups of a <see cref="RibbonTab"/>. A group added here gets the tab as its parent command
    /// container, and the tab passes the change on to its ribbon.
    /// </summary>
    public class RibbonGroupCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        private RibbonTab owner;

        internal RibbonGroupCollection(RibbonTab owner)
        {
            this.owner = owner;
        }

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
            get { return "Group"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;
            PropertyValue propertyValue = reader["Group" + index];
            ArrayList deserialized = new ArrayList();
            while (propertyValue != null)
            {
                JanusLayoutReader groupReader = propertyValue.GetLayoutReader();
                string name = (string)JanusLayoutReader.GetPropertyValue(groupReader, "Name", typeof(string), "");
                RibbonGroup group = GroupByName(name);
                if (group == null)
                {
                    group = new RibbonGroup();
                    ((CommandBase)group).SetParentCommand(owner);
                }
                propertyValue.DeserializeObject(group);
                deserialized.Add(group);
                index++;
                propertyValue = reader["Group" + index];
            }
            for (int i = 0; i < Count; i++)
            {
                RibbonGroup group = this[i];
                if (!deserialized.Contains(group))
                {
                    group.Dispose();
                    if (!Contains(group))
                    {
                        i--;
                    }
                }
            }
            InnerList.Clear();
            foreach (RibbonGroup group in deserialized)
            {
                InnerList.Add(group);
                ((CommandBase)group).SetParentCommand(owner);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int index = 0;
            foreach (RibbonGroup group in this)
            {
                writer.AddValue("Group" + index, group);
                index++;
            }
        }

        #endregion

        public void Add(RibbonGroup group)
        {
            List.Add(group);
        }

        public void Insert(int index, RibbonGroup group)
        {
            if (index < 0)
            {
                index = 0;
            }
            if (index > Count)
            {
                index = Count;
            }
            if (Contains(group))
            {
                InnerList.Remove(group);
                InnerList.Insert(Math.Min(index, InnerList.Count), group);
                ((ICommandContainer)owner).CommandAdded(group);
                return;
            }
            List.Insert(index, group);
        }

        public void Remove(RibbonGroup group)
        {
            List.Remove(group);
        }

        public void AddRange(RibbonGroup[] groups)
        {
            foreach (RibbonGroup group in groups)
            {
                Add(group);
            }
        }

        /// <summary>
        /// Removes the groups one by one, so each leaves its tab as Remove takes it out (the base
        /// Clear would skip OnRemoveComplete).
        /// </summary>
        public new void Clear()
        {
            while (Count > 0)
            {
                Remove(this[0]);
            }
        }

        public bool Contains(RibbonGroup group)
        {
            return List.Contains(group);
        }

        public RibbonGroup this[int index]
        {
            get { return (RibbonGroup)List[index]; }
        }

        /// <summary>
        /// Takes the group out of the list without raising the tab's change notices, as the tab's
        /// RemoveCore does when the group moves to another container.
        /// </summary>
        internal void RemoveGroup(CommandBase command)
        {
            if (InnerList.Contains(command))
            {
                InnerList.Remove(command);
            }
        }

        internal RibbonGroupCollection Clone(RibbonTab tab)
        {
            RibbonGroupCollection collection = new RibbonGroupCollection(tab);
            foreach (RibbonGroup group in List)
            {
                collection.Add((RibbonGroup)group.Clone());
            }
            return collection;
        }

        /// <summary>
        /// Merges the groups of a tab of another ribbon (MDI merging) into these by each group's
        /// MergeType, as CommandCollection.Merge does for commands: Add appends, Hide hides the
        /// group of the same key, MergeItems merges the commands of the group of the same key
        /// (or appends), Replace puts the group in the place of the one of the same key.
        /// </summary>
        internal void MergeGroups(RibbonGroupCollection groups)
        {
            Ribbon ribbon = owner.Ribbon;
            foreach (RibbonGroup newGroup in groups)
            {
                RibbonGroup oldGroup = GroupByKey(newGroup.Key);
                newGroup.SetIsRibbonOperation(ribbon, true);
                newGroup.loadLayoutTo = ribbon;
                switch (newGroup.MergeType)
                {
                    case CommandMergeType.Add:
                        List.Add(newGroup);
                        break;
                    case CommandMergeType.Hide:
                        if (oldGroup != null && !Contains(newGroup))
                        {
                            oldGroup.SetHasPlacedInQuickAccess(true);
                            newGroup.holderCommand = oldGroup;
                        }
                        break;
                    case CommandMergeType.MergeItems:
                        if (oldGroup != null)
                        {
                            oldGroup.Commands.Merge(newGroup.Commands);
                        }
                        else
                        {
                            List.Add(newGroup);
                        }
                        break;
                    default:
                        if (oldGroup == null)
                        {
                            List.Add(newGroup);
                        }
                        else if (!Contains(newGroup))
                        {
                            newGroup.holderCommand = oldGroup;
                            InnerList[InnerList.IndexOf(oldGroup)] = newGroup;
                        }
                        break;
                }
            }
            owner.OnChanged(true);
        }

        /// <summary>
        /// Undoes MergeGroups(): own groups are shown again and their commands unmerged, a hidden or
        /// replaced group gets its place back, and groups that came with the merge go.
        /// </summary>
        internal void UnmergeGroups()
        {
            for (int i = 0; i < Count; i++)
            {
                RibbonGroup group = this[i];
                if (!group.Migrated)
                {
                    group.SetHasPlacedInQuickAccess(false);
                    group.Commands.Unmerge();
                    continue;
                }
                if (group.holderCommand != null)
                {
                    if (group.MergeType == CommandMergeType.Hide)
                    {
                        group.holderCommand.SetHasPlacedInQuickAccess(false);
                    }
                    else
                    {
                        InnerList[i] = group.holderCommand;
                    }
                    group.holderCommand = null;
                }
                else
                {
                    InnerList.RemoveAt(i);
                    i--;
                }
                group.SetIsRibbonOperation(owner.Ribbon, false);
                group.loadLayoutTo = null;
            }
            owner.OnChanged(true);
        }

        private RibbonGroup GroupByKey(string key)
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            foreach (RibbonGroup group in List)
            {
                if (group.Key != null && string.Compare(key, group.Key, true, culture) == 0)
                {
                    return group;
                }
            }
            return null;
        }

        private RibbonGroup GroupByName(string name)
        {
            if (name.Length == 0)
            {
                return null;
            }
            CultureInfo culture = CultureInfo.InvariantCulture;
            foreach (RibbonGroup group in List)
            {
                if (string.Compare(name, group.Name, true, culture) == 0)
                {
                    return group;
                }
            }
            return null;
        }

        protected override void OnInsertComplete(int index, object value)
        {
            RibbonGroup group = (RibbonGroup)value;
            // A group merged in from another ribbon keeps its own tab as parent.
            if (!group.Migrated)
            {
                ((CommandBase)group).SetParentCommand(owner);
            }
            ((ICommandContainer)owner).CommandAdded(group);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            RibbonGroup group = (RibbonGroup)value;
            if (!group.Migrated && group.ParentCommand == owner)
            {
                ((CommandBase)group).SetParentCommand(null);
            }
            ((ICommandContainer)owner).CommandRemoved(group);
        }
    }
}
