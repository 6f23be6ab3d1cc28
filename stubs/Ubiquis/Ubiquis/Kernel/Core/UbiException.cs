// Stand-in for the host kernel's exception type.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiException : Exception
	{
		public UbiException(string message) : base(message) { }
		public UbiException(Exception inner, string message) : base(message, inner) { }
	}
}
