// Members of the table control JNSAI that its parts use: other names, from other parts, for the table it renders
// (whose grid-wide settings the table hands on from its grid).
namespace Janus.Web.GridEX
{
	internal partial class JNSAI
	{
		internal GridEXTable sr
		{
			get { return this.tableOwner; }
		}

		internal GridEXTable ParentGrid
		{
			get { return this.tableOwner; }
		}

		internal GridEXTable ChildTable
		{
			get { return this.tableOwner; }
		}

		internal new GridEXTable Parent
		{
			get { return this.tableOwner; }
		}

		/// <summary>
		/// The table-wide border values that the cells read, keyed by the GridEXObjects names.
		/// </summary>
		internal System.Collections.Hashtable StyleCollObject
		{
			get { return this.Values; }
		}

		/// <summary>
		/// The grid whose table this control renders.
		/// </summary>
		internal GridEX Control
		{
			get { return this.tableOwner.GridEX; }
		}

		internal GridEXTable ParentTable
		{
			get { return this.tableOwner; }
		}
	}
}
