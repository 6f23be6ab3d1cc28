using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Converts <see cref="TimeLineLayout"/> objects to instance descriptors for designer serialization.
	/// </summary>
	public class TimeLineLayoutConverter : TypeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineLayoutConverter"/> class.
		/// </summary>
		public TimeLineLayoutConverter()
		{
		}

		/// <summary>
		/// Returns whether the converter can convert a layout to the given type.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Converts a layout to an <see cref="InstanceDescriptor"/> that uses its parameterless constructor.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor) && value != null)
			{
				ConstructorInfo constructor = value.GetType().GetConstructor(new Type[0]);
				InstanceDescriptor descriptor = new InstanceDescriptor(constructor, new object[0], false);
				return descriptor;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
