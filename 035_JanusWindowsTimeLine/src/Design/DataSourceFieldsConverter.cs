using System;
using System.ComponentModel;
using System.Globalization;
namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Shows a data source field name as text in the property grid; a null value reads "(Empty)"
	/// and a string is passed through unchanged.
	/// </summary>
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DataSourceFieldsConverter : TypeConverter
	{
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
			if (value == null)
			{
				return "(Empty)";
			}
			if (value is string)
			{
				return (string)value;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
