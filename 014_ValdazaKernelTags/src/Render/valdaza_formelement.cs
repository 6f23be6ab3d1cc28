/*
 * Represents one form-input tag and evaluates its attributes at render time. Attribute strings go
 * through the base Parse and Format helpers. CompileExpression compiles the expression-valued
 * ones, and CompileI then picks the binding: the explicit binding, or a formula built from Name.
 * During rendering the element registers itself under its name or id, and reads its value from the
 * form container through that binding, falling back to the value attribute. Read-only and
 * mandatory states are derived from the same binding. The nested Factory declares the attribute
 * metadata and refuses to create instances.
 */
using System;
using System.ComponentModel;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Render;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;
using Sage.Shared.Core;

namespace Valdaza.Kernel.Tags.Render
{
	/// <summary>
	/// Exposes the resolved binding to callers through BindingObject and BindingExpression, which
	/// stay null until CompileI has run and chosen a binding.
	/// </summary>
	public class valdaza_formelement : ValdazaRenderActionElement, ValdazaBindingObject
	{
		#region private variables

		/// <summary>
		/// Default value, used when there is no container or binding, or when the container yields
		/// null (see _getValue).
		/// </summary>
		private object _value = null;
		/// <summary>
		/// Explicit binding; CompileI prefers it over a formula derived from Name.
		/// </summary>
		private UbiExpression _binding = null;
		private object _prompt = null;
		/// <summary>
		/// Kept as raw text: size is never parsed or compiled, so it cannot hold an expression.
		/// </summary>
		private string _size = null;
		private object _maxLength = null;
		private string _color = null;
		/// <summary>
		/// Raw object rather than a parsed value; GetNoBinding unboxes it directly and
		/// CompileExpression does not compile it.
		/// </summary>
		private object _noBinding = null;
		private object _fontFamily = null;
		private object _fontSize = null;
		private object _fontStyle = null;
		private object _fontWeight = null;
		private object _fontUnderline = null;
		private string _onBlur = null;
		private string _onFocus = null;
		private string _onChange = null;
		private object _readOnly = null;
		private object _mandatory = null;
		private object _displayMandatoryStart = null;						// default is true
		private object _defaultFocus = null;

		#endregion

		

		#region constructor

		/// <summary>
		/// The cast targets the base factory type, which the nested Factory below derives from.
		/// </summary>
		public valdaza_formelement(Factory factory, object parent) : base((ValdazaRenderActionElement.Factory)factory, parent) { }
		
		#endregion
		
		#region properties

		/// <summary>
		/// The designer sees Format of the stored object, and assigning runs Parse, so the text is
		/// not stored as typed.
		/// </summary>
		[ Category("BaseParameter")]
		public string Value
		{
			get 
			{ 
				return Format(_value);
			}
			set
			{
				_value = Parse(value);
			}
		}

		/// <summary>
		/// Evaluated against evalCtx each call; after CompileExpression, _value holds the compiled
		/// form.
		/// </summary>
		public string GetValue(ProgEvalContext evalCtx) { return GetStringValue(_value, evalCtx); }

		[ Category("Scripting")]
		public string Binding
		{
			get 
			{ 
				return Format(_binding);
			}
			set
			{
				// The cast throws InvalidCastException if Parse yields a non-null object that is
				// not a UbiExpression.
				_binding = (UbiExpression)Parse(value);
			}
		}

		public string GetBinding (ProgEvalContext evalCtx) { return GetStringValue(_binding, evalCtx); }

		[ Category("BaseParameter")]
		public string Prompt
		{
			get 
			{ 
				return Format(_prompt);
			}
			set
			{
				_prompt = Parse(value);
			}
		}

		public string GetPrompt (ProgEvalContext evalCtx) { return GetStringValue(_prompt, evalCtx); }

		[ Category("Format")]
		public string Size
		{
			get 
			{ 
				return _size;
			}
			set
			{
				_size = value;
			}
		}

		/// <summary>
		/// No evaluation context is needed because _size is returned verbatim.
		/// </summary>
		public string GetSize () { return _size; }

		[ Category("Format")]
		public string MaxLength
		{
			get 
			{ 
				return Format(_maxLength);
			}
			set
			{
				_maxLength = Parse(value);
			}
		}

