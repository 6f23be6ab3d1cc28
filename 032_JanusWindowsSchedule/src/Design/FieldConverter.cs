/*
 * Shows a ScheduleField in a property grid as its DataMember and Key inside full-width angle
 * brackets, and shows null as "(Empty)".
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
	public class FieldConverter : TypeConverter
	{
		public FieldConverter()
		{
		}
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
			// The test uses exact type equality, so a subclass of ScheduleField falls through to
			// the base converter.
			if (value.GetType() == typeof(ScheduleField))
			{
				ScheduleField field = (ScheduleField)value;
				// For example, DataMember "Subject" and Key "s1" give one bracketed string, with
				// "Subject" first, a fixed label next, and then "s1".
				return "＜" + field.DataMember + " – идентификатор: " + field.Key + "＞";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
