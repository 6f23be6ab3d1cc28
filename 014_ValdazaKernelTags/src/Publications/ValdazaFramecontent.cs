/*
 * Defines the frame content tag as a plain ValdazaElement rather than a publication item, so it
 * does not implement IPubObject. Its factory is concrete and non-editable, and the element reports
 * the publications resource type. It is registered under the alias
 * valdaza-publication:frameContent, while its own factory uses the lower-case tag name
 * framecontent.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;

using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications
{
    //------------------------------------------------------------------------------------
    public sealed class ValdazaFramecontent : ValdazaElement
    {
        public class Factory : ValdazaElement.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }

            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new ValdazaFramecontent(parent);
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
        /// The factory name ValdazaFrameContent differs in case from the class name
        /// ValdazaFramecontent, so any lookup of the factory by name must use this spelling.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaFrameContent", "framecontent", "valdaza-publication", typeof(ValdazaFramecontent));

        /// <summary>
        /// Reports the same resource type as ValdazaPublication and ValdazaPublicationItem, which
        /// groups this element with them.
        /// </summary>
        public override string ResourceType
        {
            get
            {
                return ValdazaResourceStrings.PUBLICATIONS_RESOURCE;
            }
        }

        public ValdazaFramecontent(Object parent)
            : base(FACTORY, parent)
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// The result equals the base result; the local exists only so that further checks could be
        /// and-ed in.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }
    }

}
