// Stand-in for the server's page orientations.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaOrientationEnum
	{
		portrait, landscape
	}
}
