/*
 * Whether numeric editing works on formatted text or the value.
 */
namespace Janus.Windows.GridEX
{
	public enum NumericEditMode
	{
		FormattedText,
		Value
	}
}
