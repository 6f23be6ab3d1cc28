using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a <b>GridEX</b> event argument used when the groups of a table change.
    /// </summary>
	public class GroupsChangedEventArgs : EventArgs
	{
		private GridEXTable table;

		internal GroupsChangedEventArgs(GridEXTable table)
		{
			this.table = table;
		}
        /// <summary>
        /// Gets the table whose groups changed.
        /// </summary>
		public GridEXTable Table
		{
			get
			{
				return this.table;
			}
		}
    }
}
