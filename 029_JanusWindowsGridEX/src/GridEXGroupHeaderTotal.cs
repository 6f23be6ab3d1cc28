// A total shown in a group header. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXGroupHeaderTotal : JanusGroupTotalBase
	{
		public GridEXGroupHeaderTotal()
		{
		}
	}
}
