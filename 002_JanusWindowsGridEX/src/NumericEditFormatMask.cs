/*
 * Numeric display formats: General, Currency, Number, or Percent.
 */
namespace Janus.Windows.GridEX
{
	public enum NumericEditFormatMask
	{
		General,
		Currency,
		Number,
		Percent
	}
}
