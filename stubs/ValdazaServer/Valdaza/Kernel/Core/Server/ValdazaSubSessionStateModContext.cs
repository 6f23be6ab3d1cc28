// Stand-in for the server's sub-session context that carries a widget state change.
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
	public class ValdazaSubSessionStateModContext : ValdazaSubSessionContext
	{
		public string Source { get; set; }
		public string SourceBase { get; set; }
		public virtual bool CanSimplify { get { return false; } }
	}
}
