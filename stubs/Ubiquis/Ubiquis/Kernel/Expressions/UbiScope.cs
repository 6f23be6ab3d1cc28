// Stand-in for the host kernel's compile-time scope of local variables.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public class UbiScope
	{
		private readonly UbiScope _parent;
		private readonly Hashtable _locals = new Hashtable();
		private UbiDomain _returnDomain;

		public UbiScope(UbiScope parent) { _parent = parent; }

		public UbiScope Parent { get { return _parent; } }

		public UbiDomain ReturnDomain
		{
			get { return _returnDomain != null || _parent == null ? _returnDomain : _parent.ReturnDomain; }
			set { _returnDomain = value; }
		}

		public UbiVariableExpression AddLocalVariable(string name, UbiDomain domain)
		{
			UbiVariableExpression v = new UbiVariableExpression(name, domain);
			_locals[name] = v;
			return v;
		}

		public UbiVariableExpression LookupLocalVariable(string name)
		{
			UbiVariableExpression v = (UbiVariableExpression) _locals[name];
			return v != null || _parent == null ? v : _parent.LookupLocalVariable(name);
		}
	}
}
