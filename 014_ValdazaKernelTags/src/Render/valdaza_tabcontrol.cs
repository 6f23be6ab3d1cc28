/*
 * Defines the tab control render tag: a chained render element with nine statically bound string
 * attributes for font, menu text colors and an image key, plus the logic that finds its tab pages.
 * The nested Factory registers those attributes and creates instances, and the shared FACTORY is
 * passed to every constructor. Each attribute value is stored through Parse when set, replaced by
 * its compiled form in CompileExpression, and read through GetStringValue with an evaluation
 * context at render time. BeginRender makes sure the session holds an entry for the control, and
 * GetTabPageCol and GetMenuTree take the resource ahead of the datasource as the source of pages.
 */
namespace Valdaza.Kernel.Tags.Render
{
  using System;
  using System.Drawing;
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

  public sealed class valdaza_tabcontrol : ValdazaRenderChainedElement
  {
    /// <summary>
    /// Single factory shared by all instances; it registers the tag as tabcontrol under the
    /// valdaza-render prefix and is passed to the base constructor of every valdaza_tabcontrol.
    /// </summary>
    public static valdaza_tabcontrol.Factory FACTORY =
      new valdaza_tabcontrol.Factory("valdaza_tabcontrol", "tabcontrol", "valdaza-render", typeof(valdaza_tabcontrol));

