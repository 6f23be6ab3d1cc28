/*
 * Defines a render tag that holds validation settings and, when rendered, turns them into a
 * UbiValidateElement added to the rendering context. Its nested Factory declares six properties:
 * value, prompt and source are expression-mode strings, while validationType, operator and
 * dataType are enum-domain properties. The three string settings are stored as parsed objects,
 * replaced by their compiled form in CompileExpression, and evaluated against the render's
 * ProgEvalContext in BeginRender. The enum settings are stored as plain values and copied as they
 * are.
 */
using System;
using System.ComponentModel;
using Sage.Shared.Core;
using Ubiquis.Desktop.Design;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Domains;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;
using CoreEnums = Valdaza.Kernel.Core.CoreEnums;

namespace Valdaza.Kernel.Tags.Render
{
	public sealed class valdaza_validate : ValdazaRenderElement
	{
		/// <summary>
		/// Static and created once for the type; every instance passes this same factory to its
		/// base constructor, so all instances share its property definitions.
		/// </summary>
		public static valdaza_validate.Factory FACTORY = new valdaza_validate.Factory("valdaza_validate", "validate", "valdaza-render", typeof(valdaza_validate));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderElement.Factory
    {
      //Réf aux propriétés
      public readonly UbiValdazaProperty ValueProperty;
      public readonly UbiValdazaProperty PromptProperty;
      public readonly UbiValdazaProperty SourceProperty;
      public readonly UbiValdazaProperty ValidationTypeProperty;
      public readonly UbiValdazaProperty OperatorProperty;
      public readonly UbiValdazaProperty DataTypeProperty;


      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // The three string properties pass an expression mode, while the enum properties that
        // follow pass only a domain, so only value, prompt and source take part in expression
        // compilation.
        ValueProperty = new UbiValdazaProperty(this, "value", "value", UbiString.DefaultDomain, CoreEnums.ValdazaExpressionModeEnum.Expression);
        PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, CoreEnums.ValdazaExpressionModeEnum.Expression);
        SourceProperty = new UbiValdazaProperty(this, "source", "source", UbiString.DefaultDomain, CoreEnums.ValdazaExpressionModeEnum.Expression);
        ValidationTypeProperty = new UbiValdazaProperty(this, "validationType", "type", UbiValidateElement.ValidationTypeEnum.DefaultDomain);
        OperatorProperty = new UbiValdazaProperty(this, "operator", "operator", UbiValidateElement.OperatorEnum.DefaultDomain);
        DataTypeProperty = new UbiValdazaProperty(this, "dataType", "dataType", UbiValidateElement.FieldTypeEnum.DefaultDomain);
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_validate(parent); }
      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }

    }

		#region Constructeur et membres
		/// <summary>
		/// These three fields first hold what Parse returned from the setter, and after
		/// CompileExpression they hold Compile's result; Format turns them back into text, and
		/// GetStringValue evaluates them.
		/// </summary>
		object _value;
		object _prompt;
		object _source;
		/// <summary>
		/// The enum fields hold the assigned value directly, with no parsing or compilation step.
		/// </summary>
		UbiValidateElement.ValidationTypeEnum _validationType;
		UbiValidateElement.OperatorEnum _operator;
		UbiValidateElement.FieldTypeEnum _dataType;

    public valdaza_validate(object parent) : base(FACTORY, parent) { }
 
    [Category("BaseParameter")]
    public string Value
    {
      // The getter returns the formatted form of the stored object, not the evaluated result; use
      // GetValue with a context for the evaluated string.
      get { return Format(_value); }
      set { _value = Parse( value); }
    }
      
    /// <summary>
    /// The stored expression is evaluated against the given context on each call, so the same
    /// element can yield different strings in different renders.
    /// </summary>
    public string GetValue(ProgEvalContext evalCtx) { return GetStringValue(_value, evalCtx); }


    [Category("BaseParameter")]
    public string Prompt
    {
      get { return Format(_prompt); }
      set { _prompt = Parse( value); }
    }
      
    public string GetPrompt(ProgEvalContext evalCtx) { return GetStringValue(_prompt, evalCtx); }


    [Category("BaseParameter")]
    public string Source
    {
      get { return Format(_source); }
      set { _source = Parse( value); }
    }
      
    public string GetSource(ProgEvalContext evalCtx) { return GetStringValue(_source, evalCtx); }


    [TypeConverter(typeof(UbiNullEnumConverter))]
    [Category("BaseParameter")]
    public UbiValidateElement.ValidationTypeEnum ValidationType
    {
      get { return _validationType; }
      set { _validationType = ( UbiValidateElement.ValidationTypeEnum)value; }
    }
      
    public UbiValidateElement.ValidationTypeEnum GetValidationType() { return (UbiValidateElement.ValidationTypeEnum)_validationType; }


    [TypeConverter(typeof(UbiNullEnumConverter))]
    [Category("BaseParameter")]
    public UbiValidateElement.OperatorEnum Operator
    {
      get { return _operator; }
      set { _operator = ( UbiValidateElement.OperatorEnum)value; }
    }
      
    public UbiValidateElement.OperatorEnum GetOperator() { return (UbiValidateElement.OperatorEnum)_operator; }


    /// <summary>
    /// Hidden from the property grid by Browsable(false), but still copied into the validate
    /// element at render time through GetDataType.
    /// </summary>
    [Browsable(false)]
    //obsolete: plus besoin puisque avec le script on a acces a l'element design '$this'
    public UbiValidateElement.FieldTypeEnum DataType
    {
      get { return _dataType; }
      set { _dataType = ( UbiValidateElement.FieldTypeEnum)value; }
    }
      
    public UbiValidateElement.FieldTypeEnum GetDataType() { return (UbiValidateElement.FieldTypeEnum)_dataType; }


    #endregion


    #region Code de compilation 

    protected override void CompileExpression(ProgCompileContext compileContext) {

      base.CompileExpression(compileContext);

      // The base compilation runs first; then each expression field is overwritten in place with
      // its compiled form, so Format and GetStringValue see the compiled object from then on.
      _value = Compile("valdaza_validate@value", _value, compileContext);
      _prompt = Compile("valdaza_validate@prompt", _prompt, compileContext);
      _source = Compile("valdaza_validate@source", _source, compileContext);

    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter) {

      bool ok = true;

      // The && chain stops at the first failure: if the base or an earlier expression returns
      // false, the later ApplyTo calls are skipped and false is returned.
      ok = ok && base.PropagateOperationToExpression(operation, parameter);
      ok = ok && operation.ApplyTo((UbiOperationTarget) GetExpression(_value), parameter);
      ok = ok && operation.ApplyTo((UbiOperationTarget) GetExpression(_prompt), parameter);
      ok = ok && operation.ApplyTo((UbiOperationTarget) GetExpression(_source), parameter);

      return ok;
    }

    #endregion

    #region Code de generation
    /// <summary>
    /// Methode appelée en debut de generation de l'element
    /// </summary>
    /// <param name="ctx">Le context de generation</param>
    /// <param name="elm">l'element devant être généré</param>
    /// <param name="hostControl">le controle devant porter l'element</param>
    /// <param name="parentHostContainer">Le conteneur parent</param>
    /// <param name="contextChange">Indique si le contexte doit être changé</param>
    /// <returns>le resultat de l'operation</returns>  
    public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl,
                                                HostContainer parentHostContainer, bool contextChange)
    {

      ProgEvalContext evalCtx = ctx.EvalContext;

      // Source, validation type and prompt are evaluated or read first for the constructor;
      // operator, value and data type are then set as properties, and the validation type is
      // assigned again with the same value.
      UbiValidateElement ubiValidateElement = new UbiValidateElement(GetSource(evalCtx), GetValidationType(), GetPrompt(evalCtx));
      ubiValidateElement.Operator = GetOperator();
      ubiValidateElement.Value = GetValue(evalCtx);
      ubiValidateElement.ValidationType = GetValidationType();
      ubiValidateElement.Type = GetDataType();

      // A new element is created and inserted on every BeginRender call, so rendering the tag
      // twice adds two entries.
      ctx.InsertValidateElement(0, ubiValidateElement);
      return ValdazaRenderResult.NextChild;
    }
    #endregion


    #region Metode utilitaires

    /// <summary>
    /// Retourne true si validation de type mandatory
    /// </summary>
    /// <param name="ctx">le contexte d'execution courant</param>
    /// <returns>True si mandatory</returns>
    public bool IsMandatoryValidation(ProgEvalContext ctx)
    {
      // The result depends only on the stored enum value; the context argument plays no part in
      // the comparison.
      return GetValidationType() == UbiValidateElement.ValidationTypeEnum.Mandatory;
    }

    /// <summary>
    /// Retourne true si validation de type compare
    /// </summary>
    /// <param name="ctx">le contexte d'execution courant</param>
    /// <returns>True si compare</returns>
    public bool IsCompareValidation(ProgEvalContext ctx)
    {
      return GetValidationType() == UbiValidateElement.ValidationTypeEnum.Compare;
    }


    #endregion


  }
	}
