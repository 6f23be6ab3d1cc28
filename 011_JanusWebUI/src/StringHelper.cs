/// <summary>
/// Restores string literals that are kept in encoded form.
/// </summary>
internal static class StringHelper
{
	/// <summary>
	/// Decodes the specified string.
	/// </summary>
	/// <param name="value">Encoded string.</param>
	/// <returns>Decoded, interned string.</returns>
	internal static string Decrypt(string value)
	{
		char[] chars = value.ToCharArray();

		// shift every character back by the fixed offset
		for (int i = chars.Length - 1; i >= 0; i--)
		{
			// Each character is lowered by one fixed code-point offset; characters are handled
			// independently, so loop direction has no effect.
			chars[i] = (char)(chars[i] - 5225);
		}

		return string.Intern(new string(chars));
	}
}
