// Stand-in for the server's base of operations walked over elements and expressions, with loop detection.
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
	public abstract class ValdazaBaseOperation : UbiOperation
	{
		protected readonly ProgCompileContext _compileContext;
		private readonly Hashtable _visited = new Hashtable();

		protected ValdazaBaseOperation(ProgCompileContext ctx) { _compileContext = ctx; }

		public ProgCompileContext ProgCompileContext { get { return _compileContext; } }

		/// <summary>True when the target was already reached by this operation (and marks it reached).</summary>
		protected bool IsLoopDetect(UbiOperationTarget target)
		{
			if (_visited.ContainsKey(target)) return true;
			_visited[target] = true;
			return false;
		}

		protected virtual bool PropagateToChild(ValdazaElement elm, UbiOperationParameter parameter)
		{
			return elm.PropagateOperation(this, parameter);
		}
	}
}
