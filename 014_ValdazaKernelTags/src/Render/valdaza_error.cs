/*
 * Defines the render tag registered as "error" under the "valdaza-render" prefix: an action
 * element with one string attribute, fieldName. The attribute text is parsed when set and compiled
 * together with the base element's expressions. It is then evaluated to a string against an
 * evaluation context when GetFieldName is called.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Tags.Render;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
	public sealed class valdaza_error : ValdazaRenderActionElement
	{
		/// <summary>
		/// Holds the parsed fieldName attribute; CompileExpression replaces it with its compiled
		/// form.
		/// </summary>
		private object _fieldName;

		public valdaza_error( object parent) : base(FACTORY, parent)
		{
		}

		[Category("BaseParameter")]
		public string FieldName
		{
			get
			{
				return Format(_fieldName);
			}
			set
			{
				_fieldName = Parse(value);
			}
		}

		public string GetFieldName(ProgEvalContext evalCtx)
		{
			return GetStringValue(_fieldName, evalCtx);
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_fieldName = Compile("valdaza_error@fieldName", _fieldName, compileContext);
		}

		public override bool PropagateOperationToExpression(
			UbiOperation operation,
			UbiOperationParameter parameter
			)
		{
			bool ret = true;

			ret = ret && base.PropagateOperationToExpression(operation, parameter);

			// Because of the short-circuit, a false result from the base means the field-name
			// expression is never visited.
			ret = ret && operation.ApplyTo(GetExpression(_fieldName), parameter);
			return ret;
		}

		public static Factory FACTORY = new Factory("valdaza_error", "error", "valdaza-render", typeof(valdaza_error));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : ValdazaRenderActionElement.Factory
		{
			public readonly UbiValdazaProperty FieldNameProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				// The attribute is declared under the names "fieldName" and "target", with the
				// string domain and the NotOk expression mode.
				FieldNameProperty = new UbiValdazaProperty(this, "fieldName", "target", UbiString.DefaultDomain, ValdazaExpressionModeEnum.NotOk);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_error(parent);
			}

			 public override bool IsEditEnabled { get { return true; } }
			
			 public override bool IsAbstract { get { return false; } }

		}
	}
}
