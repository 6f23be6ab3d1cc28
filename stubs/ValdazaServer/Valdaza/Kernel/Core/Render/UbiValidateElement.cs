// Stand-in for the server's client-side validation of a form field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public class UbiValidateElement
	{
		/// <summary>Type of a validated field.</summary>
		public sealed class FieldTypeEnum : UbiEnum
		{
			private FieldTypeEnum(int i, string s) : base(i, s) { }
			public static readonly FieldTypeEnum Automatic = new FieldTypeEnum(0, "Automatic");
			public static readonly FieldTypeEnum Integer = new FieldTypeEnum(1, "Integer");
			public static readonly FieldTypeEnum Decimal = new FieldTypeEnum(2, "Decimal");
			public static readonly FieldTypeEnum Date = new FieldTypeEnum(3, "Date");
			public static readonly FieldTypeEnum String = new FieldTypeEnum(4, "String");
			public static readonly Domain DefaultDomain = new Domain(typeof(FieldTypeEnum), true, UbiString.DefaultDomain);
		}

		/// <summary>Kind of validation.</summary>
		public sealed class ValidationTypeEnum : UbiEnum
		{
			private ValidationTypeEnum(int i, string s) : base(i, s) { }
			public static readonly ValidationTypeEnum Type = new ValidationTypeEnum(0, "Type");
			public static readonly ValidationTypeEnum Mandatory = new ValidationTypeEnum(1, "Mandatory");
			public static readonly ValidationTypeEnum Positive = new ValidationTypeEnum(2, "Positive");
			public static readonly ValidationTypeEnum Compare = new ValidationTypeEnum(3, "Compare");
			public static readonly Domain DefaultDomain = new Domain(typeof(ValidationTypeEnum), true, UbiString.DefaultDomain);
		}

		/// <summary>Comparison operator of a compare validation.</summary>
		public sealed class OperatorEnum : UbiEnum
		{
			private OperatorEnum(int i, string s) : base(i, s) { }
			public static readonly OperatorEnum Equal = new OperatorEnum(0, "Equal");
			public static readonly OperatorEnum NotEqual = new OperatorEnum(1, "NotEqual");
			public static readonly OperatorEnum GreaterThan = new OperatorEnum(2, "GreaterThan");
			public static readonly OperatorEnum LessThan = new OperatorEnum(3, "LessThan");
			public static readonly Domain DefaultDomain = new Domain(typeof(OperatorEnum), true, UbiString.DefaultDomain);
		}

		public UbiValidateElement(string name, FieldTypeEnum type) { Name = name; Type = type; }

		public UbiValidateElement(string name, ValidationTypeEnum validationType, string message) { Name = name; ValidationType = validationType; Message = message; }

		public string Name { get; private set; }
		public FieldTypeEnum Type { get; set; }
		public ValidationTypeEnum ValidationType { get; set; }
		public OperatorEnum Operator { get; set; }
		public string Message { get; set; }
		public object Value { get; set; }
	}
}
