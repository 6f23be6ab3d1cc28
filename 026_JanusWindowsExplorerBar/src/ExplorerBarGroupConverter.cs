using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Converts an <see cref="ExplorerBarGroup"/> object's properties for a given type.
    /// </summary>
    /// <exclude/>
    public class ExplorerBarGroupConverter : TypeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarGroupConverter"/> class.
        /// </summary>
        public ExplorerBarGroupConverter()
        {
        }

        /// <summary>
        /// Returns whether this converter can convert an object to the specified type,
        /// using the specified context.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> object that provides
        /// a format context.
        /// </param>
        /// <param name="destinationType">A <see cref="System.Type"/> object that represents the type you want to convert to.</param>
        /// <returns>True if this converter can perform the operation; otherwise, false.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }

            return base.CanConvertTo(destinationType);
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified context
        /// and culture information.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> object that provides
        /// a format context.</param>
        /// <param name="culture">A <see cref="System.Globalization.CultureInfo"/>  object.
        /// If null, the current culture is assumed.</param>
        /// <param name="value">The <see cref="System.Object"/> object to convert.</param>
        /// <param name="destinationType">The <see cref="System.Type"/> object to convert the value to.</param>
        /// <returns>An <see cref="System.Object"/> object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                                         Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                var constructor = typeof(ExplorerBarGroup).GetConstructor(new Type[0]);
                var instanceDescriptor = new InstanceDescriptor(constructor, new object[0], false);
                return instanceDescriptor;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
