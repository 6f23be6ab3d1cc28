/*
 * Defines the second tab control render tag, a chained render element with the same page-lookup
 * and session logic as the first tab control but only one attribute, the image key. The Factory
 * registers imageKey in Static mode and creates instances, and the shared FACTORY goes to every
 * constructor. The image key is parsed when set, replaced by its compiled form in
 * CompileExpression, and read with GetStringValue at render time. BeginRender seeds the session
 * entry, and GetTabPageCol and GetMenuTree take the resource ahead of the datasource.
 */
namespace Valdaza.Kernel.Tags.Render
{
  using System;
  using System.Drawing.Design;
  using System.ComponentModel;
  using Sage.Shared.Core;

  using Valdaza.Kernel.Core.Compiler;
  using Valdaza.Kernel.Core.CoreElements;
  using Valdaza.Kernel.Core.CoreEnums;
  using Valdaza.Kernel.Core.Render;
  using Valdaza.Kernel.Core.Resource;

  using Ubiquis.Kernel.Core;
  using Ubiquis.Kernel.Meta;
  using Ubiquis.Desktop.Design;

  public sealed class valdaza_tabcontrolV2 : ValdazaRenderChainedElement
  {
    public static valdaza_tabcontrolV2.Factory FACTORY =
      new valdaza_tabcontrolV2.Factory("valdaza_tabcontrolV2", "tabcontrolV2", "valdaza-render", typeof(valdaza_tabcontrolV2));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderChainedElement.Factory
    {
      public readonly UbiValdazaProperty ImageKeyProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        ImageKeyProperty = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
      }

      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_tabcontrolV2(parent); }

      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    /// <summary>
    /// Holds the Parse result until CompileExpression replaces it with the compiled value.
    /// </summary>
    private object _imageKey;

    public valdaza_tabcontrolV2(object parent) : base(FACTORY, parent) { }

    [Category("BaseParameter")]
    public string ImageKey
    {
      get { return Format(this._imageKey); }
      set { this._imageKey = Parse(value); }
    }
    public string GetImageKey(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._imageKey, evalCtx);
    }    

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);

      // Compiled after the base attributes, under the label valdaza_tabcontrolV2@imageKey.
      this._imageKey = ValdazaElement.Compile("valdaza_tabcontrolV2@imageKey", this._imageKey, compileContext);
    }


    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      bool result = true;

      // The && chain skips ApplyTo on the image key when the base returns false.
      result = result && base.PropagateOperationToExpression(operation, parameter);

      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);

      return result;
    }

    public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
    {
      string id = this.GetNameOrId(ctx.EvalContext);
      string selectedTabPageId = ctx.Session.GetSubSection(id);
      // Only a null entry is seeded with an empty string; an existing selection in the session is
      // kept.
      if (selectedTabPageId == null)
        ctx.Session.SetSubSection(id, "");

      base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);

      // Returned whatever base.BeginRender produced.
      return ValdazaRenderResult.ContinueWithBody;
    }

    public Tab.ValdazaTabPageCol GetTabPageCol(RenderingContext ctx)
    {
      // Get menu datasource from resource or from datasource
      object datasource = this.GetDataSource(ctx);
      object resource = this.GetResource(ctx);
      // Resource first, datasource second; the result is null when neither is set or the chosen
      // object is not a tab page collection.
      object obj = resource ?? datasource;
      if (obj == null) return null;
      if (obj is Tab.ValdazaTabPageCol)
      {
        return (Tab.ValdazaTabPageCol)obj;
      }
      else 
      {
        return null;
      }
    }

    public Valdaza.Kernel.Tools.Collection.Tree GetMenuTree(RenderingContext ctx, Valdaza.Kernel.Tools.Collection.Node node)
    {
      Valdaza.Kernel.Tools.Collection.Tree tree = null;      

      // Get menu datasource from resource or from datasource
      object datasource = this.GetDataSource(ctx);
      object resource = this.GetResource(ctx); 
      object obj = resource ?? datasource;
      if (obj == null) return null;      

      // A tab page collection is compiled and then turned into a tree; a UbiDatasource goes to the
      // other InitTree overload; a Tree passes through; anything else gives null.
      if (obj is Tab.ValdazaTabPageCol)
      {
        ((Tab.ValdazaTabPageCol)obj).Compile(ctx.CompileContext, false);//force compile on dynamic datasources
        tree = Menu.Helpers.MenuTreeBuilder.InitTree(ctx, (Tab.ValdazaTabPageCol)obj, node);
      }
      else if (obj is Ubiquis.Kernel.Core.UbiDatasource)
      {
        // Get tree for sql datasource
        tree = Menu.Helpers.MenuTreeBuilder.InitTree(ctx, (Ubiquis.Kernel.Core.UbiDatasource)obj, node);
      }
      else if (obj is Valdaza.Kernel.Tools.Collection.Tree)
      {
        tree = ((Valdaza.Kernel.Tools.Collection.Tree)obj);
      }
      return tree;
    }
        
    #region IValdazaResourceContainer Members
    public override string SubResourceType { get { return ValdazaResourceStrings.TAB_RESOURCE; } }
    #endregion
  }
}
