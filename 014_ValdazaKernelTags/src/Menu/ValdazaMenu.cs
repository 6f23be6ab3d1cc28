/*
 * Defines the menu resource element. Its factory binds the element to the "menu" tag under the
 * "valdaza-menu" prefix and creates instances for a given parent. The element reports the menu
 * resource string as both its resource type and its sub-resource type. Compilation and expression
 * operations pass straight to the base resource, because the menu adds no expressions of its own.
 */
using System;
using Ubiquis.Kernel.Collections;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Menu {
	//--------------------------------------------------------------------------
	/// <summary> Class for ValdazaMenu resource  
	/// </summary>
	//--------------------------------------------------------------------------
	public sealed class ValdazaMenu : ValdazaResource {

		/// <summary>
		/// One shared factory; each instance passes it to the base constructor, and MenuTagsPackage
		/// registers the "menu" alias for it.
		/// </summary>
		public static  Factory FACTORY = 
				new Factory("ValdazaMenu", "menu", "valdaza-menu", typeof(ValdazaMenu));

		//----------------------------------------------------------------------
		// Inherited Override
		//----------------------------------------------------------------------
		public class Factory : ValdazaResource.Factory {
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) {
			}
			//----------------------------------------------------------------------
			public override UbiSerializableObject CreateObject(object parent) {
				// The parent is handed on through the ValdazaMenu constructor to the base.
				return new ValdazaMenu(parent);
			}
			//----------------------------------------------------------------------
			public override bool IsEditEnabled { 		
				get {return true;} 	
			} 
			//----------------------------------------------------------------------
			public override bool IsAbstract { 
				get {return false;} 
			} 
			//----------------------------------------------------------------------
		}
		//----------------------------------------------------------------------

		public override string SubResourceType { 
			// Same string as ResourceType.
			get {return ValdazaResourceStrings.MENU_RESOURCE;} 
		}
		public override string ResourceType { 
			get {return ValdazaResourceStrings.MENU_RESOURCE;} 
		}

		//----------------------------------------------------------------------
		public ValdazaMenu(object parent) : base(FACTORY, parent) {
		}
		//----------------------------------------------------------------------
		// Compile Expression(s)
		//----------------------------------------------------------------------
		protected override void CompileExpression(ProgCompileContext compileContext) {
			//No specific compilation in ValdazaMenu element
			base.CompileExpression(compileContext);
		}

		/// <summary>
		/// The result equals the base result; starting from true only lets further checks be
		/// chained with &amp;&amp;.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {
			bool ret = true;
			ret = ret && base.PropagateOperationToExpression(operation, parameter);

			return ret;
		}
	}// class
} // namespace
