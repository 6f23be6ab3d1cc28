/*
 * Groups child commands into one horizontal container that plugs into the ribbon's command tree.
 * Its own CommandCollection holds the children; the container callbacks they raise (added,
 * removed, clicked, drop-down events) are passed up to this group's Parent, and ribbon-wide
 * lookups such as Ribbon and RibbonContextMenu are answered through that Parent, giving null or
 * false when it has none. Checking an option-style ButtonCommand unchecks the other option-style
 * buttons in the same group. Children are written to and read from layouts under a "Commands"
 * entry, and disposing the group detaches and disposes every child.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// The <see cref="ButtonGroup"/> command allows for grouping other commands of the types <see cref="ButtonCommand"/>, and <see cref="Gallery"/> in a single bordered or Boundless control for parent types that allow it (such as <see cref="DropDownCommand"/> and <see cref="RibbonGroup"/> ). The <see cref="ButtonGroup"/> provides the necessary methods to manage child controls since it has its own collection for this purpose.
    /// </summary>
    [Designer(typeof(Janus.Windows.Ribbon.Design.ButtonGroupDesigner))]
    public class ButtonGroup : CommandBase, ICommandContainer, IKeyTipOwner
    {
        /// <summary>
        /// Created in InitializeFields rather than in the constructors; it is bound to this group
        /// as its container and is not a quick-access collection.
        /// </summary>
        private CommandCollection _commands;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonGroup"/> class.
        /// </summary>
        public ButtonGroup()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonGroup"/> class with a unique key.
        /// </summary>
        /// <param name="key">A unique string identifier for the <see cref="ButtonGroup"/> instance.</param>
        public ButtonGroup(string key)
            : base(key)
        {

        }

        #region ICommandContainer Members
        /// <summary>
        /// Goes through CommandCollection.Insert, so the index is clamped to the collection bounds
        /// and a command type this group rejects is silently skipped.
        /// </summary>
        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
            this.Commands.Insert(index, command);
        }

        /// <summary>
        /// Removes the command and, because the collection has a parent, clears the command's
        /// parent and owner, with no removal notification raised.
        /// </summary>
        void ICommandContainer.RemoveCore(CommandBase command)
        {
            this.Commands.RemoveCore(command);
        }

        /// <summary>
        /// The group keeps no state of its own for these notifications; it only relays them upward,
        /// and with no Parent they are dropped.
        /// </summary>
        void ICommandContainer.CommandAdded(CommandBase command)
        {
            if (this.Parent != null)
            {
                this.Parent.CommandAdded(command);
            }
        }

        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            if (this.Parent != null)
            {
                this.Parent.CommandRemoved(command);
            }
        }

        void ICommandContainer.CommandClicked(CommandEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.CommandClicked(e);
            }
        }

        /// <summary>
        /// With no Parent there is nobody to ask, so the answer defaults to false.
        /// </summary>
        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            if (this.Parent != null)
            {
                return this.Parent.CommandDropDownClosing(e);
            }

            return false;
        }

        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.CommandDropDownClosed(e);
            }
        }

        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.CommandDropDownOpened(e);
            }
        }

        /// <summary>
        /// Same relay rule as the closing query: the Parent's answer is returned, or false when the
        /// group is detached.
        /// </summary>
        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            if (this.Parent != null)
            {
                return this.Parent.CommandDropDownOpening(e);
            }

            return false;
        }


        /// <summary>
        /// A detached group cannot reach a Ribbon, so callers must handle null here.
        /// </summary>
        Ribbon ICommandContainer.Ribbon
        {
            get
            {
                if (this.Parent != null)
                {
                    return this.Parent.Ribbon;
                }

                return null;
            }
        }

        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            get
            {
                if (this.Parent != null)
                {
                    return this.Parent.RibbonContextMenu;
                }

                return null;
            }
        }

        CommandType ICommandContainer.CommandType
        {
            get
            {
                return CommandType.ButtonGroup;
            }
        }

        /// <summary>
        /// Children that take the container's default size are laid out small.
        /// </summary>
        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            get
            {
                return CommandSizeStyle.Small;
            }
        }

        bool ICommandContainer.IsEnabled
        {
            get
            {
                return this.IsEnabled;
            }
        }
        #endregion

        /// <summary>
        /// Children of a button group are always arranged side by side.
        /// </summary>
        BoxStyle ICommandContainer.LayoutDirection
        {
            get
            {
                return BoxStyle.Horizontal;
            }
        }

        /// <summary>
        /// Only removes the disposed command if it is still a child; a command that was already
        /// removed is ignored.
        /// </summary>
        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            if (this.Commands.Contains(e.Command))
            {
                this.Commands.Remove(e.Command);
            }
        }


        /// <summary>
        /// Five command types are accepted; any other type, including another ButtonGroup, makes
        /// CommandCollection.Add throw and Insert skip the command.
        /// </summary>
        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            switch (commandType)
            {
                case CommandType.SmallButton:
                case CommandType.LargeButton:
                case CommandType.DropDownButton:
                case CommandType.ContainerControl:
                case CommandType.Gallery:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Makes option-style buttons in this group mutually exclusive. Example: option buttons A,
        /// B and C with A checked; checking B runs this with B, and the loop sets A and C to
        /// unchecked. Unchecking a button, or checking one that is not option-style, changes
        /// nothing else.
        /// </summary>
        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            ButtonCommand cmd = e.Command as ButtonCommand;
            if (cmd != null && cmd.Checked && cmd.ActAsOptionButton == true)
            {
                foreach (CommandBase item in this.Commands)
                {
                    if (item is ButtonCommand)
                    {
                        // Compares references, so only the command that raised the event keeps its
                        // checked state.
                        if ((object)item != (object)e.Command)
                        {
                            if (((ButtonCommand)item).ActAsOptionButton == true)
                            {
                                ((ButtonCommand)item).Checked = false;
                            }
                        }
                    }
                }

            }
        }

        #region IKeyTipOwner Members

        /// <summary>
        /// The group offers no key tip of its own, and its key tip text is empty.
        /// </summary>
        bool IKeyTipOwner.HasKeyTip
        {
            get { return false; }
        }

        string IKeyTipOwner.KeyTip
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// Releases the unmanaged resources used by the command and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // _commands can be null if fields were never initialized, so the loop is guarded.
            if (disposing && _commands != null)
            {
                
                for (int i = 0; i < _commands.Count; i++)
                {
                    CommandBase cmd = _commands[i];
                    // Parent and owner are cleared before each child is disposed, so the child is
                    // detached from this group before its disposal runs.
                    cmd.SetParent(null);
                    cmd.CommandsOwner = null;
                    cmd.Dispose();
                }
            }

            base.Dispose(disposing);

        }

        /// <summary>
        /// Sets MergeItems as both the default and current merge type, so when menus merge, a
        /// matching ButtonGroup has its children merged instead of being replaced.
        /// </summary>
        internal override void InitializeFields()
        {
            base.InitializeFields();
            _commands = new CommandCollection(this, false);
            defaultMergeType = CommandMergeType.MergeItems;
            this.MergeType = defaultMergeType;
        }

        /// <summary>
        /// An empty group writes no "Commands" entry; LoadFromLayout reads that missing entry as
        /// "no children".
        /// </summary>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            if (_commands.Count > 0)
            {
                writer.AddValue("Commands", _commands);
            }
        }

        internal override void Deserialize(JanusLayoutReader reader)
        {
            // Base properties are restored first, then the children.
            base.Deserialize(reader);

            this.LoadFromLayout(reader);
        }

        /// <summary>
        /// Defines the command as belonging to a <see cref="ButtonGroup"/> command.
        /// </summary>
        /// <value></value>
        internal override CommandType CommandType
        {
            get
            {
                return CommandType.ButtonGroup;
            }
        }

        /// <summary>
        /// Gets or sets the site object for the component.
        /// </summary>
        /// <value></value>
        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                // SetupSubItems has an empty body, so setting Site only updates the base site.
                base.Site = value;
                this.SetupSubItems();
            }
        }

        /// <summary>
        /// Contains commands of type <see cref="ButtonCommand" /> or <see cref="Gallery"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public CommandCollection Commands
        {
            get
            {
                return _commands;
            }
        }

        /// <summary>
        /// A hidden or disabled group hands the shortcut to none of its children; otherwise the
        /// first child that handles it ends the search.
        /// </summary>
        internal override bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            if (Visible == false || Enabled == false)
            {
                return false;
            }

            foreach (CommandBase commandBase in this.Commands)
            {
                if (commandBase.SearchShortcut(shortcut, inputControl, msg))
                {
                    return true;
                }
            }

            return false;
        }

        void SetupSubItems()
        {

        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            // Besides the children, only Enabled, Key, Tag, Visible and AllowAddToQuickAccessBar
            // are carried over to the copy.
            ButtonGroup cmd = new ButtonGroup();

            // The children are cloned one by one into a collection bound to the new group, so the
            // copies are added to it rather than shared with this one.
            cmd._commands = this._commands.Clone(cmd);
            cmd.Enabled = this.Enabled;
            cmd.Key = this.Key;
            cmd.Tag = this.Tag;
            cmd.Visible = this.Visible;
            cmd.AllowAddToQuickAccessBar = this.AllowAddToQuickAccessBar;

            return cmd;
        }

        /// <summary>
        /// When the layout has a "Commands" entry, the existing collection is filled from it; when
        /// it has none, the layout had an empty group, so every current child is disposed.
        /// </summary>
        void LoadFromLayout(JanusLayoutReader reader)
        {
            PropertyValue pv = reader["Commands"];
            if (pv != null)
            {
                pv.DeserializeObject(this._commands);
            }
            else
            {
                // The step adds -1 then 1, so i stays at 0 and each pass disposes the first child;
                // the loop ends only once disposing has emptied the collection.
                for (int i = 0; i < this._commands.Count; i += -1, i++)
                {
                    this._commands[i].Dispose();
                }
            }
        }
    }
}
