/*
 * Defines the paper element, a publication object that exposes its children as headings through
 * IPaper. HeadingCount is the child count, and the two GetHeading overloads fetch a child by index
 * or by name and cast it to IHeading, so a child that does not implement IHeading raises
 * InvalidCastException. It adds no expressions of its own: CompileExpression and
 * PropagateOperationToExpression only pass through to the base class.
 */
namespace Valdaza.Kernel.Tags.Render
{
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Render;
    using Valdaza.Kernel.Core.Resource;
    using Valdaza.Kernel.Tags.Publications.Helpers;
    using Valdaza.Kernel.Tags.Publications.Interface;
    using Valdaza.Kernel.Tags.Render;
    using System;

    public sealed class valdaza_paper : ValdazaRenderPublicationObject, IPaper, IPubObject
    {
        public static valdaza_paper.Factory FACTORY = 
            new valdaza_paper.Factory("valdaza_paper", "paper", "valdaza-render", typeof (valdaza_paper));

        public valdaza_paper(object parent) : base(FACTORY, parent)
        {
        }

        protected override void CompileExpression(Valdaza.Kernel.Core.Compiler.ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        public override bool PropagateOperationToExpression(Ubiquis.Kernel.Expressions.UbiOperation operation, Ubiquis.Kernel.Expressions.UbiOperationParameter parameter)
        {
            bool flag = true;
            flag = flag && base.PropagateOperationToExpression(operation, parameter);
            return flag;
        }

        /// <summary>
        /// Counts every child, whether or not that child is a heading.
        /// </summary>
        public int HeadingCount
        {
            get
            {
                return ChildrenCount;
            }
        }

        /// <summary>
        /// Always returns the constant head1, whatever the children are.
        /// </summary>
        public string CurrentHeading
        {
            get
            {
                return "head1";
            }
        }

        public IHeading GetHeading(int index)
        {
            return (IHeading) GetChild(index);
        }

        /// <summary>
        /// Lookup by name goes through GetChild; the result is cast to IHeading like the index
        /// overload.
        /// </summary>
        public IHeading GetHeading(string headingName)
        {
            return (IHeading) GetChild(headingName);
        }

        [Sage.Shared.Core.GlobalizedObjectAttribute("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderPublicationObject.Factory
        {
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }

            /// <summary>
            /// Builds a paper under the given parent; this Factory declares no properties of its
            /// own.
            /// </summary>
            public override Ubiquis.Kernel.Meta.UbiSerializableObject CreateObject(object parent)
            {
                return new valdaza_paper(parent);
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
