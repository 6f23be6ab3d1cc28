/*
 * Orders commands for merging by MergeOrder, then puts commands not from a merged ribbon first
 * (false sorts before true), then keeps their order in the given list. Null or identical arguments
 * compare equal.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class CommandMergeOrderComparer : IComparer
	{
		private IList commands;

		internal CommandMergeOrderComparer(IList commands)
		{
			this.commands = commands;
		}

		public int Compare(object x, object y)
		{
			if (x == null || y == null || x == y)
			{
				return 0;
			}
			CommandBase left = (CommandBase)x;
			CommandBase right = (CommandBase)y;
			int num = left.MergeOrder.CompareTo(right.MergeOrder);
			if (num == 0)
			{
				bool leftIsContextual = left.IsFromMergedRibbon();
				bool rightIsContextual = right.IsFromMergedRibbon();
				num = leftIsContextual.CompareTo(rightIsContextual);
				if (num == 0)
				{
					// Last tie-break: the position in the list passed to the constructor; a
					// command missing from it gets -1 and sorts first.
					int indexInAccumulated = this.commands.IndexOf(left);
					int rightIndexInAccumulated = this.commands.IndexOf(right);
					num = indexInAccumulated.CompareTo(rightIndexInAccumulated);
				}
			}
			return num;
		}
	}
}
