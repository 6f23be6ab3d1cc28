using System.ComponentModel;

namespace Janus.Windows.EditControls
{
	// Hands a change of a bound combo's list over to its own thread.
	internal delegate void JNSBS(ListChangedEventArgs e);
}
