/*
 * Orders UICommand objects for sorting. A command whose alignment is Near goes ahead of a command
 * with a different alignment. Commands that share an alignment are ordered by their insert
 * position.
 */
using System;
using System.Collections;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal class CommandAlignmentComparer : IComparer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandAlignmentComparer"/> class.
        /// </summary>
        internal CommandAlignmentComparer()
        {
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            // A null on either side compares as equal instead of throwing.
            if (x == null || y == null)
            {
                return 0;
            }

            UICommand commandX = (UICommand)x;
            UICommand commandY = (UICommand)y;
            CommandAlignment alignmentX = commandX.GetCommandAlignment();
            CommandAlignment alignmentY = commandY.GetCommandAlignment();
            if (alignmentX == alignmentY)
            {
                return commandX.GetInsertPosition().CompareTo(commandY.GetInsertPosition());
            }
            // The alignments differ here, so x goes first only when it is Near; otherwise it goes
            // after y.
            if (alignmentX == CommandAlignment.Near)
            {
                return -1;
            }
            return 1;
        }
        #endregion
    }
}
