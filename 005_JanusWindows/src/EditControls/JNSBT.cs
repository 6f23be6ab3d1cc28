using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
	// Hands a bound combo's item change over to its own thread.
	internal delegate void JNSBT(ItemChangedEventArgs e);
}
