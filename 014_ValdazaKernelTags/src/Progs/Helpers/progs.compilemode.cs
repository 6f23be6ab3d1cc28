/*
 * Clears the already-verified flag across a tree of elements so that they get verified again. The
 * operation is applied to a target and, for each element, passed on to its children. Loop
 * detection and resources that should not compile stop the descent.
 */
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Compiler;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Tags.Progs.Scripting;

namespace Valdaza.Kernel.Tags.Progs.Helpers
{
    using Script = global::Valdaza.Kernel.Tags.Progs.Scripting.Script;
    public class ResetVerifyCompilationStateOperation : ValdazaBaseOperation
    {
        public ResetVerifyCompilationStateOperation(ProgCompileContext ctx): base(ctx)
        {
        }
        
        public override bool ApplyTo(UbiOperationTarget target, UbiOperationParameter parameter)
        {
            // Every path returns true, so a propagation that chains results with && is never
            // stopped by this operation.
            if (target == null) {
                return true;
            }
        
            // to prevent loop on an already propagated element    
            if (IsLoopDetect(target)) {
                return true;
            }
        
            // A resource that should not compile is neither reset nor descended into.
            if (target is ValdazaResource && !((ValdazaResource) target).ShouldCompile()) {
                return true;
            }
        
            if (target is Script) {
                Script script = (Script) target;
                script.AlreadyVerify = false;
            }

            if (target is ValdazaElement)
            {
                ValdazaElement elm = (ValdazaElement)target;
                elm.AlreadyVerify = false;
                // propagate event to expression 
                PropagateToChild(elm, parameter);
            }
            return true;
        }


        public static void ResetVerifyCompilationState(ValdazaElement elm, ProgCompileContext pCtx)
        {
            // Starts the reset from the given element, with no parameter.
            UbiOperation o = new ResetVerifyCompilationStateOperation(pCtx);
            elm.PropagateOperation(o, null);
        }
    }
}
