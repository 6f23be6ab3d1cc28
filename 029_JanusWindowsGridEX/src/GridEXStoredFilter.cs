// A named filter that a table keeps. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXStoredFilter : JanusStoredFilterBase
	{
		public GridEXStoredFilter()
		{
		}
	}
}
