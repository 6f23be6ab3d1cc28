/*
 * Defines a row with no data of its own; it reads the table from its RowManager on every access
 * instead of storing one.
 */
namespace Janus.Windows.GridEX.Data
{
	using Janus.Data;

	internal class VirtualRootRow : JanusRow
	{
		private RowManager manager;

		internal VirtualRootRow(RowManager manager)
		{
			this.manager = manager;
		}

		#region Overrides

		public override bool IsVirtualRow()
		{
			return true;
		}

		public override JanusTableBase Table
		{
			get
			{
				return (JanusTableBase)this.manager.RootTable;
			}
		}

		public override int RowManagerPosition
		{
			get
			{
				// Constant, so every instance reports this position regardless of its manager.
				return -2;
			}
		}
		#endregion
	}
}
