/*
 * Internal grid areas, each passed to IControlStyleOwner.GetDrawingStyle to request that area's
 * style.
 */
namespace Janus.Windows.GridEX
{
	internal enum GridStyleArea
	{
		Cards,
		ControlBorder,
		Headers,
		GroupByBox,
		GroupRows,
		TreeGliphs,
		Gridlines,
		EditControls,
		ScrollBars,
		CheckBoxes
	}
}
