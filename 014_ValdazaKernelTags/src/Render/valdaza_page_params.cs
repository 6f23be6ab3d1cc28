/*
 * Declares a page-parameter container element that holds no data of its own. Its factory adds no
 * properties, and every compile and propagation override passes straight to
 * ValdazaConditionalElement. All of its behaviour therefore comes from that base.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Sage.Shared.Core;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Tags.Render;

namespace Valdaza.Kernel.Tags.Render
{
  //  Page parameter container.
  public sealed class valdaza_page_params : ValdazaConditionalElement
  {
    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    new public class Factory : ValdazaConditionalElement.Factory
    {
      //-------------------------
      // CONSTRUCTOR
      //-------------------------
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
      }
      
      //-------------------------
      // Factory Abstract Method
      //-------------------------
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new valdaza_page_params(parent);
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
    /// Tag "pageParams" under prefix "valdaza-render" sits beside "pageParam", which is used for
    /// the single parameters.
    /// </summary>
    public static Factory FACTORY = new Factory("valdaza_page_params", "pageParams", "valdaza-render", typeof(valdaza_page_params));

    public valdaza_page_params(object parent) : base(FACTORY, parent)
    {
    }

    //--------------------
    // COMPILE METHODS
    //--------------------

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      // The element has no expression to add, so only the base compile runs.
      base.CompileExpression(compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool bResult = true;

      // Only the base result is returned, since this element owns no expression.
      bResult = bResult && base.PropagateOperationToExpression(operation, parameter);
      
      return bResult;
    }

    public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
    {
      // ignoreChild is passed on unchanged, so the base decides how children are handled.
      base.CompileI(compileContext, ignoreChild);
    }
  }
}
