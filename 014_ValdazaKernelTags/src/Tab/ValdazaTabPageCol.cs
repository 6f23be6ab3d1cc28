/*
 * Defines the tab column element as a ValdazaResource rather than a render action element. Its
 * factory adds no properties, and its compile and propagation overrides only call the base. All of
 * its behaviour therefore comes from ValdazaResource.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.Tab
{
  // ! Column
  public sealed class ValdazaTabPageCol : ValdazaResource
  {
    new public class Factory : ValdazaResource.Factory
    {    
      //------------------------
      // CONSTRUCTOR 
      //------------------------
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
      }
      
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new ValdazaTabPageCol(parent);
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
    /// Shares the factory name "ValdazaTab" with ValdazaTabPage; the tag name "col" tells them
    /// apart under prefix "valdaza-tab".
    /// </summary>
    public static Factory FACTORY = new Factory("ValdazaTab", "col", "valdaza-tab", typeof(ValdazaTabPageCol));

    public ValdazaTabPageCol(object parent) : base(FACTORY, parent)
    {
    }
    
    //------------------
    // COMPILE METHODS
    //------------------

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool bResult = true;

      // The base result is returned unchanged, since the column owns no expression of its own.
      bResult = bResult && base.PropagateOperationToExpression(operation, parameter);
      
      return bResult;
    }
  }
}
