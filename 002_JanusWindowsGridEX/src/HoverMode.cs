/*
 * Hover feedback choices for the grid: None or Highlight.
 */
namespace Janus.Windows.GridEX
{
	public enum HoverMode
	{
		None,
		Highlight
	}
}
