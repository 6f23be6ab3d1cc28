// Event data for GridEX.GroupsChanging.
using System;

namespace Janus.Web.GridEX
{
	public class GroupsChangingEventArgs : EventArgs
	{
		private GridEXTable table;
		private GridEXGroup group;
		private GroupChangeAction action;
		private int proposedPosition;
		private bool cancel;

		internal GroupsChangingEventArgs(GridEXTable table, GridEXGroup group, GroupChangeAction action, int proposedPosition)
		{
			this.table = table;
			this.group = group;
			this.action = action;
			this.proposedPosition = proposedPosition;
		}

		/// <summary>
		/// The table whose grouping changes.
		/// </summary>
		public GridEXTable Table
		{
			get { return this.table; }
		}

		/// <summary>
		/// The group added, moved or removed.
		/// </summary>
		public GridEXGroup Group
		{
			get { return this.group; }
		}

		public GroupChangeAction Action
		{
			get { return this.action; }
		}

		/// <summary>
		/// The position the group is to take.
		/// </summary>
		public int ProposedPosition
		{
			get { return this.proposedPosition; }
			set { this.proposedPosition = value; }
		}

		/// <summary>
		/// Set to true to cancel the change.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}
}
