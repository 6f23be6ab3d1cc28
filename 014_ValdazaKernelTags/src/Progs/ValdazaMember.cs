/*
 * Abstract base for prog elements that add members to a Script rather than statements to a block.
 * Its Factory is abstract and throws on CreateObject, so only concrete subclasses are created.
 * Each subclass supplies BuildMember, and compilation and operation propagation pass straight to
 * ValdazaComponent.
 */
#region Using Directives

using System;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

#endregion

namespace Valdaza.Kernel.Tags.Progs
{
	using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
	#region ValdazaMember
	/// <summary>
	/// Summary description for ValdazaMember.
	/// </summary>
	public abstract class ValdazaMember: ValdazaComponent
	{
		public static ValdazaMember.Factory FACTORY  = new ValdazaMember.Factory("ValdazaMember","member","valdaza-prog",typeof(ValdazaMember));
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
		#region Build
		/// <summary>
		/// Called with the script being built, so that a subclass can register its property or
		/// method there.
		/// </summary>
		public abstract void BuildMember(Script script, ProgCompileContext context);

		#endregion






		public ValdazaMember(Factory factory, object parent) : base(factory, parent)
		{
		}
		#region Compile
		/// <summary>
		/// Adds no compile step of its own; everything is done by ValdazaComponent.
		/// </summary>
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
		#endregion
	}
	#endregion
}
