/*
 * Turns an array of GridEXColumn into a comma-separated string of {index,"name"} entries, one per
 * column in array order, so the columns can be shown or written as text. Each name is the column's
 * Key property when that property exists and is non-empty, otherwise the column's runtime type
 * name. A null value yields the literal text of an empty array expression.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Web.GridEX.Design
{
	/// <exclude/>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CompositeColumnConverter : TypeConverter
	{
		public CompositeColumnConverter()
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

		private string GetColumn(int positionIndex, object column)
		{
			// The Key property is looked up by name through TypeDescriptor with case ignored, so
			// any column type exposing such a property is handled.
			PropertyDescriptor descriptorProperty = TypeDescriptor.GetProperties(column).Find("Key", true);
			string keyValue = "";
			if (descriptorProperty != null)
				keyValue = (string)descriptorProperty.GetValue(column);
			// Example: a column with Index 2 and Key "Price" gives {2,"Price"}; with an empty Key
			// it falls back to the type name.
			if (keyValue.Length > 0)
				return "{" + positionIndex + ",\"" + keyValue + "\"}";
			return "{" + positionIndex + ",\"" + column.GetType().Name + "\"}";
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value == null)
				return "new GridEXColumn[] {}";
			string result = "";
			GridEXColumn[] columns = value as GridEXColumn[];
			for (int i = 0 ; i < columns.Length; i++)
			{
				// The comma goes only between entries, so one column gives no trailing separator.
				if (i > 0)
					result += ",";
				result += GetColumn(columns[i].Index, columns[i]);
			}
			return result;
		}
	}
}
