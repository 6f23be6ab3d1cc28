// Stand-in for the missing string decoder class `a`: it returns its argument unchanged and decodes
// nothing.
internal static class a
{
	internal static string tz(string s)
	{
		return s;
	}
}

// Stand-in for the missing string-table decoder class `m` that ButtonBarItem.cs calls with a
// number: it returns that argument unchanged, as text, and decodes nothing.
internal static class m
{
	internal static string a(int id)
	{
		return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}
}
