/*
 * Holds the ordered child commands of one ICommandContainer (a group, drop-down, ribbon and so on)
 * and keeps each command's parent, owner and index in step with its position. Public
 * Add/Insert/Remove go through CollectionBase, whose completion hooks adopt or release commands
 * and tell the parent; the internal AddCore, LeaveCollection, RemoveCore and InternalInsert work
 * on InnerList directly to skip those hooks. Layout serialization writes each command under
 * "JanusCommandBase" plus its index, and deserialization reuses existing commands by name before
 * creating new ones from a stored type name. Merge and RestoreMergedCommands fold another
 * collection's commands into this one and later undo that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// A <see cref="CommandCollection"/> is a collection of items of type <see cref="CommandBase"/>.
    /// </summary>
    public class CommandCollection : CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
    {
        // Reference to the parent of the collection.
        internal ICommandContainer _parent;
        /// <summary>
        /// When true, the commands shown here live elsewhere in the ribbon: deserialization looks
        /// them up across the whole ribbon, and adding or removing them calls back into the Ribbon.
        /// </summary>
        private bool quickAccessCollection;

        internal CommandCollection(ICommandContainer parent, bool isQuickAccessCollection)
        {
            this._parent = parent;
            this.quickAccessCollection = isQuickAccessCollection;
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Returns null as the identifier; the collection writes its items as numbered
        /// "JanusCommandBase" elements.
        /// </summary>
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "JanusCommandBase"; }
        }

        /// <summary>
        /// Reads consecutive entries "JanusCommandBase0", "JanusCommandBase1", … and stops at the
        /// first missing index, so a gap such as 0, 1, 3 loads only the first two. Afterwards,
        /// commands not present in the layout are disposed if this collection owns them, and the
        /// collection is rebuilt in layout order.
        /// </summary>
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            int index = 0;

            Janus.Windows.Common.Layouts.PropertyValue pv = reader["JanusCommandBase" + index];
            ArrayList deserializedCommandsList = new ArrayList();

            while (pv != null)
            {
                Janus.Windows.Common.Layouts.JanusLayoutReader commandReader = pv.GetLayoutReader();

                // The stored "Key" value is matched against command names below; an absent value
                // gives "", which GetCommandByKey treats as no match.
                string key = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(commandReader, "Key", typeof(string), "");

                // Get Command instance using the key.
                CommandBase cmd = null;

                // Quick-access entries point at commands that live in tabs, groups or the control
                // box menu, so they are found ribbon-wide; other collections look only among their
                // own items.
                if (quickAccessCollection)
                {
                    cmd = this.FindCommand(key);
                }
                else
                {
                    cmd = this.GetCommandByKey(key);
                }

                if (cmd == null)
                {
                    // Create the instance of the command if a command with such key does not exist.
                    string commandTypeName = (string)Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(commandReader, "JanusCommandBaseType", typeof(string), "");

                    // A type name that Type.GetType cannot resolve falls back to a plain
                    // CommandBase, so loading goes on instead of failing.
                    Type t = Type.GetType(commandTypeName);

                    // Can't create command instance from type name.
                    if (t != null)
                    {
                        cmd = (CommandBase)Activator.CreateInstance(t);
                    }
                    else
                    {
                        cmd = new CommandBase();
                    }
                }

                // Add command to collection and deserialize.
                if (cmd.Container == null)
                {
                    // Only runs for a command not yet in a component container; when the parent is
                    // not the Ribbon itself, the parent is first sited through the Ribbon.
                    if (!(_parent is Ribbon) && _parent.Ribbon != null)
                    {
                        _parent.Ribbon.SiteComponent(_parent as System.ComponentModel.Component, "Component");
                    }

                    this.AddToContainer(cmd, key);
                    // A quick-access collection does not take over a command that already has a
                    // parent, since that command still belongs to its original place.
                    if (!quickAccessCollection || cmd.Parent == null)
                    {
                        cmd.SetParent(_parent);
                    }
                }

                pv.DeserializeObject(cmd);

                deserializedCommandsList.Add(cmd);

                // The layout position becomes the command's index, whether or not this collection
                // owns it.
                cmd.SetIndex(index);
                index++;

                pv = reader["JanusCommandBase" + index];

            }

            // When an item is disposed, it may drop out of the collection; i is then stepped back
            // so the item that moved into slot i is not skipped.
            for (int i = 0; i < this.Count; i++)
            {
                CommandBase item = (CommandBase)this.List[i];
                if (!deserializedCommandsList.Contains(item))
                {
                    if (item.CommandsOwner == this)
                    {
                        item.Dispose();
                    }

                    if (!this.Contains(item))
                    {
                        i--;
                    }
                }
            }

            // Every item is detached from the inner list without touching its parent or owner,
            // then the deserialized commands are appended with AddCore, giving exactly the
            // layout's order and no insert notifications.
            this.RestoreSubItems();

            foreach (CommandBase command in deserializedCommandsList)
            {
                this.AddCore(command);
            }

        }

        /// <summary>
        /// Index numbering here must match the consecutive keys that Deserialize reads back.
        /// </summary>
        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
        {
            int index = 0;
            foreach (CommandBase command in this)
            {
                info.AddValue("JanusCommandBase" + index, command);
                index++;
            }
        }
        /// <summary>
        /// Only has an effect in design mode on a ribbon that has a container. The command is added
        /// under the given name when a name is present, the ribbon has a site and the name creation
        /// service is missing or accepts the name; otherwise it is added unnamed.
        /// </summary>
        private void AddToContainer(System.ComponentModel.Component c, string name)
        {
            if (this._parent != null)
            {
                Ribbon ribbon = _parent.Ribbon;

                if (ribbon != null && ribbon.IsInDesignMode() && ribbon.Container != null)
                {
                    if (name != null && name.Length > 0 && ribbon.Site != null)
                    {
                        INameCreationService ns = (INameCreationService)ribbon.Site.GetService(typeof(INameCreationService));

                        if (ns == null || ns.IsValidName(name))
                        {
                            ribbon.Container.Add(c, name);
                            return;
                        }
                    }

                    ribbon.Container.Add(c);
                }
            }
        }
        #endregion

        /// <summary>
        /// Search order: each tab's groups (a group whose own name matches wins before its
        /// children), then the groups in contextual tabs, then the control box menu's left, right
        /// and bottom commands. The first match is returned, and null comes back when there is no
        /// Ribbon or nothing matches.
        /// </summary>
        private CommandBase FindCommand(string key)
        {
            Ribbon ribbon = this._parent.Ribbon;

            if (ribbon != null)
            {
                // Search ribbon tabs.
                foreach (RibbonTab tab in ribbon.Tabs)
                {
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        if (group.Name == key)
                        {
                            return group;
                        }

                        CommandBase cmd = group.Commands.GetCommandByName(key);
                        if (cmd != null)
                        {
                            return cmd;
                        }
                    }
                }

                // Search contextual tabs.
                foreach (RibbonContextualTab contextTab in ribbon.ContextualTabs)
                {
                    foreach (RibbonTab contextTabTab in contextTab.Tabs)
                    {
                        foreach (RibbonGroup group in contextTabTab.Groups)
                        {
                            if (group.Name == key)
                            {
                                return group;
                            }

                            CommandBase cmd = group.Commands.GetCommandByName(key);
                            if (cmd != null)
                            {
                                return cmd;
                            }
                        }
                    }
                }

                // Search control box.
                CommandBase ctlcmd = ribbon.ControlBoxMenu.LeftCommands.GetCommandByName(key);
                if (ctlcmd != null)
                {
                    return ctlcmd;
                }

                ctlcmd = ribbon.ControlBoxMenu.RightCommands.GetCommandByName(key);
                if (ctlcmd != null)
                {
                    return ctlcmd;
                }

                ctlcmd = ribbon.ControlBoxMenu.BottomCommands.GetCommandByName(key);
                if (ctlcmd != null)
                {
                    return ctlcmd;
                }

            }

            return null;
        }

        /// <summary>
        /// Depth-first, case-sensitive match on Name: each item is checked before its own children,
        /// so a match near the top of the tree wins over a deeper one with the same name.
        /// </summary>
        private CommandBase GetCommandByName(string key)
        {
            CommandBase result = null;

            foreach (CommandBase cmd in this)
            {
                if (cmd.Name == key)
                {
                    return cmd;
                }

                if (cmd is ICommandContainer)
                {
                    result = ((ICommandContainer)cmd).Commands.GetCommandByName(key);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the specified <see cref="CommandBase"/> instance to this <see cref="CommandCollection"/>.
        /// </summary>
        /// <param name="command">The instance to add to the collection. Cannot be <b>null</b>.</param>
        public void Add(CommandBase command)
        {
            // Throws when the parent's CanBeParentTo rejects the command type; Insert skips such a
            // command silently instead.
            if (IsCommandTypeSupported(command))
            {
                this.List.Add(command);
            }
            else
            {
                throw new Exception(command.CommandType + " parent type is not supported. Parent must be one of type RibbonTab, RibbonGroup, DropDownCommand or ButtonGroup");
            }

        }

        /// <summary>
        /// Adds the multiple instances of <see cref="CommandBase" /> to the end of the <see cref="CommandCollection" />.
        /// </summary>
        /// <param name="commands">Items to add.</param>
        public void AddRange(CommandBase[] commands)
        {
            // Null entries are skipped; any other unsupported command still makes Add throw, and
            // the commands before it stay added.
            foreach (CommandBase cmd in commands)
            {
                if (cmd != null)
                {
                    this.Add(cmd);
                }
            }
        }

        /// <summary>
        /// Removes a command from the collection.
        /// </summary>
        /// <param name="command">The command to remove.</param>
        public void Remove(CommandBase command)
        {
            this.List.Remove(command);
        }

        /// <summary>
        /// Appends straight to InnerList, so OnInsertComplete does not run and the parent gets no
        /// CommandAdded call. The ownership rules that follow mirror those in OnInsertComplete.
        /// </summary>
        internal void AddCore(CommandBase item)
        {
            this.InnerList.Add(item);

            if (_parent != null)
            {
                this.InternalRestorePositions();

                if (!item.IsSeparator)
                {
                    // A command is adopted when it has no parent, or sits on the Ribbon with no
                    // owning collection; a status-bar command or one owned by a quick-access
                    // collection is also taken over, and any other parented command keeps its
                    // existing parent.
                    if (item.Parent == null || (item.Parent is Ribbon && item.CommandsOwner == null))
                    {
                        item.SetParent(_parent);
                        item.CommandsOwner = this;
                    }
                    else if (item.Parent is RibbonStatusBar)
                    {
                        item.SetParent(_parent);
                        item.CommandsOwner = this;
                    }
                    else if (item.Parent is Ribbon && item.CommandsOwner != null && item.CommandsOwner.quickAccessCollection)
                    {
                        item.SetParent(_parent);
                        item.CommandsOwner = this;
                    }

                }

            }
        }

        /// <summary>
        /// Takes the item out of the list but leaves its parent and owner as they are, unlike
        /// RemoveCore, which clears both.
        /// </summary>
        internal void LeaveCollection(CommandBase item)
        {
            if (this.Contains(item))
            {
                this.InnerList.Remove(item);

                if (_parent != null)
                {
                    this.InternalRestorePositions();
                }
            }
        }

        internal void RemoveCore(CommandBase item)
        {
            if (this.Contains(item))
            {
                this.InnerList.Remove(item);

                if (_parent != null)
                {
                    item.SetParent(null);
                    item.CommandsOwner = null;
                    this.InternalRestorePositions();
                }
            }
        }

        internal void CleanUpItems()
        {
            // The step leaves i at 0, so each pass removes the first item; RemoveCore takes it out
            // of the list, so Count drops until the collection is empty.
            for (int i = 0; i < this.List.Count; i += -1, i++)
            {
                CommandBase item = (CommandBase)this.List[i];
                this.RemoveCore(item);
            }
        }

        /// <summary>
        /// Same first-item loop as CleanUpItems, but each item only leaves the list and keeps its
        /// parent and owner.
        /// </summary>
        internal void RestoreSubItems()
        {
            for (int i = 0; i < this.List.Count; i += -1, i++)
            {
                CommandBase item = (CommandBase)this.List[i];
                this.LeaveCollection(item);
            }
        }

        /// <summary>
        /// Removes all the commands from the collection.
        /// </summary>
        new public void Clear()
        {
            // Each Remove goes through CollectionBase, so OnRemoveComplete releases and reports
            // every item in turn while the first slot is emptied.
            for (int i = 0; i < this.List.Count; i += -1, i++)
            {
                CommandBase item = (CommandBase)this.List[i];
                this.Remove(item);
            }
        }

        /// <summary>
        /// Inserts the specified command at the specified collection position.
        /// </summary>
        /// <param name="index">The requested position to insert the specified <see cref="CommandBase"/> instance in the collection.</param>
        /// <param name="command">THe item to insert.</param>
        new public void Insert(int index, CommandBase command)
        {
            // The index is clamped into 0..Count, e.g. -3 becomes 0 and 10 becomes 4 in a
            // four-item collection, so an out-of-range index never throws.
            if (index < 0)
            {
                index = 0;
            }

            if (index > this.Count)
            {
                index = this.Count;
            }

            if (IsCommandTypeSupported(command))
            {
                List.Insert(index, command);
            }
        }

        /// <summary>
        /// Moves a command already in the collection; an absent command is ignored. The index
        /// applies after removal, so in a five-item list moving the item at 1 to index 3 leaves it
        /// at position 3 among the five.
        /// </summary>
        internal void InternalInsert(int index, CommandBase command)
        {
            if (this.Contains(command))
            {
                this.InnerList.Remove(command);
                this.InnerList.Insert(index, command);
                if (_parent != null)
                {
                    this.InternalRestorePositions();
                    _parent.CommandAdded(command);
                }
            }
        }

        /// <summary>
        /// Indiciates whether the specified <see cref="CommandBase"/> instance is within the collection.
        /// </summary>
        /// <param name="command">The instance to search for. Cannot be a null reference (<b>Nothing</b> in Visual Basic).</param>
        /// <returns><b>True</b> if the specified command instance is in the collection; otherwise false.</returns>
        public bool Contains(CommandBase command)
        {
            return this.List.Contains(command);
        }

        /// <summary>
        /// Determines whether the collection contains a name.
        /// </summary>
        /// <param name="key">The name.</param>
        /// <returns><b>True</b> if the key exist, otherwise <b>false</b>.</returns>
        public bool Contains(string key)
        {
            // Matches Key ignoring case with invariant culture; commands with a null Key are
            // skipped.
            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.InvariantCulture;
            foreach (CommandBase Command in List)
            {
                if (Command.Key != null)
                {
                    if (String.Compare(key, Command.Key, true, info) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="command">The <see cref="CommandBase"/> instance to search for.</param>
        /// <returns>The index of the specified instance. If the item is not found, IndexOf returns -1.</returns>
        public int IndexOf(CommandBase command)
        {
            return this.List.IndexOf(command);
        }

        /// <summary>
        /// Searches the specified command in the collection.
        /// </summary>
        /// <param name="key">The key of the command.</param>
        /// <returns>The command with the specified key, or NULL (Nothing in VB.NET) if there is no command with such key.</returns>
        internal CommandBase GetCommandByKey(string key)
        {
            // An empty key never matches. Despite the parameter name, the comparison is against
            // Name, ignoring case with invariant culture.
            if (key.Length == 0)
            {
                return null;
            }

            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.InvariantCulture;
            foreach (CommandBase Command in List)
            {
                if (String.Compare(key, Command.Name, true, info) == 0)
                {
                    return Command;
                }
            }
            return null;
        }


        /// <summary>
        /// Gets the command at the specified index.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721")]
        public CommandBase this[int index]
        {
            get
            {
                return ((CommandBase)(List[index]));
            }
        }

        /// <summary>
        /// Gets a <see cref="CommandBase"/> by its Key.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1721")]
        public CommandBase this[string key]
        {
            // Same Key match as Contains(string); when nothing matches this throws, whereas Find
            // returns null.
            get
            {
                System.Globalization.CultureInfo info = System.Globalization.CultureInfo.InvariantCulture;
                foreach (CommandBase Command in List)
                {
                    if (Command.Key != null)
                    {
                        if (String.Compare(key, Command.Key, true, info) == 0)
                        {
                            return Command;
                        }
                    }
                }
                throw new ArgumentOutOfRangeException("Command with key " + key + " was not found in the collection.");
            }
        }

        /// <summary>
        /// Only commands this collection owns get their index set to their position; commands owned
        /// by another collection, such as quick-access entries, keep the index their owner assigns.
        /// </summary>
        private void InternalRestorePositions()
        {
            for (int i = 0; i < this.Count; i++)
            {
                CommandBase item = (CommandBase)(this.List[i]);

                if (item.CommandsOwner == this)
                {
                    item.SetIndex(i);
                }
            }
        }

        /// <summary>
        /// Raised after the value of a list item has been set.
        /// </summary>
        /// <param name="index">The zero-based index at which the value is located.</param>
        /// <param name="value">The new value of the item at index.</param>
        protected override void OnInsertComplete(int index, object value)
        {
            // Runs after any List.Add or List.Insert; it applies the same adoption rules as
            // AddCore, then renumbers, notifies the parent, and for a quick-access collection on
            // the Ribbon hands the command to ProcessQuickCommand.
            CommandBase command = (CommandBase)value;

            if (_parent != null)
            {
                if (!command.IsSeparator)
                {
                    if (command.Parent == null || (command.Parent is Ribbon && command.CommandsOwner == null))
                    {
                        command.SetParent(_parent);
                        command.CommandsOwner = this;
                    }
                    else if (command.Parent is RibbonStatusBar)
                    {
                        command.SetParent(_parent);
                        command.CommandsOwner = this;
                    }
                    else if (command.Parent is Ribbon && command.CommandsOwner != null && command.CommandsOwner.quickAccessCollection)
                    {
                        command.SetParent(_parent);
                        command.CommandsOwner = this;
                    }

                }

                this.InternalRestorePositions();
                _parent.CommandAdded(command);

                if (quickAccessCollection && _parent is Ribbon)
                {
                    ((Ribbon)_parent).ProcessQuickCommand(command, this);
                }
            }
        }

        /// <summary>
        /// Raised after a list item has been removed or during a Clear operation.
        /// </summary>
        /// <param name="index">The zero-based index at which the value is located.</param>
        /// <param name="value">The value of the item at index.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            // Renumbers the remaining items first. The removed command is released only if this
            // collection owned it, so a command that merely appeared here keeps its real parent.
            if (this._parent != null)
            {
                this.InternalRestorePositions();

                CommandBase command = (CommandBase)value;

                if (!command.IsSeparator && command.CommandsOwner == this)
                {
                    command.SetParent(null);
                    command.CommandsOwner = null;
                }

                _parent.CommandRemoved(command);

                if (quickAccessCollection && _parent is Ribbon)
                {
                    ((Ribbon)_parent).ProcessCommand(command, this);
                }
            }
        }

        /// <summary>
        /// A collection with no parent accepts any command type.
        /// </summary>
        internal bool IsCommandTypeSupported(CommandBase newCommand)
        {
            if (_parent != null)
            {
                if (_parent.CanBeParentTo(newCommand.CommandType))
                {
                    return true;
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each command is cloned and added through Add, so the copies pass the new parent's type
        /// check and are adopted by the new collection.
        /// </summary>
        internal CommandCollection Clone(ICommandContainer newParent)
        {
            CommandCollection col = new CommandCollection(newParent, quickAccessCollection);
            foreach (CommandBase oldCommand in this)
            {
                CommandBase newCommand = (CommandBase)oldCommand.Clone();
                col.Add(newCommand);
            }
            return col;
        }

        /// <summary>
        /// Same Key match as the string indexer, but returns null when nothing matches.
        /// </summary>
        internal CommandBase Find(string key)
        {
            System.Globalization.CultureInfo info = System.Globalization.CultureInfo.InvariantCulture;
            foreach (CommandBase Command in List)
            {
                if (Command.Key != null)
                {
                    if (String.Compare(key, Command.Key, true, info) == 0)
                    {
                        return Command;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Records each owned command's current position through SetTargetMergeIndex before either
        /// collection is changed by Merge.
        /// </summary>
        private void ClearMergedItemsTargetInstanceReference()
        {
            foreach (CommandBase cmd in this)
            {
                if (cmd.CommandsOwner == this)
                {
                    cmd.SetTargetMergeIndex(this.IndexOf(cmd));
                }
            }
        }

        /// <summary>
        /// Folds searchInCollection into this one. By merge type: Add appends; Hide marks the
        /// matching command and remembers it; MergeItems merges the children of a same-typed match
        /// recursively, skips a match of another type and appends when nothing matches; any other
        /// type replaces the match in place or appends. The result is then sorted with
        /// CommandMergeComparer and renumbered.
        /// </summary>
        internal void Merge(CommandCollection searchInCollection)
        {
            this.ClearMergedItemsTargetInstanceReference();
            searchInCollection.ClearMergedItemsTargetInstanceReference();

            foreach (CommandBase c in searchInCollection)
            {
                CommandMergeType mergeType = c.MergeType;

                // Commands are paired by Key, ignoring case; null means this collection has no
                // counterpart.
                CommandBase targetCmd = this.Find(c.Key);

                if (this._parent != null)
                {
                    if (this._parent is Ribbon)
                    {
                        c.SetAsMergedCommand(true);
                    }
                    else
                    {
                        // A collection under a non-Ribbon parent marks the command as merged
                        // together with that parent's Ribbon.
                        c.SetAsMergedCommand(_parent.Ribbon, true);
                    }
                }
                else
                {
                    c.SetAsMergedCommand(true);
                }


                c._ownerRibbon = _parent != null ? _parent.Ribbon : null;

                switch (mergeType)
                {
                    case CommandMergeType.Add:
                        this.List.Add(c);
                        break;

                    // SetVisibility(true) here is undone by SetVisibility(false) in
                    // RestoreMergedCommands; nothing happens when there is no match or the command
                    // is already in this collection.
                    case CommandMergeType.Hide:
                        if (targetCmd != null && !this.Contains(c))
                        {
                            targetCmd.SetVisibility(true);
                            c._mergedTarget = targetCmd;
                        }
                        break;

                    case CommandMergeType.MergeItems:
                        if (targetCmd != null)
                        {
                            if (targetCmd.CommandType == c.CommandType)
                            {
                                switch (targetCmd.CommandType)
                                {
                                    case CommandType.DropDownButton:
                                        ((DropDownCommand)targetCmd).Commands.Merge(((DropDownCommand)c).Commands);
                                        break;
                                    case CommandType.Box:
                                        ((CommandBox)targetCmd).Commands.Merge(((CommandBox)c).Commands);
                                        break;
                                    case CommandType.ButtonGroup:
                                        ((ButtonGroup)targetCmd).Commands.Merge(((ButtonGroup)c).Commands);
                                        break;
                                    case CommandType.Gallery:
                                        ((Gallery)targetCmd).Commands.Merge(((Gallery)c).Commands);
                                        ((Gallery)targetCmd).GalleryItems.Merge(((Gallery)c).GalleryItems);
                                        break;
                                    case CommandType.ContainerControl:
                                        break;
                                }
                            }
                            // A matching command of a different type stops here, so the incoming
                            // command is not added at all.
                            break;
                        }

                        this.List.Add(c);

                        break;

                    default:
                        if (targetCmd != null)
                        {    
                            if (!this.Contains(c))
                            {
                                c._mergedTarget = targetCmd;
                                // The replaced command is kept in _mergedTarget so
                                // RestoreMergedCommands can put it back in the same slot.
                                this.Replace(targetCmd, c);
                            }
                        }
                        else
                        {
                            this.List.Add(c);                            
                        }
                        break;
                }
            }

            CommandMergeComparer mc = new CommandMergeComparer(this);
            this.InnerList.Sort(mc);
            this.InternalRestorePositions();
        }

        /// <summary>
        /// Non-separator commands have SetVisibility(false) applied and, for container types, their
        /// children restored recursively. Separators either undo their merge through _mergedTarget
        /// or are removed. The merge state is reset except in quick-access collections, and the
        /// list is re-sorted with CommandRestoreComparer and renumbered.
        /// </summary>
        internal void RestoreMergedCommands()
        {
            for (int i = 0; i < this.Count; i++)
            {
                CommandBase cmd = (CommandBase)this.List[i];

                if (!cmd.IsSeparator)
                {
                    cmd.SetVisibility(false);

                    switch (cmd.CommandType)
                    {
                        case CommandType.DropDownButton:
                            ((DropDownCommand)cmd).Commands.RestoreMergedCommands();
                            // continue skips the merge-undo branch for this command and goes on to
                            // the next item.
                            continue;

                        case CommandType.ButtonGroup:
                            ((ButtonGroup)cmd).Commands.RestoreMergedCommands();
                            continue;

                        case CommandType.Box:
                            ((CommandBox)cmd).Commands.RestoreMergedCommands();
                            continue;

                        case CommandType.Gallery:
                            ((Gallery)cmd).Commands.RestoreMergedCommands();
                            ((Gallery)cmd).GalleryItems.RestoreMergedCommands();
                            continue;
                    }
                }
                else
                {
                    if (cmd._mergedTarget != null)
                    {
                        if (cmd.MergeType == CommandMergeType.Hide)
                        {
                            // Restore to the original state
                            cmd._mergedTarget.SetVisibility(false);
                        }
                        else
                        {
                            // Replace the merged command with the target command.
                            this.Replace(cmd, cmd._mergedTarget);
                        }

                        // Reset the merge state.
                        if (!quickAccessCollection)
                        {
                            cmd._mergedTarget = null;
                            if (_parent != null)
                            {
                                cmd.SetAsMergedCommand(_parent.Ribbon, false);
                            }
                            else
                            {
                                cmd.SetAsMergedCommand(false);
                            }
                            cmd._ownerRibbon = null;
                        }
                    }
                    else
                    {
                        // The command came in only through the merge, so it is removed, and i is
                        // stepped back because the next item has moved into this slot.
                        this.Remove(cmd);
                        i--;
                        
                        // Reset the merge state
                        if (!quickAccessCollection)
                        {
                            if (_parent != null)
                            {
                                cmd.SetAsMergedCommand(_parent.Ribbon, false);
                            }
                            else
                            {
                                cmd.SetAsMergedCommand(false);
                            }

                            cmd._ownerRibbon = null;
                        }
                    }
                }

            }

            CommandRestoreComparer rmc = new CommandRestoreComparer(this);
            this.InnerList.Sort(rmc);

            this.InternalRestorePositions();
        }

        /// <summary>
        /// Puts np in op's slot through the CollectionBase indexer, then sets np's index. If op is
        /// not in the list, IndexOf gives -1 and the indexer throws ArgumentOutOfRangeException.
        /// </summary>
        internal void Replace(CommandBase op, CommandBase np)
        {
            int index = this.List.IndexOf(op);
            this.List[index] = np;
            np.SetIndex(index);
        }
        
    }

}
