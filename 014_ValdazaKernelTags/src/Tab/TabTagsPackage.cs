using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Tools;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Cache;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Core.Msg;
using Valdaza.Kernel.Core.Debug;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.ServeMode;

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
