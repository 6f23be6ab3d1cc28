// Stand-in for the server's capabilities of the requesting device.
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
	public class DeviceCaps
	{
		public DeviceCaps(string device) { Device = device; HasPngSupport = true; }

		public string Device { get; set; }
		public bool HasPngSupport { get; set; }
		public string UserAgent { get; private set; }

		/// <summary>Takes the capabilities of a user agent: every agent the stand-in knows shows PNG images.</summary>
		public void LoadCapabilities(string userAgent) { UserAgent = userAgent; HasPngSupport = true; }
	}
}
