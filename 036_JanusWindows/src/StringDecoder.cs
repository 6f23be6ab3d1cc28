/// <summary>
/// Subtracts a fixed amount from every character, last to first, and returns the result as an
/// interned string.
/// </summary>
internal static class StringDecoder
{
	internal static string Decode(string encoded)
	{
		char[] array = encoded.ToCharArray();
		char[] array2 = array;
		int num = array.Length;
		while (num > 0)
		{
			int num2 = num - 1;
			int num3 = num2;
			array[num2] = (char)(array2[num3] - 5225);
			array = array2;
			num = num3;
		}
		return string.Intern(new string(array));
	}
}
