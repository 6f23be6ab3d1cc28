/// <summary>
/// Decodes a string by subtracting a fixed offset from every character, then interns the result so
/// repeated decodes share one instance.
/// </summary>
internal static class StringDecoder {
    internal static string Decode(string encoded) {
        char[] chars = encoded.ToCharArray();
        for (int index = chars.Length - 1; index >= 0; index--) {
            chars[index] = (char)(chars[index] - 5225);
        }
        return string.Intern(new string(chars));
    }
}
