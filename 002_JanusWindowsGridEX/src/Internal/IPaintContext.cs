using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    internal interface IPaintContext
    {
        Font DefaultFont { get; }
        bool RightToLeft { get; }

        ImageList GetImageList();

        /// <summary>
        /// Returns a boolean determining if the GridEX is being used to print something.
        /// </summary>
        bool IsPrinting();

        GridEXPrintDocument PrintDocument { get; }
    }
}
