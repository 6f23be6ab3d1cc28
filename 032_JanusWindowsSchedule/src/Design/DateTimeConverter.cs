/*
 * Converts between DateTime and text. A DateTime becomes its short date string, and a string asked
 * for as DateTime is parsed using the culture's date format.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DateTimeConverter : TypeConverter
	{
		public DateTimeConverter()
		{
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(DateTime))
			{
				return true;
			}
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A DateTime value yields its ToShortDateString text whatever destinationType is, so a
			// DateTime target still gets a string back.
			if (value.GetType() == typeof(DateTime))
			{
				return ((DateTime)value).ToShortDateString();
			}
			if (value.GetType() == typeof(string) && destinationType == typeof(DateTime))
			{
				string dateValue = (string)value;
				// Parsing follows culture.DateTimeFormat, so the same text can give different
				// dates in different cultures. Text that does not parse makes DateTime.Parse throw
				// FormatException.
				return DateTime.Parse(dateValue, culture.DateTimeFormat);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
