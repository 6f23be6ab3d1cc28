/*
 * Supplies the prog-specific name resolution and expression building used by a prog compile
 * context. Bare names resolve to prog resources. Global and local method calls, calls on a prog
 * resource and member reads become the method and field expressions, and the target prog is
 * compiled first whenever its script is needed. When a name is not found and starts with a letter,
 * each builder retries once with the first letter's case flipped. Verification operations are
 * created by name.
 */
using System;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Collections;

namespace Valdaza.Kernel.Tags.Progs.Helpers
{
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    public class ProgCompileContextExtender : ICompileContextExtender
    {
        public void Init(ProgCompileContext pCtx)
        {
        }

        public UbiExpression ResolveName(ProgCompileContext pCtx, string name)
        {
            // Only prog resources are looked up. The expression keeps the name, the resource kind
            // and the runtime type of the resource found now. Null is returned when no such
            // resource exists.
            ValdazaResource res = pCtx.GetResource(ValdazaResourceStrings.PROG_RESOURCE, name, false);
            if (res != null)
            {
                return new UbiValdazaResourceExpression(name, ValdazaResourceStrings.PROG_RESOURCE, res.GetType());
            }
             
            return null;
        }

		public UbiExpression MakeGlobalMethodCall(UbiCompilationContext compileContext, string methodName, UbiExpression[] args)
		{

			ProgCompileContext compCtxt = (ProgCompileContext)compileContext;

			// search method in kernel
			object m = compCtxt.ResolveName(methodName);
			// The case retry turns getTotal into GetTotal and Total into total. It runs only after
			// the first lookup fails, and an empty name makes the [0] index throw
			// IndexOutOfRangeException.
			if (m == null && Char.IsLetter(methodName[0]))
			{
				// change first char case								
				string mCase = Char.IsLower(methodName[0]) ? UbiString.Capitalize(methodName) : UbiString.Decapitalize(methodName);
				m = compCtxt.ResolveName(mCase);
				if (m != null)
				{
					methodName = mCase;
				}				
			}

			// The resolved object is cast to UbiExpression, and only a MethodDeclaration produces
			// a call expression. Any other result, including not found, yields null.
			UbiExpression resExp = (UbiExpression)m;
			if (resExp is MethodDeclaration)
			{
				MethodDeclaration md = (MethodDeclaration)resExp;
				return new UbiValdazaMethodExpression(md, args);
			}
			return null;
		}

        public UbiExpression MakeMethodCall(UbiCompilationContext compileContext, UbiExpression target, string name, UbiExpression[] args)
        {
            // The IResolve test comes first, so this branch decides before the resource-expression
            // test is reached.
            if (target is IResolve)
            {
                // this is a local method 
                IResolve resolve = (IResolve)target;
                UbiExpression m = resolve.ResolveName(name);
			
                if (m == null && Char.IsLetter(name[0]))
                {
                    // change first char case				
                    string mCase = Char.IsLower(name[0]) ? UbiString.Capitalize(name) : UbiString.Decapitalize(name);
                    m = resolve.ResolveName(mCase);
                    if (m != null)
                    {
                        name = mCase;
                    }
                }

                // Unlike the global case, a missing name or a name that is not a method throws
                // here.
                if (m == null || !(m is MethodDeclaration))
                {
                    throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target));
                }

                // if we find the method create the appropriate expression
                MethodDeclaration method = (MethodDeclaration)m;
                return new UbiValdazaMethodExpression(method, args);
            }
            else if (target is UbiValdazaResourceExpression)
            {
                // resource method call
                UbiValdazaResourceExpression targetVar = (UbiValdazaResourceExpression)target;
                UbiDomain domain = targetVar.Domain;
                // The domain's exact type is compared, so a domain derived from
                // ValdazaProg.Factory does not match and the call fails with the bad-method error.
                if (domain.GetType() == typeof(ValdazaProg.Factory))
                {
                    // select sub-prog in compile mode
                    ValdazaProg targetProg = (ValdazaProg)targetVar.GetCompileValue((ProgCompileContext)compileContext);
                    // compile the sub-prog
                    targetProg.Compile((ProgCompileContext)compileContext, false);
                    
                    // The prog selected for compile time is compiled before its script is read.
                    // The declaration found there gives the call its domain and is checked against
                    // the arguments.
                    Script script = targetProg.Script;
                    
                    UbiExpression m = script.ResolveName(name);

                    if (m == null && Char.IsLetter(name[0]))
                    {
                        // change first char case				
                        string mCase = Char.IsLower(name[0]) ? UbiString.Capitalize(name) : UbiString.Decapitalize(name);
                        m = script.ResolveName(mCase);
                        if (m != null)
                        {
                            name = mCase;
                        }
                    }

                    if (m == null)
                    {
                        throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target));
                    }

