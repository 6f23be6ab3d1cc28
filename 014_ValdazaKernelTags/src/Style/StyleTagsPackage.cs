/*
 * Registers the style tag set with the running server. It verifies the style container resource
 * factory, adds two named engine extenders and maps three aliases to style element factories.
 */
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;
using Ubiquis.Kernel.Expressions;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.Server;
using Valdaza.Kernel.Tags.Style.Helpers;

namespace Valdaza.Kernel.Tags.Style
{
  public class StyleTagsPackage
  {
    public static void Init()
    {
      // Both lookups go through ValdazaServer.Server, so Init must run after the server exists.
      ValdazaWorld world = ValdazaServer.Server.World;
      ValdazaServer server = ValdazaServer.Server;

      ValdazaStyleContainerResource.FACTORY.Verify();

      server.RegisterEngineExtender("StyleContext", new ValdazaStyleContext.Factory());
      server.RegisterEngineExtender("DeviceStyleManager", new IStyleExtender.Factory());

      world.AddAlias(ValdazaCssElement.FACTORY, "valdaza-style:cssElement");
      world.AddAlias(ValdazaStyle.FACTORY, "style");
      world.AddAlias(ValdazaStyleElement.FACTORY, "valdaza-style:styleElement");
    }
  }
}
