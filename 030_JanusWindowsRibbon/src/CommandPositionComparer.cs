/*
 * Sorts CommandBase objects by the position from k(). A value of -1 is replaced by the command's
 * index in the held list, and any remaining tie also falls back to list index.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections;

    internal class CommandPositionComparer : IComparer
    {
        private IList commands;

        internal CommandPositionComparer(IList commands)
        {
            this.commands = commands;
        }

        public int Compare(object x, object y)
        {
            if (((x == null) || (y == null)) || (x == y))
            {
                return 0;
            }
            CommandBase first = (CommandBase)x;
            CommandBase second = (CommandBase)y;
            int firstPosition = first.k();
            int secondPosition = second.k();
            if (firstPosition == -1)
            {
                firstPosition = this.commands.IndexOf(first);
            }
            if (secondPosition == -1)
            {
                secondPosition = this.commands.IndexOf(second);
            }
            // Example: A with k() = -1 at index 2 and B with k() = 2 at index 0 both get position
            // 2, so the tie step below puts B first because 0 < 2.
            int result = firstPosition.CompareTo(secondPosition);
            if (result == 0)
            {
                firstPosition = this.commands.IndexOf(first);
                secondPosition = this.commands.IndexOf(second);
                result = firstPosition.CompareTo(secondPosition);
            }
            return result;
        }
    }
}
