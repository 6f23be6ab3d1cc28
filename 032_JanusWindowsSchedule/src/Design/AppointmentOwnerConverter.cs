/*
 * Lets Windows Forms designer code serialization write a ScheduleAppointmentOwner as a call to its
 * parameterless constructor. All other conversions go to the base TypeConverter.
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
	public class AppointmentOwnerConverter : TypeConverter
	{
		public AppointmentOwnerConverter()
		{
		}
		/// <summary>
		/// Reporting support for InstanceDescriptor is what makes the code serializer ask ConvertTo
		/// for one. Other targets get the base answer.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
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
				// The value's own state is never read, so every instance is described by the same
				// empty constructor call.
				ConstructorInfo constructorInfo = typeof(ScheduleAppointmentOwner).GetConstructor(new Type[] {});
				// With isComplete set to false, the serializer goes on to write the object's
				// properties after the constructor call.
				InstanceDescriptor instanceDescriptor = new InstanceDescriptor(constructorInfo, new object[] {}, false);
				return instanceDescriptor;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
