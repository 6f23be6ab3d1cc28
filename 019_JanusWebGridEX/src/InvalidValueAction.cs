/*
 * Invalid-value responses: discard, continue or cancel the update, each with a variant that also
 * shows an error message.
 */
namespace Janus.Web.GridEX
{
	public enum InvalidValueAction
	{
		Default = 0x00000001,
		DiscardChanges = 0x00000002,
		DiscardChangesAndShowErrorMessage = 0x00000003,
		Continue = 0x00000004,
		ContinueAndShowErrorMessage = 0x00000005,
		CancelUpdate = 0x00000006,
		CancelUpdateAndShowErrorMessage = 0x00000007
	}
}
