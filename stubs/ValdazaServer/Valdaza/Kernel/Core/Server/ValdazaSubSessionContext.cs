// Stand-in for the server's base of sub-session contexts (state that a request hands to the next one).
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
	public class ValdazaSubSessionContext
	{
		public ValdazaSubSessionContext ChainedContext { get; set; }
		public bool ForceNoResetForm { get; set; }
		public object ThisObj { get; set; }

		public virtual void InitRequestProcessing(ValdazaSession session, ValdazaConnector req) { }
		public virtual void DispatchRequestAction(ValdazaSession session, ValdazaConnector req) { }
		public virtual void BeginRender(RenderingContext ctx) { }
		public virtual void EndRender(RenderingContext ctx) { }
		public virtual void GenerateOutput(RenderingContext ctx) { }
		public virtual void InitContextAsMainContextTarget() { }
		public virtual bool SupportOutputGeneration() { return false; }
		public virtual bool MayChained() { return false; }
		public virtual bool MayNeedResetState() { return false; }
		public virtual bool IgnoreActionTick { get { return false; } }
		public virtual string ForceSection { get { return null; } }
	}
}
