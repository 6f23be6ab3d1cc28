// Members of the table control JNSAI that its parts use: other names, from other parts, for its grid and for the
// table it renders.
namespace Janus.Web.GridEX
{
	internal partial class JNSAI
	{
		internal GridEX sr
		{
			get { return this.Grid; }
		}

		internal GridEX ParentGrid
		{
			get { return this.Grid; }
		}

		internal GridEXTable ChildTable
		{
			get { return this.tableOwner; }
		}
	}
}
