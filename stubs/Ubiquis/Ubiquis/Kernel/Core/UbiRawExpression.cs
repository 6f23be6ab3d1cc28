// Stand-in for the host kernel's raw (uncompiled) expression text.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiRawExpression : UbiExpression
	{
		private readonly string _text;

		public UbiRawExpression(string text) { _text = text; }

		public override string Format(bool exact) { return _text; }
	}
}
