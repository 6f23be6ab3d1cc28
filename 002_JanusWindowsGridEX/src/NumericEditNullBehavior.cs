/*
 * Null handling choices: allow DBNull, allow null, or no nulls.
 */
namespace Janus.Windows.GridEX
{
	public enum NumericEditNullBehavior
	{
		AllowDBNull,
		AllowNull,
		NoNulls
	}
}
