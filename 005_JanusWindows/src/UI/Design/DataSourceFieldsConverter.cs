/*
 * Converts a field name to text: null shows as "<No control>", a string is returned as is, and
 * other values go to the base TypeConverter.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Security.Permissions;

namespace Janus.Windows.UI.Design
{
	[EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [BrowsableAttribute(false)]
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
			return base.CanConvertTo (context, type);
		}
		/// <summary>
		/// Both special cases return a string whatever destinationType asks for, and the string
		/// test is an exact type check.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null) 
			{
				return "<No control>";
			}
			else if (value.GetType() == typeof(string))
			{
				return (string)value;
			} 
			return base.ConvertTo (context, culture, value, destinationType);							
		}
	}
}
