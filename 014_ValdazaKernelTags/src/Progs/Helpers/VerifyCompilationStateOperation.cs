/*
 * Checks whether a tree of Valdaza elements, resources, scripts and expressions needs recompiling,
 * by walking it with one operation object and collecting a single flag. VerifyCompilationState
 * starts the walk from a root element with a fresh CompilationStateResult. ApplyTo,
 * ApplyToElement, ApplyToChain, ApplyToExpression and PropagateToChild hand the walk back and
 * forth through the nodes' PropagateOperation methods. Most sub-walks get their own fresh result,
 * and its NeedCompilation is copied up only when true. The flag therefore only ever moves from
 * false to true. Per-node CheckInProgress and AlreadyCheckInProgress flags stop the walk from
 * re-entering a node that is already being checked.
 */
using System;
using System.Collections;
using Ubiquis.Kernel.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Progs.Scripting;

namespace Valdaza.Kernel.Tags.Progs.Helpers {
  using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
  public class VerifyCompilationStateOperation : ValdazaBaseOperation {

    /// <summary>
    /// Returned by Result; nothing in this class adds to it.
    /// </summary>
    private UbiArrayList _array;
    /// <summary>
    /// Resource names being reloaded. A resource expression whose name has a non-null entry here
    /// marks its subtree as needing compilation.
    /// </summary>
    private UbiHashtable _reloadRes;

    public VerifyCompilationStateOperation(ProgCompileContext ctx, UbiHashtable reloadRes)
      : base(ctx)
    {
      _array = new UbiArrayList();
      _reloadRes = reloadRes;
    }

