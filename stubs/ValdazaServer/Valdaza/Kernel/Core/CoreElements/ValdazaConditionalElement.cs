// Stand-in for the server's element with a condition attribute.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class ValdazaConditionalElement : ValdazaElement
	{
		public new class Factory : ValdazaElement.Factory
		{
			public readonly UbiValdazaProperty ConditionProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ConditionProperty = new UbiValdazaProperty(this, "condition", "condition", UbiBoolean.DefaultDomain, ValdazaExpressionModeEnum.Expression);
			}
		}

		private object _condition;

		public ValdazaConditionalElement(Factory factory, object parent) : base(factory, parent) { }

		public string Condition { get { return Format(_condition); } set { _condition = Parse(value); } }

		public bool GetConditionResult(ProgEvalContext ctx) { return _condition == null || GetBooleanValue(_condition, ctx, true); }

		public bool GetConditionResult(RenderingContext ctx) { return GetConditionResult(ctx.EvalContext); }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_condition = Compile("condition", _condition, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			return base.PropagateOperationToExpression(operation, parameter) && operation.ApplyTo(GetExpression(_condition), parameter);
		}
	}
}
