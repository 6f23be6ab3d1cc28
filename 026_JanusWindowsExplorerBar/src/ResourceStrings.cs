// Stand-in for the missing string decoders (ResourceStrings, EncodedStrings, Sec): each returns its argument
// unchanged. Hidden strings are not decoded here.
namespace Janus.Windows.ExplorerBar
{
	internal static class ResourceStrings
	{
		internal static string Decode(string value)
		{
			return value;
		}
	}

	internal static class EncodedStrings
	{
		internal static string Decode(string value)
		{
			return value;
		}
	}

	internal static class Sec
	{
		/// <summary>
		/// Prefix put before hidden strings; empty, so the hidden string passes unchanged.
		/// </summary>
		internal static readonly string L = "";
	}
}
