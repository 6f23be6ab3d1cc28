/*
 * Displays a ScheduleFilterCondition as the text of its ToString, or as "(Empty)" when the value
 * is null.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
namespace Janus.Windows.Schedule.Design
{
	[System.ComponentModel.EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class FilterConditionConverter : System.ComponentModel.TypeConverter
	{
		
		public FilterConditionConverter()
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
			if (value == null)
			{
				return "(Empty)";
			}
			// A non-null value is cast with no type test, and destinationType is ignored. The
			// result is therefore the condition's own text, and a value of another type throws
			// InvalidCastException.
			ScheduleFilterCondition condition = (ScheduleFilterCondition)value;
			return condition.ToString();
		}
	}
}
