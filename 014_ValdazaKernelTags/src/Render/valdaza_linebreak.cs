//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
// Valdaza persistent class: LineBreak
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
	/// Base element for line breaks. It adds no properties and its factory cannot create objects,
	/// so subclasses such as valdaza_br supply their own factory through the constructor that takes
	/// a Factory.
	/// </summary>
	public class valdaza_linebreak : ValdazaRenderElement
	{
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		//------------------------  HKCG GENERATED  ----------------------------
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderElement.Factory
		{
			/// <summary>
			/// Forwards the name, tag name, prefix and type unchanged. The static FACTORY below
			/// passes linebreak and valdaza-render.
			/// </summary>
			public Factory(string name,
				string valdazaTagName,
				string valdazaTagPrefix,
				Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
			}

		    /// <summary>
		    /// Marks the type as not instantiable; valdaza_br's factory overrides this with false.
		    /// </summary>
		    public override bool IsAbstract
			{
				get { return true; }
			}

		    /// <summary>
		    /// Stays true even though the factory is abstract.
		    /// </summary>
		    public override bool IsEditEnabled
		    {
		        get
		        {
		            // modify this to true to enable display in render notepad
		            return true;
		        }
		    }

		    /// <summary>
		    /// Always throws UbiException, so objects of this type come only from subclass
		    /// factories.
		    /// </summary>
		    public override UbiSerializableObject CreateObject(object parent)
			{
				throw new UbiException(  " class");
			}
        }

		//--------------------------------------------------------------------------
		public static Factory FACTORY = new Factory("valdaza_linebreak",
			"linebreak","valdaza-render", typeof(valdaza_linebreak));
		//--------------------------------------------------------------------------

		public valdaza_linebreak(Factory factory, 
			object parent) : base(factory, parent)
		{
		}

		//--------------------------------------------------------------------------
		// CompileExpression
		//--------------------------------------------------------------------------
		protected override void CompileExpression(
			ProgCompileContext compileContext)
		{
			// Only the base is compiled, since linebreak declares no properties.
			base.CompileExpression(compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation,
			UbiOperationParameter parameter)
		{
			// The result is just the base's, because no expression of this class receives the
			// operation.
			bool res = true;
			res = res && base.PropagateOperationToExpression(operation, parameter);
			return res;
		}
	}
}
