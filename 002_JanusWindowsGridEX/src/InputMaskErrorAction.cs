/*
 * Choices after an input mask error: cancel update, discard changes, continue.
 */
namespace Janus.Windows.GridEX
{
	public enum InputMaskErrorAction
	{
		CancelUpdate,
		DiscardChanges,
		ContinueUpdate
	}
}
