// The owner of a UIControlAppearance (JNSB, UIComboBase, the popup lists): no part defines this interface,
// which UIComboBase names IControlAppearanceOwner. Written from the members its implementers give.
using System.Drawing;

namespace Janus.Windows.EditControls
{
	internal interface JNSA
	{
		Pen FlatBorderPen { get; }
		void OnControlStyleChanged();
	}
}
