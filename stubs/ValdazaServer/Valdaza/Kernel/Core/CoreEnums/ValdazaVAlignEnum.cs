// Stand-in for the server's vertical alignments.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaVAlignEnum
	{
		top, middle, bottom
	}
}
