/*
 * Models a page element in the valdaza-render tag set: it holds page-level settings such as title,
 * meta description and keywords, margins, background, load scripts, icons and page-numbering
 * options, and passes them into rendering. Six settings (title, onLoad, externalSource, favicon,
 * appleTouchIcon, onLoadCondition) are stored in parsed form, replaced by their compiled form in
 * CompileExpression, visited by PropagateOperationToExpression and evaluated against a
 * ProgEvalContext by their Get methods; the rest are stored and returned as given. BeginRender
 * compiles the element, then pushes the page number, page break and secure-mode settings into the
 * RenderingContext before handing over to the base class. The nested Factory registers the tag and
 * declares one property descriptor per setting.
 */
namespace Valdaza.Kernel.Tags.Render
{
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Render;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Render;
    using Valdaza.Kernel.Tags.Style;
    using Ubiquis.Desktop.Design;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Domains;

    /// <summary>
    /// Sealed page resource; every instance passes the one static FACTORY descriptor to its base
    /// constructor.
    /// </summary>
    public sealed class valdaza_page : ValdazaStyleContainerResource
    {
        /// <summary>
        /// Shared descriptor registered under name valdaza_page, tag page and prefix
        /// valdaza-render, creating valdaza_page instances. Being a static field, it is initialized
        /// before any instance constructor runs, so the constructor can hand it to the base class.
        /// </summary>
        public static valdaza_page.Factory FACTORY = 
            new valdaza_page.Factory("valdaza_page", "page", "valdaza-render", typeof (valdaza_page));
        /// <summary>
        /// Expression-backed: holds what ValdazaElement.Parse returned for the title text, and
        /// after CompileExpression holds what ValdazaElement.Compile returned for that value.
        /// </summary>
        private object _title;
        private string _description = null;
        private string _keywords = null;
        /// <summary>
        /// Expression-backed in the same way as _title, and declared in Mixed expression mode by
        /// the factory.
        /// </summary>
        private object _onLoad;
        private string _onLoadAction = null;
        private string _leftMargin = null;
        private string _topMargin = null;
        private string _rightMargin = null;
        private string _bottomMargin = null;
        private string _bgImage = null;
        private string _bgRepeat = null;
        /// <summary>
        /// Kept as raw text, but GetIsSubPage(ProgEvalContext) evaluates it as a boolean
        /// expression; null counts as not a subpage.
        /// </summary>
        private string _isSubPage = null;
        /// <summary>
        /// Boxed value stored as assigned; null means unset, which GetNeedSecureMode reads as
        /// false.
        /// </summary>
        private object _needSecureMode = null;
        private object _externalSource;
        /// <summary>
        /// Boxed integer; while null, BeginRender leaves the rendering context's current page
        /// number as it is.
        /// </summary>
        private object _pageNumber = null;
        /// <summary>
        /// Boxed boolean; null reads as true in GetShowPageNumber.
        /// </summary>
        private object _showPageNumber = null;
        private string _pageFormat = null;
        private object _externalPageNumber;
        /// <summary>
        /// Boxed boolean; null reads as false, and BeginRender only advances the page number when
        /// it is set and true.
        /// </summary>
        private object _pageBreak = null;
        private object _favicon;
        private object _appleTouchIcon;
        /// <summary>
        /// Expression-backed; null means no condition, which GetOnLoadCondition treats as true.
        /// </summary>
        private object _onLoadCondition = null;
        /// <summary>
        /// Nullable so that an unset orientation stays distinct from every enum value; the property
        /// uses UbiNullEnumConverter for editing.
        /// </summary>
        private ValdazaOrientationEnum? _pageOrientation = null;

        public valdaza_page(object parent) : base(FACTORY, parent)
        {
        }

        /// <summary>
        /// The getter returns Format of the parsed form and the setter parses new text, so reading
        /// back after a set goes through Parse and Format rather than returning the exact string
        /// that was assigned.
        /// </summary>
        [Category("BaseParameter")]
        public string Title
        {
            get
            {
                return Format(_title);
            }
            set
            {
                _title = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Evaluates the title against the given context, so the result can differ per evaluation;
        /// use this rather than Title when the evaluated value is needed.
        /// </summary>
        public string GetTitle(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_title, evalCtx);
        }

        [Category("BaseParameter")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Returns the stored text unchanged; no context is needed because the description is not
        /// expression-backed.
        /// </summary>
        public string GetDescription()
        {
            return _description;
        }

        [Category("BaseParameter")]
        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
                _keywords = value;
            }
        }

