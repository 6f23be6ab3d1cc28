/*
 * Defines a style-resource element that carries one CSS text string. Its factory registers the tag
 * "cssElement" under the prefix "valdaza-style" and declares a "style" string property. Instances
 * come from Factory.CreateObject, which passes the parent on. Compilation and operation
 * propagation defer to the base element.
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
  public sealed class ValdazaCssElement : ValdazaElement
  {  
    /// <summary>
    /// Single shared factory; every instance is built against it through the constructor.
    /// </summary>
    public static ValdazaCssElement.Factory FACTORY = new ValdazaCssElement.Factory("ValdazaCssElement", "cssElement", "valdaza-style", typeof(ValdazaCssElement));

    public override string ResourceType
    {
      get { return ValdazaResourceStrings.STYLE_RESOURCE; }
    }

    public class Factory : ValdazaElement.Factory
    {
      public readonly UbiValdazaProperty StyleProperty;
      
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // The property is named "style" and uses the default string domain.
        StyleProperty = new UbiValdazaProperty(this, "style", "style", UbiString.DefaultDomain);
      }
      
      public override UbiSerializableObject CreateObject(Object parent)
      {
        return new ValdazaCssElement(parent);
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

    #region Propriétés d'instance

    /// <summary>
    /// Backs both the Style property and GetStyle; it is null until set.
    /// </summary>
    private string _style;

    [System.ComponentModel.Category("Style")]
    public string Style
    {
      get { return _style; }
      set { _style = value; }
    }

    public ValdazaCssElement(Object parent) : base(FACTORY, parent)
    {
    }

    #endregion

    public string GetStyle()
    {
      return _style;
    }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);  
    }

    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;

      // Starts from true, so the result is exactly what the base call returns.
      result &= base.PropagateOperationToExpression(operation, parameter);

      return result;
    }
  }
}
