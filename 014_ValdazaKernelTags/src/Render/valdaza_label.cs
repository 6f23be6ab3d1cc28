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
	/// A text, optionally a link to a destination, with mouse-over and mouse-out scripts.
	/// </summary>
	public class valdaza_label : ValdazaRenderActionElement
	{
		public static Factory FACTORY = new Factory("valdaza_label", "label", "valdaza-render", typeof(valdaza_label));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderActionElement.Factory
		{
			public readonly UbiValdazaProperty PromptProperty;
			public readonly UbiValdazaProperty DestinationProperty;
			public readonly UbiValdazaProperty OnMouseOverProperty;
			public readonly UbiValdazaProperty OnMouseOutProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
				DestinationProperty = new UbiValdazaProperty(this, "destination", "destination", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
				OnMouseOverProperty = new UbiValdazaProperty(this, "onMouseOver", "onMouseOver", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
				OnMouseOutProperty = new UbiValdazaProperty(this, "onMouseOut", "onMouseOut", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_label(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		private object _prompt;
		private object _destination;
		private object _onMouseOver;
		private object _onMouseOut;

		public valdaza_label(object parent)
			: base(FACTORY, parent)
		{
		}

		public string Prompt
		{
			get { return Format(_prompt); }
			set { _prompt = ValdazaElement.Parse(value); }
		}

		public string Destination
		{
			get { return Format(_destination); }
			set { _destination = ValdazaElement.Parse(value); }
		}

		public string OnMouseOver
		{
			get { return Format(_onMouseOver); }
			set { _onMouseOver = ValdazaElement.Parse(value); }
		}

		public string OnMouseOut
		{
			get { return Format(_onMouseOut); }
			set { _onMouseOut = ValdazaElement.Parse(value); }
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_prompt = ValdazaElement.Compile("valdaza_label@prompt", _prompt, compileContext);
			_destination = ValdazaElement.Compile("valdaza_label@destination", _destination, compileContext);
			_onMouseOver = ValdazaElement.Compile("valdaza_label@onMouseOver", _onMouseOver, compileContext);
			_onMouseOut = ValdazaElement.Compile("valdaza_label@onMouseOut", _onMouseOut, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_prompt), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_destination), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_onMouseOver), parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_onMouseOut), parameter);
			return result;
		}
	}
}
