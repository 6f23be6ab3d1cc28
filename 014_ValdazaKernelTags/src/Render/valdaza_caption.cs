/*
 * Defines a caption render tag that adds no properties of its own. Its Factory only creates
 * instances, and its compile and operation-propagation overrides defer entirely to the base render
 * element.
 */
using System;

using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

using Sage.Shared.Core;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
  public sealed class valdaza_caption : ValdazaRenderElement
  {
    public static Factory FACTORY = new Factory("valdaza_caption", "caption", "valdaza-render", typeof(valdaza_caption));
    [ GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase") ]
    public class Factory : ValdazaRenderElement.Factory
    { 
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      { }
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new valdaza_caption(parent);
      }
      /// <summary>
      /// Unlike the button and calendar factories, this factory reports editing as disabled.
      /// </summary>
      public override bool IsEditEnabled { get { return false; } }
      public override bool IsAbstract { get { return false; } }
    }

    public valdaza_caption(object parent)
      : base(FACTORY, parent)
    { }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      // Adds nothing beyond the base compile step.
      base.CompileExpression(compileContext);
    }


    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool allOK = true;
      // With no expressions of its own, the result is simply whatever the base step returns.
      allOK = allOK && base.PropagateOperationToExpression(operation, parameter);
      return allOK;
    }
  }
}
