/*
 * Defines a tracker render element with one attribute, trackerId, which can hold an expression.
 * Setting TrackerId stores the result of ValdazaElement.Parse. CompileExpression then replaces
 * that stored value with its compiled form, and GetTrackerId evaluates it against an evaluation
 * context. PropagateOperationToExpression lets an operation visit the base element's expressions
 * and then trackerId. The static Factory holds the property metadata and creates instances.
 */
namespace Valdaza.Kernel.Tags.Render
{
    using System;
    using System.ComponentModel;

    using Sage.Shared.Core;

    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Expressions;
    using Ubiquis.Kernel.Meta;

    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.CoreEnums;

    /// <summary>
    /// valdaza_tracker tag class.
    /// valdaza tracker element
    /// </summary>
    public sealed class valdaza_tracker : ValdazaRenderElement
    {
        /// <summary>
        /// Every instance is bound to the shared static FACTORY, which the base class receives
        /// along with the parent.
        /// </summary>
        public valdaza_tracker(object parent)
            : base(FACTORY, parent)
        {
        }

        #region Object Model
        // properties
        object _trackerId = null;

        [Category("BaseParameter")]
        public string TrackerId
        {
            // Reading gives the Format of whatever is stored, whether that is the parsed value or,
            // after compilation, the compiled one.
            get { return this.Format(_trackerId); }
            set { _trackerId = ValdazaElement.Parse(value); }
        }
        // formatting
        public string GetTrackerId(ProgEvalContext evalCtx)
        {
            return GetStringValue(this._trackerId, evalCtx);
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            // The base attributes are compiled first. The key "valdaza_tracker@trackerId" is
            // passed to Compile together with the current value, and the returned value replaces
            // it.
            _trackerId = Compile("valdaza_tracker@trackerId", _trackerId, compileContext);
        }

        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool rc = true;
            // The && operator short-circuits, so if the base call returns false, the operation is
            // never applied to trackerId and false is returned.
            rc = rc && base.PropagateOperationToExpression(operation, parameter);
            rc = rc && operation.ApplyTo(GetExpression(this._trackerId), parameter);
            return rc;
        }

        #endregion
        #region Factory
        // Register the class factory.
        public static Factory FACTORY = new Factory("valdaza_tracker", "tracker", "valdaza-render", typeof(valdaza_tracker));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderElement.Factory
        {
            // Define properties.
            public readonly UbiValdazaProperty TrackerIdProperty;

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                // Define properties.
                TrackerIdProperty = new UbiValdazaProperty(this, "trackerId", "trackerId", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
            }

            /// <summary>
            /// The factory creates the element with the given parent. The new instance then links
            /// itself back to FACTORY through its constructor.
            /// </summary>
            public override UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_tracker(parent);
            }
            public override bool IsEditEnabled
            {
                get
                {
                    return true;
                }
            }

            public override bool IsAbstract
            {
                get { return false; }
            }
        }
        #endregion
    }
}
