/*
 * Internal choice between the vertical and the horizontal scroll bar.
 */
namespace Janus.Windows.GridEX
{
	internal enum ScrollBarType
	{
		Vertical,
		Horizontal
	}
}