        public string GetKeywords()
        {
            return _keywords;
        }

        [Category("Scripting")]
        public string OnLoad
        {
            get
            {
                return Format(_onLoad);
            }
            set
            {
                _onLoad = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// Evaluates the onLoad expression against the given context; returns the evaluated string,
        /// not the source text.
        /// </summary>
        public string GetOnLoad(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_onLoad, evalCtx);
        }

        [Category("Scripting")]
        public string OnLoadAction
        {
            get
            {
                return _onLoadAction;
            }
            set
            {
                _onLoadAction = value;
            }
        }

        public string GetOnLoadAction()
        {
            return _onLoadAction;
        }

        /// <summary>
        /// Margins are kept as free text; no unit or numeric check happens here, so any string
        /// passes through unchanged to the reader.
        /// </summary>
        [Category("Format")]
        public string LeftMargin
        {
            get
            {
                return _leftMargin;
            }
            set
            {
                _leftMargin = value;
            }
        }

        public string GetLeftMargin()
        {
            return _leftMargin;
        }

        [Category("Format")]
        public string TopMargin
        {
            get
            {
                return _topMargin;
            }
            set
            {
                _topMargin = value;
            }
        }

        public string GetTopMargin()
        {
            return _topMargin;
        }

        [Category("Format")]
        public string RightMargin
        {
            get
            {
                return _rightMargin;
            }
            set
            {
                _rightMargin = value;
            }
        }

        public string GetRightMargin()
        {
            return _rightMargin;
        }

        [Category("Format")]
        public string BottomMargin
        {
            get
            {
                return _bottomMargin;
            }
            set
            {
                _bottomMargin = value;
            }
        }

        public string GetBottomMargin()
        {
            return _bottomMargin;
        }

        [Category("Format")]
        public string BgImage
        {
            get
            {
                return _bgImage;
            }
            set
            {
                _bgImage = value;
            }
        }

        public string GetBgImage()
        {
            return _bgImage;
        }

        [Category("Format")]
        public string BgRepeat
        {
            get
            {
                return _bgRepeat;
            }
            set
            {
                _bgRepeat = value;
            }
        }

        public string GetBgRepeat()
        {
            return _bgRepeat;
        }

        /// <summary>
        /// The setter stores raw text; the value is only interpreted when
        /// GetIsSubPage(ProgEvalContext) evaluates it.
        /// </summary>
        [Category("BaseParameter")]
        public string IsSubPage
        {
            get
            {
                return _isSubPage;
            }
            set
            {
                _isSubPage = value;
            }
        }

        /// <summary>
        /// Returns the raw text, unlike the overload taking a ProgEvalContext, which evaluates it
        /// to a boolean.
        /// </summary>
        public string GetIsSubPage()
        {
            return _isSubPage;
        }

        /// <summary>
        /// Unlike the string-typed settings, this stores whatever object is assigned, with no
        /// parsing or conversion.
        /// </summary>
        public object NeedSecureMode
        {
            get
            {
                return _needSecureMode;
            }
            set
            {
                _needSecureMode = value;
            }
        }

        /// <summary>
        /// An unset value gives false; otherwise UbiBoolean.Unbox converts the stored object.
        /// BeginRender uses the result to decide whether to call ToggleSecureMode.
        /// </summary>
        public bool GetNeedSecureMode()
        {
            if (_needSecureMode == null)
            {
                return false;
            }
            return UbiBoolean.Unbox(_needSecureMode);
        }

        /// <summary>
        /// Hidden from the property browser by Browsable(false), yet still expression-backed like
        /// Title and compiled with the other five expressions.
        /// </summary>
        [Category("BaseParameter")]
        [Browsable(false)]
        public string ExternalSource
        {
            get
            {
                return Format(_externalSource);
            }
            set
            {
                _externalSource = ValdazaElement.Parse(value);
            }
        }

        public string GetExternalSource(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_externalSource, evalCtx);
        }

        [Browsable(false)]
        public object PageNumber
        {
            get
            {
                return _pageNumber;
            }
            set
            {
                _pageNumber = value;
            }
        }

