/*
 * Defines the "navigator" render tag, which carries paging settings for a list and attaches itself
 * to that list during compilation. Three settings are parsed from attribute text: items per page,
 * maximum page and page-selector size. CompileExpression compiles them into expressions, and the
 * GetX methods evaluate them to integers for a given evaluation context, falling back to -1, -1
 * and 5 when unset. The boolean and plain-string settings are stored as given and are never
 * compiled. CompileI runs the base compile first and then sets a child list element's Navigator
 * property to this instance, so that list can reach these settings.
 */
using System.ComponentModel;
using System.Drawing.Design;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;


using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;

using Valdaza.Kernel.Core.Server;



using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Render;
using Valdaza.Kernel.Tags.Style.Helpers;
using Sage.Shared.Core;


namespace Valdaza.Kernel.Tags.Render
{
    public sealed class valdaza_navigator : ValdazaRenderChainedElement
    {
        /// <summary>
        /// Single shared factory, passed to every instance through the constructor; its tag name
        /// and prefix register this element as "navigator" in the "valdaza-render" tag set.
        /// </summary>
        public static Factory FACTORY = new Factory("valdaza_navigator", "navigator", "valdaza-render", typeof(valdaza_navigator));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public new class Factory : ValdazaRenderChainedElement.Factory
        {
            /// <summary>
            /// Property descriptors registered on this factory. The three created with EXPR mode
            /// match the three fields that CompileExpression compiles, while selfRender, noState
            /// and sortCriterias are declared without that mode.
            /// </summary>
            public readonly UbiValdazaProperty NbItemsByPageProperty;
            public readonly UbiValdazaProperty SelfRenderProperty;
            public readonly UbiValdazaProperty NoStateProperty;
            public readonly UbiValdazaProperty MaxPageProperty;
            public readonly UbiValdazaProperty MaxPageSelectorProperty;
            public readonly UbiValdazaProperty SortCriteriasProperty;

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, System.Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                NbItemsByPageProperty = new UbiValdazaProperty(this, "nbItemsByPage", "nbItemsByPage", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPR);
                SelfRenderProperty = new UbiValdazaProperty(this, "selfRender", "selfRender", UbiBoolean.DefaultDomain);
                NoStateProperty = new UbiValdazaProperty(this, "noState", "noState", UbiString.DefaultDomain);
                MaxPageProperty = new UbiValdazaProperty(this, "maxPage", "maxPage", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPR);
                MaxPageSelectorProperty = new UbiValdazaProperty(this, "maxPageSelector", "maxPageSelector", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPR);
                SortCriteriasProperty = new UbiValdazaProperty(this, "sortCriterias", "sortCriterias", UbiString.DefaultDomain);
            }

            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_navigator(parent);
            }

