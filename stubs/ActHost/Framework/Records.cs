// Stand-in for the CRM host's contacts, companies, groups, opportunities, teams and users, kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Act.Framework.ComponentModel;
using Act.Framework.Data.DatabaseDescriptors;
using Act.Framework.Database;
using Act.Framework.Users;

namespace Act.Framework.Contacts
{
	public class Contact : Entity
	{
		public string FullName { get; set; }
	}

	public class ContactList : Collection<Contact>
	{
		public ContactList(IEnumerable<Contact> items) : base(items.ToList())
		{
		}
	}

	public class ContactManager : EntityStore<Contact>
	{
		private readonly ActFramework _framework;

		public ContactManager(ActFramework framework)
		{
			_framework = framework;
		}

		public ContactList GetContactsByID(object sortCriteria, Guid[] ids)
		{
			return new ContactList(GetByID(ids));
		}

		public Contact GetMyRecord()
		{
			return _framework.CurrentUserRecord;
		}
	}
}

namespace Act.Framework.Companies
{
	public class Company : Entity
	{
	}

	public class CompanyList : Collection<Company>
	{
		public CompanyList(IEnumerable<Company> items) : base(items.ToList())
		{
		}
	}

	public class CompanyFieldDescriptor : FieldDescriptor
	{
		public CompanyFieldDescriptor(string columnName, string displayName, FieldDataType fieldType)
			: base("TBL_COMPANY", columnName, displayName, fieldType)
		{
		}
	}

	public class CompanyManager : EntityStore<Company>
	{
		public List<CompanyFieldDescriptor> FieldDescriptors { get; } = new List<CompanyFieldDescriptor>();

		public CompanyList GetCompaniesByID(object sortCriteria, Guid[] ids)
		{
			return new CompanyList(GetByID(ids));
		}
	}
}

namespace Act.Framework.Groups
{
	public class Group : Entity
	{
	}

	public class GroupList : Collection<Group>
	{
		public GroupList(IEnumerable<Group> items) : base(items.ToList())
		{
		}
	}

	public class GroupFieldDescriptor : FieldDescriptor
	{
		public GroupFieldDescriptor(string columnName, string displayName, FieldDataType fieldType)
			: base("TBL_GROUP", columnName, displayName, fieldType)
		{
		}
	}

	public class GroupManager : EntityStore<Group>
	{
		public List<GroupFieldDescriptor> FieldDescriptors { get; } = new List<GroupFieldDescriptor>();

		public GroupList GetGroupsByID(object sortCriteria, Guid[] ids)
		{
			return new GroupList(GetByID(ids));
		}
	}
}

namespace Act.Framework.Opportunities
{
	public class Opportunity : Entity
	{
	}

	public class OpportunityList : Collection<Opportunity>
	{
		public OpportunityList(IEnumerable<Opportunity> items) : base(items.ToList())
		{
		}
	}

	public class OpportunityManager : EntityStore<Opportunity>
	{
		public OpportunityList GetOpportunitiesByID(object sortCriteria, Guid[] ids)
		{
			return new OpportunityList(GetByID(ids));
		}
	}
}

namespace Act.Framework.Users
{
	public class User
	{
		public User(Guid contactID)
		{
			ContactID = contactID;
		}

		/// <summary>The ID of the user's own contact record.</summary>
		public Guid ContactID { get; }
	}

	public class UserManager
	{
		public List<User> Users { get; } = new List<User>();

		/// <summary>The user whose own contact record has this ID, or null.</summary>
		public User GetUser(Guid contactID)
		{
			return Users.FirstOrDefault(u => u.ContactID == contactID);
		}
	}
}

namespace Act.Framework.Teams
{
	public class Team
	{
		public Guid ID { get; } = Guid.NewGuid();

		public List<User> Members { get; } = new List<User>();
	}

	public class TeamManager
	{
		public List<Team> Teams { get; } = new List<Team>();

		public Team[] GetUsersTeams(User user)
		{
			return Teams.Where(t => t.Members.Contains(user)).ToArray();
		}
	}
}
