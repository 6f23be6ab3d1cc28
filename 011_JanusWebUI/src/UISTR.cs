// Stand-in for the missing UISTR class: its constants are hidden strings (child tag names), which stay
// hidden, so each constant holds its own name unchanged.
namespace Janus.Web.UI
{
	internal static class UISTR
	{
		internal const string JST74 = "JST74";
		internal const string JST75 = "JST75";
		internal const string JST93 = "JST93";
		internal const string JST94 = "JST94";
		internal const string JST95 = "JST95";
		internal const string JST124 = "JST124";
	}
}
