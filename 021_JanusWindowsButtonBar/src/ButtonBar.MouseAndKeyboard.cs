/*
 * Implements the mouse, keyboard and animation behaviour of a button bar that shows groups as
 * headers, with the items of one group in a content area held in bo. Mouse down records the
 * pressed item or group and a screen point in ct. Mouse move either starts a drag-and-drop, or
 * updates the hover state, cursor and tooltip. Mouse up turns a press and release on the same
 * target into a click, which can trigger an animated group switch in e(ButtonBarGroup). In-place
 * renaming uses the shared editor am, whose Tag holds the object being edited, and z() commits its
 * text. Several appearance properties fall back to the visual style manager in ew or to system
 * defaults when left unset.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Remoting.Messaging;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.ButtonBar.Design;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
    public partial class ButtonBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles, IPersistComponentSettings, IVisualStyleManagerListener
    {
        /// <summary>
        /// Called repeatedly during DoDragDrop. Once the drag stops (dropped or cancelled) while an
        /// item drag is active, the item's pressed look is dropped and pressedItem is cleared. On every
        /// other call the drag may be cancelled.
        /// </summary>
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            if (e.Action != DragAction.Continue && this.itemHit != null)
            {
                // The item keeps its state only when the dragged item is also selectedItem and bh is set;
                // otherwise it goes back to Normal.
                if (this.itemHit != this.selectedItem || !this.bh)
                {
                    this.itemHit.itemState = ItemState.Normal;
                }
                this.pressedItem = null;
            }
            else
            {
                base.OnQueryContinueDrag(e);
                // Control.MousePosition is in screen coordinates, so it is converted to client
                // coordinates before d receives it.
                Point location = Control.MousePosition;
                location = base.PointToClient(location);
                this.MouseDragOver(location.X, location.Y);
                // When cf is set, the drag is cancelled at once, before Escape is even checked.
                if (this.cf)
                {
                    e.Action = DragAction.Cancel;
                }
                else if (e.EscapePressed)
                {
                    // Escape cancels the drag. First, each of dropLinePosition, highlightedItemIndex and highlightedGroupIndex that still holds
                    // something other than -1 is cleared through its drawing call with a null or
                    // -1 argument.
                    if (this.dropLinePosition != -1)
                    {
                        this.AreaDropIndicator(null, -1);
                    }
                    if (this.highlightedItemIndex != -1)
                    {
                        this.ItemInsertIndicator(null, null);
                    }
                    if (this.highlightedGroupIndex != -1)
                    {
                        this.GroupInsertIndicator(null, null);
                    }
                    e.Action = DragAction.Cancel;
                }
            }
        }

        /// <summary>
        /// Leaving the control clears both the hovered item and the hovered group, which repaints
        /// their rectangles, and hides any tooltip, so nothing stays highlighted once the pointer
        /// is outside.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.SetHotItem(null);
            this.SetHotGroup(null);
            this.ReleaseToolTips();
        }

        /// <summary>
        /// Shows text as a tooltip, but only while ShowToolTips (showToolTips) is on and the owning form is
        /// missing or holds the focus. Depending on HelperFunctions.HasUmanagedCodePermission(), it either reuses the ToolTipWindow instance in
        /// toolTipWindow, re-applying colors and font each time, or replaces the standard ToolTip in toolTip with a
        /// new one.
        /// </summary>
        private void ShowToolTip(string text)
        {
            if (this.showToolTips)
            {
                Form form = null;
                // FindForm runs under an asserted UIPermission, and the assertion is reverted in
                // the finally block even if the lookup throws.
                UIPermission uIPermission = new UIPermission(UIPermissionWindow.AllWindows);
                uIPermission.Assert();
                try
                {
                    form = base.FindForm();
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                if (form == null || form.ContainsFocus)
                {
                    if (HelperFunctions.HasUmanagedCodePermission())
                    {
                        if (this.toolTipWindow == null)
                        {
                            // toolTipWindow is created lazily on the first tooltip and is released only by
                            // ReleaseToolTips().
                            this.toolTipWindow = new ToolTipWindow(this.Font, this.UseCompatibleTextRendering);
                        }
                        if (this.GetVisibleColorScheme() != null)
                        {
                            // The tooltip colors follow the info colors from GetVisibleColorScheme() when it returns a
                            // value; otherwise the ToolTipWindow keeps whatever colors it already had.
                            this.toolTipWindow.SetBackcolor(this.GetVisibleColorScheme().InfoColor);
                            this.toolTipWindow.SetForecolor(this.GetVisibleColorScheme().InfoTextColor);
                        }
                        this.toolTipWindow.SetFont(this.Font);
                        this.toolTipWindow.SetDisplayDelay(0);
                        this.toolTipWindow.ShowTip(text, this);
                    }
                    else
                    {
                        // A ToolTip holds on to its text per control, so the old instance is
                        // disposed before a new one is created for the new text.
                        if (this.toolTip != null)
                        {
                            this.toolTip.Dispose();
                            this.toolTip = null;
                        }
                        this.toolTip = new ToolTip();
                        this.toolTip.SetToolTip(this, text);
                    }
                }
            }
        }

        /// <summary>
        /// Hides and releases both kinds of tooltip, then resets tipItemIndex (index of the item whose tip is
        /// showing) and tipGroupIndex (index of the group whose tip is showing) to -1. OnMouseMove uses those
        /// -1 values to decide that no tip is currently shown.
        /// </summary>
        private void ReleaseToolTips()
        {
            if (this.toolTipWindow != null)
            {
                this.toolTipWindow.DestroyTip();
                this.toolTipWindow = null;
            }
            if (this.toolTip != null)
            {
                this.toolTip.Dispose();
                this.toolTip = null;
            }
            this.tipItemIndex = -1;
            this.tipGroupIndex = -1;
        }

        /// <summary>
        /// When the control is disabled, the current scrollDownPane.IsScrollable() and scrollUpPane.IsScrollable() values are stored in scrollDownPaneState and
        /// scrollUpPaneState, and both scrollDownPane and scrollUpPane are given false. When it is enabled again, each is given its
        /// current IsScrollable() value. InvalidateWithChildren() runs in both cases.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (base.Enabled)
            {
                this.scrollDownPane.SetScrollButtonVisibility(this.scrollDownPane.IsScrollable());
                this.scrollUpPane.SetScrollButtonVisibility(this.scrollUpPane.IsScrollable());
            }
            else
            {
                this.scrollDownPaneState = this.scrollDownPane.IsScrollable();
                this.scrollUpPaneState = this.scrollUpPane.IsScrollable();
                this.scrollDownPane.SetScrollButtonVisibility(false);
                this.scrollUpPane.SetScrollButtonVisibility(false);
            }
            this.InvalidateWithChildren();
        }

        /// <summary>
        /// Only checked when a tooltip is about to be shown, so switching it off does not hide a
        /// tip that is already visible.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether a ToolTip is shown when the mouse passes over a group or item.")]
        public bool ShowToolTips
        {
            get
            {
                return this.showToolTips;
            }
            set
            {
                this.showToolTips = value;
            }
        }

        /// <summary>
        /// customGroupHeaderTransparency is a nullable override. While it is null, the getter returns
        /// VisualStyleManager.DefaultUseCompatibleTextRendering, so the control follows the global
        /// setting until a value is set explicitly.
        /// </summary>
        [Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                if (this.customGroupHeaderTransparency != null)
                {
                    return this.customGroupHeaderTransparency.Value;
                }
                return VisualStyleManager.DefaultUseCompatibleTextRendering;
            }
            set
            {
                // With lifted nullable comparison, null != value is true, so the first explicit
                // set always stores the value and repaints, even when it equals the default.
                if (this.customGroupHeaderTransparency != value)
                {
                    this.customGroupHeaderTransparency = new bool?(value);
                    this.ResetLayout(false);
                }
            }
        }

        /// <summary>
        /// Changing it repaints through ResetLayout(false), because mnemonic handling changes how captions
        /// are drawn.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether an ampersand (&) is included in the text of the control.")]
        public bool UseMnemonic
        {
            get
            {
                return this.co;
            }
            set
            {
                if (this.co != value)
                {
                    this.co = value;
                    this.ResetLayout(false);
                }
            }
        }

        /// <summary>
        /// Clearing customGroupHeaderTransparency puts the property back on the global default. Together with
        /// ShouldSerializeUseCompatibleTextRendering, this follows the designer
        /// Reset/ShouldSerialize naming pattern.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            if (this.customGroupHeaderTransparency != null)
            {
                this.customGroupHeaderTransparency = null;
                this.ResetLayout(false);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return this.customGroupHeaderTransparency != null;
        }

        /// <summary>
        /// Swaps the control cursor while preserving the original. The first non-null cursor stores
        /// the existing Cursor in dragCursor, and later cursors never overwrite dragCursor. A null argument
        /// restores dragCursor and clears it. Example: Default, then Hand, then IBeam, then null brings
        /// back Default, not Hand.
        /// </summary>
        private void SetDragCursor(Cursor cursor)
        {
            if (cursor == null)
            {
                if (this.dragCursor != null)
                {
                    base.Cursor = this.dragCursor;
                    this.dragCursor = null;
                }
            }
            else if (cursor != this.Cursor)
            {
                if (this.dragCursor == null)
                {
                    this.dragCursor = this.Cursor;
                }
                base.Cursor = cursor;
            }
        }

        /// <summary>
        /// Has three branches. The first runs while the left button is held after a press (mouseDownLocation not
        /// empty) and DragMode is not None; it may start a drag. The second handles hover over
        /// items inside scrollArea. The third handles hover over group headers outside scrollArea.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && this.mouseDownLocation != Point.Empty && this.dragMode != DragMode.None)
            {
                Point position = Control.MousePosition;
                // The drag starts only when e approves the current screen position. The item
                // recorded in itemHit takes precedence. A group drag needs both a pressed group in dragGroup
                // and AllowDragGroups.
                if (this.CheckStartDrag(position.X, position.Y))
                {
                    if (this.itemHit != null)
                    {
                        // The AllowDrop value is saved, HelperFunctions.SetAllowDrop is called with true, and the saved
                        // value is passed back to it afterwards. DoDragDrop blocks until the drag
                        // ends, so ResetDrag() and the reset of mouseDownLocation and cf run only after the drop or
                        // cancel.
                        bool allowDrop = base.AllowDrop;
                        HelperFunctions.SetAllowDrop(this, true);
                        base.DoDragDrop(this.itemHit, DragDropEffects.All);
                        this.ResetDrag();
                        HelperFunctions.SetAllowDrop(this, allowDrop);
                        this.mouseDownLocation = Point.Empty;
                        this.cf = false;
                    }
                    else if (this.dragGroup != null && this.cs)
                    {
                        bool allowDrop2 = base.AllowDrop;
                        HelperFunctions.SetAllowDrop(this, true);
                        base.DoDragDrop(this.dragGroup, DragDropEffects.All);
                        this.ResetDrag();
                        HelperFunctions.SetAllowDrop(this, allowDrop2);
                        this.mouseDownLocation = Point.Empty;
                        this.cf = false;
                    }
                }
            }
            else if (this.scrollArea.Contains(e.X, e.Y))
            {
                ButtonBarItem buttonBarItem = this.FindElement(e.X, e.Y);
                this.SetHotGroup(null);
                // While the left button is held, only the pressed item (itemHit) gets hover feedback;
                // other items under the pointer are treated as empty space. Disabled items, and
                // items when the selectedGroup group is disabled, get none.
                if (buttonBarItem != null && (e.Button != MouseButtons.Left || buttonBarItem == this.itemHit) && buttonBarItem.Enabled && this.selectedGroup.Enabled)
                {
                    this.SetDragCursor(buttonBarItem.Cursor);
                    // Item and group tips are tracked in separate fields, tipItemIndex for the item _index and tipGroupIndex for the group index,
                    // so an item and a group with the same index never hide each other's tip. A
                    // tip is replaced only when the pointer reaches a different item.
                    if (buttonBarItem.ToolTipText != string.Empty && this.tipItemIndex != buttonBarItem._index)
                    {
                        if (this.tipItemIndex != -1 || this.tipGroupIndex != -1)
                        {
                            this.ReleaseToolTips();
                        }
                        this.tipItemIndex = buttonBarItem._index;
                        this.ShowToolTip(buttonBarItem.ToolTipText);
                    }
                    else if (this.tipItemIndex != buttonBarItem._index)
                    {
                        this.ReleaseToolTips();
                    }
                    this.SetHotItem(buttonBarItem);
                    return;
                }
                // Empty space or a non-hoverable item restores the saved cursor, hides tips and
                // clears the hover item.
                this.SetDragCursor((Cursor)null);
                this.ReleaseToolTips();
                this.SetHotItem(null);
                return;
            }
            else
            {
                ButtonBarGroup buttonBarGroup = this.FindGroup(e.X, e.Y);
                // Follows the same rules as the item branch. While the left button is held, only
                // the group pressed on mouse down (dragGroup) is highlighted, so dragging off a header
                // drops its Selected state through g.
                if (buttonBarGroup != null && (e.Button != MouseButtons.Left || buttonBarGroup == this.dragGroup) && buttonBarGroup.Enabled)
                {
                    this.SetDragCursor(buttonBarGroup.Cursor);
                    if (buttonBarGroup.ToolTipText != string.Empty && this.tipGroupIndex != buttonBarGroup.index)
                    {
                        if (this.tipItemIndex != -1 || this.tipGroupIndex != -1)
                        {
                            this.ReleaseToolTips();
                        }
                        this.tipGroupIndex = buttonBarGroup.index;
                        this.ShowToolTip(buttonBarGroup.ToolTipText);
                    }
                    else if (this.tipGroupIndex != buttonBarGroup.index)
                    {
                        this.ReleaseToolTips();
                    }
                    this.SetHotGroup(buttonBarGroup);
                }
                else
                {
                    this.SetDragCursor((Cursor)null);
                    this.ReleaseToolTips();
                    this.SetHotGroup(null);
                }
                // Outside scrollArea no item can be hovered, so any item highlight left over from the
                // content area is cleared.
                this.SetHotItem(null);
            }
        }

        /// <summary>
        /// Read only when a drag starts in OnMouseMove, so changing it has no effect on a drag
        /// already in progress.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether the user can drag groups to change their position in the ButtonBar.")]
        public bool AllowDragGroups
        {
            get
            {
                return this.cs;
            }
            set
            {
                this.cs = value;
            }
        }

        /// <summary>
        /// Opens the shared editor renameTextBox over an item. Any edit already open is committed first, and a
        /// null item only commits. The editor gets the item's text with the caret at the end.
        /// </summary>
        public void RenameItem(ButtonBarItem item)
        {
            // Update flushes pending paints before the rectangles are read.
            this.Update();
            if (base.Controls.Contains(this.renameTextBox))
            {
                this.CommitRename();
            }
            if (item == null)
            {
                return;
            }
            this.renameTextBox.Tag = item;
            this.renameTextBox.Text = item.Text;
            Rectangle bounds = item.GetBounds();
            // In SmallText view the editor uses the rectangle from item.c(). When SelectionArea is
            // FullItem, the item rectangle is made 6 pixels taller.
            if (this.selectedGroup.View == ButtonBarView.SmallIcons)
            {
                bounds = item.GetTextBounds();
            }
            else if (this.selectionArea == SelectionArea.FullItem)
            {
                bounds.Height += 6;
            }
            else if (this.orientation == ButtonBarOrientation.Horizontal)
            {
                this.CreateGraphics().Dispose();
            }
            // Shrinks by 2 on every side. For example, 100x20 at (10,40) becomes 96x16 at (12,42),
            // keeping the editor inside the item's frame.
            bounds.Inflate(-2, -2);
            this.renameTextBox.Bounds = bounds;
            this.renameTextBox.SelectionStart = item.Text.Length;
            this.renameTextBox.ScrollToCaret();
            base.Controls.Add(this.renameTextBox);
            HelperFunctions.ControlFocus(this.renameTextBox);
        }

        /// <summary>
        /// Same flow as RenameItem, but the editor always covers the group's header Bounds, shrunk
        /// by 2 pixels on each side.
        /// </summary>
        public void RenameGroup(ButtonBarGroup group)
        {
            this.Update();
            if (base.Controls.Contains(this.renameTextBox))
            {
                this.CommitRename();
            }
            if (group == null)
            {
                return;
            }
            this.renameTextBox.Tag = group;
            this.renameTextBox.Text = group.Text;
            Rectangle bounds = group.Bounds;
            bounds.Inflate(-2, -2);
            this.renameTextBox.Bounds = bounds;
            this.renameTextBox.SelectionStart = group.Text.Length;
            this.renameTextBox.ScrollToCaret();
            base.Controls.Add(this.renameTextBox);
            HelperFunctions.ControlFocus(this.renameTextBox);
        }

        /// <summary>
        /// Losing focus commits any open rename, so leaving the control keeps the typed text rather
        /// than discarding it.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            this.CommitRename();
            base.OnLeave(e);
        }

        /// <summary>
        /// Commits the editor. When its text differs from the Tag object's Text, the new text is
        /// written back and ItemRenamed or GroupRenamed is raised; identical text raises nothing.
        /// Returns true only when the editor was a child control and has been removed.
        /// ProcessDialogKey uses that to consume Return.
        /// </summary>
        private bool CommitRename()
        {
            if (this.renameTextBox.Tag != null)
            {
                if (this.renameTextBox.Tag is ButtonBarItem)
                {
                    ButtonBarItem buttonBarItem = (ButtonBarItem)this.renameTextBox.Tag;
                    if (this.renameTextBox.Text != buttonBarItem.Text)
                    {
                        buttonBarItem.Text = this.renameTextBox.Text;
                        this.OnItemRenamed(new ItemEventArgs(buttonBarItem));
                    }
                    if (base.Controls.Contains(this.renameTextBox))
                    {
                        base.Controls.Remove(this.renameTextBox);
                        return true;
                    }
                }
                else if (this.renameTextBox.Tag is ButtonBarGroup)
                {
                    ButtonBarGroup buttonBarGroup = (ButtonBarGroup)this.renameTextBox.Tag;
                    if (this.renameTextBox.Text != buttonBarGroup.Text)
                    {
                        buttonBarGroup.Text = this.renameTextBox.Text;
                        this.OnGroupRenamed(new GroupEventArgs(buttonBarGroup));
                    }
                    if (base.Controls.Contains(this.renameTextBox))
                    {
                        base.Controls.Remove(this.renameTextBox);
                        return true;
                    }
                }
                // This line is reached only when the editor was not among the child controls, or
                // Tag held neither an item nor a group.
                this.renameTextBox.Tag = null;
            }
            return false;
        }

        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys key)
        {
            // Return commits the rename and is consumed only if an editor was actually open.
            // Otherwise it goes on to base processing.
            if (key == Keys.Return)
            {
                if (this.CommitRename())
                {
                    return true;
                }
            }
            else if (key == Keys.Escape)
            {
                // Escape clears Tag before removing the editor, so a later CommitRename() (for example from
                // OnLeave or the next mouse down) finds no target and discards the typed text.
                this.renameTextBox.Tag = null;
                if (base.Controls.Contains(this.renameTextBox))
                {
                    base.Controls.Remove(this.renameTextBox);
                    return true;
                }
            }
            return base.ProcessDialogKey(key);
        }

        /// <summary>
        /// Scrolls by one step per wheel event whatever the size of delta. A negative delta calls
        /// ScrollUp() when scrollDownPane is visible and scrollDownPane.IsScrollable() is true; a positive delta calls ScrollDown() under the same
        /// test on scrollUpPane. Nothing happens before the handle exists or while the client area is empty.
        /// </summary>
        private void ScrollByWheel(int delta)
        {
            if (base.Created)
            {
                Rectangle clientRectangle = base.ClientRectangle;
                if (clientRectangle.Width > 0 && base.ClientRectangle.Height > 0)
                {
                    if (delta < 0)
                    {
                        if (this.scrollDownPane != null && this.scrollDownPane.Visible && this.scrollDownPane.IsScrollable())
                        {
                            this.ScrollUp();
                            return;
                        }
                    }
                    else if (delta > 0 && this.scrollUpPane != null && this.scrollUpPane.Visible && this.scrollUpPane.IsScrollable())
                    {
                        this.ScrollDown();
                    }
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            this.ScrollByWheel(e.Delta);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.ResetLayout(false);
        }

        /// <summary>
        /// Any open rename is committed first. mouseDownLocation gets the screen position, which OnMouseMove needs
        /// to be non-empty before starting a drag and OnMouseUp resets. A left press records the
        /// pressed item (pressedItem and itemHit) or the pressed group (hotGroup and dragGroup).
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HelperFunctions.ControlFocus(this);
            this.CommitRename();
            this.mouseDownLocation = Control.MousePosition;
            if (e.Button == MouseButtons.Left)
            {
                if (this.scrollArea.Contains(e.X, e.Y))
                {
                    ButtonBarItem buttonBarItem = this.FindElement(e.X, e.Y);
                    if (buttonBarItem != null && buttonBarItem.Enabled && this.selectedGroup.Enabled)
                    {
                        // The hover is cleared before the state change and set again after it, so
                        // the old hover rectangle and the newly pressed item both get repainted.
                        this.SetHotItem(null);
                        buttonBarItem.itemState = ItemState.SelectedFocus;
                        this.pressedItem = buttonBarItem;
                        this.SetHotItem(buttonBarItem);
                        this.itemHit = buttonBarItem;
                        return;
                    }
                }
                else
                {
                    ButtonBarGroup buttonBarGroup = this.FindGroup(e.X, e.Y);
                    if (buttonBarGroup != null && buttonBarGroup.Enabled)
                    {
                        buttonBarGroup.state = ItemState.Selected;
                        this.hotGroup = buttonBarGroup;
                        base.Invalidate(buttonBarGroup.Bounds);
                        // itemHit is set to null so that a later drag from this press drags the group,
                        // not an item left over from an earlier press.
                        this.itemHit = null;
                        this.dragGroup = buttonBarGroup;
                    }
                }
            }
        }

        /// <summary>
        /// Flag test. With ownerDrawnArea = Header | Item, asking for Item gives a nonzero AND and returns
        /// true; asking for an area not set gives None and returns false.
        /// </summary>
        internal bool IsElementOwnerDrawn(OwnerDrawnArea area)
        {
            return (this.ownerDrawnArea & area) != OwnerDrawnArea.None;
        }

        /// <summary>
        /// The setter only stores the flags and repaints nothing, so a change shows at the next
        /// paint.
        /// </summary>
        [Category("Behavior")]
        [Editor(typeof(ThemedAreaEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [Description("Gets or sets a value specifying which area of a ButtonBar control needs to be drawn manually.")]
        [DefaultValue(OwnerDrawnArea.None)]
        public OwnerDrawnArea OwnerDrawnArea
        {
            get
            {
                return this.ownerDrawnArea;
            }
            set
            {
                this.ownerDrawnArea = value;
            }
        }

        [Editor(typeof(ThemedAreaEditor), typeof(UITypeEditor))]
        [Description("Gets or sets a value specifying which parts of the ButtonBar will be drawn using Windows XP Visual Styles.")]
        [TypeConverter(typeof(FlagsEnumConverter))]
        [Category("Appearance")]
        public ThemedArea ThemedAreas
        {
            // Whenever a visual style manager is attached (janusColorScheme), it overrides the stored value,
            // giving All or None from its UseThemes. themedAreas is returned only when no manager is set.
            get
            {
                if (this.janusColorScheme != null)
                {
                    if (this.janusColorScheme.UseThemes)
                    {
                        return ThemedArea.All;
                    }
                    return ThemedArea.None;
                }
                return this.themedAreas;
            }
            set
            {
                if (this.themedAreas != value)
                {
                    this.themedAreas = value;
                    this.ResetLayout(false);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeThemedAreas()
        {
            // The default is All, which is why only other values are serialized and
            // ResetThemedAreas assigns All.
            return this.themedAreas != ThemedArea.All;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetThemedAreas()
        {
            this.ThemedAreas = ThemedArea.All;
        }

        /// <summary>
        /// Frame timer for the group-switch animation. DateTime ticks are 100 ns, so 150000 ticks
        /// is 15 milliseconds. The method returns true once at least that long has passed since
        /// lastTicks.
        /// </summary>
        internal bool IsFrameDue(long lastTicks)
        {
            DateTime dateTime = DateTime.Now;
            long elapsed = dateTime.Ticks - lastTicks;
            return elapsed >= 150000L;
        }

        /// <summary>
        /// Turns a press and release into a click. A group click fires only when the header under
        /// the pointer is still Selected, meaning it was pressed and the pointer never left it. An
        /// item click fires only when the release lands on the same item that was pressed (pressedItem).
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.mouseDownLocation = Point.Empty;
            if (!this.scrollArea.Contains(e.X, e.Y))
            {
                ButtonBarGroup buttonBarGroup = this.FindGroup(e.X, e.Y);
                if (buttonBarGroup != null && buttonBarGroup.state == ItemState.Selected)
                {
                    GroupEventArgs groupEventArgs = new GroupEventArgs(buttonBarGroup);
                    this.OnGroupClick(groupEventArgs);
                    buttonBarGroup.state = ItemState.Normal;
                    base.Invalidate(buttonBarGroup.Bounds);
                    // The header's Normal look is painted synchronously before the click handler's
                    // group switch, which may run a blocking animation.
                    base.Update();
                    if (buttonBarGroup != this.selectedGroup)
                    {
                        this.SetHotItem(null);
                        // The animated switch in e runs only when bq is false, scrollArea has a positive
                        // size and inAndOutEffect is UnfoldEffect.None. Otherwise SelectedGroup is assigned
                        // directly.
                        if (!this.bq && this.scrollArea.Height > 0 && this.scrollArea.Width > 0 && this.inAndOutEffect == UnfoldEffect.None)
                        {
                            this.AnimateGroupChange(buttonBarGroup);
                        }
                        else
                        {
                            this.SelectedGroup = buttonBarGroup;
                        }
                    }
                }
            }
            else
            {
                ButtonBarItem buttonBarItem = this.FindElement(e.X, e.Y);
                if (buttonBarItem != null)
                {
                    if (buttonBarItem == this.pressedItem)
                    {
                        if (this.itemTextPopup != null)
                        {
                            this.itemTextPopup.HidePopup();
                            this.itemTextPopup.ClosePopup();
                            this.itemTextPopup = null;
                        }
                        // The selection is changed before InvokeOnClick, so click handlers already
                        // see the clicked item as SelectedItem.
                        this.SelectedItem = buttonBarItem;
                        this.pressedItem = null;
                        buttonBarItem.InvokeOnClick();
                        base.Invalidate();
                    }
                    else if (this.pressedItem != null)
                    {
                        // Released on a different item, or on empty space, cancels the press: the
                        // pressed item goes back to Normal and is handed to g, and no click is
                        // raised.
                        this.pressedItem.itemState = ItemState.Normal;
                        this.InvalidateItem(this.pressedItem);
                        this.pressedItem = null;
                    }
                }
                else if (this.pressedItem != null)
                {
                    this.pressedItem.itemState = ItemState.Normal;
                    this.InvalidateItem(this.pressedItem);
                    this.pressedItem = null;
                }
            }
            // The drag sources are cleared on every release, so the next mouse move cannot start a
            // drag without a new press.
            this.dragGroup = null;
            this.itemHit = null;
            if (this.selectedItem != null && this.selectedItem.itemState != ItemState.Normal && !this.bh)
            {
                this.SetHotItem(this.selectedItem);
                this.SetHotItem(null);
            }
        }

        /// <summary>
        /// Raises ItemClick for item through OnItemClick.
        /// </summary>
        internal void OnClickItem(ButtonBarItem item)
        {
            ItemEventArgs e = new ItemEventArgs(item);
            this.OnItemClick(e);
        }

        /// <summary>
        /// Switches to group with a sliding animation that runs synchronously on the UI thread. cz
        /// blocks reentry while it runs. Two bitmaps are drawn, currentLayoutBitmap showing the current layout and
        /// newLayoutBitmap showing the layout with group selected, and the loop below blends them frame by frame
        /// until the new content is in place.
        /// </summary>
        private void AnimateGroupChange(ButtonBarGroup group)
        {
            this.highlightedItemIndex = -1;
            long ticks = DateTime.Now.Ticks;
            // A disabled group, or a call made while an animation is already running, is ignored.
            // In the disabled case SelectedGroup does not change.
            if (!group.Enabled || this.cz)
            {
                return;
            }
            this.cz = true;
            if (this.hoverTimer != null)
            {
                this.hoverTimer.Stop();
            }
            // SelectedGroup is assigned at once, but selectedGroup is put back to the old group below, so the
            // captured bounds and the first bitmap still reflect the layout before the switch.
            ButtonBarGroup previousGroup = this.selectedGroup;
            this.SelectedGroup = group;
            this.groupsMeasured = true;
            this.itemsMeasured = true;
            bool animating = true;
            Rectangle clipBounds = Rectangle.Empty;
            // When dn is false the selection change is all that happens and no animation runs. The
            // highlightedGroupIndex state is cleared before returning.
            if (!this.dn)
            {
                this.cz = false;
                if (this.highlightedGroupIndex != -1)
                {
                    this.GroupInsertIndicator(null, null);
                    this.highlightedGroupIndex = -1;
                }
                return;
            }
            // scrollDownPane and scrollUpPane are hidden during the animation and shown again only at the end of the
            // method.
            this.scrollDownPane.Visible = false;
            this.scrollUpPane.Visible = false;
            bool horizontal = false;
            if (this.orientation == ButtonBarOrientation.Horizontal)
            {
                horizontal = true;
            }
            this.selectedGroup = previousGroup;
            int extent = 0;
            Graphics graphics = base.CreateGraphics();
            BufferedGraphicsContext context = BufferedGraphicsManager.Current;
            // With ScrollLocation.LeftTop, the current header and the one after it are stretched
            // across the full extent of scrollArea (width when vertical, height and top when horizontal)
            // before capture.
            if (this.scrollLocation == ScrollLocation.LeftTop)
            {
                Rectangle currentBounds = this.selectedGroup.Bounds;
                Rectangle nextBounds = Rectangle.Empty;
                if (this.selectedGroup.index < this.groups.Count - 1)
                {
                    nextBounds = this.groups[this.selectedGroup.index + 1].Bounds;
                }
                if (!horizontal)
                {
                    currentBounds.Width = this.scrollArea.Width;
                    nextBounds.Width = this.scrollArea.Width;
                    this.cy = new Rectangle(0, 0, this.bn.Width + this.bn.Left, group.Bounds.Bottom);
                    clipBounds = new Rectangle(0, this.scrollArea.Top, this.bn.Width + this.bn.Left, group.Bounds.Bottom - this.selectedGroup.Bounds.Bottom);
                }
                else
                {
                    currentBounds.Height = this.scrollArea.Height;
                    nextBounds.Height = this.scrollArea.Height;
                    currentBounds.Y = this.scrollArea.Top;
                    nextBounds.Y = this.scrollArea.Top;
                    this.cy = new Rectangle(0, 0, group.Bounds.Right, this.bn.Height + this.bn.Top);
                    clipBounds = new Rectangle(this.scrollArea.Left + 1, 0, group.Bounds.Right - this.selectedGroup.Bounds.Right, this.bn.Height + this.bn.Top);
                }
                this.selectedGroup.SetBounds(currentBounds);
                if (this.selectedGroup.index < this.groups.Count - 1)
                {
                    this.groups[this.selectedGroup.index + 1].SetBounds(nextBounds);
                }
            }
            else if (!horizontal)
            {
                this.cy = new Rectangle(0, 0, this.bn.Width + this.bn.Left, group.Bounds.Bottom);
                clipBounds = new Rectangle(0, this.scrollArea.Top, this.bn.Width + this.bn.Left, group.Bounds.Bottom - this.selectedGroup.Bounds.Bottom);
            }
            else
            {
                this.cy = new Rectangle(0, 0, group.Bounds.Right, this.bn.Height + this.bn.Top);
                clipBounds = new Rectangle(this.scrollArea.Left + 1, 0, group.Bounds.Right - this.selectedGroup.Bounds.Right, this.bn.Height + this.bn.Top);
            }
            BufferedGraphics bufferedGraphics;
            // Selecting an earlier group (lower index) makes the content slide down (or right).
            // Selecting a later group makes the new content come up from the bottom (or in from
            // the right). Each direction defines its own cy source rectangle and clip.
            if (group.index < previousGroup.index)
            {
                if (!horizontal)
                {
                    this.cy = new Rectangle(0, 0, base.ClientRectangle.Width, this.scrollArea.Bottom - group.Bounds.Bottom);
                    clipBounds = new Rectangle(this.bn.Left, group.Bounds.Bottom, this.bn.Width + this.bn.Left, this.scrollArea.Bottom - group.Bounds.Bottom);
                }
                else
                {
                    this.cy = new Rectangle(group.Bounds.Right, this.bn.Top, this.scrollArea.Right - group.Bounds.Right, this.bn.Height + this.bn.Top);
                    clipBounds = new Rectangle(group.Bounds.Right, this.bn.Top, this.scrollArea.Right - group.Bounds.Right, this.bn.Height + this.bn.Top);
                }
                // A target region with no area cannot be animated, so the method returns without
                // painting. A normal paint shows the new selection.
                if (this.cy.Width <= 0 || this.cy.Height <= 0)
                {
                    this.selectedGroup = group;
                    this.scrollDownPane.Visible = true;
                    this.scrollUpPane.Visible = true;
                    graphics.Dispose();
                    this.cz = false;
                    this.ResetLayout(true);
                    return;
                }
                this.currentLayoutBitmap = new Bitmap(this.cy.Width, this.cy.Height, graphics);
                Graphics bitmapGraphics = Graphics.FromImage(this.currentLayoutBitmap);
                Graphics imageGraphics = bitmapGraphics;
                bufferedGraphics = context.Allocate(imageGraphics, new Rectangle(0, 0, clipBounds.Width, clipBounds.Height));
                imageGraphics = bufferedGraphics.Graphics;
                if (!horizontal)
                {
                    extent = this.scrollArea.Height;
                }
                else
                {
                    extent = this.scrollArea.Width;
                }
                // Captures the old state into currentLayoutBitmap. ResetScrollAnchor() and selectedGroup = group then switch the layout, and
                // the new state is drawn into newLayoutBitmap.
                this.DrawBackground(imageGraphics, clipBounds, true);
                bufferedGraphics.Render();
                this.ResetScrollAnchor();
                this.selectedGroup = group;
                this.MeasureGroups(imageGraphics);
                try
                {
                    this.MeasureItems(imageGraphics, group);
                }
                catch
                {
                    this.ResetLayout(true);
                    bufferedGraphics.Dispose();
                    bitmapGraphics.Dispose();
                    graphics.Dispose();
                    this.currentLayoutBitmap.Dispose();
                    this.scrollDownPane.Visible = true;
                    this.scrollUpPane.Visible = true;
                    this.cz = false;
                    return;
                }
                this.newLayoutBitmap = new Bitmap(this.cy.Width, this.cy.Height, graphics);
                imageGraphics.Dispose();
                bufferedGraphics.Dispose();
                bitmapGraphics.Dispose();
                this.backBrush = new SolidBrush(this.GetEffectiveBackColor());
                bitmapGraphics = Graphics.FromImage(this.newLayoutBitmap);
                bufferedGraphics = context.Allocate(bitmapGraphics, new Rectangle(0, 0, clipBounds.Width, clipBounds.Height));
                imageGraphics = bufferedGraphics.Graphics;
                this.DrawBackground(imageGraphics, clipBounds, true);
                bufferedGraphics.Render();
                imageGraphics.Dispose();
                bitmapGraphics.Dispose();
                graphics.Clip = new Region(clipBounds);
                // Each frame moves 10 pixels more than the previous one, so the slide accelerates:
                // 10, 20, 30 and so on, giving cumulative offsets 10, 30, 60, 100.
                int step = 10;
                if (!horizontal)
                {
                    this.cy.Y = group.Bounds.Bottom;
                    Rectangle revealed = new Rectangle(this.cy.Left, group.Bounds.Bottom, this.cy.Width, 0);
                    // Busy-wait loop that draws a frame only once the 15 ms timer elapses. For
                    // example, with cy.Y starting at 60 and extent 300, frames are drawn at 60,
                    // 70, 90, 120, 160, 210 and 270. Y then reaches 340, is clamped to scrollArea.Bottom
                    // minus the header height, and the eighth frame ends the loop.
                    while (animating)
                    {
                        if (this.IsFrameDue(ticks))
                        {
                            ticks = DateTime.Now.Ticks;
                            if (this.cy.Y > extent)
                            {
                                this.cy.Y = this.scrollArea.Bottom - group.Bounds.Height;
                                animating = false;
                            }
                            // currentLayoutBitmap is drawn shifted down by cy, while the strip of newLayoutBitmap above it,
                            // growing by the same step, reveals the new content behind the moving
                            // old image.
                            graphics.DrawImage(this.currentLayoutBitmap, this.cy, this.cy.Left, revealed.Top, this.cy.Width, this.cy.Height, GraphicsUnit.Pixel);
                            graphics.DrawImage(this.newLayoutBitmap, revealed, revealed.Left, revealed.Top, revealed.Width, revealed.Height, GraphicsUnit.Pixel);
                            this.cy.Y += step;
                            revealed.Height += step;
                            step += 10;
                        }
                    }
                }
                else
                {
                    this.cy.X = group.Bounds.Right;
                    Rectangle revealed = new Rectangle(group.Bounds.Right, this.cy.Top, 0, this.cy.Height);
                    while (animating)
                    {
                        if (this.IsFrameDue(ticks))
                        {
                            ticks = DateTime.Now.Ticks;
                            if (this.cy.X > extent)
                            {
                                this.cy.X = this.scrollArea.Right - group.Bounds.Width;
                                animating = false;
                            }
                            graphics.DrawImage(this.currentLayoutBitmap, this.cy, revealed.Left, this.cy.Top, this.cy.Width, this.cy.Height, GraphicsUnit.Pixel);
                            graphics.DrawImage(this.newLayoutBitmap, revealed, revealed.Left, revealed.Top, revealed.Width, revealed.Height, GraphicsUnit.Pixel);
                            this.cy.X += step;
                            revealed.Width += step;
                            step += 10;
                        }
                    }
                }
            }
            else
            {
                // Later group: the old image stays fixed and the new content rises from the bottom
                // (or comes in from the right), clipped to clipBounds.
                if (this.cy.Width <= 0 || this.cy.Height <= 0)
                {
                    this.selectedGroup = group;
                    this.scrollDownPane.Visible = true;
                    this.scrollUpPane.Visible = true;
                    graphics.Dispose();
                    this.cz = false;
                    this.ResetLayout(true);
                    return;
                }
                int bottom = this.scrollArea.Bottom;
                int right = this.scrollArea.Right;
                int sourceBottom = this.selectedGroup.Bounds.Bottom;
                int sourceRight = this.selectedGroup.Bounds.Right;
                this.currentLayoutBitmap = new Bitmap(this.cy.Width, this.cy.Height, graphics);
                Graphics bitmapGraphics = Graphics.FromImage(this.currentLayoutBitmap);
                bufferedGraphics = context.Allocate(bitmapGraphics, new Rectangle(0, 0, clipBounds.Width, clipBounds.Height));
                Graphics imageGraphics = bufferedGraphics.Graphics;
                this.DrawBackground(imageGraphics, clipBounds, true);
                bufferedGraphics.Render();
                this.ResetScrollAnchor();
                this.selectedGroup = group;
                this.MeasureGroups(imageGraphics);
                try
                {
                    this.MeasureItems(imageGraphics, group);
                }
                catch
                {
                    this.ResetLayout(true);
                    bufferedGraphics.Dispose();
                    bitmapGraphics.Dispose();
                    graphics.Dispose();
                    this.currentLayoutBitmap.Dispose();
                    this.scrollDownPane.Visible = true;
                    this.scrollUpPane.Visible = true;
                    this.cz = false;
                    return;
                }
                this.newLayoutBitmap = new Bitmap(this.cy.Width, this.cy.Height, graphics);
                imageGraphics.Dispose();
                bufferedGraphics.Dispose();
                bitmapGraphics.Dispose();
                bitmapGraphics = Graphics.FromImage(this.newLayoutBitmap);
                bufferedGraphics = context.Allocate(bitmapGraphics, new Rectangle(0, 0, this.cy.Width, this.cy.Height));
                imageGraphics = bufferedGraphics.Graphics;
                this.DrawBackground(imageGraphics, this.bn, true);
                bufferedGraphics.Render();
                imageGraphics.Dispose();
                bitmapGraphics.Dispose();
                graphics.Clip = new Region(clipBounds);
                this.cy.X = 0;
                this.cy.Y = 0;
                // When en is set, the slide starts from the bottom (or right) edge of bn instead
                // of scrollArea.
                if (this.en)
                {
                    bottom = this.bn.Bottom;
                    right = this.bn.Right;
                }
                int step = 10;
                if (!horizontal)
                {
                    Rectangle target = new Rectangle(this.cy.Left, bottom, this.cy.Width, this.cy.Height);
                    // With bottom 400 and scrollArea.Top 100, frames are drawn at Y 400, 390, 370, 340,
                    // 300, 250, 190 and 120. Y then drops to 40, which is above scrollArea.Top, so it is
                    // clamped to 100 and a ninth frame draws the content in its final position.
                    while (animating)
                    {
                        if (this.IsFrameDue(ticks))
                        {
                            ticks = DateTime.Now.Ticks;
                            if (target.Y < this.scrollArea.Top)
                            {
                                animating = false;
                                target.Y = this.scrollArea.Top;
                            }
                            graphics.DrawImage(this.currentLayoutBitmap, this.cy);
                            graphics.DrawImage(this.newLayoutBitmap, target, target.Left, sourceBottom, target.Width, target.Height, GraphicsUnit.Pixel);
                            this.cy.Y -= step;
                            target.Y -= step;
                            step += 10;
                        }
                    }
                }
                else
                {
                    Rectangle target = new Rectangle(right, this.cy.Top, this.cy.Width, this.cy.Height);
                    while (animating)
                    {
                        if (this.IsFrameDue(ticks))
                        {
                            ticks = DateTime.Now.Ticks;
                            if (target.X < this.scrollArea.Left)
                            {
                                animating = false;
                                target.X = this.scrollArea.Left;
                            }
                            graphics.DrawImage(this.currentLayoutBitmap, this.cy);
                            graphics.DrawImage(this.newLayoutBitmap, target, sourceRight, target.Top, target.Width, target.Height, GraphicsUnit.Pixel);
                            this.cy.X -= step;
                            target.X -= step;
                            step += 10;
                        }
                    }
                }
            }
            // Cleanup runs only after a completed animation. The scroll buttons come back and the
            // bitmaps, screen Graphics and buffer are released. Invalidate plus Update then
            // repaints synchronously from the real layout, replacing the last blended frame.
            this.scrollDownPane.Visible = true;
            this.scrollUpPane.Visible = true;
            this.ResetScrollAnchor();
            this.currentLayoutBitmap.Dispose();
            this.newLayoutBitmap.Dispose();
            graphics.Dispose();
            bufferedGraphics.Dispose();
            this.cz = false;
            base.Invalidate();
            base.Update();
        }

        /// <summary>
        /// Returns the live collection in groups, not a copy, so callers that change it change the
        /// control's groups.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ButtonBarGroupCollection Groups
        {
            get
            {
                return this.groups;
            }
        }

        /// <summary>
        /// Replaces the group collection and requests a full reset and repaint, including the
        /// cached anchorItem.
        /// </summary>
        internal void SetGroups(ButtonBarGroupCollection groups)
        {
            this.groups = groups;
            this.ResetLayout(true);
        }

        /// <summary>
        /// Clears itemsMeasured and invalidates the control, leaving groupsMeasured untouched, unlike ResetLayout(bool), which
        /// clears both.
        /// </summary>
        internal void RelayoutItems()
        {
            this.itemsMeasured = false;
            base.Invalidate();
        }

        /// <summary>
        /// Brings a group's container control in line with its Container flag. If the flag is off,
        /// any existing container is disposed. If it is on and a container exists without an owner
        /// group (buttonBarGroup), the container is linked to this group and bar. If it is on and none exists,
        /// a container is created with empty bounds, added to the site's Container when there is
        /// one, and added as a child. Every path ends with a full reset.
        /// </summary>
        internal void UpdateGroupContainer(ButtonBarGroup group)
        {
            if (!group.Container)
            {
                if (group.ContainerControl != null)
                {
                    group.ContainerControl.Dispose();
                    group.ContainerControl = null;
                }
            }
            else if (group.ContainerControl != null)
            {
                if (group.ContainerControl.buttonBarGroup == null)
                {
                    group.ContainerControl.buttonBarGroup = group;
                    group.ContainerControl.buttonBar = this;
                }
            }
            else
            {
                ButtonBarContainerControl buttonBarContainerControl = new ButtonBarContainerControl(this, group);
                group.ContainerControl = buttonBarContainerControl;
                buttonBarContainerControl.Bounds = Rectangle.Empty;
                if (base.Container != null)
                {
                    base.Container.Add(buttonBarContainerControl);
                }
                base.Controls.Add(buttonBarContainerControl);
            }
            this.ResetLayout(true);
        }

        /// <summary>
        /// Full visual reset. It clears the hovered item, clears anchorItem only when resetItem is true,
        /// resets the groupsMeasured and itemsMeasured flags, and invalidates this control together with its child
        /// controls.
        /// </summary>
        internal void ResetLayout(bool resetItem)
        {
            this.SetHotItem(null);
            if (resetItem)
            {
                this.anchorItem = null;
            }
            this.groupsMeasured = false;
            this.itemsMeasured = false;
            this.Invalidate(true);
        }

        [Category("Appearance")]
        [Description("The color of the border of the control and headers when its border style is flat.")]
        public Color FlatBorderColor
        {
            // An empty stored color means unset. It resolves to the style manager's
            // ControlDarkColor when janusColorScheme is attached, and to SystemColors.ControlDark otherwise.
            get
            {
                if (this.flatBorderColor.IsEmpty)
                {
                    if (this.janusColorScheme != null)
                    {
                        return this.janusColorScheme.ControlDarkColor;
                    }
                    return SystemColors.ControlDark;
                }
                else
                {
                    return this.flatBorderColor;
                }
            }
            set
            {
                if (this.flatBorderColor != value)
                {
                    this.flatBorderColor = value;
                    // skinShadows receives the raw value, which may be Empty, while the scroll buttons
                    // receive the resolved FlatBorderColor, so resetting to Empty still gives them
                    // a real color.
                    this.skinShadows.SetForeColor(value);
                    if (this.scrollDownPane != null)
                    {
                        this.scrollDownPane.tp.SetForeColor(this.FlatBorderColor);
                        this.scrollDownPane.Invalidate();
                    }
                    if (this.scrollUpPane != null)
                    {
                        this.scrollUpPane.tp.SetForeColor(this.FlatBorderColor);
                        this.scrollUpPane.Invalidate();
                    }
                    base.Invalidate(base.ClientRectangle);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !this.flatBorderColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            // Assigning Color.Empty puts the property back on the fallback chain, which is also
            // why ShouldSerializeFlatBorderColor tests IsEmpty.
            this.FlatBorderColor = Color.Empty;
        }

        [SpecialName]
        private ButtonBarGroup GetHotGroup()
        {
            return this.hotGroup;
        }

        [SpecialName]
        private void SetHotGroup(ButtonBarGroup value)
        {
            if (this.hotGroup != value)
            {
                if (this.hotGroup != null)
                {
                    this.hotGroup.state = ItemState.Normal;
                    base.Invalidate(this.hotGroup.Bounds);
                }
                this.hotGroup = value;
                if (this.hotGroup != null)
                {
                    if (this.hotGroup.state != ItemState.Selected)
                    {
                        this.hotGroup.state = ItemState.Focus;
                    }
                    base.Invalidate(this.hotGroup.Bounds);
                }
            }
        }

        [SpecialName]
        private ButtonBarItem GetFocusedItem()
        {
            return this.focusedItem;
        }
    }
}
