// Stand-in for the host kernel's interface of objects that resolve a name to an expression.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface IResolve
	{
		UbiExpression ResolveName(string name);
	}
}
