// Stand-in for the missing string decoder class EncodedStrings: Decode returns its argument unchanged
// (the hidden strings stay hidden; nothing here decodes them).
namespace Janus.Windows.Schedule
{
	internal static class EncodedStrings
	{
		internal static string Decode(string s)
		{
			return s;
		}
	}
}
