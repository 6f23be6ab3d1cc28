/*
 * Completes valdaza_hr with a constructor that passes the static FACTORY, upcast to
 * ValdazaRenderElement.Factory, together with the parent to the base class. The compile and
 * operation hooks forward unchanged to the base, since hr holds no expressions of its own.
 */
using System.Drawing.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_hr: ValdazaRenderElement
	{
		//================================================================================
		//	CONSTRUCTORS
		//================================================================================

		public valdaza_hr(object parent): base((ValdazaRenderElement.Factory)FACTORY, parent) { }

		//================================================================================
		//	COMPILE
		//================================================================================

		protected override void CompileExpression(ProgCompileContext compileContext)
		{

			// No hr-specific expressions exist, so only the base class's compile step runs.
			base.CompileExpression(compileContext);
		}

		//================================================================================
		//	PropagateOperationToExpression
		//================================================================================

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// Seed for the && chain; with one term the result equals the base's return value.
			bool result = true;

			// Only the inherited expressions receive the operation.
			result = result && base.PropagateOperationToExpression(operation, parameter);

			// False only if the base reported a failure.
			return result;
		}
	}
}
