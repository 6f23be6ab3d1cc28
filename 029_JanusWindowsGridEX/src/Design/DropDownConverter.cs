/*
 * Converts a GridEXDropDown to its Key text for display in a property grid, showing "(Name)" when
 * no drop-down is set.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
    [Browsable(false)]    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class DropDownConverter : TypeConverter
    {
        #region Constructors 

		public DropDownConverter() : base()
		{
		}

		#endregion

        #region Public Methods 

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type type)
        {
            if (type == typeof(string))
                return true;
            return base.CanConvertTo (context, type);
        }

        /// <summary>
        /// Returns the same text whatever destinationType or culture is passed; a non-null value
        /// must be a GridEXDropDown, since it is cast without a check.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,  Type destinationType)
        {
            if (value == null)
                return "(Name)";
            return ((GridEXDropDown)value).Key;
        }
        #endregion
    }
}
