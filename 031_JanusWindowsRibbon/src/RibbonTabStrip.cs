/*
 * Lays out, paints and handles mouse input for the row of ribbon tabs and for the help, minimize,
 * scroll and MDI control-box buttons that share that row. BuildItems turns the owner's tabs into a
 * list of items. ComputeLayout measures those items into the width left after the right-side
 * buttons, then either spreads spare space or compresses the tabs, and places headers with the
 * scroll offset applied. Paint, hit testing and the mouse handlers all read the rectangles stored
 * by the last layout, so layout has to run before any of them. Hot and pushed flags go through
 * property setters, which repaint the affected area and start or stop a repeat timer for
 * scrolling. Selection and minimize requests are passed back to the owning Ribbon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Holds the tab items and button areas for one Ribbon. ComputeLayout recomputes all of their
    /// geometry, and the paint and mouse methods only read it.
    /// </summary>
    internal class RibbonTabStrip
    {
        /// <summary>
        /// Width taken off the tab area at the start of ComputeLayout and added back once the
        /// first-tab offset is known. The net tab width therefore ends up as the strip width, minus
        /// the buttons, minus that offset.
        /// </summary>
        private int tabAreaPadding;

        private Ribbon ribbon;

        /// <summary>
        /// Items in display order: the optional backstage item, then regular tabs, then contextual
        /// tabs, then the designer item. Selection, hit testing and layout all depend on this
        /// order.
        /// </summary>
        private IList<RibbonTabItem> items;

        /// <summary>
        /// Horizontal shift applied to tab headers. The setter keeps it at zero or below, so a
        /// negative value moves the tabs left and reveals the ones cut off on the right.
        /// </summary>
        private int scrollOffset;

        internal ButtonArea scrollLeftButton;

        internal ButtonArea scrollRightButton;

        /// <summary>
        /// Set by the constructor and by InvalidateLayout. While it is true, the next ComputeLayout
        /// rebuilds the item list before measuring.
        /// </summary>
        private bool itemsDirty;

        /// <summary>
        /// Created on demand by StartScrollTimer and disposed by StopScrollTimer, so it is null
        /// whenever no scroll repeat is running.
        /// </summary>
        private System.Windows.Forms.Timer scrollTimer;

        /// <summary>
        /// The pushed and hot flags for the two scroll buttons. The property setters copy them into
        /// the button objects and use them to drive the repeat timer.
        /// </summary>
        private bool scrollRightPushed;

        private bool scrollLeftPushed;

        private bool scrollRightHot;

        private bool scrollLeftHot;

        /// <summary>
        /// Whole strip rectangle from the last ComputeLayout. It is empty when the layout area had
        /// no width or height, and Paint then treats the strip as having nothing to draw.
        /// </summary>
        public System.Drawing.Rectangle Bounds;

        /// <summary>
        /// Area available to tab headers. It starts after the first-tab offset and ends before the
        /// right-side buttons.
        /// </summary>
        private System.Drawing.Rectangle tabsBounds;

        /// <summary>
        /// Right edge of the laid-out tab headers before any scrolling. It is compared with
        /// tabsBounds.Right to detect overflow and to limit how far the tabs can scroll.
        /// </summary>
        private int tabsRight;

        /// <summary>
        /// True from a press this strip handled until the next mouse up. OnMouseUp ignores releases
        /// while it is false.
        /// </summary>
        private bool mouseCaptured;

        /// <summary>
        /// Clip used while painting tabs so they stay between the scroll buttons. It is empty when
        /// no scrolling is needed.
        /// </summary>
        private System.Drawing.Rectangle tabsClip;

        private RibbonTabItem hotItem;

        /// <summary>
        /// Button or tab that took the last press. Mouse up fires the help or minimize action only
        /// when released over this same object.
        /// </summary>
        private ButtonArea pressedItem;

        /// <summary>
        /// Exists only while the ribbon has a maximized MDI child. ComputeLayout sets it back to
        /// null otherwise.
        /// </summary>
        internal MdiChildControlBox controlBox;

        private ButtonArea minimizeButton;

        private ButtonArea helpButton;

        /// <summary>
        /// Set when the tabs had to be narrowed below their natural width. Paint then draws
        /// separators between them.
        /// </summary>
        private bool tabsCompressed;

        internal BackstageMenuTabItem backstageItem;

        private AccessibleObject accessibilityObject;

        /// <summary>
        /// Holds the popup only while ShowMinimizedPopup is running.
        /// </summary>
        private PopupMenuWindow minimizedPopup;

        /// <summary>
        /// Creates the helper buttons hidden; ComputeLayout decides which ones to show. The help
        /// and scroll buttons are LayoutItem instances and the minimize button is a plain
        /// ButtonArea. itemsDirty starts true so that the first layout builds the item list.
        /// </summary>
        public RibbonTabStrip(Ribbon ribbon)
        {
            this.tabAreaPadding = 0x30;
            this.ribbon = ribbon;
            this.scrollRightButton = new LayoutItem(ribbon);
            this.scrollLeftButton = new LayoutItem(ribbon);
            this.minimizeButton = new ButtonArea(ribbon);
            this.helpButton = new LayoutItem(ribbon);
            this.minimizeButton.isShown = false;
            this.helpButton.isShown = false;
            this.scrollLeftButton.isShown = false;
            this.scrollRightButton.isShown = false;
            this.itemsDirty = true;
            this.items = new List<RibbonTabItem>();
        }

        public Ribbon Owner
        {
            get
            {
                return this.ribbon;
            }
        }

        /// <summary>
        /// Built on first use and then reused for the life of the strip.
        /// </summary>
        internal AccessibleObject AccessibilityObject
        {
            get
            {
                if (this.accessibilityObject == null)
                {
                    this.accessibilityObject = new RibbonTabStripAccessibleObject(this);
                }
                return this.accessibilityObject;
            }
        }

        internal AccessibleObject MinimizeButtonAccessibilityObject
        {
            get
            {
                return (this.minimizeButton != null) ? this.minimizeButton.AccessibilityObject : null;
            }
        }

        /// <summary>
        /// Returns null when there is no control box, that is, when no MDI child is maximized. The
        /// maximize and close variants below follow the same rule.
        /// </summary>
        internal AccessibleObject MinimizeWindowAccessibilityObject
        {
            get
            {
                if (this.controlBox != null)
                {
                    return this.controlBox.GetMinimizeAccessibilityObject();
                }
                return null;
            }
        }

        internal AccessibleObject MaximizeWindowAccessibilityObject
        {
            get
            {
                if (this.controlBox != null)
                {
                    return this.controlBox.GetMaximizeAccessibilityObject();
                }
                return null;
            }
        }

        internal AccessibleObject CloseWindowAccessibilityObject
        {
            get
            {
                if (this.controlBox != null)
                {
                    return this.controlBox.GetCloseAccessibilityObject();
                }
                return null;
            }
        }

        /// <summary>
        /// Positive values are clamped to zero, so the first tab never moves right of its home
        /// position. A real change repositions the headers through UpdateScrollPosition and
        /// repaints the ribbon. The lower bound is applied only inside UpdateScrollPosition, which
        /// limits the offset it uses but leaves the stored value as set.
        /// </summary>
        public int ScrollOffset
        {
            get
            {
                return this.scrollOffset;
            }
            set
            {
                if (value > 0)
                {
                    value = 0;
                }
                if (this.scrollOffset != value)
                {
                    this.scrollOffset = value;
                    this.UpdateScrollPosition();
                    this.ribbon.Invalidate();
                }
            }
        }

        /// <summary>
        /// Falls back to Office2007 when no ribbon is attached. The layout and paint branches
        /// elsewhere switch on this value.
        /// </summary>
        public VisualStyle CurrentVisualStyle
        {
            get
            {
                return (this.ribbon != null) ? this.ribbon.VisualStyle : VisualStyle.Office2007;
            }
        }

        public IList<RibbonTabItem> Items
        {
            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Keeps at most one item flagged Hot: the previous item is cleared before the new one is
        /// set. Assigning the item that is already hot does nothing.
        /// </summary>
        public RibbonTabItem HotItem
        {
            get
            {
                return this.hotItem;
            }
            set
            {
                if (this.hotItem != value)
                {
                    if (this.hotItem != null)
                    {
                        this.hotItem.Hot = false;
                    }
                    this.hotItem = value;
                    if (this.hotItem != null)
                    {
                        this.hotItem.Hot = true;
                    }
                }
            }
        }

        /// <summary>
        /// A press scrolls 5 px toward the start at once. The timer then waits the system
        /// double-click time before its first tick, after which OnScrollTimerTick repeats every 40
        /// ms. Releasing stops the timer. Example: an offset of -20 becomes -15 on the press, and
        /// an offset of 0 stays at 0 because of the setter's clamp.
        /// </summary>
        public bool ScrollLeftPushed
        {
            get
            {
                return this.scrollLeftPushed;
            }
            set
            {
                if (this.scrollLeftPushed != value)
                {
                    this.scrollLeftPushed = value;
                    this.scrollLeftButton.Pushed = value;
                    if (value)
                    {
                        this.StartScrollTimer(SystemInformation.DoubleClickTime);
                        this.ScrollOffset = this.ScrollOffset + 5;
                    }
                    else
                    {
                        this.StopScrollTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Moving off the button while it is held stops the repeat. Moving back while it is still
        /// held restarts the timer at the 40 ms rate, without the initial delay. The button area is
        /// repainted on every change.
        /// </summary>
        public bool ScrollLeftHot
        {
            get
            {
                return this.scrollLeftHot;
            }
            set
            {
                if (this.scrollLeftHot != value)
                {
                    this.scrollLeftHot = value;
                    this.scrollLeftButton.Hot = value;
                    this.ribbon.Invalidate(this.scrollLeftButton.areaBounds);
                    if (value)
                    {
                        if (this.ScrollLeftPushed && (this.scrollTimer == null || !this.scrollTimer.Enabled))
                        {
                            this.StartScrollTimer(40);
                        }
                    }
                    else
                    {
                        this.StopScrollTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same pause-and-resume rule as ScrollLeftHot, for the right button.
        /// </summary>
        public bool ScrollRightHot
        {
            get
            {
                return this.scrollRightHot;
            }
            set
            {
                if (this.scrollRightHot != value)
                {
                    this.scrollRightHot = value;
                    this.scrollRightButton.Hot = value;
                    this.ribbon.Invalidate(this.scrollRightButton.areaBounds);
                    if (value)
                    {
                        if (this.ScrollRightPushed && (this.scrollTimer == null || !this.scrollTimer.Enabled))
                        {
                            this.StartScrollTimer(40);
                        }
                    }
                    else
                    {
                        this.StopScrollTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of ScrollLeftPushed: each step moves the offset 5 px further negative, revealing
        /// tabs on the right. ScrollOffset has no lower bound, so the visible movement stops at the
        /// limit UpdateScrollPosition computes.
        /// </summary>
        public bool ScrollRightPushed
        {
            get
            {
                return this.scrollRightPushed;
            }
            set
            {
                if (this.scrollRightPushed != value)
                {
                    this.scrollRightPushed = value;
                    this.scrollRightButton.Pushed = value;
                    if (value)
                    {
                        this.StartScrollTimer(SystemInformation.DoubleClickTime);
                        this.ScrollOffset = this.ScrollOffset - 5;
                    }
                    else
                    {
                        this.StopScrollTimer();
                    }
                }
            }
        }

        /// <summary>
        /// Repaints only when the flag actually changes. The repaint goes through InvalidateButton
        /// so that glass mode takes the title-bar path.
        /// </summary>
        public bool HelpButtonHot
        {
            get
            {
                return this.helpButton.Hot;
            }
            set
            {
                if (this.helpButton.Hot != value)
                {
                    this.helpButton.Hot = value;
                    this.InvalidateButton(this.helpButton.areaBounds);
                }
            }
        }

        public bool HelpButtonPushed
        {
            get
            {
                return this.helpButton.Pushed;
            }
            set
            {
                if (this.helpButton.Pushed != value)
                {
                    this.helpButton.Pushed = value;
                    this.InvalidateButton(this.helpButton.areaBounds);
                }
            }
        }

        public bool MinimizeButtonHot
        {
            get
            {
                return this.minimizeButton.Hot;
            }
            set
            {
                if (this.minimizeButton.Hot != value)
                {
                    this.minimizeButton.Hot = value;
                    this.InvalidateButton(this.minimizeButton.areaBounds);
                }
            }
        }

        public bool MinimizeButtonPushed
        {
            get
            {
                return this.minimizeButton.Pushed;
            }
            set
            {
                if (this.minimizeButton.Pushed != value)
                {
                    this.minimizeButton.Pushed = value;
                    this.InvalidateButton(this.minimizeButton.areaBounds);
                }
            }
        }

        /// <summary>
        /// In glass mode the whole title bar is invalidated instead of the given rectangle.
        /// Otherwise only the button area is repainted.
        /// </summary>
        private void InvalidateButton(System.Drawing.Rectangle bounds)
        {
            if (this.IsGlassMode)
            {
                this.ribbon.InvalidateTitleBar(true);
            }
            else
            {
                this.ribbon.Invalidate(bounds);
            }
        }

        /// <summary>
        /// The field is cleared before the timer is stopped and unhooked, so the next
        /// StartScrollTimer builds a new timer. Any exception raised while stopping or disposing is
        /// ignored.
        /// </summary>
        private void StopScrollTimer()
        {
            if (this.scrollTimer != null)
            {
                try
                {
                    System.Windows.Forms.Timer timer = this.scrollTimer;
                    this.scrollTimer = null;
                    timer.Stop();
                    timer.Tick -= this.OnScrollTimerTick;
                    if (timer != null)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Reuses the existing timer if there is one and only changes its interval. Calling it
        /// while a repeat is running just resets the delay.
        /// </summary>
        private void StartScrollTimer(int interval)
        {
            if (this.scrollTimer == null)
            {
                this.scrollTimer = new System.Windows.Forms.Timer();
                this.scrollTimer.Tick += this.OnScrollTimerTick;
            }
            this.scrollTimer.Interval = interval;
            this.scrollTimer.Start();
        }

        /// <summary>
        /// The first tick ends the initial delay; every later tick comes after 40 ms. The left flag
        /// is checked first, and each tick moves 5 px. Example: holding a button for 25 ticks,
        /// about one second of repeat, moves the tabs 125 px.
        /// </summary>
        private void OnScrollTimerTick(object sender, EventArgs e)
        {
            this.scrollTimer.Interval = 40;
            if (this.scrollLeftPushed)
            {
                this.ScrollOffset = this.ScrollOffset + 5;
                return;
            }
            if (this.scrollRightPushed)
            {
                this.ScrollOffset = this.ScrollOffset - 5;
            }
        }

        /// <summary>
        /// Only marks the list stale. Nothing is rebuilt until the next ComputeLayout.
        /// </summary>
        public void InvalidateLayout()
        {
            this.itemsDirty = true;
        }

        /// <summary>
        /// Linear search comparing tab references. Returns null when no item wraps the tab, which
        /// includes tabs that were hidden when the list was built.
        /// </summary>
        public RibbonTabItem FindItem(RibbonTab tab)
        {
            if (this.items != null)
            {
                foreach (RibbonTabItem item in this.items)
                {
                    if (item.Tab == tab)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks forward, selecting and focusing each clickable item in turn, so the last clickable
        /// item is the one left selected. An empty list, or one with no clickable items, leaves the
        /// selection alone.
        /// </summary>
        public void SelectLastTab()
        {
            if (this.items.Count > 0)
            {
                foreach (RibbonTabItem item in this.Items)
                {
                    if (item.clickable)
                    {
                        this.ribbon.SelectedTab = item.Tab;
                        this.ribbon.SetFocusedItem((LayoutItem)item);
                    }
                }
            }
        }

        /// <summary>
        /// Walks backward in the same way, so the first clickable item is the one left selected.
        /// </summary>
        public void SelectFirstTab()
        {
            if (this.items.Count > 0)
            {
                for (int index = this.Items.Count - 1; index >= 0; index--)
                {
                    RibbonTabItem item = this.Items[index];
                    if (item.clickable)
                    {
                        this.ribbon.SelectedTab = item.Tab;
                        this.ribbon.SetFocusedItem((LayoutItem)item);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the selected tab's index and selects the item after it. If the selected tab is not
        /// in the list, nextIndex stays 0 and the first item is selected. Past the end, wrap
        /// returns to index 0 and no wrap leaves the selection unchanged. Example: with 4 items and
        /// index 3 selected, nextIndex is 4, so wrap gives 0. Clickability is not checked here.
        /// </summary>
        public void SelectNextTab(bool wrap)
        {
            if (this.items != null && this.items.Count > 0)
            {
                int nextIndex = 0;
                for (int index = 0; index < this.items.Count; index++)
                {
                    RibbonTabItem item = this.items[index];
                    if (item.Tab == this.ribbon.SelectedTab)
                    {
                        nextIndex = index + 1;
                        break;
                    }
                }
                if (nextIndex > this.items.Count - 1)
                {
                    if (!wrap)
                    {
                        return;
                    }
                    nextIndex = 0;
                }
                this.ribbon.SelectedTab = this.items[nextIndex].Tab;
            }
        }

        /// <summary>
        /// Mirror of SelectNextTab. When the selected tab is not found, previousIndex stays 0 and
        /// the first item is chosen without wrapping. From index 0 the result is -1, which wraps to
        /// Count - 1, or returns when wrap is false.
        /// </summary>
        public void SelectPreviousTab(bool wrap)
        {
            if (this.items != null && this.items.Count > 0)
            {
                int previousIndex = 0;
                for (int index = 0; index < this.items.Count; index++)
                {
                    RibbonTabItem item = this.items[index];
                    if (item.Tab == this.ribbon.SelectedTab)
                    {
                        previousIndex = index - 1;
                        break;
                    }
                }
                if (previousIndex < 0)
                {
                    if (!wrap)
                    {
                        return;
                    }
                    previousIndex = this.items.Count - 1;
                }
                this.ribbon.SelectedTab = this.items[previousIndex].Tab;
            }
        }

        /// <summary>
        /// Computes the horizontal span covering every item whose tab belongs to the contextual
        /// group. Y and Height are always 0, so callers supply the vertical extent. Returns Empty
        /// when no item matched, because right stays 0. Office2007 widens the span by 2 px on the
        /// left and 3 px on the right. Example: items at 300–380 and 385–450 give X 298 and width
        /// 155 in Office2007, or X 300 and width 150 in other styles.
        /// </summary>
        public System.Drawing.Rectangle GetContextualTabBounds(RibbonContextualTab contextualTab)
        {
            int left = -1;
            int right = 0;
            if (this.items != null)
            {
                foreach (RibbonTabItem item in this.items)
                {
                    if (!contextualTab.Tabs.Contains(item.Tab))
                    {
                        continue;
                    }

                    if (left == -1 || item.areaBounds.Left < left)
                    {
                        left = item.areaBounds.Left;
                    }
                    if (item.areaBounds.Right > right)
                    {
                        right = item.areaBounds.Right;
                    }
                }
            }
            if (right <= 0)
            {
                return System.Drawing.Rectangle.Empty;
            }
            if (this.CurrentVisualStyle == VisualStyle.Office2007)
            {
                return new System.Drawing.Rectangle(left - 2, 0, right - left + 5, 0);
            }
            return new System.Drawing.Rectangle(left, 0, right - left, 0);
        }

        /// <summary>
        /// Trims an item's rectangle to the part not covered by a shown scroll button or the
        /// minimize button. Example: an item at 60–140, with the left scroll button ending at 76,
        /// becomes X 76 and width 64. A tab that is fully covered can come out with zero or
        /// negative width.
        /// </summary>
        internal System.Drawing.Rectangle GetVisibleBounds(RibbonTabItem item)
        {
            System.Drawing.Rectangle result = item.areaBounds;
            if (this.scrollLeftButton.isShown && result.X < this.scrollLeftButton.areaBounds.Right)
            {
                int width = result.Width - (this.scrollLeftButton.areaBounds.Right - result.X);
                result.X = this.scrollLeftButton.areaBounds.Right;
                result.Width = width;
            }
            if (this.scrollRightButton.isShown && result.Right > this.scrollRightButton.areaBounds.X)
            {
                int width2 = result.Width - (result.Right - this.scrollRightButton.areaBounds.X);
                result.Width = width2;
            }
            if (result.Right > this.minimizeButton.areaBounds.X && !this.minimizeButton.areaBounds.IsEmpty)
            {
                int width3 = result.Width - (result.Right - this.minimizeButton.areaBounds.X);
                result.Width = width3;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the list from scratch and first clears the ribbon's child controls. The
        /// backstage item is added only in BackstageMenu or ControlBoxTab mode. Hidden regular and
        /// contextual tabs are skipped. Contextual tabs are created with the extra constructor
        /// flag. The designer placeholder goes last, in design mode only.
        /// </summary>
        public void BuildItems()
        {
            this.itemsDirty = false;
            if (this.ribbon != null)
            {
                this.ribbon.Controls.Clear();
            }
            this.items = new List<RibbonTabItem>();
            if (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.BackstageMenu || this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxTab)
            {
                // backstageItem keeps a direct reference to the new item so other members can
                // reach it without searching the list.
                this.backstageItem = new BackstageMenuTabItem(this.ribbon.BackstageMenu);
                this.items.Add(this.backstageItem);
            }
            foreach (RibbonTab ribbonTab in this.ribbon.Tabs)
            {
                if (ribbonTab.Visible)
                {
                    this.items.Add(new RibbonTabItem(ribbonTab, this.ribbon));
                }
            }
            // Contextual tabs are appended group by group, in the order the ribbon's active
            // contextual groups enumerate.
            using (var contextualEnumerator = this.ribbon.activeContextualTabs.GetEnumerator())
            {
                while (contextualEnumerator.MoveNext())
                {
                    var contextualTab = contextualEnumerator.Current;
                    foreach (RibbonTab tab in contextualTab.Tabs)
                    {
                        if (tab.Visible)
                        {
                            this.items.Add(new RibbonTabItem(tab, this.ribbon, true));
                        }
                    }
                }
            }
            if (this.ribbon.IsInDesignMode)
            {
                this.items.Add(new NewTabDesignerItem(this.ribbon));
            }
        }

        /// <summary>
        /// Works in three stages. First it reserves the right-side buttons from right to left. Next
        /// it measures the items against the remaining width and either spreads the spare space or
        /// compresses them. Last it places the headers left to right and decides whether scroll
        /// buttons are needed.
        /// </summary>
        public void ComputeLayout(Graphics graphics, System.Drawing.Rectangle bounds, int flags)
        {
            if (this.itemsDirty)
            {
                this.BuildItems();
            }
            // A collapsed area leaves Bounds empty, so Paint draws nothing. Item rectangles keep
            // their values from the previous layout.
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                this.Bounds = System.Drawing.Rectangle.Empty;
                this.tabsBounds = System.Drawing.Rectangle.Empty;
                return;
            }
            this.Bounds = bounds;
            // Example: an 800 px strip starts with 752 px for tabs, before any buttons are taken
            // off.
            int tabsWidth = bounds.Width - this.tabAreaPadding;
            int buttonSize = this.ribbon.GetTabRowButtonSize();
            int right = bounds.Right;
            if (this.ribbon.HasMaximizedMdiChild())
            {
                if (this.controlBox == null)
                {
                    this.controlBox = new MdiChildControlBox(this.ribbon);
                }
                // The control box is three buttons side by side at the right edge, centered
                // vertically. With buttonSize 22 and a 26 px high strip, the box is 66×22 and
                // starts 2 px below the top.
                int controlBoxWidth = buttonSize * 3;
                System.Drawing.Rectangle controlBoxBounds = new System.Drawing.Rectangle(bounds.Right - controlBoxWidth - 1, bounds.Y + (bounds.Height - buttonSize) / 2, controlBoxWidth, buttonSize);
                this.controlBox.Layout(controlBoxBounds, 0);
                right -= controlBoxWidth;
                tabsWidth -= controlBoxWidth;
            }
            else
            {
                this.controlBox = null;
            }
            System.Drawing.Rectangle helpBounds;
            // The help button sits just left of whatever is already reserved. right moves left so
            // that the next button lands beside it.
            if (this.ribbon.HelpButton.Visible)
            {
                helpBounds = new System.Drawing.Rectangle(right - buttonSize - 1, bounds.Y + (bounds.Height - buttonSize) / 2, buttonSize, buttonSize);
                this.helpButton.isShown = true;
                this.helpButton.areaBounds = helpBounds;
                this.helpButton.clickable = this.ribbon.HelpButton.Enabled;
                tabsWidth -= buttonSize;
                right -= buttonSize;
            }
            else
            {
                this.helpButton.isShown = false;
            }
            System.Drawing.Rectangle minimizeBounds;
            // Only Office2010 shows the minimize button, placed left of the help button. It is not
            // clickable when no tab is visible. right is not moved afterwards because nothing else
            // is placed to its left.
            if (this.CurrentVisualStyle == VisualStyle.Office2010)
            {
                if (this.ribbon.AllowMinimize)
                {
                    minimizeBounds = new System.Drawing.Rectangle(right - buttonSize - 1, bounds.Y + (bounds.Height - buttonSize) / 2, buttonSize, buttonSize);
                    this.minimizeButton.isShown = true;
                    this.minimizeButton.areaBounds = minimizeBounds;
                    this.minimizeButton.clickable = !this.ribbon.HasNoVisibleTabs();
                    tabsWidth -= buttonSize;
                }
                else
                {
                    this.minimizeButton.isShown = false;
                }
            }
            else
            {
                this.minimizeButton.isShown = false;
            }
            // Provisional tab area, used if the list is empty and the method returns early. It
            // still has the padding taken off and has no first-tab offset.
            this.tabsBounds = new System.Drawing.Rectangle(bounds.X, bounds.Y, tabsWidth, bounds.Height);
            if (this.items.Count == 0)
            {
                return;
            }
            RibbonTextRenderer format = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            int totalWidth = 0;
            RibbonContextualTab contextualTab = null;
            int contextualSpacing = 0;
            int backstageWidth = 0;
            // Sums the natural widths of shown items and adds 2 px each time consecutive
            // contextual tabs switch to a different group. contextualSpacing counts those gaps so
            // placement can reproduce them. The backstage item's width is also captured here for
            // the first-tab offset.
            using (IEnumerator<RibbonTabItem> enumerator = this.items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    RibbonTabItem item = enumerator.Current;
                    if (item.isShown)
                    {
                        item.CalculateFullItemWidth(graphics, format, this.ribbon.Font);
                        totalWidth += item.Width;
                        if (item is BackstageMenuTabItem)
                        {
                            backstageWidth = item.Width;
                        }
                        if (item.Tab != null && item.Tab.ParentCommandContainer is RibbonContextualTab)
                        {
                            if (contextualTab != null && item.Tab.ParentCommandContainer != contextualTab)
                            {
                                totalWidth += 2;
                                contextualSpacing += 2;
                            }
                            contextualTab = (item.Tab.ParentCommandContainer as RibbonContextualTab);
                        }
                    }
                }
            }
            // Tabs start after the larger of two values: the ribbon's configured offset, or the
            // backstage item's width plus 2 px. Example: an 800 px strip with 22 px help and
            // minimize buttons leaves 708 px. A 60 px backstage item makes the offset 62, so the
            // tab area is 708 + 48 − 62 = 694 px wide and starts at X + 62.
            int firstTabOffset = Math.Max(this.ribbon.FirstTabOffset, backstageWidth + 2);
            tabsWidth += this.tabAreaPadding - firstTabOffset;
            this.tabsBounds = new System.Drawing.Rectangle(bounds.X + firstTabOffset, bounds.Y, tabsWidth, bounds.Height);
            int freeWidth = this.tabsBounds.Width - totalWidth;
            this.tabsCompressed = false;
            int padding;
            if (freeWidth > 0)
            {
                // Spare width is split evenly, and each item's spacing is capped at 11 px. Below
                // the cap, the remainder is always smaller than the item count and goes out 1 px
                // each to the first items. Example: 100 spare pixels over 12 items give 8 each,
                // and the first 100 − 96 = 4 items get 9. If the total exactly equals the
                // available width, neither branch runs and spacing keeps its earlier values.
                padding = freeWidth / this.items.Count;
                if (padding > 0xb)
                {
                    padding = 0xb;
                }
                foreach (RibbonTabItem item in this.items)
                {
                    item.spacingWidth = padding;
                }
                if (padding < 0xb)
                {
                    freeWidth -= padding * this.items.Count;
                    for (int index = 0; index < freeWidth; index++)
                    {
                        this.items[index].spacingWidth++;
                    }
                }
            }
            else if (totalWidth > this.tabsBounds.Width)
            {
                // Compression drops the contextual gaps and sets a target width for every tab. The
                // target is the available width, plus any scrolled-off amount (ScrollOffset is
                // zero or negative), divided by the item count, and never less than TabMinWidth.
                // Example: 600 px, offset 0 and 10 items give 60.
                contextualSpacing = 0;
                this.tabsCompressed = true;
                int minWidth = (this.tabsBounds.Width - this.ScrollOffset) / this.items.Count;
                if (minWidth < this.ribbon.TabMinWidth)
                {
                    minWidth = this.ribbon.TabMinWidth;
                }
                int spareWidth = 0;
                // Items narrower than the target donate their unused pixels to a shared pool.
                // Wider items are collected for trimming.
                ArrayList wideItems = new ArrayList();
                using (IEnumerator<RibbonTabItem> enumerator2 = this.items.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        RibbonTabItem item = enumerator2.Current;
                        item.spacingWidth = 0;
                        if (item.Width > minWidth)
                        {
                            wideItems.Add(item);
                        }
                        else
                        {
                            spareWidth += minWidth - item.Width;
                        }
                    }
                }
                // Wider items are cut to the target, then grow back 1 px at a time in turn while
                // donated pixels remain. An item that reaches its natural width leaves the list,
                // and index-- revisits the slot it vacated. The loop ends when the pixels run out
                // or no item can grow. Example: with a target of 60 and widths 40, 50, 90 and 100,
                // 30 pixels are donated, so the two wide items go from 60 to 75 each. With no
                // donated pixels or no wide items, widths stay as measured.
                if (spareWidth > 0 && wideItems.Count > 0)
                {
                    foreach (LayoutItem wideItem in wideItems)
                    {
                        wideItem.AssignItemWidth(minWidth);
                    }
                    while (spareWidth > 0)
                    {
                        for (int index = 0; index < wideItems.Count; index++)
                        {
                            RibbonTabItem candidate = (RibbonTabItem)wideItems[index];
                            if (candidate.Width > ((LayoutItem)candidate).ItemWidth)
                            {
                                ((LayoutItem)candidate).AssignItemWidth(((LayoutItem)candidate).ItemWidth + 1);
                                spareWidth--;
                                if (spareWidth > 0)
                                {
                                    continue;
                                }
                                break;
                            }
                            else
                            {
                                wideItems.Remove(candidate);
                                index--;
                            }
                        }
                        if (wideItems.Count == 0)
                        {
                            spareWidth = 0;
                        }
                    }
                }
            }
            // Places headers left to right. The 2 px contextual group gaps are added back only if
            // they survived compression.
            int x = this.tabsBounds.X;
            contextualTab = null;
            foreach (RibbonTabItem item in this.items)
            {
                if (contextualSpacing > 0 && item.Tab != null && item.Tab.ParentCommandContainer is RibbonContextualTab)
                {
                    if (contextualTab != null && item.Tab.ParentCommandContainer != contextualTab)
                    {
                        x += 2;
                    }
                    contextualTab = (item.Tab.ParentCommandContainer as RibbonContextualTab);
                }
                if (item is BackstageMenuTabItem)
                {
                    // The backstage item is anchored to the strip's left edge, outside tabsBounds,
                    // and does not advance x.
                    item.ComputeLayout(graphics, format, bounds.X, this.tabsBounds.Y + 2, ((LayoutItem)item).ItemWidth, this.tabsBounds.Height - 2);
                }
                else
                {
                    // Each tab header is inset 2 px from x and made 5 px narrower than its item
                    // width, and x then steps by the header width plus 5. Headers sit 2 px below
                    // the top and are 2 px shorter than the tab area.
                    item.ComputeLayout(graphics, format, x + 2, this.tabsBounds.Y + 2, ((LayoutItem)item).ItemWidth - 5, this.tabsBounds.Height - 2);
                    x += item.areaBounds.Width + 5;
                }
            }
            // Subtracting 5 removes the trailing step, so tabsRight marks where the last header
            // run ends. If that passes tabsBounds, UpdateScrollPosition applies the offset and
            // shows the scroll buttons. Otherwise the clip, the scroll buttons and every button
            // hot state are reset.
            this.tabsRight = x - 5;
            if (this.tabsBounds.Right < x - 5)
            {
                this.UpdateScrollPosition();
                return;
            }
            this.tabsClip = System.Drawing.Rectangle.Empty;
            this.scrollLeftButton.isShown = false;
            this.scrollRightButton.isShown = false;
            this.ScrollRightHot = false;
            this.ScrollLeftHot = false;
            this.MinimizeButtonHot = false;
            this.HelpButtonHot = false;
        }

        /// <summary>
        /// Moves each non-backstage header, starting from tabsBounds.X plus the offset and using
        /// the same 5 px step as ComputeLayout. The applied offset stops where the last tab ends at
        /// tabsBounds.Right. Example: with Right at 500 and tabsRight at 620 the limit is −120, so
        /// a stored −130 is applied as −120. If the tabs still overflow, the scroll buttons are
        /// refreshed; otherwise scrolling state is cleared and the timer is stopped.
        /// </summary>
        public void UpdateScrollPosition()
        {
            int offset = this.ScrollOffset;
            if (this.ScrollOffset < 0)
            {
                int minOffset = this.tabsBounds.Right - this.tabsRight;
                if (minOffset > this.ScrollOffset)
                {
                    offset = minOffset;
                }
            }
            int x = this.tabsBounds.X + offset;
            foreach (RibbonTabItem item in this.items)
            {
                if (!(item is BackstageMenuTabItem))
                {
                    item.MoveHeaderTo(x);
                    x += item.areaBounds.Width + 5;
                }
            }
            if (this.tabsBounds.Right < this.tabsRight)
            {
                this.UpdateScrollButtons(this.tabsBounds);
                return;
            }
            this.tabsClip = System.Drawing.Rectangle.Empty;
            this.scrollLeftButton.isShown = false;
            this.scrollRightButton.isShown = false;
            this.ScrollRightHot = false;
            this.ScrollLeftHot = false;
            this.MinimizeButtonHot = false;
            this.HelpButtonHot = false;
            this.StopScrollTimer();
        }

        /// <summary>
        /// Shows the left button when scrolled away from the start, and the right button when the
        /// last item still ends past the area. Both buttons are 13 px wide and sit 1 px inside the
        /// area, and tabsClip spans the gap between them. Example: for an area from 62 to 662, the
        /// left button covers 63–76, the right button starts at 648, and the clip is X 76, width
        /// 572.
        /// </summary>
        private void UpdateScrollButtons(System.Drawing.Rectangle area)
        {
            int left = this.tabsBounds.X;
            int width = this.tabsBounds.Width;
            if (this.ScrollOffset < 0)
            {
                this.scrollLeftButton.isShown = true;
                this.scrollLeftButton.areaBounds = new System.Drawing.Rectangle(area.X + 1, area.Y + 1, 13, area.Height - 2);
                left = this.scrollLeftButton.areaBounds.Right;
            }
            else
            {
                this.scrollLeftButton.isShown = false;
                this.ScrollLeftHot = false;
                // When a held button is hidden there is nothing more to scroll that way, so its
                // repeat timer is stopped.
                if (this.scrollLeftPushed)
                {
                    this.StopScrollTimer();
                }
            }
            if (this.items.Count > 0 && this.items[this.items.Count - 1].areaBounds.Right > area.Right)
            {
                this.scrollRightButton.isShown = true;
                int buttonX = area.Right - 1 - 13;
                this.scrollRightButton.areaBounds = new System.Drawing.Rectangle(buttonX, area.Y + 1, 13, area.Height - 2);
                width = this.scrollRightButton.areaBounds.Left - left;
            }
            else
            {
                this.scrollRightButton.isShown = false;
                this.ScrollRightHot = false;
                if (this.scrollRightPushed)
                {
                    this.StopScrollTimer();
                }
            }
            this.tabsClip = new System.Drawing.Rectangle(left, area.Y, width, area.Height + 1);
        }

        /// <summary>
        /// Returns the first item in list order whose rectangle holds the point. Where a scrolled
        /// tab overlaps the backstage item, the backstage item wins. Returns null when nothing
        /// matches.
        /// </summary>
        public RibbonTabItem GetItemAt(int x, int y)
        {
            if (this.items != null)
            {
                foreach (RibbonTabItem item in this.items)
                {
                    if (item.areaBounds.Contains(x, y))
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Glass mode needs all of these: a ribbon, the Office2010 style, a shown caption bar, a
        /// title-bar form handle, and desktop composition enabled.
        /// </summary>
        public bool IsGlassMode
        {
            get
            {
                return this.ribbon != null && this.CurrentVisualStyle == VisualStyle.Office2010 && this.ribbon.ShowCaptionBar && this.ribbon.titleBar.FormHandle != System.IntPtr.Zero && this.ribbon.IsCompositionEnabled;
            }
        }

        /// <summary>
        /// With an empty layout, glass mode forces one ribbon layout when the ribbon's ben flag is
        /// set, and paints only if that produced bounds. Drawing order: background or glass
        /// control-box button, then the right-side buttons, then the scroll buttons, then
        /// contextual group decoration and tabs inside tabsClip, then the MDI control box on top.
        /// </summary>
        public void Paint(Graphics graphics, System.Drawing.Rectangle clipRectangle)
        {
            if (this.Bounds.IsEmpty)
            {
                if (!this.IsGlassMode || !this.ribbon.ben)
                {
                    return;
                }
                this.ribbon.PerformRibbonLayout(graphics, false);
                if (this.Bounds.IsEmpty)
                {
                    return;
                }
            }
            RibbonTextRenderer format = new RibbonTextRenderer(!this.ribbon.UseCompatibleTextRendering);
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            // Outside glass mode the strip is filled with the caption color. A top border line is
            // added when the ribbon is docked at the top of a form, draws that form's title bar,
            // and the frame is not on glass.
            if (!this.IsGlassMode)
            {
                using (System.Drawing.Brush brush = new SolidBrush(this.ribbon.GetCaptionBackColor()))
                {
                    graphics.FillRectangle(brush, this.Bounds);
                }
                if (this.ribbon.Dock == DockStyle.Top && this.ribbon.IsOnForm() && this.ribbon.HandlesTitleBar && !this.ribbon.IsFrameOnGlass())
                {
                    using (Pen pen = new Pen(this.ribbon.bes.aA))
                    {
                        graphics.DrawLine(pen, this.Bounds.X, this.Bounds.Y, this.Bounds.Right, this.Bounds.Y);
                    }
                }
            }
            else if (this.ribbon.controlBoxButton != null)
            {
                this.ribbon.controlBoxButton.Paint(graphics, format, this.ribbon.bes, this.ribbon.Font, this.ribbon.ForeColorDark, System.Drawing.Rectangle.Empty);
            }
            if (this.minimizeButton.isShown)
            {
                this.PaintMinimizeButton(graphics, this.ribbon.bes);
            }
            if (this.helpButton.isShown)
            {
                this.PaintHelpButton(graphics, this.ribbon.bes);
            }
            if (this.scrollLeftButton.isShown)
            {
                if (this.ribbon.VisualStyle == VisualStyle.Office2010)
                {
                    this.PaintScrollButtonOffice2010(graphics, this.ribbon.bes, this.scrollLeftButton, true);
                }
                else
                {
                    this.PaintScrollLeftButton(graphics, this.ribbon.bes, this.scrollLeftButton);
                }
            }
            if (this.scrollRightButton.isShown)
            {
                if (this.ribbon.VisualStyle == VisualStyle.Office2010)
                {
                    this.PaintScrollButtonOffice2010(graphics, this.ribbon.bes, this.scrollRightButton, false);
                }
                else
                {
                    this.PaintScrollRightButton(graphics, this.ribbon.bes, this.scrollRightButton);
                }
            }
            // graphics.Clip returns a copy of the current clip. That copy is kept to restore later
            // and is disposed at the end. While tabs are drawn, drawing is limited to tabsClip.
            Region region = null;
            Region clip = graphics.Clip;
            if (!this.tabsClip.IsEmpty)
            {
                region = new Region(this.tabsClip);
                graphics.Clip = region;
            }
            Pen separatorPen = null;
            System.Drawing.Brush separatorBrush = null;
            if (this.ribbon.titleBar != null && this.ribbon.titleBar.contextualTabs != null && this.ribbon.titleBar.contextualTabs.Count > 0)
            {
                this.PaintContextualTabGroups(graphics);
            }
            for (int i = 0; i < this.items.Count; i++)
            {
                RibbonTabItem item = this.items[i];
                // The backstage item lies left of tabsClip, so the original clip is restored while
                // it paints and tabsClip is put back right after.
                if (!this.tabsClip.IsEmpty && item is BackstageMenuTabItem)
                {
                    graphics.Clip = clip;
                }
                // The selected tab's text uses the dark fore color; all other tabs use the light
                // one.
                Color foreColor = this.ribbon.ForeColorDark;
                if (!item.Selected)
                {
                    foreColor = this.ribbon.ForeColorLight;
                }
                item.Paint(graphics, format, this.ribbon.bes, this.ribbon.Font, foreColor, clipRectangle);
                // Compressed tabs get a separator after each item except the last.
                if (this.tabsCompressed && i < this.items.Count - 1)
                {
                    if (this.ribbon.VisualStyle == VisualStyle.Office2010)
                    {
                        System.Drawing.Rectangle separatorBounds = new System.Drawing.Rectangle(item.areaBounds.Right, item.areaBounds.Top, 3, item.areaBounds.Height);
                        LinearGradientBrush highlightBrush = new LinearGradientBrush(separatorBounds, Color.FromArgb(0xF, Color.White), Color.FromArgb(0x56, Color.White), LinearGradientMode.Vertical);
                        Blend blend = new Blend(3);
                        var positions = new float[3];
                        positions[1] = 0.2f;
                        positions[2] = 1f;
                        blend.Positions = positions;
                        var factors = new float[3];
                        factors[1] = 1f;
                        factors[2] = 1f;
                        blend.Factors = factors;
                        highlightBrush.Blend = blend;
                        Pen highlightPen = new Pen(highlightBrush);
                        separatorBrush = new LinearGradientBrush(separatorBounds, Color.FromArgb(0xB2, this.ribbon.bes.dh), this.ribbon.bes.dh, LinearGradientMode.Vertical);
                        separatorPen = new Pen(separatorBrush);
                        graphics.DrawLine(separatorPen, item.areaBounds.Right + 1, item.areaBounds.Top, item.areaBounds.Right + 1, item.areaBounds.Bottom - 1);
                        graphics.DrawLine(highlightPen, item.areaBounds.Right + 2, item.areaBounds.Top, item.areaBounds.Right + 2, item.areaBounds.Bottom - 1);
                        highlightBrush.Dispose();
                        highlightPen.Dispose();
                        separatorPen.Dispose();
                        separatorBrush.Dispose();
                        separatorPen = null;
                        separatorBrush = null;
                    }
                    else
                    {
                        // Other styles build the fading top pen once and reuse it for every
                        // separator. It covers the first 5 px from the strip top, above a solid
                        // line that runs from 4 px down to the bottom.
                        if (separatorPen == null)
                        {
                            separatorBrush = new LinearGradientBrush(new Point(item.areaBounds.Right + 3, item.areaBounds.Top - 2), new Point(item.areaBounds.Right + 3, item.areaBounds.Top + 5), Color.FromArgb(0x50, this.ribbon.bes.dh), this.ribbon.bes.dh);
                            separatorPen = new Pen(separatorBrush);
                        }
                        graphics.DrawLine(separatorPen, item.areaBounds.Right + 3, this.Bounds.Top, item.areaBounds.Right + 3, this.Bounds.Top + 5);
                        using (Pen linePen = new Pen(this.ribbon.bes.dh))
                        {
                            graphics.DrawLine(linePen, item.areaBounds.Right + 3, item.areaBounds.Top + 4, item.areaBounds.Right + 3, item.areaBounds.Bottom - 1);
                        }
                    }
                }
                if (!this.tabsClip.IsEmpty && item is BackstageMenuTabItem)
                {
                    graphics.Clip = region;
                }
            }
            // Releases the pen and brush kept from the non-Office2010 path, if one was created.
            if (separatorPen != null)
            {
                separatorPen.Dispose();
                separatorBrush.Dispose();
            }
            if (region != null)
            {
                graphics.Clip = clip;
                region.Dispose();
            }
            clip.Dispose();
            // Office2007 paints the whole control box; other styles paint only its glyphs.
            if (this.controlBox != null)
            {
                if (this.CurrentVisualStyle == VisualStyle.Office2007)
                {
                    this.controlBox.Paint(graphics);
                    return;
                }
                this.controlBox.PaintButtonGlyphs(graphics);
            }
        }

        /// <summary>
        /// Decorates each shown contextual group in the title bar's list and skips groups with zero
        /// size. Office2007 draws faded vertical edge lines, shifted left by the frame width in
        /// glass mode. The left line appears only when leftEdgeShown is set, and the right line
        /// only when the group's width equals its tabs' span. Office2010 hands off to
        /// PaintContextualTabGroupOffice2010 with the group fitted to the strip's height.
        /// </summary>
        private void PaintContextualTabGroups(Graphics graphics)
        {
            foreach (ContextualTabGroupItem group in this.ribbon.titleBar.contextualTabs)
            {
                var groupArea = new System.Drawing.Rectangle(group.areaBounds.X, this.Bounds.Y, group.areaBounds.Width, this.Bounds.Height + 2);
                if (groupArea.Width <= 0 || groupArea.Height <= 0)
                {
                    continue;
                }
                if (!group.isShown)
                {
                    continue;
                }
                System.Drawing.Rectangle groupBounds = group.areaBounds;
                if (this.CurrentVisualStyle == VisualStyle.Office2007)
                {
                    System.Drawing.Brush brush = new LinearGradientBrush(groupArea, Color.FromArgb(0x7F, this.ribbon.bes.dH), Color.Transparent, LinearGradientMode.Vertical);
                    if (this.IsGlassMode)
                    {
                        groupBounds.Offset(-this.ribbon.titleBar.FrameSize.Width, 0);
                    }
                    Pen pen = new Pen(brush);
                    if (group.leftEdgeShown)
                    {
                        graphics.DrawLine(pen, groupBounds.X, this.Bounds.Y, groupBounds.X, this.Bounds.Bottom - 1);
                    }
                    if (groupBounds.Width == group.tabsSpan.Width)
                    {
                        graphics.DrawLine(pen, groupBounds.Right - 1, this.Bounds.Y, groupBounds.Right - 1, this.Bounds.Bottom - 1);
                    }
                    pen.Dispose();
                    brush.Dispose();
                    continue;
                }
                groupBounds.Y = this.Bounds.Y;
                groupBounds.Height = this.Bounds.Height;
                this.PaintContextualTabGroupOffice2010(graphics, groupBounds, group, this.ribbon.bes);
            }
        }

        /// <summary>
        /// In glass mode this first fills a tinted wash made by blending the group color with
        /// white, fading from alpha 170 to 5. The gradient rectangle starts bgq − 5 px above the
        /// strip while the fill starts at the strip top, so only the lower part of the fade falls
        /// inside the strip. It then draws colored edge lines at the group's left edge and at the
        /// end of its tabs. Each edge line has a white line just outside it, and their gradients
        /// are stretched bgq px upward.
        /// </summary>
        private void PaintContextualTabGroupOffice2010(Graphics graphics, System.Drawing.Rectangle bounds, ContextualTabGroupItem group, RibbonColors colors)
        {
            int extraHeight = 0;
            if (this.IsGlassMode)
            {
                extraHeight = ((this.ribbon != null) ? (this.ribbon.bgq - 5) : 0);
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(bounds.X + 1, bounds.Y - extraHeight, bounds.Width - 2, bounds.Height + extraHeight - 5);
                if (rect.Width <= 0 || rect.Height <= 0)
                {
                    return;
                }
                Color color = RibbonUtilities.BlendColors(group.ContextualTab.BackColor, Color.White, 0.75f);
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(170, color), Color.FromArgb(5, color), LinearGradientMode.Vertical);
                var positions = new float[5];
                positions[1] = 0.5f;
                positions[2] = 0.51f;
                positions[3] = 0.8f;
                positions[4] = 1f;
                // The color moves only 33% toward the end color by the midpoint, then changes
                // quickly, reaching 90% at four fifths of the height.
                linearGradientBrush.Blend = new Blend(5)
                {
                    Positions = positions,
                    Factors = new[]
                    {
                        0f,
                        0.33f,
                        0.36f,
                        0.9f,
                        1f
                    }
                };
                var rect2 = new System.Drawing.Rectangle(bounds.X + 1, bounds.Y, bounds.Width - 2, bounds.Height - 5);
                graphics.FillRectangle(linearGradientBrush, rect2);
                linearGradientBrush.Dispose();
            }
            extraHeight = ((this.ribbon != null) ? this.ribbon.bgq : 0);
            System.Drawing.Rectangle rect3 = new System.Drawing.Rectangle(bounds.X, bounds.Y - extraHeight, bounds.Width, bounds.Height + extraHeight);
            LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(rect3, group.ContextualTab.BackColor, Color.FromArgb(20, group.ContextualTab.BackColor), LinearGradientMode.Vertical);
            var positions2 = new float[5];
            positions2[1] = 0.5f;
            positions2[2] = 0.51f;
            positions2[3] = 0.8f;
            positions2[4] = 1f;
            // A steeper version of the same curve: 15% at the midpoint and 80% at four fifths of
            // the height.
            linearGradientBrush2.Blend = new Blend(5)
            {
                Positions = positions2,
                Factors = new[]
                {
                    0f,
                    0.15f,
                    0.2f,
                    0.8f,
                    1f
                }
            };
            Pen pen = new Pen(linearGradientBrush2);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, group.tabsSpan.Right - 1, bounds.Y, group.tabsSpan.Right - 1, bounds.Bottom - 1);
            pen.Dispose();
            linearGradientBrush2.Dispose();
            System.Drawing.Brush brush = new LinearGradientBrush(rect3, Color.FromArgb(200, Color.White), Color.FromArgb(10, Color.White), LinearGradientMode.Vertical);
            pen = new Pen(brush);
            graphics.DrawLine(pen, bounds.X - 1, bounds.Y, bounds.X - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, group.tabsSpan.Right, bounds.Y, group.tabsSpan.Right, bounds.Bottom - 1);
            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// The hover or pressed background is drawn only when the button is clickable. The pressed
        /// look also needs the button to be hot, so a press dragged off the button shows no pressed
        /// state. The image is drawn 16×16 and centered whenever HelpButton.Image is set, with
        /// compositing quality raised during the draw and restored afterwards.
        /// </summary>
        private void PaintHelpButton(Graphics graphics, RibbonColors colors)
        {
            if (this.helpButton.clickable)
            {
                if (this.HelpButtonPushed && this.HelpButtonHot)
                {
                    RibbonFormPainter.a(graphics, this.helpButton.areaBounds, colors, true);
                }
                else if (this.HelpButtonHot)
                {
                    RibbonFormPainter.e(graphics, this.helpButton.areaBounds, colors, true);
                }
            }
            System.Drawing.Image image = this.ribbon.HelpButton.Image;
            RibbonUtilities.ButtonCommandImageAvailable(this.ribbon.HelpButton, CommandSizeStyle.Small, this.ribbon.ImageList, this.ribbon.LargeImageList);
            if (image != null)
            {
                int width = 16;
                int height = 16;
                CompositingQuality compositingQuality = graphics.CompositingQuality;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                System.Drawing.Rectangle dstRect = new System.Drawing.Rectangle(this.helpButton.areaBounds.X + (this.helpButton.areaBounds.Width - width) / 2, this.helpButton.areaBounds.Y + (this.helpButton.areaBounds.Height - height) / 2, width, height);
                RibbonUtilities.CommandButtonDrawImage(graphics, this.ribbon.HelpButton, this.ribbon.LargeImageList, this.ribbon.ImageList, dstRect, CommandSizeStyle.Small, this.IsGlassMode, colors);
                graphics.CompositingQuality = compositingQuality;
            }
        }

        /// <summary>
        /// Nothing is drawn unless the button is clickable, the glyph included. The glyph is the
        /// button size minus 11 px each way; a 22 px button gives 11×11, centered 5 px in. While
        /// minimized with a child menu open, the glyph is the pin at 12×9. While minimized
        /// otherwise it is the expand glyph, and when expanded it is the collapse glyph.
        /// </summary>
        private void PaintMinimizeButton(Graphics graphics, RibbonColors colors)
        {
            if (this.minimizeButton.clickable)
            {
                if (this.MinimizeButtonPushed && this.MinimizeButtonHot)
                {
                    RibbonFormPainter.a(graphics, this.minimizeButton.areaBounds, colors, true);
                }
                else if (this.MinimizeButtonHot)
                {
                    RibbonFormPainter.e(graphics, this.minimizeButton.areaBounds, colors, true);
                }
                System.Drawing.Image image;
                int width = this.minimizeButton.areaBounds.Width - 11;
                int height = this.minimizeButton.areaBounds.Height - 11;
                if (this.ribbon.Minimized)
                {
                    if (this.ribbon.ChildMenu != null)
                    {
                        image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetPin());
                        width = 12;
                        height = 9;
                    }
                    else
                    {
                        image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetExpandGlyph());
                    }
                }
                else
                {
                    image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetCollapseGlyph());
                }
                System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(this.minimizeButton.areaBounds.X + (this.minimizeButton.areaBounds.Width - width) / 2, this.minimizeButton.areaBounds.Y + (this.minimizeButton.areaBounds.Height - height) / 2, width, height);
                if (image != null)
                {
                    graphics.DrawImage(image, destRect);
                }
            }
        }

        /// <summary>
        /// Rounds only the outer corners, the left ones for the left button. The rectangle is
        /// narrowed by 1 px, and the left button is also shifted 1 px right. Hot and pushed: solid
        /// fill, gradient border, and three inset antialiased outlines. Hot only: fill, inner glow,
        /// and inner and outer borders. Idle: gradient fill and border. The arrow sign is 1 for
        /// right and −1 for left.
        /// </summary>
        private void PaintScrollButtonOffice2010(Graphics graphics, RibbonColors colors, ButtonArea button, bool left)
        {
            BorderFlags flag = BorderFlags.All;
            System.Drawing.Rectangle rectangle = button.areaBounds;
            rectangle.Width--;
            if (left)
            {
                rectangle.X++;
                flag = (BorderFlags.TopLeft | BorderFlags.BottomLeft);
            }
            else
            {
                flag = (BorderFlags.TopRight | BorderFlags.BottomRight);
            }
            if (button.Hot)
            {
                if (button.Pushed)
                {
                    System.Drawing.Rectangle rect = button.areaBounds;
                    rect.Inflate(-1, -1);
                    System.Drawing.Brush brush = new SolidBrush(colors.aZ);
                    graphics.FillRectangle(brush, rect);
                    brush.Dispose();
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle, colors.aX, colors.aY, LinearGradientMode.Vertical);
                    Pen pen = new Pen(linearGradientBrush);
                    RibbonFormPainter.a(graphics, rectangle, pen, flag);
                    linearGradientBrush.Dispose();
                    pen.Dispose();
                    // Alpha for each of the three rings, fading as each ring moves 1 px further
                    // inward.
                    int[] alphas = new int[]
                    {
                        0xFF,
                        0x7D,
                        0x23
                    };
                    SmoothingMode smoothingMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    System.Drawing.Rectangle rectangle2 = rectangle;
                    for (int i = 0; i < 3; i++)
                    {
                        rectangle2.Inflate(-1, -1);
                        linearGradientBrush = new LinearGradientBrush(rect, Color.FromArgb(alphas[i], colors.bf), Color.FromArgb(alphas[i], colors.bg), LinearGradientMode.Vertical);
                        pen = new Pen(linearGradientBrush);
                        RibbonFormPainter.a(graphics, rectangle2, pen, flag);
                        linearGradientBrush.Dispose();
                        pen.Dispose();
                    }
                    graphics.SmoothingMode = smoothingMode;
                }
                else
                {
                    var rectangle3 = System.Drawing.Rectangle.Inflate(rectangle, -1, -1);
                    rectangle3.Y--;
                    rectangle3.Height++;
                    // If the button is too short, the method returns here and no arrow is drawn.
                    if (rectangle3.Height <= 0)
                    {
                        return;
                    }
                    System.Drawing.Rectangle rect2 = button.areaBounds;
                    rect2.Inflate(-1, -1);
                    System.Drawing.Brush brush2 = new SolidBrush(colors.aM);
                    graphics.FillRectangle(brush2, rect2);
                    brush2.Dispose();
                    RibbonFormPainter.e(graphics, rect2, colors.aS);
                    System.Drawing.Rectangle rectangle4 = System.Drawing.Rectangle.Inflate(rectangle, -1, -1);
                    using (Pen pen = new Pen(colors.aQ))
                    {
                        RibbonFormPainter.a(graphics, rectangle4, pen, flag);
                    }
                    LinearGradientBrush linearGradientBrush = new LinearGradientBrush(rectangle3, colors.aJ, colors.aK, LinearGradientMode.Vertical);
                    using (Pen pen = new Pen(linearGradientBrush))
                    {
                        RibbonFormPainter.a(graphics, rectangle, pen, flag);
                    }
                    linearGradientBrush.Dispose();
                }
            }
            else
            {
                System.Drawing.Brush brush3 = new LinearGradientBrush(rectangle, colors.dD, colors.dF, LinearGradientMode.Vertical);
                System.Drawing.Rectangle r = rectangle;
                r.Width -= 1;
                if (left)
                {
                    r.X++;
                }
                graphics.FillRectangle(brush3, r);
                brush3.Dispose();
                var borderArea = rectangle;
                borderArea.Y--;
                borderArea.Height++;
                LinearGradientBrush linearGradientBrush2 = new LinearGradientBrush(borderArea, colors.dz, colors.dA, LinearGradientMode.Vertical);
                Pen pen2 = new Pen(linearGradientBrush2);
                RibbonFormPainter.a(graphics, rectangle, pen2, flag);
                pen2.Dispose();
                linearGradientBrush2.Dispose();
            }
            System.Drawing.Rectangle r2 = rectangle;
            r2.Inflate(-1, -1);
            if (!left)
            {
                RibbonFormPainter.DrawHorizontalArrow(graphics, r2, 1, button.clickable, colors.aq);
                return;
            }
            RibbonFormPainter.DrawHorizontalArrow(graphics, r2, -1, button.clickable, colors.aq);
        }

        /// <summary>
        /// Clips to a path with a square left edge and 3 px rounded corners on the right. Inside
        /// that clip it draws the pushed or hot background, or, when idle, two gradient bands with
        /// the top band taking 35% of the height. Example: a 24 px button shrinks to 23 px, giving
        /// a top band of 8 px (23 × 0.35 = 8.05, truncated) and a lower band of 15 px.
        /// </summary>
        private void PaintScrollRightButton(Graphics graphics, RibbonColors colors, ButtonArea button)
        {
            System.Drawing.Rectangle bounds = button.areaBounds;
            if (bounds.Height <= 0 || bounds.Width <= 0)
            {
                return;
            }
            bounds.Height--;
            bounds.Width--;
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddLine(bounds.X, bounds.Y, bounds.Right - 4, bounds.Y);
            graphicsPath.AddArc(bounds.Right - 7, bounds.Y, 6, 6, -90f, 90f);
            graphicsPath.AddLine(bounds.Right - 1, bounds.Y + 4, bounds.Right - 1, bounds.Bottom - 4);
            graphicsPath.AddArc(bounds.Right - 7, bounds.Bottom - 7, 6, 6, 90f, -90f);
            graphicsPath.AddLine(bounds.Right - 4, bounds.Bottom - 1, bounds.X, bounds.Bottom - 1);
            graphicsPath.AddLine(bounds.X, bounds.Bottom - 1, bounds.X, bounds.Y);
            Region clip = graphics.Clip;
            Region region = new Region(graphicsPath);
            graphicsPath.Dispose();
            graphics.Clip = region;
            System.Drawing.Rectangle rect = bounds;
            rect.Height = (int)(bounds.Height * 0.35);
            System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(bounds.X, rect.Bottom, bounds.Width, bounds.Height - rect.Height);
            SmoothingMode smoothingMode = graphics.SmoothingMode;
            if (button.Pushed && button.Hot)
            {
                RibbonFormPainter.a(graphics, bounds, colors, true);
            }
            else if (button.Hot)
            {
                RibbonFormPainter.e(graphics, bounds, colors, true);
            }
            else
            {
                using (System.Drawing.Brush brush = new LinearGradientBrush(rect, colors.dD, colors.dE, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, rect);
                }
                using (System.Drawing.Brush brush2 = new LinearGradientBrush(rect2, colors.dF, colors.dG, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush2, rect2);
                }
            }
            graphics.Clip = clip;
            region.Dispose();
            clip.Dispose();
            // The outer border gradient spans the ribbon body's height rather than the button's,
            // and uses 69 px when the body height is 0.
            System.Drawing.Rectangle topBoundsRect = bounds;
            topBoundsRect.Height = this.ribbon.BodyBounds.Height;
            if (topBoundsRect.Height == 0)
            {
                topBoundsRect.Height = 69;
            }
            System.Drawing.Brush brush3 = new LinearGradientBrush(bounds, Color.FromArgb(10, Color.White), colors.I, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush3);
            graphics.DrawLine(pen, bounds.X + 1, bounds.Y + 1, bounds.Right - 3, bounds.Y + 1);
            graphics.DrawLine(pen, bounds.Right - 2, bounds.Y + 3, bounds.Right - 2, bounds.Bottom - 3);
            graphics.DrawLine(pen, bounds.Right - 3, bounds.Bottom - 2, bounds.X + 1, bounds.Bottom - 2);
            // The white inner left edge is drawn only when the button is not hot.
            if (!button.Hot)
            {
                graphics.DrawLine(Pens.White, bounds.X + 1, bounds.Bottom - 2, bounds.X + 1, bounds.Y + 1);
            }
            System.Drawing.Brush brush4 = new LinearGradientBrush(topBoundsRect, colors.dz, colors.dA, LinearGradientMode.Vertical);
            pen.Dispose();
            pen = new Pen(brush4);
            graphics.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 4, bounds.Y);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawArc(pen, bounds.Right - 7, bounds.Y, 6, 6, -90, 90);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 4);
            graphics.DrawArc(pen, bounds.Right - 7, bounds.Bottom - 7, 6, 6, 90, -90);
            graphics.SmoothingMode = smoothingMode;
            System.Drawing.Brush brush5 = new LinearGradientBrush(bounds, colors.W, colors.dA, LinearGradientMode.Vertical);
            pen.Dispose();
            pen = new Pen(brush5);
            graphics.DrawLine(pen, bounds.Right - 3, bounds.Bottom - 1, bounds.X, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(130, colors.dA));
            graphics.DrawLine(pen, bounds.X, bounds.Bottom, bounds.Right - 5, bounds.Bottom);
            graphics.DrawArc(pen, bounds.Right - 7, bounds.Bottom - 6, 6, 6, 90, -90);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(50, colors.dA));
            graphics.DrawLine(pen, bounds.X, bounds.Bottom + 1, bounds.Right - 5, bounds.Bottom + 1);
            graphics.DrawArc(pen, bounds.Right - 7, bounds.Bottom - 5, 6, 6, 90, -90);
            System.Drawing.Brush brush6 = new LinearGradientBrush(new Point(bounds.Right, bounds.Y + 4), new Point(bounds.Right, bounds.Bottom - 3), Color.FromArgb(50, colors.dA), Color.FromArgb(80, colors.dA));
            pen.Dispose();
            pen = new Pen(brush6);
            graphics.DrawLine(pen, bounds.Right, bounds.Y + 4, bounds.Right, bounds.Bottom - 3);
            graphics.SmoothingMode = smoothingMode;
            // The arrow is three columns inside a centered 3×5 box, with heights of 5, 3 and about
            // 1 px. The tallest column is on the left, so the arrow points right. The brush box is
            // shifted 1 px left while the gradient is built, so the gradient starts one pixel
            // before the glyph.
            System.Drawing.Rectangle rect3 = new System.Drawing.Rectangle(button.areaBounds.X + (button.areaBounds.Width - 3) / 2, button.areaBounds.Y + (button.areaBounds.Height - 5) / 2, 3, 5);
            Color startColor = colors.dB;
            Color endColor = colors.dC;
            rect3.X--;
            System.Drawing.Brush brush7 = new LinearGradientBrush(rect3, endColor, startColor, LinearGradientMode.Horizontal);
            rect3.X++;
            pen.Dispose();
            pen = new Pen(brush7);
            graphics.DrawLine(pen, rect3.X, rect3.Y, rect3.X, rect3.Y + 4);
            graphics.DrawLine(pen, rect3.X + 1, rect3.Y + 1, rect3.X + 1, rect3.Y + 3);
            graphics.DrawLine(pen, rect3.X + 2, rect3.Y + 2, rect3.X + 2, rect3.Y + 2.5f);
            pen.Dispose();
            brush3.Dispose();
            brush4.Dispose();
            brush5.Dispose();
            brush6.Dispose();
            brush7.Dispose();
        }

        /// <summary>
        /// Mirror of PaintScrollRightButton: bounds shifted 1 px right, rounded corners on the
        /// left, square right edge. In the idle fill, the lower band's brush is built 1 px higher
        /// than the filled band, so its gradient begins 1 px above it.
        /// </summary>
        private void PaintScrollLeftButton(Graphics graphics, RibbonColors colors, ButtonArea button)
        {
            System.Drawing.Rectangle bounds = button.areaBounds;
            if (bounds.Height <= 0 || bounds.Width <= 0)
            {
                return;
            }
            bounds.Height--;
            bounds.Width--;
            bounds.X++;
            GraphicsPath graphicsPath = new GraphicsPath();
            graphicsPath.AddLine(bounds.Right - 1, bounds.Y, bounds.X + 3, bounds.Y);
            graphicsPath.AddArc(bounds.X, bounds.Y, 6, 6, -180f, 90f);
            graphicsPath.AddLine(bounds.X, bounds.Y + 3, bounds.X, bounds.Bottom - 4);
            graphicsPath.AddArc(bounds.X, bounds.Bottom - 7, 6, 6, 180f, -90f);
            graphicsPath.AddLine(bounds.X + 3, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphicsPath.AddLine(bounds.Right - 1, bounds.Bottom - 1, bounds.Right - 1, bounds.Y);
            Region clip = graphics.Clip;
            Region region = new Region(graphicsPath);
            graphicsPath.Dispose();
            graphics.Clip = region;
            System.Drawing.Rectangle rect = bounds;
            rect.Height = (int)(bounds.Height * 0.35);
            System.Drawing.Rectangle rect2 = new System.Drawing.Rectangle(bounds.X, rect.Bottom, bounds.Width, bounds.Height - rect.Height);
            SmoothingMode smoothingMode = graphics.SmoothingMode;
            if (button.Pushed && button.Hot)
            {
                RibbonFormPainter.a(graphics, bounds, colors, true);
            }
            else if (button.Hot)
            {
                RibbonFormPainter.e(graphics, bounds, colors, true);
            }
            else
            {
                using (System.Drawing.Brush brush = new LinearGradientBrush(rect, colors.dD, colors.dE, LinearGradientMode.Vertical))
                {
                    graphics.FillRectangle(brush, rect);
                }
                rect2.Y--;
                using (System.Drawing.Brush brush2 = new LinearGradientBrush(rect2, colors.dF, colors.dG, LinearGradientMode.Vertical))
                {
                    rect2.Y++;
                    graphics.FillRectangle(brush2, rect2);
                }
            }
            graphics.Clip = clip;
            region.Dispose();
            clip.Dispose();
            System.Drawing.Rectangle topBoundsRect = bounds;
            topBoundsRect.Height = this.ribbon.BodyBounds.Height;
            if (topBoundsRect.Height == 0)
            {
                topBoundsRect.Height = 69;
            }
            System.Drawing.Brush brush3 = new LinearGradientBrush(bounds, Color.FromArgb(10, Color.White), colors.I, LinearGradientMode.Vertical);
            Pen pen = new Pen(brush3);
            graphics.DrawLine(pen, bounds.X + 3, bounds.Y + 1, bounds.Right - 1, bounds.Y + 1);
            graphics.DrawLine(pen, bounds.X + 1, bounds.Y + 3, bounds.X + 1, bounds.Bottom - 3);
            graphics.DrawLine(pen, bounds.X + 3, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
            if (!button.Hot)
            {
                graphics.DrawLine(Pens.White, bounds.Right - 2, bounds.Bottom - 2, bounds.Right - 2, bounds.Y + 1);
            }
            System.Drawing.Brush brush4 = new LinearGradientBrush(topBoundsRect, colors.dz, colors.dA, LinearGradientMode.Vertical);
            pen.Dispose();
            pen = new Pen(brush4);
            graphics.DrawLine(pen, bounds.X + 3, bounds.Y, bounds.Right - 1, bounds.Y);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawArc(pen, bounds.X, bounds.Y, 6, 6, -180, 90);
            graphics.DrawLine(pen, bounds.X, bounds.Y + 2, bounds.X, bounds.Bottom - 4);
            graphics.DrawArc(pen, bounds.X, bounds.Bottom - 7, 6, 6, 180, -90);
            graphics.SmoothingMode = smoothingMode;
            System.Drawing.Brush brush5 = new LinearGradientBrush(bounds, colors.W, colors.dA, LinearGradientMode.Vertical);
            pen.Dispose();
            pen = new Pen(brush5);
            graphics.DrawLine(pen, bounds.X + 2, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            graphics.DrawLine(pen, bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Y + 1);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(130, colors.dA));
            graphics.DrawLine(pen, bounds.X + 4, bounds.Bottom, bounds.Right - 1, bounds.Bottom);
            graphics.DrawArc(pen, bounds.X, bounds.Bottom - 6, 6, 6, 180, -90);
            pen.Dispose();
            pen = new Pen(Color.FromArgb(50, colors.dA));
            graphics.DrawLine(pen, bounds.X + 3, bounds.Bottom + 1, bounds.Right - 1, bounds.Bottom + 1);
            graphics.DrawArc(pen, bounds.X - 1, bounds.Bottom - 6, 6, 6, 180, -90);
            System.Drawing.Brush brush6 = new LinearGradientBrush(new Point(bounds.X - 1, bounds.Y + 4), new Point(bounds.X - 1, bounds.Bottom - 3), Color.FromArgb(50, colors.dA), Color.FromArgb(80, colors.dA));
            pen.Dispose();
            pen = new Pen(brush6);
            graphics.DrawLine(pen, bounds.X - 1, bounds.Y + 4, bounds.X - 1, bounds.Bottom - 4);
            graphics.SmoothingMode = smoothingMode;
            // The tallest arrow column is on the right, so the arrow points left. Its gradient
            // runs from startColor to endColor, the reverse of the right button.
            System.Drawing.Rectangle rect3 = new System.Drawing.Rectangle(button.areaBounds.X + (button.areaBounds.Width - 3) / 2, button.areaBounds.Y + (button.areaBounds.Height - 5) / 2, 3, 5);
            Color startColor = colors.dB;
            Color endColor = colors.dC;
            rect3.X--;
            System.Drawing.Brush brush7 = new LinearGradientBrush(rect3, startColor, endColor, LinearGradientMode.Horizontal);
            rect3.X++;
            pen.Dispose();
            pen = new Pen(brush7);
            graphics.DrawLine(pen, rect3.X + 2, rect3.Y, rect3.X + 2, rect3.Y + 4);
            graphics.DrawLine(pen, rect3.X + 1, rect3.Y + 1, rect3.X + 1, rect3.Y + 3);
            graphics.DrawLine(pen, rect3.X, rect3.Y + 2, rect3.X, rect3.Y + 2.5f);
            pen.Dispose();
            brush3.Dispose();
            brush4.Dispose();
            brush5.Dispose();
            brush6.Dispose();
            brush7.Dispose();
        }

        /// <summary>
        /// Checks in priority order: scroll buttons, help, minimize, then items. The help button
        /// counts here even when it is not clickable, while OnMouseDown ignores it in that case.
        /// </summary>
        public HitTest GetHitTest(int x, int y)
        {
            if (this.scrollRightButton.isShown && this.scrollRightButton.areaBounds.Contains(x, y))
            {
                return HitTest.TabScrollButton;
            }
            if (this.scrollLeftButton.isShown && this.scrollLeftButton.areaBounds.Contains(x, y))
            {
                return HitTest.TabScrollButton;
            }
            if (this.helpButton.isShown && this.helpButton.areaBounds.Contains(x, y))
            {
                return HitTest.HelpButton;
            }
            if (this.minimizeButton.isShown && this.minimizeButton.areaBounds.Contains(x, y))
            {
                return HitTest.MinimizeRibbonButton;
            }
            RibbonTabItem item = this.GetItemAt(x, y);
            if (item != null)
            {
                if (item is BackstageMenuTabItem)
                {
                    return HitTest.BackstageMenuButton;
                }
                return HitTest.RibbonTab;
            }
            else
            {
                return HitTest.None;
            }
        }

        /// <summary>
        /// Returns true whenever the point hits an item and MinimizeOnDoubleClick is on, even if
        /// nothing changes. This applies only to an enabled tab that is not the backstage menu.
        /// When the ribbon is expanded and OnMouseDown marked this as a second press, the ribbon
        /// minimizes; otherwise the selected tab is remembered for the next press. When minimized,
        /// the ribbon expands and any open menu is closed.
        /// </summary>
        public bool OnDoubleClick(Point location)
        {
            RibbonTabItem item = this.GetItemAt(location.X, location.Y);
            if (item != null && this.ribbon != null && this.ribbon.MinimizeOnDoubleClick)
            {
                if (item.Tab != null && !(item.Tab is BackstageMenu) && item.Tab.CommandEnabled)
                {
                    if (!this.ribbon.Minimized)
                    {
                        if (this.ribbon.isSecondTabPress)
                        {
                            this.ribbon.Minimized = true;
                        }
                        else if (item.Tab == this.ribbon.SelectedTab)
                        {
                            this.ribbon.pressedSelectedTabItem = item;
                        }
                    }
                    else if (this.ribbon.Minimized)
                    {
                        this.ribbon.Minimized = false;
                        this.ribbon.ReplaceOpenMenu((PopupMenuWindow)null);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// For left presses, the control box, scroll, help (only when clickable) and minimize
        /// buttons are tried first, in that order, and the one hit captures the mouse. Presses with
        /// any button then hit-test the items. The result is true only when the press lands inside
        /// Bounds on an item.
        /// </summary>
        public bool OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (this.controlBox != null && this.controlBox.ProcessMouseDown(e))
                {
                    this.mouseCaptured = true;
                    return true;
                }
                if (this.scrollRightButton.isShown && this.scrollRightButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.ScrollRightPushed = true;
                    this.mouseCaptured = true;
                    return true;
                }
                if (this.scrollLeftButton.isShown && this.scrollLeftButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.ScrollLeftPushed = true;
                    this.mouseCaptured = true;
                    return true;
                }
                if (this.helpButton.isShown && this.helpButton.clickable && this.helpButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.HelpButtonPushed = true;
                    this.mouseCaptured = true;
                    this.pressedItem = this.helpButton;
                    return true;
                }
                if (this.minimizeButton.isShown && this.minimizeButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.MinimizeButtonPushed = true;
                    this.mouseCaptured = true;
                    this.pressedItem = this.minimizeButton;
                    return true;
                }
            }
            RibbonTabItem item = this.GetItemAt(e.X, e.Y);
            if (item != null)
            {
                this.mouseCaptured = true;
                this.pressedItem = item;
                if (e.Button == MouseButtons.Left)
                {
                    // The backstage item toggles either the backstage or the control-box menu,
                    // depending on the effective mode. It gives up capture at once, so the
                    // following mouse up does not act on it.
                    if (item is BackstageMenuTabItem)
                    {
                        if (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.BackstageMenu)
                        {
                            this.ribbon.ToggleBackstage(item as BackstageMenuTabItem);
                            this.mouseCaptured = false;
                            this.pressedItem = null;
                        }
                        else if (this.ribbon.GetEffectiveControlBoxMode() == ControlBoxMode.ControlBoxTab)
                        {
                            this.ribbon.ToggleControlBoxMenu();
                            this.mouseCaptured = false;
                            this.pressedItem = null;
                        }
                    }
                    else if (item.Tab != null && item.Tab.Enabled)
                    {
                        this.ribbon.HideSuperTip();
                        // Tracks a second press: pressing the item already recorded as the pressed
                        // selected tab sets isSecondTabPress, which OnDoubleClick reads. Otherwise
                        // the record is set to this item if it is the selected tab, and cleared if
                        // it is not.
                        if (this.ribbon.pressedSelectedTabItem == item)
                        {
                            this.ribbon.isSecondTabPress = true;
                        }
                        else
                        {
                            this.ribbon.isSecondTabPress = false;
                            if (item.Tab == this.ribbon.SelectedTab)
                            {
                                this.ribbon.pressedSelectedTabItem = item;
                            }
                            else
                            {
                                this.ribbon.pressedSelectedTabItem = null;
                            }
                        }
                        // Selecting a tab can change Minimized, so the popup logic runs only when
                        // the ribbon was minimized both before and after. With a minimized popup
                        // already open, clicking the already-selected tab closes the popup, and
                        // clicking another tab rebuilds its contents. With no popup open, one is
                        // shown.
                        bool minimized = this.ribbon.Minimized;
                        bool wasSelected = item.Tab == this.ribbon.SelectedTab;
                        this.ribbon.SelectedTab = item.Tab;
                        if (minimized == this.ribbon.Minimized && minimized)
                        {
                            this.HotItem = null;
                            if (this.ribbon.ChildMenu != null && this.ribbon.ChildMenu is MinimizedRibbonPopup)
                            {
                                if (wasSelected)
                                {
                                    this.ribbon.ReplaceOpenMenu((PopupMenuWindow)null);
                                }
                                else
                                {
                                    this.ribbon.tabContent.RebuildForMinimizedPopup();
                                }
                            }
                            else
                            {
                                this.ShowMinimizedPopup();
                            }
                        }
                    }
                    else
                    {
                        this.ribbon.HideSuperTip();
                    }
                }
            }
            else
            {
                // A press that hits no item closes the ribbon's open menu.
                this.ribbon.ReplaceOpenMenu((PopupMenuWindow)null);
            }
            return this.Bounds.Contains(e.X, e.Y) && item != null;
        }

        /// <summary>
        /// Acts only after a press this strip captured. It clears every pushed flag, which also
        /// stops the scroll repeat, and forwards the event to the control box. Minimize or help
        /// fires only when released over the same button that was pressed. Whatever item lies under
        /// the pointer gets its own OnMouseUp. Returns true whenever capture was held.
        /// </summary>
        public bool OnMouseUp(MouseEventArgs e)
        {
            if (this.mouseCaptured && this.ribbon != null)
            {
                this.ScrollRightPushed = false;
                this.ScrollLeftPushed = false;
                this.MinimizeButtonPushed = false;
                this.HelpButtonPushed = false;
                this.mouseCaptured = false;
                if (this.controlBox != null)
                {
                    this.controlBox.ProcessMouseUp(e);
                }
                if (this.minimizeButton == this.pressedItem && this.minimizeButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.ribbon.Minimized = !this.ribbon.Minimized;
                }
                if (this.helpButton == this.pressedItem && this.helpButton.areaBounds.Contains(e.X, e.Y))
                {
                    this.ribbon.HelpButton.InvokeOnClick();
                }
                RibbonTabItem item = this.GetItemAt(e.X, e.Y);
                if (e.Button == MouseButtons.Right && item == this.pressedItem)
                {
                    // A right click on a tab: the customize menu without a command (as the quick
                    // access bar does outside its items).
                    this.ribbon.ShowQuickCustomizeMenu(null);
                }
                if (item != null)
                {
                    item.OnMouseUp(e);
                }
                this.pressedItem = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inside the strip, the control box is checked first, then the scroll, help and minimize
        /// buttons, each with a hit area 1 px larger on every side. The button that is hit becomes
        /// hot and the others are cleared; help turns hot only when clickable. Otherwise a hovered,
        /// enabled tab becomes the hot item, and disabled tabs never do. Outside the strip every
        /// hot state is cleared. Returns whether something in the strip is hot.
        /// </summary>
        public bool OnMouseMove(Point location)
        {
            if (this.Bounds.Contains(location.X, location.Y))
            {
                if (this.controlBox != null && this.controlBox.ProcessMouseMove(location))
                {
                    this.MinimizeButtonHot = false;
                    this.HelpButtonHot = false;
                    this.ScrollRightHot = false;
                    this.ScrollLeftHot = false;
                    return true;
                }
                if (this.scrollRightButton.isShown)
                {
                    System.Drawing.Rectangle hitArea = this.scrollRightButton.areaBounds;
                    hitArea.Inflate(1, 1);
                    if (hitArea.Contains(location.X, location.Y))
                    {
                        this.HotItem = null;
                        this.MinimizeButtonHot = false;
                        this.HelpButtonHot = false;
                        this.ScrollRightHot = true;
                        return true;
                    }
                    this.ScrollRightHot = false;
                }
                if (this.scrollLeftButton.isShown)
                {
                    System.Drawing.Rectangle hitArea2 = this.scrollLeftButton.areaBounds;
                    hitArea2.Inflate(1, 1);
                    if (hitArea2.Contains(location.X, location.Y))
                    {
                        this.HotItem = null;
                        this.MinimizeButtonHot = false;
                        this.HelpButtonHot = false;
                        this.ScrollLeftHot = true;
                        return true;
                    }
                    this.ScrollLeftHot = false;
                }
                if (this.helpButton.isShown)
                {
                    System.Drawing.Rectangle hitArea3 = this.helpButton.areaBounds;
                    hitArea3.Inflate(1, 1);
                    if (this.helpButton.clickable && hitArea3.Contains(location.X, location.Y))
                    {
                        this.HotItem = null;
                        this.MinimizeButtonHot = false;
                        this.HelpButtonHot = true;
                        return true;
                    }
                    this.HelpButtonHot = false;
                }
                if (this.minimizeButton.isShown)
                {
                    System.Drawing.Rectangle hitArea4 = this.minimizeButton.areaBounds;
                    hitArea4.Inflate(1, 1);
                    if (hitArea4.Contains(location.X, location.Y))
                    {
                        this.HotItem = null;
                        this.MinimizeButtonHot = true;
                        return true;
                    }
                    this.MinimizeButtonHot = false;
                }
                RibbonTabItem item = this.GetItemAt(location.X, location.Y);
                if (item != null && item.Tab != null && !item.Tab.Enabled)
                {
                    item = null;
                }
                this.HotItem = item;
                return item != null;
            }
            this.HotItem = null;
            this.ScrollLeftHot = false;
            this.ScrollRightHot = false;
            this.MinimizeButtonHot = false;
            this.HelpButtonHot = false;
            if (this.controlBox != null)
            {
                this.controlBox.SetHotButton((ButtonArea)null);
            }
            return false;
        }

        /// <summary>
        /// Clears every hot state and stops the scroll repeat, so a held scroll button stops
        /// scrolling once the pointer leaves.
        /// </summary>
        public void OnMouseLeave()
        {
            if (this.controlBox != null)
            {
                this.controlBox.SetHotButton((ButtonArea)null);
            }
            this.HotItem = null;
            this.ScrollRightHot = false;
            this.ScrollLeftHot = false;
            this.MinimizeButtonHot = false;
            this.HelpButtonHot = false;
            this.StopScrollTimer();
        }

        /// <summary>
        /// Shows the minimized-ribbon popup at the strip's bottom-left corner, calling the ribbon's
        /// d with true before and false after. In glass Office2010 the position moves left by the
        /// system frame border width, and Office2010 also raises it 1 px. minimizedPopup holds the
        /// popup only until ShowMenuInternal returns.
        /// </summary>
        internal void ShowMinimizedPopup()
        {
            this.ribbon.d(true);
            this.minimizedPopup = new MinimizedRibbonPopup(this.ribbon);
            int x = this.Bounds.X;
            int y = this.Bounds.Bottom;
            if (this.IsGlassMode && this.CurrentVisualStyle == VisualStyle.Office2010 && this.ribbon != null)
            {
                x -= RibbonUtilities.SystemFrameBorderSize.Width;
            }
            if (this.CurrentVisualStyle == VisualStyle.Office2010)
            {
                y--;
            }
            this.minimizedPopup.ShowMenuInternal(this.ribbon.PointToScreen(new System.Drawing.Point(x, y)));
            this.ribbon.d(false);
            this.minimizedPopup = null;
        }

        /// <summary>
        /// Disposes the held popup and clears the field. Does nothing when no popup is held.
        /// </summary>
        internal void CloseMinimizedPopup()
        {
            if (this.minimizedPopup != null)
            {
                this.minimizedPopup.Dispose();
                this.minimizedPopup = null;
            }
        }
    }
}
