/*
 * Ways an edit control's button can be drawn, including no button.
 */
namespace Janus.Windows.GridEX.EditControls
{
	public enum EditButtonStyle
	{
		NoButton,
		Ellipsis,
		DownArrow,
		Image,
		TextButton
	}
}
