/*
 * Registers alias names for the list element factories on the server's world. Cell, column and
 * item get the valdaza-list prefix, and the list element gets the bare name list.
 * ValdazaServer.Server must already be available, since its World is read directly.
 */
using System.Collections.Generic;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.CoreElements;


namespace Valdaza.Kernel.Tags.List 
{
    public class ListTagsPackage 
    {
        public static void Init() {
            ValdazaWorld world = ValdazaServer.Server.World;
            
            world.AddAlias( (UbiDomain) ValdazaCell.FACTORY, "valdaza-list:cell");
            world.AddAlias( (UbiDomain) ValdazaColumn.FACTORY, "valdaza-list:column");
            world.AddAlias( (UbiDomain) ValdazaItem.FACTORY, "valdaza-list:item");
            world.AddAlias( (UbiDomain) ValdazaList.FACTORY, "list");
        }
    }
}
