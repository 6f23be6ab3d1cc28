// Stand-in for the missing JanusText class: its constants are hidden strings (style attribute names, default
// alignments and messages), which stay hidden, so each constant holds its own name unchanged.
namespace Janus.Web.Common
{
	internal static class JanusText
	{
		internal const string JNSB_ = "JNSB_";
		internal const string JNSBE = "JNSBE";
		internal const string JNSBF = "JNSBF";
		internal const string JNSBT = "JNSBT";
		internal const string JNSBU = "JNSBU";
	}
}
