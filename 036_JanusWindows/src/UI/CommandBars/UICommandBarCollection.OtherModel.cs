// processMergeBarSettings and ProcessCommandBarsMergeInit of 036 UICommandBarCollection.cs as the first commit holds
// them: the bars' part of an MDI merge, written against UICommandBar members (MergedBarLocation, IsMerging,
// ClearMergeBar, copyFromMergedBarRecord, InsertBar) and manager members that no part has; nothing calls them. With
// them stand the two GetCommandBarByKey overloads that only they call (by the bar's PropertyOwner, by its BarLink).
// The project leaves this file out of the build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
    public partial class UICommandBarCollection
    {
        internal void processMergeBarSettings(UICommandManager manager, bool mergeCommandManagers)
        {
            for (int i = 0; i < this.List.Count; i++)
            {
                UICommandBar commandBar = (UICommandBar)this.List[i];
                commandBar.MergeRowOrder = commandBar.RowIndex;
                commandBar.MergedBarLocation = commandBar.Location;
                if (commandBar.IsMerging)
                {
                    commandBar.ClearOriginalBarReferences();
                    int j = 0;
                    if (mergeResultBarsCollection != null)
                        foreach (UICommandBar mergeResultBar in mergeResultBarsCollection)
                        {
                            if (String.Compare(mergeResultBar.Key, commandBar.Key) == 0
                                && mergeResultBar.PropertyOwner == manager.Id)
                            {
                                mergeResultBarsCollection.List[j] = commandBar;
                                break;
                            }
                            j++;
                        }
                    if (manager.CommandBars.Contains(commandBar))
                    {
                        this.Remove(commandBar);
                        if (mergeCommandManagers)
                        {
                            // reset CommandMananger andupdate layout
                            commandBar.commandmamager = manager;
                            if (!manager.disposed)
                            {
                                commandBar.lockUpdate = true;
                                commandBar.DockStyle = commandBar.DockStyle;
                                manager.ResetRow();
                            }
                        }
                        i--;
                    }
                }
                else
                {
                    try
                    {
                        commandBar.ClearAllMergeInfo();
                        if (mergeCommandManagers)
                        {
                            UICommandBar ownerBar = manager.CommandBars.GetCommandBarByKey(commandBar.Key);
                            if (ownerBar != null)
                            {
                                ownerBar.Visible = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            if (this.CommandManager != null && !this.CommandManager.KeepMergeSettings && mergeResultBarsCollection != null)
            {
                this.mergeResultBarsCollection.ClearCore();
                this.mergeResultBarsCollection = null;
            }
            // Update saved location inside the existing CommandBars - when merging one CommandManager with another

            foreach (UICommandBar commandBar in this.GetSortedBars(true, true, true))
            {
                if (!commandBar.MergedBarLocation.IsEmpty)
                {
                    commandBar.UpdateBarLocation(true);
                }
            }

        }

        internal void ProcessCommandBarsMergeInit(UICommandManager manager)
        {
            foreach (UICommandBar commandBar in this)
            {
                if (commandBar.CanMerge)
                {
                    UICommandBar ownerBar = manager.CommandBars.GetCommandBarByKey(commandBar.Key);
                    if (ownerBar != null)
                    {
                        ownerBar.Visible = false;
                        commandBar.ClearMergeBar();
                        commandBar.Commands.processCommandsMergeInit(ownerBar.Commands, manager);
                    }
                    else
                    {
                        //No merge bar exists in target commandmanager, so we should use the original commands as they are
                        commandBar.Commands.processCommandsMergeInit(null, manager);
                        if (commandBar.MergeRowOrder == -1)
                        {
                            commandBar.MergeRowOrder = commandBar.RowIndex;
                        }
                    }
                }
            }

            foreach (UICommandBar commandBar in manager.CommandBars)
            {
                commandBar.ProcessMergeBarInit(manager.Id);
                if (commandBar.CanMerge)
                {

                    UICommandBar mergeOwnerBar = this.GetCommandBarByKey(commandBar.Key);
                    if (mergeOwnerBar == null)
                    {

                        if (mergeResultBarsCollection != null)
                        {
                            mergeOwnerBar = mergeResultBarsCollection.GetCommandBarByKey(commandBar.Key, manager.Id);
                        }
                        else
                        {
                            mergeResultBarsCollection = new UICommandBarCollection(this.owner, false);
                        }
                        if (mergeOwnerBar == null)
                        {
                            mergeResultBarsCollection.Add(commandBar);
                            if (commandBar.MergeRowOrder < 0)
                                commandBar.MergeRowOrder = this.Count;
                        }
                        else
                        {
                            commandBar.MergeRowOrder = mergeOwnerBar.MergeRowOrder;
                            commandBar.MergedBarLocation = mergeOwnerBar.MergedBarLocation;

                        }
                        commandBar.commandmamager = null;
                        commandBar.SetUpdateLocked(true);
                        this.Add(commandBar);
                        if (mergeOwnerBar != null)
                        {
                            commandBar.copyFromMergedBarRecord(mergeOwnerBar, manager);
                        }
                        else
                        {
                            commandBar.lockUpdate = true;
                            commandBar.DockStyle = commandBar.DockStyle;
                        }
                    }
                }
            }

            ArrayList sortedBars = this.GetSortedBars(true, true, true);
            foreach (UICommandBar commandbar in sortedBars)
            {
                if (commandbar.MergeRowOrder >= 0)
                {
                    if (commandbar.RowIndex != commandbar.MergeRowOrder)
                    {
                        commandbar.InsertBar(commandbar.MergeRowOrder);
                    }
                    else
                    {
                        commandbar.UpdateBarLocation(true);
                    }

                }
                else commandbar.UpdateBarLocation(true);


            }
            foreach (UICommandBar commandbar in sortedBars)
            {
                if (!commandbar.MergedBarLocation.IsEmpty && commandbar.FloatingLocationOwner != null)
                {
                    if (commandbar.FloatingLocationOwner.IsVerticalDockFrame)
                    {
                        commandbar.UpdateRowPositionX(commandbar.MergedBarLocation.X);

                        commandbar.Location = commandbar.MergedBarLocation;
                    }
                    else
                    {
                        commandbar.UpdateRowPositionY(commandbar.MergedBarLocation.Y);

                        commandbar.Location = commandbar.MergedBarLocation;

                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="UICommandBar"/> object with the specified key.
        /// </summary>
        internal UICommandBar GetCommandBarByKey(string key, Guid propertyOwner)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            foreach (UICommandBar commandBar in this.List)
            {
                if (String.Compare(commandBar.Key, key, true, inv) == 0
                        && propertyOwner == commandBar.PropertyOwner)
                    return commandBar;
            }
            return null;
        }

        /// <summary>
        /// Gets the <see cref="UICommandBar"/> object linked to the specified base command.
        /// </summary>
        internal UICommandBar GetCommandBarByKey(UICommand baseCommand)
        {
            foreach (UICommandBar commandBar in this.List)
            {
                if (commandBar.BarLink != null
                    && commandBar.BarLink.BaseCommand == baseCommand)
                    return commandBar;
            }
            return null;
        }
    }
}
