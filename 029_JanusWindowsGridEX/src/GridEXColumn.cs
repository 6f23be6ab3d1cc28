// A column of a grid table, a field of Janus.Data. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXColumn : JanusFieldBase
	{
		public GridEXColumn()
		{
		}

		public GridEXColumn(string dataMember) : base(dataMember)
		{
		}
	}
}
