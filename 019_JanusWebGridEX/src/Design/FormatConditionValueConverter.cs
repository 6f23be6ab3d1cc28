/*
 * Converts a format condition's value to and from text, and describes it for designer code
 * serialization. Strings pass through unchanged in both directions. A null becomes the empty
 * string. For code output, the value is described as a call to Convert.ToString(string) with its
 * text as the argument.
 */
namespace Janus.Web.GridEX.Design {
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.ComponentModel.Design.Serialization;
    using Janus.Web.GridEX;
    using System.Reflection;
    using System.Security.Permissions;

	public class FormatConditionValueConverter: TypeConverter {

        public FormatConditionValueConverter()
            : base() {
        }
		
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType) {
			if (destinationType == typeof(string))	
				return true;
			// Unlike the other checks, any destination type other than string or
			// InstanceDescriptor is refused here rather than passed to the base class.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return false;
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if (destinationType == typeof(string)) {
				if (value == null)
					return string.Empty;
				return value.ToString();
			}
			if (destinationType == typeof(InstanceDescriptor)) {
                // Serialized code recreates the value through Convert.ToString(string), so the
                // result is always its string form.
                MemberInfo ctor = typeof(Convert).GetMethod("ToString", new Type[] { typeof(string) });
                string[] args = new string[] { value.ToString() };
                return new InstanceDescriptor(ctor, args);
			}

			return base.ConvertTo (context, culture, value, destinationType);
		}
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			// Strings are kept as typed; any other source goes to the base converter.
			if (value is string)
				return value;
			return base.ConvertFrom(context, culture, value);
		}
	}
}
