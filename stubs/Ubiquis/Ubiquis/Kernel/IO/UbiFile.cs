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

		public static string LoadText(string path)
		{
			return File.ReadAllText(path);
		}

		/// <summary>Writes the text, replacing the file; its folder is created when missing.</summary>
		public static void SaveText(string path, string text)
		{
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			File.WriteAllText(path, text);
		}
	}
}
