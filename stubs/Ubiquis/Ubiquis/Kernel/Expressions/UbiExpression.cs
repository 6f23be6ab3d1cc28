// Stand-in for the host kernel's compiled expression: evaluated in an SbfContext against a this-object.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public abstract class UbiExpression : UbiOperationTarget
	{
		public virtual UbiDomain Domain { get { return null; } }
		public virtual UbiDomain ThisDomain { get { return null; } }
		public virtual bool IsAssignable { get { return false; } }
		public virtual string Identifier { get { return Format(false); } }
		public virtual UbiExpression ParentContext { get { return null; } }

		/// <summary>The value when the expression is a constant, else null.</summary>
		public virtual object ConstantValue { get { return null; } }

		public string ExpressionFormula { get { return Format(true); } }

		public virtual string Format(bool exact) { return GetType().Name; }

		public override string ToString() { return Format(false); }

		protected internal virtual object GetValue(SbfContext context, object thisObj) { return null; }

		protected internal virtual void SetValue(SbfContext context, object thisObj, object val)
		{
			throw new UbiException("expression is not assignable: " + Format(false));
		}

		protected internal virtual void SetValue(SbfContext context, object thisObj, object val, bool isInitialAssign)
		{
			SetValue(context, thisObj, val);
		}

		public object GetValue(UbiEvaluationContext context)
		{
			return GetValue(SbfContext.FromExpressionContext(context), null);
		}

		public object GetValue(UbiEvaluationContext context, object thisObj)
		{
			return GetValue(SbfContext.FromExpressionContext(context), thisObj);
		}

		public void SetValue(UbiEvaluationContext context, object thisObj, object val)
		{
			SetValue(SbfContext.FromExpressionContext(context), thisObj, val);
		}

		public virtual bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter) { return true; }

		public virtual bool CheckAbruptCompletion() { return false; }

		public virtual UbiExpression MakeStatement() { return this; }

		public virtual UbiExpression Recompile(UbiCompilationContext compileContext) { return this; }

		public virtual void AddEditConstraints(UbiEvaluationContext evalContext, object thisObj, string bindingName, UbiValidateConstraints constraints) { }

		public static string FormatArray(IList exps, bool exact, string open, string sep, string close)
		{
			StringBuilder sb = new StringBuilder(open);
			for (int i = 0; exps != null && i < exps.Count; i++)
			{
				if (i > 0) sb.Append(sep);
				UbiExpression e = exps[i] as UbiExpression;
				sb.Append(e != null ? e.Format(exact) : Convert.ToString(exps[i]));
			}
			return sb.Append(close).ToString();
		}

		public static bool ArrayPropagate(IList exps, UbiOperation operation, UbiOperationParameter parameter)
		{
			bool ok = true;
			for (int i = 0; exps != null && i < exps.Count; i++)
				ok = ok && operation.ApplyTo(exps[i] as UbiOperationTarget, parameter);
			return ok;
		}
	}
}
