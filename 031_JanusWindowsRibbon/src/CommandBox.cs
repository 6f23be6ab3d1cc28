/*
 * Acts as a container for child ribbon commands and passes container notifications such as added,
 * removed, clicked and drop-down events up to its own parent command. When the box has no parent,
 * those notifications are dropped, and queries for the Ribbon or context menu return null. Among
 * its direct children it keeps option buttons mutually exclusive, and it searches them for
 * shortcuts in collection order. It clones, serializes and deserializes its layout settings
 * together with its children. InitializeFields creates the child collection and sets the defaults.
 * The layout setters call RefreshParent only when a value actually changes.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using Janus.Windows.Ribbon.Design;
using System.ComponentModel.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a command container.
    /// </summary>
    [Designer("Janus.Windows.Ribbon.Design.RibbonGroupDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    public class CommandBox : CommandBase, ICommandContainer, IKeyTipProvider
    {
        #region Private Members
        /// <summary>
        /// Child commands of this box. InitializeFields creates the collection with this box as its
        /// owner, and the Commands property exposes it.
        /// </summary>
        private CommandCollection items;
        private bool centerItems;
        private int itemsSpace;
        /// <summary>
        /// Vertical is the value that Serialize omits and that Deserialize falls back to when the
        /// entry is missing.
        /// </summary>
        private BoxStyle boxStyle = BoxStyle.Vertical;
        /// <summary>
        /// Backs AllowAutoSizeItems. InitializeFields sets it to true, and it is only written to
        /// the layout when it is false.
        /// </summary>
        private bool autoSize;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CommandBox class.
        /// </summary>
        public CommandBox()
        {
        }
        /// <summary>
        /// Initializes a new instance of the CommandBox class.
        /// 
        /// </summary>
        ///<param name="key">The key of the command</param>
        public CommandBox(string key, BoxStyle boxStyle)
            : base(key)
        {
            // Runs after base(key), so the caller's style replaces the Vertical default.
            this.boxStyle = boxStyle;
        }
        void ICommandContainer.InsertCommand(int index, CommandBase command)
        {
            // Insertion goes straight to the child collection, so the collection controls ordering
            // and index validation.
            Commands.Insert(index, command);
        }
        #endregion
        #region Internal methods
        void ICommandContainer.RemoveCore(CommandBase command)
        {
            // Removal is handed to the collection's cleanup routine rather than a plain Remove.
            Commands.RemoveAndCleanupInternal(command);
        }
        void ICommandContainer.CommandAdded(CommandBase command)
        {
            // Each notification is relayed to the parent command. A box that has not yet been
            // placed in a container silently drops it.
            if (ParentCommand != null)
                ParentCommand.CommandAdded(command);
        }
        void ICommandContainer.CommandRemoved(CommandBase command)
        {
            if (ParentCommand != null)
                ParentCommand.CommandRemoved(command);
        }
        void ICommandContainer.CommandClicked(CommandEventArgs e){
            if (ParentCommand != null)
                ParentCommand.CommandClicked(e);
        }
        bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
        {
            // Without a parent the result is false; otherwise the parent's answer is passed back
            // unchanged.
            if (ParentCommand != null)
                return ParentCommand.CommandDropDownClosing(e);
            return false;
        }
        void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
        {
            if (ParentCommand != null)
                ParentCommand.CommandDropDownClosed(e);
        }
        void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
        {
            if (ParentCommand != null)
                ParentCommand.CommandDropDownOpened(e);
        }
        bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
        {
            if (ParentCommand != null)
                return ParentCommand.CommandDropDownOpening(e);
            return false;
        }
        Ribbon ICommandContainer.Ribbon
        {
            get 
            {
                // The Ribbon is found by walking up through the parent chain, so a detached box
                // reports null.
                if (ParentCommand != null)
                    return ParentCommand.Ribbon;
                return null;
            }
        
        }
        RibbonContextMenu ICommandContainer.RibbonContextMenu
        {
            get
            {
                if (ParentCommand != null)
                    return ParentCommand.RibbonContextMenu;
                return null;
            }
        }
        CommandType ICommandContainer.CommandType
        {
            get { return CommandType.Box; }
        }
        CommandSizeStyle ICommandContainer.DefaultSizeStyle
        {
            // Children placed in a box default to the Large size style.
            get { return CommandSizeStyle.Large; }
        }
        bool ICommandContainer.IsEnabled
        {
            get { return IsEnabled; }
        }
        BoxStyle ICommandContainer.LayoutDirection
        {
            get { return this.BoxStyle; }
        }
        void ICommandContainer.CommandDisposed(CommandEventArgs e)
        {
            // A disposed child is removed only if it is still in this box, so a second
            // notification for the same command does nothing.
            if (this.Commands.Contains(e.Command))
                this.Commands.Remove(e.Command);
        }
        bool ICommandContainer.CanBeParentTo(CommandType commandType)
        {
            // A box accepts buttons, button groups, container controls, galleries, separators,
            // labels and nested boxes. Any other command type is rejected.
            switch (commandType)
            {
                case CommandType.LargeButton:
                case CommandType.SmallButton:
                case CommandType.DropDownButton:
                case CommandType.ButtonGroup:
                case CommandType.ContainerControl:
                case CommandType.Box:
                case CommandType.Gallery:
                case CommandType.Separator:
                case CommandType.Label:
                    return true;
                default: return false;
            }

        }
        void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
        {
            // Enforces option-button exclusivity among direct children only. For example, if
            // option buttons A, B and C are in this box and A is checked, checking B unchecks A
            // and C. Unchecking B changes nothing. Option buttons inside nested boxes are not
            // visited.
            ButtonCommand cmd = e.Command as ButtonCommand;
            if (cmd != null && cmd.Checked && cmd.ActAsOptionButton)
            {
                foreach (CommandBase c in this.Commands)
                {
                    // The object casts force a reference comparison, so only the command that
                    // raised the event keeps its checked state.
                    if (c is ButtonCommand && (object)c !=(object) e.Command && ((ButtonCommand)c).ActAsOptionButton)
                    {
                        ((ButtonCommand)c).Checked = false;
                    }
                }
            }   

        }
        System.Windows.Forms.AccessibleObject ICommandContainer.AccessibilityObject
        {
            get { return this.AccessibilityObject; }
        }
        /// <summary>
        /// A box never offers a key tip: HasKeyTip is false and KeyTip is empty.
        /// </summary>
        bool IKeyTipProvider.HasKeyTip
        {
            get { return false; }
        }
        string IKeyTipProvider.KeyTip
        {
            get { return ""; }
        }
        #endregion
        /// <summary>
        /// Each child's parent and owner links are cleared before the child is disposed. The base
        /// class is disposed after the children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (items != null)
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        CommandBase cmd = items[i];
                        cmd.SetParentCommand(null);
                        cmd.CommandsOwner = null;
                        cmd.Dispose();
                    }
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// These defaults match the DefaultValue attributes and the values that Serialize leaves
        /// out. Merge type is set to MergeItems.
        /// </summary>
        internal override void InitializeFields()
        {
            base.InitializeFields();
            items = new CommandCollection(this, false);
            boxStyle = BoxStyle.Vertical;
            itemsSpace = 0;
            autoSize = true;
            defaultMergeType = CommandMergeType.MergeItems;
            MergeType = defaultMergeType;
        }
        private void Initialize()
        {
        }
        /// <summary>
        /// A hidden or disabled box reports no match without searching its children. Otherwise the
        /// first child that handles the shortcut ends the search with true.
        /// </summary>
        internal override bool SearchShortcut(System.Windows.Forms.Shortcut shortcut, System.Windows.Forms.Control inputControl, System.Windows.Forms.Message msg)
        {
            if (!Visible || !Enabled)
                return false;
            foreach (CommandBase c in Commands)
            {
                if (c.SearchShortcut(shortcut, inputControl, msg))
                    return true;
            }
            return false;
        }
        /// <see cref="CommandBase.Clone()"/>
        public override object Clone()
        {
            // Layout fields are copied directly rather than through the setters, so the new box
            // does not call RefreshParent. Children are cloned into a collection owned by the new
            // box.
            CommandBox commandBox = new CommandBox();
            commandBox.autoSize = autoSize;
            commandBox.boxStyle = boxStyle;
            commandBox.centerItems = centerItems;
            commandBox.items = items.Clone(commandBox);
            commandBox.Enabled = Enabled;
            commandBox.itemsSpace = itemsSpace;
            commandBox.Key = Key;
            commandBox.Tag = Tag;
            commandBox.Visible = Visible;
            commandBox.AllowAddToQuickAccessBar = AllowAddToQuickAccessBar;
            return commandBox;
        }
        /// <summary>
        /// Gets or sets value indicating the <see cref="ISite"/> associated with the command.
        /// </summary>
        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;
                Initialize();
            }
        }
        #region Public properties
        /// <summary>
        /// Specifies the orientation of the commands in a CommandBox
        /// </summary>
        [Description("Specifies the orientation of the commands in a CommandBox.")]
        [DefaultValue(BoxStyle.Vertical)]
        public BoxStyle BoxStyle
        {
            get { return boxStyle; }
            set
            {
                // RefreshParent is called with the property name only when the value changes, so
                // assigning the same value causes no relayout.
                if (boxStyle != value)
                {
                    boxStyle = value;
                    RefreshParent("BoxStyle");
                }
            }
        }

        /// <summary>
        /// Gets the commands in the box.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CommandCollection Commands
        {
            get { return items; }
        }

        /// <summary>
        /// Specifies whether the items will be centered in the bounds of the CommandBox.
        /// </summary>
        [DefaultValue(false), Description("Specifies whether the items will be centered in the bounds of the CommandBox.")]
        public bool CenterItems
        {
            get { return centerItems; }
            set
            {
                if (centerItems != value)
                {
                    centerItems = value;
                    RefreshParent("CenterItems");
                }
            }
        }

        /// <summary>
        /// Indicates the space between the items in the box
        /// </summary>
        [Description("Indicates the space between the items in the box")]
        [DefaultValue(0)]
        public int ItemsSpace
        {
            get { return itemsSpace; }
            set
            {
                if (itemsSpace != value)
                {
                    // Zero is allowed and is the default. A negative value throws before the field
                    // changes, so the old spacing is kept.
                    if (value < 0)
                        throw new ArgumentException("The space between the items cannot be negative");
                    itemsSpace = value;
                    RefreshParent("ItemsSpace");
                }
            }
        }

        /// <summary>
        /// Specifies whether the items in the box can change its SizeStyle and display properties to fit in the area of the Ribbon.
        /// </summary>
        [DefaultValue(true), Description("Specifies whether the items in the box can change its SizeStyle and display properties to fit in the area of the Ribbon.")]
        public bool AllowAutoSizeItems
        {
            get { return autoSize; }
            set
            {
                if (autoSize != value)
                {
                    autoSize = value;
                    RefreshParent("AllowAutoSizeItems");
                }
            }
        }
        #endregion
        #region Internal properties

        internal override CommandType CommandType
        {
            get { return CommandType.Box; }
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Only values that differ from the defaults are written: auto-size true, Vertical, not
        /// centered, spacing 0 and an empty collection. This keeps saved layouts small and matches
        /// the fallbacks in Deserialize.
        /// </summary>
        internal override void Serialize(JanusLayoutWriter writer)
        {
            base.Serialize(writer);
            if (!autoSize)
                writer.AddValue("AllowAutoSizeItems", autoSize);
            if (boxStyle != BoxStyle.Vertical)
                writer.AddValue("BoxStyle", boxStyle);
            if (centerItems)
                writer.AddValue("CenterItems", centerItems);
            if (items != null && items.Count > 0)
                writer.AddValue("Commands", items);
            if (itemsSpace != 0)
                writer.AddValue("ItemsSpace", itemsSpace);
        }
        ///<exclude/>
        internal override void Deserialize(JanusLayoutReader reader)
        {
            base.Deserialize(reader);
            // Any entry missing from the layout resets that field to its default. Fields are
            // assigned directly, so RefreshParent is not called while loading.
            this.autoSize = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowAutoSizeItems", typeof(bool), true);
            this.boxStyle = (BoxStyle)JanusLayoutReader.GetPropertyValue(reader, "BoxStyle", typeof(BoxStyle), BoxStyle.Vertical);
            this.centerItems = (bool)JanusLayoutReader.GetPropertyValue(reader, "CenterItems", typeof(bool), false);
            this.itemsSpace = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemsSpace", typeof(int), 0);
            this.DeserializeItems(reader);
        }
        /// <summary>
        /// Children are loaded into the existing collection. If the layout has no Commands entry,
        /// the current children are disposed instead.
        /// </summary>
        private void DeserializeItems(JanusLayoutReader reader)
        {
            PropertyValue itemsReader = reader["Commands"];
            if (itemsReader != null)
                itemsReader.DeserializeObject(this.items);
            else
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].Dispose();
                    // The decrement keeps the index at 0, so the loop keeps disposing the first
                    // child until the collection is empty. For example, with two children,
                    // items[0] is disposed, i goes to -1 and then back to 0, and the next child is
                    // handled.
                    i--;
                }
            }
        }
        #endregion
    }
}
