using System.Collections;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Orders columns by their position in the table.
	/// </summary>
	internal class ColumnSortOnPosition : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((GridEXColumn)x).Position.CompareTo(((GridEXColumn)y).Position);
		}
	}
}
