// Stand-in for the server's flags of a layout hit test.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	[Flags]
	public enum HitMode
	{
		HIT_LIMIT_TO_BOUNDARY = 1, IS_NEW_TABLE = 2, IS_DISCRETE_HIT = 4
	}
}
