/*
 * Provides the shared base for chained form inputs. It stores the value, binding, prompt, font,
 * read-only, mandatory and default-focus attributes as parsed expressions, compiles them, and
 * works out which data object the control is bound to. CompileI settles the binding object: it
 * either takes the explicit binding expression or builds one from the element's Name, and it
 * clears the object when binding is disabled. Rendering relies on that result: BeginRender maps
 * the control's name or id in the session, InitFormInputContext passes the binding expression on,
 * and _getValue reads bound data from the form container, falling back to the value attribute. The
 * nested Factory declares every attribute and is abstract, so concrete subclasses must supply
 * their own factory.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using Sage.Shared.Core;

using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Domains;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;

using Valdaza.Kernel.Tags.Enum;

namespace Valdaza.Kernel.Tags.Render
{
    /// <summary>
    /// Holds no concrete factory of its own: the Factory declared here reports IsAbstract and
    /// throws from CreateObject. The constructor therefore takes the factory from the subclass.
    /// </summary>
    public class valdaza_formelement_chained : ValdazaRenderChainedElement, ValdazaBindingObject
    {
        // Construction
        public static Factory FACTORY = new Factory("valdaza_formelement_chained", "formelement_chained", "valdaza-render", typeof(valdaza_formelement_chained));

        // Value
        object _value;
        [Category("BaseParameter")]
        public string Value
        {
            // Format renders the stored parsed or compiled value back to attribute text. The
            // setter reparses the text, so assigning after compilation replaces the compiled form
            // until CompileExpression runs again.
            get { return Format(_value); }
            set { _value = ValdazaElement.Parse(value); }
        }
        /// <summary>
        /// Like the other Get methods taking an evaluation context, this one evaluates the stored
        /// expression at render time and returns text. A null field goes straight to
        /// ValdazaElement.GetStringValue.
        /// </summary>
        public string GetValue(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_value, evalCtx); }

        // Value
        UbiExpression _binding;
        [Category("Scripting")]
        public string Binding
        {
            get { return Format(_binding); }
            // Parse must yield a UbiExpression for binding text, or the cast throws. The Factory
            // declares binding in raw-expression mode.
            set { _binding = (UbiExpression)ValdazaElement.Parse(value); }
        }
        /// <summary>
        /// Returns the binding expression evaluated as text, not the bound data. For the data
        /// itself, use GetStringValue or GetBindingValue with a rendering context.
        /// </summary>
        public string GetBinding(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_binding, evalCtx); }

        // Value
        object _prompt;
        [Category("BaseParameter")]
        public string Prompt
        {
            get { return Format(_prompt); }
            set { _prompt = ValdazaElement.Parse(value); }
        }
        public string GetPrompt(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_prompt, evalCtx); }

        // Value
        string _size = null;
        [Category("Format")]
        public string Size
        {
            // Size and Color are kept as plain strings and never pass through Parse or Compile, so
            // they are returned exactly as entered.
            get { return _size; }
            set { _size = value; }
        }
        public string GetSize() { return _size; }

        // Value
        object _maxLength = null;
        [Category("Format")]
        public string MaxLength
        {
            get { return Format(_maxLength); }
            set { _maxLength = ValdazaElement.Parse(value); }
        }
        public string GetMaxLength(ProgEvalContext evalCtx) { return ValdazaElement.GetStringValue(_maxLength, evalCtx); }

        // Value
        string _color = null;
        [Category("Format")]
        public string Color
        {
            get { return _color; }
            set { _color = value; }
        }
        public string GetColor() { return _color; }

        // NoBinding
        object _noBinding = null;
        [Category("BaseParameter")]
        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        [Browsable(false)]
        public object NoBinding
        {
            // Stored raw rather than parsed, so it is never compiled. GetNoBinding and GetReadOnly
            // read it as it stands.
            get { return _noBinding; }
            set { _noBinding = value; }
        }
        public bool GetNoBinding()
        {
            // Unset means binding stays enabled. Otherwise the value is unboxed as a UbiBoolean,
            // and a true result makes CompileI clear the binding object.
            if (_noBinding == null) return false;
            return UbiBoolean.Unbox(_noBinding);
        }

        // FontFamily
        object _fontFamily = null;
        [Category("Format")]
        public string FontFamily
        {
            get { return Format(_fontFamily); }
            set { _fontFamily = ValdazaElement.Parse(value); }
        }
        public string GetFontFamily(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontFamily, evalCtx);
        }

        // FontSize
        object _fontSize = null;
        [Category("Format")]
        public string FontSize
        {
            get { return Format(_fontSize); }
            set { _fontSize = ValdazaElement.Parse(value); }
        }
        public string GetFontSize(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontSize, evalCtx);
        }

        // FontStyle
        object _fontStyle = null;
        [Category("Format")]
        public string FontStyle
        {
            get { return Format(_fontStyle); }
            set { _fontStyle = ValdazaElement.Parse(value); }
        }
        public string GetFontStyle(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontStyle, evalCtx);
        }

        // FontWeight
        object _fontWeight = null;
        [Category("Format")]
        public string FontWeight
        {
            get { return Format(_fontWeight); }
            set { _fontWeight = ValdazaElement.Parse(value); }
        }
        public string GetFontWeight(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontWeight, evalCtx);
        }

        // FontUnderline
        object _fontUnderline = null;
        [Category("Format")]
        public string FontUnderline
        {
            get { return Format(_fontUnderline); }
            set { _fontUnderline = ValdazaElement.Parse(value); }
        }
        public string GetFontUnderline(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_fontUnderline, evalCtx);
        }

        // ClientEvents
        string _onBlur = null;
        [Category("Scripting")]
        [Browsable(false)]
        public string OnBlur
        {
            // The client event handlers are plain strings, never parsed or compiled here, so they
            // are used exactly as written.
            get { return _onBlur; }
            set { _onBlur = value; }
        }
        public string GetOnBlur() { return _onBlur; }

        // ClientEvents
        string _onFocus = null;
        [Category("Scripting")]
        [Browsable(false)]
        public string OnFocus
        {
            get { return _onFocus; }
            set { _onFocus = value; }
        }
        public string GetOnFocus() { return _onFocus; }

        // ClientEvents
        string _onChange = null;
        [Category("Scripting")]
        [Browsable(false)]
        public string OnChange
        {
            get { return _onChange; }
            set { _onChange = value; }
        }
        public string GetOnChange() { return _onChange; }

        // ReadOnly
        object _readOnly;
        [Category("BaseParameter")]
        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        public string ReadOnly
        {
            // There is no context getter next to this field. Read-only state is resolved through
            // GetReadOnly further down, which also takes the binding into account.
            get { return Format(_readOnly); }
            set { _readOnly = ValdazaElement.Parse(value); }
        }

        // Mandatory
        object _mandatory = null;
        [Category("BaseParameter")]
        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        public string Mandatory
        {
            get { return Format(_mandatory); }
            set { _mandatory = ValdazaElement.Parse(value); }
        }

        // DefaultFocus
        object _defaultFocus;
        [Category("BaseParameter")]
        [TypeConverter(typeof(Ubiquis.Desktop.Design.UbiBooleanConverter))]
        public string DefaultFocus
        {
            get { return Format(_defaultFocus); }
            set { _defaultFocus = ValdazaElement.Parse(value); }
        }
        public bool GetDefaultFocus(ProgEvalContext evalCtx)
        {
            // Unset means false. Otherwise the expression is evaluated as a boolean in the given
            // context.
            if (_defaultFocus == null) return false;
            return ValdazaElement.GetBooleanValue(_defaultFocus, evalCtx);
        }
        // Construction
        public valdaza_formelement_chained(Factory factory, object parent)
            : base(factory, parent)
        {
        }


        // Compilation
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            // Base attributes compile first. Each line below then replaces a parsed value with its
            // compiled form. Size, Color, NoBinding and the event handlers are not compiled, so
            // they stay as entered.
            base.CompileExpression(compileContext);

            _value = ValdazaElement.Compile("valdaza_formelement_chained@value", _value, compileContext);
            // The binding field is typed UbiExpression, so the compiled result is cast back. A
            // null binding stays null through the cast.
            _binding = (UbiExpression)ValdazaElement.Compile("valdaza_formelement_chained@binding", _binding, compileContext);
            _prompt = ValdazaElement.Compile("valdaza_formelement_chained@prompt", _prompt, compileContext);
            _maxLength = ValdazaElement.Compile("valdaza_formelement_chained@maxLength", _maxLength, compileContext);
            _fontFamily = ValdazaElement.Compile("valdaza_formelement_chained@fontFamily", _fontFamily, compileContext);
            _fontSize = ValdazaElement.Compile("valdaza_formelement_chained@fontSize", _fontSize, compileContext);
            _fontStyle = ValdazaElement.Compile("valdaza_formelement_chained@fontStyle", _fontStyle, compileContext);
            _fontWeight = ValdazaElement.Compile("valdaza_formelement_chained@fontWeight", _fontWeight, compileContext);
            _fontUnderline = ValdazaElement.Compile("valdaza_formelement_chained@fontUnderline", _fontUnderline, compileContext);
            _readOnly = ValdazaElement.Compile("valdaza_formelement_chained@readOnly", _readOnly, compileContext);
            _mandatory = ValdazaElement.Compile("valdaza_formelement_chained@mandatory", _mandatory, compileContext);
            _defaultFocus = ValdazaElement.Compile("valdaza_formelement_chained@defaultFocus", _defaultFocus, compileContext);
        }

        // Compilation
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool globalStatus = true;
            // The first false result stops the chain: later expressions are skipped and false is
            // returned. The order matches CompileExpression, so the same twelve expressions are
            // visited.
            globalStatus = globalStatus && base.PropagateOperationToExpression(operation, parameter);

            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_binding), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_prompt), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_maxLength), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_fontFamily), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_fontSize), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_fontStyle), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_fontWeight), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_fontUnderline), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_readOnly), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_mandatory), parameter);
            globalStatus = globalStatus && operation.ApplyTo(ValdazaElement.GetExpression(_defaultFocus), parameter);

            return globalStatus;
        }

        #region Binding Properties
        // Optimisation
        public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
        {
            // Base compilation runs first, then the binding object used by rendering is settled
            // for this compile.
            base.CompileI(compileContext, ignoreChild);

            // Either the compile context or the element itself can turn binding off. Clearing the
            // field makes BindingExpression null, so _getValue returns only the initial value and
            // BindingDomain is null.
            if (compileContext.IgnoreBinding || GetNoBinding())
            {
                _bindingObject = null;
                return;
            }

            // A new binding object is built only when none exists yet. An existing one is kept
            // unless an explicit binding is set, in which case that binding replaces it.
            if (_bindingObject == null)
            {
                if (_binding != null)
                {
                    _bindingObject = _binding; // bypass unique name scheme
                    return;
                }
                string fullname = this.Name;
                // Without an explicit binding, the element's Name becomes the binding text. For
                // example, a Name of customer is parsed as =customer, while a Name that already
                // contains = is used unchanged.
                if (fullname.IndexOf("=") < 0)
                    fullname = "=" + fullname; // add a dummy engine to build a valid otardata object
                try
                {
                    // Parse and Compile both sit inside the try. If Compile fails after Parse
                    // succeeded, the field keeps the uncompiled parsed value; if Parse fails, it
                    // stays null.
                    _bindingObject = ValdazaElement.Parse(fullname);
                    _bindingObject = ValdazaElement.Compile("valdaza_formelement_chained@binding", _bindingObject, compileContext);
                }
                catch (Exception e)
                {
                    // In design mode the failure is ignored so editing can go on. Otherwise it is
                    // rethrown as a UbiException carrying the name that was tried.
                    if (!ValdazaServer.IsDesignModeS) throw new UbiException(e, "can't compile binding for : " + fullname);
                }
            }
            else if (_binding != null) _bindingObject = _binding;
        }

        // Optimisation
        object _bindingObject;
        /// <summary>
        /// Null when binding is disabled, when CompileI has not run, or when parsing the Name
        /// failed in design mode.
        /// </summary>
        public object BindingObject { get { return _bindingObject; } }
        /// <summary>
        /// Casts the binding object for callers that need an expression. A null binding object
        /// gives null.
        /// </summary>
        public UbiExpression BindingExpression { get { return (UbiExpression)BindingObject; } }


        // InitFormInputContext
        public void InitFormInputContext(RenderingContext ctx, bool supportMandatory)
        {
            ProgEvalContext evalContext = ctx.EvalContext;
            // Hands the rendering context the binding expression, the control's name or id, and
            // the evaluated read-only flag. This overload also passes whether mandatory handling
            // is supported.
            ctx.InitFormInputContext(BindingExpression, GetNameOrId(evalContext), GetReadOnly(evalContext), supportMandatory);
        }

        // InitFormInputContext
        public void InitFormInputContext(RenderingContext ctx)
        {
            ProgEvalContext evalContext = ctx.EvalContext;
            ctx.InitFormInputContext(BindingExpression, GetNameOrId(evalContext), GetReadOnly(evalContext));
        }

        public bool GetReadOnly(ProgEvalContext evalCtx)
        {
            // Read-only is decided by the shared static helper in valdaza_formelement, from the
            // readOnly expression, the binding expression and the raw NoBinding value.
            return valdaza_formelement.GetReadOnly(evalCtx, _readOnly, BindingExpression, NoBinding);
        }

        public bool GetMandatory(ProgEvalContext evalCtx)
        {
            // Mandatory is decided by the shared helper from the mandatory expression and the
            // binding expression. NoBinding is not passed here.
            return valdaza_formelement.GetMandatory(evalCtx, _mandatory, BindingExpression);
        }

        //? Targeted Data domain from binding expression (optional)
        public UbiDomain BindingDomain
        {
            get
            {
                UbiExpression ex = BindingExpression;
                // In design mode a raw expression gives no domain. Otherwise the domain comes from
                // the bound expression, and an unbound control gives null.
                if (ex is UbiRawExpression && ValdazaServer.IsDesignModeS)
                    return null; // lame bridge with login expression
                if (ex != null) return ex.Domain;
                return null;
            }
        }

        //? Binding expression is numeric and uses right aligned appearance (optional). Can be overiden by css
        public bool IsRightAligned
        {
            get
            {
                UbiDomain dmn = BindingDomain;
                // True only when a domain exists and its edit format is numeric. An unbound
                // control is never right aligned.
                return dmn != null && dmn.IsEditFormatNumeric;
            }
        }

        #endregion
        #region Render Tranformation for the mandatory focus function
        public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
        {
            // The session maps this form and the control's name or id to this element before base
            // rendering runs. The key is evaluated with the current context, so an
            // expression-based name maps under its evaluated value.
            ctx.Session.AddMaping(ctx.Form, GetNameOrId(ctx.EvalContext), this);
            return base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);
        }

        #endregion
        #region BinderObject
        // GetValue
        object _getValue(RenderingContext ctx)
        {
            object value = null;
            BaseFormContainer bfCtx = ctx.BaseFormContainer;
            // The value attribute supplies the initial value. It is used whenever the form
            // container gives nothing back.
            object initialValue = ValdazaElement.GetInitialValue(_value);
            object binding = BindingObject;
            // Bound data is read only when both a form container and a binding object exist. For
            // example, if the bound value is null and the value attribute is set, the attribute
            // wins; a non-null bound value always wins over it.
            if (bfCtx != null && binding != null)
            {
                value = bfCtx.GetValue(GetNameOrId(ctx.EvalContext), binding);
                if (value == null && initialValue != null)
                    value = initialValue;
            }
            else
            {
                value = initialValue;
            }
            return value;
        }

        //? return text representation of the value binded with this control
        public string GetStringValue(RenderingContext ctx) { return ValdazaElement.GetStringValue(_getValue(ctx), ctx.EvalContext); }
        //? return boolean interpretation of the value binded with this control.
        public bool GetBooleanValue(RenderingContext ctx) { return ValdazaElement.GetBooleanValue(_getValue(ctx), ctx.EvalContext, false); }
        //? return direct binded UbiObject that is either a UbiBox or a Persistent User object.
        public object GetBindingValue(RenderingContext ctx)
        {
            object value = _getValue(ctx);
            // An empty string is treated as no value, so callers get null for both an empty and a
            // missing value.
            if (value is string && ((string)value).Length == 0)
                value = null;
            return value;
        }
        //? returns text representation of the binding value
        public string GetBindingKey(object value)
        {
            // With a domain, the value is rendered by the domain's edit format. Without one,
            // ToString is used, and a null value gives null.
            UbiDomain dmn = BindingDomain;
            if (dmn != null)
                return dmn.EditFormat(value);
            if (value != null)
                return value.ToString();
            return null;
        }
        #endregion
        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        new public class Factory : ValdazaRenderChainedElement.Factory
        {
            /// <summary>
            /// One descriptor per attribute. The eleven built in expression mode match the fields
            /// compiled in CompileExpression alongside binding, which uses raw-expression mode; the
            /// rest take plain strings or a boolean.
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
            public readonly UbiValdazaProperty DefaultFocusProperty;

            // Construction
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                //? Value specify the value of this control for specialized case, prefer binding for input control.
                // Value
                ValueProperty = new UbiValdazaProperty(this, "value", "value",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);

                //? Specify the objects (box, persistent object, auto object, state object) bound to this control
                // Binding
                BindingProperty = new UbiValdazaProperty(this, "binding", "binding",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.RawExpression);

                //? Specify the visual prompt displayed with this control
                // Prompt
                PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? Specify the display size of this control. It could be a numeric value,
                //? or one of the string:"TXT", "EMAIL", "TEL","WEB"
                // Size
                SizeProperty = new UbiValdazaProperty(this, "size", "size",
                    UbiString.DefaultDomain);

                //? Specify the maximum number of character for typing in this control.
                // MaxLength
                MaxLengthProperty = new UbiValdazaProperty(this, "maxLength", "length",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? Specify the control color, theme color are "Sage", "PRM", "CRM", "Morningdew". Others are CSS Colors.
                // Color
                ColorProperty = new UbiValdazaProperty(this, "color", "color",
                    UbiString.DefaultDomain);

                //? NoBinding makes this control to generate a non binded control. Default is false, and the control will be binded to the form binding. This is an experimental feature.
                // NoBindding
                NoBindingProperty = new UbiValdazaProperty(this, "noBinding", "nobinding",
                    UbiBoolean.DefaultDomain);

                #region INPUT Property
                //? The default font family used to display text
                // FontFamily
                FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? The default Font Size used to display  text
                // FontSize
                FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? The default Font Style used to display text
                // FontStyle
                FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? The default Font Weight used to  display text
                // FontWeight
                FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //?The default underline font decoration used to display text
                // FontUnderline
                FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                #endregion
                #region ClientEvents Properties
                //? This JavaScript function is called each time the control loses the focus
                // OnBlur
                OnBlurProperty = new UbiValdazaProperty(this, "onBlur", "onblur",
                    UbiString.DefaultDomain);

                //? This JavaScript function is called each time the control gets the focus
                // OnFocus
                OnFocusProperty = new UbiValdazaProperty(this, "onFocus", "onfocus",
                    UbiString.DefaultDomain);

                //? This JavaScript function is called after the control change source value. This function is called before the control focus is lost. The event is also fired when the value is changed by the user or programmed in JavaScript.
                // OnChange
                OnChangeProperty = new UbiValdazaProperty(this, "onChange", "onchange",
                    UbiString.DefaultDomain);
                #endregion

                // ReadOnly
                //? Specify if this control is read only and can not been edited
                ReadOnlyProperty = new UbiValdazaProperty(this, "readOnly", "readonly",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? Specify if this control is a required entry
                // Mandatory
                MandatoryProperty = new UbiValdazaProperty(this, "mandatory", "mandatory",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
                //? Specify if this control should be the one being called for default
                // DefaultFocus
                DefaultFocusProperty = new UbiValdazaProperty(this, "defaultFocus", "defaultFocus",
                    UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);

            }
            /// <summary>
            /// Abstract and not editable. CreateObject throws a UbiException, so instances must
            /// come from subclass factories.
            /// </summary>
            public override bool IsAbstract { get { return true; } }
            public override bool IsEditEnabled { get { return false; } }
            public override UbiSerializableObject CreateObject(object parent) { throw new UbiException(" class"); } // abstract
        }
    }



}
