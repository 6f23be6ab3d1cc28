/*
 * Turns a string image key into display text for design-time use: a key equal to the comparison
 * value gets a fixed replacement text, any other key is returned unchanged, and non-string targets
 * go to the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.UI.Design {
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class ImageKeyConverter : System.ComponentModel.TypeConverter {
        public ImageKeyConverter() {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
            if (type == typeof(string)) {
                return true;
            }

            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string)) {

                // The cast succeeds only when value is a string or null; any other type throws
                // InvalidCastException.
                if ((string)value == a.cxq("")) {
                    return a.cxq("ᒑᓗᓘᓗᓎᒒ");
                }

                return (string)value;

            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

    }
}
