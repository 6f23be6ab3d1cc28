/*
 * Internal flag set for layout persistence, where All (0x3F) is the OR of the six single-bit
 * parts: 1|2|4|8|0x10|0x20.
 */
using System;

namespace Janus.Web.GridEX
{
	[Flags]
	internal enum LayoutPersistenceMode
	{
		None = 0x00000000,
		TableStructure = 0x00000001,
		DropDowns = 0x00000002,
		FormatStyles = 0x00000004,
		InternalImageList = 0x00000008,
		AppearanceProperties = 0x00000010,
		OtherProperties = 0x00000020,
		All = 0x0000003F
	}
}
