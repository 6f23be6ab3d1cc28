/*
 * Turns an associated-command key into the text a property grid shows. When the key equals the
 * value b.a returns for an empty argument, the grid shows the second b.a string; any other key
 * shows as itself. The drop-down in AssociatedCommandEditor begins with an entry that pairs these
 * same two values.
 */
namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Globalization;
    using System.Windows.Forms;
    using Janus.Windows.EditControls;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class AssociatedCommandConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            // Only string is added as a target; every other type falls back to the base
            // converter's rules.
            if (type == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The cast means value must be a string or null; a null key is compared as it
                // stands and shows as null.
                if (((string)value) == b.a(""))
                {
                    return b.a("ᒑᓗᓘᓗᓎᒒ");
                }
                return (string)value;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
