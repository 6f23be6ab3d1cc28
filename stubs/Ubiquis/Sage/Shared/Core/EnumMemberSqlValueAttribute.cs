// Stand-in for the shared library's attribute giving an enumeration member's SQL value.
using System;

namespace Sage.Shared.Core
{
	[AttributeUsage(AttributeTargets.Field)]
	public class EnumMemberSqlValueAttribute : Attribute
	{
		public EnumMemberSqlValueAttribute(object value) { Value = value; }

		public object Value { get; private set; }
	}
}
