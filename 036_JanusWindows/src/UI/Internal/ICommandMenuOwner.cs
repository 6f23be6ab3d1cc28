/*
 * Declares what a command menu reads from its owner: the commands and their manager, image sizes
 * and lists, visual style, Office 2007 colors, animation, theming, font, form and tooltip
 * settings. It also has settable state for the child menu, mouse point, selected command and
 * whether infrequent items are shown.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Internal
{
    #region Interfaces

    internal interface ICommandMenuOwner
    {
        JNSCZ ChildMenu { get; set; }
        UICommandCollection Commands { get; }
        UICommandManager CommandManagerOwner { get; }
        Size SmallImageSize { get; }
        Size LargeImageSize { get; }
        bool UseSmallImages { get; }

        /// <summary>
        /// Takes the command as an argument, so the returned image list can differ from one command
        /// to another.
        /// </summary>
        ImageList ImageList(UICommand cmd);

        VisualStyle RealStyle { get; }

        Office2007ColorScheme Office2007ColorScheme { get; }

        Color Office2007CustomColor { get; }

        DropDownAnimation RealAnimation { get; }

        bool CanUseThemes { get; }

        Font Font { get; }

        Point MousePoint { get; set; }

        Form FindForm { get; }

        UICommand SelectedCommand { get; set; }

        bool ShowToolTips { get; }

        bool ShowInfrequentItems { get; set; }
    }

    #endregion
}
