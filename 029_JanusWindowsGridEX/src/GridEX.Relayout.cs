// Laying the grid out again after a setting that changes its layout: the sizes are recalculated and the grid
// repainted, as after a resize of its client area.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		internal void n()
		{
			this.t();
			this.RepaintControl();
		}

		// Binds the data source and member stored while the grid was initializing.
		private void ConnectList()
		{
			this.internalSetData(this.dataSource, this.dataMm, true);
		}
	}
}
