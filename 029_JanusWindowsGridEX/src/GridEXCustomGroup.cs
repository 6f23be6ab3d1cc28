// A custom group of a table (rows grouped by conditions).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXCustomGroup : JanusCustomGroupBase
	{
		public GridEXCustomGroup()
		{
		}
	}

	// One row (one condition) of a custom group.
	public partial class GridEXCustomGroupRow : JanusCustomGroupRowBase
	{
		public GridEXCustomGroupRow()
		{
		}
	}
}
