// Stand-in for the plug-in maker's SQL helpers (Gallanex.Common.Data): a data member's column in the host's database, and a
// SELECT run against the CRM host stand-in's records, copied into an in-memory SQLite database whose tables follow the host's
// layout: CONTACT, each custom table, and CONTACT_<table> linking them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Gallanex.Common.Classes;
using Gallanex.Common.Utilities;
using Microsoft.Data.Sqlite;

namespace Gallanex.Common.Data
{
	public static class SQL
	{
		/// <summary>
		/// The column "[TABLE].[COLUMN]" (or "[COLUMN]" alone with <paramref name="columnOnly"/>) that a grid data member
		/// "&lt;table&gt; &lt;field&gt;" reads, or an empty string when the table has no such field. A custom field already at
		/// hand may be given as <paramref name="fieldDescriptor"/>.
		/// </summary>
		public static string ConvertDataMemberForOLEDB2(ACTData.ACTTableName table, string EntityName, string DataMember, CustomEntityFieldDescriptor fieldDescriptor, bool columnOnly, CustomEntityManager<CustomSubEntityGallanex> manager)
		{
			string tableName;
			string column = null;
			if (table == ACTData.ACTTableName.Contact)
			{
				tableName = "CONTACT";
				string field = ACTData.FieldOfDataMember(tableName, DataMember);
				if (field != null)
					column = ContactColumns.FirstOrDefault(c => string.Equals(c, field, StringComparison.OrdinalIgnoreCase));
			}
			else
			{
				tableName = EntityName.ToUpper();
				string field = ACTData.FieldOfDataMember(EntityName, DataMember);
				if (fieldDescriptor != null)
					column = fieldDescriptor.ColumnName;
				else if (field != null)
				{
					if (new[] { tableName + "ID", "ParentEntityID", "ParentEntityName" }.Any(c => string.Equals(c, field, StringComparison.OrdinalIgnoreCase)))
						column = field;
					else
						column = manager.GetCustomEntityFieldDescriptors().Where(f => string.Equals(f.DisplayName, field, StringComparison.OrdinalIgnoreCase)).Select(f => f.ColumnName).FirstOrDefault();
				}
			}
			if (column == null)
				return string.Empty;
			return columnOnly ? "[" + column.ToUpper() + "]" : "[" + tableName + "].[" + column.ToUpper() + "]";
		}

		/// <summary>Runs a SELECT over the host's custom tables and contacts; its rows come back in the table "EntityItems".</summary>
		public static DataSet getSQLDataSetWeb(ActFramework HostFramework, GallanexEnumorators.EntityDataMode eMode, string SqlStatement)
		{
			if (eMode != GallanexEnumorators.EntityDataMode.CustomTool)
				throw new NotSupportedException(eMode.ToString());
			SQLitePCL.Batteries_V2.Init();
			using (SqliteConnection connection = new SqliteConnection("Data Source=:memory:"))
			{
				connection.Open();
				CopyContacts(connection, HostFramework);
				foreach (CustomEntityDescriptor descriptor in HostFramework.CustomEntities.GetCustomSubEntities())
					CopyCustomTable(connection, descriptor);

				DataSet result = new DataSet();
				DataTable items = result.Tables.Add("EntityItems");
				using (SqliteCommand command = new SqliteCommand(SqlStatement, connection))
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					List<object[]> rows = new List<object[]>();
					while (reader.Read())
					{
						object[] values = new object[reader.FieldCount];
						reader.GetValues(values);
						rows.Add(values);
					}
					for (int i = 0; i < reader.FieldCount; i++)
					{
						object sample = rows.Select(r => r[i]).FirstOrDefault(v => v != null && v != DBNull.Value);
						items.Columns.Add(reader.GetName(i), sample == null ? typeof(string) : sample.GetType());
					}
					foreach (object[] values in rows)
						items.Rows.Add(values);
				}
				items.AcceptChanges();
				return result;
			}
		}

		/// <summary>The columns of the CONTACT table: its ID and the contact's name.</summary>
		private static readonly string[] ContactColumns = { "CONTACT", "CONTACTID" };

		private static string Quote(string name)
		{
			return "\"" + name.Replace("\"", "\"\"") + "\"";
		}

		private static void Execute(SqliteConnection connection, string sql, params object[] values)
		{
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				for (int i = 0; i < values.Length; i++)
					command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
				command.ExecuteNonQuery();
			}
		}

		private static string Parameters(int count)
		{
			return string.Join(", ", Enumerable.Range(0, count).Select(i => "@p" + i));
		}

		private static void CopyContacts(SqliteConnection connection, ActFramework framework)
		{
			Execute(connection, "CREATE TABLE CONTACT (CONTACTID TEXT PRIMARY KEY, CONTACT TEXT)");
			foreach (Contact contact in framework.Contacts.Records)
				Execute(connection, "INSERT INTO CONTACT (CONTACTID, CONTACT) VALUES (" + Parameters(2) + ")", contact.ID.ToString(), contact.FullName);
		}

		private static void CopyCustomTable(SqliteConnection connection, CustomEntityDescriptor descriptor)
		{
			string table = descriptor.Name.ToUpper();
			string idColumn = table + "ID";
			List<string> columns = new List<string> { idColumn, "ParentEntityID", "ParentEntityName" };
			columns.AddRange(descriptor.Fields.Select(f => f.ColumnName.ToUpper()));
			Execute(connection, "CREATE TABLE " + Quote(table) + " (" + string.Join(", ", columns.Select(Quote)) + ")");
			Execute(connection, "CREATE TABLE " + Quote("CONTACT_" + table) + " (" + Quote(idColumn) + ", CONTACTID)");

			string insert = "INSERT INTO " + Quote(table) + " (" + string.Join(", ", columns.Select(Quote)) + ") VALUES (" + Parameters(columns.Count) + ")";
			string link = "INSERT INTO " + Quote("CONTACT_" + table) + " VALUES (" + Parameters(2) + ")";
			foreach (CustomEntity record in descriptor.Records)
			{
				string parentName;
				Guid parentID = Parent(record.Links, out parentName);
				List<object> values = new List<object> { record.ID.ToString(), parentID == Guid.Empty ? null : parentID.ToString(), parentName };
				values.AddRange(descriptor.Fields.Select(f => SqlValue(f.GetValue(record))));
				Execute(connection, insert, values.ToArray());
				foreach (Guid contactID in record.Links.Contacts)
					Execute(connection, link, record.ID.ToString(), contactID.ToString());
			}
		}

		/// <summary>The first record the custom record is linked to, and the kind of that record.</summary>
		private static Guid Parent(CustomEntityLinks links, out string parentName)
		{
			parentName = links.Contacts.Count > 0 ? "Contact" : links.Companies.Count > 0 ? "Company" : links.Groups.Count > 0 ? "Group" : links.Opportunities.Count > 0 ? "Opportunity" : null;
			return links.Contacts.Concat(links.Companies).Concat(links.Groups).Concat(links.Opportunities).FirstOrDefault();
		}

		private static object SqlValue(object value)
		{
			if (value is Guid)
				return value.ToString();
			if (value is DateTime)
				return ((DateTime)value).ToString("s");
			return value;
		}
	}
}
