namespace Janus.Web.GridEX
{
	// The texts a column's layout is written with for a null empty-string value and for the default group empty string.
	internal static class JanusWebCommon
	{
		internal const string Null = "(null)";
		internal const string Empty = "(Empty)";
	}
}
