/*
 * Lays out, paints and handles mouse input for a panel group that shows one panel above a vertical
 * stack of full-width buttons, with an optional resize bar, a bottom header row of small buttons,
 * a configure button and grip arrows. RefreshGroupLayout makes sure bhi is set and then calls
 * LayoutButtons, which rebuilds the buttons list and panelBounds from scratch. ProcessPaint,
 * HitTest, GetCursor and the accessibility methods all read that list, so they reflect the last
 * layout. The mouse handlers track the hot, pressed and selected entries, and each setter flips a
 * flag on the old entry and on the new one. The configure menu and resize-bar drags change
 * fs.VisibleOutlookButtons, and VisibleButtonCount is derived from that value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;
using System.IO;

namespace Janus.Windows.UI.Dock
{
    /// <summary>
    /// Each entry in buttons is a JNSCZ built with this class as its owner, so the entries report
    /// repaint requests back through IPanelButtonOwner.Invalidate.
    /// </summary>
    internal class JNSCJ : JNSC, IPanelButtonOwner
    {
        /// <summary>
        /// Set by LayoutButtons to 6, or to 8 when fs.PanelManager.u() is true; MinimumSize and the
        /// drag logic read the value from the last layout.
        /// </summary>
        private int resizeBarHeight;
        /// <summary>
        /// True only while LayoutButtons runs, so Invalidate calls raised while entries are being
        /// configured do not repaint fs mid-layout.
        /// </summary>
        private bool layingOut;
        private JNSCZ pressedButton;
        private JNSCZ hotButton;
        private JNSCZ selectedButton;
        /// <summary>
        /// Order matters here. Entries are painted first to last and hit-tested last to first, so
        /// later entries (small buttons, configure, arrows) are drawn over and take clicks from the
        /// stack buttons they overlap.
        /// </summary>
        internal IList<JNSCZ> buttons;
        internal JNSCZ resizeBar;
        /// <summary>
        /// Area above the button stack. While fs.ao() is null, every panel in fs.Panels is given
        /// this area.
        /// </summary>
        private Rectangle panelBounds;
        private int buttonHeight;
        /// <summary>
        /// Index into bhh of the last panel that got a stack or small button;
        /// AddHiddenPanelCommands lists the panels after it.
        /// </summary>
        private int lastCaptionButtonIndex;

        internal JNSCJ(UIPanelGroup panelGroup) : base(panelGroup)
        {
            buttons = new List<JNSCZ>();
        }

        internal override void RefreshGroupLayout()
        {
            // When bhh has entries, bhi is replaced by bhh[0] through gq if it is missing, closed
            // or belongs to another group.
            if (bhh.Count > 0)
            {
                if (bhi == null || bhi.Closed || bhi.ParentGroup != fs)
                    gq(bhh[0]);
            }
            else if (bhi != null && (fs.ContainsPanel(bhi)))
            {
                bhi.Visible = true;
            }
            else if (bhi == null && fs.Panels.Count > 0)
            {
                gq(fs.Panels[0]);
            }

            // Without a bhi there is nothing to lay out, so the button list is replaced by an
            // empty one and painting and hit tests find no entries.
            if (bhi != null)
                bhi.BringToFront();
            else
            {
                if (buttons != null)
                    buttons = new List<JNSCZ>();
                return;
            }    

            // Buttons are laid out only while fs.ao() is null; otherwise every panel fills
            // DisplayRectangle and the old button list is kept.
            if (fs.ao() == null)
            {
                LayoutButtons();

                foreach (UIPanelBase panels in fs.Panels)
                {
                    panels.Bounds = panelBounds;
                    // Closed panels are hidden, except bhi, which stays on top even when closed.
                    if (panels.Closed && panels != bhi)
                        panels.Visible = false;
                }
            }
            else
            {
                foreach (UIPanelBase panel in fs.Panels)
                {
                    panel.Bounds = DisplayRectangle;
                }
            }
        }

        void IPanelButtonOwner.Invalidate(object panelButton)
        {
            JNSCZ ob = panelButton as JNSCZ;
            // Ignores arguments that are not JNSCZ, and skips the repaint during layout or when fs
            // is null.
            if (ob == null)
                return;
            if (!layingOut && fs != null)
                fs.Invalidate(ob.a());
        }

        /// <summary>
        /// The setter acts only on a change: the old entry gets c(false) and the new one c(true).
        /// Assigning the same entry again does nothing.
        /// </summary>
        private JNSCZ PressedButton
        {
            get { return pressedButton; }
            set
            {
                if (pressedButton != value)
                {
                    if (pressedButton != null)
                        pressedButton.c(false);
                    pressedButton = value;
                    if (pressedButton != null)
                        pressedButton.c(true);
                }
            }
        }

        private JNSCZ HotButton
        {
            get { return hotButton; }
            set
            {
                if (hotButton != value)
                {
                    if (hotButton != null)
                        hotButton.a(false);
                    hotButton = value;

                    // fs.b gets an empty string unless the new hot entry's c() is "button" (a
                    // small header-row button), in which case it gets that entry's a().Text.
                    string text = "";
                    if (hotButton != null)
                    {
                        hotButton.a(true);
                        if (hotButton.c() == "button")
                            text = hotButton.a().Text;
                    }
                    fs.b(text);
                }
            }
        }

        private JNSCZ SelectedButton
        {
            get { return selectedButton; }
            set
            {
                if (selectedButton != value)
                {
                    if (selectedButton != null)
                        selectedButton.b(false);
                    selectedButton = value;
                    if (selectedButton != null)
                        selectedButton.b(true);
                }
            }
        }

        /// <summary>
        /// Matches only entries whose c() is empty, and returns the first such entry for the panel,
        /// or null when none is found.
        /// </summary>
        private JNSCZ FindButton(UIPanelBase panel)
        {
            foreach (JNSCZ ob in buttons)
            {
                if (ob.a() == panel && ob.c().Length == 0)
                    return ob;
            }
            return null;
        }

        internal override bool HasBorderPanel
        {
            get { return true; }
        }

        /// <summary>
        /// A stored value of -1, or any value above bhh.Count, means all panels. Example:
        /// VisibleOutlookButtons 10 with 4 panels gives 4. Because of this mapping the getter never
        /// returns -1.
        /// </summary>
        private int VisibleButtonCount
        {
            get
            {
                if (fs.VisibleOutlookButtons == -1 || fs.VisibleOutlookButtons > bhh.Count)
                {
                    return bhh.Count;
                }
                else
                {
                    return fs.VisibleOutlookButtons;
                }
            }
        }

        /// <summary>
        /// Any value that reaches bhh.Count is stored as -1. Example: with 4 panels, setting 4 or 7
        /// stores -1 and setting 3 stores 3. The property is written only when the value changes.
        /// </summary>
        private void SetVisibleButtonCount(int newValue)
        {
            if (newValue >= bhh.Count)
                newValue = -1;
            if (fs.VisibleOutlookButtons != newValue)
                fs.VisibleOutlookButtons = newValue;
        }

        private void LayoutButtons()
        {
            // The list is rebuilt on every call. All entries except resizeBar are new objects, so
            // a stored reference to an older entry no longer matches anything in the list.
            buttons.Clear();
            Rectangle rect = DisplayRectangle;

            // When fs.an() is true, the layout area grows by one pixel on each side.
            if (fs.an())
                rect.Inflate(1, 1);

            layingOut = true;
            int bottom = 0;
            int newHeight;
            int top = 0;
            JNSCZ caption;

            int visibleButtons;

            bottom = bhi.GetMinimumSize().Height;
            // newHeight is the height left for buttons after bhi's minimum height is reserved.
            newHeight = rect.Height - bottom;

            top = 0;

            caption = null;

            buttonHeight = GetButtonHeight();

            visibleButtons = VisibleButtonCount;

            resizeBarHeight = 6;
            if (fs != null && fs.PanelManager != null && fs.PanelManager.u())
                resizeBarHeight = 8;

            // When buttons may be resized, a resize bar goes first in the list and a header row is
            // added after the stack buttons. Their heights count toward top, so the loop below
            // fits fewer buttons.
            if (fs.AllowOutlookButtonsResize)
            {
                if (resizeBar == null)
                {
                    resizeBar = new JNSCZ(this, null, AccessibleRole.PushButton, "ResizeBar");
                }
                resizeBar.b("resizeBar");
                resizeBar.a(new Rectangle(rect.X, 0, rect.Width, resizeBarHeight));
                buttons.Add(resizeBar);
                top += resizeBarHeight;

                caption = new JNSCZ(this, null, AccessibleRole.None);
                caption.a(new Rectangle(rect.X, 0, rect.Width, buttonHeight - 1));
                caption.b("header");
                // Clearing e keeps the header out of the focusable-only HitTest used for hover and
                // cursor.
                caption.e = false;
                top += buttonHeight;
            }
            else
            {
                resizeBar = null;
            }

            // Add the visible outlook buttons.
            for (int i = 0; i < visibleButtons; i++)
            {
                top += buttonHeight;
                // Stops as soon as one more button would pass newHeight, and visibleButtons
                // shrinks to the count that fit. Example: height 300, minimum 100, bar 6, button
                // 32 gives newHeight 200, and top runs 38, 70, 102, 134, 166, 198 before 230
                // overflows, so 5 buttons fit.
                if (top > newHeight)
                {
                    top -= buttonHeight;
                    visibleButtons = i;
                    break;
                }
                UIPanelBase panel = bhh[i];

                JNSCZ but = new JNSCZ(this, panel, AccessibleRole.PushButton);
                // Y is left at 0 here; the stacking loop below assigns the real positions.
                but.a(new Rectangle(rect.X, 0, rect.Width, buttonHeight));

                but.e = true;

                but.a(panel.@as());
                but.a(panel.Text);
                but.b(bhi == panel);

                buttons.Add(but);
            }

            lastCaptionButtonIndex = visibleButtons - 1;

            if (caption != null)
            {
                buttons.Add(caption);
            }

            // bottom is the space above the stack and never drops below bhi's minimum height, so
            // the stack can run past rect. In the example above, top is 198, so bottom is 102.
            bottom = rect.Height - top;
            if (bottom < bhi.GetMinimumSize().Height)
                bottom = bhi.GetMinimumSize().Height;

            int y = rect.Y + bottom;
            // Stacks the entries in list order from rect.Y + bottom, in the order resize bar,
            // stack buttons, header. Each rectangle grows by one pixel after y advances, so
            // neighbours share a one-pixel border. Example: the bar covers 102 to 109 and the
            // first button starts at 108.
            foreach (JNSCZ but in buttons)
            {
                Rectangle r = but.a();
                r.Y = y;
                y += r.Height;
                r.Height++;
                but.a(r);
            }

            int buttonWidth = 22;
            int r2 = rect.Right - 1;
            // The configure button sits inset at the right end of the last entry (the header when
            // there is one), and r2 moves to its left edge so the small buttons stop before it.
            if (fs.ShowOutlookNavigatorConfigureMenu && buttons.Count > 0)
            {
                JNSCZ preButton = buttons[buttons.Count - 1];
                JNSCZ configureButton = new JNSCZ(this, null, AccessibleRole.PushButton, "ConfigureButton");
                configureButton.a(new Rectangle(preButton.a().Right - 19, preButton.a().Top + 1, 18, preButton.a().Height - 2));
                configureButton.b("caption");

                buttons.Add(configureButton);
                r2 = configureButton.a().X;
            }

            if (caption != null)
            {
                // Counts the 22-pixel slots between rect.X and r2, then gives small buttons to
                // panels from visibleButtons up to that count, clamped to the last bhh index.
                // Example: r2 180 gives 8 slots; with 5 visible and 9 panels, 13 is clamped to 9
                // and lowered to 8, so panels 8 down to 5 get buttons.
                int buttonCount = (r2 - rect.X) / buttonWidth;

                lastCaptionButtonIndex = visibleButtons + buttonCount;
                if (lastCaptionButtonIndex > bhh.Count)
                    lastCaptionButtonIndex = bhh.Count;
                lastCaptionButtonIndex--;
                for (int i = lastCaptionButtonIndex; i >= visibleButtons; i--)
                {
                    // Buttons are placed right to left, each one 21 pixels further left, so
                    // neighbours overlap by one pixel and the highest panel index ends up
                    // rightmost.
                    r2 -= buttonWidth - 1;
                    UIPanelBase panel = bhh[i];
                    JNSCZ but = new JNSCZ(this, panel, AccessibleRole.PushButton);
                    but.a(new Rectangle(r2, caption.a().Top + 1, buttonWidth, buttonHeight - 2));
                    but.b("button");
                    but.a(panel.at());
                    but.b(bhi == panel);
                    buttons.Add(but);
                }
            }

            if (!(fs.StaticGroup))
            {
                // The loop start is fixed before any arrows are appended, so new arrows are never
                // visited. Each qualifying entry gets a 12-pixel arrow over its left edge.
                for (int i = buttons.Count - 1; i >= 0; i--)
                {
                    JNSCZ but = buttons[i];
                    if (but.a() != null && but.c().Length == 0 && but.a().U())
                    {
                        JNSCZ arrow = new JNSCZ(this, but.a(), AccessibleRole.None, "");
                        arrow.e = false;
                        arrow.b("downArrow");
                        arrow.a(new Rectangle(but.a().X, but.a().Y, 12, but.a().Height));
                        buttons.Add(arrow);
                    }
                }
            }

            panelBounds = new Rectangle(rect.X, rect.Top, rect.Width, bottom);
            layingOut = false;
        }

        private int GetButtonHeight()
        {
            Font defaultFont = GetButtonFont();
            // Font height with a floor of 24, plus 8. Example: a height of 15 gives 32 and a
            // height of 30 gives 38.
            int res = (int)defaultFont.GetHeight();
            int minSize = 24;
            if (res < minSize)
                res = minSize;
            res += 8;
            return res;
        }

        private Font GetButtonFont()
        {
            return fs.Font;
        }

        internal override void ProcessPaint(PaintEventArgs e)
        {
            if (buttons != null)
            {
                PanelPainterBase rend = fs.PanelManager.j();
                // The group background is drawn only for the Office2010 style; entries are then
                // drawn in list order, so overlays land on top.
                if (fs.PanelManager.VisualStyle == PanelVisualStyle.Office2010)
                    rend.DrawBackground(e.Graphics, fs, fs.ClientRectangle);
                foreach (JNSCZ but in buttons)
                {
                    PaintButton(e.Graphics, rend, but);
                }
            }
        }

        private void PaintButton(Graphics graphics, PanelPainterBase renderer, JNSCZ button)
        {
            UIFormatStyle style = null;
            // Entries with no matching c() string fall to the default branch.
            switch (button.c())
            {
                case "resizeBar":
                    renderer.DrawResizeBar(graphics, fs, button.a());
                    break;

                case "header":
                    style = GetButtonStyle(button);
                    renderer.DrawBarGroupButtonBackground(graphics, button.a(), button.a(), ButtonState.Normal, style);
                    renderer.DrawBarGroupButtonBorder(graphics, fs, button.a(), ButtonState.Normal);

                    break;
                case "downArrow":
                    renderer.DrawGrabItem(graphics, button.a());
                    break;
                case "caption":
                    style = GetButtonStyle(button);
                    renderer.DrawBarGroupSmallButtonBackground(graphics, null, button.a(), button.a(), style);

                    renderer.DrawBarGroupChevron(graphics, button.a(), button.a(), style);
                    break;
                case "button":
                    style = GetButtonStyle(button);
                    renderer.DrawBarGroupSmallButton(graphics, button.a(), button.a(), button.a(), button.a(), style);
                    break;
                default:
                    style = GetButtonStyle(button);
                    renderer.DrawBarGroupButton(graphics, button.a(), button.a(), button.a(), button.a(), button.b(), style, button.a().a(style));
                    break;
            }
        }

        private UIFormatStyle GetButtonStyle(JNSCZ button)
        {
            UIPanelManager pm = fs != null ? fs.PanelManager : null;
            ButtonState state = button.a();
            // Only the exact combination Hot|Selected is drawn as Pressed, and only when fs has a
            // panel manager that uses no themes and whose u() is false.
            if ((state == (ButtonState.Hot | ButtonState.Selected))
                && pm != null
                && !pm.UseThemes
                && !pm.u())
            {
                state = ButtonState.Pressed;
            }

            // Entries with no a() take their style from the panel manager; the rest take it from
            // a().c(state).
            if (button.a() == null)
                return fs.PanelManager.a(state);
            else
                return button.a().c(state);
        }

        internal override Size MinimumSize
        {
            get
            {
                // Width is the widest minimum among bhh. Height starts from bhi's minimum and adds
                // the button rows. Both use sizes stored by the last layout, which are 0 before
                // the first one. Example: minimum 100, buttonHeight 32, bar 6 and 4 panels without
                // resizing gives 100 + 128 + 6 + 1 = 235.
                int width = -1;
                int height = -1;
                foreach (UIPanelBase panel in bhh)
                {
                    Size panelSize = panel.GetMinimumSize();
                    if (width < panelSize.Width)
                        width = panelSize.Width;
                }
                if (bhi != null)
                    height = bhi.GetMinimumSize().Height;

                // Without resizing, every panel's button counts; with resizing, only one button
                // height is reserved.
                if (!fs.AllowOutlookButtonsResize)
                {
                    height += buttonHeight * bhh.Count + resizeBarHeight + 1;
                }
                else
                {
                    height += buttonHeight + resizeBarHeight + 1;
                }

                return new Size(width, height);
            }
        }

        internal override Size MaximumSize
        {
            get
            {
                // Keeps the smallest width and height found over bhh, using 0 as "not set yet", so
                // an empty bhh gives 0 by 0.
                int width = 0;
                int height = 0;
                foreach (UIPanelBase panel in bhh)
                {
                    Size panelSize = panel.GetMaximumSize();
                    if (height > panelSize.Height || height == 0)
                        height = panelSize.Height;
                    if (width > panelSize.Width || width == 0)
                        width = panelSize.Width;
                }
                return new Size(width, height);
            }
        }

        internal override void OnSelectedPanelChanged(bool activate)
        {
            if (bhi != null)
            {
                bhi.Y();
                bhi.BringToFront();
            }
            else if (bhh.Count > 0)
            {
                if (bhi == null || bhi.Closed)
                    gq(bhh[0]);
            }


            // The panel under the old hot entry is captured before fs.Y(), and the hot entry is
            // looked up again by that panel afterwards, because a new layout replaces every stack
            // button object.
            UIPanelBase previousPanel = null;
            JNSCZ previousButton = hotButton;
            if (previousButton != null)
                previousPanel = previousButton.a();

            fs.Y();

            if (previousPanel != null)
                HotButton = FindButton(previousPanel);

            fs.Update();

            base.OnSelectedPanelChanged(activate);
        }

        internal override bool ShouldDragGroup()
        {
            return true;
        }

        internal override bool ProcessCloseButtonClick(UIPanelBase panel)
        {
            // The whole group is closed only when fs.J() is true; otherwise false is returned and
            // nothing changes.
            if (fs.J())
            {
                fs.Closed = true;
                return true;
            }
            else
                return false;
        }

        internal override bool ProcessAutoHideButtonClick(UIPanelBase panel)
        {
            // When the panel and the group share the same AutoHide value, the group's value is
            // toggled; otherwise the panel's own value is.
            if (fs.AutoHide == panel.AutoHide)
            {
                fs.AutoHide = !fs.AutoHide;
            }
            else
            {
                panel.AutoHide = !panel.AutoHide;
            }
            if (fs.PanelManager != null)
            {
                fs.PanelManager.V();
            }
            fs.SelectedPanel = panel;
            fs.Y();

            // The panel is activated only if it ends up not auto-hidden.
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
            // Any gr other than Tab or VerticalTiles turns gt off, sets gs to bhh.Count, gives gp
            // the full height of fs and makes b a zero-height line. In every gt case go then
            // becomes fs.
            if (dropInfo.gt)
            {
                if (dropInfo.gr == PanelGroupStyle.VerticalTiles)
                    dropInfo.gp.Height = DisplayRectangle.Height;
                else if (dropInfo.gr == PanelGroupStyle.Tab)
                    dropInfo.gp.Width = dropInfo.go.Bounds.Width;

                if (dropInfo.gr != PanelGroupStyle.Tab && dropInfo.gr != PanelGroupStyle.VerticalTiles)
                {
                    dropInfo.gt = false;
                    dropInfo.gs = bhh.Count;

                    dropInfo.gp.Height = fs.DisplayRectangle.Height;
                    // This line reads go.aa() and must stay before go is replaced with fs below.
                    dropInfo.b = new Rectangle(dropInfo.gp.X, dropInfo.gp.Top + dropInfo.go.aa(), dropInfo.gp.Width, 0);
                }

                dropInfo.go = fs;
            }
        }

        internal override BorderEdges GetChildPanelEdges(UIPanelBase childPanel)
        {
            // A child with a null ao() gets left, top and right edges only, with no bottom edge,
            // since the button stack sits below it.
            if (childPanel.ao() == null)
            {
                return BorderEdges.Left | BorderEdges.Top | BorderEdges.Right;
            }

            return base.GetChildPanelEdges(childPanel);
        }

        private JNSCZ HitTest(int x, int y)
        {
            // Hover and cursor use this overload, so entries with e cleared (the header and
            // arrows) are skipped.
            return HitTest(x, y, true);
        }

        internal JNSCZ HitTest(int x, int y, bool focusableOnly)
        {
            if (buttons != null)
            {
                // Walks from the end so later overlays win over the stack buttons under them.
                for (int i = buttons.Count - 1; i >= 0; i--)
                {
                    JNSCZ button = buttons[i];
                    if (focusableOnly && !button.e)
                        continue;
                    if (button.a().Contains(x, y))
                        return button;
                }
            }
            return null;
        }

        internal override bool ProcessMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                HotButton = null;
                JNSCZ button = HitTest(e.X, e.Y, false);
                // The configure entry opens the menu at once and is marked with b(true) only while
                // ShowConfigureMenu runs. It is never set as the pressed entry.
                if (button != null && button.c() == "caption")
                {
                    button.b(true);
                    ShowConfigureMenu(button);
                    button.b(false);
                    return false;
                }
                // The header and empty space clear the pressed entry; any other entry, arrows
                // included, becomes pressed.
                if (button == null || button.c() == "header")
                    PressedButton = null;
                else
                    PressedButton = button;
            }
            return true;
        }

        private Icon LoadIcon(string resourceName)
        {
            // Reads a 16 by 16 icon from a manifest resource stored next to UIFormatStyle in its
            // assembly.
            Stream stream = typeof(UIFormatStyle).Assembly.GetManifestResourceStream(typeof(UIFormatStyle), resourceName);
            Icon icon = new Icon(stream, 16, 16);
            return icon;
        }

        private void AddHiddenPanelCommands(Janus.Windows.UI.CommandBars.UIContextMenu menu)
        {
            // Returns when every panel in bhh already has a stack or small button.
            if (lastCaptionButtonIndex >= bhh.Count - 1)
                return;

            menu.Commands.AddSeparator();

            // Adds one command per panel after lastCaptionButtonIndex, highest index first. Tag
            // carries the panel so that OnMenuCommandClick can pass it to gq.
            for (int i = bhh.Count - 1; i > lastCaptionButtonIndex; i--)
            {
                UIPanelBase panel = bhh[i];
                UICommand cmd = new UICommand("panel" + i, panel.Text);
                cmd.TagString = "PanelButton";
                // Image source order: icon cfu, then image cft, then index cfr and key cfs.
                JNSCR pi = panel.at();
                if (pi.cfu != null)
                {
                    cmd.Icon = pi.cfu;
                }
                else if (pi.cft != null)
                {
                    cmd.Image = pi.cft;
                }
                else
                {
                    cmd.ImageIndex = pi.cfr;
                    cmd.ImageKey = pi.cfs;
                }
                cmd.Tag = panel;
                menu.Commands.Add(cmd);
            }
        }

        private void ShowConfigureMenu(JNSCZ button)
        {
            // The manager and the menu exist only for this call and are disposed at the end.
            Janus.Windows.UI.CommandBars.UICommandManager manager = new Janus.Windows.UI.CommandBars.UICommandManager();
            Janus.Windows.UI.CommandBars.UIContextMenu menu = new Janus.Windows.UI.CommandBars.UIContextMenu();

            manager.ContextMenus.Add(menu);
            manager.SmallImageSize = fs.PanelManager.R();
            string texts;
            if (fs.AllowOutlookButtonsResize)
            {
                texts = fs.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowMoreButtons];
                if (texts.Length > 0)
                {
                    UICommand cmd = new UICommand("more", texts);
                    cmd.TagString = "more";
                    cmd.Image = JNSCB.a(PanelGlyphs.J());
                    // With VisibleButtonCount resolving -1 to bhh.Count, the second test disables
                    // "more" when all buttons are shown.
                    if (VisibleButtonCount == -1 || VisibleButtonCount == bhh.Count)
                        cmd.Enabled = InheritableBoolean.False;
                    menu.Commands.Add(cmd);
                }

                texts = fs.PanelManager.BuiltInTexts[PanelsBuiltInText.ShowFewerButtons];
                if (texts.Length > 0)
                {
                    UICommand cmd = new UICommand("less", texts);
                    cmd.TagString = "less";
                    cmd.Image = JNSCB.a(PanelGlyphs.I());
                    if (VisibleButtonCount == 0)
                        cmd.Enabled = InheritableBoolean.False;
                    menu.Commands.Add(cmd);
                }
            }

            texts = fs.PanelManager.BuiltInTexts[PanelsBuiltInText.AddOrRemoveButtons];
            if (texts.Length > 0)
            {
                UICommand cmd = new UICommand("AddOrRemove", texts);
                cmd.TagString = "AddOrRemove";
                // The sub-commands get no TagString of their own, so clicks on them reach the
                // default branch of OnMenuCommandClick, which toggles the panel's Closed.
                for (int i = 0; i < fs.Panels.Count; i++)
                {
                    UICommand sub = new UICommand("panel" + i, fs.Panels[i].Text);
                    JNSCR pi = fs.Panels[i].at();
                    if (pi.cfu != null)
                    {
                        sub.Icon = pi.cfu;
                    }
                    else if (pi.cft != null)
                    {
                        sub.Image = pi.cft;
                    }
                    else
                    {
                        sub.ImageIndex = pi.cfr;
                        sub.ImageKey = pi.cfs;
                        // manager.ImageList ends up with the list of the last panel that uses
                        // index images.
                        manager.ImageList = pi.cfq;
                    }
                    if (!fs.Panels[i].Closed)
                        sub.Checked = InheritableBoolean.True;
                    sub.Tag = fs.Panels[i];
                    cmd.Commands.Add(sub);
                }
                menu.Commands.Add(cmd);
            }

            AddHiddenPanelCommands(menu);

            menu.a(((UIPanelBase)fs).c());

            if (fs.PanelManager.UseThemes)
                menu.UseThemes = InheritableBoolean.True;
            else
                menu.UseThemes = InheritableBoolean.False;

            switch (fs.PanelManager.VisualStyle)
            {
                case PanelVisualStyle.Office2003:
                    menu.VisualStyle = VisualStyle.Office2003;
                    break;
                case PanelVisualStyle.VS2005:
                    menu.VisualStyle = VisualStyle.VS2005;
                    break;
                case PanelVisualStyle.VS2010:
                    menu.VisualStyle = VisualStyle.VS2010;
                    break;
                case PanelVisualStyle.Office2007:
                    menu.VisualStyle = VisualStyle.Office2007;
                    break;
                case PanelVisualStyle.Office2010:
                    menu.VisualStyle = VisualStyle.Office2010;
                    break;
                default:
                    menu.VisualStyle = VisualStyle.OfficeXP;
                    break;
            }

            menu.OfficeColorScheme = fs.PanelManager.OfficeColorScheme;
            menu.OfficeCustomColor = fs.PanelManager.OfficeCustomColor;

            // The menu is shown only when it has at least one command. It opens at the right edge
            // and vertical middle of the configure entry, and the handler is attached only around
            // Show.
            if (menu.Commands.Count > 0)
            {
                menu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(OnMenuCommandClick);
                menu.Show(fs, new Point(button.a().Right, button.a().Y + button.a().Height / 2));
                menu.CommandClick -= new Janus.Windows.UI.CommandBars.CommandEventHandler(OnMenuCommandClick);
            }
            menu.Dispose();
            manager.Dispose();
        }

        private void OnMenuCommandClick(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs args)
        {
            switch (args.Command.TagString)
            {
                case "more":
                    // Example: with 4 panels and 3 shown, "more" sets 4, which is stored as -1.
                    if (VisibleButtonCount == -1)
                        break;
                    else
                        SetVisibleButtonCount(VisibleButtonCount + 1);
                    break;
                case "less":
                    // "less" lowers the count by one and stops at 0.
                    if (VisibleButtonCount == -1)
                        SetVisibleButtonCount(bhh.Count - 1);
                    else if (VisibleButtonCount > 0)
                        SetVisibleButtonCount(VisibleButtonCount - 1);
                    break;
                case "PanelButton":
                    if (args.Command.Tag is UIPanelBase)
                        gq(args.Command.Tag as UIPanelBase);
                    break;
                default:
                    if (args.Command.Tag is UIPanelBase)
                        ((UIPanelBase)args.Command.Tag).Closed = !((UIPanelBase)args.Command.Tag).Closed;
                    break;
            }
        }

        internal override bool ProcessDoubleClick()
        {
            // No coordinates come with a double click, so the cursor position is converted into fs
            // client space.
            Point ptCursor = fs.PointToClient(Cursor.Position);

            JNSCZ button = HitTest(ptCursor.X, ptCursor.Y, false);

            if (button != null)
            {
                // Only arrow entries act, and only when their panel's o() is ToggleDockState; J()
                // decides between DockPanel and UndockPanel.
                if (button.a() != null && button.c() == "downArrow" && button.a().o() == CaptionDoubleClickAction.ToggleDockState)
                {
                    if (button.a().J())
                        button.a().DockPanel();
                    else
                        button.a().UndockPanel();
                }
            }

            return false;
        }

        internal override bool ProcessMouseMove(MouseEventArgs e)
        {
            // With no mouse button down, the move only updates the hot entry.
            if (e.Button == MouseButtons.None)
            {
                HotButton = HitTest(e.X, e.Y);
            }
            else if (fs.Capture && pressedButton != null) //left button is expected to be pressed
            {
                if (pressedButton == resizeBar) //resize bar clicked -> resize the group
                {
                    int y = e.Y;
                    // Positions within one button height of the bar are ignored, so the count
                    // changes only after the pointer moves a full row.
                    if (e.Y > resizeBar.a().Top - buttonHeight && e.Y < resizeBar.a().Bottom + buttonHeight)
                        return true;

                    // The pointer y is clamped to bhi's minimum height, and the space below it is
                    // divided into whole rows; one row is subtracted while the pointer is above
                    // the bar's bottom. Example: height 300, buttonHeight 32, minimum 50 and a
                    // drag to 40 gives y 50, delta 250 and 7 rows, minus 1, so 6.
                    if (y < bhi.GetMinimumSize().Height)
                        y = bhi.GetMinimumSize().Height;

                    int delta = DisplayRectangle.Height - y;
                    int buttonsCount = delta / buttonHeight;

                    if (e.Y < resizeBar.a().Bottom)
                        buttonsCount--;

                    if (buttonsCount >= 0)
                    {
                        SetVisibleButtonCount(buttonsCount);
                        PressedButton = resizeBar;
                    }
                }
                else if (pressedButton.c() == "downArrow")
                {
                    Rectangle r = pressedButton.a();
                    // Leaving the arrow's rectangle calls the panel manager's a with the panel and
                    // 10, 10.
                    if (!r.Contains(e.X, e.Y))
                        pressedButton.a().PanelManager.a(pressedButton.a(), 10, 10);
                }

                // The pressed flag follows whether the pointer is still inside the entry.
                pressedButton.c(pressedButton.a().Contains(e.X, e.Y));
            }
            return true;
        }

        internal override bool ProcessMouseUp(MouseEventArgs e)
        {
            JNSCZ preButton = pressedButton;
            if (pressedButton != null)
            {
                // Releasing over the pressed entry passes its panel to gq if that panel exists and
                // is enabled; the pressed entry is cleared either way.
                if (pressedButton.a().Contains(e.X, e.Y) && pressedButton.a() != null && pressedButton.a().Enabled)
                {
                    HotButton = HitTest(e.X, e.Y);
                    gq(pressedButton.a());
                }
                PressedButton = null;
            }

            // When the released entry reports b(), the hot entry is recomputed from the release
            // point.
            if (preButton != null && preButton.b())
            {
                HotButton = HitTest(e.X, e.Y);
            }

            return true;
        }

        internal override Cursor GetCursor(Point pt)
        {
            // The focusable-only hit is overridden by any entry under the point, so the header and
            // arrows also get their cursors.
            JNSCZ button = HitTest(pt.X, pt.Y);

            if (buttons != null)
            {
                for (int i = buttons.Count - 1; i >= 0; i--)
                {
                    JNSCZ b = buttons[i];
                    if (b.a().Contains(pt))
                    {
                        button = b;
                        break;
                    }
                }
            }
            if (button != null)
            {
                // Resize bar gives SizeNS, arrows SizeAll, the header no cursor and all other
                // entries Hand.
                if (button == resizeBar)
                    return Cursors.SizeNS;
                if (button.c() == "downArrow")
                    return Cursors.SizeAll;
                if (button.c() != "header")
                    return Cursors.Hand;
            }

            return null;
        }

        #region AccessibilityObject (button)

        internal override int GetAccessibleChildCount()
        {
            // Counts bhi, if present, plus every entry whose a() is not AccessibleRole.None.
            int res = 0;
            if (bhi != null)
                res++;
            if (buttons != null)
                foreach (JNSCZ btn in buttons)
                {
                    if (btn.a() != AccessibleRole.None)
                        res++;
                }

            return res;
        }

        internal override AccessibleObject GetAccessibleChild(int index)
        {
            // Builds the children in the same order GetAccessibleChildCount counts them, so an
            // index maps the same way in both; an index out of range gives null.
            List<AccessibleObject> btns = new List<AccessibleObject>();
            if (bhi != null)
                btns.Add(bhi.AccessibilityObject);
            if (buttons != null)
                foreach (JNSCZ btn in buttons)
                {
                    if (btn.a() != AccessibleRole.None)
                        btns.Add(btn.a());
                }

            if (index >= 0 && index < btns.Count)
                return btns[index];
            else
                return null;
        }

        #endregion
    }
}
