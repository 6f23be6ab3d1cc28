/*
 * Models one scripted method: a name, a resolved return domain, an ordered list of parameters
 * added through CreateParameter, and a body Block. CompileSubExpressions opens a scope and
 * registers each parameter as a local variable there. It then compiles the body against the return
 * domain, rejects a non-void body that does not complete abruptly, and pops the scope. Each
 * parameter's variable expression stays null until that compile step, so ResolveName,
 * GetParameterExpression and Debugstring depend on it having run. Evaluating the method evaluates
 * its body.
 */
using System;
using System.Text;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Progs.Scripting
{
    public class MethodDeclaration : ScriptExpression
    {
        /// <summary>
        /// The name and domain are fixed at creation, while _expression is filled only by Compile,
        /// so Expression and GetValue need Compile to have run first.
        /// </summary>
        public class Parameter
        {
            string _name;
            UbiDomain _domain;
            UbiVariableExpression _expression;

            internal Parameter(string name,UbiDomain domain)
            {
                _name   = name;
                _domain = domain;
            }

            public string Name
            {
                get { return _name; }
            }

            public UbiDomain Domain
            {
                get { return _domain; }
            }

            internal UbiVariableExpression Expression
            {
                get { return _expression; }
            }

            internal void Compile(UbiCompilationContext context)
            {
                // Defines the name in whatever scope is current, which MethodDeclaration pushes
                // just before, and keeps the returned variable so later lookups reach the same
                // local.
                _expression = context.Scope.AddLocalVariable(_name,_domain);
            }

            public object GetValue(SbfContext context)
            {
                return _expression.GetValue(context,null);
            }
        }

        readonly string         _name;
        readonly UbiDomain      _returnType;
        /// <summary>
        /// Insertion order is parameter position: index 0 is the first parameter added by
        /// CreateParameter.
        /// </summary>
        readonly UbiArrayList   _parameters = new UbiArrayList();

        protected Block         _body;
        
        public MethodDeclaration(object source, ScriptExpression parent, int memberIndex, ProgCompileContext context,string name,string returnType)
        : base(source, parent, memberIndex)
        {
            _name       = name;
            // A null return type name means the context's void domain; any other name is resolved
            // through the context.
            _returnType = returnType == null
                ? context.VoidType
                : context.ResolveType(returnType);
            _body       = new Block(this, 0);
        }

        public Block Body
        {
            get { return _body; }
        }

        public override string Name
        {
            get { return _name; }
        }

        public override UbiExpression Recompile(UbiCompilationContext compileContext)
        {
            // The context must be a ProgCompileContext or this cast throws.
            CompileSubExpressions((ProgCompileContext)compileContext);
            return this;
        }

        public override void CompileSubExpressions(ProgCompileContext compileContext)
        {
            // The finally block pops this scope even when compilation throws, so the caller's
            // scope is restored.
            compileContext.PushScope(true);
            try
            {         
                // Parameters must be compiled first. This will
                // define those names in the scope of the
                // compile context.
                for (int i=0; i<_parameters.Count; i++)
                {
                    Parameter p = (Parameter)_parameters[i];
                    p.Compile(compileContext);
                }

                if (_body != null)
                {
                    // Set before the body compiles, so the scope carries the method's return
                    // domain throughout the body's compilation.
                    compileContext.Scope.ReturnDomain = _returnType;

                    _body.CompileSubExpressions(compileContext);

                    // check for abrupt completion!
                    try
                    {
                        // Only non-void methods need this to be true; a void method passes
                        // whatever the body returns.
                        bool abruptCompletion = ((UbiExpression)_body).CheckAbruptCompletion();
                      
                        // throw an exception if a method with return type don't return a value
                        if (_returnType != compileContext.VoidType && !abruptCompletion)
                        {
                            throw new UbiException("method " + Name +" does not always return a value");
                        }
                    }
                    catch(Exception e)
                    {
                        // Wraps both the missing-return error and any failure inside
                        // CheckAbruptCompletion; errors from compiling the body itself are outside
                        // this try and are not wrapped.
                        throw new UbiException(e, "error while compiling method: " + Name);
                    }
                }

                // Reached only when every earlier step succeeded.
                _parameters.SetReadOnly();
            }
            finally
            {
                compileContext.PopScope();
            }
        }

        public override UbiDomain Domain
        {
            get  { return _returnType;}
        }

        public MethodDeclaration.Parameter CreateParameter(ProgCompileContext context,string name, UbiDomain domain)
        {
            Parameter p = new Parameter(name,domain);
            _parameters.Add(p);
            return p;
        }

        public Parameter GetParameter(int index)
        {
            // An index at or past the end returns null instead of throwing.
            if( index < _parameters.Count)
                return (Parameter)_parameters[index];
            return null;
        }

        public UbiVariableExpression GetParameterExpression(int index)
        {
            if (index < _parameters.Count)
                return ((Parameter)_parameters[index]).Expression;

            return null;
        }

        public int ParameterCount
        {
            get { return _parameters.Count; }
        }

        /// <summary>
        /// Linear, case-sensitive match on name; with duplicate names the first parameter wins, and
        /// the result is null when none matches or before compilation.
        /// </summary>
        public UbiExpression ResolveName(string name)
        {
            // check parameters
            for (int i=0; i<_parameters.Count; i++)
            {
                Parameter p = (Parameter)_parameters[i];
                if(p.Name.Equals(name))
                    return p.Expression;
            }

            return null;
        }

        protected override object GetValuei(SbfContext context, object thisObj)
        {
            // A method without a body evaluates to null.
            if (_body==null)
                return null;

            return _body.GetValue(context,thisObj);
        }
         
        public override string Debugstring(int indent)
        {
            StringBuilder sb = new StringBuilder(200);

            sb.Append("\n\n________________________________________________________________\n");
            sb.Append(MkIndent(indent) + "Method " + _name + ":\n");

            for (int i = 0; i < _parameters.Count; i++)
            {
                // Uses the compiled parameter variables, so this output is meant for after
                // compilation.
                UbiVariableExpression exp = GetParameterExpression(i);
                sb.Append(exp.DebugString(indent + 1));
            }

            if (_body != null)
                sb.Append(_body.Debugstring(indent + 1));
            
            sb.Append("________________________________________________________________\n\n");
            
            return sb.ToString();
        }

        public override string Format(bool exact)
        {
            // For a method Add with one parameter x whose domain is named Int, this yields
            // "Add(Int x)".
            string s = _name + "(";
            for (int i = 0; i < _parameters.Count; i++)
                s += (i > 0 ? ", " : "") + GetParameter(i).Domain.Name + " " + GetParameter(i).Name;
            return s + ")";
        }

   
        public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool success = true;

            // The && chain stops at the first false, so later parts are skipped once one fails.
            success = success && base.PropagateOperation(operation,parameter);

            // the parameters should not need to propagate since they are local to the method body

            if (_body != null)
                success = success && _body.PropagateOperation(operation, parameter);
            
            return success;
        }

        public override string Identifier
        {
            get
            {
                // Directly under a Script, the script identifier is prefixed with no separator:
                // script identifier S and method run give "Srun".
                UbiExpression p = ParentContext;
                if (p is Script)
                    return ((Script)p).Identifier + _name;

                return _name;
            }
        }
    }
}
