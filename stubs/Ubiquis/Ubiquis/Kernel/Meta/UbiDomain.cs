// Stand-in for the host kernel's value domain (the type of a value): wraps a CLR type.
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;

namespace Ubiquis.Kernel.Meta
{
	public class UbiDomain
	{
		private static readonly Hashtable s_domains = new Hashtable();
		private readonly Type _type;

		public UbiDomain(Type type) { _type = type; }

		public Type Type { get { return _type; } }

		public string Name { get { return _type == null ? "?" : _type.Name; } }

		public static UbiDomain ForType(Type type)
		{
			lock (s_domains)
			{
				UbiDomain d = (UbiDomain) s_domains[type];
				if (d == null) { d = new UbiDomain(type); s_domains[type] = d; }
				return d;
			}
		}

		/// <summary>The text of a value as an edit field shows it.</summary>
		public virtual string EditFormat(object value) { return value == null ? "" : Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture); }
		public virtual bool IsEditFormatNumeric { get { return _type == typeof(int) || _type == typeof(long) || _type == typeof(double) || _type == typeof(float); } }

		public string FormatConstant(object value) { return FormatConstant(value, true); }

		public virtual string FormatConstant(object value, bool exact)
		{
			if (value == null) return "null";
			return exact && value is string ? "\"" + value + "\"" : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
		}

		public virtual void AddPropertyConstraints(UbiEvaluationContext evalContext, object thisObj, object property, string bindingName, UbiValidateConstraints constraints) { }

		public virtual UbiExpression MakeAssignableExpression(UbiExpression exp) { return exp; }

		public override string ToString() { return _type == null ? "?" : _type.Name; }
	}
}
