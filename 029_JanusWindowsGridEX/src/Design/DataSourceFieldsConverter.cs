using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Used internally. 
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class DataSourceFieldsConverter : TypeConverter
	{
		/// <summary>
		/// Used internally. 
		/// </summary>
		public DataSourceFieldsConverter()
		{
		}

		/// <summary>
		/// Used internally. 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) 
		{
			if (type == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Used internally. 
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null) {
				return "";
			}
			else if (value.GetType() == typeof(string))
			{
				return (string)value;
			} 

			else 
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
