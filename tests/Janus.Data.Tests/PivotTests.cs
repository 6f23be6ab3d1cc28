using Xunit;

namespace Janus.Data.Tests
{
	public class PivotTests
	{
		[Fact]
		public void CellsAggregateByRowAndColumnGroups()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			JanusPivotDataManager pivot = new JanusPivotDataManager(manager);

			pivot.SetRowsGroup(manager.RootTable.Fields["Customer"], SortOrder.Ascending);
			pivot.SetColumnsGroup(manager.RootTable.Fields["Year"], SortOrder.Descending);
			pivot.ValueField = manager.RootTable.Fields["Amount"];

			Assert.Equal(new object[] { "Ann", "Bob" }, new object[] { pivot.Rows[0], pivot.Rows[1] });
			Assert.Equal(new object[] { 2021, 2020 }, new object[] { pivot.Columns[0], pivot.Columns[1] });
			Assert.Equal(30m, pivot[0, 0]);
			Assert.Equal(1m, pivot[0, 1]);
			Assert.Equal(5m, pivot[1, 0]);
			Assert.Equal(10m, pivot[1, 1]);
		}
	}
}
