// Stand-in for the server's world: the table of tag aliases ("prefix:tag" to the factory of the tag class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public class ValdazaWorld
	{
		private readonly Dictionary<string, ValdazaElement.Factory> _aliases = new Dictionary<string, ValdazaElement.Factory>();

		public void AddAlias(UbiDomain factory, string alias)
		{
			ValdazaElement.Factory f = factory as ValdazaElement.Factory;
			if (f == null) throw new UbiException("not a tag factory: " + alias);
			_aliases[alias] = f;
		}

		public ValdazaElement.Factory GetFactory(string alias)
		{
			ValdazaElement.Factory f;
			return _aliases.TryGetValue(alias, out f) ? f : null;
		}

		public ICollection<string> Aliases { get { return _aliases.Keys; } }
	}
}
