/*
 * Lets designer code serialization recreate a ScheduleStoredFilter through its parameterless
 * constructor. Every other conversion is delegated to the base TypeConverter.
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
	public class ScheduleStoredFilterConverter : TypeConverter
	{
		public ScheduleStoredFilterConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// InstanceDescriptor is claimed here so the code serializer calls ConvertTo for stored
			// filters.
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
				ConstructorInfo constructorInfo =
					typeof(ScheduleStoredFilter).GetConstructor(new Type[] { });
				// No constructor arguments are passed, so the filter's data does not travel
				// through the constructor. With isComplete false, the serializer writes the
				// filter's properties after the constructor call.
				InstanceDescriptor instanceDescriptor =
					new InstanceDescriptor(constructorInfo, new object[] { }, false);
				return instanceDescriptor;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
