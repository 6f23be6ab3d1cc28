/*
 * MDI ribbon merging: the ribbon of an MDI parent takes the tabs, contextual tabs, quick access
 * commands and application menu commands of its active child's ribbon by each one's MergeType, and
 * gives them back on unmerge; the merged child ribbon shows nothing of its own meanwhile. Contextual
 * tabs joining or leaving the collection are bound to the ribbon here.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        /// <summary>
        /// Merges mergedRibbon into this ribbon, after giving back what a ribbon merged before
        /// brought; null only unmerges. RibbonUnmerged and RibbonMerged are raised for each step.
        /// </summary>
        private void _MergeRibbon(Ribbon mergedRibbon)
        {
            if (mergedRibbon == this || (mergedRibbon != null && mergedRibbon == mergedChildRibbon))
            {
                return;
            }
            _isMerging = true;
            Ribbon unmerged = mergedChildRibbon;
            try
            {
                if (unmerged != null)
                {
                    Tabs.UnmergeTabs();
                    ContextualTabs.UnMerge();
                    QuickAccessCommands.Unmerge();
                    ControlBoxMenu.LeftCommands.Unmerge();
                    ControlBoxMenu.RightCommands.Unmerge();
                    ControlBoxMenu.BottomCommands.Unmerge();
                    unmerged.SetOwnerRibbon(null);
                    mergedChildRibbon = null;
                }
                if (mergedRibbon != null)
                {
                    mergedChildRibbon = mergedRibbon;
                    mergedRibbon.SetOwnerRibbon(this);
                    Tabs.MergeTabs(mergedRibbon.Tabs);
                    ContextualTabs.MergeCollection(mergedRibbon.ContextualTabs);
                    QuickAccessCommands.Merge(mergedRibbon.QuickAccessCommands);
                    ControlBoxMenu.LeftCommands.Merge(mergedRibbon.ControlBoxMenu.LeftCommands);
                    ControlBoxMenu.RightCommands.Merge(mergedRibbon.ControlBoxMenu.RightCommands);
                    ControlBoxMenu.BottomCommands.Merge(mergedRibbon.ControlBoxMenu.BottomCommands);
                }
            }
            finally
            {
                _isMerging = false;
            }
            if (unmerged != null)
            {
                unmerged.UpdateHeight();
                unmerged.InvalidateRibbonLayout();
            }
            if (mergedRibbon != null)
            {
                mergedRibbon.UpdateHeight();
            }
            if (selectedTab == null || !selectedTab.Visible || (selectedTab.Ribbon != this && !Tabs.Contains(selectedTab)))
            {
                SelectFirstVisibleTab();
            }
            if (quickAccessBar != null)
            {
                quickAccessBar.Refresh();
            }
            tabStrip.InvalidateLayout();
            titleBar.InvalidateContextualTabs();
            UpdateHeight();
            InvalidateRibbonLayout();
            if (unmerged != null && RibbonUnmerged != null)
            {
                RibbonUnmerged(this, EventArgs.Empty);
            }
            if (mergedRibbon != null && RibbonMerged != null)
            {
                RibbonMerged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A contextual tab joined the collection: its controls activate it when they get the
        /// focus, and an active one is shown. layout lays the ribbon out at once; a merge moving
        /// tabs lays out once at its end.
        /// </summary>
        internal void BindTab(RibbonContextualTab contextualTab, bool layout)
        {
            contextualTab.AddEventControlHandler();
            if (contextualTab.Active && !activeContextualTabs.Contains(contextualTab))
            {
                activeContextualTabs.Add(contextualTab);
            }
            if (layout)
            {
                tabStrip.InvalidateLayout();
                titleBar.InvalidateContextualTabs();
                InvalidateRibbonLayout();
            }
        }

        /// <summary>
        /// A contextual tab left the collection: its controls no longer activate it and it is no
        /// longer shown; when it held the selected tab another visible tab is selected.
        /// </summary>
        internal void UnbindTab(RibbonContextualTab contextualTab, bool layout)
        {
            contextualTab.RemoveEventControlHandler();
            if (activeContextualTabs.Remove(contextualTab) && selectedTab != null && contextualTab.Tabs.Contains(selectedTab))
            {
                SelectFirstVisibleTab();
            }
            if (layout)
            {
                tabStrip.InvalidateLayout();
                titleBar.InvalidateContextualTabs();
                InvalidateRibbonLayout();
            }
        }
    }
}
