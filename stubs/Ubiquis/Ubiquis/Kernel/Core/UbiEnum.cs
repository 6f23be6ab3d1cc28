// Stand-in for the host kernel's enumeration class (a value with an int code and an SQL value).
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiEnum
	{
		private readonly int _value;
		private readonly string _sqlValue;

		protected UbiEnum(int value, string sqlValue) { _value = value; _sqlValue = sqlValue; }

		public int Value { get { return _value; } }

		public override string ToString() { return _sqlValue; }

		/// <summary>Stand-in for the domain of an enumeration class.</summary>
		public class Domain : UbiDomain
		{
			public Domain(Type type, bool nullable, UbiDomain sqlDomain) : base(type) { }
		}
	}
}
