/*
 * A type converter shows an image key as display text. A null key, or one equal to a fixed
 * comparison string, is replaced with a fixed label, and any other key passes through unchanged.
 * Targets other than string go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.TimeLine.Design
{
    /// <summary>
    /// Converts a ImageKey string to a string representation.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class ImageKeyConverter : TypeConverter
    {
        public ImageKeyConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType != typeof(string))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            // The value is cast to string, so it is expected to be a string or null.
            if (value == null || (string)value == global::a.apr(""))
            {
                return global::a.apr("ᒑᓗᓘᓗᓎᒒ");
            }
            return (string)value;
        }
    }
}
