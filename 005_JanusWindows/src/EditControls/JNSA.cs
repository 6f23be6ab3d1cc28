// The owner of a UIControlAppearance (JNSB, UIComboBase, the popup lists). Its members are the ones its implementers give.
using System.Drawing;

namespace Janus.Windows.EditControls
{
	internal interface JNSA
	{
		Pen FlatBorderPen { get; }
		void OnControlStyleChanged();
	}
}
