namespace Janus.Data
{
	// Written from its callers: the error messages of the data engine by number. The first commit holds no
	// message table, so the text names the number only.
	internal static class L
	{
		internal static string G(int code)
		{
			return "Janus.Data error " + code + ".";
		}
	}
}
