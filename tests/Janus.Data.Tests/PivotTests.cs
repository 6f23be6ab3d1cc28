using System.Data;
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

		static JanusRow RowOf(DataSourceManager manager, int id)
		{
			foreach (JanusRow row in Sources.Rows(manager))
				if ((int)row.GetValue("Id") == id)
					return row;
			return null;
		}

		[Fact]
		public void CellFollowsAnAddedAnEditedAndADeletedRow()
		{
			DataTable orders = Sources.Orders();
			DataSourceManager manager = Sources.Bind(orders);
			JanusPivotDataManager pivot = new JanusPivotDataManager(manager);
			pivot.SetRowsGroup(manager.RootTable.Fields["Customer"], SortOrder.Ascending);
			pivot.SetColumnsGroup(manager.RootTable.Fields["Year"], SortOrder.Descending);
			pivot.ValueField = manager.RootTable.Fields["Amount"];
			Assert.Equal(1m, pivot[0, 1]); // Ann, 2020
			int changes = 0;
			manager.PivotChanged += (sender, e) => { if (e.ChangeType == PivotChangeType.ValueChange && e.Row == 0 && e.Col == 1) changes++; };

			DataRow added = orders.Rows.Add(5, "Ann", 0.5m, 2020);
			Assert.Equal(1.5m, pivot[0, 1]);
			Assert.True(changes > 0);

			JanusRow row = RowOf(manager, 5);
			row.BeginEdit();
			row.SetValue(Sources.Field(manager, "Amount"), 2m);
			row.EndEdit();
			Assert.Equal(2m, added["Amount"]);
			Assert.Equal(3m, pivot[0, 1]);

			// Bob's row of 2020 moves to Ann: both cells of 2020 follow.
			orders.Rows[0]["Customer"] = "Ann";
			Assert.Equal(13m, pivot[0, 1]);
			Assert.Null(pivot[1, 1]);

			RowOf(manager, 5).Delete();
			Assert.Equal(4, orders.Rows.Count);
			Assert.Equal(11m, pivot[0, 1]);
		}
	}
}
