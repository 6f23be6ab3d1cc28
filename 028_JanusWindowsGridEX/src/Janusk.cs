/*
 * Declares an interface exposing a GridEXTable, a two-value enum and two flag enums.
 */
using System;

namespace Janus.Windows.GridEX
{
	internal interface Janusk
	{
		GridEXTable Table { get; }
	}

	internal enum Janusm
	{
		Structure = 0x00,
		Data = 0x01,
	}

	[Flags]
	internal enum Janusf 
	{
		CanSetCountIncludeSubGroupItemCount = 1,
		None = 0,
		Rec = 2,
		Column = 4,
		Child = 8,
		/// <summary>
		/// Main is 15, the bits 1, 2, 4 and 8 together.
		/// </summary>
		Main = 15,
		GridEXParentCollection = 16,
		TableCollection = 32,
		GroupModeUnaccepted = 64,
		SortOrderModeUnaccepted = 128,
	}
	
	[Flags]
	internal enum Janusi
	{ 
		CanRename = 8,
		Source = 1,
		Delete = 16,
		Nest = 2,
		CanNest = 4,
		Reorder = 32,
		/// <summary>
		/// Max is 63, all six flags combined.
		/// </summary>
		Max = 63,
	}
}
