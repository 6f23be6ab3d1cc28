// Stand-in for the host kernel's expression of a local variable (held in the evaluation context's stack frame).
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public class UbiVariableExpression : UbiExpression
	{
		private readonly string _name;
		private readonly UbiDomain _domain;

		public UbiVariableExpression(string name, UbiDomain domain) { _name = name; _domain = domain; }

		public override UbiDomain Domain { get { return _domain; } }
		public override bool IsAssignable { get { return true; } }
		public override string Format(bool exact) { return _name; }

		public string DebugString(int indent) { return new string(' ', indent * 2) + _name; }

		protected internal override object GetValue(SbfContext context, object thisObj) { return context.ExpressionContext.GetLocal(_name); }
		protected internal override void SetValue(SbfContext context, object thisObj, object val) { context.ExpressionContext.SetLocal(_name, val); }
	}
}
