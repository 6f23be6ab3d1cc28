// Stand-in for the shell framework's file helper Ubiquis.Kernel.IO.UbiFile (called members only).
using System.IO;

namespace Ubiquis.Kernel.IO
{
	public static class UbiFile
	{
		/// <summary>Folder of the application's temporary files: a sub-folder of the user's temporary folder (not created here).</summary>
		public static string GetTempPath(string subFolder)
		{
			return Path.Combine(Path.GetTempPath(), subFolder);
		}
	}
}
