/*
 * Contract for controls that expose a flat border pen and a style-change notification.
 */
using System.Drawing;

namespace Janus.Windows.Schedule.EditControls
{
	internal interface IFlatBorderControl
	{
		Pen FlatBorderPen { get;}
		void OnControlStyleChanged();
	}
}
