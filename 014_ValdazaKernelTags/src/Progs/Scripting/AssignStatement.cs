/*
 * Models a script statement that stores the value of one expression into an assignable target. At
 * compile time it replaces both operands with their compiled forms and checks that the target can
 * be assigned. At run time it evaluates the value and writes it through the target's SetValue.
 */
using System;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Globalization;

namespace Valdaza.Kernel.Tags.Progs.Scripting {
  //====================================================================
  public sealed class AssignStatement : Statement {
    #region member variables
    Object _target;
    Object _value;
    /// <summary>
    /// Marks a declaring assignment. It lifts the IsAssignable requirement, makes a Property target
    /// take the value's domain as its AutoType, and is passed on to SetValue at run time.
    /// </summary>
    bool _isInitialAssign;
    #endregion

    #region methods
    //==================================================================
    public AssignStatement(Object source, Block parent, Object target, Object value)
      : base(source, parent) {
      this._target = target;
      this._value = value;
      _isInitialAssign = false;
    }

    //==================================================================
    public void SetInitialAssign() {
      this._isInitialAssign = true;
    }

    //==================================================================
    public override void CompileSubExpressions(ProgCompileContext compileContext) {
      // The operands may start out in an uncompiled form. They are replaced by what Compile
      // returns, and GetExpression then extracts the expression used for the checks.
      _target = ValdazaElement.Compile("AssignStatement@target", _target, compileContext);
      _value = ValdazaElement.Compile("AssignStatement@value", _value, compileContext);
      UbiExpression target = ValdazaElement.GetExpression(_target);
      UbiExpression value = ValdazaElement.GetExpression(_value);

      // A null target is always rejected. A non-assignable target is rejected only when this is
      // not an initial assignment.
      if (target == null
          || (!target.IsAssignable && !_isInitialAssign)) {
        throw ErrorHelper.GetValdazaError(null, (EngineLocalizedStringsBase.ERR_INVALID_ASSIGN_TARGET + ValdazaElement.GetInitialValue(_target)), _filePosition);
      }
      if (_isInitialAssign) {
        if (target is Progs.Scripting.Property) {
          ((Property)target).AutoType = value.Domain;
        }
      }
      // MakeAssignable may return a different expression adapted to the target, such as a
      // conversion. _value is replaced only when it does.
      UbiExpression newVal = compileContext.ExpressionCompiler.MakeAssignable(target, value);
      if (value != newVal) {
        _value = newVal;
      }
    }

    //==================================================================
    override protected Object GetValuei(SbfContext context, Object thisObj) {
      // The value is evaluated before the target is written. VoidValue is returned so that an
      // enclosing Block carries on to its next instruction.
      Object value = ValdazaElement.GetValue(_value, (ProgEvalContext)context.ExpressionContext);
      ValdazaElement.GetExpression(_target).SetValue(context, thisObj, value, _isInitialAssign);
      return UbiStatement.VoidValue;
    }

    //==================================================================
    public override string Debugstring(int indent) {
      StringBuilder builder = new StringBuilder(200);
      builder.Append(MkIndent(indent));
      builder.Append("Assign: target=(");
      builder.Append(ValdazaElement.GetInitialValue(_target));
      builder.Append(") ");
      builder.Append("value=(");
      builder.Append(ValdazaElement.GetInitialValue(_value));
      builder.Append(")\n");
      return builder.ToString();
    }

    //==================================================================
    public override string Format(bool exact) {
      return ValdazaElement.GetInitialValue(_target) + " := " + ValdazaElement.GetInitialValue(_value);
    }

    //==================================================================
    public override UbiDomain ThisDomain {
      get { return null; }
    }

    //==================================================================
    public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter) {
      // Visits the base first, then the target, then the value, and stops at the first false.
      bool res = true;
      res = res && base.PropagateOperation(operation, parameter);
      res = res && operation.ApplyTo(ValdazaElement.GetExpression(_target), parameter);
      res = res && operation.ApplyTo(ValdazaElement.GetExpression(_value), parameter);
      return (res);
    }
    #endregion
  }
}
