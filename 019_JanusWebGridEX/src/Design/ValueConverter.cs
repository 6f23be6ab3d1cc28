/*
 * Converts a cell or column value to and from text in the designer. A null value shows as the
 * JNSA.c8 text, and reading that same text back gives true, false or null depending on the
 * property name. For other text on a GridEXColumn, the text is converted to the column's Type
 * through PropertyValue.ConvertValue.
 */
namespace Janus.Web.GridEX.Design {
	using System;
	using System.ComponentModel;
    using System.Globalization;
    using System.Security.Permissions;
    using Janus.Web.GridEX;
    using Janus.Windows.Common.Layouts;

	public class ValueConverter: TypeConverter {

        public ValueConverter(): base() {
        }
		
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type) {
			if (type == typeof(string))	
				return true;
			return base.CanConvertTo (context, type);
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			if (value == null)
				return JNSA.c8;
			return value.ToString();
		}
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) {
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			// The null text maps to true for the property named JNSA.d11 and to false for
			// JNSA.d12. It maps to null for any other property or when there is no descriptor.
			if (value is string && (string)value == JNSA.c8) {
                if (context != null && context.PropertyDescriptor != null) {
                    if (context.PropertyDescriptor.Name == JNSA.d11)
                        return true;
                    else
                        if (context.PropertyDescriptor.Name == JNSA.d12)
                            return false;
                        else
                            return null;
                } else
                    return null;
            }
            // Typed conversion applies only when the column has a Type other than object;
            // otherwise the string is kept as is.
            if (value is string && context != null && context.Instance is GridEXColumn) {
                GridEXColumn c = (GridEXColumn)context.Instance;
                if (c.Type != null && c.Type != typeof(object))
                    return PropertyValue.ConvertValue((string)value, c.Type);
            }
            // Non-string values, and strings without a typed column owner, come back unchanged.
            return value;
		}
	}
}
