/*
 * Registers the layout tag factories with the server's world under the names that layout tags use
 * to reach them. Init takes the world from the running server and verifies the ValdazaLayoutDesc
 * factory. It then adds one alias for each tag name. Block, cell, row, table and param each get a
 * long and a short name mapped to the same factory.
 */
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Tags.LayoutV2.Helpers;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Tags.LayoutV2
{
	public class LayoutV2TagsPackage
	{
		
		public static void Init()
		{
			ValdazaWorld world = ValdazaServer.Server.World;

			// Runs before any alias of this package is added.
			ValdazaLayoutDesc.FACTORY.Verify();

			world.AddAlias(ValdazaAssocZoneAction.FACTORY, "valdaza-layout:assocZoneAction");
			world.AddAlias(ValdazaAssocZoneParam.FACTORY, "valdaza-layout:assocZoneParam");
			world.AddAlias(ValdazaAssocZonePosition.FACTORY, "valdaza-layout:assocZonePosition");
			world.AddAlias(ValdazaElementDelimiter.FACTORY, "valdaza-layout:elementDelimiter");
			// The only alias without the "valdaza-layout:" prefix; its text equals
			// LayoutStrings.RESOURCE_TYPE_LAYOUT.
			world.AddAlias(ValdazaLayout.FACTORY, "layout");
			world.AddAlias(ValdazaLayoutBlock.FACTORY, "valdaza-layout:layoutBlock");
			// Second name for the same factory, so "layoutBlock" and "block" build the same
			// element; cell, row, table and param follow the same pattern below.
			world.AddAlias(ValdazaLayoutBlock.FACTORY, "valdaza-layout:block");
			world.AddAlias(ValdazaLayoutCell.FACTORY, "valdaza-layout:layoutCell");
			world.AddAlias(ValdazaLayoutCell.FACTORY, "valdaza-layout:cell");
			world.AddAlias(ValdazaLayoutDesc.FACTORY, "valdaza-layout:layoutDesc");
			world.AddAlias(ValdazaLayoutDescription.FACTORY, "valdaza-layout:layoutDescription");
			world.AddAlias(ValdazaLayoutRow.FACTORY, "valdaza-layout:layoutRow");
			world.AddAlias(ValdazaLayoutRow.FACTORY, "valdaza-layout:row");
			world.AddAlias(ValdazaLayoutTable.FACTORY, "valdaza-layout:layoutTable");
			world.AddAlias(ValdazaLayoutTable.FACTORY, "valdaza-layout:table");
			world.AddAlias(ValdazaLayoutParam.FACTORY, "valdaza-layout:layoutParam");
			world.AddAlias(ValdazaLayoutParam.FACTORY, "valdaza-layout:param");
			world.AddAlias(ValdazaRegionDelimiter.FACTORY, "valdaza-layout:regionDelimiter");
			world.AddAlias(ValdazaLayoutHeader.FACTORY, "valdaza-layout:layoutHeader");
		}

		public LayoutV2TagsPackage()
		{
		}
	}
}
