/*
 * Responses to an invalid value: discard, continue or cancel update, optionally showing an error.
 */
namespace Janus.Windows.GridEX
{
	public enum InvalidValueAction
	{
		Default,
		DiscardChanges,
		DiscardChangesAndShowErrorMessage,
		Continue,
		ContinueAndShowErrorMessage,
		CancelUpdate,
		CancelUpdateAndShowErrorMessage
	}
}
