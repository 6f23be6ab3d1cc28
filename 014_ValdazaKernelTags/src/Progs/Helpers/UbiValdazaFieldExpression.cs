/*
 * Wraps a member access on a prog resource so that the member is looked up again each time it is
 * read, written or asked for edit constraints. At construction only the field's domain is taken,
 * from the expression resolved during compilation. At run time the target resource expression is
 * evaluated. When it yields a ValdazaProg, that prog is compiled and the field name is resolved in
 * its script. Get, set and constraint calls are then forwarded to the resolved expression.
 */
using System;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Progs.Helpers
{
	using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
	public class UbiValdazaFieldExpression : UbiValdazaExpression
	{
        private UbiValdazaResourceExpression _target;
		private string _fieldName;
        private UbiDomain _domain;

        public UbiValdazaFieldExpression(UbiValdazaResourceExpression target, string fieldName, UbiExpression fieldExpression)
        {
            _target = target;
			_fieldName = ValdazaElement.MakeString(fieldName);
            // The domain is fixed here from the compile-time resolution, so Domain keeps this
            // value even if the prog at run time resolves the name to a different expression.
            _domain = fieldExpression.Domain;
        }
        
        public override string Format(bool exact)
        {
            return _target.Format(exact) + "." + _fieldName;
        }

        public override UbiDomain Domain
        {
            get
            {
                return _domain;
            }
        }

		/// <summary>
		/// Retreive the target expression.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="thisObj"></param>
		/// <returns></returns>
		private UbiExpression _getExpression(SbfContext context, object thisObj)
		{
			object v = _target.GetValue(context, thisObj);
			// When the target evaluates to anything other than a ValdazaProg, null included,
			// GetValue returns null, SetValue does nothing and AddEditConstraints adds nothing.
			if (!(v is ValdazaProg)) {
				return null;
			}

			ValdazaProg prog = (ValdazaProg)v;
			// Compilation runs on every access, before the script is read. The cast requires the
			// evaluation context to be a ProgEvalContext.
			prog.Compile(((ProgEvalContext)context.ExpressionContext).CompileContext, true);
			Script script = prog.Script;
			return script.ResolveName(_fieldName);
		}

        protected internal override object GetValue(SbfContext context, object thisObj)
        {
			UbiExpression exp = _getExpression(context, thisObj);
			if (exp == null) {
				return null;
			}
			return exp.GetValue(context, thisObj);
        }

        protected internal override void SetValue(SbfContext context, object thisObj, object val, bool isInitialAssign)
		{
			UbiExpression exp = _getExpression(context, thisObj);
			if (exp == null) {
				return;
			}
			exp.SetValue(context, thisObj, val, isInitialAssign);
		}

        protected internal override void SetValue(SbfContext context, object thisObj, object val)
        {
			SetValue(context, thisObj, val, false);
        }

        public override bool IsAssignable
        {
            get
            {
                return true;
            }
        }

		public override Boolean PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
		{
			Boolean bOk = true;

			// Base propagation runs first, and the target is visited only if it succeeded, because
			// && stops at the first false.
			bOk = bOk && base.PropagateOperation(operation, parameter);
			bOk = bOk && operation.ApplyTo(_target, parameter);

			return bOk;
		}

        public override void AddEditConstraints(UbiEvaluationContext evalContext, object thisObj, string bindingName, UbiValidateConstraints constraints)
        {
            using (SbfContext context = SbfContext.FromExpressionContext(evalContext))
            {
                UbiExpression exp = _getExpression(context, thisObj);
                if (exp == null)
                {
                    return;
                }
                exp.AddEditConstraints(evalContext, thisObj, bindingName, constraints);
            }
        }
    }
}
