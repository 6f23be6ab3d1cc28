/*
 * Gives a sort order for UICommand objects. Each command is placed by its Position when that is
 * set (not -1), or else by its Index. Ties go first to UnmergedIndex and then to Index.
 */
using System;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class CommandPositionComparer : System.Collections.IComparer
	{
		private UICommandCollection commands;

		public int Compare(object x, object y)
		{
			if (x == null || y == null)
			{
				return 0;
			}
			UICommand uICommand = (UICommand)x;
			UICommand uICommand2 = (UICommand)y;
			int num = uICommand.Position;
			int num2 = uICommand2.Position;
			int result = 0;
			// Position -1 means unset, so the other command's Index stands in for it. If both are
			// unset, result stays 0 and only the tie-breaks decide. For example, Position 3
			// against Index 3 ties.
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
				}
			}
			else
			{
				if (num2 != -1)
				{
					result = uICommand.Index.CompareTo(num2);
				}
			}
			if (result == 0)
			{
				// UnmergedIndex only counts when both commands have a value of zero or more.
				if (uICommand.UnmergedIndex >= 0 && uICommand2.UnmergedIndex >= 0)
				{
					result = uICommand.UnmergedIndex.CompareTo(uICommand2.UnmergedIndex);
				}
				if (result == 0)
				{
					result = uICommand.Index.CompareTo(uICommand2.Index);
				}
			}
			return result;
		}
	}
}
