// Laying the grid out again after a setting that changes its layout (the sizes are recalculated and the grid
// repainted, as after a resize of its client area), binding the source stored during initialization, and moving
// to a row.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		internal void n()
		{
			this.t();
			this.RepaintControl();
		}

		// Makes the row at a position current (-3 for none) and selects it; the row is left as it is when its edit
		// cannot be committed.
		internal void n(int position)
		{
			this.w(position);
			this.az();
		}

		// Binds the data source and member stored while the grid was initializing.
		private void ConnectList()
		{
			this.internalSetData(this.dataSource, this.dataMm, true);
		}
	}
}