		public string GetMaxLength (ProgEvalContext evalCtx) { return GetStringValue(_maxLength, evalCtx); }

		[ Category("Format")]
		public string Color
		{
			get 
			{ 
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		/// <summary>
		/// Returned verbatim, like size; color is never parsed or compiled.
		/// </summary>
		public string GetColor () { return _color; }

		[ Category("BaseParameter")]
		[ TypeConverter(typeof(UbiBooleanConverter))]
		public object NoBinding
		{
			get 
			{ 
				return _noBinding;
			}
			set
			{
				_noBinding = value;
			}
		}

		/// <summary>
		/// An unset attribute means binding is enabled; a set value is unboxed as a boolean without
		/// being evaluated.
		/// </summary>
		public bool GetNoBinding () 
		{
			if (_noBinding == null)
				return false;
			return UbiBoolean.Unbox(_noBinding);
		}

		[ Category("Format")]
		public string FontFamily
		{
			get 
			{ 
				return Format(_fontFamily);
			}
			set
			{
				_fontFamily = Parse(value);
			}
		}

		public string GetFontFamily (ProgEvalContext evalCtx) { return GetStringValue(_fontFamily, evalCtx); }

		[ Category("Format")]
		public string FontSize
		{
			get 
			{ 
				return Format(_fontSize);
			}
			set
			{
				_fontSize = Parse(value);
			}
		}

		public string GetFontSize (ProgEvalContext evalCtx) { return GetStringValue(_fontSize, evalCtx); }

		[ Category("Format")]
		public string FontStyle
		{
			get 
			{ 
				return Format(_fontStyle);
			}
			set
			{
				_fontStyle = Parse(value);
			}
		}

		public string GetFontStyle (ProgEvalContext evalCtx) { return GetStringValue(_fontStyle, evalCtx); }

		[ Category("Format")]
		public string FontWeight
		{
			get 
			{ 
				return Format(_fontWeight);
			}
			set
			{
				_fontWeight = Parse(value);
			}
		}

		public string GetFontWeight (ProgEvalContext evalCtx) { return GetStringValue(_fontWeight, evalCtx); }

		[ Category("Format")]
		public string FontUnderline
		{
			get 
			{ 
				return Format(_fontUnderline);
			}
			set
			{
				_fontUnderline= Parse(value);
			}
		}

		public string GetFontUnderline (ProgEvalContext evalCtx) { return GetStringValue(_fontUnderline, evalCtx); }


		[ Category("Scripting")]													// Script given a input leaving focus
		[ Browsable(false)]
		public string OnBlur
		{
			get 
			{ 
				return _onBlur;
			}
			set
			{
				_onBlur = value;
			}
		}

		/// <summary>
		/// Event scripts are plain strings; they are never parsed or compiled, and Browsable(false)
		/// hides them from the property grid.
		/// </summary>
		public string GetOnBlur () { return _onBlur; }

		[ Category("Scripting")]													// Script given a input receiving focus
		[ Browsable(false)]
		public string OnFocus
		{
			get 
			{ 
				return _onFocus;
			}
			set
			{
				_onFocus = value;
			}
		}

		public string GetOnFocus () { return _onFocus; }

		[ Category("Scripting")]													// Script given a input value changed
		[ Browsable(false)]
		public string OnChange
		{
			get 
			{ 
				return _onChange;
			}
			set
			{
				_onChange = value;
			}
		}

		public string GetOnChange () { return _onChange; }

		/// <summary>
		/// The effective read-only state comes from GetReadOnly below, which also weighs noBinding
		/// and the binding.
		/// </summary>
		[ Category("BaseParameter")]
		[ TypeConverter(typeof(UbiBooleanConverter))]												// Input field readonly 
		public string ReadOnly
		{
			get 
			{ 
				return Format(_readOnly);
			}
			set
			{
				_readOnly = Parse(value);
			}
		}

		[ Category("BaseParameter")]
		[ TypeConverter(typeof(UbiBooleanConverter))]
		public string Mandatory
		{
			get 
			{ 
				return Format(_mandatory);
			}
			set
			{
				_mandatory = Parse(value);
			}
		}

		[ Browsable(false)]
		[ TypeConverter(typeof(UbiBooleanConverter))]
		public string DisplayMandatoryStart
		{
			get 
			{ 
				return Format(_displayMandatoryStart);
			}
			set
			{
				_displayMandatoryStart = Parse(value);
			}
		}

		/// <summary>
		/// Null means the attribute was never set; an explicit value, even false, is evaluated
		/// through GetBooleanValue.
		/// </summary>
		public bool GetDisplayMandatoryStart (ProgEvalContext evalCtx)
		{
			if (_displayMandatoryStart == null) return true;
			return GetBooleanValue(_displayMandatoryStart, evalCtx);
		}

		[ Category("BaseParameter")]
		[ TypeConverter(typeof(UbiBooleanConverter))]
		public string DefaultFocus
		{
			get 
			{ 
				return Format(_defaultFocus);
			}
			set
			{
				_defaultFocus = Parse(value);
			}
		}

		public bool GetDefaultFocus (ProgEvalContext evalCtx) 
		{
			// An unset attribute never takes default focus.
			if (_defaultFocus == null) return false;
			return GetBooleanValue(_defaultFocus, evalCtx); 
		}

		#endregion

		#region compiling

		/// <summary>
		/// Base parts compile first. Then each expression-capable field is replaced by its compiled
		/// form under a key of the form "valdaza_formelement@&lt;attribute&gt;". Size, color,
		/// noBinding and the event scripts are the properties the Factory declares without an
		/// expression mode, and they are not compiled here.
		/// </summary>
		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);

			_value = Compile("valdaza_formelement@value", _value, compileContext);
			// The binding field is typed UbiExpression, so the compiled result is cast back.
			_binding = (UbiExpression)Compile("valdaza_formelement@binding", _binding, compileContext);
			_prompt = Compile("valdaza_formelement@prompt", _prompt, compileContext);
			_maxLength = Compile("valdaza_formelement@maxLength", _maxLength, compileContext);
			_fontFamily = Compile("valdaza_formelement@fontFamily", _fontFamily, compileContext);
			_fontSize = Compile("valdaza_formelement@fontSize", _fontSize, compileContext);
			_fontStyle = Compile("valdaza_formelement@fontStyle", _fontStyle, compileContext);
			_fontWeight = Compile("valdaza_formelement@fontWeight", _fontWeight, compileContext);
			_fontUnderline = Compile("valdaza_formelement@fontUnderline", _fontUnderline, compileContext);
			_readOnly = Compile("valdaza_formelement@readOnly", _readOnly, compileContext);
			_mandatory = Compile("valdaza_formelement@mandatory", _mandatory, compileContext);
			_displayMandatoryStart = Compile("valdaza_formelement@displayMandatoryStart", _displayMandatoryStart, compileContext);
			_defaultFocus = Compile("valdaza_formelement@defaultFocus", _defaultFocus, compileContext);
		}

