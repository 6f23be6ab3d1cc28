// Stand-in for the missing string decoder class `StringDecoder` that 031 calls as StringDecoder.Decode
// and global::StringDecoder.Decode: it returns its argument unchanged and decodes nothing.
internal static class StringDecoder
{
	internal static string Decode(string s)
	{
		return s;
	}
}
