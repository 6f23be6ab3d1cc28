using System;
using System.Data;
using System.Web.UI;
using Janus.Web.GridEX;

namespace JanusWebSuite.GridEX
{
	// A grid of products bound to a DataTable: sorted, grouped by category, filtered by category (and shown with its
	// filter row) and paged as the page's controls ask, with the total of the prices; its layout is saved to the text
	// box as a layout file (SaveLayoutFile) and loaded back from it (LoadLayoutFile).
	public partial class GridPage : Page
	{
		static DataTable Products()
		{
			DataTable table = new DataTable("Products");
			table.Columns.Add("ID", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Category", typeof(string));
			table.Columns.Add("Price", typeof(decimal));
			table.Rows.Add(1, "Chair", "Furniture", 45.5m);
			table.Rows.Add(2, "Desk", "Furniture", 120m);
			table.Rows.Add(3, "Lamp", "Lighting", 19.99m);
			table.Rows.Add(4, "Shelf", "Furniture", 75m);
			table.Rows.Add(5, "Bulb", "Lighting", 2.5m);
			table.Rows.Add(6, "Rug", "Textiles", 60m);
			return table;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Grid.FilterMode = ShowFilterRow.Checked ? FilterMode.Automatic : FilterMode.None;
			Grid.DataSource = Products();
			if (!IsPostBack)
				Grid.RetrieveStructure();
			Grid.DataBind();
			ShowTotal();
		}

		void ShowTotal()
		{
			Total.Text = Convert.ToString(Grid.GetTotal(Grid.RootTable.Columns["Price"], AggregateFunction.Sum));
		}

		protected void Apply_Click(object sender, EventArgs e)
		{
			GridEXTable table = Grid.RootTable;
			table.SortKeys.Clear();
			if (Sort.SelectedValue == "Name")
				table.SortKeys.Add("Name", SortOrder.Ascending);
			else if (Sort.SelectedValue == "PriceDescending")
				table.SortKeys.Add("Price", SortOrder.Descending);
			table.Groups.Clear();
			if (GroupByCategory.Checked)
				table.Groups.Add("Category");
			if (Category.Text.Length > 0)
				table.ApplyFilter(new GridEXFilterCondition(table.Columns["Category"], ConditionOperator.Equal, Category.Text));
			else
				Grid.RemoveFilters();
			int size;
			if (int.TryParse(PageSize.Text, out size))
			{
				Grid.AllowPaging = AllowPaging.Always;
				Grid.PageNavigatorSettings.PageSize = size;
			}
			Grid.DataBind();
			int page;
			if (int.TryParse(PageNumber.Text, out page))
				Grid.GoToPage(page);
			ShowTotal();
		}

		protected void SaveLayout_Click(object sender, EventArgs e)
		{
			System.IO.MemoryStream file = new System.IO.MemoryStream();
			Grid.SaveLayoutFile(file);
			file.Position = 0;
			LayoutXml.Text = new System.IO.StreamReader(file).ReadToEnd();
		}

		protected void LoadLayout_Click(object sender, EventArgs e)
		{
			Grid.LoadLayoutFile(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(LayoutXml.Text.Trim())));
			Grid.DataBind();
		}
	}
}
