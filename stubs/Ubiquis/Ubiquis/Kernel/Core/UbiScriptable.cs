// Stand-in for the host kernel's base of objects scripts can read.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiScriptable
	{
	}
}