		/// <summary>
		/// Because of &amp;&amp;, the first false result stops the operation from reaching the
		/// remaining fields, so the order below decides which expressions are visited. The result
		/// is true only if the base call and all thirteen fields accept the operation. The resolved
		/// _bindingObject is not included.
		/// </summary>
		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			bool result = true;
			result = result && base.PropagateOperationToExpression(operation, parameter);

			result = result && operation.ApplyTo(GetExpression(_value), parameter);
			result = result && operation.ApplyTo(GetExpression(_binding), parameter);
			result = result && operation.ApplyTo(GetExpression(_prompt), parameter);
			result = result && operation.ApplyTo(GetExpression(_maxLength), parameter);
			result = result && operation.ApplyTo(GetExpression(_fontFamily), parameter);
			result = result && operation.ApplyTo(GetExpression(_fontSize), parameter);
			result = result && operation.ApplyTo(GetExpression(_fontStyle), parameter);
			result = result && operation.ApplyTo(GetExpression(_fontWeight), parameter);
			result = result && operation.ApplyTo(GetExpression(_fontUnderline), parameter);
			result = result && operation.ApplyTo(GetExpression(_readOnly), parameter);
			result = result && operation.ApplyTo(GetExpression(_mandatory), parameter);
			result = result && operation.ApplyTo(GetExpression(_displayMandatoryStart), parameter);
			result = result && operation.ApplyTo(GetExpression(_defaultFocus), parameter);

