using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Converts a <see cref="TimeLineValueListItem"/> to a <see cref="InstanceDescriptor"/> at design-time. Do not use this class.
    /// </summary>
    public class ValueListItemConverter : TypeConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValueListItemConverter"/> class.
        /// </summary>
        public ValueListItemConverter()
        {
        }

        /// <summary>
        /// Determines if this <see cref="TypeConverter"/> can convert a value object to a destination type.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/> object.</param>
        /// <param name="destinationType">The destination <see cref="Type"/>.</param>
        /// <returns>
        /// <c>true</c> if the destination <see cref="Type"/> is <see cref="InstanceDescriptor"/> otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts an object, including <see cref="TimeLineValueListItem"/> type value to <see cref="InstanceDescriptor"/>. Do not call.
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/> object.</param>
        /// <param name="culture">A <see cref="CultureInfo"/> object.</param>
        /// <param name="value">A <see cref="TimeLineValueListItem"/> value.</param>
        /// <param name="destinationType">The destination <see cref="Type"/>, this must be <see cref="InstanceDescriptor"/>.</param>
        /// <returns>A <see cref="InstanceDescriptor"/> value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                var item = (TimeLineValueListItem)value;
                Type[] ctorParamTypes;
                if (item.ImageIndex != -1)
                {
                    ctorParamTypes = new[] { typeof(object), typeof(string), typeof(Int32) };
                }
                else
                {
                    ctorParamTypes = new[] { typeof(object), typeof(string) };
                }
                ConstructorInfo ctor = typeof(TimeLineValueListItem).GetConstructor(ctorParamTypes);
                object[] ctorParams;
                if (item.ImageIndex != -1)
                {
                    ctorParams = new[] { item.Value, item.Text, item.ImageIndex };
                }
                else
                {
                    ctorParams = new[] { item.Value, item.Text };
                }
                var instanceDescriptor = new InstanceDescriptor(ctor, ctorParams, item.Image == null);
                return instanceDescriptor;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
