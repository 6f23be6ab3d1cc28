/*
 * Holds RibbonContextualTab objects in a CollectionBase and keeps each tab's index, its ribbon
 * reference and the ribbon's binding in step with the list; it also reads and writes itself as a
 * Janus XML layout collection. Public Add, Insert, Remove and Clear go through List, so
 * OnInsertComplete and OnRemoveComplete reindex and then bind or unbind with true. The internal
 * InsertTab and RemoveTab work on InnerList, skip those hooks, and bind or unbind with false.
 * MergeCollection folds another collection's tabs in according to each tab's MergeType and sorts
 * them by merge order; UnMerge undoes this and sorts by position.
 */
namespace Janus.Windows.Ribbon
{
    using Janus.Windows.Common.Layouts;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;

    public class RibbonContextualTabCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        private Ribbon ribbon;
        /// <summary>
        /// Filled by StoreAndRemoveCurrentInRibbonTabs and read by RestoreStoredInRibbonTabs;
        /// restoring does not clear it.
        /// </summary>
        private IList<RibbonContextualTab> tempRibbonContextualTabs;

        internal RibbonContextualTabCollection(Ribbon ribbon)
        {
            this.ribbon = ribbon;
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return true;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return "RibbonContextualTab";
            }
        }

        /// <summary>
        /// Reads entries RibbonContextualTab0, RibbonContextualTab1 and so on, stopping at the
        /// first missing number, so a gap ends the read. Each entry reuses the tab whose Name
        /// matches, ignoring case, or creates a new one.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;
            PropertyValue value2 = reader["RibbonContextualTab" + index];
            ArrayList list = new ArrayList();
            while (value2 != null)
            {
                JanusLayoutReader layoutReader = value2.GetLayoutReader();
                string instanceName = (string) JanusLayoutReader.GetPropertyValue(layoutReader, "Name", typeof(string), "");
                RibbonContextualTab tabBase = this.GetTab(instanceName);
                if (tabBase == null)
                {
                    tabBase = new RibbonContextualTab();
                }
                // Tabs that have no container yet are added to the designer container under the
                // stored name and given this ribbon.
                if (tabBase.Container == null)
                {
                    this.Container_Add(tabBase, instanceName);
                    tabBase.ribbon = this.ribbon;
                }
                value2.DeserializeObject(tabBase);
                list.Add(tabBase);
                tabBase.SetIndex(index);
                index++;
                value2 = reader["RibbonContextualTab" + index];
            }
            // Tabs that the layout did not mention are disposed; the index steps back after each
            // Dispose, so the same position is read again.
            for (int i = 0; i < base.Count; i++)
            {
                RibbonContextualTab item = (RibbonContextualTab) this.List[i];
                if (!list.Contains(item))
                {
                    item.Dispose();
                    i--;
                }
            }
            // Every remaining tab is unbound and removed with RemoveTab, and the tabs that were
            // read are then added back in layout order with InsertTab, which binds them with
            // false.
            this.RestoreRibbonContextualTabs();
            foreach (RibbonContextualTab tab2 in list)
            {
                this.InsertTab(tab2);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Numbers the entries from 0 in the current list order, which is the naming
            // Deserialize reads back.
            int num = 0;
            foreach (RibbonContextualTab tab in this)
            {
                info.AddValue("RibbonContextualTab" + num, tab);
                num++;
            }
        }

        private void Container_Add(Component component, string name)
        {
            // Does nothing outside design mode or without a ribbon container. The name is used
            // only when it is non-empty, a Site exists, and the name service is absent or accepts
            // the name; otherwise the container chooses the name.
            if (this.ribbon != null && (this.ribbon.IsInDesignMode && (this.ribbon.Container != null)))
            {
                if ((name != null) && ((name.Length > 0) && (this.ribbon.Site != null)))
                {
                    INameCreationService service = (INameCreationService) this.ribbon.Site.GetService(typeof(INameCreationService));
                    if ((service == null) || service.IsValidName(name))
                    {
                        this.ribbon.Container.Add(component, name);
                    }
                    else
                    {
                        this.ribbon.Container.Add(component);
                    }
                }
                else
                {
                    this.ribbon.Container.Add(component);
                }
            }
        }

        public void Add(RibbonContextualTab tab)
        {
            base.List.Add(tab);
        }

        public void Insert(int index, RibbonContextualTab tab)
        {
            base.List.Insert(index, tab);
        }

        public void AddRange(RibbonContextualTab[] tabs)
        {
            foreach (RibbonContextualTab tab in tabs)
            {
                this.Add(tab);
            }
        }

        public void Remove(RibbonContextualTab tab)
        {
            base.List.Remove(tab);
        }

        internal void InsertTab(RibbonContextualTab tab)
        {
            // InnerList skips OnInsertComplete, so the reindex, ribbon assignment and binding,
            // here with false, are done by hand.
            base.InnerList.Add(tab);
            this.ReIndex();
            if (!tab.IsInParent)
            {
                tab.ribbon = this.ribbon;
            }
            this.ribbon.BindTab(tab, false);
        }

        internal void RemoveTab(RibbonContextualTab tab)
        {
            // Tabs not in the list are ignored.
            if (base.List.Contains(tab))
            {
                base.InnerList.Remove(tab);
                this.ribbon.UnbindTab(tab, false);
                tab.ribbon = null;
                this.ReIndex();
            }
        }

        public new void Clear()
        {
            // Each tab is removed through Remove, so OnRemoveComplete runs for each one; stepping
            // i back keeps reading position 0 until the list is empty.
            for (int i = 0; i < base.List.Count; i++)
            {
                RibbonContextualTab item = (RibbonContextualTab) this.List[i];
                this.Remove(item);
                i--;
            }
        }

        internal void RestoreRibbonContextualTabs()
        {
            for (int i = 0; i < base.List.Count; i++)
            {
                RibbonContextualTab item = (RibbonContextualTab) this.List[i];
                this.RemoveTab(item);
                i--;
            }
        }

        internal RibbonContextualTab GetTab(string name)
        {
            // An empty name returns null without searching; names are compared ignoring case under
            // the invariant culture.
            if (name.Length != 0)
            {
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                foreach (RibbonContextualTab tab in base.List)
                {
                    if (string.Compare(name, tab.Name, true, invariantCulture) == 0)
                    {
                        return tab;
                    }
                }
            }
            return null;
        }

        public bool Contains(RibbonContextualTab tab)
        {
            return base.List.Contains(tab);
        }

        public bool Contains(string key)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            foreach (RibbonContextualTab tab in base.List)
            {
                if (string.Compare(key, tab.Key, true, invariantCulture) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public int IndexOf(RibbonContextualTab cTab)
        {
            return base.List.IndexOf(cTab);
        }

        public RibbonContextualTab this[int index]
        {
            get
            {
                return (RibbonContextualTab) base.List[index];
            }
        }

        public RibbonContextualTab this[string key]
        {
            get
            {
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                foreach (RibbonContextualTab tab in base.List)
                {
                    if (string.Compare(key, tab.Key, true, invariantCulture) == 0)
                    {
                        return tab;
                    }
                }
                // An unknown key throws here, whereas GetRibbonTab returns null for the same case.
                throw new ArgumentOutOfRangeException("Key '" + key + "' is invalid.");
            }
        }

        private void ReIndex()
        {
            // Sets each tab's index to its current list position; it is called after every change
            // to membership or order.
            for (int i = 0; i < base.Count; i++)
            {
                ((RibbonContextualTab) base.List[i]).SetIndex(i);
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            this.ReIndex();
            RibbonContextualTab tab = (RibbonContextualTab) value;
            // Tabs whose IsInParent is true keep the ribbon reference they already hold.
            if (!tab.IsInParent)
            {
                tab.ribbon = this.ribbon;
            }
            this.ribbon.BindTab(tab, true);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            this.ReIndex();
            // The tab is unbound from the ribbon before its ribbon reference is cleared, and that
            // reference is cleared only when IsInParent is false.
            this.ribbon.UnbindTab((RibbonContextualTab) value, true);
            RibbonContextualTab tab = (RibbonContextualTab) value;
            if (!tab.IsInParent)
            {
                tab.ribbon = null;
            }
        }

        internal void StoreAndRemoveCurrentInRibbonTabs()
        {
            this.tempRibbonContextualTabs = new List<RibbonContextualTab>();
            int num = 0;
            // Moves each IsInParent tab into the stored list through Remove. The num-- and num++
            // pair reads the same position again after a removal, and OnRemoveComplete leaves
            // those tabs' ribbon reference set.
            while (num < base.List.Count)
            {
                RibbonContextualTab tab = (RibbonContextualTab) base.List[num];
                if (tab.IsInParent)
                {
                    this.tempRibbonContextualTabs.Add(tab);
                    this.Remove(tab);
                    num--;
                }
                num++;
            }
        }

        internal void RestoreStoredInRibbonTabs()
        {
            if (this.tempRibbonContextualTabs != null)
            {
                foreach (RibbonContextualTab tab in this.tempRibbonContextualTabs)
                {
                    // Tabs go back in the order they were stored. Example: Index values 1 and 3 in
                    // a list that now has 3 tabs: 1 is inserted at position 1, giving 4 tabs, then
                    // 3 < 4, so it is inserted at position 3; a tab whose Index is not below Count
                    // is appended.
                    if (tab.Index < this.Count)
                    {
                        this.Insert(tab.Index, tab);
                    }
                    else
                    {
                        this.Add(tab);
                    }
                }
            }
        }

        internal RibbonContextualTab GetRibbonTab(string tabKey)
        {
            CultureInfo invariantCulture = CultureInfo.InvariantCulture;
            foreach (RibbonContextualTab tab in base.List)
            {
                // Tabs with a null Key are skipped; a miss returns null.
                if (tab.Key != null && (string.Compare(tab.Key, tabKey, true, invariantCulture) == 0))
                {
                    return tab;
                }
            }
            return null;
        }

        private void RemoveMerged()
        {
            // Each tab's RemoveMerged receives that tab's current position.
            foreach (RibbonContextualTab tab in this)
            {
                tab.RemoveMerged(IndexOf(tab));
            }
        }

        internal void MergeCollection(RibbonContextualTabCollection source)
        {
            // Results of earlier merges are cleared from both collections before merging.
            source.RemoveMerged();
            this.RemoveMerged();
            foreach (RibbonContextualTab tab in source)
            {
                // Tabs whose AllowMerge is false are left out. The target is the tab in this
                // collection with the same key, ignoring case, and it is looked up before
                // PreCreated and Merge run.
                if (tab.AllowMerge)
                {
                    CommandMergeType mergeType = tab.MergeType;
                    RibbonContextualTab target = this.GetRibbonTab(tab.Key);
                    if (this.ribbon != null)
                    {
                        tab.PreCreated(this.ribbon, true);
                    }
                    else
                    {
                        tab.PreCreated(true);
                    }
                    tab.Merge(this.ribbon);
                    switch (mergeType)
                    {
                        case CommandMergeType.Add:
                            // Add appends the tab even when a tab with the same key already
                            // exists.
                            base.List.Add(tab);
                            break;

                        case CommandMergeType.Hide:
                            // Hide adds nothing. It calls RestoreHidden(true) on the matching tab
                            // and records that tab as PrimaryContextualTab, so UnMerge can call
                            // RestoreHidden(false) on it later.
                            if ((target != null) && !this.Contains(tab))
                            {
                                target.RestoreHidden(true);
                                tab.PrimaryContextualTab = target;
                            }
                            break;

                        case CommandMergeType.MergeItems:
                            // MergeItems merges the child tabs into the matching tab and does not
                            // add the source tab; without a match, the source tab is appended.
                            if (target != null)
                            {
                                target.Tabs.MergeTabs(tab.Tabs);
                            }
                            else
                            {
                                base.List.Add(tab);
                            }
                            break;

                        default:
                            // Any other type puts the source tab in the matching tab's place and
                            // records the displaced tab as PrimaryContextualTab, so UnMerge can
                            // swap it back.
                            if (target != null)
                            {
                                if (!this.Contains(tab))
                                {
                                    tab.PrimaryContextualTab = target;
                                    this.SwapTab(target, tab);
                                }
                            }
                            else
                            {
                                base.List.Add(tab);
                            }
                            break;
                    }
                }
            }
            ContextualTabMergeOrderComparer comparer = new ContextualTabMergeOrderComparer();
            // The sort runs on InnerList, so no insert or remove hooks fire; ReIndex then
            // renumbers the tabs in the merged order.
            base.InnerList.Sort(comparer);
            this.ReIndex();
        }

        internal void UnMerge()
        {
            int i = 0;
            // Three cases: tabs whose IsInParent is false undo their own hiding and child merges;
            // merged tabs with a PrimaryContextualTab either un-hide it (Hide) or swap it back;
            // any other tab is removed. i steps back only after a removal.
            while (i < this.Count)
            {
                RibbonContextualTab item = (RibbonContextualTab) base.List[i];
                if (!item.IsInParent)
                {
                    item.RestoreHidden(false);
                    item.Tabs.UnmergeTabs();
                }
                else if (item.PrimaryContextualTab != null)
                {
                    if (item.MergeType == CommandMergeType.Hide)
                    {
                        item.PrimaryContextualTab.RestoreHidden(false);
                    }
                    else
                    {
                        this.SwapTab(item, item.PrimaryContextualTab);
                    }
                    item.PrimaryContextualTab = null;
                    if (this.ribbon != null)
                    {
                        item.PreCreated(this.ribbon, false);
                    }
                    else
                    {
                        item.PreCreated(false);
                    }
                    item.preMergeTab = null;
                }
                else
                {
                    this.Remove(item);
                    i--;
                    if (this.ribbon != null)
                    {
                        item.PreCreated(this.ribbon, false);
                    }
                    else
                    {
                        item.PreCreated(false);
                    }
                    item.preMergeTab = null;
                }
                i++;
            }
            ContextualTabPositionComparer comparer = new ContextualTabPositionComparer();
            // Position order is restored with an InnerList sort, which fires no hooks, followed by
            // ReIndex.
            base.InnerList.Sort(comparer);
            this.ReIndex();
        }

        internal void SwapTab(RibbonContextualTab sourceTab, RibbonContextualTab targetTab)
        {
            // sourceTab must be in the list. Assigning through the List indexer in CollectionBase
            // runs the set hooks, not OnInsertComplete or OnRemoveComplete, so nothing is bound or
            // unbound and only targetTab's index is set.
            int index = base.List.IndexOf(sourceTab);
            base.List[index] = targetTab;
            targetTab.SetIndex(index);
        }
    }
}
