/*
 * Turns an integer image index into display text for design-time property browsing; only
 * conversion to string is handled here, and other target types go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.UI.Design
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class ImageIndexConverter : System.ComponentModel.TypeConverter {
        public ImageIndexConverter() {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
            if (type == typeof(string)) {
                return true;
            }

            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string)) {

                // The unboxing cast needs value to be a boxed int; an index of -1 gets a fixed
                // text instead of a number.
                if ((int)value == -1) {
                    return a.cxq("ᒑᓗᓘᓗᓎᒒ");
                }

                // Any other index, such as 3, is placed between two fixed pieces of text.
                return a.cxq("ᒲᓖᓊᓐᓎᓄ") + ((int)value) + a.cxq("ᓆ");

            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
