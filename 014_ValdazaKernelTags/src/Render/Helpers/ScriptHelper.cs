/*
 * Base for named script helpers: an expression that answers to one root name and maps member names
 * to expressions kept in a locked table. ResolveName returns the helper itself for its name. The
 * compiler then calls MakePropertyGet or MakeMethodCall with the helper as the target, and both go
 * through ResolveSubName. Subclasses fill the table in Init through AddExpression and then call
 * CompileSubExpressions. Evaluated on its own, the helper yields null and has no domain.
 */
using System;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Progs.Helpers;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
    /// <summary>
    /// Helper class that makes a current ValdazaSession visible to a script expression.
    /// </summary>
    public class ScriptHelper : UbiValdazaExpression, ICompileContextExtender
    {
        //
        // Members
        //

        private UbiHashtable _expression;
        /// <summary>
        /// Root name that scripts use to reach this helper, such as "session" or "popup".
        /// </summary>
        private string _scriptHelperName;

        //
        // Overrides
        //

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="scriptHelperName"></param>
        public ScriptHelper(string scriptHelperName)
        {
            _expression = new UbiHashtable();
            _scriptHelperName = scriptHelperName;
        }

        public virtual void Init(ProgCompileContext pCtx)
        {
        }

        public virtual UbiExpression ResolveName(ProgCompileContext pCtx, string name)
        {
            return (name.Equals(_scriptHelperName) ? this : (UbiExpression)null);

        }

        public virtual UbiExpression ResolveSubName(ProgCompileContext pCtx, string name)
        {
            // Reads and writes of the table all lock its SyncRoot, so lookups never see a
            // half-finished registration from another thread. An unknown name yields null.
            lock (_expression.SyncRoot)
            {
                return (UbiExpression)_expression[name];
            }
        }

        public virtual void CompileSubExpressions(ProgCompileContext compileContext)
        {
            lock (_expression.SyncRoot)
            {
                // The lock is held for the whole loop, so no entry can be added while the values
                // are enumerated and recompiled.
                foreach (UbiExpression exp in _expression.Values)
                {
                    exp.Recompile(compileContext);
                }
            }
        }

        protected internal override object GetValue(SbfContext context, object thisObj)
        {
            // The helper is only a namespace for its members; using it directly as a value gives
            // null.
            return null;
        }

        public override UbiDomain Domain
        {
            get { return null; }
        }

        public override string Format(bool exact)
        {
            return "<ScriptHelper>";
        }

        //
        // Setup Helpers
        //

        protected void AddExpression(string name, UbiExpression expression)
        {
            lock (_expression.SyncRoot)
            {
                // Indexer assignment replaces an existing entry, so registering the same name
                // twice keeps the later expression.
                _expression[name] = expression;
            }
        }

        protected UbiExpression AddSessionVariable(string name)
        {
            // Wraps the named session property as an assignable expression and returns it, so
            // callers can keep the node they registered.
            SessionProperty prop = new SessionProperty(name);
            AddExpression(name, prop);
            return prop;
        }

        #region ICompileContextExtender Members

        public UbiExpression MakeGlobalMethodCall(UbiCompilationContext compileContext,
                                                          string methodName, UbiExpression[] args)
        {
            return null;
        }

        public UbiExpression MakePropertyGet(UbiCompilationContext compileContext,
                                                     UbiExpression target, string name)
        {
            // The helper handles only member access on itself; returning null for any other target
            // leaves the call to other resolvers.
            if (target != this)
                return null;

            //
            // Find out if variables exists
            //
            return ResolveSubName((ProgCompileContext)compileContext, name);
        }

        public UbiExpression MakeMethodCall(UbiCompilationContext compileContext, UbiExpression target,
                                                    string name, UbiExpression[] args)
        {
            if (target != this)
                return null;

            // A name that resolves to something other than a MethodDeclaration, such as a session
            // property, yields null here, so "session.Page()" is not treated as a call.
            Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration method = 
                ResolveSubName((ProgCompileContext) compileContext, name) as Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration;
            if (method == null)
                return null;
            return new UbiValdazaMethodExpression(method, args);
        }
        #endregion

        #region IExpressionAllocator Members

        public ValdazaBaseOperation AllocOperation(ProgCompileContext pCtx, string operationName, object parameter)
        {
            // This helper allocates no operations.
            return null;
        }

        #endregion
    }
}
