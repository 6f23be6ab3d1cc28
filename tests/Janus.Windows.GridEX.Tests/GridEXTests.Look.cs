using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The grid's look: format conditions and visual styles, seen in what it paints.
	public partial class GridEXTests
	{
		private static int CountPixels(Bitmap image, Color color)
		{
			int count = 0;
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
					if (image.GetPixel(x, y).ToArgb() == color.ToArgb())
						count++;
			return count;
		}

		[Fact]
		public void AnAutoSizedImageColumnIsWideEnoughForItsImages()
		{
			System.Data.DataTable pictures = new System.Data.DataTable("Pictures");
			pictures.Columns.Add("Name", typeof(string));
			pictures.Columns.Add("Picture", typeof(Image));
			pictures.Rows.Add("Wide", new Bitmap(150, 10));
			GridEX grid = CreateShownGrid();
			grid.DataSource = pictures;
			grid.RetrieveStructure();
			GridEXColumn column = grid.RootTable.Columns["Picture"];
			column.ColumnType = ColumnType.BoundImage;
			column.Width = 40;
			Application.DoEvents();

			column.AutoSize();

			Assert.True(column.Width >= 150);
		}

		// A fixed BoundImageSize sets the width that auto-size gives the column.
		[Fact]
		public void AnAutoSizedImageColumnIsWideEnoughForItsFixedImageSize()
		{
			System.Data.DataTable pictures = new System.Data.DataTable("Pictures");
			pictures.Columns.Add("Picture", typeof(Image));
			pictures.Rows.Add(new Bitmap(10, 10));
			GridEX grid = CreateShownGrid();
			grid.DataSource = pictures;
			grid.RetrieveStructure();
			GridEXColumn column = grid.RootTable.Columns["Picture"];
			column.ColumnType = ColumnType.BoundImage;
			column.BoundImageSize = new Size(150, 10);
			Application.DoEvents();

			column.AutoSize();

			Assert.True(column.Width >= 150);
		}

		[Fact]
		public void AFormatConditionPaintsTheMatchingRowWithItsStyle()
		{
			GridEX grid = CreateBoundCustomers();
			Color marker = Color.FromArgb(250, 10, 20);
			Assert.Equal(0, CountPixels(Render(grid), marker));

			GridEXFormatCondition condition = new GridEXFormatCondition(grid.RootTable.Columns["Name"], ConditionOperator.Equal, "Beta");
			condition.FormatStyle.BackColor = marker;
			grid.RootTable.FormatConditions.Add(condition);
			Application.DoEvents();

			Assert.True(CountPixels(Render(grid), marker) > 100);
		}

		[Fact]
		public void TheExamplesGridRepaintsItsHeadersInTheSchemeTheVisualStyleManagerChangesTo()
		{
			// The example's window, made and shown while a timer closes the libraries' notices (every other window) as
			// a user closes them.
			using (Timer notices = new Timer())
			{
				notices.Interval = 100;
				notices.Tick += delegate
				{
					foreach (Form open in new List<Form>(EnumerateForms()))
						if (open != form)
							FindButton(open).PerformClick();
				};
				notices.Start();
				form = new Janus.Windows.Example.MainForm();
				form.Show();
				for (int i = 0; i < 200 && Application.OpenForms.Count > 1; i++)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(20);
				}
			}
			GridEX grid = (GridEX)form.Controls.Find("gridEX1", true)[0];
			VisualStyleManager manager = (VisualStyleManager)form.GetType().GetField("visualStyleManager1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
			Point header = FindHeaderRow(grid);
			Color blue = Render(grid).GetPixel(header.X + 20, header.Y);

			manager.ColorSchemes[0].OfficeColorScheme = OfficeColorScheme.Black;
			Application.DoEvents();

			Assert.NotEqual(blue, Render(grid).GetPixel(header.X + 20, header.Y));
		}

		[Fact]
		public void AColumnsCellBackColorSetOnAShownGridIsPaintedAtOnce()
		{
			GridEX grid = CreateBoundCustomers();
			Color marker = Color.FromArgb(250, 10, 20);

			grid.RootTable.Columns["Name"].CellStyle.BackColor = marker;
			Application.DoEvents();

			Assert.True(CountPixels(Render(grid), marker) > 100);
		}

		[Fact]
		public void ANewStyleSetToAColumnOfAShownGridIsPaintedAndSoAreItsLaterChanges()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXFormatStyle style = new GridEXFormatStyle();
			style.BackColor = Color.FromArgb(250, 10, 20);

			grid.RootTable.Columns["Name"].CellStyle = style;
			Application.DoEvents();
			Assert.True(CountPixels(Render(grid), style.BackColor) > 100);

			style.BackColor = Color.FromArgb(10, 20, 250);
			Application.DoEvents();
			Assert.True(CountPixels(Render(grid), style.BackColor) > 100);
		}

		[Fact]
		public void AnOfficeVisualStylePaintsTheGridOtherwiseThanTheStandardOne()
		{
			GridEX grid = CreateBoundCustomers();
			Bitmap standard = Render(grid);

			grid.VisualStyle = VisualStyle.Office2007;
			Application.DoEvents();

			Assert.False(SameImage(standard, Render(grid)));
		}
			[Fact]
		public void TheSortGlyphOfAGroupInTheGroupByBoxHasNoMagentaGround()
		{
			GridEX grid = CreateBoundCustomers();
			grid.GroupByBoxVisible = true;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			Application.DoEvents();

			Assert.Equal(0, CountPixels(Render(grid), Color.Magenta));
		}
			[Fact]
		public void AGroupRowRunsAcrossTheColumnsOfTheTable()
		{
			GridEX grid = CreateBoundCustomers();
			Color marker = Color.FromArgb(20, 200, 30);
			grid.GroupRowFormatStyle.BackColor = marker;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			Application.DoEvents();
			Bitmap image = Render(grid);

			int columnsWidth = 0;
			foreach (GridEXColumn column in grid.RootTable.Columns)
				if (column.Visible)
					columnsWidth += column.Width;
			int widest = 0;
			for (int y = 0; y < image.Height; y++)
			{
				int count = 0;
				for (int x = 0; x < image.Width; x++)
				{
					// The style's back colour, or the gradient the visual style draws from it.
					Color pixel = image.GetPixel(x, y);
					if (pixel.G > 150 && pixel.R < 150 && pixel.B < 150)
						count++;
				}
				widest = System.Math.Max(widest, count);
			}
			Assert.True(widest >= columnsWidth * 8 / 10, "group row " + widest + " px wide, columns " + columnsWidth);
		}
			[Fact]
		public void RowHeadersArePaintedInTheHeadersColours()
		{
			GridEX grid = CreateBoundCustomers();
			grid.RowHeaders = InheritableBoolean.True;
			Application.DoEvents();
			Bitmap image = Render(grid);

			// A row header drawn from no colour was a black gradient down each row.
			int headerPixels = 0;
			int dark = 0;
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
				{
					if (grid.HitTest(x, y) != GridArea.RowHeader)
						continue;
					headerPixels++;
					Color pixel = image.GetPixel(x, y);
					if (pixel.R < 60 && pixel.G < 60 && pixel.B < 60)
						dark++;
				}
			Assert.True(headerPixels > 100, headerPixels + " row header pixels");
			Assert.True(dark < headerPixels / 10, dark + " of " + headerPixels + " row header pixels dark");
		}
			[Fact]
		public void AGroupRowShowsItsExpandBox()
		{
			GridEX grid = CreateBoundCustomers();
			grid.Hierarchical = false;
			grid.RowHeaders = InheritableBoolean.True;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			Application.DoEvents();
			Bitmap image = Render(grid);

			int boxPixels = 0;
			int dark = 0;
			for (int y = 0; y < image.Height; y++)
				for (int x = 0; x < image.Width; x++)
				{
					if (grid.HitTest(x, y) != GridArea.ExpandBox)
						continue;
					boxPixels++;
					Color pixel = image.GetPixel(x, y);
					if (pixel.R < 100 && pixel.G < 100 && pixel.B < 100)
						dark++;
				}
			Assert.True(boxPixels > 100, boxPixels + " expand box pixels");
			Assert.True(dark >= 3 * 5, dark + " dark pixels in the expand boxes");
		}
			[Fact]
		public void ClickingAGroupsExpandBoxCollapsesTheGroup()
		{
			GridEX grid = CreateBoundCustomers();
			grid.Hierarchical = false;
			grid.RowHeaders = InheritableBoolean.True;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			grid.ExpandGroups();
			Application.DoEvents();
			int expandedCount = grid.RowCount;

			Point box = Point.Empty;
			for (int y = 0; y < grid.Height && box.IsEmpty; y++)
				for (int x = 0; x < grid.Width && box.IsEmpty; x++)
					if (grid.HitTest(x, y) == GridArea.ExpandBox)
						box = new Point(x + 5, y + 5);
			Assert.False(box.IsEmpty);
			Point screen = grid.PointToScreen(box);
			XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");

			Assert.Equal(expandedCount - 1, grid.RowCount);
		}
			[Fact]
		public void WithoutRowHeadersADoubleClickOnAGroupRowCollapsesIt()
		{
			// A group row has its expand box in the row headers only; without them it opens and closes by a double
			// click (or the + and - keys).
			GridEX grid = CreateBoundCustomers();
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			grid.ExpandGroups();
			Application.DoEvents();
			int expandedCount = grid.RowCount;
			Point header = FindHeaderRow(grid);
			Point group = grid.PointToScreen(new Point(grid.Width / 3, header.Y + 20));
			Assert.Equal(GridArea.GroupRow, grid.HitTest(grid.Width / 3, header.Y + 20));

			XDo("mousemove --sync " + group.X + " " + group.Y + " click --repeat 2 --delay 80 1");

			Assert.Equal(expandedCount - 1, grid.RowCount);
		}
			[Fact]
		public void ASortedColumnsHeaderShowsASortArrow()
		{
			GridEX grid = CreateBoundCustomers();
			grid.VisualStyle = VisualStyle.Standard;
			Application.DoEvents();
			Bitmap unsorted = Render(grid);
			GridEXColumn column = grid.RootTable.Columns["Id"];
			Point header = FindHeaderRow(grid);
			int right = FindHeaderRightEdge(grid, column, header.Y);
			Point click = grid.PointToScreen(new Point(right - 30, header.Y));
			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");
			XDo("mousemove --sync 0 0");
			Assert.Equal(SortOrder.Ascending, column.SortOrder);
			Bitmap sorted = Render(grid);

			// The header of the column changes on the right, where the arrow is drawn, though its caption stays.
			int changed = 0;
			for (int y = header.Y - 3; y < header.Y + 14 && y < grid.Height; y++)
				for (int x = right - 20; x < right; x++)
					if (x >= 0 && unsorted.GetPixel(x, y).ToArgb() != sorted.GetPixel(x, y).ToArgb())
						changed++;
			Assert.True(changed >= 8, changed + " pixels changed at the header's right");
		}
			[Fact]
		public void ASortKeyAddedInCodeShowsTheRowsInTheirNewOrder()
		{
			GridEX grid = CreateBoundCustomers();
			grid.RootTable.SortKeys.Add(new GridEXSortKey(grid.RootTable.Columns["Id"], SortOrder.Descending));
			Application.DoEvents();
			Assert.Equal(3, grid.GetRow(0).Cells["Id"].Value);

			// What the grid shows is what a full repaint shows.
			Bitmap shown = Render(grid);
			grid.Refresh();
			Application.DoEvents();
			Assert.True(SameImage(shown, Render(grid)));
		}

		// In the Office 2010 style the gradient of a group row runs once across the row, and that of a group total cell
		// once across the cell.
		[Fact]
		public void AnOffice2010GroupRowsGradientRunsOnceAcrossTheRow()
		{
			GridEX grid = CreateBoundCustomers();
			grid.VisualStyle = VisualStyle.Office2010;
			grid.RootTable.Columns["Id"].AggregateFunction = AggregateFunction.Count;
			grid.GroupTotals = GroupTotals.Always;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			Application.DoEvents();
			Bitmap image = Render(grid);
			foreach (GridArea area in new GridArea[] { GridArea.GroupRow, GridArea.GroupTotalRow })
			{
				int y = 0;
				while (grid.HitTest(grid.Width / 2, y) != area)
					y++;
				// Along the top, above the text and off the borders, no step back to the gradient's first colour.
				int jumps = 0;
				for (int x = 0; x + 3 < grid.Width; x++)
				{
					Color left = image.GetPixel(x, y + 3), right = image.GetPixel(x + 1, y + 3);
					if (grid.HitTest(x, y + 3) == area && grid.HitTest(x + 3, y + 3) == area && grid.ColumnFromPoint(x, y + 3) == grid.ColumnFromPoint(x + 3, y + 3)
						&& System.Math.Abs(left.R - right.R) + System.Math.Abs(left.G - right.G) + System.Math.Abs(left.B - right.B) > 40)
						jumps++;
				}
				Assert.True(jumps == 0, jumps + " steps back in the " + area);
			}
		}
	}
}
