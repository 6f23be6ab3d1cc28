using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// A collection of <see cref="UICommand"/> objects.
	/// </summary>
	public partial class UICommandCollection :System.Collections.CollectionBase, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Set only through the two-argument constructor; when true, Serialize writes entries by
		/// position ("C0", "C1", ...) even if the owner is a UICommandManager.
		/// </summary>
		private bool PermanentCollection = false;
		/// <summary>
		/// Guards CopyCommandStructure against re-entry and, while true, makes
		/// UpdateOrderAndInternalProperties also set the Index of the inserted or removed command;
		/// RestoreInstanceBackup resets it.
		/// </summary>
		internal bool commandAdjustment = false;
		/// <summary>
		/// Holds commands whose HasParentLinkToNextItem is true; Add and Insert route them here
		/// instead of into List, and it is created lazily as a merged collection.
		/// </summary>
		internal UICommandCollection advancedCommandCollection = null;
        /// <summary>
        /// When false, UpdateOrderAndInternalProperties does nothing, so internal adds and removes
        /// skip the Index shifting that public changes get.
        /// </summary>
        private bool addCommands = true;
        /// <summary>
        /// Snapshot of cloned commands made by CreateInstanceBackup, written under "OC" and put
        /// back into the list by SaveInstanceBackup.
        /// </summary>
        internal UICommandCollection instanceBackup = null;
		/// <summary>
		/// Receives every forwarded command event; ClearInternal sets it to null, so callers that
		/// clear and refill must save and restore it.
		/// </summary>
		internal ICommandOwner owner = null;


        #region IJanusLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            // Matches the "C" prefix that Deserialize and the positional branch of Serialize use
            // for entry names.
            get { return "C"; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Reads entries "C0", "C1", ... until the first missing number, so a gap ends the list.
        /// Every entry is read before the list is cleared, so a lookup can still find and reuse a
        /// command that is already present.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int n = 0;
            PropertyValue value = reader["C" + n];
            ArrayList list = new ArrayList();
            while (value != null)
            {
                JanusLayoutReader readerValue = value.GetLayoutReader();
                // The "K" value of each entry is matched against command Name, case-insensitively,
                // by GetCommandByName; an empty value gives null and a new UICommand.
                string key = (string)JanusLayoutReader.GetPropertyValue(readerValue, "K", typeof(string), "");
                UICommand c = GetCommandByName(key);
                if (c == null)
                {
                    c = new UICommand();
                }
                value.DeserializeObject(c);
                list.Add(c);
                // Passes the entry's position n, so the command's index matches its place in the
                // rebuilt list.
                c.UpdateIndex(n);
                n++;
                value = reader["C" + n];
            }

            // ClearInternal nulls owner and advancedCommandCollection; only owner is put back
            // here.
            ICommandOwner oldOwner = this.owner;
            this.ClearInternal();
            this.owner = oldOwner;

            foreach (UICommand commandItem in list)
            {
                // AddInternal skips Add's validation and binding, but OnInsertComplete still runs,
                // so each command is rewired to this collection's owner.
                this.AddInternal(commandItem);
            }

        }

        /// <summary>
        /// Positions count every command in List, so with three commands the entries are C0, C1 and
        /// C2.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int n = 0;
            foreach (UICommand c in this.List)
            {
                // A non-merged collection owned by the manager writes each command under its Key;
                // every other collection uses the positional "C" names that Deserialize reads.
                if (!this.PermanentCollection && this.owner is UICommandManager)
                {
                    info.AddValue(c.Key, c);
                }
                else
                {
                    info.AddValue("C" + n, c);
                }
                n++;
            }
            if (instanceBackup != null)
            {
                info.AddValue("OC", instanceBackup);
            }

            if (this.advancedCommandCollection != null)
            {
                info.AddValue("AC", this.advancedCommandCollection);
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds advancedCommandCollection from the "AC" entry of value. Any existing advanced
        /// commands are dropped first through InnerList, so no remove events fire and nothing is
        /// disposed.
        /// </summary>
        internal void LoadAdvancedCommands(PropertyValue value)
        {
            JanusLayoutReader reader = value.GetLayoutReader();
            PropertyValue advancedValue = reader["AC"];
            if (this.advancedCommandCollection != null)
            {
                this.advancedCommandCollection.InnerList.Clear();
                this.advancedCommandCollection.owner = this.owner;
            }
            if (advancedValue != null)
            {
                if (this.advancedCommandCollection == null)
                {
                    // Created as a merged collection, so its own Serialize writes positional
                    // entries.
                    this.advancedCommandCollection = new UICommandCollection(this.owner, true);
                }
                JanusLayoutReader commandsReader = advancedValue.GetLayoutReader();
                int n = 0;
                PropertyValue commandValue = commandsReader["C" + n];
                while (commandValue != null)
                {
                    UICommand command = new UICommand();
                    commandValue.DeserializeObject(command);
                    // owner must be set here. With a command manager each loaded command is marked
                    // frequent for the manager's Id; without one it is marked auto-assigned to its
                    // container.
                    if (this.owner.GetCommandManager() != null)
                    {
                        command.SetFrequent(this.owner.GetCommandManager().Id, true);
                    }
                    else
                    {
                        command.SetAutoAssignedToContainer(true);
                    }
                    // Added through InnerList so no insert hooks run: the command is not
                    // subscribed and not put in the designer container.
                    this.advancedCommandCollection.InnerList.Add(command);
                    n++;
                    // Runs after the command is already in the advanced list, with the owner's
                    // command manager, which may be null.
                    command.Deserialize(commandValue, this.owner.GetCommandManager());
                    commandValue = commandsReader["C" + n];
                }
            }
        }

        /// <summary>
        /// Reads the "OC" entry of value and prepares instanceBackup: an existing backup is emptied
        /// through InnerList and re-pointed at this owner, and one is created only when the entry
        /// exists.
        /// </summary>
        internal void LoadInstanceBackup(PropertyValue value)
        {
            JanusLayoutReader reader = value.GetLayoutReader();
            PropertyValue backupValue = reader["OC"];
            if (this.instanceBackup != null)
            {
                this.instanceBackup.InnerList.Clear();
                this.instanceBackup.owner = this.owner;
            }
            if (backupValue != null)
            {
                if (this.instanceBackup == null)
                {
                    this.instanceBackup = new UICommandCollection(this.owner);
                }
                JanusLayoutReader commandsReader = backupValue.GetLayoutReader();
                int n = 0;
                PropertyValue commandValue = commandsReader["C" + n];
            }
        }

		/// <summary>
		/// mergedCollection becomes PermanentCollection, which only affects how Serialize names
		/// entries.
		/// </summary>
		internal UICommandCollection(ICommandOwner owner, bool mergedCollection)
		{
			this.owner = owner;
			PermanentCollection = mergedCollection;
		}

		internal UICommandCollection(ICommandOwner owner)
		{
			this.owner = owner;
		}
    
        /// <summary>
        /// Returns true only when command was in advancedCommandCollection; removal goes through
        /// that collection's Remove, so its OnRemoveComplete runs.
        /// </summary>
        internal bool Unmerge(UICommand command)
        {
            if ((this.advancedCommandCollection != null) && this.advancedCommandCollection.Contains(command))
            {
                this.advancedCommandCollection.Remove(command);
                return true;
            }
            return false;
        }

		/// <summary>
		/// Same renumbering as RecalcIndex: each command's index is set to its current list
		/// position.
		/// </summary>
		private void RecalculateIndex()
		{
			for (int i=0; i < this.List.Count; i++)
			{
				UICommand cmd = (UICommand) this.List[i];
				cmd.UpdateIndex(i);
			}

		}


		/// <summary>
		/// Walks the tree: commands without a BaseCommand have their child collections processed
		/// with the same id, and merge-linked commands have the frequent flag for id cleared.
		/// </summary>
		internal void AttachCommands(Guid id)
		{
			foreach (UICommand cmd in this.List)
			{
				if (cmd.BaseCommand == null)
				{
					cmd.Commands.AttachCommands(id);
				}
				if (cmd.HasParentLinkToNextItem)
				{
					cmd.SetFrequent(id, false);
				}
			}
		}

		/// <summary>
		/// Works on command.Commands rather than on this collection, binding each child to the
		/// manager command with the same Key when one exists.
		/// </summary>
		internal void CopyProperties(UICommand command, UICommandManager bars)
		{
			UICommand cmd;
			foreach (UICommand commandItem in command.Commands)
			{
				cmd = bars.Commands.GetCommandByKey(commandItem.Key);
				if (cmd != null)
				{
					commandItem.BindTo(cmd);
				}
			}
		}


		/// <summary>
		/// Binds this collection's own commands by Key to bars.Commands, marks as merged those that
		/// still have no BaseCommand after binding, then merges advancedCommandCollection in with
		/// no second collection.
		/// </summary>
		internal void CopyProperties(UICommandCollection collection, UICommandManager bars)
		{
			UICommand cmd;
			foreach (UICommand commandItem in this)
			{
				cmd = bars.Commands.GetCommandByKey(commandItem.Key);
				if (cmd != null)
				{
					commandItem.BindTo(cmd);
				}
			}

			foreach (UICommand command in this)
			{
				if (command.BaseCommand == null)
				{
					command.SetMerged(true);
				}
			}

			CopyCommandStructure(null, bars);
		}


		/// <summary>
		/// Merges advancedCommandCollection and bandsCollection into this list. Candidates are
		/// first gathered in newCollection, then applied to this list by each command's MergeType,
		/// and the result is sorted three times. After a full run commandAdjustment stays true, so
		/// further calls return at once until RestoreInstanceBackup resets it.
		/// </summary>
		internal void CopyCommandStructure(UICommandCollection bandsCollection, UICommandManager bars)		{
			if (commandAdjustment) return;

			commandAdjustment = true;

			// A scratch collection with the same owner; its items are added through InnerList, so
			// no events are wired except by Replace.
			UICommandCollection newCollection = new UICommandCollection(this.owner); ;

			if (this.advancedCommandCollection != null)
			{
				// Non-instance advanced commands are kept only if bars has a command with the same
				// key, which they are bound to; instance commands are kept only when no
				// bandsCollection is given. Any other advanced command is left out of the merge.
				foreach (UICommand c in this.advancedCommandCollection)
				{
                    UICommand locatedCmd = bars.Commands.GetCommandByKey(c.Key);
					if ((locatedCmd != null) && !c.IsInstanceCommand())
					{
						c.BindTo(locatedCmd);
						c.SetFrequent(this.owner.GetCommandManager().Id, true);
						newCollection.InnerList.Add(c);
					}    
                    else if (c.IsInstanceCommand() && (bandsCollection == null))
					{						
						c.SetFrequent(this.owner.GetCommandManager().Id, true);
						newCollection.InnerList.Add(c);                        
					}					
				}
			}
			else if ((bandsCollection != null) && (bandsCollection.Count > 0))
			{
				// With no advanced collection, bandsCollection's items are stored as advanced
				// commands and newCollection stays empty until the loop below.
				foreach (UICommand c in bandsCollection)
				{
                    AddAdvancedCommand(c);
				}
			}
			else
			{
				// Nothing to merge: the guard is cleared so a later call can run.
				commandAdjustment = false;
				return;
			}
			
			if (bandsCollection!=null)
			{
				foreach (UICommand c in bandsCollection)
				{
					UICommand cmdAux = newCollection.GetCommandByKey(c.Key);
					if((cmdAux == null) || (c.IsInstanceCommand()))
					{						
						// An instance command already placed in this list is removed with
						// addCommands off, so the other commands' Index values are not shifted;
						// OnRemoveComplete still runs.
						if(c.IsInstanceCommand() && c.IsValidLocation && this.Contains(c))
						{
							addCommands = false;
							this.Remove(c); 
                            addCommands = true;
						}

						c.SetFrequent(this.owner.GetCommandManager().Id, true);
						int pos = bandsCollection.IndexOf(c);
                        // Keeps bandsCollection's order where it can. For example, an item at
                        // position 3 when newCollection holds 2 items is appended at position 2,
                        // while position 1 inserts it before the current second item.
                        if ((pos < 0) || (pos >= newCollection.Count))
                        {
                            newCollection.InnerList.Add(c);
                        }
                        else
                        {
                            newCollection.InnerList.Insert(bandsCollection.IndexOf(c), c);
                        }

					}
					else
					{
						c.SetFrequent(this.owner.GetCommandManager().Id, true);
						// A same-key entry already in newCollection is swapped for the band's
						// command at the same position.
						newCollection.Replace(cmdAux, c);
					}
				}
			}

			this.RecalculateIndex();

			// The merge below appends and replaces without shifting Index values; RecalcIndex
			// after the sorts renumbers everything.
			addCommands = false;

			foreach(UICommand cmd in newCollection)
			{
				CommandMergeType mergeType = cmd.MergeType;
				
					
				UICommand myCmd=this.GetCommandByKey(cmd.Key);
				if(myCmd!=null)
				{
					// Default takes its merge type from the command already in this collection
					// with the same key.
					if(mergeType == CommandMergeType.Default)
                        mergeType=myCmd.MergeType;
				}
				else
				{
					// A command with no same-key match here is marked frequent before the merge
					// type decides whether it is added.
					cmd.SetFrequent(this.owner.GetCommandManager().Id, true);
				}

				if(cmd.IsInstanceCommand())
				{
					// Instance commands are always appended, whatever their own MergeType says.
					mergeType=CommandMergeType.Add;
					cmd.SetFrequent(this.owner.GetCommandManager().Id, true);
				}

				switch(mergeType)
				{
					case CommandMergeType.Add:
                        this.List.Add(cmd);
						break;
					// Hide leaves cmd out of the list; the existing command is marked merged and
					// cmd records it in CurrentBoundCommand so RestoreInstanceBackup can unmark
					// it.
					case CommandMergeType.Hide:
						if(myCmd!=null && !this.Contains(cmd))
						{							
							myCmd.SetMerged(true);
							cmd.CurrentBoundCommand = myCmd;
						}
						break;
					// MergeItems merges cmd's children into the matching command's child
					// collection by a recursive call on that collection.
					case CommandMergeType.MergeItems:
						if(myCmd!=null)
							myCmd.Commands.CopyCommandStructure(cmd.Commands, bars);
						else
							this.List.Add(cmd);
						break;
					default:
						if(myCmd!=null)
						{
							// Replace and any other type swap the existing command for cmd in
							// place, keeping the original in CurrentBoundCommand so
							// RestoreInstanceBackup can return it. Nothing changes if cmd is
							// already here.
							if(!this.Contains(cmd))
							{
								cmd.CurrentBoundCommand = myCmd;
								Replace(myCmd, cmd);
							}
						}
						else
							this.List.Add(cmd);
						break;
				}
			}
			addCommands = true;
		
			// Three stable-index passes: each sort is followed by RecalcIndex so the stored
			// indices match the order that sort produced before the next comparer runs.
			JNSCQ commandComparer = new JNSCQ(this);
			this.InnerList.Sort(commandComparer);
			RecalcIndex();

			Janus.Windows.UI.Internal.JNSCP visibleComparer = new Janus.Windows.UI.Internal.JNSCP(this);
			this.InnerList.Sort(visibleComparer);
			RecalcIndex();

			JNSCR sortComparer = new JNSCR(this);
			this.InnerList.Sort(sortComparer);
			RecalcIndex();
		}

		/// <summary>
		/// Sorts with the JNSCP comparer built on this collection and renumbers indices to match.
		/// </summary>
		internal void InnerListSort()
		{						
			Janus.Windows.UI.Internal.JNSCP comparer = new Janus.Windows.UI.Internal.JNSCP(this);
			this.InnerList.Sort(comparer);
			
			RecalcIndex();
		}

		/// <summary>
		/// Searches the collection for a command using its index.
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public int IndexOf(UICommand cmd)
		{
			return this.List.IndexOf(cmd);
		}

		/// <summary>
		/// Gets the command that is default for the commands of type Form.
		/// </summary>
		/// <returns></returns>
		public UICommand GetDefaultCommand()
		{
			foreach (UICommand cmd in this.List)
			{
				if (cmd.RuntimeDefaultItem)
				{
					return cmd;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a new collection holding this list without what CopyCommandStructure merged in.
		/// Commands not linked by merge are unmarked and kept. Merged commands are left out; any
		/// command they replaced is returned, and any command they hid is only unmarked. This
		/// list's own membership is not changed.
		/// </summary>
		internal UICommandCollection RestoreInstanceBackup()
		{
			commandAdjustment = false;
			UICommandCollection result = new UICommandCollection(this.owner);
			// Only disables Index shifting; result.Add still runs all of Add's validation and
			// binding for each command.
			result.addCommands = false;
			int i;
			UICommand cmd;
			for (i=0; i < this.Count; i++)
			{
				cmd = (UICommand) this.List[i];
				if (!cmd.HasParentLinkToNextItem)
				{
					cmd.SetMerged(false);
					result.Add(cmd);
				}
				else
				{
					// CurrentBoundCommand is the link set during the merge for Hide and
					// Replace-style types; clearing it here breaks that link for the next merge.
					if (cmd.CurrentBoundCommand != null)
					{
						if (cmd.MergeType == CommandMergeType.Hide)
						{
							cmd.CurrentBoundCommand.SetMerged(false);
						}
						else
						{
							result.Add(cmd.CurrentBoundCommand);
						}
						cmd.CurrentBoundCommand = null;
                        cmd.SetFrequent(this.owner.GetCommandManager().Id, false);
					}
					else
					{
						cmd.SetFrequent(this.owner.GetCommandManager().Id, false);
					}
				}
			}

			result.addCommands = true;
			// The restored collection shares the same advancedCommandCollection object, so a later
			// merge can run again from it.
			result.advancedCommandCollection = this.advancedCommandCollection;

			// The JNSCO comparer is built on this collection, not on result; RecalcIndex then
			// renumbers result in its sorted order.
			JNSCO sortComparer = new JNSCO(this);
			result.InnerList.Sort(sortComparer);
			result.RecalcIndex();

			return result;
		}


		/// <summary>
		/// Replaces the current commands with those in instanceBackup, if one exists. A
		/// UICommandBar owner has its controls cleared first; the list is emptied without events
		/// and takes the backup's owner.
		/// </summary>
		internal void SaveInstanceBackup()
		{
			if (this.instanceBackup != null)
			{
				if (this.owner is UICommandBar)
				{
					((UICommandBar)this.owner).Controls.Clear();
				}

				this.ClearInternal();
				owner = instanceBackup.owner;
				if (this.owner.GetCommandManager() != null)
				{
					// Updates are suspended while the commands are re-added one by one, then
					// resumed with a single InvalidateCommandBars.
					this.owner.GetCommandManager().SuspendUpdates = true;
				}

				foreach (UICommand command in this.instanceBackup)
				{
					this.AddInternal(command);
				}

				if (this.owner.GetCommandManager() != null)
				{
					this.owner.GetCommandManager().SuspendUpdates = false;
					this.owner.GetCommandManager().InvalidateCommandBars();
				}
			}
		}


		internal void CreateInstanceBackup()
		{
			// The backup holds clones, so later changes to the live commands do not reach it.
			this.instanceBackup = DoCloneCommandCollection();
		}

		/// <summary>
		/// Removes all elements from the collection.
		/// </summary>
		public void Clear()
		{
			// i-- then i++ leaves i at 0, so each pass removes the first command through Remove,
			// firing OnRemoveComplete for it, until the list is empty.
			for (int i=0; i < this.List.Count; i--, i++)
			{
				UICommand cmd = (UICommand) this.List[i];
				this.Remove(cmd);
			}
		}

		/// <summary>
		/// Unwires this collection's handlers from every command and empties InnerList;
		/// InnerList.Clear runs no CollectionBase hooks, so commands are neither disposed nor
		/// removed from the designer container, and owner is not told.
		/// </summary>
		internal void ClearWithoutInvalidation()
		{
			foreach (UICommand cmd in this.List)
			{
				cmd.Click -= new CommandEventHandler(this.OnCommandClick);
				cmd.ControlValueChanged -= new CommandEventHandler(this.OnCommandControlValueChanged);
				cmd.CommandControlValueChanged -= new CommandEventHandler(this.OnCommandControlValueChanged);
				cmd.MouseHover -= new CommandEventHandler(this.OnCommandHover);
				cmd.MouseLeave -= new CommandEventHandler(this.OnCommandMouseLeave);
				cmd.Popup -= new CommandEventHandler(this.OnCommandPopup);
				cmd.CloseUp -= new CommandEventHandler(this.OnCommandCloseUp);
				cmd.CommandDisposing -= new CommandEventHandler(this.OnRemoveCommand);
				cmd.CommandClicked -= new CommandEventHandler(this.OnCommandClick);
				cmd.CommandHover -= new CommandEventHandler(this.OnCommandHover);
				cmd.CommandMouseLeave -= new CommandEventHandler(this.OnCommandMouseLeave);
				cmd.Expanding -= new CommandEventHandler(this.OnChildCommandExpanded);
				cmd.Collapsing -= new CommandEventHandler(this.OnChildCommandCollapsed);
				cmd.CommandInvalidated -= new EventHandler(this.OnInvalidateCommand);
				cmd.CommandExpanded -= new CommandEventHandler(this.OnChildCommandExpanded);
				cmd.CommandCollapsed -= new CommandEventHandler(this.OnChildCommandCollapsed);
				cmd.CommandAdded -= new CommandCollectionEventHandler(this.OnChildCommandAdded);
				cmd.CommandRemoved -= new CommandCollectionEventHandler(this.OnChildCommandRemoved);
				cmd.CommandPopUp -= new CommandEventHandler(this.OnCommandPopup);
				cmd.CommandCloseUp -= new CommandEventHandler(this.OnCommandCloseUp);
				cmd.CommandInvalidated -= new EventHandler(this.OnInvalidateCommand);
			}
			this.InnerList.Clear();
		}

		/// <summary>
		/// Same unwiring as ClearWithoutInvalidation but also sets owner and
		/// advancedCommandCollection to null; Deserialize and SaveInstanceBackup set owner again
		/// afterwards.
		/// </summary>
		internal void ClearInternal()
		{
			foreach (UICommand cmd in this.List)
			{
				UnsubscribeCommandEvents(cmd);
				cmd.CommandInvalidated -= new EventHandler(this.OnInvalidateCommand);
			}
			this.owner = null;
			this.advancedCommandCollection = null;
			this.InnerList.Clear();
		}

		/// <summary>
		/// Clones go straight into InnerList, so they get no event wiring and no designer
		/// registration until the collection is used through AddInternal or Add.
		/// </summary>
		internal UICommandCollection DoCloneCommandCollection()
		{
			UICommandCollection result = new UICommandCollection(this.owner);

			foreach (UICommand cmd in this.List)
			{
				UICommand cmdAux = cmd.Clone();
				result.InnerList.Add(cmdAux);
			}
			return result;
		}

		/// <summary>
		/// Adds a range of <see cref="UICommand"/> objects to the collection.
		/// </summary>
		/// <param name="commands"></param>
		public void AddRange(UICommand[] commands)
		{
			// Each command goes through Add, so the first one that throws stops the loop and
			// leaves the earlier ones added.
			foreach (UICommand uc in commands)
			{
				this.Add(uc);
			}
		}

		/// <summary>
		/// Creates the advanced collection on first use as a merged collection; a command already
		/// in it, by reference, is ignored, and the add fires no events.
		/// </summary>
		internal void AddAdvancedCommand(UICommand c)
		{
            if (advancedCommandCollection == null)
			{
                advancedCommandCollection = new UICommandCollection(this.owner, true);
			}
            if (advancedCommandCollection.Contains(c))
			{
				return;
			}
            advancedCommandCollection.InnerList.Add(c);
		}

		/// <summary>
		/// Add a separator to the collection.
		/// </summary>
		public UICommand AddSeparator()
		{
			// Goes through Add, so under a non-manager owner with a command manager the separator
			// is bound to the manager's separator command.
			UICommand separator = new UICommand();
			separator.CommandType = CommandType.Separator;
			this.Add(separator);
			return separator;
		}

		/// <summary>
		/// Adds a <see cref="UICommand"/> to the collection.
		/// </summary>
		/// <param name="command">The <see cref="UICommand"/> to add</param>
		public void Add(UICommand command)
		{
			// Rejects the same object twice; a different command with the same Key is checked only
			// by the manager branch below.
			if (this.Contains(command))
			{
				throw new InvalidOperationException("Command is already contained in collection.");
			}

			// A command cannot be a child of itself or of the command it is based on.
			if (this.owner is UICommand)
			{
                UICommand curCmd = (UICommand)this.owner;
                if (curCmd == command.BaseCommand || curCmd == command)
                    throw new InvalidOperationException("Self-inheritance not supported.");
			}
			
			// Merge-linked commands never enter List; they wait in advancedCommandCollection for
			// CopyCommandStructure.
			if (command.HasParentLinkToNextItem)
			{
				this.AddAdvancedCommand(command);
			}
			else
			{
				// While the owner is initializing, all checks and binding are skipped and the
				// command is appended as given.
				if (!this.owner.IsInitializing)
				{
					if (this.owner is UICommandManager)
					{
						// The manager decides whether the key is acceptable; a rejected key is
						// reported as a duplicate.
						if (!((UICommandManager) this.owner).CheckCommandValidation(command, command.Key))
						{
							throw new ArgumentException(String.Format("Command with key: {0} , is already contained in collection.", command.Key));
						}
						if (command.BaseCommand != null)
						{
							throw new InvalidOperationException("This command has already a base command. Commands of CommandManager can not have base commands.");
						}
						// Children of a manager command are prepared as well: unbound separators
						// are bound to the manager's separator command, and a child's base command
						// not yet in a manager is added to this manager.
						foreach (UICommand c in command.Commands)
						{
							if (c.BaseCommand == null)
							{
								if(c.CommandType == CommandType.Separator) c.BindTo(this.owner.GetCommandManager().GetSeparatorCommand());
							}
							else
							{
                                if (c.BaseCommand.CommandManager == null)
                                    this.Add(c.BaseCommand);
							}
						}
					}
					else
					{
						// In a bar or child collection, a base command not yet in any manager is
						// registered in the owner's manager first.
						if (command.BaseCommand != null)
						{
							if (command.BaseCommand.CommandManager == null && this.owner.GetCommandManager() != null)
							{
								this.owner.GetCommandManager().Commands.Add(command.BaseCommand);
							}
						}
						else
						{
							if (this.owner.GetCommandManager() != null)
							{
								if (command.CommandType == CommandType.Separator)
								{
									command.BindTo(this.owner.GetCommandManager().GetSeparatorCommand());
								}
								else if (command.Key.Length > 0)
								{
									UICommand cmd = this.owner.GetCommandManager().Commands.GetCommandByKey(command.Key);
									if (cmd != null && cmd != command)
									{
										command.BindTo(cmd);
									}
									else
									{
										UICommand newCommand = new UICommand(command);
										this.Add(newCommand);
										return;
									}
								}
								else
								{
									UICommand newCommand = new UICommand(command);
									this.Add(newCommand);
									return;
								}
							}
						}
					}
				}
			}

			// Goes through CollectionBase, so OnInsertComplete wires and registers the command.
			this.List.Add(command);
		}

		/// <summary>
		/// Bypasses Add's validation and binding and turns off Index shifting, but OnInsertComplete
		/// still runs.
		/// </summary>
		internal void AddInternal(UICommand c)
		{
			this.addCommands = false;
			this.List.Add(c);
			this.addCommands = true;
		}

		/// <summary>
		/// Adds without any hook: no events, no designer registration, no reindexing.
		/// </summary>
		internal void AddInternal2(UICommand c)
		{
			this.InnerList.Add(c);
		}

		/// <summary>
		/// Inserts a <see cref="UICommand"/> into the collection at the specified index.
		/// </summary>
		/// <param name="index">The index at which the <see cref="UICommand"/> is inserted.</param>
		/// <param name="command">The <see cref="UICommand"/> to insert</param>
		public void Insert(int index, UICommand command)
		{
			if (this.Contains(command))
			{
				throw new InvalidOperationException("Command is already contained in collection.");
			}

			if (this.owner is UICommand)
			{
				UICommand curCmd = (UICommand)this.owner;
				if (curCmd == command.BaseCommand || curCmd == command)
					throw new InvalidOperationException("Self-inheritance not supported.");
			}

			if (command.HasParentLinkToNextItem)
			{
				this.AddAdvancedCommand(command);
			}
			else if (!this.owner.IsInitializing)
			{
				if (this.owner is UICommandManager)
				{
					if (!((UICommandManager) this.owner).CheckCommandValidation(command, command.Key))
					{
						throw new ArgumentException(String.Format("Command with key: {0} , is already contained in collection.", command.Key));
					}
					if (command.BaseCommand != null)
					{
						throw new InvalidOperationException("This command has already a base command. Commands of CommandManager can not have base commands.");
					}
					foreach (UICommand c in command.Commands)
					{
						if (c.BaseCommand == null)
						{
							if (c.CommandType == CommandType.Separator)
							{
								c.BindTo(this.owner.GetCommandManager().GetSeparatorCommand());
							}
						}
						else
						{
							if (c.BaseCommand.CommandManager == null)
							{
								this.Add(c.BaseCommand);
							}
						}
					}
				}
				else
				{
					if (command.BaseCommand != null)
					{
						if (command.BaseCommand.CommandManager == null && this.owner.GetCommandManager() != null)
						{
							this.owner.GetCommandManager().Commands.Add(command.BaseCommand);
						}
					}
					else
					{
						if (this.owner.GetCommandManager() != null)
						{
							if (command.CommandType == CommandType.Separator)
							{
								command.BindTo(this.owner.GetCommandManager().GetSeparatorCommand());
							}
							else if (command.Key.Length > 0)
							{
								UICommand cmd = this.owner.GetCommandManager().Commands.GetCommandByKey(command.Key);
								if (cmd != null && cmd != command)
								{
									command.BindTo(cmd);
								}
								else
								{
									UICommand newCommand = new UICommand(command);
									this.Insert(index, newCommand);
									return;
								}
							}
							else
							{
								UICommand newCommand = new UICommand(command);
								this.Insert(index, newCommand);
								return;
							}
						}
					}
				}
			}
			// An index past the end is clamped to append; a negative index is passed on to
			// List.Insert unchanged.
			if (index > this.List.Count)
			{
				index = this.List.Count;
			}
			this.List.Insert(index, command);
		}


		/// <summary>
		/// origin must be in the list. Setting through the List indexer does not run
		/// OnInsertComplete, so destination is wired by hand here, but it is not announced to
		/// owner, registered in the container or reindexed.
		/// </summary>
		internal void Replace(UICommand origin, UICommand destination)
		{
			this.UnsubscribeCommandEvents(origin);
			int pos = this.List.IndexOf(origin);
			this.List[pos] = (object) destination;
			this.SubscribeCommandEvents(destination);		
		}


		/// <summary>
		/// Removes a <see cref="UICommand"/> from the collection.
		/// </summary>
		/// <param name="command">The <see cref="UICommand"/> to remove</param>
		public void Remove(UICommand command)
		{
			// Goes through CollectionBase, so OnRemoveComplete disposes or unwires the command.
			this.List.Remove(command);
		}

		/// <summary>
		/// Remove a <see cref="UICommand"/> from the collection at a specific index.
		/// </summary>
		/// <param name="index">The index to remove the <see cref="UICommand"/> from the collection at.</param>
		public void RemoveAt(int index)
		{
			// Removes by element rather than by position so the same Remove path and hooks run.
			this.Remove(this[index]);
		}

		/// <summary>
		/// Determines whether the collection contains a <see cref="UICommand"/> or not.
		/// </summary>
		/// <param name="command">The <see cref="UICommand"/> to check if exists in the collection</param>
		/// <returns>True if the collection contains the specified <see cref="UICommand"/>; otherwise, false</returns>
		public bool Contains(UICommand command)
		{
			return this.List.Contains(command);
		}

		/// <summary>
		/// Determines whether the collection contains a <see cref="UICommand"/> with 
		/// the specified key.
		/// </summary>
		/// <param name="key">The key of the command to check.</param>
		/// <returns></returns>
		public bool Contains(string key)
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			foreach (UICommand c in this)
			{
				if (String.Compare(c.Key, key, true, ci) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the <see cref="UICommand"/> at the specified index.
		/// </summary>
		public UICommand this[int index] { get { return (UICommand) this.List[index]; } }

		/// <summary>
		/// Gets the <see cref="UICommand"/> with the specified key.
		/// </summary>
		public UICommand this[string key] 
		{
			// Returns the first case-insensitive match and throws ArgumentOutOfRangeException when
			// no command has the key.
			get 
			{
				System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
				foreach (UICommand c in this)
				{
					if (String.Compare(key, c.Key, true, ci) == 0)
					{
						return c;
					}
				}
				throw new ArgumentOutOfRangeException("key '" + key + "' doesn't not exist in the collection.");
			} 
		}

		/// <summary>
		/// Matches against command Name, not Key, ignoring case; an empty argument returns null
		/// without searching.
		/// </summary>
		internal UICommand GetCommandByName(string Key)
		{
			if (Key.Length == 0)
			{
				return null;
			}
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			foreach (UICommand c in this.List)
			{
				if (String.Compare(Key, c.Name, true, ci) == 0)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Uses UICommand.Equals, so the result depends on how that type defines equality.
		/// </summary>
		internal UICommand FindCommand(UICommand command)
		{
			foreach (UICommand c in this.List)
			{
				if (c.Equals(command))
				{
					return c;
				}
			}
			return null;
		}

		internal UICommand GetCommandByKey(string Key)
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			foreach (UICommand c in this.List)
			{
				if (String.Compare(Key, c.Key, true, ci) == 0)
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// Matches the argument against each command's GetKeyCommand() value, ignoring case.
		/// </summary>
		internal UICommand GetCommandByKeyCommand(string Key)
		{
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			foreach (UICommand c in this.List)
			{
				if (String.Compare(Key, c.GetKeyCommand(), true, ci) == 0)
				{
					return c;
				}
			}
			return null;
		}

		internal UICommand GetCommandByTag(object obj)
		{
			// Reference comparison on object, so two equal values boxed separately do not match.
			foreach (UICommand c in this.List)
			{
				if (obj == c.Tag)
				{
					return c;
				}
			}
			return null;
		}


		/// <summary>
		/// Raises the InsertComplete event.
		/// </summary>
		/// <param name="index">The zero-based index at which the value is inserted.</param>
		/// <param name="value">The Object to insert. value is null for reference types.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			UICommand cmd = (UICommand) value;

			if (this.owner is UICommandManager)
			{
				cmd.CmdManager = (UICommandManager) this.owner;
			}
			cmd.ContainerCommand = this.owner;
        
		    SubscribeCommandEvents(cmd);
			// parent stays null unless the owner is a UICommand, so the event tells listeners
			// whether the command went into a child collection.
			UICommand parent = null;
			if (this.owner is UICommand)
			{
				parent = this.owner as UICommand;
			}
			CommandCollectionEventArgs e = new CommandCollectionEventArgs(cmd, parent);
			this.owner.OnCommandAdded(e);

			// Only commands not yet in a container are registered, and only when the owner is
			// sited in a designer with a container.
			if (cmd.Container == null)
			{
				if (this.owner.OwnerSite != null && this.owner.OwnerSite.Container != null)
				{
					String addName = GetCommandAddingName(cmd);
					// An empty generated name means no INameCreationService was found, so the
					// container chooses the name.
					if (addName.Length > 0)
					{
						this.owner.OwnerSite.Container.Add(cmd, addName);
					}
					else
					{
						this.owner.OwnerSite.Container.Add(cmd);
					}
				}
			}

			if (cmd.Site != null)
			{
				// The designer site's name wins over the command's own Name.
				if (cmd.Site.Name != null && cmd.Site.Name.Length > 0)
				{
					cmd.Name = cmd.Site.Name;
				}
			}
			RecalcIndex();

			UpdateOrderAndInternalProperties(index, cmd, false );
		}
	

		/// <summary>
		/// Starts from Key, or "Instance" for instance commands, or Name, or "Command", and turns
		/// it into a unique component name. Requires owner.OwnerSite, which OnInsertComplete checks
		/// before calling.
		/// </summary>
		private String GetCommandAddingName(UICommand command)
		{
			String name = command.Key;
			
			if (name.Length == 0)
			{
				if (command.IsInstanceCommand())
				{
					name = "Instance";
				}
				else if (command.Name.Length > 0)
				{
					name = command.Name;
				}
				else
				{
					name = (String.Format("Command"));
				}
			}

			string newName = name;
			INameCreationService service = (INameCreationService) this.owner.OwnerSite.GetService(typeof(INameCreationService));
			if (service != null)
			{
				// Names starting with a digit, or containing any character other than a letter,
				// digit or underscore, are handed to the service to generate instead.
				if (Char.IsNumber(name, 0))
				{
					return service.CreateName(this.owner.OwnerSite.Container, typeof(UICommand));
				}

				for (int i = 0; i < name.Length; i++)
				{
					Char c = name[i];
					if (!Char.IsLetterOrDigit(name, i))
					{
						string letter = name.Substring(i , 1);
						if (letter != "_")
							return service.CreateName(this.owner.OwnerSite.Container, typeof(UICommand));
					}
				}

				if (name.IndexOf(" ", 0, name.Length) != -1)
				{
					return service.CreateName(this.owner.OwnerSite.Container, typeof(UICommand));
				}

				if (name.IndexOf("-", 0, name.Length) != -1)
				{
					return service.CreateName(this.owner.OwnerSite.Container, typeof(UICommand));
				}

				if (name.IndexOf("+", 0, name.Length) != -1)
				{
					return service.CreateName(this.owner.OwnerSite.Container, typeof(UICommand));
				}

				int index = 1;

				// Outside a manager the numbering starts at 1: Key "Open" tries "Open1", then
				// "Open2", "Open3"... A manager's command tries plain "Open" first, then "Open2".
				if (!(this.owner is UICommandManager))
				{
					newName = newName + "1";
				}

				// Exceptions from IsValidName are swallowed, leaving the last name tried.
				try
				{
					while (!service.IsValidName(newName))
					{
						index++;
						newName = name + index.ToString();
					}
				}
				catch
				{
				}
	            
				// This also requires the name to be unique across the command manager, when the
				// owner has one.
				while (this.owner.GetCommandManager() != null && !this.owner.GetCommandManager().ValidateCommandName(command, newName))
				{
					index++;
					newName = name + index.ToString();
				}
			}
			else
			{
				return "";
			}
			return newName;
		}

		/// <summary>
		/// Returns true when no other command here uses name (case-insensitive) and false on the
		/// first clash. With checkInnerCollections it also checks each command's direct children,
		/// one level only.
		/// </summary>
		internal bool ContainsName(UICommand cmd, string name, bool checkInnerCollections)
		{
			foreach (UICommand cmdAux in this)
			{
				if (cmd != cmdAux)
				{
					if (String.Compare(cmdAux.Name, name, true) == 0)
					{
						return false;
					}
					if(checkInnerCollections)
						if (!cmdAux.Commands.ContainsName(cmd, name, false))
						{
							return false;
						}
				}
			}
			return true;
		}

		/// <summary>
		/// Stops listening for command disposal and takes each command out of its designer
		/// container; SubscribeChildCommandRemovedEvents re-adds only the disposal handler, not the
		/// container entries.
		/// </summary>
		internal void UnSubscribeChildCommandRemovedEvents()
		{
			foreach (UICommand cmd in this.List)
			{
				cmd.CommandDisposing -= new CommandEventHandler(this.OnRemoveCommand);
				if (cmd.Container != null)
				{
					cmd.Container.Remove(cmd);
				}
			}
		}

		internal void SubscribeChildCommandRemovedEvents()
		{
			foreach (UICommand cmd in this.List)
			{
				cmd.CommandDisposing += new CommandEventHandler(this.OnRemoveCommand);
			}
		}

		/// <summary>
		/// Event handlers used by OnInsertComplete and Replace. Disposal is watched only for
		/// commands not linked by merge. The child-bubbled Command* events and the expand and
		/// collapse events are forwarded only when the owner is not a UICommandManager.
		/// </summary>
		private void SubscribeCommandEvents(UICommand cmd)
		{
			cmd.Click += new CommandEventHandler(this.OnCommandClick);
			cmd.ControlValueChanged +=new CommandEventHandler(this.OnCommandControlValueChanged);
			cmd.MouseHover += new CommandEventHandler(this.OnCommandHover);
			cmd.MouseLeave += new CommandEventHandler(this.OnCommandMouseLeave);
			cmd.Popup += new CommandEventHandler(this.OnCommandPopup);
			cmd.CloseUp += new CommandEventHandler(this.OnCommandCloseUp);
			cmd.CommandInvalidated += new EventHandler(this.OnInvalidateCommand);

			if (!cmd.HasParentLinkToNextItem)
			{
				cmd.CommandDisposing +=new CommandEventHandler(this.OnRemoveCommand);
			}

			if (!(this.owner is UICommandManager))
			{
				cmd.CommandClicked += new CommandEventHandler(this.OnCommandClick);
				cmd.CommandHover +=new CommandEventHandler(this.OnCommandHover);
				cmd.CommandMouseLeave += new CommandEventHandler(this.OnCommandMouseLeave);
				cmd.CommandPopUp += new CommandEventHandler(this.OnCommandPopup);
				cmd.CommandCloseUp += new CommandEventHandler(this.OnCommandCloseUp);
				cmd.CommandControlValueChanged += new CommandEventHandler(this.OnCommandControlValueChanged);
				cmd.Expanding += new CommandEventHandler(this.OnChildCommandExpanded);
				cmd.Collapsing += new CommandEventHandler(this.OnChildCommandCollapsed);
				cmd.CommandExpanded += new CommandEventHandler(this.OnChildCommandExpanded);
				cmd.CommandCollapsed += new CommandEventHandler(this.OnChildCommandCollapsed);
			}

			cmd.CommandAdded += new CommandCollectionEventHandler(this.OnChildCommandAdded);
			cmd.CommandRemoved +=new CommandCollectionEventHandler(this.OnChildCommandRemoved);
		}

		/// <summary>
		/// Detaches every handler SubscribeCommandEvents may have attached, whatever branch was
		/// taken when subscribing.
		/// </summary>
		private void UnsubscribeCommandEvents(UICommand cmd)
		{
			cmd.Click -= new CommandEventHandler(this.OnCommandClick);
			cmd.ControlValueChanged -= new CommandEventHandler(this.OnCommandControlValueChanged);
			cmd.MouseHover -= new CommandEventHandler(this.OnCommandHover);
			cmd.MouseLeave -= new CommandEventHandler(this.OnCommandMouseLeave);
			cmd.Popup -= new CommandEventHandler(this.OnCommandPopup);
			cmd.CloseUp -= new CommandEventHandler(this.OnCommandCloseUp);
			cmd.CommandDisposing -= new CommandEventHandler(this.OnRemoveCommand);
			cmd.CommandClicked -= new CommandEventHandler(this.OnCommandClick);
			cmd.CommandHover -= new CommandEventHandler(this.OnCommandHover);
			cmd.CommandMouseLeave -= new CommandEventHandler(this.OnCommandMouseLeave);
			cmd.Expanding -= new CommandEventHandler(this.OnChildCommandExpanded);
			cmd.Collapsing -= new CommandEventHandler(this.OnChildCommandCollapsed);
			cmd.CommandControlValueChanged -= new CommandEventHandler(this.OnCommandControlValueChanged);
			cmd.CommandInvalidated -= new EventHandler(this.OnInvalidateCommand);
			cmd.CommandExpanded -= new CommandEventHandler(this.OnChildCommandExpanded);
			cmd.CommandCollapsed -= new CommandEventHandler(this.OnChildCommandCollapsed);
			cmd.CommandAdded -= new CommandCollectionEventHandler(this.OnChildCommandAdded);
			cmd.CommandRemoved -= new CommandCollectionEventHandler(this.OnChildCommandRemoved);
			cmd.CommandPopUp -= new CommandEventHandler(this.OnCommandPopup);
			cmd.CommandCloseUp -= new CommandEventHandler(this.OnCommandCloseUp);

		}


		/// <summary>
		/// Raises the OnRemoveComplete event.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found. </param>
		/// <param name="value">The value of the element to remove. value is null for reference types.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			UICommand cmd = (UICommand) value;
            if ((cmd.BaseCommand == null) && (cmd.CmdManager != null))
            {
				cmd.Dispose();
                return;
            }
            if (this.owner is UICommandManager)
			{
				cmd.CmdManager = null;
			}
			// The container link is cleared only if it still points at this owner, so a command
			// already moved elsewhere keeps its new link.
			if (cmd.ContainerCommand == this.owner)
			{
				cmd.ContainerCommand = null;
			}

			UnsubscribeCommandEvents(cmd);
			UICommand parent = null;
			if (this.owner is UICommand)
			{
				parent = this.owner as UICommand;
			}
			CommandCollectionEventArgs e = new CommandCollectionEventArgs(cmd, parent);
			this.owner.OnCommandRemoved(e);

			if (cmd.Container != null)
			{
				cmd.Container.Remove(cmd);
			}

			RecalcIndex();
			UpdateOrderAndInternalProperties(index, cmd, true);
			
		}

		/// <summary>
		/// When addCommands is true, every other command with an Index other than -1 at or after
		/// index moves by one. For example, inserting at 1 when the others have Index 0, 1 and 2
		/// makes them 0, 2 and 3; a removal at 1 moves them down instead.
		/// </summary>
		private void UpdateOrderAndInternalProperties(int index, UICommand cmd, bool isRemove)
		{
			if(this.addCommands)
			{
				foreach(UICommand c in this.List)
				{
					if(c.Index != -1)
					{
						if (isRemove)
						{
							if(c.Index >= index)
							{
								if (cmd != c)
								{
									c.Index = c.Index - 1;
								}
							}
						}
						else
						{
							if (c.Index >= index)
							{
								if (cmd != c)
								{
									c.Index = c.Index + 1;
								}
							}
						}
					}
				}

				// The changed command's own Index is set only while a merge is running.
				if(this.commandAdjustment)
				{
					cmd.Index = index;
				}
			}		
		}
		
		internal void RecalcIndex()
		{
			for (int i=0; i<this.Count; i++)
			{
				((UICommand)this.List[i]).UpdateIndex(i);
			}
		}
				
		private void OnCommandHover(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandHover(e);
		}

		private void OnCommandMouseLeave(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandMouseLeave(e);
		}

		/// <summary>
		/// Click and the child added and removed handlers check owner for null, which ClearInternal
		/// leaves behind.
		/// </summary>
		private void OnCommandClick(object sender, CommandEventArgs e)
		{
			if (this.owner != null)
			{
				this.owner.OnCommandClicked(e);
			}
		}

		private void OnCommandPopup(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandPopUp(e);
		}

		private void OnCommandCloseUp(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandCloseUp(e);
        }

		private void OnInvalidateCommand(object sender, EventArgs e)
		{
			this.owner.OnInvalidateCommand();
		}

		private void OnChildCommandExpanded(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandExpanded(e);
		}

		private void OnChildCommandCollapsed(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandCollapsed(e);
		}

		/// <summary>
		/// Takes a disposing command out of this list without Index shifting; OnRemoveComplete
		/// still runs for it.
		/// </summary>
		private void OnRemoveCommand(object sender, CommandEventArgs e)
		{
			if (this.Contains(e.Command))
			{
               this.addCommands = false;
				this.List.Remove(e.Command);
				this.addCommands = true;
			}
		}

		private void OnCommandControlValueChanged(object sender, CommandEventArgs e)
		{
			this.owner.OnCommandControlValueChanged(e);
		}

		private void OnChildCommandAdded(object sender, CommandCollectionEventArgs e)
		{
			if (this.owner != null)
			{
				this.owner.OnCommandAdded(e);
			}
		}

		private void OnChildCommandRemoved(object sender, CommandCollectionEventArgs e)
		{
			if (this.owner != null)
			{
				this.owner.OnCommandRemoved(e);
			}

		}

		/// <summary>
		/// Gets an array of <see cref="UICommand"/> commands that belongs to the specified category.
		/// </summary>
		/// <param name="category">The category to found its related commands.</param>
		/// <returns></returns>
		public UICommand[] GetCommandsByCategory(UICommandCategory category)
		{			
			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			ArrayList list = new ArrayList();
			
			foreach (UICommand cmd in this)
			{
				if (category != null)
				{
					if (String.Compare(cmd.CategoryName, category.CategoryName, true, ci) == 0)
					{
						list.Add(cmd);
					}
				}
				else
				{
					list.Add(cmd);
				}
			}
			UICommand[] result = new UICommand[list.Count];
			list.CopyTo(result, 0);
			return result;
		}


		/// <summary>
		/// Swaps the command at pos with the one before it, so MoveUp(2) swaps items 2 and 1; pos 0
		/// is ignored. Index values are not recalculated here.
		/// </summary>
		internal void MoveUp(int pos)
		{
			if (pos > 0)
			{
				UICommand cmdTemp = (UICommand) this.List[pos];
				int posDown = pos-1;
				this.List[pos] = this.List[posDown];
				this.List[posDown] = cmdTemp;
			}
		}
        
		/// <summary>
		/// Swaps the command at pos with the one after it; the last position and negative positions
		/// are ignored. Index values are not recalculated here.
		/// </summary>
		internal void MoveDown(int pos)
		{
			if (pos >= 0 && pos < this.List.Count - 1)
			{
				UICommand cmdTemp = (UICommand) this.List[pos];
				int posUp = pos+1;
				this.List[pos] = this.List[posUp];
				this.List[posUp] = cmdTemp;
			}
		}


	}
	
}
