// Stand-in for the server's sub-session context that limits rendering to some resources (none without a request).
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
	public class ValdazaSubSessionLimitContext : ValdazaSubSessionContext
	{
		private readonly ArrayList _resources = new ArrayList();

		public int ResourceCount { get { return _resources.Count; } }
		public string GetResourceSt(int i) { return (string) _resources[i]; }
		public override bool SupportOutputGeneration() { return true; }
	}
}
