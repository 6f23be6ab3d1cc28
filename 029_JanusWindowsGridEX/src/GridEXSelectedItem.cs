// A selected row of the grid.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXSelectedItem
	{
		private GridEX gridEX;
		private JanusRow row;

		internal GridEXSelectedItem(GridEX gridEX, JanusRow row)
		{
			this.gridEX = gridEX;
			this.row = row;
		}

		public int Position
		{
			get { return this.row == null ? -1 : this.row.RowManagerPosition; }
		}
	}
}
