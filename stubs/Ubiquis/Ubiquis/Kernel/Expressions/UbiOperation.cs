// Stand-in for the host kernel's operation walked over a tree of elements and expressions.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public abstract class UbiOperation
	{
		public virtual bool ApplyTo(UbiOperationTarget target, UbiOperationParameter parameter)
		{
			return target == null || target.PropagateOperation(this, parameter);
		}
	}
}
