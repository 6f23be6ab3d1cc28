/*
 * Names the edit-control button meant: the single one, up, or down.
 */
namespace Janus.Windows.GridEX.EditControls
{
	public enum EditButton
	{
		Button,
		UpButton,
		DownButton
	}
}
