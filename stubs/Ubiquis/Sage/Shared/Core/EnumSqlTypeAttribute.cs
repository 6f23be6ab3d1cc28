// Stand-in for the shared library's attribute giving an enumeration's SQL type.
using System;

namespace Sage.Shared.Core
{
	[AttributeUsage(AttributeTargets.Enum)]
	public class EnumSqlTypeAttribute : Attribute
	{
		public EnumSqlTypeAttribute(object type) { Type = type; }

		public object Type { get; private set; }
	}
}
