/*
 * Horizontal image placement options, including before or after the text.
 */
namespace Janus.Windows.GridEX
{
	public enum ImageHorizontalAlignment
	{
		Empty,
		Center,
		Near,
		Far,
		BeforeText,
		AfterText
	}
}
