/*
 * Registers the prog tag set with the running server. It first calls Verify on the component,
 * member and statement factories. It then adds the "prog" compile-context extender and maps the
 * "valdaza-prog:" tag names and the bare "prog" name to their element factories.
 */
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Progs {
  public class ProgsTagsPackage {

    public static void Init() {
      ValdazaServer server = ValdazaServer.Server;
      ValdazaWorld world = server.World;

      ValdazaComponent.FACTORY.Verify();
      ValdazaMember.FACTORY.Verify();
      ValdazaStatement.FACTORY.Verify();

      server.RegisterCompileContextExtenders("prog", new Helpers.ProgCompileContextExtender());
      world.AddAlias(ValdazaAssign.FACTORY, "valdaza-prog:assign");
      world.AddAlias(ValdazaComponent.FACTORY, "valdaza-prog:component");
      world.AddAlias(ValdazaEval.FACTORY, "valdaza-prog:eval");
      world.AddAlias(ValdazaMethod.FACTORY, "valdaza-prog:method");
      world.AddAlias(ValdazaParam.FACTORY, "valdaza-prog:param");
      world.AddAlias(ValdazaProg.FACTORY, "prog");
      world.AddAlias(ValdazaProperty.FACTORY, "valdaza-prog:property");
    }
  }
}
