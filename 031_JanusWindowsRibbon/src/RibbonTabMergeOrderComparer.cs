/*
 * Orders ribbon tabs by MergeOrder, then with tabs not from a merged ribbon first, then by Index.
 * Null or identical arguments compare equal.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class RibbonTabMergeOrderComparer : IComparer
	{
		internal RibbonTabMergeOrderComparer()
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
			int num = left.MergeOrder;
			num = num.CompareTo(right.MergeOrder);
			if (num == 0)
			{
				bool leftIsContextual = left.IsFromMergedRibbon();
				bool rightIsContextual = right.IsFromMergedRibbon();
				// false sorts before true, so at equal MergeOrder the ribbon's own tabs come
				// first.
				num = leftIsContextual.CompareTo(rightIsContextual);
				if (num == 0)
				{
					num = left.Index.CompareTo(right.Index);
				}
			}
			return num;
		}
	}
}
