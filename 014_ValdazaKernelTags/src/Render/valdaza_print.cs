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
	/// A link that prints the page.
	/// </summary>
	public class valdaza_print : ValdazaRenderActionElement
	{
		public static Factory FACTORY = new Factory("valdaza_print", "print", "valdaza-render", typeof(valdaza_print));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderActionElement.Factory
		{
			public readonly UbiValdazaProperty PromptProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.EXPRESSION);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_print(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		private object _prompt;

		public valdaza_print(object parent)
			: base(FACTORY, parent)
		{
		}

		protected valdaza_print(Factory factory, object parent)
			: base(factory, parent)
		{
		}

		public string Prompt
		{
			get { return Format(_prompt); }
			set { _prompt = ValdazaElement.Parse(value); }
		}

		public string GetPrompt(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_prompt, evalCtx); }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_prompt = ValdazaElement.Compile("valdaza_print@prompt", _prompt, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo(ValdazaElement.GetExpression(_prompt), parameter);
			return result;
		}
	}
}
