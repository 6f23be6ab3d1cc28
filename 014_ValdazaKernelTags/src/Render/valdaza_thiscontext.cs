/*
 * Defines the thiscontext render tag, a plain render element carrying one statically bound string
 * attribute, valdazaThisContext. Its Factory registers that attribute and builds instances, but
 * reports editing as disabled, unlike the other tags here. The value is parsed when set, replaced
 * by its compiled form in CompileExpression, and read against an evaluation context through
 * GetValdazaThisContext.
 */
namespace Valdaza.Kernel.Tags.Render
{
  using System;
  using System.ComponentModel;
  using Sage.Shared.Core;

  using Valdaza.Kernel.Core.CoreElements;
  using Valdaza.Kernel.Core.CoreEnums;
  using Valdaza.Kernel.Core.Compiler;
  using Valdaza.Kernel.Core.Render;

  using Ubiquis.Kernel.Core;
  using Ubiquis.Kernel.Meta;
  using Ubiquis.Desktop.Design;

  public sealed class valdaza_thiscontext : ValdazaRenderElement
  {
    public static valdaza_thiscontext.Factory FACTORY =
      new valdaza_thiscontext.Factory("valdaza_thiscontext", "thiscontext", "valdaza-render", typeof(valdaza_thiscontext));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderElement.Factory
    {
      public readonly UbiValdazaProperty ValdazaThisContextProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        ValdazaThisContextProperty = new UbiValdazaProperty(this, "valdazaThisContext", "valdazaThisContext", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_thiscontext(parent); }

      /// <summary>
      /// Returns false, so this tag is reported as not editable even though its attribute has a
      /// property.
      /// </summary>
      public override bool IsEditEnabled { get { return false; } }
      public override bool IsAbstract { get { return false; } }
    }

    private object _valdazaThisContext;

    public valdaza_thiscontext(object parent) : base(FACTORY, parent) { }

    /// <summary>
    /// Shown in the Scripting category; the getter formats the stored value instead of evaluating
    /// it.
    /// </summary>
    [Category("Scripting")]
    public string ValdazaThisContext
    {
      get { return Format(this._valdazaThisContext); }
      set { this._valdazaThisContext = Parse(value); }
    }
    public string GetValdazaThisContext(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._valdazaThisContext, evalCtx);
    }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);

      this._valdazaThisContext = ValdazaElement.Compile("valdaza_thiscontext@valdazaThisContext", this._valdazaThisContext, compileContext);
    }

    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;
      // The operation reaches the attribute's expression only when the base returns true.
      result = result && base.PropagateOperationToExpression(operation, parameter);

      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_valdazaThisContext), parameter);
      return result;
    }
  }
}
