/*
 * The ribbon's frame state and its paint pass. The short getters answer what the title bar, the tab
 * row and the tabs ask about the form the ribbon sits on: whether it sits on one (IsOnForm), whether the
 * frame is on glass (IsFrameOnGlass), maximized (IsFormMaximized) or active (IsCaptionActive), whether this ribbon is merged into another
 * one (IsMerged), whether the scheme is dark (IsDarkScheme), the icon and the application button's size, the
 * maximized MDI child whose window buttons the tab row shows. The layout pass PerformRibbonLayout(Graphics, bool)
 * places the title bar strip, the tab row and the tab content in the heights UpdateHeight computes
 * (with the body margins and paddings here); PaintVisualStyle paints them into the buffer that
 * OnPaint copies to the screen. The bounds of tabs and commands, the notices of changed tabs and
 * contextual tabs, the designer's container and rename notices complete the file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        private bool handlesTitleBar = true;

        // True while MergeRibbon or UnmergeRibbon moves tabs and commands between two ribbons;
        // heights and frames are not recomputed for the intermediate states.
        internal bool _isMerging;

        /// <summary>
        /// Specifies whether the Ribbon can paint its contents in the Title bar of the Form.
        /// </summary>
        [Description("Specifies whether the Ribbon can paint its contents in the Title bar of the Form.")]
        [DefaultValue(true)]
        public bool HandlesTitleBar
        {
            get { return handlesTitleBar; }
            set
            {
                if (handlesTitleBar != value)
                {
                    handlesTitleBar = value;
                    UpdateHeight();
                    InvalidateRibbonLayout();
                }
            }
        }

        // True when the ribbon sits on an MDI child form; the parent's ribbon shows its title bar.
        internal bool IsMDIChild
        {
            get
            {
                Form form = GetHookForm();
                return form != null && form.IsMdiChild;
            }
        }

        // The ribbon paints the title bar strip above its tabs (the application button, the quick
        // access toolbar and the caption) unless it leaves the title bar to the form or sits on an
        // MDI child.
        internal bool ShowCaptionBar
        {
            get { return HandlesTitleBar && !IsMDIChild; }
        }

        // Applies new visual style manager defaults: the colour scheme follows them by itself
        // (bes), the title bar, the quick access toolbar and the heights are built again.
        internal void UpdateVisualStyle()
        {
            titleBar.ResetFont();
            titleBar.InvalidateLayout();
            if (quickAccessBar != null)
            {
                quickAccessBar.Refresh();
            }
            UpdateHeight();
            InvalidateRibbonLayout();
        }

        /// <summary>
        /// In a designer a renamed command, tab or contextual tab of the ribbon takes its new name
        /// (ComponentChangeService_ComponentRename).
        /// </summary>
        public override System.ComponentModel.ISite Site
        {
            get { return base.Site; }
            set
            {
                System.ComponentModel.Design.IComponentChangeService service;
                if (base.Site != null)
                {
                    service = (System.ComponentModel.Design.IComponentChangeService)base.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
                    if (service != null)
                    {
                        service.ComponentRename -= ComponentChangeService_ComponentRename;
                    }
                }
                base.Site = value;
                if (value != null)
                {
                    service = (System.ComponentModel.Design.IComponentChangeService)value.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
                    if (service != null)
                    {
                        service.ComponentRename += ComponentChangeService_ComponentRename;
                    }
                }
            }
        }

        // Lets go of the item pressed with the mouse, whose look follows the old style.
        private void ResetPushedState()
        {
            if (mouseDownItem != null)
            {
                mouseDownItem.Pushed = false;
                mouseDownItem = null;
            }
        }

        // The ribbon sits on a form, whose caption, frame and MDI children it follows.
        internal bool IsOnForm()
        {
            return GetHookForm() != null;
        }

        // The form's frame is on glass: the desktop composes the window and the ribbon's frame
        // handler extends the glass into the title bar strip.
        internal bool IsFrameOnGlass()
        {
            return IsCompositionEnabled && nonClientAreaHandler != null;
        }

        // The form is maximized: its frame lies outside the screen, so the title bar's content
        // moves down by the frame's visible part.
        internal bool IsFormMaximized()
        {
            Form form = GetHookForm();
            return form != null && form.WindowState == FormWindowState.Maximized;
        }

        // The form's caption is painted active.
        internal bool IsCaptionActive()
        {
            if (nonClientAreaHandler != null)
            {
                return nonClientAreaHandler.IsActive();
            }
            Form form = GetHookForm();
            return form == null || form == Form.ActiveForm || form.ContainsFocus;
        }

        // This ribbon is merged into the ribbon of its MDI parent, which shows its tabs and
        // commands; it paints no application button or quick access toolbar of its own.
        internal bool IsMerged()
        {
            return fakeParentRibbon != null;
        }

        // No tab of the ribbon or of its active contextual tabs is shown, so the ribbon has no tab
        // row and nothing is selected in it.
        internal bool HasNoVisibleTabs()
        {
            foreach (RibbonTab tab in Tabs)
            {
                if (tab.Visible)
                {
                    return false;
                }
            }
            foreach (RibbonContextualTab contextualTab in activeContextualTabs)
            {
                foreach (RibbonTab tab in contextualTab.Tabs)
                {
                    if (tab.Visible)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // The colour scheme is a dark one (Black, or a dark custom colour): tab texts and
        // highlights on it are drawn light.
        internal bool IsDarkScheme()
        {
            OfficeColorScheme scheme = EffectiveOfficeColorScheme;
            if (scheme == OfficeColorScheme.Black)
            {
                return true;
            }
            return scheme == OfficeColorScheme.Custom && EffectiveOfficeCustomColor.GetBrightness() <= 0.25f;
        }

        // Windows Vista or later, whose glass the ribbon's highlights are lighter on.
        internal bool IsVista
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version.Major >= 6; }
        }

        // While the minimized ribbon's popup shows the selected tab's groups (d, set by the tab
        // row around the popup), the selected tab header draws selected (G).
        private bool minimizedPopupOpen;

        internal void d(bool open)
        {
            if (minimizedPopupOpen != open)
            {
                minimizedPopupOpen = open;
                Invalidate();
            }
        }

        internal bool G()
        {
            return minimizedPopupOpen;
        }

        // The size of the round application button, or of the form's icon that stands in the
        // title bar in its place.
        internal Size GetApplicationButtonSize()
        {
            if (GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton)
            {
                return new Size(36, 36);
            }
            return SystemInformation.SmallIconSize;
        }

        // The form's icon, drawn on the application button and in the title bar.
        internal Icon GetFormIcon()
        {
            Form form = GetHookForm();
            return form != null && form.ShowIcon ? form.Icon : null;
        }

        // The colour of the title bar strip and of the tab row where no frame or glass paints them.
        internal Color GetCaptionBackColor()
        {
            return bes.B;
        }

        // Repaints the title bar strip: through the frame handler when it paints the caption,
        // else in the ribbon's client area; update paints at once.
        internal void InvalidateTitleBar(bool update)
        {
            if (nonClientAreaHandler != null)
            {
                nonClientAreaHandler.Refresh(update);
                return;
            }
            Invalidate(titleBar.Bounds);
            if (update)
            {
                Update();
            }
        }

        // Takes up the form's frame again after the frame handler was dropped (the form's handle
        // was recreated or the system colours changed); update paints at once. hookFrame tells
        // whether a frame handler may hook the form (false in the designer), but this model
        // leaves the frame to the system: no frame handler here handles the form's non-client
        // messages (NonClientAreaHandler has no WndProc of its own), so nonClientAreaHandler stays unset, the title bar strip is
        // painted in the ribbon's client area (ShowCaptionBar) and taking the frame up again
        // means computing the heights that depend on it and laying out.
        internal void RehookFrame(bool hookFrame, bool update)
        {
            if (_isMerging)
            {
                return;
            }
            UpdateHeight();
            InvalidateRibbonLayout();
            if (update && IsHandleCreated)
            {
                Update();
            }
        }

        // The colour a hot tab's border fades to at its foot, where it meets the tab content: the
        // colour the tab row draws a tab's border with (RibbonTabItem's corner colour).
        internal Color GetHotTabBorderFootColor()
        {
            return bes.C;
        }

        // Redraws the title bar strip at once.
        internal void U()
        {
            InvalidateTitleBar(true);
        }

        // The active MDI child of the ribbon's form while it is maximized: its window buttons
        // stand at the right of the tab row.
        internal Form GetMaximizedMdiChild()
        {
            Form form = GetHookForm();
            if (form == null || !form.IsMdiContainer)
            {
                return null;
            }
            Form child = form.ActiveMdiChild;
            return child != null && child.WindowState == FormWindowState.Maximized ? child : null;
        }

        internal bool HasMaximizedMdiChild()
        {
            return GetMaximizedMdiChild() != null;
        }

        // The tab row's buttons for the maximized MDI child: close, restore and minimize it.
        internal void CloseMdiChild()
        {
            Form child = GetMaximizedMdiChild();
            if (child != null)
            {
                child.Close();
            }
        }

        internal void RestoreMdiChild()
        {
            Form child = GetMaximizedMdiChild();
            if (child != null)
            {
                child.WindowState = FormWindowState.Normal;
            }
        }

        internal void MinimizeMdiChild()
        {
            Form child = GetMaximizedMdiChild();
            if (child != null)
            {
                child.WindowState = FormWindowState.Minimized;
            }
        }

        // The size of the square buttons in the tab row (help, minimize, the MDI child's window
        // buttons): a little less than the row, at least 16 px.
        internal int GetTabRowButtonSize()
        {
            return System.Math.Max(16, _tabRowHeight - 4);
        }

        // The margins of the tab content inside the ribbon: one pixel at each side and seven
        // below the groups, where the content's bottom border and shadow are drawn.
        internal Padding GetContentMargins()
        {
            return new Padding(1, 0, 1, 7);
        }

        internal Padding BodyMargin
        {
            get { return GetContentMargins(); }
        }

        // The space between the tab row and the groups.
        internal Padding BodyPadding
        {
            get { return new Padding(0, 1, 0, 0); }
        }

        // The space a group keeps below its command rows and caption.
        internal Padding GroupPadding
        {
            get { return new Padding(0, 0, 0, 4); }
        }

        // The first tab starts right of the round application button when the title bar strip
        // holds it (4 px from the left, GetApplicationButtonSize() wide), else at the ribbon's left edge. The tab row is
        // laid out before the title bar strip makes the button (controlBoxButton) and places it (bga), so the
        // offset follows the mode, not those two.
        internal int FirstTabOffset
        {
            get
            {
                if (GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxButton && ShowCaptionBar && !IsMerged())
                {
                    return 4 + GetApplicationButtonSize().Width + 2;
                }
                return 2;
            }
        }

        // The bounds of a contextual tab's tabs in the tab row, laid out first when stale.
        internal Rectangle GetContextualTabBounds(Graphics g, RibbonContextualTab contextualTab)
        {
            if (tabStrip.Bounds.IsEmpty)
            {
                PerformRibbonLayout(g, false);
            }
            return tabStrip.GetContextualTabBounds(contextualTab);
        }

        // The bounds of a tab's header in the tab row as far as it is visible between the scroll
        // buttons; empty while the tab has no header there.
        internal Rectangle GetTabBounds(RibbonTab tab)
        {
            if (tabStrip.Bounds.IsEmpty)
            {
                using (Graphics g = CreateGraphics())
                {
                    PerformRibbonLayout(g, false);
                }
            }
            RibbonTabItem item = tabStrip.FindItem(tab);
            return item != null ? tabStrip.GetVisibleBounds(item) : Rectangle.Empty;
        }

        // The bounds of a command's element on the ribbon: in the selected tab's groups or in the
        // quick access toolbar; empty while the command shows nowhere.
        internal Rectangle GetBounds(CommandBase command)
        {
            foreach (RibbonGroupItem group in tabContent.Items)
            {
                if (group.Command == command)
                {
                    return group.areaBounds;
                }
                if (group.CommandLayoutItems != null)
                {
                    foreach (LayoutItem element in group.CommandLayoutItems)
                    {
                        if (element.Command == command)
                        {
                            return element.areaBounds;
                        }
                    }
                }
            }
            if (quickAccessBar != null && quickAccessBar.items != null)
            {
                foreach (LayoutItem element in quickAccessBar.items)
                {
                    if (element.Command == command && element.isShown)
                    {
                        return element.areaBounds;
                    }
                }
            }
            return Rectangle.Empty;
        }

        // A tab of the ribbon changed: relayOut lays the tab row, the contextual tab groups and the
        // content out again; a change of looks only repaints.
        internal void RibbonTabChangesApplied(bool relayOut)
        {
            if (relayOut)
            {
                tabStrip.InvalidateLayout();
                titleBar.InvalidateContextualTabs();
                InvalidateRibbonLayout();
            }
            else
            {
                Invalidate();
            }
        }

        // A tab's state (enabled, selected) changed: the ribbon repaints.
        internal void RibbonDisplayUpdated()
        {
            Invalidate();
        }

        // Puts a component of the ribbon (a tab or group whose commands are read from a layout)
        // into the designer's container when a designer hosts the ribbon outside its own
        // initialization, named from baseName and the first free number.
        internal void AddToContainer(System.ComponentModel.Component component, string baseName)
        {
            if (component == null || component.Site != null || !ShouldAddOrRemove() || Container == null)
            {
                return;
            }
            int index = 1;
            while (Container.Components[baseName + index] != null)
            {
                index++;
            }
            Container.Add(component, baseName + index);
        }

        // A contextual tab's looks or tabs changed (RibbonContextualTab.OnRefreshNeeded): the tab
        // row, the contextual groups and the content are laid out again, and with reloadImages the
        // quick access toolbar builds its items (and their images) again.
        internal void ActiveLayoutChanged(bool reloadImages)
        {
            if (reloadImages && quickAccessBar != null)
            {
                quickAccessBar.Refresh();
            }
            tabStrip.InvalidateLayout();
            titleBar.InvalidateContextualTabs();
            InvalidateRibbonLayout();
        }

        // The groups of the selected tab that are shown.
        internal int VisibleGroupsCount
        {
            get
            {
                int count = 0;
                if (SelectedTab != null)
                {
                    foreach (RibbonGroup group in SelectedTab.Groups)
                    {
                        if (group.Visible)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        // Raised after the layout pass has laid out the tab content.
        internal event System.EventHandler LayoutComplete
        {
            add { Events.AddHandler(EventLayoutComplete, value); }
            remove { Events.RemoveHandler(EventLayoutComplete, value); }
        }

        /// <summary>
        /// Lays the ribbon out in the heights UpdateHeight computed: the title bar strip at the top,
        /// the tab row under it and, when layoutContent is set or the content is stale, the selected
        /// tab's groups in the body.
        /// </summary>
        internal void PerformRibbonLayout(Graphics g, bool layoutContent)
        {
            Rectangle client = ClientRectangle;
            titleBar.Bounds = new Rectangle(client.X, client.Y, client.Width, ShowCaptionBar && !IsMerged() ? _titleBarHeight : 0);
            if (_invalidateRibbonTabLayout || tabStrip.Bounds.IsEmpty)
            {
                _invalidateRibbonTabLayout = false;
                Rectangle tabRow = HasNoVisibleTabs() ? Rectangle.Empty : new Rectangle(client.X, client.Y + _titleBarHeight, client.Width, _ribbonTabsTop);
                tabStrip.ComputeLayout(g, tabRow, 0);
            }
            if (layoutContent || _invalidateRibbon)
            {
                _invalidateRibbon = false;
                _bodyBounds.Width = client.Width - BodyMargin.Left - BodyMargin.Right;
                if (!Minimized && SelectedTab != null && _bodyBounds.Width > 0 && _bodyBounds.Height > 0)
                {
                    tabContent.ComputeLayout(g, ContentBounds());
                }
                else
                {
                    tabContent.Bounds = Rectangle.Empty;
                }
                if (quickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessBar != null && !IsMerged())
                {
                    quickAccessBar.ComputeLayout(g, client.X, client.Bottom - 26);
                }
                System.EventHandler handler = Events[EventLayoutComplete] as System.EventHandler;
                if (handler != null)
                {
                    handler(this, System.EventArgs.Empty);
                }
            }
        }

        // The area the groups take inside the body: the body less its bottom margin and paddings.
        private Rectangle ContentBounds()
        {
            Rectangle bounds = _bodyBounds;
            bounds.Y += BodyPadding.Top;
            bounds.Height -= BodyMargin.Bottom + BodyPadding.Top + BodyPadding.Bottom;
            return bounds;
        }

        /// <summary>
        /// Paints the whole ribbon into g: the background, the body with the selected tab's groups,
        /// the quick access toolbar below the ribbon, the tab row over them, so the selected tab
        /// joins the body, and the title bar strip last, so the round application button, which
        /// reaches into the tab row, shows whole.
        /// </summary>
        internal void PaintVisualStyle(Graphics g, Rectangle clipRectangle)
        {
            Rectangle client = ClientRectangle;
            if (client.Width <= 0 || client.Height <= 0)
            {
                return;
            }
            PerformRibbonLayout(g, false);
            RibbonColors colors = bes;
            using (Brush brush = new SolidBrush(GetCaptionBackColor()))
            {
                g.FillRectangle(brush, client);
            }
            Rectangle body = _bodyBounds;
            if (!Minimized && SelectedTab != null && body.Width > 0 && body.Height > 0)
            {
                using (Brush brush = new LinearGradientBrush(body, colors.K, colors.N, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, body);
                }
                using (Pen pen = new Pen(colors.H))
                {
                    g.DrawRectangle(pen, body.X, body.Y, body.Width - 1, body.Height - 1);
                }
                tabContent.Paint(g, clipRectangle);
            }
            if (quickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessBar != null && !IsMerged())
            {
                quickAccessBar.OnPaint(g, colors, clipRectangle);
            }
            tabStrip.Paint(g, clipRectangle);
            if (!titleBar.Bounds.IsEmpty)
            {
                titleBar.Paint(g, IsCaptionActive(), true);
            }
        }

        /// <summary>
        /// Copies the buffered picture of the ribbon to the screen, painting it first when it is
        /// stale. Without a buffer (no handle yet, or an empty size) the ribbon paints straight onto
        /// the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_isPainting)
            {
                return;
            }
            _isPainting = true;
            try
            {
                if (bufferedGraphics == null)
                {
                    SetBufferedGraphics();
                }
                if (bufferedGraphics != null)
                {
                    UpdateBufferedGraphics(ClientRectangle);
                    bufferedGraphics.Render(e.Graphics);
                }
                else
                {
                    PaintVisualStyle(e.Graphics, e.ClipRectangle);
                }
            }
            finally
            {
                _isPainting = false;
            }
            base.OnPaint(e);
        }
    }
}
