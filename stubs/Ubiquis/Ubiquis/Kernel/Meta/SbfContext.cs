// Stand-in for the host kernel's evaluation context of expressions (a variable stack frame per call).
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

namespace Ubiquis.Kernel.Meta
{
	public class SbfContext : UbiEvaluationContext, IDisposable
	{
		private UbiEvaluationContext _expressionContext;

		public SbfContext() { _expressionContext = this; }

		public UbiEvaluationContext ExpressionContext { get { return _expressionContext; } }

		public static SbfContext FromExpressionContext(UbiEvaluationContext ctx)
		{
			SbfContext s = ctx as SbfContext;
			if (s != null) return s;
			s = new SbfContext();
			s._expressionContext = ctx;
			return s;
		}

		public virtual void Dispose() { }
	}
}
