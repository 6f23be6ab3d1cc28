/*
 * Whether an edit control shows one button or an up/down pair.
 */
namespace Janus.Windows.GridEX.EditControls
{
	public enum EditButtonType
	{
		SingleButton,
		UpDownButtons
	}
}
