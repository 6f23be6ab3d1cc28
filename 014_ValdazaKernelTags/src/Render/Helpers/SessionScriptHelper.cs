/*
 * Builds the "session" script helper and the expression nodes behind its members. Init registers
 * session properties, setter methods that each write one property, a FormErrors property and a set
 * of method declarations, all through the base table, and then recompiles the table. Every node
 * casts the evaluation context to ProgEvalContext to reach the current ValdazaSession, or its
 * state manager, connector, sub-session contexts or rendering context. Methods that find no open
 * popup context return null instead of failing.
 */
using System;
using System.Data;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Progs;
using Valdaza.Kernel.Tags.Progs.Helpers;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Valdaza.Kernel.Tools.StringHelpers;

namespace Valdaza.Kernel.Tags.Render.Helpers
{
    /// <summary>
    /// Helper class that makes a current ValdazaSession visible to a script expression.
    /// </summary>
    internal sealed class SessionProperty : UbiExpression
    {
        /// <summary>
        /// Name of the session property that this node reads and writes.
        /// </summary>
        private string _pName;
        public SessionProperty(string pName) 
        {
            _pName = pName;
        }

        public override string Format(bool exact)
        {
            return _pName;
        }

        protected internal override object GetValue(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext) context.ExpressionContext;
            // Reads the named property from the session each time the node is evaluated, so the
            // value is current rather than a compile-time snapshot.
            return pCtx.Session.GetProperties(_pName, false);
        }

