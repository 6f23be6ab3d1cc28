// Stand-in for the server's kinds of image source.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaImageTypeEnum
	{
		FILE, METHOD
	}
}
