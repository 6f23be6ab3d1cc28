// The same class as Janus.Windows.Schedule's RecurrencePatternConverter, in this assembly's namespace.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
namespace Janus.Windows.TimeLine.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class RecurrencePatternConverter : TypeConverter
	{
		public RecurrencePatternConverter()
		{
		}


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
			// Code generation rebuilds the pattern through its parameterless constructor, with
			// properties serialized afterwards because the descriptor is marked incomplete.
			if (destinationType == typeof(InstanceDescriptor))
			{
				ConstructorInfo constructorInfo = typeof(WorkingHourRecurrencePattern).GetConstructor(new Type[] {});
				InstanceDescriptor instanceDescriptor = new InstanceDescriptor(constructorInfo, new object[] {}, false);
				return instanceDescriptor;
			}
			// For any other destination type a pattern is formatted as text, and every other
			// value, including null, reads "(Empty)" instead of reaching the base converter.
			if (value is WorkingHourRecurrencePattern)
			{
				return TimeLineHelper.GetPatternText((WorkingHourRecurrencePattern)value);
			}
			return "(Empty)";
		}
	}
}
