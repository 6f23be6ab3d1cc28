/*
 * Converts property values to and from text for design-time editing. Output is the value's own
 * ToString, with null shown as empty text. Input text is parsed into the Type of the GridEXColumn
 * being edited, and blank text maps to defaults chosen by property name.
 */
using System;
using System.ComponentModel;
using Janus.Data;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.GridEX.Design
{
	public class ValueConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo (context, type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				return "";
			}

			return value.ToString();
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom (context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Blank text clears the value: AllowEdit falls back to true, AllowUpdateInNewRecord to
			// false, and anything else to null.
			if (value is string && (string)value == "")
			{
				if (context != null && context.PropertyDescriptor != null)
				{
					if (context.PropertyDescriptor.Name == "AllowEdit")
					{
						return true;
					}
					else if (context.PropertyDescriptor.Name == "AllowUpdateInNewRecord")
					{
						return false;
					}
					else
					{
						return null;
					}
				}
				return null;
			}
			if (value is string)
			{
				// Typing two double-quote characters gives a real empty string, since blank input
				// already means null or a default.
				string quote = "" + '\u0022';
				quote += '\u0022';
				if ((string)value == quote)
				{
					value = "";
				}
				if (context != null && context.Instance is GridEXColumn)
				{
					GridEXColumn col = (GridEXColumn) context.Instance;
					// Columns with no Type, or typed as object, keep the raw string.
					if (col.Type != null && col.Type != typeof(object))
						return PropertyValue.ConvertValue((string) value, col.Type);
				}
			}
			return value;
		}
	   
	}
}