			return result;
		}

		#endregion

		#region rendering

		/// <summary>
		/// Binding resolved by CompileI and cached: once non-null it is reused on later calls,
		/// unless IgnoreBinding or noBinding clears it.
		/// </summary>
		private object _bindingObject = null;
		
		public override void CompileI (ProgCompileContext compileContext, bool ignoreChild)
		{
			base.CompileI (compileContext, ignoreChild);
			
			// Clearing the binding makes BindingExpression null. GetMandatory then returns false,
			// and GetReadOnly returns true unless noBinding is set.
			if (compileContext.IgnoreBinding || GetNoBinding()) 
			{
				_bindingObject = null;
				return;
			}

			if (_bindingObject == null)
			{
				if (_binding != null)
				{
					// The explicit binding is taken as it stands; CompileI does not compile it
					// again here.
					_bindingObject = _binding;
					return;
				}
				
				// The element name becomes the formula: "customer.city" turns into
				// "=customer.city". A name containing "=" anywhere, such as "a=b", is used
				// unchanged.
				string formula = Name;
				if (formula.IndexOf("=") < 0) formula = "=" + formula;

				// Parse and Compile run in sequence, and a failure can leave _bindingObject
				// holding the parsed but uncompiled object or null.
				try
				{
					_bindingObject = Parse(formula);
					_bindingObject = (UbiExpression)Compile("valdaza_formelement@binding", _bindingObject, compileContext);
				} 
				catch(Exception e) 
				{ 
					// Outside design mode, any failure is rethrown as a UbiException naming the
					// formula; in design mode it is swallowed.
					if (!ValdazaServer.IsDesignModeS) throw new UbiException(e, "can't compile binding for : " + formula);
				}
			}
		}
		
		public object  BindingObject { get { return _bindingObject; } }

		/// <summary>
		/// Null when no binding was resolved; otherwise _bindingObject is cast to UbiExpression.
		/// </summary>
		public UbiExpression BindingExpression { get { return (UbiExpression)_bindingObject; } }

		/// <summary>
		/// Both overloads pass the binding, name or id, and evaluated read-only state; this one
		/// also forwards supportMandatory.
		/// </summary>
		public void InitFormInputContext(RenderingContext ctx, bool supportMandatory)
		{
			ProgEvalContext evalCtx = ctx.EvalContext;
			ctx.InitFormInputContext(BindingExpression, GetNameOrId(evalCtx), GetReadOnly(evalCtx), supportMandatory);
		}

		public void InitFormInputContext(RenderingContext ctx)
		{
			ProgEvalContext evalCtx = ctx.EvalContext;
			ctx.InitFormInputContext(BindingExpression, GetNameOrId(evalCtx), GetReadOnly(evalCtx));
		}

		/// <summary>
		/// Null when there is no binding, and also in design mode when the binding is a
		/// UbiRawExpression.
		/// </summary>
		public UbiDomain BindingDomain 
		{ 
			get 
			{ 
				UbiExpression exp = BindingExpression;
				if(((exp is UbiRawExpression) && ValdazaServer.IsDesignModeS)) return null;
				if (exp != null) return exp.Domain;
				return null;
			}	
		}

		/// <summary>
		/// True only when a binding domain exists and its edit format is numeric.
		/// </summary>
		public bool IsRightAligned { get { UbiDomain d = BindingDomain; return (d != null && d.IsEditFormatNumeric); } }
		
