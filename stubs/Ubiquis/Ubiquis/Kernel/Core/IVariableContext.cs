// Stand-in for the host kernel's marker interface of objects that hold variables.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface IVariableContext
	{
	}
}
