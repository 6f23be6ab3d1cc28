using System;
using System.ComponentModel;
using System.Globalization;

namespace Janus.Data
{
	// The values a row keeps beside its data source
	// item (the values of its unbound fields), and the access to the bound values through the item's properties.
	internal class JanusDataSourceRow
	{
		private FieldValueTable unboundValues = new FieldValueTable();

		internal bool IsEmpty
		{
			get { return unboundValues.IsEmpty; }
		}

		internal object GetValueOfUnBoundField(JanusFieldBase field)
		{
			return unboundValues[field];
		}

		internal void SetValueOfUnBoundField(JanusFieldBase field, object value)
		{
			unboundValues[field] = value;
		}

		internal object GetValue(JanusFieldBase field, object dataRow, string dataMember)
		{
			if (field != null && ((IJanusField)field).BoundMode != ColumnBoundMode.Bound)
				return unboundValues[field];
			return DataUtility.GetPropertyValue(dataRow, (PropertyDescriptor)null, dataMember);
		}

		internal void SetValue(CultureInfo culture, JanusFieldBase field, object dataRow, string dataMember, object value)
		{
			if (field != null && ((IJanusField)field).BoundMode != ColumnBoundMode.Bound)
				unboundValues[field] = value;
			else
				DataUtility.SetPropertyValue(culture, dataRow, (PropertyDescriptor)null, dataMember, value);
		}

		internal object GetList(object dataRow, string dataMember)
		{
			return DataUtility.GetPropertyValue(dataRow, (PropertyDescriptor)null, dataMember);
		}

		// Values are written to the item at once, so an ended edit leaves nothing to write.
		internal void FinishEdit(int listIndex)
		{
		}
	}
}
