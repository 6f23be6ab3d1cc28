// A group in the grid's layout files and layouts: the key of its column and its order.
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEXGroup : IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			if (this.Column != null)
				info.AddValue("ColumnKey", this.Column.Key);
			info.AddValue("SortOrder", this.SortOrder);
		}

		// The column is found by its key among the columns of the table being loaded.
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			string columnKey = (string)JanusLayoutReader.GetPropertyValue(info, "ColumnKey", typeof(string), null);
			if (columnKey != null && this.Table != null)
				this.Column = this.Table.Columns[columnKey];
			this.SortOrder = (SortOrder)JanusLayoutReader.GetPropertyValue(info, "SortOrder", typeof(SortOrder), this.SortOrder);
		}
	}
}
