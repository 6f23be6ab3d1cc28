/*
 * Shared base for prog elements that contain statements. Its Factory is abstract and refuses to
 * create objects, so only subclasses with their own factories are instantiated. BuildBlock walks
 * the children from a start index, checks that each is a ValdazaStatement, and asks it to build
 * itself into the given block. A child of any other kind stops the build with an
 * ERR_INVALID_ELEMENT error at this element's file position.
 */
#region Using Directives

using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Tags.Progs.Scripting;
using UbiDomain=Ubiquis.Kernel.Meta.UbiDomain;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Globalization;
using Valdaza.Kernel.Core.Resource;

#endregion

namespace Valdaza.Kernel.Tags.Progs
{
	#region ValdazaComponent
	/// <summary>
	/// Summary description for ValdazaComponent.
	/// </summary>
	public class ValdazaComponent: ValdazaElement
	{
		// The Factory Name must be the same as 
		// the element name(C#) but not the Java feature name !
		public static ValdazaComponent.Factory FACTORY  = new ValdazaComponent.Factory("ValdazaComponent","component","valdaza-prog",typeof(ValdazaComponent));

		#region Factory

		/// <summary>
		/// IsAbstract is true and CreateObject throws, so this factory only serves as a base for
		/// concrete element factories.
		/// </summary>
		public class Factory : ValdazaElement.Factory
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

		/// <summary>
		/// Takes the part of the runtime type name after its last dot. For a name with no dot, i is
		/// -1, so the start index is 0.
		/// </summary>
		public string tostring() {
			string s = GetType().Name;
			int i = s.LastIndexOf('.');
			return UbiString.SubString(s,i+1);
		}

		/// <summary>
		/// Throws instead of returning null, so callers can build every child without checking its
		/// type.
		/// </summary>
		private ValdazaStatement _getStatement(int i) {
			object item = GetChild(i);
			if (!(item is ValdazaStatement))
			{
				throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_INVALID_ELEMENT, item), ValdazaFilePosition);
			}
			return (ValdazaStatement)item;
		}

		#region Build
		/// <summary>
		/// Builds children from startIndex to the last child in order; with startIndex 1, the first
		/// child is left for the caller to handle.
		/// </summary>
		protected void BuildBlock(Block block, ProgCompileContext context, int startIndex)
		{
			for (int i = startIndex; i < ChildrenCount;i++)
			{
				ValdazaStatement statement = _getStatement(i);
				statement.BuildStatement(block, context);
			}
		}
		protected void BuildBlock(Block block, ProgCompileContext context)
		{
			BuildBlock(block, context, 0);
		}
		/// <summary>
		/// Only creates the error, prefixed with this element's text and carrying its file
		/// position; the caller must throw it.
		/// </summary>
		protected UbiException BuildError(string message)
		{
				return ErrorHelper.GetValdazaError(null, this + ": " + message,ValdazaFilePosition);			
		}

		#endregion

		public override string ResourceType
		{
			get
			{
				return ValdazaResourceStrings.PROG_RESOURCE;
			}
		}

		#region Constructors

		// This constructor builds a Component from a java side schema definition
	
		public ValdazaComponent(Factory factory, object parent) : base(factory, parent)
		{
		}

		#endregion

		#region Compile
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
