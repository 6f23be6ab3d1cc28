// Stand-in for the host kernel's base of objects with localised display names.
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

namespace Ubiquis.Kernel.Meta
{
	public class GlobalizedObject
	{
	}
}
