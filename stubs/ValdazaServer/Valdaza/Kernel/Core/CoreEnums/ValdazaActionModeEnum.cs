// Stand-in for the server's modes of an action.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaActionModeEnum
	{
		DEFAULT, BATCH, BATCH_WITH_PARAM
	}
}
