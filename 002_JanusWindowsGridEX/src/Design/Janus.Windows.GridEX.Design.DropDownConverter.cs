/*
 * Type converter that displays a GridEXDropDown by its Key, and null as "(none)"; any other
 * non-null value is cast to GridEXDropDown.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class DropDownConverter : TypeConverter
	{
		public DropDownConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}
			// Types other than string fall back to the base check.
			return base.CanConvertTo(type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				return "(none)";
			}
			return ((GridEXDropDown)value).Key;
		}
	}
}
