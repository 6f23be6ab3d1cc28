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
	/// A region of a layout: background colour, style class, size and stretch.
	/// </summary>
	public class valdaza_region : ValdazaRenderContainerElement
	{
		public static Factory FACTORY = new Factory("valdaza_region", "region", "valdaza-render", typeof(valdaza_region));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderContainerElement.Factory
		{
			public readonly UbiValdazaProperty BgColorProperty;
			public readonly UbiValdazaProperty StyleClassProperty;
			public readonly UbiValdazaProperty StretchProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				BgColorProperty = new UbiValdazaProperty(this, "bgColor", "bgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
				StyleClassProperty = new UbiValdazaProperty(this, "styleClass", "styleClass", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
				StretchProperty = new UbiValdazaProperty(this, "stretch", "stretch", UbiBoolean.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_region(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		private object _bgColor;
		private object _styleClass;
		private object _stretch;

		public valdaza_region(object parent)
			: base(FACTORY, parent)
		{
		}

		public string BgColor
		{
			get { return Format(_bgColor); }
			set { _bgColor = ValdazaElement.Parse(value); }
		}

		public string GetBgColor(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_bgColor, evalCtx); }

		public string StyleClass
		{
			get { return Format(_styleClass); }
			set { _styleClass = ValdazaElement.Parse(value); }
		}

		public string GetStyleClass(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_styleClass, evalCtx); }

		public string Stretch
		{
			get { return Format(_stretch); }
			set { _stretch = ValdazaElement.Parse(value); }
		}

		public bool GetStretch(ProgEvalContext evalCtx) { return ValdazaElement.GetBooleanValue(_stretch, evalCtx); }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_bgColor = ValdazaElement.Compile("valdaza_region@bgColor", _bgColor, compileContext);
			_styleClass = ValdazaElement.Compile("valdaza_region@styleClass", _styleClass, compileContext);
			_stretch = ValdazaElement.Compile("valdaza_region@stretch", _stretch, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_bgColor), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_styleClass), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_stretch), parameter);
			return result;
		}
	}
}
