using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Janus.Windows.Schedule
{
	#region Converter
	/// <summary>
	/// Provides a type converter to layout objects.
	/// </summary>
	public class ScheduleLayoutConverter : TypeConverter
	{
        /// <summary>
		/// Returns a value indicating whether this converter can convert an object to the given destination type using the context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Only InstanceDescriptor is supported, so designer code generation always uses the
			// parameterless constructor.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return false;
		}

		/// <summary>
		/// Converts the given object to another type.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo object. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The type to convert the object to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value,
			System.Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value != null)
			{
				// The runtime type's constructor is used, so a subclass without a public
				// parameterless constructor gets a null ConstructorInfo.
				ConstructorInfo ci = value.GetType().GetConstructor(new Type[] {  });
				// Passing false marks the description as incomplete, so the designer serializer
				// also writes out the properties after construction.
				InstanceDescriptor id = new InstanceDescriptor(ci, new object[] {  }, false);
				return id;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

    /// <summary>
	/// Provides a type converter to <b>HourRange</b>.
	/// </summary>
    public class HourRangeConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Returns a value indicating whether this converter can convert an object to the given destination type using the context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="destinationType">A Type that represents the type you want to convert to.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Other destination types fall back to the expandable converter, so property grid text
			// display still works.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo(destinationType);
		}

		/// <summary>
		/// Converts the given object to another type.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo object. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">The type to convert the object to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
			Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				// The constructor is always taken from ScheduleHourRange and never from the
				// value's runtime type, which matters if a subclass is passed.
				ConstructorInfo ci = typeof(ScheduleHourRange).GetConstructor(new Type[] {  });
				// The description is incomplete, so the designer sets the range's properties after
				// calling the parameterless constructor.
				InstanceDescriptor id = new InstanceDescriptor(ci, new object[] {  }, false);
				return id;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
	#endregion
}
