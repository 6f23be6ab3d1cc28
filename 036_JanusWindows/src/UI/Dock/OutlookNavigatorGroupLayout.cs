/*
 * Lays out a group of dock panels in the Outlook navigator style. The content of
 * FirstNonEmptyPanel fills the top of the group, and large buttons are stacked below it, one per
 * panel. The stack can also hold a drag resizer, a bar of small icon buttons for panels that do
 * not fit, and a settings button. RefreshGroupLayout settles which panel is shown and then calls
 * RefreshButtons, which rebuilds the items list and computes panelBounds. ProcessPaint draws that
 * list in order, and the mouse handlers hit-test it in reverse order. Dragging the resizer changes
 * the group's VisibleOutlookButtons, and the settings button opens a context menu whose commands
 * change the button count, select hidden panels or toggle panels closed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
	/// <exclude/>
	internal class OutlookNavigatorGroupLayout : PanelGroupLayout, IPanelButtonOwner
    {
        /// <summary>
        /// Height of the resizer strip: 6 pixels, or 8 under the Office2007 visual style. It is set
        /// in RefreshButtons and also used by MinimumSize.
        /// </summary>
        private int resizerHeight;
        /// <summary>
        /// True while RefreshButtons builds new items, so that property changes on those items do
        /// not each invalidate the control through IPanelButtonOwner.Invalidate.
        /// </summary>
        private bool suspendInvalidate;
        /// <summary>
        /// The item pressed by the left mouse button. It stays set until mouse up and drives the
        /// resizer drag, the grab-handle drag and the pushed look.
        /// </summary>
        private NavigatorItem selectedItem;
        /// <summary>
        /// The enabled item under the mouse when no button is held. It sets the hot look and the
        /// tooltip.
        /// </summary>
        private NavigatorItem hoverItem;
        private NavigatorItem grabItem;
        /// <summary>
        /// Every item to paint and hit-test, in this order: resizer, large buttons, navigation bar,
        /// settings button, small buttons, then grab handles. Later entries paint over and win hit
        /// tests against earlier ones.
        /// </summary>
        private System.Collections.ArrayList items;
        /// <summary>
        /// Kept across refreshes and matched by reference in the mouse handlers and GetCursor. It
        /// is null when the group does not allow resizing the buttons.
        /// </summary>
        private NavigatorItem resizerItem;
        /// <summary>
        /// The content area left above the buttons, computed by RefreshButtons and given to every
        /// panel as its bounds.
        /// </summary>
        private Rectangle panelBounds;
        private int buttonHeight;
        /// <summary>
        /// Index in Panels of the last panel that has a large or small button. Panels after it are
        /// offered in the context menu instead.
        /// </summary>
        private int lastSmallButtonIndex = 0;

        internal OutlookNavigatorGroupLayout(UIPanelGroup panelGroup) : base(panelGroup)
        {
            items = new System.Collections.ArrayList();
        }

        internal override void RefreshGroupLayout()
        {
            // this.Panels is the list that buttons are built from. SupergroupOwner.Panels can also
            // hold closed panels, as the Closed check below shows.
            if (this.Panels.Count > 0)
            {
                // Reselect the first panel when the shown panel is missing, closed or has moved to
                // another group.
                if (this.FirstNonEmptyPanel == null || this.FirstNonEmptyPanel.Closed || this.FirstNonEmptyPanel.ParentGroup != this.SupergroupOwner)
                {
                    this.SelectPanel((UIPanelBase)this.Panels[0]);
                }
            }
            else
            {
                // With an empty list, a shown panel that still belongs to the group is kept
                // visible. If no panel is shown, the group's own first panel is selected instead.
                if (this.FirstNonEmptyPanel != null && this.SupergroupOwner.ContainsPanel(this.FirstNonEmptyPanel))
                {
                    this.FirstNonEmptyPanel.Visible = true;
                }
                else if (this.FirstNonEmptyPanel == null && this.SupergroupOwner.Panels.Count > 0)
                {
                    this.SelectPanel((UIPanelBase)this.SupergroupOwner.Panels[0]);
                }
            }
            if (this.FirstNonEmptyPanel != null)
            {
                this.FirstNonEmptyPanel.BringToFront();
            }
            else
            {
                // With no panel to show, the item list is emptied, so nothing is painted or hit.
                if (this.items != null)
                {
                    this.items = new System.Collections.ArrayList();
                }
                return;
            }

            // Docked case. RefreshButtons must run first because it computes panelBounds, which
            // every panel then takes. Closed panels other than the shown one are hidden.
            if (this.SupergroupOwner.AutoHidePanelForm == null)
            {
                this.RefreshButtons();
                foreach (UIPanelBase panel in this.SupergroupOwner.Panels)
                {
                    panel.Bounds = this.panelBounds;
                    if (panel.Closed && panel != this.FirstNonEmptyPanel)
                    {
                        panel.Visible = false;
                    }
                }
            }
            else
            {
                // In an auto-hide form, no buttons are rebuilt and every panel fills the whole
                // display rectangle.
                foreach (UIPanelBase panel in this.SupergroupOwner.Panels)
                {
                    panel.Bounds = this.DisplayRectangle;
                }
            }
        }

        /// <summary>
        /// Repaints only the rectangle of the given item on the group control. Calls during
        /// RefreshButtons, or with objects that are not NavigatorItem, are ignored.
        /// </summary>
        void IPanelButtonOwner.Invalidate(object panelButton)
        {
            NavigatorItem pnlButton = panelButton as NavigatorItem;
            if (pnlButton == null)
            {
                return;
            }
            if (!this.suspendInvalidate && this.SupergroupOwner != null)
            {
                this.SupergroupOwner.Invalidate(pnlButton.Rectangle);
            }
        }

        /// <summary>
        /// Moves the pushed look from the previously pressed item to the new one. Setting the same
        /// item again does nothing.
        /// </summary>
        private NavigatorItem SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (this.selectedItem != value)
                {
                    if (this.selectedItem != null)
                    {
                        this.selectedItem.SetPushed(false);
                    }
                    this.selectedItem = value;
                    if (this.selectedItem != null)
                    {
                        this.selectedItem.SetPushed(true);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the hot look to the new item and updates the group tooltip. Only small buttons get
        /// a tooltip, the panel text, because they show no text. Every other case, including null,
        /// sets an empty string.
        /// </summary>
        private NavigatorItem HoverItem
        {
            get { return this.hoverItem; }
            set
            {
                if (this.hoverItem != value)
                {
                    if (this.hoverItem != null)
                    {
                        this.hoverItem.SetHot(false);
                    }
                    this.hoverItem = value;
                    string text = "";
                    if (this.hoverItem != null)
                    {
                        this.hoverItem.SetHot(true);
                        if (this.hoverItem.ItemType == NavigatorItemType.SmallButton)
                        {
                            text = this.hoverItem.Panel.Text;
                        }
                    }
                    this.SupergroupOwner.SetToolTipString(text);
                }
            }
        }

        private NavigatorItem GrabItem
        {
            get { return this.grabItem; }
            set
            {
                if (this.grabItem != value)
                {
                    if (this.grabItem != null)
                    {
                        this.grabItem.Selected = false;
                    }
                    this.grabItem = value;
                    if (this.grabItem != null)
                    {
                        this.grabItem.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the large button for a panel. Small buttons and grab handles for the same panel
        /// are skipped, so null is returned for a panel whose button did not fit.
        /// </summary>
        private NavigatorItem GetButton(UIPanelBase panel)
        {
            foreach (NavigatorItem item in this.items)
            {
                if (item.Panel == panel && item.ItemType == NavigatorItemType.Button)
                {
                    return item;
                }
            }
            return null;
        }

        internal override bool HasBorderPanel
        {
            get { return true; }
        }

        /// <summary>
        /// Number of panels to give large buttons. -1, or any stored value above the panel count,
        /// reads back as Panels.Count.
        /// </summary>
        private int MaxVisibleItems
        {
            get
            {
                if (this.SupergroupOwner.VisibleOutlookButtons == -1 || this.SupergroupOwner.VisibleOutlookButtons > this.Panels.Count)
                {
                    return this.Panels.Count;
                }
                return this.SupergroupOwner.VisibleOutlookButtons;
            }
            set
            {
                // Values at or above the panel count are stored as -1. For example, with 5 panels,
                // setting 5 or 7 stores -1, and setting 3 stores 3.
                if (value >= this.Panels.Count)
                {
                    value = -1;
                }
                if (this.SupergroupOwner.VisibleOutlookButtons != value)
                {
                    this.SupergroupOwner.VisibleOutlookButtons = value;
                }
            }
        }

        private void RefreshButtons()
        {
            // Rebuilds the whole items list from scratch on every refresh. Only resizerItem is
            // reused.
            items.Clear();
            Rectangle dispRect = this.DisplayRectangle;
            if (this.SupergroupOwner.StaticGroup)
            {
                // A static group grows its area by one pixel on each side.
                dispRect.Inflate(1, 1);
            }

            suspendInvalidate = true;
            int contentHeight = 0;
            contentHeight = this.FirstNonEmptyPanel.GetMinimumSize().Height;
            int dispHeight = dispRect.Height;
            // curBottom is the lowest point the stacked items may reach while still leaving the
            // shown panel its minimum height. For example, a height of 400 with a minimum of 100
            // gives 300.
            int curBottom = dispHeight - contentHeight;
            int curTop = 0;
            NavigatorItem outlookNavBar = null;

            buttonHeight = this.GetButtonHeight();
            resizerHeight = 6;
            if (this.SupergroupOwner != null && this.SupergroupOwner.PanelManager != null && this.SupergroupOwner.PanelManager.VisualStyle == PanelVisualStyle.Office2007)
                resizerHeight = 8;

            // The resizer and navigation bar exist only when resizing is allowed. Both are counted
            // into curTop before any large button, so they always get room.
            if (this.SupergroupOwner.AllowOutlookButtonsResize)
            {
                if (this.resizerItem == null)
                {
                    this.resizerItem = new NavigatorItem(this, null);
                }
                this.resizerItem.ItemType = NavigatorItemType.GrabResizer;
                this.resizerItem.Rectangle = new Rectangle(dispRect.X, 0, dispRect.Width, this.resizerHeight);
                this.items.Add(this.resizerItem);
                curTop += this.resizerHeight;

                outlookNavBar = new NavigatorItem(this, null);
                // The bar is one pixel shorter than a button and disabled, so it is never hovered.
                // GetItemState exempts it from the disabled look.
                outlookNavBar.Rectangle = new Rectangle(dispRect.X, 0, dispRect.Width, buttonHeight - 1);
                outlookNavBar.ItemType = NavigatorItemType.OutlookBar;
                outlookNavBar.Enabled = false;
                curTop += buttonHeight;
            }
            else
            {
                this.resizerItem = null;
            }


            int visButtons = this.MaxVisibleItems;
            // Adds large buttons until the count is reached or the next one would pass curBottom.
            // For example, with curBottom 300, a resizer of 6, buttonHeight 32 and the bar counted
            // (38), the buttons reach 70, 102, 134, 166, 198, 230, 262, 294. So up to 8 fit, and
            // the 9th would reach 326 and stop the loop.
            for (int i = 0; i < visButtons; i++)
            {
                curTop += buttonHeight;
                if (curTop > curBottom)
                {
                    curTop -= buttonHeight;
                    visButtons = i;
                    break;
                }
                UIPanelBase panel = (UIPanelBase)this.Panels[i];
                NavigatorItem button = new NavigatorItem(this, panel);
                button.Rectangle = new Rectangle(dispRect.X, 0, dispRect.Width, buttonHeight);
                button.Enabled = true;
                button.PictureIndex = panel.ImageIndex;
                button.Text = panel.Text;
                button.Selected = (this.FirstNonEmptyPanel == panel);
                this.items.Add(button);
            }
            // This holds when there is no navigation bar. Otherwise it is recomputed below from
            // the small-button count.
            this.lastSmallButtonIndex = visButtons - 1;

            if (outlookNavBar != null)
            {
                this.items.Add(outlookNavBar);
            }

            // Whatever height the buttons do not use goes to the content, but never less than the
            // panel's minimum. If the minimum wins, the items run past the bottom of the area.
            contentHeight = dispRect.Height - curTop;
            if (contentHeight < this.FirstNonEmptyPanel.GetMinimumSize().Height)
            {
                contentHeight = this.FirstNonEmptyPanel.GetMinimumSize().Height;
            }

            int contentTop = dispRect.Y + contentHeight;

            // Stacks the items top to bottom, starting right under the content. Each rectangle
            // grows by one pixel after its position is taken, so neighbours overlap on a shared
            // border line.
            foreach (NavigatorItem item in this.items)
            {
                Rectangle r = item.Rectangle;
                r.Y = contentTop;
                contentTop += r.Height;
                r.Height += 1;
                item.Rectangle = r;
            }

            int curRight = dispRect.Right - 1;

            // Add the settings button.
            if (this.SupergroupOwner.ShowOutlookNavigatorConfigureMenu && this.items.Count > 0)
            {
                // The settings button sits inside the right end of the last stacked item: 18
                // pixels wide and inset one pixel at top and bottom. Small buttons must then end
                // left of it.
                NavigatorItem item = (NavigatorItem)this.items[this.items.Count - 1];
                NavigatorItem pnlConfigureButton = new NavigatorItem(this, null);
                pnlConfigureButton.Rectangle = new Rectangle(item.Rectangle.Right - 19, item.Rectangle.Top + 1, 18, item.Rectangle.Height - 2);
                pnlConfigureButton.ItemType = NavigatorItemType.OutlookSettingsButton;
                this.items.Add(pnlConfigureButton);
                curRight = pnlConfigureButton.Rectangle.X;

            }

            // Add small buttons to the navigation bar.
            if (outlookNavBar != null)
            {
                // Small buttons are 22 pixels wide and placed 21 apart, so adjacent ones share a
                // border pixel.
                int maxVisibleCount = 22;
                // Despite its name, butWidth is the number of 22-pixel slots that fit between the
                // left edge and curRight.
                int butWidth = (curRight - dispRect.X) / maxVisibleCount;
                // For example, with an area 200 wide at X 0 and a settings button, curRight is
                // 181, giving 8 slots. With 2 large buttons and 5 panels, 2+8=10 is capped to 5
                // and reduced to index 4, so panels 4, 3 and 2 get small buttons.
                this.lastSmallButtonIndex = visButtons + butWidth;

                if (this.lastSmallButtonIndex > this.Panels.Count)
                {
                    this.lastSmallButtonIndex = this.Panels.Count;
                }
                this.lastSmallButtonIndex--;

                // Walks from the highest index down, moving left each time. The highest-index
                // panel ends up rightmost, and panel visButtons ends up leftmost.
                for (int i = this.lastSmallButtonIndex; i >= visButtons; i--)
                {
                    curRight -= maxVisibleCount - 1;
                    UIPanelBase panel = (UIPanelBase)this.Panels[i];
                    NavigatorItem button = new NavigatorItem(this, panel);
                    button.Rectangle = new Rectangle(curRight, outlookNavBar.Rectangle.Top + 1, maxVisibleCount, buttonHeight - 2);
                    button.ItemType = NavigatorItemType.SmallButton;
                    button.PictureIndex = panel.ImageIndex;
                    button.Selected = (this.FirstNonEmptyPanel == panel);
                    this.items.Add(button);
                }
            }

            // Add grab handles.
            if (!this.SupergroupOwner.StaticGroup)
            {
                // Each draggable large button gets a disabled 12-pixel handle over its left edge.
                // It is appended after everything else, so hit tests find it before the button.
                // The loop runs backward over the count taken before any handle was added, so new
                // handles are not revisited.
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    NavigatorItem item = (NavigatorItem)this.items[i];
                    if (item.Panel != null && item.ItemType == NavigatorItemType.Button && item.Panel.OkToDrag())
                    {
                        NavigatorItem pnlIB = new NavigatorItem(this, item.Panel);
                        pnlIB.Enabled = false;
                        pnlIB.ItemType = NavigatorItemType.SmallButtonShadow;
                        pnlIB.Rectangle = new Rectangle(item.Rectangle.X, item.Rectangle.Y, 12, item.Rectangle.Height);
                        this.items.Add(pnlIB);
                    }
                }
            }

            // The content area starts at the top of the display rectangle and ends where the
            // stacked items begin.
            this.panelBounds = new Rectangle(dispRect.X, dispRect.Top, dispRect.Width, contentHeight);
            suspendInvalidate = false;
        }

        /// <summary>
        /// Font height with a floor of 24, plus 8. For example, a 15-pixel font gives 32, and a
        /// 30-pixel font gives 38.
        /// </summary>
        private int GetButtonHeight()
        {
            Font font = this.GetButtonFont();

            int height = (int)font.GetHeight();
            int minHeight = 24;
            if (height < minHeight)
            {
                height = minHeight;
            }
            height += 8;
            return height;
        }

        private Font GetButtonFont()
        {
            return this.SupergroupOwner.Font;
        }

        internal override void ProcessPaint(PaintEventArgs e)
        {
            if (this.items != null)
            {
                PanelPainterBase renderer = this.SupergroupOwner.PanelManager.Renderer;

                // Paints in list order, so small buttons, the settings button and grab handles
                // land on top of the bar and large buttons they overlap.
                foreach (NavigatorItem item in this.items)
                {
                    this.DrawItem(e.Graphics, renderer, item);
                }
            }
        }

        /// <summary>
        /// Each special item type has its own renderer call. Anything else is drawn as a large
        /// button with the panel's nav icon, its text and the font from its format style.
        /// </summary>
        private void DrawItem(Graphics graphics, PanelPainterBase render, NavigatorItem item)
        {
            UIFormatStyle format = null;
            switch (item.ItemType)
            {
                case NavigatorItemType.GrabResizer:
                    render.DrawResizeBar(graphics, this.SupergroupOwner, item.Rectangle);
                    return;
                case NavigatorItemType.OutlookBar:
                    format = this.GetItemFormatStyle(item);
                    render.DrawBarGroupButtonBackground(graphics, this.SupergroupOwner, item.Rectangle, ButtonState.Normal, format);
                    render.DrawBarGroupButtonBorder(graphics, this.SupergroupOwner, item.Rectangle, ButtonState.Normal);
                    return;
                case NavigatorItemType.SmallButtonShadow:
                    render.DrawGrabItem(graphics, item.Rectangle);
                    return;
                case NavigatorItemType.OutlookSettingsButton:
                    format = this.GetItemFormatStyle(item);
                    render.DrawBarGroupSmallButtonBackground(graphics, this.SupergroupOwner, item.Rectangle, GetItemState(item), format);
                    render.DrawBarGroupChevron(graphics, item.Rectangle, GetItemState(item), format);
                    return;
                case NavigatorItemType.SmallButton:
                    format = this.GetItemFormatStyle(item);
                    render.DrawBarGroupSmallButton(graphics, item.Panel, item.Rectangle, GetItemState(item), item.Panel.GetSmallIcon(), format);
                    return;
            }

            format = this.GetItemFormatStyle(item);
            render.DrawBarGroupButton(graphics, item.Panel, item.Rectangle, GetItemState(item), item.Panel.GetNavIcon(), item.Panel.Text, format, format.GetFont(this.GetButtonFont()));
        }

        // The look of an item: pressed while pushed, selected for the panel shown, hot under the mouse.
        private static ButtonState GetItemState(NavigatorItem item)
        {
            // Checks run in priority order: disabled, then pressed, then selected, then hot. The
            // disabled navigation bar is exempt from the first check, so it can show other states.
            if (!item.Enabled && item.ItemType != NavigatorItemType.OutlookBar)
                return ButtonState.Disabled;
            if (item.Pushed)
                return ButtonState.Pressed;
            if (item.Selected)
                return ButtonState.Selected;
            if (item.Hot)
                return ButtonState.Hot;
            return ButtonState.Normal;
        }

        private UIFormatStyle GetItemFormatStyle(NavigatorItem item)
        {
            // Items without a panel (resizer, bar, settings button) take the manager's tab button
            // style with flags from their state. Panel items ask their panel.
            if (item.Panel == null)
            {
                ButtonState state = GetItemState(item);
                return this.SupergroupOwner.PanelManager.GetTabButtonFormatStyle(state == ButtonState.Hot, state == ButtonState.Selected, state == ButtonState.Pressed, false);
            }
            else
            {
                return item.Panel.GetTabButtonFormatStyle(GetItemState(item));
            }
        }

        internal override Size MinimumSize
        {
            get
            {
                // Width is the widest minimum among the panels. Height is the shown panel's
                // minimum plus room for the buttons.
                int minWidth = -1;
                int minHeight = -1;
                foreach (UIPanelBase panel in this.Panels)
                {
                    Size size = panel.GetMinimumSize();
                    if (minWidth < size.Width)
                    {
                        minWidth = size.Width;
                    }
                }
                if (this.FirstNonEmptyPanel != null)
                {
                    minHeight = this.FirstNonEmptyPanel.GetMinimumSize().Height;
                }
                // Without resizing, every panel's button must fit. With resizing, one button
                // height is reserved. buttonHeight and resizerHeight are the values from the last
                // RefreshButtons, or 0 before it has run. For example, a minimum of 100 with 5
                // panels of 32 and a resizer of 6 gives 100+160+6+1=267.
                if (!this.SupergroupOwner.AllowOutlookButtonsResize)
                {
                    minHeight += this.buttonHeight * this.Panels.Count + this.resizerHeight + 1;
                }
                else
                {
                    minHeight += this.buttonHeight + this.resizerHeight + 1;
                }
                return new System.Drawing.Size(minWidth, minHeight);
            }
        }

        internal override Size MaximumSize
        {
            get
            {
                // Takes the smallest maximum width and height across the panels. 0 serves as "not
                // yet set", and no panels yields 0 by 0.
                int width = 0, height = 0;
                foreach (UIPanelBase panel in this.Panels)
                {
                    Size size = panel.GetMaximumSize();
                    if (height > size.Height || height == 0)
                    {
                        height = size.Height;
                    }
                    if (width > size.Width || width == 0)
                    {
                        width = size.Width;
                    }
                }
                return new System.Drawing.Size(width, height);
            }
        }

        internal override void OnSelectedPanelChanged(bool activate)
        {
            // Releases mouse capture held by the shown panel and raises it. If nothing is shown,
            // the first panel is selected.
            if (this.FirstNonEmptyPanel != null)
            {
                this.FirstNonEmptyPanel.Capture = false;
                this.FirstNonEmptyPanel.BringToFront();
            }
            else
            {
                if (this.Panels.Count > 0)
                {
                    if (this.FirstNonEmptyPanel == null || this.FirstNonEmptyPanel.Closed)
                    {
                        this.SelectPanel((UIPanelBase)this.Panels[0]);
                    }
                }
            }

            // The hovered panel is remembered before capture is released. Hover is then pointed at
            // that panel's large button as found in the current items, or null if it has none.
            UIPanelBase hoverPanel = null;
            if (this.hoverItem != null)
            {
                hoverPanel = this.hoverItem.Panel;
            }

            this.SupergroupOwner.Capture = false;

            if (hoverPanel != null)
            {
                this.HoverItem = this.GetButton(hoverPanel);
            }
            // Paints pending invalid regions right away, before the base handler runs.
            this.SupergroupOwner.Update();

            base.OnSelectedPanelChanged(activate);
        }

        internal override bool ShouldDragGroup()
        {
            return true;
        }

        internal override bool ProcessCloseButtonClick(UIPanelBase panel)
        {
            // Closing any panel closes the whole group when the group is closable. The return
            // value tells whether the click was handled here.
            if (this.SupergroupOwner.Closable)
            {
                this.SupergroupOwner.Closed = true;
                return true;
            }
            return false;
        }

        internal override bool ProcessAutoHideButtonClick(UIPanelBase panel)
        {
            // When the panel's auto-hide already matches the group's, the whole group is toggled.
            // Otherwise only the panel is toggled.
            if (this.SupergroupOwner.AutoHide == panel.AutoHide)
            {
                this.SupergroupOwner.AutoHide = !this.SupergroupOwner.AutoHide;
            }
            else
            {
                panel.AutoHide = !panel.AutoHide;
            }
            if (this.SupergroupOwner.PanelManager != null)
            {
                this.SupergroupOwner.PanelManager.RefreshPanels();
            }
            // After the layout refresh, the clicked panel is selected, and it is activated only if
            // it ended up docked rather than auto-hidden.
            this.SupergroupOwner.SelectedPanel = panel;
            this.SupergroupOwner.Capture = false;
            if (!panel.AutoHide)
            {
                panel.Activate();
            }
            return true;
        }

        internal override PanelDropInfo GetDropInfo(UIPanelBase panel, Point screenPoint)
        {
            return base.GetDropInfo(panel, screenPoint);
        }

        internal override void ProcessChildDropInfo(PanelDropInfo dropInfo)
        {
            // Adjusts only drops that would create a new group. Vertical tiles take this group's
            // display height, and horizontal tiles take the target group's width.
            if (dropInfo.CreateNewGroup)
            {
                if (dropInfo.Orientation == PanelGroupStyle.VerticalTiles)
                {
                    dropInfo.TargetBounds.Height = this.DisplayRectangle.Height;
                }
                else if (dropInfo.Orientation == PanelGroupStyle.HorizontalTiles)
                {
                    dropInfo.TargetBounds.Width = dropInfo.TargetGroup.Bounds.Width;
                }

                // Other orientations become a drop into this group as its last panel. The drop
                // line is zero height, just under the target's caption bar.
                if (dropInfo.Orientation != PanelGroupStyle.HorizontalTiles && dropInfo.Orientation != PanelGroupStyle.VerticalTiles)
                {
                    dropInfo.CreateNewGroup = false;
                    dropInfo.TargetIndex = this.Panels.Count;
                    dropInfo.TargetBounds.Height = this.SupergroupOwner.DisplayRectangle.Height;
                    dropInfo.DropRectangle = new Rectangle(dropInfo.TargetBounds.X,
                                                          dropInfo.TargetBounds.Top + dropInfo.TargetGroup.GetCaptionBarHeight(),
                                                          dropInfo.TargetBounds.Width, 0);
                }
                // Every new-group drop is retargeted to the owning group.
                dropInfo.TargetGroup = this.SupergroupOwner;
            }
        }

        internal override BorderEdges GetChildPanelEdges(UIPanelBase childPanel)
        {
            // Docked children get left, top and right edges only. The stacked buttons follow below
            // the content area.
            if (childPanel.AutoHidePanelForm == null)
            {
                return (BorderEdges.Left | BorderEdges.Top | BorderEdges.Right);
            }
            return base.GetChildPanelEdges(childPanel);
        }

        private NavigatorItem ItemHitTest(int mx, int my)
        {
            return ItemHitTest(mx, my, true);
        }

        /// <summary>
        /// Walks from the last item to the first, so later items win where rectangles overlap. For
        /// example, a point in the left 12 pixels of a draggable button returns its grab handle.
        /// With mustBeEnabled, disabled items such as the bar and the grab handles are skipped.
        /// </summary>
        internal NavigatorItem ItemHitTest(int mx, int my, bool mustBeEnabled)
        {
            if (this.items != null)
            {
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    NavigatorItem item = (NavigatorItem)this.items[i];
                    if (!mustBeEnabled || item.Enabled)
                    {
                        if (item.Rectangle.Contains(mx, my))
                        {
                            return item;
                        }
                    }
                }
            }
            return null;
        }

        internal override bool ProcessMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Hover and its tooltip are cleared before pressing. The hit test includes
                // disabled items, so grab handles and the bar can be pressed.
                this.HoverItem = null;
                NavigatorItem item = ItemHitTest(e.X, e.Y, false);

                if (item != null && item.ItemType == NavigatorItemType.OutlookSettingsButton)
                {
                    // The settings button is marked selected around the menu call, and it returns
                    // false instead of becoming the pressed item.
                    item.Selected = true;
                    ShowOutlookNavigatorContextMenu(item);
                    item.Selected = false;
                    return false;
                }


                // Pressing empty space or the bar background clears the pressed item. Any other
                // item becomes pressed, which is what the mouse move and mouse up handlers act on.
                if (item == null || item.ItemType == NavigatorItemType.OutlookBar)
                {
                    this.SelectedItem = null;
                }
                else
                {
                    this.SelectedItem = item;
                }
            }
            return true;
        }

        private Icon GetPanelIcon(string key)
        {
            // Reads an embedded resource named by key relative to the UIFormatStyle type's
            // namespace and builds a 16 by 16 icon from it.
            System.IO.Stream stream = typeof(UIFormatStyle).Assembly.GetManifestResourceStream(typeof(UIFormatStyle), key);
            Icon ic = new Icon(stream, 16, 16);
            return ic;
        }

        private void AddShowFewerButtonsButtons(UIContextMenu cm)
        {
            // Adds one entry per panel that has neither a large nor a small button, highest index
            // first. For example, with 8 panels and lastSmallButtonIndex 5, entries are added for
            // panels 7 then 6. The "ShowFewerButtons" tag makes a click select that panel.
            if (lastSmallButtonIndex < this.Panels.Count - 1)
            {
                cm.Commands.AddSeparator();

                for (int i = this.Panels.Count - 1; i > lastSmallButtonIndex; i--)
                {
                    UIPanelBase panel = (UIPanelBase)this.Panels[i];
                    UICommand cmd = new UICommand("panel" + i, panel.Text);
                    cmd.TagString = "ShowFewerButtons";
                    PanelIcon info = panel.GetSmallIcon();
                    // Icon choice order is icon, then image, then image index and key.
                    if (info.Icon != null)
                    {
                        cmd.Icon = info.Icon;
                    }
                    else if (info.Image != null)
                    {
                        cmd.Image = info.Image;
                    }
                    else
                    {
                        cmd.ImageIndex = info.ImageIndex;
                        cmd.ImageKey = info.ImageKey;
                    }
                    cmd.Tag = panel;
                    cm.Commands.Add(cmd);
                }
            }
        }

        private void ShowOutlookNavigatorContextMenu(NavigatorItem item)
        {
            string text;
            // A separate command manager and menu are built for each opening and disposed at the
            // end.
            UICommandManager cmdMgr = new UICommandManager();
            UIContextMenu menu = new UIContextMenu();
            cmdMgr.ContextMenus.Add(menu);
            cmdMgr.SmallImageSize = this.SupergroupOwner.PanelManager.ImageTotalSize;
            UICommand cmd;

            // The more and fewer entries are offered only when resizing is allowed. Any entry
            // whose built-in text is empty is left out.
            if (this.SupergroupOwner.AllowOutlookButtonsResize)
            {
                text = this.SupergroupOwner.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowMoreButtons];
                if (text.Length > 0)
                {
                    cmd = new Janus.Windows.UI.CommandBars.UICommand("ShowMoreButtonsButtons", text);
                    cmd.TagString = "ShowMoreButtonsButtons";
                    // More is disabled when all panels already have buttons. Fewer is disabled at
                    // zero.
                    if (this.MaxVisibleItems == -1 || this.MaxVisibleItems == this.Panels.Count)
                    {
                        cmd.Enabled = InheritableBoolean.False;
                    }
                    menu.Commands.Add(cmd);
                }

                text = this.SupergroupOwner.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowFewerButtons];
                if (text.Length > 0)
                {
                    cmd = new Janus.Windows.UI.CommandBars.UICommand("ShowFewerButtonsButtons", text);
                    cmd.TagString = "ShowFewerButtonsButtons";
                    if (this.MaxVisibleItems == 0)
                    {
                        cmd.Enabled = InheritableBoolean.False;
                    }
                    menu.Commands.Add(cmd);
                }
            }


            text = this.SupergroupOwner.PanelManager.BuiltInTexts[PanelsBuiltInText.AddOrRemoveButtons];
            if (text.Length > 0)
            {
                cmd = new Janus.Windows.UI.CommandBars.UICommand("AddOrRemoveButtons", text);
                cmd.TagString = "AddOrRemoveButtons";
                // Lists every panel of the group, closed ones included, checked when open. For
                // index-based icons, the manager takes that panel's image list, so the last such
                // panel's list is the one kept.
                for (int i = 0; i < this.SupergroupOwner.Panels.Count; i++)
                {
                    UICommand childCommand;
                    childCommand = new UICommand("panel" + i, this.SupergroupOwner.Panels[i].Text);
                    PanelIcon info = this.SupergroupOwner.Panels[i].GetSmallIcon();
                    if (info.Icon != null)
                    {
                        childCommand.Icon = info.Icon;
                    }
                    else if (info.Image != null)
                    {
                        childCommand.Image = info.Image;
                    }
                    else
                    {
                        childCommand.ImageIndex = info.ImageIndex;
                        childCommand.ImageKey = info.ImageKey;
                        cmdMgr.ImageList = info.ImageList;
                    }
                    if (!this.SupergroupOwner.Panels[i].Closed)
                    {
                        childCommand.Checked = InheritableBoolean.True;
                    }
                    childCommand.Tag = this.SupergroupOwner.Panels[i];
                    cmd.Commands.Add(childCommand);
                }
                menu.Commands.Add(cmd);
            }

            AddShowFewerButtonsButtons(menu);

            menu.ImageList = this.SupergroupOwner.PanelManager.ImageList;
            if (this.SupergroupOwner.PanelManager.UseThemes)
            {
                menu.UseThemes = InheritableBoolean.True;
            }
            else
            {
                menu.UseThemes = InheritableBoolean.False;
            }

            // Maps the panel manager's visual style to the menu's. Any other style falls back to
            // OfficeXP.
            if (this.SupergroupOwner.PanelManager.VisualStyle == PanelVisualStyle.Office2003)
            {
                menu.VisualStyle = VisualStyle.Office2003;
            }
            else if (this.SupergroupOwner.PanelManager.VisualStyle == PanelVisualStyle.VS2005)
            {
                menu.VisualStyle = VisualStyle.VS2005;
            }
            else if (this.SupergroupOwner.PanelManager.VisualStyle == PanelVisualStyle.Office2007)
            {
                menu.VisualStyle = VisualStyle.Office2007;
            }
            else
            {
                menu.VisualStyle = VisualStyle.OfficeXP;
            }

            // The click handler is attached only around Show and removed after it. An empty menu
            // is never shown. The menu opens at the right end of the settings button, halfway
            // down.
            if (menu.Commands.Count > 0)
            {
                menu.CommandClick += new CommandEventHandler(OutlookNavigatorContextMenu_Command);
                menu.Show(this.SupergroupOwner, new Point(item.Rectangle.Right, item.Rectangle.Y + item.Rectangle.Height / 2));
                menu.CommandClick -= new CommandEventHandler(OutlookNavigatorContextMenu_Command);
            }
            menu.Dispose();
            cmdMgr.Dispose();
        }

        private void OutlookNavigatorContextMenu_Command(object sender, CommandEventArgs e)
        {
            // Dispatches on TagString. The add-or-remove child entries get no TagString here, so
            // they reach the default branch, which toggles the tagged panel's Closed flag.
            switch (e.Command.TagString)
            {
                case "ShowMoreButtonsButtons":
                    if (this.MaxVisibleItems != -1)
                    {
                        this.MaxVisibleItems++;
                    }
                    break;
                case "ShowFewerButtonsButtons":
                    // Leaving the "all" state goes to one fewer than the panel count. Decrements
                    // then stop at zero.
                    if (this.MaxVisibleItems == -1)
                    {
                        this.MaxVisibleItems = this.Panels.Count - 1;
                    }
                    else if (this.MaxVisibleItems > 0)
                    {
                        this.MaxVisibleItems--;
                    }
                    break;
                case "ShowFewerButtons":
                    if (e.Command.Tag is UIPanelBase)
                    {
                        this.SelectPanel((UIPanelBase)e.Command.Tag);
                    }
                    break;
                default:
                    if (!(e.Command.Tag is UIPanelBase))
                    {
                        break;
                    }
                    ((UIPanelBase)e.Command.Tag).Closed = !((UIPanelBase)e.Command.Tag).Closed;
                    break;
            }
        }

        internal override bool ProcessDoubleClick()
        {
            // The cursor position is read here and converted to group client coordinates, because
            // no event coordinates are passed in.
            Point mousePt = this.SupergroupOwner.PointToClient(System.Windows.Forms.Cursor.Position);
            NavigatorItem item = ItemHitTest(mousePt.X, mousePt.Y, false);
            // Only a double-click on a grab handle whose panel uses ToggleDockState changes the
            // panel, docking it if floating and undocking it otherwise. Both paths return false.
            if (item != null && item.Panel != null && item.ItemType == NavigatorItemType.SmallButtonShadow && item.Panel.CaptionDoubleClickAction == CaptionDoubleClickAction.ToggleDockState)
            {
                if (item.Panel.IsFloating())
                {
                    item.Panel.DockPanel();
                }
                else
                {
                    item.Panel.UndockPanel();
                }
                return false;
            }
            return false;
        }

        internal override bool ProcessMouseMove(MouseEventArgs e)
        {
            // With no button held, only hover is tracked. Drags act only while the group has
            // capture and an item is pressed.
            if (e.Button == MouseButtons.None)
            {
                this.HoverItem = this.ItemHitTest(e.X, e.Y);
            }
            else if (this.SupergroupOwner.Capture && this.selectedItem != null)
            {
                if (this.selectedItem == this.resizerItem)
                {
                    // Motion within one button height above the resizer's top or below its bottom
                    // (exclusive) is ignored, which gives a dead band around the resizer.
                    int minHeight = e.Y;
                    if (e.Y > this.resizerItem.Rectangle.Top - buttonHeight)
                    {
                        if (e.Y < this.resizerItem.Rectangle.Bottom + buttonHeight)
                        {
                            return true;
                        }
                    }

                    // The pointer's Y, held to at least the content's minimum height, becomes the
                    // content height. The space under it, divided by buttonHeight, is the new
                    // button count, and dragging above the resizer removes one more. For example,
                    // with height 400, buttonHeight 32 and the pointer at 260 below the resizer,
                    // (400-260)/32 gives 4 buttons.
                    if (minHeight < this.FirstNonEmptyPanel.GetMinimumSize().Height)
                    {
                        minHeight = this.FirstNonEmptyPanel.GetMinimumSize().Height;
                    }
                    Rectangle dispRect = this.DisplayRectangle;
                    int avHeight = dispRect.Height - minHeight;
                    int buttons = avHeight / this.buttonHeight;

                    if (e.Y < this.resizerItem.Rectangle.Bottom)
                    {
                        buttons--;
                    }

                    if (buttons >= 0)
                    {
                        this.MaxVisibleItems = buttons;
                        this.SelectedItem = this.resizerItem;
                    }
                }
                else if (this.selectedItem.ItemType == NavigatorItemType.SmallButtonShadow)
                {
                    // Dragging a grab handle past its own rectangle hands the panel to the panel
                    // manager to start a dock drag.
                    Rectangle r = this.selectedItem.Rectangle;
                    if (!r.Contains(e.X, e.Y))
                    {
                        this.selectedItem.Panel.PanelManager.OnStartDrag(this.selectedItem.Panel, 10, 10);
                    }
                }
                // The pressed look follows whether the pointer is still over the pressed item.
                this.selectedItem.SetPushed(this.selectedItem.Rectangle.Contains(e.X, e.Y));
            }
            return true;
        }

        internal override bool ProcessMouseUp(MouseEventArgs e)
        {
            if (this.selectedItem != null)
            {
                // A panel is selected only if the button is released over the same item that was
                // pressed, and that item's panel is enabled.
                if (this.selectedItem.Rectangle.Contains(e.X, e.Y))
                    if (this.selectedItem.Panel != null && this.selectedItem.Panel.Enabled)
                    {
                        this.HoverItem = ItemHitTest(e.X, e.Y);
                        this.SelectPanel(this.selectedItem.Panel);
                    }
                this.SelectedItem = null;
            }
            // Hover is recomputed after the pressed item is cleared, so the item under the pointer
            // shows as hot again.
            this.HoverItem = ItemHitTest(e.X, e.Y);

            return true;
        }

        internal override Cursor GetCursor(Point pt)
        {
            // The enabled-only hit is overridden by the last item containing the point, disabled
            // ones included, so grab handles get their cursor.
            NavigatorItem item = ItemHitTest(pt.X, pt.Y);
            if (items != null)
            {
                for (int i = this.items.Count - 1; i >= 0; i--)
                {
                    NavigatorItem test = (NavigatorItem)this.items[i];
                    if (test.Rectangle.Contains(pt))
                    {
                        item = test;
                        break;
                    }
                }
            }

            if (item != null)
            {
                if (item == this.resizerItem)
                {
                    return System.Windows.Forms.Cursors.SizeNS;
                }
                if (item.ItemType == NavigatorItemType.SmallButtonShadow)
                {
                    return System.Windows.Forms.Cursors.SizeAll;
                }
                // Every other item except the bar background shows a hand. Null is returned over
                // the bar or when no item is hit.
                if (item.ItemType != NavigatorItemType.OutlookBar)
                {
                    return System.Windows.Forms.Cursors.Hand;
                }
            }
            return null;
        }

    }
}
