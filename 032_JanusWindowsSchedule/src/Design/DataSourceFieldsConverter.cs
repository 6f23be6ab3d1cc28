/*
 * Turns a value into display text. Null becomes "(Empty)", a string is returned unchanged, and
 * anything else goes to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
namespace Janus.Windows.Schedule.Design
{
	[Browsable(false)]
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DataSourceFieldsConverter : TypeConverter
	{
		public DataSourceFieldsConverter()
		{
		}
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			return base.CanConvertTo(type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Null is tested first so GetType is never called on it. These first two paths ignore
			// destinationType and return a string for any requested type.
			if (value == null)
			{
				return "(Empty)";
			}
			if (value.GetType() == typeof(string))
			{
				return (string) value;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
