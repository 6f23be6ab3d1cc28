// Stand-in for the host kernel's constant expression: evaluates to the value it holds.
using System;
using System.Collections;
using System.Text;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Expressions
{
	public class UbiConstantExpression : UbiExpression
	{
		private readonly object _value;
		private readonly UbiDomain _domain;

		public UbiConstantExpression(UbiDomain domain, object value) { _value = value; _domain = domain; }

		public override UbiDomain Domain { get { return _domain; } }
		public override object ConstantValue { get { return _value; } }

		public override string Format(bool exact)
		{
			return _domain != null ? _domain.FormatConstant(_value, exact) : Convert.ToString(_value);
		}

		protected internal override object GetValue(SbfContext context, object thisObj) { return _value; }
	}
}
