/*
 * Converts integer image indexes into property-grid display text, treating -1 and -2 as special
 * values.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Janus.Windows.GridEX.Design 
{
	/// <summary>
	/// Converts image indexes to display text.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class ImageIndexConverter : TypeConverter 
	{
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
		public ImageIndexConverter() : base()
		{
		}
        /// <inheritdoc />
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) 
        {
			if (type == typeof(string))
				return true;
			return base.CanConvertTo(type);
		}

        /// <inheritdoc />
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
        {
			// -1 shows "(none)". -2 shows "(Use ImageList)" only for a property named ImageIndex
			// and empty text otherwise. Any other value, for example 3, shows "Index 3 in assigned
			// ImageList". destinationType is not checked.
			if ((int)value == -1) 
			{
				return "(none)";
			}
		
			if ((int)value == -2) 
			{
				if (context.PropertyDescriptor.Name == "ImageIndex") 
				{
					return "(Use ImageList)";
				}
				
				return string.Empty;
			}
				
			return "Index " +  (int)value + " in assigned ImageList";
		}
   
	}
}
