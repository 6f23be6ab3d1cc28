using System.Web.UI;
using Janus.Data;

namespace Janus.Web.GridEX.Data
{
	/// <summary>
	/// A data item of the grid: an item of the data source with the values of the table's bound columns read from it
	/// (each by its data member), kept at the columns' collection index.
	/// </summary>
	internal class JNSBE
	{
		private readonly object dataItem;
		private readonly object[] fieldValues;

		public JNSBE(object dataItem, GridEXTable table)
		{
			this.dataItem = dataItem;
			this.fieldValues = new object[table.Columns.Count];
			foreach (GridEXColumn column in table.Columns)
			{
				if (!string.IsNullOrEmpty(column.DataMember))
				{
					this.fieldValues[((JanusCollectionElement)column).Index] = DataBinder.GetPropertyValue(dataItem, column.DataMember);
				}
			}
		}

		/// <summary>
		/// The item of the data source.
		/// </summary>
		public object DataItem
		{
			get { return this.dataItem; }
		}

		/// <summary>
		/// The values of the bound columns (an object array indexed like the table's columns).
		/// </summary>
		public object FieldValues
		{
			get { return this.fieldValues; }
		}
	}
}
