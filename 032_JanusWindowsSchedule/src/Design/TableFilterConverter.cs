/*
 * Produces display text for two filter kinds. A ScheduleFilterCondition shows its ToString, a
 * ScheduleStoredFilter shows its position and Key in brackets, and anything else shows "(Empty)".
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
	public class TableFilterConverter : TypeConverter
	{
		public TableFilterConverter()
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
			// destinationType is never checked, so any requested type receives a string.
			if (value is ScheduleFilterCondition)
			{
				return ((ScheduleFilterCondition)value).ToString();
			}
			else if (value is ScheduleStoredFilter)
			{
				ScheduleStoredFilter filter = (ScheduleStoredFilter)value;
				// The position is the filter's index in the collection from
				// GetStoreFilterCollection. For example, index 2 and Key "k" give one bracketed
				// string with a label before 2 and another before "k".
				return "＜Позиция: " + filter.GetStoreFilterCollection().IndexOf(filter) + "; идентификатор: " + filter.Key + "＞";
			}
			// Null ends up here too, because "is" is false for null.
			return "(Empty)";
		}
	}
}
