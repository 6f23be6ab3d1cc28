using System;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the drag and drop operation in the TimeLine
	/// </summary>
	[Flags]
	public enum AllowItemDrag
	{
		/// <summary>
		/// Item drag is not allowed.
		/// </summary>
		None = 0,
		/// <summary>
		/// Allows to move items dragging them with the mouse.
		/// </summary>
		Move = 1,
		/// <summary>
		/// Allows to resize the items.
		/// </summary>
		Resize = 2,
		/// <summary>
		/// Allows to move the items from one group to another.
		/// </summary>
		GroupChange = 4,
		/// <summary>
		/// Allows to change the estimated duration of the items.
		/// </summary>
		EstimatedDurationChange = 8,
		/// <summary>
		/// Allow move, resize, group change and estimated duration change.
		/// </summary>
		All = Move|Resize|GroupChange|EstimatedDurationChange, 
		}
}
