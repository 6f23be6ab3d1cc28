// Stand-in for the server's horizontal alignments.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaAlignEnum
	{
		left, center, right
	}
}
