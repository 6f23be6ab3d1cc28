// Stand-in for the server's site: its name, the local folder of its files and its URL path.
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
	public class ValdazaSite
	{
		public ValdazaSite(string siteName, string localPath, string urlPath)
		{
			SiteName = siteName;
			LocalPath = localPath;
			UrlPath = urlPath;
		}

		public string SiteName { get; private set; }
		public string LocalPath { get; private set; }
		public string UrlPath { get; private set; }

		public ValdazaResource GetResource(string type, string name) { return ValdazaServer.Server.GetResource(type, name); }
	}
}
