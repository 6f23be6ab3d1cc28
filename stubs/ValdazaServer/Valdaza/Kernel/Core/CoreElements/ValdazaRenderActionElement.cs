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
			public readonly UbiValdazaProperty DestinationProperty;
			public readonly UbiValdazaProperty TargetProperty;
			public readonly UbiValdazaProperty ToolTipProperty;
			public readonly UbiValdazaProperty OnClickProperty;
			public readonly UbiValdazaProperty ActionModeProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ActionProperty = new UbiValdazaProperty(this, "action", "action", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				DestinationProperty = new UbiValdazaProperty(this, "destination", "destination", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				TargetProperty = new UbiValdazaProperty(this, "target", "target", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				ToolTipProperty = new UbiValdazaProperty(this, "toolTip", "toolTip", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				OnClickProperty = new UbiValdazaProperty(this, "onClick", "onClick", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				ActionModeProperty = new UbiValdazaProperty(this, "actionMode", "actionMode", Ubiquis.Kernel.Domains.UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaActionModeEnum), true), ValdazaExpressionModeEnum.STATIC);
			}
		}

		private object _action;
		private object _destination;
		private object _target;
		private object _toolTip;
		private object _onClick;
		private ValdazaActionModeEnum? _actionMode;

		public ValdazaRenderActionElement(Factory factory, object parent) : base(factory, parent) { }

		public string Action { get { return Format(_action); } set { _action = Parse(value); } }
		public string Destination { get { return Format(_destination); } set { _destination = Parse(value); } }
		public string Target { get { return Format(_target); } set { _target = Parse(value); } }
		public string ToolTip { get { return Format(_toolTip); } set { _toolTip = Parse(value); } }
		public string OnClick { get { return Format(_onClick); } set { _onClick = Parse(value); } }
		public ValdazaActionModeEnum? ActionMode { get { return _actionMode; } set { _actionMode = value; } }

		public ValdazaResource ParentResource
		{
			get
			{
				for (object p = Parent; p != null; p = p is ValdazaElement ? ((ValdazaElement) p).Parent : null)
					if (p is ValdazaResource) return (ValdazaResource) p;
				return null;
			}
		}

		public ValdazaActionModeEnum GetActionMode() { return _actionMode ?? ValdazaActionModeEnum.DEFAULT; }
		public string GetDestination(ProgEvalContext ctx) { return GetStringValue(_destination, ctx); }
		public string GetActionResult(ProgEvalContext ctx) { return GetStringValue(_action, ctx); }
		public string GetTarget(ProgEvalContext ctx) { return GetStringValue(_target, ctx); }
		public string GetToolTip(ProgEvalContext ctx) { return GetStringValue(_toolTip, ctx); }
		public string GetOnClick(ProgEvalContext ctx) { return GetStringValue(_onClick, ctx); }
		public virtual string GetDefaultAjaxTarget(ProgEvalContext evalCtx) { return null; }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_action = Compile("action", _action, compileContext);
			_destination = Compile("destination", _destination, compileContext);
			_target = Compile("target", _target, compileContext);
			_toolTip = Compile("toolTip", _toolTip, compileContext);
			_onClick = Compile("onClick", _onClick, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			return base.PropagateOperationToExpression(operation, parameter) && operation.ApplyTo(GetExpression(_action), parameter)
				&& operation.ApplyTo(GetExpression(_destination), parameter) && operation.ApplyTo(GetExpression(_target), parameter)
				&& operation.ApplyTo(GetExpression(_toolTip), parameter) && operation.ApplyTo(GetExpression(_onClick), parameter);
		}
	}
}
