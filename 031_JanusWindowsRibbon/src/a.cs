// Stand-in for the missing string decoder class `a` (031 calls bpk, 030's kept files call bjq): it returns
// its argument unchanged and decodes nothing.
internal static class a
{
	internal static string bpk(string s)
	{
		return s;
	}

	internal static string bjq(string s)
	{
		return s;
	}
}
