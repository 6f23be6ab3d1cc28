// Stand-in for the missing string-decoder class `a` (CalendarLicenseProvider calls a.nj): it returns its argument
// unchanged; the hidden strings stay hidden.
internal static class a
{
	internal static string nj(string value)
	{
		return value;
	}
}
