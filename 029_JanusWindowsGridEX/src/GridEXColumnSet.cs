// A set of columns laid out together in a table. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXColumnSet : JanusCollectionElement
	{
		public GridEXColumnSet()
		{
		}
	}
}
