using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Type Converter for the layouts collection
	/// </summary>
	public class GridEXLayoutConverter : TypeConverter
	{
        /// <summary>
        /// Indicates whether this converter can convert the specified value to an object of type specified by destinationType.
        /// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		
		/// <summary>
		/// Converts the specified value to an object of type specified by destinationType.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
                if (value != null)
					((GridEXLayout)value).Update();

				// ConstructorInfo for the default constructor.
				System.Reflection.ConstructorInfo defaultConstructor = typeof(GridEXLayout).GetConstructor(new Type[]{});
				return new System.ComponentModel.Design.Serialization.InstanceDescriptor(defaultConstructor, new object[]{}, false);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
