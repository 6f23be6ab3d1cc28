// Stand-in for the host kernel's interface of objects with a variant key.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public interface UbiCustomizable
	{
		string VariantKey { get; }
	}
}
