/*
 * Implements the "eval" element of the valdaza-prog tags. It holds a single expression, set from
 * text through the Expression property. CompileExpression replaces that expression with its
 * compiled form under the key "ValdazaEval@expression". BuildStatement wraps it in an
 * EvalStatement for the enclosing block, and PropagateOperationToExpression applies operations to
 * the base and then to the expression.
 */
#region Using Directives

using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Valdaza.Kernel.Core.Compiler;
using System.ComponentModel;

#endregion

namespace Valdaza.Kernel.Tags.Progs
{
	#region ValdazaEval
	/// <summary>
	/// Summary description for ValdazaEval.
	/// </summary>
	public sealed class ValdazaEval : ValdazaStatement
	{
		#region Stub

		public static ValdazaEval.Factory FACTORY  = new ValdazaEval.Factory("ValdazaEval","eval","valdaza-prog",typeof(ValdazaEval));

		public class Factory : ValdazaStatement.Factory
		{
			public readonly UbiValdazaProperty ExpressionProperty;
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ExpressionProperty = new UbiValdazaProperty(this,"expression","expression",UbiString.DefaultDomain, ValdazaExpressionModeEnum.StringExpression);
			}
			public override UbiSerializableObject CreateObject(object parent)
			{
				return new ValdazaEval(parent);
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
		/// The statement is created with this element, the block and the expression, and nothing is
		/// kept here; build after compiling so it gets the compiled expression.
		/// </summary>
		internal override void BuildStatement(Block block, ProgCompileContext context)
		{
			new EvalStatement(this, block, _expression);

		}

		#endregion

		#region Properties

		#region Expression
		private UbiExpression _expression;
		[ReadOnly(true), Category("Scripting")]
		public string Expression
		{
			// Text in and out: the setter parses into an expression and the getter formats it
			// back.
			get{return Format(_expression);} 
			set{_expression = (UbiExpression)Parse(value);}
		}

		/// <summary>
		/// Evaluates the expression in the given context and returns its string value.
		/// </summary>
		public string GetExpression(ProgEvalContext evalCtx) 
		{
			return GetStringValue(_expression, evalCtx);
		}
		#endregion
		#endregion

		#region Constructors

		public ValdazaEval(object parent) : base(FACTORY, parent)
		{
		}
		#endregion

		#region Compile
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_expression = (UbiExpression)Compile("ValdazaEval@expression",_expression, compileContext);
		}

		/// <summary>
		/// The base is asked first; the expression is reached only when the base returns true.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);
			result = result && operation.ApplyTo((UbiOperationTarget)ValdazaElement.GetExpression(_expression), parameter);
			return result;
		}
		#endregion
	}
	#endregion
}
