/*
 * Internal edit modes: free text, combo, drop-down list, or none.
 */
namespace Janus.Windows.GridEX.EditControls
{
	internal enum EditStyle
	{
		Text,
		Combo,
		DropDownList,
		None
	}
}
