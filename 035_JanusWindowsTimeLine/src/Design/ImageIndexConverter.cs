/*
 * A type converter turns an integer image index into display text. -1 gets one fixed label, and
 * any other integer is written between a fixed prefix and suffix. Non-integer values, and targets
 * other than string, are handed to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.TimeLine.Design
{
    /// <summary>
    /// Converts a ImageIndex integer object to a string representation.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ImageIndexConverter : TypeConverter
    {
        public ImageIndexConverter()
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
            if (destinationType != typeof(string) || !(value is int))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }
            // Only -1 gets the label. Other values, negatives included, use the
            // prefix-number-suffix form; 3 becomes prefix + "3" + suffix.
            if ((int)value == -1)
            {
                return global::a.apr("ᒑᓗᓘᓗᓎᒒ");
            }
            return global::a.apr("ᒲᓖᓊᓐᓎᓄ") + (int)value + global::a.apr("ᓆ");
        }
    }
}
