// Members of the table control JNSAI that its parts and the style classes use: other names for the table it
// renders and that table's grid, and the table-wide border values that the cells read.
namespace Janus.Web.GridEX
{
	internal partial class JNSAI
	{
		internal GridEXTable ChildTable
		{
			get { return this.tableOwner; }
		}

		internal GridEXTable ParentTable
		{
			get { return this.tableOwner; }
		}

		/// <summary>
		/// The grid whose table this control renders.
		/// </summary>
		internal GridEX Control
		{
			get { return this.tableOwner.GridEX; }
		}

		/// <summary>
		/// The table-wide border values that the cells read, keyed by the GridEXObjects names.
		/// </summary>
		internal System.Collections.Hashtable StyleCollObject
		{
			get { return this.Values; }
		}
	}
}
