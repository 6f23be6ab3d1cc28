namespace Janus.Data
{
	// The error messages of the data engine by number. There is no
	// message table, so the text names the number only.
	internal static class L
	{
		internal static string G(int code)
		{
			return "Janus.Data error " + code + ".";
		}
	}
}