            public override bool IsEditEnabled
            {
                get { return true; }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }
        }

        /// <summary>
        /// Holds whatever ValdazaElement.Parse returned for the attribute text, replaced by the
        /// compiled form once CompileExpression has run; null means the attribute was never set.
        /// </summary>
        private object _nbItemsByPage;
        private object _selfRender;
        private string _noState;
        private object _maxPage;
        private object _maxPageSelector;
        private string _sortCriterias;

        public valdaza_navigator(object parent) : base(FACTORY, parent)
        {
        }

        #region BaseParameter - NbItemsByPage
        [Category("BaseParameter")]
        public string NbItemsByPage
        {
            get { return Format(_nbItemsByPage); }
            set { _nbItemsByPage = ValdazaElement.Parse(value); }
        }

        /// <summary>
        /// Returns -1 when no value was set, so callers can tell "unset" apart from an evaluated
        /// count; otherwise the stored expression is evaluated to an int in the given context.
        /// </summary>
        public int GetNbItemsByPage(ProgEvalContext evalCtx)
        {
            if (_nbItemsByPage == null)
                return -1;

            return ValdazaElement.GetIntValue(_nbItemsByPage, evalCtx);
        }
        #endregion

        #region BaseParameter - SelfRender

        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        [Category("BaseParameter")]
        public object SelfRender
        {
            get { return _selfRender; }
            set { _selfRender = value; }
        }

        /// <summary>
        /// The field holds a boxed boolean set through the designer converter; an unset value reads
        /// as false.
        /// </summary>
        public bool GetSelfRender()
        {
            if (_selfRender == null)
                return false;

            return UbiBoolean.Unbox(_selfRender);
        }

        #endregion

        #region BaseParameter - _noState

        [Category("BaseParameter")]
        public string NoState
        {
            get { return _noState; }
            set { _noState = value; }
        }



        /// <summary>
        /// Returns the stored string as set, with no evaluation; null when unset.
        /// </summary>
        public string GetNoState()
        {
            return _noState;
        }
        #endregion

        #region BaseParameter - MaxPage
        [Category("BaseParameter")]
        public string MaxPage
        {
            get { return Format(_maxPage); }
            set { _maxPage = ValdazaElement.Parse(value); }
        }

        /// <summary>
        /// Same rule as the item count: -1 when unset, otherwise the stored expression evaluated to
        /// an int in the given context.
        /// </summary>
        public int GetMaxPage(ProgEvalContext evalCtx)
        {
            if (_maxPage == null)
                return -1;

            return ValdazaElement.GetIntValue(_maxPage, evalCtx);
        }
        #endregion

        #region BaseParameter - MaxPageSelector
        [Category("BaseParameter")]
        public string MaxPageSelector
        {
            get { return Format(_maxPageSelector); }
            set { _maxPageSelector = ValdazaElement.Parse(value); }
        }

        /// <summary>
        /// Unlike the other two numeric settings, an unset selector size defaults to 5 rather than
        /// -1, so a navigator with no maxPageSelector attribute yields 5.
        /// </summary>
        public int GetMaxPageSelector(ProgEvalContext evalCtx)
        {
            if (_maxPageSelector == null)
                return 5;

            return ValdazaElement.GetIntValue(_maxPageSelector, evalCtx);
        }
        #endregion

        #region BaseParameter - SortCriterias
        public string SortCriterias
        {
            get { return _sortCriterias; }
            set { _sortCriterias = value; }
        }

        /// <summary>
        /// Returns the stored string as set, without evaluating it against the context; null when
        /// unset.
        /// </summary>
        public string GetSortCriterias(ProgEvalContext evalCtx)
        {
            if (_sortCriterias == null)
                return null;

            return _sortCriterias;
        }

        #endregion

        /// <summary>
        /// The base compile runs first. Then each parsed value is swapped for its compiled form
        /// under a name joining the tag and the attribute, for example "valdaza_navigator@maxPage".
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _maxPage = ValdazaElement.Compile("valdaza_navigator@maxPage", _maxPage, compileContext);
            _nbItemsByPage = ValdazaElement.Compile("valdaza_navigator@nbItemsByPage", _nbItemsByPage, compileContext);
            _maxPageSelector = ValdazaElement.Compile("valdaza_navigator@maxPageSelector", _maxPageSelector, compileContext);
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first false. If the base call returns false, the
        /// operation is not applied to any of the three expressions and false is returned.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool ret = true;
            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            ret = ret && operation.ApplyTo((UbiOperationTarget)ValdazaElement.GetExpression(_maxPage), parameter);
            ret = ret && operation.ApplyTo((UbiOperationTarget)ValdazaElement.GetExpression(_nbItemsByPage), parameter);
            ret = ret && operation.ApplyTo((UbiOperationTarget)ValdazaElement.GetExpression(_maxPageSelector), parameter);
            return ret;
        }

        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            base.CompileI(compileContext, ignoreChild);
            // on cherche le fils qui implemente le bon interface, il ne peux en y avoir qu'un seul
            ValdazaElement pgch = GetSubElement(compileContext, null, false);
            // Any other kind of sub-element, or none at all, leaves the navigator unattached
            // without an error.
            if (pgch is valdaza_listBase)
            {
                valdaza_listBase l = (valdaza_listBase)pgch;
                l.Navigator = this;
            }
        }


        /// <summary>
        /// Sub-resources of this element are typed as page resources.
        /// </summary>
        public override string SubResourceType
        {
            get { return ValdazaResourceStrings.PAGE_RESOURCE; }
        }
    }
}
