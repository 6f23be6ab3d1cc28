/*
 * Bit flags choosing what to persist; All (63) sets all six bits.
 */
using System;

namespace Janus.Windows.GridEX
{
	[Flags]
	internal enum PersistenceMode
	{
		TableStructure = 1,
		DropDowns = 2,
		FormatStyles = 4,
		InternalImageList = 8,
		AppearanceProperties = 16,
		OtherProperties = 32,
		All = 63
	}
}
