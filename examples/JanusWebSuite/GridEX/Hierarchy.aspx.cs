using System;
using System.Data;
using System.Web.UI;
using Janus.Web.GridEX;

namespace JanusWebSuite.GridEX
{
	// Two hierarchical grids: categories (with a check box each, Lighting in red by a format condition) and their
	// products as a child table (a DataSet relation), and the staff as a self-referencing tree (each person under
	// the manager whose ID their ManagerID holds), the people with no manager in bold (FormattingRow). The rows
	// expand and collapse by postback; the page counts the category records the grid reads (LoadingRow), lists the
	// checked categories (GetCheckedRows) and greets the person whose Greet button is pressed (ColumnButtonClick).
	// A third grid lays the categories out in column sets, a set for each column.
	public partial class HierarchyPage : Page
	{
		static DataSet Shop()
		{
			DataSet shop = new DataSet("Shop");
			DataTable categories = shop.Tables.Add("Categories");
			categories.Columns.Add("CategoryID", typeof(int));
			categories.Columns.Add("Category", typeof(string));
			categories.Rows.Add(1, "Furniture");
			categories.Rows.Add(2, "Lighting");
			DataTable products = shop.Tables.Add("Products");
			products.Columns.Add("ProductID", typeof(int));
			products.Columns.Add("CategoryID", typeof(int));
			products.Columns.Add("Product", typeof(string));
			products.Rows.Add(1, 1, "Chair");
			products.Rows.Add(2, 1, "Desk");
			products.Rows.Add(3, 2, "Lamp");
			products.Rows.Add(4, 2, "Bulb");
			shop.Relations.Add("CategoryProducts", categories.Columns["CategoryID"], products.Columns["CategoryID"]);
			return shop;
		}

		static DataTable StaffTable()
		{
			DataTable staff = new DataTable("Staff");
			staff.Columns.Add("ID", typeof(int));
			staff.Columns.Add("ManagerID", typeof(int));
			staff.Columns.Add("Person", typeof(string));
			staff.Rows.Add(1, DBNull.Value, "Ada");
			staff.Rows.Add(2, 1, "Ben");
			staff.Rows.Add(3, 1, "Cleo");
			staff.Rows.Add(4, 2, "Dan");
			return staff;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Categories.DataSource = Shop();
			Categories.DataMember = "Categories";
			if (!IsPostBack)
			{
				Categories.RetrieveStructure(true);
				GridEXColumn selector = new GridEXColumn();
				selector.Key = "Check";
				selector.ActAsSelector = true;
				Categories.RootTable.Columns.Insert(0, selector);
				GridEXFormatCondition lighting = new GridEXFormatCondition(Categories.RootTable.Columns["Category"], ConditionOperator.Equal, "Lighting");
				lighting.FormatStyle.ForeColor = System.Drawing.Color.Red;
				Categories.RootTable.FormatConditions.Add(lighting);
			}
			Categories.DataBind();

			Staff.DataSource = StaffTable();
			if (!IsPostBack)
			{
				Staff.RetrieveStructure();
				Staff.RootTable.HierarchicalMode = HierarchicalMode.SelfReferencing;
				Staff.RootTable.SelfReferencingSettings.ParentDataMember = "ID";
				Staff.RootTable.SelfReferencingSettings.ChildDataMember = "ManagerID";
				Staff.RootTable.SelfReferencingSettings.ExpandColumn = Staff.RootTable.Columns["Person"];
				GridEXColumn greet = new GridEXColumn();
				greet.Key = "Greet";
				greet.ColumnType = ColumnType.Button;
				greet.ButtonText = "Greet";
				Staff.RootTable.Columns.Add(greet);
			}
			Staff.DataBind();

			Sets.DataSource = Shop();
			Sets.DataMember = "Categories";
			if (!IsPostBack)
			{
				Sets.RetrieveStructure(true);
				GridEXTable sets = Sets.RootTable;
				sets.CellLayoutMode = CellLayoutMode.UseColumnSets;
				foreach (string column in new string[] { "CategoryID", "Category" })
				{
					GridEXColumnSet set = sets.ColumnSets.Add();
					set.ColumnCount = 1;
					set.Add(sets.Columns[column], 0, 0);
				}
			}
			Sets.DataBind();
		}

		// The categories checked with their selectors (GetCheckedRows), after the postbacks of the page.
		protected void Page_PreRender(object sender, EventArgs e)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (GridEXRow row in Categories.GetCheckedRows())
				if (row.Table.Key == "Categories")
					names.Add(Convert.ToString(row.Cells["Category"].Value));
			CheckedCategories.Text = "Checked: " + string.Join(",", names.ToArray());
		}

		// Counts the category records the grid reads from its data source (LoadingRow).
		protected void Categories_LoadingRow(object sender, RowLoadEventArgs e)
		{
			if (e.Row.RowType == RowType.Record && e.Row.Table.Key == "Categories")
				Loaded.Text = Convert.ToString(int.Parse("0" + Loaded.Text) + 1);
		}

		// A person's Greet button (ColumnButtonClick): the row of the button is the grid's current row.
		protected void Staff_ColumnButtonClick(object sender, ColumnActionEventArgs e)
		{
			Greeted.Text = "Greeted " + Staff.GetRow().Cells["Person"].Value + " (" + e.Column.Key + ")";
		}

		// The people at the top of the tree (with no manager) are written in bold.
		protected void Staff_FormattingRow(object sender, RowLoadEventArgs e)
		{
			if (e.Row.RowType == RowType.Record && e.Row.Cells["ManagerID"].Value == DBNull.Value)
				e.Row.RowStyle.Font.Bold = true;
		}
	}
}
