// Stand-in for the missing hidden-strings class JNSA: its members are hidden strings (transaction and
// verb names, remote type and method names, the labels of the column lists, the grid's built-in texts), which stay hidden, so each member gives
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
		internal const string e8 = "e8";
		internal const string e9 = "e9";

		internal static string d0() { return "d0"; }
		internal static string d1() { return "d1"; }
		internal static string d2() { return "d2"; }
		internal static string d3() { return "d3"; }
		internal static string d4() { return "d4"; }
		internal static string d5() { return "d5"; }
		internal static string d13() { return "d13"; }
		internal static string a1() { return "a1"; }
		internal static string a() { return "a"; }
		internal static string b() { return "b"; }
		internal static string c() { return "c"; }
		internal static string d() { return "d"; }
		internal static string e() { return "e"; }
		internal static string f() { return "f"; }
		internal static string g() { return "g"; }
		internal static string h() { return "h"; }
		internal static string i() { return "i"; }
		internal static string j() { return "j"; }
		internal static string k() { return "k"; }
		internal static string l() { return "l"; }
		internal static string m() { return "m"; }
		internal static string n() { return "n"; }
		internal static string o() { return "o"; }
		internal static string p() { return "p"; }
		internal static string q() { return "q"; }
		internal static string r() { return "r"; }
		internal static string s() { return "s"; }
		internal static string t() { return "t"; }
		internal static string u() { return "u"; }
		internal static string v() { return "v"; }
		internal static string w() { return "w"; }
		internal static string x() { return "x"; }
		internal static string y() { return "y"; }
		internal static string z() { return "z"; }
		internal static string za() { return "za"; }
		internal static string zb() { return "zb"; }
		internal static string zc() { return "zc"; }
		internal static string zd() { return "zd"; }
		internal static string ze() { return "ze"; }
		internal static string zf() { return "zf"; }
		internal static string zg() { return "zg"; }
		internal static string zh() { return "zh"; }
		internal static string zi() { return "zi"; }
		internal static string zj() { return "zj"; }
		internal static string zk() { return "zk"; }
	}
}
