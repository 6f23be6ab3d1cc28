// Stand-in for the host kernel's compilation context: holds the current scope.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiCompilationContext
	{
		private UbiScope _scope = new UbiScope(null);

		public UbiScope Scope { get { return _scope; } set { _scope = value; } }
	}
}
