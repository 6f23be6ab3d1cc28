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

		/// <summary>
		/// Whether the indent cells being written stand beside the row itself (true), not beside the column headers
		/// written before it (false), where the row's tree line does not turn to it.
		/// </summary>
		internal bool aqk = true;
	}
}
