// Stand-in for the missing string decoder class `a`: returns its argument unchanged (the hidden strings
// stay hidden; nothing here decodes them). bck serves the calls in part 032, bcu those in part 033.
internal static class a
{
	internal static string bck(string s)
	{
		return s;
	}

	internal static string bcu(string s)
	{
		return s;
	}
}
