using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The mouse on the grid as a user moves it, through the X server: a column edge dragged, a header dragged to
	// another place, the record navigator's buttons.
	public partial class GridEXTests
	{
		private static void XDo(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("xdotool", arguments);
			info.UseShellExecute = false;
			using (Process process = Process.Start(info))
			{
				while (!process.HasExited)
				{
					Application.DoEvents();
					Thread.Sleep(10);
				}
			}
			for (int i = 0; i < 20; i++)
			{
				Application.DoEvents();
				Thread.Sleep(15);
			}
		}

		// Gives keys while the application's message loop runs (under Mono the loop, not DoEvents, hands keys
		// such as Enter to ProcessDialogKey); the loop ends once done() holds, or after ten seconds.
		private static void PressInMessageLoop(string keys, Func<bool> done)
		{
			ApplicationContext loop = new ApplicationContext();
			Stopwatch waited = Stopwatch.StartNew();
			Thread driver = new Thread(delegate ()
			{
				ProcessStartInfo info = new ProcessStartInfo("xdotool", keys);
				info.UseShellExecute = false;
				using (Process process = Process.Start(info))
					process.WaitForExit();
			});
			using (System.Windows.Forms.Timer check = new System.Windows.Forms.Timer())
			{
				check.Interval = 50;
				check.Tick += delegate
				{
					if (!driver.IsAlive && (done() || waited.ElapsedMilliseconds > 10000))
						loop.ExitThread();
				};
				check.Start();
				driver.Start();
				Application.Run(loop);
			}
			driver.Join();
		}

		// Presses at one client point of the control, moves the pointer in steps to another and lets go there.
		private static void Drag(Control control, Point from, Point to)
		{
			Point start = control.PointToScreen(from);
			Point end = control.PointToScreen(to);
			XDo("mousemove --sync " + start.X + " " + start.Y + " mousedown 1");
			for (int step = 1; step <= 4; step++)
			{
				int x = start.X + (end.X - start.X) * step / 4;
				int y = start.Y + (end.Y - start.Y) * step / 4;
				XDo("mousemove --sync " + x + " " + y);
			}
			XDo("mouseup 1");
		}

		private GridEX CreateBoundCustomers()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			Application.DoEvents();
			return grid;
		}

		// The first client point of the column headers, found down the left of the grid.
		private static Point FindHeaderRow(GridEX grid)
		{
			for (int y = 0; y < grid.Height; y++)
			{
				for (int x = 0; x < grid.Width; x++)
				{
					if (grid.HitTest(x, y) == GridArea.ColumnHeader)
						return new Point(x, y + 3);
				}
			}
			return Point.Empty;
		}

		// The client x of the right edge of the column's header, on the header row.
		private static int FindHeaderRightEdge(GridEX grid, GridEXColumn column, int y)
		{
			int right = -1;
			for (int x = 0; x < grid.Width; x++)
			{
				if (grid.ColumnFromPoint(x, y) == column)
					right = x;
			}
			return right;
		}

		[Fact]
		public void DraggingAColumnHeaderEdgeResizesTheColumn()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXColumn column = grid.RootTable.Columns["Id"];
			int width = column.Width;
			Point header = FindHeaderRow(grid);
			int edge = FindHeaderRightEdge(grid, column, header.Y);
			Assert.True(edge > 0);

			Drag(grid, new Point(edge, header.Y), new Point(edge + 40, header.Y));

			Assert.InRange(column.Width, width + 30, width + 50);
		}

		[Fact]
		public void DraggingAColumnHeaderOntoTheFirstHeaderMovesTheColumn()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXColumn first = grid.RootTable.Columns["Id"];
			GridEXColumn second = grid.RootTable.Columns["Name"];
			Point header = FindHeaderRow(grid);
			int firstRight = FindHeaderRightEdge(grid, first, header.Y);
			int secondRight = FindHeaderRightEdge(grid, second, header.Y);

			Drag(grid, new Point((firstRight + secondRight) / 2, header.Y), new Point(header.X + 4, header.Y));

			Assert.Equal(0, second.Position);
			Assert.Equal(1, first.Position);
		}

		[Fact]
		public void AColumnHiddenWhileTheFieldChooserIsOpenIsListedThereAndADoubleClickShowsItAgain()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXColumn name = grid.RootTable.Columns["Name"];
			GridEXFieldChooser chooser = grid.ShowFieldChooser(form);
			Control list = chooser.Controls[0];
			// The chooser is shown and settled, with nothing to list, before the column is hidden.
			for (int i = 0; i < 300 && !(list.IsHandleCreated && list.Visible) || i < 30; i++)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			name.Visible = false;
			Application.DoEvents();

			// The first entry of the chooser's list, double-clicked.
			Point first = list.PointToScreen(new Point(20, 8));
			XDo("mousemove --sync " + first.X + " " + first.Y + " click --repeat 2 --delay 80 1");
			bool shown = name.Visible;
			grid.HideFieldChooser();

			Assert.True(shown);
		}

		[Fact]
		public void RecordNavigatorButtonsMoveTheCurrentRow()
		{
			GridEX grid = CreateBoundCustomers();
			grid.RecordNavigator = true;
			Application.DoEvents();
			Control navigator = null;
			foreach (Control child in grid.Controls)
			{
				if (child.GetType().Name == "RecordNavigator")
					navigator = child;
			}
			Assert.NotNull(navigator);
			Assert.True(navigator.Visible);
			grid.Row = 0;

			// Without the add-new button the navigator ends with its last-record button.
			Point last = navigator.PointToScreen(new Point(navigator.Width - 10, navigator.Height / 2));
			XDo("mousemove --sync " + last.X + " " + last.Y + " click 1");

			Assert.Equal(2, grid.Row);
		}

		[Fact]
		public void TheRecordNavigatorShowsTheCurrentRowsNewPlaceAfterAHeaderClickSorts()
		{
			GridEX grid = CreateBoundCustomers();
			grid.RecordNavigator = true;
			grid.Row = 0;
			Application.DoEvents();
			Control navigator = null;
			foreach (Control child in grid.Controls)
			{
				if (child.GetType().Name == "RecordNavigator")
					navigator = child;
			}
			Point header = FindHeaderRow(grid);
			int x = header.X;
			while (x < grid.Width && grid.ColumnFromPoint(x, header.Y) != grid.RootTable.Columns["Name"])
				x++;
			Point click = grid.PointToScreen(new Point(x + 5, header.Y));

			// Twice: descending, so the current Alpha goes from the first place to the third.
			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");
			XDo("mousemove --sync " + click.X + " " + click.Y + " click 1");

			Assert.Equal("Alpha", grid.GetRow().Cells["Name"].Value);
			Assert.Equal(2, grid.Row);
			// The navigator's box shows the current row's place, counted from 1.
			Assert.Equal("3", navigator.Controls[0].Text);
		}

		[Fact]
		public void ClickingARowsExpandBoxShowsItsChildRowsAndClickingAgainHidesThem()
		{
			DataSet data = new DataSet("Shop");
			DataTable customers = data.Tables.Add("Customers");
			customers.Columns.Add("Id", typeof(int));
			customers.Columns.Add("Name", typeof(string));
			customers.Rows.Add(1, "Alpha");
			customers.Rows.Add(2, "Beta");
			DataTable orders = data.Tables.Add("Orders");
			orders.Columns.Add("CustomerId", typeof(int));
			orders.Columns.Add("Amount", typeof(decimal));
			orders.Rows.Add(1, 10m);
			orders.Rows.Add(1, 12.5m);
			data.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["CustomerId"]);
			GridEX grid = CreateShownGrid();
			grid.DataSource = data;
			grid.DataMember = "Customers";
			grid.RetrieveStructure(true);
			grid.Hierarchical = true;
			Application.DoEvents();
			Assert.Equal(2, grid.RowCount);

			// The first expand box down the left of the grid is the first customer's.
			Point box = Point.Empty;
			for (int y = 0; y < grid.Height && box.IsEmpty; y++)
			{
				for (int x = 0; x < 40 && box.IsEmpty; x++)
				{
					if (grid.HitTest(x, y) == GridArea.ExpandBox)
						box = new Point(x + 4, y + 4);
				}
			}
			Assert.False(box.IsEmpty);
			Point screen = grid.PointToScreen(box);

			// What the grid shows right after each click is what a full repaint shows: the child rows, and Beta
			// below them, where the layout puts them.
			XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");
			Bitmap shown = Render(grid);
			grid.Refresh();
			Assert.True(SameImage(shown, Render(grid)));
			Assert.True(grid.GetRow(0).Expanded);
			Assert.Equal(4, grid.RowCount);

			// Apart from the first click, so that the two make no double click.
			Thread.Sleep(SystemInformation.DoubleClickTime + 100);
			XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");
			shown = Render(grid);
			grid.Refresh();
			Assert.True(SameImage(shown, Render(grid)));
			Assert.False(grid.GetRow(0).Expanded);
			Assert.Equal(2, grid.RowCount);
		}

		[Fact]
		public void ClickingTheExpandBoxOfARecordInAGroupShowsItsChildRows()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure(true);
			grid.Hierarchical = true;
			grid.RootTable.Groups.Add(new GridEXGroup(grid.RootTable.Columns["Name"]));
			Application.DoEvents();

			// The first expand box down the grid is Alpha's, under its group row.
			Point box = FindExpandBox(grid);
			Point screen = grid.PointToScreen(box);
			XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");

			Assert.True(grid.GetRow(1).Expanded);
			Assert.Equal(RowType.Record, grid.GetRow(2).RowType);
			Assert.Equal(10m, grid.GetRow(2).Cells["Amount"].Value);
		}

		[Fact]
		public void ClickingTheExpandBoxOfASelfReferencingRowShowsItsChildUnderIt()
		{
			// Items whose ParentId names the Id of their parent: Child under Root.
			DataTable items = new DataTable("Items");
			items.Columns.Add("Name", typeof(string));
			items.Columns.Add("Id", typeof(int));
			items.Columns.Add("ParentId", typeof(int));
			items.Rows.Add("Root", 1, DBNull.Value);
			items.Rows.Add("Child", 2, 1);
			items.Rows.Add("Other", 3, DBNull.Value);
			GridEX grid = CreateShownGrid();
			grid.DataSource = items;
			grid.RetrieveStructure();
			Application.DoEvents();
			// The tree is set up on the shown grid, its child member last.
			grid.RootTable.HierarchicalMode = HierarchicalMode.SelfReferencing;
			grid.RootTable.SelfReferencingSettings.ParentDataMember = "Id";
			Application.DoEvents();
			grid.RootTable.SelfReferencingSettings.ChildDataMember = "ParentId";
			Application.DoEvents();
			Assert.Equal(2, grid.RowCount);

			// The one expand box is Root's, in its first cell.
			Point box = FindExpandBox(grid);
			Assert.False(box.IsEmpty);
			Point screen = grid.PointToScreen(box);
			XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");

			Assert.Equal(3, grid.RowCount);
			Assert.Equal("Child", grid.GetRow(1).Cells["Name"].Value);
			Assert.Equal("Other", grid.GetRow(2).Cells["Name"].Value);

			// The tree turned off leaves plain rows with no expand box.
			grid.RootTable.HierarchicalMode = HierarchicalMode.UseChildTables;
			Application.DoEvents();
			Assert.True(FindExpandBox(grid).IsEmpty);
		}

		private static Point FindExpandBox(GridEX grid)
		{
			for (int y = 0; y < grid.Height; y++)
				for (int x = 0; x < grid.Width; x++)
					if (grid.HitTest(x, y) == GridArea.ExpandBox)
						return new Point(x + 4, y + 4);
			return Point.Empty;
		}

		[Fact]
		public void AHeaderDraggedWhileTheGridPaintsAgainStillGroupsWhenDroppedInTheGroupByBox()
		{
			GridEX grid = CreateBoundCustomers();
			Point header = FindHeaderRow(grid);
			GridEXColumn name = grid.RootTable.Columns["Name"];
			int x = header.X;
			while (x < grid.Width && grid.ColumnFromPoint(x, header.Y) != name)
				x++;
			Point start = grid.PointToScreen(new Point(x + 5, header.Y));
			Point box = grid.PointToScreen(new Point(grid.Width - 20, 6));

			XDo("mousemove --sync " + start.X + " " + start.Y + " mousedown 1");
			for (int step = 1; step <= 4; step++)
			{
				XDo("mousemove --sync " + (start.X + (box.X - start.X) * step / 4) + " " + (start.Y + (box.Y - start.Y) * step / 4));
				// Each paint lays the rows out again, which releases the items of the layout before.
				grid.Refresh();
			}
			XDo("mouseup 1");

			Assert.Equal(1, grid.RootTable.Groups.Count);
			Assert.Equal(name, grid.RootTable.Groups[0].Column);
		}

		// The pointer over a cell of the second row shows the grid's cell tooltip text, and none once CellToolTip is None.
		[Fact]
		public void TheCellUnderThePointerShowsTheGridsCellToolTipText()
		{
			GridEX grid = CreateBoundCustomers();
			grid.CellToolTipText = "Tip";
			Point header = FindHeaderRow(grid);
			int y = header.Y;
			while (y < grid.Height && grid.RowPositionFromPoint(header.X + 5, y) != 1)
				y++;
			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			Func<string> shownText = delegate
			{
				object window = typeof(GridEX).GetField("toolTip", flags).GetValue(grid);
				return window == null ? "" : (string)window.GetType().GetMethod("GetText", flags).Invoke(window, null);
			};
			Point cell = grid.PointToScreen(new Point(header.X + 5, y + 3));

			XDo("mousemove --sync " + cell.X + " " + cell.Y);

			Assert.Equal("Tip", shownText());

			grid.CellToolTip = CellToolTip.None;
			XDo("mousemove --sync " + cell.X + " " + (cell.Y - 20));
			XDo("mousemove --sync " + cell.X + " " + cell.Y);
			Assert.Equal("", shownText());
		}

		// A cell tooltip longer than the text the tooltip measures whole is measured, cut, in the grid's font. (Under
		// Mono the tip's window is not made, which refuses its null caption, so the measured size is read.)
		[Fact]
		public void AVeryLongCellToolTipIsMeasuredInTheGridsFont()
		{
			GridEX grid = CreateBoundCustomers();
			grid.CellToolTipText = new string('x', 70000);
			Point header = FindHeaderRow(grid);
			Point cell = grid.PointToScreen(new Point(header.X + 5, header.Y + 25));

			XDo("mousemove --sync " + cell.X + " " + (cell.Y + 20) + " click 1");
			XDo("mousemove --sync " + cell.X + " " + cell.Y);
			for (int i = 0; i < 50; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}

			System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			object window = typeof(GridEX).GetField("toolTip", flags).GetValue(grid);
			Size measured = (Size)window.GetType().GetField("actualSize", flags).GetValue(window);
			Assert.True(measured.Height >= grid.Font.Height, measured.ToString());
		}
	}
}
