using System;
using System.ComponentModel;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Writes an image index or key as the property grid shows it: -1 (or "") as "(none)", -2 as "(default)".
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
	public class ImageIndexConverter : TypeConverter
	{
		public ImageIndexConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}
			bool byKey = context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType == typeof(string);
			text = text.Trim();
			if (text == "(none)" || text.Length == 0)
			{
				return byKey ? (object)"" : -1;
			}
			if (byKey)
			{
				return text;
			}
			if (text == "(default)")
			{
				return -2;
			}
			return int.Parse(text, culture ?? System.Globalization.CultureInfo.CurrentCulture);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			if (value is int)
			{
				int index = (int)value;
				if (index == -1)
				{
					return "(none)";
				}
				if (index == -2)
				{
					return "(default)";
				}
				return index.ToString(culture ?? System.Globalization.CultureInfo.CurrentCulture);
			}
			string key = value as string;
			if (key != null)
			{
				return key.Length == 0 ? "(none)" : key;
			}
			return value == null ? "" : value.ToString();
		}
	}
}
