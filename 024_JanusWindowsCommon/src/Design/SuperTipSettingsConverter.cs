/*
 * Designer converter that describes any settings object as a call to its own type's parameterless
 * constructor, so the designer serializer also writes its properties.
 */
using System;
using System.ComponentModel;

namespace Janus.Windows.Common.Design
{
    public class SuperTipSettingsConverter : TypeConverter
    {
         public SuperTipSettingsConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }

            // Returns false for every other type rather than deferring to the base converter, so
            // not even string conversion is advertised.
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
            {
                // Uses the runtime type of value, so a subclass is recreated as itself.
                System.Reflection.ConstructorInfo c = value.GetType().GetConstructor(new Type[] { });
                System.ComponentModel.Design.Serialization.InstanceDescriptor d = new System.ComponentModel.Design.Serialization.InstanceDescriptor(c, new object[] { }, false);
                return d;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
