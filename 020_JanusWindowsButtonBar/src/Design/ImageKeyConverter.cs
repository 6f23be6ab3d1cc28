using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.ButtonBar.Design
{
	/// <summary>
	/// TypeConverter for the Image Key property. It is used to convert between a String and 
	/// the '(none)' string value.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class ImageKeyConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if(type == typeof(string))
			{
				return true;
			}
			else
				return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if((string)value == string.Empty)
				{
					return "(none)";
				}
				else
				
					return (string)value;
			}

			return base.ConvertTo(context, culture, value, destinationType);			
		}
	}
}
