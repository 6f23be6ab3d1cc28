using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Xunit;

namespace Janus.Data.Tests
{
	public class BindingTests
	{
		public class Item
		{
			public int Id { get; set; }
			public string Name { get; set; }
		}

		public class Share
		{
			public System.IO.FileAttributes Attributes { get; set; }
		}

		class Watched : DataSourceManager
		{
			public List<RowChangeType> Changes = new List<RowChangeType>();

			protected override void OnRowChange(JanusRow row, RowChangeType change)
			{
				Changes.Add(change);
			}
		}

		[Fact]
		public void DataViewGivesFieldsAndRowsInListOrder()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());

			Assert.Equal(4, manager.RootTable.Fields.Count);
			Assert.Equal("Bob,Ann,Bob,Ann", Sources.Column(Sources.Rows(manager), "Customer"));
			Assert.Equal(4, manager.RowManager.Count);
			Assert.Equal(1, manager.RowManager[1].RowManagerPosition);
		}

		[Fact]
		public void RowTreeCacheHoldsTheRootRowAndEachDataRow()
		{
			DataSourceManager manager = Sources.Bind(Sources.Orders());

			Assert.Equal(5, manager.GetRowTreeCache().Count);
		}

		[Fact]
		public void BindingListOfObjectsIsFollowed()
		{
			BindingList<Item> list = new BindingList<Item>();
			list.Add(new Item { Id = 1, Name = "a" });
			DataSourceManager manager = Sources.Bind(list);

			list.Add(new Item { Id = 2, Name = "b" });
			list[0].Name = "z";
			list.ResetItem(0);

			Assert.Equal(2, manager.RootTable.Fields.Count);
			Assert.Equal("z,b", Sources.Column(Sources.Rows(manager), "Name"));
		}

		[Fact]
		public void EditSetsAFlagsEnumFromItsNumber()
		{
			BindingList<Share> list = new BindingList<Share>();
			list.Add(new Share());
			DataSourceManager manager = Sources.Bind(list);

			JanusRow row = Sources.Rows(manager)[0];
			row.BeginEdit();
			row.SetValue(Sources.Field(manager, "Attributes"), 3);
			row.EndEdit();

			Assert.Equal(System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Hidden, list[0].Attributes);
		}

		[Fact]
		public void FindAllBeforeAnyDataFindsNothing()
		{
			Assert.Empty(new DataSourceManager().FindAll(new JanusConditionBase()));
		}

		[Fact]
		public void AddEditDeleteReachTheSourceAndRaiseChanges()
		{
			DataTable orders = Sources.Orders();
			Watched manager = new Watched();
			manager.RootList = orders.DefaultView;
			manager.CreateTableStructure(false);

			manager.Changes.Clear();
			orders.Rows.Add(5, "Cid", 7m, 2022);
			Assert.Equal(5, Sources.Rows(manager).Length);
			Assert.Contains(RowChangeType.Add, manager.Changes);

			manager.Changes.Clear();
			JanusRow first = Sources.Rows(manager)[0];
			first.BeginEdit();
			first.SetValue(Sources.Field(manager, "Customer"), "Zed");
			first.EndEdit();
			Assert.Equal("Zed", orders.Rows[0]["Customer"]);
			Assert.Contains(RowChangeType.Change, manager.Changes);

			manager.Changes.Clear();
			first.Delete();
			Assert.Equal(4, orders.Rows.Count);
			Assert.Equal("Ann,Bob,Ann,Cid", Sources.Column(Sources.Rows(manager), "Customer"));
			Assert.Contains(RowChangeType.Delete, manager.Changes);

			JanusNewDataRow newRow = manager.RootRow.NewRow;
			newRow.BeginEdit();
			newRow.SetValue(Sources.Field(manager, "Customer"), "New");
			newRow.EndEdit();
			Assert.Equal("New", orders.Rows[4]["Customer"]);
			Assert.Equal(5, Sources.Rows(manager).Length);
		}
	}
}
