/*
 * Sorts CommandBase objects by MergeOrder, then by the bool from i() with false before true, then
 * by their index in the list given to the constructor, so commands with equal keys keep their list
 * order.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class CommandMergeOrderComparer : IComparer
    {
        private IList commands;

        internal CommandMergeOrderComparer(IList commands)
        {
            this.commands = commands;
        }

        public int Compare(object x, object y)
        {
            int result;
            // A null argument or the same object passed twice counts as equal, and this check
            // comes before either cast.
            if (((x == null) || (y == null)) || (x == y))
            {
                return 0;
            }
            CommandBase first = (CommandBase)x;
            CommandBase second = (CommandBase)y;
            if ((result = first.MergeOrder.CompareTo(second.MergeOrder)) == 0)
            {
                bool firstFlag = first.i();
                bool secondFlag = second.i();
                if ((result = firstFlag.CompareTo(secondFlag)) == 0)
                {
                    int firstIndex = this.commands.IndexOf(first);
                    int secondIndex = this.commands.IndexOf(second);
                    result = firstIndex.CompareTo(secondIndex);
                }
            }
            return result;
        }
    }
}
