// Stand-in for the server's event counters of a session.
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
	public class ValdazaCounter
	{
		public const int EVT_CHECK_DYNIMAGE = 0;
		public const int EVT_CREATE_DYNIMAGE = 1;

		private readonly int[] _counts = new int[2];

		public void DoGlobalEvent(int evt) { _counts[evt]++; }
	}
}
