/*
 * Declares the internal callback contracts used among command-bar pieces: a rebar owner that is
 * told when bars are added or removed, and a command owner that supplies the manager, image lists
 * and site. The command owner also receives notifications for clicks, popups, hover, expansion,
 * value changes and closing.
 */
using System.Windows.Forms;
using System.ComponentModel;
using UICommandEventArgs = Janus.Windows.UI.CommandBars.CommandCollectionEventArgs;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents a method that will handle internal command events.
    /// </summary>
    internal delegate void UICommandEventHandler(object sender, UICommandEventArgs e);

    internal interface IRebarOwner
    {
        void OnBarAdded(UICommandBar toolBar);
        void OnBarRemoved(UICommandBar toolBar);
        void Invalidate();
        UICommandManager GetCommandManagerOwner();
        bool IsInitializing { get;}
    }

    internal interface IUICommandOwner
    {
        UICommandManager GetCommandManager();
        /// <summary>
        /// The bool selects small or large icons, and the command itself is passed along with it.
        /// </summary>
        ImageList GetImageList(bool smallIcons, UICommand cmd);
        ISite OwnerSite { get;}
        bool IsInitializing { get;}
        void OnInvalidateCommand();
        void OnCommandMouseLeave(CommandEventArgs e);
        void OnCommandCollapsed(CommandEventArgs e);
        void OnCommandExpanded(CommandEventArgs e);
        void OnCommandClicked(CommandEventArgs e);
        void OnCommandPopUp(CommandEventArgs e);
        /// <summary>
        /// The added and removed callbacks take the aliased CommandCollectionEventArgs, unlike the
        /// other notifications here, which take CommandEventArgs.
        /// </summary>
        void OnCommandAdded(UICommandEventArgs e);
        void OnCommandRemoved(UICommandEventArgs e);
        void OnCommandCloseUp(CommandEventArgs e);
        void OnCommandHover(CommandEventArgs e);
        void OnCommandControlValueChanged(CommandEventArgs e);
        void OnCommandClosing(CommandClosingEventArgs e);
    }
}
