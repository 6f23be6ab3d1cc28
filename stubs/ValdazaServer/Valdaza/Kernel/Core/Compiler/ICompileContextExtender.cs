// Stand-in for the server's interface of compile-context extenders (name resolvers registered under a name).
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
	public interface ICompileContextExtender
	{
		void Init(ProgCompileContext pCtx);
		UbiExpression ResolveName(ProgCompileContext pCtx, string name);
		UbiExpression MakeGlobalMethodCall(UbiCompilationContext compileContext, string methodName, UbiExpression[] args);
		UbiExpression MakeMethodCall(UbiCompilationContext compileContext, UbiExpression target, string name, UbiExpression[] args);
		UbiExpression MakePropertyGet(UbiCompilationContext compileContext, UbiExpression target, string name);
		void CompileSubExpressions(ProgCompileContext compileContext);
		ValdazaBaseOperation AllocOperation(ProgCompileContext pCtx, string operationName, object parameter);
	}
}