                    if (!(m is MethodDeclaration))
                    {
                        throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target));
                    }

                    // if it is a method, crreate expression.
                    MethodDeclaration method = (MethodDeclaration)m;
                    // The target-based constructor checks the argument count and throws on a
                    // mismatch.
                    return new UbiValdazaMethodExpression(targetVar, name, (MethodDeclaration)method, args);
                }
                else
                {
                    throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_METHOD_RESOLVE, name));
                }

            }
			// Targets that are neither IResolve nor a resource expression get null.
			return null;
        }

        public UbiExpression MakePropertyGet(UbiCompilationContext compileContext, UbiExpression target, string name)
        {            
            // The resource test comes first here, which is the reverse of the order in
            // MakeMethodCall.
            if (target is UbiValdazaResourceExpression)
            {
                UbiValdazaResourceExpression targetVar = (UbiValdazaResourceExpression)target;
                UbiDomain domain = targetVar.Domain;
                if (domain.GetType() == typeof(ValdazaProg.Factory))
                {
                    // select sub-prog in compile mode
                    ValdazaProg targetProg = (ValdazaProg)targetVar.GetCompileValue((ProgCompileContext)compileContext);
                    // compile the sub-prog
                    targetProg.Compile((ProgCompileContext)compileContext, false);
                    Script script = targetProg.Script;             
                    UbiExpression m = script.ResolveName(name);

                    if (m == null && Char.IsLetter(name[0]))
                    {
                        // change first char case				
                        string mCase = Char.IsLower(name[0]) ? UbiString.Capitalize(name) : UbiString.Decapitalize(name);
                        m = script.ResolveName(mCase);
                        if (m != null)
                        {
                            name = mCase;
                        }
                    }

                    if (m == null)
                    {
                        throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target));
                    }

                    // Any member, method or not, becomes a field expression that resolves the name
                    // again at run time; only the domain of m is kept.
                    return new UbiValdazaFieldExpression(targetVar, name, m);
                

                } // end if

            }
            else if (target is IResolve)
            {
                IResolve variable = (IResolve)target;
                UbiExpression f = variable.ResolveName(name);
                if (f == null && Char.IsLetter(name[0]))
                {
                    // change first char case				
                    string fCase = Char.IsLower(name[0]) ? UbiString.Capitalize(name) : UbiString.Decapitalize(name);
                    f = variable.ResolveName(fCase);
                    if (f != null)
                    {
                        name = fCase;
                    }
                }

                if (f == null)
                {
                    throw new UbiException(UbiString.Format(EngineLocalizedStringsBase.ERR_NAME_NOT_DEFINE_IN_CONTEXT, name, target));
                }

                // For a local target the resolved expression is returned as is, without a wrapper.
                return f;
            }
            // A resource expression whose domain is not ValdazaProg.Factory also ends here, so,
            // unlike a method call, it gives null rather than an error.
            return null;
            
        }

		public void CompileSubExpressions(ProgCompileContext compileContext)
		{
		}

        public ValdazaBaseOperation AllocOperation(ProgCompileContext pCtx, string operationName, Object parameter)
        {
            // Names are matched case-sensitively. The verify operation casts its parameter to
            // UbiHashtable, and an unknown name gives null.
            if (operationName.Equals("ResetVerifyCompilationState"))
                return new ResetVerifyCompilationStateOperation(pCtx);
            else if (operationName.Equals("VerifyCompilationState"))
                return new VerifyCompilationStateOperation(pCtx, (UbiHashtable)parameter);
            else return null;
        }
    }
}
