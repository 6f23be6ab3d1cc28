/*
 * Three horizontal scroll bar policies: Automatic, Always and Never.
 */
namespace Janus.Windows.TimeLine
{
	public enum HorizontalScrollBar
	{
		Automatic,
		Always,
		Never
	}
}
