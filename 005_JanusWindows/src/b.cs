// Stand-in for the missing string decoder class `b`: returns its argument unchanged (the hidden strings
// stay hidden; nothing here decodes them).
internal static class b
{
    internal static string a(string s)
    {
        return s;
    }
}
