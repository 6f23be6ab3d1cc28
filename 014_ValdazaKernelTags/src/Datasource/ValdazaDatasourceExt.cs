/*
 * Defines the extended datasource resource and its factory, which builds instances for the
 * "datasourceext" tag under the "valdaza-datasource" prefix. ResourceType and SubResourceType both
 * report the same datasource-ext string. The factory marks the type as concrete and not
 * edit-enabled. Compilation and operation propagation are handed straight to the base resource.
 */
using System;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.Datasource
{
    /// <summary>
    /// Summary description for ValdazaDatasourceext.
    /// </summary>
    public sealed class ValdazaDatasourceext : ValdazaResource
    {

        public System.Xml.XmlNode XmlDataSource{
            set{
            }
        }

        public override string SubResourceType {
            get { return ValdazaResourceStrings.DATASOURCE_EXT_RESOURCE; }
        }

        public override string ResourceType
        {
            get { return ValdazaResourceStrings.DATASOURCE_EXT_RESOURCE; }
        }

        /// <summary>
        /// Static factory that is passed to the constructor's base call and that
        /// DatasourceTagsPackage registers under the alias "datasourceext".
        /// </summary>
        public static Factory FACTORY = new Factory("ValdazaDatasourceext", "datasourceext", "valdaza-datasource", typeof(ValdazaDatasourceext));
        public class Factory : ValdazaResource.Factory {
            public Factory (string name, string valdazaTagName, string valdazaTagPrefix, Type tp)
                : base(name, valdazaTagName, valdazaTagPrefix, tp)
            {
            }
            public override UbiSerializableObject CreateObject(object parent)
            {
                return (new ValdazaDatasourceext(parent));
            }
            public override bool IsEditEnabled
            {
                get { return (false); }
            }
            public override bool IsAbstract
            {
                get { return (false); }
            }
        }

        /// <summary>
        /// Marks this resource as one a production definition may overload.
        /// </summary>
        public override bool IsProductionOverloadable()
        {
            return true;
        }
        public ValdazaDatasourceext(object parent)
            : base(FACTORY, parent)
        {
        }

        protected override void CompileExpression(ProgCompileContext compileContext)
        {
            base.CompileExpression(compileContext);
        }
        /// <summary>
        /// Returns true if changes must be recorded.
        /// </summary>
        public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
        {
            // Starts at true and is ANDed with the base result, so it returns exactly what the
            // base returns.
            bool propagate = true;
            propagate = propagate && base.PropagateOperationToExpression(operation, parameter);
            return (propagate);
        }

    }

}