		/// <summary>
		/// Registers this element under its name or id for the current form before base rendering;
		/// without a form nothing is registered.
		/// </summary>
		public override ValdazaRenderResult  BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer  parentHostContainer, bool  contextChange)
		{
			if (ctx.Form != null) ctx.Session.AddMaping(ctx.Form, GetNameOrId(ctx.EvalContext), this);
			return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
		}

		/// <summary>
		/// With a container and a binding, the container is asked by name or id and formula, and a
		/// null answer falls back to the evaluated _value. Otherwise _value is used directly. For
		/// example, a container returning null with _value evaluating to "0" yields "0". The
		/// default is evaluated on every call, even when unused.
		/// </summary>
		private object _getValue(RenderingContext ctx)
		{
			object val = null;
			BaseFormContainer w = ctx.BaseFormContainer;
			object def = GetValue(_value, ctx.EvalContext);					// def value it is an image of _value conputing values
			object formula = BindingObject;

			if (w != null && formula != null)
			{
					val = w.GetValue(GetNameOrId (ctx.EvalContext), formula);
					if (val == null && def != null) val = def;
			}
			else val = def;
			return val;
		}

		public object GetEditRawValue(RenderingContext ctx) { return _getValue(ctx); }

		/// <summary>
		/// An empty string becomes null. A non-empty string is returned without domain formatting.
		/// Any other value, including null, goes through the binding domain's EditFormat when there
		/// is a domain, else ToString.
		/// </summary>
		public string GetEditValue(RenderingContext ctx)
		{
			object val = _getValue(ctx);
			if (val is String && ((string)val).Length == 0) val = null;

			if (val is String) return (string)val;
			
			UbiDomain d = BindingDomain;
			if (d != null) return d.EditFormat(val);
			if (val != null) return val.ToString();
			return null;
		}

		/// <summary>
		/// Unlike the overload above, null returns null before any domain is consulted. With
		/// rounding set, values in the single or double default domain are rounded to zero decimals
		/// first; for example, 12.6 becomes a whole number before EditFormat.
		/// </summary>
		public string GetEditValue(RenderingContext ctx, bool rounding)
		{
			object val = _getValue(ctx);
			if (val is String && ((string)val).Length == 0) val = null;

			if (val is String) return (string)val;
			if (val == null) return null;

			UbiDomain d = BindingDomain;
			
			if (rounding && d != null && d.Equals(UbiReal.SingleDomain))
				val = UbiSingle.Box(UbiSingle.Round(UbiSingle.Unbox(val),0));

			if (rounding && d != null && d.Equals(UbiDouble.DefaultDomain))
				val = UbiDouble.Box(UbiDouble.Round(UbiDouble.Unbox(val),0));

			if (d != null) return d.EditFormat(val);
			if (val != null) return val.ToString();
			return null;
		}

		/// <summary>
		/// Plain ToString with no domain formatting; an empty string is returned as is.
		/// </summary>
		public string GetStringValue(RenderingContext ctx)
		{
			object val = _getValue(ctx);
			if (val != null) return val.ToString();
			return null;
		}

		/// <summary>
		/// Falls back to false when the value cannot be read as a boolean by the base helper.
		/// </summary>
		public bool GetBooleanValue(RenderingContext ctx)
		{
			return GetBooleanValue(_getValue(ctx), ctx.EvalContext, false);
		}

		/// <summary>
		/// Passes the raw noBinding object, so it is read by GetBooleanValue rather than by
		/// GetNoBinding.
		/// </summary>
		public bool GetReadOnly(ProgEvalContext evalCtx)
		{
			return GetReadOnly(evalCtx, _readOnly, BindingExpression, NoBinding);
		}
		
		/// <summary>
		/// The checks run in order. readOnly true makes the field read-only; otherwise noBinding
		/// true makes it editable; a missing binding makes it read-only. A form container that
		/// reports the binding formula as not editable also makes it read-only. Failing all these,
		/// it is read-only unless the binding is assignable.
		/// </summary>
		public static bool GetReadOnly(ProgEvalContext evalCtx, object readOnly, UbiExpression binding, object noBinding)
		{
			if (GetBooleanValue(readOnly, evalCtx, false)) return true;
			if (GetBooleanValue(noBinding, evalCtx, false)) return false;
			if (binding == null) return true;

			RenderingContext ctx = evalCtx.RenderingContext;
			if (ctx != null)
			{
				UbiPropertyContainer container = ctx.FormContainer;
				string exp = binding.ExpressionFormula;
				if (container != null && !container.IsPropertyEditable(exp)) return true;
			}
			return binding == null || ! binding.IsAssignable;
		}

		public bool GetMandatory(ProgEvalContext evalCtx)
		{
			return GetMandatory(evalCtx, _mandatory, BindingExpression);
		}
		
		/// <summary>
		/// Without a binding a field is never mandatory. Otherwise the mandatory attribute decides,
		/// and if that is false the rendering context's IsMandatory flag is used.
		/// </summary>
		public static bool GetMandatory(ProgEvalContext evalCtx, object mandatory, UbiExpression binding)
		{
			if (binding == null) return false;
			bool m = GetBooleanValue(mandatory, evalCtx, false);
			RenderingContext ctx = evalCtx.RenderingContext;
			if (!m && ctx != null) m = ctx.IsMandatory;
			return m;
		}

		/// <summary>
		/// Alias returning the evaluated maxLength.
		/// </summary>
		public string GetLength(ProgEvalContext ctx) { return GetMaxLength(ctx); }
		
		#endregion
		
		#region Factory
		
		/// <summary>
		/// Shared factory instance registering this type with its name, tag name and tag prefix.
		/// </summary>
		public static Factory FACTORY = new Factory("valdaza_formelement", "formelement", "valdaza-render", typeof(valdaza_formelement));
		/// <summary>
		/// The attribute attaches to the nested Factory class declared below.
		/// </summary>
		[GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]

		public new class Factory : ValdazaRenderActionElement.Factory
		{
			/// <summary>
			/// One metadata object per attribute. Each pairs an internal name with a second name,
			/// which differs for maxLength ("length") and the hyphenated font names.
			/// </summary>
			public readonly UbiValdazaProperty ValueProperty; 
			public readonly UbiValdazaProperty BindingProperty; 
			public readonly UbiValdazaProperty PromptProperty; 
			public readonly UbiValdazaProperty SizeProperty;
			public readonly UbiValdazaProperty MaxLengthProperty; 
			public readonly UbiValdazaProperty ColorProperty; 
			public readonly UbiValdazaProperty NoBindingProperty;
			public readonly UbiValdazaProperty FontFamilyProperty; 
			public readonly UbiValdazaProperty FontSizeProperty; 
			public readonly UbiValdazaProperty FontStyleProperty; 
			public readonly UbiValdazaProperty FontWeightProperty; 
			public readonly UbiValdazaProperty FontUnderlineProperty; 
			public readonly UbiValdazaProperty OnBlurProperty; 
			public readonly UbiValdazaProperty OnFocusProperty; 
			public readonly UbiValdazaProperty OnChangeProperty; 
			public readonly UbiValdazaProperty ReadOnlyProperty; 
			public readonly UbiValdazaProperty MandatoryProperty;
			public readonly UbiValdazaProperty DisplayMandatoryStartProperty; 
			public readonly UbiValdazaProperty DefaultFocusProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
				: base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				// Properties marked Expression are the ones CompileExpression compiles; binding
				// alone uses Formula mode. Properties created without a mode stay plain values.
				ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				BindingProperty = new UbiValdazaProperty(this, "binding", "binding", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Formula);
				PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				SizeProperty = new UbiValdazaProperty(this, "size", "size", UbiString.DefaultDomain);
				MaxLengthProperty = new UbiValdazaProperty(this, "maxLength", "length", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				ColorProperty = new UbiValdazaProperty(this, "color", "color", UbiString.DefaultDomain);
				NoBindingProperty = new UbiValdazaProperty(this, "noBinding", "nobinding", UbiBoolean.DefaultDomain);
				FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				OnBlurProperty = new UbiValdazaProperty(this, "onBlur", "onblur", UbiString.DefaultDomain);
				OnFocusProperty = new UbiValdazaProperty(this, "onFocus", "onfocus", UbiString.DefaultDomain);
				OnChangeProperty = new UbiValdazaProperty(this, "onChange", "onchange", UbiString.DefaultDomain);
				ReadOnlyProperty = new UbiValdazaProperty(this, "readOnly", "readonly", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				MandatoryProperty = new UbiValdazaProperty(this, "mandatory", "mandatory", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				DisplayMandatoryStartProperty = new UbiValdazaProperty(this, "displayMandatoryStart", "displayMandatoryStart", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				DefaultFocusProperty = new UbiValdazaProperty(this, "defaultFocus", "defaultFocus", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
			}

			/// <summary>
			/// Marked abstract and not editable, and CreateObject always throws, so this factory
			/// cannot create instances itself.
			/// </summary>
			public override bool  IsAbstract { get { return true; } }
			
			public override bool IsEditEnabled { get { return false; } }
			
			public override  UbiSerializableObject CreateObject(object parent)
			{
				throw new UbiException(" class");
			}
		}

		#endregion
		
	}
}
