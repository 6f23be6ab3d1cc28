/*
 * Turns a color scheme value, held as a string, into display text: only string targets are handled
 * here, a null or empty value reads "(Custom)", and any other string passes through unchanged.
 */
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Design
{
	/// <exclude />
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColorSchemeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
				return true;
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null || ((string)value) == "")
					return "(Custom)";

				return (string)value;
			}
			// Non-string targets fall back to the base TypeConverter behaviour.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
