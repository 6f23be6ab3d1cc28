/*
 * Shows a color scheme name as text in the designer. A null or empty value displays as "(Custom)"
 * and any other string is returned unchanged; for example, "" gives "(Custom)".
 */
using System;
using System.Globalization;
using System.ComponentModel;
namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Browsable(false) keeps the converter off the property grid, and EditorBrowsable(Advanced)
    /// hides it from default IntelliSense lists.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ColorSchemeConverter : TypeConverter
    {
        public ColorSchemeConverter()
        {

        }
        public override bool CanConvertTo(
            ITypeDescriptorContext context,
            System.Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }

            return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(
            ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture,
            object value,
            System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The value is cast to string, so a value of another type throws
                // InvalidCastException here.
                if (value == null || (string)value == "")
                {
                    return "(Custom)";
                }

                return (string)value;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
