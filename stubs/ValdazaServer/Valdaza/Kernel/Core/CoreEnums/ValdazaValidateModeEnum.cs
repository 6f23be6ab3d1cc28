// Stand-in for the server's moments of client validation.
using System;

namespace Valdaza.Kernel.Core.CoreEnums
{
	public enum ValdazaValidateModeEnum
	{
		OnDocumentSubmit, OnChange
	}
}
