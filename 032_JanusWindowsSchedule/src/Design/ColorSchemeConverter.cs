/*
 * Type converter that displays a property holding a color scheme name as text, showing "None" when
 * no name is set.
 */
using System.ComponentModel;
using System.Globalization;
using System;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeConverter : TypeConverter
	{
		public ColorSchemeConverter() { }

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// The value is cast to string, so it must be a string or null; both null and the
				// empty string display as None.
				if (value == null || (string)value == "")
				{
					return "None";
				}
				return (string)value;
			}
			
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
