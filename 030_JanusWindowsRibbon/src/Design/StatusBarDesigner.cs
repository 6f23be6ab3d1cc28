/*
 * Designer for a RibbonStatusBar that turns mouse input on the design surface into command
 * selection, hot tracking and drag-and-drop rearranging of commands. Initialize links the designer
 * to the control, subscribes to selection and host activation events, and installs an adorner
 * whose JNSBJ glyphs are rebuilt on every selection change. A drag started through InitDrag runs
 * DoDragDrop until it ends. Meanwhile OnDragOver works out a target command and insertion index
 * and shows a pair of DropArrowGlyph markers, and OnDragDrop moves the command into place, or
 * clones it when Ctrl is held, then raises change notifications and selects it. Dispose removes
 * the subscriptions and adorners.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Security.Permissions;
using System.Data;
using System.Collections.Generic;

namespace Janus.Windows.Ribbon.Design
{
    public class StatusBarDesigner : ControlDesigner
    {
        /// <summary>
        /// Set when the last mouse-down hit a command or a scroll button; the matching button-up is
        /// then sent only to the control.
        /// </summary>
        private bool mouseHitTestResult = false;
        private IDesignerHost designerHost = null;
        private ISelectionService selectionService;
        private BehaviorService behaviorService;
        /// <summary>
        /// Holds the selection glyphs; it is created once in Initialize and removed in Dispose.
        /// </summary>
        private System.Windows.Forms.Design.Behavior.Adorner adorner;
        /// <summary>
        /// Holds the two drop arrows; UpdateGlyphsPos creates it on first use, and it is removed
        /// when a drag ends.
        /// </summary>
        private System.Windows.Forms.Design.Behavior.Adorner glyphAdorner;
        #region Drag and drop support
        /// <summary>
        /// True only while the DoDragDrop call in InitDrag is running; the drag handlers reject
        /// data unless it is set.
        /// </summary>
        private bool isDragInProgress = false;
        /// <summary>
        /// Command being dragged; PerformDrop replaces it with a clone on a Ctrl drop.
        /// </summary>
        private CommandBase draggingCommand = null;
        /// <summary>
        /// Command the drop position refers to: the sibling, group or box under the cursor, or
        /// null.
        /// </summary>
        private CommandBase targetCommand = null;
        /// <summary>
        /// Insertion index in the target's collection, or -1 when there is no valid drop position;
        /// OnDragDrop does nothing while it is -1.
        /// </summary>
        private int targetIndex = -1;
        #endregion
        /// <summary>
        /// Element currently shown hot under the mouse; it is changed only through HotState, so the
        /// previous element is switched off first.
        /// </summary>
        private JNSBK hotState;

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new verb collection is built on every read, and each verb is bound to a
                // handler on this designer.
                DesignerVerb[] result = new DesignerVerb[]
                {
                    new DesignerVerb(("Edit commands collection"), new EventHandler(HandleEditVerb)),
                    new DesignerVerb(("About Janus object"), new EventHandler(HandleAboutVerb))
                };
                return new DesignerVerbCollection(result);
            }
        }	

        public StatusBarDesigner()
        {
        }
        protected override void Dispose(bool disposing)
        {
            // Takes off the selection adorner and any drop-arrow adorner left behind, so no glyphs
            // outlive the designer.
            if (behaviorService != null)
            {
                behaviorService.Adorners.Remove(adorner);
                if (glyphAdorner != null)
                {
                    behaviorService.Adorners.Remove(glyphAdorner);
                }
            }

            if (selectionService != null)
            {
                selectionService.SelectionChanged -= HandleSelectionChanged;
            }
            if(designerHost != null)
            {
                designerHost.Activated -= HandleDesignerLoaded;
                designerHost.Deactivated -= HandleDesignerUnloaded;
            }
            if (this.statusBar != null)
            {
                // Passes a new delegate for the same instance method that Initialize registered.
                this.statusBar.RemoveService(new EventHandler(HandleJanusSelectionService));
            }

            base.Dispose(disposing);
        }
        #region Expose Ribbon Object

        /// <summary>
        /// Null when the designed control is not a RibbonStatusBar; WndProc checks for this before
        /// handling any message.
        /// </summary>
        private RibbonStatusBar statusBar
        {
            get { return Control as RibbonStatusBar; }
        } 
        #endregion
        #region Hot state support
        private JNSBK HotState
        {
            get { return this.hotState; }
            set
            {
                // While the status bar reports its design-mode flag, hot tracking is skipped and
                // the current hot element stays as it is.
                if (this.statusBar.IsDesginMode)
                    return;
                // Only a real change toggles states: the old element is turned off before the new
                // one is turned on, and null clears hot tracking.
                if (this.hotState != value)
                {
                    if (this.hotState != null)
                        this.hotState.SetHotState(false);
                    this.hotState = value;
                    if (this.hotState != null)
                        this.hotState.SetHotState(true);
                }

            }
        }
        #endregion

        #region Designer interop support

        internal bool HotStateEnabled
        {
            // Reads true while a drag started by InitDrag is running.
            get { return isDragInProgress; }
            set { isDragInProgress = false; }
        }

        internal bool IsCommandSelected
        {
            get
            {
                // Gets the service from the provider on each read instead of using the stored
                // field. Returns true as soon as any selected component is a CommandBase.
                ISelectionService serviceSelection = (ISelectionService)GetService(typeof(ISelectionService));
                if (serviceSelection != null && serviceSelection.SelectionCount > 0)
                {
                    foreach (Component item in serviceSelection.GetSelectedComponents())
                    {
                        if (item is CommandBase)
                            return true;
                    }

                }
                return false;
            }
        }

        internal bool IsChanging
        {
            get
            {
                // Tests whether the status bar may change by announcing a change with no member.
                // An exception from the service gives true; a missing service or a normal return
                // gives false.
                IComponentChangeService s = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                try
                {
                    if (s != null)
                        s.OnComponentChanging(this.statusBar, null);
                    return false;
                }
                catch { return true; }
            }
        }
        internal ISelectionService SelectionService
        {
            get { return this.selectionService; }
        }
        #endregion

        #region Toolstrip verbs handling
        private void HandleEditVerb(object sender, EventArgs e)
        {
            // Opens the commands dialog with the current selection service. An Items change is
            // raised only when the form's DialogResult is OK afterwards, so a cancelled edit marks
            // nothing as modified.
            JNSBC f = new JNSBC();
            f.EditStatusBar(this.SelectionService);
            if (f.DialogResult == DialogResult.OK)
            {

                this.OnComponentModified();
            }

        }
        private void HandleAboutVerb(object sender, EventArgs e)
        {
            new JNSBU().NSAbout((RibbonStatusBar)Control);
        } 
        /// <summary>
        /// Replaces the whole selection with this one item and reports whether exactly one
        /// component ended up selected; it returns false when there is no selection service.
        /// </summary>
        internal bool SelectComponent(Component item)
        {
            ISelectionService serviceSelection = (ISelectionService)GetService(typeof(ISelectionService));
            if (serviceSelection != null)
            {
                ArrayList selection = new ArrayList();
                selection.Add(item);
                serviceSelection.SetSelectedComponents(selection);
                return serviceSelection.SelectionCount == 1;
            }
            return false;
        }
        #endregion
        #region Designer implementation
        protected override void WndProc(ref Message m)
        {

            // Without a RibbonStatusBar, every message goes straight to the base designer.
            if (this.statusBar == null)
            {
                base.WndProc(ref m);
                return;
            }
           
            switch (m.Msg)
            {
                case WindowMessages.WM_MOUSEMOVE:
                    {
                        // Each mouse move puts the bar into its design interaction state and
                        // hot-tracks the element under the cursor. The position is read from the
                        // cursor, not from the message parameters.
                        this.statusBar.SetDesignState(true);
                        Point point = this.statusBar.PointToClient(System.Windows.Forms.Cursor.Position);
                        JNSBK info1 = this.statusBar.GetHotInfo(point.X, point.Y);
                        this.HotState = info1;
                    } break;
                case WindowMessages.WM_LBUTTONDOWN:
                case WindowMessages.WM_RBUTTONDOWN:
                    // When the change test fails, the click goes to the base designer unchanged
                    // and no command is selected.
                    if (this.IsChanging)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    {
                        Point point = this.statusBar.PointToClient(System.Windows.Forms.Cursor.Position);
                        HitTest test1 = this.statusBar.HitTest(point.X, point.Y);
                        HitTest test = test1;
                        switch (test)
                        {
                            // If a command is hit and becomes the single selection, the click goes
                            // to the control through DefWndProc and skips the base designer; a
                            // command hit where no command is found does the same. If a command
                            // exists but selecting it fails, the break lets base handling run.
                            case HitTest.Command:
                                {
                                    this.mouseHitTestResult = true;
                                    CommandBase baseCaption = this.statusBar.GetCommand(point);
                                    if (baseCaption != null)
                                    {
                                        if (this.SelectComponent(baseCaption))
                                        {
                                            DefWndProc(ref m);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        DefWndProc(ref m);
                                        return;
                                    }
                                } break;
                            // Empty area: the flag is cleared so the later button-up also reaches
                            // the base designer.
                            case HitTest.None:
                                this.mouseHitTestResult = false;
                                break;
                            // A scroll-button click reaches the control through DefWndProc and
                            // then, after the break, also reaches base.WndProc.
                            case HitTest.RibbonScrollButton:
                                DefWndProc(ref m);
                               
                                this.mouseHitTestResult = true;
                                break;

                        }

                    } break;
                case WindowMessages.WM_LBUTTONUP:
                case WindowMessages.WM_RBUTTONUP:
                    // The button-up follows its mouse-down: when that hit a command or a scroll
                    // button, the message goes only to the control.
                    if (this.mouseHitTestResult)
                    {
                        DefWndProc(ref m);
                        return;

                    } break;

                case WindowMessages.WM_MOUSELEAVE:
                    // Leaving the bar ends the design interaction state and clears hot tracking.
                    this.statusBar.SetDesignState(false);
                    this.HotState = null;
                    break;


            }
            base.WndProc(ref m);
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
          
            // The services are stored before the subscriptions and adorners that use them.
            // selectionService and designerHost are used without null checks, so the site must
            // provide both.
            this.statusBar.Designer = this;
            this.statusBar.AddService(new EventHandler(HandleJanusSelectionService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));
            behaviorService = (BehaviorService)GetService(typeof(BehaviorService));
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            selectionService.SelectionChanged += HandleSelectionChanged;
            CreateAdorners();
          
            designerHost.Activated += HandleDesignerLoaded;
            designerHost.Deactivated += HandleDesignerUnloaded;


        }
     
        private void CreateAdorners()
        {
            // Adorner for selection glyphs; UpdateCommandSelection refills its Glyphs on every
            // selection change.
            adorner = new System.Windows.Forms.Design.Behavior.Adorner();
            behaviorService.Adorners.Add(adorner);
            adorner.Enabled = true;
        }

        private void HandleDesignerUnloaded(object sender, EventArgs e)
        {
            // When the designer host is deactivated, an open popup is closed; HandleDesignerLoaded
            // reopens it on activation.
            if (statusBar.Popup != null)
                statusBar.Popup.Close();
        }

        #region Design section support
        private void HandleDesignerLoaded(object sender, EventArgs e)
        {
            if (statusBar.Popup != null)
                statusBar.Popup.Open();
        }

        private void HandleSelectionChanged(object sender, EventArgs e)
        {
            // The glyphs are rebuilt first, and then the popup, if there is one, is told about the
            // new selection.
            this.UpdateCommandSelection(selectionService);

            if (this.statusBar != null && this.statusBar.Popup != null)
            {
                this.statusBar.Popup.OnComponentSelected(selectionService);
            }

        }
        private void UpdateCommandSelection(ISelectionService service)
        {
            // Clearing first removes the glyphs of deselected commands; each selected CommandBase
            // then gets one new glyph.
            adorner.Glyphs.Clear();
            if (service != null)
            {
                foreach (Component item in service.GetSelectedComponents())
                {
                    if (item is CommandBase)
                    {
                        CommandBase selectedCommand = item as CommandBase;
                        // A command inside a non-gallery drop-down is represented by its outermost
                        // drop-down ancestor, while gallery children keep their own glyph. For
                        // example, an item in a drop-down nested inside another drop-down moves up
                        // twice, to the outer drop-down.
                        if (selectedCommand.Parent is DropDownCommand && selectedCommand.Parent.CommandType != CommandType.Gallery)
                        {
                            selectedCommand = selectedCommand.Parent as CommandBase;
                            while (selectedCommand != null && selectedCommand.Parent is DropDownCommand)
                            {
                                selectedCommand = selectedCommand.Parent as CommandBase;
                            }
                        }
                        if (selectedCommand != null)
                        {
                            JNSBJ glyph = new JNSBJ(behaviorService, this, (JNSD)statusBar, selectedCommand);
                            adorner.Glyphs.Add(glyph);
                        }
                    }
                }
            }
            // Every glyph in the adorner is refreshed, including the ones just added; the cast
            // expects only JNSBJ glyphs here.
            if (adorner != null)
            foreach (JNSBJ glyph in adorner.Glyphs)
            {
                glyph.UpdateSelection();
            }
        }

        /// <summary>
        /// Callback registered on the status bar in Initialize; it refreshes each selection glyph
        /// without rebuilding any.
        /// </summary>
        private void HandleJanusSelectionService(object sender, EventArgs e)
        {
            if (adorner != null)
            {
                foreach (JNSBJ glyph in adorner.Glyphs)
                {
                    glyph.UpdateSelection();
                }
            }
        }

        private void OnComponentModified()
        {
            IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (service != null)
            {
                // Announces Items as changing and then changed, with no old or new values, so the
                // designer host treats the status bar as modified.
                service.OnComponentChanging(this.statusBar, TypeDescriptor.GetProperties(this.statusBar)[("Items")]);
                service.OnComponentChanged(this.statusBar, TypeDescriptor.GetProperties(this.statusBar)[("Items")], null, null);
            }

        }
        internal void OnComponentModified(Component item, string propertyName)
        {
            IComponentChangeService service = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (service != null)
            {
                // The same notification pair for any component and named property. An unknown name
                // gives a null descriptor, which reports a change to the whole component.
                service.OnComponentChanging(item, TypeDescriptor.GetProperties(item)[propertyName]);
                service.OnComponentChanged(item, TypeDescriptor.GetProperties(item)[propertyName], null, null);
            }

        }
        protected override void OnDragOver(DragEventArgs e)
        {
            // Only JNSCZ data, during a drag started by this designer, is accepted; anything else
            // gets no drop effect.
            if (this.isDragInProgress && e.Data.GetDataPresent(typeof(JNSCZ)))
            {
                Point p = this.statusBar.PointToClient(new Point(e.X, e.Y));
                CommandBase sourceCommand = this.statusBar.GetCommand(p);


                // The command under the cursor must be able to hold the dragged command. Ctrl held
                // gives the All effect and otherwise Move, and then the target index and arrows
                // are recomputed.
                if (IsParenting(sourceCommand))
                {
                    if (Control.ModifierKeys == Keys.Control)
                        e.Effect = DragDropEffects.All;
                    else
                        e.Effect = DragDropEffects.Move;
                    UpdateTargetCommand(sourceCommand, p);
                }
                else
                {
                    // An invalid spot clears the target, so a drop here does nothing, and hides
                    // the arrows.
                    e.Effect = DragDropEffects.None;
                    this.targetCommand = null;
                    this.targetIndex = -1;
                    RemoveDropGlyphs();
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            base.OnDragOver(e);

        }
        protected override void OnDragEnter(DragEventArgs e)
        {
            // Entering sets only the effect; the target is worked out on the first drag-over.
            if (this.isDragInProgress && e.Data.GetDataPresent(typeof(JNSCZ)))
            {
                if (Control.ModifierKeys == Keys.Control)
                    e.Effect = DragDropEffects.All;
                else
                    e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            base.OnDragEnter(e);

        }
        protected override void OnDragDrop(DragEventArgs e)
        {
            // The base handler runs first; the drop is applied only when a valid target index was
            // found.
            base.OnDragDrop(e);
            if (this.isDragInProgress && e.Data.GetDataPresent(typeof(JNSCZ)) && this.targetIndex != -1)
            {
                Component result = null;
                // PerformDrop can replace draggingCommand with a clone, so the new selection is
                // read after it runs.
                PerformDrop();
                result = this.draggingCommand;
                this.OnComponentModified();
                ArrayList newSelection = new ArrayList();
                newSelection.Add(result);
                this.selectionService.SetSelectedComponents(newSelection, SelectionTypes.Replace);
            }

        }

        private void PerformDrop()
        {
            // When moving within the same parent from a slot before the target, removing the
            // dragged command first shifts later items down by one. For example, dragging index 1
            // to index 4 in one group inserts at 3, which is still just before the item that was
            // at 4.
            if (Control.ModifierKeys != Keys.Control)
            {
                if (this.targetCommand != null && this.draggingCommand.Parent == this.targetCommand.Parent && this.draggingCommand.Index < this.targetIndex)
                {
                    this.targetIndex--;
                }
            }

            if (this.targetIndex < 0) return;
            // A move detaches the command from its parent; a Ctrl drop inserts a clone and leaves
            // the original in place.
            if (Control.ModifierKeys != Keys.Control)
            {
                    this.draggingCommand.Parent.RemoveCore(this.draggingCommand);
            }
            else
            {
                this.draggingCommand = (CommandBase)draggingCommand.Clone();
            }
          
            if (this.targetCommand != null)
            {
                // A JNSA target takes the command through InsertCommand, unless a group is being
                // dragged or the target is a drop-down button; in those cases the command goes
                // into the target's CommandsOwner collection.
                if (this.targetCommand is JNSA && this.draggingCommand.CommandType != CommandType.RibbonGroup && this.targetCommand.CommandType!= CommandType.DropDownButton)
                {
                    JNSA box = (JNSA)this.targetCommand;
                    box.InsertCommand(this.targetIndex, this.draggingCommand);
                }
                else
                {
                    if (this.targetCommand.CommandsOwner != null)
                    {
                            this.targetCommand.CommandsOwner.Insert(this.targetIndex, this.draggingCommand);
                        
                    }
                }
            }

           
        }
        internal void InitDrag(Component item)
        {
            if (selectionService != null)
            {
                // A drag always works on one component, so a multiple selection is first narrowed
                // to the dragged item.
                if (selectionService.SelectionCount > 1)
                {
                    ArrayList list = new ArrayList();
                    list.Add(item);
                    selectionService.SetSelectedComponents(list, SelectionTypes.Replace);
                }
                targetIndex = -1;
                isDragInProgress = true;
                JNSCZ destData = null;
                // Only a CommandBase item produces drag data and becomes draggingCommand.
                if (item is CommandBase)
                {
                    draggingCommand = item as CommandBase;
                    destData = new JNSCZ(draggingCommand);
                }

                // DoDragDrop does not return until the drop completes or is cancelled, and the
                // OnDrag handlers run during it; everything after it is cleanup for both outcomes.
                this.statusBar.DoDragDrop(destData, DragDropEffects.All);
                isDragInProgress = false;
                // The drop-arrow adorner is discarded after each drag, and UpdateGlyphsPos creates
                // a new one on the next drag.
                if (glyphAdorner != null)
                {
                    glyphAdorner.Glyphs.Clear();
                    glyphAdorner.Invalidate();
                    behaviorService.Adorners.Remove(glyphAdorner);
                    glyphAdorner = null;
                }
                targetCommand = null;
                draggingCommand = null;
            }

        }

        private void OnDragOverTab(RibbonTab tab)
        {
            // Targets index 0 with arrows at the bar's left edge, above and below it; nothing is
            // redrawn when the index is already 0.
            if (this.targetIndex != 0)
            {
                this.targetIndex = 0;
                Rectangle tackContent = this.statusBar.ClientRectangle;
                Rectangle topArrowRect = new Rectangle(tackContent.X+4, tackContent.Top - 5, 10, 10);
                Rectangle bottomPointerRect = new Rectangle(tackContent.X+4, tackContent.Bottom - 7, 10, 10);

                UpdateGlyphsPos(bottomPointerRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);
            }
        }
        private void UpdateTargetCommand(CommandBase sourceCommand, Point dropPoint)
        {
            // Hovering over the dragged command itself counts as having no command under the
            // cursor.
            if (sourceCommand == this.draggingCommand) sourceCommand = null;
            // Groups are placed relative to groups. Other commands go into a box-like JNSA under
            // the cursor, or next to the sibling under it.
            if (this.draggingCommand.CommandType == CommandType.RibbonGroup)
            {
                OnDragOverGroup(sourceCommand, dropPoint);
            }
            else
            {
                if (sourceCommand != null)
                {
                    if (sourceCommand is JNSA && sourceCommand.CommandType!= CommandType.DropDownButton)
                    {
                        OnDragOverBox(sourceCommand, dropPoint);
                    }
                    else
                    {
                        this.targetCommand = sourceCommand;
                        int newTargetIndex = this.draggingCommand.Index;
                        int sourceIndex = this.targetCommand.Index;
                        Rectangle sourceRect = this.targetCommand.Bounds;
                        // In a horizontal parent, the right half of the sibling means after it and
                        // the left half means before it. The same-parent rules make a hovered
                        // neighbour swap places: dragging index 2 over either half of index 3
                        // gives 4, which PerformDrop lowers to 3; over index 1 either half gives
                        // 1.
                        if (this.targetCommand.Parent.LayoutDirection == BoxStyle.Horizontal)
                        {
                            if (dropPoint.X >= sourceRect.Right - sourceRect.Width / 2)
                            {
                                if (this.draggingCommand.Parent != this.targetCommand.Parent || draggingCommand.Index - 1 != sourceIndex)
                                    sourceIndex++;
                            }
                            else
                            {
                                if (this.draggingCommand.Parent == this.targetCommand.Parent && draggingCommand.Index + 1 == sourceIndex)
                                    sourceIndex++;
                            }

                            // Arrows are redrawn only when the index changes. For after they sit
                            // at the sibling's right edge, for before at its left edge, one above
                            // it pointing down and one below it pointing up.
                            if (sourceIndex != this.targetIndex)
                            {
                                this.targetIndex = sourceIndex;
                                if (sourceIndex > this.targetCommand.Index)
                                {
                                    Rectangle topArrowRect = new Rectangle(sourceRect.Right - 4, sourceRect.Top - 5, 10, 10);
                                    Rectangle bottomPointerRect = new Rectangle(sourceRect.Right - 4, sourceRect.Bottom - 2, 10, 10);

                                    UpdateGlyphsPos(bottomPointerRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);
                                }
                                else
                                {
                                    Rectangle topArrowRect = new Rectangle(sourceRect.X - 6, sourceRect.Top - 5, 10, 10);
                                    Rectangle bottomPointerRect = new Rectangle(sourceRect.X - 6, sourceRect.Bottom - 2, 10, 10);

                                    UpdateGlyphsPos(bottomPointerRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);
                                }
                            }
                        }
                        else
                        {
                            // In a vertical parent the same rules use the lower and upper halves,
                            // and the arrows point inward from the sibling's left and right sides
                            // at its bottom or top edge.
                            if (dropPoint.Y >= sourceRect.Bottom - sourceRect.Height / 2)
                            {
                                if (this.draggingCommand.Parent != this.targetCommand.Parent || draggingCommand.Index - 1 != sourceIndex)
                                    sourceIndex++;
                            }
                            else
                            {
                                if (this.draggingCommand.Parent == this.targetCommand.Parent && draggingCommand.Index + 1 == sourceIndex)
                                    sourceIndex++;
                            }
                            if (sourceIndex != this.targetIndex)
                            {
                                this.targetIndex = sourceIndex;
                                if (sourceIndex > this.targetCommand.Index)
                                {
                                   
                                    Rectangle leftArrowRect = new Rectangle(sourceRect.X - 5, sourceRect.Bottom - 10, 10, 10);
                                    Rectangle rightArrowRect = new Rectangle(sourceRect.Right - 4, sourceRect.Bottom - 10, 10, 10);

                                    UpdateGlyphsPos(leftArrowRect, ArrowDirection.Right, rightArrowRect, ArrowDirection.Left);
                                }
                                else
                                {
                                    Rectangle leftArrowRect = new Rectangle(sourceRect.X - 5, sourceRect.Top - 5, 10, 10);
                                    Rectangle rightArrowRect = new Rectangle(sourceRect.Right - 4, sourceRect.Top - 5, 10, 10);

                                    UpdateGlyphsPos(leftArrowRect, ArrowDirection.Right, rightArrowRect, ArrowDirection.Left);
                                }

                            }
                        }
                    }
                }
                else
                {
                    // With no command under the cursor, there is no drop target.
                    this.targetIndex = -1;
                    RemoveDropGlyphs();
                }


            }
        }

        private void OnDragOverGroup(CommandBase sourceCommand, Point dropPoint)
        {
            // Walks up from the command under the cursor to its enclosing RibbonGroup; a command
            // outside any group leaves null, which clears the target.
            while (sourceCommand != null && sourceCommand.CommandType != CommandType.RibbonGroup)
            {
                sourceCommand = sourceCommand.Parent as CommandBase;
            }
            this.targetCommand = sourceCommand;
            if (this.targetCommand != null)
            {
                int newTargetIndex = this.draggingCommand.Index;
                int sourceIndex = this.targetCommand.Index;
                Rectangle sourceRect = this.targetCommand.Bounds;
                if (dropPoint.X >= sourceRect.Right - sourceRect.Width / 2)
                {
                    // Same rules as for siblings, except that with Ctrl held the neighbour
                    // adjustments are skipped, so the right half always means after and the left
                    // half means before.
                    if (Control.ModifierKeys == Keys.Control || this.draggingCommand.Parent != this.targetCommand.Parent || draggingCommand.Index - 1 != sourceIndex)
                        sourceIndex++;
                }
                else
                {
                    if (Control.ModifierKeys != Keys.Control && this.draggingCommand.Parent == this.targetCommand.Parent && draggingCommand.Index + 1 == sourceIndex)
                        sourceIndex++;
                }
                if (sourceIndex != this.targetIndex)
                {
                    this.targetIndex = sourceIndex;

                    if (sourceIndex > this.targetCommand.Index)
                    {
                        Rectangle topArrowRect = new Rectangle(sourceRect.Right - 4, sourceRect.Top - 5, 10, 10);
                        Rectangle bottomPointerRect = new Rectangle(sourceRect.Right - 4, sourceRect.Bottom - 2, 10, 10);

                        UpdateGlyphsPos(bottomPointerRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);

                    }
                    else
                    {
                        Rectangle topArrowRect = new Rectangle(sourceRect.X - 6, sourceRect.Top - 5, 10, 10);
                        Rectangle bottomPointerRect = new Rectangle(sourceRect.X - 6, sourceRect.Bottom - 2, 10, 10);

                        UpdateGlyphsPos(bottomPointerRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);
                    }
                }
            }
            else
            {
                this.targetIndex = -1;
                RemoveDropGlyphs();
            }
        }
        private void OnDragOverBox(CommandBase sourceCommand, Point dropPoint)
        {
            // Asks the status bar for the container of the command under the cursor; only a JNSK
            // container can supply a drop position.
            JNSI component = this.statusBar.GetContainer(sourceCommand);

            if (component != null && component is JNSK)
            {
                JNSK container = (JNSK)component;

                JNSBA dropInfo = container.GetDropInfo(dropPoint, this.draggingCommand);
                if (dropInfo != null)
                {

                    Rectangle sourceRect = dropInfo.Bounds;
                    // Moving to a different box resets the index, so the arrows are redrawn even
                    // when the new index equals the old one.
                    if (this.targetCommand != sourceCommand)
                    {
                        this.targetIndex = -1;
                    }
                    this.targetCommand = sourceCommand;
                    // Horizontal boxes get down and up arrows above and below the left side of the
                    // drop position; vertical boxes get right and left arrows at its sides near
                    // the top.
                    if (((JNSA)this.targetCommand).LayoutDirection == BoxStyle.Horizontal)
                    {
                        if (this.targetIndex != dropInfo.Index)
                        {
                            this.targetIndex = dropInfo.Index;

                            Rectangle topArrowRect = new Rectangle(sourceRect.X + 4, sourceRect.Top - 5, 10, 10);
                            Rectangle bottomArrowRect = new Rectangle(sourceRect.X + 4, sourceRect.Bottom - 7, 10, 10);

                            UpdateGlyphsPos(bottomArrowRect, ArrowDirection.Up, topArrowRect, ArrowDirection.Down);

                        }
                    }
                    else
                    {
                        if (this.targetIndex != dropInfo.Index)
                        {
                            this.targetIndex = dropInfo.Index;

                            Rectangle topArrowRect = new Rectangle(sourceRect.X + -5, sourceRect.Top + 4, 10, 10);
                            Rectangle bottomArrowRect = new Rectangle(sourceRect.Right - 7, sourceRect.Top + 4, 10, 10);

                            UpdateGlyphsPos(topArrowRect, ArrowDirection.Right, bottomArrowRect, ArrowDirection.Left);

                        }
                    }
                    // The code below handles every case that has no usable drop position.
                    return;
                }
            }
            this.targetCommand = null;
            this.targetIndex = -1;
            RemoveDropGlyphs();
        }
        private void UpdateGlyphsPos(Rectangle bottomArrowRect, ArrowDirection bottomDirection, Rectangle topArrowRect, ArrowDirection topDirection)
        {
            // The arrow adorner is created on first use during a drag; later calls reuse it and
            // remove the previous pair first.
            if (this.glyphAdorner == null)
            {
                this.glyphAdorner = new System.Windows.Forms.Design.Behavior.Adorner();
                behaviorService.Adorners.Add(glyphAdorner);
                glyphAdorner.Enabled = true;
            }
            else
            {
                RemoveDropGlyphs();
            }

            // The first rectangle and direction passed in become the first glyph. Both new glyph
            // areas are invalidated so they paint right away.
            DropArrowGlyph topGlyph = new DropArrowGlyph(behaviorService, this.statusBar, bottomArrowRect, bottomDirection);
            DropArrowGlyph bottomGlyph = new DropArrowGlyph(behaviorService, this.statusBar, topArrowRect, topDirection);
            glyphAdorner.Glyphs.Add(topGlyph);
            glyphAdorner.Glyphs.Add(bottomGlyph);
            glyphAdorner.Invalidate(topGlyph.Bounds);
            glyphAdorner.Invalidate(bottomGlyph.Bounds);

        }

        private void RemoveDropGlyphs()
        {
            if (glyphAdorner != null)
            {
                // The decrement and increment cancel out, so i stays 0: each pass removes the
                // first glyph and invalidates its area until the collection is empty.
                for (int i = 0; i < this.glyphAdorner.Glyphs.Count; i--, i++)
                {
                    Glyph glyph = this.glyphAdorner.Glyphs[i];
                    this.glyphAdorner.Glyphs.Remove(glyph);
                    this.glyphAdorner.Invalidate(glyph.Bounds);
                }
            }

        }
        /// <summary>
        /// Decides whether the command under the cursor can hold the dragged command. A dragged
        /// group is accepted over any command, and a gallery is never accepted. ButtonGroup, Box
        /// and RibbonGroup commands are asked themselves, and other commands defer to their parent.
        /// </summary>
        private bool IsParenting(CommandBase sourceCommand)
        {
            if (sourceCommand != null)
            {
                if (this.draggingCommand.CommandType == CommandType.RibbonGroup)
                    return true;

                JNSA items;
                switch (sourceCommand.CommandType)
                {
                    case CommandType.Gallery:
                        return false;
                    case CommandType.ButtonGroup:
                    case CommandType.Box:
                    case CommandType.RibbonGroup:
                        items = sourceCommand as JNSA;
                        break;
                    default:
                        items = sourceCommand.Parent;
                        break;

                }
                {
                    if (sourceCommand.CommandType == CommandType.Gallery)
                        return false;
                }
                // A null container, such as that of a command with no parent, rejects the drop.
                if (items != null && items.CanBeParentTo(this.draggingCommand.CommandType))
                    return true;

            }
            return false;
        }

        #endregion

        #endregion


    }
}
