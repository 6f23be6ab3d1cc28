// Stand-in for the server's store of widget states (by widget id and secondary key).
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
	public class StateManager
	{
		public const int STATE_NONE = 0;
		public const int STATE_UPDATE = 1;
		public const int STATE_UPDATE_NORENDER = 2;

		private readonly Hashtable _states = new Hashtable();

		public ValdazaState GetWidgetState(RenderingContext ctx, string id, string secondaryKey) { return (ValdazaState) _states[id + "|" + secondaryKey]; }

		public void PutWigetState(RenderingContext ctx, string id, string secondaryKey, ValdazaState state) { _states[id + "|" + secondaryKey] = state; }
	}
}