        /// <summary>
        /// Has no null check of its own; BeginRender only calls it after confirming that
        /// _pageNumber is set.
        /// </summary>
        public int GetPageNumber()
        {
            return UbiInteger.Unbox(_pageNumber);
        }

        [Browsable(false)]
        public object ShowPageNumber
        {
            get
            {
                return _showPageNumber;
            }
            set
            {
                _showPageNumber = value;
            }
        }

        /// <summary>
        /// Defaults to true when unset, the opposite of the other boolean getters here, so page
        /// numbers count as shown unless explicitly turned off.
        /// </summary>
        public bool GetShowPageNumber()
        {
            if (_showPageNumber == null)
            {
                return true;
            }
            return UbiBoolean.Unbox(_showPageNumber);
        }

        [Browsable(false)]
        public string PageFormat
        {
            get
            {
                return _pageFormat;
            }
            set
            {
                _pageFormat = value;
            }
        }

        public string GetPageFormat()
        {
            return _pageFormat;
        }

        /// <summary>
        /// The factory builds this property's domain from the ValdazaOrientationEnum type; null
        /// means no orientation was chosen.
        /// </summary>
        [Browsable(false), TypeConverter(typeof(UbiNullEnumConverter))]
        public ValdazaOrientationEnum? PageOrientation
        {
            get
            {
                return _pageOrientation;
            }
            set
            {
                _pageOrientation = value;
            }
        }

        public ValdazaOrientationEnum? GetPageOrientation()
        {
            return _pageOrientation;
        }

        [Browsable(false)]
        public object ExternalPageNumber
        {
            get
            {
                return _externalPageNumber;
            }
            set
            {
                _externalPageNumber = value;
            }
        }

        /// <summary>
        /// An unset value gives 0; otherwise UbiInteger.Unbox converts the stored object.
        /// </summary>
        public int GetExternalPageNumber()
        {
            if (_externalPageNumber == null)
            {
                return 0;
            }
            return UbiInteger.Unbox(_externalPageNumber);
        }

        /// <summary>
        /// UbiBooleanConverter lets the property grid edit the boxed value; BeginRender reads it to
        /// decide whether to advance the page number.
        /// </summary>
        [TypeConverter(typeof(UbiBooleanConverter)), Browsable(false)]
        public object PageBreak
        {
            get
            {
                return _pageBreak;
            }
            set
            {
                _pageBreak = value;
            }
        }

        /// <summary>
        /// An unset value gives false, matching the null check in BeginRender.
        /// </summary>
        public bool GetPageBreak()
        {
            if (_pageBreak == null)
            {
                return false;
            }
            return UbiBoolean.Unbox(_pageBreak);
        }

        /// <summary>
        /// Expression-backed like Title; GetFavicon evaluates it per context, while this getter
        /// returns the formatted source.
        /// </summary>
        [Category("Format")]
        public string Favicon
        {
            get
            {
                return Format(_favicon);
            }
            set
            {
                _favicon = ValdazaElement.Parse(value);
            }
        }

        public string GetFavicon(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_favicon, evalCtx);
        }

        [Category("Format")]
        public string AppleTouchIcon
        {
            get
            {
                return Format(_appleTouchIcon);
            }
            set
            {
                _appleTouchIcon = ValdazaElement.Parse(value);
            }
        }

