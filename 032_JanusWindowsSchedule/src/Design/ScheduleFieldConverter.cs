/*
 * Lets designer code serialization emit a ScheduleField as a call to its parameterless
 * constructor. Other conversion targets fall back to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
namespace Janus.Windows.Schedule.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ScheduleFieldConverter : TypeConverter
	{
		public ScheduleFieldConverter()
		{
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Returning true here makes the serializer request an InstanceDescriptor from
			// ConvertTo.
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				ConstructorInfo constructorInfo = typeof(ScheduleField).GetConstructor(new Type[] {});
				// The descriptor holds no arguments, so a field's values are not carried by the
				// constructor. With isComplete false, the serializer follows the call with
				// property assignments.
				InstanceDescriptor instanceDescriptor = new InstanceDescriptor(constructorInfo, new object[] {}, false);

				return instanceDescriptor;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
