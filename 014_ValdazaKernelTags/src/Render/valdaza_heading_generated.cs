/*
 * Completes valdaza_heading by passing the static FACTORY to the base constructor and exposing the
 * heading's children as frames. The compile and operation-propagation overrides forward unchanged
 * to the base class, since the heading holds no expressions of its own. FrameCount, GetFrame(int)
 * and GetFrame(string) read the plain child list through ChildrenCount and GetChild, so frames are
 * the heading's children cast to IFrame.
 */
using System.Drawing.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Tags.Publications.Helpers;
using Valdaza.Kernel.Tags.Publications.Interface;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
	//##############################################################################################################
	public sealed partial class valdaza_heading: ValdazaRenderPublicationObject, IHeading
	{
		//================================================================================
		//	CONSTRUCTORS
		//================================================================================

		public valdaza_heading(object parent): base(FACTORY, parent) { }

		//================================================================================
		//	COMPILE
		//================================================================================

		protected override void CompileExpression(ProgCompileContext compileContext)
		{

			// Nothing heading-specific to compile; only the base class's expressions are
			// processed.
			base.CompileExpression(compileContext);
		}

		//================================================================================
		//	PropagateOperationToExpression
		//================================================================================

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// Seed for an && chain; with one term the outcome is exactly the base's return value.
			bool result = true;

			// Delegates to the base class, which decides whether the operation succeeded for the
			// inherited expressions.
			result = result && base.PropagateOperationToExpression(operation, parameter);

			// False means the base reported a failure applying the operation.
			return result;
		}
		//================================================================================
		//	SIMPLECONTENTS
		//================================================================================

		public int FrameCount { get { return ChildrenCount; } }
		/// <summary>
		/// Explicit cast: a child that is not an IFrame throws InvalidCastException, while a null
		/// child passes through as null.
		/// </summary>
		public IFrame GetFrame(int index) { return (IFrame)GetChild(index); }
		/// <summary>
		/// Name resolution is done by GetChild, and the same cast rule applies to its result.
		/// </summary>
		public IFrame GetFrame(string frameName) { return (IFrame)GetChild(frameName); }
	}
}
