// Stand-in for the host kernel's index over columns of a persistent class.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiIndex
	{
		public UbiIndex(UbiClass owner, string name, UbiProperty[] properties, bool unique, bool primary) { }
	}
}
