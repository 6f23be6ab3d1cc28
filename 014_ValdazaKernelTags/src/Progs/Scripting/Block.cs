/*
 * Represents an ordered list of script statements with its own table of named variables.
 * CompileSubExpressions compiles each statement inside a pushed scope and then makes both
 * collections read-only. GetValuei runs the statements in order and returns the first non-void
 * result, which is how a value such as a return ends a block early. CheckAbruptCompletion rejects
 * any statement placed after one that completes abruptly.
 */
using System;
using System.Text;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Progs.Scripting {
  //====================================================================
  public sealed class Block : ScriptExpression {
    #region member variables
    /// <summary>
    /// Statements in execution order. Statement's constructor appends to this and uses the current
    /// count as the new statement's index.
    /// </summary>
    UbiArrayList _instructions;
    /// <summary>
    /// Declared variables keyed by name; adding the same name again replaces the earlier entry.
    /// </summary>
    UbiHashtable _variables;
    UbiDomain _type;
    #endregion

    #region methods
    //==================================================================
    public Block(ScriptExpression parent, int index)
      : base(null, parent, index) {
      _instructions = new UbiArrayList();
      _variables = new UbiHashtable();
    }

    //==================================================================
    public override void CompileSubExpressions(ProgCompileContext compileContext) {
      // The scope is popped in finally, so a compile error inside a statement still leaves the
      // context's scope stack balanced.
      compileContext.PushScope(false);
      try {
        // A block's own domain is always the void type, and so is every statement's type.
        this._type = compileContext.VoidType;

        for (int i = 0; i < _instructions.Count; i++) {
          Statement stmt = (Statement)_instructions[i];
          stmt.SetType(compileContext.VoidType);
          stmt.CompileSubExpressions(compileContext);
        }
        _instructions.SetReadOnly();
        _variables.SetReadOnly();
      } finally {
        compileContext.PopScope();
      }
    }

    //==================================================================
    public override Boolean CheckAbruptCompletion() {
      // An empty block completes normally.
      if (_instructions.Count == 0) {
        return (false);
      }

      // For example, with statements [a, r, b] where r completes abruptly, the check stops at i =
      // 1. Because 1 < 2 it throws, naming b as unreachable. If r were last, the block itself
      // would report abrupt completion.
      for (int i = 0; i < _instructions.Count; i++) {
        UbiExpression stmt = (UbiExpression)_instructions[i];
        Boolean ret = stmt.CheckAbruptCompletion();
        if (ret) {
          if (i < _instructions.Count - 1) {
            throw new UbiException("statement will never be executed: " + _instructions[i + 1]);
          }
          return (true);
        }
      }
      return (false);
    }

    //==================================================================
    public int InstructionCount {
      get {
        return _instructions.Count;
      }
    }

    //==================================================================
    public override UbiDomain Domain {
      get {
        return _type;
      }
    }

    //==================================================================
    public void AddInstruction(UbiExpression exp) {
      _instructions.Add(exp);
    }

    //==================================================================
    public void AddVariable(String name, UbiExpression exp) {
      _variables[name] = exp;
    }

    //==================================================================
    protected override Object GetValuei(SbfContext context, Object thisObj) {
      // The first statement that yields something other than VoidValue ends the block, and its
      // value is passed up unchanged.
      int i = 0;
      for (i = 0; i < _instructions.Count; i++) {
        UbiExpression stmt = (UbiExpression)_instructions[i];
        Object val = stmt.GetValue(context, thisObj);
        if (val != UbiStatement.VoidValue) {
          return val;
        }
      }
      return UbiStatement.VoidValue;
    }

    //==================================================================
    public UbiExpression ResolveName(String name) {
      // Looks only at this block's own variables; enclosing blocks are not searched here.
      return (UbiExpression)_variables[name];
    }

    //==================================================================
    public override string Debugstring(int indent) {
      StringBuilder builder = new StringBuilder(200);
      foreach (ScriptExpression exp in _variables.Values) {
        builder.Append(exp.Debugstring(indent));
      }
      builder.Append("\n");
      for (int i = 0; i < _instructions.Count; i++) {
        ScriptExpression stmt = (ScriptExpression)_instructions[i];
        builder.Append(stmt.Debugstring(indent));
      }
      return builder.ToString();
    }

    //==============================================================================================================
    public override string Format(bool exact) {
      // The array is only used in exact mode; otherwise the result is the fixed "{...}".
      UbiExpression[] stmts = new UbiExpression[_instructions.Count];
      _instructions.CopyTo(stmts);
      if (!exact) {
        return ("{...}");
      }
      return UbiExpression.FormatArray(stmts, exact, "{", ",", "}");
    }

    //==================================================================
    public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter) {
      // Applies the operation to each statement in order and stops at the first that returns
      // false.
      for (int i = 0; i < _instructions.Count; i++) {
        if (!operation.ApplyTo((UbiOperationTarget)_instructions[i], parameter)) {
          return (false);
        }
      }
      return (true);
    }
    #endregion
  }
}
