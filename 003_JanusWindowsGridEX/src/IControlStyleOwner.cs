/*
 * Contract through which style settings read an owner's drawing styles, font, direction and
 * images, and signal changes back.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	internal interface IControlStyleOwner
	{
        DrawingStyle GetDrawingStyle(GridStyleArea styleArea);

		Font ControlStyleFont { get; }

		bool IsRightToLeft { get; }

		ImageList GetImageList();

		void OnControlStyleChanged();
    }
}
