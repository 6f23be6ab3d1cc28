/// <summary>
/// Shifts every character of the input down by a fixed offset and returns the interned string.
/// </summary>
internal static class StringDecoder
{
	internal static string Decode(string encoded)
	{
		char[] chars = encoded.ToCharArray();
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			chars[i] = (char)(chars[i] - 5225);
		}
		return string.Intern(new string(chars));
	}
}
