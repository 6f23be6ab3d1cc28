/*
 * Declares a page element that opens a popup, holds the popup's settings and turns a textual popup
 * call into a registered session context with evaluated arguments. The nested factory describes
 * each setting as a property, the string properties parse designer text into stored objects, and
 * CompileExpression later swaps those objects for compiled expressions that the Get… methods
 * evaluate against a ProgEvalContext. CompileI splits the "parameters" text into declared names
 * with optional default expressions, kept in _paramInfo and exposed as locals while children
 * compile. At run time HandlePopupCall_s finds the popup element by name, and HandlePopupCall
 * creates a ValdazaSubSessionPopupContext, fills it from the element's settings and binds each
 * declared parameter to a call argument or its default.
 */
namespace Valdaza.Kernel.Tags.Render {
	/// <summary>
	/// Element for the includepopup tag in the valdaza-render prefix; FACTORY is the descriptor
	/// passed to the base constructor, and the element's resource is a page, so BeginRenderPopup
	/// can cast it to valdaza_page.
	/// </summary>
	public sealed class valdaza_includepopup : Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement {
		public static new Factory FACTORY =
			new Factory("valdaza_includepopup", "includepopup", "valdaza-render", typeof(valdaza_includepopup));

		/// <summary>
		/// One declared popup parameter built by CompileI; paramValue is the compiled default after
		/// the colon in "name:expr", or null when the entry had no colon.
		/// </summary>
		private class popupParam {
			public string paramName;

			public Ubiquis.Kernel.Expressions.UbiExpression paramValue;
		}

