/*
 * Turns a command's category value into display text. Null shows as the same b.a string that
 * labels the null entry in CategoriesEditor's list, and a UICommandCategory shows its
 * CategoryName. Every other value goes to the base converter.
 */
namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Janus.Windows.EditControls;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class CategoriesConverter : TypeConverter
    {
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
            // The null and category branches below ignore destinationType and return a string
            // whatever target was asked for.
            if (value == null)
            {
                return b.a("ᒑᓗᓘᓗᓎᒒ");
            }
            // The exact type is checked, so an instance of a class derived from UICommandCategory
            // does not match here and goes to the base converter.
            if (value.GetType() == typeof(UICommandCategory))
            {
                UICommandCategory category = (UICommandCategory)value;
                return category.CategoryName;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
