/*
 * Converts a color scheme value, handled as a string, to its display text for the designer;
 * conversions to any other type fall back to the base TypeConverter.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System;
using System.Globalization;

namespace Janus.Windows.ButtonBar.Design
{
	[Browsable(false), 
	EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeConverter : TypeConverter 
	{
		public ColorSchemeConverter()
		{
		}
		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type) 
		{
			if (type == typeof(string))
				return true;
			return base.CanConvertTo(context, type);

		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
                // A null or empty value shows as the placeholder "CustomizeMe", so the string form
                // is never blank.
                if (value == null || (string)value == "")
                    return "CustomizeMe";
				return (string) value;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}


	}
}
