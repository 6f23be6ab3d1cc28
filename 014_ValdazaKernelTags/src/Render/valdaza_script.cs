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
	/// Renders a script resource.
	/// </summary>
	public class valdaza_script : ValdazaRenderChainedElement
	{
		public static Factory FACTORY = new Factory("valdaza_script", "script", "valdaza-render", typeof(valdaza_script));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderChainedElement.Factory
		{

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_script(parent);
			}

			public override bool IsEditEnabled { get { return true; } }
			public override bool IsAbstract { get { return false; } }
		}

		public valdaza_script(object parent)
			: base(FACTORY, parent)
		{
		}

		public override string SubResourceType { get { return ValdazaResourceStrings.SCRIPT_RESOURCE; } }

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
