// Stand-ins for the missing string decoder classes (`a`, `StringDecryptor`, `BDDQ_1`): each returns its
// argument unchanged (the hidden strings stay hidden; nothing here decodes them).
internal static class a
{
	internal static string ciu(string s)
	{
		return s;
	}

	internal static string cim(string s)
	{
		return s;
	}

	internal static string cli(string s)
	{
		return s;
	}
}

internal static class StringDecryptor
{
	internal static string Decrypt(string s)
	{
		return s;
	}
}

internal static class BDDQ_1
{
	internal static string ciu(string s)
	{
		return s;
	}
}
