/*
 * Defines the publication resource tag, which PublicationsTagsPackage registers under the
 * publication resource type name. It is a ValdazaResource that also implements ValdazaPubManager.
 * Its Factory creates concrete, non-editable instances, and the element reports the publications
 * resource type shared with the item tags.
 */
using System;

using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;

using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;

using Valdaza.Kernel.Tags.Publications.State;
using Valdaza.Kernel.Tags.Publications.Interface;
using Valdaza.Kernel.Tags.Publications.Helpers;

using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications
{
    //------------------------------------------------------------------------------------
    public sealed class ValdazaPublication : ValdazaResource, ValdazaPubManager
    {
        public class Factory : ValdazaResource.Factory
        {
            public Factory(String name, String valdazaTagName, String valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new ValdazaPublication(parent);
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
        /// Shared factory that every ValdazaPublication constructor passes to the base.
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaPublication", "publication", "valdaza-publication", typeof(ValdazaPublication));

        /// <summary>
        /// Same resource type as the publication items, so the resource and its items are grouped
        /// together.
        /// </summary>
        public override string ResourceType
        {
            get
            {
                return ValdazaResourceStrings.PUBLICATIONS_RESOURCE;
            }
        }

        public ValdazaPublication(Object parent) : base( FACTORY, parent )
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// The returned value is exactly the base result; starting at true lets extra checks be
        /// and-ed in.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }

        public void DeleteItem(string id)
        {
        }

        public IPubObject GetItem(string id)
        {
            return null;
        }
    }
}