		/// <summary>
		/// Metadata class that registers every property of the tag, creates instances through
		/// CreateObject, and reports the tag as editable and not abstract.
		/// </summary>
		[Sage.Shared.Core.GlobalizedObjectAttribute("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.Factory {
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty TitleProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty DirectRenderProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ForceNoResetProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ResizableProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty FullScreenProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ToolBarProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ScrollBarProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty StatusBarProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty DirectoryBarProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty WindowModeProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty DisplayScriptProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PopupControlSubElementProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty SourceControlProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty OutputControlProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PopupControlProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty ParametersProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty PopupInControlProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty EvaluationModeProperty;
			public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty SubDeviceProperty;

			/// <summary>
			/// Each property gets a name, a second name and a domain; the two names are equal
			/// except for scrollBar, statusBar and directoryBar, whose second name is all lower
			/// case.
			/// </summary>
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, System.Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
				// Every property except parameters, evaluationMode and subDevice is built with the
				// STATIC expression mode; those three are built without a mode argument.
				this.TitleProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "title", "title", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.DirectRenderProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "directRender", "directRender", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.ForceNoResetProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "forceNoReset", "forceNoReset", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.ResizableProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "resizable", "resizable", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.FullScreenProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "fullScreen", "fullScreen", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.ToolBarProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "toolBar", "toolBar", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.ScrollBarProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "scrollBar", "scrollbar", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.StatusBarProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "statusBar", "statusbar", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.DirectoryBarProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "directoryBar", "directorybar", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.WindowModeProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "windowMode", "windowMode", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.DisplayScriptProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "displayScript", "displayScript", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.PopupControlSubElementProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "popupControlSubElement", "popupControlSubElement", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.SourceControlProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "sourceControl", "sourceControl", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.OutputControlProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "outputControl", "outputControl", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.PopupControlProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "popupControl", "popupControl", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				this.ParametersProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "parameters", "parameters", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain);
				this.PopupInControlProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "popupInControl", "popupInControl", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain, Valdaza.Kernel.Core.CoreEnums.ValdazaExpressionModeEnum.STATIC);
				// evaluationMode is the only property whose domain is not the default string
				// domain; its domain is made from ValdazaPopupEvaluationModeEnum.
				this.EvaluationModeProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "evaluationMode", "evaluationMode", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Domains.UbiCSharpEnum.Domain.MakeDomain(typeof(Valdaza.Kernel.Tags.Enum.ValdazaPopupEvaluationModeEnum), true));
				this.SubDeviceProperty = 
					new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty((Ubiquis.Kernel.Meta.UbiClass) this, "subDevice", "subDevice", (Ubiquis.Kernel.Meta.UbiDomain) Ubiquis.Kernel.Core.UbiString.DefaultDomain);
			}

			/// <summary>
			/// Called through the factory to build a fresh element whose parent is the given
			/// object; the new element takes this factory's FACTORY through its constructor.
			/// </summary>
			public override Ubiquis.Kernel.Meta.UbiSerializableObject CreateObject(object parent) {
				return new valdaza_includepopup(parent);
			}

			public override bool IsEditEnabled {
				get { return true; }
			}

			public override bool IsAbstract {
				get { return false; }
			}
		}

		/// <summary>
		/// Ordered popupParam entries built by CompileI from the parameters text; the index of each
		/// entry is the position of its argument in a popup call. It stays null until parameters
		/// are compiled, and HandlePopupCall returns early while it is null or empty.
		/// </summary>
		private Ubiquis.Kernel.Collections.UbiArrayList _paramInfo;

		// title
		private object _title;

		// directRender
		private object _directRender;

		// forceNoReset
		private object _forceNoReset;

		// resizable
		private object _resizable;

		// fullScreen
		private object _fullScreen;

		// toolBar
		private object _toolBar;

		// scrollBar
		private object _scrollBar;

		// statusBar
		private object _statusBar;

		// directoryBar
		private object _directoryBar;

		// windowMode
		private object _windowMode;

		// displayScript
		private object _displayScript;

		// popupControlSubElement
		private object _popupControlSubElement;

		// sourceControl
		private object _sourceControl;

		// outputControl
		private object _outputControl;

		// popupControl
		private object _popupControl;

		// parameters
		private string _parameters;

		// popupInControl
		private object _popupInControl;

		// evaluationMode
		private Valdaza.Kernel.Tags.Enum.ValdazaPopupEvaluationModeEnum? _evaluationMode = null;

		// subDevice
		private string _subDevice;

		/// <summary>
		/// Resolves the sourceControl setting through the shared base lookup, passing this element
		/// as the owner; the stored value is the raw parsed object before compilation and the
		/// compiled one after.
		/// </summary>
		public Valdaza.Kernel.Core.CoreElements.ValdazaElement GetSourceControl(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext, Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return (Valdaza.Kernel.Core.CoreElements.ValdazaElement) Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.GetSourceControl(compileContext, evalCtx, this._sourceControl, this);
		}			

		public Valdaza.Kernel.Core.CoreElements.ValdazaElement GetOutputControl(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext, Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return (Valdaza.Kernel.Core.CoreElements.ValdazaElement) Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.GetOutputControl(compileContext, evalCtx, this._outputControl, this);
		}			

		/// <summary>
		/// The base lookup used here is GetPopupOutControl, the same one GetPopupInControl falls
		/// back to.
		/// </summary>
		public Valdaza.Kernel.Core.CoreElements.ValdazaElement GetPopupControl(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext, Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return (Valdaza.Kernel.Core.CoreElements.ValdazaElement) Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.GetPopupOutControl(compileContext, evalCtx, this._popupControl, this);
		}			

		/// <summary>
		/// Looks up popupInControl first; when that yields null, the popupControl setting is
		/// resolved instead, so an element with only popupControl set serves both roles.
		/// </summary>
		public Valdaza.Kernel.Core.CoreElements.ValdazaElement GetPopupInControl(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext, Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			Valdaza.Kernel.Core.CoreElements.ValdazaElement returnValue = (Valdaza.Kernel.Core.CoreElements.ValdazaElement) Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.GetPopupInControl(compileContext, evalCtx, this._popupInControl, this);
			if (returnValue == null) {
				returnValue = (Valdaza.Kernel.Core.CoreElements.ValdazaElement) Valdaza.Kernel.Core.CoreElements.ValdazaRenderChainedElement.GetPopupOutControl(compileContext, evalCtx, this._popupControl, this);
			}
			return returnValue;
		}		

		/// <summary>
		/// Always returns true, which the base search code can use to leave this element out of
		/// searches.
		/// </summary>
		public override bool isIgnoreSearch() {
			return true;
		}

		public valdaza_includepopup(object parent) : base(FACTORY, parent) {}

		[System.ComponentModel.Category("BaseParameter")]

		public string Title {
			get {
				return base.Format(this._title);
			}
			set {
				this._title = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// Evaluates the compiled title; unlike the boolean getters there is no null check here, so
		/// an unset title is passed straight to GetStringValue.
		/// </summary>
		public string GetTitle(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetStringValue(this._title, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string DirectRender {
			get {
				return base.Format(this._directRender);
			}
			set {
				this._directRender = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// An unset value means false without any evaluation; otherwise the compiled expression is
		/// evaluated in evalCtx, so a value such as an expression on page state can change per
		/// request.
		/// </summary>
		public bool GetDirectRender(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._directRender == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._directRender, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string ForceNoReset {
			get {
				return base.Format(this._forceNoReset);
			}
			set {
				this._forceNoReset = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// Same null-means-false rule; _initPopupContext copies this result into the popup
		/// context's ForceNoResetForm.
		/// </summary>
		public bool GetForceNoReset(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._forceNoReset == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._forceNoReset, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string Resizable {
			get {
				return base.Format(this._resizable);
			}
			set {
				this._resizable = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// The boolean getters for resizable, fullScreen, toolBar, scrollBar, statusBar and
		/// directoryBar all follow this shape: null gives false, anything else is evaluated as a
		/// boolean.
		/// </summary>
		public bool GetResizable(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._resizable == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._resizable, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string FullScreen {
			get {
				return base.Format(this._fullScreen);
			}
			set {
				this._fullScreen = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public bool GetFullScreen(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._fullScreen == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._fullScreen, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string ToolBar {
			get {
				return base.Format(this._toolBar);
			}
			set {
				this._toolBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public bool GetToolBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._toolBar == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._toolBar, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string ScrollBar {
			get {
				return base.Format(this._scrollBar);
			}
			set {
				this._scrollBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public bool GetScrollBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._scrollBar == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._scrollBar, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string StatusBar {
			get {
				return base.Format(this._statusBar);
			}
			set {
				this._statusBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public bool GetStatusBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._statusBar == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._statusBar, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]
		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]

		public string DirectoryBar {
			get {
				return base.Format(this._directoryBar);
			}
			set {
				this._directoryBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public bool GetDirectoryBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._directoryBar == null) {
				return false;
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetBooleanValue(this._directoryBar, evalCtx);
		}

		[System.ComponentModel.Category("BaseParameter")]

		public string WindowMode {
			get {
				return base.Format(this._windowMode);
			}
			set {
				this._windowMode = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// The only getter with a non-false default: when windowMode was never set it returns
		/// "window" without evaluating anything.
		/// </summary>
		public string GetWindowMode(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			if (this._windowMode == null) {
				return "window";
			}
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetStringValue(this._windowMode, evalCtx);
		}

		[System.ComponentModel.Category("Scripting")]

		public string DisplayScript {
			get {
				return base.Format(this._displayScript);
			}
			set {
				this._displayScript = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		/// <summary>
		/// No default is applied, so the result for an unset displayScript is whatever
		/// GetStringValue returns for null.
		/// </summary>
		public string GetDisplayScript(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetStringValue(this._displayScript, evalCtx);
		}

		[System.ComponentModel.Category("Scripting")]
		[System.ComponentModel.Browsable(false)]

		public string PopupControlSubElement {
			get {
				return base.Format(this._popupControlSubElement);
			}
			set {
				this._popupControlSubElement = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		public string GetPopupControlSubElement(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetStringValue(this._popupControlSubElement, evalCtx);
		}

		[System.ComponentModel.Category("Scripting")]

		public string SourceControl {
			get {
				return base.Format(this._sourceControl);
			}
			set {
				this._sourceControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		[System.ComponentModel.Category("Scripting")]

		public string OutputControl {
			get {
				return base.Format(this._outputControl);
			}
			set {
				this._outputControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		[System.ComponentModel.Category("Scripting")]

		public string PopupControl {
			get {
				return base.Format(this._popupControl);
			}
			set {
				this._popupControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		[System.ComponentModel.Category("Scripting")]

		public string Parameters {
			get {
				return _parameters;
			}
			set {
				this._parameters = value;
			}
		}

		/// <summary>
		/// Returns the raw text, the same value the Parameters property gives.
		/// </summary>
		public string GetParameters() {
			return this._parameters;
		}

		[System.ComponentModel.Category("Scripting")]

		public string PopupInControl {
			get {
				return base.Format(this._popupInControl);
			}
			set {
				this._popupInControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Parse(value);
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Ubiquis.Desktop.Design.UbiNullEnumConverter))]
		[System.ComponentModel.Browsable(false)]

		public Valdaza.Kernel.Tags.Enum.ValdazaPopupEvaluationModeEnum? EvaluationMode {
			get {
				return _evaluationMode;
			}
			set {
				this._evaluationMode = value;
			}
		}

		[System.ComponentModel.Browsable(false)]

		public string SubDevice {
			get {
				return _subDevice;
			}
			set {
				this._subDevice = value;
			}
		}

		/// <summary>
		/// Runs after the base compilation and replaces each parsed setting with its compiled form,
		/// each keyed by "valdaza_includepopup@" plus the property name. Parameters, evaluationMode
		/// and subDevice are not compiled here because they are stored as plain values.
		/// </summary>
		protected override void CompileExpression(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext) {
			base.CompileExpression(compileContext);
			this._title = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@title", this._title, compileContext);
			this._directRender = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@directRender", this._directRender, compileContext);
			this._forceNoReset = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@forceNoReset", this._forceNoReset, compileContext);
			this._resizable = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@resizable", this._resizable, compileContext);
			this._fullScreen = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@fullScreen", this._fullScreen, compileContext);
			this._toolBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@toolBar", this._toolBar, compileContext);
			this._scrollBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@scrollBar", this._scrollBar, compileContext);
			this._statusBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@statusBar", this._statusBar, compileContext);
			this._directoryBar = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@directoryBar", this._directoryBar, compileContext);
			this._windowMode = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@windowMode", this._windowMode, compileContext);
			this._displayScript = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@displayScript", this._displayScript, compileContext);
			this._popupControlSubElement = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@popupControlSubElement", this._popupControlSubElement, compileContext);
			this._sourceControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@sourceControl", this._sourceControl, compileContext);
			this._outputControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@outputControl", this._outputControl, compileContext);
			this._popupControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@popupControl", this._popupControl, compileContext);
			this._popupInControl = Valdaza.Kernel.Core.CoreElements.ValdazaElement.Compile("valdaza_includepopup@popupInControl", this._popupInControl, compileContext);
		}

		/// <summary>
		/// Applies the operation to the base element and then to each compiled setting in field
		/// order. Because of the &amp;&amp; chain, the first false result stops the walk: later
		/// ApplyTo calls are skipped and false is returned.
		/// </summary>
		public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter) {
			bool returnValue = true;
			returnValue = returnValue && base.PropagateOperationToExpression(operation, parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._title), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._directRender), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._forceNoReset), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._resizable), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._fullScreen), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._toolBar), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._scrollBar), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._statusBar), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._directoryBar), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._windowMode), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._displayScript), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._popupControlSubElement), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._sourceControl), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._outputControl), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._popupControl), parameter);
			returnValue = returnValue && operation.ApplyTo(Valdaza.Kernel.Core.CoreElements.ValdazaElement.GetExpression(this._popupInControl), parameter);
			return returnValue;
		}

		/// <summary>
		/// Resolves this element's resource as a page and renders it through the context's render
		/// engine; any result of Render is not used and SUCCESS is always returned.
		/// </summary>
		public Valdaza.Kernel.Core.Render.ValdazaRenderResult BeginRenderPopup(Valdaza.Kernel.Core.Render.RenderingContext ctx) {
			Valdaza.Kernel.Tags.Render.valdaza_page page = (Valdaza.Kernel.Tags.Render.valdaza_page) this.GetResource(ctx);
			// A missing page raises an exception whose message is built from the localized
			// not-found text and the resource name.
			if (page == null) {
				throw new Ubiquis.Kernel.Core.UbiException(Ubiquis.Kernel.Core.UbiString.Format(Valdaza.Kernel.Core.Render.RenderLocalizedStringsBase.ERR_PAGE_NOT_FOUND, this.GetResourceSt(ctx.EvalContext)));
			}
			Valdaza.Kernel.Core.Render.ValdazaRenderResult returnValue = Valdaza.Kernel.Core.Render.ValdazaRenderResult.SUCCESS;
			ctx.RenderEngine.Render(ctx, page);
			return returnValue;
		}

		/// <summary>
		/// Declares that the resource this element refers to is a page resource; HandlePopupCall_s
		/// looks up qualified popup names with the same resource type.
		/// </summary>
		public override string SubResourceType {
			get { return Valdaza.Kernel.Core.Resource.ValdazaResourceStrings.PAGE_RESOURCE; }
		}

		/// <summary>
		/// Builds _paramInfo from the parameters text and compiles the children inside a new scope
		/// that holds the parameters as locals, so child expressions can refer to them by name.
		/// </summary>
		public override void CompileI(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext, bool ignoreChild) {
			// Both lookups run at compile time with no evaluation context and their results are
			// discarded.
			this.GetSourceControl(compileContext, null);
			this.GetOutputControl(compileContext, null);

			// Read once so that the same value decides both the PushScope here and the PopScope in
			// the finally block, keeping push and pop paired.
			string parameters = this.Parameters;
			try {
				if (parameters != null) {
					// The scope must be pushed before the locals are added and before
					// base.CompileI, otherwise the children would not see the parameter names.
					compileContext.PushScope(true);

					Ubiquis.Kernel.Expressions.UbiScope locScope = compileContext.Scope;
					// A new list is built on every compile with parameters, so entries never pile
					// up across compiles; when parameters is null the previous list is left as it
					// was.
					this._paramInfo = new Ubiquis.Kernel.Collections.UbiArrayList();

					lock (this._paramInfo.SyncRoot) {
						int start = 0;
						int currIndex = 0;

						bool done = false;
						// Splits on every comma with no regard for brackets. For "id:row.Id, mode"
						// the loop gives "id:row.Id", then "mode" once no comma is left; an empty
						// text or a trailing comma gives an entry with an empty name.
						while (!done) {
							currIndex = parameters.IndexOf(",", start);
							// With no comma left the rest of the text forms the last entry and the
							// loop ends.
							if (currIndex < 0) {
								currIndex = parameters.Length;
								done = true;
							}
							string inElt = Ubiquis.Kernel.Core.UbiString.SubString(parameters, start, currIndex).Trim();

							string paramName = null;
							string paramStrValue = null;
							Ubiquis.Kernel.Expressions.UbiExpression paramValue = null;
							// Only the first colon splits name from value, so for "a:b:c" the name
							// is "a" and "b:c" is compiled as the default expression.
							int idx = inElt.IndexOf(":");
							if (idx >= 0) {
								paramName = Ubiquis.Kernel.Core.UbiString.SubString(inElt, 0, idx).Trim();
								paramStrValue = Ubiquis.Kernel.Core.UbiString.SubString(inElt, idx + 1).Trim();
								paramValue = compileContext.Compile(paramStrValue);
							} else {
								paramName = inElt;
							}

							// An entry is added for every segment, with or without a default, so
							// positions in _paramInfo match argument positions in a popup call.
							popupParam pp = new popupParam();
							pp.paramName = paramName;
							pp.paramValue = paramValue;
							this._paramInfo.Add(pp);

							if (paramName.Equals("DocumentType")) {
								System.Console.Out.Write("");
							}

							// Only parameters with a default become typed locals, using the domain
							// of the default expression; a bare name such as "mode" is recorded
							// but gets no local variable.
							if (paramValue != null) {
								locScope.AddLocalVariable(paramName, paramValue.Domain);
							}

							// Skips past the comma; after the last segment this value is no longer
							// used because done ends the loop.
							start = currIndex + 1;
						}
					}
				}

				// Children always compile, with the parameter scope in effect when parameters is
				// set.
				base.CompileI(compileContext, false);
			}
			finally {
				if (parameters != null) {
					compileContext.PopScope();
				}
			}
		}

		/// <summary>
		/// This method and the ones after it only forward to the matching getter, so they share its
		/// null-means-false default.
		/// </summary>
		public bool GetForceNoResetFormErrors(Valdaza.Kernel.Core.Compiler.ProgEvalContext ctx) {
			return GetForceNoReset(ctx);
		}

		public bool GetIsResizable(Valdaza.Kernel.Core.Compiler.ProgEvalContext ctx) {
			return GetResizable(ctx);
		}

		public bool GetIsFullScreen(Valdaza.Kernel.Core.Compiler.ProgEvalContext ctx) {
			return GetFullScreen(ctx);
		}

		public bool GetHasDirectoryBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return GetDirectoryBar(evalCtx);
		}

		public bool GetHasScrollBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return GetScrollBar(evalCtx);
		}

		public bool GetHasStatusBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return GetStatusBar(evalCtx);
		}

		public bool GetHasToolBar(Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx) {
			return GetToolBar(evalCtx);
		}

		/// <summary>
		/// Handles a call text such as "Orders.pick(x, 2)": the text before '(' is the popup name
		/// and the rest, "(x, 2)", is kept with its brackets as the argument text. A '(' at index 0
		/// is not treated as a split point, so the whole text becomes the name.
		/// </summary>
		public static string HandlePopupCall_s(Valdaza.Kernel.Core.Render.RenderingContext ctx, Valdaza.Kernel.Core.Resource.ValdazaResource parentRootResource, string popupCall) {
			Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx = ctx.EvalContext;
			Valdaza.Kernel.Core.Resource.ValdazaResource rootResource = parentRootResource;
			valdaza_includepopup resultElement = null;
			int index = popupCall.IndexOf("(");
			string popupName = null;
			string popupParam = null;
			if (index > 0) {
				popupName = Ubiquis.Kernel.Core.UbiString.SubString(popupCall, 0, index);
				popupParam = Ubiquis.Kernel.Core.UbiString.SubString(popupCall, index);
			} else {
				popupName = popupCall;
			}

			// A dot after the first character qualifies the name: "Orders.pick" looks up the page
			// resource "Orders" by name and searches it for "pick"; without a dot the caller's
			// root resource is searched.
			int idx = popupName.IndexOf(".");
			if (idx > 0) {
				string resourceName = Ubiquis.Kernel.Core.UbiString.SubString(popupName, 0, idx);
				popupName = Ubiquis.Kernel.Core.UbiString.SubString(popupName, idx + 1);
				rootResource = ctx.CompileContext.GetResource(Valdaza.Kernel.Core.Resource.ValdazaResourceStrings.PAGE_RESOURCE, resourceName);
			}

			if (rootResource != null) {
				// The element found by name is cast to valdaza_includepopup, so the name must
				// refer to a popup element.
				resultElement = (valdaza_includepopup) rootResource.SearchElementByName(ctx.CompileContext, evalCtx, popupName);
			}

			// Raised when no popup element was found under the resolved resource; the message
			// joins the resource name and the popup name.
			if (resultElement == null) {
				throw new Ubiquis.Kernel.Core.UbiException("can't find popup for : " + rootResource.GetNameOrId(evalCtx) + "." + popupName);
			}

			return resultElement.HandlePopupCall(ctx, popupParam);
		}

		/// <summary>
		/// Registers a new popup context in the session and returns its handle, after filling the
		/// context from this element and binding parameter values to this element's name.
		/// popupParam is the bracketed argument text from HandlePopupCall_s, or null.
		/// </summary>
		public string HandlePopupCall(Valdaza.Kernel.Core.Render.RenderingContext ctx, string popupParam) {
			Valdaza.Kernel.Core.Compiler.ProgCompileContext compileCtx = ctx.CompileContext;
			Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx = ctx.EvalContext;

			string popupElementName = this.GetNameOrId(evalCtx);
			Valdaza.Kernel.Core.Server.ValdazaSession session = evalCtx.Session;

			Valdaza.Kernel.Tags.Render.Helpers.ValdazaSubSessionPopupContext popupContext = new Valdaza.Kernel.Tags.Render.Helpers.ValdazaSubSessionPopupContext();
			// The context is registered before it is filled, so the handle exists even when the
			// call returns early below.
			string popupHandle = session.RegisterSessionContext(popupContext);

			_initPopupContext(ctx, popupContext);

			// The device context is attached as ChainedContext of the popup context, not
			// registered on its own.
			if (this._subDevice != null) {
				Valdaza.Kernel.Core.Server.ValdazaSubSessionDeviceContext context = new Valdaza.Kernel.Core.Server.ValdazaSubSessionDeviceContext();
				context.Device = this._subDevice;
				popupContext.ChainedContext = context;
			}

			// With no declared parameters the argument text is ignored entirely and only the
			// handle is returned.
			if (this._paramInfo == null || this._paramInfo.Count <= 0) {
				return popupHandle;
			}

			// idxStart 1 skips the opening '(' of the argument text, and k counts arguments so
			// that argument k fills values[k] for declared parameter k.
			int idxStart = 1;
			int idxEnd = 0;
			int k = 0;
			Ubiquis.Kernel.Expressions.UbiExpression[] values = new Ubiquis.Kernel.Expressions.UbiExpression[this._paramInfo.Count];
			lock (this._paramInfo.SyncRoot) {
				bool done = false;
				// Text of length 2 or less, such as "()", has no arguments to parse; every
				// parameter then falls back to its default.
				if (popupParam != null && popupParam.Length > 2) {
					while (!done) {
						int searchStart = idxStart;
						idxEnd = popupParam.IndexOf(',', searchStart);
						int opening = popupParam.IndexOf('(', searchStart);

						// we cross a parameter which contains internal parameter that contains coma
						if (idxEnd != -1 && opening != -1 && opening < idxEnd) {
							searchStart = popupParam.IndexOf(')', searchStart) + 1;
							idxEnd = popupParam.IndexOf(',', searchStart);
						}

						// With no comma left, the argument runs to the next ')' and parsing stops
						// after it.
						if (idxEnd == -1) {
							idxEnd = popupParam.IndexOf(')', searchStart);
							done = true;
						}

						string toCompile = Ubiquis.Kernel.Core.UbiString.SubString(popupParam, idxStart, idxEnd).Trim();

						// An empty argument, as in "(, 2)", leaves values[k] null so the declared
						// default is used for that position, while k still advances.
						if (toCompile.Length > 0) {
							Ubiquis.Kernel.Expressions.UbiExpression arg = compileCtx.Compile(toCompile);
							values[k] = arg;
						}
						idxStart = idxEnd + 1;
						k++;
					}
				}

				// The conversion context is only needed when arguments are evaluated now instead
				// of being passed on as expressions, and the using block disposes it once all
				// parameters are registered.
				Ubiquis.Kernel.Meta.SbfContext sbfCtx = Ubiquis.Kernel.Meta.SbfContext.FromExpressionContext(ctx.EvalContext);
				using (sbfCtx) {
					for (int i = 0; i < this._paramInfo.Count; i++) {
						popupParam pp = (popupParam) this._paramInfo[i];
						// A call argument wins over the default from the parameters text; for
						// "id:0" called as "(42)", id is bound to the expression 42.
						Ubiquis.Kernel.Expressions.UbiExpression value = values[i] ?? pp.paramValue;

						// workaround for globals scripts parameters evaluation 
						if (this._evaluationMode == Valdaza.Kernel.Tags.Enum.ValdazaPopupEvaluationModeEnum.PARENT_RENDERING && _evaluationMode != null) {
							value = new Ubiquis.Kernel.Expressions.UbiConstantExpression(Ubiquis.Kernel.Core.UbiString.DefaultDomain, value.GetValue(sbfCtx, ctx.EvalContext.ThisObj));
						}
						// Each parameter is registered under this element's name or id plus its
						// declared name, in the order of _paramInfo.
						popupContext.RegisterPopupParam(popupElementName, pp.paramName, value);
					}
				}
			}
			return popupHandle;
		}

		/// <summary>
		/// Copies into the new popup context what the popup needs later: this element, whether its
		/// output is read only, its resource name, the forceNoReset flag and the caller's ThisObj.
		/// </summary>
		private void _initPopupContext(Valdaza.Kernel.Core.Render.RenderingContext ctx, Valdaza.Kernel.Tags.Render.Helpers.ValdazaSubSessionPopupContext popupContext) {
			Valdaza.Kernel.Core.Compiler.ProgCompileContext compileCtx = ctx.CompileContext;
			Valdaza.Kernel.Core.Compiler.ProgEvalContext evalCtx = ctx.EvalContext;

			popupContext.PopupObject = this;
			Valdaza.Kernel.Core.CoreElements.ValdazaElement outputControl = this.GetOutputControl(compileCtx, evalCtx);

			bool isReadOnly = false;
			// Only valdaza_formelement and valdaza_formelement_chained supply a read-only flag;
			// any other output control leaves the output writable, and having no output control at
			// all makes it read only.
			if (outputControl != null) {
				if (outputControl is valdaza_formelement) {
					isReadOnly = ((valdaza_formelement) outputControl).GetReadOnly(evalCtx);
				} else if (outputControl is valdaza_formelement_chained) {
					isReadOnly = ((valdaza_formelement_chained) outputControl).GetReadOnly(evalCtx);
				}
			} else {
				isReadOnly = true;
			}
			
			popupContext.PopupIsReadOnlyOutput = isReadOnly;
			popupContext.PopupResource = this.GetResourceSt(evalCtx);
			popupContext.ForceNoResetForm = this.GetForceNoReset(evalCtx);
			popupContext.ThisObj = evalCtx.ThisObj;
		}
		
		/// <summary>
		/// Adds nothing to the base rendering; the call is passed through with all arguments
		/// unchanged.
		/// </summary>
		public override Valdaza.Kernel.Core.Render.ValdazaRenderResult BeginRender(Valdaza.Kernel.Core.Render.RenderingContext ctx, Valdaza.Kernel.Core.Render.DeviceElement elm, Valdaza.Kernel.Core.Render.HostControl hostControl, Valdaza.Kernel.Core.Render.HostContainer parentHostContainer, bool contextChange) {
			return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
		}		
	}
}
