using System;
using System.Data;

namespace Janus.Data.Tests
{
	// The data the tests bind: orders (Id, Customer, Amount, Year).
	internal static class Sources
	{
		internal static DataTable Orders()
		{
			DataTable table = new DataTable("Orders");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Customer", typeof(string));
			table.Columns.Add("Amount", typeof(decimal));
			table.Columns.Add("Year", typeof(int));
			table.Rows.Add(1, "Bob", 10m, 2020);
			table.Rows.Add(2, "Ann", 30m, 2021);
			table.Rows.Add(3, "Bob", 5m, 2021);
			table.Rows.Add(4, "Ann", 1m, 2020);
			return table;
		}

		internal static DataSourceManager Bind(object list)
		{
			DataSourceManager manager = new DataSourceManager();
			manager.RootList = list is DataTable ? ((DataTable)list).DefaultView : (System.Collections.IList)list;
			manager.CreateTableStructure(true);
			return manager;
		}

		internal static JanusFieldBase Field(DataSourceManager manager, string key)
		{
			return (JanusFieldBase)manager.RootTable.Fields[key];
		}

		internal static JanusRow[] Rows(DataSourceManager manager)
		{
			return manager.RootRow.GetDataRows((JanusTableBase)manager.RootTable);
		}

		internal static string Column(JanusRow[] rows, string dataMember)
		{
			string[] values = new string[rows.Length];
			for (int i = 0; i < rows.Length; i++)
				values[i] = Convert.ToString(rows[i].GetValue(dataMember));
			return string.Join(",", values);
		}
	}
}
