/// <summary>
/// Rebuilds a string by XORing each character's low and high bytes with successive low bytes of a
/// running counter, then interns it.
/// </summary>
internal class Module
{
	internal static string DecodeString(string encoded)
	{
		char[] array = new char[encoded.Length];
		int num = 1642413577;
		for (int i = 0; i < array.Length; i = checked(i + 1))
		{
			char c = encoded[i];
			byte b = (byte)(c & 0xFF);
			byte b2 = (byte)(c >> 8);
			b ^= (byte)num++;
			b2 ^= (byte)num++;
			array[i] = (char)(b | (b2 << 8));
		}
		return string.Intern(new string(array));
	}
}
