/*
 * Defines an abstract render element that resolves the publication object to draw from its data
 * source. Its Factory reports IsAbstract and refuses to create instances, so concrete render
 * elements need factories of their own. The static FACTORY carries the type name with the tag name
 * and prefix both set to "null". GetPubObject falls back to the element itself when the data
 * source is empty.
 */
using System;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Compiler;

using Valdaza.Kernel.Tags.Publications.Interface;

using Ubiquis.Kernel.Expressions;

namespace Valdaza.Kernel.Tags.Publications.Helpers
{
    //------------------------------------------------------------------------------------
    public class ValdazaRenderPublicationObject : ValdazaRenderChainedElement, IPubObject
    {
        public class Factory : ValdazaRenderChainedElement.Factory
        {
            internal Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type javaType)
                : base(name, valdazaTagName, valdazaTagPrefix, javaType)
            {
            }
            public override bool IsAbstract
            {
                get
                {
                    return true;
                }
            }

            public override UbiSerializableObject CreateObject(Object parent)
            {
                // Always throws UbiException, which matches IsAbstract being true.
                throw new UbiException("cannot alloc instance of an abstract class");
            }
        }
        
        public static Factory FACTORY = new Factory("ValdazaRenderPublicationObject", "null", "null", typeof(ValdazaRenderPublicationObject));


        public ValdazaRenderPublicationObject(Factory factory, Object parent)
            : base(factory, parent)
        {
        }
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// The local starts at true and is and-ed with the base result, so the return value is
        /// exactly what the base returns. The pattern leaves room to and-in further checks without
        /// changing the base call.
        /// </summary>
        public override Boolean PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            Boolean ret = true;

            ret = ret && base.PropagateOperationToExpression(operation, parameter);
            return ret;
        }

        //------------------------------------------------------------------------------------
        public IPubObject GetPubObject(RenderingContext ctx)
        {
            // There are three outcomes. A null data source returns this element, a data source
            // that implements IPubObject is returned as it is, and any other type returns null, so
            // callers must handle null.
            Object o = GetDataSource(ctx);
            if (o == null)
            {
                // render this dummy group
                return this;
            }

            if (o is IPubObject)
            {
                return (IPubObject)o;
            }

            // uknown data type
            return null;
        }
        //------------------------------------------------------------------------------------
        String IPubObject.GetName(ProgEvalContext evalContext)
        {
            // Explicit interface member that forwards to the inherited GetName, so IPubObject
            // callers get the element's own name.
            return base.GetName(evalContext);
        }
    }
}
