using System;
using System.Data;
using Janus.Data;
using Xunit;

namespace Janus.Data.Tests
{
	public class BindingTests
	{
		internal static DataTable Orders()
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Customer", typeof(string));
			table.Columns.Add("Amount", typeof(decimal));
			table.Rows.Add(1, "Bob", 10m);
			table.Rows.Add(2, "Ann", 30m);
			table.Rows.Add(3, "Bob", 5m);
			return table;
		}

		static void Dump(JanusRow r, string ind)
		{
			Console.WriteLine(ind + r.GetType().Name + " table=" + (r.Table == null ? "null" : ((IJanusTable)r.Table).Key) + " loaded=" + r.ChildrenLoaded + " rows=" + (r.Rows == null ? -1 : r.Rows.Count));
			if (r.Rows != null && ind.Length < 8) foreach (JanusRow c in r.Rows) Dump(c, ind + "  ");
		}

		[Fact]
		public void Probe()
		{
			DataSourceManager dsm = new DataSourceManager();
			dsm.RootList = Orders().DefaultView;
			dsm.CreateTableStructure(false);
			dsm.Refresh(true);
			IJanusTable table = dsm.RootTable;
			Console.WriteLine("fields " + table.Fields.Count + " idx " + "Customer".IndexOf("\u1497") + " " + DataUtility.GetPropertyValue(Orders().DefaultView[0], "Customer"));
			JanusRow[] rows = dsm.RootRow.GetDataRows((JanusTableBase)table);
			Console.WriteLine("rows " + rows.Length);
			Dump(dsm.RootRow, "");
			object ds = typeof(DataSourceManager).GetField("dataSource", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dsm);
			Console.WriteLine("ds " + ds);
			if (ds != null) Dump((JanusRow)ds, "");
			object bl = typeof(JanusTableRow).GetField("baseList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dsm.RootRow);
			Console.WriteLine("bl " + bl);
			foreach (JanusRow row in rows)
				Console.WriteLine(row.DataRow + " " + ((JanusDataRow)row).DataHolder.DataRow + " " + ((JanusDataRow)row).DataHolder.ParentRow + " " + row.GetValue("Customer"));
		}
	}
}