        public string GetAppleTouchIcon(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_appleTouchIcon, evalCtx);
        }

        [Category("Scripting")]
        public string OnLoadCondition
        {
            get
            {
                return Format(_onLoadCondition);
            }
            set
            {
                _onLoadCondition = ValdazaElement.Parse(value);
            }
        }

        /// <summary>
        /// A missing condition evaluates as true; otherwise the compiled expression is evaluated as
        /// a boolean. The factory declares this property with the string domain even though it is
        /// read as a boolean here.
        /// </summary>
        public bool GetOnLoadCondition(ProgEvalContext evalCtx)
        {
            if (_onLoadCondition == null)
            {
                return true;
            }
            return ValdazaElement.GetBooleanValue(_onLoadCondition, evalCtx);
        }

        /// <summary>
        /// Runs the base compilation first, then replaces each of the six expression-backed fields
        /// with what ValdazaElement.Compile returns; the first argument names the element and
        /// attribute as tag@attribute. A new expression-backed property needs a line here and one
        /// in PropagateOperationToExpression.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _title = ValdazaElement.Compile("valdaza_page@title", _title, compileContext);
            _onLoad = ValdazaElement.Compile("valdaza_page@onLoad", _onLoad, compileContext);
            _externalSource = ValdazaElement.Compile("valdaza_page@externalSource", _externalSource, compileContext);
            _favicon = ValdazaElement.Compile("valdaza_page@favicon", _favicon, compileContext);
            _appleTouchIcon = ValdazaElement.Compile("valdaza_page@appleTouchIcon", _appleTouchIcon, compileContext);
            _onLoadCondition = ValdazaElement.Compile("valdaza_page@onLoadCondition", _onLoadCondition, compileContext);
        }

        /// <summary>
        /// Applies the operation to the base expressions, then to this page's six expressions in
        /// the same order as CompileExpression. The &amp;&amp; chain short-circuits: once any step
        /// returns false, the remaining ApplyTo calls are skipped and false is returned.
        /// </summary>
        public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
        {
            bool flag = true;
            flag = flag && base.PropagateOperationToExpression(operation, parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_title), parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_onLoad), parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_externalSource), parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_favicon), parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_appleTouchIcon), parameter);
            flag = flag && operation.ApplyTo(ValdazaElement.GetExpression(_onLoadCondition), parameter);
            return flag;
        }

        /// <summary>
        /// Compile is called with the render's compile context before any setting is read; the base
        /// class's render result is returned unchanged.
        /// </summary>
        public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
        {
            Compile(ctx.CompileContext, false);
            // An explicit page number overwrites ctx.PageNumber first, so the page-break step
            // below works on it: with pageNumber 5 and pageBreak true, the context is set to 5 and
            // IncPageNumber is then called.
            if (_pageNumber != null)
            {
                ctx.PageNumber = GetPageNumber();
            }
            if ((_pageBreak != null) && ((bool) _pageBreak))
            {
                ctx.IncPageNumber();
            }
            // The connector is toggled on every BeginRender of a page whose NeedSecureMode is
            // true.
            if (GetNeedSecureMode())
            {
                ctx.ValdazaConnector.ToggleSecureMode();
            }
            return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
        }

        /// <summary>
        /// Unset text gives false; otherwise the string is evaluated as a boolean with false passed
        /// as the extra argument. MayDoDirectPostLoad and IsDesignTimeFiltered call this with a
        /// null context.
        /// </summary>
        public bool GetIsSubPage(ProgEvalContext ctx)
        {
            if (_isSubPage == null)
            {
                return false;
            }
            return ValdazaElement.GetBooleanValue(_isSubPage, ctx, false);
        }

        /// <summary>
        /// A subpage reports false; any other page reports true.
        /// </summary>
        public override bool MayDoDirectPostLoad()
        {
            if (GetIsSubPage(null))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Identifies this resource kind by ValdazaResourceStrings.PAGE_RESOURCE.
        /// </summary>
        public override string ResourceType
        {
            get
            {
                return ValdazaResourceStrings.PAGE_RESOURCE;
            }
        }

        /// <summary>
        /// Subpages are filtered at design time; ordinary pages are not.
        /// </summary>
        public override bool IsDesignTimeFiltered()
        {
            return GetIsSubPage(null);
        }

        /// <summary>
        /// When the first child is a valdaza_page_params element, the whole base compilation runs
        /// inside a scope pushed with true, and the finally block pops it even if compilation
        /// throws, keeping the scope stack balanced. Only the first child is checked, so a params
        /// element in any other position gets no extra scope. The ChildrenCount check keeps the
        /// index below from running on an empty list.
        /// </summary>
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            if (ChildrenCount > 0)
            {
                // Children is cast to the non-generic IList to read the first entry by index, and
                // that entry is cast to ValdazaElement.
                ValdazaElement elm = (ValdazaElement) ((IList) Children)[0];
                if (elm is valdaza_page_params)
                {
                    try
                    {
                        compileContext.PushScope(true);
                        base.CompileI(compileContext, ignoreChild);
                    }
                    finally
                    {
                        compileContext.PopScope();
                    }
                }
                else
                {
                    base.CompileI(compileContext, ignoreChild);
                }
            }
            else
            {
                base.CompileI(compileContext, ignoreChild);
            }
        }

        /// <summary>
        /// Describes the page tag: declares one property descriptor per setting, creates instances,
        /// and marks the tag as editable and concrete.
        /// </summary>
        [Sage.Shared.Core.GlobalizedObjectAttribute("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaStyleContainerResource.Factory
        {
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty AppleTouchIconProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty BgImageProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty BgRepeatProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty BottomMarginProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty DescriptionProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ExternalPageNumberProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ExternalSourceProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty FaviconProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty IsSubPageProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty KeywordsProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty LeftMarginProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty NeedSecureModeProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty OnLoadActionProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty OnLoadConditionProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty OnLoadProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PageBreakProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PageFormatProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PageNumberProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PageOrientationProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty RightMarginProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ShowPageNumberProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty TitleProperty;
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty TopMarginProperty;

            /// <summary>
            /// Each UbiValdazaProperty gets the property name, the tag attribute name and a value
            /// domain. Most pairs match, but in the tag onLoad is written onload, onLoadAction
            /// onload_action, isSubPage subpage and onLoadCondition onload_condition. The six
            /// descriptors given ValdazaExpressionModeEnum.Mixed are the same fields that
            /// CompileExpression compiles.
            /// </summary>
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                this.TitleProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "title", "title", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
                this.DescriptionProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "description", "description", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.KeywordsProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "keywords", "keywords", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.OnLoadProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "onLoad", "onload", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
                this.OnLoadActionProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "onLoadAction", "onload_action", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.LeftMarginProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "leftMargin", "leftMargin", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.TopMarginProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "topMargin", "topMargin", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.RightMarginProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "rightMargin", "rightMargin", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.BottomMarginProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "bottomMargin", "bottomMargin", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.BgImageProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "bgImage", "bgImage", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.BgRepeatProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "bgRepeat", "bgRepeat", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                this.IsSubPageProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "isSubPage", "subpage", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                // NeedSecureMode, ShowPageNumber and PageBreak use the boolean domain, and
                // PageNumber and ExternalPageNumber use the Int32 domain, matching the Unbox calls
                // in their getters.
                this.NeedSecureModeProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "needSecureMode", "needSecureMode", Ubiquis.Kernel.Core.UbiBoolean.DefaultDomain);
                this.ExternalSourceProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "externalSource", "externalSource", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
                this.PageNumberProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "pageNumber", "pageNumber", Ubiquis.Kernel.Core.UbiInteger.Int32Domain);
                this.ShowPageNumberProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "showPageNumber", "showPageNumber", Ubiquis.Kernel.Core.UbiBoolean.DefaultDomain);
                this.PageFormatProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "pageFormat", "pageFormat", Ubiquis.Kernel.Core.UbiString.DefaultDomain);
                // The orientation domain is made from the ValdazaOrientationEnum type through
                // UbiCSharpEnum.Domain.MakeDomain.
                this.PageOrientationProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "pageOrientation", "pageOrientation", Ubiquis.Kernel.Domains.UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaOrientationEnum), true));
                this.ExternalPageNumberProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "externalPageNumber", "externalPageNumber", Ubiquis.Kernel.Core.UbiInteger.Int32Domain);
                this.PageBreakProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "pageBreak", "pageBreak", Ubiquis.Kernel.Core.UbiBoolean.DefaultDomain);
                this.FaviconProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "favicon", "favicon", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
                this.AppleTouchIconProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "appleTouchIcon", "appleTouchIcon", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
                this.OnLoadConditionProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "onLoadCondition", "onload_condition", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
            }

            /// <summary>
            /// Builds a new page under the given parent; the instance picks up the shared FACTORY
            /// through its constructor.
            /// </summary>
            public override Ubiquis.Kernel.Meta.UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_page(parent);
            }

            /// <summary>
            /// Editable and concrete, so the tag can be instantiated and edited.
            /// </summary>
            public override bool IsEditEnabled
            {
                get
                {
                    return true;
                }
            }

            public override bool IsAbstract
            {
                get
                {
                    return false;
                }
            }
        }
    }
}
