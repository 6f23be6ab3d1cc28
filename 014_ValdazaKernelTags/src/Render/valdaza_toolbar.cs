/*
 * Defines the toolbar render tag, a chained render element with no attributes of its own that
 * builds a menu tree from whatever source it is bound to. GetMenuTree takes the resource ahead of
 * the datasource and accepts a menu, a UbiDatasource or a ready Tree, and SubResourceType reports
 * the menu resource kind.
 */
using System;
using Sage.Shared.Core;

using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

using Ubiquis.Kernel.Meta;
using Ubiquis.Desktop.Design;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Render
{
  public sealed class valdaza_toolbar : ValdazaRenderChainedElement
  {
    public static valdaza_toolbar.Factory FACTORY =
      new valdaza_toolbar.Factory("valdaza_toolbar", "toolbar", "valdaza-render", typeof(valdaza_toolbar));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderChainedElement.Factory
    {
      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_toolbar(parent); }

      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    public valdaza_toolbar(object parent) : base(FACTORY, parent) { }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      // Only base attributes exist, so compilation is left to the base.
      base.CompileExpression(compileContext);
    }

    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;
      result = result && base.PropagateOperationToExpression(operation, parameter);

      return result;
    }
                
    #region MenuTree
    public Valdaza.Kernel.Tools.Collection.Tree GetMenuTree(RenderingContext ctx, Valdaza.Kernel.Tools.Collection.Node node)
    {
      Valdaza.Kernel.Tools.Collection.Tree tree = null;      

      // Get menu datasource from resource or from datasource
      object datasource = this.GetDataSource(ctx);
      object resource = this.GetResource(ctx); 
      // The resource takes precedence; the datasource is used only when no resource is set.
      object obj = resource ?? datasource;
      if (obj == null) return null;
      
      // A ValdazaMenu is compiled before the tree is built, taking the place that a tab page
      // collection has in the tab controls.
      if (obj is Menu.ValdazaMenu)
      {
        ((Menu.ValdazaMenu)obj).Compile(ctx.CompileContext, false);//force compile on dynamic datasources
        tree = Menu.Helpers.MenuTreeBuilder.InitTree(ctx, (Menu.ValdazaMenu)obj, node);
      }
      else if (obj is Ubiquis.Kernel.Core.UbiDatasource)
      {
        // Get tree for sql datasource
        tree = Menu.Helpers.MenuTreeBuilder.InitTree(ctx, (Ubiquis.Kernel.Core.UbiDatasource)obj, node);
      }
      else if (obj is Valdaza.Kernel.Tools.Collection.Tree)
      {
        // Returned as is, without using the node argument.
        tree = ((Valdaza.Kernel.Tools.Collection.Tree)obj);
      }
      // Null when the source is none of the three types.
      return tree;
    }
    #endregion    
    
    #region IValdazaResourceContainer Members
    /// <summary>
    /// Menu resource kind, whereas the tab controls report the tab resource kind.
    /// </summary>
    public override string SubResourceType { get { return ValdazaResourceStrings.MENU_RESOURCE; } }
    #endregion    
  }
}
