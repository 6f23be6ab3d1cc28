/*
 * Defines the style resource whose child elements the preview helper groups by class name. Its
 * factory registers the tag "style" under the prefix "valdaza-style". It reports itself as a theme
 * object that can be overloaded in production. Its compile and propagate overrides only call the
 * base resource.
 */
using System;

using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;



namespace Valdaza.Kernel.Tags.Style
{
  public sealed class ValdazaStyle : ValdazaResource
  {  
    /// <summary>
    /// Single shared factory passed to the base constructor by every instance.
    /// </summary>
    public static ValdazaStyle.Factory FACTORY = new ValdazaStyle.Factory("ValdazaStyle", "style", "valdaza-style", typeof(ValdazaStyle));

    public override string ResourceType
    {
      get { return ValdazaResourceStrings.STYLE_RESOURCE; }
    }

    /// <summary>
    /// Always reports editable. The attributes hide the property from browsing and mark it
    /// read-only.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.ReadOnly(true)]
    public override bool IsResourceEditable
    {
      get 
      {   
        return true;
      }
    }

    public override bool IsThemeObject()
    {
      return true;
    }

    public override bool IsProductionOverloadable()
    {
      return true;
    }

    public class Factory : ValdazaResource.Factory
    {
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {      
      }
      
      public override UbiSerializableObject CreateObject(Object parent)
      {
        return new ValdazaStyle(parent);
      }

      public override bool IsEditEnabled
      {
        get{return false;}
      }

      public override bool IsAbstract
      {
        get{return false;}
      }
    }

    public ValdazaStyle(Object parent) : base(FACTORY, parent)
    {
    }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);  
    }

    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;

      // Starting from true, the AND leaves the result equal to the base call's return value.
      result &= base.PropagateOperationToExpression(operation, parameter);

      return result;
    }
  }
}
