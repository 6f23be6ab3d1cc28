// The owner of a UIControlAppearance (ScrollSurface, UIComboBase, the popup lists). Its members are the ones its implementers give.
using System.Drawing;

namespace Janus.Windows.EditControls
{
	internal interface IControlAppearanceOwner
	{
		Pen FlatBorderPen { get; }
		void OnControlStyleChanged();
	}
}
