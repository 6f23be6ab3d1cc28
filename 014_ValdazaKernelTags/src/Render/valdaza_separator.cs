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
	/// A separator line between elements.
	/// </summary>
	public class valdaza_separator : ValdazaRenderElement
	{
		public static Factory FACTORY = new Factory("valdaza_separator", "separator", "valdaza-render", typeof(valdaza_separator));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderElement.Factory
		{

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_separator(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		public valdaza_separator(object parent)
			: base(FACTORY, parent)
		{
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			return result;
		}
	}
}
