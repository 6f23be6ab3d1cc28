using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// A type converter for RibbonLayout.
    /// </summary>
    public class RibbonLayoutConverter : TypeConverter
    {
        /// <summary>
        /// Determines if the type can be converted to another type.
        /// </summary>
        /// <param name="context">The serialization context.</param>
        /// <param name="destinationType">The destination type.</param>
        /// <returns>True if the type can be converted.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the object to another type.
        /// </summary>
        /// <param name="context">The serialization context.</param>
        /// <param name="culture">The culture being used.</param>
        /// <param name="value">The value being serialized.</param>
        /// <param name="destinationType">The destination type.</param>
        /// <returns>The new object.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value != null)
            {
                ConstructorInfo constructorInfo = value.GetType().GetConstructor(new Type[0]);
                InstanceDescriptor descriptor = new InstanceDescriptor(constructorInfo, new object[0], false);
                return descriptor;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
