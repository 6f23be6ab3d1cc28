using System;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Event arguments for <see cref="GridEX.RowLoad"/> event.
	/// </summary>
	public class RowLoadEventArgs : EventArgs
	{
		GridEXRow _row;
		
		internal RowLoadEventArgs(GridEXRow row)
		{
			_row = row;
		}

		/// <summary>
		/// Gets a value that specifies the current row being loaded.
		/// </summary>
		public GridEXRow Row
		{
			get
			{
				return _row;
			}
		}
	}
}