    //==================================================================
    public override bool ApplyTo(UbiOperationTarget target, UbiOperationParameter parameter) {
      try {
        if (target == null) {
          return true;
        }

        if (IsLoopDetect(target)) {
          return true;
        }

        // Resources that report they should not be compiled are skipped entirely, together with
        // everything under them.
        if (target is ValdazaResource && !((ValdazaResource)target).ShouldCompile()) {
          return true;
        }

        if (target is ValdazaElement) {
          ValdazaElement elm = (ValdazaElement)target;
          // The element's own flag is copied into the result before the re-entry check, so even a
          // node that is already being checked still reports its own need.
          if (elm.IsNeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
          // Set before descending and cleared after, so a cycle back to this element returns at
          // once instead of recursing forever.
          if (elm.CheckInProgress) {
            return true;
          }
          elm.CheckInProgress = true;

          // The in-progress flag must be cleared on this early exit too, or later walks would skip
          // the element.
          if (elm.AlreadyVerify) {
            elm.CheckInProgress = false;
            return true;
          }

          ApplyToElement(elm, parameter);
          // Only an element that did not already know it needs compiling has its cache
          // invalidated, when a descendant has raised the flag.
          if (((CompilationStateResult)parameter).NeedCompilation && (!elm.IsNeedCompilation)) {
            elm.InvalidateCache();
          }
          elm.CheckInProgress = false;
        } else if (target is UbiExpression) {
          UbiExpression exp = (UbiExpression)target;
          // The expression is checked against its own result, so only a true value reaches the
          // caller's result.
          CompilationStateResult parameter2 = new CompilationStateResult();
          ApplyToExpression(exp, parameter2);
          if (parameter2.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
        }
        return true;
      } catch (Exception e) {
        throw new UbiException(e, "fail ApplyTo : " + target);
      }
    }

    /// <summary>
    /// Checks the children first, then the element's expressions, then the one extra dependency its
    /// kind carries. For a prog that is its Script, for a chained render element its resource and
    /// data-source chains, and for a render container its layout resource. Each of these extra
    /// checks gets a separate result that is merged only when it is true.
    /// </summary>
    public bool ApplyToElement(ValdazaElement elm, UbiOperationParameter parameter) {
      try {
        PropagateToChild(elm, parameter);

        elm.PropagateOperationToExpression(this, parameter);

        if (elm is ValdazaProg) {
          ValdazaProg prog = (ValdazaProg)elm;
          Script script = prog.Script;
          if (script != null) {
            CompilationStateResult parameter2 = new CompilationStateResult();
            ApplyTo(script, parameter2);
            if (parameter2.NeedCompilation) {
              ((CompilationStateResult)parameter).NeedCompilation = true;
            }
          }
        } else if (elm is ValdazaRenderChainedElement) {
          ValdazaRenderChainedElement chained = (ValdazaRenderChainedElement)elm;
          CompilationStateResult parameter2 = new CompilationStateResult();
          ApplyToChain(chained.GetResource(_compileContext, null, false, null, true), parameter2);
          if (parameter2.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }

          CompilationStateResult parameter3 = new CompilationStateResult();
          ApplyToChain(chained.GetDataSource(_compileContext, null, false, null), parameter3);
          if (parameter3.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }

        } else if (elm is ValdazaRenderContainerElement) {
          ValdazaRenderContainerElement renderContainer = (ValdazaRenderContainerElement)elm;
          CompilationStateResult parameter2 = new CompilationStateResult();
          ApplyToChain(renderContainer.GetLayoutResource(null, false), parameter2);
          if (parameter2.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
        }

        return true;
      } catch (Exception e) {
        throw new UbiException(e, "fail ApplyToElement : " + elm.Identifier);
      }
    }

    /// <summary>
    /// Accepts either a linked chain of resources or a single element. Any other value, including
    /// null, is ignored. For a chain, each node in the NextNode list is checked with its own result
    /// until NextNode is null.
    /// </summary>
    protected bool ApplyToChain(Object obj,
                                UbiOperationParameter parameter) {

      if (obj is ValdazaResource) {
        for (ValdazaResource current = (ValdazaResource)obj; current != null; current = (ValdazaResource)current.NextNode) {
          CompilationStateResult parameter2 = new CompilationStateResult();
          current.PropagateOperation(this, parameter2);
          if (parameter2.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
        }
      } else if (obj is ValdazaElement) {
        ValdazaElement elm = (ValdazaElement)obj;
        // A single element shares the caller's result directly instead of getting a fresh one.
        elm.PropagateOperation(this, parameter);
      }

      return true;
    }

    public bool ApplyToExpression(UbiExpression exp, UbiOperationParameter parameter) {
      try {
        if (exp is UbiValdazaResourceExpression) {
          UbiValdazaResourceExpression resExp = (UbiValdazaResourceExpression)exp;
          String res = resExp.ResourceName;
          // For example, if the expression names "header" and _reloadRes["header"] is non-null,
          // the flag is raised. The expression is still propagated afterwards so that its own
          // subexpressions are checked.
          if (_reloadRes[res] != null) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
          resExp.PropagateOperation(this, parameter);
        } else if (exp is Script) {
          Script script = (Script)exp;
          // A script already being walked returns at once, which breaks recursion through its own
          // properties or methods.
          if (script.AlreadyCheckInProgress) {
            return true;
          }
          // A script that was verified earlier but is not compiled counts as needing compilation
          // by itself.
          if (script.AlreadyVerify && !script.IsCompiled) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
          script.AlreadyCheckInProgress = true;
          {
            // Properties and methods each get a separate result per item. Any item that reports
            // true sets the caller's flag.
            UbiArrayList list = (UbiArrayList)script.Properties;
            for (int i = 0; i < list.Count; i++) {
              CompilationStateResult parameter2 = new CompilationStateResult();
              UbiExpression property = (UbiExpression)list[i];
              property.PropagateOperation(this, parameter2);
              if (parameter2.NeedCompilation) {
                ((CompilationStateResult)parameter).NeedCompilation = true;
              }
            }
          }
          {
            UbiArrayList list = (UbiArrayList)script.Methods;
            for (int i = 0; i < list.Count; i++) {
              CompilationStateResult parameter2 = new CompilationStateResult();
              MethodDeclaration method = (MethodDeclaration)list[i];
              method.PropagateOperation(this, parameter2);
              if (parameter2.NeedCompilation) {
                ((CompilationStateResult)parameter).NeedCompilation = true;
              }
            }
          }
          // Cleared only on normal completion; an exception leaves the script marked as in
          // progress.
          script.AlreadyCheckInProgress = false;
        } else {
          exp.PropagateOperation(this, parameter);
        }
        return true;
      } catch (Exception e) {
        throw new UbiException(e, "fail ApplyToExpression : " + exp);
      }
    }

    //==================================================================
    protected override bool PropagateToChild(ValdazaElement elm, UbiOperationParameter parameter) {
      try {
        bool res = true;
        IEnumerator enumerator = elm.GetChildrenEnumerator();
        while (enumerator.MoveNext() && res != false) {
          ValdazaElement child = (ValdazaElement)enumerator.Current;
          CompilationStateResult parameter2 = new CompilationStateResult();
          res = res && child.PropagateOperation(this, parameter2);
          if (parameter2.NeedCompilation) {
            ((CompilationStateResult)parameter).NeedCompilation = true;
          }
        }
        return (res);
      } catch (Exception e) {
        throw new UbiException(e, "fail PropagateToChild : " + elm.Identifier);
      }
    }

    public UbiArrayList Result {
      get {
        return (_array);
      }
    }

    //==================================================================
    internal static bool VerifyCompilationState(ValdazaElement elm, ProgCompileContext pCtx, UbiHashtable reloadRes) {
      VerifyCompilationStateOperation op = new VerifyCompilationStateOperation(pCtx, reloadRes);

      CompilationStateResult res = new CompilationStateResult();
      elm.PropagateOperation(op, res);
      return (res.NeedCompilation);
    }
  }
}
