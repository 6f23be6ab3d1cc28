/*
 * Lays out, paints and routes input for the ribbon control, and keeps contextual tabs, the caption
 * bar and the frame painter in step with the host form. Two dirty flags drive layout:
 * needsReLayout covers the tab strip and needsReLayoutCommands covers the command area. The
 * Invalidate and Reset methods set them, and LayoutTabs and LayoutCommands clear them. Bounds
 * queries and PaintRibbon run any pending layout before they read bounds. UpdateHeight turns
 * caption metrics, font, image size and row count into captionHeight, tabStripHeight,
 * commandsBounds and the control's Height. Mouse presses and moves go to the caption bar, control
 * box, tab layout, quick access bar and command layout in turn, and stop at the first that handles
 * them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.UI;

namespace Janus.Windows.Ribbon
{
	#region Ribbon

	public partial class Ribbon : Control, IFWindow, ICaptionControl, IMessageFilter, IReflectable, IRibbonRenderImplementor, IJanusXmlLayoutsSupport, ISupportInitialize, IPersistComponentSettings, IVisualStyleManagerListener
	{
        #region <Designer Support>
        /// <summary>
        /// Returns a tab's client bounds for designer use. It returns Rectangle.Empty before the
        /// handle exists or when the tab has no layout.
        /// </summary>
        internal Rectangle GetItemBounds(RibbonTab tab)
        {
            if (!IsHandleCreated)
                return Rectangle.Empty;

            // Layout _bounds are stale while needsReLayout is set, so any pending tab and command
            // layout runs before they are read.
            if (this.needsReLayout)
            {
                this.DoLayout();
                this.DoLayoutCommands();
            }

            RibbonItemLayout layout = this.tabLayout.GetLayout(tab);
            if (layout != null)
            {
                return layout._bounds;
            }
            return Rectangle.Empty;
        }

        internal Rectangle GetItemBounds(CommandBase cmd)
        {
            RibbonItemLayout layout = this.GetCommandLayout(cmd);
            if (layout != null)
            {
                Rectangle bnd = layout._bounds;
                // Button groups report bounds 3 pixels shorter at the top and at the bottom. A
                // group 24 pixels high at y=10 comes back at y=13 with height 18.
                if (layout is RibbonButtonGroupLayout)
                    bnd.Inflate(0, -3);
                return bnd;
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Returns null before the handle exists. A command missing from the ribbon's command
        /// layout is looked up in the drop-down strip, if one exists.
        /// </summary>
        internal RibbonItemLayout GetCommandLayout(CommandBase cmd)
        {
            if (!IsHandleCreated)
                return null;

            if (this.needsReLayout)
            {
                DoLayout();
            }
            // DoLayout already lays out commands. This second check still fires when
            // LayoutCommands left its flag set because commandsBounds had zero width or height.
            if (this.needsReLayoutCommands)
            {
                this.DoLayoutCommands();
            }
            RibbonItemLayout layout = (RibbonItemLayout)this.commandCollectionLayout.GetDescendant(cmd);
            if (layout == null && this.DropDownStrip != null)
                layout = this.DropDownStrip.GetCommandLayout(cmd);
            return layout;
        }
        #endregion

        #region <Contextual Tabs>
        /// <summary>
        /// Brings activeContextualTabs in line with the tab's Active flag. In design mode an
        /// inactive tab takes the second branch, so contextual tabs are shown at design time
        /// whatever their Active value.
        /// </summary>
        internal void UpdateContextualTab(RibbonContextualTab contextualTab)
        {
            if (!contextualTab.Active && !this.DesignMode)
            {
                // Removing only a listed tab means repeated deactivation does not reset the
                // layouts again.
                if (this.activeContextualTabs.Contains(contextualTab))
                {
                    this.activeContextualTabs.Remove(contextualTab);
                    this.tabLayout.Reset();
                    this.captionBar.ResetLayout();
                    this.InvalidateLayout(false);
                    // If the selected tab belonged to the group being hidden, another tab is
                    // selected in its place.
                    if (contextualTab.Tabs.Contains(this.selectedTab))
                        this.SelectDefaultTab();
                }
            }
            else
            {
                // Tabs not registered in ContextualTabs are ignored.
                if (!this.ContextualTabs.Contains(contextualTab))
                    return;

                // The Contains check keeps the list free of duplicates when activation is
                // repeated.
                if (!this.activeContextualTabs.Contains(contextualTab))
                    this.activeContextualTabs.Add(contextualTab);

                this.tabLayout.Reset();
                if (this.captionBar != null)
                    this.captionBar.ResetLayout();
                // A ribbon with no selected tab picks a default now that more tabs are visible.
                if (this.selectedTab == null)
                    this.SelectDefaultTab();
                this.InvalidateLayout(false);
                this.InvalidateCommandsLayout();
            }
            // The frame painter is refreshed after both activation and deactivation.
            if (this.framePainter != null)
                this.framePainter.Refresh();
        }

        /// <summary>
        /// Sites the tab in the designer container if asked, attaches it, and then either activates
        /// it from the current focus or syncs it at once.
        /// </summary>
        internal void AddContextualTab(RibbonContextualTab contextualTab, bool addToContainer)
        {
            // Only a tab not yet sited in any container is added, so a second call does not site
            // it twice. A non-empty Name becomes its component name.
            if (addToContainer && this.Container != null && contextualTab.Container == null)
            {
                if (contextualTab.Name != null && contextualTab.Name.Length > 0)
                    this.Container.Add(contextualTab, contextualTab.Name);
                else
                    this.Container.Add(contextualTab);

                // An empty Key is filled from Name.
                if (contextualTab.Key.Length == 0)
                    contextualTab.Key = contextualTab.Name;
            }
            contextualTab.Attach();

            // An inactive tab outside design mode is switched on if it lists the parent form
            // itself, or any control on the chain from the form's ActiveControl up through its
            // parents. Setting Active takes over from there, so the method returns.
            if (!contextualTab.Active && !this.DesignMode)
            {
                Form form = this.FindParentForm();
                if (form != null)
                {
                    if (contextualTab.Controls.Contains(form))
                    {
                        contextualTab.Active = true;
                        return;
                    }
                    // Checks each ancestor of the focused control, so focus anywhere inside a
                    // listed container also counts.
                    for (Control control = form.ActiveControl; control != null; control = ControlUtils.GetParent(control))
                    {
                        if (contextualTab.Controls.Contains(control))
                        {
                            contextualTab.Active = true;
                            return;
                        }
                    }
                }
            }
            else
            {
                // Tabs that are already active, and any tab at design time, are synced right away.
                this.UpdateContextualTab(contextualTab);
            }
        }

        /// <summary>
        /// Removes the tab from its container if asked, detaches it and drops it from the active
        /// list. Tab and caption layouts are then reset, and the full layout is reset and the frame
        /// refreshed.
        /// </summary>
        internal void RemoveContextualTab(RibbonContextualTab contextualTab, bool removeFromContainer)
        {
            if (removeFromContainer && contextualTab.Container != null)
                contextualTab.Container.Remove(contextualTab);

            contextualTab.Detach();
            // KeepsActive lets a detached tab stay Active. Otherwise the tab is switched off.
            if (!contextualTab.KeepsActive())
                contextualTab.Active = false;

            // These steps mirror deactivation in UpdateContextualTab. The resets after this block
            // run whether or not the tab was listed.
            if (this.activeContextualTabs.Contains(contextualTab))
            {
                this.activeContextualTabs.Remove(contextualTab);
                this.tabLayout.Reset();
                this.captionBar.ResetLayout();
                this.InvalidateLayout(false);
                if (contextualTab.Tabs.Contains(this.selectedTab))
                    this.SelectDefaultTab();
            }
            this.tabLayout.Reset();
            if (this.captionBar != null)
                this.captionBar.ResetLayout();
            // ResetLayout also clears the command layout, which the tab reset above leaves alone.
            this.ResetLayout();
            this.RefreshFrame();
        }

        /// <summary>
        /// Returns true when the ribbon has focus, when a parent form exists but does not contain
        /// focus, or when any listed control contains focus. With no parent form, only the ribbon
        /// and the listed controls are checked.
        /// </summary>
        internal bool IsContextualTabInUse(RibbonContextualTab contextualTab)
        {
            if (this.ContainsFocus)
                return true;

            Form form = this.FindParentForm();
            if (form != null && !form.ContainsFocus)
                return true;

            foreach (Control control in contextualTab.Controls)
            {
                if (control.ContainsFocus)
                    return true;
            }
            return false;
        }
        #endregion

        #region <Layout>
        /// <summary>
        /// Tests regions in priority order: control box, quick access customize button, tabs, then
        /// the command area. The first match wins. Bounds from the last layout are used as they
        /// stand; no pending layout is run.
        /// </summary>
        internal HitTest GetHitTest(int x, int y)
        {
            if (!this.controlBoxBounds.IsEmpty && this.controlBoxBounds.Contains(x, y))
                return HitTest.ControlBoxButton;

            if (this.quickAccessBar != null && this.quickAccessBar.CustomizeButton != null && this.quickAccessBar.CustomizeButton._bounds.Contains(x, y))
                return HitTest.CustomizeButton;

            HitTest hitTest = this.tabLayout.HitTest(x, y);
            if (hitTest == HitTest.None)
                hitTest = this.commandCollectionLayout.HitTest(x, y);
            return hitTest;
        }

        /// <summary>
        /// Creates the painter that draws into the host form's frame. This happens only when the
        /// ribbon is on a form, docked at the top at y=0, HandlesTitleBar is set and the form has a
        /// handle. Glass frames get a GlassFramePainter; others get a FormFramePainter seeded with
        /// activeCaption.
        /// </summary>
        private void AttachFramePainter(bool activeCaption)
        {
            if (this.IsParentedToForm() && this.Dock == DockStyle.Top)
            {
                if (this.Location.Y == 0 && this.HandlesTitleBar && this.hostForm.IsHandleCreated)
                {
                    // Marks the parent form's window with a native property of value 1.
                    // OnSystemColorsChanged removes it before it disposes the painter.
                    if (this.hostForm != null)
                        NativeMethods.SetProp(this.FindParentForm().Handle, global::a.bjq("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"), new IntPtr(1));

                    if (this.IsGlassFrame())
                        this.framePainter = new GlassFramePainter(this.FindParentForm(), this);
                    else
                        this.framePainter = new FormFramePainter(this.FindParentForm(), this, activeCaption);

                    // The caption bar is given its form handle before the painter is sized and
                    // refreshed.
                    this.UpdateCaptionBarHandle();
                    if (this.hostForm != null)
                    {
                        // With a host form, the caption spans the form's client rectangle and the
                        // non-client area is redrawn. The captionBar bounds below are reached only
                        // when hostForm is null.
                        this.framePainter.SetCaptionBounds(this.hostForm.ClientRectangle);
                        this.framePainter.Refresh();
                        this.InvalidateNonClientArea();
                        return;
                    }
                    Rectangle captionBounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, this.captionHeight);
                    this.captionBar.SetBounds(captionBounds);
                }
            }
        }

        /// <summary>
        /// Heights depend on the font and handle state, so they are recomputed once the handle
        /// exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            this.UpdateHeight();
        }

        internal void UpdateHeight()
        {
            this.UpdateHeight(this.ShouldPaintActiveCaption());
        }

        /// <summary>
        /// Recomputes every vertical measure and assigns Height. Any exception is swallowed, which
        /// leaves the fields assigned before the failure in place.
        /// </summary>
        internal void UpdateHeight(bool activeCaption)
        {
            // Skipped while initializing or while layout is suspended. A later call, for example
            // from OnResize or OnHandleCreated, recomputes the values.
            if (this.initializing || this.layoutSuspended)
                return;

            try
            {
                if (this.ShowsCaption())
                {
                    // Starts from the system caption metric, or the tool-window metric for
                    // tool-window borders. It is raised to at least 26, and 4 more are added when
                    // the ribbon draws the form's title bar. A 23-pixel system caption gives 26 +
                    // 4 = 30.
                    int height = SystemInformation.CaptionHeight;
                    if (this.hostForm != null)
                    {
                        if (this.hostForm.FormBorderStyle == FormBorderStyle.FixedToolWindow || this.hostForm.FormBorderStyle == FormBorderStyle.SizableToolWindow)
                            height = SystemInformation.ToolWindowCaptionHeight;
                    }
                    if (height < 26)
                        height = 26;
                    this.captionHeight = height;
                    if (this.IsParentedToForm() && this.HandlesTitleBar)
                        this.captionHeight += 4;
                }
                else
                {
                    this.captionHeight = 0;
                }

                // Item height is the larger of the image height and font height + 3, plus 6. With
                // 16-pixel images and a 15-pixel font this is max(16, 18) + 6 = 24, which gives a
                // default tab strip of 26.
                this.itemHeight = this.imageSize.Height;
                if (!IsDisposed && IsHandleCreated && Font.Height + 3 > this.itemHeight)
                    this.itemHeight = Font.Height + 3;
                this.itemHeight += 6;

                // A customTabHeight of -1 means no custom height was set.
                if (this.customTabHeight != -1)
                    this.tabStripHeight = this.customTabHeight;
                else
                    this.tabStripHeight = this.itemHeight + 2;

                if (this.AreTabsHidden())
                    this.tabStripHeight = 0;

                // Borderless forms never get a caption row. Without a form or frame painter,
                // hidden tabs also remove it.
                Form form = this.FindParentForm();
                if (form != null && form.FormBorderStyle == FormBorderStyle.None)
                {
                    this.captionHeight = 0;
                }
                else if (form == null || this.framePainter == null)
                {
                    if (this.AreTabsHidden())
                        this.captionHeight = 0;
                }

                // Group caption height is Font.Height once a handle exists and 13 before. The
                // result is raised to at least 14, so it is always 14 without a handle.
                this.groupCaptionHeight = IsHandleCreated ? Font.Height : 13;
                if (this.groupCaptionHeight < 14)
                    this.groupCaptionHeight = 14;

                if (!this.minimized)
                {
                    // Continuing the example with ItemRows = 3: the command area is 24 × 3 + 1 +
                    // 15 + 4 = 92, so calculatedHeight is 26 + 92 + 7 = 125 before the caption is
                    // added.
                    int commandsHeight = this.itemHeight * this.ItemRows + 1 + this.groupCaptionHeight + 4;
                    // The command area gets space only when a tab is selected and either ordinary
                    // tabs exist or the selection belongs to a contextual tab. Otherwise only the
                    // strip is counted.
                    if (this.selectedTab != null && (this.tabs.Count > 0 || this.selectedTab.GetContextualTab() is RibbonContextualTab))
                    {
                        this.calculatedHeight = this.tabStripHeight + commandsHeight + 7;
                        this.commandsBounds = new Rectangle(1, this.tabStripHeight + this.captionHeight, ClientRectangle.Width - 2, commandsHeight + 7);
                    }
                    else
                    {
                        this.calculatedHeight = this.tabStripHeight;
                        this.commandsBounds = new Rectangle(1, this.tabStripHeight + this.captionHeight, 0, 0);
                    }
                }
                else
                {
                    // A minimized ribbon keeps the strip plus 2 pixels for the two bottom lines
                    // drawn in PaintRibbon.
                    this.calculatedHeight = this.tabStripHeight + 2;
                    this.commandsBounds = new Rectangle(1, this.tabStripHeight + this.captionHeight, 0, 0);
                }

                if (this.captionBar != null && this.ShowsCaption())
                {
                    Rectangle captionBounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, this.captionHeight);
                    // On glass with a frame painter, the caption bar is narrowed to
                    // GetCaptionWidth.
                    if (this.IsGlassFrame() && this.framePainter != null)
                        captionBounds.Width = this.GetCaptionWidth();
                    this.captionBar.SetBounds(captionBounds);
                }

                // A quick access bar placed below the ribbon adds 26 pixels. It is created here on
                // demand, so later painting finds one.
                if (this.quickAccessPosition == QuickAccessPosition.BelowRibbon)
                {
                    this.calculatedHeight += 26;
                    if (this.quickAccessBar == null)
                        this.quickAccessBar = new RibbonQuickAccessLayout(this);
                }
                // The caption is added last: 125 + 30 gives Height 155 in the running example.
                // OnResize calls back into UpdateHeight only when calculatedHeight and Height
                // differ.
                this.calculatedHeight += this.captionHeight;
                Height = this.calculatedHeight;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the caller's Graphics for a pending tab layout without raising layoutChanged. The
        /// command layout then runs with its own Graphics.
        /// </summary>
        internal Rectangle GetContextualTabBounds(Graphics g, RibbonContextualTab contextualTab)
        {
            if (this.tabLayout != null)
            {
                if (this.needsReLayout)
                {
                    this.LayoutTabs(g, false);
                    this.DoLayoutCommands();
                }
                return this.tabLayout.GetBounds(contextualTab);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Sets the command width and lays commands out, into the popup bounds when minimized, then
        /// raises layoutChanged. If the area has no width or height, nothing runs and the flag
        /// stays set, so the next paint tries again.
        /// </summary>
        private void LayoutCommands(Graphics g)
        {
            this.commandsBounds.Width = this.GetCommandsWidth();
            if (this.commandsBounds.Width > 0 && this.commandsBounds.Height > 0)
            {
                this.needsReLayoutCommands = false;
                if (!this.minimized)
                    this.commandCollectionLayout.ComputeLayout(g, this.commandsBounds);
                else
                    this.commandCollectionLayout.ComputeLayout(g, this.commandCollectionLayout.PopupBounds);

                if (this.layoutChanged != null)
                    this.layoutChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tabs are laid out in a strip below the caption row, or in Rectangle.Empty when hidden,
        /// shifted by tabStripOffset. With no selected tab, the command area is emptied so that
        /// LayoutCommands skips it.
        /// </summary>
        private void LayoutTabs(Graphics g, bool raiseLayoutChanged)
        {
            Rectangle tabsBounds = Rectangle.Empty;
            if (!this.AreTabsHidden())
                tabsBounds = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + this.captionHeight, ClientRectangle.Width, this.tabStripHeight);

            this.needsReLayout = false;
            this.tabLayout.ComputeLayout(g, tabsBounds, this.tabStripOffset);
            if (SelectedTab == null)
                this.commandsBounds = new Rectangle(this.commandsBounds.X, this.commandsBounds.Top, 0, 0);

            if (this.layoutChanged != null && raiseLayoutChanged)
                this.layoutChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// The Graphics exists only for this one layout pass and is disposed at once.
        /// </summary>
        private void DoLayoutCommands()
        {
            using (Graphics g = CreateGraphics())
            {
                this.LayoutCommands(g);
            }
        }

        /// <summary>
        /// Tabs come first because LayoutTabs may empty commandsBounds, which LayoutCommands reads.
        /// </summary>
        private void DoLayout()
        {
            using (Graphics g = CreateGraphics())
            {
                this.LayoutTabs(g, true);
            }
            this.DoLayoutCommands();
        }

        /// <summary>
        /// For a quick access command, the caption bar repaints, and for the two names tested first
        /// the quick access layout resets. The drop-down strip refreshes the command. The four
        /// names in the second test reset the command layout. Any other change only marks it dirty
        /// for the next paint.
        /// </summary>
        internal void OnCommandPropertyChanged(CommandBase command, string propertyName)
        {
            if (this.quickAccessCommands.Contains(command))
            {
                if (this.captionBar != null)
                    this.captionBar.Invalidate();

                if (propertyName == global::a.bjq("ᒿᓒᓜᓒᓋᓕᓎ") || propertyName == global::a.bjq("ᒲᓝᓎᓖᒽᓢᓙᓎ"))
                {
                    if (this.quickAccessBar != null)
                        this.quickAccessBar.ResetLayout();
                }
            }
            if (this.DropDownStrip != null)
                this.DropDownStrip.RefreshCommand(command, false);

            if (propertyName == global::a.bjq("ᒿᓒᓜᓒᓋᓕᓎ") || propertyName == global::a.bjq("ᒮᓗᓊᓋᓕᓎᓍ") || propertyName == global::a.bjq("ᒬᓘᓗᓝᓛᓘᓕ") || propertyName == global::a.bjq("ᒲᓝᓎᓖᒽᓢᓙᓎ"))
            {
                if (this.commandCollectionLayout != null)
                    this.commandCollectionLayout.Reset();
            }
            this.needsReLayoutCommands = true;
            Invalidate();
        }

        /// <summary>
        /// Marks both layouts dirty. resetLayouts also discards the tab and caption layouts.
        /// Invalidate(true) repaints child controls too, and the frame is refreshed for glass
        /// frames.
        /// </summary>
        internal void InvalidateLayout(bool resetLayouts)
        {
            this.needsReLayout = true;
            this.InvalidateCommandsLayout();
            if (resetLayouts)
            {
                if (this.tabLayout != null)
                    this.tabLayout.Reset();
                if (this.captionBar != null)
                    this.captionBar.ResetLayout();
            }
            if (this.captionBar != null)
                this.captionBar.Invalidate();
            Invalidate(true);
            if (this.IsGlassFrame() && this.framePainter != null)
                this.RefreshFrame();
        }

        /// <summary>
        /// Command-only variant; the tab layout stays as it is.
        /// </summary>
        internal void InvalidateCommandsLayout()
        {
            this.needsReLayoutCommands = true;
            Invalidate(true);
        }

        /// <summary>
        /// Sets both flags and resets both layout objects. The caption bar layout is left alone.
        /// </summary>
        internal void ResetLayout()
        {
            this.needsReLayout = true;
            this.needsReLayoutCommands = true;
            if (this.tabLayout != null)
                this.tabLayout.Reset();
            if (this.commandCollectionLayout != null)
                this.commandCollectionLayout.Reset();
            Invalidate(true);
        }

        internal void InvalidateNonClientArea()
        {
            if (this.framePainter != null)
                this.framePainter.InvalidateNonClientArea();
        }

        /// <summary>
        /// Skipped while layout is suspended.
        /// </summary>
        internal void RefreshFrame()
        {
            if (this.framePainter != null && !this.layoutSuspended)
                this.framePainter.Refresh();
        }

        internal bool HasFramePainter
        {
            get { return this.framePainter != null; }
        }

        /// <summary>
        /// The caption bar gets the form handle when the ribbon draws the title bar or when no
        /// caption is shown. It gets IntPtr.Zero when it shows its own separate row. The handle is
        /// zero if the form has no handle yet.
        /// </summary>
        private void UpdateCaptionBarHandle()
        {
            IntPtr formHandle = IntPtr.Zero;
            Form form = this.FindParentForm();
            if (form != null && form.IsHandleCreated)
                formHandle = form.Handle;

            if (this.captionBar != null)
            {
                if (this.ShowsCaption())
                {
                    if (this.IsParentedToForm() && this.HandlesTitleBar)
                    {
                        this.captionBar.SetFormHandle(formHandle);
                        return;
                    }
                    this.captionBar.SetFormHandle(IntPtr.Zero);
                    return;
                }
                this.captionBar.SetFormHandle(formHandle);
            }
        }

        /// <summary>
        /// A separate caption row is used when the caption bar is on and the ribbon cannot merge
        /// with the title bar. That is the case with a glass frame, with no form parent, with
        /// HandlesTitleBar off, or when not docked at the top at y=0.
        /// </summary>
        internal void UpdateCaptionBarMode()
        {
            bool separateCaption = false;
            if (this.showCaptionBar)
            {
                if (this.IsGlassFrame())
                    separateCaption = true;
                else if (!this.IsParentedToForm() || !this.HandlesTitleBar)
                    separateCaption = true;
                else if (Dock != DockStyle.Top || Location.Y != 0)
                    separateCaption = true;
            }
            // Height, layout and frame are redone only when the mode flips. The handle and caption
            // bounds are updated on every call.
            if (separateCaption != this.captionBarVisible)
            {
                if (this.framePainter == null)
                    this.AttachFramePainter(true);
                this.UpdateHeight();
                this.InvalidateCommandsLayout();
                this.InvalidateNonClientArea();
            }
            this.UpdateCaptionBarHandle();
            if (this.captionBar != null && separateCaption)
            {
                Rectangle captionBounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, this.captionHeight);
                this.captionBar.SetBounds(captionBounds);
            }
            this.captionBarVisible = separateCaption;
        }

        /// <summary>
        /// Repaints the ribbon with its children, the quick access bar and the drop-down strip
        /// items.
        /// </summary>
        internal void InvalidateAll()
        {
            Invalidate(true);
            if (this.quickAccessBar != null)
                this.quickAccessBar.Invalidate();
            if (this.DropDownStrip != null)
                this.DropDownStrip.InvalidateItems();
        }
        #endregion

        #region <Commands>
        /// <summary>
        /// Only changes to the quick access collection raise events; other collections are ignored.
        /// </summary>
        internal void OnCommandAdded(CommandBase command, CommandCollection commands)
        {
            if (this.quickAccessCommands == commands)
                this.OnQuickAccessCommandAdded(new CommandEventArgs(command));
        }

        internal void OnCommandRemoved(CommandBase command, CommandCollection commands)
        {
            if (this.quickAccessCommands == commands)
                this.OnQuickAccessCommandRemoved(new CommandEventArgs(command));
        }

        /// <summary>
        /// Closes the drop-down when this command is the one already open, and opens it otherwise.
        /// Nothing happens without a drop-down strip.
        /// </summary>
        internal void ToggleDropDown(DropDownCommand command)
        {
            if (this.DropDownStrip != null)
            {
                if (this.DropDownStrip.GetDroppedCommand() == command)
                {
                    this.CloseDropDown(CommandCloseReason.CloseCalled);
                    return;
                }
                this.DropDownStrip.ShowDropDown(command);
            }
        }

        /// <summary>
        /// Opens a command's drop-down wherever it lives: in a tab that must first be selected, in
        /// a collapsed group, inside a parent drop-down, in the control box menu, or in a visible
        /// group. Disabled or hidden commands are ignored.
        /// </summary>
        internal void ShowCommandDropDown(DropDownCommand command)
        {
            if (!command.Enabled || !command.Visible)
                return;

            // Walks up the parents. The walk stops at a tab, opens a collapsed group and returns,
            // and otherwise ends on the ribbon or on the first parent that is not a tab, group or
            // command.
            IFWindow parent = command.GetParent();
            while (parent != null)
            {
                RibbonTab tab = parent as RibbonTab;
                if (tab != null)
                {
                    if (tab == SelectedTab)
                        break;
                    // Selecting the tab and laying out commands at once makes its group layouts
                    // available for the code that follows.
                    using (Graphics g = CreateGraphics())
                    {
                        SelectedTab = tab;
                        this.LayoutCommands(g);
                    }
                    break;
                }

                RibbonGroup group = parent as RibbonGroup;
                if (group != null)
                {
                    if (this.commandCollectionLayout != null)
                    {
                        RibbonGroupLayout groupLayout = this.commandCollectionLayout.GetGroupLayout(group);
                        if (groupLayout == null)
                            groupLayout = this.commandCollectionLayout.FindGroupLayout(command);

                        // For a collapsed group, droppingCommand tells the strip or popup which
                        // command to open inside it, and is cleared afterwards.
                        if (groupLayout != null && groupLayout.IsCollapsed)
                        {
                            this.droppingCommand = command;
                            if (groupLayout.IsInDropDown() && this.DropDownStrip != null)
                                this.DropDownStrip.DropCommand(this.droppingCommand);
                            else
                                groupLayout.ShowPopup();
                            this.droppingCommand = null;
                            return;
                        }

                        if (groupLayout != null)
                            parent = groupLayout.Group.GetParent();
                        else
                            parent = group.GetParent();
                    }
                    else
                    {
                        parent = group.GetParent();
                    }
                }
                else
                {
                    CommandBase parentCommand = parent as CommandBase;
                    if (parentCommand == null)
                        break;
                    parent = parentCommand.GetParent();
                }
            }

            // A command nested in another drop-down is opened by dropping its parent first.
            // droppingCommand is set only when empty, so across deep nesting the first requested
            // command stays the target.
            DropDownCommand parentDropDown = command.GetParent() as DropDownCommand;
            if (parentDropDown != null)
            {
                if (this.DropDownStrip != null && this.DropDownStrip.GetDroppedCommand() == parentDropDown)
                {
                    this.DropDownStrip.DropCommand(command);
                    return;
                }
                if (this.droppingCommand == null)
                    this.droppingCommand = command;
                this.ShowCommandDropDown(parentDropDown);
                this.droppingCommand = null;
                return;
            }

            // Commands whose parent chain ends on the ribbon open only when they sit in the
            // control box menu.
            if (parent == this)
            {
                bool inControlBoxMenu = false;
                if (this.ControlBoxMenu.LeftCommands.Contains(command) || this.ControlBoxMenu.RightCommands.Contains(command) || this.ControlBoxMenu.BottomCommands.Contains(command))
                    inControlBoxMenu = true;

                if (inControlBoxMenu)
                {
                    if (this.DropDownStrip != null)
                    {
                        this.DropDownStrip.DropCommand(command);
                        return;
                    }
                    if (this.controlBoxButton != null)
                    {
                        if (this.droppingCommand == null)
                            this.droppingCommand = command;
                        this.ShowControlBoxMenu();
                        this.droppingCommand = null;
                    }
                }
                return;
            }

            // Otherwise the command's item layout is searched for in the laid-out groups and
            // dropped if it is a drop-down button. break leaves only the inner loop, so later
            // groups are still scanned.
            foreach (RibbonGroupLayout groupLayout in this.commandCollectionLayout.Groups)
            {
                foreach (RibbonItemLayout itemLayout in groupLayout.Items)
                {
                    if (itemLayout.Item == command)
                    {
                        RibbonDropDownButtonLayout dropDownLayout = itemLayout as RibbonDropDownButtonLayout;
                        if (dropDownLayout != null)
                            dropDownLayout.DropDown(true);
                        break;
                    }
                }
            }
        }
        #endregion

        #region <Overrides>
        /// <summary>
        /// When the ribbon loses focus, an active contextual tab stays active if it lists the
        /// parent form or an ancestor of the form's ActiveControl. Otherwise a tab with listed
        /// controls is switched off. Tabs with no listed controls are left as they are.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            if (this.activeContextualTabs.Count > 0)
            {
                for (int i = 0; i < this.activeContextualTabs.Count; i++)
                {
                    RibbonContextualTab contextualTab = this.activeContextualTabs[i];
                    if (contextualTab.Controls.Contains(this.FindParentForm()))
                    {
                        contextualTab.Active = true;
                    }
                    else
                    {
                        bool inUse = false;
                        for (Control control = this.FindParentForm().ActiveControl; control != null; control = ControlUtils.GetParent(control))
                        {
                            if (contextualTab.Controls.Contains(control))
                            {
                                contextualTab.Active = true;
                                inUse = true;
                                break;
                            }
                        }
                        if (!inUse && contextualTab.Controls.Count > 0)
                        {
                            contextualTab.Active = false;
                            // Stepping back means that if deactivation removes the tab from
                            // activeContextualTabs, the element that slides into index i is not
                            // skipped.
                            i--;
                        }
                    }
                }
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// Left empty so no background erase happens; OnPaint covers the whole client area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With a zero-size client area or a re-entrant call, only base painting runs. A
            // re-entrant call also requests another paint.
            if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0 || this.painting)
            {
                base.OnPaint(e);
                if (this.painting)
                    Invalidate(true);
                return;
            }

            this.painting = true;
            try
            {
                // The host form is looked up at the first paint if it was not set before.
                if (this.hostForm == null)
                    this.SetHostForm(ControlUtils.FindForm(this));

                // The ribbon is rendered into the buffer when buffering is off or no buffer
                // exists. With buffering on, an existing buffer is reused as is until OnResize
                // disposes it.
                if (!this.useRenderBuffer || this.renderBuffer == null)
                {
                    if (this.renderBuffer == null)
                        this.CreateRenderBuffer();
                    this.RenderToBuffer(ClientRectangle);
                }
                if (this.useRenderBuffer && this.renderBuffer != null)
                    this.renderBuffer.Render(e.Graphics);
            }
            catch (Exception ex)
            {
                // Paint errors go to debug output, and the painting flag is still reset below.
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }
            base.OnPaint(e);
            this.painting = false;
        }

        /// <summary>
        /// Runs pending layout with the paint Graphics, fits the quick access bar, then draws the
        /// background, caption, commands, quick access bar, tabs and overlay in that order.
        /// </summary>
        private void PaintRibbon(Graphics g, Rectangle clipRectangle)
        {
            bool layoutUpdated = false;
            if (this.needsReLayout)
            {
                this.LayoutTabs(g, true);
                this.LayoutCommands(g);
                layoutUpdated = true;
            }
            else if (this.needsReLayoutCommands)
            {
                this.LayoutCommands(g);
                layoutUpdated = true;
            }

            // After a layout change, a quick access bar below the ribbon is placed at the command
            // area's bottom-left. It is shrunk step by step until it fits the command width, can
            // shrink no further, or reaches zero width.
            if (layoutUpdated && this.QuickAccessPosition == QuickAccessPosition.BelowRibbon && this.quickAccessBar != null)
            {
                this.quickAccessBar.ComputeLayout(g, this.GetCommandsBounds().X, this.GetCommandsBounds().Bottom);
                while (this.quickAccessBar.TotalWidth > this.GetCommandsBounds().Width)
                {
                    if (!this.quickAccessBar.CanShrink())
                        break;
                    this.quickAccessBar.Shrink(g);
                    if (this.quickAccessBar.TotalWidth <= 0)
                        break;
                }
            }

            // With a command area, everything below the tabs gets a vertical two-color gradient.
            // Otherwise the whole client area is filled with BackgroundColor1.
            if (this.commandsBounds.Width > 0 && this.commandsBounds.Height > 0)
            {
                Rectangle background = new Rectangle(0, this.tabStripHeight + this.captionHeight, ClientRectangle.Width, ClientRectangle.Height - this.tabStripHeight - this.captionHeight);
                if (background.Height > 0 && background.Width > 0)
                {
                    using (Brush brush = new LinearGradientBrush(background, this.colorTable.BackgroundColor1, this.colorTable.BackgroundColor2, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, background);
                    }
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(this.colorTable.BackgroundColor1))
                {
                    if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                        g.FillRectangle(brush, ClientRectangle);
                }
            }

            if (this.ShowsCaption())
            {
                // On glass, caption painting is skipped here once the caption bar holds a form
                // handle.
                if (!this.IsGlassFrame() || this.captionBar.FormHandle == IntPtr.Zero)
                    this.captionBar.Paint(g, true);
            }
            // Tabs and the overlay are drawn after commands, so they end up on top.
            if (!this.minimized)
                this.commandCollectionLayout.Paint(g, clipRectangle);
            if (this.QuickAccessPosition == QuickAccessPosition.BelowRibbon)
                this.quickAccessBar.OnPaint(g, this.colorTable, clipRectangle);
            this.tabLayout.Paint(g, clipRectangle);
            this.PaintOverlay(g);

            // A minimized ribbon draws a border line and a translucent (alpha 120) highlight in
            // the two bottom pixel rows reserved by UpdateHeight.
            if (this.minimized)
            {
                using (Pen borderPen = new Pen(this.colorTable.BorderColor))
                using (Pen highlightPen = new Pen(Color.FromArgb(120, SystemColors.Control)))
                {
                    g.DrawLine(borderPen, ClientRectangle.X, ClientRectangle.Bottom - 2, ClientRectangle.Right - 1, ClientRectangle.Bottom - 2);
                    g.DrawLine(highlightPen, ClientRectangle.X, ClientRectangle.Bottom - 1, ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);
                }
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The buffer was sized for the old client area, so it is dropped and the next paint
            // builds a new one.
            if (this.renderBuffer != null)
            {
                this.renderBuffer.Dispose();
                this.renderBuffer = null;
            }
            // Height is recomputed only when something other than UpdateHeight changed it.
            if (this.calculatedHeight != Height)
                this.UpdateHeight();

            if (this.ShowsCaption())
            {
                if (!this.IsGlassFrame() || !this.IsParentedToForm() || !this.HandlesTitleBar)
                {
                    Rectangle captionBounds = new Rectangle(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, this.captionHeight);
                    this.captionBar.SetBounds(captionBounds);
                }
            }
            this.captionBar.Invalidate();
            this.InvalidateLayout(false);

            // availableWidth leaves a 1-pixel margin on each side, matching commandsBounds, which
            // starts at x=1 with width ClientRectangle.Width - 2.
            this.availableWidth = ClientRectangle.Width - 2;
            this.InvalidateCommandsLayout();

            if (Parent != null)
            {
                // On glass with a bordered form, the window region leaves out the caption rows so
                // the form shows there instead. A 155-pixel ribbon with a 30-pixel caption keeps
                // rows 30 through 154. In every other case with a parent the region is cleared.
                if (this.IsGlassFrame() && this.IsParentedToForm() && this.FindParentForm().FormBorderStyle != FormBorderStyle.None)
                {
                    Rectangle bounds = ClientRectangle;
                    bounds.Y += this.captionHeight;
                    bounds.Height -= this.captionHeight;
                    Region = new Region(bounds);
                    if (!Minimized)
                    {
                        using (Region invalidRegion = new Region(bounds))
                        {
                            this.FindParentForm().Invalidate(invalidRegion);
                        }
                    }
                    else
                        this.FindParentForm().Invalidate();
                    return;
                }
                Region = null;
            }
        }

        /// <summary>
        /// Applies the same caption-excluding region on demand.
        /// </summary>
        internal void ClipCaptionArea()
        {
            Rectangle bounds = ClientRectangle;
            bounds.Y += this.captionHeight;
            bounds.Height -= this.captionHeight;
            Region = new Region(bounds);
        }

        /// <summary>
        /// The font drives item, tab strip and group caption heights, and the tooltip font follows
        /// it.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.UpdateHeight();
            this.InvalidateCommandsLayout();
            this.InvalidateLayout(false);
            if (this.toolTipWindow != null)
                this.toolTipWindow.Font = Font;
        }

        /// <summary>
        /// UpdateCaptionBarMode may attach a frame painter, which UpdateHeight then takes into
        /// account when it sets the caption height.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            this.SetHostForm(ControlUtils.FindForm(this));
            this.SetHostedOnForm(Parent == this.FindParentForm() && Parent != null);
            this.UpdateCaptionBarMode();
            this.UpdateHeight();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            if (this.popupWindow != null)
                this.popupWindow.Invalidate();
        }

        /// <summary>
        /// Moving to or from y=0 changes whether the ribbon can draw the title bar.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            this.UpdateCaptionBarMode();
        }

        /// <summary>
        /// A double-click on the control box closes the host form when the action is Close.
        /// Otherwise, with minimizeOnDoubleClick, a double-click on a tab minimizes the ribbon if
        /// allowMinimize is set, or restores it and clears the tab popup.
        /// </summary>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (this.controlBoxButton != null && this.hostForm != null && this.controlBoxVisible && this.ControlBoxDoubleClickAction == ControlBoxDoubleClickAction.Close)
            {
                Point controlBoxPoint = PointToClient(Cursor.Position);
                if (this.controlBoxBounds.Contains(controlBoxPoint))
                {
                    this.hostForm.Close();
                    return;
                }
            }
            if (this.tabLayout != null && this.minimizeOnDoubleClick)
            {
                Point tabPoint = PointToClient(Cursor.Position);
                RibbonItemLayout layout = this.tabLayout.GetLayoutAt(tabPoint.X, tabPoint.Y);
                if (layout != null && layout.Item != null)
                {
                    if (!Minimized && this.allowMinimize)
                    {
                        Minimized = true;
                        return;
                    }
                    if (Minimized)
                    {
                        Minimized = false;
                        this.SetTabPopup(null);
                    }
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_NCHITTEST = 0x84;
            const int HTTRANSPARENT = -1;

            // Applies only to the non-glass frame painter with the caption bar shown on a bordered
            // form. Points over the caption bar answer HTTRANSPARENT, so the hit test passes to
            // the window beneath in the same thread.
            if (m.Msg == WM_NCHITTEST && this.framePainter != null && this.captionBar != null && !this.IsGlassFrame() && ShowCaptionBar)
            {
                // LParam packs the screen x and y in its low and high words, which Point(int)
                // unpacks.
                Point screenPoint = new Point(m.LParam.ToInt32());
                Point clientPoint = PointToClient(screenPoint);
                if (this.hostForm != null && this.hostForm.FormBorderStyle != FormBorderStyle.None)
                {
                    if (this.captionBar.Bounds.Contains(clientPoint))
                    {
                        m.Result = new IntPtr(HTTRANSPARENT);
                        return;
                    }
                }
            }
            base.WndProc(ref m);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any press clears the focused item. A left press also clears the form's ActiveControl
            // when the ribbon holds focus.
            this.SetFocusedItem(null);
            if (e.Button == MouseButtons.Left)
            {
                if (ContainsFocus && this.FindParentForm() != null)
                    this.FindParentForm().ActiveControl = null;

                if (this.ShowsCaption() && this.captionBar.OnMouseDown(new Point(e.X, e.Y)))
                    return;

                if (ShowControlBoxButton && this.controlBoxButton != null && this.controlBoxBounds.Contains(e.X, e.Y))
                {
                    this.ShowControlBoxMenu();
                    return;
                }
            }
            else if (this.ShowsCaption() && this.captionBar.OnMouseDown(new Point(e.X, e.Y)))
            {
                return;
            }

            // Base MouseDown is raised before the tab, quick access and command layouts. Presses
            // taken by the caption or control box skip it.
            base.OnMouseDown(e);
            if (this.tabLayout.OnMouseDown(e))
                return;

            if (this.quickAccessPosition == QuickAccessPosition.BelowRibbon && this.quickAccessBar != null && this.quickAccessBar.OnMouseDown(new Point(e.X, e.Y), e.Button))
                return;

            // The command area gets the press unless the ribbon is minimized with its popup
            // closed.
            if (!this.minimized || this.IsMinimizedPopupOpen())
                this.commandCollectionLayout.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Presses ending on the caption bar or quick access bar stop there. Both the tab and
            // command layouts get the release, and each clears the pressed item if it handled it.
            base.OnMouseUp(e);
            if (this.ShowsCaption() && this.captionBar.OnMouseUp(new Point(e.X, e.Y), e.Button))
            {
                this.SetPressedItem(null);
                return;
            }
            if (this.quickAccessPosition == QuickAccessPosition.BelowRibbon && this.quickAccessBar != null && this.quickAccessBar.OnMouseUp(new Point(e.X, e.Y), e.Button))
                return;

            if (this.tabLayout != null && this.tabLayout.OnMouseUp(e))
                this.SetPressedItem(null);

            if (this.commandCollectionLayout != null && this.commandCollectionLayout.OnMouseUp(e))
                this.SetPressedItem(null);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Form form = this.FindParentForm();
            // No hot tracking happens while the form lacks focus, unless it is an MDI child.
            if (form == null || !form.ContainsFocus && !form.IsMdiChild)
            {
                base.OnMouseMove(e);
                return;
            }

            // When the caption bar or tab strip takes the move, command hot states are cleared so
            // no group stays highlighted. Without a caption, the control box hot state is tracked
            // through the caption bar.
            if (this.ShowsCaption())
            {
                if (this.captionBar.OnMouseMove(new Point(e.X, e.Y)))
                {
                    this.commandCollectionLayout.SetHotGroup(null);
                    this.commandCollectionLayout.SetHotItem(null);
                    return;
                }
            }
            else
            {
                if (this.controlBoxBounds.Contains(e.X, e.Y))
                {
                    this.captionBar.SetHotItem(this.controlBoxButton);
                    return;
                }
                this.captionBar.SetHotItem(null);
            }

            base.OnMouseMove(e);
            if (this.tabLayout.OnMouseMove(e))
            {
                this.commandCollectionLayout.SetHotGroup(null);
                this.commandCollectionLayout.SetHotItem(null);
                return;
            }
            if (this.quickAccessPosition == QuickAccessPosition.BelowRibbon && this.quickAccessBar != null && this.quickAccessBar.OnMouseMove(new Point(e.X, e.Y)))
                return;

            if (!this.minimized || this.IsMinimizedPopupOpen())
                this.commandCollectionLayout.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clears hot states in the caption, tabs, commands and quick access bar.
            base.OnMouseLeave(e);
            if (this.ShowsCaption())
                this.captionBar.OnMouseLeave();
            this.tabLayout.OnMouseLeave();
            this.commandCollectionLayout.OnMouseLeave();
            if (this.quickAccessBar != null)
                this.quickAccessBar.SetHotItem(null);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Only visibility changes from outside run UpdateVisibility.
            if (!this.settingVisibleInternally)
                this.UpdateVisibility();
            if (this.captionBar != null)
                this.captionBar.ResetLayout();
            // Changing the form's width by one and back forces it through a resize round trip so
            // the non-glass frame is redrawn. The net width is unchanged.
            if (this.framePainter != null && !this.IsGlassFrame() && this.FindParentForm() != null)
            {
                this.FindParentForm().Width += 1;
                this.FindParentForm().Width -= 1;
            }
        }

        /// <summary>
        /// Rebuilds the frame painter for the new colors. It removes the form property, disposes
        /// the old painter, resets nonClientInitialized and attaches a new painter with an active
        /// caption, then recomputes height and layout.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            if (this.framePainter != null)
            {
                if (this.hostForm != null && this.hostForm.IsHandleCreated)
                    NativeMethods.RemoveProp(this.FindParentForm().Handle, global::a.bjq("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"));
                this.framePainter.Dispose();
                this.framePainter = null;
            }
            // Runs before and after attaching, because whether a painter exists changes
            // UpdateHeight's caption rules.
            this.UpdateHeight();
            this.nonClientInitialized = false;
            if (this.hostForm != null)
                this.AttachFramePainter(true);
            if (this.captionBar != null)
                this.captionBar.Invalidate();
            this.UpdateHeight();
            this.ResetLayout();
            this.InvalidateNonClientArea();
            try
            {
                // The width round trip makes OnResize run again; the net width is unchanged.
                // Errors anywhere in this block are swallowed.
                Width += 1;
                Width -= 1;
                if (this.hostForm != null)
                {
                    // On OS major version 6 or higher, the host form's frame is also recalculated
                    // through SetWindowPos.
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        // SWP_NOSIZE | SWP_NOMOVE | SWP_NOACTIVATE | SWP_FRAMECHANGED
                        NativeMethods.SetWindowPos(this.hostForm.Handle, IntPtr.Zero, 0, 0, 0, 0, 0x33u);
                        this.hostForm.ResumeLayout();
                    }
                    this.hostForm.Invalidate(true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// While settingVisibleInternally is set, userVisible keeps the last value set from
        /// outside.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!this.settingVisibleInternally)
                this.userVisible = value;
            base.SetVisibleCore(value);
        }
        #endregion

        #region <Events>
        /// <summary>
        /// Handlers are stored in the inherited Events list under the EventCommandDropDownClosing
        /// key, not in a field of their own.
        /// </summary>
        [Description("Occurs when the drop-down window of one of the commands is about to be closed.")]
        public event DropDownClosingEventHandler CommandDropDownClosing
        {
            add { this.Events.AddHandler(EventCommandDropDownClosing, value); }
            remove { this.Events.RemoveHandler(EventCommandDropDownClosing, value); }
        }

        /// <summary>
        /// Protected virtual, so subclasses can intercept. With no handler attached, nothing
        /// happens.
        /// </summary>
        protected virtual void OnCommandDropDownClosing(DropDownClosingEventArgs e)
        {
            DropDownClosingEventHandler handler = this.Events[EventCommandDropDownClosing] as DropDownClosingEventHandler;
            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs when the drop-down window of one of the commands is closed.")]
        public event CommandEventHandler CommandDropDownClosed
        {
            add { this.Events.AddHandler(EventCommandDropDownClosed, value); }
            remove { this.Events.RemoveHandler(EventCommandDropDownClosed, value); }
        }

        protected virtual void OnCommandDropDownClosed(CommandEventArgs e)
        {
            CommandEventHandler handler = this.Events[EventCommandDropDownClosed] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs when the drop-down window of one of the commands is opening.")]
        public event CommandCancelEventHandler CommandDropDownOpening
        {
            add { this.Events.AddHandler(EventCommandDropDownOpening, value); }
            remove { this.Events.RemoveHandler(EventCommandDropDownOpening, value); }
        }

        /// <summary>
        /// Handlers receive the CommandCancelEventArgs that the caller passed in, and the caller
        /// can read its state after this returns.
        /// </summary>
        protected virtual void OnCommandDropDownOpening(CommandCancelEventArgs e)
        {
            CommandCancelEventHandler handler = this.Events[EventCommandDropDownOpening] as CommandCancelEventHandler;
            if (handler != null)
                handler(this, e);
        }

        [Description("Occurs when the drop-down window of one of the commands is opened.")]
        public event CommandEventHandler CommandDropDownOpened
        {
            add { this.Events.AddHandler(EventCommandDropDownOpened, value); }
            remove { this.Events.RemoveHandler(EventCommandDropDownOpened, value); }
        }

        protected virtual void OnCommandDropDownOpened(CommandEventArgs e)
        {
            CommandEventHandler handler = this.Events[EventCommandDropDownOpened] as CommandEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Handlers are kept in the Events list under EventCommandClick.
        /// </summary>
        [Description("Occurs when the user clicks on a Command.")]
        public event CommandEventHandler CommandClick
        {
            add { this.Events.AddHandler(EventCommandClick, value); }
            remove { this.Events.RemoveHandler(EventCommandClick, value); }
        }
        #endregion

	}


	#endregion

}
