using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a <b>GridEX</b> event argument used when an event that acts on a row is raised.
    /// </summary>
	public class RowActionEventArgs : EventArgs
	{
		private GridEXRow row;

		internal RowActionEventArgs(GridEXRow row)
		{
			this.row = row;
		}
        /// <summary>
        /// Gets the row associated to the event.
        /// </summary>
		public GridEXRow Row
		{
			get
			{
				return this.row;
			}
		}
    }
}
