// Stand-in for the missing string decoder class `a`: returns its argument unchanged (the hidden strings
// stay hidden; nothing here decodes them).
internal static class a
{
	internal static string adj(string s)
	{
		return s;
	}
}
