/*
 * Lets the Windows Forms designer turn a color scheme into code. For an InstanceDescriptor target
 * it returns a call to the parameterless constructor marked incomplete, so the designer then
 * writes the scheme's properties as separate statements; other targets go to the base converter.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.Common
{
	public class JanusColorSchemeConverter : TypeConverter
	{
        public JanusColorSchemeConverter()
		{
		}
        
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
                ConstructorInfo ci = typeof (JanusColorScheme).GetConstructor(new Type[0]);
                InstanceDescriptor id = new InstanceDescriptor(ci, new object[0], false);
				return id;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
