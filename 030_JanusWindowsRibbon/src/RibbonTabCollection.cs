/*
 * Holds a container's ribbon tabs and keeps each tab's Index equal to its position. Public Add,
 * Insert and Remove go through List, so the CollectionBase hooks set ParentCommandContainer and
 * notify the owner. The Core methods use InnerList and skip those notifications. Layout
 * serialization writes tabs under numbered keys and rebuilds the list from them. MergeTabs brings
 * in tabs from another collection according to each tab's MergeType, and UnmergeTabs undoes that.
 * SetAsideMergedTabs and RestoreSetAsideTabs lift merged tabs out and put them back at their
 * stored MergedIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
	public class RibbonTabCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private ITabContainer owner;

		/// <summary>
		/// Null until the first SetAsideMergedTabs call, and RestoreSetAsideTabs does nothing while
		/// it is null. After a restore it is replaced by an empty list, so a second restore adds
		/// nothing.
		/// </summary>
		internal IList<RibbonTab> setAsideTabs;

		string IJanusXmlLayoutsSupport.Identifier => null;

		bool IJanusXmlLayoutsSupport.IsCollection => true;

		string IJanusXmlLayoutsSupport.CollectionElementName => global::a.bjq("ᒽᓊᓋ");

		internal RibbonTabCollection(ITabContainer owner)
		{
			this.owner = owner;
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			int index = 0;
			// Entries are read under the encoded prefix followed by 0, 1, 2 and so on. Reading
			// stops at the first missing number, so entries after a gap are ignored.
			PropertyValue propertyValue = reader[global::a.bjq("ᒽᓊᓋ") + index];
			ArrayList loadedTabs = new ArrayList();
			while (propertyValue != null)
			{
				JanusLayoutReader layoutReader = propertyValue.GetLayoutReader();
				string name = (string)JanusLayoutReader.GetPropertyValue(layoutReader, global::a.bjq("ᒷᓊᓖᓎ"), typeof(string), global::a.bjq(""));
				// A tab whose name matches an existing one is reused and its settings overwritten;
				// otherwise a new tab is created.
				RibbonTab ribbonTab = FindByName(name);
				if (ribbonTab == null)
				{
					ribbonTab = new RibbonTab();
				}
				if (ribbonTab.Container == null)
				{
					// When the owner is not the ribbon itself, the owner component is first added
					// to the ribbon's container, then the tab.
					if (!(owner is Ribbon) && owner.Ribbon != null)
					{
						owner.Ribbon.AddToContainer(owner as Component, global::a.bjq("ᒴᓎᓢ"));
					}
					AddToContainer(ribbonTab, name);
					ribbonTab.ParentCommandContainer = owner as ICommandContainer;
				}
				propertyValue.DeserializeObject(ribbonTab);
				loadedTabs.Add(ribbonTab);
				ribbonTab.Index = index;
				index++;
				propertyValue = reader[global::a.bjq("ᒽᓊᓋ") + index];
			}
			// Tabs that existed before loading but are not in the layout are disposed.
			for (int i = 0; i < Count; i++)
			{
				RibbonTab existingTab = (RibbonTab)List[i];
				if (!loadedTabs.Contains(existingTab))
				{
					existingTab.Dispose();
					i--;
				}
			}
			// The list is rebuilt through the Core methods in layout order, so the owner gets no
			// TabAdded or TabRemoved calls for this reload.
			RemoveAllCore();
			foreach (RibbonTab item in loadedTabs)
			{
				AddCore(item);
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int index = 0;
			foreach (RibbonTab inner in this)
			{
				info.AddValue(global::a.bjq("ᒽᓊᓋ") + index, inner);
				index++;
			}
		}

		private void AddToContainer(Component component, string name)
		{
			if (owner != null)
			{
				Ribbon ribbon = owner.Ribbon;
				// Nothing is added unless the ribbon allows it and has a container. The name is
				// used only when non-empty, the ribbon is sited and any name service accepts it;
				// otherwise the component is added unnamed.
				if (ribbon != null && ribbon.ShouldAddOrRemove() && ribbon.Container != null)
				{
					if (name != null && name.Length > 0 && ribbon.Site != null)
					{
						INameCreationService nameCreationService = (INameCreationService)ribbon.Site.GetService(typeof(INameCreationService));
						if (nameCreationService == null || nameCreationService.IsValidName(name))
						{
							ribbon.Container.Add(component, name);
						}
						else
						{
							ribbon.Container.Add(component);
						}
					}
					else
					{
						ribbon.Container.Add(component);
					}
				}
			}
		}

		public void Add(RibbonTab tab)
		{
			List.Add(tab);
		}

		public void AddRange(RibbonTab[] tabs)
		{
			RibbonTab[] array = tabs;
			foreach (RibbonTab tab in array)
			{
				Add(tab);
			}
		}

		public void Insert(int index, RibbonTab tab)
		{
			List.Insert(index, tab);
		}

		public void Remove(RibbonTab tab)
		{
			List.Remove(tab);
		}

		internal void RemoveCore(RibbonTab tab)
		{
			if (Contains(tab))
			{
				InnerList.Remove(tab);
				tab.ParentCommandContainer = null;
				UpdateIndexes();
			}
		}

		internal void AddCore(RibbonTab tab)
		{
			InnerList.Add(tab);
			UpdateIndexes();
			if (!tab.IsFromMergedRibbon())
			{
				tab.ParentCommandContainer = owner as ICommandContainer;
			}
		}

		public new void Clear()
		{
			// index-- and index++ cancel out, so each pass removes whatever tab is first until the
			// list is empty, and each removal fires OnRemoveComplete.
			for (int index = 0; index < base.List.Count; index--, index++)
			{
				RibbonTab tab = (RibbonTab)base.List[index];
				Remove(tab);
			}
		}

		internal void RemoveAllCore()
		{
			// Same first-item loop as Clear, but through RemoveCore. Every tab loses its
			// ParentCommandContainer and the owner is not notified.
			for (int index = 0; index < base.List.Count; index--, index++)
			{
				RibbonTab tab = (RibbonTab)base.List[index];
				RemoveCore(tab);
			}
		}

		public bool Contains(RibbonTab tab)
		{
			return List.Contains(tab);
		}

		public bool Contains(string key)
		{
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			foreach (RibbonTab item in (IEnumerable)base.List)
			{
				// Keys match case-insensitively under the invariant culture, as in the string
				// indexer and FindByKey.
				if (string.Compare(key, item.Key, true, invariantCulture) == 0)
				{
					return true;
				}
			}
			return false;
		}

		public int IndexOf(RibbonTab tab)
		{
			return List.IndexOf(tab);
		}

		internal RibbonTab FindByName(string name)
		{
			// An empty name never matches, so new tabs without a name are always created during
			// layout loading.
			if (name.Length == 0)
			{
				return null;
			}
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			foreach (RibbonTab item in (IEnumerable)base.List)
			{
				if (string.Compare(name, item.Name, true, invariantCulture) == 0)
				{
					return item;
				}
			}
			return null;
		}

		public RibbonTab this[int index] => (RibbonTab)base.List[index];

		public RibbonTab this[string key]
		{
			get
			{
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				foreach (RibbonTab item in (IEnumerable)base.List)
				{
					if (string.Compare(key, item.Key, true, invariantCulture) == 0)
					{
						return item;
					}
				}
				// Unlike FindByKey, which returns null, a missing key here throws
				// ArgumentOutOfRangeException.
				throw new ArgumentOutOfRangeException(global::a.bjq("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒐ") + key + global::a.bjq("ᒐᒉᓔᓎᓢᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
			}
		}

		private void UpdateIndexes()
		{
			for (int index = 0; index < Count; index++)
			{
				((RibbonTab)List[index]).Index = index;
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UpdateIndexes();
			RibbonTab ribbonTab = (RibbonTab)value;
			// Tabs that come from a merged ribbon keep their ParentCommandContainer. Only this
			// ribbon's own tabs are pointed at the owner.
			if (!ribbonTab.IsFromMergedRibbon())
			{
				ribbonTab.ParentCommandContainer = owner as ICommandContainer;
			}
			owner.TabAdded(ribbonTab);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			UpdateIndexes();
			RibbonTab ribbonTab = (RibbonTab)value;
			if (!ribbonTab.IsFromMergedRibbon())
			{
				ribbonTab.ParentCommandContainer = null;
			}
			owner.TabRemoved(ribbonTab);
		}

		internal RibbonTab FindByKey(string key)
		{
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			foreach (RibbonTab item in (IEnumerable)base.List)
			{
				if (item.Key != null && string.Compare(item.Key, key, true, invariantCulture) == 0)
				{
					return item;
				}
			}
			return null;
		}

		private void StoreIndexes()
		{
			for (int index = 0; index < base.List.Count; index++)
			{
				RibbonTab ribbonTab = (RibbonTab)base.List[index];
				// MergedIndex records each tab's position before a merge, and RestoreSetAsideTabs
				// uses it to reinsert. MergeTabs stores it on both collections.
				ribbonTab.MergedIndex = index;
			}
		}

		internal void SetAsideMergedTabs()
		{
			setAsideTabs = new List<RibbonTab>();
			for (int index = 0; index < base.List.Count; index++)
			{
				RibbonTab ribbonTab = (RibbonTab)base.List[index];
				if (ribbonTab.IsFromMergedRibbon())
				{
					setAsideTabs.Add(ribbonTab);
					// Removal goes through InnerList, so no hooks fire, and index-- keeps the next
					// tab from being skipped after the shift.
					InnerList.Remove(ribbonTab);
					index--;
				}
			}
		}

		internal void RestoreSetAsideTabs()
		{
			if (setAsideTabs == null)
			{
				return;
			}
			foreach (RibbonTab item in setAsideTabs)
			{
				// Tabs go back in set-aside order. With tabs set aside from slots 1 and 3 of four,
				// the first is inserted at 1 and the second, at 3 equal to the count, is appended.
				if (item.MergedIndex < base.InnerList.Count)
				{
					base.InnerList.Insert(item.MergedIndex, item);
				}
				else
				{
					base.InnerList.Add(item);
				}
				if (owner != null)
				{
					if (owner.Ribbon != null)
					{
						item.SetParentSelected(owner.Ribbon.fakeParentRibbon, false);
					}
				}
				else
				{
					item.ParentSelected = false;
				}
			}
			setAsideTabs = new List<RibbonTab>();
		}

		internal void MergeTabs(RibbonTabCollection other)
		{
			other.StoreIndexes();
			StoreIndexes();
			foreach (RibbonTab item in other)
			{
				// Tabs with AllowMerge false are skipped entirely and keep their ribbon parent.
				if (!item.AllowMerge)
				{
					continue;
				}
				CommandMergeType mergeType = item.MergeType;
				RibbonTab existingTab = FindByKey(item.Key);
				if (owner != null)
				{
					item.SetParentSelected(owner.Ribbon, true);
				}
				else
				{
					item.ParentSelected = true;
				}
				item.SetRibbonParent(owner.Ribbon);
				switch (mergeType)
				{
				// Add always appends, even when a tab with the same key already exists.
				case CommandMergeType.Add:
					List.Add(item);
					break;
				case CommandMergeType.Hide:
					// Hide adds nothing; it hides the same-key tab and remembers it in mergedTab.
					if (existingTab != null && !Contains(item))
					{
						existingTab.Hidden = true;
						item.mergedTab = existingTab;
					}
					break;
				case CommandMergeType.MergeItems:
					if (existingTab != null)
					{
						existingTab.Groups.MergeGroups(item.Groups);
					}
					else
					{
						List.Add(item);
					}
					break;
				default:
					// Any other type puts the incoming tab in the existing tab's slot and
					// remembers the replaced tab in mergedTab, or appends when no key matches.
					if (existingTab != null)
					{
						if (!Contains(item))
						{
							item.mergedTab = existingTab;
							ReplaceTab(existingTab, item);
						}
					}
					else
					{
						List.Add(item);
					}
					break;
				}
			}
			// Sorting by merge order happens on InnerList after all tabs are placed, and
			// UpdateIndexes then renumbers them.
			RibbonTabMergeOrderComparer comparer = new RibbonTabMergeOrderComparer();
			InnerList.Sort(comparer);
			UpdateIndexes();
		}

		internal void UnmergeTabs()
		{
			int index = 0;
			// A while loop with a manual index is used because removing a merged tab shifts later
			// tabs down; index-- offsets the index++ at the end.
			while (index < Count)
			{
				RibbonTab ribbonTab = (RibbonTab)List[index];
				// This ribbon's own tabs are unhidden and their groups unmerged.
				if (!ribbonTab.IsFromMergedRibbon())
				{
					ribbonTab.Hidden = false;
					ribbonTab.Groups.UnmergeGroups();
				}
				else if (ribbonTab.mergedTab != null)
				{
					if (ribbonTab.MergeType == CommandMergeType.Hide)
					{
						ribbonTab.mergedTab.Hidden = false;
					}
					else
					{
						// A replacing tab swaps the original back into the same slot.
						ReplaceTab(ribbonTab, ribbonTab.mergedTab);
					}
					ribbonTab.mergedTab = null;
					if (owner != null)
					{
						ribbonTab.SetParentSelected(owner.Ribbon, false);
					}
					else
					{
						ribbonTab.ParentSelected = false;
					}
					ribbonTab.SetRibbonParent(null);
				}
				else
				{
					Remove(ribbonTab);
					index--;
					if (owner != null)
					{
						ribbonTab.SetParentSelected(owner.Ribbon, false);
					}
					else
					{
						ribbonTab.ParentSelected = false;
					}
					ribbonTab.SetRibbonParent(null);
				}
				index++;
			}
			// After unmerging, tabs are sorted by the position comparer and renumbered.
			RibbonTabPositionComparer comparer = new RibbonTabPositionComparer();
			InnerList.Sort(comparer);
			UpdateIndexes();
		}

		internal void ReplaceTab(RibbonTab externaltab, RibbonTab internaltab)
		{
			int index = List.IndexOf(externaltab);
			// Assigning through List raises only the set hooks, which this class does not
			// override. No TabAdded or TabRemoved is sent, so Index is set here directly.
			List[index] = internaltab;
			internaltab.Index = index;
		}
	}
}
