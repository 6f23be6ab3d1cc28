// Stand-in for the host kernel's base of persistent objects.
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

namespace Ubiquis.Kernel.Meta
{
	public class UbiSerializableObject : UbiOperationTarget
	{
		public virtual bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter) { return true; }
	}
}
