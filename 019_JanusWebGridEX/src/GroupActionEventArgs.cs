using System;using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Class that describes the arguments for the <see cref="GridEX.GroupsCollapsed">CollapseChanging</see> and
	/// <see cref="GridEX.GroupsExpanded">ExpandChanging</see> members of the <see cref="GridEX">GridEX</see> control.
	/// </summary>
	public class GroupActionEventArgs
	{
		GridEXGroup group;

		internal GroupActionEventArgs(GridEXGroup group)
		{
			this.group = group;
		}

		/// <summary>
		/// Gets the GridEXGroup being collapsed.
		/// </summary>
		public GridEXGroup Group { get { return group; } }
	}
}
