/*
 * Lets the designer write a UITabLayout as code: when asked for an InstanceDescriptor it describes
 * a call to the layout's parameterless constructor, and every other conversion goes to the
 * TypeConverter base.
 */
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System;

namespace Janus.Windows.UI.Tab
{
    public class UITabLayoutConverter : TypeConverter
    {
        public UITabLayoutConverter()
        {	
        }

        /// <summary>
        /// Overrides CanConvertTo.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }		

        /// <summary>
        /// Overrides ConvertTo.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,object value,Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                // Update runs on the layout before it is described; a null value skips Update but
                // still gets a descriptor.
                if(value != null) ((UITabLayout)value).Update();
                System.Reflection.ConstructorInfo ci = typeof(UITabLayout).GetConstructor(new Type[]{});
                // Passing false marks the descriptor incomplete, so the serializer also writes out
                // the layout's properties after the constructor call.
                return new InstanceDescriptor(ci, new object[]{},false);
            }
            return base.ConvertTo(context,culture,value,destinationType);
        }
    }
}
