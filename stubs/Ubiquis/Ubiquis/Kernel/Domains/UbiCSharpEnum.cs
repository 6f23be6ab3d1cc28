// Stand-in for the host kernel's domains of C# enumerations.
using System;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Domains
{
	public static class UbiCSharpEnum
	{
		/// <summary>Stand-in for the domain of one C# enumeration.</summary>
		public class Domain : UbiDomain
		{
			private readonly bool _nullable;

			public Domain(Type type, bool nullable) : base(type) { _nullable = nullable; }

			public static Domain MakeDomain(Type type, bool nullable) { return new Domain(type, nullable); }
		}
	}
}
