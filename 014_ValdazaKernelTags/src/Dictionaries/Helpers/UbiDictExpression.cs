/*
 * Evaluates a dictionary entry access of the form target.id. At evaluation the target expression
 * yields a ValdazaDictionary, which is compiled and asked for the entry. If the entry is absent,
 * the lookup falls back to the first later dictionary in the NextNode chain that is a "_global"
 * dictionary in the same language. Format rebuilds the source text, and operations propagate to
 * the target expression.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;

namespace Valdaza.Kernel.Tags.Dictionaries.Helpers
{
    /// <summary>
    /// Summary description for UbiDictExpression.
    /// </summary>
    public sealed class UbiDictExpression : UbiValdazaExpression
    {
        private UbiValdazaResourceExpression _target;
        private string _id;

        public UbiDictExpression(UbiValdazaResourceExpression target, string id)
        {
            _target = target;
            _id = id;
        }
        /// <summary>
        /// Overriden.
        /// </summary>
        public override string Format(bool exact)
        {
            // For example, a target that formats as "labels" with id "title" gives "labels.title".
            return (_target.Format(exact) + "." + _id);
        }

        /// <summary>
        /// Overriden.
        /// </summary>
        protected internal override object GetValue(SbfContext context, object thisObj)
        {
            ProgEvalContext pEvalCx = (ProgEvalContext)context.ExpressionContext;
            ValdazaDictionary dict = GetDictionary(pEvalCx, thisObj);
            // Compiles before reading because GetEntry reads only the table that CompileI fills.
            dict.Compile(pEvalCx.CompileContext, false);
            object ret = dict.GetEntry(_id);
            if (ret != null)
            {
                return (ret);
            }
            // A null entry falls through to the master dictionary; with no master, the result is
            // null.
            dict = _getMasterDictionary(dict);
            if (dict == null)
            {
                return (null);
            }
            dict.Compile(pEvalCx.CompileContext, false);
            return (dict.GetEntry(_id));
        }
        /// <summary>
        /// Returns null when the dictionary has no Language. Otherwise it scans from NextNode
        /// onward, skipping the dictionary itself, for the first dictionary whose SiteName is
        /// "_global" and whose Language matches.
        /// </summary>
        private static ValdazaDictionary _getMasterDictionary(ValdazaDictionary dict)
        {
            string language = dict.Language;
            if (language == null)
            {
                return (null);
            }
            ValdazaDictionary currentDict = (ValdazaDictionary)dict.NextNode;
            while (currentDict != null)
            {
                if (currentDict.SiteName != null && currentDict.SiteName.Equals("_global")
                    && currentDict.Language != null && currentDict.Language.Equals(language))
                {
                    return (currentDict);
                }
                currentDict = (ValdazaDictionary)currentDict.NextNode;
            }
            return (null);
        }
        /// <summary>
        /// Returns the reference to the dictionary entry.
        /// </summary>
        public string Id
        {
            get
            {
                return (_id);
            }
        }

        public ValdazaDictionary GetDictionary(UbiEvaluationContext evalCx, object thisObj)
        {
            // The SbfContext made from the evaluation context is disposed when the using block
            // ends.
            using (SbfContext sbfCtx = SbfContext.FromExpressionContext(evalCx))
            {
                object target = _target.GetValue(sbfCtx, thisObj);
                // Returns null when the target evaluates to anything other than a dictionary.
                if (!(target is ValdazaDictionary))
                {
                    return (null);
                }
                return ((ValdazaDictionary)target);
            }
        }
        /// <summary>
        /// Overriden
        /// </summary>
        public override UbiDomain Domain
        {
            // Typed as a string because dictionary entries are stored as strings.
            get { return (UbiString.DefaultDomain); }
        }
        /// <summary>
        /// Returns "true" if changes are recorded.
        /// </summary>
        public override bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter)
        {
            // Stops at the first false: the target receives the operation only if the base
            // propagation returned true.
            bool propagate = true;
            propagate = propagate && base.PropagateOperation(operation, parameter);
            propagate = propagate && operation.ApplyTo(_target, parameter);
            return (propagate);
        }
    }
}
