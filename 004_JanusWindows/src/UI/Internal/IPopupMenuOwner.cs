/*
 * Declares what a popup menu needs from its host: commands and their manager, image sizes and
 * lists, resolved style and color settings, font, form, mouse position, selected command and
 * display options.
 */
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
    internal interface IPopupMenuOwner
    {
        PopupMenuControl ChildMenu { get; set; }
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
        OfficeColorScheme OfficeColorScheme { get; }
        Color OfficeCustomColor { get; }
        DropDownAnimation RealAnimation { get; }
        bool CanUseThemes { get; }

        Font Font { get; }
        Point MousePoint { get; set; }
        Form FindForm { get; }
        UICommand SelectedCommand { get; set; }
        bool ShowToolTips { get; }
        bool ShowInfrequentItems { get; set; }
        RightToLeft RightToLeft { get; }

    }
}
