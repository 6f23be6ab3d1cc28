using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The grid's data jobs as a user has them: sorting by a header click, groups with totals, the filter, child
	// tables and layout files.
	public partial class GridEXTests
	{
		// Sales in two regions.
		private static DataTable CreateSales()
		{
			DataTable sales = new DataTable("Sales");
			sales.Columns.Add("Region", typeof(string));
			sales.Columns.Add("Amount", typeof(int));
			sales.Rows.Add("North", 10);
			sales.Rows.Add("South", 20);
			sales.Rows.Add("North", 30);
			return sales;
		}

		private GridEX CreateBoundSales()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateSales();
			grid.RetrieveStructure();
			Application.DoEvents();
			return grid;
		}

		[Fact]
		public void ClickingAColumnHeaderSortsTheRowsByThatColumn()
		{
			GridEX grid = CreateBoundCustomers();
			Point header = FindHeaderRow(grid);
			GridEXColumn name = grid.RootTable.Columns["Name"];
			int x = header.X;
			while (x < grid.Width && grid.ColumnFromPoint(x, header.Y) != name)
				x++;
			Point click = grid.PointToScreen(new Point(x + 5, header.Y));

			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");
			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");

			Assert.Equal(1, grid.RootTable.SortKeys.Count);
			Assert.Equal("Gamma", grid.GetRow(0).Cells["Name"].Value);
			Assert.Equal("Alpha", grid.GetRow(2).Cells["Name"].Value);
		}

		[Fact]
		public void GroupingByAColumnMakesGroupRowsThatCollapseAndExpandWithTheirTotals()
		{
			GridEX grid = CreateBoundSales();
			grid.RootTable.Columns["Amount"].AggregateFunction = AggregateFunction.Sum;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Region"]));
			Application.DoEvents();

			grid.CollapseGroups();
			Assert.Equal(2, grid.RowCount);
			Assert.Equal(RowType.GroupHeader, grid.GetRow(0).RowType);
			grid.ExpandGroups();
			Assert.Equal(5, grid.RowCount);
			Assert.Equal(60, System.Convert.ToInt32(grid.GetTotal(grid.RootTable.Columns["Amount"], AggregateFunction.Sum)));

			// The total row shows the column's sum, painted in dark text.
			grid.TotalRow = InheritableBoolean.True;
			Application.DoEvents();
			Assert.Equal(60, System.Convert.ToInt32(grid.GetTotalRow().Cells["Amount"].Value));
			Bitmap shown = Render(grid);
			int dark = 0;
			for (int y = 0; y < grid.Height; y++)
				for (int x = 0; x < grid.Width; x++)
					if (grid.HitTest(x, y) == GridArea.TotalRow && shown.GetPixel(x, y).GetBrightness() < 0.4f)
						dark++;
			Assert.True(dark > 10);
		}

		[Fact]
		public void ATotalRowTurnedOnOnAShownGridIsLaidOutAtOnce()
		{
			GridEX grid = CreateBoundSales();

			grid.TotalRow = InheritableBoolean.True;
			Application.DoEvents();

			bool shown = false;
			for (int y = 0; y < grid.Height && !shown; y++)
				shown = grid.HitTest(60, y) == GridArea.TotalRow;
			Assert.True(shown);
		}

		[Fact]
		public void DraggingAColumnHeaderIntoTheGroupByBoxGroupsByThatColumn()
		{
			GridEX grid = CreateBoundSales();
			Point header = FindHeaderRow(grid);
			GridEXColumn region = grid.RootTable.Columns["Region"];
			int x = header.X;
			while (x < grid.Width && grid.ColumnFromPoint(x, header.Y) != region)
				x++;
			Point box = Point.Empty;
			for (int y = 0; y < header.Y && box.IsEmpty; y++)
				if (grid.HitTest(grid.Width - 20, y) == GridArea.GroupByBox)
					box = new Point(grid.Width - 20, y + 4);

			Drag(grid, new Point(x + 5, header.Y), box);

			Assert.Equal(1, grid.RootTable.Groups.Count);
			Assert.Equal(region, grid.RootTable.Groups[0].Column);
			Assert.Equal(RowType.GroupHeader, grid.GetRow(0).RowType);
		}

		// In an office style the pressed header is painted hot at once, by a paint that lays the rows out again. The
		// header of Name is pressed apart from the clicks before, so that no press makes a double click.
		private Point PressableOfficeHeader(GridEX grid)
		{
			grid.VisualStyle = VisualStyle.Office2007;
			Application.DoEvents();
			Point header = FindHeaderRow(grid);
			int x = header.X;
			while (x < grid.Width && grid.ColumnFromPoint(x, header.Y) != grid.RootTable.Columns["Name"])
				x++;
			System.Threading.Thread.Sleep(SystemInformation.DoubleClickTime + 100);
			return new Point(x + 5, header.Y);
		}

		[Fact]
		public void InAnOfficeStyleAHeaderClickSorts()
		{
			GridEX grid = CreateBoundCustomers();
			Point click = grid.PointToScreen(PressableOfficeHeader(grid));

			// Twice (a pixel apart, so that the two make no double click): descending.
			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");
			XDo("mousemove --sync " + (click.X + 1) + " " + click.Y + " click 1");

			Assert.Equal("Gamma", grid.GetRow(0).Cells["Name"].Value);
		}

		[Fact]
		public void InAnOfficeStyleAHeaderDraggedIntoTheGroupByBoxGroups()
		{
			GridEX grid = CreateBoundCustomers();

			Drag(grid, PressableOfficeHeader(grid), new Point(grid.Width - 20, 6));

			Assert.Equal(1, grid.RootTable.Groups.Count);
			Assert.Equal(grid.RootTable.Columns["Name"], grid.RootTable.Groups[0].Column);
		}

		[Fact]
		public void TextTypedIntoACellIsWrittenToTheDataSourceWhenTheRowIsUpdated()
		{
			DataSet data = CreateCustomers();
			GridEX grid = CreateShownGrid();
			grid.DataSource = data;
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			Application.DoEvents();
			Rectangle cell = grid.GetCellBounds(1, grid.RootTable.Columns["Name"]);
			Point click = grid.PointToScreen(new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));

			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");
			XDo("type Delta");
			Assert.True(grid.DataChanged);
			grid.UpdateData();

			Assert.Equal("Delta", data.Tables["Customers"].Rows[1]["Name"]);
		}

		[Fact]
		public void ApplyFilterKeepsTheMatchingRowsAndRemoveFiltersShowsAllAgain()
		{
			GridEX grid = CreateBoundCustomers();

			grid.RootTable.ApplyFilter(new GridEXFilterCondition(grid.RootTable.Columns["Name"], ConditionOperator.Equal, "Beta"));
			Application.DoEvents();
			Assert.Equal(1, grid.RowCount);
			Assert.Equal("Beta", grid.GetRow(0).Cells["Name"].Value);

			grid.RemoveFilters();
			Application.DoEvents();
			Assert.Equal(3, grid.RowCount);
		}

		[Fact]
		public void AValueTypedIntoTheFilterRowFiltersTheRowsWhenEnterIsPressed()
		{
			GridEX grid = CreateBoundCustomers();
			grid.FilterMode = FilterMode.Automatic;
			Point filter = FilterRowPoint(grid, "Name");

			ClickAt(grid, new Point(filter.X + 10, filter.Y), "type Beta");
			PressInMessageLoop("key Return", delegate { return grid.RowCount == 1; });

			Assert.Equal(1, grid.RowCount);
			Assert.Equal("Beta", grid.GetRow(0).Cells["Name"].Value);
		}

		// The left end of a column's cell in the filter row.
		private static Point FilterRowPoint(GridEX grid, string column)
		{
			Application.DoEvents();
			Point filter = Point.Empty;
			for (int y = 0; y < grid.Height && filter.IsEmpty; y++)
				if (grid.HitTest(10, y) == GridArea.FilterRow)
					filter = new Point(10, y + 4);
			while (grid.ColumnFromPoint(filter.X, filter.Y) != grid.RootTable.Columns[column])
				filter.X++;
			return filter;
		}

		[Fact]
		public void ADateTypedIntoTheFilterRowKeepsTheRowsOfThatWholeDay()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			tasks.Rows.Add(3, 3, new DateTime(2024, 3, 5, 23, 59, 59, 500), 1, false);
			grid.FilterMode = FilterMode.Automatic;
			Point filter = FilterRowPoint(grid, "Due");

			ClickAt(grid, new Point(filter.X + 20, filter.Y), "key ctrl+a type 03/05/2024");
			PressInMessageLoop("key Return", delegate { return grid.RowCount == 2; });

			Assert.Equal(2, grid.RowCount);
		}

		[Fact]
		public void ChildTableRowsShowUnderTheirParentWhenItIsExpanded()
		{
			GridEX grid = CreateShownGrid();
			grid.Hierarchical = true;
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure(true);
			Application.DoEvents();
			Assert.Equal(1, grid.RootTable.ChildTables.Count);
			int collapsed = grid.RowCount;

			grid.ExpandRecords();
			Application.DoEvents();

			Assert.True(grid.RowCount > collapsed);
		}

		[Fact]
		public void AChildTablesColumnCanBeGroupedByBesideACustomGroup()
		{
			GridEX grid = CreateShownGrid();
			grid.Hierarchical = true;
			grid.AllowChildTableGroups = true;
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure(true);
			GridEXCustomGroup custom = new GridEXCustomGroup();
			grid.RootTable.CustomGroups.Add(custom);
			grid.RootTable.Groups.Add(new GridEXGroup(custom));
			Application.DoEvents();

			Assert.True(grid.RootTable.CanGroupBy(grid.RootTable.ChildTables[0].Columns["Amount"]));
		}

		[Fact]
		public void ALayoutFileSavedAndLoadedAgainRestoresTheColumnWidths()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXColumn name = grid.RootTable.Columns["Name"];
			name.Width = 140;
			MemoryStream file = new MemoryStream();
			grid.SaveLayoutFile(file);

			name.Width = 60;
			file.Position = 0;
			grid.LoadLayoutFile(file);

			Assert.Equal(140, grid.RootTable.Columns["Name"].Width);
		}

		[Fact]
		public void ALayoutFileSavedWithASortKeyAndAGroupLoadsThemBack()
		{
			GridEX grid = CreateBoundSales();
			grid.RootTable.SortKeys.Add(grid.RootTable.Columns["Amount"], Janus.Windows.GridEX.SortOrder.Descending);
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Region"]));
			MemoryStream file = new MemoryStream();
			grid.SaveLayoutFile(file);

			grid.RootTable.SortKeys.Clear();
			grid.RootTable.Groups.Clear();
			file.Position = 0;
			grid.LoadLayoutFile(file);

			Assert.Equal(grid.RootTable.Columns["Region"], grid.RootTable.Groups[0].Column);
			Assert.Equal(Janus.Windows.GridEX.SortOrder.Descending, grid.RootTable.SortKeys[0].SortOrder);
			Assert.Equal(30, grid.GetRow(1).Cells["Amount"].Value);
		}

		[Fact]
		public void AGridThatSavesItsSettingsGetsItsColumnWidthsBackWhenMadeAgain()
		{
			// The grid saves its layout under its settings key when it is disposed and loads it when its
			// initialization ends, as a form's designer code makes it. Mono's settings base class reads the
			// settings service from the component's site, which the form's components container gives.
			string key = "GridEXTests" + System.Guid.NewGuid().ToString("N");
			GridEX grid = CreateShownGrid();
			new System.ComponentModel.Container().Add(grid);
			grid.SettingsKey = key;
			grid.SaveSettings = true;
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			grid.RootTable.Columns["Name"].Width = 150;
			form.Dispose();

			GridEX again = CreateShownGrid();
			new System.ComponentModel.Container().Add(again);
			((System.ComponentModel.ISupportInitialize)again).BeginInit();
			again.SettingsKey = key;
			again.SaveSettings = true;
			again.DataSource = CreateCustomers();
			again.DataMember = "Customers";
			((System.ComponentModel.ISupportInitialize)again).EndInit();

			Assert.Equal(150, again.RootTable.Columns["Name"].Width);
			Assert.Equal(3, again.RowCount);
		}

		// The heights of the group total rows, top down, along the given x.
		private static List<int> GroupTotalRowHeights(GridEX grid, int x)
		{
			List<int> heights = new List<int>();
			for (int y = 0, run = 0; y <= grid.Height; y++)
			{
				if (y < grid.Height && grid.HitTest(x, y) == GridArea.GroupTotalRow)
					run++;
				else if (run > 0)
				{
					heights.Add(run);
					run = 0;
				}
			}
			return heights;
		}

		// A group total cell with an image in a small font keeps the height an image needs, in columns (the image
		// list's height) and in column sets (a line of the grid's font).
		[Fact]
		public void AGroupTotalRowWithAnImageInASmallFontKeepsTheImagesHeight()
		{
			GridEX grid = CreateBoundSales();
			grid.RootTable.Columns["Amount"].AggregateFunction = AggregateFunction.Sum;
			grid.GroupTotals = GroupTotals.Always;
			grid.ImageList = new ImageList();
			grid.GroupTotalRowFormatStyle.Font = new Font(FontFamily.GenericSansSerif, 5);
			grid.FormattingRow += delegate(object sender, RowLoadEventArgs e)
			{
				if (e.Row.RowType == RowType.GroupFooter && e.Row.Parent.GroupCaption.Contains("North"))
					e.Row.Cells["Amount"].Image = new Bitmap(16, 16);
			};
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Region"]));
			grid.ExpandGroups();
			Application.DoEvents();
			List<int> inColumns = GroupTotalRowHeights(grid, 60);

			GridEXColumnSet set = new GridEXColumnSet();
			grid.RootTable.ColumnSets.Add(set);
			set.ColumnCount = 2;
			set.Add(grid.RootTable.Columns["Region"], 0, 0);
			set.Add(grid.RootTable.Columns["Amount"], 0, 1);
			grid.RootTable.CellLayoutMode = CellLayoutMode.UseColumnSets;
			Application.DoEvents();
			List<int> inSets = GroupTotalRowHeights(grid, 60);

			// North's total row has the image, South's has none.
			Assert.True(inColumns[0] >= inColumns[1], string.Join(",", inColumns));
			Assert.True(inSets[0] > inSets[1], string.Join(",", inSets));
		}

		[Fact]
		public void AGroupAddedToATableBeforeItHasAGridGroupsTheGridsRows()
		{
			GridEXTable table = new GridEXTable();
			table.Columns.Add("Region");
			table.Columns.Add("Amount");
			table.Groups.Add(table.Columns["Region"]);
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateSales();
			grid.RootTable = table;
			Application.DoEvents();

			Assert.Equal(RowType.GroupHeader, grid.GetRow(0).RowType);
		}
	}
}
