// Stand-in for the host kernel's parameter handed along with an operation.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public class UbiOperationParameter
	{
	}
}
