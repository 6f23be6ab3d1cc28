/*
 * Orders commands by the position from k(), falling back to each command's index in the given list
 * when k() returns -1, and breaking ties by list index.
 */
using System.Collections;

namespace Janus.Windows.Ribbon
{
	internal class CommandPositionComparer : IComparer
	{
		private IList commands;

		internal CommandPositionComparer(IList commands)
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
			int num = left.k();
			int y2 = right.k();
			// Example: left k()=-1 at list index 3, right k()=3; left becomes 3, the tie then
			// compares list indexes.
			if (num == -1)
			{
				num = this.commands.IndexOf(left);
			}
			if (y2 == -1)
			{
				y2 = this.commands.IndexOf(right);
			}
			int num2 = num.CompareTo(y2);
			if (num2 == 0)
			{
				num = this.commands.IndexOf(left);
				y2 = this.commands.IndexOf(right);
				num2 = num.CompareTo(y2);
			}
			return num2;
		}
	}
}
