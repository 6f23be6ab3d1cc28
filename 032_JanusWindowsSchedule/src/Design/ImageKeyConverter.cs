using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Remoting;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Summary description for ImageKeyConverter.
	/// </summary>
	[
	Browsable(false),
	EditorBrowsable(EditorBrowsableState.Advanced)
	]
	public class ImageKeyConverter : TypeConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImageKeyConverter">ImageKeyConverter</see> class.
		/// </summary>
    	public ImageKeyConverter()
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
			// Both null and an empty key show as "(None)"; any other key is shown as it is.
			if (value == null || (String) value == "")
			{
				return "(None)";
			}

			return (String) value;
		}
	}
}
