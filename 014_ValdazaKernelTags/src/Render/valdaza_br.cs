//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
// Valdaza persistent class: Br
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------

using System;
using System.Security.Cryptography;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;

using Sage.Shared.Core;

using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;

//------------------------------------------------------------------------------
namespace Valdaza.Kernel.Tags.Render
{
	/// <summary>
	/// Concrete element for the br tag with no properties of its own; everything else comes from
	/// valdaza_linebreak. Its constructor hands the br FACTORY to the linebreak constructor, so
	/// each br element carries the br factory.
	/// </summary>
	public sealed class valdaza_br : valdaza_linebreak
	{
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		//------------------------  HKCG GENERATED  ----------------------------
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : valdaza_linebreak.Factory
		{
			/// <summary>
			/// The nested Factory and the static FACTORY use new to hide linebreak's members of the
			/// same name. So valdaza_br.FACTORY is the br factory, while linebreak's stays
			/// separate.
			/// </summary>
			public Factory(string name,
				string valdazaTagName,
				string valdazaTagPrefix,
				Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}

			/// <summary>
			/// Overrides linebreak's CreateObject, which throws; this override is what makes br
			/// instances creatable.
			/// </summary>
			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_br(parent);
			}

			/// <summary>
			/// Same edit flag as linebreak's factory. This factory differs from it only in
			/// IsAbstract and CreateObject.
			/// </summary>
			public override bool IsEditEnabled
			{
				get { 
					// modify this to true to enable display in render notepad
					return true; 
				}
			}
            /// <summary>
            /// Returns false here in place of the true reported by linebreak's factory.
            /// </summary>
            public override bool IsAbstract
            {
                get
                {
					// modify this to true if you don't want it to be instanciable
					return false;
                }
            }
		}

		//--------------------------------------------------------------------------
		public static new Factory FACTORY = new Factory("valdaza_br",
			"br","valdaza-render", typeof(valdaza_br));
		//--------------------------------------------------------------------------

		public valdaza_br(object parent) : base(FACTORY,
			parent)
		{
		}

		//--------------------------------------------------------------------------
		// CompileExpression
		//--------------------------------------------------------------------------
		protected override void CompileExpression(
			ProgCompileContext compileContext)
		{
			// There is nothing beyond the base to compile, since br declares no properties.
			base.CompileExpression(compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation,
			UbiOperationParameter parameter)
		{
			// Only the base result counts, because br has no expression of its own to apply the
			// operation to.
			bool res = true;
			res = res && base.PropagateOperationToExpression(operation, parameter);
			return res;
		}
	}
}
