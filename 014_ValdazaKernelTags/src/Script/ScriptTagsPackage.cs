/*
 * Init registers "script" as an alias for the ValdazaScript factory in the server world.
 */
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.Script
{
	public class ScriptTagsPackage
	{
		public static void Init()
		{
			ValdazaWorld world = ValdazaServer.Server.World;

			world.AddAlias(ValdazaScript.FACTORY, "script");
		}
	}
}
