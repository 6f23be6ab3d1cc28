/*
 * Holds the ordered commands under one ribbon container and keeps each command's parent, owner and
 * Index in step with its position in the list. Public Add, Insert, Remove and Clear go through the
 * CollectionBase List, so OnInsertComplete and OnRemoveComplete re-parent the command and notify
 * the parent container. The Internal variants edit InnerList directly and raise none of those
 * notifications. Layout reading and writing uses numbered "Command" entries, and reading reuses
 * existing command instances where a key or name matches. Merge overlays the commands of a loaded
 * collection and Unmerge undoes that through each command's holderCommand link; both re-sort and
 * renumber the list afterwards.
 */
using System;
using System.Collections;
using System.Globalization;

using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// CommandsOwner on each command names the collection that set its parent and keeps its Index;
    /// a command can sit in a collection that does not own it, and then that collection leaves its
    /// parent and Index alone.
    /// </summary>
    public class CommandCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Supplies the CanBeParentTo rule, the CommandAdded/CommandRemoved callbacks and the
        /// Ribbon; when it is null, no re-parenting, renumbering or notification happens and
        /// CanBeParentTo accepts everything.
        /// </summary>
        internal ICommandContainer parent;

        /// <summary>
        /// When set, Deserialize looks commands up across the whole ribbon rather than only in this
        /// list, and inserts and removes are also reported to a Ribbon parent; other collections
        /// read it through CommandsOwner when deciding ownership.
        /// </summary>
        private bool quickAccessCollection;

        internal CommandCollection(ICommandContainer parent, bool isQuickAccessCollection)
        {
            this.parent = parent;

            this.quickAccessCollection = isQuickAccessCollection;
        }

        #region IJanusXmlLayoutsSupport Members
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

        /// <summary>
        /// Element name for items of this collection in the layout, while Serialize keys the
        /// entries themselves as Command0, Command1 and so on.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return "Command";
            }
        }

        /// <summary>
        /// Rebuilds the list from a layout: each entry is matched to an existing command or newly
        /// created, sited and parented if needed, and filled from the entry. Commands not named in
        /// the layout are then dropped, and the list is refilled in layout order.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            int index = 0;

            // Entries are numbered from Command0 and reading stops at the first missing number, so
            // a layout holding Command0 and Command2 restores only the first.
            PropertyValue propertyValue = reader["Command" + index];
            System.Collections.ArrayList deserialized = new System.Collections.ArrayList();
            while (propertyValue != null)
            {
                JanusLayoutReader commandReader = propertyValue.GetLayoutReader();
                string key = (string)JanusLayoutReader.GetPropertyValue(commandReader, "Key", typeof(string), "");

                CommandBase command = null;
                // A quick-access list searches the whole ribbon by exact name so it reuses the
                // command placed elsewhere; other lists match a case-insensitive Name within this
                // list only.
                if (quickAccessCollection)
                {
                    // Caută comanda după cheie.
                    command = CommandByKeyForRemoveCleanup(key);
                }
                else
                {
                    command = CommandByName(key);
                }
                if (command == null)
                {
                    // With no match, the command is built from a type name stored in the entry; a
                    // type that does not resolve or does not derive from CommandBase falls back to
                    // a plain CommandBase.
                    string commandTypeName = (string)JanusLayoutReader.GetPropertyValue(commandReader, StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒽᓢᓙᓎ"), typeof(string), "");
                    Type commandType = Type.GetType(commandTypeName);
                    if (commandType != null && typeof(CommandBase).IsAssignableFrom(commandType))
                    {
                        command = (CommandBase)System.Activator.CreateInstance(commandType);
                    }
                    else
                    {
                        command = new CommandBase();
                    }
                }

                // Only a command not yet in a designer container is registered here, and the
                // parent component is registered first under "Ribbon" unless the parent is the
                // Ribbon itself.
                if (command.Container == null)
                {
                    if ((!(parent is Ribbon)) &&
                        (parent.Ribbon != null))
                    {
                        parent.Ribbon.AddToContainer(parent as System.ComponentModel.Component, "Ribbon");
                    }

                    AddComponentToContainer(command, key);

                    // A quick-access entry reusing a command that already has a Ribbon keeps its
                    // existing parent; only commands without a Ribbon, or any command in an
                    // ordinary list, are attached to this parent.
                    if ((!quickAccessCollection) ||
                        command.Ribbon == null)
                    {
                        command.SetParentCommand(parent);
                    }
                }

                // Properties are applied after siting and parenting, and Index records the layout
                // position, so the third entry read gets Index 2.
                propertyValue.DeserializeObject(command);
                deserialized.Add(command);
                command.Index = index;
                index++;
                propertyValue = reader["Command" + index];
            }

            // Commands present before loading but absent from the layout are dropped: those this
            // collection owns are disposed, and when that takes them out of the list, i is stepped
            // back so the command that moved into slot i is still checked.
            for (int i = 0; i < this.Count; i++)
            {
                CommandBase cmd = (CommandBase)List[i];
                if (!deserialized.Contains(cmd))
                {
                    if (cmd.CommandsOwner == this)
                    {
                        cmd.Dispose();
                    }
                    if (!this.Contains(cmd))
                    {
                        //If the item has been removed stay on the same index
                        i--;
                    }
                }
            }
            // Emptying and refilling through InnerList means the CollectionBase hooks and the
            // parent's CommandAdded/CommandRemoved callbacks do not run for this rebuild.
            RemoveInternal();
            foreach (CommandBase item in deserialized)
            {
                AddInternal(item);
            }
        }

        /// <summary>
        /// Writes commands in list order as Command0, Command1 and so on, the numbering Deserialize
        /// reads back without gaps.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int index = 0;

            CommandBase command;
            foreach (CommandBase c in this)
            {
                command = c;
                info.AddValue("Command" + index, command);
                index++;
            }
        }
        #endregion

        /// <summary>
        /// Adds a component to the ribbon's designer container only when the ribbon has a Container
        /// and ShouldAddOrRemove allows it. A non-empty name is used when the ribbon is sited and
        /// no INameCreationService exists or the service accepts the name; otherwise the container
        /// assigns one.
        /// </summary>
        private void AddComponentToContainer(System.ComponentModel.Component value, string name)
        {
            if (parent != null)
            {
                Ribbon ribbon = parent.Ribbon;
                if ((ribbon != null) && (ribbon.ShouldAddOrRemove()) &&
                    (ribbon.Container != null))
                {
                    if ((name != null) && (name.Length > 0) && (ribbon.Site != null))
                    {
                        System.ComponentModel.Design.Serialization.INameCreationService createSvc = (System.ComponentModel.Design.Serialization.INameCreationService)ribbon.Site.GetService(typeof(System.ComponentModel.Design.Serialization.INameCreationService));
                        if (createSvc == null || createSvc.IsValidName(name))
                            ribbon.Container.Add(value, name);
                        else
                            ribbon.Container.Add(value);
                    }
                    else
                    {
                        ribbon.Container.Add(value);
                    }
                }
            }
        }

        /// <summary>
        /// Searches the whole ribbon by exact, case-sensitive name: groups of each tab, then groups
        /// inside each contextual tab, then the control box menu's left, right and bottom lists. A
        /// group whose Name equals the key is returned itself before its commands are searched. A
        /// null or empty key, or a parent with no Ribbon, gives null.
        /// </summary>
        private CommandBase CommandByKeyForRemoveCleanup(string key)
        {
            if ((key == null) ||
                (key.Length == 0))
            {
                return null;
            }

            Ribbon ribbon = parent.Ribbon;
            CommandBase command = null;
            if (ribbon != null)
            {
                foreach (RibbonTab rtab in ribbon.Tabs)
                {
                    foreach (RibbonGroup group in rtab.Groups)
                    {
                        if (group.Name == key)
                        {
                            return group;
                        }
                        command = group.Commands.CommandByNameForRemoveCleanup(key);
                        if (command != null)
                        {
                            return command;
                        }
                    }
                }

                foreach (RibbonContextualTab ct in ribbon.ContextualTabs)
                {
                    foreach (RibbonTab rt in ct.Tabs)
                    {
                        foreach (RibbonGroup group in rt.Groups)
                        {
                            if (group.Name == key)
                            {
                                return group;
                            }
                            command = group.Commands.CommandByNameForRemoveCleanup(key);
                            if (command != null)
                            {
                                return command;
                            }
                        }
                    }
                }

                command = ribbon.ControlBoxMenu.LeftCommands.CommandByNameForRemoveCleanup(key);
                if (command != null)
                {
                    return command;
                }
                command = ribbon.ControlBoxMenu.RightCommands.CommandByNameForRemoveCleanup(key);
                if (command != null)
                {
                    return command;
                }
                command = ribbon.ControlBoxMenu.BottomCommands.CommandByNameForRemoveCleanup(key);
                if (command != null)
                {
                    return command;
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first: each command is compared before its own Commands are searched when it is an
        /// ICommandContainer, so a match nested under the first item wins over a direct match on
        /// the second.
        /// </summary>
        private CommandBase CommandByNameForRemoveCleanup(string key)
        {
            CommandBase bmdResult = null;

            foreach (CommandBase cmd in this)
            {
                if (cmd.Name == key)
                {
                    return cmd;
                }
                if (cmd is ICommandContainer)
                {
                    bmdResult = ((ICommandContainer)cmd).Commands.CommandByNameForRemoveCleanup(key);
                    if (bmdResult != null)
                    {
                        return bmdResult;
                    }
                }
            }

            return bmdResult;
        }

        #region Public properties
        /// <summary>
        /// Goes through List so OnInsertComplete re-parents, renumbers and notifies; a command
        /// whose CommandType the parent rejects throws instead of being added.
        /// </summary>
        public void Add(CommandBase command)
        {
            if (CanBeParentTo(command))
            {
                List.Add(command);
            }
            else
            {
                throw new Exception("A " + command.CommandType + " containing items cannot be placed on this level. Valid locations for a" + command.CommandType + "include locations" + "other than an individual rubbon button");
            }
        }
        /// <summary>
        /// Null entries are skipped; a rejected command throws part-way, and the commands added
        /// before it stay in the list.
        /// </summary>
        public void AddRange(CommandBase[] commands)
        {
            foreach (CommandBase c in commands)
            {
                if (c != null)
                    Add(c);
            }
        }
        /// <summary>
        /// Goes through List, so OnRemoveComplete renumbers, releases ownership where it applies
        /// and notifies the parent.
        /// </summary>
        public void Remove(CommandBase command)
        {
            List.Remove(command);
        }
        /// <summary>
        /// Appends through InnerList, so no hooks or CommandAdded callback run; with a parent it
        /// renumbers and then takes ownership under the same rule OnInsertComplete uses.
        /// </summary>
        internal void AddInternal(CommandBase command)
        {
            InnerList.Add(command);
            if (parent != null)
            {
                UpdateCommandIndices();

                // Ownership is taken unless the command is Migrated or already belongs to a Ribbon
                // through an ordinary list; commands with no Ribbon, on a RibbonStatusBar,
                // unowned, or owned by a quick-access list are attached here.
                if ((!command.Migrated) &&
                   ((command.Ribbon == null) ||
                    (((command.Ribbon is Ribbon) &&
                     (command.CommandsOwner == null)) ||
                    ((command.Ribbon is RibbonStatusBar)) ||
                   // QuickAccess Toolbar
                   ((command.Ribbon is Ribbon) &&
                    (command.CommandsOwner != null) &&
                    (command.CommandsOwner.quickAccessCollection)))))
                {
                    command.SetParentCommand(parent);
                    command.CommandsOwner = this;
                }
            }
        }
        /// <summary>
        /// Removes without hooks and leaves the command's parent and owner unchanged; a command not
        /// in the list is ignored.
        /// </summary>
        internal void RemoveInternal(CommandBase command)
        {
            if (this.Contains(command))
            {
                InnerList.Remove(command);
                if (parent != null)
                {
                    UpdateCommandIndices();
                }
            }
        }
        /// <summary>
        /// Like RemoveInternal, but with a parent it also clears the command's parent and owner
        /// before renumbering.
        /// </summary>
        internal void RemoveAndCleanupInternal(CommandBase command)
        {
            if (this.Contains(command))
            {
                InnerList.Remove(command);
                if (parent != null)
                {
                    command.SetParentCommand(null);
                    command.CommandsOwner = null;
                    UpdateCommandIndices();
                }
            }
        }
        internal void RemoveAndCleanupInternal()
        {
            // The increment clause i--, i++ leaves i at 0, so each pass takes the current first
            // command until the list is empty.
            for (int i = 0; i < List.Count; i--, i++)
            {
                object obj = List[i];
                CommandBase command = (CommandBase)obj;
                RemoveAndCleanupInternal(command);
            }
        }
        internal void RemoveInternal()
        {
            // Same pattern: i stays 0 and the first command is removed until none remain, without
            // hooks.
            for (int i = 0; i < List.Count; i--, i++)
            {
                object obj = List[i];
                CommandBase command = (CommandBase)obj;
                RemoveInternal(command);
            }
        }

        public void Clear()
        {
            // i stays 0; each command goes through Remove, so the removal hooks run for every one.
            for (int i = 0; i < List.Count; i--, i++)
            {
                object obj = List[i];
                CommandBase command = (CommandBase)obj;
                Remove(command);
            }
        }
        /// <summary>
        /// The index is clamped rather than rejected: with 3 commands, Insert(7, c) appends at 3
        /// and Insert(-2, c) inserts at 0. A command the parent rejects is silently not added,
        /// unlike Add, which throws.
        /// </summary>
        public void Insert(int index, CommandBase command)
        {
            if (index < 0)
            {
                index = 0;
            }
            if (index > this.Count)
            {
                index = this.Count;
            }

            if (CanBeParentTo(command))
            {
                List.Insert(index, command);
            }
        }
        /// <summary>
        /// Moves a command already in the list to index1 and notifies the parent; a command not in
        /// the list is ignored. index1 applies after the command is taken out, so in [A,B,C,D]
        /// moving A to 2 gives [B,C,A,D].
        /// </summary>
        internal void InsertInternal(int index1, CommandBase command)
        {
            if (this.Contains(command))
            {
                InnerList.Remove(command);
                InnerList.Insert(index1, command);
                if (parent != null)
                {
                    UpdateCommandIndices();
                    parent.CommandAdded(command);
                }
            }
        }

        public bool Contains(CommandBase command)
        {
            return List.Contains(command);
        }
        /// <summary>
        /// Case-insensitive, culture-invariant match on Key; commands with a null Key never match.
        /// </summary>
        public bool Contains(string key)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (CommandBase c in List)
            {
                if ((c.Key != null) && (string.Compare(key, c.Key, true, ci) == 0))
                {
                    return true;
                }
            }
            return false;
        }

        public int IndexOf(CommandBase command)
        {
            return List.IndexOf(command);
        }
        /// <summary>
        /// Case-insensitive, invariant match on Name, unlike the exact comparisons of the cleanup
        /// searches; an empty name returns null.
        /// </summary>
        internal CommandBase CommandByName(string name)
        {
            if (name.Length == 0)
            {
                return null;
            }
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (CommandBase command in List)
            {
                if (string.Compare(name, command.Name, true, ci) == 0)
                {
                    return command;
                }
            }

            return null;
        }

        public CommandBase this[int index]
        {
            get
            {
                return (CommandBase)List[index];
            }
        }
        /// <summary>
        /// Same key match as Contains(string), but an unknown key throws
        /// ArgumentOutOfRangeException; CommandByKey returns null instead.
        /// </summary>
        public CommandBase this[string key]
        {
            get
            {
                CultureInfo ci = CultureInfo.InvariantCulture;
                foreach (CommandBase c in List)
                {
                    if (c.Key != null && string.Compare(key, c.Key, true, ci) == 0)
                    {
                        return c;
                    }
                }
                throw new ArgumentOutOfRangeException("Invalid command key: " + key + ". The key doesn't belongs to a command in the collection.");
            }
        }
        #endregion
        /// <summary>
        /// Only owned commands are renumbered: for [A owned, B owned elsewhere, C owned], A gets 0,
        /// C gets 2 and B keeps its Index.
        /// </summary>
        private void UpdateCommandIndices()
        {
            for (int i = 0; i < this.Count; i++)
            {
                CommandBase c = (CommandBase)List[i];
                if (c.CommandsOwner == this)
                {
                    c.Index = i;
                }
            }
        }
        /// <summary>
        /// Ownership is settled before renumbering so a newly owned command gets its Index; then
        /// the parent is told, and for a quick-access list under a Ribbon the Ribbon is told as
        /// well.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            CommandBase command = (CommandBase)value;

            if (parent != null)
            {
                if ((!command.Migrated) &&
                    ((command.Ribbon == null) ||
                    (((command.Ribbon is Ribbon) &&
                    (command.CommandsOwner == null)) ||
                    ((command.Ribbon is RibbonStatusBar)) ||
                    // QuickAccess Toolbar
                    ((command.Ribbon is Ribbon) &&
                     (command.CommandsOwner != null) &&
                     (command.CommandsOwner.quickAccessCollection)))))
                {
                    command.SetParentCommand(parent);
                    command.CommandsOwner = this;
                }
                UpdateCommandIndices();

                parent.CommandAdded(command);

                if (quickAccessCollection)
                {
                    if (parent is Ribbon)
                    {
                        (parent as Ribbon).OnCommandAdded(command, this);
                    }
                }
            }
        }

        /// <summary>
        /// Renumbers the rest, then releases parent and owner only for a non-migrated command this
        /// list owns, so removing a shared command leaves its owner's links intact before the
        /// parent is notified.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            if (parent != null)
            {
                UpdateCommandIndices();
                CommandBase command = (CommandBase)value;
                if ((!command.Migrated) &&
                    (command.CommandsOwner == this))
                {
                    command.SetParentCommand(null);
                    command.CommandsOwner = null;
                }

                parent.CommandRemoved(command);

                if (quickAccessCollection)
                {
                    if (parent is Ribbon)
                    {
                        (parent as Ribbon).OnCommandRemoved(command, this);
                    }
                }
            }
        }
        /// <summary>
        /// Delegates to the parent's rule for the command's CommandType; without a parent every
        /// command is accepted.
        /// </summary>
        internal bool CanBeParentTo(CommandBase command)
        {
            if (parent != null)
            {
                return parent.CanBeParentTo(command.CommandType);
            }
            return true;
        }
        /// <summary>
        /// Creates a collection for container jnsa with the same quick-access flag and adds a clone
        /// of each command through Add, so jnsa's CanBeParentTo check and the insert hook apply to
        /// every clone.
        /// </summary>
        internal CommandCollection Clone(ICommandContainer jnsa)
        {
            CommandCollection collection = new CommandCollection(jnsa, quickAccessCollection);
            CommandBase newCommand;
            foreach (CommandBase command in List)
            {
                newCommand = (CommandBase)command.Clone();
                collection.Add(newCommand);
            }
            return collection;
        }
        internal CommandBase CommandByKey(string key)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (CommandBase c in List)
            {
                if (c.Key != null && string.Compare(key, c.Key, true, ci) == 0)
                {
                    return c;
                }
            }
            return null;
        }
        /// <summary>
        /// Calls MoveTo with the current list position for each command this collection owns; Merge
        /// runs it on both collections before combining them.
        /// </summary>
        private void UnselectResolved()
        {
            foreach (CommandBase cmd in this)
            {
                if (cmd.CommandsOwner == this)
                {
                    cmd.MoveTo(IndexOf(cmd));
                }
            }
        }
        /// <summary>
        /// Overlays the commands of loadLayoutTo, matched to this list by Key, according to each
        /// command's MergeType, then sorts by merge order and renumbers.
        /// </summary>
        internal void Merge(CommandCollection loadLayoutTo)
        {
            UnselectResolved();
            loadLayoutTo.UnselectResolved();

            CommandMergeType mergeType;
            CommandBase oldCommand;
            foreach (CommandBase newCommand in loadLayoutTo)
            {
                mergeType = newCommand.MergeType;
                oldCommand = CommandByKey(newCommand.Key);

                // Commands under a Ribbon or BackstageMenu parent, or with no parent, are flagged
                // with the one-argument overload; others also receive the parent's Ribbon.
                if (parent != null)
                {
                    if ((parent is Ribbon) ||
                        (parent is BackstageMenu))
                    {
                        newCommand.SetIsRibbonOperation(true);
                    }
                    else
                    {
                        newCommand.SetIsRibbonOperation(parent.Ribbon, true);
                    }
                }
                else
                {
                    newCommand.SetIsRibbonOperation(true);
                }
                // Records the target Ribbon on the command, or null when there is no parent.
                newCommand.loadLayoutTo = (parent != null) ? parent.Ribbon : null;

                switch (mergeType)
                {
                    // Appended even when a command with the same key already exists.
                    case CommandMergeType.Add:
                        List.Add(newCommand);
                        break;
                    // The loaded command is not inserted; the existing one is flagged as placed in
                    // quick access and linked as holder so Unmerge can clear that flag.
                    case CommandMergeType.Hide:
                        if ((oldCommand != null) && (!Contains(newCommand)))
                        {
                            oldCommand.SetHasPlacedInQuickAccess(true);
                            newCommand.holderCommand = oldCommand;
                        }
                        break;
                    // Matching containers of the same type merge their child lists recursively,
                    // and a Gallery also merges its gallery items; without a match the command is
                    // appended.
                    case CommandMergeType.MergeItems:
                        if (oldCommand != null)
                        {
                            if (oldCommand.CommandType != newCommand.CommandType)
                            {
                                // A type mismatch skips this entry entirely, leaving the existing
                                // command untouched.
                                continue;
                            }
                            switch (oldCommand.CommandType)
                            {
                                case CommandType.DropDownButton:
                                    (((DropDownCommand)oldCommand)).Commands.Merge(((DropDownCommand)newCommand).Commands);
                                    break;

                                case CommandType.Gallery:
                                    (((Gallery)oldCommand)).Commands.Merge(((Gallery)newCommand).Commands);
                                    (((Gallery)oldCommand)).GalleryItems.MergeGalleryItems(((Gallery)newCommand).GalleryItems);
                                    break;

                                case CommandType.Box:
                                    ((CommandBox)oldCommand).Commands.Merge(((CommandBox)newCommand).Commands);
                                    break;
                                case CommandType.ButtonGroup:
                                    ((ButtonGroup)oldCommand).Commands.Merge(((ButtonGroup)newCommand).Commands);
                                    break;
                            }
                        }
                        else
                        {
                            List.Add(newCommand);
                        }
                        break;
                    // The loaded command takes the existing one's slot and keeps it in
                    // holderCommand, so Unmerge can put it back; an unmatched command is appended.
                    default:
                        if (oldCommand != null)
                        {
                            if (!Contains(newCommand))
                            {
                                // Comută comanda originală, rezolvată, cu cea nouă.
                                // Comanda originală nu mai este utilizată ci numai salvată.
                                newCommand.holderCommand = oldCommand;
                                ResolveCommand(oldCommand, newCommand);
                            }
                        }
                        else
                        {
                            List.Add(newCommand);
                        }
                        break;
                }

            }

            #region Sortează comenzile.
            // Merge order decides the final positions, and renumbering afterwards makes each owned
            // command's Index match.
            CommandMergeOrderComparer comparer = new CommandMergeOrderComparer(this);
            InnerList.Sort(comparer);
            UpdateCommandIndices();
            #endregion
        }

        /// <summary>
        /// Undoes Merge: non-migrated commands lose the quick-access flag and have their child
        /// lists unmerged. Migrated commands are swapped back for their holder, clear the holder's
        /// flag, or are removed when they have no holder. The list is then sorted by position and
        /// renumbered.
        /// </summary>
        internal void Unmerge()
        {
            int i;
            CommandBase command;

            for (i = 0; i < Count; i++)
            {
                command = (CommandBase)List[i];
                if (!command.Migrated)
                {
                    command.SetHasPlacedInQuickAccess(false);
                    switch (command.CommandType)
                    {
                        case CommandType.ButtonGroup:
                            (((ButtonGroup)command)).Commands.Unmerge();
                            break;
                        case CommandType.Box:
                            (((CommandBox)command)).Commands.Unmerge();
                            break;
                        case CommandType.DropDownButton:
                            (((DropDownCommand)command)).Commands.Unmerge();
                            break;
                        case CommandType.Gallery:
                            (((Gallery)command)).Commands.Unmerge();
                            (((Gallery)command)).GalleryItems.UnmergeGalleryItems();
                            break;
                    }
                }
                else
                {
                    // For Hide only the holder's flag is cleared; otherwise the holder returns to
                    // this command's slot.
                    if (command.holderCommand != null)
                    {
                        if (command.MergeType == CommandMergeType.Hide)
                        {
                            command.holderCommand.SetHasPlacedInQuickAccess(false);
                        }
                        else
                        {
                            // Comută comanda originală, nerezolvată, cu cea curentă.
                            ResolveCommand(command, command.holderCommand);
                        }

                        // A quick-access list keeps the holder link and flags; other lists clear
                        // them so the command is detached from the merge.
                        if (!quickAccessCollection)
                        {
                            command.holderCommand = null;
                            if (parent != null)
                            {
                                command.SetIsRibbonOperation(parent.Ribbon, false);
                            }
                            else
                            {
                                command.SetIsRibbonOperation(false);
                            }
                            command.loadLayoutTo = null;
                        }
                    }
                    else
                    {
                        // A migrated command without a holder has nothing to restore and is
                        // removed; i-- keeps the loop on the command that shifted into slot i.
                        Remove(command);
                        i--;
                        if (!quickAccessCollection)
                        {
                            if (parent != null)
                            {
                                command.SetIsRibbonOperation(parent.Ribbon, false);
                            }
                            else
                            {
                                command.SetIsRibbonOperation(false);
                            }
                            command.loadLayoutTo = null;
                        }
                    }
                }
            }

            #region Sortează comenzile.
            // Position order rather than merge order decides the restored sequence before
            // renumbering.
            CommandPositionComparer comparer = new CommandPositionComparer(this);
            InnerList.Sort(comparer);
            UpdateCommandIndices();
            #endregion
        }
        /// <summary>
        /// Replaces fromCommand in its slot through the List setter, so a command at index 2 is
        /// swapped for toCommand, which then gets Index 2.
        /// </summary>
        internal void ResolveCommand(CommandBase fromCommand, CommandBase toCommand)
        {
            int index = List.IndexOf(fromCommand);
            List[index] = toCommand;
            // Setează noua comandă ca fiind pe același index cu cea veche.
            toCommand.Index = index;
        }
    }
}
