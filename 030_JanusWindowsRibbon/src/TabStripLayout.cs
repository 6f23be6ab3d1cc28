/*
 * Lays out, paints and handles mouse input for the row of ribbon tabs, including horizontal
 * scrolling when the tabs do not fit. RecreateTabLayouts builds one JNSCA per visible tab and per
 * visible contextual tab, plus an optional JNSCB. Layout measures these, spreads spare width or
 * shrinks wide tabs, and positions them; on overflow it hands off to ShiftTabs and
 * LayoutScrollButtons. Paint and the hit tests rely on the rectangles Layout leaves in
 * StripBounds, visibleTabsBounds and each layout's me, so Layout must run first. Mouse handlers
 * set the hot and pressed properties, whose setters repaint and drive a WinForms timer that keeps
 * changing ScrollOffset while a scroll button is held.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;

namespace Janus.Windows.Ribbon
{
    // <summary>
    // Implements RibbonTab layout and painting.
    // </summary>
    class TabStripLayout
    {
        // <summary>
        // Reference to the associated ribbon.
        // </summary>
        private Ribbon ribbon;
        /// <summary>
        /// Horizontal shift applied to the whole row of tabs. The ScrollOffset setter keeps it at
        /// zero or below, so a negative value moves the tabs left under the left scroll button.
        /// </summary>
        private int scrollOffset;
        /// <summary>
        /// Width that Layout takes off the strip for both scroll buttons, whether or not they are
        /// shown. LayoutScrollButtons then places each button 13 px wide.
        /// </summary>
        private int scrollButtonsWidth = 48;
        // <summary>
        // A list of computed tab layouts.
        // </summary>
        internal IList<JNSCA> tabLayouts;
        // <summary>
        // Left scroll button.
        // </summary>
        private JNSH leftScrollButton;
        // <summary>
        // Right scroll button.
        // </summary>
        private JNSH rightScrollButton;
        // <summary>
        // Flag to recalculate tabs.
        // </summary>
        private bool needsRecalculation;
        // <summary>
        // Timer that scrolls the tabs while a scroll button is pressed.
        // </summary>
        private Timer scrollTimer;
        // <summary>
        // Flag variable describing that the right scroll button is pressed.
        // </summary>
        private bool rightButtonPressed;
        // <summary>
        // Flag variable describing that the left scroll button is pressed.
        // </summary>
        private bool leftButtonPressed;
        // <summary>
        // Flag variable describing that the mouse cursor hovers the right scroll button.
        // </summary>
        private bool rightButtonHot;
        // <summary>
        // Flag variable describing that the mouse cursor hovers the left scroll button.
        // </summary>
        private bool leftButtonHot;
        // <summary>
        // Rectangle in which all the tab strip is drawn.
        // </summary>
        public Rectangle StripBounds;
        // <summary>
        // Rectangle in which all the tab items are drawn.
        // </summary>
        private Rectangle tabsBounds;
        // <summary>
        // The right limit for drawing the tab items.
        // </summary>
        private int tabsRight;
        // <summary>
        // Tells whether a tab has been clicked last time.
        // </summary>
        private bool tabClicked;
        // <summary>
        // Rectangle where the tabs are drawn, except for the scroll buttons.
        // </summary>
        private Rectangle visibleTabsBounds;
        // <summary>
        // Tab, over which the mouse cursor hovers.
        // </summary>
        private JNSCA hotTab;
        // <summary>
        // Tab, which has the pressed state.
        // </summary>
        private JNSCA pressedTab;
        // <summary>
        // Zoom buttons manager.
        // </summary>
        private JNSW zoomButtons;
        // <summary>
        // Flag that indicates that there is not enough space for the tab items.
        // </summary>
        private bool tabsOverflow;


        // <summary>
        // Constructs the Layout.
        // </summary>
        // <param name="ribbon">The associated ribbon.</param>
        public TabStripLayout(Ribbon ribbon)
        {
            this.ribbon = ribbon;

            // Initialize the scroll buttons.
            rightScrollButton = new JNSI();
            // Both buttons start with mf false. Paint, GetHitTest and the mouse handlers act on a
            // button only when its mf is true, and LayoutScrollButtons sets it when the tabs
            // overflow.
            leftScrollButton = new JNSI();
            leftScrollButton.mf = false;
            rightScrollButton.mf = false;
            // Makes the first Layout call build tabLayouts through RecreateTabLayouts; until then
            // the list is null.
            needsRecalculation = true;
        }


        // <summary>
        // Tells to which pixel left the tab items have been shifted.
        // </summary>
        public int ScrollOffset
        {
            get
            {
                return scrollOffset;
            }
            set
            {
                // Positive values are clamped to 0, so the first tab can never move right of
                // tabsBounds.X. The lower bound is applied later, in ShiftTabs.
                if (value > 0)
                {
                    value = 0;
                }
                // Only a real change repositions the tabs and repaints the whole ribbon; assigning
                // the current value does nothing.
                if (scrollOffset != value)
                {
                    scrollOffset = value;
                    ShiftTabs();
                    ribbon.Invalidate();
                }
            }
        }
        // <summary>
        // A list of computed tab layouts.
        // </summary>
        public IList<JNSCA> TabLayouts
        {
            // Same list as the internal field, so it is null until RecreateTabLayouts has run.
            get
            {
                return tabLayouts;
            }
        }
        // <summary>
        // Tab, over which the mouse cursor hovers.
        // </summary>
        public JNSCA HotTab
        {
            get
            {
                return hotTab;
            }
            set
            {
                // Keeps at most one layout marked Hot. The previous layout is cleared before the
                // new one is set, and assigning null clears hover entirely.
                if (hotTab != value)
                {
                    if (hotTab != null)
                    {
                        hotTab.Hot = false;
                    }
                    hotTab = value;
                    if (hotTab != null)
                    {
                        hotTab.Hot = true;
                    }
                }
            }
        }
        // <summary>
        // Flag variable describing that the left scroll button is pressed.
        // </summary>
        public bool LeftButtonPressed
        {
            get
            {
                return leftButtonPressed;
            }
            set
            {
                if (leftButtonPressed != value)
                {
                    leftButtonPressed = value;
                    leftScrollButton.Pushed = value;
                    // Pressing scrolls 5 px toward the start at once and starts the timer with the
                    // system double-click time as the first delay. A short click therefore scrolls
                    // once, while a held press repeats every 40 ms from OnScrollTimerTick.
                    if (value)
                    {
                        StartScrollTimer(SystemInformation.DoubleClickTime);
                        ScrollOffset = ScrollOffset + 5;
                    }
                    else
                    {
                        // Releasing the button stops repeat scrolling; the offset reached so far
                        // is kept.
                        StopScrollTimer();
                    }
                }
            }
        }
        // <summary>
        // Flag variable describing that the left scroll button is hot.
        // </summary>
        public bool LeftButtonHot
        {
            get
            {
                return leftButtonHot;
            }
            set
            {
                if (leftButtonHot != value)
                {
                    leftButtonHot = value;
                    leftScrollButton.Hot = value;
                    // Only the button's rectangle is repainted, not the whole ribbon.
                    ribbon.Invalidate(leftScrollButton.me);
                    if (value)
                    {
                        // Moving back over a button that is still pressed restarts repeat
                        // scrolling at 40 ms, without the initial delay. Leaving the button stops
                        // the timer, but the pressed flag stays set until OnMouseUp.
                        if (LeftButtonPressed && (scrollTimer == null || !scrollTimer.Enabled))
                        {
                            StartScrollTimer(40);
                        }
                    }
                    else
                    {
                        StopScrollTimer();
                    }
                }
            }
        }
        // <summary>
        // Flag variable describing that the right scroll button is hot.
        // </summary>
        public bool RightButtonHot
        {
            get
            {
                return rightButtonHot;
            }
            set
            {
                if (rightButtonHot != value)
                {
                    rightButtonHot = value;
                    rightScrollButton.Hot = value;
                    ribbon.Invalidate(rightScrollButton.me);
                    if (value)
                    {
                        // Same rule as LeftButtonHot: re-entering a pressed button resumes 40 ms
                        // scrolling, and leaving it stops the timer.
                        if (RightButtonPressed && (scrollTimer == null || !scrollTimer.Enabled))
                        {
                            StartScrollTimer(40);
                        }
                    }
                    else
                    {
                        StopScrollTimer();
                    }
                }
            }
        }
        // <summary>
        // Flag variable describing that the right scroll button is pressed.
        // </summary>
        public bool RightButtonPressed
        {
            get
            {
                return rightButtonPressed;
            }
            set
            {
                if (rightButtonPressed != value)
                {
                    rightButtonPressed = value;
                    rightScrollButton.Pushed = value;
                    if (value)
                    {
                        StartScrollTimer(SystemInformation.DoubleClickTime);
                        // Scrolls 5 px the other way, toward the end of the strip. The setter's
                        // upper bound of 0 and the clamp in ShiftTabs keep the row within range.
                        ScrollOffset = ScrollOffset - 5;
                    }
                    else
                    {
                        StopScrollTimer();
                    }
                }
            }
        }


        // <summary>
        // Stops the timer.
        // </summary>
        private void StopScrollTimer()
        {
            if (scrollTimer != null)
            {
                try
                {
                    // The field is cleared before Stop and Dispose run. StartScrollTimer and the
                    // hot setters therefore see no timer afterwards, even if a later call throws,
                    // because the empty catch swallows any exception.
                    Timer timer = scrollTimer;
                    scrollTimer = null;
                    timer.Stop();
                    timer.Tick -= new EventHandler(OnScrollTimerTick);
                    timer.Dispose();
                }
                catch
                {
                }
            }
        }
        // <summary>
        // Starts timer.
        // </summary>
        private void StartScrollTimer(int interval)
        {
            // An existing timer is reused and only its interval changes, so the Tick handler is
            // attached once per timer instance.
            if (scrollTimer == null)
            {
                scrollTimer = new Timer();
                scrollTimer.Tick += new EventHandler(OnScrollTimerTick);
            }
            scrollTimer.Interval = interval;
            scrollTimer.Start();
        }
        // <summary>
        // Timer event.
        // </summary>
        private void OnScrollTimerTick(object sender, EventArgs e)
        {
            // After the first tick the interval drops to 40 ms, whatever delay started the timer.
            // If both pressed flags are set, the left button wins.
            scrollTimer.Interval = 40;
            if (leftButtonPressed)
            {
                ScrollOffset = ScrollOffset + 5;
                return;
            }
            if (rightButtonPressed)
            {
                ScrollOffset = ScrollOffset - 5;
            }
        }
        // <summary>
        // Schedules for relayout ribbon tabs.
        // </summary>
        public void ScheduleRelayout()
        {
            // The rebuild itself waits for the next Layout call, which runs RecreateTabLayouts and
            // clears ribbon.Controls.
            needsRecalculation = true;
            // ContainsFocus is also true when a child control holds focus; in that case focus is
            // moved onto the ribbon itself.
            if (ribbon.ContainsFocus)
            {
                ribbon.Focus();
            }
        }
        // <summary>
        // Returns the layout of the specified ribbon tab.
        // </summary>
        public JNSCA GetTabLayout(RibbonTab tab)
        {
            // Linear search that compares each layout's a() with the tab by reference. It returns
            // null when no layouts exist yet or when none matches.
            if (tabLayouts != null)
            {
                foreach (JNSCA layout in tabLayouts)
                {
                    if (layout.a() == tab)
                    {
                        return layout;
                    }
                }
            }
            return null;
        }
        // <summary>
        // Selects the first tab in the ribbon.
        // </summary>
        public void SelectFirstTab()
        {
            // tabLayouts is used without a null check, so a layout pass must have built it first.
            // The first layout whose mg is true becomes SelectedTab and is also passed to
            // ribbon.a.
            if (tabLayouts.Count > 0)
            {
                foreach (JNSCA layout in TabLayouts)
                {
                    if (layout.mg)
                    {
                        ribbon.SelectedTab = layout.a();
                        ribbon.a((JNSI)layout);
                        break;
                    }
                }
            }
        }
        // <summary>
        // Selects the last tab in the ribbon.
        // </summary>
        public void SelectLastTab()
        {
            if (tabLayouts.Count > 0)
            {
                // Same as SelectFirstTab, but scanning from the last layout backwards.
                for (int index = TabLayouts.Count - 1; index >= 0; index--)
                {
                    JNSCA layout = TabLayouts[index];
                    if (layout.mg)
                    {
                        ribbon.SelectedTab = layout.a();
                        ribbon.a((JNSI)layout);
                        break;
                    }
                }
            }
        }
        // <summary>
        // Selects the next tab.
        // </summary>
        public void SelectNextTab(bool wrap)
        {
            int num = 0;
            if (tabLayouts != null && tabLayouts.Count > 0)
            {
                // Finds the selected tab's index and starts searching one past it. When the
                // selected tab has no layout, num stays 0 and the search starts at the first
                // layout.
                for (int k = 0; k < tabLayouts.Count; k++)
                {
                    JNSCA layout = tabLayouts[k];
                    if (layout.a() == ribbon.SelectedTab)
                    {
                        num = k + 1;
                        break;
                    }
                }
                // At most Count candidates are checked. Example with 4 layouts, the selection at
                // index 2 and index 3 having mg false: without wrap the loop checks 3, then num
                // becomes 4 and the method returns; with wrap it continues at 0. If no other
                // layout qualifies, the search can come back to the selected tab itself.
                for (int step = 0; step < tabLayouts.Count; step++)
                {
                    if (num > tabLayouts.Count - 1)
                    {
                        if (!wrap)
                        {
                            return;
                        }
                        num = 0;
                    }
                    if (tabLayouts[num].mg)
                    {
                        // Unlike SelectFirstTab, only SelectedTab is set here; ribbon.a is not
                        // called.
                        ribbon.SelectedTab = tabLayouts[num].a();
                        return;
                    }
                    num++;
                }
            }
        }
        // <summary>
        // Selects the previous tab.
        // </summary>
        public void SelectPreviousTab(bool wrap)
        {
            int num = 0;
            if (tabLayouts != null && tabLayouts.Count > 0)
            {
                // If the selected tab is not found, num stays 0, so the backward search starts at
                // the first layout rather than the last.
                for (int k = 0; k < tabLayouts.Count; k++)
                {
                    JNSCA layout = tabLayouts[k];
                    if (layout.a() == ribbon.SelectedTab)
                    {
                        num = k - 1;
                        break;
                    }
                }
                // Mirror of SelectNextTab: the index moves down and, at -1, either the method
                // returns (no wrap) or the index jumps to the last layout.
                for (int step = 0; step < tabLayouts.Count; step++)
                {
                    if (num < 0)
                    {
                        if (!wrap)
                        {
                            return;
                        }
                        num = tabLayouts.Count - 1;
                    }
                    if (tabLayouts[num].mg)
                    {
                        ribbon.SelectedTab = tabLayouts[num].a();
                        return;
                    }
                    num--;
                }
            }
        }
        // <summary>
        // Returns the layout rectangle of the specified RibbonContextualTab group.
        // </summary>
        public Rectangle GetContextualTabBounds(RibbonContextualTab contextualTab)
        {
            // num tracks the smallest left edge, with -1 meaning none found yet. num2 tracks the
            // largest right edge over the layouts whose tab belongs to the group.
            int num = -1;
            int num2 = 0;
            if (tabLayouts != null)
            {
                foreach (JNSCA aca in tabLayouts)
                {
                    if (contextualTab.Tabs.Contains(aca.a()))
                    {
                        if (num == -1 || aca.me.Left < num)
                        {
                            num = aca.me.Left;
                        }
                        if (aca.me.Right > num2)
                        {
                            num2 = aca.me.Right;
                        }
                    }
                }
            }
            // When no layout matches, num2 stays 0 and an empty rectangle is returned.
            if (num2 <= 0)
            {
                return Rectangle.Empty;
            }
            // Only X and Width carry meaning; Y and Height are 0. The span is widened 2 px on the
            // left and 3 px on the right. For tabs from 100 to 250 the result is X 98, Width 155,
            // ending at 253.
            return new Rectangle(num - 2, 0, num2 - num + 5, 0);
        }
        // <summary>
        // Returns the bounds of the specified tab clipped to the space between the scroll buttons.
        // </summary>
        internal Rectangle GetVisibleTabBounds(JNSCA layout)
        {
            // Clips a copy of the tab rectangle against both scroll button rectangles, which are
            // read whether or not the buttons are shown. Example: a tab at X 5 with width 60 and a
            // left button ending at 14 gives X 14, width 51.
            Rectangle me = layout.me;
            if (me.X < leftScrollButton.me.Right)
            {
                int num = me.Width - (leftScrollButton.me.Right - me.X);
                me.X = leftScrollButton.me.Right;
                me.Width = num;
            }
            // On the right only the width is cut, so the tab ends at the right button's left edge.
            if (me.Right > rightScrollButton.me.X)
            {
                int num = me.Width - (me.Right - rightScrollButton.me.X);
                me.Width = num;
            }
            return me;
        }
        // <summary>
        // Relayouts the RibbonTabs.
        // </summary>
        public void RecreateTabLayouts()
        {
            // The flag is cleared first so that Layout does not rebuild again. Every rebuild also
            // removes all child controls of the ribbon.
            needsRecalculation = false;
            if (ribbon != null)
            {
                ribbon.Controls.Clear();
            }
            // List order is the visual order: ordinary visible tabs first, then the visible tabs
            // of each contextual group from ribbon.k(), built with the third argument true. One
            // JNSCB is appended last when ribbon.h() is true. Hidden tabs get no layout.
            tabLayouts = new List<JNSCA>();
            foreach (RibbonTab tab in ribbon.Tabs)
            {
                if (tab.Visible)
                {
                    tabLayouts.Add(new JNSCA(tab, ribbon));
                }
            }
            foreach (RibbonContextualTab tab2 in ribbon.k())
            {
                foreach (RibbonTab tab3 in tab2.Tabs)
                {
                    if (tab3.Visible)
                    {
                        tabLayouts.Add(new JNSCA(tab3, ribbon, true));
                    }
                }
            }
            if (ribbon.h())
            {
                tabLayouts.Add(new JNSCB(ribbon));
            }
        }
        // <summary>
        // Layouts the RibbonTabs.
        // </summary>
        public void Layout(Graphics graphics, Rectangle bounds, int reserved)
        {
            // Recompute the ribbon tabs.
            if (needsRecalculation)
            {
                RecreateTabLayouts();
            }

            // If the rectangle has no view, just exit.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                // A zero-sized area clears both rectangles, and Paint then exits early on the
                // empty StripBounds.
                StripBounds = Rectangle.Empty;
                tabsBounds = Rectangle.Empty;
                return;
            }

            StripBounds = bounds;

            // The 48 px for the scroll buttons are removed up front, so the tabs never use that
            // width even when no button is needed. Example: a strip 600 px wide leaves 552 px
            // before any zoom control.
            int num = bounds.Width - scrollButtonsWidth; // space for the left and right buttons

            int num2; // width of the zoom control
            Rectangle rectangle; // rectangle for zoom control

            // When ribbon.an() is true, the zoom control is three times ribbon.y() wide, placed 1
            // px from the strip's right edge and centred vertically. If y() returned 16 and the
            // strip were 24 px high, it would be 48 by 16 at Y + 4. Otherwise zoomButtons becomes
            // null, which also stops Paint and the mouse handlers from using it.
            if (ribbon.an())
            {
                if (zoomButtons == null)
                {
                    zoomButtons = new JNSW(ribbon);
                }
                num2 = ribbon.y() * 3; // width of the zoom control
                rectangle = new Rectangle(bounds.Right - num2 - 1, bounds.Y + (bounds.Height - ribbon.y()) / 2, num2, ribbon.y());
                zoomButtons.a(rectangle, 0);
                num -= num2; // space for the zoom control
            }
            else
            {
                zoomButtons = null;
            }

            // tabsBounds starts at FirstTabOffset and takes the reduced width; its right edge is
            // the limit that overflow is measured against.
            tabsBounds = new Rectangle(bounds.X + ribbon.FirstTabOffset, bounds.Y, num, bounds.Height);

            // With no layouts there is nothing to size, and tabsRight and the scroll buttons keep
            // their previous values.
            if (tabLayouts.Count == 0)
            {
                return;
            }

            // Built from the inverse of UseCompatibleTextRendering, the same way Paint builds its
            // own instance.
            JNST graphicsInfo = new JNST(!ribbon.UseCompatibleTextRendering);

            int totalWidth = 0;
            RibbonContextualTab ribbonContextualTab = null;
            int groupSpacing = 0;
            foreach (JNSCA layout in tabLayouts)
            {
                // Only layouts whose mf is true are measured; each adds its mj to totalWidth after
                // CalculateFullItemWidth.
                if (layout.mf)
                {
                    layout.CalculateFullItemWidth(graphics, graphicsInfo, ribbon.Font);
                    totalWidth += layout.mj;
                    if (layout.a() != null && layout.a().f() is RibbonContextualTab)
                    {
                        // A 2-px gap is counted each time the run of contextual tabs switches from
                        // one group to another. groupSpacing keeps this sum so it can be removed
                        // on overflow: two adjacent groups add 2 px, three add 4.
                        if (ribbonContextualTab != null && layout.a().f() != ribbonContextualTab)
                        {
                            totalWidth += 2;
                            groupSpacing += 2;
                        }
                        ribbonContextualTab = (layout.a().f() as RibbonContextualTab);
                    }
                }
            }

            int freeSpace = tabsBounds.Width - totalWidth; // space left beside all tabs

            tabsOverflow = false;
            if (freeSpace > 0) // If there is some space for tab items, to extend them
            {
                // Spare width is shared evenly, capped at 11 px per tab, and stored in each
                // layout's any.
                int padding = freeSpace / tabLayouts.Count;
                if (padding > 11)
                {
                    padding = 11;
                }

                foreach (JNSCA layout2 in tabLayouts)
                {
                    layout2.any = padding;
                }

                // if there is still a space left
                if (padding < 11)
                {
                    // When the cap did not apply, the remainder of the division goes one pixel
                    // each to the first tabs. Example: 23 px over 4 tabs gives padding 5 and
                    // remainder 3, so tabs 0 to 2 get 6 and tab 3 gets 5. Because padding was
                    // floored, the remainder is always below Count.
                    freeSpace -= padding * tabLayouts.Count;
                    for (int index = 0; index < freeSpace; index++)
                    {
                        tabLayouts[index].any++;
                    }
                }
            }
            else // if there is no space for the tabs, to shrink them
            {
                // If freeSpace is exactly 0, nothing is adjusted. Otherwise the tabs overflow.
                // Group gaps are dropped, and setting groupSpacing to 0 also skips the 2-px
                // offsets when positioning. tabsOverflow makes Paint draw separators between tabs.
                if (totalWidth > tabsBounds.Width)
                {
                    totalWidth -= groupSpacing;
                    groupSpacing = 0;
                    tabsOverflow = true;
                    // ScrollOffset is 0 or negative, so subtracting it adds the width already
                    // scrolled off to the left. The per-tab share is raised to ribbon.TabMinWidth
                    // when it falls below it.
                    int minTabWidth = (tabsBounds.Width - ScrollOffset) / tabLayouts.Count; // due scrolling tabs may be behind the left scroll button
                    if (minTabWidth < ribbon.TabMinWidth)
                    {
                        minTabWidth = ribbon.TabMinWidth;
                    }
                    int spareWidth = 0;
                    ArrayList arrayList = new ArrayList();
                    // Tabs wider than the share are collected for shrinking. Each narrower tab
                    // adds its unused width to spareWidth, and every tab's any is reset to 0.
                    foreach (JNSCA tab in tabLayouts)
                    {
                        tab.any = 0;
                        if (tab.mj > minTabWidth)
                        {
                            arrayList.Add(tab);
                        }
                        else
                        {
                            spareWidth += minTabWidth - tab.mj;
                        }
                    }
                    if (spareWidth > 0 && arrayList.Count > 0)
                    {
                        foreach (JNSCA tab2 in arrayList)
                        {
                            // Wide tabs start at the share in mm and then receive spareWidth one
                            // pixel at a time, round robin, until the budget is spent or each has
                            // reached its mj. Example: share 75 and widths 60, 70, 120, 130 give
                            // spareWidth 20, so the two wide tabs end at mm 85 each.
                            tab2.mm = minTabWidth;
                        }
                        while (spareWidth > 0)
                        {
                            for (int index = 0; index < arrayList.Count; index++)
                            {
                                JNSCA wideTab = (JNSCA)arrayList[index];
                                if (wideTab.mj > wideTab.mm)
                                {
                                    wideTab.mm++;
                                    spareWidth--;
                                    if (spareWidth > 0)
                                    {
                                        continue;
                                    }
                                    break;
                                }
                                // A tab that has reached its mj is removed, and index steps back
                                // so that the next tab, now at the same index, is not skipped. An
                                // empty list ends the outer loop.
                                arrayList.Remove(wideTab);
                                index--;
                            }
                            if (arrayList.Count == 0)
                            {
                                spareWidth = 0;
                            }
                        }
                    }

                }
            }

            int x = tabsBounds.X; // calculate the start x coordinate of the tabs
            ribbonContextualTab = null;
            foreach (JNSCA layout3 in tabLayouts)
            {
                // Positioning pass. The 2-px gap between contextual groups is applied only when
                // groupSpacing survived, which happens only when the tabs fit.
                if (groupSpacing > 0 && layout3.a() != null && layout3.a().f() is RibbonContextualTab)
                {
                    if (ribbonContextualTab != null && layout3.a().f() != ribbonContextualTab)
                    {
                        x += 2;
                    }
                    ribbonContextualTab = (layout3.a().f() as RibbonContextualTab);
                }
                // Each tab is inset 2 px left and top and gets mm minus 5 as its width. The next
                // tab starts 5 px after this one's computed width.
                layout3.ComputeLayout(graphics, graphicsInfo, x + 2, tabsBounds.Y + 2, layout3.mm - 5, tabsBounds.Height - 2);
                x += layout3.me.Width + 5;
            }

            // tabsRight marks the end of the row before any scrolling; ShiftTabs and the overflow
            // test compare it with tabsBounds.Right.
            tabsRight = x - 5; // right limit of where may be drawn the tab items

            // On overflow, ShiftTabs applies ScrollOffset and shows the scroll buttons. Otherwise
            // both buttons are hidden and their hover is cleared.
            if (tabsBounds.Right < x - 5)
            {
                ShiftTabs(); // shift the tab items to left
            }
            else
            {
                // no tab items behind the left or right scroll buttons, hide the buttons and clear visibility rectangle
                visibleTabsBounds = Rectangle.Empty; 
                leftScrollButton.mf = false; 
                rightScrollButton.mf = false; 
                RightButtonHot = false;
                LeftButtonHot = false;
            }
        }
        // <summary>
        // Shifts the ribbon tabs if they are over the left scroll button.
        // </summary>
        public void ShiftTabs()
        {
            // Uses the stored offset, limited so the row cannot scroll past its end; minOffset is
            // how far the row sticks out. Example: tabsBounds.Right 400 and tabsRight 520 give
            // minOffset -120, so a stored -150 is applied as -120. The stored scrollOffset itself
            // is not changed here.
            int offset = ScrollOffset;
            int minOffset;
            if (ScrollOffset < 0)
            {
                minOffset = tabsBounds.Right - tabsRight;
                if (minOffset > ScrollOffset)
                {
                    offset = minOffset;
                }
            }
            int x = tabsBounds.X + offset;
            // Every layout is moved to its new X through a(x), keeping the 5-px spacing Layout
            // used.
            foreach (JNSCA layout in tabLayouts)
            {
                ((JNSI)layout).a(x);
                x += layout.me.Width + 5;
            }
            // On overflow the scroll buttons are laid out. Otherwise the buttons are hidden, their
            // hover is cleared and any repeat scrolling is stopped.
            if (tabsBounds.Right < tabsRight)
            {
                LayoutScrollButtons(tabsBounds);
                return;
            }
            visibleTabsBounds = Rectangle.Empty;
            leftScrollButton.mf = false;
            rightScrollButton.mf = false;
            RightButtonHot = false;
            LeftButtonHot = false;
            StopScrollTimer();
        }
        // <summary>
        // Layouts the scroll buttons and the rectangle for the ribbon tabs.
        // </summary>
        private void LayoutScrollButtons(Rectangle bounds)
        {
            // num and num2 become the left edge and width of visibleTabsBounds, the area Paint
            // clips the tabs to.
            int num = tabsBounds.X;
            int num2 = tabsBounds.Width;
            // The left button appears only once the strip has been scrolled. It is 13 px wide and
            // inset 1 px, and the visible area starts at its right edge. When the offset returns
            // to 0, the button is hidden and any running repeat is stopped.
            if (ScrollOffset < 0)
            {
                leftScrollButton.mf = true;
                leftScrollButton.me = new Rectangle(bounds.X + 1, bounds.Y + 1, 13, bounds.Height - 2);
                num = leftScrollButton.me.Right;
            }
            else
            {
                leftScrollButton.mf = false;
                LeftButtonHot = false;
                if (leftButtonPressed)
                {
                    StopScrollTimer();
                }
            }
            // The right button appears while the last tab still ends past the strip's right edge.
            // It is placed to end 1 px inside the strip, and the visible area ends at its left
            // edge.
            if (tabLayouts.Count > 0 && tabLayouts[tabLayouts.Count - 1].me.Right > bounds.Right)
            {
                rightScrollButton.mf = true;
                int num3 = bounds.Right - 1 - 13;
                rightScrollButton.me = new Rectangle(num3, bounds.Y + 1, 13, bounds.Height - 2);
                num2 = rightScrollButton.me.Left - num;
            }
            else
            {
                rightScrollButton.mf = false;
                RightButtonHot = false;
                if (rightButtonPressed)
                {
                    StopScrollTimer();
                }
            }
            // The visible area extends one pixel below the strip.
            visibleTabsBounds = new Rectangle(num, bounds.Y, num2, bounds.Height + 1);
        }
        // <summary>
        // Finds the tab under the specified location.
        // </summary>
        public JNSCA TabFromPoint(int x, int y)
        {
            // Returns the first layout, in list order, whose full rectangle contains the point, so
            // a tab partly under a scroll button can still match there. Returns null before any
            // layouts exist.
            if (tabLayouts != null)
            {
                foreach (JNSCA layout in tabLayouts)
                {
                    if (layout.me.Contains(x, y))
                    {
                        return layout;
                    }
                }
            }
            return null;
        }
        // <summary>
        // Paints the tab strip of the ribbon.
        // </summary>
        public void Paint(Graphics graphics, Rectangle clipRectangle)
        {
            // Set the text alignment for the RibbonTab painting information manager.
            JNST graphicsInfo = new JNST(!this.ribbon.UseCompatibleTextRendering);
            // Both alignment values go into graphicsInfo, which every layout's Paint receives.
            graphicsInfo.a(StringAlignment.Near);
            graphicsInfo.b(StringAlignment.Center);

            // If there is nothing to paint, just exit.
            if (StripBounds.IsEmpty)
            {
                return;
            }

            // Paint the background of tab strip.
            using (Brush brush = new SolidBrush(ribbon.ft.x))
            {
                graphics.FillRectangle(brush, StripBounds);
            }
            // A line along the strip's top edge is drawn only for a ribbon docked at the top, with
            // HandlesTitleBar set and the m() and i() conditions met.
            if (ribbon.Dock == DockStyle.Top && ribbon.m() && ribbon.HandlesTitleBar && !ribbon.i())
            {
                using (Pen pen = new Pen(ribbon.ft.av))
                {
                    graphics.DrawLine(pen, StripBounds.X, StripBounds.Y, StripBounds.Right, StripBounds.Y);
                }
            }
            // The scroll buttons are painted before the tab clip is set, so clipping to
            // visibleTabsBounds does not cut them.
            if (leftScrollButton.mf)
            {
                PaintLeftScrollButton(graphics, ribbon.ft, leftScrollButton);
            }
            if (rightScrollButton.mf)
            {
                PaintRightScrollButton(graphics, ribbon.ft, rightScrollButton);
            }

            Region region = null;
            Region clip = graphics.Clip;
            // When buttons are shown, the tabs are clipped to the area between them. Without
            // overflow visibleTabsBounds is empty and the existing clip stays in place.
            if (!visibleTabsBounds.IsEmpty)
            {
                region = new Region(visibleTabsBounds);
                graphics.Clip = region;
            }

            Pen pen2 = null;
            Brush brush2 = null;
            for (int m = 0; m < tabLayouts.Count; m++)
            {
                JNSCA layout;
                layout = tabLayouts[m];
                // The selected tab's text uses ForeColorDark; all other tabs use ForeColorLight.
                if (layout.Selected)
                {
                    layout.Paint(graphics, graphicsInfo, ribbon.ft, ribbon.Font, ribbon.ForeColorDark, clipRectangle);
                }
                else
                {
                    layout.Paint(graphics, graphicsInfo, ribbon.ft, ribbon.Font, ribbon.ForeColorLight, clipRectangle);
                }

                // On overflow, a separator is drawn 3 px right of every tab except the last,
                // inside the 5-px gap. It has two parts: a short gradient stroke fading in over 5
                // px from the strip top, and a solid line from 4 px below the tab top to its
                // bottom.
                if (tabsOverflow && m < tabLayouts.Count - 1)
                {
                    if (pen2 == null)
                    {
                        // The gradient pen is built once from the first tab's coordinates, reused
                        // for the other separators, and disposed after the loop.
                        brush2 = new LinearGradientBrush(new Point(layout.me.Right + 3, layout.me.Top - 2), new Point(layout.me.Right + 3, layout.me.Top + 5), Color.FromArgb(80, ribbon.ft.dc), ribbon.ft.dc);
                        pen2 = new Pen(brush2);
                    }
                    graphics.DrawLine(pen2, layout.me.Right + 3, StripBounds.Top, layout.me.Right + 3, StripBounds.Top + 5);
                    using (Pen pen3 = new Pen(ribbon.ft.dc))
                    {
                        graphics.DrawLine(pen3, layout.me.Right + 3, layout.me.Top + 4, layout.me.Right + 3, layout.me.Bottom - 1);
                    }
                }
            }

            if (pen2 != null)
            {
                pen2.Dispose();
                brush2.Dispose();
            }

            // Each item in ribbon.gz.abm gets a vertical gradient from half-opaque dC to
            // transparent, spanning the strip plus 2 px. Lines are drawn only for items whose mf
            // is true.
            if (ribbon.gz != null && ribbon.gz.abm != null && ribbon.gz.abm.Count > 0)
            {
                foreach (JNSAU area2 in ribbon.gz.abm)
                {
                    Rectangle rect = new Rectangle(area2.me.X, StripBounds.Y, area2.me.Width, StripBounds.Height + 2);
                    if (rect.Width > 0 && rect.Height > 0)
                    {
                        Brush brush3 = new LinearGradientBrush(rect, Color.FromArgb(0x7f, ribbon.ft.dC), Color.Transparent, LinearGradientMode.Vertical);
                        Pen pen4 = new Pen(brush3);
                        if (area2.mf)
                        {
                            Rectangle me = area2.me;
                            // When ribbon.l() is true, the rectangle is moved left by the width of
                            // ribbon.gz.a().
                            if (ribbon.l())
                            {
                                me.Offset(-ribbon.gz.a().Width, 0);
                            }
                            // A left edge line is drawn when abj is true; a right edge line only
                            // when the item's width equals abh.Width.
                            if (area2.abj)
                            {
                                graphics.DrawLine(pen4, me.X, StripBounds.Y, me.X, StripBounds.Bottom - 1);
                            }
                            if (me.Width == area2.abh.Width)
                            {
                                graphics.DrawLine(pen4, me.Right - 1, StripBounds.Y, me.Right - 1, StripBounds.Bottom - 1);
                            }
                        }
                        brush3.Dispose();
                        pen4.Dispose();
                    }
                }
            }
            // The saved clip is restored before the temporary region is disposed.
            if (region != null)
            {
                graphics.Clip = clip;
                region.Dispose();
            }
            clip.Dispose();
            if (zoomButtons != null)
            {
                // Zoom buttons are drawn after the clip is restored, so the tab area does not cut
                // them.
                zoomButtons.a(graphics);
            }
        }
        // <summary>
        // Paints the right scroll button.
        // </summary>
        private void PaintRightScrollButton(Graphics graphics, JNSAT colors, JNSH button)
        {
            Rectangle clip = button.me;
            // Empty rectangles are skipped. Shrinking by one pixel keeps the right and bottom
            // strokes inside the button.
            if (clip.Height <= 0 || clip.Width <= 0)
            {
                return;
            }
            clip.Height--;
            clip.Width--;
            // The outline has square left corners and right corners rounded with 6-px arc boxes.
            // It serves only as the clip for the fill.
            GraphicsPath path = new GraphicsPath();
            path.AddLine(clip.X, clip.Y, clip.Right - 4, clip.Y);
            path.AddArc(clip.Right - 7, clip.Y, 6, 6, -90f, 90f);
            path.AddLine(clip.Right - 1, clip.Y + 4, clip.Right - 1, clip.Bottom - 4);
            path.AddArc(clip.Right - 7, clip.Bottom - 7, 6, 6, 90f, -90f);
            path.AddLine(clip.Right - 4, clip.Bottom - 1, clip.X, clip.Bottom - 1);
            path.AddLine(clip.X, clip.Bottom - 1, clip.X, clip.Y);
            Region clip2 = graphics.Clip;
            Region region = new Region(path);
            graphics.Clip = region;
            Rectangle rect = clip;
            // The plain fill uses two gradients: the top 35 percent (truncated) and the rest.
            // Example: a clip height of 21 gives a 7-px top band and a 14-px bottom band.
            rect.Height = (int)(clip.Height * 0.35);
            Rectangle rect2 = new Rectangle(clip.X, rect.Bottom, clip.Width, clip.Height - rect.Height);
            SmoothingMode smoothingMode = graphics.SmoothingMode;
            // Pressed counts only while hot, so a pressed button the cursor has left gets the
            // plain fill.
            if (button.Pushed && button.Hot)
            {
                JNSAH.a(graphics, clip, colors, true);
            }
            else if (button.Hot)
            {
                JNSAH.e(graphics, clip, colors, true);
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(rect, colors.dy, colors.dz, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, rect);
                }
                using (Brush brush2 = new LinearGradientBrush(rect2, colors.dA, colors.dB, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush2, rect2);
                }
            }
            graphics.Clip = clip2;
            region.Dispose();
            clip2.Dispose();
            path.Dispose();
            Rectangle rect3 = clip;
            // The border gradient spans ribbon.u().Height, or 69 when that is 0, rather than the
            // button's own height.
            rect3.Height = ribbon.u().Height;
            if (rect3.Height == 0)
            {
                rect3.Height = 69;
            }
            // An inner highlight runs inside the top, right and bottom edges. An extra white left
            // line is added only when the button is not hot.
            Brush brush3 = new LinearGradientBrush(clip, Color.FromArgb(10, Color.White), colors.E, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush3);
            graphics.DrawLine(pen, clip.X + 1, clip.Y + 1, clip.Right - 3, clip.Y + 1);
            graphics.DrawLine(pen, clip.Right - 2, clip.Y + 3, clip.Right - 2, clip.Bottom - 3);
            graphics.DrawLine(pen, clip.Right - 3, clip.Bottom - 2, clip.X + 1, clip.Bottom - 2);
            if (!button.Hot)
            {
                graphics.DrawLine(Pens.White, clip.X + 1, clip.Bottom - 2, clip.X + 1, clip.Y + 1);
            }
            // The outer border uses a du-to-dv gradient. Arcs are antialiased, and smoothing is
            // restored right after.
            Brush brush4 = new LinearGradientBrush(rect3, colors.du, colors.dv, LinearGradientMode.Vertical);
            Pen pen2 = new Pen(brush4);
            graphics.DrawLine(pen2, clip.X, clip.Y, clip.Right - 4, clip.Y);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawArc(pen2, clip.Right - 7, clip.Y, 6, 6, -90, 90);
            graphics.DrawLine(pen2, clip.Right - 1, clip.Y + 2, clip.Right - 1, clip.Bottom - 4);
            graphics.DrawArc(pen2, clip.Right - 7, clip.Bottom - 7, 6, 6, 90, -90);
            graphics.SmoothingMode = smoothingMode;
            // The bottom and left border lines use an S-to-dv gradient.
            Brush brush5 = new LinearGradientBrush(clip, colors.S, colors.dv, LinearGradientMode.Vertical);
            Pen pen3 = new Pen(brush5);
            graphics.DrawLine(pen3, clip.Right - 3, clip.Bottom - 1, clip.X, clip.Bottom - 1);
            graphics.DrawLine(pen3, clip.X, clip.Bottom - 2, clip.X, clip.Y + 1);
            // Two soft lines below the button at alpha 130 and 50, then a faint vertical line just
            // past the right edge.
            Pen pen4 = new Pen(Color.FromArgb(130, colors.dv));
            graphics.DrawLine(pen4, clip.X, clip.Bottom, clip.Right - 5, clip.Bottom);
            graphics.DrawArc(pen4, clip.Right - 7, clip.Bottom - 6, 6, 6, 90, -90);
            pen4.Dispose();
            pen4 = new Pen(Color.FromArgb(50, colors.dv));
            graphics.DrawLine(pen4, clip.X, clip.Bottom + 1, clip.Right - 5, clip.Bottom + 1);
            graphics.DrawArc(pen4, clip.Right - 7, clip.Bottom - 5, 6, 6, 90, -90);
            Brush brush6 = new LinearGradientBrush(new Point(clip.Right, clip.Y + 4), new Point(clip.Right, clip.Bottom - 3), Color.FromArgb(50, colors.dv), Color.FromArgb(80, colors.dv));
            pen4.Dispose();
            pen4 = new Pen(brush6);
            graphics.DrawLine(pen4, clip.Right, clip.Y + 4, clip.Right, clip.Bottom - 3);
            graphics.SmoothingMode = smoothingMode;
            // The arrow sits in a 3-by-5 box centred on the button. Vertical strokes of 5, 3 and
            // half a pixel, tallest on the left, form a right-pointing triangle.
            Rectangle rect4 = new Rectangle(button.me.X + (button.me.Width - 3) / 2, button.me.Y + (button.me.Height - 5) / 2, 3, 5);
            Color dW = colors.dw;
            Color dX = colors.dx;
            // The brush is built one pixel left of the glyph and the box is then moved back, so
            // the strokes sit one pixel into the horizontal dx-to-dw gradient.
            rect4.X--;
            Brush brush7 = new LinearGradientBrush(rect4, dX, dW, LinearGradientMode.Horizontal);
            rect4.X++;
            Pen pen5 = new Pen(brush7);
            graphics.DrawLine(pen5, rect4.X, rect4.Y, rect4.X, rect4.Y + 4);
            graphics.DrawLine(pen5, rect4.X + 1, rect4.Y + 1, rect4.X + 1, rect4.Y + 3);
            graphics.DrawLine(pen5, rect4.X + 2, rect4.Y + 2, rect4.X + 2, rect4.Y + 2.5f);
            pen.Dispose();
            pen2.Dispose();
            pen3.Dispose();
            brush3.Dispose();
            brush4.Dispose();
            brush5.Dispose();
            pen4.Dispose();
            brush6.Dispose();
            pen5.Dispose();
            brush7.Dispose();
        }
        // <summary>
        // Paints the left scroll button.
        // </summary>
        private void PaintLeftScrollButton(Graphics graphics, JNSAT colors, JNSH button)
        {
            // Mirror of PaintRightScrollButton with the rounded corners on the left side; the
            // rectangle is also moved 1 px to the right.
            Rectangle clip = button.me;
            if (clip.Height <= 0 || clip.Width <= 0)
            {
                return;
            }
            clip.Height--;
            clip.Width--;
            clip.X++;
            GraphicsPath path = new GraphicsPath();
            path.AddLine(clip.Right - 1, clip.Y, clip.X + 3, clip.Y);
            path.AddArc(clip.X, clip.Y, 6, 6, -180f, 90f);
            path.AddLine(clip.X, clip.Y + 3, clip.X, clip.Bottom - 4);
            path.AddArc(clip.X, clip.Bottom - 7, 6, 6, 180f, -90f);
            path.AddLine(clip.X + 3, clip.Bottom - 1, clip.Right - 1, clip.Bottom - 1);
            path.AddLine(clip.Right - 1, clip.Bottom - 1, clip.Right - 1, clip.Y);
            Region clip2 = graphics.Clip;
            Region region = new Region(path);
            graphics.Clip = region;
            Rectangle rect = clip;
            rect.Height = (int)(clip.Height * 0.35);
            Rectangle rect2 = new Rectangle(clip.X, rect.Bottom, clip.Width, clip.Height - rect.Height);
            SmoothingMode smoothingMode = graphics.SmoothingMode;
            if (button.Pushed && button.Hot)
            {
                JNSAH.a(graphics, clip, colors, true);
            }
            else if (button.Hot)
            {
                JNSAH.e(graphics, clip, colors, true);
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(rect, colors.dy, colors.dz, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, rect);
                }
                // The lower gradient's brush is anchored one pixel higher than the area it fills.
                rect2.Y--;
                using (Brush brush2 = new LinearGradientBrush(rect2, colors.dA, colors.dB, LinearGradientMode.Vertical))
                {
                    rect2.Y++;
                    graphics.FillRectangle(brush2, rect2);
                }
            }
            graphics.Clip = clip2;
            region.Dispose();
            clip2.Dispose();
            path.Dispose();
            Rectangle rect3 = clip;
            rect3.Height = ribbon.u().Height;
            if (rect3.Height == 0)
            {
                rect3.Height = 69;
            }
            Brush brush3 = new LinearGradientBrush(clip, Color.FromArgb(10, Color.White), colors.E, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush3);
            graphics.DrawLine(pen, clip.X + 3, clip.Y + 1, clip.Right - 1, clip.Y + 1);
            graphics.DrawLine(pen, clip.X + 1, clip.Y + 3, clip.X + 1, clip.Bottom - 3);
            graphics.DrawLine(pen, clip.X + 3, clip.Bottom - 2, clip.Right - 1, clip.Bottom - 2);
            if (!button.Hot)
            {
                graphics.DrawLine(Pens.White, clip.Right - 2, clip.Bottom - 2, clip.Right - 2, clip.Y + 1);
            }
            Brush brush4 = new LinearGradientBrush(rect3, colors.du, colors.dv, LinearGradientMode.Vertical);
            Pen pen2 = new Pen(brush4);
            graphics.DrawLine(pen2, clip.X + 3, clip.Y, clip.Right - 1, clip.Y);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawArc(pen2, clip.X, clip.Y, 6, 6, -180, 90);
            graphics.DrawLine(pen2, clip.X, clip.Y + 2, clip.X, clip.Bottom - 4);
            graphics.DrawArc(pen2, clip.X, clip.Bottom - 7, 6, 6, 180, -90);
            graphics.SmoothingMode = smoothingMode;
            Brush brush5 = new LinearGradientBrush(clip, colors.S, colors.dv, LinearGradientMode.Vertical);
            Pen pen3 = new Pen(brush5);
            graphics.DrawLine(pen3, clip.X + 2, clip.Bottom - 1, clip.Right - 1, clip.Bottom - 1);
            graphics.DrawLine(pen3, clip.Right - 1, clip.Bottom - 2, clip.Right - 1, clip.Y + 1);
            Pen pen4 = new Pen(Color.FromArgb(130, colors.dv));
            graphics.DrawLine(pen4, clip.X + 4, clip.Bottom, clip.Right - 1, clip.Bottom);
            graphics.DrawArc(pen4, clip.X, clip.Bottom - 6, 6, 6, 180, -90);
            pen4.Dispose();
            pen4 = new Pen(Color.FromArgb(50, colors.dv));
            graphics.DrawLine(pen4, clip.X + 3, clip.Bottom + 1, clip.Right - 1, clip.Bottom + 1);
            graphics.DrawArc(pen4, clip.X - 1, clip.Bottom - 6, 6, 6, 180, -90);
            Brush brush6 = new LinearGradientBrush(new Point(clip.X - 1, clip.Y + 4), new Point(clip.X - 1, clip.Bottom - 3), Color.FromArgb(50, colors.dv), Color.FromArgb(80, colors.dv));
            pen4.Dispose();
            pen4 = new Pen(brush6);
            graphics.DrawLine(pen4, clip.X - 1, clip.Y + 4, clip.X - 1, clip.Bottom - 4);
            graphics.SmoothingMode = smoothingMode;
            // The same 3-by-5 glyph with its tallest stroke on the right, so it points left; its
            // dw-to-dx gradient runs the opposite way.
            Rectangle rect4 = new Rectangle(button.me.X + (button.me.Width - 3) / 2, button.me.Y + (button.me.Height - 5) / 2, 3, 5);
            Color dW = colors.dw;
            Color dX = colors.dx;
            rect4.X--;
            Brush brush7 = new LinearGradientBrush(rect4, dW, dX, LinearGradientMode.Horizontal);
            rect4.X++;
            Pen pen5 = new Pen(brush7);
            graphics.DrawLine(pen5, rect4.X + 2, rect4.Y, rect4.X + 2, rect4.Y + 4);
            graphics.DrawLine(pen5, rect4.X + 1, rect4.Y + 1, rect4.X + 1, rect4.Y + 3);
            graphics.DrawLine(pen5, rect4.X, rect4.Y + 2, rect4.X, rect4.Y + 2.5f);
            pen4.Dispose();
            brush6.Dispose();
            brush7.Dispose();
            pen5.Dispose();
            pen.Dispose();
            pen2.Dispose();
            pen3.Dispose();
            brush3.Dispose();
            brush4.Dispose();
            brush5.Dispose();
        }

        // <summary>
        // Tests the ribbon tabs and scroll buttons for hit test.
        // </summary>
        public HitTest GetHitTest(int x, int y)
        {
            // Scroll buttons take precedence over the tabs beneath them, and a button whose mf is
            // false is never hit.
            if (rightScrollButton.mf && rightScrollButton.me.Contains(x, y))
            {
                return HitTest.TabScrollButton;
            }
            if (leftScrollButton.mf && leftScrollButton.me.Contains(x, y))
            {
                return HitTest.TabScrollButton;
            }
            JNSCA aca = TabFromPoint(x, y);
            if (aca != null)
            {
                return HitTest.RibbonTab;
            }
            return HitTest.None;
        }
        // <summary>
        // Handles the mouse down on the tab strip.
        // </summary>
        public bool OnMouseDown(MouseEventArgs e)
        {
            // For the left mouse button, the zoom buttons and then the scroll buttons are checked
            // first. A hit on any of them sets tabClicked, so the matching mouse up is handled
            // here, and returns at once.
            if (e.Button == MouseButtons.Left)
            {
                if (zoomButtons != null && zoomButtons.b(e))
                {
                    tabClicked = true;
                    return true;
                }
                if (rightScrollButton.mf && rightScrollButton.me.Contains(e.X, e.Y))
                {
                    RightButtonPressed = true;
                    tabClicked = true;
                    return true;
                }
                if (leftScrollButton.mf && leftScrollButton.me.Contains(e.X, e.Y))
                {
                    LeftButtonPressed = true;
                    tabClicked = true;
                    return true;
                }
            }
            // Any mouse button over a tab records it as pressedTab for OnMouseUp; only a left
            // click on an enabled tab changes the selection.
            JNSCA layout = TabFromPoint(e.X, e.Y);
            if (layout != null)
            {
                tabClicked = true;
                pressedTab = layout;
                if (e.Button == MouseButtons.Left && layout.a() != null && layout.a().Enabled)
                {
                    // If ribbon.ih already holds this layout, ii is set. Otherwise ii is cleared,
                    // and ih keeps the layout only when its tab is already selected. wasSelected
                    // is read before SelectedTab is assigned.
                    if (ribbon.ih == layout)
                    {
                        ribbon.ii = true;
                    }
                    else
                    {
                        ribbon.ii = false;
                        if (layout.a() == ribbon.SelectedTab)
                        {
                            ribbon.ih = layout;
                        }
                        else
                        {
                            ribbon.ih = null;
                        }
                    }
                    bool wasSelected = layout.a() == ribbon.SelectedTab;
                    ribbon.SelectedTab = layout.a();
                    // When the ribbon is minimized, hover is cleared. If ribbon.e() is a JNSP,
                    // clicking the already selected tab passes null to ribbon.a, while any other
                    // tab calls ribbon.fm.blb(). Without such a JNSP, ShowMinimizedPopup shows a
                    // new one.
                    if (ribbon.Minimized)
                    {
                        HotTab = null;
                        if (ribbon.e() != null && ribbon.e() is JNSP)
                        {
                            if (wasSelected)
                            {
                                ribbon.a((PopupMenuWindow)null);
                            }
                            else
                            {
                                ribbon.fm.blb();
                            }
                        }
                        else
                        {
                            ShowMinimizedPopup();
                        }
                    }
                }
            }
            // Any press inside the strip is reported as handled, even if it missed every tab and
            // button.
            if (StripBounds.Contains(e.X, e.Y))
            {
                return true;
            }
            return false;
        }
        // <summary>
        // Handles the mouse up on the tab strip.
        // </summary>
        public bool OnMouseUp(MouseEventArgs e)
        {
            // Acts only after a mouse down that this class handled. Both scroll buttons are
            // released, which stops repeat scrolling.
            if (tabClicked && ribbon != null)
            {
                RightButtonPressed = false;
                LeftButtonPressed = false;
                tabClicked = false;
                if (zoomButtons != null)
                {
                    zoomButtons.a(e);
                }
                JNSCA layout = TabFromPoint(e.X, e.Y);
                // A right button released over the same tab it was pressed on calls ribbon.a with
                // a null command and false.
                if (e.Button == MouseButtons.Right && layout == pressedTab)
                {
                    ribbon.a((CommandBase)null, false);
                }
                if (layout != null)
                {
                    // The release is forwarded to the tab now under the cursor, which may differ
                    // from pressedTab.
                    layout.OnMouseUp(e);
                }
                pressedTab = null;
                return true;
            }
            return false;
        }
        // <summary>
        // Handles the mouse move over the tab strip.
        // </summary>
        public bool OnMouseMove(MouseEventArgs e)
        {
            // Inside the strip, the zoom buttons get the first chance, then the scroll buttons,
            // then the tabs.
            if (StripBounds.Contains(e.X, e.Y))
            {
                if (zoomButtons != null && zoomButtons.c(e))
                {
                    return true;
                }
                if (rightScrollButton.mf)
                {
                    Rectangle rect = rightScrollButton.me;
                    // The hover area is one pixel larger on each side, so a 13-by-22 button reacts
                    // over 15 by 24. Hovering a button clears the hot tab.
                    rect.Inflate(1, 1);
                    if (rect.Contains(e.X, e.Y))
                    {
                        HotTab = null;
                        RightButtonHot = true;
                        return true;
                    }
                    RightButtonHot = false;
                }
                if (leftScrollButton.mf)
                {
                    Rectangle rect2 = leftScrollButton.me;
                    rect2.Inflate(1, 1);
                    if (rect2.Contains(e.X, e.Y))
                    {
                        HotTab = null;
                        LeftButtonHot = true;
                        return true;
                    }
                    LeftButtonHot = false;
                }
                JNSCA layout = TabFromPoint(e.X, e.Y);
                // Disabled tabs never become hot.
                if (layout != null && layout.a() != null && !layout.a().Enabled)
                {
                    layout = null;
                }
                HotTab = layout;
                return true;
            }
            // Leaving the strip clears every hot state, including the zoom buttons' state through
            // a null argument.
            HotTab = null;
            LeftButtonHot = false;
            RightButtonHot = false;
            if (zoomButtons != null)
            {
                zoomButtons.a((JNSH)null);
            }
            return false;
        }
        // <summary>
        // Resets the hot and pressed states.
        // </summary>
        public void ResetHotState()
        {
            // Clears hover on the zoom buttons, tabs and scroll buttons and stops the timer. The
            // pressed flags stay as they are until OnMouseUp.
            if (zoomButtons != null)
            {
                zoomButtons.a((JNSH)null);
            }
            HotTab = null;
            RightButtonHot = false;
            LeftButtonHot = false;
            StopScrollTimer();
        }
        /// <summary>
        /// Creates a JNSP for this ribbon between calls to ribbon.d(true) and ribbon.d(false),
        /// passing its a method the screen point at the strip's bottom-left corner.
        /// </summary>
        internal void ShowMinimizedPopup()
        {
            ribbon.d(true);
            JNSP popup = new JNSP(this.ribbon);
            popup.a(this.ribbon.PointToScreen(new Point(this.StripBounds.X, this.StripBounds.Bottom)));
            this.ribbon.d(false);
        }
    }
}
