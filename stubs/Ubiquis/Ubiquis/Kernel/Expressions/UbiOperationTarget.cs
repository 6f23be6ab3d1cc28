// Stand-in for the host kernel's interface of objects an operation can be applied to (expressions, elements).
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public interface UbiOperationTarget
	{
		bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter);
	}
}
