// Stand-in for the host kernel's declared property (column) of a persistent class.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiProperty
	{
		[Flags]
		public enum Flags { None = 0, Composition = 1, Inverse = 2 }

		private readonly string _name;
		private readonly UbiDomain _domain;

		public UbiProperty(UbiClass owner, string name, UbiDomain domain)
		{
			_name = name;
			_domain = domain;
			if (owner != null) owner.AddProperty(this);
		}

		public UbiProperty(UbiClass owner, string name, UbiDomain domain, string relation) : this(owner, name, domain) { }

		public UbiProperty(UbiClass owner, string name, UbiDomain domain, string relation, Flags flags) : this(owner, name, domain) { }

		public string Name { get { return _name; } }
		public UbiDomain Domain { get { return _domain; } }
	}
}