    [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
    public class Factory : ValdazaRenderChainedElement.Factory
    {
      /// <summary>
      /// Property descriptors for the nine attributes, created once per factory in the constructor
      /// and never reassigned afterwards.
      /// </summary>
      public readonly UbiValdazaProperty FontFamilyProperty;
      public readonly UbiValdazaProperty FontSizeProperty;
      public readonly UbiValdazaProperty FontStyleProperty;
      public readonly UbiValdazaProperty FontWeightProperty;
      public readonly UbiValdazaProperty FontUnderlineProperty;
      public readonly UbiValdazaProperty MenuTextColorProperty;
      public readonly UbiValdazaProperty MenuTextHoverColorProperty;
      public readonly UbiValdazaProperty MenuTextHoverBgColorProperty;
      public readonly UbiValdazaProperty ImageKeyProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // Each descriptor takes a member name and an attribute name, and all nine use the Static
        // expression mode.
        FontFamilyProperty = new UbiValdazaProperty(this, "fontFamily", "font-family", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        FontSizeProperty = new UbiValdazaProperty(this, "fontSize", "font-size", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        FontStyleProperty = new UbiValdazaProperty(this, "fontStyle", "font-style", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        FontWeightProperty = new UbiValdazaProperty(this, "fontWeight", "font-weight", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        FontUnderlineProperty = new UbiValdazaProperty(this, "fontUnderline", "font-underline", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        // For the three menu colors the attribute name differs from the member name: menuTextColor
        // is registered as textColor, menuTextHoverColor as hoverColor and menuTextHoverBgColor as
        // hoverBgColor.
        MenuTextColorProperty = new UbiValdazaProperty(this, "menuTextColor", "textColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        MenuTextHoverColorProperty = new UbiValdazaProperty(this, "menuTextHoverColor", "hoverColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        MenuTextHoverBgColorProperty = new UbiValdazaProperty(this, "menuTextHoverBgColor", "hoverBgColor", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
        ImageKeyProperty = new UbiValdazaProperty(this, "imageKey", "image-key", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Static);
      }

      /// <summary>
      /// Builds a new tag under the given parent; the constructor it calls hands FACTORY to the
      /// base.
      /// </summary>
      public override UbiSerializableObject CreateObject(object parent) { return new valdaza_tabcontrol(parent); }

      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    /// <summary>
    /// Backing values are typed object because each holds the result of Parse until
    /// CompileExpression replaces it with what ValdazaElement.Compile returns.
    /// </summary>
    private object _fontFamily;
    private object _fontSize;
    private object _fontStyle;
    private object _fontWeight;
    private object _fontUnderline;
    private object _menuTextColor;
    private object _menuTextHoverColor;
    private object _menuTextHoverBgColor;
    private object _imageKey;

    public valdaza_tabcontrol(object parent) : base(FACTORY, parent) { }

    /// <summary>
    /// These attributes put the font family in the Format category of a property grid, with a
    /// drop-down editor and the editable drop-down converter.
    /// </summary>
    [Category("Format")]
    [Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(UbiEditableDropDownConverter))]
    public string FontFamily
    {
      // The getter and setter work on the design-time text: the setter stores Parse(value) and the
      // getter turns the stored value back into a string with Format.
      get { return Format(this._fontFamily); }
      set { this._fontFamily = Parse(value); }
    }
    /// <summary>
    /// Runtime read that goes through GetStringValue with the given evaluation context, unlike the
    /// FontFamily property, which only formats the stored value.
    /// </summary>
    public string GetFontFamily(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._fontFamily, evalCtx);
    }
    
    [Category("Format")]
    [Editor(typeof(UbiDropDownEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(UbiEditableDropDownConverter))]
    public string FontSize
    {
      get { return Format(this._fontSize); }
      set { this._fontSize = Parse(value); }
    }
    public string GetFontSize(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._fontSize, evalCtx);
    }
    
    /// <summary>
    /// FontStyle, FontWeight and FontUnderline use the null-enum converter instead of a drop-down
    /// editor.
    /// </summary>
    [Category("Format")]
    [TypeConverter(typeof(UbiNullEnumConverter))]
    public string FontStyle
    {
      get { return Format(this._fontStyle); }
      set { this._fontStyle = Parse(value); }
    }
    public string GetFontStyle(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._fontStyle, evalCtx);
    }

    [Category("Format")]
    [TypeConverter(typeof(UbiNullEnumConverter))]
    public string FontWeight
    {
      get { return Format(this._fontWeight); }
      set { this._fontWeight = Parse(value); }
    }
    public string GetFontWeight(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._fontWeight, evalCtx);
    }

    [Category("Format")]
    [TypeConverter(typeof(UbiNullEnumConverter))]
    public string FontUnderline
    {
      get { return Format(this._fontUnderline); }
      set { this._fontUnderline = Parse(value); }
    }
    public string GetFontUnderline(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._fontUnderline, evalCtx);
    }

    /// <summary>
    /// The three color attributes use the color editor in the property grid; their runtime getters
    /// follow the same GetStringValue pattern.
    /// </summary>
    [Category("Format")]
    [Editor(typeof(UbiColorEditor), typeof(UITypeEditor))]
    public string MenuTextColor
    {
      get { return Format(this._menuTextColor); }
      set { this._menuTextColor = Parse(value); }
    }
    public string GetMenuTextColor(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._menuTextColor, evalCtx);
    }

    [Category("Format")]
    [Editor(typeof(UbiColorEditor), typeof(UITypeEditor))]
    public string MenuTextHoverColor
    {
      get { return Format(this._menuTextHoverColor); }
      set { this._menuTextHoverColor = Parse(value); }
    }

    public string GetMenuTextHoverColor(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._menuTextHoverColor, evalCtx);
    }

    [Category("Format")]
    [Editor(typeof(UbiColorEditor), typeof(UITypeEditor))]
    public string MenuTextHoverBgColor
    {
      get { return Format(this._menuTextHoverBgColor); }
      set { this._menuTextHoverBgColor = Parse(value); }
    }

    public string GetMenuTextHoverBgColor(ProgEvalContext evalCtx)
    {
      return GetStringValue(this._menuTextHoverBgColor, evalCtx);
    }

    /// <summary>
    /// ImageKey sits in the BaseParameter category rather than Format.
    /// </summary>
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
      // The base compiles its own attributes first; then each field is swapped for its compiled
      // form under a tag@attribute label, e.g. valdaza_tabcontrol@fontSize. A new attribute needs
      // its own line here as well as in PropagateOperationToExpression.
      base.CompileExpression(compileContext);

      this._fontFamily = ValdazaElement.Compile("valdaza_tabcontrol@fontFamily", this._fontFamily, compileContext);
      this._fontSize = ValdazaElement.Compile("valdaza_tabcontrol@fontSize", this._fontSize, compileContext);
      this._fontStyle = ValdazaElement.Compile("valdaza_tabcontrol@fontStyle", this._fontStyle, compileContext);
      this._fontWeight = ValdazaElement.Compile("valdaza_tabcontrol@fontWeight", this._fontWeight, compileContext);
      this._fontUnderline = ValdazaElement.Compile("valdaza_tabcontrol@fontUnderline", this._fontUnderline, compileContext);
      this._menuTextColor = ValdazaElement.Compile("valdaza_tabcontrol@menuTextColor", this._menuTextColor, compileContext);
      this._menuTextHoverColor = ValdazaElement.Compile("valdaza_tabcontrol@menuTextHoverColor", this._menuTextHoverColor, compileContext);
      this._menuTextHoverBgColor = ValdazaElement.Compile("valdaza_tabcontrol@menuTextHoverBgColor", this._menuTextHoverBgColor, compileContext);
      this._imageKey = ValdazaElement.Compile("valdaza_tabcontrol@imageKey", this._imageKey, compileContext);
    }


