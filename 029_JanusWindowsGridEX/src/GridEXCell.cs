// A cell of a grid row. No part holds this class; written from its callers (begun).
namespace Janus.Windows.GridEX
{
	public class GridEXCell
	{
		private GridEXRow row;
		private GridEXColumn column;

		internal GridEXCell(GridEXRow row, GridEXColumn column)
		{
			this.row = row;
			this.column = column;
		}

		public GridEXRow Row
		{
			get { return this.row; }
		}

		public GridEXColumn Column
		{
			get { return this.column; }
		}
	}
}
