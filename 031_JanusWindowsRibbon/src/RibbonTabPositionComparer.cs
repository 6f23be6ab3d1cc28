/*
 * Orders ribbon tabs by their position before merging, breaking ties by Index. Null or identical
 * arguments compare equal.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class RibbonTabPositionComparer : IComparer
	{
		internal RibbonTabPositionComparer()
		{
		}

		public int Compare(object x, object y)
		{
			if (x == null || y == null || x == y)
			{
				return 0;
			}
			RibbonTab left = (RibbonTab)x;
			RibbonTab right = (RibbonTab)y;
			int num = left.GetPositionBeforeMerge();
			num = num.CompareTo(right.GetPositionBeforeMerge());
			if (num == 0)
			{
				num = left.Index.CompareTo(right.Index);
			}
			return num;
		}
	}
}
