/*
 * Event data whose NewRow a handler sets; only this assembly can construct it.
 */
namespace Janus.Web.GridEX
{
	public class GetNewRowEventArgs
	{
		private object newRow;

		internal GetNewRowEventArgs()
		{
		}

		public object NewRow
		{
			get
			{
				return this.newRow;
			}
			set
			{
				this.newRow = value;
			}
		}
	}
}
