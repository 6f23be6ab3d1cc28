/*
 * Ribbon members written against another layout model: tab header groups and hit tests, a
 * backstage view, shadow and hook window objects, layout requests, the title bar painted by the
 * ribbon itself, and the control's mouse, size, font, parent and location events handled with
 * that model's strip, tab and group objects, its body and header layout (_DrawTo_*) and its paint
 * from a back buffer.
 * The built ribbon does these through its tab row (tabStrip), its tab content (tabContent), its title bar
 * (titleBar), its quick access toolbar (quickAccessBar) and its menus; the file is left out of the build.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {

        /// <summary>
        /// Sends a mouse-up at screen point (x, y) to ActiveChild. Returns whatever
        /// ActiveChild.ChildOnMouseUp returns, and false when there is no ActiveChild.
        /// </summary>
        internal bool DoMouseUp(MouseButtons button, int x, int y)
        {
            if (ActiveChild != null)
            {
                // x and y are screen coordinates, so they are converted into ActiveChild's client
                // space before the event args are built.
                Point point = ActiveChild.PointToClient(new Point(x, y));
                // The synthesized event always reports one click and a wheel delta of zero.
                MouseEventArgs args = new MouseEventArgs(button, 1, point.X, point.Y, 0);
                return ActiveChild.ChildOnMouseUp(args);
            }
            return false;
        }

        /// <summary>
        /// The mouse-down counterpart of DoMouseUp, returning ActiveChild.ChildOnMouseDown's
        /// result, or false when there is no ActiveChild.
        /// </summary>
        internal bool DoMouseDown(MouseButtons button, int x, int y)
        {
            if (ActiveChild != null)
            {               
                Win32.MSG msg;
                msg = new Win32.MSG();
                Win32.PeekMessage(ref msg, IntPtr.Zero, 0x0200u, 0x020Du);
                // As in DoMouseUp, the screen point is translated to ActiveChild's client
                // coordinates.
                Point point = ActiveChild.PointToClient(new Point(x, y));
                MouseEventArgs args = new MouseEventArgs(button, 1, point.X, point.Y, 0);
                return ActiveChild.ChildOnMouseDown(args);
            }
            return false;
        }

        /// <summary>
        /// Paints in layers, so later steps cover earlier ones: the minimized or user-expanded
        /// layout first, then the background under the ribbon, the window frame, tabs, the toolbar
        /// below the ribbon, the base group, OnPaint2 and finally the backstage bottom lines.
        /// Reordering these steps changes which layer ends up on top.
        /// </summary>
        private void PaintTitleBar(Graphics g, Rectangle background)
        {
            if (Minimized)
            {
                // The minimized state uses the other PaintTitleBar overload with true before Paint
                // runs.
                PaintTitleBar(g, true);
                Paint(g);
                
                // While rootNode is null, the minimized path returns here and the background,
                // tabs, toolbar and base group are not painted. OnResize sets rootNode to null on
                // every resize.
                if (rootNode == null) return;
                
                // The toolbar is shrunk until it fits. Example: a toolbar 320 wide in a LayoutArea
                // 300 wide calls Shrink until Width is at most 300, or stops early when
                // hasCollapsedItem returns false or Width drops to zero or below.
                if (QuickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessToolbar != null)
                {
                    quickAccessToolbar.ComputeLayout(g, LayoutArea.X, LayoutArea.Bottom);
                    while (quickAccessToolbar.Width > LayoutArea.Width)
                    {
                        if (!quickAccessToolbar.hasCollapsedItem())
                        {
                            break;
                        }
                        quickAccessToolbar.Shrink(g);
                        if (quickAccessToolbar.Width <= 0) { break; }
                    }
                }
            }
            else if (ribbonExpandedByUser)
            {
                // When the user has expanded the ribbon, Paint and the same toolbar fitting run,
                // but there is no rootNode check and no title-bar overload call.
                Paint(g);

                if (QuickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessToolbar != null)
                {
                    quickAccessToolbar.ComputeLayout(g, LayoutArea.X, LayoutArea.Bottom);
                    while (quickAccessToolbar.Width > LayoutArea.Width)
                    {
                        if (!quickAccessToolbar.hasCollapsedItem())
                        {
                            break;
                        }
                        quickAccessToolbar.Shrink(g);
                        if (quickAccessToolbar.Width <= 0) { break; }
                    }
                }
            }

            // Paint the area under the ribbon control to solve a problem when the background is an image.
            if (backgroundBottomRect.Width > 0 && backgroundBottomRect.Height > 0)
            {
                // bottomRect starts below both caption heights. Example: captionBarHeight 24,
                // defaultCaptionBarHeight 30 and a client height of 150 give Y = 54 and Height =
                // 96. A zero or negative result is skipped by the next check.
                Rectangle bottomRect = new Rectangle(0, captionBarHeight + defaultCaptionBarHeight, ClientRectangle.Width, ClientRectangle.Height - captionBarHeight - defaultCaptionBarHeight);

                if (bottomRect.Height > 0 && bottomRect.Width > 0)
                {
                    // A vertical gradient between the two appearance colors fills only the area
                    // below the captions.
                    using (Brush brush = new LinearGradientBrush(bottomRect, appearance.B, appearance.A, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, bottomRect);
                    }
                }
            }
            else
            {
                //Prevent anything is painted when Rectangle is not valid.
                if (ClientRectangle.Width > 0 && ClientRectangle.Height > 0)
                {
                    // With no valid backgroundBottomRect, the whole client area is filled with a
                    // single color instead.
                    using (Brush brush = new SolidBrush(appearance.B))
                    {
                        g.FillRectangle(brush, ClientRectangle);
                    }
                }
            }

            if (HasActiveForm)
            {
                // The frame is colored here unless this is an MDI child whose ribbonStrip already
                // has a non-client handle.
                if (!IsMDIChild || ribbonStrip.NonClientHandle() == IntPtr.Zero)
                {
                    ribbonStrip.ColorRibbonWindowFrame(g, true, true);
                }
            }

            
            // Tabs are not painted while the backstage is active.
            if (!this.activeBackstage)
            {
                ribbonTabs.Paint(g, background);
            }

            // This call does not test quickAccessToolbar for null the way the layout code above
            // does, so the toolbar must exist whenever the position is BelowRibbon.
            if (QuickAccessPosition == QuickAccessPosition.BelowRibbon)
            {
                quickAccessToolbar.OnPaint(g, appearance, background);
                
            }

            // The base group is painted after the tabs, so it is drawn over them wherever they
            // overlap.
            if (!ribbonBaseGroup.IsEmpty())
            {
                ribbonBaseGroup.Paint(g, background);
            }

            // OnPaint2 runs after all ribbon parts, so anything it draws lies on top of them.
            OnPaint2(g);            

            // With the backstage open and the toolbar above the ribbon, two one-pixel lines are
            // drawn along the bottom edge.
            if (this.activeBackstage && QuickAccessPosition == QuickAccessPosition.AboveRibbon)
            {
                // An MDI child using this visual style gets no bottom lines at all.
                if (this.IsMDIChild && this.VisualStyle == VisualStyle.Office2010) return;
                Color sideBarColor2010 = appearance.F;
                // The default border color is the system control color at alpha 120 out of 255.
                // The style tested below replaces both colors with appearance.H.
                Color borderColor2010 = Color.FromArgb(120, System.Drawing.SystemColors.Control);
                if (this.VisualStyle == VisualStyle.Office2010)
                {
                    sideBarColor2010 = appearance.H;
                    borderColor2010 = appearance.H;
                }

                Pen sideBarPen = new Pen(sideBarColor2010);
                Pen borderPen = new Pen(borderColor2010);

                // The side-bar line goes on the second-to-last pixel row and the border line on
                // the last row. Both span from ClientRectangle.X to Right - 1.
                g.DrawLine(sideBarPen, ClientRectangle.X, ClientRectangle.Bottom - 2, ClientRectangle.Right - 1, ClientRectangle.Bottom - 2);
                g.DrawLine(borderPen, ClientRectangle.X, ClientRectangle.Bottom - 1, ClientRectangle.Right - 1, ClientRectangle.Bottom - 1);

                sideBarPen.Dispose();
                borderPen.Dispose();
            }
        }

        /// <summary>
        /// Change region used by MDIChild.
        /// </summary>
        internal void ApplyMdiRegion()
        {
            // Computes the same clipping rectangle as the MDI branch of OnResize, but only sets
            // Region and repaints nothing. Both computations must be changed together.
            Rectangle rectMDI = ClientRectangle;
            rectMDI.Y += defaultCaptionBarHeight;
            rectMDI.Height -= defaultCaptionBarHeight;

            if (this.VisualStyle == VisualStyle.Office2010 && this.ShowCaptionBar)
            {
                rectMDI.Y += captionBarHeight;
                rectMDI.Height -= captionBarHeight;
            }

            Region region = new Region(rectMDI);
            this.Region = region;
        }

        /// <summary>
        /// The pushed item. The previous item is un-pushed before the new one is pushed, so at most
        /// one item tracked here is Pushed. Assigning the current value does nothing.
        /// </summary>
        internal RibbonItem Target
        {
            get
            {
                return _target;
            }
            set
            {
                if (_target != value)
                {
                    if (_target != null)
                    {
                        _target.Pushed = false;
                    }
                    _target = value;
                    if (_target != null)
                    {
                        _target.Pushed = true;
                    }

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Zero when no tab is laid out.
        /// </summary>
        internal int GroupLayoutCount
        {
            get
            {
                if (_currentRibbonTabInfo != null)
                    return _currentRibbonTabInfo.GroupLayouts.Count;
                return 0;
            }
        }

        /// <summary>
        /// Returns Empty before the handle exists, because layout needs CreateGraphics. A stale
        /// header layout is rebuilt together with the body before the bounds are read, so callers
        /// get positions that match the current state.
        /// </summary>
        internal Rectangle GetTabHeaderGroupBounds(RibbonTab tab)
        {
            if (!IsHandleCreated)
            {
                return Rectangle.Empty;
            }

            if (_invalidateRibbonTabLayout)
            {
                _DrawTo();
                _InnerDrawRibbon();
            }

            RibbonTabHeaderGroup ribbonTabHeaderGroup = _ribbonTabHeaders.GetTabHeaderGroup(tab);
            if (ribbonTabHeaderGroup != null)
            {
                return ribbonTabHeaderGroup.Bounds;
            }
            else
            {
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// When a contextual tab turns inactive outside design mode, it leaves the active header
        /// list, headers and layout are invalidated, and a new selected tab is computed if the
        /// selected tab belonged to it. Otherwise the tab is shown, which covers active tabs and
        /// every tab in design mode. In that case the tab must belong to ContextualTabs, it is
        /// added once, and a selection is computed only if nothing is selected. The shadow is
        /// refreshed in both cases.
        /// </summary>
        internal void OnContextualTabVisibleChanged(RibbonContextualTab contextualTab)
        {
            if (!contextualTab.Active && !DesignMode)
            {
                if (_activeContextualTabHeadersGroups.Contains(contextualTab))
                {
                    _activeContextualTabHeadersGroups.Remove(contextualTab);
                    this._ribbonTabHeaders.InvalidateHeaders();
                    this._captionArea.InvalidateTabsHeader();
                    // Headers were invalidated just above, so the false argument avoids
                    // invalidating them again.
                    _InvalidateLayout(false);
                    if (contextualTab.Tabs.Contains(selectedTab))
                    {
                        SelectFirstVisibleTab();
                    }
                }
            }
            else
            {
                if (!ContextualTabs.Contains(contextualTab))
                {
                    return;
                }

                // Prevents a tab from appearing twice in the header list when it is reported
                // visible repeatedly.
                if (!_activeContextualTabHeadersGroups.Contains(contextualTab))
                {
                    _activeContextualTabHeadersGroups.Add(contextualTab);
                }

                this._ribbonTabHeaders.InvalidateHeaders();
                if (this._captionArea != null)
                    this._captionArea.InvalidateTabsHeader();
                // Selection is computed only when nothing is selected, so showing a contextual tab
                // does not take the selection from the current tab.
                if (this.selectedTab == null)
                {
                    SelectFirstVisibleTab();
                }
                _InvalidateLayout(false);
                this.InvalidateTabLayout();
            }

            if (_shadow != null)
            {
                _shadow.Refresh(false);
            }
        }

        /// <summary>
        /// When asked, the tab is registered in the ribbon's designer container under its name, and
        /// an empty Key takes the Name. After its state is refreshed, a tab that turned inactive is
        /// switched back on if the hook form itself, or the focused control or one of its
        /// ancestors, is among the tab's associated controls. An active tab is routed to the
        /// visibility handler.
        /// </summary>
        internal void OnContextualTabActiveChanged(RibbonContextualTab contextualTab, bool addToContainer)
        {
            if (addToContainer && Container != null && contextualTab.Container == null)
            {
                if (contextualTab.Name != null && contextualTab.Name.Length > 0)
                {
                    Container.Add(contextualTab, contextualTab.Name);
                }
                else
                {
                    Container.Add(contextualTab);
                }

                if (contextualTab.Key.Length == 0)
                {
                    contextualTab.Key = contextualTab.Name;
                }
            }

            contextualTab.RefreshState();

            if (!contextualTab.Active && !DesignMode)
            {
                if (GetHookForm() != null)
                {
                    if (contextualTab.Controls.Contains(GetHookForm()))
                    {
                        contextualTab.Active = true;
                    }
                    else
                    {
                        // Walks from the form's focused control up its parent chain using
                        // RibbonUtilities.GetParent, stopping at the first control the tab is
                        // associated with.
                        Control tempC = GetHookForm().ActiveControl;
                        while (tempC != null)
                        {
                            if (contextualTab.Controls.Contains(tempC))
                            {
                                contextualTab.Active = true;
                                break;
                            }
                            tempC = RibbonUtilities.GetParent(tempC);
                        }
                    }
                }
            }
            else
            {
                OnContextualTabVisibleChanged(contextualTab);
            }
        }

        /// <summary>
        /// Optionally removes the tab from its designer container and clears its state. The tab is
        /// deactivated unless IsSkip says otherwise. If it was in the active header list it is
        /// removed and the selection is recomputed when needed. Headers are invalidated again after
        /// the conditional, so they refresh even for a tab that was never listed. Finally a full
        /// layout and a full shadow refresh follow.
        /// </summary>
        internal void OnContextualTabRemoved(RibbonContextualTab contextualTab, bool removeFromContainer)
        {
            if (removeFromContainer && contextualTab.Container != null)
            {
                contextualTab.Container.Remove(contextualTab);
            }

            contextualTab.ClearState();
            if (!contextualTab.IsSkip())
            {
                contextualTab.Active = false;
            }
            if (_activeContextualTabHeadersGroups.Contains(contextualTab))
            {
                _activeContextualTabHeadersGroups.Remove(contextualTab);
                this._ribbonTabHeaders.InvalidateHeaders();
                _captionArea.InvalidateTabsHeader();
                _InvalidateLayout(false);
                if (contextualTab.Tabs.Contains(selectedTab))
                {
                    SelectFirstVisibleTab();
                }
            }
            this._ribbonTabHeaders.InvalidateHeaders();
            if (_captionArea != null)
                _captionArea.InvalidateTabsHeader();
            InvalidateRibbonLayout();
            RefreshShadow(true);
        }

        /// <summary>
        /// Checks areas in priority order: control box button, then the quick access customize
        /// button, then the tab headers. Earlier checks win where areas overlap. A header result of
        /// TabBodyElement is refined by the current tab's own hit test into the specific body
        /// element.
        /// </summary>
        internal HitTest _GetHitTest(int x, int y)
        {
            if (!_controlBoxButtonBounds.IsEmpty && _controlBoxButtonBounds.Contains(x, y))
            {
                return HitTest.ControlBoxButton;
            }

            if (_ribbonQuickAccessToolbar != null && _ribbonQuickAccessToolbar.CustomizeButton != null &&
                _ribbonQuickAccessToolbar.CustomizeButton.ClientBounds.Contains(x, y))
            {
                return HitTest.CustomizeButton;
            }

            HitTest result = _ribbonTabHeaders.HitTest(x, y);

            if (result == HitTest.TabBodyElement)
            {
                result = _currentRibbonTabInfo.HitTest(x, y);
            }

            return result;
        }

        /// <summary>
        /// The screen point is converted to the application menu window's client coordinates. The
        /// result is 0 when that window is not open.
        /// </summary>
        internal int GetControlBoxHeight(Point pt)
        {
            if (GetApplicationMenuWindow() != null)
            {
                Point point = GetApplicationMenuWindow().PointToClient(pt);
                return GetApplicationMenuWindow().GetControlBoxHeight(point);
            }

            return 0;
        }

        /// <summary>
        /// A shadow is created only when the ribbon is docked at the top at Y 0, lies in the
        /// non-client region, handles the title bar and the hook window has a handle. A window
        /// property with value 1 is set on the hook form. A classic frame gets a Shadow; otherwise
        /// a WinVistaShadow receives the DWM flags. The hook region and caption bounds are then set
        /// up from the hook window's client rectangle.
        /// </summary>
        private void _CreateShadow(bool checkDwm, bool showShadow)
        {
            if (IsNonClientRegionContained && Dock == DockStyle.Top)
            {
                if ((Location.Y == 0) && this.HandlesTitleBar && _hookWindow.IsHandleCreated)
                {
                    if (_hookWindow != null)
                        NativeMethods.SetWindowProperty(GetHookForm().Handle, global::StringDecoder.Decode("ᒳᓊᓗᓞᓜᓈᒻᓒᓋᓋᓘᓗ"), new IntPtr(1));

                    if (IsClassicFrame())
                    {
                        _shadow = new Shadow(GetHookForm(), this);
                    }
                    else
                    {
                        _shadow = new WinVistaShadow(GetHookForm(), this, checkDwm, showShadow);
                    }
                    _SetupHookRegion();
                    if (_hookWindow != null)
                    {
                        _shadow.SetCaptionBounds(_hookWindow.ClientRectangle);
                        _shadow.Refresh(false);
                        UpdateHookCaptionBounds();
                    }
                    else
                    {
                        Rectangle rct = ClientRectangle;
                        Rectangle captionBounds = new Rectangle(rct.X, ClientRectangle.Y, ClientRectangle.Width, _titleBarHeight);
                        _captionArea.SetCaptionBounds(captionBounds);
                    }
                }
            }
        }

        /// <summary>
        /// e is compared against fixed property names. For a quick access command, the caption
        /// groups are invalidated, and two of the names also invalidate the toolbar groups. The
        /// active popup and, for backstage commands, the application menu items are relaid out. A
        /// change to the last hot command triggers a full layout invalidation, with header
        /// invalidation for only one name. Other commands get a deferred body layout, and only for
        /// four names. The body is always flagged and repainted.
        /// </summary>
        internal void _RequestLayout(CommandBase cmd, string e)
        {
            if (quickAccessCommands.Contains(cmd))
            {
                if (_captionArea != null)
                {
                    _captionArea.InvalidateTabsGroups();
                }

                if (e == global::StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ") || e == global::StringDecoder.Decode("ᒲᓝᓎᓖᒽᓢᓙᓎ"))
                {
                    if (_ribbonQuickAccessToolbar != null)
                        this._ribbonQuickAccessToolbar.InvalidateGroups();
                }
            }

            if (GetActivePopup() != null)
            {
                GetActivePopup().InvalidateLayout(cmd, false);
            }
            if (GetApplicationMenuWindow() != null
                && this.BackstageMenu.Commands.Contains(cmd))
            {
                GetApplicationMenuWindow().InvalidateItems();
            }

            if (_lastHotCommand == cmd)
            {
                _InvalidateLayout(e == global::StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ"));
                RefreshShadow(false);
            }
            else if (e == global::StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ")
                     || e == global::StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᓍ")
                     || e == global::StringDecoder.Decode("ᒬᓘᓗᓝᓛᓘᓕ")
                     || e == global::StringDecoder.Decode("ᒲᓝᓎᓖᒽᓢᓙᓎ"))
            {
                if (_currentRibbonTabInfo != null)
                {
                    _currentRibbonTabInfo.LayoutDeferred();
                }
            }

            _invalidateRibbon = true;

            Invalidate();
        }

        /// <summary>
        /// Flags only the header layout and invalidates the backstage view layout, if one is open.
        /// </summary>
        internal void _InvalidateLayout()
        {
            _invalidateRibbonTabLayout = true;

            if (_backstageView != null)
            {
                _backstageView.InvalidateLayout();
            }

            Invalidate();
        }

        /// <summary>
        /// Repaints the children too. A classic frame with title bar content also needs a full
        /// shadow refresh, since the frame is drawn there.
        /// </summary>
        internal void InvalidateWithShadow()
        {
            Invalidate(true);
            if (IsClassicFrame() && AllowsTitleBarContent() && _shadow != null)
            {
                RefreshShadow(true);
            }
        }

        /// <summary>
        /// Flags both layouts, with the body flag set through InvalidateTabLayout. Headers are
        /// reset only when asked; caption groups always are. On a classic frame with a shadow,
        /// clearing NonClientBounds makes the header bounds get recomputed before the full shadow
        /// refresh.
        /// </summary>
        internal void _InvalidateLayout(bool invalidateHeaders)
        {
            _invalidateRibbonTabLayout = true;
            InvalidateTabLayout();
            if (invalidateHeaders)
            {
                if (_ribbonTabHeaders != null)
                {
                    _ribbonTabHeaders.InvalidateHeaders();
                }
                if (_captionArea != null)
                {
                    _captionArea.InvalidateTabsHeader();
                }
            }
            if (_captionArea != null)
            {
                _captionArea.InvalidateTabsGroups();
            }
            Invalidate();
            if (IsClassicFrame() && AllowsTitleBarContent() && _shadow != null)
            {
                if (_ribbonTabHeaders != null)
                {
                    _ribbonTabHeaders.NonClientBounds = Rectangle.Empty;
                }
                RefreshShadow(true);
            }
        }

        internal void UpdateHookCaptionBounds()
        {
            if (_shadow != null)
            {
                _shadow.InvalidateNonClientArea();
            }
        }

        internal bool HasShadow
        {
            get
            {
                return _shadow != null;
            }
        }

        /// <summary>
        /// The hook handle stays IntPtr.Zero until the hook form has a handle. With title bar
        /// content allowed, the caption area gets the handle only when the ribbon lies in the
        /// non-client region and handles the title bar, and IntPtr.Zero otherwise. Without title
        /// bar content it always gets the handle.
        /// </summary>
        private void _SetupHookRegion()
        {
            IntPtr hookHandle = IntPtr.Zero;
            if (GetHookForm() != null && GetHookForm().IsHandleCreated)
            {
                hookHandle = GetHookForm().Handle;
            }

            if (_captionArea != null)
            {
                if (AllowsTitleBarContent())
                {
                    if (IsNonClientRegionContained && HandlesTitleBar)
                    {
                        _captionArea.SetupHookRegion(hookHandle);
                    }
                    else
                    {
                        _captionArea.SetupHookRegion(IntPtr.Zero);
                    }
                }
                else
                {
                    _captionArea.SetupHookRegion(hookHandle);
                }
            }
        }

        /// <summary>
        /// The shadow should show only when _showShadow is set and the frame is classic, the ribbon
        /// is not both non-client and handling the title bar, or it is not docked at the top at Y
        /// 0. When the desired state changes, a missing shadow is created and the height, tab
        /// layout and non-client area are refreshed. The last state is remembered so repeated calls
        /// skip that work.
        /// </summary>
        internal void OnRibbonWindowTextChanged()
        {
            bool showShadow = false;
            if (_showShadow)
            {
                if (IsClassicFrame())
                {
                    showShadow = true;
                }
                else if (!IsNonClientRegionContained || !HandlesTitleBar)
                {
                    showShadow = true;
                }
                else if (Dock != DockStyle.Top || Location.Y != 0)
                {
                    showShadow = true;
                }
            }

            if (showShadow != _shadowShown)
            {
                if (_shadow == null)
                {
                    _CreateShadow(true, false);
                }
                UpdateHeight();
                InvalidateTabLayout();
                UpdateHookCaptionBounds();
            }

            _SetupHookRegion();

            if (_captionArea != null)
            {
                if (showShadow)
                {
                    Rectangle rct = ClientRectangle;
                    Rectangle captionBounds = new Rectangle(rct.X, ClientRectangle.Y, ClientRectangle.Width, _titleBarHeight);
                    _captionArea.SetCaptionBounds(captionBounds);
                }
            }

            _shadowShown = showShadow;
        }

        /// <summary>
        /// The quick access toolbar is repainted only when the command is on it; the active popup
        /// always refreshes its items.
        /// </summary>
        internal void InvalidateCommand(CommandBase command)
        {
            Invalidate(true);
            if (_ribbonQuickAccessToolbar != null && QuickAccessCommands.Contains(command))
            {
                _ribbonQuickAccessToolbar.Invalidate(false);
            }
            if (GetActivePopup() != null)
            {
                GetActivePopup().InvalidateItems();
            }
        }

        internal void InvalidateCommands()
        {
            Invalidate(true);
            if (_ribbonQuickAccessToolbar != null)
            {
                _ribbonQuickAccessToolbar.Invalidate(false);
            }
            if (GetActivePopup() != null)
            {
                GetActivePopup().InvalidateItems();
            }
        }

        /// <summary>
        /// Visualization state is cleared first. The Closing handler can cancel, in which case the
        /// view is kept, but the backstage is still marked inactive and the layout is invalidated
        /// either way.
        /// </summary>
        internal void CloseBackstage()
        {
            if (_backstageView != null)
            {
                InvokeVisualizationEvents(null);
                CancelEventArgs cancelArgs = new CancelEventArgs();
                OnBackstageClosing(cancelArgs);
                if (!cancelArgs.Cancel)
                {
                    SetBackstageView(null);
                    EventArgs closedArgs = new EventArgs();
                    OnBackstageClosed(closedArgs);
                }
                SetBackstageActive(false);
                _InvalidateLayout(false);
            }
        }

        /// <summary>
        /// Stale headers are laid out first so the backstage header bounds are current. The 'as'
        /// cast yields null when the header group for the backstage menu is not a
        /// BackstageTabHeaderGroup.
        /// </summary>
        internal void ToggleBackstage()
        {
            if (_ribbonTabHeaders != null)
            {
                if (_invalidateRibbonTabLayout)
                {
                    _DrawTo();
                }
                ToggleBackstage(_ribbonTabHeaders.GetTabHeaderGroup(this.BackstageMenu) as BackstageTabHeaderGroup);
            }
        }

        /// <summary>
        /// Focus is cleared and any popup is closed before the backstage opens or closes. Opening
        /// can be canceled by the Opening handler. A view that fails to show is disposed and never
        /// stored. On a classic frame the header rectangle is raised one pixel before it is passed
        /// to Show.
        /// </summary>
        internal void ToggleBackstage(BackstageTabHeaderGroup header)
        {
            SetFocusedItem(null);
            if (GetActivePopup() != null)
            {
                SetActivePopup(null);
            }

            if (_backstageView == null)
            {
                CancelEventArgs cancelArgs = new CancelEventArgs();
                OnBackstageOpening(cancelArgs);
                if (!cancelArgs.Cancel)
                {
                    BackstageView view = new BackstageView(this, this.BackstageMenu);
                    view.VisualStyle = this.VisualStyle;
                    Rectangle headerBounds = header.Bounds;
                    if (IsClassicFrame())
                    {
                        headerBounds.Y -= 1;
                    }
                    if (view.Show(headerBounds))
                    {
                        SetBackstageView(view);
                        EventArgs openedArgs = new EventArgs();
                        OnBackstageOpened(openedArgs);
                        if (_focusBackstageOnOpen)
                        {
                            FocusBackstage();
                        }
                    }
                    else
                    {
                        view.Dispose();
                    }
                }
                _InvalidateLayout(false);
            }
            else
            {
                CloseBackstage();
            }
        }

        /// <summary>
        /// Acts only while a popup is open. Toggling the command that is already dropped closes all
        /// drop-downs; any other command toggles its submenu inside the popup.
        /// </summary>
        internal void ToggleDropDownCommand(DropDownCommand command)
        {
            if (GetActivePopup() != null)
            {
                if (GetActivePopup().GetDroppedCommand() == command)
                {
                    CloseDropDowns(CommandCloseReason.CloseCalled);
                }
                else
                {
                    GetActivePopup().ToggleSubMenu(command);
                }
            }
        }

        /// <summary>
        /// Screen coordinates are converted to the application menu window's client coordinates,
        /// and the event is built with a click count of 1 and zero wheel delta. The result is false
        /// when no menu window is open.
        /// </summary>
        internal bool RaiseControlBoxMenuMouseDown(MouseButtons buttons, int x, int y)
        {
            if (GetApplicationMenuWindow() != null)
            {
                Point pt = GetApplicationMenuWindow().PointToClient(new Point(x, y));
                System.Windows.Forms.MouseEventArgs e = new System.Windows.Forms.MouseEventArgs(buttons, 1, pt.X, pt.Y, 0);
                return GetApplicationMenuWindow().RaiseControlBoxMouseDown(e);
            }

            return false;
        }

        /// <summary>
        /// A stored width of zero or less means no explicit width. The client width minus the body
        /// margins is then used, so an 800 px wide control with left and right margins of 3 yields
        /// 794.
        /// </summary>
        internal int BodyWidth
        {
            get
            {
                if (_bodyWidth <= 0)
                {
                    return ClientRectangle.Width - BodyMargin.Left - BodyMargin.Right;
                }
                return _bodyWidth;
            }
        }

        /// <summary>
        /// On a change, the old hot item is told UnHot, cleared and sent a mouse-leave if it is
        /// mouse-aware. The new item is sent a mouse-enter before its focusability is checked, so a
        /// non-focusable item receives the enter notification but is stored as no hot item.
        /// Visualization events then fire with whatever was stored, which may be null.
        /// </summary>
        internal RibbonItem HotItem
        {
            get
            {
                return _ribbonItemHot;
            }
            set
            {
                if (_ribbonItemHot != value)
                {
                    if (_ribbonItemHot != null)
                    {
                        _ribbonItemHot.UnHot();
                        _ribbonItemHot.Hot = false;

                        if (_ribbonItemHot.Item is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)_ribbonItemHot.Item).InvokeMouseLeave();
                        }
                    }

                    if (value != null)
                    {
                        if (value.Item is IMouseEventTarget)
                        {
                            ((IMouseEventTarget)value.Item).InvokeMouseEnter();
                        }

                        // Non-focusable items are never kept as the hot item.
                        if (!value.Focusable)
                        {
                            value = null;
                        }
                    }

                    _ribbonItemHot = value;

                    if (_ribbonItemHot != null)
                    {
                        _ribbonItemHot.Hot = true;
                    }

                    InvokeVisualizationEvents(_ribbonItemHot);
                }
            }
        }

        /// <summary>
        /// Bounds come from the laid-out item. Combo boxes are shrunk by 3 px at the top and
        /// bottom, so a 22 px high combo reports 16 px.
        /// </summary>
        internal Rectangle GetCommandBounds(CommandBase command)
        {
            RibbonItem item = _GetRibbonItem(command);
            if (item != null)
            {
                Rectangle r = item.ClientBounds;
                if (item is RibbonComboBox)
                {
                    r.Inflate(0, -3);
                }
                return r;
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Returns null before the handle exists. Header and body layouts are refreshed
        /// independently according to their flags. The item is looked up in the current tab first
        /// and then in the active popup, for commands shown only there.
        /// </summary>
        internal RibbonItem _GetRibbonItem(CommandBase command)
        {
            if (!IsHandleCreated)
            {
                return null;
            }

            if (_invalidateRibbonTabLayout)
            {
                _DrawTo();
            }

            if (_invalidateRibbon)
            {
                _InnerDrawRibbon();
            }

            RibbonItem item = null;

            if (_currentRibbonTabInfo != null)
            {
                item = _currentRibbonTabInfo.GetCommandItem(command);
            }
            if (item == null && GetActivePopup() != null)
            {
                item = GetActivePopup().GetCommandItem(command);
            }

            return item;
        }

        /// <summary>
        /// Uses the caller's Graphics to refresh stale headers. Passing false means layoutCompleted
        /// is not raised for this refresh.
        /// </summary>
        internal Rectangle GetContextualTabBounds(Graphics graphics, RibbonContextualTab contextualTab)
        {
            if (_ribbonTabHeaders != null)
            {
                if (_invalidateRibbonTabLayout)
                {
                    _DrawTo_Graphics(graphics, false);
                    _InnerDrawRibbon();
                }
                return _ribbonTabHeaders.GetContextualTabBounds(contextualTab);
            }
            return Rectangle.Empty;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.DoubleClick"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);

            // A close-on-double-click action applies only when the control box exists, parentForm is set,
            // the ribbon handles the title bar, and the pointer is inside ribbonControlRect.
            if (ribbonControlBox != null && parentForm != null && HandlesTitleBar && ControlBoxDoubleClickAction == ControlBoxDoubleClickAction.Close)
            {
                // EventArgs carries no position, so the current cursor position is read and
                // converted to client coordinates.
                Point point = PointToClient(Cursor.Position);
                if (ribbonControlRect.Contains(point))
                {
                    parentForm.Close();
                    // Returning here keeps a double-click on the control box from also toggling
                    // the minimized state.
                    return;
                }
            }

            if (ribbonBaseGroup != null)
            {
                Point p = PointToClient(Cursor.Position);
                // The minimize toggle applies only when the double-click lands on a MarkerTab
                // whose Tab is not null.
                MarkerTab t = ribbonBaseGroup.GetTabAt(p.X, p.Y);
                if (DoubleClickMinimizeRibbon && t != null && t.Tab != null)
                {
                    // Minimizing also requires EnableClickMinimize. Restoring below does not, so a
                    // ribbon minimized in code can still be restored by double-click.
                    if (!Minimized && EnableClickMinimize)
                    {
                        Minimized = true;
                        return;
                    }

                    if (Minimized)
                    {
                        Minimized = false;
                        // After restoring, the popup the minimized ribbon showed its tab in is closed.
                        tabStrip.CloseMinimizedPopup();
                    }
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The keyboard focus item is cleared on every mouse-down, before any button or hit
            // test is checked.
            this.a((LayoutItem)null);
            if (e.Button == MouseButtons.Left)
            {
                // With the left button, focus is taken from any child control on the form, so no
                // control there keeps keyboard focus.
                if (ContainsFocus && ParentForm != null)
                    ParentForm.ActiveControl = null;

                // The caption strip gets the first chance. When it takes the click, the base
                // MouseDown event is not raised and no other part sees it.
                if (HasActiveForm && ribbonStrip.OnMouseDown(new Point(e.X, e.Y)))
                {
                    return;
                }
                // In ControlBoxButton mode, a left click inside ribbonControlRect opens the
                // backstage instead of reaching the tabs.
                if (o() == ControlBoxMode.ControlBoxButton && ribbonControlBox != null && ribbonControlRect.Contains(e.X, e.Y))
                {
                    backstageButtonClick();
                    return;
                }
            }
            else if (HasActiveForm && ribbonStrip.OnMouseDown(new Point(e.X, e.Y)))
            {
                return;
            }

            // The public MouseDown event is raised only after the strip and the control box have
            // declined the click.
            base.OnMouseDown(e);

            // The remaining parts are tried in a fixed order (base group, then the toolbar below
            // the ribbon, then the tabs), and the first that returns true ends the chain.
            if (ribbonBaseGroup.OnMouseDown(e))
                return;

            if (QuickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessToolbar != null && quickAccessToolbar.OnMouseDown(new Point(e.X, e.Y), e.Button))
                return;

            // While the backstage is active, tabs receive mouse-down only when
            // IsRightToLeftContextMenu returns true.
            if (!activeBackstage || IsRightToLeftContextMenu())
            {
                ribbonTabs.OnMouseDown(e);
            }

        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseUp"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Unlike mouse-down, the base event is raised first, so MouseUp subscribers see every
            // release.
            base.OnMouseUp(e);
            if (HasActiveForm && ribbonStrip.OnMouseUp(new Point(e.X, e.Y), e.Button))
            {
                // When the strip handles the release, the active item is reset and no other part
                // is notified.
                ResetActiveItem(null);
                return;
            }
            // A release taken by the toolbar returns without resetting the active item.
            if (QuickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessToolbar != null && quickAccessToolbar.OnMouseUp(new Point(e.X, e.Y), e.Button))
                return;


            // The base group and the tabs are both offered the release, and each one that handles
            // it resets the active item.
            if (ribbonBaseGroup != null && ribbonBaseGroup.OnMouseUp(e))
                ResetActiveItem(null);

            if (ribbonTabs != null && ribbonTabs.OnMouseUp(e))
            {
                ResetActiveItem(null);
            }

        }    

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseMove"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Hover tracking is skipped when there is no parent form, or when the ribbon sits
            // directly on a top-level, non-MDI form that lacks focus. Only the base event is
            // raised then.
            if (ParentForm == null || (!ParentForm.ContainsFocus && Parent == ParentForm && !ParentForm.IsMdiChild))
            {
                base.OnMouseMove(e);
                return;
            }

            if (HasActiveForm)
            {
                // When the strip takes the hover, the tabs' hot group and active tab are cleared
                // so only one part looks highlighted.
                if (ribbonStrip.OnMouseMove(new Point(e.X, e.Y)))
                {
                    ribbonTabs.SetHotGroup(null);
                    ribbonTabs.SetActiveTab(null);
                    return;
                }
            }
            else
            {
                // Without an active form, the strip is not asked. Hovering ribbonControlRect marks
                // the control box as the current item and leaves anywhere else clear it.
                if (ribbonControlRect.Contains(e.X, e.Y))
                {
                    ribbonStrip.SetCurrentItem(ribbonControlBox);
                    return;
                }
                ribbonStrip.SetCurrentItem(null);
            }

            base.OnMouseMove(e);

            // A hover over the base group also clears any tab highlight, as for the strip.
            if (ribbonBaseGroup.OnMouseMove(new Point(e.X, e.Y)))
            {
                ribbonTabs.SetHotGroup(null);
                ribbonTabs.SetActiveTab(null);
                return;
            }

            if (QuickAccessPosition == QuickAccessPosition.BelowRibbon && quickAccessToolbar != null && quickAccessToolbar.OnMouseMove(new Point(e.X, e.Y)))
                return;

            // As with mouse-down, tabs track hover during the backstage only when
            // IsRightToLeftContextMenu returns true.
            if (!activeBackstage || IsRightToLeftContextMenu())
                ribbonTabs.OnMouseMove(e);
        }

        /// <summary>
        /// Resolves the actualizations when the mouse leaves the Control
        /// </summary>
        /// <param name="e">Stores a Event Argumen</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Leaving the control clears hover state on the strip, the base group and the toolbar,
            // and the tabs are repainted.
            if (HasActiveForm)
                ribbonStrip.ResetState();

            ribbonBaseGroup.ResetState();
            ribbonTabs.Invalidate();

            if (quickAccessToolbar != null)
                quickAccessToolbar.SetActiveItem(null);
        }

        /// <summary>
        /// Handles the Resize event of the Control.
        /// </summary>
        /// <param name="e">The event arguments for this event.</param>
        protected override void OnResize(EventArgs e)
        {
            // The base Resize event is raised before the ribbon adjusts itself.
            base.OnResize(e);
            if (rootNode != null)
            {
                // rootNode is disposed and cleared on every resize. Until it is set again, the
                // minimized branch of PaintTitleBar stops right after Paint.
                rootNode.Dispose();
                rootNode = null;
            }

            // The full refresh runs only when the stored ribbonHeight no longer matches the
            // control's Height, so a width-only resize skips it.
            if (ribbonHeight != Height)
            {
                refreshRibbon();
            }

            if (HasActiveForm)
            {
                // The caption strip, defaultCaptionBarHeight tall, is recolored unless this is an
                // MDI child under custom MDI that handles its own title bar.
                if (!(IsMDIChild && UseCustomMDI && HandlesTitleBar))
                {
                    Rectangle captionRect = new Rectangle(this.ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width, defaultCaptionBarHeight);
                    ribbonStrip.ColorRibbonWindowFrame(captionRect);
                }
            }

            // Strip colors and the ribbon window are updated on every resize, even when the height
            // is unchanged.
            ribbonStrip.SetColors();

            ChangeRibbonWindow(false);

            // Every path below sets SelectedTabWidthChanged to the same value and calls
            // ParentRibbonResized, whatever state the tabs are in.
            if (this.ribbonTabs != null && !this.ribbonTabs.TabsBounds.IsEmpty && this.IsHandleCreated)
            {
                if (this.ribbonTabs.Height != 0)
                {
                    this.SelectedTabWidthChanged = ClientRectangle.Width - this.InnerPadding.Left - this.InnerPadding.Right;
                    this.ParentRibbonResized();
                }
                else
                {
                    this.SelectedTabWidthChanged = ClientRectangle.Width - this.InnerPadding.Left - this.InnerPadding.Right;
                    this.ParentRibbonResized();
                }
            }
            else
            {
                // Example: a client width of 800 with InnerPadding of 4 on the left and 6 on the
                // right gives 790.
                this.SelectedTabWidthChanged = ClientRectangle.Width - this.InnerPadding.Left - this.InnerPadding.Right;
                this.ParentRibbonResized();
            }

            if (this.Parent != null)
            {
                // A custom-MDI child with a visible border is clipped so the caption rows lie
                // outside the control's Region.
                if (IsMDIChild && UseCustomMDI && ParentForm.FormBorderStyle != FormBorderStyle.None)
                {
                    // Example: a client rectangle of 0,0,800,150 with defaultCaptionBarHeight 30
                    // becomes 0,30,800,120. If the caption bar is shown in the style tested below
                    // and captionBarHeight is 24, it becomes 0,54,800,96.
                    Rectangle rectMDI = ClientRectangle;
                    rectMDI.Y += defaultCaptionBarHeight;
                    rectMDI.Height -= defaultCaptionBarHeight;

                    if (this.VisualStyle == VisualStyle.Office2010 && this.ShowCaptionBar)
                    {
                        rectMDI.Y += captionBarHeight;
                        rectMDI.Height -= captionBarHeight;
                    }

                    Region region = new Region(rectMDI);
                    this.Region = region;

                    // Expanded, only the clipped area of the parent form is repainted. Minimized,
                    // the whole form is invalidated, because the visible area changes by more than
                    // the region.
                    if (!this.Minimized)
                    {
                        Region region2 = new Region(rectMDI);
                        ParentForm.Invalidate(region2);
                    }
                    else
                    {
                        ParentForm.Invalidate();
                    }
                }
                else
                {
                    // Clearing Region makes the whole control visible again in every other case.
                    this.Region = null;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.FontChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // Text size drives the layout, so the ribbon is refreshed, the parent is notified, and
            // the window is updated, in that order.
            refreshRibbon();
            ParentRibbonResized();
            ChangeRibbonWindow(false);

            if (pnlBackstage != null)
            {
                // The backstage panel, when it exists, follows the ribbon's font.
                pnlBackstage.Font = Font;
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.ParentChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // The parent form lookup and control box setup run only at run time, not in the
            // designer.
            if (!this.DesignMode)
            {
                this.SetParentForm(RibbonUtilities.GetTopForm(this));
                // The flag passed is true only when the ribbon sits directly on its parent form,
                // not inside another container.
                this.ChangeCorrectVisibleForm(this.Parent == this.ParentForm && this.Parent != null);

                // Control box coordinates depend on where the ribbon sits in the form, so they are
                // recomputed before the ribbon is refreshed.
                InitControlBoxCoords();

                refreshRibbon();
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            // Only ribbonPanel is repainted, and only when it exists.
            if (ribbonPanel != null)
                ribbonPanel.Invalidate();
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.LocationChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // Moving the control moves the control box, so its coordinates are recomputed after
            // every location change.
            InitControlBoxCoords();
        }

        /// <summary>
        /// Refreshes the body width from BodyWidth each time so that resizes take effect. Only a
        /// body with positive width and height clears _invalidateRibbon and is laid out, so a
        /// zero-size body keeps the flag set and is retried later. A collapsed body is laid out
        /// into the existing group bounds rather than the body rectangle.
        /// </summary>
        private void _DrawTo_Body(Graphics graphics)
        {
            _bodyBounds.Width = BodyWidth;
            if (_bodyBounds.Width > 0 && _bodyBounds.Height > 0)
            {
                _invalidateRibbon = false;

                if (!_bodyCollapsed)
                {
                    _currentRibbonTabInfo.Layout(graphics, _bodyBounds);
                }
                else
                {
                    _currentRibbonTabInfo.Layout(graphics,
                        _currentRibbonTabInfo.RibbonGroupBounds);
                }
                if (_layoutCompleted != null)
                {
                    _layoutCompleted(this, EventArgs.Empty);
                }
            }
            else
            {
                // When there is no room for the body and the ribbon is not minimized, the tab's
                // items are hidden.
                if (!Minimized)
                {
                    _currentRibbonTabInfo.HideItems();
                }
            }
        }

        /// <summary>
        /// The header area starts below the title bar and is _ribbonTabsTop high; it is empty when
        /// the ribbon is collapsed. Office2010 on a classic frame with a caption bar shifts it
        /// right by the control box width. With no selected tab the body shrinks to zero size.
        /// layoutCompleted is raised only for the non-client drawing path.
        /// </summary>
        internal void _DrawTo_Graphics(Graphics graphics, bool drawOnNonClientArea)
        {
            Rectangle nonClientAreaRectangle = Rectangle.Empty;

            if (!IsCollapsed())
            {
                Rectangle rct = ClientRectangle;
                nonClientAreaRectangle = new Rectangle(rct.Left,
                    ClientRectangle.Top + _titleBarHeight, ClientRectangle.Width, _ribbonTabsTop);
                if (IsClassicFrame() && this.VisualStyle == VisualStyle.Office2010 && ShowCaptionBar)
                    nonClientAreaRectangle.X = nonClientAreaRectangle.X + this.ControlBoxBounds.Width;
            }

            // The flag is cleared before the layout runs.
            _invalidateRibbonTabLayout = false;
            _ribbonTabHeaders.LayoutRibbonTabHeaders(graphics, nonClientAreaRectangle, _captionIndent);

            if (SelectedTab == null)
            {
                _bodyBounds = new Rectangle(_bodyBounds.X, _bodyBounds.Top, 0, 0);
            }

            if (_layoutCompleted != null)
            {
                if (drawOnNonClientArea)
                {
                    _layoutCompleted(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// A temporary Graphics from CreateGraphics is used only for measuring during the body
        /// layout and is disposed right after.
        /// </summary>
        private void _InnerDrawRibbon()
        {
            using (Graphics g = CreateGraphics())
            {
                _DrawTo_Body(g);
            }
        }

        /// <summary>
        /// Lays out the headers first and then the body, because the body rectangle depends on the
        /// header layout.
        /// </summary>
        private void _DrawTo()
        {
            using (Graphics g = CreateGraphics())
            {
                _DrawTo_Graphics(g, true);
            }
            _InnerDrawRibbon();
        }

        /// <summary>
        /// The first paint with a shadow triggers one full shadow refresh and then sets
        /// skipRefreshing. A zero-size control or a re-entrant call only runs the base paint, and
        /// the re-entrant case invalidates again so the skipped paint is requested anew. The parent
        /// form is hooked on the first paint unless a theme change is in progress. The back buffer
        /// is created on demand, re-rendered when invalid and copied to the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this._shadow != null && !this._shadow.skipRefreshing)
            {
                _shadow.Refresh(true);
                _shadow.skipRefreshing = true;
            }
            Rectangle bounds = ClientRectangle;
            if (bounds.Width == 0 || ClientRectangle.Height == 0 || _isPainting)
            {
                base.OnPaint(e);
                if (_isPainting)
                    Invalidate(true);
                return;
            }
            // Guards against re-entrant painting while the back buffer is being rendered.
            _isPainting = true;

            try
            {
                if (_hookWindow == null)
                {
                    if (!IsInThemeChanging() || this._inThemeChangingTermination)
                    {
                        Form parentForm = RibbonUtilities.GetTopForm(this);
                        HookForm(parentForm);
                    }
                }

                if (!_backBufferValid || _backBuffer == null)
                {
                    if (_backBuffer == null)
                    {
                        _CreateBackBuffer();
                    }
                    _RenderBackBuffer(ClientRectangle);
                }

                if (_backBufferValid && _backBuffer != null)
                {
                    _backBuffer.Render(e.Graphics);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            base.OnPaint(e);
            _isPainting = false;
        }

    }
}
