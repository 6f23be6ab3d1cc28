using System;using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Class that describes the <see cref="GridEX.GroupsChanged">GridEX.GroupsChanged</see> event arguments.
	/// </summary>
	public class GroupsChangedEventArgs
	{
		GridEXTable tableToChange;

		internal GroupsChangedEventArgs(GridEXTable table)
		{
			tableToChange = table;
		}

		/// <summary>
		/// The table in wich the grouping changed.
		/// </summary>
		public GridEXTable Table { get { return tableToChange; } }
	}
}
