/*
 * Declares one page parameter with a type name and a value expression. The value is parsed from
 * text when set, compiled in CompileExpression and evaluated in GetValue against an eval context.
 * The type name stays a plain string until CompileI resolves it to a domain. CompileI then
 * declares a local variable under the element's Name in the current compile scope. Operations sent
 * through PropagateOperationToExpression reach the base first and then the value expression.
 */
using System;
using System.ComponentModel;
using Microsoft.Win32;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.Render
{
  //! One user defined page parameter.
  public sealed class valdaza_page_param : ValdazaConditionalElement
  {
    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    new public class Factory : ValdazaConditionalElement.Factory
    {
      //------------------------
      // CONSTRUCTOR
      //------------------------
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // paramType is stored as a plain string under attribute "type". value is a mandatory
        // expression, so it is parsed and compiled.
        ParamTypeProperty= new UbiValdazaProperty(this, "paramType", "type" , UbiString.DefaultDomain);
        ValueProperty    = new UbiValdazaProperty(this, "value"    , "value", UbiString.DefaultDomain, ValdazaExpressionModeEnum.mandatory);
      }

      public readonly UbiValdazaProperty ParamTypeProperty;
      public readonly UbiValdazaProperty ValueProperty;

      //------------------------
      // Factory Abstract Method
      //------------------------
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new valdaza_page_param(parent);
      }
      
      public override bool IsEditEnabled
      {
        get
        {
          return true;
        }
      }

      public override bool IsAbstract
      {
        get
        {
          return false;
        }
      }
    } // Factory
    
    /// <summary>
    /// Registers the element under tag "pageParam" with prefix "valdaza-render", and every instance
    /// is built against this one shared factory.
    /// </summary>
    public static Factory FACTORY = new Factory("valdaza_page_param", "pageParam", "valdaza-render", typeof(valdaza_page_param));

    public valdaza_page_param(object parent) : base(FACTORY, parent)
    {
    }

		//------------------------
    // PROPERTIES & GETTERS
    //------------------------

    [Category("Scripting")]
    [ReadOnly(true)]
    public string ParamType
    {
      get
      {
        return _paramType;
      }
      set
      {
        _paramType = value;
      }
    }
    
    /// <summary>
    /// Returns the raw type name; it is resolved to a domain only in CompileI.
    /// </summary>
    public string GetParamType()
    {
      return _paramType;
    }

    [Category("Scripting")]
    [ReadOnly(true)]
    public string Value
    {
      get
      {
        return Format(_value); 
      }
      set
      {
        // Text is parsed into an expression object, and the getter formats it back into text.
        _value = Parse(value);
      }
    }

    public string GetValue(ProgEvalContext evalCtx)
    {
      // Evaluates the stored expression in the given context, whether it is still in parsed form
      // or already compiled by CompileExpression.
      return GetStringValue(_value, evalCtx);
    }

    //-------------------
    // COMPILE METHODS
    //-------------------

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);

      _value = Compile("valdaza_page_param@value", _value, compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool bResult = true;

      bResult = bResult && base.PropagateOperationToExpression(operation, parameter);
			
      // Because && short-circuits, the operation is not applied to the value expression if the
      // base returns false.
      bResult = bResult && operation.ApplyTo(GetExpression(_value), parameter);

      return bResult;
    }

    public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
    {
      base.CompileI(compileContext, ignoreChild);

      UbiScope scope    = compileContext.Scope;
      // The declared type name is resolved through the compile context before the variable is
      // added.
      UbiDomain domain  = compileContext.ResolveType(ParamType);
      
      // A variable already present under Name is left as is. A second parameter with the same name
      // therefore keeps the type the variable was first added with.
      if (scope.LookupLocalVariable(Name) == null)
      {
      	scope.AddLocalVariable(Name, domain);
      }
    }

    //-------------------
    // DATA
    //-------------------
    
    private string _paramType;
    private object _value;
  }
}
