//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
// Valdaza persistent class: Anchor
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------
//------------------------------------------------------------------------------

using System;
using System.ComponentModel;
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
	/// Render element for the anchor tag with one property, anchorName. Instances come from the
	/// nested Factory, and the constructor passes FACTORY to the base, so every instance shares it.
	/// </summary>
	public sealed class valdaza_anchor : ValdazaRenderElement
	{
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		//------------------------  HKCG GENERATED  ----------------------------
		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public class Factory : ValdazaRenderElement.Factory
		{
			public readonly UbiValdazaProperty AnchorNameProperty;

			public Factory(string name,
				string valdazaTagName,
				string valdazaTagPrefix,
				Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Describes anchorName to the framework as a string-domain property in Standard
				// expression mode. It is created once per factory, in the factory's constructor.
				AnchorNameProperty = new UbiValdazaProperty(
					this, "anchorName", "anchorName",
					UbiString.DefaultDomain, ValdazaExpressionModeEnum.Standard);
			}

			/// <summary>
			/// Builds a new anchor under parent, whereas linebreak's factory throws at this point.
			/// </summary>
			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_anchor(parent);
			}

			public override bool IsEditEnabled
			{
				get { 
					// modify this to true to enable display in render notepad
					return true; 
				}
			}
            /// <summary>
            /// Returning false lets this factory create instances, unlike the abstract linebreak
            /// factory.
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
		public static Factory FACTORY = new Factory("valdaza_anchor",
			"anchor","valdaza-render", typeof(valdaza_anchor));
		//--------------------------------------------------------------------------

		public valdaza_anchor(object parent) : base(FACTORY,
			parent)
		{
		}

		// generated properties' accessors
		private object _anchorName;

		/// <summary>
		/// Groups the property under BaseParameter in a property grid. The setter stores
		/// Parse(value) in _anchorName, and the getter returns Format of whatever is stored, which
		/// after CompileExpression is the compiled value.
		/// </summary>
		[System.ComponentModel.Category("BaseParameter")]
		public string AnchorName
		{
			get { return Format(_anchorName); }
			set { _anchorName = Parse(value); }
		}


		/// <summary>
		/// Evaluates the stored value against evalCtx through GetStringValue. Use this, not
		/// AnchorName, to get the value at evaluation time.
		/// </summary>
		public string GetAnchorName(ProgEvalContext evalCtx)
		{
			return GetStringValue(_anchorName, evalCtx);
		}

		//--------------------------------------------------------------------------
		// CompileExpression
		//--------------------------------------------------------------------------
		protected override void CompileExpression(
			ProgCompileContext compileContext)
		{
			// Inherited properties compile first. The result of Compile under the key
			// valdaza_anchor@anchorName then replaces _anchorName.
			base.CompileExpression(compileContext);
			_anchorName = Compile("valdaza_anchor@anchorName", _anchorName, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation,
			UbiOperationParameter parameter)
		{
			bool res = true;
			// The && chain stops at the first false. When the base returns false, the operation is
			// not applied to anchorName's expression, and the result is true only if every step
			// succeeds.
			res = res && base.PropagateOperationToExpression(operation, parameter);
			res = res && operation.ApplyTo(GetExpression(_anchorName), parameter);
			return res;
		}
	}
}
