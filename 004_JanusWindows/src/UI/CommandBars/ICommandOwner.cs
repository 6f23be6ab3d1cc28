/*
 * Contract through which commands reach their owner. The owner supplies the command manager, an
 * image list per command and icon size, its design site and its accessibility object. It also
 * receives a notification for each command event, such as clicks, hovering, popups, expansion,
 * collapse, closing and additions to or removals from the collection.
 */
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.CommandBars
{
    internal interface ICommandOwner
    {
        bool IsInitializing { get; }

        UICommandManager GetCommandManager();
        ImageList GetImageList(bool smallIcons, UICommand cmd);

        System.ComponentModel.ISite OwnerSite { get; }

        void OnInvalidateCommand();
        void OnCommandMouseLeave(CommandEventArgs e);
        void OnCommandCollapsed(CommandEventArgs e);
        void OnCommandExpanded(CommandEventArgs e);
        void OnCommandClicked(CommandEventArgs e);
        void OnCommandPopUp(CommandEventArgs e);
        void OnCommandAdded(CommandCollectionEventArgs e);
        void OnCommandRemoved(CommandCollectionEventArgs e);
        void OnCommandCloseUp(CommandEventArgs e);
        void OnCommandHover(CommandEventArgs e);
        void OnCommandControlValueChanged(CommandEventArgs e);
        void OnCommandClosing(CommandClosingEventArgs e);

        AccessibleObject AccessibilityObject { get; }
    }
}
