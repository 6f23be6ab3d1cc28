/*
 * Implements the "assign" element of the valdaza-prog tags. The nested factory declares its
 * "target" and "value" string-expression properties, and the element keeps both as parsed
 * expressions set through the Target and Value strings. CompileExpression replaces each with its
 * compiled form. BuildStatement then turns the element into an AssignStatement within the given
 * block. PropagateOperationToExpression passes operations to the base and to both expressions.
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
using System.ComponentModel;

#endregion

namespace Valdaza.Kernel.Tags.Progs
{
	#region ValdazaAssign
	/// <summary>
	/// Summary description for ValdazaAssign.
	/// </summary>
	public class ValdazaAssign : ValdazaStatement
	{
		#region Stub

		/// <summary>
		/// Shared by every instance; the constructor passes it to the base so each element reports
		/// this factory.
		/// </summary>
		public static ValdazaAssign.Factory FACTORY  = new ValdazaAssign.Factory("ValdazaAssign","assign","valdaza-prog",typeof(ValdazaAssign));

		public class Factory : ValdazaStatement.Factory
		{
			public readonly UbiValdazaProperty TargetProperty;
			public readonly UbiValdazaProperty ValueProperty;
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				TargetProperty = new UbiValdazaProperty(this,"target","target",UbiString.DefaultDomain, ValdazaExpressionModeEnum.StringExpression);
				ValueProperty = new UbiValdazaProperty(this,"value","value",UbiString.DefaultDomain, ValdazaExpressionModeEnum.StringExpression);
			}
			/// <summary>
			/// Unlike the abstract component factories, this one is concrete and creates a new
			/// element under the given parent.
			/// </summary>
			public override UbiSerializableObject CreateObject(object parent)
			{
				return new ValdazaAssign(parent);
			}
			public override bool IsEditEnabled
			{
				get
				{
					return false; 
				}
			}
			public override bool IsAbstract
			{
				get
				{
					return false; 
				}
			}

		}
		#endregion
		#region Build

		/// <summary>
		/// The new statement is not kept here; it receives this element, the block and both
		/// expressions, so it should be built after CompileExpression has replaced them.
		/// </summary>
		internal override void BuildStatement(Block block, ProgCompileContext context)
		{
			new AssignStatement(this, block, _target, _value);
		}

		#endregion

		#region Properties
		private UbiExpression _target;

		[ReadOnly(true), Category("Scripting")]
		public string Target 
		{
			// The getter formats the stored expression back into text, and the setter parses text
			// into a new expression, so the string form is what the designer sees and edits.
			get{return Format(_target);} 
			set{_target = (UbiExpression)Parse(value);}
		}

		/// <summary>
		/// Evaluates the target expression in the given context and returns the result as a string.
		/// </summary>
		public string GetTarget(ProgEvalContext evalCtx) 
		{
			return GetStringValue(_target, evalCtx);
		}

		private UbiExpression _value;
		[ReadOnly(true), Category("Scripting")]
		public string Value
		{
			get{return Format(_value);} 
			set{_value = (UbiExpression)Parse(value);}
		}

		public string GetValue(ProgEvalContext evalCtx) 
		{
			return GetStringValue(_value, evalCtx);
		}

		#endregion
		#region XXConstructors

		public ValdazaAssign(object parent) : base(FACTORY, parent)
		{
		}
		#endregion

		#region Compile
		/// <summary>
		/// The base compiles first, then target, then value; each field is overwritten with the
		/// compiled expression under its own key.
		/// </summary>
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_target = (UbiExpression)Compile("ValdazaAssign@target",_target, compileContext);
			_value = (UbiExpression)Compile("ValdazaAssign@value",_value, compileContext);
		}

		/// <summary>
		/// Short-circuits: a false from the base or from the target stops the operation before it
		/// reaches later expressions.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo((UbiOperationTarget)GetExpression(_target), parameter);
			result = result && operation.ApplyTo((UbiOperationTarget)GetExpression(_value), parameter);
			return result;
		}
		#endregion
	}
	#endregion
}
