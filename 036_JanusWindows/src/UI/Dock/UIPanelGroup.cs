/*
 * Lays out the child panels of a UIPanelGroup. PanelGroupLayout keeps three things: the list of
 * visible children, the selected panel, and Resize/Move subscriptions on those children. Its
 * subclasses supply the arrangement and the size limits. The drop-down variant stacks every
 * visible panel in one rectangle and switches between them from a caption-button menu. Showing,
 * hiding, resizing or moving a child rebuilds the visible list or calls RefreshGroupLayout.
 * Selection changes pass through CanSelectedPanelChange and end in OnSelectedPanelChanged, which
 * subclasses extend before calling the base.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;
using System.Drawing.Drawing2D;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
    #region Styles

    #region PanelGroupLayout
    /// <summary>
    /// Base for group layouts. Subclasses supply RefreshGroupLayout and the size limits and
    /// override the virtual hooks. The hook defaults do nothing or return false, null or Empty; the
    /// mouse and double-click hooks return true.
    /// </summary>
    internal abstract class PanelGroupLayout
    {
        protected UIPanelGroup panelGroup;
        private UIPanelBase selectedPanel;
        /// <summary>
        /// Children that are neither Closed nor AutoHide, in Panels order. RefreshVisiblePanels
        /// replaces this list rather than editing it, and it is also the set of panels whose Resize
        /// and Move events this layout handles.
        /// </summary>
        private ArrayList visiblePanels;

        internal PanelGroupLayout(UIPanelGroup panelGroup)
        {
            this.panelGroup = panelGroup;
            visiblePanels = new ArrayList();
        }
        internal abstract void RefreshGroupLayout();
        internal virtual Rectangle GetNewTabBounds() { return Rectangle.Empty; }
        internal abstract Size MinimumSize { get; }
        internal abstract Size MaximumSize { get; }
        internal virtual bool IsTab { get { return true; } }

        /// <summary>
        /// Taken from the group's ai(). It is Empty once Dispose has cleared panelGroup.
        /// </summary>
        internal virtual Rectangle DisplayRectangle
        {
            get
            {
                if (panelGroup != null)
                {
                    Rectangle contentRect = panelGroup.ai();
                    return contentRect;
                }
                return Rectangle.Empty;
            }
        }
        internal ArrayList VisiblePanels { get { return visiblePanels; } }
        // The names OutlookNavigatorGroupLayout (the Outlook navigator layout) reads the group, its panels and its selection by.
        internal UIPanelGroup SupergroupOwner { get { return panelGroup; } }
        internal UIPanelCollection Panels { get { return panelGroup.Panels; } }
        internal UIPanelBase FirstNonEmptyPanel { get { return selectedPanel; } }
        internal void SelectPanel(UIPanelBase panel) { SelectedPanel = panel; }
        /// <summary>
        /// Handlers come off the old list before it is replaced and go onto the new one afterwards.
        /// A panel that drops out stops triggering layout, and a panel that stays is never
        /// subscribed twice.
        /// </summary>
        internal void RefreshVisiblePanels()
        {
            DetachPanelEvents();
            visiblePanels = new ArrayList();
            foreach (UIPanelBase panel in panelGroup.Panels)
            {
                if (!panel.Closed && !panel.AutoHide)
                    visiblePanels.Add(panel);
            }
            AttachPanelEvents();
        }
        /// <summary>
        /// A child hosted in an auto-hide form always gets all borders. Every other child gets all
        /// borders unless the group sets NoChildBorders, in which case it gets none.
        /// </summary>
        internal virtual BorderEdges GetChildPanelEdges(UIPanelBase childPanel) { if ((childPanel != null && childPanel.AutoHidePanelForm != null) || (panelGroup != null && !panelGroup.NoChildBorders)) return BorderEdges.All; return BorderEdges.None; }
        internal virtual bool AcceptsGroups { get { return false; } }
        internal virtual bool HasBorderPanel { get { return false; } }

        /// <summary>
        /// The group reference is cleared first, so DisplayRectangle returns Empty from then on.
        /// Handler removal still works because it only walks the visible list.
        /// </summary>
        internal virtual void Dispose()
        {
            panelGroup = null;
            DetachPanelEvents();
        }

        internal virtual bool ProcessDoubleClick() { return true; }

        internal virtual bool ProcessMouseDown(MouseEventArgs e) { return true; }

        internal virtual bool ProcessMouseMove(MouseEventArgs e) { return true; }

        internal virtual bool ProcessMouseUp(MouseEventArgs e) { return true; }

        internal virtual Cursor GetCursor(Point pt) { return null; }

        internal virtual void ProcessPaint(PaintEventArgs e) { }

        /// <summary>
        /// Setting an equal value does nothing. A refusal from CanSelectedPanelChange holds only
        /// while the current selection is still a visible panel; with no selection, or a closed or
        /// auto-hidden one, the change goes ahead. For UIPanel selections in tab layouts, the old
        /// panel's InnerContainer gets a(false) before the switch and the new one gets a(true)
        /// after it.
        /// </summary>
        internal UIPanelBase SelectedPanel
        {
            get { return selectedPanel; }
            set
            {
                if (selectedPanel != value)
                {
                    if (!CanSelectedPanelChange(value, true))
                    {
                        if (selectedPanel != null && visiblePanels.Contains(selectedPanel))
                            return;
                    }
                    if (selectedPanel is UIPanel && IsTab)
                        ((UIPanel)selectedPanel).InnerContainer.a(false);
                    selectedPanel = value;
                    if (selectedPanel is UIPanel && IsTab)
                        ((UIPanel)selectedPanel).InnerContainer.a(true);

                    OnSelectedPanelChanged(true);
                }
            }
        }

        /// <summary>
        /// Follows the same refusal rule as the SelectedPanel setter. It has no equality check and
        /// makes no InnerContainer calls, and the caller decides whether OnSelectedPanelChanged
        /// activates the panel.
        /// </summary>
        internal void SetSelectedPanel(UIPanelBase panel, bool activate)
        {
            if (!CanSelectedPanelChange(panel, activate))
            {
                if (selectedPanel != null && visiblePanels.Contains(selectedPanel))
                    return;
            }

            selectedPanel = panel;
            OnSelectedPanelChanged(activate);
        }

        internal virtual bool CanSelectedPanelChange(UIPanelBase panel, bool giveFocus) { return panelGroup.a(panel, giveFocus); }

        internal virtual bool ProcessCloseButtonClick(UIPanelBase panel) { return false; }

        internal virtual bool
            ProcessCaptionButtonDown(UIPanelBase panel, Rectangle buttonBounds) { return false; }

        internal virtual bool ProcessAutoHideButtonClick(UIPanelBase panel) { return false; }

        /// <summary>
        /// Docks or undocks the whole group depending on J(), and reports the double click as
        /// handled.
        /// </summary>
        internal virtual bool ProcessCaptionDoubleClick(UIPanelBase panel)
        {
            if (panelGroup.J())
                panelGroup.DockPanel();
            else
                panelGroup.UndockPanel();
            return true;
        }

        /// <summary>
        /// Activates the new panel only when asked to and when focus is not already inside it, then
        /// calls the group's m().
        /// </summary>
        internal virtual void OnSelectedPanelChanged(bool activate)
        {
            if (selectedPanel != null && !selectedPanel.ContainsFocus && activate)
            {
                selectedPanel.Activate();
            }
            panelGroup.m();
        }

        internal virtual bool ShouldDragGroup() { return false; }

        internal virtual PanelDropInfo GetDropInfo(UIPanelBase panel, Point screenPoint) { return null; }

        internal virtual void SetPanelBounds(UIPanelBase panel, int index, Rectangle screenRectangle) { }

        /// <summary>
        /// Show and hide both rebuild the visible list from scratch and lay out again, since either
        /// can change which children count.
        /// </summary>
        internal virtual void ChildPanelShow(UIPanelBase panel)
        {
            RefreshVisiblePanels();
            RefreshGroupLayout();
        }

        internal virtual void ChildPanelHide(UIPanelBase panel)
        {
            RefreshVisiblePanels();
            RefreshGroupLayout();
        }

        internal virtual void ProcessChildDropInfo(PanelDropInfo dropInfo) { }

        internal virtual bool HasCaption { get { return false; } }

        internal virtual bool TreatChildPanelTextAsButton() { return false; }

        internal virtual bool PaintChildCaptionBar(Graphics g, PanelCaption captionBar) { return false; }

        internal void AttachPanelEvents()
        {
            if (visiblePanels != null)
            {
                foreach (UIPanelBase panel in visiblePanels)
                {
                    panel.Resize += Panel_Resize;
                    panel.Move += Panel_Move;
                }
            }
        }

        internal void DetachPanelEvents()
        {
            if (visiblePanels != null)
            {
                foreach (UIPanelBase panel in visiblePanels)
                {
                    panel.Resize -= Panel_Resize;
                    panel.Move -= Panel_Move;
                }
            }
        }

        /// <summary>
        /// Only a child still in the visible list and not hosted in an auto-hide form triggers
        /// layout.
        /// </summary>
        private void Panel_Resize(object sender, EventArgs e)
        {
            if (visiblePanels.Contains(sender) && ((UIPanelBase)sender).AutoHidePanelForm == null)
                OnPanelResize((UIPanelBase)sender);
        }

        private void Panel_Move(object sender, EventArgs e)
        {
            if (visiblePanels.Contains(sender) && ((UIPanelBase)sender).AutoHidePanelForm == null)
                RefreshGroupLayout();
        }

        internal virtual void OnPanelResize(UIPanelBase panel)
        {
            RefreshGroupLayout();
        }

        // The accessible children a layout draws itself (tabs, buttons); a layout without any has none.
        internal virtual int GetAccessibleChildCount() { return 0; }

        internal virtual AccessibleObject GetAccessibleChild(int index) { return null; }
    };
    #endregion
    #region DropDownPanelGroupLayout
    /// <summary>
    /// Stacks all visible panels in one rectangle with the selected one on top. The others are
    /// reached through the menu behind the child caption button, and closing any child closes the
    /// whole group.
    /// </summary>
    internal class DropDownPanelGroupLayout : PanelGroupLayout
    {
        internal DropDownPanelGroupLayout(UIPanelGroup panelGroup)
            : base(panelGroup)
        {
        }
        /// <summary>
        /// True only while ShowPanelMenu runs, so that PaintChildCaptionBar draws the caption
        /// button pressed.
        /// </summary>
        private bool captionButtonPressed;
        /// <summary>
        /// Falls back to the first visible panel when nothing is selected or the selection was
        /// closed. With no visible panels and no selection it returns before setting any bounds.
        /// Every visible panel gets the same DisplayRectangle, and bringing the selection to the
        /// front is what makes it the one seen.
        /// </summary>
        internal override void RefreshGroupLayout()
        {
            if (VisiblePanels.Count > 0)
            {
                if (SelectedPanel == null || SelectedPanel.Closed)
                    SelectedPanel = (UIPanelBase)VisiblePanels[0];
            }

            if (SelectedPanel != null)
                SelectedPanel.BringToFront();
            else
                return;

            Rectangle panelRect = DisplayRectangle;
            foreach (UIPanelBase panel in VisiblePanels)
                panel.Bounds = panelRect;
        }

        internal override Size MinimumSize
        {
            get
            {
                // Largest minimum among the visible panels in each direction; for example, widths
                // 120 and 80 give 120. With no visible panels the result is (-1, -1).
                int minWidth = -1;
                int minHeight = -1;
                foreach (UIPanelBase panel in VisiblePanels)
                {
                    Size panelSize = panel.GetMinimumSize();
                    if (minHeight < panelSize.Height)
                        minHeight = panelSize.Height;
                    if (minWidth < panelSize.Width)
                        minWidth = panelSize.Width;
                }
                return new Size(minWidth, minHeight);
            }
        }

        internal override Size MaximumSize
        {
            get
            {
                // Smallest maximum in each direction, where 0 means nothing taken yet: heights 300
                // then 200 give 200. A panel reporting 0 is replaced by the next panel's value,
                // and no visible panels yield (0, 0).
                int maxWidth = 0;
                int maxHeight = 0;
                foreach (UIPanelBase panel in VisiblePanels)
                {
                    Size panelSize = panel.GetMaximumSize();
                    if (maxHeight > panelSize.Height || maxHeight == 0)
                        maxHeight = panelSize.Height;
                    if (maxWidth > panelSize.Width || maxWidth == 0)
                        maxWidth = panelSize.Width;
                }
                return new Size(maxWidth, maxHeight);
            }
        }

        /// <summary>
        /// Releases mouse capture on the new selection and raises it above its siblings before the
        /// group repaints and the base activates it.
        /// </summary>
        internal override void OnSelectedPanelChanged(bool activate)
        {
            if (SelectedPanel != null)
            {
                SelectedPanel.Capture = false;
                SelectedPanel.BringToFront();
            }
            panelGroup.Invalidate();
            base.OnSelectedPanelChanged(activate);
        }

        internal override bool ShouldDragGroup() { return true; }

        /// <summary>
        /// Any child's close button closes the group, since the children share one place.
        /// </summary>
        internal override bool ProcessCloseButtonClick(UIPanelBase panel)
        {
            panelGroup.Closed = true;
            return true;
        }

        /// <summary>
        /// Each Invalidate is followed by Update so the caption bar repaints at once. It first
        /// repaints in the pressed state, then in the normal state after ShowPanelMenu returns.
        /// </summary>
        internal override bool ProcessCaptionButtonDown(UIPanelBase panel, Rectangle buttonBounds)
        {
            captionButtonPressed = true;
            panel.Invalidate();
            panel.Update();
            ShowPanelMenu(buttonBounds);
            captionButtonPressed = false;
            panel.Invalidate();
            panel.Update();
            return true;
        }

        /// <summary>
        /// Only drops that would create a new group are adjusted. VerticalTiles keeps the new group
        /// as tall as this display area, and Tab takes the target group's width. Any other
        /// orientation becomes an append to this group: the index equals the visible count, so the
        /// panel lands after the last one. Its drop rectangle is a zero-height line just under the
        /// target group's caption bar. In every case the target becomes this group, after its width
        /// and caption height were read.
        /// </summary>
        internal override void ProcessChildDropInfo(PanelDropInfo dropInfo)
        {
            if (dropInfo.CreateNewGroup)
            {
                if (dropInfo.Orientation == PanelGroupStyle.VerticalTiles)
                {
                    dropInfo.TargetBounds.Height = DisplayRectangle.Height;
                }
                else if (dropInfo.Orientation == PanelGroupStyle.Tab)
                {
                    dropInfo.TargetBounds.Width = dropInfo.TargetGroup.Bounds.Width;
                }

                if (dropInfo.Orientation != PanelGroupStyle.Tab && dropInfo.Orientation != PanelGroupStyle.VerticalTiles)
                {
                    dropInfo.CreateNewGroup = false;
                    dropInfo.TargetIndex = VisiblePanels.Count;
                    dropInfo.TargetBounds.Height = panelGroup.DisplayRectangle.Height;
                    dropInfo.DropRectangle = new Rectangle(dropInfo.TargetBounds.X, dropInfo.TargetBounds.Top + dropInfo.TargetGroup.GetCaptionBarHeight(), dropInfo.TargetBounds.Width,
                                     0);
                }
                dropInfo.TargetGroup = panelGroup;
            }
        }

        internal override bool ProcessCaptionDoubleClick(UIPanelBase panel)
        {
            if (panelGroup.J())
                panelGroup.DockPanel();
            else
                panelGroup.UndockPanel();
            return true;
        }
        /// <summary>
        /// Builds a new command manager and context menu on each call, with one command per visible
        /// panel in visible order.
        /// </summary>
        private void ShowPanelMenu(Rectangle buttonBounds)
        {
            UICommandManager commandManager = new UICommandManager();
            UIContextMenu contextMenu = new UIContextMenu();
            commandManager.ContextMenus.Add(contextMenu);
            commandManager.SmallImageSize = panelGroup.PanelManager.ImageTotalSize;
            contextMenu.a(((UIPanelBase)panelGroup).c());
            if (panelGroup.PanelManager.UseThemes)
                contextMenu.UseThemes = InheritableBoolean.True;
            else
                contextMenu.UseThemes = InheritableBoolean.False;
            // Standard maps to OfficeXP and VS2005 to VS2005; every other style gets Office2003.
            if (panelGroup.PanelManager.VisualStyle == PanelVisualStyle.Standard)
                contextMenu.VisualStyle = VisualStyle.OfficeXP;
            else if (panelGroup.PanelManager.VisualStyle == PanelVisualStyle.VS2005)
                contextMenu.VisualStyle = VisualStyle.VS2005;
            else
                contextMenu.VisualStyle = VisualStyle.Office2003;

            contextMenu.CommandClick += PanelMenu_CommandClick;
            int count = 0;
            foreach (UIPanelBase panel in VisiblePanels)
            {
                // Command keys run cmd0, cmd1 and so on. The Tag carries the panel so
                // PanelMenu_CommandClick can select it.
                UICommand command = new UICommand("cmd" + count);
                count++;
                command.Text = panel.Text;
                command.Tag = panel;
                // Icon wins over Image. With neither, the panel's image list, index and key are
                // used through the command manager.
                PanelIcon style = panel.GetSmallIcon();
                if (style.Icon != null)
                    command.Icon = panel.Icon;
                else if (style.Image != null)
                    command.Image = panel.Image;
                else
                {
                    commandManager.ImageList = style.ImageList;
                    command.ImageIndex = style.ImageIndex;
                    command.ImageKey = style.ImageKey;
                }
                // The current selection shows checked, and a disabled panel gives a disabled
                // command.
                if (panel == SelectedPanel)
                    command.Checked = InheritableBoolean.True;
                command.IsEnabled = panel.Enabled;
                contextMenu.Commands.Add(command);
            }
            contextMenu.cub = true;
            // Opens at the button's bottom-right corner, one pixel below it, shown against the
            // selected panel.
            contextMenu.Show(SelectedPanel, new Point(buttonBounds.Right, buttonBounds.Bottom + 1));
        }

        internal override bool PaintChildCaptionBar(Graphics g, PanelCaption captionBar)
        {
            if (captionButtonPressed)
            {
                captionBar.Paint(g, captionButtonPressed, 0, 0);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Selecting through the setter applies CanSelectedPanelChange and activates the panel. The
        /// menu is disposed once a choice is made.
        /// </summary>
        private void PanelMenu_CommandClick(object sender, CommandEventArgs e)
        {
            UIPanelBase panel = ((UIPanelBase)e.Command.Tag);
            SelectedPanel = panel;
            ((UIContextMenu)sender).Dispose();
        }

        /// <summary>
        /// When the child and the group share the same AutoHide state, the whole group toggles.
        /// Otherwise only the child toggles, which brings it back in line with the group. The
        /// clicked panel then becomes the selection and is activated only if it is not auto-hidden.
        /// </summary>
        internal override bool ProcessAutoHideButtonClick(UIPanelBase panel)
        {
            if (panelGroup.AutoHide == panel.AutoHide)
                panelGroup.AutoHide = !panelGroup.AutoHide;
            else
                panel.AutoHide = !panel.AutoHide;

            if (panelGroup.PanelManager != null)
                panelGroup.PanelManager.V();

            panelGroup.SelectedPanel = panel;
            panelGroup.Y();
            if (!panel.AutoHide)
                panel.Activate();

            return true;
        }
        internal override bool TreatChildPanelTextAsButton() { return true; }
    }

    #endregion
    #endregion
}
