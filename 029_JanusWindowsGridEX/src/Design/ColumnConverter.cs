/*
 * Formats a GridEXColumn as one line of text for property grids, showing its index and key. Only
 * conversion to string is added; any other non-null value fails the cast.
 */
using System;
using System.ComponentModel;
using Janus.Data;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.GridEX.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColumnConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo (context, type);
		}
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
			{
				return "<Undefined>";
			}
			GridEXColumn objColumn = (GridEXColumn)value;
			// A column at index 2 with key Name shows as Column[2](Key='Name').
			return "Column[" + objColumn.Index + "](Key='" + objColumn.Key + "')";
		}
	}
}
