/*
 * Shows a grid column in the property grid as text and turns typed text back into a column.
 * ConvertTo builds the text from the column's Index and Key between JNSA separators. ConvertFrom
 * reads only the index back out and looks it up in the owning group's table, so the Key part is
 * not used on the way back.
 */
namespace Janus.Web.GridEX.Design {
	using System;
	using System.ComponentModel;
    using Janus.Data;
    using System.Security.Permissions;
    using Janus.Web.GridEX;

	[EditorBrowsable(EditorBrowsableState.Advanced)]	
	public class ColumnConverter: TypeConverter {

        public ColumnConverter()
            : base() {
        }
		
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type type) {
			if (type == typeof(string))	
				return true;
			return base.CanConvertTo (context, type);
		}
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) {
			// A null value shows as the JNSA.d5() text; any other value is cast to GridEXColumn
			// whatever destinationType was asked for.
			if (value == null)
				return JNSA.d5();
            GridEXColumn column = (GridEXColumn)value;
			return JNSA.d6 + column.Index + JNSA.d7 + column.Key + JNSA.d8;
		}
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type type) {
			if (type == typeof(string))
				return true;
			return base.CanConvertFrom (context, type);
		}
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value) {
			if (value == null)
				return null;

			if (context.Instance == null)
				return null;

			int x = -1;
			int y = -1;

			string val = (string)value;

			// The index runs from one character after the start of the first JNSA.d6 match up to
			// the first JNSA.d10 match; for example, matches at 0 and 3 give Substring(1, 2).
			x = val.IndexOf(JNSA.d6);
			y = val.IndexOf(JNSA.d10);

			if (x == -1 || y == -1)
				return null;
				
			int idx = -1;
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(int));
            GridEXColumn column = null;
            GridEXTable table = null;

            // Only a GridEXGroup owner is resolved; for any other owner the column stays null, so
            // null is returned.
            if (context.Instance is GridEXGroup) {
                table = ((GridEXGroup)context.Instance).Table;
                idx = (int)converter.ConvertFromString(context, culture, val.Substring(x + 1, y - x - 1));
                column = table.Columns[idx];
            }
			return column;
		}
	}
}
