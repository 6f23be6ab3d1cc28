/*
 * Lays out and tracks the row of MDI tab buttons for a UIMdiTabGroup, together with its close,
 * active-tabs menu and scroll buttons. ArrangeObjects measures and places every tab from left to
 * right, then reserves room for system buttons from the right edge, which fixes _limitedArea, the
 * width the tabs may use. Scrolling is held as MovementIndex, the first tab shown; Offset turns it
 * into a pixel shift that RectangleForIndex applies, and hit testing, MoveToTab and the
 * close-on-tab button all read rectangles through it. When the settings ask for a context menu
 * instead of scroll buttons, each added tab also gets a command in a private UIContextMenu whose
 * click handler scrolls if needed and passes the tab to the group. ArrangeObjects must run before
 * rectangle queries mean anything.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class JNSBX : IEnumerable
    {
        internal bool _closeButtonOnBarVisible;
        internal bool _activeTabsMenuVisible;
        internal bool _disconnectButtonVisible;
        private JNSBZ _closeButton;
        private JNSBZ _btnActiveTabsMenu;
        private UIMdiTabGroup _tabControl;
        private ArrayList _buttons;
        private ItemOrientation _textOrientation;
        private bool _showTabToolTips;
        /// <summary>
        /// Scroll-button mode from the settings; forced to Never when the context menu replaces
        /// scrolling, so ArrangeObjects never creates scroll buttons in that mode.
        /// </summary>
        private TabScrollButtons _tabBarFlags;
        private UIContextMenu _activeTabsContextMenu;
        private UICommandManager _cmMdiForms;
        internal bool _hasExcessTabs;
        /// <summary>
        /// Index of the first tab shown; -1 only while there are no buttons.
        /// </summary>
        private int _movementIndex;
        /// <summary>
        /// Backing field for the LimitedArea property, separate from _limitedArea, which
        /// ArrangeObjects computes.
        /// </summary>
        private Rectangle _rectScrollArea;
        private JNSBZ _scrollLeftButton;
        private JNSBZ _scrollRightButton;
        private bool _showSystemButtons;
        /// <summary>
        /// Padding before the first tab and after the last one, 7 pixels unless NumButtonSpacing
        /// changes it.
        /// </summary>
        private int _numButtonSpacing;
        /// <summary>
        /// Area the tabs may occupy, from clientArea's left edge to the left of the system buttons;
        /// set by ArrangeObjects.
        /// </summary>
        private Rectangle _limitedArea;
        private JNSBZ _buttonUnderCursor;
        private bool _activeTabsMenuShown;

        internal JNSBX(UIMdiTabGroup tabControl)
        {
            _closeButtonOnBarVisible = tabControl.PanelManager.TabbedMdiSettings.ShowCloseButton;
            _tabBarFlags = tabControl.PanelManager.TabbedMdiSettings.dbv();
            _disconnectButtonVisible = tabControl.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab;

            // UseContextMenu turns on the active-tabs menu and is then mapped to Never, so the two
            // modes never coexist.
            _activeTabsMenuVisible = (_tabBarFlags == TabScrollButtons.UseContextMenu);
            if (_activeTabsMenuVisible)
            {
                _tabBarFlags = TabScrollButtons.Never;
            }

            // _tabControl must be set before InitializeMdiFormsMenu, which reads the panel
            // manager's styles through it.
            _tabControl = tabControl;
            _showTabToolTips = tabControl.PanelManager.TabbedMdiSettings.ShowTabToolTips;
            _numButtonSpacing = 7;
            _buttons = new ArrayList();

            InitializeMdiFormsMenu();
        }

        internal void Dispose()
        {
            // The handler is detached before the menu is disposed, and both fields are nulled, so
            // a second Dispose call does nothing.
            if (_activeTabsContextMenu != null)
            {
                _activeTabsContextMenu.CommandClick -= new CommandEventHandler(activeTabsContextMenu_CommandClick);
                _activeTabsContextMenu.Dispose();
                _activeTabsContextMenu = null;
            }

            if (_cmMdiForms != null)
            {
                _cmMdiForms.Dispose();
                _cmMdiForms = null;
            }
        }

        #region Properties

        /// <summary>
        /// Returns the close button only when it sits on the bar; otherwise null even if one was
        /// created for the selected tab.
        /// </summary>
        internal JNSBZ DisconnectButton { get { return _closeButtonOnBarVisible ? _closeButton : null; } }
        internal JNSBZ ActiveTabsButton { get { return _activeTabsMenuVisible ? _btnActiveTabsMenu : null; } }

        #endregion

        internal Rectangle GetLimitedArea(Rectangle r)
        {
            return _limitedArea;
        }

        /// <summary>
        /// Moves button1 to button2's slot and lays every button out again from the first button's
        /// old x. Example: tabs A, B, C, Exchange(A, C): A is removed giving [B, C], C is at index
        /// 1, A lay left of C so it goes to index 2, giving [B, C, A], which are then placed one
        /// after another from A's old x. Menu commands keep their order.
        /// </summary>
        internal void Exchange(JNSBZ button1, JNSBZ button2)
        {
            int sx = 0;

            if (Count > 0)
                sx = ((JNSBZ)_buttons[0]).Location.X;

            _buttons.Remove(button1);

            int idxTo = _buttons.IndexOf(button2);

            if (button1.Location.X < button2.Location.X)
                idxTo++;

            _buttons.Insert(idxTo, button1);

            // Each button gets a point at the running x, which then advances by its width plus
            // EndSpace.
            foreach (JNSBZ jbg in _buttons)
            {
                jbg.a(new Point(sx, jbg.Location.Y));
                sx += jbg.Size.Width + jbg.EndSpace;
            }
        }

        internal void AddObject(JNSBZ jbg)
        {
            if (_activeTabsMenuVisible)
            {
                _buttons.Add(jbg);
            }
            else
            {
                _buttons.Add(jbg);
            }

            // Command name uses the count after adding, so the third button gets "Cmd3"; Tag lets
            // the click handler find the button again.
            UICommand command = new UICommand("Cmd" + _buttons.Count, jbg.Text);
            command.Tag = jbg;

            if (jbg.Form != null)
            {
                JNSAX icm = jbg.Form.cym();

                if (icm != null)
                {
                    command.Icon = icm.apz;
                }
            }

            _activeTabsContextMenu.Commands.Add(command);
            _activeTabsContextMenu.Commands.b();
        }

        internal void Clear()
        {
            // Buttons and menu commands are cleared together so they stay in step with AddObject.
            _buttons.Clear();
            _activeTabsContextMenu.Commands.Clear();
        }

        internal int Count
        {
            get { return _buttons.Count; }
        }

        internal ItemOrientation TextOrientation
        {
            get { return _textOrientation; }
            set { _textOrientation = value; }
        }

        internal int MovementIndex
        {
            get
            {
                // Pulls the stored index back into range on read: past the end becomes Count - 1
                // (so -1 when empty), and -1 becomes 0 once there are buttons.
                if (_movementIndex >= this.Count)
                {
                    _movementIndex = this.Count - 1;
                }
                else
                {
                    if (_movementIndex == -1)
                    {
                        if (this.Count > 0)
                        {
                            _movementIndex = 0;
                        }
                    }
                }

                return _movementIndex;
            }
            set
            {
                // Clamps the new value to at most FirstVisibleIndex, so scrolling stops once the
                // last tabs fill the area. Example: Count 5, FirstVisibleIndex 2, setting 4 stores
                // 2; setting -3 stores 0, or -1 when there are no buttons.
                int thresholdValue = FirstVisibleIndex;

                if (value >= thresholdValue)
                {
                    value = thresholdValue;
                }

                if (value < 0)
                {
                    if (this.Count == 0)
                    {
                        value = -1;
                    }
                    else
                    {
                        value = 0;
                    }
                }

                // Only a real change recomputes the excess-tab state and moves the close-on-tab
                // button.
                if (_movementIndex != value)
                {
                    _movementIndex = value;
                    UpdateHasExcessTabs();

                    UpdateDisconnectButtonLocation();
                }
            }
        }

        internal void UpdateDisconnectButtonLocation()
        {
            if (_tabControl != null && _tabControl.PanelManager != null && _tabControl.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab)
            {
                if (_tabControl.SelectedTab != null && _closeButton != null)
                {
                    // Keeps the close button 17 pixels left of the selected tab's visible right
                    // edge; only x changes. If that tab lies before the movement index its
                    // rectangle is empty, so x becomes -17.
                    Rectangle r = this.RectangleForButton(this[_tabControl.SelectedTab], false);
                    _closeButton.Location = new Point(r.Right - 17, _closeButton.Location.Y);
                }
            }
        }

        private void UpdateHasExcessTabs()
        {
            // In menu mode a tab counts as excess when its right edge does not end inside the
            // area; in scroll mode the result follows from the scroll buttons' g values.
            _hasExcessTabs = false;

            if (_activeTabsMenuVisible)
            {
                if (_buttons.Count > 1)
                {
                    foreach (JNSBZ jbg in _buttons)
                    {
                        // Each tab is marked by whether it ends at least one pixel inside the
                        // area; the first tab is then forced to true, after the excess flag has
                        // already been computed.
                        jbg.SetTextAsTabButton(jbg.Bounds.Right < _limitedArea.Right - 1);

                        if (!jbg.IsTabButton)
                        {
                            _hasExcessTabs = true;
                        }
                    }

                    JNSBZ jbg2 = _buttons[0] as JNSBZ;
                    jbg2.SetTextAsTabButton(true);
                }
            }
            else
            {
                if (_scrollLeftButton != null)
                {
                    // Left scroll button's g is true exactly when no scroll offset is applied.
                    _scrollLeftButton.g = this.Offset == 0;
                }

                if (_scrollRightButton != null)
                {
                    if (this.Count == 0)
                    {
                        _scrollRightButton.g = true;
                    }
                    else
                    {
                        // Right button's g depends on where the last tab ends; an empty rectangle
                        // here means the last tab is before the movement index or starts past the
                        // area.
                        Rectangle lastTabRect = this.RectangleForIndex(this.Count - 1, false);

                        if (lastTabRect.IsEmpty)
                        {
                            _scrollRightButton.g = false;
                        }
                        else
                        {
                            _scrollRightButton.g = (lastTabRect.Right < _limitedArea.Right);
                        }
                    }
                }

                if ((_scrollLeftButton != null && _scrollLeftButton.g == false) || (_scrollRightButton != null && _scrollRightButton.g == false))
                {
                    _hasExcessTabs = true;
                }
            }
        }


        /// <summary>
        /// Retrieves the rectangle for the specified tab
        /// </summary>
        /// <param name="index">Zero-based index of the tab</param>
        /// <param name="fullSize">true to retrieve the tab's full rectangle regardless of movement position, false to get the actual visible area of the tab</param>
        internal Rectangle RectangleForIndex(int index, bool fullSize)
        {
            // Tabs before the first shown one have no visible rectangle.
            if (index < this.MovementIndex)
                return Rectangle.Empty;

            Rectangle r;

            if (fullSize)
            {
                r = this[index].b();
            }
            else
            {
                r = this[index].a();
            }

            // Shifts by Offset so the first shown tab lands where the first tab sits unscrolled.
            // Example: spacing 7, first shown tab at x 207 gives Offset 200, placing that tab at x
            // 7.
            int offsetX = Offset;
            r.Offset(-offsetX, 0);

            // Tabs starting beyond the area are empty; a tab cut off at the right edge is returned
            // unclipped.
            if (r.X > _limitedArea.Right)
            {
                return Rectangle.Empty;
            }

            return r;
        }

        internal JNSBZ FindButton(Form form)
        {
            if (_buttons != null)
            {
                // _buttons is created in the constructor, so this normally defers to
                // FindPanelGroup.
                return FindPanelGroup(form);
            }
            return null;
        }

        /// <summary>
        /// Retrieves a button's associated rectangle
        /// </summary>
        /// <param name="button">The JNSBZ whose rectangle should be retrieved</param>
        /// <param name="fullSize">true to retrieve the tab's full rectangle regardless of movement position, false to get the actual visible area of the tab</param>
        internal Rectangle RectangleForButton(JNSBZ button, bool fullSize)
        {
            int i = _buttons.IndexOf(button);
            return RectangleForIndex(i, fullSize);
        }

        /// <summary>
        /// Changes MovementIndex so the given form's tab becomes visible; returns false when the
        /// form has no tab or its tab is already fully visible.
        /// </summary>
        internal bool MoveToTab(Form form)
        {
            int indexOfForm = FindPanel(form);
            if (indexOfForm != -1)
            {
                // First see if the tab is in front of the movement window; if it is, 
                // very quick, make it first in line and return.
                if (indexOfForm < MovementIndex)
                {
                    MovementIndex = indexOfForm;
                    return true;
                }

                Rectangle formRect = RectangleForIndex(indexOfForm, false);

                // Next see if the tab is either not visible or partially cut off; 
                // if either are true, we need to determine where to scroll to.
                if (formRect.IsEmpty || formRect.Right > _limitedArea.Right)
                {
                    // In menu mode scrolling is left to the tab group, given the rectangle from
                    // the button's a().
                    if (_activeTabsMenuVisible)
                    {
                        JNSBZ menuItem = FindButton(form);
                        if (menuItem != null)
                        {
                            _tabControl.Scroll(menuItem.a());
                            return true;
                        }
                    }

                    // Start scanning backwards from the passed in form's index, 
                    // seeing if we can make that tab visible.
                    int runningTotal = NumButtonSpacing;
                    // Counts widths plus EndSpace backwards from the target, starting from the
                    // leading spacing, until they no longer fit; the next tab right becomes the
                    // first shown. Example: spacing 7, width 200, tabs of 90, target 3: 97, 187,
                    // then 277 at index 1, so MovementIndex becomes 2.
                    for (int i = indexOfForm; i >= 0; i--)
                    {
                        runningTotal += this[i].a().Width + this[i].EndSpace;

                        if (runningTotal > _limitedArea.Width)
                        {
                            if (i == indexOfForm)
                            {
                                // The target alone is wider than the area, so it becomes the first
                                // shown tab.
                                MovementIndex = indexOfForm;
                            }
                            else
                            {
                                MovementIndex = i + 1;
                            }

                            return true;
                        }
                    }

                    // If we got this far, that means the tab width is greater than 
                    // _limitedArea.Width, so there's nothing that can be done.
                    MovementIndex = 0;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the index of the first tab when the last tabs fill the visible area.
        /// </summary>
        internal int FirstVisibleIndex
        {
            // Unlike MoveToTab, this sum ignores EndSpace and spacing. Example: width 200, three
            // tabs of 80: 80, 160, then 240 at index 0, so it returns 1; if all fit it returns 0.
            get
            {
                int runningTotal = 0;
                for (int i = this.Count - 1; i >= 0; i--)
                {
                    runningTotal += this[i].a().Width;

                    if (runningTotal > _limitedArea.Width)
                    {
                        // When the last tab alone is too wide, it is still returned as the first
                        // index.
                        if (i == this.Count - 1)
                        {
                            return i;
                        }

                        return i + 1;
                    }
                }
                return 0;
            }
        }
		

        internal int Offset
        {
            get
            {
                // Offset is the first shown tab's x less the leading spacing, so index 0 normally
                // gives 0.
                if (MovementIndex >= 0)
                {
                    return this[_movementIndex].a().X - _numButtonSpacing;
                }
                return 0;
            }
        }

        /// <summary>
        /// Repositions all of the group's internal controls, and readjusts the control's size based on the client area
        /// </summary>
        /// <param name="g">Graphics context to use for measuring drawing area</param>
        /// <param name="font">Font to be used when drawing text</param>
        /// <param name="flags">Tab drawing flags</param>
        /// <param name="clientArea">The rectangle that should be used when computing button placement</param>
        /// <param name="tabHeight">The tab height to use when calculating button placement</param>
        internal Size ArrangeObjects(
            Graphics g,
            Font font,
            int flags,
            Rectangle clientArea,
            int tabHeight)
        {
            // Running x for tab placement, which ends as the whole strip's width including padding
            // on both sides.
            int movement = _numButtonSpacing;

            int height = 0;
            // A given tabHeight wins; -1 means use the tallest measured tab.
            if (tabHeight != -1)
            {
                height = tabHeight;
            }
            else
            {
                foreach (JNSBZ jbg in _buttons)
                {
                    int tempHeight = jbg.Measure(g, _showTabToolTips, _tabControl.GetCustomSettings(jbg.Form, jbg.Form, false), font, flags, _textOrientation);
                    if (tempHeight > height)
                    {
                        height = tempHeight;
                    }
                }
            }

            foreach (JNSBZ jbg in _buttons)
            {
                jbg.a(new Point(movement, 0));
                // Second Measure pass sizes each tab to the shared height and tells it whether it
                // is the selected tab.
                jbg.Size = jbg.Measure(
                    g,
                    _showTabToolTips,
                    _tabControl.GetCustomSettings(jbg.Form, jbg.Form, false),
                    font,
                    flags,
                    _textOrientation,
                    height,
                    (_tabControl.SelectedTab == jbg.Form));

                int maxTabSize = _tabControl.PanelManager.TabbedMdiSettings.MaxTabSize;
                // MaxTabSize of zero or less means no width limit.
                if (maxTabSize > 0)
                {
                    Size s = jbg.Size;
                    if (s.Width > maxTabSize)
                    {
                        jbg.Size = new Size(maxTabSize, jbg.Size.Height);
                    }
                }

                movement += jbg.Size.Width + jbg.EndSpace;
            }

            movement += _numButtonSpacing;
            _showSystemButtons = false;

            // System buttons are placed right to left from 3 pixels inside the right edge; each
            // one reduces limitedWidth. Example: Right 500 with bar close, menu and scroll
            // buttons: close at 481, menu at 465, gap to 462, right scroll at 451, left scroll at
            // 440, and tabs end at 437.
            int limitedWidth = clientArea.Right - 3;
            int bw = 16;
            int bh = 16;

            if (_closeButtonOnBarVisible)
            {
                // The close-on-tab variant takes no bar space and does not count as a system
                // button; its placement reads RectangleForButton, so it uses the MovementIndex and
                // _limitedArea from before this pass.
                if (_tabControl.PanelManager.TabbedMdiSettings.ShowCloseButtonOnSelectedTab && _tabControl.SelectedTab != null)
                {
                    this._closeButton = new JNSBZ(TabButtonType.Close, null, false, false);
                    Rectangle r = this.RectangleForButton(this[_tabControl.SelectedTab], false);
                    // Buttons are centred vertically in the tab height; with height 24 the offset
                    // is (24 - 16) / 2 = 4 plus the 1 or 2 pixel margin.
                    _closeButton.Location = new Point(r.Right - 17, clientArea.Y + 2 + (height - bh) / 2);
                    _closeButton.Size = new Size(bw, bh);
                }
                else
                {
                    limitedWidth -= bw;
                    this._closeButton = new JNSBZ(TabButtonType.Close, null, false, _disconnectButtonVisible);
                    _closeButton.Location = new Point(limitedWidth, clientArea.Y + 1 + (height - bh) / 2);
                    _closeButton.Size = new Size(bw, bh);
                    _showSystemButtons = true;
                }
            }
            else
            {
                this._closeButton = null;
            }

            if (_activeTabsMenuVisible)
            {
                limitedWidth -= bw;
                this._btnActiveTabsMenu = new JNSBZ(TabButtonType.ActiveFiles, null, false, _disconnectButtonVisible);
                _btnActiveTabsMenu.Location = new Point(limitedWidth, clientArea.Y + 1 + (height - bh) / 2);
                _btnActiveTabsMenu.Size = new Size(bw, bh);
                _showSystemButtons = true;
            }
            else
            {
                this._btnActiveTabsMenu = null;
            }

            // Placing an arrow width regardless of the button value changes ( scroll button placement )
            bw = 11;

            if (_showSystemButtons)
            {
                limitedWidth -= 3;
            }

            // Automatic adds scroll buttons only when the strip is wider than the space left after
            // the other buttons.
            bool requiresScrollButtons = (_tabBarFlags == TabScrollButtons.Always || (_tabBarFlags == TabScrollButtons.Automatic && limitedWidth < movement));
            if (requiresScrollButtons)
            {
                limitedWidth -= bw;
                this._scrollRightButton = new JNSBZ(TabButtonType.ScrollRight, null, false, false);
                this._scrollRightButton.Location = new Point(limitedWidth, clientArea.Y + 1 + (height - bh) / 2);
                this._scrollRightButton.Size = new Size(bw, bh);

                limitedWidth -= bw;
                this._scrollLeftButton = new JNSBZ(TabButtonType.ScrollLeft, null, false, false);
                this._scrollLeftButton.Location = new Point(limitedWidth, clientArea.Y + 1 + (height - bh) / 2);
                this._scrollLeftButton.Size = new Size(bw, bh);

                _showSystemButtons = true;
                limitedWidth -= 3;
            }
            else
            {
                // Everything fits, so scrolling resets to the first tab; the setter's clamp still
                // uses the previous _limitedArea, which is updated just below.
                if (limitedWidth >= movement) { MovementIndex = 0; }
                _scrollLeftButton = null;
                _scrollRightButton = null;
            }

            if (!_showSystemButtons)
            {
                // With no system buttons the tabs may use the full client width, including the 3
                // pixel margin.
                limitedWidth = clientArea.Right;
            }

            _limitedArea = Rectangle.FromLTRB(clientArea.X, clientArea.Y, limitedWidth, clientArea.Bottom);
            // Excess state is recomputed only after _limitedArea holds the new area.
            UpdateHasExcessTabs();
            return new Size(movement, height);
        }

        /// <summary>
        /// Whether or not any system buttons are visible (close, active tabs menu, scroll right, scroll left)
        /// </summary>
        internal bool SystemButtonsVisible
        {
            get { return _showSystemButtons; }
        }

        internal JNSBZ ScrollLeftButton { get { return _scrollLeftButton; } }
        internal JNSBZ ScrollRightButton { get { return _scrollRightButton; } }
        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _buttons.GetEnumerator();
        }

        internal JNSBZ this[int index]
        {
            get { return ((JNSBZ)_buttons[index]); }
        }

        internal JNSBZ this[UIMdiChildTab panel]
        {
            get
            {
                // Matches on the tab object itself, while FindPanelGroup and FindPanel match on
                // the tab's Form.
                foreach (JNSBZ jbg in _buttons)
                {
                    if (jbg.Form == panel)
                        return jbg;
                }
                return null;
            }
        }

		internal int NumButtonSpacing
		{
			get { return _numButtonSpacing; }
			set { _numButtonSpacing = value; }
		}

		internal Rectangle LimitedArea
		{
			get { return _rectScrollArea; }
            set { _rectScrollArea = value; }
		}

        internal JNSBZ CurrentButton
        {
            get { return _buttonUnderCursor; }
            // Only a real change touches byb: it is cleared on the previous button and set on the
            // new one, so through this setter at most one button has it set.
            set
            {
                if (_buttonUnderCursor != value)
                {
                    if (_buttonUnderCursor != null)
                    {
                        _buttonUnderCursor.byb = false;
                    }

                    _buttonUnderCursor = value;

                    if (_buttonUnderCursor != null)
                    {
                        _buttonUnderCursor.byb = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the JNSBZ associated with the MDI form.
        /// </summary>
        /// <param name="form">MDI form</param>
        /// <returns>JNSBZ associated with the form</returns>
        internal JNSBZ FindPanelGroup(Form form)
        {
            foreach (JNSBZ jbg in _buttons)
            {
                if (jbg.Form.Form == form)
                {
                    return jbg;
                }
            }
            return null;
        }

        internal int FindPanel(Form panel)
        {
            // Returns the first match in strip order, or -1 when the form has no tab.
            for (int i = 0; i < _buttons.Count; i++)
            {
                if (this[i].Form.Form == panel)
                {
                    return i;
                }
            }
            return -1;
        }

        internal JNSBZ GetTabItemFromPoint(Form form, int x, int y)
        {
            // Hit testing checks system buttons first, in close, menu, left, right order, so they
            // win where they overlap tabs.
            if (_closeButtonOnBarVisible && _closeButton.a(false, x, y))
                return _closeButton;

            if (_activeTabsMenuVisible && _btnActiveTabsMenu != null && _btnActiveTabsMenu.a(false, x, y))
                return _btnActiveTabsMenu;

            if (_scrollLeftButton != null && _scrollLeftButton.a(false, x, y))
                return _scrollLeftButton;

            if (_scrollRightButton != null && _scrollRightButton.a(false, x, y))
                return _scrollRightButton;

            // Check the active window first, since it's more likely to be hovered than the other windows
            int index = FindPanel(form);
            if (index != -1)
            {
                JNSBZ jbg = this[index];
                // Each tab is tested against its visible rectangle, so tabs scrolled out of view
                // never match.
                if (jbg.a(this.RectangleForIndex(index, false), _showTabToolTips, x, y))
                {
                    return jbg;
                }
            }

            // If we get to this point, we're out of luck, and will just have to iterate through
            // all the windows to see if any are hovered
            for (int i = 0; i < this.Count; i++)
            {
                JNSBZ jbg = this[i];
                if (jbg.a(this.RectangleForIndex(i, false), _showTabToolTips, x, y))
                {
                    return jbg;
                }
            }
            return null;
        }

        private void InitializeMdiFormsMenu()
        {
            _cmMdiForms = new UICommandManager();
            _activeTabsContextMenu = new UIContextMenu(_cmMdiForms, "mdiFormSelectMenu");

            _cmMdiForms.VisualStyleManager = _tabControl.PanelManager.VisualStyleManager;
            _cmMdiForms.ColorScheme = _tabControl.PanelManager.ColorScheme;
            // Only VS2005 and Office2003 map directly; any other value gives OfficeXP.
            // ShowActiveTabsContextMenu sets the style again before each show.
            switch (_tabControl.PanelManager.TabbedMdiSettings.a())
            {
                case PanelVisualStyle.VS2005:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.VS2005;
                    break;
                case PanelVisualStyle.Office2003:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.Office2003;
                    break;
                default:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.OfficeXP;
                    break;
            }

            _activeTabsContextMenu.CommandClick += new CommandEventHandler(activeTabsContextMenu_CommandClick);
        }

        internal bool ActiveTabsMenuVisible
        {
            get { return _activeTabsMenuShown; }
            set
            {
                if (_activeTabsMenuShown != value)
                {
                    _activeTabsMenuShown = value;
                    // _btnActiveTabsMenu must exist here, so this only works after ArrangeObjects
                    // created it in menu mode.
                    _tabControl.Invalidate(_btnActiveTabsMenu.a());
				}
            }
        }

        internal void ShowActiveTabsContextMenu()
        {
            // The menu opens at the left edge and bottom of the rectangle from the menu button's
            // a(), converted to screen coordinates before Show.
            Point pt = new Point(_btnActiveTabsMenu.a().X, _btnActiveTabsMenu.a().Bottom);

            // The flag is true around the Show call and reset after it returns, and each change
            // invalidates the menu button area for repainting.
            ActiveTabsMenuVisible = true;

            PanelVisualStyle vs = _tabControl.PanelManager.TabbedMdiSettings.VisualStyle;
            // Default falls back to the panel manager's own style; values not listed below keep
            // the menu's current style.
            if (vs == PanelVisualStyle.Default)
            {
                vs = _tabControl.PanelManager.VisualStyle;
            }

            switch (vs)
            {
                case PanelVisualStyle.Office2003:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.Office2003;
                    break;
                case PanelVisualStyle.Office2007:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.Office2007;
                    break;
                case PanelVisualStyle.Standard:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.OfficeXP;
                    break;
                case PanelVisualStyle.VS2005:
                    _activeTabsContextMenu.VisualStyle = VisualStyle.VS2005;
                    break;
            }
            if (_tabControl.PanelManager.UseThemes)
            {
                _activeTabsContextMenu.UseThemes = InheritableBoolean.True;
            }
            else
            {
                _activeTabsContextMenu.UseThemes = InheritableBoolean.False;
            }

            _activeTabsContextMenu.Office2007ColorScheme = _tabControl.PanelManager.Office2007ColorScheme;
            _activeTabsContextMenu.Office2007CustomColor = _tabControl.PanelManager.Office2007CustomColor;
            pt = _tabControl.PointToScreen(pt);
            _activeTabsContextMenu.Show(pt);

            ActiveTabsMenuVisible = false;
        }

        private void activeTabsContextMenu_CommandClick(object sender, CommandEventArgs e)
        {
            JNSBZ jbg = e.Command.Tag as JNSBZ;
            if (jbg != null)
            {
                // Tag was set to the button in AddObject; a tab whose right edge is not at least
                // one pixel inside the area is scrolled to first, then the button is passed to the
                // group's c method.
                if (jbg.Bounds.Right > _limitedArea.Right - 1)
                    _tabControl.Scroll(jbg.a());
                _tabControl.c(jbg);
            }
        }
    }
}
