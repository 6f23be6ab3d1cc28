// Stand-in for the host kernel's manager of the persistent store.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiMainManager
	{
	}
}
