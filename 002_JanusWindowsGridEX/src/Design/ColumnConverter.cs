/*
 * Builds the text shown for a GridEXColumn in a property grid: "Column", its bio value, the string
 * from jdste.a, its Key and a closing parenthesis. ColumnEditor builds its list entries the same
 * way.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Windows.GridEX.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ColumnConverter : TypeConverter
	{
		public ColumnConverter()
		{
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context, type);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value != null)
			{
				GridEXColumn tp = (GridEXColumn) value;
				return ("Column" + tp.bio) + Janus.Windows.GridEX.Design.jdste.a("成煰㜶戵㜴㜷") + tp.Key + ")";
			}

			// A null value means no column is set; this text matches the empty entry that
			// ColumnEditor adds to its drop-down list.
			return "(on demand)";
		}
	}
}
