/*
 * Builds and evaluates calls to methods declared in prog scripts. One constructor handles a call
 * on another prog resource; it checks the argument count and adapts each argument to its
 * parameter's domain. The other constructor takes a method whose declaration is already known and
 * has no target. At run time the method is found either by name in the target prog's script or
 * from the stored declaration. The arguments are then evaluated and bound to the parameters inside
 * a new stack frame, and the method's value is returned.
 */
using System;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Core;

namespace Valdaza.Kernel.Tags.Progs.Helpers
{
	using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
	/// <summary>
	/// Method call expression. Allow match between (kernel Node)object argument and function definition (check number and domain)
	/// </summary>
	public class UbiValdazaMethodExpression : UbiValdazaExpression
	{
		private UbiValdazaResourceExpression _target;
		private string _methodName;
		private UbiExpression[] _args;
		private UbiDomain _domain;
        private MethodDeclaration _methodDeclaration;
        private bool _isStatement = false;
	
		/// <summary>
		/// Initialize a method expression. We need method declaration to validate argument domain.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="methodName"></param>
		/// <param name="method"></param>
		/// <param name="args"></param>
        public UbiValdazaMethodExpression(UbiValdazaResourceExpression target, string methodName, MethodDeclaration method, UbiExpression[] args)
        {
			_methodName = ValdazaElement.MakeString(methodName);
			_args = args;
			_target = target;

			_domain = method.Domain; 

			// check number of args
			if ((method.ParameterCount != args.Length))
			{
                // A count mismatch fails construction with a localized error that names the
                // method, its parameter count and the count supplied, for example 2 expected
                // against 3 given.
                throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_ARGUMENT_NUMBER, method.Name, method.ParameterCount, args.Length));
			}
        
		    for (int i = 0; i < args.Length; i++)
			{
				UbiExpression arg = args [i];
				// check / assign type
                MethodDeclaration.Parameter param = method.GetParameter(i);
				UbiDomain domain = param.Domain;

				// The array element is replaced in place. Since _args holds the same array, the
				// caller's array also sees the adapted arguments.
				args [i] = domain.MakeAssignableExpression(arg);
			}
		}

        public UbiValdazaMethodExpression(MethodDeclaration method, UbiExpression[] args)
        {
            // This constructor leaves _target null, which GetValue and PropagateOperation use to
            // tell the two kinds of call apart. It makes no count or domain check.
            _methodDeclaration = method;
            _methodName = ValdazaElement.MakeString(method.Name);
            _domain = method.Domain;
            _args = args;
        }

        public override UbiDomain Domain
		{
			get
			{
				return _domain;
			}
		}

		public override string Format(bool exact)
		{
			return _methodName + UbiExpression.FormatArray(_args, exact, "(", ", ", ")");
		}

		protected internal override object GetValue(SbfContext context, object thisObj)
		{
			ProgEvalContext pContext = (ProgEvalContext)context.ExpressionContext;
		
			MethodDeclaration method = null;
		    Script script = null;
			
            if (_target != null) {
			    object a = _target.GetValue(context, thisObj);
			    if (!(a is ValdazaProg)) {
				    return null;
			    }
			    ValdazaProg prog = (ValdazaProg)a;
		    
			    // Unlike field access, the target prog is compiled here only when it reports that
			    // it needs compilation. The name is resolved in its script on every call, and the
			    // result is cast to MethodDeclaration.
			    if (prog.IsNeedCompilation) {
				    prog.Compile(pContext.CompileContext, false);
			    }				    
			    script = prog.Script;
			    method = (MethodDeclaration) script.ResolveName(_methodName);
            }
            else
            {
                method = _methodDeclaration;
                script = method.Script;
            }

			// evaluate args
			object [] vals = new Object [_args.Length];
			int i;
			// All arguments are evaluated before the new frame opens, so they read values from the
			// caller's frame and not from the parameters about to be bound.
			for (i = 0; i < _args.Length; i++)
			{
  				vals [i] = _args [i].GetValue(context, thisObj);
			}
		
			// set args
			int frame = pContext.OpenStackFrame();
			// The frame is closed in finally, so it is released even when binding or the method
			// body throws.
			try
			{
				for (i = 0; i < _args.Length; i++)
				{
					UbiVariableExpression argExp = method.GetParameterExpression(i);
					// Each parameter is set as an initial assignment, with the script passed as
					// the this object.
					argExp.SetValue(context, script, vals [i], true);
				}
                object o = method.GetValue(context, script);
                // After MakeStatement, the call's result is discarded and VoidValue is returned in
                // its place.
                return _isStatement ? Ubiquis.Kernel.Expressions.UbiStatement.VoidValue : o;
			}
			finally
			{
				pContext.CloseStackFrame(frame);
			}
		}

        public override UbiExpression MakeStatement()
        {
            // This instance is changed and returned rather than copied, so every holder of it also
            // gets statement behaviour.
            _isStatement = true;
            return this;
        }

		public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
		{
			Boolean bOk = true;
            if (_target != null && operation is ValdazaBaseOperation)
            {
                ValdazaBaseOperation valdazaOperation = ((ValdazaBaseOperation)operation);
                // Propagate all operation, because a prog can have many declaration (only one with isDefault = true);
                ProgCompileContext ctx = valdazaOperation.ProgCompileContext;
                string name = _target.ResourceName;
                string type = _target.ResourceType;
                ValdazaProg nextProg = (ValdazaProg)ctx.GetResource(type, name);
                // The operation is applied to the same-named method in each prog reached from the
                // resource through NextNode. The walk stops once an application returns false.
                while (nextProg != null && bOk != false)
                {
                    Script script = nextProg.Script;
                    if (script != null)
                    {
                        UbiExpression method = script.ResolveName(_methodName);
                        bOk = bOk && operation.ApplyTo(method, parameter);
                        
                    }
                    nextProg = (ValdazaProg)nextProg.NextNode;
                }
            }
            else if (_methodDeclaration != null)
            {
                bOk = bOk && operation.ApplyTo(_methodDeclaration, parameter);
            }
			// Arguments are visited only if everything before them succeeded.
			bOk = bOk && UbiExpression.ArrayPropagate(_args, operation, parameter);

			return bOk;
		}

        public MethodDeclaration MethodDecl
        {
            get
            {
                return _methodDeclaration;
            }
        }

        public UbiExpression[] Args
        {
            get
            {
                return _args;
            }
        }
	}
}
