/*
 * Completes valdaza_hidden with a constructor that hands the static FACTORY and the parent to
 * valdaza_formelement. The compile and operation hooks add no fields of their own and defer
 * entirely to the form-element base, so all of its behaviour is inherited.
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
	public sealed partial class valdaza_hidden: valdaza_formelement
	{
		//================================================================================
		//	CONSTRUCTORS
		//================================================================================

		public valdaza_hidden(object parent): base(FACTORY, parent) { }

		//================================================================================
		//	COMPILE
		//================================================================================

		protected override void CompileExpression(ProgCompileContext compileContext)
		{

			// The hidden tag declares no extra expressions; compiling it is entirely the base form
			// element's work.
			base.CompileExpression(compileContext);
		}

		//================================================================================
		//	PropagateOperationToExpression
		//================================================================================

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// Start value for an && chain, so the result is just the base's answer.
			bool result = true;

			// Only the base class's expressions receive the operation.
			result = result && base.PropagateOperationToExpression(operation, parameter);

			// True when the base applied the operation successfully.
			return result;
		}
	}
}
