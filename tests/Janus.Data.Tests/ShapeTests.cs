using System.Data;
using Xunit;

namespace Janus.Data.Tests
{
	public class ShapeTests
	{
		[Fact]
		public void SortsByTwoFields()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			IJanusTable table = manager.RootTable;

			table.SortFields.Add(new JanusSortFieldBase(Sources.Field(manager, "Customer"), SortOrder.Ascending));
			table.SortFields.Add(new JanusSortFieldBase(Sources.Field(manager, "Amount"), SortOrder.Descending));

			Assert.Equal("2,4,1,3", Sources.Column(Sources.Rows(manager), "Id"));
		}

		[Fact]
		public void GroupsRowsUnderSortedGroupRowsWithTotals()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			JanusFieldBase amount = Sources.Field(manager, "Amount");

			manager.RootTable.Groups.Add(manager.RootTable.Fields["Customer"], SortOrder.Ascending);

			JanusRowCollection groups = manager.RootRow.Rows;
			Assert.Equal(2, groups.Count);
			JanusGroupRow ann = (JanusGroupRow)groups[0];
			Assert.Equal("Ann", ann.GroupText);
			Assert.Equal("2,4", Sources.Column(ann.GetDataRows((JanusTableBase)manager.RootTable), "Id"));
			Assert.Equal(31m, ann.GetTotal(amount, AggregateFunction.Sum));
			Assert.Equal(15m, groups[1].GetTotal(amount, AggregateFunction.Sum));
		}

		[Fact]
		public void AggregatesOfAGroup()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			JanusFieldBase amount = Sources.Field(manager, "Amount");
			manager.RootTable.Groups.Add(manager.RootTable.Fields["Customer"], SortOrder.Descending);
			JanusRow bob = manager.RootRow.Rows[0];

			Assert.Equal("Bob", ((JanusGroupRow)bob).GroupText);
			Assert.Equal(2, System.Convert.ToInt32(bob.GetTotal(amount, AggregateFunction.Count)));
			Assert.Equal(7.5m, System.Convert.ToDecimal(bob.GetTotal(amount, AggregateFunction.Average)));
			Assert.Equal(5m, bob.GetTotal(amount, AggregateFunction.Min));
			Assert.Equal(10m, bob.GetTotal(amount, AggregateFunction.Max));
		}

		[Fact]
		public void GroupIntervalBucketsTheValues()
		{
			DataTable people = new DataTable();
			people.Columns.Add("Name", typeof(string));
			people.Columns.Add("Born", typeof(System.DateTime));
			people.Rows.Add("anna", new System.DateTime(2020, 1, 5));
			people.Rows.Add("Alf", new System.DateTime(2020, 3, 9));
			people.Rows.Add("bea", new System.DateTime(2020, 1, 20));
			DataSourceManager manager = Sources.Bind(people);

			IJanusGroup byLetter = manager.RootTable.Groups.Add(manager.RootTable.Fields["Name"], SortOrder.Ascending);
			byLetter.GroupInterval = GroupInterval.Alphabetical;
			manager.Refresh(false);
			Assert.Equal(2, manager.RootRow.Rows.Count);
			Assert.Equal("A", ((JanusGroupRow)manager.RootRow.Rows[0]).GroupValue);

			byLetter.Field = manager.RootTable.Fields["Born"];
			byLetter.GroupInterval = GroupInterval.Month;
			manager.Refresh(false);
			Assert.Equal(2, manager.RootRow.Rows.Count);
			Assert.Equal(new System.DateTime(2020, 1, 1), ((JanusGroupRow)manager.RootRow.Rows[0]).GroupValue);
			Assert.Equal(2, manager.RootRow.Rows[0].Rows.Count);
		}

		[Fact]
		public void CompositeFilterHidesTheOtherRows()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			JanusConditionBase condition = new JanusConditionBase(Sources.Field(manager, "Customer"), ConditionOperator.Equal, "Bob");
			((IJanusCondition)condition).AddCondition(LogicalOperator.And, new JanusConditionBase(Sources.Field(manager, "Amount"), ConditionOperator.GreaterThan, 6m));

			manager.RootTable.FilterCondition = condition;

			Assert.Equal(1, manager.RowManager.Count);
			Assert.Equal(1, manager.RowManager[0].GetValue("Id"));
		}

		[Fact]
		public void InWithOneTextMatchesTheWholeText()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());

			manager.RootTable.FilterCondition = new JanusConditionBase(Sources.Field(manager, "Customer"), ConditionOperator.In, "Bob");

			Assert.Equal(2, manager.RowManager.Count);
		}

		[Fact]
		public void RowAddedUnderAFilterIsFilteredToo()
		{
			DataTable orders = Sources.Orders();
			DataSourceManager manager = Sources.Bind(orders);
			manager.RootTable.FilterCondition = new JanusConditionBase(Sources.Field(manager, "Customer"), ConditionOperator.Equal, "Bob");

			orders.Rows.Add(5, "Cid", 7m, 2022);
			orders.Rows.Add(6, "Bob", 7m, 2022);

			Assert.Equal(3, manager.RowManager.Count);
		}

		[Fact]
		public void OrBetweenNegationAndLockedConditionRules()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());
			JanusConditionBase condition = new JanusConditionBase(Sources.Field(manager, "Amount"), ConditionOperator.Between, 2m, 10m);
			((IJanusCondition)condition).AddCondition(LogicalOperator.Or, new JanusConditionBase(Sources.Field(manager, "Customer"), ConditionOperator.Equal, "Ann"));

			manager.RootTable.FilterCondition = condition;
			Assert.Equal(4, manager.RowManager.Count);

			Assert.Throws<System.InvalidOperationException>(() => ((IJanusCondition)condition).Negation = true);
			manager.RootTable.FilterCondition = null;
			((IJanusCondition)condition).Negation = true;
			manager.RootTable.FilterCondition = condition;
			Assert.Equal(0, manager.RowManager.Count);
		}
	}
}
