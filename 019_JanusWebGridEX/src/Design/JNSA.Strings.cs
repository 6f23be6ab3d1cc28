// Stand-in for the missing hidden-strings class JNSA of the designers: its members are hidden strings (transaction and
// verb names, remote type and method names, the labels of the column lists), which stay hidden, so each member gives
// its own name unchanged.
namespace Janus.Web.GridEX.Design
{
	internal static class JNSA
	{
		internal const string c8 = "c8";
		internal const string d6 = "d6";
		internal const string d7 = "d7";
		internal const string d8 = "d8";
		internal const string d10 = "d10";
		internal const string d11 = "d11";
		internal const string d12 = "d12";
		internal const string e7 = "e7";
		internal const string e9 = "e9";

		internal static string d0() { return "d0"; }
		internal static string d1() { return "d1"; }
		internal static string d2() { return "d2"; }
		internal static string d3() { return "d3"; }
		internal static string d4() { return "d4"; }
		internal static string d5() { return "d5"; }
		internal static string d13() { return "d13"; }
	}
}
