/*
 * The owner of a ButtonVisualStyle: it is told when the style changes and supplies the pen of a
 * flat border.
 */
using System.Drawing;

namespace Janus.Web.GridEX.Designer
{
	internal interface IButtonVisualStyleOwner
	{
		Pen FlatBorderPen { get; }

		void OnControlStyleChanged();
	}
}
