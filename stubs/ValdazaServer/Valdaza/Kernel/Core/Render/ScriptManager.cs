// Stand-in for the server's client-script manager of a rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public class ScriptManager
	{
		private readonly List<string> _globalEvents = new List<string>();

		public void RegisterGlobalEvent(string target, string evt, string key, string script) { _globalEvents.Add(target + "." + evt + ":" + script); }
	}
}
