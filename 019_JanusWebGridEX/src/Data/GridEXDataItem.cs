using System.Web.UI;
using Janus.Data;

namespace Janus.Web.GridEX.Data
{
	/// <summary>
	/// A data item of the grid, kept as a row cache: the values of the table's columns at the columns' index. A new
	/// row's item starts empty (its values are typed in the grid); an item made from a source item holds the
	/// values of the bound columns read from it (each by its data member).
	/// </summary>
	internal class GridEXDataItem : JanusRowCache
	{
		private readonly object dataItem;

		public GridEXDataItem(GridEXTable table)
		{
			this.FieldValues = new object[table.Columns.Count];
		}

		public GridEXDataItem(object dataItem, GridEXTable table) : this(table)
		{
			this.dataItem = dataItem;
			foreach (GridEXColumn column in table.Columns)
			{
				if (!string.IsNullOrEmpty(column.DataMember))
				{
					this.FieldValues[((JanusCollectionElement)column).Index] = DataBinder.GetPropertyValue(dataItem, column.DataMember);
				}
			}
		}

		/// <summary>
		/// The item of the data source the values were read from (null for a new row's item).
		/// </summary>
		public object DataItem
		{
			get { return this.dataItem; }
		}
	}
}
