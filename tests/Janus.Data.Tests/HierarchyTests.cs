using System;
using System.Data;
using Xunit;

namespace Janus.Data.Tests
{
	public class HierarchyTests
	{
		// Order lines (Id, OrderId, Item) related to the orders through "OrderLines"; pairs of order id and item.
		static DataTable Lines(DataTable orders, params object[] orderItems)
		{
			DataSet set = new DataSet();
			DataTable lines = new DataTable("Lines");
			lines.Columns.Add("Id", typeof(int));
			lines.Columns.Add("OrderId", typeof(int));
			lines.Columns.Add("Item", typeof(string));
			for (int i = 0; i < orderItems.Length; i += 2)
				lines.Rows.Add(i / 2 + 1, orderItems[i], orderItems[i + 1]);
			set.Tables.Add(orders);
			set.Tables.Add(lines);
			set.Relations.Add("OrderLines", orders.Columns["Id"], lines.Columns["OrderId"]);
			return lines;
		}

		[Fact]
		public void ChildTableRowsComeThroughTheRelation()
		{
			DataTable orders = Sources.Orders();
			Lines(orders, 1, "pen", 3, "cup", 1, "ink");
			DataSourceManager manager = Sources.Bind(orders);

			IJanusTable child = manager.RootTable.ChildTables[0];
			JanusRow[] rows = manager.RootRow.GetDataRows((JanusTableBase)child);

			Assert.Equal("OrderLines", child.DataMember);
			Assert.Equal("pen,ink,cup", Sources.Column(rows, "Item"));
			Assert.Equal(1, rows[1].ParentRow.ParentRow.GetValue("Id"));
			Assert.Equal(3, rows[2].ParentRow.ParentRow.GetValue("Id"));
		}

		[Fact]
		public void EditedChildRowStaysUnderItsParent()
		{
			DataTable orders = Sources.Orders();
			DataTable lines = Lines(orders, 1, "pen", 1, "ink");
			DataSourceManager manager = Sources.Bind(orders);
			JanusTableBase child = (JanusTableBase)manager.RootTable.ChildTables[0];
			manager.RootRow.GetDataRows(child);

			lines.Rows[0]["Item"] = "quill";

			Assert.Equal("quill,ink", Sources.Column(manager.RootRow.GetDataRows(child), "Item"));
		}

		[Fact]
		public void ParentRowWithEmptyUnfilteredChildTableStaysVisible()
		{
			DataTable orders = Sources.Orders();
			DataTable lines = Lines(orders, 1, "pen");
			DataTable parts = lines.DataSet.Tables.Add("Parts");
			parts.Columns.Add("LineId", typeof(int));
			lines.DataSet.Relations.Add("LineParts", lines.Columns["Id"], parts.Columns["LineId"]);
			DataSourceManager manager = Sources.Bind(orders);
			manager.AllowAddNew = true;

			manager.RootTable.FilterCondition = new JanusConditionBase(Sources.Field(manager, "Amount"), ConditionOperator.GreaterThan, 2m);

			Assert.Equal("1,2,3", Sources.Column(Array.FindAll(Sources.Rows(manager), row => row.Visible), "Id"));
		}

		[Fact]
		public void ChildFilterHidesParentsWithNoMatchingChildAndNoNewRowLine()
		{
			DataTable orders = Sources.Orders();
			DataTable lines = Lines(orders, 1, "pen", 3, "cup");
			DataTable parts = lines.DataSet.Tables.Add("Parts");
			parts.Columns.Add("LineId", typeof(int));
			lines.DataSet.Relations.Add("LineParts", lines.Columns["Id"], parts.Columns["LineId"]);
			DataSourceManager manager = Sources.Bind(orders);
			IJanusTable child = manager.RootTable.ChildTables[0];

			child.FilterCondition = new JanusConditionBase((JanusFieldBase)child.Fields["Item"], ConditionOperator.Equal, "pen");

			Assert.Equal("1", Sources.Column(Array.FindAll(Sources.Rows(manager), row => row.Visible), "Id"));
		}

		[Fact]
		public void SelfReferencingRowsNestUnderTheirParents()
		{
			DataTable staff = new DataTable("Staff");
			staff.Columns.Add("Id", typeof(int));
			staff.Columns.Add("Boss", typeof(int));
			staff.Columns.Add("Name", typeof(string));
			staff.Rows.Add(1, DBNull.Value, "Ann");
			staff.Rows.Add(2, 1, "Bob");
			staff.Rows.Add(3, 1, "Cid");
			staff.Rows.Add(4, 2, "Dan");
			DataSourceManager manager = Sources.Bind(staff);
			IJanusTable table = manager.RootTable;

			table.SelfReferencingSettings.ParentMember = "Id";
			table.SelfReferencingSettings.ChildMember = "Boss";
			table.HierarchicalMode = HierarchicalMode.SelfReferencing;
			manager.Refresh(true);

			string[] paths = Array.ConvertAll(Sources.Rows(manager), Path);
			Assert.Equal(new[] { "Ann", "Ann/Bob", "Ann/Bob/Dan", "Ann/Cid" }, paths);
		}

		static string Path(JanusRow row)
		{
			string path = (string)row.GetValue("Name");
			for (JanusRow parent = row.ParentRow; parent != null; parent = parent.ParentRow)
				if (parent is JanusDataRow)
					path = parent.GetValue("Name") + "/" + path;
			return path;
		}
	}
}
