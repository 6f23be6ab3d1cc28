using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Remoting;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Summary description for ImageIndexConverter.
	/// </summary>
	[
	Browsable(false),
	EditorBrowsable(EditorBrowsableState.Advanced)
	]
	public class ImageIndexConverter : TypeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageIndexConverter">ImageIndexConverter</see> class.
		/// </summary>
    	public ImageIndexConverter()
		{
		}

		/// <summary>
		/// Determines if this converter can convert an object to the given destination type using the context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="type">A Type that represents the type you want to convert to.</param>
		/// <returns>true if this converter can convert the object to the specified type, false otherwise.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(type);
		}
		
		/// <summary>
		/// Converts the given value object to the specified destination type using the
		/// specified context and arguments.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
		/// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The type to convert the object to.</param>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// -1 always shows as "(None)"; -2 marks the current item's own icon.
			if ((Int32) value == -1)
			{
				return "(None)";
			}

			if ((Int32) value == -2)
			{
				// Only these three properties have a "(Current task)" entry; for any other
				// property, -2 shows as an empty string.
				if (context.PropertyDescriptor.Name == "AppointmentFormattingImageIndex")
				{
					return "(Current task)";
				}
				else if (context.PropertyDescriptor.Name == "TaskImageIndex")
				{
					return "(Current task)";
				}
				else if (context.PropertyDescriptor.Name == "TaskFormattingImageIndex")
				{
					return "(Current task)";
				}

				return "";
			
			}

			// Any other value shows as its index in brackets, for example 3 as "[3]".
			return "[" + ((Int32) value) + "]";
		}
	}
}
