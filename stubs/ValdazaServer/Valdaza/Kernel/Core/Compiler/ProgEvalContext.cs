// Stand-in for the server's evaluation context of one request: session, rendering context and the this-object stack.
using System;
using System.Collections;
using System.Globalization;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Compiler
{
	public class ProgEvalContext : SbfContext
	{
		[ThreadStatic] private static ProgEvalContext s_current;

		private readonly ProgCompileContext _compileContext;
		private readonly Stack _this = new Stack();
		private RenderingContext _renderingContext;
		private ValdazaSession _session;

		public ProgEvalContext(ProgCompileContext compileContext, ValdazaSession session)
		{
			_compileContext = compileContext;
			_session = session;
			s_current = this;
		}

		/// <summary>The evaluation context of the request that this thread serves.</summary>
		public static ProgEvalContext Ctx { get { return s_current; } }

		public ProgCompileContext CompileContext { get { return _compileContext; } }
		public ValdazaSession Session { get { return _session; } set { _session = value; } }
		public RenderingContext RenderingContext { get { return _renderingContext; } set { _renderingContext = value; } }

		public object ThisObj { get { return _this.Count == 0 ? null : _this.Peek(); } }
		public void PushThis(object o) { _this.Push(o); }
		public object PopThis() { return _this.Pop(); }
	}
}
