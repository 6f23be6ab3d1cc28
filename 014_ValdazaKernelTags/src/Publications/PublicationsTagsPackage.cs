/*
 * Registers the publication tags with the server world. Init verifies the publication item
 * factory, then maps each concrete element factory to its tag or resource name from
 * Publicationstrings. It reads ValdazaServer.Server.World, so the server world must exist before
 * Init is called.
 */
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Tags.Publications;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Compiler;
using Ubiquis.Kernel.Core;


namespace Valdaza.Kernel.Tags.Publications
{
    public class PublicationsTagsPackage
    {
        public static void Init()
        {
            ValdazaWorld world = ValdazaServer.Server.World;

            ValdazaPublicationItem.FACTORY.Verify();

            world.AddAlias(ValdazaFrame.FACTORY, Publicationstrings.PUBLICATION_RESOURCE_PREFIX + "frame");
            world.AddAlias(ValdazaFramecontent.FACTORY, Publicationstrings.PUBLICATION_RESOURCE_PREFIX + "frameContent");
            world.AddAlias(ValdazaGroup.FACTORY, Publicationstrings.GROUP_NODE);
            world.AddAlias(ValdazaHeading.FACTORY, Publicationstrings.PUBLICATION_RESOURCE_PREFIX + "heading");
            world.AddAlias(ValdazaPaper.FACTORY, Publicationstrings.PUBLICATION_NODE);
            world.AddAlias(ValdazaPublication.FACTORY, Publicationstrings.RESOURCE_TYPE_PUBLICATION);
        }
    }

}
