/*
 * Declares the command-related events of a command bar, handles its mouse, focus and visibility
 * changes, carries out drag-and-drop of commands onto the bar, and provides its accessibility
 * object. Each event keeps its handlers in the control's Events list under a private static key,
 * and each protected virtual On method looks the handler up and invokes it. Dragging goes through
 * the JNSAI members: g starts a drag from a cell, a follows the pointer and moves the drop index
 * dropIndex through h(int), and b removes the command from its old collection and inserts it into
 * Commands. The selected command is held in selectedCommand and set through h(UICommand), which may open a
 * PopupMenuControl for a parent command. When PopupMenu.a(screen) yields a PopupMenuControl, the JNSAI members hand the call
 * to it before the bar itself reacts.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a toolbar or menu bar.
    /// </summary>
    public partial class UICommandBar : Control, ICommandOwner, ICommandDropTarget, IFormatStyleOwner, IPopupMenuOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
    {

        #region Commands

        /// <summary>
        /// Occurs when the mouse pointer hovers over one of the associated commands.
        /// </summary>
        [Description("Occurs when the mouse pointer hovers over one of the associated commands.")]
        public event CommandEventHandler CommandMouseHover
        {
            // Handlers are stored in the control's Events list under evtCommandMouseHover, so an
            // event with no subscribers takes no storage.
            add { Events.AddHandler(evtCommandMouseHover, value); }
            remove { Events.RemoveHandler(evtCommandMouseHover, value); }
        }
        /// <summary>
        /// One key object per event, shared by every UICommandBar; the Events list finds handlers
        /// by the key's reference, so each event needs its own distinct object.
        /// </summary>
        private static readonly object evtCommandMouseHover = new object();

        /// <summary>
        /// Raises the <see cref="CommandMouseHover"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandMouseHover(CommandEventArgs e)
        {
            // The delegate is read once into a local, so the null test and the call both use the
            // same value even if a handler is removed in between.
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandMouseHover];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves one of the associated commands.
        /// </summary>
        [Description("Occurs when the mouse pointer leaves one of the associated commands.")]
        public event CommandEventHandler CommandMouseLeave
        {
            add { Events.AddHandler(evtCommandMouseLeave, value); }
            remove { Events.RemoveHandler(evtCommandMouseLeave, value); }
        }
        private static readonly object evtCommandMouseLeave = new object();

        /// <summary>
        /// Raises the <see cref="CommandMouseLeave"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandMouseLeave(CommandEventArgs e)
        {
            // Subscribers are called in the order they were added, and a throwing handler stops
            // the ones after it.
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandMouseLeave];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        ///  Occurs when the DockStyle property is about to change.
        /// </summary>
        [Description("Occurs when the DockStyle property is about to change.")]
        public event DockStyleCancelEventHandler ChangingDockStyle
        {
            add { Events.AddHandler(evtChangingDockStyle, value); }
            remove { Events.RemoveHandler(evtChangingDockStyle, value); }
        }
        private static readonly object evtChangingDockStyle = new object();

        /// <summary>
        /// Raises the <see cref="ChangingDockStyle"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnChangingDockStyle(DockStyleCancelEventArgs e)
        {
            // Handlers receive e itself, so any value they set on it is visible to the caller
            // after this returns.
            DockStyleCancelEventHandler handler = (DockStyleCancelEventHandler)Events[evtChangingDockStyle];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        ///  Occurs when the DockStyle property has changed.
        /// </summary>
        [Description("Occurs when the DockStyle property has changed.")]
        public event DockStyleEventHandler DockStyleChanged
        {
            add { Events.AddHandler(evtDockStyleChanged, value); }
            remove { Events.RemoveHandler(evtDockStyleChanged, value); }
        }
        private static readonly object evtDockStyleChanged = new object();

        /// <summary>
        /// Raises the <see cref="DockStyleChanged"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnDockStyleChanged(DockStyleEventArgs e)
        {
            // Raised with the same pattern as the other events; an empty handler list makes this a
            // no-op.
            DockStyleEventHandler handler = (DockStyleEventHandler)Events[evtDockStyleChanged];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the ControlValue property of one of the commands has changed.
        /// </summary>
        [Description("Occurs when the ControlValue property of one of the commands has changed.")]
        public event CommandEventHandler CommandControlValueChanged
        {
            add { Events.AddHandler(evtCommandControlValueChanged, value); }
            remove { Events.RemoveHandler(evtCommandControlValueChanged, value); }
        }
        private static readonly object evtCommandControlValueChanged = new object();

        /// <summary>
        /// Raises the <see cref="CommandControlValueChanged"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandControlValueChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandControlValueChanged];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the user clicks on a UICommand.
        /// </summary>
        [Description("Occurs when the user clicks on a UICommand.")]
        public event CommandEventHandler CommandClick
        {
            add { Events.AddHandler(evtCommandClick, value); }
            remove { Events.RemoveHandler(evtCommandClick, value); }
        }
        private static readonly object evtCommandClick = new object();

        /// <summary>
        /// Raises the <see cref="CommandClick"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandClick(CommandEventArgs e)
        {
            // Any exception from a handler passes straight to the caller, because nothing here
            // catches it.
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandClick];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is dismissed and disappears.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is dismissed and disappears.")]
        public event CommandEventHandler CommandCloseUp
        {
            add { Events.AddHandler(evtCommandCloseUp, value); }
            remove { Events.RemoveHandler(evtCommandCloseUp, value); }
        }
        private static readonly object evtCommandCloseUp = new object();

        /// <summary>
        /// Raises the <see cref="CommandCloseUp"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandCloseUp(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandCloseUp];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs when the drop-down window of one of the commands is about to be closed.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is about to be closed.")]
        public event CommandClosingEventHandler CommandClosing
        {
            add { Events.AddHandler(evtCommandClosing, value); }
            remove { Events.RemoveHandler(evtCommandClosing, value); }
        }
        private static readonly object evtCommandClosing = new object();

        /// <summary>
        /// Raises the <see cref="CommandClosing"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandClosing(CommandClosingEventArgs e)
        {
            // The closing arguments go to every handler in turn, so a later handler sees what an
            // earlier one set on e.
            CommandClosingEventHandler handler = (CommandClosingEventHandler)Events[evtCommandClosing];
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Occurs before one of the commands in the CommandBar displays its list of subcommands.
        /// </summary>
        [Description("Occurs before one of the commands in the CommandBar displays its list of subcommands.")]
        public event CommandEventHandler CommandPopup
        {
            add { Events.AddHandler(evtCommandPopup, value); }
            remove { Events.RemoveHandler(evtCommandPopup, value); }
        }
        private static readonly object evtCommandPopup = new object();

        /// <summary>
        /// Raises the <see cref="CommandPopup"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnCommandPopup(CommandEventArgs e)
        {
            // Nothing is raised unless a handler was added through CommandPopup.
            CommandEventHandler handler = (CommandEventHandler)Events[evtCommandPopup];
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Internal Implementation

        /// <summary>
        /// Returns true once the pointer is outside a box twice the system drag size, centred on
        /// the point held in abz. For example, with a 4x4 drag size and abz at (100,20), the box
        /// spans x 96 to 103 and y 16 to 23, so (104,20) returns true.
        /// </summary>
        bool ICommandDropTarget.b(int x, int y)
        {
            Size size = SystemInformation.DragSize;
            Rectangle r = new Rectangle(this.abz.X - size.Width, this.abz.Y - size.Height, size.Width * 2, size.Height * 2);
            if (!r.Contains(x, y))
                return true;
            return false;
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // EventArgs carries no coordinates, so the current cursor position is converted to
            // client coordinates.
            Point p = this.PointToClient(Cursor.Position);
            CommandItem elm = this.a(p.X, p.Y);
            // Double-clicking a parent cell runs every subcommand that is enabled, visible and for
            // which PopupMenu is true. Otherwise, unless abi is set, a double-click inside grip's bounds
            // sets Width or Height, depending on isHorizontal, to LengthMax.
            if (elm != null && elm.Command.IsParent)
            {
                // launch command
                foreach (UICommand command in elm.Command.Commands)
                    if (command.IsEnabled && command.IsVisible && command.RuntimeDefaultItem)
                        command.InvokeOnClick();
            }
            else if (!this.abi)
            {
                if (this.grip != null && this.grip.Bounds.Contains(p))
                {
                    if (this.isHorizontal)
                        this.Width = this.LengthMax;
                    else
                        this.Height = this.LengthMax;
                }
            }
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (!this.Q())
                return;

            // While a CommandBarDragController exists, every move goes to it in screen coordinates and nothing else
            // on the bar reacts.
            if (this.aca != null)
            {
                this.aca.b(Cursor.Position);
                return;
            }
            // With grip pressed and a point in abz, no CommandBarDragController is made until the pointer leaves the
            // drag box. Smaller moves return here, so hover state does not change during them.
            if (this.grip != null && this.grip.MouseDown && !this.abz.IsEmpty)
            {
                if (((ICommandDropTarget)this).b(e.X, e.Y) && this.aca == null)
                {
                    this.af();
                    this.aca = new CommandBarDragController(this.CommandManager, this, this.abz);
                }
                return;
            }

            if (this.CommandManager == null)
                return;
            if (!this.CommandManager.e(this))
                return;
            
            // When floatingForm is null and the form from aE() is neither focused nor an MDI child, tracking
            // continues only if the form found by JNSCB.a holds focus.
            if (this.floatingForm == null && this.aE() != null && !this.aE().ContainsFocus && !this.aE().IsMdiChild)
            {
                Form form = JNSCB.a((Control)this);
                if (form == null || !form.ContainsFocus)
                    return;
            }

            if (this.CommandManager.IsCustomizing)
                return;

            if (this.formButtons != null && this.formButtons.OnMouseMove(e))
                this.SetToolTip(this.formButtons.ToolTipText);

            // chevronItem is handled before the cells. If chevronItem is pressed or no button is down, a point
            // inside its bounds calls ay and shows the customize command's tooltip (SetToolTip) and then returns; a point outside it calls
            // chevronItem.c(false).
            if (this.chevronItem != null)
            {
                if (this.chevronItem.MouseDown || e.Button == MouseButtons.None)
                {
                    if (this.chevronItem.Bounds.Contains(e.X, e.Y))
                    {
                        this.ay();
                        this.SetToolTip(this.q(), this.chevronItem);
                        return;
                    }
                    else
                        this.chevronItem.c(false);
                }
            }

            // The cell under the pointer may be null; it is passed to d before the checks below
            // use it.
            CommandItem item = this.a(e.X, e.Y);
            this.d(item);
            // Outside menu bars, moving onto a cell other than selectedElement while PopupMenu is non-null calls aP;
            // staying on selectedElement, or having no PopupMenu, calls aQ.
            if (item != null && this.commandBarType != CommandBarType.Menu)
            {
                if (item != this.selectedElement && this.PopupMenu != null) // new command fly and arrow is down
                    this.aP();
                else
                    this.aQ();
            }
            

            // With the left button held, a pressed cell gets d(true) again. Otherwise S(), when
            // present, gets d(false) and c(true) and e is skipped. e receives the current cell
            // only when there is no S() or the left button is not down.
            if (e.Button == MouseButtons.Left)
            {
                if (item != null && item.MouseDown)
                {
                    item.d(true);
                }
                else
                {
                    if (this.S() != null)
                    {
                        this.S().d(false);
                        this.S().c(true);
                    }
                    else
                        this.e(item);
                }
            }
            else
                this.e(item);
        }
        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNSAH"]/*'/>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The bar is refreshed through X() when Enabled changes.
            this.X();
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNSAH"]/*'/>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // With K() non-null the font change goes to floatingForm.j(); otherwise the bar refreshes itself
            // through X().
            if (this.K() != null)
                this.floatingForm.j();
            else
                this.X();
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNSAH"]/*'/>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // Screen readers get a JNSAJ, which reports the bar's name, role and children.
            return new JNSAJ(this);
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // yk is set while the FloatingForm below is created, so Visible changes caused by that
            // creation come back here and return at once.
            if (this.yk)
                return;

            Control ancestor = JNSCB.b((Control)this);
            // zt follows the inverse of Visible only while the ancestor from JNSCB.b is visible,
            // or when there is no ancestor and dockStyle is Floating. When a hidden ancestor is the case,
            // zt keeps its earlier value.
            if (ancestor != null && ancestor.Visible)
                this.zt = !this.Visible;
            else if (ancestor == null && this.dockStyle == BarsDockStyle.Floating)
                this.zt = !this.Visible;

            // A floating bar without yb that becomes visible with no ancestor and has a
            // CommandManager but no floatingForm gets a new FloatingForm. Size is taken from FloatingSize before floatingForm
            // is set, the window is placed at FloatingLocation, and Z() runs after yk is cleared.
            if (this.dockStyle == BarsDockStyle.Floating && !this.yb)
            {
                if (this.Visible && ancestor == null)
                {
                    if (this.CommandManager != null && this.floatingForm == null)
                    {
                        // create top level control for this instance
                        this.yk = true;
                        FloatingForm window = new FloatingForm(this);
                        this.Size = this.FloatingSize;
                        this.floatingForm = window;
                        window.a(this.FloatingLocation);
                        this.yk = false;
                        this.Z();
                    }
                }
                else if (!this.Visible && ancestor != null && ancestor.Visible && this.K() != null)
                {
                    this.Floater = null;
                }
            }
            else if (this.ParentRebar != null)
            {
                this.ParentRebar.u();
                if (this.Visible)
                    this.f(true);
            }
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Leaving the bar clears the current cell through e(null) and resets S() with d(false)
            // and c(false). Mouse moves call c(true) instead.
            this.e((CommandItem)null);
            if (this.S() != null)
            {
                this.S().d(false);
                this.S().c(false);
            }
        }
        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnLostFocus(EventArgs e)
        {
            // Losing focus performs the same reset as leaving the bar.
            base.OnLostFocus(e);
            this.e((CommandItem)null);
            if (this.S() != null)
            {
                this.S().d(false);
                this.S().c(false);
            }
        }

        /// <include file='InternalDocs.xml' path='/InternalDocs/Methods[@name="JNS"]/*'/>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // With no W(), focus goes to the first item in ye that is a CommandItem. Other ControlItem items
            // are skipped, and an empty or null ye changes nothing.
            if (this.W() == null && this.ye != null && this.ye.Count > 0)
            {
                foreach (ControlItem item in this.ye)
                {
                    CommandItem cell = item as CommandItem;
                    if (cell != null)
                    {
                        this.e(cell);
                        this.CommandManager.d(this);
                        break;
                    }
                }
            }
        }

        internal int aR()
        {
            return this.dropIndex;
        }
        /// <summary>
        /// Moves the drop index dropIndex. b(g) is called once while dropIndex still holds the old value and
        /// once after the new value is stored, and a negative index is never passed to b. For
        /// example, h(3) with dropIndex at 1 calls b for 1 and then for 3, while h(3) again does nothing.
        /// </summary>
        internal void h(int value)
        {
            if (this.dropIndex != value)
            {
                Graphics g = this.CreateGraphics();
                if (this.dropIndex >= 0)
                    this.b(g);
                this.dropIndex = value;
                if (this.dropIndex >= 0)
                    this.b(g);
                g.Dispose();
                g = null;
            }
        }

        /// <summary>
        /// Takes a screen point. The result is true only for a visible bar, and only when the point
        /// lies in the client area or PopupMenu.a finds something at it.
        /// </summary>
        internal bool e(Point pt)
        {
            if (!this.Visible)
                return false;
            Point p = this.PointToClient(pt);
            if (this.ClientRectangle.Contains(p))
            {
                return true;
            }
            else if (this.PopupMenu != null && this.PopupMenu.a(pt) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Clears the drop index first, so b is called for the old index, then calls m on PopupMenu when
        /// present.
        /// </summary>
        internal void aS()
        {
            this.h(-1);
            if (this.PopupMenu != null)
                this.PopupMenu.m();
        }

        /// <summary>
        /// Returns the command's position counting only the visible commands in zu before it. For
        /// example, with zu holding A, hidden B and C, g(C) is 1. The result is -1 when the command
        /// is absent.
        /// </summary>
        private int g(UICommand command)
        {
            int i = 0;

            foreach (UICommand cmd in this.zu)
            {
                if (cmd == command)
                    return i;
                if (cmd.IsVisible)
                    i++;
            }

            return -1;
        }

        /// <summary>
        /// Maps a client point to a drop index and side. For a cell, inverted is true past its
        /// midpoint, on X when isHorizontal is set and on Y otherwise: a cell at Left 40, Width 30 is
        /// inverted for X above 55. isdrag selects Commands.IndexOf, which counts every command;
        /// otherwise g is used, which counts only visible commands.
        /// </summary>
        private int a(CommandItem elm, Point pt, ref bool inverted, bool isdrag)
        {
            int index = -1;
            if (elm != null)
            {
                if (this.isHorizontal)
                {
                    if (pt.X > elm.Bounds.Left + elm.Bounds.Width / 2)
                        inverted = true;
                    else
                        inverted = false;
                }
                else
                {
                    if (pt.Y > elm.Bounds.Top + elm.Bounds.Height / 2)
                        inverted = true;
                    else
                        inverted = false;
                }

                // When Command.ag() holds, the index moves past the cell on the far half and before it
                // on the near half, and inverted flips. For example, 5 becomes 6 with inverted
                // false, or 4 with inverted true.
                if (elm.Command.ag())
                {
                    // cdg is kept as the index when Command is null.
                    index = elm.cdg;

                    if (elm.Command != null)
                    {
                        if (isdrag)
                            index = this.Commands.IndexOf(elm.Command);
                        else
                            index = this.g(elm.Command);
                    }

                    if (inverted)
                    {
                        index++;
                        inverted = false;
                    }
                    else
                    {
                        index--;
                        inverted = true;
                    }
                }
                else
                {
                    index = elm.cdg;

                    if (elm.Command != null)
                    {
                        if (isdrag)
                            index = this.Commands.IndexOf(elm.Command);
                        else
                            index = this.g(elm.Command);
                    }
                }
            }
            else if (this.grip != null)
            {
                // With no cell, a point inside grip maps to index 0. When grip is null, the first 15
                // pixels of the client area along the same axis map to index 0 instead.
                if (this.grip.Bounds.Contains(pt.X, pt.Y))
                {
                    index = 0;
                    inverted = false;
                }
            }
            else
            {
                Rectangle r = this.ClientRectangle;
                if (this.isHorizontal)
                    r.Width = 15;
                else
                    r.Height = 15;
                if (r.Contains(pt.X, pt.Y))
                {
                    index = 0;
                    inverted = false;
                }
            }

            // A point on chevronItem that found no index targets the last command with inverted set, so
            // callers place the drop after it.
            if (this.chevronItem != null && index < 0 && this.chevronItem.Bounds.Contains(pt.X, pt.Y))
            {
                index = this.Commands.Count - 1;
                inverted = true;
            }

            return index;
        }

        /// <summary>
        /// Updates the drop target while command is dragged to a screen point. It recomputes the
        /// index from visible positions, moves the drop index through h, and opens a PopupMenuControl for a
        /// parent cell under the pointer.
        /// </summary>
        void ICommandDropTarget.a(UICommand command, Point screen, UICommandCollection newParent, bool duplicate)
        {
            try
            {
                if (this.PopupMenu != null)
                {
                    PopupMenuControl tb = this.PopupMenu.a(screen);
                    if (tb != null)
                    {
                        tb.b(command, screen, newParent, duplicate);
                        return;
                    }
                }

                // drag is true only when newParent is given and the command already belongs to
                // this bar's Commands.
                bool drag = false;
                if (newParent != null)
                    drag = this.Commands.Contains(command);
                Point pt = this.PointToClient(screen);
                CommandItem cell = this.a(pt.X, pt.Y);
                bool inverted = false;
                int index = this.a(cell, pt, ref inverted, false);
                // When the side flips, b is called for the old dropIndex and dropIndex is cleared directly, so
                // the following h(index) passes only the new index to b.
                if (this.acb != inverted)
                {
                    if (this.dropIndex >= 0)
                    {
                        Graphics g = this.CreateGraphics();
                        this.b(g);
                        this.dropIndex = -1;
                        g.Dispose();
                        g = null;
                    }
                    this.acb = inverted;
                }
                // Dropping a command next to its own place is no move, so the index becomes -1.
                // For example, a command at cdg 3 with index 4 and inverted false gets -1. Its own
                // cell is also cleared so that no popup opens for it.
                if (drag && !duplicate)
                {
                    CommandItem elm = this.ye.a(command);
                    if (elm != null)
                    {
                        if (elm.cdg == index || (elm.cdg - 1 == index && inverted) || (elm.cdg + 1 == index && !inverted))
                            index = -1;
                        if (elm == cell)
                            cell = null;
                    }
                }
                this.h(index);

                // A popup opens only for a parent cell that is not the dragged command and does
                // not share its BaseCommand, whose AllowCustomizeCommands is not False, and that
                // is not already PopupMenu's aml.
                if (cell != null && cell.Command.IsParent && command != cell.Command.BaseCommand && command.BaseCommand != cell.Command.BaseCommand)
                {
                    if (cell.Command.AllowCustomizeCommands != InheritableBoolean.False && (this.PopupMenu == null || cell != this.PopupMenu.aml)) // show popup
                    {
                        UIPopupSettings settings = this.GetPopupSettings(cell.Command);
                        PopupMenuControl toolbar = new PopupMenuControl(cell.Command.Commands, cell, this, settings, false);
                        this.a(toolbar);
                        toolbar.b(this.PointToScreen(cell.Bounds.Location));

                        this.Invalidate();
                    }                    
                }
                else if (this.PopupMenu != null)
                    this.a((PopupMenuControl)null);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Drops command at a screen point. A PopupMenuControl under the point takes the drop. Otherwise the
        /// bar finds the index, takes the command out of newParent, inserts it into Commands, and
        /// finally clears the drop index and any popup.
        /// </summary>
        void ICommandDropTarget.b(UICommand command, Point screen, UICommandCollection newParent, bool duplicate)
        {
            if (this.PopupMenu != null)
            {
                PopupMenuControl tb = this.PopupMenu.a(screen);
                if (tb != null)
                {
                    tb.a(command, screen, newParent, duplicate);
                    return;
                }
            }

            UICommand commandToInsert = command;
            // With duplicate, a clone is inserted and the original stays where it was; the clone
            // of a merged command is marked Add.
            if (duplicate)
            {
                commandToInsert = command.Clone();
                if (command.IsMergedCommand)
                    commandToInsert.MergeType = CommandMergeType.Add;
            }

            #region Find Drop Location
            Point pt = this.PointToClient(screen);
            CommandItem cell = this.a(pt.X, pt.Y);
            bool inverted = false;

            // isdrag is true here, so hidden commands are counted and the index matches
            // Commands.Insert below.
            int index = this.a(cell, pt, ref inverted, true);
            
            bool drag = false;
            if (newParent != null)
                drag = this.Commands.Contains(command);
            int cmdIndex = -1;
            if (drag && !duplicate)
            {

                CommandItem elm = this.ye.a(command);
                if (elm != null)
                {
                    // This is the same no-move test used while dragging, but here it clears the
                    // drop index and popup and returns without changing any collection.
                    if (elm.cdg == index || (elm.cdg - 1 == index && inverted) || (elm.cdg + 1 == index && !inverted))
                    {
                        this.h(-1);
                        this.a((PopupMenuControl)null);
                        return;
                    }
                    // The old position is kept so the index can be shifted once the command has
                    // been removed.
                    cmdIndex = elm.cdg;
                }
            }

            #endregion
            #region Remove Command from old location

            if (newParent != null && !duplicate)
            {
                // A merged command dropped into zu at a valid index is removed from zu.cgi and zu
                // before it is inserted again. Anywhere else, the original is hidden and an Add
                // clone carrying its cix value and b(null) is inserted instead.
                if (command.IsMergedCommand)
                {
                    if (newParent == this.zu && index >= 0)
                    {
                        if (this.zu.advancedCommandCollection != null && this.zu.advancedCommandCollection.Contains(command))
                            this.zu.advancedCommandCollection.Remove(command);
                        this.zu.Remove(command);
                    }
                    else
                    {
                        commandToInsert = command.Clone();
                        commandToInsert.MergeType = CommandMergeType.Add;
                        InheritableBoolean vis = command.Visible;
                        command.Visible = InheritableBoolean.False;
                        commandToInsert.Visible = vis;
                        commandToInsert.BindTo((UICommand)null);
                    }
                }

                // When newParent is owned by a UICommandBar whose ap() is true, it keeps the
                // command; any other owner loses it.
                if (newParent.Contains(command))
                {
                    if (newParent.owner is UICommandBar)
                    {
                        if (!((UICommandBar)newParent.owner).ap())
                            newParent.Remove(command);
                    }
                    else
                        newParent.Remove(command);
                }

            }
            #endregion
            #region Add Command to new location
            // inverted means insert after the target. When the command came from an earlier slot,
            // its removal shifted later ones down by one. For example, moving from cmdIndex 1 to
            // index 4 with inverted gives 5, and then 4.
            if (index >= 0)
            {
                if (inverted)
                    index++;

                if (cmdIndex >= 0 && cmdIndex < index)
                    index--;

                // A command without a BaseCommand is wrapped in a new UICommand built from it. If
                // that command belongs to another CommandManager, the copy is marked Add and is
                // given that manager's Id through a.
                if (commandToInsert.BaseCommand == null)
                {
                    commandToInsert = new UICommand(command);
                    if (command.CommandManager != null && command.CommandManager != this.CommandManager)
                    {
                        commandToInsert.MergeType = CommandMergeType.Add;
                        commandToInsert.SetFrequent(command.CommandManager.Id, true);
                    }
                }

                // commandToInsert.a receives the final index after the shift, and h then selects
                // the inserted command.
                this.Commands.Insert(index, commandToInsert);
                commandToInsert.Index = index;
                this.f(true);
                this.h(commandToInsert);
            }
            else
            {
                // A drop that found no index passes null to CommandManager.a and inserts nothing.
                this.CommandManager.a((ICommandDropTarget)null);
            }
            #endregion

            // The drop index and popup are cleared on every path that gets this far.
            this.h(-1);
            this.a((PopupMenuControl)null);
           
        }

        /// <summary>
        /// A PopupMenuControl found at the point takes the call. Otherwise any popup is closed, and a cell
        /// whose Command.ag() is false is selected with elm.IsParent false in force. h opens a popup only
        /// when elm.IsParent is true, so none opens here, and the previous value is restored afterwards.
        /// </summary>
        void ICommandDropTarget.f(Point screen)
        {
            if (this.PopupMenu != null)
            {
                PopupMenuControl tb = this.PopupMenu.a(screen);
                if (tb != null)
                {
                    tb.c(screen);
                    return;
                }
                this.a((PopupMenuControl)null);
            }

            Point pt = this.PointToClient(screen);
            CommandItem elm = this.a(pt.X, pt.Y);
            if (elm != null && !elm.Command.ag())
            {
                bool old = elm.IsParent;
                elm.IsParent = false;
                this.h(elm.Command);
                elm.IsParent = old;
                this.Invalidate();
                // Update paints the bar at once instead of waiting for the queued invalidation,
                // before CommandManager.a receives Point.Empty and 0.
                this.Update();
                this.CommandManager.a(Point.Empty, 0);
            }
        }

        /// <summary>
        /// Starts a drag at a screen point. A point inside grip creates a CommandBarDragController from the client
        /// point. A PopupMenuControl under the point handles the call and may return a cell. Otherwise a cell
        /// whose Command.ag() is false is selected, its bounds are converted to screen coordinates, and
        /// a DragOperation runs ddb on it.
        /// </summary>
        CommandItem ICommandDropTarget.g(Point screen)
        {
            Point pt = this.PointToClient(screen);
            if (this.grip != null && this.grip.Bounds.Contains(pt.X, pt.Y))
            {
                this.aca = new CommandBarDragController(this.CommandManager, this, pt);
                return null;
            }
            if (this.PopupMenu != null)
            {
                PopupMenuControl tb = this.PopupMenu.a(screen);
                if (tb != null)
                    return tb.d(screen);
            }

            CommandItem elm = this.a(pt.X, pt.Y);
            if (elm != null && !elm.Command.ag())
            {
                // The bar registers itself with CommandManager.a before h selects the cell's
                // command, because h also passes the bar to the same call when selectedCommand is non-null.
                this.CommandManager.a((ICommandDropTarget)this);
                this.h(elm.Command);
                Rectangle r = elm.Bounds;
                r.Location = PointToScreen(r.Location);
                this.Invalidate();
                DragOperation drag = new DragOperation(this.commandManager, elm.Command, this.Commands, r);
                drag.ddb();
            }
            return null;
        }

        internal UICommand aT()
        {
            return this.selectedCommand;
        }
        /// <summary>
        /// Stores selectedCommand. With a command and no PopupMenu, a cell whose IsParent is true and whose
        /// AllowCustomizeCommands is not False gets a PopupMenuControl over its subcommands, shown at the
        /// cell's screen location. In every other case the popup is closed, except when the
        /// selection is cleared while CommandManager.DropTarget is PopupMenu.
        /// </summary>
        internal void h(UICommand value)
        {
            this.selectedCommand = value;
            if (this.CommandManager != null)
            {
                if (this.selectedCommand != null)
                {
                    this.CommandManager.a((ICommandDropTarget)this);

                    if (this.PopupMenu == null)
                    {
                        CommandItem elm = this.ye.a(this.selectedCommand);
                        if (elm != null && elm.IsParent)
                        {
                            if (elm.Command != null && elm.Command.AllowCustomizeCommands != InheritableBoolean.False)
                            {
                                UIPopupSettings settings = this.GetPopupSettings(this.selectedCommand);
                                PopupMenuControl toolbar = new PopupMenuControl(this.selectedCommand.Commands, elm, this, settings, false);
                                this.a(toolbar);
                                this.CommandManager.a((ICommandDropTarget)toolbar);
                                toolbar.b(this.PointToScreen(elm.Bounds.Location));
                            }                            
                        }
                        else
                            this.a((PopupMenuControl)null);
                    }
                    else
                        this.a((PopupMenuControl)null);
                }
                else if (this.CommandManager.DropTarget != this.PopupMenu)
                    this.a((PopupMenuControl)null);

                // The manager's SelectedCommand receives the new value only after the popup has been handled.
                this.CommandManager.SelectedCommand = value;
            }
            // The bar repaints whether or not a CommandManager is present.
            this.Invalidate();
        }
        /// <summary>
        /// Returns the cell in ye that holds selectedCommand, or null when no command is selected.
        /// </summary>
        internal CommandItem aU()
        {
            if (this.selectedCommand != null)
                return this.ye.a(selectedCommand);
            return null;
        }

        #endregion
    }

    

    /// <summary>
    /// Accessibility object that takes its name, role and children from the UICommandBar it wraps.
    /// </summary>
    internal class JNSAJ : Control.ControlAccessibleObject
    {
        private UICommandBar a;
        public JNSAJ(UICommandBar commandBar)
            : base(commandBar)
        {
            this.a = commandBar;
        }

        public override string Name
        {
            get
            {
                // A non-null AccessibleName takes precedence; otherwise the bar's Text is
                // reported.
                string defaultName = this.a.AccessibleName;

                if (defaultName != null)
                    return defaultName;

                return this.a.Text;
            }
            set
            {
                base.Name = value;
            }
        }
        public override AccessibleRole Role
        {
            get
            {
                // An explicit AccessibleRole other than Default is returned as set. Otherwise a
                // Menu bar reports MenuBar and every other type reports ToolBar.
                if (this.a.AccessibleRole != AccessibleRole.Default)
                    return this.a.AccessibleRole;

                if (this.a.CommandBarType == CommandBarType.Menu)
                    return AccessibleRole.MenuBar;
                else
                    return AccessibleRole.ToolBar;

            }
        }
        public override AccessibleStates State
        {
            get
            {
                // ReadOnly is reported whatever the bar's enabled or visible state.
                return AccessibleStates.ReadOnly;
            }
        }

        public override int GetChildCount()
        {
            // One child for each item in ye, plus one for chevronItem when present; GetChild uses the same
            // order.
            int count = this.a.ye.Count;
            if (this.a.chevronItem != null)
                count++;
            return count;
        }

        // Returns my child access object
        public override AccessibleObject GetChild(int index)
        {
            // Indexes below ye.Count return the cell's accessible object through AccessibleObject, and the next
            // index returns chevronItem's when it exists. Any other index returns the bar's own
            // AccessibilityObject rather than null.
            if (index >= 0 && index < this.a.ye.Count)
                return ((CommandItem)this.a.ye.a(index)).AccessibleObject;
            else if (index >= this.a.ye.Count && this.a.chevronItem != null)
                return this.a.chevronItem.AccessibleObject;

            return this.a.AccessibilityObject;
        }
    }
}
