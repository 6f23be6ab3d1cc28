// Stand-in for the host kernel's map domains.
using System;
using System.Collections;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Collections
{
	public class UbiMap
	{
		/// <summary>The domain of maps from one domain to another.</summary>
		public class Domain : UbiDomain
		{
			public Domain(UbiDomain keyDomain, UbiDomain valueDomain) : base(typeof(UbiMap)) { }
		}

		public static Domain MakeDomain(UbiDomain keyDomain, UbiDomain valueDomain, bool nullable) { return new Domain(keyDomain, valueDomain); }
	}
}
