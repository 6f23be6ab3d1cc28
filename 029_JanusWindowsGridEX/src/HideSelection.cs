/*
 * Selection display choices: HideSelection, HighlightInactive, or Highlight.
 */
namespace Janus.Windows.GridEX
{
	public enum HideSelection
	{
		HideSelection,
		HighlightInactive,
		Highlight
	}
}
