// Stand-in for the host kernel's marker interface of script properties.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface IProperty
	{
	}
}
