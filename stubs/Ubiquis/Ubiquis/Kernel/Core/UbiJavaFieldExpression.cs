// Stand-in for the host kernel's expression that reads a field of a target expression.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiJavaFieldExpression : UbiExpression
	{
		private readonly UbiExpression _target;

		public UbiJavaFieldExpression(UbiExpression target) { _target = target; }

		public UbiExpression Target { get { return _target; } }
	}
}
