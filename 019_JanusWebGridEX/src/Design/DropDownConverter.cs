/*
 * Turns a GridEXDropDown into the text shown for it at design time. A null value shows as
 * "(None)". Otherwise the drop-down's Key is shown, or its ID when the Key is empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Web.GridEX.Design
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class DropDownConverter : TypeConverter
    {
        public DropDownConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {            
            if ((type == typeof(string)))
            {
                return (true);
            }
            return (base.CanConvertTo(context, type));
        }
        
        /// <summary>
        /// No check of destinationType happens here, so any non-null value must be a GridEXDropDown
        /// for the cast to succeed.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null)
            {
                return "(None)";
            }

            GridEXDropDown dropDown = (GridEXDropDown)value;
            // For example, Key "" with ID "dd1" yields "dd1".
            if (dropDown.Key.Length >0)
            {
                return dropDown.Key;
            }

            return dropDown.ID;
        }
    }
}
