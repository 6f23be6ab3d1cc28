/*
 * Converts a column's value property to and from text in the designer. Text is turned back into a
 * typed value when a column type is known. An empty entry maps to a default that depends on the
 * property's name, and a typed pair of double quotes stands for a real empty string.
 */
namespace Janus.Windows.GridEX.Design
{
	public class ValueConverter : System.ComponentModel.TypeConverter
	{
		public ValueConverter()
		{
		}

		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type type)
		{
			return (type == typeof(string)) || base.CanConvertTo(type);
		}

		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			// Ignores destinationType and always produces text, with null shown as an empty
			// string.
			if (value == null)
			{
				return "";
			}
			return value.ToString();
		}

		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
		{
			return (sourceType == typeof(string)) || base.CanConvertFrom(sourceType);
		}

		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// An empty entry maps to true for DefaultValueBool, false for DefaultValueBoolDBNull,
			// and null for any other property or when there is no descriptor context.
			if (value is string && (string) value == "")
			{
				if (context != null && context.PropertyDescriptor != null)
				{
					if (context.PropertyDescriptor.Name == "DefaultValueBool")
					{
						return true;
					}
					if (context.PropertyDescriptor.Name == "DefaultValueBoolDBNull")
					{
						return false;
					}
					return null;
				}
				return null;
			}
			else if (value is string)
			{
				// Builds the two-character string "" so that typing a pair of quotes yields an
				// empty string, which would otherwise be read as null above.
				string s = '"'.ToString();
				s += '"';
				if ((string) value == s)
				{
					value = "";
				}
				// Without a GridEXColumn instance, or with an untyped or object column, the text
				// is returned unchanged.
				if (context != null && context.Instance is GridEXColumn)
				{
					GridEXColumn column = (GridEXColumn) context.Instance;
					if (column.Type != null && column.Type != typeof(object))
					{
						return Janus.Windows.Common.Layouts.PropertyValue.ConvertValue((string) value, column.Type);
					}
				}
			}
			return value;
		}
	}
}
