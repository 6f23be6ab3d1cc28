/*
 * Gives a sort order for UICommand objects in merged command lists. Position decides first, with
 * Index standing in where Position is -1. When a positioned command ties with an unpositioned one,
 * the positioned one goes after it. Other ties go to MergeOrder, then the merged flag, then Index.
 */
using System;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class MergedCommandComparer : System.Collections.IComparer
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
			int num = uICommand.Position;
			int num2 = uICommand2.Position;
			int result = 0;
			if (num != -1)
			{
				if (num2 != -1)
				{
					result = num.CompareTo(num2);
				}
				else
				{
					int index = uICommand2.Index;
					result = num.CompareTo(index);
					if (result == 0)
					{
						return 1;
					}
				}
			}
			else
			{
				if (num2 != -1)
				{
					result = uICommand.Index.CompareTo(num2);
					if (result == 0)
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
					// bool.CompareTo puts false before true, so a command that is not merged sorts
					// ahead of a merged one.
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
