using System;
using System.Data;
using System.Web.UI;
using Janus.Web.GridEX;

namespace JanusWebSuite.GridEX
{
	// A grid of products whose rows are selected by clicking them (each click posts the page back, SelectionChanged)
	// and whose selected row the Delete button deletes (Delete, RecordsDeleted); rows edited or added in the grid
	// come back in the rows the grid's client posts. The products are made again on every request, so a deleted,
	// edited or added row is as it was on the next one. A template column marks the cells of every kind of row
	// (TemplateCells.All), the new row's too.
	public partial class RowsPage : Page
	{
		class Mark : ITemplate
		{
			public void InstantiateIn(Control container)
			{
				container.Controls.Add(new LiteralControl("[mark]"));
			}
		}

		static DataTable Products()
		{
			DataTable table = new DataTable("Products");
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(1, "Chair");
			table.Rows.Add(2, "Desk");
			table.Rows.Add(3, "Lamp");
			return table;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Grid.DataSource = Products();
			if (!IsPostBack)
			{
				Grid.RetrieveStructure();
				Grid.RootTable.Columns.Add("Mark", ColumnType.Template).TemplateCells = TemplateCells.All;
			}
			Grid.RootTable.Columns["Mark"].CellTemplate = new Mark();
			Grid.DataBind();
		}

		protected void Grid_SelectionChanged(object sender, EventArgs e)
		{
			GridEXRow row = Grid.SelectedItems.Count > 0 ? Grid.SelectedItems[0].GetRow() : null;
			Selected.Text = "Selected: " + (row == null ? "" : Convert.ToString(row.Cells["Name"].Value));
		}

		protected void DeleteSelected_Click(object sender, EventArgs e)
		{
			Grid.Delete();
		}

		protected void Grid_RecordsDeleted(object sender, EventArgs e)
		{
			Deleted.Text = "Deleted";
		}
	}
}
