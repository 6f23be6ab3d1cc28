using System;
using System.ComponentModel;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// Type converter for <see cref="RibbonContextMenu"/> objects.
    /// </summary>
    public class ContextMenuConverter : TypeConverter
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ContextMenuConverter()
        {
        }

        /// <summary>
        /// Determines if the type converter can convert between the specified types.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Converts a context menu object to another type.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
                return "(None)";

            if (value.GetType() == typeof(RibbonContextMenu))
            {
                RibbonContextMenu contextMenu = (RibbonContextMenu)value;
                return contextMenu.Key;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
