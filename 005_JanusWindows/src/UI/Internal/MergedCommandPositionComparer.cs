/*
 * Orders UICommand objects for merging by the same steps as MergedCommandComparer, with one extra
 * rule. A positioned command also goes after an unpositioned one whose Index is higher, when the
 * positioned command's own Index is below its Position. Ties go to MergeOrder, then the merged
 * flag, then Index.
 */
using System;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class MergedCommandPositionComparer : System.Collections.IComparer
	{
		private UICommandCollection commands;

		public int Compare(object x, object y)
		{
			if (x == null || y == null || x == y)
			{
				return 0;
			}
			UICommand uICommand = (UICommand)x;
			UICommand uICommand2 = (UICommand)y;
			int position = uICommand.Position;
			int position2 = uICommand2.Position;
			int index = uICommand.Index;
			int index2 = uICommand2.Index;
			int result = 0;
			if (position != -1)
			{
				if (position2 != -1)
				{
					result = position.CompareTo(position2);
				}
				else
				{
					int index3 = uICommand2.Index;
					result = position.CompareTo(index3);
					if (result == 0)
					{
						return 1;
					}
					// Example: x has Position 2 and Index 0, and y has no Position and Index 5. 2
					// is less than 5, but Index 0 is below Position 2, so 1 is returned and x goes
					// after y.
					if (result < 0 && index < position)
					{
						return 1;
					}
				}
			}
			else
			{
				if (position2 != -1)
				{
					result = uICommand.Index.CompareTo(position2);
					if (result == 0)
					{
						return -1;
					}
					// This is the mirror of the rule above with the two commands swapped, so the
					// result is -1.
					if (result > 0 && index2 < position2)
					{
						return -1;
					}
				}
			}
			if (result == 0)
			{
				result = uICommand.MergeOrder.CompareTo(uICommand2.MergeOrder);
				if (result == 0)
				{
					bool isMergedCommand = uICommand.IsMergedCommand;
					result = isMergedCommand.CompareTo(uICommand2.IsMergedCommand);
					if (result == 0)
					{
						result = uICommand.Index.CompareTo(uICommand2.Index);
					}
				}
			}
			return result;
		}
	}
}
