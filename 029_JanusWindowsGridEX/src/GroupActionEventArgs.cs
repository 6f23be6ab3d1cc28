using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
    /// <summary>
    /// Represents a <b>GridEX</b> event argument used when an event that acts on a group is raised.
    /// </summary>
	public class GroupActionEventArgs : EventArgs
	{
		private GridEXGroup group;

		internal GroupActionEventArgs(GridEXGroup group)
		{
			this.group = group;
        }
        /// <summary>
        /// Gets the group affected by the event.
        /// </summary>
		public GridEXGroup Group
		{
			get
			{
				return this.group;
			}
		}
    }
}
