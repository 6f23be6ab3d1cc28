/*
 * Navigator buttons: move first, previous, next, last, or add new.
 */
namespace Janus.Windows.GridEX.EditControls
{
	internal enum NavigatorButton
	{
		MoveFirst,
		MovePrevious,
		MoveNext,
		MoveLast,
		AddNew
	}
}
