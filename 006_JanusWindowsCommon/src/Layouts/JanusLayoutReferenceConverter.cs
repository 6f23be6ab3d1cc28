/*
 * Lets design-time code serialization describe a JanusLayoutReference as a call to its (string,
 * object) constructor.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
namespace Janus.Windows.Common.Layouts
{
    public class JanusLayoutReferenceConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                JanusLayoutReference reference = (JanusLayoutReference)value;
                ConstructorInfo c = typeof(JanusLayoutReference).GetConstructor(new Type[] { typeof(string), typeof(object) });
                // The arguments follow the constructor's order, id then instance. Passing true
                // marks the descriptor as complete, so no property assignments are generated after
                // construction.
                InstanceDescriptor instDescriptor = new InstanceDescriptor(c, new object[] { reference.ReferenceId, reference.Instance }, true);
                return instDescriptor;
            }
            // Every other target type falls back to TypeConverter's default behavior.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
