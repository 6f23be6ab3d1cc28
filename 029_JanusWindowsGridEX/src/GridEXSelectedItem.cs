// A selected row of the grid.
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXSelectedItem
	{
		private GridEX gridEX;
		// The selected data row.
		internal JanusRow row;

		internal GridEXSelectedItem(GridEX gridEX, JanusRow row)
		{
			this.gridEX = gridEX;
			this.row = row;
		}

		public int Position
		{
			get { return this.row == null ? -1 : this.row.RowManagerPosition; }
		}

		public GridEXTable Table
		{
			get { return this.row == null ? null : this.row.Table as GridEXTable; }
		}

		public GridEXRow GetRow()
		{
			return this.row == null ? null : new GridEXRow(this.row, this.gridEX);
		}
	}
}
