/*
 * Defines a calendar render tag with a nested Factory that registers its attribute properties and
 * creates instances. Image and alt text are held as parsed expressions, which CompileExpression
 * replaces with compiled forms and which are evaluated on demand. The format, script and
 * window-mode settings are plain strings. Image lookups build file names from the evaluated image
 * name plus a suffix and resolve them through the rendering context. CompileI runs the base
 * compile and then resolves the target control through ValdazaRenderChainedElement.
 */
using System;
using System.ComponentModel;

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
  public sealed class valdaza_calendar : ValdazaRenderActionElement
  {
    public static Factory FACTORY = new Factory("valdaza_calendar", "calendar", "valdaza-render", typeof(valdaza_calendar));
    [ GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase") ]
    public class Factory : ValdazaRenderActionElement.Factory
    {
      public readonly UbiValdazaProperty ImageProperty;
      public readonly UbiValdazaProperty AltProperty;
      public readonly UbiValdazaProperty BorderProperty;
      public readonly UbiValdazaProperty SizeProperty;
      public readonly UbiValdazaProperty LengthProperty;
      public readonly UbiValdazaProperty OnMouseOverProperty;
      public readonly UbiValdazaProperty OnMouseOutProperty;
      public readonly UbiValdazaProperty WindowModeProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // Image and alt are the two properties in Span expression mode, and they are the same two
        // kept as object fields and passed through Compile.
        ImageProperty = new UbiValdazaProperty(this, "image", "image", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Span);
        AltProperty = new UbiValdazaProperty(this, "alt", "alt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Span);
        BorderProperty = new UbiValdazaProperty(this, "border", "border", UbiString.DefaultDomain);
        SizeProperty = new UbiValdazaProperty(this, "size", "size", UbiString.DefaultDomain);
        LengthProperty = new UbiValdazaProperty(this, "length", "length", UbiString.DefaultDomain);
        OnMouseOverProperty = new UbiValdazaProperty(this, "onMouseOver", "onmouseover", UbiString.DefaultDomain);
        OnMouseOutProperty = new UbiValdazaProperty(this, "onMouseOut", "onmouseout", UbiString.DefaultDomain);
        WindowModeProperty = new UbiValdazaProperty(this, "windowMode", "windowMode", UbiString.DefaultDomain);
      }
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new valdaza_calendar(parent);
      }
      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    public valdaza_calendar(object parent)
      : base(FACTORY, parent)
    { }

    object _image;
    [ Category("BaseParameter") ]
    public string Image
    {
      get { return Format(_image); }
      set { _image = ValdazaElement.Parse(value); }
    }
    public string GetImage(ProgEvalContext evalCtx)
    {
      // When _image is null, the fixed name is returned without evaluating anything. Otherwise the
      // expression is evaluated in the given context.
      if(_image == null) return "icon_calendar";
      return GetStringValue(_image, evalCtx);
    }

    object _alt;
    [ Category("BaseParameter") ]
    public string Alt
    {
      get { return Format(_alt); }
      set { _alt = ValdazaElement.Parse(value); }
    }
    public string GetAlt(ProgEvalContext evalCtx)
    {
      return GetStringValue(_alt, evalCtx);
    }

    string _border;
    [ Category("Format") ]
    public string Border
    {
      get { return _border; }
      set { _border = value; }
    }
    public string GetBorder()
    {
      // Only a null value is replaced by the "0" default. Any string that was set is returned
      // unchanged.
      if(_border == null) return "0";
      return _border;
    }

    string _size;
    [ Category("Format") ]
    public string Size
    {
      get { return _size; }
      set { _size = value; }
    }
    public string GetSize()
    {
      return _size;
    }

    string _length;
    [ Category("Format") ]
    public string Length
    {
      get { return _length; }
      set { _length = value; }
    }
    public string GetLength()
    {
      return _length;
    }

    string _onMouseOver;
    [ Category("Scripting") ]
    public string OnMouseOver
    {
      get { return _onMouseOver; }
      set { _onMouseOver = value; }
    }
    public string GetOnMouseOver()
    {
      return _onMouseOver;
    }

    string _onMouseOut;
    [ Category("Scripting") ]
    public string OnMouseOut
    {
      get { return _onMouseOut; }
      set { _onMouseOut = value; }
    }
    public string GetOnMouseOut()
    {
      return _onMouseOut;
    }

    string _windowMode;
    [ Category("BaseParameter") ]
    public string WindowMode
    {
      get { return _windowMode; }
      set { _windowMode = value; }
    }
    public string GetWindowMode()
    {
      // As with GetBorder, a null setting falls back to a fixed default.
      if(_windowMode == null) return "div";
      return _windowMode;
    }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);
      // Both expressions are compiled after the base step, and the compiled results replace the
      // parsed values in place.
      _image = Compile("valdaza_calendar@image", _image, compileContext);
      _alt = Compile("valdaza_calendar@alt", _alt, compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool allOK = true;
      allOK = allOK && base.PropagateOperationToExpression(operation, parameter);
      // Each ApplyTo runs only if every earlier step returned true, so a failure in the base or
      // image step skips the alt expression.
      allOK = allOK && operation.ApplyTo(GetExpression(_image), parameter);
      allOK = allOK && operation.ApplyTo(GetExpression(_alt), parameter);
      return allOK;
    }

    public FileEntry GetImageOff(RenderingContext ctx)
    {
      // Example: with no image set, GetImage yields "icon_calendar", so the lookup is for
      // "icon_calendar_off".
      FileEntry file = ctx.GetFileEntry(GetImage(ctx.EvalContext) + "_off");
      return file;
    }

    public FileEntry GetImageOn(RenderingContext ctx)
    {
      // Tries the "_over" variant first, such as "icon_calendar_over". Only when that lookup gives
      // null does it fall back to "icon_calendar_on", and the image expression is evaluated again
      // for the fallback.
      FileEntry file = ctx.GetFileEntry(GetImage(ctx.EvalContext) + "_over");
      // The cast to object makes this a reference comparison with null, independent of any ==
      // operator that FileEntry might define.
      if((object)file == null) file = ctx.GetFileEntry(GetImage(ctx.EvalContext) + "_on");
      return file;
    }

    public ValdazaElement GetTargetControl(ProgCompileContext compileContext, ProgEvalContext evalCtx)
    {
      // Resolves the control named by Target through the shared helper, passing this element along
      // with both contexts.
      return ValdazaRenderChainedElement.GetOutputControl(compileContext, evalCtx, Target, this);
    }

    public override void CompileI(ProgCompileContext compileContext, bool ignoreChild)
    {
      base.CompileI(compileContext, ignoreChild);
      // Called during compile with a null evaluation context, and the control it returns is
      // dropped.
      GetTargetControl(compileContext, null);
    }
  }
}
