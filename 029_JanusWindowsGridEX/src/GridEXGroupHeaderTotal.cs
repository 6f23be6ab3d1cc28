// A total shown in a group header.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEXGroupHeaderTotal : JanusGroupTotalBase
	{
		public GridEXGroupHeaderTotal()
		{
		}
	}
}
