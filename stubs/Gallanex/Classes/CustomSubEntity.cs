// Stand-in for the plug-in maker's custom-table helpers (Gallanex.Common.Classes): they find a custom table, its records,
// fields and links in the CRM host stand-in's in-memory data.
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Groups;
using Act.Framework.Opportunities;

namespace Gallanex.Common.Classes
{
	public class CustomSubEntityGallanex : CustomEntity
	{
		public void SetContacts(ContactList contacts)
		{
			Links.Contacts.Clear();
			Links.Contacts.AddRange(contacts.Select(c => c.ID));
		}

		public void SetCompanies(CompanyList companies)
		{
			Links.Companies.Clear();
			Links.Companies.AddRange(companies.Select(c => c.ID));
		}

		public void SetGroups(GroupList groups)
		{
			Links.Groups.Clear();
			Links.Groups.AddRange(groups.Select(g => g.ID));
		}

		public void SetOpportunities(OpportunityList opportunities)
		{
			Links.Opportunities.Clear();
			Links.Opportunities.AddRange(opportunities.Select(o => o.ID));
		}
	}

	public static class CustomSubEntity
	{
		public static CustomSubEntityManager<CustomSubEntityGallanex> GetEntityManager(ActFramework Framework, string EntityName)
		{
			CustomEntityDescriptor descriptor = Framework.CustomEntities.GetCustomSubEntities().FirstOrDefault(d => string.Equals(d.Name, EntityName, StringComparison.OrdinalIgnoreCase));
			if (descriptor == null)
				throw new ArgumentException("No custom table " + EntityName + ".", nameof(EntityName));
			return new CustomSubEntityManager<CustomSubEntityGallanex>(descriptor);
		}

		public static CustomSubEntityGallanex GetCustomSubEntityByGuid(Guid id, CustomEntityManager<CustomSubEntityGallanex> manager)
		{
			return manager.GetEntities().FirstOrDefault(e => e.ID == id);
		}

		public static CustomEntityList<CustomSubEntityGallanex> GetEntityList(CustomEntityManager<CustomSubEntityGallanex> manager, Contact contact)
		{
			return new CustomEntityList<CustomSubEntityGallanex>(manager.GetEntities().Where(e => e.Links.Contacts.Contains(contact.ID)));
		}

		public static CustomEntityList<CustomSubEntityGallanex> GetEntityList(CustomEntityManager<CustomSubEntityGallanex> manager, Company company)
		{
			return new CustomEntityList<CustomSubEntityGallanex>(manager.GetEntities().Where(e => e.Links.Companies.Contains(company.ID)));
		}

		public static CustomEntityList<CustomSubEntityGallanex> GetEntityList(CustomEntityManager<CustomSubEntityGallanex> manager, Group group)
		{
			return new CustomEntityList<CustomSubEntityGallanex>(manager.GetEntities().Where(e => e.Links.Groups.Contains(group.ID)));
		}

		public static CustomEntityList<CustomSubEntityGallanex> GetEntityList(CustomEntityManager<CustomSubEntityGallanex> manager, Opportunity opportunity)
		{
			return new CustomEntityList<CustomSubEntityGallanex>(manager.GetEntities().Where(e => e.Links.Opportunities.Contains(opportunity.ID)));
		}

		/// <summary>The table's field with this alias (any case), or null.</summary>
		public static CustomEntityFieldDescriptor GetFieldDescriptorByAlias(string alias, CustomEntityManager<CustomSubEntityGallanex> manager)
		{
			return manager.GetCustomEntityFieldDescriptors().FirstOrDefault(f => string.Equals(f.Alias, alias, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>Adds a column "&lt;table&gt; &lt;field&gt;" for each field of the table that the table lacks.</summary>
		public static void AddDatasetColumnsFromCustomEntityDescriptor(ActFramework HostFramework, DataTable cTable, CustomEntityManager<CustomSubEntityGallanex> cEntityManager)
		{
			foreach (CustomEntityFieldDescriptor field in cEntityManager.GetCustomEntityFieldDescriptors())
			{
				string key = cEntityManager.ManagedEntity.Name + " " + field.DisplayName;
				if (!cTable.Columns.Contains(key))
					cTable.Columns.Add(key, ColumnType(field.ACTFieldType));
			}
		}

		internal static Type ColumnType(FieldDataType fieldType)
		{
			switch (fieldType)
			{
				case FieldDataType.Boolean:
					return typeof(bool);
				case FieldDataType.Date:
				case FieldDataType.DateTime:
					return typeof(DateTime);
				case FieldDataType.DecimalNumber:
					return typeof(decimal);
				case FieldDataType.Integer:
					return typeof(int);
				default:
					return typeof(string);
			}
		}
	}

	public static class Groups
	{
		/// <summary>The group field a data member "GROUP &lt;field&gt;" names, or null.</summary>
		public static GroupFieldDescriptor GetGroupFieldDescriptorByDataMember(ActFramework HostFramework, string dataMember)
		{
			string field = ACTData.FieldOfDataMember("GROUP", dataMember);
			return field == null ? null : HostFramework.Groups.FieldDescriptors.FirstOrDefault(f => string.Equals(f.DisplayName, field, StringComparison.OrdinalIgnoreCase));
		}
	}

	public static class Companies
	{
		/// <summary>The company field a data member "COMPANY &lt;field&gt;" names, or null.</summary>
		public static CompanyFieldDescriptor GetCompanyFieldDescriptorByDataMember(ActFramework HostFramework, string dataMember)
		{
			string field = ACTData.FieldOfDataMember("COMPANY", dataMember);
			return field == null ? null : HostFramework.Companies.FieldDescriptors.FirstOrDefault(f => string.Equals(f.DisplayName, field, StringComparison.OrdinalIgnoreCase));
		}
	}

	public static class ACTData
	{
		public enum ACTTableName
		{
			Contact,
			Custom
		}

		/// <summary>The field part of a data member "&lt;table&gt; &lt;field&gt;" when its table is <paramref name="table"/>, else null.</summary>
		internal static string FieldOfDataMember(string table, string dataMember)
		{
			if (dataMember == null || !dataMember.StartsWith(table + " ", StringComparison.OrdinalIgnoreCase))
				return null;
			return dataMember.Substring(table.Length + 1);
		}
	}

	public static class RTF
	{
		/// <summary>The plain text of rich text, through the given box; text that is no rich text comes back as it is.</summary>
		public static string ConvertRTFtoTXT(string rtf, RichTextBox box)
		{
			if (string.IsNullOrEmpty(rtf) || !rtf.TrimStart().StartsWith("{\\rtf", StringComparison.Ordinal))
				return rtf ?? string.Empty;
			box.Rtf = rtf;
			return box.Text;
		}
	}
}
