/*
 * Vertical image placement options, including top or bottom of text.
 */
namespace Janus.Windows.GridEX
{
	public enum ImageVerticalAlignment
	{
		Empty,
		Center,
		Near,
		Far,
		TopOfText,
		BottomOfText
	}
}
