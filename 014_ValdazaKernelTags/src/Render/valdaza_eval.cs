/*
 * Implements the "eval" render container, which decides whether its content is shown from a
 * boolean condition. BeginRender and every refresh after the first call _doEval. When the
 * rendering context needs host controls, the result only toggles the host control's visibility and
 * rendering continues; otherwise a false result makes BeginRender return ValdazaOkSkip. _doEval
 * picks between the main expression and a design-time override, depending on whether the output is
 * editable, the context is in design mode, or it is plain rendering.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Tags.Render;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
	public sealed class valdaza_eval : ValdazaRenderContainerElement
	{
		/// <summary>
		/// The cast in the setter and in CompileExpression requires Parse and Compile to yield an
		/// UbiExpression or null; any other object throws InvalidCastException.
		/// </summary>
		private UbiExpression _expression = null;
		private object _designTimeExpression;
		/// <summary>
		/// Stored as given, without Parse; GetDesignTimeIgnoreSubElement reads null as false.
		/// </summary>
		private object _designTimeIgnoreSubElement;

		public valdaza_eval( object parent) : base(FACTORY, parent)
		{
		}

		[Category("BaseParameter")]
		public string Expression
		{
			get
			{
				return Format(_expression);
			}
			set
			{
				_expression = (UbiExpression) Parse(value);
			}
		}

		public string GetExpression(ProgEvalContext evalCtx)
		{
			return GetStringValue(_expression, evalCtx);
		}

		[Category("Scripting")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string DesignTimeExpression
		{
			get
			{
				return Format(_designTimeExpression);
			}
			set
			{
				_designTimeExpression = Parse(value);
			}
		}
		
		public string GetDesignTimeExpression( ProgEvalContext evalCtx)
		{
			return GetStringValue(_designTimeExpression, evalCtx);
		}

		[Category("BaseParameter")]
		[TypeConverter(typeof(UbiBooleanConverter))]
		[Browsable(false)]
		public object DesignTimeIgnoreSubElement
		{
			get
			{
				return _designTimeIgnoreSubElement;
			}
			set
			{
				_designTimeIgnoreSubElement = value;
			}
		}
		

		
		public bool GetDesignTimeIgnoreSubElement()
		{
			if (_designTimeIgnoreSubElement == null)
				return false;
			return UbiBoolean.Unbox(_designTimeIgnoreSubElement);
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_expression = (UbiExpression) Compile("valdaza_eval@expression", _expression, compileContext);
			_designTimeExpression = Compile("valdaza_eval@designTimeExpression", _designTimeExpression, compileContext);
		}

		public override bool PropagateOperationToExpression(
			UbiOperation operation,
			UbiOperationParameter parameter
			)
		{
			bool ret = true;

			ret = ret && base.PropagateOperationToExpression(operation, parameter);

			ret = ret && operation.ApplyTo(GetExpression(_expression), parameter);
			ret = ret && operation.ApplyTo(GetExpression(_designTimeExpression), parameter);
			return ret;
		}

		public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
		{
			base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
			
			// Cannot go through the optimization because you may enter the eval
			// the first time with an empty string value for expression and design
			// time expression, and the second time with "eval" in the design time
			// expression (Ctrl+Shift - F5 for example)
			bool result = _doEval(ctx);
			// In this case the content is always rendered, and the condition only sets visibility;
			// BeginRefresh re-evaluates and sets this same visibility on later refreshes.
			if (ctx.NeedHostControl())
			{
				elm.SetObjVisibility(hostControl, result);
				return ValdazaRenderResult.ValdazaOkDo;
			}

			// Without host controls, a false condition returns ValdazaOkSkip for the content.
			return result ? ValdazaRenderResult.ValdazaOkDo : ValdazaRenderResult.ValdazaOkSkip;
		}

		public override ValdazaRenderElement BeginRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
		{
			base.BeginRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);

			// On the first refresh nothing is evaluated here, so the visibility set by BeginRender
			// stays. Later refreshes re-evaluate and return null instead of this element when the
			// condition is false.
			if (!firstRefresh && ctx.NeedHostControl())
			{
				bool result = _doEval(ctx);
				elm.SetObjVisibility(hostControl, result);
				if (!result)
					return null;
			}

			return this;
		}

		public override ValdazaRenderElement EndRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
		{
			base.EndRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);

			return this;
		}

		// Edit: Variable may not be defined if not evaluated
		// Design time: variable may not be defined if not evaluated
		// Render/Refresh: Variable must be defined if it is evaluated		
		private bool _doEval(RenderingContext ctx)
		{
			// Example: in editable output with designTimeExpression "never", the result is false
			// whatever the main expression says. With no design-time value and HiddenFlag set, the
			// main expression is still evaluated, but the result is forced to true.
			bool result = false;
			if (ctx.IsOutputEditable())
			{
				string designTimeExpression = null;
				// A compiled design-time value that is not a string becomes the empty string. That
				// matches no keyword and reaches the last branch, which evaluates
				// _designTimeExpression itself.
				if (_designTimeExpression is string)
					designTimeExpression = (string) _designTimeExpression;
				else if (_designTimeExpression != null)
					designTimeExpression = ""; // Force invalid value

				if (designTimeExpression == null)
				{
					result = GetBooleanValue(_expression, ctx.EvalContext, true);
					if (ctx.HiddenFlag)
						result = true;
				}
				else if (designTimeExpression.Equals("eval"))
				{
					result = GetBooleanValue(_expression, ctx.EvalContext, true);
				}
				else if (designTimeExpression.Equals("true"))
					result = true;
				else if (designTimeExpression.Equals("false"))
					result = false;
				else if (designTimeExpression.Equals("always"))
					result = true;
				else if (designTimeExpression.Equals("never"))
					result = false;
				else
					result = GetBooleanValue(_designTimeExpression, ctx.EvalContext, true);
			}
			else if (ctx.IsDesignMode())
			{
				string designTimeExpression = null;
				if (_designTimeExpression is string)
					designTimeExpression = (string) _designTimeExpression;
				else if (_designTimeExpression != null)
					designTimeExpression = ""; // Force invalid value

				if (designTimeExpression == null)
				{
					result = GetBooleanValue(_expression, ctx.EvalContext, true);
					if (ctx.HiddenFlag)
						result = true;
				}
				else if (designTimeExpression.Equals("always"))
					result = true;
				else if (designTimeExpression.Equals("never"))
					result = false;
				else if (designTimeExpression.Equals("eval"))
				{
					result = GetBooleanValue(_expression, ctx.EvalContext, true);
				}
				else
					result = GetBooleanValue(_designTimeExpression, ctx.EvalContext, true);
				
			}
			else
			{
				// In render mode, the variables are initialized, and may be evaluated
				result = GetBooleanValue(_expression, ctx.EvalContext, true);
			}
			return result;
		}

		public override ValdazaRenderResult EndRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer)
		{
			base.EndRender(ctx, elm, hostControl, parentHostContainer);
			return ValdazaRenderResult.ValdazaOkDo;
		}

		public UbiExpression ExpressionObject
		{
			get
			{
				return _expression;
			}
		}

		public override bool ShouldSetVisibility { get { return false; } }

		public static Factory FACTORY = new Factory("valdaza_eval", "eval", "valdaza-render", typeof(valdaza_eval));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : ValdazaRenderContainerElement.Factory
		{
			public readonly UbiValdazaProperty ExpressionProperty;
			public readonly UbiValdazaProperty DesignTimeExpressionProperty;
			public readonly UbiValdazaProperty DesignTimeIgnoreSubElementProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				 // expression is Mandatory and designTimeExpression is NotOk;
				 // designTimeIgnoreSubElement has the boolean domain and no mode argument.
				 ExpressionProperty = new UbiValdazaProperty(this, "expression", "expression", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mandatory);
				 DesignTimeExpressionProperty = new UbiValdazaProperty(this, "designTimeExpression", "designTimeExpression", UbiString.DefaultDomain, ValdazaExpressionModeEnum.NotOk);
				 DesignTimeIgnoreSubElementProperty = new UbiValdazaProperty(this, "designTimeIgnoreSubElement", "designTimeIgnoreSubElement", UbiBoolean.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_eval(parent);
			}

			 public override bool IsEditEnabled { get { return true; } }
			
			 public override bool IsAbstract { get { return false; } }

		}
	}
}
