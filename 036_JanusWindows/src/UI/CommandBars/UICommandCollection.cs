/*
 * Holds the ordered list of commands that belongs to one owner (a command manager, a command bar,
 * a context menu or a parent command) and keeps each command wired to that owner. Adding a command
 * registers or binds it against the owner's command manager and hooks its events, which the
 * collection forwards to the owner. Inserting or removing renumbers the commands and places them
 * in a designer container. A merge pass folds another owner's commands into this list by key and
 * merge type. GetPersistedCommands undoes that merge, and two side collections (merged and
 * suppressed commands) are read from or written to a Janus XML layout alongside the main list.
 */
using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Encapsulates a strongly-typed collection of command objects.
	/// </summary>
	public class UICommandCollection : System.Collections.CollectionBase, IJanusXmlLayoutsSupport
	{
        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Returns null, so this collection has no identifier of its own in the layout.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        /// <summary>
        /// Tells the layout framework to treat this object as a list of elements.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Element name for each entry; Deserialize reads entries named with this prefix plus a
        /// running number.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "cmd"; }
        }

        /// <summary>
        /// Reads entries "cmd0", "cmd1", … in order and stops at the first missing number, so a gap
        /// in the numbering ends the read. Each entry reuses a command already in this list whose
        /// Name matches the stored Key value, or else a new command. The list is then rebuilt in
        /// file order from those commands.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int i = 0;
            PropertyValue pv = reader["cmd" + i];
            ArrayList list = new ArrayList();
            while (pv != null)            
            {
                JanusLayoutReader reader2 = pv.GetLayoutReader();
                string key = (string)JanusLayoutReader.GetPropertyValue(reader2, "Key", typeof(string), "");

                // GetByName returns null for an empty key, so an entry without a Key always gets a
                // new command.
                UICommand cmd = this.GetByName(key);
                if (cmd == null)
                    cmd = new UICommand();
                pv.DeserializeObject(cmd);
                list.Add(cmd);
                // The position in the file becomes the command's index, before the list is
                // rebuilt.
                cmd.SetCmdIndex(i);
                i++;

                pv = reader["cmd" + i];
            }
            // ClearSubEvents sets _owner to null, so the owner is saved here and put back before
            // re-adding.
            ICommandOwner owner = this._owner;
            // Unhooks and empties the list without running the removal callbacks, so the reused
            // commands are not disposed.
            this.ClearSubEvents();
            this._owner = owner;

            foreach (UICommand cmd in list)
            {
                // AddNoChecking skips the key and recursion checks and turns off the index
                // shifting in AddPrivate while adding.
                this.AddNoChecking(cmd);
            }
            
        }

        /// <summary>
        /// Writes each command, then the suppressed and merged side collections when they exist, so
        /// LoadSuppressedCommands and LoadMergedCommands can read them back under the same names.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {            
            int i = 0;
            foreach (UICommand cmd in this)
            {
                // A plain collection owned by a command manager is written by key; any other
                // collection uses the numbered "cmd" names.
                if (!this.isMergedCommands && _owner is UICommandManager) // save by key name
                    info.AddValue(cmd.Key, cmd);
                else
                    info.AddValue("cmd" + i, cmd);
                i++;
            }

            if (this.suppressedCommands != null)
                info.AddValue("SuppressedCommands", this.suppressedCommands);

            if (mergedCommandBars != null)
                info.AddValue("MergedCommands", mergedCommandBars);
        }

        #endregion
        
        #region methods

        /// <summary>
        /// Rebuilds the merged-command collection from the "MergedCommands" entry of a layout. An
        /// existing merged collection is emptied and re-pointed at the current owner even when the
        /// layout has no such entry, so a stale merge set does not survive a load.
        /// </summary>
        internal void LoadMergedCommands(PropertyValue propertyValue)
        {
            JanusLayoutReader reader1 = propertyValue.GetLayoutReader();
            PropertyValue mergedCmdsPV = reader1["MergedCommands"];
            
            if (this.mergedCommandBars != null)
            {
                this.mergedCommandBars.InnerList.Clear();
                this.mergedCommandBars._owner = this._owner;
            }

            if (mergedCmdsPV != null)
            {
                if (mergedCommandBars == null)
                    this.mergedCommandBars = new UICommandCollection(this._owner, true);

                JanusLayoutReader reader = mergedCmdsPV.GetLayoutReader();
                int i = 0;
                PropertyValue pv = reader["cmd" + i];
                while (pv != null)
                {

                    UICommand cmd = new UICommand();
                    pv.DeserializeObject(cmd);

                    // With a command manager the merge state is tied to that manager's Id; without
                    // one the command is only flagged as merged.
                    if (_owner.GetCommandManager() != null)
                        cmd.SetMergeState(this._owner.GetCommandManager().Id, true);
                    else
                        cmd.SetMerged(true);
                    // Added through InnerList, so OnInsertComplete does not run: no events are
                    // hooked, no designer site is made and no indexes move.
                    mergedCommandBars.InnerList.Add(cmd);
                    i++;
                   
                    cmd.DeserializeMergeInfo(pv, _owner.GetCommandManager());
                    pv = reader["cmd" + i];
                }
            }
        }

        /// <summary>
        /// Same read loop as LoadMergedCommands, but for the "SuppressedCommands" entry. It fills
        /// the cached design-state copy and gives each command its file position as index.
        /// </summary>
        internal void LoadSuppressedCommands(PropertyValue pv1)
        {
            JanusLayoutReader reader1 = pv1.GetLayoutReader();
            PropertyValue suppressedPV = reader1["SuppressedCommands"];

            if (this.suppressedCommands != null)
            {
                this.suppressedCommands.InnerList.Clear();
                this.suppressedCommands._owner = this._owner;
            }

            if (suppressedPV != null)
            {
                if (this.suppressedCommands == null)
                    this.suppressedCommands = new UICommandCollection(this._owner);

                JanusLayoutReader reader = suppressedPV.GetLayoutReader();
                int i = 0;
                PropertyValue pv = reader["cmd" + i];
                while (pv != null)
                {
                    UICommand cmd = new UICommand();
                    pv.DeserializeObject(cmd);

                    // Goes through InnerList, so none of the insert callbacks run for these cached
                    // commands.
                    this.suppressedCommands.InnerList.Add(cmd);
                    cmd.SetCmdIndex(i);
                    i++;

                    cmd.DeserializeMergeInfo(pv, _owner.GetCommandManager());
                    pv = reader["cmd" + i];
                }
            }
        }

        #endregion

        /// <summary>
        /// Set only by the two-argument constructor; Serialize uses it to pick numbered names over
        /// keys.
        /// </summary>
        private bool isMergedCommands = false;
        /// <summary>
        /// Re-entry guard for MergeCommands, cleared again by GetPersistedCommands. While true,
        /// AddPrivate also assigns the inserted position as the new command's index.
        /// </summary>
        internal bool isUpdated;
        /// <summary>
        /// While false, AddPrivate does not shift the other commands' indexes. Code that adds or
        /// removes commands in bulk turns it off around the change.
        /// </summary>
        private bool isCommandCollectionChanged = true;

        /// <summary>
        /// Commands from another owner that are waiting to be merged into this list, or that were
        /// merged; created lazily by AddToMergedCommands.
        /// </summary>
        internal UICommandCollection mergedCommandBars;
        /// <summary>
        /// Cloned design-time commands kept by DuplicateCommandsDesignState and put back by
        /// RestoreCommandsDesignState.
        /// </summary>
        internal UICommandCollection suppressedCommands;

        /// <summary>
        /// Target of every forwarded event. It is null after ClearSubEvents until a caller sets it
        /// again.
        /// </summary>
        internal ICommandOwner _owner;

		internal UICommandCollection(ICommandOwner owner, bool mergedCollection)
		{
			_owner = owner;
			isMergedCommands = mergedCollection;
		}

		internal UICommandCollection(ICommandOwner owner)
		{
			_owner = owner;
		}
        
		/// <summary>
		/// The merged collection's Remove runs that collection's removal callbacks; a command not
		/// in it is ignored.
		/// </summary>
		internal void RemoveFromMergedCommands(UICommand command)
		{
			if (mergedCommandBars != null)
				if (mergedCommandBars.Contains(command))
					mergedCommandBars.Remove(command);
		}

		/// <summary>
		/// Updates the index property on the commands
		/// This method is neccessary when removing items from collection
		/// </summary>
		private void UpdateIndex()
		{
			// Gives each command its current list position as its list index.
			for (int i = 0; i < List.Count; i++)
			{
				UICommand command = (UICommand) List[i];
				command.SetListIndex(i);
			}
		}

		/// <summary>
		/// Walks the tree and clears the merge state, keyed by id, on merged commands. It only
		/// recurses into commands without a base command, so bound commands' sub-lists are not
		/// visited.
		/// </summary>
		internal void SyncCommandManager(System.Guid id)
		{
			foreach (UICommand command in List)
			{
				if (command.BaseCommand == null)
					command.Commands.SyncCommandManager(id);
				
				if (command.IsMergedCommand)
					command.SetMergeState(id, false);
			}
		}

		/// <summary>
		/// Binds each sub-command of command to the command manager entry with the same key;
		/// sub-commands without a match are left as they are.
		/// </summary>
		internal void UpdateMergedSubCommands(UICommand command, UICommandManager cm)
		{
			//Resolve the sub commands
			foreach (UICommand cmd in command.Commands)
			{
				UICommand matchingCmd = cm.Commands.GetByKey(cmd.Key);
				if (matchingCmd != null)
					cmd.BindTo(matchingCmd);
			}
		}

		/// <summary>
		/// Merges newCommands, another owner's list, into this one using cm to resolve keys. A
		/// staging list (mergedNewCommands) is built first, from the earlier merge set or by
		/// recording newCommands, and then overlaid with newCommands. Each staged command is then
		/// applied here by its merge type. Finally the list is sorted three times, with indexes
		/// renumbered between sorts.
		/// </summary>
		internal void MergeCommands(UICommandCollection newCommands, UICommandManager cm)
		{
			if (isUpdated)
				return;
			isUpdated = true;
			// The staging list is only filled through InnerList, so it never hooks events or
			// renumbers anything.
			UICommandCollection mergedNewCommands = new UICommandCollection(_owner);

			if (mergedCommandBars != null)
			{
				// Re-applying an earlier merge: keyed commands found in cm are bound and kept.
				// Separators are kept only when there is no new list to take them from.
				foreach (UICommand cmd in mergedCommandBars)
				{
					UICommand matchedCmd = cm.Commands.GetByKey(cmd.Key);
					if (matchedCmd != null && !cmd.IsSeparator())
					{
						cmd.BindTo(matchedCmd);
						cmd.SetMergeState(_owner.GetCommandManager().Id, true);
						mergedNewCommands.InnerList.Add(cmd);
					}
					else if (cmd.IsSeparator() && newCommands == null)
					{
						cmd.SetMergeState(_owner.GetCommandManager().Id, true);
						mergedNewCommands.InnerList.Add(cmd);
					}
				}
			}
			else if (newCommands != null && newCommands.Count > 0)
			{
				foreach (UICommand newCmd in newCommands)
				{
					// First merge: newCommands is recorded as the merge set so a later call can
					// re-apply it.
					AddToMergedCommands(newCmd);
				}
			}
			else
			{
				//There are no diff!!! ie : no new commands and no merged commands!!!
				isUpdated = false;
				return;
			}

			if (newCommands != null)
			{
				foreach (UICommand newCmd in newCommands)
				{
					UICommand existingOff = mergedNewCommands.GetByKey(newCmd.Key);
					// Separators are always treated as new, so they are never replaced by key.
					if (existingOff == null || newCmd.IsSeparator())
					{
						if (newCmd.IsSeparator() && newCmd.suppress)
						{
							if (this.Contains(newCmd))
							{
								// Index shifting is turned off so taking out the suppressed
								// separator does not renumber the other commands.
								this.isCommandCollectionChanged = false;
								this.Remove(newCmd);
								this.isCommandCollectionChanged = true;
							}
						}
						
						newCmd.SetMergeState(_owner.GetCommandManager().Id, true);
                        int newCmdIndex = newCommands.IndexOf(newCmd);
                        // Keeps the command at the position it has in newCommands when the staging
                        // list is long enough. For example, position 2 with 5 staged commands is
                        // inserted at 2, while position 2 with 1 staged command is appended.
                        if (newCmdIndex < 0 || newCmdIndex >= mergedNewCommands.Count)
                        {
                            mergedNewCommands.InnerList.Add(newCmd);
                        }
                        else
                        {
                            mergedNewCommands.InnerList.Insert(newCommands.IndexOf(newCmd), newCmd);
                        }
					}
					else
					{
						newCmd.SetMergeState(_owner.GetCommandManager().Id, true);
						// A staged command with the same key is swapped for the new one in place.
						mergedNewCommands.Replace(existingOff, newCmd);
					}
				}
			}

			UpdateIndex();
			// Shifting stays off while the staged commands are applied, and is turned back on
			// after the loop.
			isCommandCollectionChanged = false;
			foreach (UICommand cmd in mergedNewCommands)
			{
				CommandMergeType mergeType = cmd.MergeType;
				UICommand baseCmd = GetByKey(cmd.Key);
				if (baseCmd != null)
				{
					// Inherit takes the merge type of the matching command already in this list.
					if (mergeType == CommandMergeType.Inherit)
						mergeType = baseCmd.MergeType;
				}
				else
				{
					cmd.SetMergeState(_owner.GetCommandManager().Id, true);
				}

                if (cmd.IsSeparator())
                {
                    // Separators are always added, whatever their merge type.
                    mergeType = CommandMergeType.Add;
                    cmd.SetMergeState(_owner.GetCommandManager().Id, true);
                }
					
				switch (mergeType)
				{
					case CommandMergeType.Add:
						// List.Add runs OnInsertComplete, so added commands get events and a
						// designer site.
						List.Add(cmd);
						break;
					case CommandMergeType.Hide:
						if (baseCmd != null)
						{
							if (!Contains(cmd))
							{
								// Hide keeps the base command in the list but hidden, and
								// remembers it on the merged command so GetPersistedCommands can
								// show it again.
								baseCmd.SetHidden(true);
								cmd.SetOriginalCommand(baseCmd);
							}
						}
						break;
						
					case CommandMergeType.MergeItems:
						// MergeItems leaves the base command in place and merges the sub-lists
						// recursively.
						if (baseCmd != null)
							baseCmd.Commands.MergeCommands(cmd.Commands, cm);
						else
							List.Add(cmd);
						break;
					default:
						if (baseCmd != null)
						{
							if (!Contains(cmd))
							{
								// Any other type replaces the base command in place, remembering
								// it as the original for GetPersistedCommands.
								cmd.SetOriginalCommand(baseCmd);
								this.Replace(baseCmd, cmd);
							}
						}
						else
							List.Add(cmd);
						break;
				}
				
			}
            
			isCommandCollectionChanged = true;

            // Each sort works on the command indexes renumbered after the sort before it, so the
            // order of the three sorts matters.
            IComparer comparer = new IndexComparer(this);
            InnerList.Sort(comparer);
            this.UpdateCommandIndexes();

            comparer = new GroupIndexComparer(this);
            InnerList.Sort(comparer);
            this.UpdateCommandIndexes();

            comparer = new MergeOrderComparer(this);
            InnerList.Sort(comparer);
        }

        internal void RebarBand_ActiveCommandBarChanged()
        {
            // Sorts by group index and then renumbers, the same as the middle step of
            // MergeCommands.
            GroupIndexComparer comparer = new GroupIndexComparer(this);
            InnerList.Sort(comparer);
            this.UpdateCommandIndexes();
        }

        /// <summary>
        /// Sorts a copy, so the collection's own order is left unchanged.
        /// </summary>
        internal ArrayList GetSortedToolbarItemInfo()
        {
            ToolbarOrderComparer comparer = new ToolbarOrderComparer();
            ArrayList outList = new ArrayList();
            foreach (UICommand command in List)
            {
                outList.Add(command);
            }
            outList.Sort(comparer);

            return outList;
        }

		/// <summary>
		/// Returns the index of a command
		/// </summary>
		/// <param name="cmd">The command to search for</param>
		/// <returns>-1 if the command is not found or the idnex of the command</returns>
		public int IndexOf(UICommand cmd)
		{
			// Returns -1 when the command is not in the list.
			return List.IndexOf(cmd);
		}

        /// <summary>
        /// Returns the default command of the collection.
        /// </summary>
        public UICommand GetDefaultCommand()
        {
            // Returns the first command reporting IsDefault, or null when there is none.
            foreach (UICommand cmd in List)
            {
                if (cmd.IsDefault())
                    return cmd;
            }
            return null;
        }

		/// <summary>
		/// Builds the design-time list from the merged state. Unmerged commands are shown and
		/// copied over. A merged command whose original belongs to this owner's manager either
		/// shows the hidden original (Hide) or puts the original back in place of itself. All
		/// merged commands lose their merge state. The result is sorted and renumbered, and the
		/// merge set is dropped unless the manager keeps merge settings.
		/// </summary>
		internal UICommandCollection GetPersistedCommands()
		{
            // Clears the MergeCommands guard so the next merge runs again.
            this.isUpdated = false;
			
			UICommandCollection pc = new UICommandCollection(_owner);
			// Adds into pc do not shift indexes; pc is renumbered after sorting.
			pc.isCommandCollectionChanged = false;

			for (int i = 0; i < Count; i++)
			{
				UICommand cmd = (UICommand) List[i];
                if (!cmd.IsMergedCommand)
                {
                    cmd.SetHidden(false);
                    pc.Add(cmd);
                }
                else if (cmd.GetOriginalCommand() != null)
                {
                    if (cmd.GetOriginalCommand().CommandManager != null && cmd.GetOriginalCommand().CommandManager.Id == _owner.GetCommandManager().Id)
                    {
                        if (cmd.MergeType == CommandMergeType.Hide)
                            cmd.GetOriginalCommand().SetHidden(false);
                        else
                            pc.Add(cmd.GetOriginalCommand());
                        cmd.SetOriginalCommand(null);
                    }
                    cmd.SetMergeState(_owner.GetCommandManager().Id, false);	
                }
                else
                    cmd.SetMergeState(_owner.GetCommandManager().Id, false);
			}
            
			pc.isCommandCollectionChanged = false;

			// pc keeps the same merged-collection instance, so the RemoveEvents call below empties
			// it for pc as well.
			pc.mergedCommandBars = this.mergedCommandBars;
            IComparer comparer = new ToolbarOrderComparer2(this);
            pc.InnerList.Sort(comparer);
            pc.UpdateCommandIndexes();
			if (mergedCommandBars != null && _owner != null && _owner.GetCommandManager() != null && !_owner.GetCommandManager().KeepMergeSettings)
			{
				this.mergedCommandBars.RemoveEvents();
				this.mergedCommandBars = null;
			}

			return pc;
		}

		/// <summary>
		/// Replaces the current list with the cached design-time commands, when a cache exists. The
		/// commands are re-added with the manager's autoUpdate set to true, then autoUpdate is set
		/// back to false and the manager is notified once.
		/// </summary>
		internal void RestoreCommandsDesignState()
		{
			if (suppressedCommands != null)
			{
				if (_owner is UICommandBar)
					((UICommandBar) _owner).Controls.Clear();
                this.ClearSubEvents();
				// ClearSubEvents nulled _owner, so the owner is taken from the cached collection.
				this._owner = suppressedCommands._owner;
				if (_owner.GetCommandManager() != null)
					_owner.GetCommandManager().autoUpdate = true;

				foreach (UICommand cmd in suppressedCommands)
				{
					AddNoChecking(cmd);
				}

				if (_owner.GetCommandManager() != null)
				{
					_owner.GetCommandManager().autoUpdate = false;
					_owner.GetCommandManager().OnCommandManagerAdd();
				}
			}
		}

		/// <summary>
		/// Stores clones rather than the live commands, so later changes to this list do not reach
		/// the cache.
		/// </summary>
		internal void DuplicateCommandsDesignState()
		{
			// cache design state
			this.suppressedCommands = GetClonedCommands();
		}

        /// <summary>
        /// Clears all cached items in the CommandBar
        /// </summary>
        public void Clear()
        {
            // The i-- and i++ leave i at 0, so each pass removes the current first command, and
            // the loop ends when the list is empty. Each removal runs OnRemoveComplete.
            for (int i = 0; i < List.Count; i--, i++)
            {
                UICommand command = (UICommand)List[i];
                this.Remove(command);
            }
        }

        /// <summary>
        /// Removes any wired up events.
        /// </summary>
        internal void RemoveEvents()
        {
            // Unhooks every command, then empties the list through InnerList. The removal
            // callbacks do not run, so commands are neither disposed nor taken out of their
            // designer container.
            foreach (UICommand cmd in List)
            {
                cmd.Click -= new CommandEventHandler(CommandClickHandler);
                cmd.ControlValueChanged -= new CommandEventHandler(CommandControlValueChangedHandler);
                cmd.RemoveSubCommandControlValueChanged(new CommandEventHandler(CommandControlValueChangedHandler));
                cmd.MouseHover -= new CommandEventHandler(CommandHoverHandler);
                cmd.MouseLeave -= new CommandEventHandler(CommandMouseLeaveHandler);
                cmd.Popup -= new CommandEventHandler(CommandPopupHandler);
                cmd.CloseUp -= new CommandEventHandler(CommandCloseUpHandler);
                cmd.Closing -= new CommandClosingEventHandler(CommandClosingHandler);
                cmd.RemoveSubCommandClick(new CommandEventHandler(CommandClickHandler));
                cmd.RemoveExpandedHandler(new CommandEventHandler(CommandExpandedHandler));
                cmd.RemoveCollapsedHandler(new CommandEventHandler(CommandCollapsedHandler));
                cmd.RemoveSubCommandHover(new CommandEventHandler(CommandHoverHandler));
                cmd.RemoveSubCommandMouseLeave(new CommandEventHandler(CommandMouseLeaveHandler));
                cmd.RemoveSubCommandPopup(new CommandEventHandler(CommandPopupHandler));
                cmd.RemoveSubCommandCloseUp(new CommandEventHandler(CommandCloseUpHandler));
                cmd.HookSubCommandClosing(new CommandClosingEventHandler(CommandClosingHandler));
                cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
                cmd.RemoveCommandAddedHandler(new CommandAddedEventHandler(CommandAddedHandler));
                cmd.RemoveCommandRemovedHandler(new CommandAddedEventHandler(CommandRemovedHandler));
                cmd.RemoveSubCommandExpanded(new CommandEventHandler(CommandExpandedHandler));
                cmd.RemoveSubCommandCollapsed(new CommandEventHandler(CommandCollapsedHandler));
                cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
                cmd.RemoveRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
            }
            InnerList.Clear();
        }
        
		/// <summary>
		/// Each clone is placed through InnerList, so the copy hooks no events and the clones get
		/// no designer site.
		/// </summary>
		internal UICommandCollection GetClonedCommands()
		{
			UICommandCollection clonedCommands = new UICommandCollection(_owner);

			foreach (UICommand cmd in this)
			{
				UICommand clonedCommand = cmd.Clone();
				clonedCommands.InnerList.Add(clonedCommand);
			}
			
			return clonedCommands; 
			
		}

		/// <summary>
		/// Adds an array of commands to the list
		/// </summary>
		/// <param name="commands">The commands to be added</param>
		public void AddRange(UICommand[] commands)
		{
			// Each command goes through Add, so a duplicate or invalid command throws partway and
			// leaves the earlier ones added.
			foreach (UICommand command in commands)
			{
				this.Add(command);
			}			
		}


		/// <summary>
		/// Creates the merged collection on first use, flagged as merged, and ignores a command it
		/// already holds. The insert callbacks are not run.
		/// </summary>
		internal void AddToMergedCommands(UICommand cmd)
		{
			if (mergedCommandBars == null)
				this.mergedCommandBars = new UICommandCollection(_owner, true);

			if (this.mergedCommandBars.Contains(cmd))
				return;

			this.mergedCommandBars.InnerList.Add(cmd);
		}

		/// <summary>
		/// Creates a new separator command and adds it to the list
		/// </summary>
		/// <returns>The new UICommand instance</returns>
		public UICommand AddSeparator()
		{
			// The separator is typed before Add, so Add gives it the manager's default separator
			// resource.
			UICommand command = new UICommand();
			command.CommandType = CommandType.Separator;
			Add(command);	
			return command;
		}
		
		/// <summary>
		/// Adds a command to the end of the list
		/// </summary>
		/// <param name="command">The command to be added</param>
		public void Add(UICommand command)
		{
			// Rejects a command already in the list, then, for a command-owned list, rejects the
			// owner itself, a command based on the owner, or a command with a sub-command based on
			// the owner.
			if (Contains(command))
				throw new InvalidOperationException("Command is already contained in the command list.");
			if (_owner is UICommand)
			{
				UICommand owner = (UICommand) _owner;
				if (owner == command.BaseCommand || owner == command)
					throw new InvalidOperationException("A recursive reference to a command is not allowed.");
				if (owner != null)
				{
					foreach (UICommand subCmd in command.Commands)
					{
						if (subCmd.BaseCommand == owner)
							throw new InvalidOperationException("A recursive reference is not allowed " + owner.Key + " was referenced by " + command.Key + ".");
					}
				}
			}

			
			// A merged command is also recorded in the merge set, then added below. Context menus
			// skip this and take the normal registration path.
			if (command.IsMergedCommand && !(_owner is UIContextMenu))
			{
				AddToMergedCommands(command);
			}
			else if (!_owner.IsInitializing)
			{				
				if (_owner is UICommandManager)
				{
					// The manager registers the key first; a duplicate key throws. Commands in a
					// manager may not have a base command.
					if (!((UICommandManager) _owner).AddNewCommand(command, command.Key))
						throw new ArgumentException(string.Format("Key '{0}' already exists in collection.", command.Key));
					if (command.BaseCommand != null)
						throw new InvalidOperationException("The base command cannot be changed associated in a UICommandManager.");
					
					foreach (UICommand cmd in command.Commands)
					{
						// Sub-command separators get the default separator resource; sub-commands
						// based on a command outside any manager have that base added to this
						// manager list.
						if (cmd.BaseCommand == null)
						{
							if (cmd.CommandType == CommandType.Separator)
								cmd.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
						}
						else
							if (cmd.BaseCommand.CommandManager == null)
							Add(cmd.BaseCommand);
					}
				}
				else
				{
					if (command.BaseCommand != null)
					{
						// copy to the command to the commandmanager if it doesn't already exist
						if (command.BaseCommand.CommandManager == null && _owner.GetCommandManager() != null)
							this._owner.GetCommandManager().Commands.Add(command.BaseCommand);
					}
					else
					{
						if (_owner.GetCommandManager() != null)
						{
							if (command.CommandType == CommandType.Separator)
							{
								command.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
							}
							else if (command.Key.Length > 0)
							{
								// A keyed command that matches a different manager command is
								// bound to it and then added here.
								UICommand cmd = _owner.GetCommandManager().Commands.GetByKey(command.Key);
								if (cmd != null && command != cmd)
								{
									command.BindTo(cmd);
								}
								else
								{
									// Otherwise a new command built from this one is added
									// instead, and the return keeps the argument itself out of the
									// list. This also happens for a command with an empty key.
									UICommand newCmd = new UICommand(command);
									this.Add(newCmd);
									return;
								}
							}
							else
							{
								UICommand newCmd = new UICommand(command);
								this.Add(newCmd);
								return;
							}
						}
					}
				}
			}
			List.Add(command);
		}
        

        /// <summary>
        /// Appends without any of Add's checks or registration, and without shifting indexes;
        /// OnInsertComplete still hooks events and renumbers.
        /// </summary>
        internal void AddNoChecking(UICommand cmd)
        {
            this.isCommandCollectionChanged = false;
            List.Add(cmd);
            this.isCommandCollectionChanged = true;
        }
        
        /// <summary>
        /// Appends through InnerList, so no callbacks run at all.
        /// </summary>
        internal void AddCmdToList(UICommand cmd)
        {
            this.InnerList.Add(cmd);
        }

		private void InsertPrivate(UICommand command, int index)
		{
			
			if (!_owner.IsInitializing)
			{
				if (_owner is UICommandManager)
				{
					if (!((UICommandManager) _owner).AddNewCommand(command, command.Key))
						throw new ArgumentException(string.Format("Key '{0}' already exists in collection.", command.Key));
					if (command.BaseCommand != null)
						throw new InvalidOperationException("The base command cannot be changed associated in a UICommandManager.");
					
					foreach (UICommand cmd in command.Commands)
					{
						if (command.BaseCommand == null)
						{
							if (command.CommandType == CommandType.Separator)
								command.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
						}
						else
						{
							if (cmd.BaseCommand.CommandManager == null)
								Add(cmd.BaseCommand);
						}
							
					}
						
				}
				else
				{
					if (command.BaseCommand != null)
					{
						if (command.BaseCommand.CommandManager == null && _owner.GetCommandManager() != null)
						{
							_owner.GetCommandManager().Commands.Add(command.BaseCommand);
							return;
						}
					}
					else
					{
						if (command.CommandType == CommandType.Separator)
						{
							if (_owner.GetCommandManager() != null)
							{
								command.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
							}
							return;
						}
						else
						{
							if (_owner.GetCommandManager() != null && command.Key.Length > 0)
							{
								UICommand cmd = _owner.GetCommandManager().Commands.GetByKey(command.Key);
								if (cmd != null && command != cmd)
								{
									command.BindTo(cmd);
									return;
								}
								else
								{
									UICommand newCmd = new UICommand(command);
									Insert(index, newCmd);
									return;
								}
							}
							else
							{
								UICommand newCmd = new UICommand(command);
								Insert(index, newCmd);
								return;
							}
						}
					}
				}
			}
			
		}
	/// <summary>
	/// Unhooks every handler but keeps the list, the owner and the merge set, unlike ClearSubEvents
	/// and RemoveEvents.
	/// </summary>
	internal void RemoveAllHandlers()
		{
			foreach (UICommand cmd in List)
			{
				
				cmd.Click -= new CommandEventHandler(CommandClickHandler);
				cmd.ControlValueChanged -= new CommandEventHandler(CommandControlValueChangedHandler);
				
				cmd.MouseHover -= new CommandEventHandler(CommandHoverHandler);
				cmd.MouseLeave -= new CommandEventHandler(CommandMouseLeaveHandler);
				cmd.Popup -= new CommandEventHandler(CommandPopupHandler);
				cmd.CloseUp -= new CommandEventHandler(CommandCloseUpHandler);
				cmd.Closing -= new CommandClosingEventHandler(CommandClosingHandler);
				cmd.RemoveSubCommandClick(new CommandEventHandler(CommandClickHandler));
				cmd.RemoveExpandedHandler(new CommandEventHandler(CommandExpandedHandler));
				cmd.RemoveCollapsedHandler(new CommandEventHandler(CommandCollapsedHandler));
				cmd.RemoveSubCommandControlValueChanged(new CommandEventHandler(CommandControlValueChangedHandler));
				cmd.RemoveSubCommandHover(new CommandEventHandler(CommandHoverHandler));
				cmd.RemoveSubCommandMouseLeave(new CommandEventHandler(CommandMouseLeaveHandler));
				cmd.RemoveSubCommandPopup(new CommandEventHandler(CommandPopupHandler));
				cmd.RemoveSubCommandCloseUp(new CommandEventHandler(CommandCloseUpHandler));
				cmd.HookSubCommandClosing(new CommandClosingEventHandler(CommandClosingHandler));
				cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
				cmd.RemoveCommandAddedHandler(new CommandAddedEventHandler(CommandAddedHandler));
				cmd.RemoveCommandRemovedHandler(new CommandAddedEventHandler(CommandRemovedHandler));
				cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
				cmd.RemoveRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
				cmd.RemoveSubCommandExpanded(new CommandEventHandler(CommandExpandedHandler));
				cmd.RemoveSubCommandCollapsed(new CommandEventHandler(CommandCollapsedHandler));
			}
		}

		/// <summary>
		/// Unhooks every command, then sets _owner and the merge set to null and empties the list
		/// without removal callbacks. Callers that go on using the collection must set _owner
		/// again, as Deserialize and RestoreCommandsDesignState do.
		/// </summary>
		internal void ClearSubEvents()
		{
			foreach (UICommand cmd in List)
			{
				
				cmd.Click -= new CommandEventHandler(CommandClickHandler);
				cmd.ControlValueChanged -= new CommandEventHandler(CommandControlValueChangedHandler);
				
				cmd.MouseHover -= new CommandEventHandler(CommandHoverHandler);
				cmd.MouseLeave -= new CommandEventHandler(CommandMouseLeaveHandler);
				cmd.Popup -= new CommandEventHandler(CommandPopupHandler);
				cmd.CloseUp -= new CommandEventHandler(CommandCloseUpHandler);
				cmd.Closing -= new CommandClosingEventHandler(CommandClosingHandler);
				cmd.RemoveSubCommandClick(new CommandEventHandler(CommandClickHandler));
				cmd.RemoveExpandedHandler(new CommandEventHandler(CommandExpandedHandler));
				cmd.RemoveCollapsedHandler(new CommandEventHandler(CommandCollapsedHandler));
				cmd.RemoveSubCommandControlValueChanged(new CommandEventHandler(CommandControlValueChangedHandler));
				cmd.RemoveSubCommandHover(new CommandEventHandler(CommandHoverHandler));
				cmd.RemoveSubCommandMouseLeave(new CommandEventHandler(CommandMouseLeaveHandler));
				cmd.RemoveSubCommandPopup(new CommandEventHandler(CommandPopupHandler));
				cmd.RemoveSubCommandCloseUp(new CommandEventHandler(CommandCloseUpHandler));
				cmd.HookSubCommandClosing(new CommandClosingEventHandler(CommandClosingHandler));
				cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
				cmd.RemoveCommandAddedHandler(new CommandAddedEventHandler(CommandAddedHandler));
				cmd.RemoveCommandRemovedHandler(new CommandAddedEventHandler(CommandRemovedHandler));
				cmd.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
				cmd.RemoveRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
				cmd.RemoveSubCommandExpanded(new CommandEventHandler(CommandExpandedHandler));
				cmd.RemoveSubCommandCollapsed(new CommandEventHandler(CommandCollapsedHandler));
			}
				
			_owner = null;
			mergedCommandBars = null;
			InnerList.Clear();
		}

		/// <summary>
		/// Inserts a command at the specified location
		/// </summary>
		/// <param name="index">The location to insert the command</param>
		/// <param name="command">The command</param>
		public void Insert(int index, UICommand command)
		{
			// Same checks and registration as Add, with the replacement command inserted at index
			// instead of appended.
			if (Contains(command))
				throw new InvalidOperationException("Command is already contained in the command list.");
			if (_owner is UICommand)
			{
				UICommand owner = (UICommand) _owner;
				if (owner == command.BaseCommand || owner == command)
					throw new InvalidOperationException("A recursive reference to a command is not allowed.");
				if (owner != null)
				{
					foreach (UICommand subCmd in command.Commands)
					{
						if (subCmd.BaseCommand == owner)
							throw new InvalidOperationException("A recursive reference is not allowed " + owner.Key + " was referenced by " + command.Key + ".");
					}
				}

			}
			if (command.IsMergedCommand && !(_owner is UIContextMenu))
			{
				AddToMergedCommands(command);
			}
			else if (!_owner.IsInitializing)
			{
				if (_owner is UICommandManager)
				{
					if (!((UICommandManager) _owner).AddNewCommand(command, command.Key))
						throw new ArgumentException(string.Format("Key '{0}' already exists in collection.", command.Key));
					if (command.BaseCommand != null)
						throw new InvalidOperationException("The base command cannot be changed associated in a UICommandManager.");
					
					foreach (UICommand cmd in command.Commands)
					{
						if (cmd.BaseCommand == null)
						{
							if (cmd.CommandType == CommandType.Separator)
								cmd.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
						}
						else
						{
							if (cmd.BaseCommand.CommandManager == null)
								Add(cmd.BaseCommand);
						}
							
					}
						
				}
				else
				{
					if (command.BaseCommand != null)
					{
						// copy to the command to the commandmanager if it doesn't already exist
						if (command.BaseCommand.CommandManager == null && _owner.GetCommandManager() != null )
							_owner.GetCommandManager().Commands.Add(command.BaseCommand);
					}
					else
					{
						if (_owner.GetCommandManager() != null)
						{
							if (command.CommandType == CommandType.Separator)
							{
								command.SetDefaultResId(_owner.GetCommandManager().GetDefaultSeparatorResource());
							}
							else if (command.Key.Length > 0)
							{
								UICommand cmd = _owner.GetCommandManager().Commands.GetByKey(command.Key);
								if (cmd != null && command != cmd)
								{
									command.BindTo(cmd);
								}
								else
								{
									UICommand newCmd = new UICommand(command);
									Insert(index, newCmd);
									return;
								}
									
							
							}
							else
							{
								UICommand newCmd = new UICommand(command);
								Insert(index, newCmd);
								return;
							}
								
						}
					}
				}
			}
			
			// An index past the end is clamped, so 10 in a list of 3 inserts at 3; a negative
			// index is left to List.Insert, which throws.
			if (index > List.Count)
				index = List.Count;

			List.Insert(index, command);
		}

		/// <summary>
		/// Swaps one command for another at the same position. The indexer set does not run the
		/// insert or remove callbacks, so events are moved over here by hand. oldCommand must be in
		/// the list, otherwise the index is -1 and the indexer throws.
		/// </summary>
		internal void Replace(UICommand oldCommand, UICommand newCommand)
		{
			RemoveEvents(oldCommand);
			int index = List.IndexOf(oldCommand);
			List[index] = newCommand;
			AddEvents(newCommand);

			
		}


        
		/// <summary>
		/// Removes the command from the list
		/// </summary>
		/// <param name="command">The command to remove</param>
		public void Remove(UICommand command)
		{
			// List.Remove throws when the command is not in the list; otherwise OnRemoveComplete
			// runs.
			List.Remove(command);
		}

		/// <summary>
		/// Removed the command found at the specified index
		/// </summary>
		/// <param name="index">The index location to remove the command</param>
		public void RemoveAt(int index)
		{
			// The int indexer throws for an index out of range.
			this.Remove(this[index]);
		}

		/// <summary>
		/// Determines if the command is contained within the list of commands
		/// </summary>
		/// <param name="command">The command</param>
		/// <returns>True if the command is contained within the list</returns>
		public bool Contains(UICommand command)
		{
			return List.Contains(command);
		}

		/// <summary>
		/// Determines if the key maps to a UICommand in the list of commands
		/// using an Ordinal(Case Insensitive) comparison
		/// </summary>
		/// <param name="key">The key to use for the search</param>
		/// <returns>True if the UICommand is contained within the list</returns>
		public bool Contains(string key) 
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			foreach (UICommand cmd in this) 
			{
				// Case-insensitive comparison using the invariant culture.
				if (string.Compare(cmd.Key, key, true , ci) == 0) 
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Allows to get a command from a collection using a specific index value.
		/// </summary>
		/// <param name="index">Index value of the command to retrieve.</param>
		/// <returns>The command at the specified index.</returns>
		public UICommand this[int index] 
		{
			get 
			{
				return (UICommand) List[index];
			}
		}

		/// <summary>
		/// Returns the command that matches the specified key using an Ordinal(Case Insensitive) comparison
		/// </summary>
		/// <param name="key">The key to use in searching for the UICommand</param>
		/// <returns>The command with the matching key</returns>
		public UICommand this[string key] 
		{
			get 
			{
				CultureInfo ci = CultureInfo.InvariantCulture;
				foreach (UICommand cmd in List) 
				{
					if (string.Compare(key, cmd.Key, true, ci) == 0) 
					{
						return cmd;
					}
				}
				// Unlike GetByKey, this throws when no key matches.
				throw new ArgumentOutOfRangeException("Object with key \"" + key + "\" cannot be found in collection.");
			}
		}

		/// <summary>
		/// Matches against Name rather than Key; an empty key always gives null.
		/// </summary>
		internal UICommand GetByName(string key)
		{
			if (key.Length == 0)
				return null;

			CultureInfo ci = CultureInfo.InvariantCulture;
			foreach (UICommand cmd in List) 
			{
				if (string.Compare(key, cmd.Name, true, ci) == 0) 
				{
					return cmd;
				}
			}
			return null;
		}

        internal UICommand TryToGetCommand(UICommand command)
        {
            foreach (UICommand cmd in List)
            {
                // Uses Equals rather than reference identity to find the match.
                if (cmd.Equals(command))
                {
                    return cmd;
                }
            }
            return null;
        }


        /// <summary>
        /// Case-insensitive, invariant-culture key search; returns the first match or null.
        /// </summary>
        internal UICommand GetByKey(string key)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (UICommand cmd in List)
            {
                if (string.Compare(key, cmd.Key, true, ci) == 0)
                {
                    return cmd;
                }
            }
            return null;
        }

        internal UICommand GetByIdName(string name)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (UICommand cmd in List)
            {
                if (string.Compare(name, cmd.GetIdName(), true, ci) == 0)
                {
                    return cmd;
                }
            }
            return null;
        }

		internal UICommand GetByTag(object tag)
		{
			foreach (UICommand cmd in List) 
			{
				// Matches by reference, not by Equals.
				if (tag == cmd.Tag) 
					return cmd;				
			}
			return null;
		}

		/// <summary>
		/// Called after an insert operation has been performed
		/// </summary>
		/// <param name="index">The location the command was inserted</param>
		/// <param name="value">The command</param>
		protected override void OnInsertComplete(int index, object value)
		{
			UICommand command = (UICommand) value;
			if (_owner is UICommandManager)
			{
				command.commandManager = (UICommandManager) _owner;				
			}
			AddEvents(command);
			
			UICommand ownerCommand = null;
			if (_owner is UICommand)
				ownerCommand = _owner as UICommand;

			this.UpdateCommandIndexes();
			CommandAddedEventArgs e = new CommandAddedEventArgs(command, ownerCommand);
			_owner.OnCommandAdded(e);

			if (command.Container == null)
			{
				if (_owner.OwnerSite != null)
				{
					IContainer container = _owner.OwnerSite.Container;
					if (container != null)
					{
						string cmdName = GetNameForCommand(command);

                        UICommandManager cm = _owner.GetCommandManager();
                        // Commands are sited only when there is no manager or the manager allows
                        // sited commands; an empty generated name lets the container pick one.
                        if (cm == null || cm.CommandsHaveSite())
                        {
                            if (cmdName.Length > 0)
                                container.Add(command, cmdName);
                            else
                                container.Add(command);                            
                        }
					}
				}
			}
			// A site name, when present, overrides the command's Name.
			if (command.Site != null)
				if (command.Site.Name != null)
					if (command.Site.Name.Length > 0)
						command.Name = command.Site.Name;

			AddPrivate(index, command, false);
		}

		/// 
		///  Generates a name for the designer component
		///	    if the command has a 
		///		a) key		-> use the key name
		///		b) sep		-> sep
		///		c) no key   -> 'cmd'
		///	
		///	 Requirements
		///         * Make sure the Generates key names do not get duplicated (CreateName ensures this)
		///			* Duplicate keys are completely illegal in DesignerFramework so we need to take care of this
		private string GetNameForCommand(UICommand command)
		{
			// Without an INameCreationService the result is "", and OnInsertComplete then lets the
			// container name the command.
			string baseName = command.Key;
			if (baseName.Length == 0)
			{
				if (command.IsSeparator())
					baseName = "Separator";
				else if (command.Name.Length > 0)
					baseName = command.Name;
				else
					baseName = "cmd";
			}
			
			string nameSeed = baseName;

			INameCreationService nc = (INameCreationService) _owner.OwnerSite.GetService(typeof(INameCreationService));
			if (nc != null)
			{
				// A leading digit, or any character that is not a letter, digit or underscore,
				// makes the service create a default name instead.
				if (char.IsNumber(baseName,0))
				{
					return nc.CreateName(_owner.OwnerSite.Container, typeof(UICommand));
				}

				for (int i = 0; i < baseName.Length; i++)
				{
					if (!char.IsLetterOrDigit(baseName,i))
					{
						string g = baseName.Substring(i,1);
						if  (g != "_")
						{
							return nc.CreateName(_owner.OwnerSite.Container, typeof(UICommand));
						}
					}
				}

				if (baseName.IndexOf("^", 0, baseName.Length) != -1 )
				{
					return nc.CreateName(_owner.OwnerSite.Container, typeof(UICommand));
				}

				if (baseName.IndexOf("&", 0, baseName.Length) != -1 )
				{
					return nc.CreateName(_owner.OwnerSite.Container, typeof(UICommand));
				}

				if (baseName.IndexOf(" ", 0 ,baseName.Length) != -1)
				{
					return nc.CreateName(_owner.OwnerSite.Container, typeof(UICommand));
				}
				int count = 1;
				// Non-manager owners append "_": key "Open" on a toolbar first tries "Open_". If
				// that is taken, it tries "Open2", "Open3" and so on, without the underscore.
				if (!(_owner is UICommandManager))
					nameSeed = nameSeed + "_";
					
                try
                {
                    while (!nc.IsValidName(nameSeed))
                    {
                        count++;
                        nameSeed = baseName + count.ToString();
                    }
                }
                catch 
                {
                    //ignore
                }

				// Keeps numbering until the manager also accepts the name for this command.
				while (_owner.GetCommandManager() != null && !_owner.GetCommandManager().IsValidKey(command, nameSeed))
				{
					count++;
					nameSeed = baseName + count.ToString();
				}
			}
			else
			{
				return "";
			}
			return nameSeed;
		}

		/// <summary>
		/// Rejects nameSeed when another command's Name equals it, ignoring case. With
		/// checkChildren it checks one level of sub-commands too, since the inner call passes
		/// false.
		/// </summary>
		internal bool IsValidKey(UICommand command, string nameSeed, bool checkChildren)
		{
			foreach (UICommand cmd in this)
			{
				if (command == cmd)
					continue;
					
				if (string.Compare(cmd.Name, nameSeed, true) == 0)
					return false;
							
				if (checkChildren) 
				{
					if (!cmd.Commands.IsValidKey(command, nameSeed, false)) 
						return false;
				}
			}
			return true;
		}

		internal void DetachCommands()
		{
			// Unhooks the merge-removal handler and takes each command out of its designer
			// container; the list itself is left unchanged.
			foreach (UICommand command in List)
			{
				
				command.RemoveRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
				if (command.Container != null)
					command.Container.Remove(command);	
				
			}
		}

		internal void AttachMergeHandlers()
		{
			foreach (UICommand command in List)
			{
				command.AddRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
			}
		}
		/// <summary>
		/// Hooks the handlers that forward this command's events to the owner. Merged commands get
		/// no merge-removal handler.
		/// </summary>
		private void AddEvents(UICommand command)
		{
			
			command.Click += new CommandEventHandler(CommandClickHandler);
			command.ControlValueChanged += new CommandEventHandler(CommandControlValueChangedHandler);
			command.MouseHover += new CommandEventHandler(CommandHoverHandler);
			command.MouseLeave += new CommandEventHandler(CommandMouseLeaveHandler);
			command.Popup += new CommandEventHandler(CommandPopupHandler);
			command.CloseUp += new CommandEventHandler(CommandCloseUpHandler);
            command.Closing += new CommandClosingEventHandler(CommandClosingHandler);
			command.AddInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
            if (!command.IsMergedCommand)
                command.AddRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
			
			//Subscribed when not part of a commandmanager
			//If it is a commandmanager irs events will be part of its parent i.e. in the commandstrip
				
			if (!(_owner is UICommandManager))
			{
				command.AddSubCommandClick(new CommandEventHandler(CommandClickHandler));
				command.AddSubCommandHover(new CommandEventHandler(CommandHoverHandler));
				command.AddSubCommandMouseLeave(new CommandEventHandler(CommandMouseLeaveHandler));
				command.AddSubCommandPopup(new CommandEventHandler(CommandPopupHandler));
				command.AddSubCommandCloseUp(new CommandEventHandler(CommandCloseUpHandler));
				command.HookSubCommandClosing(new CommandClosingEventHandler(CommandClosingHandler));
				command.AddSubCommandControlValueChanged(new CommandEventHandler(CommandControlValueChangedHandler));
				command.AddSubCommandExpanded(new CommandEventHandler(CommandExpandedHandler));
				command.AddSubCommandCollapsed(new CommandEventHandler(CommandCollapsedHandler));
				command.AddExpandedHandler(new CommandEventHandler(CommandExpandedHandler));
				command.AddCollapsedHandler(new CommandEventHandler(CommandCollapsedHandler));
			}
			command.AddCommandAddedHandler(new CommandAddedEventHandler(CommandAddedHandler));
			command.AddCommandRemovedHandler(new CommandAddedEventHandler(CommandRemovedHandler));
		}

		/// <summary>
		/// Removes all events, releasing the command collection instance from holding references
		/// </summary>
		/// <param name="command">The command to remove event handlers from the list</param>
		private void RemoveEvents(UICommand command)
		{
			command.Click -= new CommandEventHandler(CommandClickHandler);
			command.ControlValueChanged -= new CommandEventHandler(CommandControlValueChangedHandler);
			command.MouseHover -= new CommandEventHandler(CommandHoverHandler);
			command.MouseLeave -= new CommandEventHandler(CommandMouseLeaveHandler);
			command.Popup -= new CommandEventHandler(CommandPopupHandler);
			command.CloseUp -= new CommandEventHandler(CommandCloseUpHandler);
			command.Closing -= new CommandClosingEventHandler(CommandClosingHandler);
			command.RemoveSubCommandClick(new CommandEventHandler(CommandClickHandler));
			command.RemoveExpandedHandler(new CommandEventHandler(CommandExpandedHandler));
			command.RemoveCollapsedHandler(new CommandEventHandler(CommandCollapsedHandler));
			command.RemoveSubCommandControlValueChanged(new CommandEventHandler(CommandControlValueChangedHandler));
			command.RemoveSubCommandHover(new CommandEventHandler(CommandHoverHandler));
			command.RemoveSubCommandMouseLeave(new CommandEventHandler(CommandMouseLeaveHandler));
			command.RemoveSubCommandPopup(new CommandEventHandler(CommandPopupHandler));
			command.RemoveSubCommandCloseUp(new CommandEventHandler(CommandCloseUpHandler));
			command.HookSubCommandClosing(new CommandClosingEventHandler(CommandClosingHandler));
			command.RemoveInvalidateHandler(new EventHandler(CommandInvalidateCommandHandler));
			command.RemoveCommandAddedHandler(new CommandAddedEventHandler(CommandAddedHandler));
			command.RemoveCommandRemovedHandler(new CommandAddedEventHandler(CommandRemovedHandler));
			command.RemoveRemovedFromMergeHandler(new CommandEventHandler(removeCommandFromMergedCollection));
			command.RemoveSubCommandExpanded(new CommandEventHandler(CommandExpandedHandler));
			command.RemoveSubCommandCollapsed(new CommandEventHandler(CommandCollapsedHandler));
		}

		/// <summary>
		/// Called after a remove operation has been performed
		/// </summary>
		/// <param name="index">The location in the list to remove</param>
		/// <param name="value">The command</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			
			UICommand command = (UICommand) value;

			// A command with no base command that belongs to a manager is disposed and the method
			// returns. It skips the unhooking, the owner notification and the renumbering below.
			if (command.BaseCommand == null && command.commandManager != null)
			{
				command.Dispose();
				return;
			}
			if (_owner is UICommandManager)
			{
				command.commandManager = null;
			}				
			RemoveEvents(command);
			
			UICommand ownerCommand = null;
			if (_owner is UICommand)
				ownerCommand = _owner as UICommand;
			CommandAddedEventArgs e = new CommandAddedEventArgs(command, ownerCommand);
			_owner.OnCommandRemoved(e);
			if (command.Container != null)
				command.Container.Remove(command);	

			//In the context of a command bar,
			//If a command gets removed the index's of the next items get affected
			UpdateCommandIndexes();
			AddPrivate(index, command, true);
		}
		
		/// <summary>
		/// This method sets the index property of an added command.
		/// This needs to be performed when a command is inserted in the middle of the list
		/// or  removed from the middle of the list
		/// </summary>
		/// <param name="index">the location of the command added to the collection</param>
		/// <param name="command">The command</param>
		/// <param name="decrement">True if the command was removed from the collection</param>
		private void AddPrivate(int index, UICommand command, bool decrement)
		{
			
			if (isCommandCollectionChanged)
			{
				foreach (UICommand cmd in List)
				{
					if (cmd.GetIndex() != -1)
					{													 
						if (decrement)
						{
							if (cmd.GetIndex() >= index)
								if (command != cmd)
									cmd.SetIndex(cmd.GetIndex() - 1);	
						}
						else
						{
							if (cmd.GetIndex() >= index)
								if (command != cmd)
									cmd.SetIndex(cmd.GetIndex() + 1);
						}		
					}
				}
				// The moved command takes the position as its index only during a merge.
				if (isUpdated)
					command.SetIndex(index);		
			}

		}

		internal void UpdateCommandIndexes()
		{
			// Sets each command's CmdIndex to its list position, the value the merge sorts rely
			// on.
			for (int i = 0; i < Count; i++)
			{	
				UICommand cmd = (UICommand) List[i];
				cmd.SetCmdIndex(i);
			}
		}

		private void CommandHoverHandler(object sender, CommandEventArgs e)
		{
			// Each handler below forwards the command's event to the owner.
			_owner.OnCommandHover(e);
		}

		private void CommandMouseLeaveHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandMouseLeave(e);
		}

		private void CommandClickHandler(object sender, CommandEventArgs e)
		{
			//this happens during a commandManager.RemoveAll ecent
			if (_owner != null)
				_owner.OnCommandClicked(e);
		}

		private void CommandPopupHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandPopUp(e);
		}

		private void CommandCloseUpHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandCloseUp(e);
		}

		private void CommandClosingHandler(object sender, CommandClosingEventArgs e)
		{
			_owner.OnCommandClosing(e);
		}

		private void CommandInvalidateCommandHandler(object sender, EventArgs e)
		{
			_owner.OnInvalidateCommand();
		}

		private void CommandCollapsedHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandCollapsed(e);
		}

		private void CommandExpandedHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandExpanded(e);
		}

		private void removeCommandFromMergedCollection(object sender, CommandEventArgs e)
		{	
			// Removes a command that left a merge without shifting the other indexes;
			// OnRemoveComplete still runs.
			if (Contains(e.Command))
			{
                this.isCommandCollectionChanged = false;
				List.Remove(e.Command);
                this.isCommandCollectionChanged = true;
			}
		}

		private void CommandControlValueChangedHandler(object sender, CommandEventArgs e)
		{
			_owner.OnCommandControlValueChanged(e);
		}

		private void CommandAddedHandler(object sender, CommandAddedEventArgs e)
		{
			if (_owner != null)
				_owner.OnCommandAdded(e);
		}

		private void CommandRemovedHandler(object sender, CommandAddedEventArgs e)
		{
			if (_owner != null)
				_owner.OnCommandRemoved(e);
		}



		/// <summary>
		/// Returns a copy of the set of commands stored in the list having similar CategoryName which is equal value passed in.
		/// </summary>
		/// <returns>UICommand[])</returns>
		public UICommand[] GetCommandsByCategory(UICommandCategory category)
		{
			// A null category returns every command; otherwise CategoryName is matched ignoring
			// case with the invariant culture.
			CultureInfo ci = CultureInfo.InvariantCulture;
			ArrayList list = new ArrayList(); 
			foreach (UICommand cmd in this)
			{
				if (category != null)
				{
				if (string.Compare(cmd.CategoryName, category.CategoryName, true , ci) == 0) 
				{
					list.Add(cmd);
				}
				}
				else
				{
					list.Add(cmd);
				}
			}

			UICommand[] commands = new UICommand[list.Count];
			list.CopyTo(commands , 0);
				  
			return commands;
		}

        internal void MoveLeft(int commandIndex)
        {
            // Swaps the command with its left neighbour through the indexer, so no insert or
            // remove callbacks run and CmdIndex values are not renumbered. An index past the end
            // makes the indexer throw.
            if (commandIndex > 0)
            {
                UICommand cmd = (UICommand)List[commandIndex];
                int previousCommandIndex = commandIndex - 1;
                List[commandIndex] = List[previousCommandIndex];
                List[previousCommandIndex] = cmd;
            }
        }

        internal void MoveRight(int commandIndex)
        {
            // Swaps with the right neighbour; an index out of range or on the last command is
            // ignored.
            if (commandIndex >= 0 && commandIndex < List.Count - 1)
            {
                UICommand cmd = (UICommand)List[commandIndex];
                int nextCommandIndex = commandIndex + 1;
                List[commandIndex] = List[nextCommandIndex];
                List[nextCommandIndex] = cmd;
            }
        }
	}
}
