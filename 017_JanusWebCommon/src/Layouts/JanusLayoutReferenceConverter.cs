// Port of 024_JanusWindowsCommon's Janus.Windows.Common.Layouts.JanusLayoutReferenceConverter into the web namespace (the web assembly holds no copy of its own).
/*
 * Lets the Windows Forms designer write a JanusLayoutReference into generated code as a call to
 * its single-string constructor, passing the reference's ReferenceId. Any other conversion is left
 * to TypeConverter.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace Janus.Web.Common.Layouts
{
    public class JanusLayoutReferenceConverter: TypeConverter
    {
        public JanusLayoutReferenceConverter()

        {

        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == (typeof(InstanceDescriptor)))
            {
                return true;
            }
            return base.CanConvertTo(destinationType);
        }
        
        
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                JanusLayoutReference JanusLayoutReference = (JanusLayoutReference)value;
                ConstructorInfo c = (typeof(JanusLayoutReference)).GetConstructor(new Type[] { typeof(System.String) });
                // Passing false marks the descriptor as incomplete, so the serializer may still
                // write property assignments after the constructor call.
                InstanceDescriptor i = new InstanceDescriptor(c, new object[] { JanusLayoutReference.ReferenceId }, false);
                return i;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
