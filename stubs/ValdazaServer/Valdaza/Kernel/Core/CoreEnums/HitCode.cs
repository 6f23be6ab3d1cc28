// Stand-in for the server's codes of a layout hit test.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum HitCode
	{
		HIT_NONE, HIT_BANNER, HIT_BOUNDARY_EE, HIT_BOUNDARY_WW, HIT_BOUNDARY_NE_NE, HIT_BOUNDARY_NW_NW, HIT_BOUNDARY_NW_SE,
		HIT_BOUNDARY_SE_SE, HIT_BOUNDARY_SW_NE, HIT_BOUNDARY_SW_SW
	}
}
