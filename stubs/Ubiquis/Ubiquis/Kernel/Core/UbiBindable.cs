// Stand-in for the host kernel's marker interface of objects a form can bind to.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface UbiBindable
	{
	}
}
