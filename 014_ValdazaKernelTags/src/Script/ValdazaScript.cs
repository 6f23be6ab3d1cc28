using System;
using System.ComponentModel;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.Script
{
  public sealed class ValdazaScript : ValdazaResource
  {
    public static ValdazaScript.Factory FACTORY = new ValdazaScript.Factory("ValdazaScript", "script", "valdaza-style", typeof(ValdazaScript));

    public class Factory : ValdazaResource.Factory
    {
      public readonly UbiValdazaProperty ParamProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        ParamProperty = new UbiValdazaProperty(this, "param", "param", UbiString.DefaultDomain);
      }

      public override UbiSerializableObject CreateObject(object parent) { return new ValdazaScript(parent); }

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

    /// <summary>
    /// type de la ressource
    /// </summary>
    /// <value>Le type de la ressource /> .</value>
    public override string ResourceType { get { return ValdazaResourceStrings.SCRIPT_RESOURCE; } }

    private string _param;
    [ReadOnly(true)]
    [Category("BaseParameter")]
    public string Param
    {
      get { return _param; }
      set { _param = value; }
    }

    public string GetParam() { return _param; }

    public ValdazaScript(object parent) : base(FACTORY, parent)
    {
    }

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
