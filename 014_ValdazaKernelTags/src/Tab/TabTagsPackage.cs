/*
 * Maps the prefixed tab tags "valdaza-tab:col" and "valdaza-tab:page" to their factories in the
 * server world. The server must exist before Init is called.
 */
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Tags.Tab
{
  public class TabTagsPackage
  {
    public static void Init()
    {
      ValdazaWorld world = ValdazaServer.Server.World;

      world.AddAlias(ValdazaTabPageCol.FACTORY, "valdaza-tab:col");
      world.AddAlias(ValdazaTabPage.FACTORY   , "valdaza-tab:page");
    }
  }
}
