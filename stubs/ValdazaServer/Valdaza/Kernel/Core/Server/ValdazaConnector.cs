// Stand-in for the server's connection of one request: the stand-in serves no HTTP request, so every argument takes its default.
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
	public class ValdazaConnector
	{
		private readonly Dictionary<string, string> _args = new Dictionary<string, string>();

		public string Device { get; set; }
		public bool SubRenderMode { get; set; }

		public string StringArg(string name, string defaultValue)
		{
			string v;
			return _args.TryGetValue(name, out v) ? v : defaultValue;
		}

		public UbiHttpSession.Context GetContext(string siteName) { return null; }
		public void Redirect(string url) { throw new NotSupportedException("the stand-in server does not redirect: " + url); }
		public void AbandonSession() { }
		public void ToggleSecureMode() { }
		public void Close() { }
	}
}
