using System;
using System.ComponentModel;
using System.Globalization;
namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Shows a date property as its short date in the property grid and reads a typed date back.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DateTimeConverter : System.ComponentModel.DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is DateTime && destinationType == typeof(string))
			{
				return ((DateTime)value).ToShortDateString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
