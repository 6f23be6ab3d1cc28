// Stand-in for the host kernel's domains of plain C# objects.
using System;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Domains
{
	public static class UbiCSharpObject
	{
		public static readonly UbiDomain ObjectDomain = UbiDomain.ForType(typeof(object));

		/// <summary>Stand-in for the domain of one C# class.</summary>
		public class Domain : UbiDomain
		{
			public Domain(Type type) : base(type) { }
		}
	}
}
