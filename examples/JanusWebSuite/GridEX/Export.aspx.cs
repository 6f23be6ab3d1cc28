using System;
using System.Data;
using System.Web.UI;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Export;

namespace JanusWebSuite.GridEX
{
	// A grid of products; its rows go to a spreadsheet (SpreadsheetML, as the response) or to the page as
	// tab-separated text. The rows to check and the row to select are given by their IDs.
	public partial class ExportPage : Page
	{
		internal static DataTable Products()
		{
			DataTable table = new DataTable("Products");
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Price", typeof(decimal));
			table.Columns.Add("Added", typeof(DateTime));
			table.Rows.Add(1, "Chair", 45.5m, new DateTime(2024, 1, 15));
			table.Rows.Add(2, "Desk", 120m, new DateTime(2024, 2, 3));
			table.Rows.Add(3, "Lamp", 19.99m, new DateTime(2024, 3, 21));
			table.Rows.Add(4, "Shelf", 75m, new DateTime(2024, 4, 8));
			return table;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Grid.DataSource = Products();
			if (!IsPostBack)
				Grid.RetrieveStructure();
			Grid.DataBind();
		}

		void MarkRows()
		{
			foreach (GridEXRow row in Grid.GetRows())
			{
				string id = Convert.ToString(row.Cells["ID"].Value);
				row.CheckState = Array.IndexOf(CheckedIDs.Text.Split(','), id) >= 0 ? RowCheckState.Checked : RowCheckState.Unchecked;
				if (SelectedID.Text == id)
					Grid.SelectedItems.Add(row);
			}
		}

		protected void Export_Click(object sender, EventArgs e)
		{
			MarkRows();
			GridEXExporter exporter = new GridEXExporter();
			exporter.GridEX = Grid;
			exporter.ExportMode = (ExportMode)Enum.Parse(typeof(ExportMode), Mode.SelectedValue);
			exporter.IncludeFormatStyle = FormatStyles.Checked;
			Response.Clear();
			Response.ContentType = "application/vnd.ms-excel";
			Response.AddHeader("Content-Disposition", "attachment; filename=Products.xml");
			exporter.Export(Response.OutputStream);
			Response.End();
		}

		protected void Copy_Click(object sender, EventArgs e)
		{
			MarkRows();
			ClipText.Text = Grid.GetClipString();
		}
	}
}
