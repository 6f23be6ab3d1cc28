using System.Collections;
using Janus.Data;

namespace Janus.Windows.GridEX.Data
{
	/// <summary>
	/// The data row under the grid's filter row: it stands for no item of the data source and keeps the value
	/// typed into each of its cells, by column, for the filter the grid makes of them.
	/// </summary>
	internal class FilterRowDataRow : JanusRow
	{
		private readonly JanusTableBase table;
		private readonly Hashtable values = new Hashtable();

		internal FilterRowDataRow(JanusTableBase table)
		{
			this.table = table;
		}

		public override JanusTableBase Table
		{
			get { return this.table; }
		}

		// The grid's position of the filter row, before the new row (-1) and the rows of the data source.
		public override int RowManagerPosition
		{
			get { return -2; }
		}

		public override object GetValue(JanusFieldBase field)
		{
			return field == null ? null : this.values[field];
		}

		public override void SetValue(JanusFieldBase field, object newValue)
		{
			if (field != null)
				this.values[field] = newValue;
		}

		public override void SetValue(JanusFieldBase field, string dataMember, object newValue)
		{
			this.SetValue(field, newValue);
		}
	}
}
