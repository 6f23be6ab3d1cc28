using System;
using Sage.Shared.Core;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Render
{
  public sealed class valdaza_xml : ValdazaRenderElement
  {
    public static valdaza_xml.Factory FACTORY = new valdaza_xml.Factory("valdaza_xml", "xml", "valdaza-render", typeof(valdaza_xml));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderElement.Factory
    {
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_xml(parent); }

      /// <summary>
      /// True si l'element est editable dans le constructeur
      /// </summary>
      /// <value>true si l'element est editable</value>
      /// <returns>true si l'element est editable</returns>
      public override bool IsEditEnabled { get { return false; } }
      /// <summary>
      /// True si l'element est abstrait(non instanciable)
      /// </summary>
      /// <value>true si l'element est abstrait</value>
      /// <returns>true si l'element est abstrait</returns>
      public override bool IsAbstract { get { return false; } }

    }

    public valdaza_xml(object parent) : base(FACTORY, parent) { }

    #region Code de compilation

    /// <summary>
    /// Methode appelee en fin de compilation de l'element
    /// </summary>
    /// <param name="compileContext">Le context de compilation</param>
    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);
    }



    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {

      bool ok = true;

      ok = ok && base.PropagateOperationToExpression(operation, parameter);

      return ok;
    }

    #endregion
  }
}
