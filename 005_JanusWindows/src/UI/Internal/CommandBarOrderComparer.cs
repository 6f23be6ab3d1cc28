/*
 * Sorts entries by ascending Order; for example, Order 2 against Order 5 gives a negative result.
 */
using System;
using System.Collections;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class CommandBarOrderComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			// A null on either side counts as equal, and other object types fail the casts.
			if (x == null || y == null)
			{
				return 0;
			}
			CommandBarOrderEntry first = (CommandBarOrderEntry)x;
			CommandBarOrderEntry second = (CommandBarOrderEntry)y;
			int firstOrder = first.Order;
			int secondOrder = second.Order;
			return firstOrder.CompareTo(secondOrder);
		}
	}
}
