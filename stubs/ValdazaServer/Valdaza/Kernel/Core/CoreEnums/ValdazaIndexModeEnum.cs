// Stand-in for the server's modes of list indexing.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaIndexModeEnum
	{
		DIRECT, INDIRECT
	}
}
