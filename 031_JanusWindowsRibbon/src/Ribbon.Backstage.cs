/*
 * Opening and closing the backstage view (BackstagePopup) of a ribbon whose control box mode is
 * BackstageMenu. The tab row's backstage item (BackstageMenuTabItem) calls ToggleBackstage(BackstageMenuTabItem) when it is clicked, and its
 * key tip drop-down does too; BackstageMenu.DropDown and Hide come through ShowBackstage and
 * HideBackstage. The order is the one the ribbon's events give (Ribbon.MessagesAndEvents.cs): BackstageOpening can
 * cancel, BackstageOpened follows a shown view; BackstageClosing can cancel the closing,
 * BackstageClosed follows it. A view that cannot show (no room, no items) is disposed unseen.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.Ribbon
{
    public partial class Ribbon
    {
        // The backstage view while it is open.
        private BackstagePopup backstageControl;

        /// <summary>
        /// The open backstage view, or null when the backstage is closed.
        /// </summary>
        internal BackstagePopup BackstageControl
        {
            get { return backstageControl; }
        }

        /// <summary>
        /// Opens the backstage under the tab row's backstage item, or closes it when it is open.
        /// Keyboard focus leaves the ribbon's items and an open drop-down is closed first.
        /// </summary>
        internal void ToggleBackstage(BackstageMenuTabItem item)
        {
            SetFocusedItem((LayoutItem)null);
            if (ChildMenu != null)
            {
                ReplaceOpenMenu((PopupMenuWindow)null);
            }

            if (backstageControl != null)
            {
                HideBackstage();
                return;
            }

            CancelEventArgs opening = new CancelEventArgs();
            OnBackstageOpening(opening);
            if (opening.Cancel)
            {
                return;
            }

            BackstagePopup view = new BackstagePopup(this, BackstageMenu);
            // The item's bounds are in the ribbon's client coordinates; the view starts below them.
            Rectangle itemBounds = item != null ? item.areaBounds : Rectangle.Empty;
            if (view.TryShow(itemBounds))
            {
                // Its window style leaves WS_VISIBLE out (CreateParams): the window is shown again so
                // that it is shown itself, not only marked visible.
                view.Visible = false;
                view.Visible = true;
                backstageControl = view;
                OnBackstageOpened(EventArgs.Empty);
            }
            else
            {
                view.Dispose();
            }
            Invalidate();
        }

        /// <summary>
        /// Opens the backstage when it is closed, under the backstage item of the tab row (the
        /// item the menu keeps in tabRowItem while the tab row shows it).
        /// </summary>
        internal void ShowBackstage()
        {
            if (backstageControl == null)
            {
                ToggleBackstage(BackstageMenu.tabRowItem);
            }
        }

        /// <summary>
        /// Closes the open backstage unless a BackstageClosing handler cancels.
        /// </summary>
        internal void HideBackstage()
        {
            if (backstageControl == null)
            {
                return;
            }
            CancelEventArgs closing = new CancelEventArgs();
            OnBackstageClosing(closing);
            if (closing.Cancel)
            {
                return;
            }
            BackstagePopup view = backstageControl;
            backstageControl = null;
            view.Dispose();
            OnBackstageClosed(EventArgs.Empty);
            Invalidate();
        }
    }
}
