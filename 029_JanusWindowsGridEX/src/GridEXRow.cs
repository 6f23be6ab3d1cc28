// A row as the grid shows it, over a Janus.Data row. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXRow
	{
		private JanusRow dataRow;
		private GridEX gridEX;

		internal GridEXRow(JanusRow dataRow, GridEX gridEX)
		{
			this.dataRow = dataRow;
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}
	}
}
