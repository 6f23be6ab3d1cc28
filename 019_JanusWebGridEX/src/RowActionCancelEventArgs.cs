// Event data for row events that can be cancelled (DeletingRecord, UpdatingRecord ...).
namespace Janus.Web.GridEX
{
	public class RowActionCancelEventArgs : RowActionEventArgs
	{
		private bool cancel;

		internal RowActionCancelEventArgs(GridEXRow row) : base(row)
		{
		}

		/// <summary>
		/// Set to true to cancel the action.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
}
