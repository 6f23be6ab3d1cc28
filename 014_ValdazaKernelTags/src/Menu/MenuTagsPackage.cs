using Ubiquis.Kernel.Core;
using Valdaza.Kernel.Core.Server;
using Ubiquis.Kernel.Meta;

namespace Valdaza.Kernel.Tags.Menu {
	//--------------------------------------------------------------------------------
	/// <summary>	 
	/// Class to describe menu tags package
	/// </summary>
	//--------------------------------------------------------------------------------
	public class MenuTagsPackage {
		//--------------------------------------------------------------------------------
		/// <summary>	 
		/// Init menu tags package
		/// </summary>
		//--------------------------------------------------------------------------------
		public static void Init() {
			//Register all menu tags
			ValdazaWorld world = ValdazaServer.Server.World;
			world.AddAlias(ValdazaMenu.FACTORY, "menu");
			world.AddAlias(ValdazaOption.FACTORY, "valdaza-menu:option");
		}
	}	
}// namespace
