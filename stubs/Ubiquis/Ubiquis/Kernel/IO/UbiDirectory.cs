// Stand-in for the shell framework's folder helper Ubiquis.Kernel.IO.UbiDirectory (called members only).
using System.IO;

namespace Ubiquis.Kernel.IO
{
	public static class UbiDirectory
	{
		/// <summary>Copies a folder and all its sub-folders; files already in the target are kept.</summary>
		public static void Copy(string source, string target)
		{
			Copy(source, target, false);
		}

		/// <summary>Copies a folder and all its sub-folders into target, creating it; overwrite replaces files already there, else they are kept.</summary>
		public static void Copy(string source, string target, bool overwrite)
		{
			DirectoryInfo dir = new DirectoryInfo(source);
			if (!dir.Exists)
				throw new DirectoryNotFoundException(source);
			Directory.CreateDirectory(target);
			foreach (FileInfo file in dir.GetFiles())
			{
				string dest = Path.Combine(target, file.Name);
				if (overwrite || !File.Exists(dest))
					file.CopyTo(dest, overwrite);
			}
			foreach (DirectoryInfo sub in dir.GetDirectories())
				Copy(sub.FullName, Path.Combine(target, sub.Name), overwrite);
		}
	}
}