    public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
    {
      // Starts true and is combined with &&, so once the base or any ApplyTo returns false, the
      // remaining ApplyTo calls are skipped and false is returned.
      bool result = true;

      result = result && base.PropagateOperationToExpression(operation, parameter);

      // Fields are visited in declaration order, and GetExpression obtains the expression from
      // each compiled field value before the operation is applied.
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontFamily), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontSize), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontStyle), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontWeight), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_fontUnderline), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextColor), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextHoverColor), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_menuTextHoverBgColor), parameter);
      result = result && operation.ApplyTo(ValdazaElement.GetExpression(_imageKey), parameter);

      return result;
    }

    public override ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
    {
      // The name or id keys this control's entry in the session sub-section store.
      string id = this.GetNameOrId(ctx.EvalContext);
      string selectedTabPageId = ctx.Session.GetSubSection(id);
      // A missing entry (null) is created as an empty string, so later reads for this id get a
      // non-null value; an existing entry, even an empty one, is left untouched.
      if (selectedTabPageId == null)
        ctx.Session.SetSubSection(id, "");

      // The base result is not used: this method returns ContinueWithBody in every case.
      base.BeginRender(ctx, elm, hostControl, parentHostContainer, contextChange);

      return ValdazaRenderResult.ContinueWithBody;
    }

    public Tab.ValdazaTabPageCol GetTabPageCol(RenderingContext ctx)
    {
      // Get menu datasource from resource or from datasource
      object datasource = this.GetDataSource(ctx);
      // The resource wins over the datasource: when both are set, the datasource is ignored.
      object resource = this.GetResource(ctx);
      object obj = resource ?? datasource;
      if (obj == null) return null;
      // Any object that is not a ValdazaTabPageCol, such as a UbiDatasource or a Tree, yields null
      // here, although GetMenuTree accepts those types.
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
      // Stays null when the source matches none of the three types below.
      Valdaza.Kernel.Tools.Collection.Tree tree = null;      

      // Get menu datasource from resource or from datasource
      object datasource = this.GetDataSource(ctx);
      object resource = this.GetResource(ctx); 
      object obj = resource ?? datasource;
      if (obj == null) return null;      

      // Tab page collections are compiled before the tree is built from them.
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
        // A ready-made Tree is returned as is; the node argument is not used in this case.
        tree = ((Valdaza.Kernel.Tools.Collection.Tree)obj);
      }
      return tree;
    }
        
    #region IValdazaResourceContainer Members
    /// <summary>
    /// Reports the tab resource kind for the resource container.
    /// </summary>
    public override string SubResourceType { get { return ValdazaResourceStrings.TAB_RESOURCE; } }
    #endregion
  }
}
