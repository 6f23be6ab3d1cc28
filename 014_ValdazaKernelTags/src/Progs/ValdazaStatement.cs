/*
 * Abstract base for prog elements that become statements of a Block. Its abstract factory throws
 * on CreateObject, so only concrete subclasses such as the assign and eval elements are created.
 * Each subclass implements BuildStatement, which ValdazaComponent.BuildBlock calls for every
 * statement child in order.
 */
#region Using Directives

using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Tags.Progs.Scripting;

#endregion

namespace Valdaza.Kernel.Tags.Progs
{
	#region ValdazaStatement
	/// <summary>
	/// Summary description for ValdazaStatement.
	/// </summary>
	public abstract class ValdazaStatement: ValdazaComponent
	{
		public static ValdazaStatement.Factory FACTORY = new ValdazaStatement.Factory("ValdazaStatement", "statement", "valdaza-prog", typeof(ValdazaStatement));

		#region Factory

		public class Factory : ValdazaComponent.Factory
		{
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}
			public override bool IsAbstract
			{
				get
				{
					return true; 
				}
			}
			public override bool IsEditEnabled
			{
				get
				{
					return false; 
				}
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				throw new UbiException(" class");
			}

		}
		#endregion

		public ValdazaStatement(Factory factory, object parent) : base(factory, parent)
		{
		}
		#region Build

		/// <summary>
		/// Each implementation adds its own runtime statement for the given parent block, using the
		/// compile context when it needs it.
		/// </summary>
		internal abstract void BuildStatement(Block parent, ProgCompileContext context);

		#endregion

		#region Compile
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
		}

		/// <summary>
		/// Only forwards to the base; subclasses add their own expressions after this call.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			return result;
		}
		#endregion
	}
	#endregion
}
