/*
 * Null handling choices where AllowDBNull is 0, making it the unset default.
 */
namespace Janus.Web.GridEX
{
	public enum NumericEditNullBehavior
	{
		AllowDBNull = 0x00000000,
		AllowNull = 0x00000001,
		NoNulls = 0x00000002
	}
}
