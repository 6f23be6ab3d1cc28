/*
 * Up/down control styles for the grid: UpDownCombo or UpDownList.
 */
namespace Janus.Windows.GridEX
{
	public enum UpDownStyle
	{
		UpDownCombo,
		UpDownList
	}
}
