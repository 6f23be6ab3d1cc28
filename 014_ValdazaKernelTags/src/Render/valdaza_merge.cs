/*
 * Defines the render tag that merges data sources, registered by a static factory under the tag
 * name "merge" with the "valdaza-render" prefix. It declares no attributes of its own, so
 * compiling and operation propagation just defer to the base class. Its only own behaviour is
 * reporting the extended data source resource type as its sub-resource.
 */
using System;
using System.Drawing.Design;
using Sage.Shared.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Tools.Collection;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.CoreElements;

namespace Valdaza.Kernel.Tags.Render
{
    /// <summary>
    /// Render tag for merging data sources.
    /// </summary>
    public sealed class valdaza_merge : ValdazaRenderChainedElement
    {
        public static Factory FACTORY = new Factory("valdaza_merge", "merge", "valdaza-render", typeof(valdaza_merge));

        [GlobalizedObject("Valdaza.Kernel.Tags.Render.ValdazaGenericStringsBase")]
        public class Factory : ValdazaRenderChainedElement.Factory
        {
            public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp): base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }

            public override UbiSerializableObject CreateObject(Object parent)
            {
                return new valdaza_merge(parent);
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

        public valdaza_merge (Object parent) : base(FACTORY, parent)
        {
        }


        /// <summary>
        /// There are no attributes of its own to compile, so only the base class's expressions are
        /// compiled.
        /// </summary>
        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }

        /// <summary>
        /// retVal starts true, so the result is exactly what the base call returns.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            bool retVal = true;
            retVal = retVal && base.PropagateOperationToExpression(operation, parameter);
            return retVal;
        }

        /// <summary>
        /// Unlike the menu tag's menu resource type, this tag's sub-resource is the extended data
        /// source type.
        /// </summary>
        public override string SubResourceType
        {
            get { return ValdazaResourceStrings.DATASOURCE_EXT_RESOURCE; }
        }

    }
}
