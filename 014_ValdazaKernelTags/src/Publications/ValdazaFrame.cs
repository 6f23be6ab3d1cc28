/*
 * Defines the concrete frame tag of a publication. Its Factory creates ValdazaFrame instances for
 * the frame tag under the valdaza-publication prefix and reports them as neither abstract nor
 * editable. The element also serves as its own layout element. Compilation and operation
 * propagation pass straight through to ValdazaPublicationItem.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tags.Publications.Interface;

using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications
{
    //------------------------------------------------------------------------------------
    public sealed class ValdazaFrame : ValdazaPublicationItem, IFrame, IPubLayoutElement
    {
        public class Factory : ValdazaPublicationItem.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new ValdazaFrame(parent);
            }

            public override Boolean IsEditEnabled
            {
                get
                {
                    return false;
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

        /// <summary>
        /// Shared factory that every ValdazaFrame constructor passes to the base.
        /// PublicationsTagsPackage.Init registers it under the valdaza-publication:frame alias.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaFrame", "frame", "valdaza-publication", typeof(ValdazaFrame));

        public ValdazaFrame(Object parent) : base(FACTORY, parent)
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// Returns exactly the base result; the true-initialised local only allows further and-ed
        /// checks.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }

        /// <summary>
        /// Returns this, so IFrame callers reach layout data on the same object.
        /// </summary>
        public IPubLayoutElement LayoutElement { get {return this;} }
    }
}
