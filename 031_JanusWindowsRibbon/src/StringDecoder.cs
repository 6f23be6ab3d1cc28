// Stand-in for the missing string decoder class `StringDecoder` that 031 calls as StringDecoder.Decode:
// it returns its argument unchanged and decodes nothing.
namespace Janus.Windows.Ribbon
{
	internal static class StringDecoder
	{
		internal static string Decode(string s)
		{
			return s;
		}
	}
}
