/*
 * Orders contextual tabs by MergeOrder, then with tabs not from a merged ribbon first, then by
 * GetIndex(). A null argument compares equal to anything.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class ContextualTabMergeOrderComparer : IComparer
	{
		internal ContextualTabMergeOrderComparer()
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
			int num = left.MergeOrder;
			num = num.CompareTo(right.MergeOrder);
			if (num == 0)
			{
				bool leftIsContextual = left.IsFromMergedRibbon();
				bool rightIsContextual = right.IsFromMergedRibbon();
				// bool.CompareTo puts false before true, so the ribbon's own tabs precede
				// merged-in ones at equal MergeOrder.
				num = leftIsContextual.CompareTo(rightIsContextual);
				if (num == 0)
				{
					num = left.GetIndex().CompareTo(right.GetIndex());
				}
			}
			return num;
		}
	}
}
