using System;
using System.Data;
using Xunit;

namespace Janus.Data.Tests
{
	public class HierarchyTests
	{
		[Fact]
		public void ChildTableRowsComeThroughTheRelation()
		{
			DataSet set = new DataSet();
			DataTable orders = Sources.Orders();
			DataTable lines = new DataTable("Lines");
			lines.Columns.Add("OrderId", typeof(int));
			lines.Columns.Add("Item", typeof(string));
			lines.Rows.Add(1, "pen");
			lines.Rows.Add(3, "cup");
			lines.Rows.Add(1, "ink");
			set.Tables.Add(orders);
			set.Tables.Add(lines);
			set.Relations.Add("OrderLines", orders.Columns["Id"], lines.Columns["OrderId"]);
			DataSourceManager manager = Sources.Bind(orders);

			IJanusTable child = manager.RootTable.ChildTables[0];
			JanusRow[] rows = manager.RootRow.GetDataRows((JanusTableBase)child);

			Assert.Equal("OrderLines", child.DataMember);
			Assert.Equal("pen,ink,cup", Sources.Column(rows, "Item"));
			Assert.Equal(1, rows[1].ParentRow.ParentRow.GetValue("Id"));
			Assert.Equal(3, rows[2].ParentRow.ParentRow.GetValue("Id"));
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
