/*
 * Implements the "form" render tag, a chained render element that also acts as a binding
 * container. Its binding and defaultAction attributes are parsed expressions compiled in
 * CompileExpression. The other attributes are stored as given and read through Get methods that
 * supply defaults. BeginRefresh opens form rendering on the context and installs the session's
 * form container for this form's name or id; EndRefresh closes form rendering after the base
 * refresh and clears that container, so the two calls must be paired. At compile time, CompileI
 * makes the compile context ignore bindings when no binding value is set, and GetDataSourceType
 * resolves the binding to a script or a domain.
 */
using System;
using System.ComponentModel;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Domains;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Progs;
using Valdaza.Kernel.Tags.Progs.Scripting;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
	using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
	public sealed class valdaza_form : ValdazaRenderChainedElement, ValdazaBindingContainerObject
	{
		private UbiExpression _binding = null;
		private string _method;
		private string _encryption;
		/// <summary>
		/// Parsed defaultAction expression, compiled in CompileExpression and evaluated to a string
		/// by GetDefaultAction.
		/// </summary>
		private object _defaultAction;
		private string _displayMandatory;
		/// <summary>
		/// Null means unset; GetValidateMode then returns OnDocumentSubmit, so its result is never
		/// null.
		/// </summary>
		private ValdazaValidateModeEnum? _validateMode = null;
		/// <summary>
		/// Raw boolean-typed values stored without parsing; GetNoAutoFocus and GetNoValdazaField
		/// read null as false.
		/// </summary>
		private object _noAutoFocus;
		private object _noValdazaField;
		private string _securityToken;

		public valdaza_form( object parent) : base(FACTORY, parent)
		{
		}
		

		[Category("Scripting")]
		public string Binding
		{
			get
			{
				return Format(_binding);
			}
			set
			{
				_binding = (UbiExpression) Parse(value);
			}
		}

		public string GetBinding(ProgEvalContext evalCtx)
		{
			return GetStringValue(_binding, evalCtx);
		}

		[Category("BaseParameter")]
		public string Method
		{
			get
			{
				return this._method;
			}
			set
			{
				this._method = value;
			}
		}

		public string GetMethod()
		{
            // Example: with no method attribute this returns "POST". An empty string is returned
            // unchanged, because only null triggers the default.
            if (_method == null)
                return "POST";
            else
                return _method;
		}

		[Category("BaseParameter")]
		public string Encryption
		{
			get
			{
				return this._encryption;
			}
			set
			{
				this._encryption = value;
			}
		}

		public string GetEncryption()
		{
            return _encryption;
		}


		[Category("Scripting")]
		public string DefaultAction
		{
			get
			{
				return Format(_defaultAction);
			}
			set
			{
				_defaultAction = Parse(value);
			}
		}
		
		public string GetDefaultAction(ProgEvalContext evalCtx)
		{
			return GetStringValue(_defaultAction, evalCtx);
		}

		[Category("BaseParameter")]
		public string DisplayMandatory
		{
			get
			{
				return this._displayMandatory;
			}
			set
			{
				this._displayMandatory = value;
			}
		}


		public string GetDisplayMandatory()
		{
			return _displayMandatory;
		}

		[Category("BaseParameter")]
		[TypeConverter(typeof(UbiNullEnumConverter))]
		public ValdazaValidateModeEnum? ValidateMode
		{
			get
			{
				return this._validateMode;
			}
			set
			{
				this._validateMode = value;
			}
		}

		public ValdazaValidateModeEnum? GetValidateMode()
		{
			if (!_validateMode.HasValue)
				return ValdazaValidateModeEnum.OnDocumentSubmit;
			return _validateMode;
		}

		[Category("BaseParameter")]
		[TypeConverter(typeof(UbiBooleanConverter))]
		[Browsable(false)]
		public object NoAutoFocus
		{
			get
			{
				return this._noAutoFocus;
			}
			set
			{
				this._noAutoFocus = value;
			}
		}

		
		public bool GetNoAutoFocus()
		{
			if (_noAutoFocus == null)
				return false;
			return UbiBoolean.Unbox(_noAutoFocus);
		}

		[Category("BaseParameter")]
		[Browsable(false)]
		[TypeConverter(typeof(UbiBooleanConverter))]
		public object NoValdazaField
		{
			get
			{
				return _noValdazaField;
			}
			set
			{
				_noValdazaField = value;
			}
		}

		public bool GetNoValdazaField()
		{
			if (_noValdazaField == null)
				return false;
			return UbiBoolean.Unbox(_noValdazaField);
		}

		
		[Browsable(false)]
		public string SecurityToken
		{
			get
			{
				return this._securityToken;
			}
			set
			{
				this._securityToken = value;
			}
		}

		public string GetSecurityToken()
		{
			return this._securityToken;
		}

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_binding = (UbiExpression) Compile("valdaza_form@binding", _binding, compileContext);
			_defaultAction = Compile("valdaza_form@defaultAction", _defaultAction, compileContext);
		}

		public override bool PropagateOperationToExpression(
			UbiOperation operation,
			UbiOperationParameter parameter
			)
		{
			bool ret = true;

			ret = ret && base.PropagateOperationToExpression(operation, parameter);

			ret = ret && operation.ApplyTo(GetExpression(_binding), parameter);
			ret = ret && operation.ApplyTo(GetExpression(_defaultAction), parameter);
			return ret;
		}

		public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
		{
			return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
		}

		public override ValdazaRenderResult EndRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer)
		{
			return base.EndRender(ctx, elm, hostControl, parentHostContainer);
		}

		public override ValdazaRenderElement BeginRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
		{
			ProgEvalContext evalCtx = ctx.EvalContext;

			ctx.StartFormRendering(this);

			// The lookup uses the evaluated name or id together with the binding expression; when
			// no container is found, the context's current container is left as it was.
			BaseFormContainer formContainer = ctx.Session.GetFormContainer(GetNameOrId(evalCtx), _binding);
			if (formContainer != null)
				ctx.SetBaseFormContainer(formContainer);

			return base.BeginRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);
		}
		public override ValdazaRenderElement EndRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh)
		{
			ProgEvalContext evalCtx = ctx.EvalContext;
			// The base refresh runs first, while form rendering is still open on the context.
			ValdazaRenderElement result = base.EndRefresh(ctx, elm, hostControl, parentHostContainer, firstRefresh);

			ctx.EndFormRendering();

			// The container is looked up again instead of being kept from BeginRefresh. The
			// context's container is reset to null only when this lookup finds one, the same
			// condition under which BeginRefresh set it.
			BaseFormContainer formContainer = ctx.Session.GetFormContainer(GetNameOrId(evalCtx), _binding);
			if (formContainer != null)
				ctx.SetBaseFormContainer(null);

			return result;
		}
		public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
		{
			// Ignore body if there is no binding
			if ((_binding == null) || (GetInitialValue(_binding) == null))
			{
				compileContext.IgnoreBinding = true;

			}
			else
			{
				compileContext.IgnoreBinding = false;
			}
			base.CompileI(compileContext, ignoreChild);
			compileContext.IgnoreBinding = false;
		}
		public override object GetDataSourceType(ProgCompileContext cCtx)
		{


			if ((_binding != null) && (GetInitialValue(_binding) != null))
			{
				// Process the scripting
				_binding = (UbiExpression) Compile("valdaza_form@binding", _binding, cCtx);	// Possibly create the binding if empty

				UbiExpression expression = GetExpression(_binding);
				if (expression is Script)
				{
					// A script binding is itself returned as the data source type.
					return expression;	// Return the script
				}
				if (expression is UbiValdazaResourceExpression)
				{
					// Prog or compute
					UbiValdazaResourceExpression resourceExpr = (UbiValdazaResourceExpression) expression;
					UbiDomain domain = resourceExpr.Domain;
					// This compares the exact runtime type of the domain, so any other domain
					// type, including a subclass of ValdazaProg.Factory, takes the else branch and
					// returns null.
					if (domain.GetType() == typeof(ValdazaProg.Factory))
					{
						// Dynamic binding. This is a prog or compute
						ValdazaProg tmpProg = (ValdazaProg) resourceExpr.GetCompileValue(cCtx);
						// The prog is compiled, with false as its second argument, before its
						// Script is read and returned.
						tmpProg.Compile(cCtx, false);
						// Parse and compile the contained script, so it will be in both sessions

						Script script2 = tmpProg.Script;

						return script2;
					}
					else
					{
						return null;
					}
				}
				// Else static value expected, typically an UbiScriptDomain, may be others
				object val = null;
				if (expression != null)
					val = expression.Domain;

				// A null expression leaves val null, which also reaches this throw.
				if (!(val is UbiDomain))
					throw new UbiException("datasourceType neither resolve to UbiExpression or UbiDomain");
					
				return (UbiDomain)val;
			}
			return null; 
		}

		public object BindingObject
		{
			get
			{
				return _binding;
			}
		}

		/// <summary>
		/// A form always reports itself as not read-only, and GetPrompt uses its evaluated name or
		/// id as the prompt.
		/// </summary>
		public bool GetReadOnly(ProgEvalContext evalCtx)
		{
			return false;
		}

		public string GetPrompt(ProgEvalContext evalCtx)
		{
			return GetNameOrId(evalCtx);
		}

		public static Factory FACTORY = new Factory("valdaza_form", "form", "valdaza-render", typeof(valdaza_form));

		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
		public new class Factory : ValdazaRenderChainedElement.Factory
		{
			public readonly UbiValdazaProperty BindingProperty;
			public readonly UbiValdazaProperty MethodProperty;
			public readonly UbiValdazaProperty EncryptionProperty;
			public readonly UbiValdazaProperty DefaultActionProperty;
			public readonly UbiValdazaProperty DisplayMandatoryProperty;
			public readonly UbiValdazaProperty ValidateModeProperty;
			public readonly UbiValdazaProperty NoAutoFocusProperty;
			public readonly UbiValdazaProperty NoValdazaFieldProperty;
			public readonly UbiValdazaProperty SecurityTokenProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) 
			{
				 // binding is the only Mandatory expression attribute of the form; defaultAction
				 // is NotOk and is written as "default_action".
				 BindingProperty = new UbiValdazaProperty(this, "binding", "binding", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mandatory);
				 MethodProperty = new UbiValdazaProperty(this, "method", "method", UbiString.DefaultDomain);
				 EncryptionProperty = new UbiValdazaProperty(this, "encryption", "encryption", UbiString.DefaultDomain);
				 DefaultActionProperty = new UbiValdazaProperty(this, "defaultAction", "default_action", UbiString.DefaultDomain, ValdazaExpressionModeEnum.NotOk);
				 DisplayMandatoryProperty = new UbiValdazaProperty(this, "displayMandatory", "displayMandatory", UbiString.DefaultDomain);
				 // validateMode is declared under the second name "validatemethod", with a domain
				 // built from ValdazaValidateModeEnum and true as the second argument.
				 ValidateModeProperty = new UbiValdazaProperty(this, "validateMode", "validatemethod", UbiCSharpEnum.Domain.MakeDomain(typeof(ValdazaValidateModeEnum), true));
				 NoAutoFocusProperty = new UbiValdazaProperty(this, "noAutoFocus", "noAutoFocus", UbiBoolean.DefaultDomain);
				 NoValdazaFieldProperty = new UbiValdazaProperty(this, "noValdazaField", "noValdazaField", UbiBoolean.DefaultDomain);
				 SecurityTokenProperty = new UbiValdazaProperty(this, "securityToken", "securityToken", UbiString.DefaultDomain);
			}

			public override UbiSerializableObject CreateObject(object parent)
			{
				return new valdaza_form(parent);
			}

			 public override bool IsEditEnabled { get { return true; } }
			
			 public override bool IsAbstract { get { return false; } }

		}
	}
}
