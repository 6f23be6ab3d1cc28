/*
 * Wraps a single expression, such as a call, so it can stand as a statement in a Block. Compiling,
 * evaluation, formatting, abrupt-completion checks and operation propagation all go straight to
 * the wrapped expression.
 */
using System;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Progs.Scripting {
  //====================================================================
  public sealed class EvalStatement : Statement {
    #region member variables
    Object _exp;
    #endregion

    #region methods
    //==================================================================
    public EvalStatement(Object source, Block parent, Object expression)
      : base(source, parent) {
      _exp = expression;
    }

    //==================================================================
    public override void CompileSubExpressions(ProgCompileContext compileContext) {
      // Replaces the stored operand with its compiled form; later members read it through
      // GetExpression.
      _exp = ValdazaElement.Compile("EvalStatement@expression", _exp, compileContext);
    }

    //==================================================================
    protected override Object GetValuei(SbfContext context, Object thisObj) {
      // Returns the expression's own value. A non-void result therefore ends the enclosing Block,
      // just as in Block.GetValuei.
      return ValdazaElement.GetExpression(_exp).GetValue(context, thisObj);
    }

    //==================================================================
    public override UbiExpression MakeStatement() {
      // Defers to the wrapped expression instead of returning this, unlike the default in
      // Statement.
      return ValdazaElement.GetExpression(_exp).MakeStatement();
    }

    //==================================================================
    public override string Debugstring(int indent) {
      StringBuilder builder = new StringBuilder(200);
      builder.Append(MkIndent(indent));
      builder.Append("Eval: expression = (");
      builder.Append(ValdazaElement.GetInitialValue(_exp));
      builder.Append(")\n");
      return builder.ToString();
    }

    //==============================================================================================================
    public override string Format(bool exact) {
      return ValdazaElement.GetExpression(_exp).Format(exact);
    }

    //==================================================================
    public override Boolean CheckAbruptCompletion() {
      return (ValdazaElement.GetExpression(_exp).CheckAbruptCompletion());
    }

    //==================================================================
    public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter) {
      // The operation is applied only to the wrapped expression; the base propagation is not
      // called here, unlike AssignStatement.
      return (operation.ApplyTo(ValdazaElement.GetExpression(_exp), parameter));
    }

    #endregion
  }
}
