/*
 * Lists what a popup menu needs from its host: commands and command manager, image sizes and
 * lists, visual style, animation, font, tool tips, the mouse point, the selected command and the
 * open child menu.
 */
using System.Drawing.Design;

namespace Janus.Windows.UI.Internal
{
    internal interface IPopupMenuOwner
    {
        JNSDI ChildMenu { get; set; }

        Janus.Windows.UI.CommandBars.UICommandCollection Commands { get; }

        Janus.Windows.UI.CommandBars.UICommandManager CommandManagerOwner { get; }

        System.Drawing.Size SmallImageSize { get; }

        System.Drawing.Size LargeImageSize { get;  }

        bool UseSmallImages { get; }

        /// <summary>
        /// Takes the command so the owner can return a different image list for each command.
        /// </summary>
        System.Windows.Forms.ImageList ImageList(Janus.Windows.UI.CommandBars.UICommand cmd);

        VisualStyle RealStyle { get; }

        DropDownAnimation RealAnimation { get; }

        bool CanUseThemes { get; }
        
        System.Drawing.Font Font { get; }
        
        System.Drawing.Point MousePoint { get; set; }
        
        System.Windows.Forms.Form FindForm { get; }


        Janus.Windows.UI.CommandBars.UICommand SelectedCommand { get; set; }

        bool ShowToolTips { get; }

        bool ShowInfrequentItems { get; set; }
    }
}
