/*
 * Four expand box styles, from UseDefault to UseCustomGlyph.
 */
namespace Janus.Windows.TimeLine
{
	public enum ExpandBoxStyle
	{
		UseDefault,
		Classic,
		Arrows,
		UseCustomGlyph
	}
}
