/*
 * Defines a button render tag whose nested Factory registers its attribute properties and creates
 * instances for a given parent. The prompt is stored as a parsed expression. The setter parses
 * text, the getter formats it back, CompileExpression replaces it with its compiled form, and
 * GetPrompt evaluates it against an evaluation context. The script handlers and the icon are kept
 * as plain strings and returned unchanged. Compilation and operation propagation run the base
 * class step first and then handle the prompt.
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
  public sealed class valdaza_button : ValdazaRenderActionElement
  {
    /// <summary>
    /// The type initializer builds this before any instance constructor runs, so the constructor
    /// below always has it to hand to the base class.
    /// </summary>
    public static Factory FACTORY = new Factory("valdaza_button", "button", "valdaza-render", typeof(valdaza_button));
    [ GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase") ]
    public class Factory : ValdazaRenderActionElement.Factory
    {
      public readonly UbiValdazaProperty PromptProperty;
      public readonly UbiValdazaProperty OnBlurProperty;
      public readonly UbiValdazaProperty OnFocusProperty;
      public readonly UbiValdazaProperty OnChangeProperty;
      public readonly UbiValdazaProperty IconProperty;

      public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
        : base(name, valdazaTagName, valdazaTagPrefix, tp)
      {
        // Only the prompt uses Span expression mode. It is also the only value held as a parsed,
        // compiled expression rather than a raw string.
        PromptProperty = new UbiValdazaProperty(this, "prompt", "prompt", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Span);
        OnBlurProperty = new UbiValdazaProperty(this,"onBlur", "onblur", UbiString.DefaultDomain);
        OnFocusProperty = new UbiValdazaProperty(this, "onFocus", "onfocus", UbiString.DefaultDomain);
        OnChangeProperty = new UbiValdazaProperty(this, "onChange", "onchange", UbiString.DefaultDomain);
        IconProperty = new UbiValdazaProperty(this, "icon", "icon", UbiString.DefaultDomain);
      }
      public override UbiSerializableObject CreateObject(object parent)
      {
        return new valdaza_button(parent);
      }
      public override bool IsEditEnabled { get { return true; } }
      public override bool IsAbstract { get { return false; } }
    }

    public valdaza_button(object parent)
      : base(FACTORY, parent)
    { }

    object _prompt;
    [ Category("BaseParameter") ]
    public string Prompt
    {
      get { return Format(_prompt); }
      set { _prompt = ValdazaElement.Parse(value); }
    }
    public string GetPrompt(ProgEvalContext evalCtx)
    {
      return GetStringValue(_prompt, evalCtx);
    }

    string _onBlur;
    /// <summary>
    /// Browsable(false) hides these handler strings from a property grid. Their getters return the
    /// stored value as is, including null.
    /// </summary>
    [ Category("Scripting"), Browsable(false) ]
    public string OnBlur
    {
      get { return _onBlur; }
      set { _onBlur = value; }
    }
    public string GetOnBlur()
    {
      return _onBlur;
    }

    string _onFocus;
    [ Browsable(false), Category("Scripting") ]
    public string OnFocus
    {
      get { return _onFocus; }
      set { _onFocus = value; }
    }
    public string GetOnFocus()
    {
      return _onFocus;
    }

    string _onChange;
    [ Category("Scripting"), Browsable(false) ]
    public string OnChange
    {
      get { return _onChange; }
      set { _onChange = value; }
    }
    public string GetOnChange()
    {
      return _onChange;
    }

    string _icon;
    [ Category("Scripting"), Browsable(false)]
    public string Icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    public string GetIcon()
    {
      return _icon;
    }

    protected override void CompileExpression(ProgCompileContext compileContext)
    {
      base.CompileExpression(compileContext);
      // Runs after the base compile and overwrites _prompt with the compiled result, so later
      // GetPrompt calls evaluate the compiled form.
      _prompt = Compile("valdaza_button@prompt", _prompt, compileContext);
    }

    public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
    {
      bool allOK = true;
      // The && short-circuits. If the base step returns false, the operation is never applied to
      // the prompt expression, and false is returned.
      allOK = allOK && base.PropagateOperationToExpression(operation, parameter);
      allOK = allOK && operation.ApplyTo(GetExpression(_prompt), parameter);
      return allOK;
    }

    public override string GetDefaultAjaxTarget(ProgEvalContext evalCtx)
    {
      // Returns the same target whatever the evaluation context holds.
      return "section";
    }

  }
}
