using System;
using System.Windows.Forms;
using System.Runtime;
using System.Drawing.Design;

namespace Janus.Windows.ExplorerBar
{
	#region GroupEventArgs

	public class GroupEventArgs : EventArgs
	{
		private ExplorerBarGroup m_Group;

		/// <summary>
		/// Initializes a new instance of the GroupEventArgs class.
		/// </summary>
		/// <param name="group">Represents the group involved in the event.</param>
		public GroupEventArgs(ExplorerBarGroup group)
		{
			this.m_Group = group;
		}	

		/// <summary>
		/// Represents the group involved in the event.
		/// </summary>
		public ExplorerBarGroup Group
		{
			get {return this.m_Group;}
		}
	}

	#endregion

	#region GroupCancelEventArgs

	public class GroupCancelEventArgs : EventArgs
	{
		private ExplorerBarGroup m_Group;
		private bool m_Cancel;

		internal GroupCancelEventArgs(ExplorerBarGroup group)
		{
			this.m_Group = group;
		}

		/// <summary>
		/// Represents the group involved in the event.
		/// </summary>
		public ExplorerBarGroup Group
		{
			get {return this.m_Group;}
		}

		/// <summary>
		/// Indicates if the event should be cancelled.
		/// </summary>
		public bool Cancel
		{
			get {return this.m_Cancel;}
			set {this.m_Cancel = value;}
		}
	}

	#endregion

	#region ItemEventArgs

	public class ItemEventArgs : EventArgs
	{
		private ExplorerBarItem m_Item;

		public ItemEventArgs(ExplorerBarItem item)
		{
			this.m_Item = item;
		}	

		public ExplorerBarItem Item
		{
			get {return this.m_Item;}
		}
	}

	#endregion
}
