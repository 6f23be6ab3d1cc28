using System;
using System.ComponentModel;
using Janus.Windows.Common;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.ButtonBar.Design
{
    /// <summary>
    /// ColorConverter.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class ColorSchemeConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(String))
            {
                return true;
            }

            return base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Converts to.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value == null || (string)value == string.Empty)
                {
                    return "(Default)";
                }
                return (string)value;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
