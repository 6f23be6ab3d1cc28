/*
 * Registers the two datasource tags with the server's world: the extended datasource factory under
 * the alias "datasourceext" and the XML datasource factory under "datasource".
 */
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Collections;

namespace Valdaza.Kernel.Tags.Datasource
{
    /// <summary>
    /// Summary description for DatasourceTagsPackage
    /// </summary>
    public class DatasourceTagsPackage {

        /// <summary>
        /// Called from AllTagsPackage.Init along with the other tag packages.
        /// </summary>
        public static void Init(){
            ValdazaWorld world= ValdazaServer.Server.World;
            world.AddAlias(ValdazaDatasourceext.FACTORY, "datasourceext"); // alias
            world.AddAlias(ValdazaXmlDatasource.FACTORY, "datasource"); // alias
        }
    }
}
