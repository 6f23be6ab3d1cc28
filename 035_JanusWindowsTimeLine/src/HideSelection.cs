/*
 * Three selection display choices: Highlight, HideSelection and HighlightInactive.
 */
namespace Janus.Windows.TimeLine
{
	public enum HideSelection
	{
		Highlight,
		HideSelection,
		HighlightInactive
	}
}
