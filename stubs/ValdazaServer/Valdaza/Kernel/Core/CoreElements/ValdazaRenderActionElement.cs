// Stand-in for the server's element with an action (destination, target, on-click).
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class ValdazaRenderActionElement : ValdazaRenderElement
	{
		public new class Factory : ValdazaRenderElement.Factory
		{
			public readonly UbiValdazaProperty ActionProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ActionProperty = new UbiValdazaProperty(this, "action", "action", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
			}
		}

		private object _action;
		private object _target;
		private object _toolTip;
		private object _onClick;

		public ValdazaRenderActionElement(Factory factory, object parent) : base(factory, parent) { }

		public string Action { get { return Format(_action); } set { _action = Parse(value); } }
		public string Target { get { return Format(_target); } set { _target = Parse(value); } }

		public ValdazaResource ParentResource
		{
			get
			{
				for (object p = Parent; p != null; p = p is ValdazaElement ? ((ValdazaElement) p).Parent : null)
					if (p is ValdazaResource) return (ValdazaResource) p;
				return null;
			}
		}

		public ValdazaActionModeEnum GetActionMode() { return ValdazaActionModeEnum.DEFAULT; }
		public string GetDestination(ProgEvalContext ctx) { return GetStringValue(_action, ctx); }
		public string GetActionResult(ProgEvalContext ctx) { return GetStringValue(_action, ctx); }
		public string GetTarget(ProgEvalContext ctx) { return GetStringValue(_target, ctx); }
		public string GetToolTip(ProgEvalContext ctx) { return GetStringValue(_toolTip, ctx); }
		public string GetOnClick(ProgEvalContext ctx) { return GetStringValue(_onClick, ctx); }
		public virtual string GetDefaultAjaxTarget(ProgEvalContext evalCtx) { return null; }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_action = Compile("action", _action, compileContext);
			_target = Compile("target", _target, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			return base.PropagateOperationToExpression(operation, parameter) && operation.ApplyTo(GetExpression(_action), parameter)
				&& operation.ApplyTo(GetExpression(_target), parameter);
		}
	}
}
