using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.ExplorerBar.Design 
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ImageIndexConverter : TypeConverter 
	{
		public ImageIndexConverter()
		{
		}

		public override bool CanConvertTo (ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string)) 
			{
				return true;
			}
			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == typeof(string)) 
			{
				int index = (int) value;
				if (index != -1)
				{
					return "Image @" + (int) value; 
				}
				else
				{
					return "(none)"; 
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
