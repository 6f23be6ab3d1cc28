/// <summary>
/// Subtracts one fixed char constant from every character, last to first, then returns the interned
/// result; null input throws.
/// </summary>
internal static class StringDecoder
{
	internal static string Decode(string value)
	{
		char[] chrArray = value.ToCharArray();
		char[] chrArray1 = chrArray;
		for (int i = chrArray.Length; i > 0; chrArray = chrArray1)
		{
			int num = i - 1;
			int num1 = num;
			chrArray[num] = (char)(chrArray1[num1] - '悡');
			i = num1;
		}
		return string.Intern(new string(chrArray));
	}
}
