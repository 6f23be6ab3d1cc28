/*
 * Defines the panel element of the valdaza-render tags: a render container whose only setting of
 * its own is a title held as an expression. The title text is parsed on set, compiled in
 * CompileExpression, visited by PropagateOperationToExpression after the base class's expressions,
 * and evaluated against a ProgEvalContext by GetTitle. The nested Factory registers the tag and
 * declares the title descriptor in Mixed expression mode.
 */
namespace Valdaza.Kernel.Tags.Render
{
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.CoreEnums;
    using Valdaza.Kernel.Core.Render;
    using Valdaza.Kernel.Core.Resource;
    using System;

    public sealed class valdaza_panel : ValdazaRenderContainerElement
    {
        public static valdaza_panel.Factory FACTORY = 
            new valdaza_panel.Factory("valdaza_panel", "panel", "valdaza-render", typeof (valdaza_panel));
        private object _title;

        public valdaza_panel(object parent) : base(FACTORY, parent)
        {
        }

        /// <summary>
        /// The getter returns Format of the parsed form, not the exact text that was set.
        /// </summary>
        public string Title
        {
            get
            {
                return Format(_title);
            }
            set
            {
                _title = ValdazaElement.Parse(value);
            }
        }

        public string GetTitle(ProgEvalContext evalCtx)
        {
            return ValdazaElement.GetStringValue(_title, evalCtx);
        }

        /// <summary>
        /// The base class's expressions compile first; the title is then replaced by its compiled
        /// form under the name valdaza_panel@title.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
            _title = ValdazaElement.Compile("valdaza_panel@title", _title, compileContext);
        }

        /// <summary>
        /// Short-circuits: if the base returns false, the title is not visited and false is
        /// returned.
        /// </summary>
        public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
        {
            bool flag = true;
            flag = flag && base.PropagateOperationToExpression(operation, parameter);
            return (flag && operation.ApplyTo(ValdazaElement.GetExpression(_title), parameter));
        }

        [Sage.Shared.Core.GlobalizedObjectAttribute("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderContainerElement.Factory
        {
            public readonly Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty TitleProperty;

            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
                this.TitleProperty = new Valdaza.Kernel.Core.CoreElements.UbiValdazaProperty(this, "title", "title", Ubiquis.Kernel.Core.UbiString.DefaultDomain, ValdazaExpressionModeEnum.Mixed);
            }

            /// <summary>
            /// Builds a panel under the given parent; the instance uses the shared FACTORY.
            /// </summary>
            public override Ubiquis.Kernel.Meta.UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_panel(parent);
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
                get
                {
                    return false;
                }
            }
        }
    }
}
