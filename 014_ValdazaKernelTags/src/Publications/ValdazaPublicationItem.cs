/*
 * Defines the base class of frames, groups, headings and papers. Its Factory reports IsAbstract
 * and throws from CreateObject, so only subclass factories create elements. It implements
 * IPubObject by returning itself from GetPubObject and forwarding GetName to the inherited element
 * name. The publications resource type is set here, and ValdazaFrame, ValdazaGroup, ValdazaHeading
 * and ValdazaPaper inherit it unchanged.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;

using Valdaza.Kernel.Tags.Publications.Interface;

using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications
{
    //------------------------------------------------------------------------------------
    public class ValdazaPublicationItem : ValdazaElement, IPubObject
    {
        public class Factory : ValdazaElement.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }

            public override bool IsAbstract
            {
                get
                {
                    return true;
                }
            }

            public override Boolean IsEditEnabled
            {
                get
                {
                    return false;
                }
            }
            /// <summary>
            /// Always throws, which matches IsAbstract being true.
            /// </summary>
            public override UbiSerializableObject CreateObject(Object parent)
            {
                throw new UbiException(" class");
            }
        }

        /// <summary>
        /// PublicationsTagsPackage.Init calls Verify on this factory before registering aliases. It
        /// cannot create elements, because CreateObject throws.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaPublicationItem", "publicationItem", "valdaza-publication", typeof(ValdazaPublicationItem));

        public override string ResourceType
        {
            get
            {
                return ValdazaResourceStrings.PUBLICATIONS_RESOURCE;
            }
        }

        /// <summary>
        /// Takes the factory as a parameter so that each subclass can pass its own static FACTORY.
        /// </summary>
        public ValdazaPublicationItem(Factory factory, Object parent) : base(factory, parent)
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }

        public IPubObject GetItem(String id)
        {
            return null;
        }

        public String FQName
        {
            get
            {
                return "";
            }
        }

        public void ValidateChange()
        {
        }

        public void Remove()
        {
        }

        /// <summary>
        /// Returns this. Unlike ValdazaRenderPublicationObject, a publication item is its own
        /// publication object and does not depend on any data source.
        /// </summary>
        public IPubObject GetPubObject(RenderingContext ctx)
        {
            return this;
        }

        #region IPubObject Members

        /// <summary>
        /// Explicit interface member that forwards to the inherited GetName, so IPubObject callers
        /// get the element's name.
        /// </summary>
        String IPubObject.GetName(ProgEvalContext evalContext)
        {
            return base.GetName(evalContext);
        }

        #endregion
    }
}
