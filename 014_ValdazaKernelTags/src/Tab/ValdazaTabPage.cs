/*
 * Defines the tab page element and its factory. The factory declares three properties: label as a
 * mandatory string expression, subPage as a plain string and isDefault as a boolean. Only the
 * label goes through parsing, compiling and evaluation. subPage is stored and returned exactly as
 * written. isDefault is kept as an untyped object and unboxed only when GetIsDefault reads it.
 * CompileExpression and PropagateOperationToExpression add the label expression to the base steps
 * and nothing else.
 */
using System;
using System.ComponentModel; 
using System.Drawing.Design;
using Microsoft.Win32;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Tab;

namespace Valdaza.Kernel.Tags.Tab
{
	//! Page   
  public sealed class ValdazaTabPage : ValdazaRenderActionElement
  {
    new public class Factory : ValdazaRenderActionElement.Factory
    {
      //------------------------
      // CONSTRUCTOR 
      //------------------------
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        LabelProperty   = new UbiValdazaProperty(this, "label", "label", UbiString.DefaultDomain, ValdazaExpressionModeEnum.mandatory);
        SubPageProperty = new UbiValdazaProperty(this, "subPage", "subPage", UbiString.DefaultDomain);
        IsDefaultProperty = new UbiValdazaProperty(this, "isDefault", "isDefault", UbiBoolean.DefaultDomain);
      }

      public readonly UbiValdazaProperty LabelProperty;
      public readonly UbiValdazaProperty SubPageProperty;
      public readonly UbiValdazaProperty IsDefaultProperty;
      
      //------------------------
      // Factory Abstract Method 
      //------------------------
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new ValdazaTabPage(parent);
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
	  /// The factory name "ValdazaTab" is also used by the ValdazaTabPageCol factory; the tag names
	  /// "page" and "col" tell the two apart.
	  /// </summary>
	  public static Factory FACTORY = new Factory("ValdazaTab", "page", "valdaza-tab", typeof(ValdazaTabPage));

    public ValdazaTabPage(object parent) : base(FACTORY, parent)
    {
    }
    
    //-------------------------------
    // PROPERTIES & GETTER METHODS
    //-------------------------------

    [Category("BaseParameter")]
    [TypeConverter(typeof(UbiNullEnumConverter))]
    public string Label
    {
      get
      {
        return Format(_label); 
      }
      set
      {
        // Text is parsed into an expression object held in _label, and Format turns it back into
        // text for the getter.
        _label = ValdazaElement.Parse(value);
      }
    }

    public string GetLabel(ProgEvalContext evalCtx)
    {
      // The result depends on evalCtx, because the label is an expression rather than fixed text.
      return GetStringValue(_label, evalCtx);
    }

    [Category("BaseParameter")]
    public string SubPage
    {
      get
      {
        return _subPage; 
      }
      set
      {
        _subPage = value;
      }
    }

    public string GetSubPage()
    {
      return _subPage;
    }
    
    [Category("BaseParameter")]
    [TypeConverter(typeof(UbiBooleanConverter))]
    public object IsDefault
    {
      get
      {
        return _isDefault; 
      }
      set
      {
        // Any object is accepted here; only GetIsDefault interprets it.
        _isDefault = value;
      }
    }
    
    public bool GetIsDefault()
    {
      // An unset value means the page is not the default.
      if (_isDefault == null)
      {
        return false;
      }

      return UbiBoolean.Unbox(_isDefault);
    }

    //------------------
    // COMPILE METHODS
    //------------------

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);

      // Runs after the base compile and replaces the parsed label with its compiled form, under
      // the name "ValdazaTabPage@label".
      _label = Compile("ValdazaTabPage@label", _label, compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool bResult = true;

      bResult = bResult && base.PropagateOperationToExpression(operation, parameter);
      
      // This step is skipped when the base returns false, because && short-circuits.
      bResult = bResult && operation.ApplyTo(GetExpression(_label), parameter);

      return bResult;
    }
    
    //------------------
    // DATA MEMBERS
    //------------------

    private object _label;
    private string _subPage;
    private object _isDefault;
	}
}