        protected internal override void SetValue(Ubiquis.Kernel.Meta.SbfContext context, object thisObj, object val)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            // Assigning null is rejected. Any other value is stored as its ToString text, so
            // assigning the number 3 to session.Page stores "3".
            if (val == null)
                throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_INVALID_EVALUATION_SOURCE);
            pCtx.Session.SetProperties(_pName, val.ToString());
        }

        public override Ubiquis.Kernel.Meta.UbiDomain Domain
        {
            get { return UbiString.DefaultDomain;}
        }

        public override Ubiquis.Kernel.Meta.UbiDomain ThisDomain
        {
            get { return null; }
        }

        /// <summary>
        /// Marks the node as a valid assignment target, so scripts can write "session.Page = ...".
        /// </summary>
        public override bool IsAssignable
        {
            get { return true; }
        }
    }

    public class SessionScriptHelper : ScriptHelper
    {
        //
        // Members
        //
        public SessionScriptHelper() : base("session")
        {
        }

        //
        // Overrides
        //

        public override void Init(ProgCompileContext pCtx)
        {
            // Each property is registered under the same name it uses in the session, for example
            // "Language" maps to session property "Language".
            AddSessionVariable("Page");
            AddSessionVariable("Language");
            AddSessionVariable("LanguageCountry");
            AddSessionVariable("LanguageVariant");
            AddSessionVariable("Debug");
            AddSessionVariable("ThemeName");
            AddSessionVariable("ThemeColor");
            AddSessionVariable("Section");
            AddSessionVariable("OldSection");
            AddSessionVariable(ValdazaResourceStrings.BeforeActionHook);
            AddSessionVariable(ValdazaResourceStrings.GlobalMessage);

            //
            // Modifiers
            //
            AddSessionModifier(pCtx, "GoSection", "Section");
            AddSessionModifier(pCtx, "GoPage", "Page");
            AddSessionModifier(pCtx, "ChangeLanguage", "Language");
            AddSessionModifier(pCtx, "ChangeLanguageCountry", "LanguageCountry");
            AddSessionModifier(pCtx, "ChangeLanguageVariant", "LanguageVariant");
            AddSessionModifier(pCtx, "ChangeTheme", "ThemeName");
            AddSessionModifier(pCtx, "ChangeThemeColor", "ThemeColor");
            
            //
            // Properties
            //
            AddExpression("FormErrors", new FormErrorsProperty());

            //
            // Methods
            //

            AddMethod(new GetAsyncContextMethod((ScriptExpression) null, pCtx));
            // Each method is stored under its declared Name, which can differ from its class name.
            // For example, PopupSourceMethod is reached as "PopupSourceValue", and
            // GetValdazaSessionMethod as "GetValdazaSession".
            AddMethod(new GetStateMethod((ScriptExpression) null, pCtx));
            AddMethod(new GetWidgetStateMethod((ScriptExpression) null, pCtx));
            AddMethod(new GetPopupParamMethod((ScriptExpression) null, pCtx));
            AddMethod(new EvaluateMethod((ScriptExpression) null, pCtx));
            AddMethod(new RedirectMethod((ScriptExpression) null, pCtx));
            AddMethod(new GetValdazaSessionMethod((ScriptExpression) null, pCtx));
            AddMethod(new PopupSourceMethod((ScriptExpression) null, pCtx));
            AddMethod(new PopupOutputMethod((ScriptExpression) null, pCtx));
            AddMethod(new GetFilterMethod((ScriptExpression) null, pCtx));

            AddMethod(new RenderMethod((ScriptExpression) null, pCtx));
            AddMethod(new RenderThisMethod((ScriptExpression)null, pCtx));

            AddMethod(new ResetSessionVariablesMethod((ScriptExpression)null, pCtx));
            AddMethod(new AbandonMethod((ScriptExpression)null, pCtx));
            AddMethod(new MailCurrentPageMethod((ScriptExpression) null, pCtx));
            AddMethod(new MailPageMethod((ScriptExpression) null, pCtx));

            AddMethod(new GetSessionContext((ScriptExpression)null, pCtx));
            AddMethod(new IsPrintingContext((ScriptExpression) null, pCtx));
            AddMethod(new GetSubSectionMethod((ScriptExpression) null, pCtx));
            AddMethod(new SetSubSectionMethod((ScriptExpression)null, pCtx));
            AddMethod(new GetTabViewMethod((ScriptExpression) null, pCtx));
            AddMethod(new SetTabViewMethod((ScriptExpression)null, pCtx));
            AddMethod(new GetCurrentSelectMenuNode((ScriptExpression) null, pCtx));
            AddMethod(new SetCurrentSelectMenuNode((ScriptExpression)null, pCtx));
            AddMethod(new GetActionFromItem((ScriptExpression)null, pCtx));


            // Runs after all registrations, so every node added above is recompiled against this
            // context.
            CompileSubExpressions(pCtx);
        }

        //
        // Setup Helpers
        //
        protected void AddSessionModifier(ProgCompileContext pCtx, string methodName, string varName)
        {
            // The setter is stored under its method name, so it shares the table with properties
            // and methods, and a clash with an existing name replaces the earlier entry.
            SessionModifier method = new SessionModifier(null, pCtx, methodName, varName);
            AddExpression(methodName, method);
        }

        //
        // Setup Helpers
        //
        protected void AddMethod(MethodDeclaration decl)
        {
            AddExpression(decl.Name, decl);
        }
    }

    #region SessionModifier

    /// <summary>
    /// Script method with one string argument that writes a fixed session property. Unlike
    /// assigning through SessionProperty, it accepts only strings, not any non-null value.
    /// </summary>
    internal sealed class SessionModifier: MethodDeclaration
    {
        MethodDeclaration.Parameter _param;
        private string _pName;
        public SessionModifier(ScriptExpression parent, ProgCompileContext context, string methodName, string pName
                              ) : base(null, parent, 0, context, methodName, "string")
        {
            _param = CreateParameter(context, "param", UbiString.DefaultDomain);
            // With no body, the call runs GetValuei directly.
            _body = null;
            _pName = pName;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;

            object param = _param.GetValue(context);

            // A non-string argument, null included, raises the invalid-evaluation-source error
            // instead of being converted.
            if (!(param is string))
                throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_INVALID_EVALUATION_SOURCE);

            pCtx.Session.SetProperties(_pName, (string)param);
            
            // The method gives no result to the script.
            return null;
        }
    }
    #endregion

    #region EvaluateMethod

    /// <summary>
    /// Compiles a script expression from a string at run time and evaluates it in the caller's
    /// context.
    /// </summary>
    internal sealed class EvaluateMethod : MethodDeclaration
    {
        MethodDeclaration.Parameter _param;
        public EvaluateMethod(ScriptExpression parent, ProgCompileContext context)
            : base(null, parent, 0, context, "Evaluate", "string")
        {
            _param = CreateParameter(context, "evalSt", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            
            object param = _param.GetValue(context);

            if (!(param is string))
                throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_INVALID_EVALUATION_SOURCE);

            string pSt = (string)param;

            // A leading "=" is dropped first, so "=1+2" compiles as "1+2". Because this check
            // comes first, "=$..." still reaches the "$" branch.
            if (pSt.StartsWith("="))
            {
                pSt = UbiString.SubString(pSt, 1);
            }

            if (pSt.StartsWith("$"))
            {
                // Text that starts with "$" is passed to ValdazaStringHelper.Decode64 before
                // compiling.
                pSt = ValdazaStringHelper.Decode64(pSt);
            }

            // The text is compiled with the current program's compile context, so it resolves
            // names the same way the calling script does.
            UbiExpression pExp = pCtx.CompileContext.Compile(pSt);

            if (pExp == null)
                return null;

            // The expression runs with the caller's evaluation context and this object, so it sees
            // the same locals and target.
            object rv = pExp.GetValue(context, thisObj);
            return rv;
        }
    }

    #endregion

    #region RedirectMethod

    internal sealed class RedirectMethod : MethodDeclaration
    {
        Parameter _param;

        public RedirectMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "Redirect", "string")
        {
            _param = CreateParameter(context, "evalSt", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;

            object param = _param.GetValue(context);

            if (!(param is string))
                throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_INVALID_EVALUATION_SOURCE);

            // The string argument is handed to the session's connector, and the script gets null
            // back.
            pCtx.Session.ValdazaConnector.Redirect((string)param);

            return null;
        }
    }
    #endregion

    #region GetSessionContext

    internal sealed class GetSessionContext : MethodDeclaration
    {
        public GetSessionContext(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetSessionContext", "UbiHttpSession.Context")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            ValdazaSession session = pCtx.Session;
            string siteName = session.Site.SiteName;
            ValdazaConnector connector = session.ValdazaConnector;
            // The context is looked up on the connector by the name of the session's current site.
            UbiHttpSession.Context rv = connector.GetContext(siteName);
            return rv;
        }
    }
    #endregion

    #region IsPrintingContext

    internal sealed class IsPrintingContext : MethodDeclaration
    {
        public IsPrintingContext(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "IsPrintingContext", "boolean")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            ValdazaSession session = pCtx.Session;
            // The result is true only while a print sub-session context is open in the session.
            ValdazaSubSessionContext ssContext = session.GetOpenContext(typeof(ValdazaSubSessionPrintContext), false);
            if (ssContext != null)
                return UbiBoolean.True;
            return UbiBoolean.False;
        }
    }
    #endregion

    #region GetValdazaSessionMethod

    internal sealed class GetValdazaSessionMethod : MethodDeclaration
    {
        public GetValdazaSessionMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetValdazaSession", "ValdazaSession")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            // Hands the script the live session object.
            return pCtx.Session;
        }
    }
    #endregion

    #region GetAsyncContextMethod

    internal sealed class GetAsyncContextMethod : MethodDeclaration
    {
        public GetAsyncContextMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetAsyncContext", "ValdazaSubSessionAsyncContext")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;
            // Returns the session's async context as it stands, null included.
            return pCtx.Session.AsyncContext;
        }
    }
    #endregion

    #region FormErrorsProperty

    internal sealed class FormErrorsProperty : UbiExpression
    {
        public FormErrorsProperty()
        {
        }

        #region UbiExpression Members

        public override string Format(bool exact)
        {
            return "formErrors";
        }

        protected internal override object GetValue(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;
            // Read-only accessor for the session's form errors. Its domain is built from
            // UbiErrorContainer, so compiled scripts type the value as that container.
            return progContext.Session.FormErrors;
        }

        public override Ubiquis.Kernel.Meta.UbiDomain Domain
        {
            get { return Ubiquis.Kernel.Meta.UbiDomain.ForType(typeof(UbiErrorContainer)); }
        }

        public override Ubiquis.Kernel.Meta.UbiDomain ThisDomain
        {
            get { return null; }
        }

        #endregion
    }

    #endregion

    #region GetStateMethod

    internal sealed class GetStateMethod : MethodDeclaration
    {
        Parameter _widgetName;

        public GetStateMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetState", "ValdazaState")
        {
            _widgetName = CreateParameter(context, "widgetName", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;
            // A non-string argument fails this cast. The widget state is fetched for the current
            // rendering context with no secondary key.
            string widgetName = (string)_widgetName.GetValue(context);
            StateManager sm = progContext.Session.StateManager;
            ValdazaState rv = sm.GetWidgetState(progContext.RenderingContext, widgetName, null);
            return rv;
        }
    }
    #endregion

    #region GetWidgetStateMethod

    internal sealed class GetWidgetStateMethod : MethodDeclaration
    {
        Parameter _widgetName;
        Parameter _secondaryKey;

        public GetWidgetStateMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetWidgetState", "ValdazaState")
        {
            _widgetName = CreateParameter(context, "widgetName", UbiString.DefaultDomain);
            _secondaryKey = CreateParameter(context, "secondaryKey", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            string widgetName = (string)_widgetName.GetValue(context);
            string secondaryKey = (string)_secondaryKey.GetValue(context);
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;
            StateManager sm = progContext.Session.StateManager;
            // Same lookup as GetState, with a secondary key, so one widget can hold more than one
            // state.
            ValdazaState rv = sm.GetWidgetState(progContext.RenderingContext, widgetName, secondaryKey);
            return rv;
        }
    }
    #endregion

    #region GetPopupParamMethod

    internal sealed class GetPopupParamMethod : MethodDeclaration
    {
        Parameter _parameter;

        public GetPopupParamMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetPopupParam", "object")
        {
            _parameter = CreateParameter(context, "paramName", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            string paramName = (string)_parameter.GetValue(context);

            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;

            ValdazaSession session = progContext.Session;

            ValdazaSubSessionPopupContext popupContext =
                (ValdazaSubSessionPopupContext)session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), true);

            if (popupContext == null)
                return null;

            UbiExpression parameterExpression = popupContext.GetPopupParam("", paramName);
            if (parameterExpression == null)
                return null;

            // Same lookup as the popup helper's parameter node, but the stored expression is
            // evaluated with a null this object instead of the popup context's ThisObj.
            return parameterExpression.GetValue(context, null);
        }
    }
    #endregion

    #region PopupSourceMethod

    internal sealed class PopupSourceMethod : MethodDeclaration
    {
        public PopupSourceMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "PopupSourceValue", "string")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;

            ValdazaSession session = progContext.Session;

            ValdazaSubSessionPopupContext popupContext =
                (ValdazaSubSessionPopupContext)session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), true);

            // Returns null when no popup is open, instead of raising an error.
            if (popupContext != null)
                return popupContext.PopupSourceValue;
            return null;
        }
    }

    #endregion

    #region PopupOutputMethod

    internal sealed class PopupOutputMethod : MethodDeclaration
    {
        public PopupOutputMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "PopupOutputValue", "string")
        {
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            ProgEvalContext progContext = (ProgEvalContext)context.ExpressionContext;

            ValdazaSession session = progContext.Session;

            ValdazaSubSessionPopupContext popupContext =
                (ValdazaSubSessionPopupContext)session.GetOpenContext(typeof(ValdazaSubSessionPopupContext), true);

            // Mirrors PopupSourceValue, reading PopupOutputValue from the open popup context.
            if (popupContext != null)
                return popupContext.PopupOutputValue;
            return null;
        }
    }
    #endregion

    #region GetFilterMethod

    internal sealed class GetFilterMethod : MethodDeclaration
    {
        private Parameter _parameter;

        public GetFilterMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "GetFilter", "string")
        {
            _parameter = CreateParameter(context, "container", Ubiquis.Kernel.Domains.UbiCSharpObject.ObjectDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            // The argument must be a ValdazaProg; its Script and the current context are passed to
            // ValdazaHelper.GetFilter.
            ValdazaProg prog = (ValdazaProg)_parameter.GetValue(context);
            return ValdazaHelper.GetFilter(prog.Script, context);
        }
    }
    #endregion

    #region RenderMethod

    internal sealed class RenderMethod : MethodDeclaration
    {
        private Parameter _parameter;

        public RenderMethod(ScriptExpression parent, ProgCompileContext context) :
            base(null, parent, 0, context, "Render", "void")
        {
            _parameter = CreateParameter(context, "resource", UbiString.DefaultDomain);
            _body = null;
        }

        protected override object GetValuei(Ubiquis.Kernel.Meta.SbfContext context, object thisObj)
        {
            string resource = (string)_parameter.GetValue(context);

            ProgEvalContext pCtx = (ProgEvalContext)context.ExpressionContext;

            // Looks up the named page resource through the current compile and evaluation
            // contexts.
            ValdazaElement page = ValdazaRenderChainedElement.GetResource(pCtx.CompileContext, pCtx, 
                (object) resource, ValdazaResourceStrings.PAGE_RESOURCE, true, null);

            // Only a valdaza_page is rendered, into the current rendering context. Any other
            // element, and a null lookup result, raises the bad-element error at this
            // declaration's file position.
            if (page is valdaza_page)
                pCtx.RenderingContext.RenderEngine.Render(pCtx.RenderingContext, (valdaza_page) page);
            else
                throw ErrorHelper.GetValdazaError(null, Valdaza.Kernel.Core.Globalization.EngineLocalizedStringsBase.ERR_RENDER_BAD_ELEMENT,
                                    _filePosition);
            // Rendering writes to the rendering context, so the script gets no value back.
            return null;
        }
    }
    #endregion
}
