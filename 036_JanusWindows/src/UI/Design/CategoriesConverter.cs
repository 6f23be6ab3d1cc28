/*
 * Turns a command category into text: null becomes "(none)", a UICommandCategory becomes its
 * CategoryName, and any other value goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
    [Browsable(false), 
     EditorBrowsable(EditorBrowsableState.Advanced)]
    public class CategoriesConverter : TypeConverter
    {
        public CategoriesConverter()
        {
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
                return true;
            else
                return base.CanConvertTo(context, type);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return "(none)";
            }
            // GetType is compared exactly, so a subclass of UICommandCategory goes to the base
            // converter instead.
            if (value.GetType() == typeof(UICommandCategory))
            {
                UICommandCategory category = (UICommandCategory)value;
                return category.CategoryName;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }  
}
