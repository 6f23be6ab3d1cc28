/*
 * Forms the common base for script nodes. Each node keeps a parent link and its index among its
 * parent's instructions, and these build a dotted Key and let any node find its enclosing Script.
 * Public GetValue and SetValue wrap the subclass hooks GetValuei and SetValuei and turn any
 * exception into a Valdaza error carrying the node's source position. Helper checks reject
 * expressions whose domain is not a string, boolean or integer type.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Globalization;

namespace Valdaza.Kernel.Tags.Progs.Scripting {
  public abstract class ScriptExpression : UbiValdazaExpression {
    #region members
    private ScriptExpression
      _parent;
    private int
      _index;

    /// <summary>
    /// Set only when the source is a ValdazaElement; otherwise it stays null and errors carry no
    /// position.
    /// </summary>
    protected ValdazaFilePosition _filePosition;
    #endregion

    #region methods

    public ScriptExpression(Object source, ScriptExpression parent, int index) {
      _parent = parent;
      _index = index;
      if (source is ValdazaElement) {
        _filePosition = ((ValdazaElement)source).FilePosition;
      }
    }

    //==================================================================
    abstract protected Object GetValuei(SbfContext context, Object thisObj);

    /// <summary>
    /// Subclasses put their evaluation in GetValuei. Any exception is rethrown with the node's type
    /// name, its text and its file position.
    /// </summary>
    protected internal override Object GetValue(SbfContext context, Object thisObj) {
      try {
        return GetValuei(context, thisObj);
      } catch (Exception e) {
        throw ErrorHelper.GetValdazaError(e, UbiString.Format(EngineLocalizedStringsBase.ERR_EVAL_SCRIPTEXPRESSION, GetType().Name, ToString()), _filePosition);
      }
    }

    //==================================================================
    protected internal override void SetValue(SbfContext context, Object thisObj, Object val, bool isInitialAssign) {
      try {
        SetValuei(context, thisObj, val, isInitialAssign);
      } catch (Exception e) {
        throw ErrorHelper.GetValdazaError(e, UbiString.Format(EngineLocalizedStringsBase.ERR_EVAL_SCRIPTASSIGN, val, GetType().Name, ToString()), _filePosition);
      }
    }

    //==================================================================
    protected internal override void SetValue(SbfContext context, Object thisObj, Object val) {
      // The three-argument form always counts as an initial assignment.
      SetValue(context, thisObj, val, true);
    }

    //==================================================================
    protected virtual void SetValuei(SbfContext context, Object thisObj, Object value, bool isInitialAssign) {
      // By default a node cannot be assigned to; subclasses that can be targets override this.
      throw ErrorHelper.GetValdazaError(null, EngineLocalizedStringsBase.ERR_INVALID_TARGET);
    }

    //==================================================================
    abstract public void CompileSubExpressions(ProgCompileContext compileContext);

    //==================================================================
    protected void CheckstringType(UbiExpression exp) {
      // The domain's type must be exactly String; derived or convertible types are rejected.
      Type type = exp.Domain.Type;
      if (type != typeof(String)) {
        throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_EXPRESSION, "string", (exp.Domain.Name + ": " + exp)), _filePosition);
      }
    }

    //==================================================================
    protected void CheckBooleanType(UbiExpression exp) {
      Type type = exp.Domain.Type;
      if (!UbiBoolean.IsTypeBoolean(type)) {
        throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_EXPRESSION, "boolean", (exp.Domain.Name + ": " + exp)), _filePosition);
      }
    }

    //==================================================================
    protected void CheckIntegerType(UbiExpression exp) {
      Type type = exp.Domain.Type;
      if (!UbiType.IsTypeInt(type)) {
        throw ErrorHelper.GetValdazaError(null, UbiString.Format(EngineLocalizedStringsBase.ERR_BAD_EXPRESSION, "integer", (exp.Domain.Name + ": " + exp)), _filePosition);
      }
    }
    #endregion

    #region properties
    //==================================================================
    public override bool IsAssignable {
      get {
        return false;
      }
    }

    //==================================================================
    public virtual string Key {
      get {
        // Built recursively from the parent. For example, a parent with Key "s" and index 2 gives
        // "s.2". A node without a parent must override this.
        return _parent.Key + "." + _index;
      }
    }

    //==================================================================
    public virtual String Name {
      get {
        return "unknown";
      }
    }

    //==================================================================
    public override UbiExpression ParentContext {
      get {
        return _parent;
      }
    }

    //==================================================================
    internal static string MkIndent(int num) {
      // Indentation is four spaces per level, so indent 2 gives 8 spaces.
      string s = "                                                                                  ";
      return UbiString.SubString(s, 0, num * 4);
    }

    //==================================================================
    public Script Script {
      get {
        // Walks up parent links and returns the nearest node that is itself a Script, or null if
        // the chain ends without one.
        if (this is Script) {
          return (Script)this;
        } else if (_parent != null) {
          return _parent.Script;
        } else {
          return null;
        }
      }
    }
    #endregion

    #region backward-compatibility
    /// <summary>
    /// Does nothing by default.
    /// </summary>
    public virtual void SubInitProperties(ProgEvalContext evalContext) {
    }

    public virtual String Debugstring(int indent) {
      return "";
    }
    #endregion
  }
}
