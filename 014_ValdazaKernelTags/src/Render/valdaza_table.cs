/*
 * Defines the table render tag, which adds nothing of its own to valdaza_listBase: its Factory
 * only names the tag table under the valdaza-render prefix and builds instances, and its compile
 * and operation overrides just call the base.
 */
namespace Valdaza.Kernel.Tags.Render
{
  using System;
  using Sage.Shared.Core;

  using Valdaza.Kernel.Core.Compiler;
  using Valdaza.Kernel.Core.Render;

  using Ubiquis.Kernel.Meta;
  using Ubiquis.Desktop.Design;

  public sealed class valdaza_table : valdaza_listBase
  {
    public static valdaza_table.Factory FACTORY =
      new valdaza_table.Factory("valdaza_table", "table", "valdaza-render", typeof(valdaza_table));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : valdaza_listBase.Factory
    {
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_table(parent); }

      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    public valdaza_table(object parent) : base(FACTORY, parent) { }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      // There are no table-specific attributes, so only the base attributes are compiled.
      base.CompileExpression(compileContext);
    }

    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;
      // The result equals the base result, since nothing else is checked.
      result = result && base.PropagateOperationToExpression(operation, parameter);
      return result;
    }
  }
}
