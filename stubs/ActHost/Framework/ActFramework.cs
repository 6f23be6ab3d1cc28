// Stand-in for the CRM host's framework object: the managers of its in-memory records and the workgroup's supplemental folder.
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Files;
using Act.Framework.Groups;
using Act.Framework.Opportunities;
using Act.Framework.PickLists;
using Act.Framework.Teams;
using Act.Framework.Users;

namespace Act.Framework
{
	public class ActFramework
	{
		public ActFramework(string workgroupPath)
		{
			SupplementalFileManager = new SupplementalFileManager(workgroupPath);
			CustomEntities = new CustomEntityRegistry();
			Contacts = new ContactManager(this);
			Companies = new CompanyManager();
			Groups = new GroupManager();
			Opportunities = new OpportunityManager();
			Teams = new TeamManager();
			Users = new UserManager();
			PickLists = new PickListManager();
		}

		public SupplementalFileManager SupplementalFileManager { get; }

		public CustomEntityRegistry CustomEntities { get; }

		public ContactManager Contacts { get; }

		public CompanyManager Companies { get; }

		public GroupManager Groups { get; }

		public OpportunityManager Opportunities { get; }

		public TeamManager Teams { get; }

		public UserManager Users { get; }

		public PickListManager PickLists { get; }

		/// <summary>The contact record of the user logged on to this framework.</summary>
		public Contact CurrentUserRecord { get; set; }
	}
}

namespace Act.Framework.Files
{
	public class SupplementalFileManager
	{
		public SupplementalFileManager(string workgroupPath)
		{
			Workgroup = new SupplementalFolder(workgroupPath);
		}

		public SupplementalFolder Workgroup { get; }
	}

	public class SupplementalFolder
	{
		public SupplementalFolder(string path)
		{
			Path = path;
		}

		public string Path { get; }
	}
}

namespace Act.Framework.Database
{
	public enum FieldDataType
	{
		Character,
		CharacterLarge,
		Boolean,
		Date,
		DateTime,
		DecimalNumber,
		Integer,
		Money,
		Phone,
		File
	}
}

namespace Act.Framework.MutableEntities
{
	/// <summary>Thrown when a field that an entity's metadata does not hold is asked for.</summary>
	public class MutableEntityMetaDataArgumentException : System.ArgumentException
	{
		public MutableEntityMetaDataArgumentException(string message) : base(message)
		{
		}
	}
}
