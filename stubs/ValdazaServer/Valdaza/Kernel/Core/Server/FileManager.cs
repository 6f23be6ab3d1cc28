// Stand-in for the server's file manager: path separators, URI forms and the script/data versions of a site (the stand-in loads a site once: version 0).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public class FileManager
	{
		public const string DIR_DYNIMAGES = "dynimages";
		public static readonly string FSc = "/";
		public static readonly string BSc = Path.DirectorySeparatorChar.ToString();

		private readonly Dictionary<string, int> _scriptVersions = new Dictionary<string, int>();
		private readonly Dictionary<string, int> _dataSourceVersions = new Dictionary<string, int>();

		/// <summary>A URI with forward slashes and no doubled ones.</summary>
		public static string FormatURI(string uri)
		{
			if (uri == null) return null;
			string s = uri.Replace('\\', '/');
			while (s.Contains("//")) s = s.Replace("//", "/");
			return s;
		}

		public int GetScriptVersion(string siteName) { int v; _scriptVersions.TryGetValue(siteName, out v); return v; }
		public int GetDataSourceVersion(string siteName) { int v; _dataSourceVersions.TryGetValue(siteName, out v); return v; }

	}
}
