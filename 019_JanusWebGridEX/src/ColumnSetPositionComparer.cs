using System.Collections;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Orders column sets by their position in the table.
	/// </summary>
	internal class ColumnSetPositionComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((GridEXColumnSet)x).Position.CompareTo(((GridEXColumnSet)y).Position);
		}
	}
}
