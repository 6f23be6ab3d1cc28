// Stand-in for the host kernel's class descriptor: a domain that also holds the declared properties of its class.
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

namespace Ubiquis.Kernel.Meta
{
	public class UbiClass : UbiDomain
	{
		private readonly ArrayList _properties = new ArrayList();

		public UbiClass(Type type) : base(type) { }

		public IList Properties { get { return _properties; } }

		public void AddProperty(object property) { _properties.Add(property); }
	}
}
