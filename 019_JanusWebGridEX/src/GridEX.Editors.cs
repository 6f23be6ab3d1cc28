namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		// Set by GridEXExporter while it renders the grid to work out the rows' format styles.
		internal bool ahp;

		// Set by GridEXExporter once it has written the grid's rows.
		internal bool aho;
	}
}
