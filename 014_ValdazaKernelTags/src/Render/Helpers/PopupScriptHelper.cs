/*
 * Exposes the current popup sub-session to scripts under the root name "popup". When the compiler
 * resolves a member of "popup", ResolveSubName builds a node: GetPopupResult for "popupResult",
 * and GetPopupParam for any other name, so no member name is rejected. Both nodes look up the
 * session's open ValdazaSubSessionPopupContext each time they are evaluated, and return null when
 * none is open.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
    /// <summary>
    /// Helper class that makes a current ValdazaSession visible to a script expression.
    /// </summary>
    public class PopupScriptHelper : ScriptHelper
    {
        /// <summary>
        /// Passes "popup" as the root name, so the base ResolveName returns this helper only for
        /// that exact, case-sensitive name.
        /// </summary>
        public PopupScriptHelper() : base("popup")
        {
        }

        /// <summary>
        /// Node for "popup.popupResult" that reads PopupResult from the popup context open at
        /// evaluation time.
        /// </summary>
        private sealed class GetPopupResult : UbiExpression
        {
            #region UbiExpression Members

            public override string Format(bool exact)
            {
                return "popupResult";
            }

            protected internal override object GetValue(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
            {
                ProgEvalContext progContext = (ProgEvalContext) context.ExpressionContext;

                ValdazaSession session = progContext.Session;


                ValdazaSubSessionPopupContext popupContext =
                    (ValdazaSubSessionPopupContext) session.GetOpenContext(typeof (ValdazaSubSessionPopupContext), true);

                // With no popup open, the script gets null rather than an error.
                if (popupContext == null)
                    return null;

                return popupContext.PopupResult;

            }

            /// <summary>
            /// The compile-time domain is always string, whatever object PopupResult holds.
            /// </summary>
            public override Ubiquis.Kernel.Meta.UbiDomain Domain
            {
                get { return UbiString.DefaultDomain; }
            }

            public override Ubiquis.Kernel.Meta.UbiDomain ThisDomain
            {
                get { return null; }
            }

            #endregion
        }

        /// <summary>
        /// Node for "popup.&lt;name&gt;" that fetches a named popup parameter and evaluates it each
        /// time it is read.
        /// </summary>
        private sealed class GetPopupParam : UbiExpression
        {
            private string _parameterName;
            private Ubiquis.Kernel.Meta.UbiDomain _domain;

            public GetPopupParam(string parameterName, Ubiquis.Kernel.Meta.UbiDomain domain)
            {
                _parameterName = parameterName;
                _domain = domain;
            }

            #region UbiExpression Members

            public override string Format(bool exact)
            {
                return "popupParam";
            }

            protected internal override object GetValue(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
            {
                ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;
                
                ValdazaSession session = progContext.Session;
                
                ValdazaSubSessionPopupContext popupContext =
                    (ValdazaSubSessionPopupContext)session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), true);

                if (popupContext == null)
                    return null;

                // The context stores parameters as expressions, so the value is computed now, with
                // the popup context's ThisObj as the this object, rather than being captured when
                // the popup opened.
                UbiExpression parameterExpression = popupContext.GetPopupParam("", _parameterName);
                if (parameterExpression == null)
                    return null;

                return parameterExpression.GetValue(context, popupContext.ThisObj);

            }

            public override Ubiquis.Kernel.Meta.UbiDomain Domain
            {
                // The domain is fixed at compile time by ResolveSubName, not taken from the
                // parameter's runtime value.
                get { return _domain; }
            }

            public override Ubiquis.Kernel.Meta.UbiDomain ThisDomain
            {
                get { return null; }
            }

            #endregion
        }

        public override void Init(ProgCompileContext pCtx)
        {
            // Recompiles whatever the base table holds against this compile context; popup members
            // themselves are built on demand in ResolveSubName.
            CompileSubExpressions(pCtx);
        }

        public override UbiExpression ResolveSubName(ProgCompileContext pCtx, string name)
        {
            // Entries registered in the base table take precedence over the built-in popup names.
            UbiExpression ep = base.ResolveSubName(pCtx, name);
            if (ep != null)
                return ep;

            if (name.Equals("popupResult"))
            {
                return new GetPopupResult();
            }

            // A local variable with the same name only lends its domain. For example, with an int
            // local "id" in scope, "popup.id" becomes GetPopupParam("id", int domain). With no
            // such local, the domain is "string".
            ep = pCtx.Scope.LookupLocalVariable(name);
            Ubiquis.Kernel.Meta.UbiDomain domain = pCtx.ResolveType("string");

            if (ep != null)
                domain = ep.Domain;

            return new GetPopupParam(name, domain);

        }
    }
}
