/*
 * The ribbon's key tip mode. Holding Alt starts the key tips timer (StartKeyTipsTimer()); when it fires, or when
 * Alt is released or F10 pressed, SetKeyTipMode(true) shows the key tips of the top level: the application
 * button, the quick access toolbar and the tabs. Typed characters narrow the shown tips
 * (ProcessKeyTipChar, ShowMatchingKeyTips(matches)); a complete tip runs its command through RunKeyTip(command, item),
 * which opens the next level: a tab shows its groups' tips (ShowTabKeyTips(tab)), a drop-down or the
 * application menu shows the tips of the menu it opened (ShowDropDownKeyTips()). KeyTipsBack steps back one level
 * and SetKeyTipMode(false) leaves the mode. shownKeyTips holds the tips on screen, keyTipLevel the level they belong to.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        private Timer keyTipsTimer;
        private bool keyTipMode;

        // True while the ribbon is in key tip mode: arrows, Tab, Enter and typed characters go to
        // the ribbon's elements.
        internal bool IsInKeyTipMode()
        {
            return keyTipMode;
        }

        // Starts the timer that shows the key tips while Alt is held.
        internal void StartKeyTipsTimer()
        {
            if (keyTipsTimer == null)
            {
                keyTipsTimer = new Timer();
                keyTipsTimer.Interval = 1000;
                keyTipsTimer.Tick += new System.EventHandler(KeyTipsTimer_Tick);
            }
            keyTipsTimer.Stop();
            keyTipsTimer.Start();
        }

        // Stops the key tips timer.
        internal void StopKeyTipsTimer()
        {
            if (keyTipsTimer != null)
            {
                keyTipsTimer.Stop();
            }
        }

        // Enters key tip mode with the top level tips shown, or leaves it with every tip hidden and
        // the keyboard focus item cleared.
        internal void SetKeyTipMode(bool show)
        {
            typedKeyTip = "";
            if (show)
            {
                if (!Visible || IsInDesignMode)
                {
                    return;
                }
                keyTipMode = true;
                ShowTopLevelKeyTips();
            }
            else
            {
                HideKeyTips();
                keyTipLevel = null;
                if (keyTipMode)
                {
                    keyTipMode = false;
                    this.SetFocusedItem((LayoutItem)null);
                    Invalidate();
                }
            }
        }

        // Hides the key tips on screen.
        internal void HideKeyTips()
        {
            if (shownKeyTips != null)
            {
                foreach (KeyTipItem keyTip in shownKeyTips)
                {
                    keyTip.ReleaseToolTip();
                }
                shownKeyTips = null;
            }
        }

        // Keeps only the given tips on screen: the ones that start with the typed characters.
        internal void ShowMatchingKeyTips(IList<KeyTipItem> keyTips)
        {
            if (shownKeyTips != null)
            {
                foreach (KeyTipItem keyTip in shownKeyTips)
                {
                    if (!keyTips.Contains(keyTip))
                    {
                        keyTip.ReleaseToolTip();
                    }
                }
            }
            shownKeyTips = keyTips;
        }

        // Shows the top level tips: the application button's, the quick access toolbar's and the
        // tabs'. Any open drop-down is closed first.
        internal void ShowTopLevelKeyTips()
        {
            if (ChildMenu != null)
            {
                CloseDropDown(CommandCloseReason.Keyboard);
            }
            HideKeyTips();
            typedKeyTip = "";
            keyTipLevel = this;
            List<KeyTipItem> keyTips = new List<KeyTipItem>();
            using (Graphics g = CreateGraphics())
            {
                RibbonTextRenderer textRenderer = new RibbonTextRenderer(!UseCompatibleTextRendering);
                if (controlBoxButton != null && controlBoxMenu != null && controlBoxMenu.KeyTip.Length > 0)
                {
                    AddKeyTip(g, textRenderer, keyTips, controlBoxMenu.KeyTip, controlBoxMenu, controlBoxButton, true);
                }
                if (quickAccessBar != null)
                {
                    ((ILayoutNavigator)quickAccessBar).AddKeyTips(g, textRenderer, Font, keyTips, true);
                }
                foreach (RibbonTabItem item in tabStrip.Items)
                {
                    RibbonTab tab = item.Tab;
                    if (tab != null && tab.Visible && tab.KeyTip.Length > 0)
                    {
                        AddKeyTip(g, textRenderer, keyTips, tab.KeyTip, tab, item, tab.Enabled);
                    }
                }
            }
            shownKeyTips = keyTips;
        }

        // Shows the tips of a tab's groups and commands.
        internal void ShowTabKeyTips(RibbonTab tab)
        {
            HideKeyTips();
            typedKeyTip = "";
            keyTipLevel = tab;
            List<KeyTipItem> keyTips = new List<KeyTipItem>();
            if (tabContent != null)
            {
                using (Graphics g = CreateGraphics())
                {
                    tabContent.AddKeyTips(g, new RibbonTextRenderer(!UseCompatibleTextRendering), Font, keyTips, true);
                }
            }
            shownKeyTips = keyTips;
        }

        // Shows the tips of the open drop-down or application menu.
        internal void ShowDropDownKeyTips()
        {
            HideKeyTips();
            typedKeyTip = "";
            if (ChildMenu == null)
            {
                return;
            }
            if (ChildMenu.DropDownItem is ICommandContainer)
            {
                keyTipLevel = (ICommandContainer)ChildMenu.DropDownItem;
            }
            using (Graphics g = ChildMenu.CreateGraphics())
            {
                shownKeyTips = ChildMenu.GetKeyTips(g, new RibbonTextRenderer(!UseCompatibleTextRendering));
            }
        }

        private void AddKeyTip(Graphics g, RibbonTextRenderer textRenderer, IList<KeyTipItem> keyTips, string text, object command, LayoutItem item, bool enabled)
        {
            KeyTipWindow tip = new KeyTipWindow(Font, UseCompatibleTextRendering, text, VisualStyle, bes);
            tip.CenterText = true;
            tip.Persistent = true;
            tip.IsEnabled = enabled;
            tip.Show(this, PointToScreen(item.GetKeyTipLocation(g, textRenderer, Font, text)));
            keyTips.Add(new KeyTipItem(text, command, item, tip, enabled));
        }

        // Runs the command of a completed key tip: a tab is selected and shows its own tips, an
        // element that drops down opens and shows the tips of what it opened, a button is clicked
        // and key tip mode ends.
        internal void RunKeyTip(object command, LayoutItem item)
        {
            RibbonTab tab = command as RibbonTab;
            if (tab != null && !(tab is BackstageMenu))
            {
                SelectedTab = tab;
                // The new tab is laid out at once, so that its tips stand at its own commands.
                using (Graphics g = CreateGraphics())
                {
                    this.PerformRibbonLayout(g, true);
                }
                if (Minimized && item is IDropDownCommand)
                {
                    ((IDropDownCommand)item).DropDown(true);
                }
                ShowTabKeyTips(tab);
                return;
            }
            if (item is IDropDownCommand)
            {
                HideKeyTips();
                this.SetFocusedItem(item);
                ((IDropDownCommand)item).DropDown(true);
                if (ChildMenu != null)
                {
                    ShowDropDownKeyTips();
                    if (command is ICommandContainer)
                    {
                        keyTipLevel = (ICommandContainer)command;
                    }
                }
                else if (backstageControl != null)
                {
                    // The backstage item opened the backstage: its commands' tips show next.
                    using (Graphics g = backstageControl.CreateGraphics())
                    {
                        shownKeyTips = backstageControl.GetKeyTips(g, new RibbonTextRenderer(!UseCompatibleTextRendering));
                    }
                }
                else
                {
                    this.SetKeyTipMode(false);
                }
                return;
            }
            this.SetKeyTipMode(false);
            CommandBase cmd = command as CommandBase;
            if (cmd != null && cmd.Enabled)
            {
                cmd.InvokeOnClick();
            }
        }

        // Replaces the drop-down or application menu open on the ribbon, closing the old one.
        internal void ReplaceOpenMenu(PopupMenuWindow menu)
        {
            if (childMenu == menu)
            {
                return;
            }
            PopupMenuWindow old = childMenu;
            childMenu = menu;
            if (old != null && !old.IsDisposed)
            {
                old.Hide();
                old.Dispose();
            }
            Invalidate();
        }
    }
}
