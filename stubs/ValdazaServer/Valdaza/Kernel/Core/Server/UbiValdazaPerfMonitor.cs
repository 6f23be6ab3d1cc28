// Stand-in for the server's performance counters (per site).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public static class UbiValdazaPerfMonitor
	{
		private static readonly Dictionary<string, int> s_checks = new Dictionary<string, int>();
		private static readonly Dictionary<string, int> s_creates = new Dictionary<string, int>();

		public static void IncrementCheckDynimage(string siteName) { Inc(s_checks, siteName); }
		public static void IncrementCreateDynimage(string siteName) { Inc(s_creates, siteName); }

		private static void Inc(Dictionary<string, int> d, string key)
		{
			lock (d) { int v; d.TryGetValue(key ?? "", out v); d[key ?? ""] = v + 1; }
		}
	}
}
