/*
 * Contract for a control that supplies a drawing style per grid area, an image list, a font and
 * right-to-left state, and is told of style changes.
 */
using Janus.Windows.GridEX.Internal;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	internal interface IControlStyleOwner
	{
		#region Functions

		JNSBH GetDrawingStyle(GridStyleArea styleArea);

		ImageList GetImageList();

		void OnControlStyleChanged();

		#endregion

		#region Properties

		Font ControlStyleFont { get; }

		bool IsRightToLeft { get; }

		#endregion
	}
}
