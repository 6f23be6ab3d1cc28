/*
 * Serves as the base for statements in a Block. A statement registers itself with its parent block
 * on construction, so creation order is execution order, and Block.CompileSubExpressions later
 * sets its type to void.
 */
using System;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Progs.Scripting {
  //====================================================================
  public abstract class Statement : ScriptExpression {
    #region member variables
    UbiDomain _type;
    #endregion

    #region methods
    //==================================================================
    public Statement(Object source, Block parent)
      : base(source, parent, parent.InstructionCount) {
      // The index passed to the base is the count before this Add, so it equals the statement's
      // position in the block.
      parent.AddInstruction(this);
    }
    #endregion

    #region properties
    //==================================================================
    public void SetType(UbiDomain type) {
      this._type = type;
    }

    //==================================================================
    public override UbiDomain Domain {
      get { return _type; }
    }

    //==================================================================
    public override UbiExpression MakeStatement() {
      // A statement is already a statement, so it returns itself.
      return this;
    }
    #endregion
  }
}
