/*
 * Completes valdaza_group by wiring its constructor to the static FACTORY and exposing its
 * children as papers. The compile and operation-propagation hooks add nothing of their own and
 * forward straight to the base class. PaperCount, GetPaper(int) and GetPaper(string) all read the
 * ordinary child list through ChildrenCount and GetChild, so the papers are exactly this group's
 * children viewed as IPaper. DefaultPaper is a fixed name, "paper1", and is not looked up among
 * the children.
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
	public sealed partial class valdaza_group: ValdazaRenderPublicationObject, IGroup
	{
		//================================================================================
		//	SYMBOLES
		//================================================================================

		public string DefaultPaper { get { return "paper1"; } }

		//================================================================================
		//	CONSTRUCTORS
		//================================================================================

		public valdaza_group(object parent): base(FACTORY, parent) { }

		//================================================================================
		//	COMPILE
		//================================================================================

		protected override void CompileExpression(ProgCompileContext compileContext)
		{

			// The group carries no expressions of its own, so compiling it is only the base
			// class's work.
			base.CompileExpression(compileContext);
		}

		//================================================================================
		//	PropagateOperationToExpression
		//================================================================================

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			// Starting from true lets further "result && ..." terms be chained; with the single
			// term below the result is just the base's answer.
			bool result = true;

			// Because && short-circuits, a false from an earlier term would skip this call; here
			// it is the only term, so it always runs.
			result = result && base.PropagateOperationToExpression(operation, parameter);

			// True only if the base reported that the operation was applied successfully.
			return result;
		}
		//================================================================================
		//	SIMPLECONTENTS
		//================================================================================

		public int PaperCount { get { return ChildrenCount; } }
		/// <summary>
		/// An explicit cast: a child that does not implement IPaper throws InvalidCastException,
		/// while a null child comes back as null.
		/// </summary>
		public IPaper GetPaper(int index) { return (IPaper)GetChild(index); }
		/// <summary>
		/// Lookup by name is left to GetChild; the same cast rule applies to whatever child it
		/// returns.
		/// </summary>
		public IPaper GetPaper(string paperName) { return (IPaper)GetChild(paperName); }
	}
}
