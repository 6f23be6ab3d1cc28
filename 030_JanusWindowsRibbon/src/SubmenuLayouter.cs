/*
 * Lays out and drives the commands inside a ribbon submenu. Child layouters are built per command
 * type by CreateLayouter and sized by CalculateCommandHeight. Mouse events hit-test the children
 * through GetItemAt and are forwarded to the child under the pointer. The owning LayoutableItem
 * holds the shared pressed item (MouseDownItem), and this class tracks the hot child, raising
 * enter and leave events and notifying the ribbon or status bar when it changes. Design-time
 * additions go into the command's own submenu collection.
 */
using System;
using System.Collections.Generic;
using Janus.Windows.Ribbon.Docking;
using Janus.Windows.Ribbon.Design;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.Ribbon
{
    internal class SubmenuLayouter : Layouter, ICommandParent<CommandBase>
    {
        #region Field
        /// <summary>
        /// Child layouters in display order; GetItemAt returns the first one whose bounds contain a
        /// point, so earlier entries win on overlap. Null is read as empty by Count and GetItemAt.
        /// </summary>
        public IList<Layouter> layouters;
        /// <summary>
        /// The child currently under the mouse; it is only changed through HotItem so that Hot
        /// flags and enter and leave events stay paired.
        /// </summary>
        private Layouter hotItem;
        #endregion

        #region Constructor
        internal SubmenuLayouter(CommandBase command, LayoutableItem owner, Layouter layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
        }
        #endregion

        #region Properties

        public int Count
        {
            get { return layouters != null ? layouters.Count : 0; }
        }

        internal Layouter HotItem
        {
            get { return hotItem; }
            set
            {
                // Order matters here: the old child is cleared and gets its leave event before the
                // new child gets its enter event, and the field is updated only after that.
                // Setting null clears the old child but notifies no owner, because the notify step
                // needs a non-null hot item.
                if (hotItem != value)
                {
                    if (hotItem != null)
                    {
                        hotItem.Hot = false;
                        if (hotItem.Command is ICommandMouseEvents)
                            ((ICommandMouseEvents)hotItem.Command).InvokeMouseLeave();
                    }
                    if (value != null && value.Command is ICommandMouseEvents)
                        ((ICommandMouseEvents)value.Command).InvokeMouseEnter();

                    hotItem = value;
                    if (hotItem != null)
                        hotItem.Hot = true;

                    if (hotItem != null && hotItem.LayoutableItem != null)
                    {
                        if (hotItem.LayoutableItem.Ribbon != null)
                        {
                            // Only one owner is told; a ribbon owner takes precedence over a
                            // status bar owner.
                            hotItem.LayoutableItem.Ribbon.OnHotItemChanged(hotItem);
                            return;
                        }
                        if (hotItem.LayoutableItem is RibbonStatusBar)
                        {
                            ((RibbonStatusBar)hotItem.LayoutableItem).OnHotItemChanged(hotItem);
                            return;
                        }
                    }
                }
                else if (hotItem != null && !hotItem.Hot)
                {
                    // Re-setting the same item brings back its Hot flag if something else cleared
                    // it.
                    hotItem.Hot = true;
                }
            }
        }

        public override bool Hot
        {
            get { return base.Hot; }
            set
            {
                if (value != base.Hot)
                {
                    // Turning the submenu off first clears the hot child, so that child loses its
                    // highlight and gets its leave event before the submenu itself stops being
                    // hot.
                    if (!value)
                        this.HotItem = null;
                    base.Hot = value;
                }
            }
        }
        #endregion

        #region Methods
        #region Mouse
        /// <summary>
        /// Forwards the release to the child under the pointer. The quick customize menu for the
        /// submenu's own command opens only on a right click, and only when the press landed on the
        /// submenu itself rather than on a child.
        /// </summary>
        public override void OnMouseUp(MouseEventArgs e)
        {
            Layouter item = GetItemAt(e.X, e.Y);
            if (item != null)
                item.OnMouseUp(e);

            if (e.Button == MouseButtons.Right && this.LayoutableItem != null && this == this.LayoutableItem.MouseDownItem)
                this.LayoutableItem.ShowQuickCustomizeMenu(this.Command);
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            Layouter item = GetItemAt(e.X, e.Y);
            // Separators and empty space make the submenu itself the pressed item, so a separator
            // can never be pressed or pushed.
            if (item != null && item.CommandType != CommandType.Separator)
                this.LayoutableItem.MouseDownItem = item;
            else
                this.LayoutableItem.MouseDownItem = this;

            // Only the left button shows a child as pushed; other buttons still record the press
            // and forward it.
            if (item != null && item.CommandType != CommandType.Separator && e.Button == MouseButtons.Left)
                item.Pushed = true;

            if (item != null)
            {
                item.OnMouseDown(e);
                return;
            }
            this.LayoutableItem.MouseDownItem = this;
        }

        public override void OnMouseMove(MouseEventArgs e)
        {
            Layouter item = GetItemAt(e.X, e.Y);
            // While a button is held, only the pressed item can be hot. Example: press on item A
            // and drag onto item B, and B differs from MouseDownItem, so the hot item is cleared
            // and B gets no move event.
            if (e.Button != MouseButtons.None && item != this.LayoutableItem.MouseDownItem)
            {
                this.HotItem = null;
                return;
            }
            this.HotItem = item;
            if (item != null)
                item.OnMouseMove(e);
        }
        #endregion
        #region GetItemAt
        /// <summary>
        /// Linear hit test in the same coordinate space as the children's bounds; returns null when
        /// there are no children or the point misses them all.
        /// </summary>
        internal Layouter GetItemAt(int x, int y)
        {
            if (layouters != null)
            {
                foreach (Layouter item in layouters)
                {
                    if (item.bounds.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }
        #endregion
        #region RemoveControls
        public void RemoveControls()
        {
            // Nothing is removed unless the owning item has a parent control. Hosted controls are
            // detached from that parent, and command boxes pass the call on to their own children.
            if (this.LayoutableItem != null && this.LayoutableItem.ParentControl != null && layouters != null)
            {
                Control control;
                foreach (Layouter layouter in layouters)
                {
                    if (layouter is ContainerControlLayouter)
                    {
                        control = ((ContainerControlLayouter)layouter).Control;
                        if (this.LayoutableItem.ParentControl.Controls.Contains(control))
                            this.LayoutableItem.ParentControl.Controls.Remove(control);
                    }
                    else if (layouter is CommandBoxLayouter)
                        ((CommandBoxLayouter)layouter).RemoveControls();
                }
            }

        }
        #endregion
        #region CreateLayouter
        /// <summary>
        /// Maps a command type to its layouter. Galleries get the same treatment for ribbon and
        /// non-ribbon owners: MinGalleryColumns is used unless it is zero or less, then
        /// MaxGalleryColumns is used (for example, Min 0 and Max 4 give 4 columns). Unlisted types
        /// return null, so callers must handle null.
        /// </summary>
        public Layouter CreateLayouter(CommandBase command)
        {
            switch (command.CommandType)
            {
                case CommandType.Gallery:
                    Gallery gallery;
                    if (LayoutableItem is Ribbon)
                    {
                        gallery = command as Gallery;
                        int columns = gallery.MinGalleryColumns;
                        if (columns <= 0)
                            columns = gallery.MaxGalleryColumns;
                        return new GalleryGroupLayouter(command as Gallery, this.LayoutableItem, this, columns);
                    }
                    else
                    {
                        gallery = command as Gallery;
                        int columns = gallery.MinGalleryColumns;
                        if (columns <= 0)
                            columns = gallery.MaxGalleryColumns;
                        return new GalleryGroupLayouter(command as Gallery, this.LayoutableItem, this, columns);

                    }

                case CommandType.Separator:
                    return new SeparatorLayouter(command, this.LayoutableItem, this);

                case CommandType.Box:
                    return new CommandBoxLayouter(command as CommandBox, this.LayoutableItem, this);

                case CommandType.ButtonGroup:
                    return new ButtonGroupLayouter(command, this.LayoutableItem, this);

                case CommandType.ContainerControl:
                    return new ContainerControlLayouter(command as ContainerControlCommand, this.LayoutableItem, this);

                case CommandType.DropDownButton:
                    return new DropDownLayouter(command as DropDownCommand, this.LayoutableItem, this);

                case CommandType.LargeButton:
                case CommandType.SmallButton:
                    return new ButtonLayouter(command as ButtonCommand, this.LayoutableItem, this);

                case CommandType.Label:
                    return new LabelLayouter(command as LabelCommand, this.LayoutableItem, this);

                default: return null;
            }
        }
        #endregion

        #region CalculateCommandHeight
        /// <summary>
        /// Large items take the full submenuHeight, and small items take the owner's
        /// SmallItemHeight. Hosted controls use their own height clamped between those two. With
        /// SmallItemHeight 22 and submenuHeight 66, a control 80 high gives 66 and one 10 high
        /// gives 22. The lower bound is checked first, so it wins if submenuHeight is below
        /// SmallItemHeight.
        /// </summary>
        public int CalculateCommandHeight(Layouter layouter, int submenuHeight)
        {
            switch (layouter.CommandType)
            {
                case CommandType.LargeButton:
                case CommandType.Gallery:
                case CommandType.Separator:
                    return submenuHeight;

                case CommandType.SmallButton:
                    return LayoutableItem.SmallItemHeight;

                case CommandType.ContainerControl:

                    if (layouter is ContainerControlLayouter && ((ContainerControlLayouter)layouter).Control != null)
                    {
                        int controlHeight = ((ContainerControlLayouter)layouter).Control.Height;
                        if (controlHeight < this.LayoutableItem.SmallItemHeight)
                            return this.LayoutableItem.SmallItemHeight;

                        if (controlHeight > submenuHeight)
                            controlHeight = submenuHeight;

                        return controlHeight;
                    }
                    return this.LayoutableItem.SmallItemHeight;

                case CommandType.Box:
                    // Boxes and button groups size themselves from the same height limit.
                    return ((CommandBoxLayouter)layouter).CalculateHeight(submenuHeight);

                case CommandType.ButtonGroup:
                    return ((ButtonGroupLayouter)layouter).CalculateHeight(submenuHeight);

                default:
                    // Labels are tall only with a Large size style; every other unlisted type is
                    // one small row.
                    if ((layouter.Command is LabelCommand) && (((LabelCommand)layouter.Command).SizeStyle == CommandSizeStyle.Large))
                        return submenuHeight;
                    else
                        return this.LayoutableItem.SmallItemHeight;
            }
        }
        #endregion
        #region GetDropInfo
        /// <summary>
        /// Gives no design-time drop target at this level; the method is virtual, so a derived
        /// layouter can supply one.
        /// </summary>
        internal virtual GalleryDesignDropInfo GetDropInfo(Point pt, CommandBase command)
        {
            return null;
        }
        #endregion

        #endregion
        #region ICommandParent<Command> Members
        /// <summary>
        /// Any command type is accepted as a child here.
        /// </summary>
        bool ICommandParent<CommandBase>.CanAddCommand(CommandType commandType)
        {
            return true;
        }

        /// <summary>
        /// Adds the command only when this layouter's command is a CommandSubMenu. The ribbon, when
        /// present, is told before the collection changes, naming the changed property path.
        /// </summary>
        void ICommandParent<CommandBase>.AddNewCommand(CommandBase command, bool editItem)
        {
            CommandSubMenu commandSubMenu = this.Command as CommandSubMenu;

            if (commandSubMenu != null)
            {
                if (this.LayoutableItem.Ribbon != null)
                    this.LayoutableItem.Ribbon.OnBeforeCollectionChanged(this.Command, "Submenu.Commands");
                commandSubMenu.Commands.Add(command);

            }
        }
        #endregion

        #region ICommandParent<Command> Members


        /// <summary>
        /// Conversion is delegated to the owning item, whose client space the layouter bounds use.
        /// </summary>
        Point ICommandParent<CommandBase>.PointToScreen(Point clientPoint)
        {
            return this.LayoutableItem.PointToScreen(clientPoint);
        }

        Control ICommandParent<CommandBase>.Control
        {
            // The host control reported to designers is the owning item's ribbon, even when the
            // owner is not itself a ribbon.
            get { return this.LayoutableItem.Ribbon; }
        }

        ImageList ICommandParent<CommandBase>.DesingerImageList
        {
            get
            {
                // Yields the ribbon's image list, or null when there is no owning item or the
                // command is not attached to a ribbon.
                if ((LayoutableItem != null) && (this.Command.Ribbon != null))
                    return this.Command.Ribbon.images;
                else
                    return null;
            }
        }

        #endregion
    }
}
