using System;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
namespace Valdaza.Kernel.Tags.Render
{
	/// <summary>
	/// A bar showing a value between 0 and a maximum.
	/// </summary>
	public class valdaza_progressbar : ValdazaRenderElement
	{
		public static Factory FACTORY = new Factory("valdaza_progressbar", "progressbar", "valdaza-render", typeof(valdaza_progressbar));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderElement.Factory
		{
			public readonly UbiValdazaProperty ValueProperty;
			public readonly UbiValdazaProperty MaxProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiInteger.Int32Domain, ValdazaExpressionModeEnum.EXPRESSION);
				MaxProperty = new UbiValdazaProperty(this, "max", "max", UbiInteger.Int32Domain, ValdazaExpressionModeEnum.EXPRESSION);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_progressbar(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		private object _value;
		private object _max;

		public valdaza_progressbar(object parent)
			: base(FACTORY, parent)
		{
		}

		protected valdaza_progressbar(Factory factory, object parent)
			: base(factory, parent)
		{
		}

		public string Value
		{
			get { return Format(_value); }
			set { _value = ValdazaElement.Parse(value); }
		}

		public int GetValue(ProgEvalContext evalCtx) { return ValdazaElement.GetIntValue(_value, evalCtx); }

		public string Max
		{
			get { return Format(_max); }
			set { _max = ValdazaElement.Parse(value); }
		}

		public int GetMax(ProgEvalContext evalCtx) { return ValdazaElement.GetIntValue(_max, evalCtx); }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_value = ValdazaElement.Compile("valdaza_progressbar@value", _value, compileContext);
			_max = ValdazaElement.Compile("valdaza_progressbar@max", _max, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_max), parameter);
			return result;
		}
	}
}
