/*
 * Orders contextual tabs by the position they had before merging, breaking ties with GetIndex().
 * Null or identical arguments compare equal.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class ContextualTabPositionComparer : IComparer
	{
		internal ContextualTabPositionComparer()
		{
		}

		public int Compare(object x, object y)
		{
			if (x == null || y == null || x == y)
			{
				return 0;
			}
			RibbonContextualTab left = (RibbonContextualTab)x;
			RibbonContextualTab right = (RibbonContextualTab)y;
			int num = left.GetPositionBeforeMerge();
			num = num.CompareTo(right.GetPositionBeforeMerge());
			if (num == 0)
			{
				num = left.GetIndex().CompareTo(right.GetIndex());
			}
			return num;
		}
	}
}
