/*
 * Provides built-in methods that page scripts can call, plus two sub-session contexts: one for
 * popups and one for printing. Each method class registers its typed parameters in its
 * constructor. Its GetValuei reads those parameters from the SbfContext and casts the
 * ExpressionContext to ProgEvalContext to reach the session, compile context, render engine or
 * server. Several methods share session state: sub-section values keyed by strings, menu widget
 * state and the authorization flag. The popup context counts requests from its
 * InitContextAsMainContextTarget reset to decide whether state may need resetting. The print
 * context renders the current section or page with an onload print call.
 */
namespace Valdaza.Kernel.Tags.Render.Helpers
{
	using Ubiquis.Kernel.Core;
	using Ubiquis.Kernel.Meta;
	using Ubiquis.Kernel.Collections;
	using Valdaza.Kernel.Core.CoreElements;
	using Valdaza.Kernel.Core.Resource;
	using Valdaza.Kernel.Core.Render;
	using Valdaza.Kernel.Core.Server;
	using Valdaza.Kernel.Core.Globalization;
	using Valdaza.Kernel.Core.Compiler;
	//--------------------------------------------------
	internal sealed class RenderThisMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		/// <summary>
		/// Holds the name of the page resource to render.
		/// </summary>
		private Parameter _parameter;
		/// <summary>
		/// The object bound as 'this' while the page renders.
		/// </summary>
		private Parameter _thisObjParameter;
		/// <summary>
		/// The type pushed onto the compile context's this-type stack during the render.
		/// </summary>
		private Parameter _thisTypeParameter;
		//----------------------------------
		public RenderThisMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "RenderThis", "void")
		{
			// The resource name is typed as a string; the object and type to bind are typed as
			// plain objects.
			_parameter = CreateParameter(context, "resource", UbiString.DefaultDomain);
			_thisObjParameter = CreateParameter(context, "thisObj", Ubiquis.Kernel.Domains.UbiCSharpObject.ObjectDomain);
			_thisTypeParameter = CreateParameter(context, "thisType", Ubiquis.Kernel.Domains.UbiCSharpObject.ObjectDomain);
			// There is no script body; the GetValuei override below supplies the behavior.
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			// The cast to string accepts null but throws InvalidCastException if the argument
			// holds any other type.
			string resname = (string)_parameter.GetValue(context);
			object thisObject = _thisObjParameter.GetValue(context);
			object thisType = _thisTypeParameter.GetValue(context);

			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			ProgCompileContext cc = pc.CompileContext;

			// The type goes on the compile context and the object on the eval context before the
			// page is looked up, so expressions in the page see them as 'this'.
			cc.PushThisType(thisType);
			pc.PushThis(thisObject);

			try
			{
				// The lookup asks for a page resource by name; a result of any other element type
				// is rejected just below with an error tied to this call's file position.
				ValdazaElement element = ValdazaRenderChainedElement.GetResource(pc.CompileContext, pc, resname, ValdazaResourceStrings.PAGE_RESOURCE, true, null);
				if (!(element is valdaza_page))
					throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_RENDER_BAD_ELEMENT, _filePosition);
				
				// The element is cast first to valdaza_page, then to ValdazaRenderElement, because
				// the engine renders render elements.
				pc.RenderingContext.RenderEngine.Render(pc.RenderingContext, (ValdazaRenderElement) (valdaza_page) element);
			}
			finally
			{
				// Pops run in the reverse order of the pushes and sit in finally, so both stacks
				// stay balanced even when the lookup or render throws.
				pc.PopThis();
				cc.PopThisType();
			}

			// Declared as void, so the evaluation result is always null.
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class ResetSessionVariablesMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		public ResetSessionVariablesMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "ResetSessionVariables", "void")
		{
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// All of the work is delegated to the session; nothing is read from parameters.
			pc.Session.ResetSessionVariables();
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class AbandonMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		public AbandonMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "Abandon", "void")
		{
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// The session is marked unauthorized first, and only then does the connector abandon
			// it.
			pc.Session.IsAuthorized = false;
			pc.Session.ValdazaConnector.AbandonSession();
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class MailCurrentPageMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _from;
		private Parameter _to;
		//----------------------------------
		public MailCurrentPageMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "MailCurrentPage", "void")
		{
			_from = CreateParameter(context, "from", UbiString.DefaultDomain);
			_to = CreateParameter(context, "to", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			string from = (string)_from.GetValue(context);
			string to = (string)_to.GetValue(context);
			// The cast fixes the third argument's type as string, selecting the three-argument
			// overload with a null value.
			ValdazaServer.Server.ProcessMailRequest(from, to, (string)null);
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class MailPageMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{

		private Parameter _from;
		private Parameter _to;
		private Parameter _cc;
		private Parameter _icc;
		private Parameter _subject;
		private Parameter _page;
		//----------------------------------
		public MailPageMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "MailPage", "void")
		{
			// Six string parameters are created, and all of them are passed through unchanged to
			// the mail request.
			_from = CreateParameter(context, "from", UbiString.DefaultDomain);
			_to = CreateParameter(context, "to", UbiString.DefaultDomain);
			_cc = CreateParameter(context, "cc", UbiString.DefaultDomain);
			_icc = CreateParameter(context, "icc", UbiString.DefaultDomain);
			_subject = CreateParameter(context, "subject", UbiString.DefaultDomain);
			_page = CreateParameter(context, "page", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			string from = (string)_from.GetValue(context);
			string to = (string)_to.GetValue(context);
			string cc = (string)_cc.GetValue(context);
			string icc = (string)_icc.GetValue(context);
			string subject = (string)_subject.GetValue(context);
			string page = (string)_page.GetValue(context);
			// Arguments go in the order from, to, cc, icc, subject, page; a non-string parameter
			// value fails at the casts above.
			ValdazaServer.Server.ProcessMailRequest(from, to, cc, icc, subject, page);
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class GetSubSectionMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _subSectionName;
		//----------------------------------
		public GetSubSectionMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "GetSubSection", "string")
		{
			// Script callers supply the sub-section key as a string.
			_subSectionName = CreateParameter(context, "subSectionName", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			string subsectionname = (string)_subSectionName.GetValue(context);
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// Reads from the same session store that SetSubSection, GetTabView and SetTabView use.
			return pc.Session.GetSubSection(subsectionname);
		}
	}
	//--------------------------------------------------
	internal sealed class SetSubSectionMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _subSectionName;
		private Parameter _subSectionVal;
		//----------------------------------
		public SetSubSectionMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "SetSubSection", "void")
		{
			_subSectionName = CreateParameter(context, "subSectionName", UbiString.DefaultDomain);
			_subSectionVal = CreateParameter(context, "subSectionVal", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			string subsectionname = (string)_subSectionName.GetValue(context);
			string subsectionval = (string)_subSectionVal.GetValue(context);
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// The key is used exactly as given; compare SetTabView, which prefixes it with the
			// page and section.
			pc.Session.SetSubSection(subsectionname, subsectionval);
			return null;
		}
	}
	//--------------------------------------------------
	internal sealed class GetCurrentSelectMenuNode : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		/// <summary>
		/// The name of the menu widget whose state is queried.
		/// </summary>
		private Parameter _menuName;

		//----------------------------------
		public GetCurrentSelectMenuNode(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "GetCurrentSelectMenuNode", "string")
		{
			_body = null;
			_menuName = CreateParameter(context, "menuName", UbiString.DefaultDomain);
		}
		//-------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ValdazaSession session = ((ProgEvalContext)context.ExpressionContext).Session;
			string menuName = (string)_menuName.GetValue(context);
			// Widget state is looked up by menu name with an empty third argument.
			ValdazaState state = session.StateManager.GetWidgetState(session.RenderingContext, menuName, "");
			// A left menu reports its selected node and a strip menu its selected tab; any other
			// state type, or null, yields an empty string.
			if (state is Valdaza.Kernel.Tags.Menu.Helpers.ValdazaLeftMenuExtState)
			{
				return ((Valdaza.Kernel.Tags.Menu.Helpers.ValdazaLeftMenuExtState) state).SelectNode;
			}
			else if (state is Valdaza.Kernel.Tags.Menu.Helpers.ValdazaStripMenuExtState)
			{
				return ((Valdaza.Kernel.Tags.Menu.Helpers.ValdazaStripMenuExtState) state).SelectTab;
			}
			return "";
		}

	}
	//--------------------------------------------------
	internal sealed class SetCurrentSelectMenuNode : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _menuName;
		private Parameter _nodeId;

		//----------------------------------
		public SetCurrentSelectMenuNode(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "SetCurrentSelectMenuNode", "string")
		{
			_body = null;
			_menuName = CreateParameter(context, "menuName", UbiString.DefaultDomain);
			_nodeId = CreateParameter(context, "nodeId", UbiString.DefaultDomain);
		}
		//-------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ValdazaSession session = ((ProgEvalContext)context.ExpressionContext).Session;
			string menuName = (string)_menuName.GetValue(context);
			// State is fetched by menu name before the node id is read; both come from the current
			// call's parameters.
			ValdazaState state = session.StateManager.GetWidgetState(session.RenderingContext, menuName, "");

			string nodeId = (string)_nodeId.GetValue(context);
			

			// If the state is neither menu type, nothing is changed.
			if (state is Valdaza.Kernel.Tags.Menu.Helpers.ValdazaLeftMenuExtState)
			{
				// Only the left menu receives an encoded node id; the strip menu below stores the
				// raw value.
				nodeId = Valdaza.Kernel.Tools.StringHelpers.StringEncoder.EncodeName(nodeId);
				Valdaza.Kernel.Tags.Menu.Helpers.ValdazaLeftMenuExtState menu = (Valdaza.Kernel.Tags.Menu.Helpers.ValdazaLeftMenuExtState) state;
				// A menu that allows only one open node closes the currently open one before the
				// new node is selected.
				if (!menu.IsMultiOpen)
				{
					menu.CloseOpenNode();
				}
				menu.SelectNode = nodeId;
				// Besides being selected, the node is marked open, so its branch shows expanded.
				menu.SetIsOpen(nodeId, true);
			}
			else if (state is Valdaza.Kernel.Tags.Menu.Helpers.ValdazaStripMenuExtState)
			{
				((Valdaza.Kernel.Tags.Menu.Helpers.ValdazaStripMenuExtState) state).SelectTab = nodeId;
			}
			return "";
		}

	}
	//--------------------------------------------------
	internal sealed class GetTabViewMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _tabViewName;
		//----------------------------------
		public GetTabViewMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "GetTabView", "string")
		{
			// The script-level parameter is named subSectionName, even though it holds the tab
			// view name.
			_tabViewName = CreateParameter(context, "subSectionName", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// The key is composed as page.section.tabview; for example, page "Home", section
			// "Main" and tab "T1" give "Home.Main.T1". A null section concatenates as empty,
			// giving "Home..T1".
			string subsectionname = pc.Session.CurrentPageName + "." + pc.Session.CurrentSection + "." + (string)_tabViewName.GetValue(context);
			return pc.Session.GetSubSection(subsectionname);
		}
	}
	//--------------------------------------------------
	internal sealed class SetTabViewMethod : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _tabViewName;
		private Parameter _subSectionVal;
		//----------------------------------
		public SetTabViewMethod(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "SetTabView", "void")
		{
			_tabViewName = CreateParameter(context, "subSectionName", UbiString.DefaultDomain);
			_subSectionVal = CreateParameter(context, "subSectionVal", UbiString.DefaultDomain);
			_body = null;
		}
		//----------------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ProgEvalContext pc = (ProgEvalContext)context.ExpressionContext;
			// Builds the same composed key as GetTabView, so a value set here is read back there
			// for the same page and section.
			string subsectionname = pc.Session.CurrentPageName + "." + pc.Session.CurrentSection + "." + (string)_tabViewName.GetValue(context);
			string subsectionval = (string)_subSectionVal.GetValue(context);
			pc.Session.SetSubSection(subsectionname, subsectionval);
			return null;
		}
	}

	//--------------------------------------------------
	internal sealed class GetActionFromItem : Valdaza.Kernel.Tags.Progs.Scripting.MethodDeclaration
	{
		private Parameter _resourceName;
		private Parameter _itemName;

		//----------------------------------
		public GetActionFromItem(Valdaza.Kernel.Tags.Progs.Scripting.ScriptExpression parent, ProgCompileContext context)
			: base(null, parent, 0, context, "GetActionFromItem", "string")
		{
			_body = null;
			_resourceName = CreateParameter(context, "resourceName", UbiString.DefaultDomain);
			_itemName = CreateParameter(context, "itemName", UbiString.DefaultDomain);
		}
		//-------------------------
		protected override object GetValuei(SbfContext context, object thisObj)
		{
			ValdazaSession session = ((ProgEvalContext)context.ExpressionContext).Session;
			string resourceName = (string)_resourceName.GetValue(context);
			string itemName = (string)_itemName.GetValue(context);
			// The resource is looked up in the "menu" category by name.
			ValdazaResource res = session.Site.GetResource("menu", resourceName);
			// The named child must be a ValdazaRenderActionElement; any other child type fails the
			// cast with InvalidCastException.
			ValdazaRenderActionElement item = (ValdazaRenderActionElement) ((ValdazaElement) res).GetChild(itemName);
			return item.Action;
		}

	}

	//--------------------------------------------------
	public class ValdazaSubSessionPopupContext : ValdazaSubSessionContext
	{
		/// <summary>
		/// The popup tag that GenerateOutput renders; it must be set through PopupObject before
		/// output is generated.
		/// </summary>
		private valdaza_includepopup _popupObject;
		/// <summary>
		/// Counts requests since the last InitContextAsMainContextTarget; MayNeedResetState and
		/// PopupIsNotFirstOpen read it.
		/// </summary>
		private int _popupRenderCount;
		private string _popupResult;
		private string _popupResource;
		/// <summary>
		/// Captured once from the request, then kept for later requests.
		/// </summary>
		private string _popupSourceValue;
		private string _popupOutputValue;
		/// <summary>
		/// Expressions registered for popup parameters, keyed by parameter name.
		/// </summary>
		private UbiHashtable _popupParam;
		private bool         _popupIsReadOnlyOutput;
		//----------------------------------
		public ValdazaSubSessionPopupContext()
		{
			Init();
		}
		//-------------------------------------
		public void Init()
		{
			// Replaces the table, so calling Init again drops every registered parameter.
			_popupParam = new UbiHashtable();
		}
		//-------------------------------------
		public void RegisterPopupParam(string popupName, string paramName, Ubiquis.Kernel.Expressions.UbiExpression exp)
		{
			// The key is the parameter name alone, so registering the same name again replaces the
			// earlier expression, whatever popupName is.
			_popupParam[paramName] = exp;
		}
		//-------------------------------------
		public Ubiquis.Kernel.Expressions.UbiExpression GetPopupParam(string popupName, string paramName)
		{
			return (Ubiquis.Kernel.Expressions.UbiExpression) _popupParam[paramName];
		}
		//-------------------------------------
		public override void InitRequestProcessing(ValdazaSession session, ValdazaConnector req)
		{
			// Runs once per request handled by this context.
			_popupRenderCount++;
		}
		//-------------------------------------
		public override void DispatchRequestAction(ValdazaSession session, ValdazaConnector req)
		{
			// Each value is captured only while still null, so the first request that carries the
			// argument sets it and later requests do not overwrite it.
			if (_popupSourceValue == null)
				_popupSourceValue = req.StringArg("__valdaza_popupSourceValue", null);

			if (_popupOutputValue == null)
				_popupOutputValue = req.StringArg("__valdaza_popupOutputValue", null);
		}
		/// <summary>
		/// Pushes ThisObj, when set, so the popup's title and body evaluate against it.
		/// </summary>
		public override void GenerateOutput(RenderingContext ctx)
		{
			ProgEvalContext pc = ctx.EvalContext;
			if (base.ThisObj != null)
			{
				ctx.EvalContext.PushThis(base.ThisObj);
			}
			string title = _popupObject.GetTitle(pc);
			string name = this._popupObject.GetNameOrId(pc);
			// A title is URL-encoded before it becomes the title meta; the fallback name is added
			// unencoded.
			if (title != null)
				ctx.AddMeta("title", UbiString.UrlEncode(title));
			else if (name != null)
				ctx.AddMeta("title", name);
			try
			{
				_popupObject.BeginRenderPopup(ctx);
			}
			finally
			{
				// Pops only when a push happened, mirroring the condition above.
				if (base.ThisObj != null)
				{
					ctx.EvalContext.PopThis();
				}
			}
		}

		//-------------------------------------
		public override bool MayNeedResetState()
		{
			// Traced from a reset: the count is 0, the first request makes it 1 and this returns
			// true, the second makes it 2 and this returns false. A null popup always gives false.
			if (_popupObject != null && _popupRenderCount < 2)
				return true;
			else
				return false;
		}
		//-------------------------------------
		public void Clean()
		{
			// Dropping the popup object also makes MayNeedResetState return false.
			_popupObject = null;
		}
		//-------------------------------------
		public override string ForceSection
		{
			get
			{
				// Forces the section to the popup resource, which is null until PopupResource is
				// set.
				return this._popupResource;
			}
		}

		//-------------------------------------
		public string PopupResource
		{
			get
			{
				return _popupResource;
			}
			set
			{
				_popupResource = value;
			}
		}

		//-------------------------------------
		public override bool IgnoreActionTick
		{
			get
			{
				// Always true for popups; the print context returns false.
				return true;
			}
		}
		//-------------------------------------
		public string PopupResult
		{
			get
			{
				return _popupResult;
			}
		}
		//-------------------------------------
		public string PopupSourceValue
		{
			get
			{
				return _popupSourceValue;
			}
		}
		//-------------------------------------
		public string PopupOutputValue
		{
			get
			{
				return _popupOutputValue;
			}
		}

		public bool PopupIsReadOnlyOutput
		{
			get
			{
				return _popupIsReadOnlyOutput;
			}
			set
			{
				_popupIsReadOnlyOutput = value;
			}
		}
		//-------------------------------------
		public valdaza_includepopup PopupObject
		{
			get
			{
				return _popupObject;
			}
			set
			{
				_popupObject = value;
			}
		}
		//-------------------------------------
		public override void InitContextAsMainContextTarget()
		{
			// Restarts the request count that the first-open checks depend on.
			_popupRenderCount = 0;
		}
		//-------------------------------------
		public bool PopupIsNotFirstOpen
		{
			get
			{
				// True from the second request after a reset onward.
				return _popupRenderCount > 1;
			}
		}

		//-------------------------------------
		public override bool SupportOutputGeneration()
		{
			// Declares that this context generates output itself, through GenerateOutput.
			return true;
		}

		//-------------------------------------
		public override bool MayChained()
		{
			// Allows this context to be chained.
			return true;
		}

		//-------------------------------------
		public override void BeginRender(Valdaza.Kernel.Core.Render.RenderingContext ctx)
		{
		}
		//-------------------------------------
		public override void EndRender(Valdaza.Kernel.Core.Render.RenderingContext ctx)
		{
		}
	}


	//--------------------------------------------------
	public class ValdazaSubSessionPrintContext : ValdazaSubSessionContext
	{
			/// <summary>
			/// Holds no state, so the request hooks below have nothing to initialize.
			/// </summary>
			public ValdazaSubSessionPrintContext()
		{
		}

		//-------------------------------------
		public override void InitRequestProcessing(ValdazaSession session, ValdazaConnector req)
		{
		}
		//-------------------------------------
		public override void DispatchRequestAction(ValdazaSession session, ValdazaConnector req)
		{
		}
		//-------------------------------------
		public override void InitContextAsMainContextTarget()
		{
		}
		//-------------------------------------
		public override void GenerateOutput(RenderingContext ctx)
		{
			ValdazaSession ss = ctx.Session;
			
			// Prints the current section, or the current page name when no section is set.
			string res = ss.CurrentSection;
			if (res == null)
				res = ss.CurrentPageName;
			ValdazaResource page = ss.GetPage(res);
			// A name that resolves to no page stops printing with an exception before any output
			// is produced.
			if (page == null)
				throw new UbiException("internal error, can't find resource");
			
			
			// Sets the title meta to a fixed printing message.
			ctx.AddMeta("title", "Printing ...");
			RenderEngine engine = ctx.RenderEngine;

			ScriptManager scriptManager = ctx.ScriptManager;
			// Registers a window onload handler that calls window.print(), so the print dialog
			// opens after the rendered page loads.
			scriptManager.RegisterGlobalEvent("window", "onload", "", "window.print();");

			// The page resource is cast to a render element and rendered through the context's
			// engine.
			engine.Render(ctx, (ValdazaRenderElement) page);
		}

		//-------------------------------------
		public override bool MayChained()
		{
			return true;
		}
		//-------------------------------------
		public override bool MayNeedResetState()
		{
			// Always false; printing never asks for a state reset.
			return false;
		}
		//-------------------------------------
		public void Clean()
		{
		}
		//-------------------------------------
		public override string ForceSection
		{
			get
			{
				// Always null, so printing forces no section.
				return null;
			}
		}
		//-------------------------------------
		public override bool IgnoreActionTick
		{
			get
			{
				// Always false, unlike the popup context.
				return false;
			}
		}

		//-------------------------------------
		public override bool SupportOutputGeneration()
		{
			return true;
		}

		//-------------------------------------
		public override void BeginRender(Valdaza.Kernel.Core.Render.RenderingContext ctx)
		{
		}
		//-------------------------------------
		public override void EndRender(Valdaza.Kernel.Core.Render.RenderingContext ctx)
		{
		}

	}

}
