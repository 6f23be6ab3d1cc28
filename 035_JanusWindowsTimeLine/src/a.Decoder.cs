// Stand-in for the missing string decoder class `a`: it returns its argument unchanged and decodes
// nothing.
internal static class a
{
	internal static string apr(string s)
	{
		return s;
	}
}
