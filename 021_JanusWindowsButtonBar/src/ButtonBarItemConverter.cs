using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;


namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Provides <see cref="TypeConverter"/> for <see cref="ButtonBarItem"/> object within the ButtonBar.
	/// </summary>
	public class ButtonBarItemConverter : TypeConverter
	{
		/// <summary>
		/// Returns whether this converter can convert the object to the specified type.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that provides a type, description, or value for an item in the grid. </param>
		/// <param name="destinationType">A Type that represents the type you wish to convert to. The <paramref name="destinationType"/> parameter is required. </param>
		/// <returns>true if the object can be converted; otherwise false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the specified value to an Object.
		/// </summary>
		/// <param name="context">An object that specifies the context for the conversion.</param>
		/// <param name="culture">The current <see cref="CultureInfo"/> being used.</param>
		/// <param name="value">An object to convert</param>
		/// <param name="destinationType">The type to which you want to convert the particular object.</param>
		/// <returns>An Object that represents the desired converted value, or null if, 
		/// for some reason, you cannot convert an object to the specified type. </returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{

					ConstructorInfo constructor = typeof(ButtonBarItem).GetConstructor(new Type[0]);
					InstanceDescriptor instance = new InstanceDescriptor(constructor, new object[0], false);
					return instance;
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
