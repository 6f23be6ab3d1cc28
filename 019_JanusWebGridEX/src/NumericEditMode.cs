/*
 * FormattedText is 0 and so the default, while Value is 1.
 */
namespace Janus.Web.GridEX
{
	public enum NumericEditMode
	{
		FormattedText = 0x00000000,
		Value = 0x00000001
	}
}
