using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// Moving the current row: the Move methods, Find, the keyboard and what HitTest tells of a point.
	public partial class GridEXTests
	{
		[Fact]
		public void MoveMethodsChangeTheCurrentRow()
		{
			GridEX grid = CreateBoundCustomers();

			grid.MoveFirst();
			Assert.Equal(0, grid.Row);
			grid.MoveNext();
			Assert.Equal(1, grid.Row);
			grid.MoveLast();
			Assert.Equal(2, grid.Row);
			grid.MovePrevious();
			Assert.Equal(1, grid.Row);
			grid.MoveTo(0);
			Assert.Equal(0, grid.Row);
			Assert.Equal("Alpha", grid.GetRow().Cells["Name"].Value);
		}

		[Fact]
		public void FindMakesTheFirstMatchingRowCurrent()
		{
			GridEX grid = CreateBoundCustomers();
			grid.MoveFirst();

			Assert.True(grid.Find(grid.RootTable.Columns["Name"], ConditionOperator.Equal, "Gamma", 0, 1));
			Assert.Equal(2, grid.Row);
			Assert.False(grid.Find(grid.RootTable.Columns["Name"], ConditionOperator.Equal, "Delta", 0, 1));
			Assert.Equal(2, grid.Row);
		}

		[Fact]
		public void ArrowKeysMoveTheCurrentRow()
		{
			GridEX grid = CreateBoundCustomers();
			// Without editing, so that the click leaves the focus on the grid rather than on a cell's editor.
			grid.AllowEdit = InheritableBoolean.False;
			Point header = FindHeaderRow(grid);
			// A click on the first row's cell gives the grid the focus and makes that row current.
			Point cell = grid.PointToScreen(new Point(header.X + 10, header.Y + 20));
			XDo("mousemove --sync " + cell.X + " " + cell.Y + " click 1");
			Assert.Equal(0, grid.Row);

			XDo("key Down");
			Assert.Equal(1, grid.Row);
			XDo("key Down");
			Assert.Equal(2, grid.Row);
			XDo("key Up");
			Assert.Equal(1, grid.Row);
		}

		[Fact]
		public void HitTestTellsTheAreaUnderAPoint()
		{
			GridEX grid = CreateBoundCustomers();
			Point header = FindHeaderRow(grid);
			Assert.NotEqual(Point.Empty, header);

			Assert.Equal(GridArea.ColumnHeader, grid.HitTest(header.X + 10, header.Y));
			Assert.Equal(GridArea.Cell, grid.HitTest(header.X + 10, header.Y + 20));
			Assert.Equal(GridArea.GroupByBox, grid.HitTest(header.X + 10, 4));
			Assert.Equal(GridArea.BackGround, grid.HitTest(grid.Width / 2, grid.Height - 40));
			Assert.Equal(GridArea.None, grid.HitTest(-5, -5));
		}

		[Fact]
		public void ClickingAnotherRowUnselectsTheRowSelectedBefore()
		{
			GridEX grid = CreateBoundCustomers();
			grid.AllowEdit = InheritableBoolean.False;
			Point header = FindHeaderRow(grid);
			Point first = grid.PointToScreen(new Point(header.X + 10, header.Y + 20));
			XDo("mousemove --sync " + first.X + " " + first.Y + " click 1");
			Assert.True(grid.GetRow(0).Selected);

			// The third row, apart in time from the first click so that the two make no double click.
			System.Threading.Thread.Sleep(SystemInformation.DoubleClickTime + 100);
			Point third = grid.PointToScreen(new Point(header.X + 10, header.Y + 52));
			XDo("mousemove --sync " + third.X + " " + third.Y + " click 1");

			Assert.Equal(2, grid.Row);
			Assert.Equal(1, grid.SelectedItems.Count);
			Assert.False(grid.GetRow(0).Selected);
			Assert.True(grid.GetRow(2).Selected);
		}

		[Fact]
		public void DraggingDownTheRowHeadersOfAMultipleSelectionGridSelectsTheRows()
		{
			GridEX grid = CreateBoundCustomers();
			grid.AllowEdit = InheritableBoolean.False;
			grid.SelectionMode = SelectionMode.MultipleSelection;
			grid.RowHeaders = InheritableBoolean.True;
			Application.DoEvents();
			Point header = FindHeaderRow(grid);
			// The row headers: the first point of the first row that is a row header.
			int x = 0;
			while (x < grid.Width && grid.HitTest(x, header.Y + 20) != GridArea.RowHeader)
				x++;
			Assert.True(x < grid.Width);

			// From the first row's header down to the third's, the button held.
			Drag(grid, new Point(x + 4, header.Y + 20), new Point(x + 4, header.Y + 52));

			Assert.Equal(3, grid.SelectedItems.Count);
			Assert.True(grid.GetRow(0).Selected);
			Assert.True(grid.GetRow(1).Selected);
			Assert.True(grid.GetRow(2).Selected);
		}
	}
}
