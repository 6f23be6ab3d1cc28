/*
 * Shows a color scheme property, held as a string name, in the property grid, with null or an
 * empty name shown as "(none)"; conversions to other types go to the base TypeConverter.
 */
namespace Janus.Windows.ExplorerBar.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using System.Globalization;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeConverter : TypeConverter
	{
		public ColorSchemeConverter() {}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			return (type == typeof(System.String))?true:base.CanConvertTo (context, type);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(System.String))
			{
				// value has to be null or a string here; any other type fails the cast.
				if (value == null || (string)value == string.Empty)
					return "(none)";
				else
					return (string)value;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
