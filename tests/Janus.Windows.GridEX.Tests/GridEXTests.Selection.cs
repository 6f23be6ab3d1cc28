using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The selection of a single-selection grid follows its current row.
	public partial class GridEXTests
	{
		[Fact]
		public void MovingTheCurrentRowOfASingleSelectionGridSelectsOnlyTheNewRow()
		{
			GridEX grid = CreateBoundCustomers();
			grid.SelectionMode = SelectionMode.SingleSelection;
			grid.Row = 0;
			Application.DoEvents();
			int oneRow = CountPixels(Render(grid), SystemColors.Highlight);

			grid.Row = 1;
			Application.DoEvents();
			Assert.Equal(1, grid.SelectedItems.Count);
			Assert.Equal(1, grid.SelectedItems[0].Position);
			grid.Row = 2;
			Application.DoEvents();

			Assert.Equal(1, grid.SelectedItems.Count);
			Assert.True(oneRow > 0);
			Assert.InRange(CountPixels(Render(grid), SystemColors.Highlight), oneRow * 8 / 10, oneRow * 12 / 10);
		}
	}
}
