// Members of the row that the grid, its conditions and its exporter call under short names.
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXRow
	{
		/// <summary>
		/// The bound row that this grid row shows.
		/// </summary>
		internal JanusRow a()
		{
			return this.logicalRow;
		}
	}
}
