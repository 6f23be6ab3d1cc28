using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
    /// <summary>
    /// Type converter that shows image index values as text.
    /// </summary>
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public class EditBoxImageIndexConverter : TypeConverter
    {
        /// <summary>
        /// Constructor for type converter.
        /// </summary>
        public EditBoxImageIndexConverter()
        {

        }

        /// <summary>
        /// Gets a value indicating whether this converter can convert an object to a given type.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(string))
                return true;

            return base.CanConvertTo(type);
        }

        ///<summary>
        ///Converts the given object to the specified type.
        ///</summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (context.PropertyDescriptor.PropertyType == typeof(int))
            {
                if ((int)value == -1)
                {
                    return "(none)";
                }
                else
                {
                    return string.Concat(a.ciu("ᒲᓖᓊᓐᓎᓄ"), (int)value, a.ciu("ᓆ"));
                }
            }
            else
            {
                return value.ToString();
            }
        }
    }
}
