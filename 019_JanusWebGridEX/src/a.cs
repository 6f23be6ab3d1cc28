// Stand-in for the missing string decoder class `a`: it returns its argument unchanged (no string is decoded here).
internal static class a
{
	internal static string asl(string s)
	{
		return s;
	}

	internal static string ase(string s)
	{
		return s;
	}
}
